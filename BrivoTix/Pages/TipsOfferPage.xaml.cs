using BrivoTix.PageModels;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class TipsOfferPage : BaseContentPage
    {
        /// <summary>
        /// Starts at -1, which no real index equals, so the first scroll event is always tracked;
        /// it later holds the last visible index already reported.
        /// </summary>
        private int prevLastVisibleIndex = -1;

        public TipsOfferPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing the selection right away keeps the row from staying highlighted and lets the
        /// same row be selected again.
        /// </summary>
        private void Handle_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;
        }

        private void TipsList_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
           TipsOfferPageModel pageModel = BindingContext as TipsOfferPageModel;
           // Repeated events with the same last visible index are ignored, as are pages with no
           // page model or of type OTHER.
           if(prevLastVisibleIndex == e.LastVisibleItemIndex || pageModel == null || pageModel.Type == TagType.OTHER)
           {
                return;
           } 

            // The last item is visible when its index plus one equals the item count, e.g. index 9
            // with 10 items; a null ItemsSource counts as still scrolling.
            if(e.LastVisibleItemIndex + 1 == (sender as CollectionView).ItemsSource?.Count())
            {
                if(pageModel.Type == TagType.TRAVEL_TIPS)
                {
                    AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.TipsEventCategory, AppCenterEventCategory.ScrolledToBottomEvent);
                } 
                else
                {
                    AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.BaggageEventCategory, AppCenterEventCategory.ScrolledToBottomEvent);
                }
            } else
            {
                if(pageModel.Type == TagType.TRAVEL_TIPS)
                {
                    AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.TipsEventCategory, AppCenterEventCategory.ScrollingEvent);
                }
                else
                {
                    AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.BaggageEventCategory, AppCenterEventCategory.ScrollingEvent);
                }
            }
           
            // Updated only after an event is tracked, because the early return skips it.
            prevLastVisibleIndex = e.LastVisibleItemIndex;
        }
    }
}
