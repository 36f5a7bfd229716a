using BrivoTix.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrivoTix.Pages
{
    /// <summary>
    /// The tile templates that FlightPage.Layout.cs puts in its resources. The security and
    /// flight-image tiles are the decompiled loaders of FlightPage.SecurityTile.cs and
    /// FlightPage.FlightImageTile.cs, given here their other half (the parents they search for the
    /// page named "flightpage" and for resources); the four countdown and status tiles are the
    /// DataTemplates of FlightPage.xaml and FlightPage.StatusTemplates.xaml in code.
    /// </summary>
    public partial class FlightPage : BaseContentPage
    {
        private sealed partial class FlightTileTemplate
        {
            internal object[] parentValues;
        }

        private sealed partial class FlightImageTemplate
        {
            internal object[] parentValues;
        }

        private object LoadSecurityTemplate() => new FlightTileTemplate { parentValues = TileParents() }.LoadDataTemplate();

        private object LoadFlightImageTemplate() => new FlightImageTemplate { parentValues = TileParents() }.LoadDataTemplate();

        private object LoadUntilDepartureTemplate() => CreateStatusTile("Status.TimeUntilDepartureAccessibility", "Status.TimeUntilDeparture",
            new XtraLargeLabelBold { HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center });

        private object LoadUntilArrivalTemplate() => CreateStatusTile("Status.TimeUntilArrivalAccessibility", "Status.TimeUntilArrival",
            new XtraLargeLabelBold { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center });

        private object LoadCheckInTemplate() => CreateStatusTile("Status.CheckInAccessibility", "Status.CheckIn",
            new XtraLargeLabelBold { HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center });

        private object LoadBaggageBeltTemplate() => CreateStatusTile("Status.BeltAccessibility", "Status.BeltShort",
            new XtraLargeLabelBold { HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center });

        /// <summary>
        /// The page is its own name scope under the x:Name of its XAML, so the loaders find it.
        /// </summary>
        private object[] TileParents()
        {
            if (NameScope.GetNameScope(this) == null)
            {
                var nameScope = new NameScope();
                NameScope.SetNameScope(this, nameScope);
                ((INameScope)nameScope).RegisterName("flightpage", this);
            }
            return new object[] { this };
        }

        /// <summary>
        /// A tile with the item's title over one page-level status value; the whole tile is read
        /// out through the status's accessibility text.
        /// </summary>
        private NoSelectColorViewCell CreateStatusTile(string accessibilityPath, string valuePath, Label valueLabel)
        {
            var layout = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 15)
            };
            AutomationProperties.SetIsInAccessibleTree(layout, true);
            layout.SetBinding(AutomationProperties.NameProperty, new Binding("BindingContext." + accessibilityPath, source: this));

            var titleLabel = new SmallTitleLabel { HorizontalTextAlignment = TextAlignment.Center };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetBinding(IsVisibleProperty, "ShouldShowTitle");
            AutomationProperties.SetIsInAccessibleTree(titleLabel, false);
            layout.Children.Add(titleLabel);

            valueLabel.SetBinding(Label.TextProperty, new Binding("BindingContext." + valuePath, source: this));
            AutomationProperties.SetIsInAccessibleTree(valueLabel, false);
            layout.Children.Add(valueLabel);

            return new NoSelectColorViewCell { View = layout };
        }
    }
}
