namespace BrivoTix.Services.CreditCardService.Models
{
    /// <summary>A payment card the user has stored with the payment provider.</summary>
    public class CreditCard
    {
        public string Id { get; set; }

        /// <summary>The card number with all but the last four digits hidden.</summary>
        public string MaskedPan { get; set; }

        /// <summary>Card brand, e.g. "Visa".</summary>
        public string Issuer { get; set; }

        /// <summary>"MMYY".</summary>
        public string ExpiryDate { get; set; }

        public string Description { get; set; }
    }
}
