/*
 * Code-behind for a compiled XAML page that resizes its bricks view grid: four columns when wider
 * than tall, otherwise two.
 */
using BrivoTix.PageModels;
using BrivoTix.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnAirportPage : BaseContentPage
    {
        public OnAirportPage()
        {
            InitializeComponent();
        }

        void Handle_SizeChanged(object sender, EventArgs e)
        {
            // A 800x480 size gives 4 columns; a square size counts as not wider and gives 2.
            bricksView.Columns = Width > Height ? 4 : 2;
        }
    }
}
