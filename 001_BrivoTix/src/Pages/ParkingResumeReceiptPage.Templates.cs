namespace BrivoTix.Pages
{
    /// <summary>
    /// The extras row's loader that ParkingResumeReceiptPage.2 names: the offer-line row of
    /// ParkingResumeReceiptPage.3.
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
