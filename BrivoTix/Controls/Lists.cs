using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// A ListView whose rows show no selection colour; the pages clear the selection after a tap.
    /// </summary>
    public class NoSelectColorListView : ListView
    {
        public NoSelectColorListView() : this(ListViewCachingStrategy.RetainElement) { }

        public NoSelectColorListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            SelectionMode = ListViewSelectionMode.Single;
        }
    }

    /// <summary>
    /// The same list with its cells reused, for long result lists.
    /// </summary>
    public class NoSelectColorRecycleListView : NoSelectColorListView
    {
        public NoSelectColorRecycleListView() : base(ListViewCachingStrategy.RecycleElement) { }

        public NoSelectColorRecycleListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy) { }
    }

    /// <summary>
    /// A cell that shows no selection colour when tapped.
    /// </summary>
    public class NoSelectColorViewCell : ViewCell
    {
    }

    /// <summary>
    /// The cell of a followed travel in the travels list; its View is a TravelCard and its
    /// context actions remove or share the travel.
    /// </summary>
    public class TravelCardViewCell : NoSelectColorViewCell
    {
    }

    /// <summary>
    /// A CollectionView that scrolls to ScrollToItem whenever that value is set.
    /// </summary>
    public class ExtCollectionView : CollectionView
    {
        public static readonly BindableProperty ScrollToItemProperty =
            BindableProperty.Create(nameof(ScrollToItem), typeof(object), typeof(ExtCollectionView), propertyChanged: (b, o, n) =>
            {
                if (n != null) ((ExtCollectionView)b).ScrollTo(n, position: ScrollToPosition.Start, animate: false);
            });

        public object ScrollToItem { get => GetValue(ScrollToItemProperty); set => SetValue(ScrollToItemProperty, value); }
    }

    /// <summary>
    /// A row of chips that scrolls sideways, one per item (the item's Label is shown). A tap
    /// selects the item and raises ItemSelected, as a ListView does; setting SelectedItem to null
    /// lets the same chip be picked again.
    /// </summary>
    public class HorizontalListView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HorizontalListView), propertyChanged: (b, o, n) => ((HorizontalListView)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(HorizontalListView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((HorizontalListView)b).ItemSelected?.Invoke(b, new SelectedItemChangedEventArgs(n, -1)));

        public event System.EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        private readonly StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8 };

        public HorizontalListView()
        {
            Orientation = ScrollOrientation.Horizontal;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            Content = row;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += OnItemsChanged;
            Fill();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Fill();

        private void Fill()
        {
            row.Children.Clear();
            foreach (var item in ItemsSource ?? new object[0])
            {
                var chip = new TransparentButton { BindingContext = item, FontSize = 14, HeightRequest = 35, Padding = new Thickness(15, 0) };
                chip.SetBinding(Button.TextProperty, "Label");
                chip.Clicked += (s, e) => SelectedItem = ((Button)s).BindingContext;
                row.Children.Add(chip);
            }
        }
    }
}
