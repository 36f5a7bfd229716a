/*
 * Moves focus through four single-character PIN entries. Typing one character advances focus to
 * the next entry, and filling the fourth entry drops focus. Backspace events step focus back one
 * entry. A flag cleared when the page disappears stops the backspace handlers from taking focus
 * afterwards.
 */
using BrivoTix.PageModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhonePage : BaseContentPage
    {
        /// <summary>
        /// Starts true and is cleared only in OnDisappearing, so backspace handlers do nothing once
        /// the page has left view.
        /// </summary>
        private bool pageIsActive = true;

        public PhonePage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            pageIsActive = false;
            base.OnDisappearing();
        }

        private void TextChangedPinEntryOne(object sender, TextChangedEventArgs e)
        {
            // A length of exactly one means the entry was filled, while null or empty text from
            // deleting leaves focus where it is.
            if (e.NewTextValue != null && e.NewTextValue.Length == 1)
                entry2.Focus();
        }

        private void TextChangedPinEntryTwo(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && e.NewTextValue.Length == 1)
                entry3.Focus();
        }

        private void OnBackspacePinEntryOneTwo(object sender, EventArgs e)
        {
            if (pageIsActive)
                entry1.Focus();
        }

        private void TextChangedPinEntryThree(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && e.NewTextValue.Length == 1)
                entry4.Focus();
        }

        private void OnBackspacePinEntryThree(object sender, EventArgs e)
        {
            if (pageIsActive)
                entry2.Focus();
        }

        private void TextChangedPinEntryFour(object sender, TextChangedEventArgs e)
        {
            // The fourth entry has no next entry, so filling it removes focus instead.
            if (e.NewTextValue != null && e.NewTextValue.Length == 1)
                entry4.Unfocus();
        }

        private void OnBackspacePinEntryFour(object sender, EventArgs e)
        {
            if (pageIsActive)
                entry3.Focus();
        }
    }
}
