/*
 * Builds the profile page in code: tappable sections whose labels and tap commands are bound by
 * property path, plus an account grid holding faded email and phone labels. The constructor places
 * both labels in one row of that grid, and its first size change picks each label's style
 * depending on whether both labels have been given width.
 */
using BrivoTix.Controls;
using BrivoTix.Helpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfilePage : BaseContentPage
    {
        public MyProfilePage()
        {
            InitializeComponent();

            // The handler removes itself after one run, so the style choice happens only once.
            accountInformationGrid.SizeChanged += AccountInformationGrid_SizeChanged;
            accountInformationGrid.Children.Clear();
            accountInformationGrid.ColumnDefinitions.Clear();
            accountInformationGrid.RowDefinitions.Clear();

            accountInformationGrid.Children.Add(emailLabel, 0, 0);
            accountInformationGrid.Children.Add(phoneLabel, 1, 0);
        }

        private void InitializeComponent()
        {
            var fullNameLabel = new Label();
            fullNameLabel.SetBinding(Label.TextProperty, "UserProfile.FullName");

            var postalCodeLabel = new Label();
            postalCodeLabel.SetBinding(Label.TextProperty, "UserProfile.PostalCode");

            var aboutMeSection = CreateSection("NavigateToAboutMeCommand", fullNameLabel, postalCodeLabel);

            var airportLabel = new Label();
            airportLabel.SetBinding(Label.TextProperty, "Airport");

            var airportSection = CreateSection("AirportSelectCommand", airportLabel);

            var registrationNumbersLabel = new Label();
            registrationNumbersLabel.SetBinding(Label.TextProperty, "RegistrationNumbers");

            var vehicleSection = CreateSection("NavigateToVehicleCommand", registrationNumbersLabel);

            var paymentCardsLabel = new Label();
            paymentCardsLabel.SetBinding(Label.TextProperty, "PaymentCards");

            var paymentCardsSection = CreateSection("NavigateToCreditCardCommand", paymentCardsLabel);

            var emailNotConfirmedIndicator = new BoxView();
            emailNotConfirmedIndicator.SetBinding(VisualElement.IsVisibleProperty, "EmailNotConfirmed");

            emailLabel = new FadedLabel();
            emailLabel.SetBinding(Label.TextProperty, "UserProfile.NotificationEmail");
            AddTapCommand(emailLabel, "NavigateToEmailCommand");

            var phoneNotConfirmedIndicator = new BoxView();
            phoneNotConfirmedIndicator.SetBinding(VisualElement.IsVisibleProperty, "PhoneNotConfirmed");

            phoneLabel = new FadedLabel();
            phoneLabel.SetBinding(Label.TextProperty, "UserProfile.NotificationPhoneNumber");
            AddTapCommand(phoneLabel, "NavigateToPhoneCommand");

            accountInformationGrid = new Grid();

            var accountSection = new StackLayout
            {
                Children =
                {
                    emailNotConfirmedIndicator,
                    phoneNotConfirmedIndicator,
                    accountInformationGrid
                }
            };

            var passwordSection = CreateSection("NavigateToPasswordCommand");

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        aboutMeSection,
                        airportSection,
                        vehicleSection,
                        paymentCardsSection,
                        accountSection,
                        passwordSection
                    }
                }
            };
        }

        /// <summary>
        /// With no views, as for the password section, the section holds only the tap gesture.
        /// </summary>
        private static StackLayout CreateSection(string commandPath, params View[] views)
        {
            var section = new StackLayout();
            foreach (var view in views)
            {
                section.Children.Add(view);
            }
            AddTapCommand(section, commandPath);
            return section;
        }

        private static void AddTapCommand(View view, string commandPath)
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            // The command is resolved through binding by path, not passed in directly.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tapGestureRecognizer);
        }

        private void AccountInformationGrid_SizeChanged(object sender, EventArgs e)
        {
            Device.InvokeOnMainThreadAsync(() => AccountInformationGrid_SizeChangedAsync(sender, e));
        }

        private async Task AccountInformationGrid_SizeChangedAsync(object sender, EventArgs e)
        {
            // The short wait lets layout assign label widths before they are read.
            await Task.Delay(50);
            // The _2CG resources are used only when both labels have positive width; otherwise
            // each label gets its single variant.
            emailLabel.DynamicResource = (emailLabel.Width > 0 && phoneLabel.Width > 0) ? StyleConstants.MP_LABELFADED_EMAIL_2CG : StyleConstants.MP_LABELFADED_EMAIL;
            phoneLabel.DynamicResource = (emailLabel.Width > 0 && phoneLabel.Width > 0) ? StyleConstants.MP_LABELFADED_MOBILE_2CG : StyleConstants.MP_LABELFADED_MOBILE;
            accountInformationGrid.SizeChanged -= AccountInformationGrid_SizeChanged;
        }
    }
}
