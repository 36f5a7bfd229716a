namespace BrivoTix.Pages
{
    /// <summary>
    /// The extras row's loader that ParkingResumeReceiptPage.Layout.cs names: the offer-line row of
    /// ParkingResumeReceiptPage.OfferLineTemplate.cs.
    /// </summary>
    public partial class ParkingResumeReceiptPage : BaseContentPage
    {
        private sealed class ExtrasItemTemplate
        {
            internal ParkingResumeReceiptPage root;

            internal object LoadDataTemplate() => CreateOfferlineTemplate().CreateContent();
        }
    }
}
