/*
 * Builds the parking receipt view in code. It is a vertical stack of labels, an error button, an
 * extras list and a consent row, each bound by property name to the page's BindingContext.
 * CreateReceiptDetails constructs the whole tree in one pass and returns its root, while the
 * constructor only loads the XAML part. Visibility follows view-model flags: HasParkigResult picks
 * between the no-result label and the result block, HasExtras picks between two product layouts,
 * and IsReceiptMode shows the header, error button and consent row.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;

using BrivoTix.PageModels;
using BrivoTix.Resx;
using BrivoTix.ViewModels;

namespace BrivoTix.Pages
{
	public partial class ParkingResumeReceiptPage : BaseContentPage
	{
		public ParkingResumeReceiptPage()
		{
			// Loads the XAML-declared part of the page; named XAML elements exist only after this
			// runs.
			InitializeComponent();

		}

		/// <summary>
		/// Returns a new, detached view tree on each call. The bindings are string paths, so a
		/// renamed view-model property leaves its element blank or at its default instead of
		/// failing to compile.
		/// </summary>
		private View CreateReceiptDetails()
		{
			var errorMessageLabel = new Label();
			errorMessageLabel.SetBinding(Label.TextProperty, "ErrorMessage");

			var titleLabel = new Label();
			titleLabel.SetBinding(Label.TextProperty, "PageTitle");

			var noResultLabel = new Label();
			// The trigger sets IsVisible to false only while HasParkigResult equals true, and
			// otherwise the label keeps its default visibility. Together with resultLayout, which
			// binds directly to the same flag, only one of the two shows at a time.
			noResultLabel.Triggers.Add(new DataTrigger(typeof(Label))
			{
				Binding = new Binding("HasParkigResult"),
				Value = true,
				Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
			});
			noResultLabel.SetBinding(Label.TextProperty, "NoIdeaError");

			var errorButton = new Button();
			errorButton.SetBinding(Button.CommandProperty, "ErrorParkingPurchaseCommand");
			errorButton.SetBinding(VisualElement.IsVisibleProperty, "IsReceiptMode");

			var resultLayout = new StackLayout();
			resultLayout.SetBinding(VisualElement.IsVisibleProperty, "HasParkigResult");

			var receiptHeader = new StackLayout();
			receiptHeader.SetBinding(VisualElement.IsVisibleProperty, "IsReceiptMode");

			var airportLabel = new Label();
			airportLabel.SetBinding(Label.TextProperty, "AirportName");

			// When HasExtras is true, this row shows the product beside ParkingPrice and
			// productOnlyLabel hides. When it is false, the row hides and only the product name
			// shows.
			var productRow = new StackLayout { Orientation = StackOrientation.Horizontal };
			productRow.SetBinding(VisualElement.IsVisibleProperty, "HasExtras");
			var productLabel = new Label();
			productLabel.SetBinding(Label.TextProperty, "Product");
			var parkingPriceLabel = new Label();
			parkingPriceLabel.SetBinding(Label.TextProperty, "ParkingPrice");
			productRow.Children.Add(productLabel);
			productRow.Children.Add(parkingPriceLabel);

			var productOnlyLabel = new Label();
			productOnlyLabel.Triggers.Add(new DataTrigger(typeof(Label))
			{
				Binding = new Binding("HasExtras"),
				Value = true,
				Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
			});
			productOnlyLabel.SetBinding(Label.TextProperty, "Product");

			var referenceLabel = new Label();
			referenceLabel.SetBinding(Label.TextProperty, "Reference");

			var fromLabel = new Label();
			fromLabel.SetBinding(Label.TextProperty, "FormattedFrom");

			var toLabel = new Label();
			toLabel.SetBinding(Label.TextProperty, "FormattedTo");

			var extrasLayout = new StackLayout();
			extrasLayout.SetBinding(VisualElement.IsVisibleProperty, "HasExtras");
			// The layout creates one child per item in Extras, each built from the template
			// returned by CreateOfferlineTemplate.
			extrasLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Extras");
			BindableLayout.SetItemTemplate(extrasLayout, CreateOfferlineTemplate());

			var userNameLabel = new Label();
			userNameLabel.SetBinding(Label.TextProperty, "UserName");

			var userEmailLabel = new Label();
			userEmailLabel.SetBinding(Label.TextProperty, "UserEmail");

			var userPhoneLabel = new Label();
			userPhoneLabel.SetBinding(Label.TextProperty, "UserPhone");

			var regNumberLabel = new Label();
			regNumberLabel.SetBinding(Label.TextProperty, "VehicelRegNumber");

			var paymentLayout = new StackLayout();
			paymentLayout.SetBinding(VisualElement.IsVisibleProperty, "HasPaymentInfo");

			var cardIssuerLabel = new Label();
			// The card labels repeat their parent's HasPaymentInfo binding, so they hide with
			// paymentLayout and also on their own.
			cardIssuerLabel.SetBinding(VisualElement.IsVisibleProperty, "HasPaymentInfo");
			cardIssuerLabel.SetBinding(Label.TextProperty, "CardIssuer");

			var maskedPanLabel = new Label();
			maskedPanLabel.SetBinding(VisualElement.IsVisibleProperty, "HasPaymentInfo");
			maskedPanLabel.SetBinding(Label.TextProperty, "MaskedPan");

			paymentLayout.Children.Add(cardIssuerLabel);
			paymentLayout.Children.Add(maskedPanLabel);

			var priceLabel = new Label();
			priceLabel.SetBinding(Label.TextProperty, "Price");

			var consentLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			consentLayout.SetBinding(VisualElement.IsVisibleProperty, "IsReceiptMode");

			var consentLabel = new Label();
			consentLabel.SetBinding(Label.TextProperty, "ConsentDesc");

			var termsCheckBox = new CheckBox();
			termsCheckBox.SetBinding(AutomationProperties.NameProperty, "TermsCheckBoxAutomationName");
			termsCheckBox.SetBinding(CheckBox.IsCheckedProperty, "HasConsented");

			// The recognizer sits on the whole consent row, so a tap on the row runs
			// UserHasConsentedCommand. The checkbox state is bound separately to HasConsented.
			var consentTap = new TapGestureRecognizer();
			consentTap.SetBinding(TapGestureRecognizer.CommandProperty, "UserHasConsentedCommand");
			consentLayout.GestureRecognizers.Add(consentTap);

			var missingTermsIndicator = new BoxView();
			// Shown while MissingTerms is true. It is added after consentLayout, so it sits just
			// below the consent row.
			missingTermsIndicator.SetBinding(VisualElement.IsVisibleProperty, "MissingTerms");

			consentLayout.Children.Add(termsCheckBox);
			consentLayout.Children.Add(consentLabel);

			resultLayout.Children.Add(receiptHeader);
			resultLayout.Children.Add(airportLabel);
			resultLayout.Children.Add(productRow);
			resultLayout.Children.Add(productOnlyLabel);
			resultLayout.Children.Add(referenceLabel);
			resultLayout.Children.Add(fromLabel);
			resultLayout.Children.Add(toLabel);
			resultLayout.Children.Add(extrasLayout);
			resultLayout.Children.Add(userNameLabel);
			resultLayout.Children.Add(userEmailLabel);
			resultLayout.Children.Add(userPhoneLabel);
			resultLayout.Children.Add(regNumberLabel);
			resultLayout.Children.Add(paymentLayout);
			resultLayout.Children.Add(priceLabel);
			resultLayout.Children.Add(consentLayout);
			resultLayout.Children.Add(missingTermsIndicator);

			// The order of children is the top-to-bottom order on screen: error text, title,
			// no-result message, error button, then the result block.
			var root = new StackLayout();
			root.Children.Add(errorMessageLabel);
			root.Children.Add(titleLabel);
			root.Children.Add(noResultLabel);
			root.Children.Add(errorButton);
			root.Children.Add(resultLayout);
			return root;
		}
	}
}
