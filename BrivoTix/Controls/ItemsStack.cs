/*
 * Renders each item of a collection as a child view, much like a repeater without templates. A
 * subclass supplies CreateItemView, and Fill gives each new view its item as BindingContext. A
 * change of ItemsSource moves the collection-change subscription to the new source, and any change
 * of an observable source rebuilds all children. TipsAndOffersContentList uses it with a
 * title-over-text view whose title hides when empty.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// A StackLayout with one child per item of ItemsSource, built by CreateItemView with the item
    /// as its BindingContext; the children follow changes of an observable source.
    /// </summary>
    public abstract class ItemsStack : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsStack), propertyChanged: (b, o, n) => ((ItemsStack)b).OnItemsSourceChanged(o, n));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        /// <summary>
        /// This is called once per item on every rebuild, so it must return a new view each time.
        /// </summary>
        protected abstract View CreateItemView();

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += OnItemsChanged;
            Fill();
        }

        /// <summary>
        /// Any add, remove or move clears and recreates every child.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Fill();

        private void Fill()
        {
            Children.Clear();
            // A null source leaves the stack empty.
            foreach (var item in ItemsSource ?? new object[0])
            {
                var view = CreateItemView();
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }

    /// <summary>
    /// The sections of a tip or offer, each a bold Title over its Text.
    /// </summary>
    public class TipsAndOffersContentList : ItemsStack
    {
        public TipsAndOffersContentList()
        {
            Spacing = 15;
        }

        protected override View CreateItemView() => TitledText("Title", "Text");

        internal static View TitledText(string titlePath, string textPath)
        {
            var title = new LabelBold();
            title.SetBinding(Label.TextProperty, titlePath);
            // The title is visible only when its bound text is non-empty, so a section without a
            // title shows only its text.
            title.SetBinding(IsVisibleProperty, new Binding(titlePath, converter: new HasTextConverter()));
            var text = new ContentLabel { LineSpacing = 1.5 };
            text.SetBinding(Label.TextProperty, textPath);
            AutomationProperties.SetIsInAccessibleTree(title, true);
            AutomationProperties.SetIsInAccessibleTree(text, true);
            return new StackLayout { Spacing = 5, Children = { title, text } };
        }

        private class HasTextConverter : IValueConverter
        {
            /// <summary>
            /// Works one way only: ConvertBack throws, so the converter suits only bindings that
            /// never write back.
            /// </summary>
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !string.IsNullOrEmpty(value as string);

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new System.NotSupportedException();
        }
    }
}
