/*
 * Renders consent groups as a tappable list inside a two-column grid, with a wide text column and
 * a 30-unit chevron column. Setting ItemsSource to a non-null value clears the grid and rebuilds
 * it: one 50-unit row per group, with 1-unit divider rows around each. A transparent overlay on
 * each row carries a tap recognizer that runs SelectCommand with that group as its parameter. Set
 * SelectCommand before ItemsSource, because the command is read only while rows are built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BrivoTix.Controls;
using BrivoTix.Extensions;
using BrivoTix.Services.ConsentsWebService.Models;
using Xamarin.Forms;

namespace BrivoTix.Views
{
    public class ConsentGroupView : Grid
    {
        public ConsentGroupView()
        {
            RowSpacing = 0;

            ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(30),
            });
        }

        public static BindableProperty SelectCommandProperty = BindableProperty.Create(nameof(SelectCommand), typeof(ICommand),
            typeof(ConsentGroupView), default(ICommand), BindingMode.OneWay);

        public ICommand SelectCommand
        {
            get => (ICommand)GetValue(SelectCommandProperty);
            set
            {
                // Returns early when the same command is assigned again, so no redundant
                // property-change notification is raised.
                if (Equals(SelectCommand, value))
                {
                    return;
                }

                SetValue(SelectCommandProperty, value);

                OnPropertyChanged(nameof(SelectCommand));
            }
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IEnumerable<object>), typeof(ConsentGroupView), null, BindingMode.OneWay, null, OnItemSourcePropertyChanged);

        public IEnumerable<object> ItemsSource
        {
            get => (IEnumerable<object>)GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);

                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        /// <summary>
        /// Bindable-property callbacks must be static, so this one forwards the old and new values
        /// to the instance that changed.
        /// </summary>
        private static void OnItemSourcePropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            (bindable as ConsentGroupView) .ItemSourcePropertyChanged(oldValue, newValue);
        }

        private void ItemSourcePropertyChanged(object oldValue, object newValue)
        {
            // A null source returns before anything is cleared, so the previously built rows stay
            // visible.
            if (newValue == null)
            {
                return;
            }

            Children.Clear();
            RowDefinitions.Clear();
           
            var items = newValue as List<ConsentsGrouped>;
            var x = 0;

            // The top divider takes row 0. Each item then adds two rows, so item n (counting from
            // 0) gets row 2n+1 and its divider gets row 2n+2.
            RowDefinitions.Add(new RowDefinition() { Height = 1 });

            this.AddChild(new BoxView() { HeightRequest = 1, Color = AlrevelColors.alrevel_lyseGra },0,0,2);

            foreach (var item in items)
            {
                // Resetting x puts the label in column 0 and the chevron in column x+1, which is
                // 1.
                x = 0;
                RowDefinitions.Add(new RowDefinition() { Height = 50 });


                // The row index is the row count minus one, which is the row just added. For the
                // first item this is 1.
                this.AddChild(new BoxView() { Color = AlrevelColors.alrevel_white }, x, ObjectExtensions.Count(this.RowDefinitions) - 1, 2, 1);

                this.AddChild(new MainLabel()
                {
                    Text = item.Title,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(15,0,0,0)

                }, x, ObjectExtensions.Count(this.RowDefinitions) - 1);

                var image = new NoAutomationImage()
                {
                    Source = "Chevron_black.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                };

                this.AddChild(image, x + 1, ObjectExtensions.Count(this.RowDefinitions) - 1);

                var tapGestureDetails = new TapGestureRecognizer();
                // The current SelectCommand value is stored in the recognizer. A later change to
                // SelectCommand does not reach rows that are already built.
                tapGestureDetails.SetValue(TapGestureRecognizer.CommandProperty, SelectCommand);
                tapGestureDetails.SetValue(TapGestureRecognizer.CommandParameterProperty, item);

                // The overlay is added after the label and image so it sits on top and receives
                // taps anywhere in the row.
                BoxView overlay = new BoxView() { BackgroundColor = Color.Transparent };
                overlay.GestureRecognizers.Add(tapGestureDetails);
                this.AddChild(overlay, 0, ObjectExtensions.Count(this.RowDefinitions) - 1, 2);
               
                // Adds the divider row under each item, which also separates it from the next
                // item.
                RowDefinitions.Add(new RowDefinition() { Height = 1 });

                this.AddChild(new BoxView() { HeightRequest = 1, Color = AlrevelColors.alrevel_lyseGra }, 0, ObjectExtensions.Count(this.RowDefinitions) - 1,2);
            }
        }
    }
}
