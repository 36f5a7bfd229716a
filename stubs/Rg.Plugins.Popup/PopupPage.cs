// Stand-in for Rg.Plugins.Popup's PopupPage: a ContentPage shown over the current screen by
// PopupNavigation instead of being pushed on a navigation stack.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        // A popup is not on the navigation stack: unless a page overrides this, back closes it.
        protected override bool OnBackButtonPressed() => false;
    }
}
