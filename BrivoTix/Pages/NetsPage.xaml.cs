/*
 * Code-behind for a XAML page holding a WebView, whose visibility changes move focus to the
 * WebView, and whose back press skips the base handling.
 */
using System;
using System.ComponentModel;
using BrivoTix.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NetsPage : BaseContentPage
    {
        public NetsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning false reports the press as unhandled instead of calling the base override.
        /// </summary>
        protected override bool OnBackButtonPressed()
            => false;

        void WebView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler sees every property change, but only IsVisible triggers focus, whether
            // the WebView is shown or hidden.
            if(e.PropertyName.Equals(WebView.IsVisibleProperty.PropertyName))
            {
                (sender as WebView).Focus();
            }
        }
    }
}
