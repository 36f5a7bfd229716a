/*
 * Capitalizes the first character of the Entry's text and each character that follows whitespace
 * or a dash, rewriting the text on every change while the behavior is attached.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BrivoTix
{
    public class CapitalizeBehavior : Behavior<Entry>
    {
        private const string capitalizeRegex = @"(?:^|\s+|[-–—])(.)";

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += bindable_TextChanged;
        }

        void bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                var regex = new Regex(capitalizeRegex, RegexOptions.RightToLeft);

                // Each match includes its leading whitespace or dash, and uppercasing those leaves
                // them unchanged, so "new york-bound" becomes "New York-Bound".
                string capitalized = regex.Replace(
                    e.NewTextValue,
                    match => match.ToString().ToUpper());
                ((Entry)sender).Text = capitalized;
            }
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= bindable_TextChanged;
        }

    }
}
