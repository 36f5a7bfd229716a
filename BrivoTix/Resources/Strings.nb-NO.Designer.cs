namespace BrivoTix.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   En sterkt skrevet ressursklasse for søking etter ressurser av typen strengt el.
    /// </summary>
    // Denne klassen er automatisk generert av StronglyTypedResourceBuilder
    // gjennom et verktøy som ResGen eller Visual Studio.
    // For å legge til eller fjerne et medlem redigerer du .ResX-filen og kjører ResGen på nytt
    // med /str-alternativet, eller gjenoppbygger VS-prosjektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings_nb_NO {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings_nb_NO() {
        }
        
        /// <summary>
        ///   Returnerer den bufrede ResourceManager-forekomsten som brukes av denne klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrivoTix.Resources.Strings.nb-NO", typeof(Strings_nb_NO).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overstyrer gjeldende tråds CurrentUICulture-egenskap med den
        ///   sterkt typede ressursoppslags-klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Back.
        /// </summary>
        internal static string General_Back {
            get {
                return ResourceManager.GetString("General.Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Close.
        /// </summary>
        internal static string General_Close {
            get {
                return ResourceManager.GetString("General.Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Save.
        /// </summary>
        internal static string General_Save {
            get {
                return ResourceManager.GetString("General.Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Done.
        /// </summary>
        internal static string General_Done {
            get {
                return ResourceManager.GetString("General.Done", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Enabled.
        /// </summary>
        internal static string General_Enabled {
            get {
                return ResourceManager.GetString("General.Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Disabled.
        /// </summary>
        internal static string General_Disabled {
            get {
                return ResourceManager.GetString("General.Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Search.
        /// </summary>
        internal static string General_Search {
            get {
                return ResourceManager.GetString("General.Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.From.
        /// </summary>
        internal static string General_From {
            get {
                return ResourceManager.GetString("General.From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.To.
        /// </summary>
        internal static string General_To {
            get {
                return ResourceManager.GetString("General.To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.FromColumn.
        /// </summary>
        internal static string General_FromColumn {
            get {
                return ResourceManager.GetString("General.FromColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.ToColumn.
        /// </summary>
        internal static string General_ToColumn {
            get {
                return ResourceManager.GetString("General.ToColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Item.
        /// </summary>
        internal static string General_Item {
            get {
                return ResourceManager.GetString("General.Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Of.
        /// </summary>
        internal static string General_Of {
            get {
                return ResourceManager.GetString("General.Of", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.Consent.
        /// </summary>
        internal static string General_Consent {
            get {
                return ResourceManager.GetString("General.Consent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.ConsentDialog.
        /// </summary>
        internal static string General_ConsentDialog {
            get {
                return ResourceManager.GetString("General.ConsentDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer General.ConsentDialogNotAcceptable.
        /// </summary>
        internal static string General_ConsentDialogNotAcceptable {
            get {
                return ResourceManager.GetString("General.ConsentDialogNotAcceptable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ser opp en lokalisert streng som ligner General.Selected.
        /// </summary>
        internal static string General_Selected {
            get {
                return ResourceManager.GetString("General.Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ser opp en lokalisert streng som ligner General.NotSelected.
        /// </summary>
        internal static string General_NotSelected {
            get {
                return ResourceManager.GetString("General.NotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.Obs.
        /// </summary>
        internal static string Error_Obs {
            get {
                return ResourceManager.GetString("Error.Obs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.NoInternet.Header.
        /// </summary>
        internal static string Error_NoInternet_Header {
            get {
                return ResourceManager.GetString("Error.NoInternet.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.SomethingWrong.Header.
        /// </summary>
        internal static string Error_SomethingWrong_Header {
            get {
                return ResourceManager.GetString("Error.SomethingWrong.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.NoResult.Header.
        /// </summary>
        internal static string Error_NoResult_Header {
            get {
                return ResourceManager.GetString("Error.NoResult.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.NoGPS.Header.
        /// </summary>
        internal static string Error_NoGPS_Header {
            get {
                return ResourceManager.GetString("Error.NoGPS.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.Oops.
        /// </summary>
        internal static string Error_Oops {
            get {
                return ResourceManager.GetString("Error.Oops", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.General.
        /// </summary>
        internal static string Error_General {
            get {
                return ResourceManager.GetString("Error.General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.NoInternet.Text.
        /// </summary>
        internal static string Error_NoInternet_Text {
            get {
                return ResourceManager.GetString("Error.NoInternet.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.NoInternetMightBeOutdated.Text.
        /// </summary>
        internal static string Error_NoInternetMightBeOutdated_Text {
            get {
                return ResourceManager.GetString("Error.NoInternetMightBeOutdated.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.NoInternetMightBeOutdated.Future.Text.
        /// </summary>
        internal static string Error_NoInternetMightBeOutdated_Future_Text {
            get {
                return ResourceManager.GetString("Error.NoInternetMightBeOutdated.Future.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotFetchProfileData.
        /// </summary>
        internal static string Error_CouldNotFetchProfileData {
            get {
                return ResourceManager.GetString("Error.CouldNotFetchProfileData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotFetchFlights.
        /// </summary>
        internal static string Error_CouldNotFetchFlights {
            get {
                return ResourceManager.GetString("Error.CouldNotFetchFlights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotDeleteFlights.
        /// </summary>
        internal static string Error_CouldNotDeleteFlights {
            get {
                return ResourceManager.GetString("Error.CouldNotDeleteFlights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotFetchStationHeader.
        /// </summary>
        internal static string Error_CouldNotFetchStationHeader {
            get {
                return ResourceManager.GetString("Error.CouldNotFetchStationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotFetchStation.
        /// </summary>
        internal static string Error_CouldNotFetchStation {
            get {
                return ResourceManager.GetString("Error.CouldNotFetchStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotFetchRoute.
        /// </summary>
        internal static string Error_CouldNotFetchRoute {
            get {
                return ResourceManager.GetString("Error.CouldNotFetchRoute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotFetchData.
        /// </summary>
        internal static string Error_CouldNotFetchData {
            get {
                return ResourceManager.GetString("Error.CouldNotFetchData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotFetchWebcam.
        /// </summary>
        internal static string Error_CouldNotFetchWebcam {
            get {
                return ResourceManager.GetString("Error.CouldNotFetchWebcam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.TryToLogOutAndIn.
        /// </summary>
        internal static string Error_TryToLogOutAndIn {
            get {
                return ResourceManager.GetString("Error.TryToLogOutAndIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.ProblemFormatingDate.
        /// </summary>
        internal static string Error_ProblemFormatingDate {
            get {
                return ResourceManager.GetString("Error.ProblemFormatingDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Error.CouldNotSyncFlights.
        /// </summary>
        internal static string Error_CouldNotSyncFlights {
            get {
                return ResourceManager.GetString("Error.CouldNotSyncFlights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Today.
        /// </summary>
        internal static string Date_Today {
            get {
                return ResourceManager.GetString("Date.Today", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Tomorrow.
        /// </summary>
        internal static string Date_Tomorrow {
            get {
                return ResourceManager.GetString("Date.Tomorrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Day.
        /// </summary>
        internal static string Date_Day {
            get {
                return ResourceManager.GetString("Date.Day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Days.
        /// </summary>
        internal static string Date_Days {
            get {
                return ResourceManager.GetString("Date.Days", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.h.
        /// </summary>
        internal static string Date_h {
            get {
                return ResourceManager.GetString("Date.h", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Hour.
        /// </summary>
        internal static string Date_Hour {
            get {
                return ResourceManager.GetString("Date.Hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Hours.
        /// </summary>
        internal static string Date_Hours {
            get {
                return ResourceManager.GetString("Date.Hours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Min.
        /// </summary>
        internal static string Date_Min {
            get {
                return ResourceManager.GetString("Date.Min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Minute.
        /// </summary>
        internal static string Date_Minute {
            get {
                return ResourceManager.GetString("Date.Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Date.Minutes.
        /// </summary>
        internal static string Date_Minutes {
            get {
                return ResourceManager.GetString("Date.Minutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.Yes.
        /// </summary>
        internal static string Dialogs_Yes {
            get {
                return ResourceManager.GetString("Dialogs.Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.No.
        /// </summary>
        internal static string Dialogs_No {
            get {
                return ResourceManager.GetString("Dialogs.No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.Later.
        /// </summary>
        internal static string Dialogs_Later {
            get {
                return ResourceManager.GetString("Dialogs.Later", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.OK.
        /// </summary>
        internal static string Dialogs_OK {
            get {
                return ResourceManager.GetString("Dialogs.OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.Remove.
        /// </summary>
        internal static string Dialogs_Remove {
            get {
                return ResourceManager.GetString("Dialogs.Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.Cancel.
        /// </summary>
        internal static string Dialogs_Cancel {
            get {
                return ResourceManager.GetString("Dialogs.Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.DeleteProfile.
        /// </summary>
        internal static string Dialogs_DeleteProfile {
            get {
                return ResourceManager.GetString("Dialogs.DeleteProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Remove.
        /// </summary>
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.FlightCardTilesAlertTitle.
        /// </summary>
        internal static string Dialogs_FlightCardTilesAlertTitle {
            get {
                return ResourceManager.GetString("Dialogs.FlightCardTilesAlertTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.FlightCardTilesAlertText.
        /// </summary>
        internal static string Dialogs_FlightCardTilesAlertText {
            get {
                return ResourceManager.GetString("Dialogs.FlightCardTilesAlertText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Dialogs.ProfileDeleteFailed.
        /// </summary>
        internal static string Dialogs_ProfileDeleteFailed {
            get {
                return ResourceManager.GetString("Dialogs.ProfileDeleteFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer AirportView.Search.
        /// </summary>
        internal static string AirportView_Search {
            get {
                return ResourceManager.GetString("AirportView.Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer LoginPage.Error.NoInternet.
        /// </summary>
        internal static string LoginPage_Error_NoInternet {
            get {
                return ResourceManager.GetString("LoginPage.Error.NoInternet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer LoginPage.Error.LogInn.
        /// </summary>
        internal static string LoginPage_Error_LogInn {
            get {
                return ResourceManager.GetString("LoginPage.Error.LogInn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.StatusMessage.Accessibility.
        /// </summary>
        internal static string TravelsPage_StatusMessage_Accessibility {
            get {
                return ResourceManager.GetString("TravelsPage.StatusMessage.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.StatusMessage.Accessibility2.
        /// </summary>
        internal static string TravelsPage_StatusMessage_Accessibility2 {
            get {
                return ResourceManager.GetString("TravelsPage.StatusMessage.Accessibility2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.StatusMessage.Header.
        /// </summary>
        internal static string TravelsPage_StatusMessage_Header {
            get {
                return ResourceManager.GetString("TravelsPage.StatusMessage.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.StatusMessage.Global.
        /// </summary>
        internal static string TravelsPage_StatusMessage_Global {
            get {
                return ResourceManager.GetString("TravelsPage.StatusMessage.Global", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.StatusMessage.
        /// </summary>
        internal static string TravelsPage_StatusMessage {
            get {
                return ResourceManager.GetString("TravelsPage.StatusMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.NoTravels.Header.
        /// </summary>
        internal static string TravelsPage_NoTravels_Header {
            get {
                return ResourceManager.GetString("TravelsPage.NoTravels.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.Coming.NoTravels.Text.
        /// </summary>
        internal static string TravelsPage_Coming_NoTravels_Text {
            get {
                return ResourceManager.GetString("TravelsPage.Coming.NoTravels.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.Coming.NoTravels.DepartureImage.
        /// </summary>
        internal static string TravelsPage_Coming_NoTravels_DepartureImage {
            get {
                return ResourceManager.GetString("TravelsPage.Coming.NoTravels.DepartureImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.Coming.NoTravels.ArrivalImage.
        /// </summary>
        internal static string TravelsPage_Coming_NoTravels_ArrivalImage {
            get {
                return ResourceManager.GetString("TravelsPage.Coming.NoTravels.ArrivalImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.Coming.NoTravels.Departure.
        /// </summary>
        internal static string TravelsPage_Coming_NoTravels_Departure {
            get {
                return ResourceManager.GetString("TravelsPage.Coming.NoTravels.Departure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.Coming.NoTravels.Arrival.
        /// </summary>
        internal static string TravelsPage_Coming_NoTravels_Arrival {
            get {
                return ResourceManager.GetString("TravelsPage.Coming.NoTravels.Arrival", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.Coming.DepartureArrival.
        /// </summary>
        internal static string TravelsPage_Coming_DepartureArrival {
            get {
                return ResourceManager.GetString("TravelsPage.Coming.DepartureArrival", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.ShowMore.
        /// </summary>
        internal static string TravelsPage_ShowMore {
            get {
                return ResourceManager.GetString("TravelsPage.ShowMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.ShowMoreBtn.
        /// </summary>
        internal static string TravelsPage_ShowMoreBtn {
            get {
                return ResourceManager.GetString("TravelsPage.ShowMoreBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TravelsPage.FollowedFlightsCount.
        /// </summary>
        internal static string TravelsPage_FollowedFlightsCount {
            get {
                return ResourceManager.GetString("TravelsPage.FollowedFlightsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer StatusMessage.StatusMessagesCount.
        /// </summary>
        internal static string StatusMessage_StatusMessagesCount {
            get {
                return ResourceManager.GetString("StatusMessage.StatusMessagesCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.CheckIn.
        /// </summary>
        internal static string FlightPage_CheckIn {
            get {
                return ResourceManager.GetString("FlightPage.CheckIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Security.
        /// </summary>
        internal static string FlightPage_Security {
            get {
                return ResourceManager.GetString("FlightPage.Security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Gate.
        /// </summary>
        internal static string FlightPage_Gate {
            get {
                return ResourceManager.GetString("FlightPage.Gate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Tips.
        /// </summary>
        internal static string FlightPage_Tips {
            get {
                return ResourceManager.GetString("FlightPage.Tips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Offers.
        /// </summary>
        internal static string FlightPage_Offers {
            get {
                return ResourceManager.GetString("FlightPage.Offers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.BaggageBelt.
        /// </summary>
        internal static string FlightPage_BaggageBelt {
            get {
                return ResourceManager.GetString("FlightPage.BaggageBelt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.BaggageBeltLong.
        /// </summary>
        internal static string FlightPage_BaggageBeltLong {
            get {
                return ResourceManager.GetString("FlightPage.BaggageBeltLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.UntilDeparture.
        /// </summary>
        internal static string FlightPage_Status_UntilDeparture {
            get {
                return ResourceManager.GetString("FlightPage.Status.UntilDeparture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.UntilArrival.
        /// </summary>
        internal static string FlightPage_Status_UntilArrival {
            get {
                return ResourceManager.GetString("FlightPage.Status.UntilArrival", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.UntilArrival.NoInfo.Accessible.
        /// </summary>
        internal static string FlightPage_Status_UntilArrival_NoInfo_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.Status.UntilArrival.NoInfo.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.UntilDeparture.NoInfo.Accessible.
        /// </summary>
        internal static string FlightPage_Status_UntilDeparture_NoInfo_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.Status.UntilDeparture.NoInfo.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.Arrival.
        /// </summary>
        internal static string FlightPage_Status_Arrival {
            get {
                return ResourceManager.GetString("FlightPage.Status.Arrival", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.Arrival.NoInfo.Accessible.
        /// </summary>
        internal static string FlightPage_Status_Arrival_NoInfo_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.Status.Arrival.NoInfo.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.Landing.
        /// </summary>
        internal static string FlightPage_Status_Landing {
            get {
                return ResourceManager.GetString("FlightPage.Status.Landing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.Duration.Accessible.
        /// </summary>
        internal static string FlightPage_Status_Duration_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.Status.Duration.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Status.Duration.NoInfo.Accessible.
        /// </summary>
        internal static string FlightPage_Status_Duration_NoInfo_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.Status.Duration.NoInfo.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Delete.
        /// </summary>
        internal static string FlightPage_Delete {
            get {
                return ResourceManager.GetString("FlightPage.Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Delete.Accessibility.
        /// </summary>
        internal static string FlightPage_Delete_Accessibility {
            get {
                return ResourceManager.GetString("FlightPage.Delete.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Restore.
        /// </summary>
        internal static string FlightPage_Restore {
            get {
                return ResourceManager.GetString("FlightPage.Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Restore.Accessibility.
        /// </summary>
        internal static string FlightPage_Restore_Accessibility {
            get {
                return ResourceManager.GetString("FlightPage.Restore.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Parking.
        /// </summary>
        internal static string FlightPage_Parking {
            get {
                return ResourceManager.GetString("FlightPage.Parking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.PreOrder.
        /// </summary>
        internal static string FlightPage_PreOrder {
            get {
                return ResourceManager.GetString("FlightPage.PreOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.ToFromAirport.
        /// </summary>
        internal static string FlightPage_ToFromAirport {
            get {
                return ResourceManager.GetString("FlightPage.ToFromAirport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.SaveFlight.Error.
        /// </summary>
        internal static string FlightPage_SaveFlight_Error {
            get {
                return ResourceManager.GetString("FlightPage.SaveFlight.Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.SaveFlight.Subscribe.Error.
        /// </summary>
        internal static string FlightPage_SaveFlight_Subscribe_Error {
            get {
                return ResourceManager.GetString("FlightPage.SaveFlight.Subscribe.Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.LastUpdated.
        /// </summary>
        internal static string FlightPage_LastUpdated {
            get {
                return ResourceManager.GetString("FlightPage.LastUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.NoCheckinGateInternational.
        /// </summary>
        internal static string FlightPage_NoCheckinGateInternational {
            get {
                return ResourceManager.GetString("FlightPage.NoCheckinGateInternational", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.NoBeltInternational.
        /// </summary>
        internal static string FlightPage_NoBeltInternational {
            get {
                return ResourceManager.GetString("FlightPage.NoBeltInternational", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.WebcamOnly.Accessibility.
        /// </summary>
        internal static string FlightPage_WebcamOnly_Accessibility {
            get {
                return ResourceManager.GetString("FlightPage.WebcamOnly.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.TimeInSecurity.Accessibility.
        /// </summary>
        internal static string FlightPage_TimeInSecurity_Accessibility {
            get {
                return ResourceManager.GetString("FlightPage.TimeInSecurity.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.TimeInSecurity.NoInfo.Accessible.
        /// </summary>
        internal static string FlightPage_TimeInSecurity_NoInfo_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.TimeInSecurity.NoInfo.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.CheckIn.Accessibility.
        /// </summary>
        internal static string FlightPage_CheckIn_Accessibility {
            get {
                return ResourceManager.GetString("FlightPage.CheckIn.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Belt.NoInfo.Accessible.
        /// </summary>
        internal static string FlightPage_Belt_NoInfo_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.Belt.NoInfo.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.Gate.NoInfo.Accessible.
        /// </summary>
        internal static string FlightPage_Gate_NoInfo_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.Gate.NoInfo.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.CheckIn.NoInfo.Accessible.
        /// </summary>
        internal static string FlightPage_CheckIn_NoInfo_Accessible {
            get {
                return ResourceManager.GetString("FlightPage.CheckIn.NoInfo.Accessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPage.TileType.Accessibility.
        /// </summary>
        internal static string FlightPage_TileType_Accessibility {
            get {
                return ResourceManager.GetString("FlightPage.TileType.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Security.MoreThan.
        /// </summary>
        internal static string Security_MoreThan {
            get {
                return ResourceManager.GetString("Security.MoreThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Security.LessThan.
        /// </summary>
        internal static string Security_LessThan {
            get {
                return ResourceManager.GetString("Security.LessThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.AddTravel.
        /// </summary>
        internal static string SearchPage_AddTravel {
            get {
                return ResourceManager.GetString("SearchPage.AddTravel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.SelectAirport.
        /// </summary>
        internal static string SearchPage_SelectAirport {
            get {
                return ResourceManager.GetString("SearchPage.SelectAirport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.ArrivalsTo.
        /// </summary>
        internal static string SearchPage_ArrivalsTo {
            get {
                return ResourceManager.GetString("SearchPage.ArrivalsTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.ArrivalsToPascal.
        /// </summary>
        internal static string SearchPage_ArrivalsToPascal {
            get {
                return ResourceManager.GetString("SearchPage.ArrivalsToPascal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.ArrivalsToHintSelected.
        /// </summary>
        internal static string SearchPage_ArrivalsToHintSelected {
            get {
                return ResourceManager.GetString("SearchPage.ArrivalsToHintSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.ArrivalsToHint.
        /// </summary>
        internal static string SearchPage_ArrivalsToHint {
            get {
                return ResourceManager.GetString("SearchPage.ArrivalsToHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.DeparturesFrom.
        /// </summary>
        internal static string SearchPage_DeparturesFrom {
            get {
                return ResourceManager.GetString("SearchPage.DeparturesFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.DeparturesFromPascal.
        /// </summary>
        internal static string SearchPage_DeparturesFromPascal {
            get {
                return ResourceManager.GetString("SearchPage.DeparturesFromPascal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.DeparturesFromHintSelected.
        /// </summary>
        internal static string SearchPage_DeparturesFromHintSelected {
            get {
                return ResourceManager.GetString("SearchPage.DeparturesFromHintSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.DeparturesFromHint.
        /// </summary>
        internal static string SearchPage_DeparturesFromHint {
            get {
                return ResourceManager.GetString("SearchPage.DeparturesFromHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FilterPlaceholder.
        /// </summary>
        internal static string SearchPage_FilterPlaceholder {
            get {
                return ResourceManager.GetString("SearchPage.FilterPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FilterClear.
        /// </summary>
        internal static string SearchPage_FilterClear {
            get {
                return ResourceManager.GetString("SearchPage.FilterClear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.Calendar.
        /// </summary>
        internal static string SearchPage_Calendar {
            get {
                return ResourceManager.GetString("SearchPage.Calendar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.SearchSelectAirport.
        /// </summary>
        internal static string SearchPage_SearchSelectAirport {
            get {
                return ResourceManager.GetString("SearchPage.SearchSelectAirport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FollowFlight.
        /// </summary>
        internal static string SearchPage_FollowFlight {
            get {
                return ResourceManager.GetString("SearchPage.FollowFlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FollowFlight.Text.
        /// </summary>
        internal static string SearchPage_FollowFlight_Text {
            get {
                return ResourceManager.GetString("SearchPage.FollowFlight.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FollowFlight.AlreadyFollowing.
        /// </summary>
        internal static string SearchPage_FollowFlight_AlreadyFollowing {
            get {
                return ResourceManager.GetString("SearchPage.FollowFlight.AlreadyFollowing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FollowFlight.UnableToFollow.
        /// </summary>
        internal static string SearchPage_FollowFlight_UnableToFollow {
            get {
                return ResourceManager.GetString("SearchPage.FollowFlight.UnableToFollow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FollowFlight.GeneralError.
        /// </summary>
        internal static string SearchPage_FollowFlight_GeneralError {
            get {
                return ResourceManager.GetString("SearchPage.FollowFlight.GeneralError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FollowFlight.OldFlight.
        /// </summary>
        internal static string SearchPage_FollowFlight_OldFlight {
            get {
                return ResourceManager.GetString("SearchPage.FollowFlight.OldFlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.NoFlightsResult.
        /// </summary>
        internal static string SearchPage_NoFlightsResult {
            get {
                return ResourceManager.GetString("SearchPage.NoFlightsResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.NoFlightsResultPickup.
        /// </summary>
        internal static string SearchPage_NoFlightsResultPickup {
            get {
                return ResourceManager.GetString("SearchPage.NoFlightsResultPickup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.ErrorFetchingFlights.
        /// </summary>
        internal static string SearchPage_ErrorFetchingFlights {
            get {
                return ResourceManager.GetString("SearchPage.ErrorFetchingFlights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.ErrorFetchingFlightsNoInternet.
        /// </summary>
        internal static string SearchPage_ErrorFetchingFlightsNoInternet {
            get {
                return ResourceManager.GetString("SearchPage.ErrorFetchingFlightsNoInternet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.ErrorFetchingFlightsNoGPS.
        /// </summary>
        internal static string SearchPage_ErrorFetchingFlightsNoGPS {
            get {
                return ResourceManager.GetString("SearchPage.ErrorFetchingFlightsNoGPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.FlightsResultCount.
        /// </summary>
        internal static string SearchPage_FlightsResultCount {
            get {
                return ResourceManager.GetString("SearchPage.FlightsResultCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer SearchPage.OldFlightsResult.
        /// </summary>
        internal static string SearchPage_OldFlightsResult {
            get {
                return ResourceManager.GetString("SearchPage.OldFlightsResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Menu.Profile.
        /// </summary>
        internal static string Menu_Profile {
            get {
                return ResourceManager.GetString("Menu.Profile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Menu.Travels.
        /// </summary>
        internal static string Menu_Travels {
            get {
                return ResourceManager.GetString("Menu.Travels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NotSavedDialogTitle.
        /// </summary>
        internal static string ProfilePage_NotSavedDialogTitle {
            get {
                return ResourceManager.GetString("ProfilePage.NotSavedDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NotSavedDialogMessage.
        /// </summary>
        internal static string ProfilePage_NotSavedDialogMessage {
            get {
                return ResourceManager.GetString("ProfilePage.NotSavedDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NotSavedDialogOk.
        /// </summary>
        internal static string ProfilePage_NotSavedDialogOk {
            get {
                return ResourceManager.GetString("ProfilePage.NotSavedDialogOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NotSavedDialogCancel.
        /// </summary>
        internal static string ProfilePage_NotSavedDialogCancel {
            get {
                return ResourceManager.GetString("ProfilePage.NotSavedDialogCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Edit.
        /// </summary>
        internal static string ProfilePage_Edit {
            get {
                return ResourceManager.GetString("ProfilePage.Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.YourProfile.
        /// </summary>
        internal static string ProfilePage_YourProfile {
            get {
                return ResourceManager.GetString("ProfilePage.YourProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.LogOut.
        /// </summary>
        internal static string ProfilePage_LogOut {
            get {
                return ResourceManager.GetString("ProfilePage.LogOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutMe.
        /// </summary>
        internal static string ProfilePage_AboutMe {
            get {
                return ResourceManager.GetString("ProfilePage.AboutMe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutMe.Accessibility.
        /// </summary>
        internal static string ProfilePage_AboutMe_Accessibility {
            get {
                return ResourceManager.GetString("ProfilePage.AboutMe.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AccountInformation.
        /// </summary>
        internal static string ProfilePage_AccountInformation {
            get {
                return ResourceManager.GetString("ProfilePage.AccountInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AccountInformation.Accessibility.
        /// </summary>
        internal static string ProfilePage_AccountInformation_Accessibility {
            get {
                return ResourceManager.GetString("ProfilePage.AccountInformation.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AccountInformation.InfoText.
        /// </summary>
        internal static string ProfilePage_AccountInformation_InfoText {
            get {
                return ResourceManager.GetString("ProfilePage.AccountInformation.InfoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AccountInformation.InfoText.Email.
        /// </summary>
        internal static string ProfilePage_AccountInformation_InfoText_Email {
            get {
                return ResourceManager.GetString("ProfilePage.AccountInformation.InfoText.Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AccountInformation.InfoText.Phone.
        /// </summary>
        internal static string ProfilePage_AccountInformation_InfoText_Phone {
            get {
                return ResourceManager.GetString("ProfilePage.AccountInformation.InfoText.Phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AccountInformation.Description.
        /// </summary>
        internal static string ProfilePage_AccountInformation_Description {
            get {
                return ResourceManager.GetString("ProfilePage.AccountInformation.Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Vehicle.Accessibility.
        /// </summary>
        internal static string ProfilePage_Vehicle_Accessibility {
            get {
                return ResourceManager.GetString("ProfilePage.Vehicle.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Vehicle.
        /// </summary>
        internal static string ProfilePage_Vehicle {
            get {
                return ResourceManager.GetString("ProfilePage.Vehicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.VehicleRegNr.
        /// </summary>
        internal static string ProfilePage_VehicleRegNr {
            get {
                return ResourceManager.GetString("ProfilePage.VehicleRegNr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Extras.
        /// </summary>
        internal static string ProfilePage_Extras {
            get {
                return ResourceManager.GetString("ProfilePage.Extras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Paid.
        /// </summary>
        internal static string ProfilePage_Paid {
            get {
                return ResourceManager.GetString("ProfilePage.Paid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Vehicle.AddRegistrationNumberDescription.
        /// </summary>
        internal static string Vehicle_AddRegistrationNumberDescription {
            get {
                return ResourceManager.GetString("Vehicle.AddRegistrationNumberDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Vehicle.RegistrationPlateList.
        /// </summary>
        internal static string Vehicle_RegistrationPlateList {
            get {
                return ResourceManager.GetString("Vehicle.RegistrationPlateList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer Vehicle.RegistrationPlateListCount.
        /// </summary>
        internal static string Vehicle_RegistrationPlateListCount {
            get {
                return ResourceManager.GetString("Vehicle.RegistrationPlateListCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ser opp en lokalisert streng som ligner Vehicle.AddRegistrationNumber.
        /// </summary>
        internal static string Vehicle_AddRegistrationNumber {
            get {
                return ResourceManager.GetString("Vehicle.AddRegistrationNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyParking.
        /// </summary>
        internal static string ProfilePage_MyParking {
            get {
                return ResourceManager.GetString("ProfilePage.MyParking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyParking.Parking.
        /// </summary>
        internal static string ProfilePage_MyParking_Parking {
            get {
                return ResourceManager.GetString("ProfilePage.MyParking.Parking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyParking.NoParkingPurchases.
        /// </summary>
        internal static string ProfilePage_MyParking_NoParkingPurchases {
            get {
                return ResourceManager.GetString("ProfilePage.MyParking.NoParkingPurchases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyParking.NoParkingPurchases.Details.
        /// </summary>
        internal static string ProfilePage_MyParking_NoParkingPurchases_Details {
            get {
                return ResourceManager.GetString("ProfilePage.MyParking.NoParkingPurchases.Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyParking.AccessibilityHeading.
        /// </summary>
        internal static string ProfilePage_MyParking_AccessibilityHeading {
            get {
                return ResourceManager.GetString("ProfilePage.MyParking.AccessibilityHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyParking.ParkingCount.
        /// </summary>
        internal static string ProfilePage_MyParking_ParkingCount {
            get {
                return ResourceManager.GetString("ProfilePage.MyParking.ParkingCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyCharging.
        /// </summary>
        internal static string ProfilePage_MyCharging {
            get {
                return ResourceManager.GetString("ProfilePage.MyCharging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Reference.
        /// </summary>
        internal static string ProfilePage_Reference {
            get {
                return ResourceManager.GetString("ProfilePage.Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Creditcard.
        /// </summary>
        internal static string ProfilePage_Creditcard {
            get {
                return ResourceManager.GetString("ProfilePage.Creditcard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Amount.
        /// </summary>
        internal static string ProfilePage_Amount {
            get {
                return ResourceManager.GetString("ProfilePage.Amount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Save.
        /// </summary>
        internal static string ProfilePage_Save {
            get {
                return ResourceManager.GetString("ProfilePage.Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.FirstName.
        /// </summary>
        internal static string ProfilePage_FirstName {
            get {
                return ResourceManager.GetString("ProfilePage.FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.FullName.
        /// </summary>
        internal static string ProfilePage_FullName {
            get {
                return ResourceManager.GetString("ProfilePage.FullName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AutomationFirstName.
        /// </summary>
        internal static string ProfilePage_AutomationFirstName {
            get {
                return ResourceManager.GetString("ProfilePage.AutomationFirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.LastName.
        /// </summary>
        internal static string ProfilePage_LastName {
            get {
                return ResourceManager.GetString("ProfilePage.LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AutomationLastName.
        /// </summary>
        internal static string ProfilePage_AutomationLastName {
            get {
                return ResourceManager.GetString("ProfilePage.AutomationLastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Email.
        /// </summary>
        internal static string ProfilePage_Email {
            get {
                return ResourceManager.GetString("ProfilePage.Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AutomationEmail.
        /// </summary>
        internal static string ProfilePage_AutomationEmail {
            get {
                return ResourceManager.GetString("ProfilePage.AutomationEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.EmailNotConfirmed1.
        /// </summary>
        internal static string ProfilePage_EmailNotConfirmed1 {
            get {
                return ResourceManager.GetString("ProfilePage.EmailNotConfirmed1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.EmailNotConfirmed2.
        /// </summary>
        internal static string ProfilePage_EmailNotConfirmed2 {
            get {
                return ResourceManager.GetString("ProfilePage.EmailNotConfirmed2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.EmailNotConfirmed3.
        /// </summary>
        internal static string ProfilePage_EmailNotConfirmed3 {
            get {
                return ResourceManager.GetString("ProfilePage.EmailNotConfirmed3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.InvalidEmail.
        /// </summary>
        internal static string ProfilePage_InvalidEmail {
            get {
                return ResourceManager.GetString("ProfilePage.InvalidEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.EmailAlreadyInUse.
        /// </summary>
        internal static string ProfilePage_EmailAlreadyInUse {
            get {
                return ResourceManager.GetString("ProfilePage.EmailAlreadyInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.EmailAlreadyInUseServerError.
        /// </summary>
        internal static string ProfilePage_EmailAlreadyInUseServerError {
            get {
                return ResourceManager.GetString("ProfilePage.EmailAlreadyInUseServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Password.
        /// </summary>
        internal static string ProfilePage_Password {
            get {
                return ResourceManager.GetString("ProfilePage.Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.ChangePassword.
        /// </summary>
        internal static string ProfilePage_ChangePassword {
            get {
                return ResourceManager.GetString("ProfilePage.ChangePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NewPassword.
        /// </summary>
        internal static string ProfilePage_NewPassword {
            get {
                return ResourceManager.GetString("ProfilePage.NewPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NewPasswordConfirm.
        /// </summary>
        internal static string ProfilePage_NewPasswordConfirm {
            get {
                return ResourceManager.GetString("ProfilePage.NewPasswordConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NewPassword.DifferentPasswords.
        /// </summary>
        internal static string ProfilePage_NewPassword_DifferentPasswords {
            get {
                return ResourceManager.GetString("ProfilePage.NewPassword.DifferentPasswords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NewPassword.ServerValidation.Invalid.
        /// </summary>
        internal static string ProfilePage_NewPassword_ServerValidation_Invalid {
            get {
                return ResourceManager.GetString("ProfilePage.NewPassword.ServerValidation.Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NewPassword.IncorrectCurrentPassword.
        /// </summary>
        internal static string ProfilePage_NewPassword_IncorrectCurrentPassword {
            get {
                return ResourceManager.GetString("ProfilePage.NewPassword.IncorrectCurrentPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NewPassword.Invalid.
        /// </summary>
        internal static string ProfilePage_NewPassword_Invalid {
            get {
                return ResourceManager.GetString("ProfilePage.NewPassword.Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NewPassword.SameAsOld.
        /// </summary>
        internal static string ProfilePage_NewPassword_SameAsOld {
            get {
                return ResourceManager.GetString("ProfilePage.NewPassword.SameAsOld", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NewPassword.Updated.
        /// </summary>
        internal static string ProfilePage_NewPassword_Updated {
            get {
                return ResourceManager.GetString("ProfilePage.NewPassword.Updated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.CurrentPassword.
        /// </summary>
        internal static string ProfilePage_CurrentPassword {
            get {
                return ResourceManager.GetString("ProfilePage.CurrentPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Phone.
        /// </summary>
        internal static string ProfilePage_Phone {
            get {
                return ResourceManager.GetString("ProfilePage.Phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AutomationPhone.
        /// </summary>
        internal static string ProfilePage_AutomationPhone {
            get {
                return ResourceManager.GetString("ProfilePage.AutomationPhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.PhoneNotConfirmed1.
        /// </summary>
        internal static string ProfilePage_PhoneNotConfirmed1 {
            get {
                return ResourceManager.GetString("ProfilePage.PhoneNotConfirmed1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.PhoneNotConfirmed2.
        /// </summary>
        internal static string ProfilePage_PhoneNotConfirmed2 {
            get {
                return ResourceManager.GetString("ProfilePage.PhoneNotConfirmed2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.PhoneNotConfirmed3.
        /// </summary>
        internal static string ProfilePage_PhoneNotConfirmed3 {
            get {
                return ResourceManager.GetString("ProfilePage.PhoneNotConfirmed3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SmsCode.
        /// </summary>
        internal static string ProfilePage_SmsCode {
            get {
                return ResourceManager.GetString("ProfilePage.SmsCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SmsCodeInvalid.
        /// </summary>
        internal static string ProfilePage_SmsCodeInvalid {
            get {
                return ResourceManager.GetString("ProfilePage.SmsCodeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SmsPin.Nr1.
        /// </summary>
        internal static string ProfilePage_SmsPin_Nr1 {
            get {
                return ResourceManager.GetString("ProfilePage.SmsPin.Nr1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SmsPin.Nr2.
        /// </summary>
        internal static string ProfilePage_SmsPin_Nr2 {
            get {
                return ResourceManager.GetString("ProfilePage.SmsPin.Nr2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SmsPin.Nr3.
        /// </summary>
        internal static string ProfilePage_SmsPin_Nr3 {
            get {
                return ResourceManager.GetString("ProfilePage.SmsPin.Nr3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SmsPin.Nr4.
        /// </summary>
        internal static string ProfilePage_SmsPin_Nr4 {
            get {
                return ResourceManager.GetString("ProfilePage.SmsPin.Nr4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.InvalidPhoneNumber.
        /// </summary>
        internal static string ProfilePage_InvalidPhoneNumber {
            get {
                return ResourceManager.GetString("ProfilePage.InvalidPhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.PhoneAlreadyInUse.
        /// </summary>
        internal static string ProfilePage_PhoneAlreadyInUse {
            get {
                return ResourceManager.GetString("ProfilePage.PhoneAlreadyInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.PhoneAlreadyInUseServerError.
        /// </summary>
        internal static string ProfilePage_PhoneAlreadyInUseServerError {
            get {
                return ResourceManager.GetString("ProfilePage.PhoneAlreadyInUseServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.PhoneConfirmSMSCode.
        /// </summary>
        internal static string ProfilePage_PhoneConfirmSMSCode {
            get {
                return ResourceManager.GetString("ProfilePage.PhoneConfirmSMSCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Address.
        /// </summary>
        internal static string ProfilePage_Address {
            get {
                return ResourceManager.GetString("ProfilePage.Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AutomationAddress.
        /// </summary>
        internal static string ProfilePage_AutomationAddress {
            get {
                return ResourceManager.GetString("ProfilePage.AutomationAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.PostalCode.
        /// </summary>
        internal static string ProfilePage_PostalCode {
            get {
                return ResourceManager.GetString("ProfilePage.PostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AutomationPostalCode.
        /// </summary>
        internal static string ProfilePage_AutomationPostalCode {
            get {
                return ResourceManager.GetString("ProfilePage.AutomationPostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.InvalidPostalCode.
        /// </summary>
        internal static string ProfilePage_InvalidPostalCode {
            get {
                return ResourceManager.GetString("ProfilePage.InvalidPostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.PostalCity.
        /// </summary>
        internal static string ProfilePage_PostalCity {
            get {
                return ResourceManager.GetString("ProfilePage.PostalCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AutomationPostalCity.
        /// </summary>
        internal static string ProfilePage_AutomationPostalCity {
            get {
                return ResourceManager.GetString("ProfilePage.AutomationPostalCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SaveSuccess.
        /// </summary>
        internal static string ProfilePage_SaveSuccess {
            get {
                return ResourceManager.GetString("ProfilePage.SaveSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SaveSuccessEmail.
        /// </summary>
        internal static string ProfilePage_SaveSuccessEmail {
            get {
                return ResourceManager.GetString("ProfilePage.SaveSuccessEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SaveSuccessPhoneNumber.
        /// </summary>
        internal static string ProfilePage_SaveSuccessPhoneNumber {
            get {
                return ResourceManager.GetString("ProfilePage.SaveSuccessPhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.SaveError.
        /// </summary>
        internal static string ProfilePage_SaveError {
            get {
                return ResourceManager.GetString("ProfilePage.SaveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.DeleteProfile.
        /// </summary>
        internal static string ProfilePage_DeleteProfile {
            get {
                return ResourceManager.GetString("ProfilePage.DeleteProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.DeleteProfile.Dialog.Title.
        /// </summary>
        internal static string ProfilePage_DeleteProfile_Dialog_Title {
            get {
                return ResourceManager.GetString("ProfilePage.DeleteProfile.Dialog.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.DeleteProfile.Dialog.Text.
        /// </summary>
        internal static string ProfilePage_DeleteProfile_Dialog_Text {
            get {
                return ResourceManager.GetString("ProfilePage.DeleteProfile.Dialog.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.DeleteProfile.Dialog.Accept.
        /// </summary>
        internal static string ProfilePage_DeleteProfile_Dialog_Accept {
            get {
                return ResourceManager.GetString("ProfilePage.DeleteProfile.Dialog.Accept", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.DeleteProfile.Dialog.GoBack.
        /// </summary>
        internal static string ProfilePage_DeleteProfile_Dialog_GoBack {
            get {
                return ResourceManager.GetString("ProfilePage.DeleteProfile.Dialog.GoBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NotLoggedIn.Header.
        /// </summary>
        internal static string ProfilePage_NotLoggedIn_Header {
            get {
                return ResourceManager.GetString("ProfilePage.NotLoggedIn.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NotLoggedIn.Text.
        /// </summary>
        internal static string ProfilePage_NotLoggedIn_Text {
            get {
                return ResourceManager.GetString("ProfilePage.NotLoggedIn.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.NotLoggedIn.ButtonText.
        /// </summary>
        internal static string ProfilePage_NotLoggedIn_ButtonText {
            get {
                return ResourceManager.GetString("ProfilePage.NotLoggedIn.ButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Feedback.
        /// </summary>
        internal static string ProfilePage_Feedback {
            get {
                return ResourceManager.GetString("ProfilePage.Feedback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Feedback.Accessibility.
        /// </summary>
        internal static string ProfilePage_Feedback_Accessibility {
            get {
                return ResourceManager.GetString("ProfilePage.Feedback.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.Feedback.Url.
        /// </summary>
        internal static string ProfilePage_Feedback_Url {
            get {
                return ResourceManager.GetString("ProfilePage.Feedback.Url", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyConsent.
        /// </summary>
        internal static string ProfilePage_MyConsent {
            get {
                return ResourceManager.GetString("ProfilePage.MyConsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyConsent.Accessibility.
        /// </summary>
        internal static string ProfilePage_MyConsent_Accessibility {
            get {
                return ResourceManager.GetString("ProfilePage.MyConsent.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyConsent.Introduction.
        /// </summary>
        internal static string ProfilePage_MyConsent_Introduction {
            get {
                return ResourceManager.GetString("ProfilePage.MyConsent.Introduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyConsent.ReadMore.
        /// </summary>
        internal static string ProfilePage_MyConsent_ReadMore {
            get {
                return ResourceManager.GetString("ProfilePage.MyConsent.ReadMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.MyConsent.UpdateFailed.
        /// </summary>
        internal static string ProfilePage_MyConsent_UpdateFailed {
            get {
                return ResourceManager.GetString("ProfilePage.MyConsent.UpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.
        /// </summary>
        internal static string ProfilePage_AboutTheApp {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.Accessibility.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_Accessibility {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.Introduction.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_Introduction {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.Introduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.PrivacyLinkLabel.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_PrivacyLinkLabel {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.PrivacyLinkLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.PrivacyLink.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_PrivacyLink {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.PrivacyLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.DisclaimerTitle.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_DisclaimerTitle {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.DisclaimerTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.DisclaimerContent.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_DisclaimerContent {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.DisclaimerContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.FlightTimesTitle.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_FlightTimesTitle {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.FlightTimesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.FlightTimesContent.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_FlightTimesContent {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.FlightTimesContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.NotificationsTitle.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_NotificationsTitle {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.NotificationsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.NotificationsContent.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_NotificationsContent {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.NotificationsContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.TransportationTitle.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_TransportationTitle {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.TransportationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.TransportationContent.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_TransportationContent {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.TransportationContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.LibrariesTitle.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_LibrariesTitle {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.LibrariesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.LibrariesContentDroid.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_LibrariesContentDroid {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.LibrariesContentDroid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ProfilePage.AboutTheApp.LibrariesContentiOS.
        /// </summary>
        internal static string ProfilePage_AboutTheApp_LibrariesContentiOS {
            get {
                return ResourceManager.GetString("ProfilePage.AboutTheApp.LibrariesContentiOS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPNSWebService.Unsubscribe.Error.
        /// </summary>
        internal static string FlightPNSWebService_Unsubscribe_Error {
            get {
                return ResourceManager.GetString("FlightPNSWebService.Unsubscribe.Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer FlightPNSWebService.Unsubscribe.SyncError.
        /// </summary>
        internal static string FlightPNSWebService_Unsubscribe_SyncError {
            get {
                return ResourceManager.GetString("FlightPNSWebService.Unsubscribe.SyncError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer AlrevelAirportsService.Favourites.Accessibility.
        /// </summary>
        internal static string AlrevelAirportsService_Favourites_Accessibility {
            get {
                return ResourceManager.GetString("AlrevelAirportsService.Favourites.Accessibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer HelpPage.FavouriteAirports.
        /// </summary>
        internal static string HelpPage_FavouriteAirports {
            get {
                return ResourceManager.GetString("HelpPage.FavouriteAirports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer HelpPage.FavouriteAirportsList.
        /// </summary>
        internal static string HelpPage_FavouriteAirportsList {
            get {
                return ResourceManager.GetString("HelpPage.FavouriteAirportsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer HelpPage.MainAirports.
        /// </summary>
        internal static string HelpPage_MainAirports {
            get {
                return ResourceManager.GetString("HelpPage.MainAirports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer HelpPage.MainAirportsList.
        /// </summary>
        internal static string HelpPage_MainAirportsList {
            get {
                return ResourceManager.GetString("HelpPage.MainAirportsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer HelpPage.AllAirports.
        /// </summary>
        internal static string HelpPage_AllAirports {
            get {
                return ResourceManager.GetString("HelpPage.AllAirports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer HelpPage.AllAirportsList.
        /// </summary>
        internal static string HelpPage_AllAirportsList {
            get {
                return ResourceManager.GetString("HelpPage.AllAirportsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WebcamPage.Header.
        /// </summary>
        internal static string WebcamPage_Header {
            get {
                return ResourceManager.GetString("WebcamPage.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WebcamPage.WebcamName.
        /// </summary>
        internal static string WebcamPage_WebcamName {
            get {
                return ResourceManager.GetString("WebcamPage.WebcamName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WebcamPage.WebcamUpdated.
        /// </summary>
        internal static string WebcamPage_WebcamUpdated {
            get {
                return ResourceManager.GetString("WebcamPage.WebcamUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WalkthroughPage.Next.
        /// </summary>
        internal static string WalkthroughPage_Next {
            get {
                return ResourceManager.GetString("WalkthroughPage.Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WalkthroughPage.GotIt.
        /// </summary>
        internal static string WalkthroughPage_GotIt {
            get {
                return ResourceManager.GetString("WalkthroughPage.GotIt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WalkthroughPage.First.Header.
        /// </summary>
        internal static string WalkthroughPage_First_Header {
            get {
                return ResourceManager.GetString("WalkthroughPage.First.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WalkthroughPage.First.Text.
        /// </summary>
        internal static string WalkthroughPage_First_Text {
            get {
                return ResourceManager.GetString("WalkthroughPage.First.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WalkthroughPage.Second.Header.
        /// </summary>
        internal static string WalkthroughPage_Second_Header {
            get {
                return ResourceManager.GetString("WalkthroughPage.Second.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WalkthroughPage.Second.Text.
        /// </summary>
        internal static string WalkthroughPage_Second_Text {
            get {
                return ResourceManager.GetString("WalkthroughPage.Second.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WalkthroughPage.Third.Header.
        /// </summary>
        internal static string WalkthroughPage_Third_Header {
            get {
                return ResourceManager.GetString("WalkthroughPage.Third.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer WalkthroughPage.Third.Text.
        /// </summary>
        internal static string WalkthroughPage_Third_Text {
            get {
                return ResourceManager.GetString("WalkthroughPage.Third.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TipsOfferPage.NavBarTipsTitle.
        /// </summary>
        internal static string TipsOfferPage_NavBarTipsTitle {
            get {
                return ResourceManager.GetString("TipsOfferPage.NavBarTipsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TipsOfferPage.NavBarOffersTitle.
        /// </summary>
        internal static string TipsOfferPage_NavBarOffersTitle {
            get {
                return ResourceManager.GetString("TipsOfferPage.NavBarOffersTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TipsOfferPage.NavBarParkingTitle.
        /// </summary>
        internal static string TipsOfferPage_NavBarParkingTitle {
            get {
                return ResourceManager.GetString("TipsOfferPage.NavBarParkingTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TipsOfferPage.NavBarPreOrdersTitle.
        /// </summary>
        internal static string TipsOfferPage_NavBarPreOrdersTitle {
            get {
                return ResourceManager.GetString("TipsOfferPage.NavBarPreOrdersTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TipsOfferPage.Order.
        /// </summary>
        internal static string TipsOfferPage_Order {
            get {
                return ResourceManager.GetString("TipsOfferPage.Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TipsOfferPage.ListOfTips.
        /// </summary>
        internal static string TipsOfferPage_ListOfTips {
            get {
                return ResourceManager.GetString("TipsOfferPage.ListOfTips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.PriceNow.
        /// </summary>
        internal static string OffersPage_PriceNow {
            get {
                return ResourceManager.GetString("OffersPage.PriceNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.PriceBefore.
        /// </summary>
        internal static string OffersPage_PriceBefore {
            get {
                return ResourceManager.GetString("OffersPage.PriceBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.ShopsListShops.
        /// </summary>
        internal static string OffersPage_ShopsListShops {
            get {
                return ResourceManager.GetString("OffersPage.ShopsListShops", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.ShopsListDeals.
        /// </summary>
        internal static string OffersPage_ShopsListDeals {
            get {
                return ResourceManager.GetString("OffersPage.ShopsListDeals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.SeAll.
        /// </summary>
        internal static string OffersPage_SeAll {
            get {
                return ResourceManager.GetString("OffersPage.SeAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.Email.
        /// </summary>
        internal static string OffersPage_Email {
            get {
                return ResourceManager.GetString("OffersPage.Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.Phone.
        /// </summary>
        internal static string OffersPage_Phone {
            get {
                return ResourceManager.GetString("OffersPage.Phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.All.
        /// </summary>
        internal static string OffersPage_All {
            get {
                return ResourceManager.GetString("OffersPage.All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.Filter.
        /// </summary>
        internal static string OffersPage_Filter {
            get {
                return ResourceManager.GetString("OffersPage.Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.Facilities.PikcerHelpText.
        /// </summary>
        internal static string OffersPage_Facilities_PikcerHelpText {
            get {
                return ResourceManager.GetString("OffersPage.Facilities.PikcerHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.Facilities.Allergens.
        /// </summary>
        internal static string OffersPage_Facilities_Allergens {
            get {
                return ResourceManager.GetString("OffersPage.Facilities.Allergens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.Facilities.Category.
        /// </summary>
        internal static string OffersPage_Facilities_Category {
            get {
                return ResourceManager.GetString("OffersPage.Facilities.Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.Facilities.ShowResult.
        /// </summary>
        internal static string OffersPage_Facilities_ShowResult {
            get {
                return ResourceManager.GetString("OffersPage.Facilities.ShowResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OffersPage.Facilities.ReadMore.
        /// </summary>
        internal static string OffersPage_Facilities_ReadMore {
            get {
                return ResourceManager.GetString("OffersPage.Facilities.ReadMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.AccessibleTap.
        /// </summary>
        internal static string OnAirportPage_AccessibleTap {
            get {
                return ResourceManager.GetString("OnAirportPage.AccessibleTap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.PageTitle.
        /// </summary>
        internal static string OnAirportPage_PageTitle {
            get {
                return ResourceManager.GetString("OnAirportPage.PageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.TipsBrick.
        /// </summary>
        internal static string OnAirportPage_TipsBrick {
            get {
                return ResourceManager.GetString("OnAirportPage.TipsBrick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.ShoppingBrick.
        /// </summary>
        internal static string OnAirportPage_ShoppingBrick {
            get {
                return ResourceManager.GetString("OnAirportPage.ShoppingBrick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.FoodDrinksBrick.
        /// </summary>
        internal static string OnAirportPage_FoodDrinksBrick {
            get {
                return ResourceManager.GetString("OnAirportPage.FoodDrinksBrick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.WebCameraBrick.
        /// </summary>
        internal static string OnAirportPage_WebCameraBrick {
            get {
                return ResourceManager.GetString("OnAirportPage.WebCameraBrick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.WebLinkHelpText.
        /// </summary>
        internal static string OnAirportPage_WebLinkHelpText {
            get {
                return ResourceManager.GetString("OnAirportPage.WebLinkHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.WebLink.
        /// </summary>
        internal static string OnAirportPage_WebLink {
            get {
                return ResourceManager.GetString("OnAirportPage.WebLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.ActivityIndicatorHelpText.
        /// </summary>
        internal static string OnAirportPage_ActivityIndicatorHelpText {
            get {
                return ResourceManager.GetString("OnAirportPage.ActivityIndicatorHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.NegativeDegrees.
        /// </summary>
        internal static string OnAirportPage_NegativeDegrees {
            get {
                return ResourceManager.GetString("OnAirportPage.NegativeDegrees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.ClickAndPickUp.
        /// </summary>
        internal static string OnAirportPage_ClickAndPickUp {
            get {
                return ResourceManager.GetString("OnAirportPage.ClickAndPickUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.SelectAirport.
        /// </summary>
        internal static string OnAirportPage_SelectAirport {
            get {
                return ResourceManager.GetString("OnAirportPage.SelectAirport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer OnAirportPage.OutdoorMap.
        /// </summary>
        internal static string OnAirportPage_OutdoorMap {
            get {
                return ResourceManager.GetString("OnAirportPage.OutdoorMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.ToFromAirport.
        /// </summary>
        internal static string TransportService_ToFromAirport {
            get {
                return ResourceManager.GetString("TransportService.ToFromAirport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.FromAirport.
        /// </summary>
        internal static string TransportService_FromAirport {
            get {
                return ResourceManager.GetString("TransportService.FromAirport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.ToAirport.
        /// </summary>
        internal static string TransportService_ToAirport {
            get {
                return ResourceManager.GetString("TransportService.ToAirport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Today.
        /// </summary>
        internal static string TransportService_Today {
            get {
                return ResourceManager.GetString("TransportService.Today", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Tomorrow.
        /// </summary>
        internal static string TransportService_Tomorrow {
            get {
                return ResourceManager.GetString("TransportService.Tomorrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Search.
        /// </summary>
        internal static string TransportService_Search {
            get {
                return ResourceManager.GetString("TransportService.Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.HourShort.
        /// </summary>
        internal static string TransportService_HourShort {
            get {
                return ResourceManager.GetString("TransportService.HourShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.MinutesShort.
        /// </summary>
        internal static string TransportService_MinutesShort {
            get {
                return ResourceManager.GetString("TransportService.MinutesShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.AutomationTextEnterStopPlace.
        /// </summary>
        internal static string TransportService_AutomationTextEnterStopPlace {
            get {
                return ResourceManager.GetString("TransportService.AutomationTextEnterStopPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Airplane.
        /// </summary>
        internal static string TransportService_Airplane {
            get {
                return ResourceManager.GetString("TransportService.Airplane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Bus.
        /// </summary>
        internal static string TransportService_Bus {
            get {
                return ResourceManager.GetString("TransportService.Bus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Rail.
        /// </summary>
        internal static string TransportService_Rail {
            get {
                return ResourceManager.GetString("TransportService.Rail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Subway.
        /// </summary>
        internal static string TransportService_Subway {
            get {
                return ResourceManager.GetString("TransportService.Subway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Tram.
        /// </summary>
        internal static string TransportService_Tram {
            get {
                return ResourceManager.GetString("TransportService.Tram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Walk.
        /// </summary>
        internal static string TransportService_Walk {
            get {
                return ResourceManager.GetString("TransportService.Walk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Ferry.
        /// </summary>
        internal static string TransportService_Ferry {
            get {
                return ResourceManager.GetString("TransportService.Ferry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Disclaimer.
        /// </summary>
        internal static string TransportService_Disclaimer {
            get {
                return ResourceManager.GetString("TransportService.Disclaimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.ErrorFetchingTransportNoInternet.
        /// </summary>
        internal static string TransportService_ErrorFetchingTransportNoInternet {
            get {
                return ResourceManager.GetString("TransportService.ErrorFetchingTransportNoInternet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.EmptyView.Header.
        /// </summary>
        internal static string TransportService_EmptyView_Header {
            get {
                return ResourceManager.GetString("TransportService.EmptyView.Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.EmptyView.Info.
        /// </summary>
        internal static string TransportService_EmptyView_Info {
            get {
                return ResourceManager.GetString("TransportService.EmptyView.Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.CurrentSelectedDate.
        /// </summary>
        internal static string TransportService_CurrentSelectedDate {
            get {
                return ResourceManager.GetString("TransportService.CurrentSelectedDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.At.
        /// </summary>
        internal static string TransportService_At {
            get {
                return ResourceManager.GetString("TransportService.At", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Take.
        /// </summary>
        internal static string TransportService_Take {
            get {
                return ResourceManager.GetString("TransportService.Take", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.CantShowMoreSteps.
        /// </summary>
        internal static string TransportService_CantShowMoreSteps {
            get {
                return ResourceManager.GetString("TransportService.CantShowMoreSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Selected.
        /// </summary>
        internal static string TransportService_Selected {
            get {
                return ResourceManager.GetString("TransportService.Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.NotSelected.
        /// </summary>
        internal static string TransportService_NotSelected {
            get {
                return ResourceManager.GetString("TransportService.NotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.RemoveText.
        /// </summary>
        internal static string TransportService_RemoveText {
            get {
                return ResourceManager.GetString("TransportService.RemoveText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Meter.
        /// </summary>
        internal static string TransportService_Meter {
            get {
                return ResourceManager.GetString("TransportService.Meter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.Stops.
        /// </summary>
        internal static string TransportService_Stops {
            get {
                return ResourceManager.GetString("TransportService.Stops", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.NoSearchResult.
        /// </summary>
        internal static string TransportService_NoSearchResult {
            get {
                return ResourceManager.GetString("TransportService.NoSearchResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.NoSearchResultDescription.
        /// </summary>
        internal static string TransportService_NoSearchResultDescription {
            get {
                return ResourceManager.GetString("TransportService.NoSearchResultDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.NoStationsResultDescription.
        /// </summary>
        internal static string TransportService_NoStationsResultDescription {
            get {
                return ResourceManager.GetString("TransportService.NoStationsResultDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.TripsCount.
        /// </summary>
        internal static string TransportService_TripsCount {
            get {
                return ResourceManager.GetString("TransportService.TripsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer TransportService.StationsCount.
        /// </summary>
        internal static string TransportService_StationsCount {
            get {
                return ResourceManager.GetString("TransportService.StationsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.PageTitle.
        /// </summary>
        internal static string EvChargingPage_PageTitle {
            get {
                return ResourceManager.GetString("EvChargingPage.PageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.AboutEvCharging.
        /// </summary>
        internal static string EvChargingPage_AboutEvCharging {
            get {
                return ResourceManager.GetString("EvChargingPage.AboutEvCharging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.PinDesc.
        /// </summary>
        internal static string EvChargingPage_PinDesc {
            get {
                return ResourceManager.GetString("EvChargingPage.PinDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.LeftBtn.
        /// </summary>
        internal static string EvChargingPage_LeftBtn {
            get {
                return ResourceManager.GetString("EvChargingPage.LeftBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.RightBtn.
        /// </summary>
        internal static string EvChargingPage_RightBtn {
            get {
                return ResourceManager.GetString("EvChargingPage.RightBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.StartChargingBtn.
        /// </summary>
        internal static string EvChargingPage_StartChargingBtn {
            get {
                return ResourceManager.GetString("EvChargingPage.StartChargingBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.SmsPin.Nr1.
        /// </summary>
        internal static string EvChargingPage_SmsPin_Nr1 {
            get {
                return ResourceManager.GetString("EvChargingPage.SmsPin.Nr1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.SmsPin.Nr2.
        /// </summary>
        internal static string EvChargingPage_SmsPin_Nr2 {
            get {
                return ResourceManager.GetString("EvChargingPage.SmsPin.Nr2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.SmsPin.Nr3.
        /// </summary>
        internal static string EvChargingPage_SmsPin_Nr3 {
            get {
                return ResourceManager.GetString("EvChargingPage.SmsPin.Nr3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer EvChargingPage.SmsPin.Nr4.
        /// </summary>
        internal static string EvChargingPage_SmsPin_Nr4 {
            get {
                return ResourceManager.GetString("EvChargingPage.SmsPin.Nr4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicesPage.ParkingNav.
        /// </summary>
        internal static string ParkingServicesPage_ParkingNav {
            get {
                return ResourceManager.GetString("ParkingServicesPage.ParkingNav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicesPage.EvChargingNav.
        /// </summary>
        internal static string ParkingServicesPage_EvChargingNav {
            get {
                return ResourceManager.GetString("ParkingServicesPage.EvChargingNav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.EmailLabel.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_EmailLabel {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.EmailLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.TermsAndConditionsLink.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_TermsAndConditionsLink {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.TermsAndConditionsLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.PayButton.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_PayButton {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.PayButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.Title.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_Title {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.ChargingStarted.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_ChargingStarted {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.ChargingStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.Error.General.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_Error_General {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.Error.General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.Navigation.GoHome.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_Navigation_GoHome {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.Navigation.GoHome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.Navigation.GoToStatusPage.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_Navigation_GoToStatusPage {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.Navigation.GoToStatusPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.PriceText.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_PriceText {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.PriceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Søker etter en lokalisert streng som tilsvarer ParkingServicePage.EvCharging.InvalidEmail.
        /// </summary>
        internal static string ParkingServicePage_EvCharging_InvalidEmail {
            get {
                return ResourceManager.GetString("ParkingServicePage.EvCharging.InvalidEmail", resourceCulture);
            }
        }
    }
}
