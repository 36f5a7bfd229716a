/*
 * Extends the partial FlightPage with a private, parameterless SetLuggageIssues method; its body
 * is empty, so a call returns at once without reading or changing any page state.
 */
using BrivoTix.PageModels;
using BrivoTix.Pages.LuggageServices;
using BrivoTix.Services.FlightAlternativesService;
using BrivoTix.Services.FlightStatusService;
using BrivoTix.Services.LuggageService;
using BrivoTix.Services.OpeningHoursService;
using Microsoft.AppCenter.Analytics;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class FlightPage : BaseContentPage
    {
        private void SetLuggageIssues()
        {
        }
    }
}
