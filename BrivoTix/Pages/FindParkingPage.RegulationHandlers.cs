/*
 * Wires taps on the regulations text to popups. One tap first runs Info_Tapped, which opens a
 * parking policy modal whose text combines localized strings with the AutomationParking and Name
 * values of gardermoen and val44. It then runs a lambda that opens a bubble info popup.
 */
using System;
using BrivoTix.Converters;
using BrivoTix.Enums;
using BrivoTix.Extensions;
using BrivoTix.Helpers;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using BrivoTix.Views;
using DryIoc.ImTools;
using FFImageLoading;
using FFImageLoading.Transformations;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindParkingPage : BaseContentPage
    {
        public FindParkingPage()
        {
            InitializeComponent();

            // One recognizer carries both handlers, so each tap runs them in subscription order.
            // Neither PushAsync call is awaited.
            var recognizer = new TapGestureRecognizer();
            recognizer.Tapped += Info_Tapped;
            regulationsText.GestureRecognizers.Add(recognizer);

            recognizer.Tapped += (o, e) =>
            {
                PopupNavigation.PushAsync(new BubbleInfoPage(LanguageManager.Instance.GetLocalizedValue("BubbleInfoTitle"),
                                                             LanguageManager.Instance.GetLocalizedValue("BubbleInfoText2")));
            };
        }

        private void Info_Tapped(object sender, EventArgs e)
        {
            PopupNavigation.PushAsync(new ModalParkingPolicyPage(LanguageManager.Instance.GetLocalizedValue("ParkingPolicyTitle"),
                                                                 GetRegulationsAt44()));
        }

        private string GetRegulationsAt44()
        {
            var sText1 = LanguageManager.Instance.GetLocalizedValue("ParkingDetailsText5b");
            var sText2 = LanguageManager.Instance.GetLocalizedValue("ParkingDetailsText5d");

            // The result is two lines joined by <br>, one per object. Each reads as
            // ParkingDetailsText5d, AutomationParking, ParkingDetailsText5b, Name. Only the first
            // line ends with a period.
            var s = $"{sText2} {gardermoen.AutomationParking}. {sText1} {gardermoen.Name}.<br>{sText2} {val44.AutomationParking}. {sText1} {val44.Name}";

            return s;
        }
    }
}
