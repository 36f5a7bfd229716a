/*
 * A page whose layout comes from its compiled XAML, with no logic of its own beyond the base
 * class.
 */
using BrivoTix.Controls;
using BrivoTix.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailPage : BaseContentPage
    {
        public EmailPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
