/*
 * Holds the app's picker controls. ExtPicker turns a change of selection into a command call with
 * the picked item. CustomTimePicker wraps a DatePicker and a TimePicker: user changes go through
 * Pick, which rounds, clamps and writes SelectedDateTime, and ShowSelection copies
 * SelectedDateTime back into both pickers, with the showing flag keeping that copy from
 * re-entering Pick. CalendarButton shows CurrentDate's day and month over a calendar icon and
 * redraws whenever CurrentDate changes.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// A Picker that runs SelectedCommand with the picked item each time the choice changes.
    /// </summary>
    public class ExtPicker : Picker
    {
        public static readonly BindableProperty SelectedCommandProperty =
            BindableProperty.Create(nameof(SelectedCommand), typeof(ICommand), typeof(ExtPicker));

        public ExtPicker()
        {
            SelectedIndexChanged += (s, e) =>
            {
                var item = SelectedItem;
                // A null item, as when the index goes back to -1, runs nothing; otherwise the
                // command gets the item itself, not its index.
                if (item != null && SelectedCommand?.CanExecute(item) == true)
                    SelectedCommand.Execute(item);
            };
        }

        public ICommand SelectedCommand
        {
            get => (ICommand)GetValue(SelectedCommandProperty);
            set => SetValue(SelectedCommandProperty, value);
        }
    }

    /// <summary>
    /// The app's date field: a DatePicker in the app's colours.
    /// </summary>
    public class ExtDatePicker : DatePicker
    {
        public ExtDatePicker()
        {
            TextColor = AlrevelColors.alrevel_black;
            FontSize = 16;
        }
    }

    /// <summary>
    /// Picks a date and a time of day together; on Android the time of day only, beside the
    /// platform's own date picker. SelectedDateTime (two-way) is kept at or after MinimumDate and
    /// rounded to whole steps of MinuteInterval minutes.
    /// </summary>
    public class CustomTimePicker : ContentView
    {
        public static readonly BindableProperty SelectedDateTimeProperty =
            BindableProperty.Create(nameof(SelectedDateTime), typeof(DateTime), typeof(CustomTimePicker), DateTime.Today, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CustomTimePicker)b).ShowSelection());

        public static readonly BindableProperty MinimumDateProperty =
            BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(CustomTimePicker), DateTime.MinValue,
                propertyChanged: (b, o, n) => ((CustomTimePicker)b).OnMinimumDateChanged());

        public static readonly BindableProperty MinuteIntervalProperty =
            BindableProperty.Create(nameof(MinuteInterval), typeof(int), typeof(CustomTimePicker), 1);

        /// <summary>
        /// Hidden on Android, where the page supplies the date; Pick still reads this picker's
        /// date, which ShowSelection keeps equal to SelectedDateTime's date.
        /// </summary>
        private readonly DatePicker datePicker = new DatePicker { Format = "D", HorizontalOptions = LayoutOptions.CenterAndExpand, IsVisible = Device.RuntimePlatform != Device.Android };
        private readonly TimePicker timePicker = new TimePicker { Format = "HH:mm", HorizontalOptions = LayoutOptions.CenterAndExpand };
        private bool showing;

        public CustomTimePicker()
        {
            datePicker.DateSelected += (s, e) => Pick();
            timePicker.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName) Pick();
            };
            Content = new StackLayout { Padding = new Thickness(12, 10), Children = { datePicker, timePicker } };
            // Callbacks don't run for default values, so the pickers are filled from the default
            // here; the showing flag keeps this from calling Pick.
            ShowSelection();
        }

        public DateTime SelectedDateTime
        {
            get => (DateTime)GetValue(SelectedDateTimeProperty);
            set => SetValue(SelectedDateTimeProperty, value);
        }

        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public int MinuteInterval
        {
            get => (int)GetValue(MinuteIntervalProperty);
            set => SetValue(MinuteIntervalProperty, value);
        }

        private void OnMinimumDateChanged()
        {
            datePicker.MinimumDate = MinimumDate.Date;
            // The date picker can only bar whole days, so a time earlier than MinimumDate on its
            // own day is raised to MinimumDate here and in Pick, without rounding to
            // MinuteInterval.
            if (SelectedDateTime < MinimumDate) SelectedDateTime = MinimumDate;
        }

        private void Pick()
        {
            // Set while ShowSelection writes the pickers, whose change events would otherwise call
            // Pick again and loop.
            if (showing) return;

            var step = Math.Max(1, MinuteInterval);
            // Math.Round sends halves to the even number. With a 15-minute interval, 10:08 is 608
            // minutes, 608 / 15 = 40.53, which rounds to 41, giving 615 minutes, or 10:15; a zero
            // or negative MinuteInterval counts as 1.
            var minutes = (int)Math.Round(timePicker.Time.TotalMinutes / step) * step;
            // Capping at the last whole step of the day keeps the result on the picked date: 23:55
            // with a step of 15 rounds to 1440, which is capped to 1425, or 23:45.
            var picked = datePicker.Date.Date.AddMinutes(Math.Min(minutes, 24 * 60 - step));
            SelectedDateTime = picked < MinimumDate ? MinimumDate : picked;
            // Needed when the rounded value equals the current SelectedDateTime: no change
            // callback runs then, and the pickers would keep showing the unrounded time.
            ShowSelection();
        }

        private void ShowSelection()
        {
            showing = true;
            datePicker.Date = SelectedDateTime.Date;
            timePicker.Time = SelectedDateTime.TimeOfDay;
            showing = false;
        }
    }

    /// <summary>
    /// A calendar icon with the day and month of CurrentDate; the caller adds the tap that opens
    /// the date picker.
    /// </summary>
    public class CalendarButton : ContentView
    {
        public static readonly BindableProperty CurrentDateProperty =
            BindableProperty.Create(nameof(CurrentDate), typeof(DateTime), typeof(CalendarButton), DateTime.Today,
                propertyChanged: (b, o, n) => ((CalendarButton)b).ShowDate());

        private readonly SmallTitleLabel dayLabel = new SmallTitleLabel { HorizontalTextAlignment = TextAlignment.Center };
        private readonly ContentLabelXSmall monthLabel = new ContentLabelXSmall { HorizontalTextAlignment = TextAlignment.Center };

        public CalendarButton()
        {
            WidthRequest = 55;
            Content = new Grid
            {
                RowSpacing = 0,
                Children =
                {
                    new NoAutomationImage { Source = "calendar_icon_purple.png", Aspect = Aspect.AspectFit },
                    new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.Center, Children = { dayLabel, monthLabel } }
                }
            };
            ShowDate();
        }

        public DateTime CurrentDate
        {
            get => (DateTime)GetValue(CurrentDateProperty);
            set => SetValue(CurrentDateProperty, value);
        }

        private void ShowDate()
        {
            // "dd" gives two digits, e.g. "05", and "MMM" gives the month's short name in the
            // current culture.
            dayLabel.Text = CurrentDate.ToString("dd");
            monthLabel.Text = CurrentDate.ToString("MMM");
        }
    }
}
