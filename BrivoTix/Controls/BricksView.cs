/*
 * Lays out a collection as a grid of tappable tiles and rebuilds the whole grid whenever the
 * items, the column count or the cell sizes change. OnItemsSourceChanged moves the
 * collection-change subscription from the old source to the new one, so an observable source keeps
 * the tiles in step. Fill then recreates every column, row and tile. Each tile is bound to its own
 * item and writes that item to SelectedItem when tapped.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// Square tiles (an item's Icon and Title) laid out in Columns columns of ColumnsWidth by
    /// RowsHeight. A tap on a tile makes its item the SelectedItem (two-way).
    /// </summary>
    public class BricksView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BricksView), propertyChanged: (b, o, n) => ((BricksView)b).OnItemsSourceChanged(o, n));

        /// <summary>
        /// The binding is two-way so a tap reaches the page model; nothing here highlights the
        /// selected tile.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(BricksView), null, BindingMode.TwoWay);

        public static readonly BindableProperty ColumnsProperty =
            BindableProperty.Create(nameof(Columns), typeof(int), typeof(BricksView), 2, propertyChanged: (b, o, n) => ((BricksView)b).Fill());

        public static readonly BindableProperty ColumnsWidthProperty =
            BindableProperty.Create(nameof(ColumnsWidth), typeof(double), typeof(BricksView), 120d, propertyChanged: (b, o, n) => ((BricksView)b).Fill());

        public static readonly BindableProperty RowsHeightProperty =
            BindableProperty.Create(nameof(RowsHeight), typeof(double), typeof(BricksView), 120d, propertyChanged: (b, o, n) => ((BricksView)b).Fill());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public int Columns { get => (int)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty, value); }
        public double ColumnsWidth { get => (double)GetValue(ColumnsWidthProperty); set => SetValue(ColumnsWidthProperty, value); }
        public double RowsHeight { get => (double)GetValue(RowsHeightProperty); set => SetValue(RowsHeightProperty, value); }

        /// <summary>
        /// Unsubscribing from the old collection stops it from rebuilding this grid after it has
        /// been replaced.
        /// </summary>
        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += OnItemsChanged;
            Fill();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Fill();

        private void Fill()
        {
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();
            // Columns below 1 would make the modulo and division below divide by zero, so at least
            // one column is kept.
            var columns = System.Math.Max(1, Columns);
            for (var c = 0; c < columns; c++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = ColumnsWidth });

            var index = 0;
            foreach (var item in ItemsSource ?? new object[0])
            {
                // A row is added when an item starts a new row. Example: 2 columns and 5 items
                // give 3 rows, and the fifth item (index 4) lands at column 0, row 2.
                if (index % columns == 0)
                    RowDefinitions.Add(new RowDefinition { Height = RowsHeight });
                Children.Add(CreateBrick(item), index % columns, index / columns);
                index++;
            }
        }

        /// <summary>
        /// The Icon and Title bindings resolve against the item, which becomes the tile's
        /// BindingContext.
        /// </summary>
        private View CreateBrick(object item)
        {
            var icon = new NoAutomationImage { HeightRequest = 45, VerticalOptions = LayoutOptions.EndAndExpand };
            icon.SetBinding(Image.SourceProperty, "Icon");
            var title = new SmallTitleLabel { HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.StartAndExpand };
            title.SetBinding(Label.TextProperty, "Title");

            var brick = new StackLayout
            {
                BindingContext = item,
                BackgroundColor = AlrevelColors.alrevel_white,
                Padding = 10,
                Spacing = 10,
                Children = { icon, title }
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => SelectedItem = item;
            brick.GestureRecognizers.Add(tap);
            // The icon is hidden from screen readers, so the tile itself joins the accessible tree
            // and takes its Title as its spoken name.
            AutomationProperties.SetIsInAccessibleTree(brick, true);
            brick.SetBinding(AutomationProperties.NameProperty, "Title");
            return brick;
        }
    }
}
