/*
 * Tracks whether an Entry's text is a valid four-character number in the read-only bindable
 * IsValid, which starts as true. Typing resets IsValid to true, and only an explicit call to
 * Validate can set it to false, so the control is never flagged while the user is still editing.
 */
using Xamarin.Forms;

namespace BrivoTix
{
    public class NumberValidatorBehavior : Behavior<Entry>
    {
        static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(NumberValidatorBehavior), true);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set
            {
                // Writes through the private key and raises the change only when the value
                // actually differs.
                if (IsValid != value)
                {
                    SetValue(IsValidPropertyKey, value);
                    OnPropertyChanged();
                }
            }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += bindable_TextChanged;
        }

        void bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsValid = true;
        }

        public void Validate(object sender, string text)
        {
            // Empty or null text is valid. Otherwise the text must parse as a double in the
            // current culture and be exactly four characters long. For example, "1234" and "-123"
            // pass, while "12345" and "12a4" fail.
            IsValid = string.IsNullOrEmpty(text) || (double.TryParse(text, out double result) && text.Length == 4);
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= bindable_TextChanged;
        }
    }
}
