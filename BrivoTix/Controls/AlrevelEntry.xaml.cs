/*
 * Wraps an entry, a clear button and an optional icon in a bordered control driven by bindable
 * properties. Two pieces of derived state are recomputed whenever one of their inputs changes.
 * UpdateClearButton reads ClearTextCommand, EntryEnabled and EntryText, and PaintBorder reads
 * InValidInput, InValidInputColor and BorderColor; each is wired through the propertyChanged
 * callbacks of those properties. The three event handlers forward typing, the return key and the
 * clear button's tap to the bound commands, each only after CanExecute returns true.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// A labelled text field in the style of AlrevelEditor: a white box whose one-unit border
    /// turns red while InValidInput is set. Typing updates EntryText (two-way) and runs
    /// TextChangedCommand with the typed text; the return key runs SaveCommand. While the field is
    /// enabled and holds text, a clear button runs ClearTextCommand. An optional icon
    /// (IconSource, IconSize) shows beside the text while IconVisible is set.
    /// </summary>
    public partial class AlrevelEntry : ContentView
    {
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(AlrevelEntry));

        /// <summary>
        /// The binding is two-way, so a value written by the control itself is pushed back to the
        /// bound source. Every change, typed or set from the model, re-evaluates whether the clear
        /// button shows.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty =
            BindableProperty.Create(nameof(EntryText), typeof(string), typeof(AlrevelEntry), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((AlrevelEntry)b).UpdateClearButton());

        public static readonly BindableProperty EntryKeyboardProperty = BindableProperty.Create(nameof(EntryKeyboard), typeof(Keyboard), typeof(AlrevelEntry), Keyboard.Default);

        public static readonly BindableProperty EntryIsPasswordProperty = BindableProperty.Create(nameof(EntryIsPassword), typeof(bool), typeof(AlrevelEntry), false);

        /// <summary>
        /// Disabling the field hides the clear button even while it holds text.
        /// </summary>
        public static readonly BindableProperty EntryEnabledProperty =
            BindableProperty.Create(nameof(EntryEnabled), typeof(bool), typeof(AlrevelEntry), true, propertyChanged: (b, o, n) => ((AlrevelEntry)b).UpdateClearButton());

        public static readonly BindableProperty EnabledTextFontSizeProperty = BindableProperty.Create(nameof(EnabledTextFontSize), typeof(double), typeof(AlrevelEntry), 16d);

        public static readonly BindableProperty IconVisibleProperty = BindableProperty.Create(nameof(IconVisible), typeof(bool), typeof(AlrevelEntry), false);

        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(AlrevelEntry));

        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(double), typeof(AlrevelEntry), 20d);

        public static readonly BindableProperty SaveCommandProperty = BindableProperty.Create(nameof(SaveCommand), typeof(ICommand), typeof(AlrevelEntry));

        public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand), typeof(AlrevelEntry));

        /// <summary>
        /// The clear button can appear only while a command is bound, so binding or removing one
        /// re-evaluates it.
        /// </summary>
        public static readonly BindableProperty ClearTextCommandProperty =
            BindableProperty.Create(nameof(ClearTextCommand), typeof(ICommand), typeof(AlrevelEntry), propertyChanged: (b, o, n) => ((AlrevelEntry)b).UpdateClearButton());

        /// <summary>
        /// BorderColor, InValidInput and InValidInputColor all repaint through PaintBorder, so the
        /// border follows whichever of them changes. While InValidInput is false, the colour set
        /// here is the one shown.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(AlrevelEntry), AlrevelColors.alrevel_white, propertyChanged: (b, o, n) => ((AlrevelEntry)b).PaintBorder());

        public static readonly BindableProperty InValidInputProperty =
            BindableProperty.Create(nameof(InValidInput), typeof(bool), typeof(AlrevelEntry), false, propertyChanged: (b, o, n) => ((AlrevelEntry)b).PaintBorder());

        public static readonly BindableProperty InValidInputColorProperty =
            BindableProperty.Create(nameof(InValidInputColor), typeof(Color), typeof(AlrevelEntry), AlrevelColors.alrevel_varselRod, propertyChanged: (b, o, n) => ((AlrevelEntry)b).PaintBorder());

        public AlrevelEntry()
        {
            InitializeComponent();
            // Bindable defaults raise no propertyChanged, so the default border colour has to be
            // painted once here. Without this call the border would stay unpainted until one of
            // the three colour properties changes.
            PaintBorder();
        }

        public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
        public string EntryText { get => (string)GetValue(EntryTextProperty); set => SetValue(EntryTextProperty, value); }
        public Keyboard EntryKeyboard { get => (Keyboard)GetValue(EntryKeyboardProperty); set => SetValue(EntryKeyboardProperty, value); }
        public bool EntryIsPassword { get => (bool)GetValue(EntryIsPasswordProperty); set => SetValue(EntryIsPasswordProperty, value); }
        public bool EntryEnabled { get => (bool)GetValue(EntryEnabledProperty); set => SetValue(EntryEnabledProperty, value); }
        public double EnabledTextFontSize { get => (double)GetValue(EnabledTextFontSizeProperty); set => SetValue(EnabledTextFontSizeProperty, value); }
        public bool IconVisible { get => (bool)GetValue(IconVisibleProperty); set => SetValue(IconVisibleProperty, value); }
        public ImageSource IconSource { get => (ImageSource)GetValue(IconSourceProperty); set => SetValue(IconSourceProperty, value); }
        public double IconSize { get => (double)GetValue(IconSizeProperty); set => SetValue(IconSizeProperty, value); }
        public ICommand SaveCommand { get => (ICommand)GetValue(SaveCommandProperty); set => SetValue(SaveCommandProperty, value); }
        public ICommand TextChangedCommand { get => (ICommand)GetValue(TextChangedCommandProperty); set => SetValue(TextChangedCommandProperty, value); }
        public ICommand ClearTextCommand { get => (ICommand)GetValue(ClearTextCommandProperty); set => SetValue(ClearTextCommandProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public bool InValidInput { get => (bool)GetValue(InValidInputProperty); set => SetValue(InValidInputProperty, value); }
        public Color InValidInputColor { get => (Color)GetValue(InValidInputColorProperty); set => SetValue(InValidInputColorProperty, value); }

        /// <summary>
        /// The typed text goes to both CanExecute and Execute, so the command sees the same value
        /// it is allowed to refuse.
        /// </summary>
        void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the user's typing (the field has focus), not text the binding sets after a pick.
            if (entry.IsFocused && TextChangedCommand?.CanExecute(e.NewTextValue) == true)
                TextChangedCommand.Execute(e.NewTextValue);
        }

        /// <summary>
        /// The return key runs SaveCommand with no parameter. A missing command or a false
        /// CanExecute makes the key do nothing.
        /// </summary>
        void Handle_Completed(object sender, EventArgs e)
        {
            if (SaveCommand?.CanExecute(null) == true)
                SaveCommand.Execute(null);
        }

        /// <summary>
        /// The control does not empty the text itself. If the command empties the bound text, the
        /// resulting EntryText change hides the button.
        /// </summary>
        void Handle_ClearClicked(object sender, EventArgs e)
        {
            if (ClearTextCommand?.CanExecute(null) == true)
                ClearTextCommand.Execute(null);
        }

        /// <summary>
        /// The named button is null until InitializeComponent has created it, so a change arriving
        /// before then is ignored. Example: with a command bound and the field enabled, EntryText
        /// "" hides the button and "A" shows it.
        /// </summary>
        private void UpdateClearButton()
        {
            if (clearButton != null)
                clearButton.IsVisible = ClearTextCommand != null && EntryEnabled && !string.IsNullOrEmpty(EntryText);
        }

        // Paints the 1-unit padding of this view, which shows as the border around the white grid.
        private void PaintBorder() => BackgroundColor = InValidInput ? InValidInputColor : BorderColor;
    }
}
