using System.CodeDom.Compiler;
using System.ComponentModel;

using BrivoTix.Controls;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlFilePath("Pages/Profile/MyProfilePage.xaml")]
    public partial class MyProfilePage : BaseContentPage
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.Grid accountInformationGrid;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private FadedLabel emailLabel;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private FadedLabel phoneLabel;

        public MyProfilePage()
        {
            InitializeComponent();
        }

        void EmailNotConfirmedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            emailLabel.Margin = (sender as Xamarin.Forms.Image).IsVisible ? new Xamarin.Forms.Thickness(25, 0, 0, 0) : new Xamarin.Forms.Thickness(0);
        }

        void PhoneNotConfirmedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            phoneLabel.Margin = (sender as Xamarin.Forms.Image).IsVisible ? new Xamarin.Forms.Thickness(25, 0, 0, 0) : new Xamarin.Forms.Thickness(0);
        }
    }
}
