using BrivoTix.PageModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class FindParkingPage : BaseContentPage
    {
    }
}
