/*
 * Renders a list of deals as a grid built in code. Whenever ItemsSource gets a new list, the
 * bindable-property callback clears the grid and lays out four rows per deal: a framed block with
 * a picture on the left and, on the right, the title, the text, a thin separator and a price line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivoTix.Controls;
using BrivoTix.Services;
using BrivoTix.Resources;
using BrivoTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using static BrivoTix.Extensions.GridExtension;
using BrivoTix.Extensions;

namespace BrivoTix.Views
{
    public class DealsList : Grid
    {
        public DealsList()
        {        
            RowSpacing = 10;
        }
        
        /// <summary>
        /// Joined with no separator in front of each deal's PictureUrl to form the image source.
        /// </summary>
        public static readonly string baseUrl = "https://offers.example";

        /// <summary>
        /// The change callback runs for bindings and direct SetValue calls alike, and only when a
        /// different object is assigned, so editing the same list in place does not rebuild the
        /// grid.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(IEnumerable<object>),
                typeof(DealsList),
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
            (bindable as DealsList).ItemSourcePropertyChanged(oldValue, newValue);
        }

        private void ItemSourcePropertyChanged(object oldValue, object newValue)
        {
            // A null source leaves the current rows on screen rather than emptying the grid.
            if (newValue == null)
                return;

            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            Children.Clear();

            var deals = newValue as List<Deal>;

            int row = 0;

            // Star widths 29/35/36 give the picture column 29% of the width. The text spans the
            // last two columns and gets 71%.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(29, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(35, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(36, GridUnitType.Star) });

            for (int i = 0; i < deals.Count; i++)
            {
                Deal deal = deals.ElementAt(i);

                // Each deal adds four rows: title and text size to their content, followed by a
                // 1-unit separator and a 50-unit price row. row advances by four per deal, so deal
                // 0 uses rows 0–3 and deal 1 uses rows 4–7.
                RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition() { Height = 1 });
                RowDefinitions.Add(new RowDefinition() { Height = 50 });

                // The frame is added first so later children draw over it, and its vertical margin
                // of 13 leaves a gap between neighbouring deal frames.
                this.AddChild(new BorderedFrame() { BorderColor = AlrevelColors.alrevel_lyseGra, CornerRadius = 0, Margin = new Thickness(0, 13) }, 0, row, 3, 4);

                this.AddChild(new NoAutomationImage() { HeightRequest = 65, Source = baseUrl + deal.PictureUrl, Margin = new Thickness(12, 30, 12, 0) }, 0, row, 1, 3);

                this.AddChild(new TitleLabel() { Text = deal.Title, FontSize = 18, Margin = new Thickness(0, 30, 20, 0)}, 1, row++, 2, 1);
                this.AddChild(new ContentLabel() { Text = deal.Text, Margin = new Thickness(0, 0, 20, 0), LineSpacing = 1.6f }, 1, row++, 2, 1);

                this.AddChild(new BoxView() { HeightRequest = 1, Color = AlrevelColors.alrevel_mellomGra, Margin = new Thickness(0, 0, 20, 0) }, 1, row++, 2, 1);

                FormattedString fs = new FormattedString();
                fs.Spans.Add(new Span { Text = deal.FullOldPrice });
                // The three-space gap is inserted only when an old price exists, so a deal without
                // one shows just the bold new price.
                if (deal.FullOldPrice.IsPresent())
                    fs.Spans.Add(new Span { Text = "   " });
                fs.Spans.Add(new Span { Text = deal.FullNewPrice, FontAttributes = FontAttributes.Bold });

                this.AddChild(new ContentLabel() { FormattedText = fs, Margin = new Thickness(0, 0, 0, 30), LineSpacing = 2 }, 1, row++, 2, 1);
            }
        }
    }

}
