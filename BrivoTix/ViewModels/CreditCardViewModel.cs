using BrivoTix.Resources;
using BrivoTix.Services.CreditCardService.Models;
using MvvmHelpers;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// One of the user's payment cards, with its number and expiry date formatted for display.
    /// </summary>
    public class CreditCardViewModel : ObservableObject
    {
        private bool isDeletingCard;

        public CreditCardViewModel(CreditCard creditCard)
        {
            CreditCard = creditCard;
        }

        public CreditCard CreditCard { get; }

        public string Id => CreditCard.Id;

        public string MaskedPan => CreditCard.MaskedPan;

        public string Issuer => CreditCard.Issuer;

        public string Description => CreditCard.Description;

        /// <summary>
        /// The last four digits behind masked groups, e.g. "XXXXXXXXXXXX4242" gives "**** **** **** 4242".
        /// </summary>
        public string MaskedPanFormatted
        {
            get
            {
                var pan = MaskedPan ?? string.Empty;
                return pan.Length < 4 ? pan : $"**** **** **** {pan.Substring(pan.Length - 4)}";
            }
        }

        /// <summary>
        /// The expiry date "MMYY" as "MM/YY" after its label.
        /// </summary>
        public string ExpiryDateFormatted
        {
            get
            {
                var expiry = CreditCard.ExpiryDate ?? string.Empty;
                return $"{Strings.CreditCard_ExpiryDate} {(expiry.Length == 4 ? expiry.Insert(2, "/") : expiry)}";
            }
        }

        /// <summary>
        /// The brand's logo; the generic card for an unknown brand.
        /// </summary>
        public string Icon
        {
            get
            {
                switch (Issuer?.ToLowerInvariant())
                {
                    case "visa":
                        return "visa.svg";
                    case "mastercard":
                        return "mastercard.svg";
                    default:
                        return "creditcard.svg";
                }
            }
        }

        /// <summary>
        /// True while the removal of this card is being saved.
        /// </summary>
        public bool IsDeletingCard
        {
            get => isDeletingCard;
            set => SetProperty(ref isDeletingCard, value);
        }
    }
}
