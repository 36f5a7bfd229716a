/*
 * Starts the app with a push extra, then feeds it a shared-flight link, a push for that flight and
 * a low-memory signal, checking after each what the app shows or records. Analytics.Events and
 * Crashes.Errors are locked while read or cleared, since events can be added to them while the
 * test reads them.
 */
using System;
using System.Linq;
using BrivoTix.PageModels;
using BrivoTix.Pages;
using Headless;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobAndroidEventsTests
    {
        [Fact]
        public void ALocalNotificationASharedFlightLinkItsPushAndLowMemoryReachTheApp()
        {
            // Cleared before the start, so the geofence event checked below can only come from
            // this start.
            lock (Analytics.Events)
                Analytics.Events.Clear();
            // The start's extra must produce an analytics event in the geofence category whose
            // Event property is the opened-app value.
            TestPhone.Start("pushType=GEOFECNE");
            lock (Analytics.Events)
                Assert.Contains(Analytics.Events, e => e.Name == AppCenterEventCategory.GeofenceEventCategory
                    && e.Properties["Event"] == AppCenterEventCategory.OpenedAppGeofenceEvent);

            // The link follows the shared flight and opens the travels tab.
            var flight = $"SK4011-OSL-BGO-{DateTime.Today.AddDays(1):yyyyMMdd}";
            // The flight id ends in tomorrow's date as yyyyMMdd, so the shared flight always lies
            // in the future.
            Host.NewIntent(Phone.Handset.Intent(new[] { "origin=alrevel://open/shared/travel/" + flight }));
            Assert.IsType<TravelsPage>(TestPhone.Shown);
            Screen.Find("SK4011");

            // Logged out, a push for a followed flight opens the stored travel.
            Host.NewIntent(Phone.Handset.Intent(new[] { "flightId=SK4011" }));
            var page = Assert.IsType<FlightPage>(TestPhone.Shown);
            // The push names only SK4011, and the page's travel must be the one stored from the
            // link, with its full id including route and date.
            Assert.Equal(flight, ((FlightPageModel)page.BindingContext).Travel.Flight.Id);

            Host.LowMemory();
            lock (Crashes.Errors)
                Assert.Contains(Crashes.Errors, e => e.Error is OutOfMemoryException && e.Properties["Message"] == "OnLowMemory");
        }
    }
}
