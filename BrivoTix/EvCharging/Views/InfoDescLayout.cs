using BrivoTix.Controls;
using Xamarin.Forms;

namespace BrivoTix.EvCharging.Views
{
    /// <summary>
    /// The EV charging intro texts, each a bold Title over its Description.
    /// </summary>
    public class InfoDescLayout : ItemsStack
    {
        public InfoDescLayout()
        {
            Spacing = 20;
        }

        protected override View CreateItemView() => TipsAndOffersContentList.TitledText("Title", "Description");
    }
}
