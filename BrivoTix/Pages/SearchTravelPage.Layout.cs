/*
 * Builds the travel search page in code as a five-column grid whose controls bind by property name
 * to the page's binding context.
 */
using System;
using BrivoTix.Converters;
using Xamarin.Forms;
using BrivoTix.Constants;
using BrivoTix.PageModels;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using AppResources = BrivoTix.Resources.Strings;
using BrivoTix.ViewModels;
using BrivoTix.Controls;
using BrivoTix.Behaviors;

namespace BrivoTix.Pages
{
    public partial class SearchTravelPage : BaseContentPage
    {
        private Grid mainGrid;
        private FilterButton departureBtn;
        private FilterButton arrivalBtn;
        private DatePicker datePicker;
        private ExtCollectionView resultList;
        private BoxView spinnerBox;
        private ActivityIndicator spinner;

        /// <summary>
        /// The converters must go into Resources first, because later controls read them back by
        /// key.
        /// </summary>
        private void InitializeComponent()
        {
            Resources["ItemTappedConverter"] = new ItemTappedEventArgsToSelectedItemConverter();
            Resources["TextChangedConverter"] = new TextChangedEventArgsToTextConverter();
            Resources["UnfocusedEventConverter"] = new UnfocusedEventArgsToSelectedItemConverter();
            Resources["SelectedAirportTextColor"] = new SelectedAirportTextColorConverter();
            Resources["SingleSelectionConverter"] = new SingleSelectionChangedEventArgsToSelectedItemConverter();
            Resources["FlightTimeTextDecoration"] = new FlightTimeTextDecorationConverter();
            Resources["FlightTimeTextColor"] = new FlightTimeTextColorConverter();

            BackgroundColor = AlrevelColors.alrevel_lysereGra;

            NavigationTitle = AppResources.SearchPage_AddTravel;

            SetValue(ShowCloseButtonProperty, true);

            var notConverter = (IValueConverter)Application.Current.Resources["not"];
            var notNullConverter = (IValueConverter)Application.Current.Resources["notnull"];
            var pressedColor = Color.FromRgb(221, 221, 221);

            mainGrid = new Grid { Padding = new Thickness(12) };
            CompressedLayout.SetIsHeadless(mainGrid, true);
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(23) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(27) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            var warningRow = new RowDefinition();
            warningRow.SetBinding(RowDefinition.HeightProperty, "WarningTextHeight");
            mainGrid.RowDefinitions.Add(warningRow);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            departureBtn = new FilterButton
            {
                Margin = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumnSpan(departureBtn, 2);
            departureBtn.SetBinding(FilterButton.CommandProperty, "SetContextDepartureCommand");
            departureBtn.SetBinding(FilterButton.IsSelectedProperty, "IsContextDeparture");
            departureBtn.Text = AppResources.SearchPage_DeparturesFrom;
            mainGrid.Children.Add(departureBtn);

            arrivalBtn = new FilterButton
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(arrivalBtn, 2);
            Grid.SetColumnSpan(arrivalBtn, 3);
            arrivalBtn.SetBinding(FilterButton.CommandProperty, "SetContextArrivalCommand");
            arrivalBtn.SetBinding(FilterButton.IsSelectedProperty, "IsContextDeparture", converter: notConverter);
            arrivalBtn.Text = AppResources.SearchPage_ArrivalsTo;
            mainGrid.Children.Add(arrivalBtn);

            var airportBackground = new BoxView { BackgroundColor = Color.White };
            Grid.SetRow(airportBackground, 1);
            Grid.SetRowSpan(airportBackground, 2);
            Grid.SetColumnSpan(airportBackground, 5);
            mainGrid.Children.Add(airportBackground);

            var directionLabel = new SmallLabelBold
            {
                Text = AppResources.General_From,
                Margin = new Thickness(14, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(directionLabel, 1);
            AutomationProperties.SetIsInAccessibleTree(directionLabel, false);
            var arrivalTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsContextDeparture", converter: notConverter),
                Value = "true"
            };
            arrivalTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = AppResources.General_To });
            directionLabel.Triggers.Add(arrivalTrigger);
            mainGrid.Children.Add(directionLabel);

            var airportLabel = new MediumTitleLabel { Padding = new Thickness(14, 0) };
            Grid.SetRow(airportLabel, 2);
            Grid.SetColumnSpan(airportLabel, 4);
            airportLabel.SetBinding(Label.TextProperty, "SelectedAirportName");
            airportLabel.SetBinding(Label.TextColorProperty, "SelectedAirportName", converter: (IValueConverter)Resources["SelectedAirportTextColor"]);
            AutomationProperties.SetIsInAccessibleTree(airportLabel, false);
            mainGrid.Children.Add(airportLabel);

            var chevron = new NoAutomationImage
            {
                Source = "Chevron_black.png",
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 14, 0)
            };
            Grid.SetRow(chevron, 1);
            Grid.SetRowSpan(chevron, 2);
            Grid.SetColumn(chevron, 4);
            mainGrid.Children.Add(chevron);

            var airportSelectArea = new BoxView { BackgroundColor = Color.Transparent };
            Grid.SetRow(airportSelectArea, 1);
            Grid.SetRowSpan(airportSelectArea, 2);
            Grid.SetColumnSpan(airportSelectArea, 5);
            AutomationProperties.SetIsInAccessibleTree(airportSelectArea, true);
            airportSelectArea.SetBinding(AutomationProperties.NameProperty, "SelectAirportAutomationText");
            var airportSelectTap = new TapGestureRecognizer();
            airportSelectTap.SetBinding(TapGestureRecognizer.CommandProperty, "AirportSelectCommand");
            airportSelectArea.GestureRecognizers.Add(airportSelectTap);
            mainGrid.Children.Add(airportSelectArea);

            var searchEntry = new SearchEntry
            {
                TextColor = AlrevelColors.alrevel_black,
                FontSize = 16,
                Placeholder = AppResources.SearchPage_FilterPlaceholder,
                HeightRequest = 55,
                BackgroundColor = AlrevelColors.alrevel_white,
                IsTextPredictionEnabled = false
            };
            Grid.SetRow(searchEntry, 3);
            searchEntry.SetBinding(Grid.ColumnSpanProperty, "SearchColumnSpan");
            searchEntry.SetBinding(Entry.TextProperty, "FlightFilterText");
            searchEntry.SetValue(PaddedEntry.PaddingProperty, new Thickness(41, 0, 14, 0));
            AutomationProperties.SetIsInAccessibleTree(searchEntry, true);
            var stoppedTypingBehavior = new Xamarin.CommunityToolkit.Behaviors.UserStoppedTypingBehavior
            {
                StoppedTypingTimeThreshold = 750,
                MinimumLengthThreshold = 0
            };
            stoppedTypingBehavior.SetBinding(Xamarin.CommunityToolkit.Behaviors.UserStoppedTypingBehavior.CommandProperty, "FilterTextChangedCommand");
            searchEntry.Behaviors.Add(stoppedTypingBehavior);
            mainGrid.Children.Add(searchEntry);

            var searchIcon = new NoAutomationImage
            {
                Source = "sok.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(17, 0, 0, 0),
                HeightRequest = 12,
                WidthRequest = 12
            };
            Grid.SetRow(searchIcon, 3);
            searchIcon.SetBinding(Grid.ColumnSpanProperty, "SearchColumnSpan");
            mainGrid.Children.Add(searchIcon);

            var clearFilterButton = new CircleLayout
            {
                BackgroundColor = AlrevelColors.hitbox,
                Radius = 22,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(clearFilterButton, 3);
            clearFilterButton.SetBinding(Grid.ColumnSpanProperty, "SearchColumnSpan");
            clearFilterButton.SetBinding(IsVisibleProperty, "HasFlightFilterText");
            clearFilterButton.SetBinding(AutomationProperties.IsInAccessibleTreeProperty, "HasFlightFilterText");
            AutomationProperties.SetName(clearFilterButton, AppResources.SearchPage_FilterClear);
            clearFilterButton.SetValue(CircleLayout.BackgroundColorPressedProperty, pressedColor);
            var clearFilterTap = new TapGestureRecognizer();
            clearFilterTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClearFilterCommand");
            clearFilterButton.GestureRecognizers.Add(clearFilterTap);
            clearFilterButton.Children.Add(new NoAutomationImage { Source = "lukk.png", WidthRequest = 12 });
            mainGrid.Children.Add(clearFilterButton);

            var calendarButton = new CalendarButton();
            Grid.SetRow(calendarButton, 3);
            calendarButton.SetBinding(Grid.ColumnProperty, "CalendarColumn");
            calendarButton.SetBinding(CalendarButton.CurrentDateProperty, "SelectedDate");
            AutomationProperties.SetIsInAccessibleTree(calendarButton, true);
            calendarButton.SetBinding(AutomationProperties.NameProperty, "CalendarAutomationButtonText");
            var calendarTap = new TapGestureRecognizer();
            calendarTap.Tapped += OnCalendarTapGestureRecognizerTapped;
            calendarButton.GestureRecognizers.Add(calendarTap);
            mainGrid.Children.Add(calendarButton);

            var qrScanButton = new CircleLayout { BackgroundColor = AlrevelColors.alrevel_white };
            Grid.SetRow(qrScanButton, 3);
            Grid.SetColumn(qrScanButton, 4);
            qrScanButton.SetValue(CircleLayout.BackgroundColorPressedProperty, pressedColor);
            qrScanButton.SetBinding(IsVisibleProperty, "QrScanFeatureEnabled");
            var qrScanTap = new TapGestureRecognizer();
            qrScanTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToScannerPageCommand");
            qrScanButton.GestureRecognizers.Add(qrScanTap);
            qrScanButton.Children.Add(new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                HeightRequest = 40,
                Source = "resource://BrivoTix.Resources.Icons.qrCode.svg?assembly=BrivoTix"
            });
            mainGrid.Children.Add(qrScanButton);

            datePicker = new DatePicker { IsVisible = false };
            datePicker.SetBinding(DatePicker.DateProperty, "SelectedDate");
            datePicker.SetBinding(DatePicker.MaximumDateProperty, "MaximumDate");
            datePicker.SetBinding(DatePicker.MinimumDateProperty, "MinimumDate");
            AutomationProperties.SetIsInAccessibleTree(datePicker, false);
            var dateUnfocusedBehavior = new EventToCommandBehavior();
            dateUnfocusedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Unfocused");
            dateUnfocusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "NewDateTimeCommand");
            dateUnfocusedBehavior.Converter = (IValueConverter)Resources["UnfocusedEventConverter"];
            datePicker.Behaviors.Add(dateUnfocusedBehavior);
            mainGrid.Children.Add(datePicker);

            var warningLabel = new ContentLabel
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = AlrevelColors.alrevel_varselGul
            };
            Grid.SetRow(warningLabel, 4);
            Grid.SetColumnSpan(warningLabel, 5);
            warningLabel.SetBinding(Label.TextProperty, "WarningText");
            warningLabel.SetBinding(IsVisibleProperty, "WarningText", converter: notNullConverter);
            warningLabel.SetBinding(AutomationProperties.IsInAccessibleTreeProperty, "WarningText", converter: notNullConverter);
            mainGrid.Children.Add(warningLabel);

            resultList = new ExtCollectionView
            {
                Margin = new Thickness(-12, 0, -12, -12),
                SelectionMode = SelectionMode.Single
            };
            Grid.SetRow(resultList, 5);
            Grid.SetColumnSpan(resultList, 5);
            resultList.SelectionChanged += CollectionView_SelectionChanged;
            AutomationProperties.SetIsInAccessibleTree(resultList, false);
            resultList.Scrolled += ResultList_Scrolled;
            resultList.SetBinding(ItemsView.ItemsSourceProperty, "FlightsResult");
            resultList.SetBinding(ExtCollectionView.ScrollToItemProperty, "ScrollToItem");
            var selectionBehavior = new EventToCommandBehavior();
            selectionBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "SelectionChanged");
            selectionBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "PromptFollowFlightCommand");
            selectionBehavior.Converter = (IValueConverter)Resources["SingleSelectionConverter"];
            resultList.Behaviors.Add(selectionBehavior);

            var emptyView = new StackLayout
            {
                BackgroundColor = AlrevelColors.alrevel_lysereGra,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 20,
                Padding = new Thickness(30)
            };
            var errorHeaderLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0
            };
            errorHeaderLayout.SetBinding(IsVisibleProperty, "ErrorHeader", converter: notNullConverter);
            var errorHeaderLabel = new RegularLabelBold
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            errorHeaderLabel.SetBinding(Label.TextProperty, "ErrorHeader");
            AutomationProperties.SetIsInAccessibleTree(errorHeaderLabel, true);
            errorHeaderLayout.Children.Add(errorHeaderLabel);
            var errorHeaderUnderline = new BoxView { HeightRequest = 2 };
            errorHeaderUnderline.SetBinding(BackgroundColorProperty, "HeaderUnderlineColor");
            errorHeaderLayout.Children.Add(errorHeaderUnderline);
            emptyView.Children.Add(errorHeaderLayout);
            var errorMessageLabel = new ContentLabel { HorizontalTextAlignment = TextAlignment.Center };
            errorMessageLabel.SetBinding(Label.TextProperty, "ErrorMessage");
            emptyView.Children.Add(errorMessageLabel);
            resultList.EmptyView = emptyView;

            var itemTemplateLoader = new ResultItemTemplate { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, resultList, mainGrid, this };
            resultList.ItemTemplate = itemTemplate;
            mainGrid.Children.Add(resultList);

            spinnerBox = new BoxView
            {
                Margin = new Thickness(-12, 0, -12, -12),
                BackgroundColor = AlrevelColors.alrevel_lysereGra
            };
            Grid.SetRow(spinnerBox, 5);
            Grid.SetColumnSpan(spinnerBox, 5);
            spinnerBox.SetBinding(IsVisibleProperty, "IsBusy");
            mainGrid.Children.Add(spinnerBox);

            spinner = new ActivityIndicator
            {
                Margin = new Thickness(-12, 0, -12, -12),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(spinner, 5);
            Grid.SetColumnSpan(spinner, 5);
            spinner.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            spinner.SetBinding(IsVisibleProperty, "IsBusy");
            mainGrid.Children.Add(spinner);

            Content = mainGrid;
        }
    }
}
