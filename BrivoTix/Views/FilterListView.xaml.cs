/*
 * Shows a selectable list of facility filters as a two-column grid, with a name column, a narrow
 * checkmark column, and a 1-unit line above the first entry and after each one. Assigning a new
 * List<FacilityFilter> to ItemsSource rebuilds all rows. Each entry's checkmark and help text stay
 * bound to its filter object, and a tap sends that filter to SelectCommand.
 */
using BrivoTix.Controls;
using BrivoTix.Extensions;
using BrivoTix.Models;
using BrivoTix.Resources;
using BrivoTix.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using static BrivoTix.Extensions.GridExtension;

namespace BrivoTix.Views
{
    public class FilterListView : Grid
    {
        public FilterListView()
        {
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = 25 });
        }

        /// <summary>
        /// SelectCommand is copied into each tap recognizer when the rows are built, so it has to
        /// be set before ItemsSource. A command assigned later does not reach rows that already
        /// exist.
        /// </summary>
        public static BindableProperty SelectCommandProperty =
            BindableProperty.Create(
                nameof(SelectCommand),
                typeof(ICommand),
                typeof(FilterListView)
            );

        public ICommand SelectCommand
        {
            get => (ICommand)GetValue(SelectCommandProperty);
            set
            {
                if (Equals(SelectCommand, value))
                    return;

                SetValue(SelectCommandProperty, value);
                OnPropertyChanged(nameof(SelectCommand));
            }
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(IEnumerable<object>),
                typeof(FilterListView),
                null,
                BindingMode.OneWay,
                null,
                OnItemSourcePropertyChanged
            );

        public IEnumerable<object> ItemsSource
        {
            get => (IEnumerable<object>)GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(ItemsSource, value))
                    return;

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        static void OnItemSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as FilterListView).ItemSourcePropertyChanged(oldValue, newValue);
        }

        private void ItemSourcePropertyChanged(object oldValue, object newValue)
        {
            // A null source keeps the existing rows.
            if (newValue == null)
                return;

            // Only rows and children are cleared; the two columns created in the constructor stay
            // in place.
            Children.Clear();
            RowDefinitions.Clear();

            var filters = newValue as List<FacilityFilter>;

            int row = 0;

            RowDefinitions.Add(new RowDefinition() { Height = 1 });
            this.AddChild(new BoxView { HeightRequest = 1, Color = AlrevelColors.alrevel_lyseGra }, 0, 0, 2);

            foreach (FacilityFilter f in filters)
            {
                // row is reused here as the column index: 0 for the name, then 1 for the
                // checkmark, reset to 0 for each filter.
                row = 0;

                RowDefinitions.Add(new RowDefinition() { Height = 35 });

                var contentLabel = new ContentLabel { Text = f.Name, VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand };
                contentLabel.BindingContext = f;
                contentLabel.SetBinding(AutomationProperties.HelpTextProperty, nameof(FacilityFilter.AutomationPropertiesHelpText));

                // RowDefinitions.Count() - 1 is the row just added. With two filters, the rows are
                // 0 line, 1 first filter, 2 line, 3 second filter, 4 line.
                this.AddChild(contentLabel, row, RowDefinitions.Count() - 1);

                var imgCheck = new NoAutomationImage { WidthRequest = 15, Source = "Check.png", IsVisible = false };
                imgCheck.BindingContext = f;
                // Visibility follows f.Selected through the binding, so the checkmark can change
                // without a rebuild.
                imgCheck.SetBinding(VisualElement.IsVisibleProperty, nameof(FacilityFilter.Selected));

                this.AddChild(imgCheck, ++row, RowDefinitions.Count() - 1);

                var tapped = new TapGestureRecognizer();
                tapped.SetValue(TapGestureRecognizer.CommandProperty, SelectCommand);
                tapped.SetValue(TapGestureRecognizer.CommandParameterProperty, f);

                // The transparent box spans both columns and is added after the label and image.
                // It therefore sits on top and catches a tap anywhere in the row, passing f as the
                // command parameter.
                var listItem = new BoxView { BackgroundColor = Color.Transparent };
                listItem.GestureRecognizers.Add(tapped);

                this.AddChild(listItem, 0, RowDefinitions.Count() - 1, 2);

                RowDefinitions.Add(new RowDefinition() { Height = 1 });
                this.AddChild(new BoxView { HeightRequest = 1, Color = AlrevelColors.alrevel_lyseGra }, 0, RowDefinitions.Count() - 1, 2);
            }
        }
    }
}
