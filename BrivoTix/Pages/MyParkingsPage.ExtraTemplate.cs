/*
 * Builds a row template as a two-column grid: the left label shows the bound item's Name and takes
 * the spare width, while the right label shows NoPrice at its natural width.
 */
namespace BrivoTix.Pages
{
	using BrivoTix.Controls;

	using Xamarin.Forms;

	public partial class MyParkingsPage : BaseContentPage
	{
		private static DataTemplate CreateExtraTemplate ()
		{
			// The factory runs once for each row it builds, so every row gets its own labels and
			// grid.
			return new DataTemplate (() =>
			{
				var nameLabel = new ContentLabel ();
				nameLabel.SetBinding (Label.TextProperty, "Name");

				var priceLabel = new ContentLabel ();
				Grid.SetColumn (priceLabel, 1);
				priceLabel.SetBinding (Label.TextProperty, "NoPrice");

				return new Grid {
					ColumnSpacing = 8d,
					ColumnDefinitions = {
						new ColumnDefinition {
							Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("*"),
						},
						new ColumnDefinition {
							Width = (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("Auto"),
						},
					},
					Children = {
						nameLabel,
						priceLabel,
					},
				};
			});
		}
	}
}
