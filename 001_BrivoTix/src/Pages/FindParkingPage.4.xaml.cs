using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class FindParkingPage : BaseContentPage
    {
    }
}
