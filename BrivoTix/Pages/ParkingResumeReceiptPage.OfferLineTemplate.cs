/*
 * Builds the row template for offer lines: a two-column grid whose name label fills the spare
 * width and whose price label, bound to NoPrice, keeps its own width on the right.
 */
using BrivoTix.PageModels;
using BrivoTix.Controls;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkingResumeReceiptPage : BaseContentPage
    {
        private static DataTemplate CreateOfferlineTemplate()
        {
            // The factory lambda runs once per realized item, so each row gets its own grid and
            // labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 8d };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The star column takes whatever width the auto column leaves after sizing to the
                // price text.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var nameLabel = new ContentLabel();
                // nameof keeps the binding path in step with renames of the view model property.
                nameLabel.SetBinding(Label.TextProperty, nameof(OfferlineViewmodel.Name));
                grid.Children.Add(nameLabel);

                var priceLabel = new ContentLabel();
                // The name label needs no SetColumn because column 0 is the default.
                Grid.SetColumn(priceLabel, 1);
                priceLabel.SetBinding(Label.TextProperty, nameof(OfferlineViewmodel.NoPrice));
                grid.Children.Add(priceLabel);

                return grid;
            });
        }
    }
}
