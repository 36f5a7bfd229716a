/*
 * Loads this page's XAML markup at runtime, then looks up the element named "flightpage" and
 * stores it in a field for code-behind use.
 */
using System.Timers;
using BrivoTix.AppServices.CyderaJourneyPlannerAPI;
using BrivoTix.AppServices.FlightAPI;
using BrivoTix.AppServices.FlightAPI.Models;
using BrivoTix.Models.Settings;
using BrivoTix.PageModels;
using BrivoTix.Services;
using BrivoTix.Services.TravelCardsApi;
using Plugin.Badge.Abstractions;
using Plugin.StoreReview;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class FlightPage : BaseContentPage
    {
        /// <summary>
        /// Stays null until __InitComponentRuntime has run.
        /// </summary>
        BaseContentPage flightpage;
        void __InitComponentRuntime()
        {
            // Must come before the lookup below, because named elements exist only once the markup
            // has been loaded.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(FlightPage));
            flightpage = this.FindByName<BrivoTix.Pages.BaseContentPage>("flightpage");
        }
    }
}
