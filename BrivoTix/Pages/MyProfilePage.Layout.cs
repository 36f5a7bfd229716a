/*
 * Builds the profile page's view tree in code: a scroll view holding a stack of titles and white
 * grid sections, where each value row sits between thin separator rows. Texts come from
 * translation keys, while values and link commands are bound by path to the page's binding
 * context. The account grid and the email and phone labels are registered in the page's name scope
 * and stored in fields before the sections are built. The helpers only place elements in grid rows
 * and columns, so each caller must add the result to a grid with enough rows and columns.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using BrivoTix.Constants;
using BrivoTix.Controls;
using BrivoTix.Enums;

namespace BrivoTix.Pages {
    public partial class MyProfilePage : BaseContentPage {

        /// <summary>
        /// The account grid is created first so it can be registered by name, but it is filled
        /// last, in the account information section.
        /// </summary>
        private void InitializeComponent() {
            var accountGrid = CreateSectionGrid(7, true);
            var emailValueLabel = new FadedLabel();
            var phoneValueLabel = new FadedLabel();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterElementName(nameScope, "accountInformationGrid", accountGrid);
            RegisterElementName(nameScope, "emailLabel", emailValueLabel);
            RegisterElementName(nameScope, "phoneLabel", phoneValueLabel);
            accountInformationGrid = accountGrid;
            emailLabel = emailValueLabel;
            phoneLabel = phoneValueLabel;

            NavigationTitle = Translate("ProfilePage.YourProfile");
            SetValue(BaseContentPage.ShowBackButtonProperty, true);

            var scrollView = new ScrollView { Padding = new Thickness(0d, 0d, 0d, 30d) };
            var stack = new StackLayout { Spacing = 12d };

            // About me
            stack.Children.Add(new MediumTitleLabel {
                Margin = new Thickness(17d, 5d, 17d, 0d),
                Text = Translate("ProfilePage.AboutMe")
            });

            var aboutMeGrid = CreateSectionGrid(7, false);
            aboutMeGrid.Children.Add(CreateSeparator(0, 2));
            aboutMeGrid.Children.Add(CreateFieldTitle(1, "ProfilePage.FullName"));
            aboutMeGrid.Children.Add(ConfigureValueLabel(new FadedLabel(), 1, "UserProfile.FullName"));
            aboutMeGrid.Children.Add(CreateSeparator(2, 2));
            aboutMeGrid.Children.Add(CreateFieldTitle(3, "ProfilePage.PostalCode"));
            aboutMeGrid.Children.Add(ConfigureValueLabel(new FadedLabel(), 3, "UserProfile.PostalCode"));
            aboutMeGrid.Children.Add(CreateSeparator(4, 2));

            var aboutMeLink = new LinkLabel {
                Margin = new Thickness(17d, 0d),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = Translate("ProfilePage.Edit")
            };
            Grid.SetRow(aboutMeLink, 5);
            Grid.SetColumn(aboutMeLink, 1);
            aboutMeLink.SetValue(LinkLabel.FontSizeProperty, 14d);
            aboutMeLink.SetBinding(LinkLabel.LinkCommandProperty, "NavigateToAboutMeCommand");
            AutomationProperties.SetIsInAccessibleTree(aboutMeLink, true);
            AutomationProperties.SetName(aboutMeLink, Translate("ProfilePage.Edit"));
            aboutMeLink.SetValue(LinkLabel.ChevronVisibleProperty, true);
            aboutMeLink.SetValue(LinkLabel.HideUnderlineProperty, true);
            aboutMeLink.SetValue(LinkLabel.LineColorProperty, Color.Transparent);
            aboutMeLink.SetValue(LinkLabel.ChevronDirectionProperty, ChevronDirection.Right);
            aboutMeGrid.Children.Add(aboutMeLink);
            aboutMeGrid.Children.Add(CreateSeparator(6, 2));
            stack.Children.Add(aboutMeGrid);

            // My airport
            stack.Children.Add(CreateSectionTitle("ProfilePage.MyAirport", "ProfilePage.MyAirport.Accessibility"));

            var airportGrid = CreateSectionGrid(3, true);
            airportGrid.Children.Add(CreateSeparator(0, 3));
            var airportLabel = ConfigureValueLabel(new FadedLabel(), 1, "Airport");
            airportLabel.LineBreakMode = LineBreakMode.TailTruncation;
            airportGrid.Children.Add(airportLabel);
            var airportLink = CreateEditLink();
            airportLink.SetValue(LinkLabel.LineColorProperty, Color.Transparent);
            var airportTapGesture = new TapGestureRecognizer();
            airportTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "AirportSelectCommand");
            airportLink.GestureRecognizers.Add(airportTapGesture);
            airportGrid.Children.Add(CreateEditLinkContainer(1, airportLink));
            airportGrid.Children.Add(CreateSeparator(2, 3));
            stack.Children.Add(airportGrid);

            // Vehicle
            stack.Children.Add(CreateSectionTitle("ProfilePage.Vehicle", "ProfilePage.Vehicle.Accessibility"));

            var vehicleGrid = CreateSectionGrid(3, true);
            vehicleGrid.Children.Add(CreateSeparator(0, 3));
            var vehicleLabel = ConfigureValueLabel(new FadedLabel(), 1, "RegistrationNumbers");
            vehicleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            vehicleGrid.Children.Add(vehicleLabel);
            var vehicleLink = CreateEditLink();
            vehicleLink.SetBinding(LinkLabel.LinkCommandProperty, "NavigateToVehicleCommand");
            vehicleLink.SetValue(LinkLabel.LineColorProperty, Color.Transparent);
            vehicleGrid.Children.Add(CreateEditLinkContainer(1, vehicleLink));
            vehicleGrid.Children.Add(CreateSeparator(2, 3));
            stack.Children.Add(vehicleGrid);

            // Credit card
            stack.Children.Add(CreateSectionTitle("ProfilePage.CreditCard", "ProfilePage.CreditCard"));

            var creditCardGrid = CreateSectionGrid(3, true);
            creditCardGrid.Children.Add(CreateSeparator(0, 3));
            var creditCardLabel = ConfigureValueLabel(new FadedLabel(), 1, "PaymentCards");
            creditCardLabel.LineBreakMode = LineBreakMode.TailTruncation;
            creditCardGrid.Children.Add(creditCardLabel);
            var creditCardLink = CreateEditLink();
            creditCardLink.SetBinding(LinkLabel.LinkCommandProperty, "NavigateToCreditCardCommand");
            creditCardLink.SetValue(LinkLabel.LineColorProperty, Color.Transparent);
            creditCardGrid.Children.Add(CreateEditLinkContainer(1, creditCardLink));
            creditCardGrid.Children.Add(CreateSeparator(2, 3));
            stack.Children.Add(creditCardGrid);

            // Account information
            stack.Children.Add(CreateSectionTitle("ProfilePage.AccountInformation", null));

            accountGrid.Children.Add(CreateSeparator(0, 3));
            accountGrid.Children.Add(CreateFieldTitle(1, "ProfilePage.Email"));

            var emailConfirmedImage = new NoAutomationImage {
                WidthRequest = 20d,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(emailConfirmedImage, 1);
            Grid.SetColumn(emailConfirmedImage, 1);
            emailConfirmedImage.SetBinding(VisualElement.IsVisibleProperty, "EmailNotConfirmed");
            emailConfirmedImage.PropertyChanged += EmailNotConfirmedPropertyChanged;
            emailConfirmedImage.Source = "Bekreftet.png";
            accountGrid.Children.Add(emailConfirmedImage);

            ConfigureValueLabel(emailValueLabel, 1, "UserProfile.NotificationEmail");
            emailValueLabel.LineBreakMode = LineBreakMode.TailTruncation;
            accountGrid.Children.Add(emailValueLabel);

            var emailLink = CreateEditLink();
            emailLink.SetBinding(LinkLabel.LinkCommandProperty, "NavigateToEmailCommand");
            accountGrid.Children.Add(CreateEditLinkContainer(1, emailLink));
            accountGrid.Children.Add(CreateSeparator(2, 3));

            accountGrid.Children.Add(CreateFieldTitle(3, "ProfilePage.Phone"));

            var phoneConfirmedImage = new NoAutomationImage {
                WidthRequest = 20d,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(phoneConfirmedImage, 3);
            Grid.SetColumn(phoneConfirmedImage, 1);
            phoneConfirmedImage.SetBinding(VisualElement.IsVisibleProperty, "PhoneNotConfirmed");
            phoneConfirmedImage.PropertyChanged += PhoneNotConfirmedPropertyChanged;
            phoneConfirmedImage.Source = "Bekreftet.png";
            accountGrid.Children.Add(phoneConfirmedImage);

            ConfigureValueLabel(phoneValueLabel, 3, "UserProfile.NotificationPhoneNumber");
            accountGrid.Children.Add(phoneValueLabel);

            var phoneLink = CreateEditLink();
            phoneLink.SetBinding(LinkLabel.LinkCommandProperty, "NavigateToPhoneCommand");
            phoneLink.SetValue(LinkLabel.LineColorProperty, Color.Transparent);
            accountGrid.Children.Add(CreateEditLinkContainer(3, phoneLink));
            accountGrid.Children.Add(CreateSeparator(4, 3));

            accountGrid.Children.Add(CreateFieldTitle(5, "ProfilePage.Password"));

            var passwordLink = CreateEditLink();
            passwordLink.SetBinding(LinkLabel.LinkCommandProperty, "NavigateToPasswordCommand");
            passwordLink.SetValue(LinkLabel.LineColorProperty, Color.Transparent);
            accountGrid.Children.Add(CreateEditLinkContainer(5, passwordLink));
            accountGrid.Children.Add(CreateSeparator(6, 3));
            stack.Children.Add(accountGrid);

            scrollView.Content = stack;
            Content = scrollView;
        }

        private static string Translate(string key) {
            // Calls the translation markup extension directly, with a null service provider, and
            // casts its result to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static void RegisterElementName(INameScope nameScope, string name, Element element) {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; only an unset one takes the registered name.
            if (element.StyleId == null)
                element.StyleId = name;
        }

        private static Grid CreateSectionGrid(int rowCount, bool withActionColumn) {
            var grid = new Grid {
                ColumnSpacing = 12d,
                RowSpacing = 15d,
                BackgroundColor = Color.White
            };
            // Even rows are separators 1 unit high and odd rows hold content 18 units high: with
            // rowCount 7 the heights are 1,18,1,18,1,18,1.
            for (int row = 0; row < rowCount; row++)
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(row % 2 == 0 ? 1d : 18d) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The action column is column 2, where CreateEditLinkContainer places its container.
            if (withActionColumn)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        private static MediumTitleLabel CreateSectionTitle(string textKey, string accessibilityKey) {
            var title = new MediumTitleLabel {
                Margin = new Thickness(17d, 8d, 17d, 0d),
                Text = Translate(textKey)
            };
            // A null key leaves the automation name unset, as for the account information title.
            if (accessibilityKey != null)
                AutomationProperties.SetName(title, Translate(accessibilityKey));
            return title;
        }

        private static BoxView CreateSeparator(int row, int columnSpan) {
            var separator = new BoxView { Color = AlrevelColors.alrevel_lyseGra };
            Grid.SetRow(separator, row);
            // The span starts at column 0; callers pass 2 for two-column grids and 3 for grids
            // with the action column.
            Grid.SetColumnSpan(separator, columnSpan);
            return separator;
        }

        private static ContentLabel CreateFieldTitle(int row, string textKey) {
            var title = new ContentLabel {
                Margin = new Thickness(17d, 0d),
                Text = Translate(textKey)
            };
            Grid.SetRow(title, row);
            return title;
        }

        private static FadedLabel ConfigureValueLabel(FadedLabel label, int row, string bindingPath) {
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            label.FontSize = 14d;
            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }

        private static LinkLabel CreateEditLink() {
            var link = new LinkLabel {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = Translate("ProfilePage.Edit")
            };
            link.SetValue(LinkLabel.FontSizeProperty, 14d);
            // The link stays out of the accessibility tree because the container from
            // CreateEditLinkContainer carries the accessible "Edit" name.
            AutomationProperties.SetIsInAccessibleTree(link, false);
            link.SetValue(LinkLabel.ChevronVisibleProperty, true);
            link.SetValue(LinkLabel.HideUnderlineProperty, true);
            link.SetValue(LinkLabel.ChevronDirectionProperty, ChevronDirection.Right);
            return link;
        }

        private static ContentView CreateEditLinkContainer(int row, LinkLabel link) {
            var container = new ContentView {
                Margin = new Thickness(0d, 0d, 17d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(container, row);
            Grid.SetColumn(container, 2);
            AutomationProperties.SetIsInAccessibleTree(container, true);
            AutomationProperties.SetName(container, Translate("ProfilePage.Edit"));
            container.Content = link;
            return container;
        }
    }
}
