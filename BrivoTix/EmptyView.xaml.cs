/*
 * A StackLayout with four bindable properties: header text, header underline color, message text
 * and text color. Each setter returns early on an unchanged value; otherwise it stores the value
 * through its BindableProperty and raises a change notification. The constructor loads the paired
 * XAML layout.
 */
using Xamarin.Forms;

namespace BrivoTix
{
    public partial class EmptyView : StackLayout
    {
        /// <summary>
        /// Two-way mode lets changes to Header flow back to a bound source; the default is an empty
        /// string rather than null.
        /// </summary>
        public static BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string), typeof(EmptyView), string.Empty, BindingMode.TwoWay);
        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set
            {
                // An equal value returns here, so assigning the same text again neither stores it
                // nor raises PropertyChanged.
                if (Header == value) return;
                SetValue(HeaderProperty, value);
                OnPropertyChanged(nameof(Header));
            }
        }

        /// <summary>
        /// When nothing is set or bound, the underline color defaults to
        /// AlrevelColors.alrevel_varselRod.
        /// </summary>
        public static BindableProperty HeaderUnderlineColorProperty = BindableProperty.Create(nameof(HeaderUnderlineColor), typeof(Color), typeof(EmptyView), AlrevelColors.alrevel_varselRod, BindingMode.TwoWay);
        public Color HeaderUnderlineColor
        {
            get => (Color)GetValue(HeaderUnderlineColorProperty);
            set
            {
                // Color equality compares component values, so reassigning an identical color does
                // nothing.
                if (HeaderUnderlineColor == value) return;
                SetValue(HeaderUnderlineColorProperty, value);
                OnPropertyChanged(nameof(HeaderUnderlineColor));
            }
        }

        public static BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(EmptyView), string.Empty, BindingMode.TwoWay);
        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set
            {
                if (Message == value) return;
                SetValue(MessageProperty, value);
                OnPropertyChanged(nameof(Message));
            }
        }

        public static BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(EmptyView), AlrevelColors.alrevel_mellomGra, BindingMode.TwoWay);
        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set
            {
                if (TextColor == value) return;
                SetValue(TextColorProperty, value);
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public EmptyView()
        {
            // Builds the child elements declared in the XAML part of this class.
            InitializeComponent();
        }
    }
}
