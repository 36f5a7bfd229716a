/*
 * Turns a view event into a command call for MVVM bindings. On attach it copies the view's binding
 * context, follows later changes to it, then finds the named event by reflection and hooks a
 * delegate built from OnEvent. On detach, or when EventName changes, it unhooks that same
 * delegate. OnEvent hands the event arguments, converted if a Converter is set, to Command when
 * the command can execute.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrivoTix.Behaviors
{
    /// <summary>
    /// Runs Command when the view raises the event named by EventName. The command gets the
    /// event's arguments, or what Converter makes of them. The behaviour takes the view's binding
    /// context, so Command can be bound to the page model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        /// <summary>
        /// A later change of EventName re-hooks through OnEventNameChanged.
        /// </summary>
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        /// <summary>
        /// OnEvent takes (object, object), so CreateDelegate can bind it to any handler type whose
        /// parameters are reference types.
        /// </summary>
        static readonly MethodInfo HandlerMethod = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));

        /// <summary>
        /// Kept so the exact delegate that was added can be removed, since a newly built one would
        /// not match.
        /// </summary>
        Delegate eventHandler;

        public View AssociatedObject { get; private set; }

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IValueConverter Converter { get; set; }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;
            // Copying the context lets a Command binding resolve against the view's page model.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            // When XAML sets EventName before attach, OnEventNameChanged runs while
            // AssociatedObject is null and returns early, so this call is the one that actually
            // hooks the event.
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Must run before AssociatedObject is cleared, because DeregisterEvent needs it to
            // find the event.
            DeregisterEvent(EventName);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, EventArgs e) => BindingContext = AssociatedObject.BindingContext;

        void RegisterEvent(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || AssociatedObject == null)
                return;

            // An unknown name throws at attach time, so a misspelled EventName in XAML fails at
            // once.
            var eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name)
                ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: {AssociatedObject.GetType().Name} has no event '{name}'");
            eventHandler = HandlerMethod.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(AssociatedObject, eventHandler);
        }

        void DeregisterEvent(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || AssociatedObject == null || eventHandler == null)
                return;

            AssociatedObject.GetType().GetRuntimeEvent(name)?.RemoveEventHandler(AssociatedObject, eventHandler);
            eventHandler = null;
        }

        void OnEvent(object sender, object eventArgs)
        {
            if (Command == null)
                return;

            // The converter gets the raw arguments with target type object, no parameter and the
            // current UI culture.
            var parameter = Converter != null ? Converter.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentUICulture) : eventArgs;
            if (Command.CanExecute(parameter))
                Command.Execute(parameter);
        }

        static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // The old event is unhooked before the new one is hooked, so at most one handler is
            // attached at a time.
            behavior.DeregisterEvent((string)oldValue);
            behavior.RegisterEvent((string)newValue);
        }
    }
}
