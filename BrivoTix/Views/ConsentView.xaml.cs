/*
 * Shows a single consent in a Grid whose full-text and link rows expand and collapse with short
 * fades. It re-raises toggle and link taps as events that carry the consent given to the
 * constructor. On expand, the rows are resized first and the labels are then faded in; on
 * collapse, the labels fade out and are then hidden.
 */
using System;
using System.Threading.Tasks;
using BrivoTix.Controls;
using BrivoTix.Events;
using BrivoTix.Services.ConsentsWebService.Models;
using Xamarin.Forms;

namespace BrivoTix.Views
{
    public partial class ConsentView : Grid
    {
        readonly Consent _consent;

        public event EventHandler<ConsentEventArgs> ConsentToggled;
        public event EventHandler<ConsentEventArgs> LinkTapped;

        public ConsentView(Consent consent)
        {
            InitializeComponent();

            // The consent is also the binding context, so bindings and the events use the same
            // object.
            BindingContext = _consent = consent;
        }

        async void Handle_Expanded(object sender, EventArgs e)
        {
            fullConsentRow.Height = new GridLength(1, GridUnitType.Star);
            // The link row gets no height when the consent has no link text.
            consentLinkRow.Height = _consent.LinkText.IsPresent() ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Absolute);

            // Waits 200 ms after resizing before the labels are shown.
            await Task.Delay(200);

            FullConsentLabel.IsVisible = true;
            LinkLabel.IsVisible = true;

            await Task.WhenAll(FullConsentLabel.FadeTo(1, 100), LinkLabel.FadeTo(1, 100));

            AutomationProperties.SetIsInAccessibleTree(FullConsentLabel, true); // Update voice-over
        }

        async void Handle_Collapsed(object sender, EventArgs e)
        {
            consentLinkRow.Height = new GridLength(0, GridUnitType.Absolute);
            fullConsentRow.Height = new GridLength(0, GridUnitType.Absolute);

            await Task.WhenAll(FullConsentLabel.FadeTo(0, 100), LinkLabel.FadeTo(0, 100));

            FullConsentLabel.IsVisible = false;
            LinkLabel.IsVisible = false;

            // Opacity goes back to 0 so the next expand fades in from transparent.
            FullConsentLabel.Opacity = 0;
            LinkLabel.Opacity = 0;

            AutomationProperties.SetIsInAccessibleTree(FullConsentLabel, false); // Update voice-over
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        void Handle_Toggled(object sender, EventArgs e)
            => ConsentToggled?.Invoke(this, new ConsentEventArgs {Consent = _consent});

        void Handle_LinkTapped(object sender, EventArgs e)
            => LinkTapped?.Invoke(this, new ConsentEventArgs {Consent = _consent});
    }
}
