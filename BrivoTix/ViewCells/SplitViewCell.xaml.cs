/*
 * Collapses parts of a grid-based list cell when their title frames become hidden. Each handler
 * listens for IsVisible changes on one Frame and, when that frame turns invisible, sets that
 * title's grid columns to zero width and forces a new layout. Nothing here widens the columns
 * again.
 */
using BrivoTix.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.ViewCells
{
    public partial class SplitViewCell : Controls.NoSelectColorViewCell
    {
        public SplitViewCell()
        {
            // Builds the XAML elements, including layoutGrid, which the handlers index by column
            // position.
            InitializeComponent();
        }

        void Handle_FirstTitle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // PropertyChanged is raised for every property, so any other property change is
            // ignored.
            if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
            {
                // The sender must be a Frame, because the cast gives null for any other type and
                // reading IsVisible would then throw.
                if (!(sender as Frame).IsVisible)
                {
                    // The first title takes columns 0 and 1, and both are zeroed so that none of
                    // its space is left.
                    layoutGrid.ColumnDefinitions[0].Width = new Xamarin.Forms.GridLength(0);
                    layoutGrid.ColumnDefinitions[1].Width = new Xamarin.Forms.GridLength(0);
                    // Remeasures the grid at once so the new widths take effect.
                    layoutGrid.ForceLayout();
                }
            }
        }

        void Handle_SecondTitle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
            {
                if (!(sender as Frame).IsVisible)
                {
                    // The second title takes columns 2 and 3.
                    layoutGrid.ColumnDefinitions[2].Width = new Xamarin.Forms.GridLength(0);
                    layoutGrid.ColumnDefinitions[3].Width = new Xamarin.Forms.GridLength(0);
                    layoutGrid.ForceLayout();
                }
            }
        }

        void Handle_ThirdTitle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
            {
                if (!(sender as Frame).IsVisible)
                {
                    // The third title takes only column 4.
                    layoutGrid.ColumnDefinitions[4].Width = new Xamarin.Forms.GridLength(0);
                    layoutGrid.ForceLayout();
                }
            }
        }
    }
}
