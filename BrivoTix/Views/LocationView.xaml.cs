/*
 * Lays out opening information for a list of locations in a three-column grid of 72 units, 40
 * units and the remaining width. A new List<Location> in ItemsSource rebuilds the rows and
 * children. Each location gets a name row, then either a single line saying it opens with flights
 * or one row per day with its times. A tappable phone row follows if a number exists.
 * Accessibility text is merged onto the day and phone captions so that each row reads as one item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using BrivoTix.Controls;
using BrivoTix.Extensions;
using BrivoTix.Services;
using BrivoTix.Resources;
using BrivoTix.ViewModels;
using static BrivoTix.Extensions.GridExtension;
using Xamarin.Forms;

namespace BrivoTix.Views
{
    public class LocationView : Grid
    {
        public LocationView()
        {
            RowSpacing = 2;
            ColumnSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(72) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
        }

        /// <summary>
        /// The command is read when a phone row is tapped, not when rows are built, so it can be
        /// set before or after ItemsSource.
        /// </summary>
        public static BindableProperty PhoneLocationCommandProperty =
            BindableProperty.Create(
                nameof(PhoneLocationCommand),
                typeof(ICommand),
                typeof(AlrevelEntry)
            );

        public ICommand PhoneLocationCommand
        {
            get => (ICommand)GetValue(PhoneLocationCommandProperty);
            set
            {
                if (Equals(PhoneLocationCommand, value))
                    return;

                SetValue(PhoneLocationCommandProperty, value);
                OnPropertyChanged(nameof(PhoneLocationCommand));
            }
        }

        /// <summary>
        /// A rebuild happens only when a different object is assigned; changing the same list in
        /// place leaves the grid as it is.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(IEnumerable<object>),
                typeof(LocationView),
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
            (bindable as LocationView).ItemSourcePropertyChanged(oldValue, newValue);
        }

        private void ItemSourcePropertyChanged(object oldValue, object newValue)
        {
            // A null source keeps the current rows. The three columns from the constructor are
            // never cleared.
            if (newValue == null)
                return;

            Children.Clear();
            RowDefinitions.Clear();

            int row = 0;

            foreach (Location location in newValue as List<Location>)
            {
                // row is still 0 only for the first location, which gets a 30-unit header with no
                // margin. Later headers get 45 units and a 15-unit top margin to set them apart
                // from the previous location.
                if (row == 0)
                    RowDefinitions.Add(new RowDefinition() { Height = 30 });
                else
                    RowDefinitions.Add(new RowDefinition() { Height = 45 });

                var lblStationName = new LabelBold
                {
                    Text = location.Label,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = row == 0 ? new Thickness(0) : new Thickness(0, 15, 0, 0),
                };

                this.AddChild(lblStationName, 0, row++, 3, 1);

                if (location.OpeningHourType.IsOpenWithFlights)
                {
                    RowDefinitions.Add(new RowDefinition() { Height = 20 });

                    var lblOpeningHour = new ContentLabel { Text = this.GetText("OffersPage.Facilities.OpenFlights") };

                    this.AddChild(lblOpeningHour, 0, row++, ColumnDefinitions.Count, 1);
                }
                else
                {
                    foreach (OpeningHour oh in location.OpeningHours)
                    {
                        // Listing stops at the first entry missing either time, so later days in
                        // the collection are not shown even when they are complete.
                        if (oh.Closing == null)
                            break;
                        if (oh.Opening == null)
                            break;

                        RowDefinitions.Add(new RowDefinition() { Height = 20 });

                        // The day name goes in column 0, the opening time right-aligned in column
                        // 1, and " - " plus the closing time in column 2, so the two times read as
                        // one range across the column boundary.
                        var lblDay = new LabelBold { Text = oh.Label + ":" };
                        this.AddChild(lblDay, 0, row, 1);

                        var openAt = FormatedTime(oh.Opening);
                        var lblStartTime = new ContentLabel { HorizontalOptions = LayoutOptions.End, Text = openAt };
                        this.AddChild(lblStartTime, 1, row, 1);

                        var closeAt = FormatedTime(oh.Closing);
                        var lblEndTime = new ContentLabel { HorizontalOptions = LayoutOptions.Start, Text = " - " + closeAt };
                        this.AddChild(lblEndTime, 2, row++, 1);

                        // Both time labels leave the accessibility tree and the day label carries
                        // them as help text. That text is the localized "from" word, the opening
                        // time, the "to" word, and then " - " with the closing time.
                        AutomationProperties.SetIsInAccessibleTree(lblStartTime, false);
                        AutomationProperties.SetIsInAccessibleTree(lblEndTime, false);
                        AutomationProperties.SetHelpText(lblDay, Strings.General_From + " " + lblStartTime.Text + " " + Strings.General_To + " " + lblEndTime.Text);
                    }
                }

                if (location.PhoneNumber.IsPresent())
                {
                    RowDefinitions.Add(new RowDefinition() { Height = 25 });

                    var lblTelefon = new LabelBold
                    {
                        Text = Strings.OffersPage_Phone,
                        VerticalOptions = LayoutOptions.End,
                        VerticalTextAlignment = TextAlignment.End
                    };

                    this.AddChild(lblTelefon, 0, row, 1);

                    var lblPhoneNumber = new ContentLabel
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        Text = location.PhoneNumber,
                        VerticalOptions = LayoutOptions.End,
                        VerticalTextAlignment = TextAlignment.End,
                        TextColor = AlrevelColors.alrevel_fiolett
                    };

                    this.AddChild(lblPhoneNumber, 1, row++, 2);

                    // As with the hours, the number is hidden from accessibility and read out as
                    // the caption's help text.
                    AutomationProperties.SetIsInAccessibleTree(lblPhoneNumber, false);
                    AutomationProperties.SetHelpText(lblTelefon, lblPhoneNumber.Text);

                    TapGestureRecognizer phoneRecognizer = new TapGestureRecognizer
                    {
                        NumberOfTapsRequired = 1
                    };

                    // The handler passes the phone number string to the command. One recognizer
                    // instance serves both the caption and the number.
                    phoneRecognizer.Tapped += (s, args) =>
                    {
                        PhoneLocationCommand.Execute(location.PhoneNumber);
                    };

                    lblTelefon.GestureRecognizers.Add(phoneRecognizer);
                    lblPhoneNumber.GestureRecognizers.Add(phoneRecognizer);
                }
            }
        }

        /// <summary>
        /// Uses the fixed 24-hour HH:mm pattern with nb-no formatting rather than the device
        /// culture, so 2:05 PM shows hour 14 and minute 05. Null yields an empty string, although
        /// the loop above already stops on null times.
        /// </summary>
        private string FormatedTime(DateTimeOffset? dateTime)
        {
            if (dateTime == null)
                return string.Empty;

            return dateTime.Value.ToString("HH:mm", new CultureInfo("nb-no"));
        }
    }
}
