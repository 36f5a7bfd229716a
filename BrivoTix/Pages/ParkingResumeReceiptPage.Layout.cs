/*
 * Builds the page's view tree in code. A root grid stacks an error panel and a content panel whose
 * visibility depends on HasParkigResult, one shown as-is and the other through the "not"
 * converter. The content panel holds a bound order-summary grid, a terms-consent block and
 * navigation buttons, some hidden in receipt mode. Static helpers translate keys and place views
 * in grid cells.
 */
using BrivoTix.Controls;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
	public partial class ParkingResumeReceiptPage : BaseContentPage
	{
		private void InitializeComponent()
		{
			IValueConverter not = FindConverter("not");

			SetBinding(BaseContentPage.ErrorTextProperty, new Binding("ErrorMessage"));
			SetValue(BaseContentPage.ShowBackButtonProperty, false);
			SetBinding(BaseContentPage.NavigationTitleProperty, new Binding("PageTitle"));

			var rootGrid = new Grid();

			// Shown when no parking result is available
			var errorLayout = new StackLayout();
			errorLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasParkigResult", converter: not));
			var errorLabel = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			errorLabel.SetBinding(Label.TextProperty, "NoIdeaError");
			errorLayout.Children.Add(errorLabel);
			var errorCancelButton = new TransparentButton
			{
				Text = Translate("General.Cancel"),
				Padding = new Thickness(50, 8),
				Margin = new Thickness(0, 10, 0, 25)
			};
			errorCancelButton.SetBinding(Button.CommandProperty, "ErrorParkingPurchaseCommand");
			errorCancelButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReceiptMode", converter: not));
			errorLayout.Children.Add(errorCancelButton);
			rootGrid.Children.Add(errorLayout);

			var contentLayout = new StackLayout
			{
				Padding = new Thickness(20, 0),
				Spacing = 10
			};
			contentLayout.SetBinding(VisualElement.IsVisibleProperty, "HasParkigResult");

			var receiptInformationLabel = new ContentLabel { Text = Translate("ParkingResumeReceiptPage.ReceiptInformation") };
			receiptInformationLabel.SetBinding(VisualElement.IsVisibleProperty, "IsReceiptMode");
			contentLayout.Children.Add(receiptInformationLabel);

			// Order summary
			var summaryFrame = new BorderedFrame
			{
				Margin = new Thickness(-10, 0),
				BorderColor = AlrevelColors.alrevel_lyseGra,
				BackgroundColor = AlrevelColors.alrevel_white,
				Padding = new Thickness(0)
			};
			summaryFrame.SetValue(Frame.CornerRadiusProperty, 10f);

			var detailsGrid = new Grid
			{
				Padding = new Thickness(20),
				VerticalOptions = LayoutOptions.Start,
				ColumnSpacing = 10
			};
			detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			detailsGrid.RowDefinitions.Add(FixedRow(40));
			detailsGrid.RowDefinitions.Add(FixedRow(20));
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			detailsGrid.RowDefinitions.Add(BoundRow("ReferenceRowHeight"));
			detailsGrid.RowDefinitions.Add(FixedRow(20));
			detailsGrid.RowDefinitions.Add(FixedRow(20));
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			detailsGrid.RowDefinitions.Add(FixedRow(50));
			detailsGrid.RowDefinitions.Add(FixedRow(20));
			detailsGrid.RowDefinitions.Add(FixedRow(20));
			detailsGrid.RowDefinitions.Add(FixedRow(20));
			detailsGrid.RowDefinitions.Add(FixedRow(20));
			detailsGrid.RowDefinitions.Add(BoundRow("PaymentInfoTitleRowHeight"));
			detailsGrid.RowDefinitions.Add(BoundRow("PaymentInfoRowHeight"));
			detailsGrid.RowDefinitions.Add(FixedRow(30));
			detailsGrid.RowDefinitions.Add(FixedRow(40));
			detailsGrid.RowDefinitions.Add(FixedRow(2));

			var orderSummaryTitle = new LargeTitleLabel
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = Translate("ParkingResumeReceiptPage.OrderSummary")
			};
			Grid.SetColumnSpan(orderSummaryTitle, 2);
			detailsGrid.Children.Add(orderSummaryTitle);

			detailsGrid.Children.Add(CaptionLabel("ParkingResumeReceiptPage.Airport", 1));
			detailsGrid.Children.Add(BoundLabel("AirportName", 1));

			detailsGrid.Children.Add(CaptionLabel("ParkingResumeReceiptPage.Product", 2));
			var productWithExtrasLayout = AtCell(new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand
			}, 2, 1);
			productWithExtrasLayout.SetBinding(VisualElement.IsVisibleProperty, "HasExtras");
			var productNameLabel = new ContentLabel { HorizontalOptions = LayoutOptions.Start };
			productNameLabel.SetBinding(Label.TextProperty, "Product");
			productWithExtrasLayout.Children.Add(productNameLabel);
			var parkingPriceLabel = new ContentLabel { HorizontalOptions = LayoutOptions.EndAndExpand };
			parkingPriceLabel.SetBinding(Label.TextProperty, "ParkingPrice");
			productWithExtrasLayout.Children.Add(parkingPriceLabel);
			detailsGrid.Children.Add(productWithExtrasLayout);
			var productLabel = BoundLabel("Product", 2);
			productLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasExtras", converter: not));
			detailsGrid.Children.Add(productLabel);

			detailsGrid.Children.Add(CaptionLabel("ParkingResumeReceiptPage.Reference", 3));
			detailsGrid.Children.Add(BoundLabel("Reference", 3));

			detailsGrid.Children.Add(CaptionLabel("General.FromColumn", 4));
			detailsGrid.Children.Add(BoundLabel("FormattedFrom", 4));

			detailsGrid.Children.Add(CaptionLabel("General.ToColumn", 5));
			detailsGrid.Children.Add(BoundLabel("FormattedTo", 5));

			var extrasCaption = CaptionLabel("ParkingResumeReceiptPage.Extras", 6);
			extrasCaption.SetBinding(VisualElement.IsVisibleProperty, "HasExtras");
			detailsGrid.Children.Add(extrasCaption);
			var extrasLayout = AtCell(new StackLayout(), 6, 1);
			extrasLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Extras");
			BindableLayout.SetItemTemplate(extrasLayout, new DataTemplate(new ExtrasItemTemplate { root = this }.LoadDataTemplate));
			detailsGrid.Children.Add(extrasLayout);

			var personalInformationTitle = AtCell(new LargeTitleLabel
			{
				Margin = new Thickness(0, 10, 0, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = Translate("ParkingResumeReceiptPage.PersonalInformationTitle")
			}, 7);
			Grid.SetColumnSpan(personalInformationTitle, 2);
			detailsGrid.Children.Add(personalInformationTitle);

			detailsGrid.Children.Add(CaptionLabel("ParkingResumeReceiptPage.PersonalInformationName", 8));
			detailsGrid.Children.Add(BoundLabel("UserName", 8));

			detailsGrid.Children.Add(CaptionLabel("ParkingResumeReceiptPage.PersonalInformationEMail", 9));
			detailsGrid.Children.Add(BoundLabel("UserEmail", 9));

			detailsGrid.Children.Add(CaptionLabel("ParkingResumeReceiptPage.PersonalInformationPhone", 10));
			detailsGrid.Children.Add(BoundLabel("UserPhone", 10));

			detailsGrid.Children.Add(CaptionLabel("ParkingResumeReceiptPage.PersonalInformationVehicle", 11));
			detailsGrid.Children.Add(BoundLabel("VehicelRegNumber", 11));

			var creditCardTitle = AtCell(new LargeTitleLabel
			{
				Margin = new Thickness(0, 10, 0, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = Translate("ProfilePage.CreditCard")
			}, 12);
			Grid.SetColumnSpan(creditCardTitle, 2);
			creditCardTitle.SetBinding(VisualElement.IsVisibleProperty, "HasPaymentInfo");
			detailsGrid.Children.Add(creditCardTitle);

			var cardIssuerLabel = AtCell(new LabelBold(), 13);
			cardIssuerLabel.SetBinding(VisualElement.IsVisibleProperty, "HasPaymentInfo");
			cardIssuerLabel.SetBinding(Label.TextProperty, "CardIssuer");
			detailsGrid.Children.Add(cardIssuerLabel);
			var maskedPanLabel = BoundLabel("MaskedPan", 13);
			maskedPanLabel.SetBinding(VisualElement.IsVisibleProperty, "HasPaymentInfo");
			detailsGrid.Children.Add(maskedPanLabel);

			var priceSeparator = AtCell(new BoxView
			{
				HeightRequest = 2,
				VerticalOptions = LayoutOptions.EndAndExpand,
				BackgroundColor = AlrevelColors.alrevel_lyseGra
			}, 14);
			Grid.SetColumnSpan(priceSeparator, 2);
			detailsGrid.Children.Add(priceSeparator);

			var amountCaption = CaptionLabel("StartParkingPage.Amount", 15);
			amountCaption.VerticalTextAlignment = TextAlignment.Center;
			detailsGrid.Children.Add(amountCaption);
			var priceLabel = AtCell(new LabelBold
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.End
			}, 15, 1);
			priceLabel.SetBinding(Label.TextProperty, "Price");
			detailsGrid.Children.Add(priceLabel);

			var bottomSeparator = AtCell(new BoxView { BackgroundColor = AlrevelColors.alrevel_lyseGra }, 16);
			Grid.SetColumnSpan(bottomSeparator, 2);
			detailsGrid.Children.Add(bottomSeparator);

			summaryFrame.Content = detailsGrid;
			contentLayout.Children.Add(summaryFrame);

			// Terms and conditions
			var termsGrid = new Grid { Margin = new Thickness(10, 0) };
			termsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReceiptMode", converter: not));
			termsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			termsGrid.RowDefinitions.Add(FixedRow(30));
			termsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			termsGrid.RowDefinitions.Add(BoundRow("HasTermsErrorHeight"));
			termsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25) });
			termsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var consentLabel = new ContentLabel { VerticalOptions = LayoutOptions.CenterAndExpand };
			Grid.SetColumnSpan(consentLabel, 2);
			consentLabel.SetBinding(Label.TextProperty, "ConsentDesc");
			termsGrid.Children.Add(consentLabel);

			var termsToggle = AtCell(new ToggleBox
			{
				HeightRequest = 25,
				Margin = new Thickness(0, 5, 0, 0)
			}, 1);
			termsToggle.SetBinding(AutomationProperties.NameProperty, "TermsCheckBoxAutomationName");
			AutomationProperties.SetIsInAccessibleTree(termsToggle, true);
			termsToggle.SetBinding(ToggleBox.ToggleCommandProperty, "UserHasConsentedCommand");
			termsToggle.SetBinding(ToggleBox.ToggeledProperty, "HasConsented");
			termsToggle.SetBinding(ToggleBox.WarningProperty, "MissingTerms");
			termsGrid.Children.Add(termsToggle);

			var termsTextSpan = new Span { Text = Translate("ParkingServicePage.EvCharging.TermsAndConditions") };
			var termsLinkSpan = new Span
			{
				Text = Translate("ParkingServicePage.EvCharging.TermsAndConditionsLink"),
				TextDecorations = TextDecorations.Underline,
				TextColor = AlrevelColors.alrevel_fiolett
			};
			var termsTap = new TapGestureRecognizer();
			termsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoToTermsConditionCommand", BindingMode.OneWay));
			termsLinkSpan.GestureRecognizers.Add(termsTap);
			var termsText = new FormattedString();
			termsText.Spans.Add(termsTextSpan);
			termsText.Spans.Add(termsLinkSpan);
			var termsLabel = AtCell(new SmallTitleLabel
			{
				Margin = new Thickness(0, 5, 0, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FormattedText = termsText
			}, 1, 1);
			Grid.SetRowSpan(termsLabel, 2);
			termsGrid.Children.Add(termsLabel);

			var termsErrorImage = AtCell(new NoAutomationImage
			{
				Source = "Feil.png",
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.CenterAndExpand
			}, 3);
			termsGrid.Children.Add(termsErrorImage);
			var termsErrorLabel = AtCell(new ContentLabel
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = Translate("ParkingServicePage.EvCharging.TermsAndConditionsError")
			}, 3, 1);
			termsGrid.Children.Add(termsErrorLabel);

			contentLayout.Children.Add(termsGrid);

			var nextButton = new StandardButton
			{
				Padding = new Thickness(50, 8),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, 8)
			};
			nextButton.SetBinding(Button.CommandProperty, "NavigateToNextPageCommand");
			nextButton.SetBinding(Button.TextProperty, "NavigationBtnText");
			contentLayout.Children.Add(nextButton);

			var cancelButton = new TransparentButton
			{
				Text = Translate("General.Cancel"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(50, 8),
				Margin = new Thickness(0, 10, 0, 25)
			};
			cancelButton.SetBinding(Button.CommandProperty, "CancelParkingPurchaseCommand");
			cancelButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReceiptMode", converter: not));
			contentLayout.Children.Add(cancelButton);

			rootGrid.Children.Add(contentLayout);
			Content = new ScrollView { Content = rootGrid };
		}

		private IValueConverter FindConverter(string key)
		{
			// Page resources are checked before application resources; a key that is found but is
			// not a converter gives null.
			if (Resources != null && Resources.TryGetValue(key, out var local))
				return local as IValueConverter;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var shared))
				return shared as IValueConverter;
			return null;
		}

		private static string Translate(string key)
		{
			return (string)new TranslateExtension { Text = key }.ProvideValue(null);
		}

		private static RowDefinition FixedRow(double height)
		{
			return new RowDefinition { Height = new GridLength(height) };
		}

		private static RowDefinition BoundRow(string path)
		{
			var row = new RowDefinition();
			// The height comes from the bound view-model property at runtime rather than a fixed
			// value.
			row.SetBinding(RowDefinition.HeightProperty, path);
			return row;
		}

		/// <summary>
		/// The column defaults to 0, the caption column. The same view is returned so placement can
		/// be done inside an Add call.
		/// </summary>
		private static T AtCell<T>(T view, int row, int column = 0) where T : View
		{
			Grid.SetRow(view, row);
			Grid.SetColumn(view, column);
			return view;
		}

		private static LabelBold CaptionLabel(string key, int row)
		{
			return AtCell(new LabelBold { Text = Translate(key) }, row);
		}

		private static ContentLabel BoundLabel(string path, int row)
		{
			var label = AtCell(new ContentLabel(), row, 1);
			label.SetBinding(Label.TextProperty, path);
			return label;
		}
	}
}
