/*
 * Extension that checks a cell position and span, sets them on a view, then adds it to a grid.
 */
namespace BrivoTix.Extensions
{
    public static class GridExtension
    {
        public static void AddChild(this Xamarin.Forms.Grid grid, Xamarin.Forms.View view, int column = 0, int row = 0, int columnspan = 1, int rowspan = 1)
        {
            // Ranges are checked before null, so a negative column with a null view reports the
            // column.
            if (column < 0) throw new System.ArgumentOutOfRangeException(nameof(column));
            if (row < 0) throw new System.ArgumentOutOfRangeException(nameof(row));
            if (columnspan <= 0) throw new System.ArgumentOutOfRangeException(nameof(columnspan));
            if (rowspan <= 0) throw new System.ArgumentOutOfRangeException(nameof(rowspan));
            if (view is null) throw new System.ArgumentNullException(nameof(view));

            // Example: AddChild(label, 1, 2) puts label at column 1, row 2, spanning one cell each
            // way.
            Xamarin.Forms.Grid.SetRow(view, row);
            Xamarin.Forms.Grid.SetRowSpan(view, rowspan);
            Xamarin.Forms.Grid.SetColumn(view, column);
            Xamarin.Forms.Grid.SetColumnSpan(view, columnspan);

            grid.Children.Add(view);
        }
    }
}
