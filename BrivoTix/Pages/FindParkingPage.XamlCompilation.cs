using BrivoTix.Converters;
using BrivoTix.Extentions.ContentView;
using BrivoTix.Models;
using BrivoTix.PageModels;
using BrivoTix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindParkingPage : BaseContentPage
    {
    }
}
