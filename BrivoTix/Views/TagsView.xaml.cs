/*
 * Shows a list of string tags as one wrapping small label between two thin grey separator lines,
 * in a grid with fixed 5-unit side columns and a star-sized middle column. Assigning ItemsSource
 * fires the static property-changed callback, which hands the new value to the instance method.
 * That method rebuilds the grid's rows and children from scratch, so a list that passes its type
 * guard replaces whatever was shown before.
 */
using BrivoTix.Controls;
using BrivoTix.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Views
{
    public class TagsView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.Generic.IEnumerable<object>), typeof(TagsView), null, BindingMode.TwoWay, null, OnItemSourcePropertyChanged);

        public System.Collections.Generic.IEnumerable<object> ItemsSource
        {
            get
            {
                return (System.Collections.Generic.IEnumerable<object>)GetValue(ItemsSourceProperty);
            }

            set
            {
                // Equal values return before SetValue, so reassigning the same list does not rerun
                // the rebuild callback.
                if (object.Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        /// <summary>
        /// The static callback is registered on ItemsSourceProperty and forwards to the instance,
        /// so the rebuild can use this grid's rows and children.
        /// </summary>
        private static void OnItemSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as TagsView).ItemSourcePropertyChanged(oldValue, newValue);
        }

        private void ItemSourcePropertyChanged(object oldValue, object newValue)
        {
            // A value rejected by this guard leaves the current rows and children in place,
            // because the clearing only happens after it.
            if (newValue.Not<System.Collections.Generic.List<string>>())
            {
                return;
            }

            Children.Clear();

            RowDefinitions.Clear();
            // Row 0 holds the 1-unit top separator, and row 1 auto-sizes to the label's wrapped
            // height.
            RowDefinitions.Add(new RowDefinition { Height = 1 });
            this.AddChild(new BoxView { HeightRequest = 1, Color = AlrevelColors.alrevel_lyseGra }, 0, 0, 3, 1);

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            System.Text.StringBuilder stingBuilder = new System.Text.StringBuilder();
            foreach (var item in newValue as System.Collections.Generic.List<string>)
            {
                stingBuilder.Append(item.Replace(" ", "\u00A0") + "     ");
            }

            // An empty list gives length 0 and a single empty tag gives length 5, so nothing but
            // separator spaces would be shown; the view then keeps only the top separator and an
            // empty auto row.
            if (stingBuilder.Length <= 5)
            {
                return;
            }

            stingBuilder.Remove(stingBuilder.Length - 5, 5);
            this.AddChild(new ContentLabelSmall()
            {
                Text = stingBuilder.ToString(),
                VerticalOptions = LayoutOptions.End,
                LineSpacing = Device.RuntimePlatform == "iOS" ? 6f : 1.8f,
                TextColor = AlrevelColors.alrevel_mellomGra,
                Margin = new Thickness(0, 3)
            }, 1, 1, 1, 1);

            // Row 2 holds the bottom separator, which is added only when there is label text.
            RowDefinitions.Add(new RowDefinition { Height = 3 });
            this.AddChild(new BoxView { HeightRequest = 1, Margin = new Thickness(0, 2, 0, 0), Color = AlrevelColors.alrevel_lyseGra }, 0, 2, 3, 1);
        }

        public TagsView()
        {
            // The columns are set once here, and a rebuild clears only rows and children, so the
            // side columns persist across rebuilds.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = 5 });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = 5 });
        }
    }
}
