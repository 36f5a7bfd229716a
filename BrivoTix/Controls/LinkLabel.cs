/*
 * Builds a link from a Label and a chevron image in a horizontal row, with a one-unit-high BoxView
 * underline beneath. All three are bound back to LinkLabel's own bindable properties, so setting
 * Text, FontSize, colours or visibility on the link updates the inner views. Only the Label
 * carries the tap recognizer, so taps on the chevron or the underline do nothing. OnTapped handles
 * every tap, and TurnChevron derives the chevron's rotation from ChevronDirection and the private
 * isExpanded flag; it runs at construction, on each direction change and on each fold.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    public enum ChevronDirection
    {
        Right,
        Down
    }

    /// <summary>
    /// A tappable text with an underline and an optional chevron. A tap runs LinkCommand with
    /// LinkCommandParameter and raises Tapped. With a downward chevron the link also folds:
    /// each tap turns the chevron and raises Expanded or Collapsed in turn.
    /// </summary>
    public class LinkLabel : StackLayout
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(LinkLabel));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(LinkLabel), 16d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(LinkLabel), AlrevelColors.alrevel_fiolett);
        public static readonly BindableProperty LineColorProperty = BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(LinkLabel), AlrevelColors.alrevel_fiolett);
        public static readonly BindableProperty HideUnderlineProperty = BindableProperty.Create(nameof(HideUnderline), typeof(bool), typeof(LinkLabel), false);
        public static readonly BindableProperty LinkCommandProperty = BindableProperty.Create(nameof(LinkCommand), typeof(ICommand), typeof(LinkLabel));
        public static readonly BindableProperty LinkCommandParameterProperty = BindableProperty.Create(nameof(LinkCommandParameter), typeof(object), typeof(LinkLabel));
        public static readonly BindableProperty ChevronVisibleProperty = BindableProperty.Create(nameof(ChevronVisible), typeof(bool), typeof(LinkLabel), false);
        /// <summary>
        /// Changing the direction recomputes the rotation at once; isExpanded is left as it is, so
        /// a link switched back to Down shows the fold state it had before.
        /// </summary>
        public static readonly BindableProperty ChevronDirectionProperty =
            BindableProperty.Create(nameof(ChevronDirection), typeof(ChevronDirection), typeof(LinkLabel), ChevronDirection.Right, propertyChanged: (b, o, n) => ((LinkLabel)b).TurnChevron());

        public event EventHandler Tapped;
        public event EventHandler Expanded;
        public event EventHandler Collapsed;

        private readonly NoAutomationImage chevron;
        private bool isExpanded;

        public LinkLabel()
        {
            Spacing = 0;
            // Long text is cut with an ellipsis instead of wrapping, so the link stays on one line
            // beside the chevron.
            var label = new Label { LineBreakMode = LineBreakMode.TailTruncation, VerticalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OnTapped();
            label.GestureRecognizers.Add(tap);

            chevron = new NoAutomationImage { Source = "Chevron_black.png", WidthRequest = 10, HeightRequest = 10, Margin = new Thickness(6, 0, 0, 0), VerticalOptions = LayoutOptions.Center };
            // ChevronVisible defaults to false, so the chevron is hidden until a page turns it on;
            // a hidden chevron still rotates, and folding depends only on the direction.
            chevron.SetBinding(IsVisibleProperty, new Binding(nameof(ChevronVisible), source: this));

            var underline = new BoxView { HeightRequest = 1 };
            underline.SetBinding(BoxView.ColorProperty, new Binding(nameof(LineColor), source: this));
            // NotConverter turns HideUnderline into IsVisible: false, the default, shows the line,
            // and true hides it.
            underline.SetBinding(IsVisibleProperty, new Binding(nameof(HideUnderline), source: this, converter: new NotConverter()));

            Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Children = { label, chevron } });
            Children.Add(underline);
            // Bindable-property callbacks don't run for default values, so this call sets the
            // first rotation; it has to come after chevron is created.
            TurnChevron();
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color LineColor { get => (Color)GetValue(LineColorProperty); set => SetValue(LineColorProperty, value); }
        public bool HideUnderline { get => (bool)GetValue(HideUnderlineProperty); set => SetValue(HideUnderlineProperty, value); }
        public ICommand LinkCommand { get => (ICommand)GetValue(LinkCommandProperty); set => SetValue(LinkCommandProperty, value); }
        public object LinkCommandParameter { get => GetValue(LinkCommandParameterProperty); set => SetValue(LinkCommandParameterProperty, value); }
        public bool ChevronVisible { get => (bool)GetValue(ChevronVisibleProperty); set => SetValue(ChevronVisibleProperty, value); }
        public ChevronDirection ChevronDirection { get => (ChevronDirection)GetValue(ChevronDirectionProperty); set => SetValue(ChevronDirectionProperty, value); }

        private void OnTapped()
        {
            // Comparing with true lets a null command fall through without running anything; the
            // command runs before the Tapped handlers and before any fold.
            if (LinkCommand?.CanExecute(LinkCommandParameter) == true)
                LinkCommand.Execute(LinkCommandParameter);
            Tapped?.Invoke(this, EventArgs.Empty);

            // A right-pointing chevron never folds, so Expanded and Collapsed are raised only when
            // the direction is Down.
            if (ChevronDirection != ChevronDirection.Down) return;

            // The state flips first so that TurnChevron and the event both see the new value: the
            // first tap gives 270 degrees and raises Expanded, the second gives 90 and raises
            // Collapsed.
            isExpanded = !isExpanded;
            TurnChevron();
            (isExpanded ? Expanded : Collapsed)?.Invoke(this, EventArgs.Empty);
        }

        // The chevron image points right; down is a quarter turn, and an open fold points up.
        private void TurnChevron() => chevron.Rotation = ChevronDirection == ChevronDirection.Right ? 0 : isExpanded ? 270 : 90;

        /// <summary>
        /// Both directions negate, and a value that isn't a bool fails the cast.
        /// </summary>
        private class NotConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
        }
    }
}
