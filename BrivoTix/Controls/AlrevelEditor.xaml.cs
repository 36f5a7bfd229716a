/*
 * Provides a labelled text editor whose own background colour acts as its border and turns to a
 * warning colour when input is flagged invalid. Bindable properties carry the label, the text,
 * both colours and the invalid flag. The background is painted only at two points: on a
 * binding-context change it is set to BorderColor, and on each change of InValidInput it is set to
 * the colour that matches the new flag. Handle_Entry_Clicked moves focus into the inner editor
 * element.
 */
using System;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    public partial class AlrevelEditor : ContentView
    {
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(AlrevelEditor));

        public static readonly BindableProperty EditorTextProperty =
            BindableProperty.Create(nameof(EditorText), typeof(string), typeof(AlrevelEditor), null, BindingMode.TwoWay);

        public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(
            nameof(BorderColor),
            typeof(Color),
            typeof(AlrevelEditor),
            AlrevelColors.alrevel_white,
            BindingMode.OneWay);

        public static readonly BindableProperty InValidInputProperty =
          BindableProperty.Create(
              nameof(InValidInput),
              typeof(bool),
              typeof(AlrevelEditor),
              false,
              BindingMode.OneWay,
              propertyChanged: OnInValidInputPropertyChanged);

        public static readonly BindableProperty InValidInputColorProperty =
        BindableProperty.Create(
            nameof(InValidInputColor),
            typeof(Color),
            typeof(AlrevelEditor),
            AlrevelColors.alrevel_varselRod,
            BindingMode.OneWay);

        public AlrevelEditor()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Resets the background to BorderColor each time the binding context is replaced.
            BackgroundColor = BorderColor;
        }

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set
            {
                // Bindings set the value through SetValue directly, so this ordinal check only
                // filters assignments made from code.
                if (string.Equals(LabelText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(LabelTextProperty, value);
                OnPropertyChanged(nameof(LabelText));
            }
        }

        public string EditorText
        {
            get => (string)GetValue(EditorTextProperty);
            set
            {
                if (string.Equals(EditorText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(EditorTextProperty, value);
                OnPropertyChanged(nameof(EditorText));
            }
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set
            {
                if (BorderColor == value)
                {
                    return;
                }

                SetValue(BorderColorProperty, value);
                OnPropertyChanged(nameof(BorderColor));
            }
        }


        public bool InValidInput
        {
            get => (bool)GetValue(InValidInputProperty);
            set
            {
                if (InValidInput == value)
                {
                    return;
                }

                SetValue(InValidInputProperty, value);
                OnPropertyChanged(nameof(InValidInput));
            }
        }

        public Color InValidInputColor
        {
            get => (Color)GetValue(InValidInputColorProperty);
            set
            {
                if (InValidInputColor == value)
                {
                    return;
                }

                SetValue(InValidInputColorProperty, value);
                OnPropertyChanged(nameof(InValidInputColor));
            }
        }

        public void Handle_Entry_Clicked(object sender, EventArgs e)
        {
            // Does nothing if the editor element is null.
            editor?.Focus();
        }

        private static void OnInValidInputPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as AlrevelEditor;
            // The static callback forwards the boxed old and new values to the instance method.
            control.InValidInputPropertyChanged((bool)oldValue, (bool)newValue);
        }

        private void InValidInputPropertyChanged(
            bool oldValue,
            bool newValue)
        {
            // With newValue true the background becomes InValidInputColor, which defaults to
            // alrevel_varselRod; with false it returns to BorderColor. Changing either colour
            // later does not repaint until this flag or the binding context changes again.
            BackgroundColor = newValue ? InValidInputColor : BorderColor;
        }
    }
}
