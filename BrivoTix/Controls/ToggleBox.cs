/*
 * Draws the box as a text glyph in a Label and repaints it through Paint whenever Toggeled or
 * Warning changes, and once at construction, since callbacks don't run for default values.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// A check box. A tap runs ToggleCommand, which flips the bound Toggeled value in the page
    /// model; without a command the box flips Toggeled itself. Warning paints the box red.
    /// </summary>
    public class ToggleBox : ContentView
    {
        public static readonly BindableProperty ToggeledProperty =
            BindableProperty.Create(nameof(Toggeled), typeof(bool), typeof(ToggleBox), false, propertyChanged: (b, o, n) => ((ToggleBox)b).Paint());

        public static readonly BindableProperty ToggleCommandProperty = BindableProperty.Create(nameof(ToggleCommand), typeof(ICommand), typeof(ToggleBox));

        public static readonly BindableProperty WarningProperty =
            BindableProperty.Create(nameof(Warning), typeof(bool), typeof(ToggleBox), false, propertyChanged: (b, o, n) => ((ToggleBox)b).Paint());

        private readonly Label box = new Label { FontSize = 20, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public ToggleBox()
        {
            WidthRequest = 25;
            HorizontalOptions = LayoutOptions.Start;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Toggle();
            box.GestureRecognizers.Add(tap);
            Content = box;
            Paint();
        }

        public bool Toggeled { get => (bool)GetValue(ToggeledProperty); set => SetValue(ToggeledProperty, value); }
        public ICommand ToggleCommand { get => (ICommand)GetValue(ToggleCommandProperty); set => SetValue(ToggleCommandProperty, value); }
        public bool Warning { get => (bool)GetValue(WarningProperty); set => SetValue(WarningProperty, value); }

        private void Toggle()
        {
            // With a command the control does not flip its own state: the box changes only when
            // the model updates the bound Toggeled, so a command that refuses or ignores the tap
            // leaves the box as it is. The command is checked and run with a null parameter.
            if (ToggleCommand == null)
                Toggeled = !Toggeled;
            else if (ToggleCommand.CanExecute(null))
                ToggleCommand.Execute(null);
        }

        private void Paint()
        {
            // Warning changes only the colour; the glyph still shows the checked state.
            box.Text = Toggeled ? "☑" : "☐";
            box.TextColor = Warning ? AlrevelColors.alrevel_varselRod : AlrevelColors.alrevel_fiolett;
        }
    }
}
