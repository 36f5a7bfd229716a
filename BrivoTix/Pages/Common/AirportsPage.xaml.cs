/*
 * A Xamarin.Forms page whose search tap handler clears the filter box and focuses it.
 */
using System;
using Xamarin.Forms;

namespace BrivoTix.Pages.Common
{
    public partial class AirportsPage : BaseContentPage
    {
        public AirportsPage()
        {
            InitializeComponent();
        }

        void Handle_SearchTapped(object sender, EventArgs args)
        {
            // Emptying the filter first means typing starts a new search.
            filter.Text = string.Empty;
            filter.Focus();
        }
    }
}
