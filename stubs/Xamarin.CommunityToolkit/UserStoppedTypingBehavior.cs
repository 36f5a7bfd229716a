// Stand-in for Xamarin.CommunityToolkit.Behaviors.UserStoppedTypingBehavior: once the text of the
// input view has not changed for StoppedTypingTimeThreshold milliseconds, runs Command with the
// text (if it is at least MinimumLengthThreshold long). Follows the view's BindingContext, so
// Command can be bound to the page model.
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class UserStoppedTypingBehavior : Behavior<InputView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(UserStoppedTypingBehavior));

        public static readonly BindableProperty StoppedTypingTimeThresholdProperty =
            BindableProperty.Create(nameof(StoppedTypingTimeThreshold), typeof(int), typeof(UserStoppedTypingBehavior), 1000);

        public static readonly BindableProperty MinimumLengthThresholdProperty =
            BindableProperty.Create(nameof(MinimumLengthThreshold), typeof(int), typeof(UserStoppedTypingBehavior), 0);

        public static readonly BindableProperty ShouldDismissKeyboardAutomaticallyProperty =
            BindableProperty.Create(nameof(ShouldDismissKeyboardAutomatically), typeof(bool), typeof(UserStoppedTypingBehavior), false);

        InputView view;
        CancellationTokenSource typing;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public int StoppedTypingTimeThreshold
        {
            get => (int)GetValue(StoppedTypingTimeThresholdProperty);
            set => SetValue(StoppedTypingTimeThresholdProperty, value);
        }

        public int MinimumLengthThreshold
        {
            get => (int)GetValue(MinimumLengthThresholdProperty);
            set => SetValue(MinimumLengthThresholdProperty, value);
        }

        public bool ShouldDismissKeyboardAutomatically
        {
            get => (bool)GetValue(ShouldDismissKeyboardAutomaticallyProperty);
            set => SetValue(ShouldDismissKeyboardAutomaticallyProperty, value);
        }

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            typing?.Cancel();
            BindingContext = null;
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void OnViewBindingContextChanged(object sender, System.EventArgs e) => BindingContext = view?.BindingContext;

        async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change restarts the wait; only the last one lets it run out.
            typing?.Cancel();
            var current = typing = new CancellationTokenSource();
            try
            {
                await Task.Delay(StoppedTypingTimeThreshold, current.Token);
            }
            catch (TaskCanceledException)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                if (current.IsCancellationRequested || view == null)
                    return;
                var text = view.Text ?? string.Empty;
                if (text.Length < MinimumLengthThreshold)
                    return;
                if (ShouldDismissKeyboardAutomatically)
                    view.Unfocus();
                // The command always gets the view's text here. The toolkit's behaviour also has a
                // CommandParameter property, which it passes in place of the text when set; this
                // stub lacks it.
                if (Command?.CanExecute(text) == true)
                    Command.Execute(text);
            });
        }
    }
}
