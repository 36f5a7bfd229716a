/*
 * A page whose constructor only loads its XAML-defined layout, inheriting all other behavior from
 * BaseContentPage.
 */
namespace BrivoTix.Pages
{
    public partial class AddCreditCardPage : BaseContentPage
    {
        public AddCreditCardPage()
        {
            this.InitializeComponent();
        }
    }
}
