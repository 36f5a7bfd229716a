/*
 * Runs parking end to end. The first test searches two dates from the date dialogs with an unknown
 * discount code and adds an extra. The payment is refused, then paid with approval switched on,
 * and the booking is listed under My parking and cancelled. The second test adds a booking found
 * by reference and airport, changes its registration number, and resets the stored booking.
 * TapButton taps the first Button with a given text.
 */
using System;
using System.Linq;
using BrivoTix.PageModels;
using BrivoTix.Pages;
using Headless;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobParkingTests
    {
        [Fact]
        public void A_booking_is_paid_only_when_approved_then_listed_in_my_parkings_until_cancelled()
        {
            TestPhone.Start("origin=alrevel://open/login");
            Screen.Tab(1);
            Screen.Tap("Parking");
            // The arrival and departure dates come from the phone's date dialogs.
            var arrival = Screen.Find("File: calendar_icon_purple.png");
            // The departure calendar lies six screen elements after the arrival calendar icon.
            Screen.Tap(arrival);
            Screen.Answer(DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"));
            Screen.Tap(arrival + 6);
            Screen.Answer(DateTime.Today.AddDays(32).ToString("yyyy-MM-dd"));
            Screen.Type(Screen.Find("Discount code") + 1, "NOPE");
            TapButton("Find parking");
            // The unknown code is reported, yet the search still reaches the parking list.
            Assert.Contains("No discount found for the code 'NOPE'", Screen.Print());
            var search = (FindParkingPageModel)TestPhone.Shown.BindingContext;
            // Each end of the period is stored as its date plus its time, to compare with the
            // search after cancelling.
            var period = (search.FromDate.Add(search.FromTime), search.ToDate.Add(search.ToTime));

            Screen.Tap("P10 Premium");
            Screen.Tap("kr 199,-");
            Screen.Tap("☐");
            Screen.Tap("Next");
            Screen.Tap("Next");
            Screen.Tap("☐");
            Assert.Contains("kr 839,-", Screen.Print());

            // The terminal refuses: the summary says so, and cancelling gives back the search period.
            TapButton("Pay");
            // Outside the try, ApprovePayments is false, so the payment is refused. The refusal
            // shows on the receipt page, not in a dialog.
            Assert.Empty(HeadlessPlatform.Dialogs);
            Assert.IsType<ParkingResumeReceiptPage>(TestPhone.Shown);
            Assert.Contains("The payment could not be completed. Please try again.", Screen.Print());
            TapButton("Cancel");
            search = (FindParkingPageModel)TestPhone.Shown.BindingContext;
            // Cancelling returns to the search page with the same period as before.
            Assert.Equal(period, (search.FromDate.Add(search.FromTime), search.ToDate.Add(search.ToTime)));
            Screen.Back();

            // Approval is on only around Pay, and finally turns it off even if the tap fails.
            TestBackend.Store.ApprovePayments = true;
            try
            {
                TapButton("Pay");
            }
            finally
            {
                TestBackend.Store.ApprovePayments = false;
            }
            var receipt = Screen.Print();
            Assert.Contains("Receipt", receipt);
            // The reference is taken from the last booking in the store, which is the one just
            // paid.
            var reference = TestBackend.Store.Parking.Bookings.Last().Reference;
            Assert.Contains(reference, receipt);

            TapButton("OK");
            Screen.Tab(4);
            Screen.Tap("My parking");
            Screen.Tap("P10 Premium");
            Assert.Contains(reference, Screen.Print());
            TapButton("Cancel booking");
            Screen.Answer("Yes");
            Assert.DoesNotContain("P10 Premium", Screen.Print());
        }

        [Fact]
        public void My_parkings_adds_a_booking_found_by_email_and_reference_and_changes_its_driver_details()
        {
            TestPhone.Start("origin=alrevel://open/login");
            Screen.Tab(4);
            Screen.Tap("My parking");
            // The logged-in user already has an Oslo booking and none at Bergen.
            Assert.Contains("Oslo Airport | P11 Standard", Screen.Print());
            Assert.DoesNotContain("Bergen Airport", Screen.Print());

            TapButton("Find parking");
            Screen.Type(Screen.Find("Reference") + 1, "P377120");
            Screen.Tap(Screen.Find("Choose airport") + 1);
            Screen.Tap(Screen.Find("Bergen lufthavn, Flesland") + 1);
            TapButton("Find a booking");
            Screen.Answer("OK");
            // The booking is fetched from the store so that finally can undo what the test changes
            // on it.
            var booking = TestBackend.Store.Parking.Bookings.Single(b => b.Reference == "P377120");
            try
            {
                Assert.Contains("Bergen Airport | P1 Short term", Screen.Print());

                Screen.Tap("Bergen Airport");
                TapButton("Change driver details");
                Screen.Type(Screen.Find("Registration number") + 1, "NEW999");
                TapButton("Change booking");
                Screen.Answer("OK");
                Screen.Tap("Bergen Airport");
                Assert.Contains("Registration number: | NEW999", Screen.Print());
            }
            finally
            {
                // Clearing UserId detaches the booking from the user, and the registration goes
                // back to the value it had before the change.
                booking.UserId = null;
                booking.VehicleRegistrationNumber = "EL12345";
            }
        }

        /// <summary>
        /// Prints the screen, then taps the 1-based number of the first Button whose text matches
        /// exactly. If none matches, the number is 0.
        /// </summary>
        private static void TapButton(string text)
        {
            Screen.Print();
            Screen.Tap(Screen.Targets.ToList().FindIndex(t => t is Button b && b.Text == text) + 1);
        }
    }
}
