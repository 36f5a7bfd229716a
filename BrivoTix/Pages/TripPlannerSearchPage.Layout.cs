/*
 * Builds the trip planner search page in code as an eight-row grid of place entries, suggestions,
 * departures, search and trip lists, an error view and a date-selection overlay, mostly bound by
 * name to page-model properties and commands.
 */
using System;
using System.ComponentModel;
using BrivoTix.Controls;
using BrivoTix.Converters;
using BrivoTix.PageModels;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class TripPlannerSearchPage : BaseContentPage
    {
        private RowDefinition fromRow;
        /// <summary>
        /// Starts at height 0, so the To entry takes no space until this row's height is changed.
        /// </summary>
        private RowDefinition toRow;
        private BrivoTix.Controls.AlrevelEntry fromPlaceEntry;
        private BrivoTix.Controls.AlrevelEntry toPlaceEntry;
        private NoSelectColorRecycleListView tripsList;
        private Grid selectDateGrid;

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension() { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The date overlay is added last so it spans and covers all eight rows.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("ItemSelectedConverter", new ItemSelectedEventArgsToSelectedItemConverter());
            Resources.Add("ItemTappedConverter", new ItemTappedEventArgsToSelectedItemConverter());
            Resources.Add("SingleSelectionConverter", new SingleSelectionChangedEventArgsToSelectedItemConverter());
            var notConverter = (IValueConverter)Application.Current.Resources["not"];

            NavigationTitle = Translate("TripPlanner.ToFromAirport");
            this.SetBinding(BaseContentPage.ShowBackButtonProperty, new Binding("IsNotInEditContext"));
            this.SetBinding(BaseContentPage.ShowCloseButtonProperty, new Binding("ShowCloseButton"));
            this.SetBinding(BaseContentPage.ShowTopOverlayProperty, new Binding("DateSelectMode"));
            this.SetBinding(BaseContentPage.CloseCommandProperty, new Binding("GoBackCommand"));

            var mainGrid = new Grid();
            mainGrid.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(12, 0));
            fromRow = new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("68")};
            mainGrid.RowDefinitions.Add(fromRow);
            toRow = new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("0")};
            mainGrid.RowDefinitions.Add(toRow);
            var suggestionTitleRow = new RowDefinition();
            suggestionTitleRow.SetBinding(RowDefinition.HeightProperty, new Binding("SuggestionLastUsedTitleRow"));
            mainGrid.RowDefinitions.Add(suggestionTitleRow);
            var suggestionListRow = new RowDefinition();
            suggestionListRow.SetBinding(RowDefinition.HeightProperty, new Binding("SuggestionLastUsedListRow"));
            mainGrid.RowDefinitions.Add(suggestionListRow);
            mainGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
            mainGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("20")});
            var lastUpdatedRow = new RowDefinition();
            lastUpdatedRow.SetBinding(RowDefinition.HeightProperty, new Binding("LastUpdatedRow"));
            mainGrid.RowDefinitions.Add(lastUpdatedRow);
            mainGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")});

            fromPlaceEntry = new BrivoTix.Controls.AlrevelEntry();
            fromPlaceEntry.LabelText = Translate("General.From");
            fromPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.EnabledTextFontSizeProperty, new Binding("SelectedStopPlaceFontSize"));
            fromPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.EntryTextProperty, new Binding("FromPlace"));
            fromPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.EntryEnabledProperty, new Binding("FromIsInEditMode"));
            fromPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.ClearTextCommandProperty, new Binding("ClearSearchTextCommand"));
            fromPlaceEntry.PropertyChanged += Handle_FromPlaceEntryPropertyChanged;
            fromPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.TextChangedCommandProperty, new Binding("StoppedTypeCommand"));
            fromPlaceEntry.SetValue(AutomationProperties.NameProperty, Translate("General.FromSearch"));
            mainGrid.Children.Add(fromPlaceEntry);

            toPlaceEntry = new BrivoTix.Controls.AlrevelEntry();
            toPlaceEntry.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
            toPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.EnabledTextFontSizeProperty, new Binding("SelectedStopPlaceFontSize"));
            toPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.EntryEnabledProperty, new Binding("ToIsInEditMode"));
            toPlaceEntry.SetBinding(Xamarin.Forms.View.IsVisibleProperty, new Binding("ToPlaceIsVisible"));
            toPlaceEntry.LabelText = Translate("General.To");
            toPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.EntryTextProperty, new Binding("ToPlace"));
            toPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.ClearTextCommandProperty, new Binding("ClearSearchTextCommand"));
            toPlaceEntry.SetBinding(BrivoTix.Controls.AlrevelEntry.TextChangedCommandProperty, new Binding("StoppedTypeCommand"));
            toPlaceEntry.PropertyChanged += Handle_ToPlaceEntryPropertyChanged;
            toPlaceEntry.SetValue(AutomationProperties.NameProperty, Translate("General.ToSearch"));
            mainGrid.Children.Add(toPlaceEntry);

            var suggestionTitle = new SmallTitleLabel();
            suggestionTitle.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
            suggestionTitle.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(0, 15, 0, 0));
            suggestionTitle.Text = Translate("TripPlanner.SuggestionLastSearch");
            mainGrid.Children.Add(suggestionTitle);

            var suggestionsListView = new BrivoTix.Controls.HorizontalListView();
            suggestionsListView.SetValue(Xamarin.Forms.Grid.RowProperty, 3);
            suggestionsListView.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(0, 0, 0, 10));
            suggestionsListView.ItemSelected += Handle_StationSeleced;
            suggestionsListView.SetBinding(Xamarin.Forms.View.IsEnabledProperty, new Binding("DateSelectMode", converter: notConverter));
            suggestionsListView.SetBinding(BrivoTix.Controls.HorizontalListView.ItemsSourceProperty, new Binding("SuggestedLastUsedStations"));
            var suggestionsBehavior = new BrivoTix.Behaviors.EventToCommandBehavior()
                {
                    EventName = "ItemSelected",
                    Converter = (IValueConverter)this.Resources["ItemSelectedConverter"]
                };
            suggestionsBehavior.SetBinding(BrivoTix.Behaviors.EventToCommandBehavior.CommandProperty, new Binding("StationSelectedCommand"));
            suggestionsListView.Behaviors.Add(suggestionsBehavior);
            mainGrid.Children.Add(suggestionsListView);

            var disclaimerText = new ContentLabelXSmall();
            disclaimerText.SetValue(Xamarin.Forms.Grid.RowProperty, 4);
            disclaimerText.Text = Translate("TripPlanner.Disclaimer");
            disclaimerText.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, true);
            disclaimerText.TextColor = AlrevelColors.alrevel_mellomGra;
            mainGrid.Children.Add(disclaimerText);

            var nextDepLabel = new SmallTitleLabel();
            nextDepLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 5);
            nextDepLabel.SetBinding(Xamarin.Forms.View.IsVisibleProperty, new Binding("HasNextDepartures"));
            nextDepLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("NextDeparturesLabel"));
            mainGrid.Children.Add(nextDepLabel);

            var nextDepLatUpdated = new ExtraSmallTitleLabel();
            nextDepLatUpdated.SetValue(Xamarin.Forms.Grid.RowProperty, 6);
            nextDepLatUpdated.TextColor = AlrevelColors.alrevel_mellomGra;
            nextDepLatUpdated.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("NextDeparturesLatUpdated"));
            mainGrid.Children.Add(nextDepLatUpdated);

            var nextDepList = new NoSelectColorListView();
            nextDepList.SetValue(Xamarin.Forms.Grid.RowProperty, 7);
            nextDepList.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(-12, 0));
            nextDepList.SetBinding(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, new Binding("NextDepartures"));
            nextDepList.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("HasNextDepartures"));
            nextDepList.ItemTapped += OnNextRouteTapped;
            nextDepList.SetValue(Xamarin.Forms.ListView.IsPullToRefreshEnabledProperty, true);
            nextDepList.SetValue(Xamarin.Forms.ListView.HasUnevenRowsProperty, true);
            nextDepList.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, AlrevelColors.alrevel_white);
            nextDepList.SetBinding(Xamarin.Forms.ListView.RefreshCommandProperty, new Binding("LoadNextRoutesFromStationCommand"));
            nextDepList.SetBinding(Xamarin.Forms.ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            nextDepList.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new ViewCell();
                cell.View = new TripPlannerDepartureView();
                cell.SetBinding(ViewCell.BindingContextProperty, new Binding("."));
                return cell;
            });
            nextDepList.Footer = new Label();
            mainGrid.Children.Add(nextDepList);

            var nextDepCachedImages = new ActivityIndicator();
            nextDepCachedImages.SetValue(Xamarin.Forms.Grid.RowProperty, 7);
            nextDepCachedImages.SetBinding(Xamarin.Forms.ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            nextDepCachedImages.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty,new Binding("IsBusy"));
            nextDepCachedImages.SetValue(Xamarin.Forms.ActivityIndicator.ColorProperty, AlrevelColors.alrevel_black);
            nextDepCachedImages.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty,LayoutOptions.CenterAndExpand);
            nextDepCachedImages.SetValue(Xamarin.Forms.View.VerticalOptionsProperty,LayoutOptions.CenterAndExpand);
            mainGrid.Children.Add(nextDepCachedImages);

            var searchList = new NoSelectColorListView();
            searchList.SetBinding(Xamarin.Forms.Grid.RowProperty, new Binding("SearchListRow"));
            searchList.SetBinding(Xamarin.Forms.Grid.RowSpanProperty, new Binding("SearchListRowSpan"));
            searchList.SetValue(Xamarin.Forms.ListView.HasUnevenRowsProperty, true);
            searchList.SetBinding(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, new Binding("SearchedStations"));
            searchList.ItemTapped += Handle_ListItemSelected;
            searchList.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ShowSearchedStations"));
            searchList.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, AlrevelColors.alrevel_lysereGra);
            searchList.SetValue(Xamarin.Forms.ListView.SeparatorColorProperty, AlrevelColors.alrevel_lyseGra);
            searchList.ItemTemplate = LoadDataTemplate();
            var searchListBehavior = new BrivoTix.Behaviors.EventToCommandBehavior() {
                EventName = "ItemTapped",
                Converter = (IValueConverter)this.Resources["ItemTappedConverter"]
            };
            searchListBehavior.SetBinding(BrivoTix.Behaviors.EventToCommandBehavior.CommandProperty, new Binding("StationSelectedCommand"));
            searchList.Behaviors.Add(searchListBehavior);
            var searchErrorImage = new NoAutomationImage()
            {
                Source = "Feil.png",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var searchErrorLabel = new SmallTitleLabel()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            searchErrorLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(TripPlannerSearchPageModel.StopSearchErrorMessage)));
            var searchErrorFooter = new StackLayout()
            {
                BackgroundColor = Xamarin.Forms.Color.White,
                Padding = 12,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            searchErrorFooter.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("StopSearchError"));
            searchErrorFooter.Children.Add(searchErrorImage);
            searchErrorFooter.Children.Add(searchErrorLabel);
            searchList.Footer = searchErrorFooter;
            mainGrid.Children.Add(searchList);

            tripsList = new NoSelectColorRecycleListView(ListViewCachingStrategy.RecycleElementAndDataTemplate);
            tripsList.SetValue(Xamarin.Forms.Grid.RowProperty, 5);
            tripsList.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 3);
            tripsList.SetBinding(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, 
                new Binding("Trips"));
            tripsList.ItemTapped += Handle_ListItemSelected;
            tripsList.SetValue(Xamarin.Forms.ListView.HasUnevenRowsProperty, true);
            tripsList.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(-12, 0));
            tripsList.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ShowTrips"));
            tripsList.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            tripsList.SetValue(Xamarin.Forms.ListView.SeparatorColorProperty, AlrevelColors.alrevel_lyseGra);
            tripsList.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, false);
            tripsList.ItemTemplate = new DataTemplate(CreateTripCell);
            var tripsListBehavior = new BrivoTix.Behaviors.EventToCommandBehavior() {
                EventName = "ItemTapped",
                Converter = (IValueConverter)this.Resources["ItemTappedConverter"]
            };
            tripsListBehavior.SetBinding(BrivoTix.Behaviors.EventToCommandBehavior.CommandProperty, new Binding("TripClickedCommand"));
            tripsList.Behaviors.Add(tripsListBehavior);
            tripsList.Footer = new Label();
            mainGrid.Children.Add(tripsList);

            var emptyStateLayout = new EmptyView();
            emptyStateLayout.SetValue(Xamarin.Forms.Grid.RowProperty, 7);
            emptyStateLayout.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("HasError"));
            emptyStateLayout.SetBinding(EmptyView.HeaderUnderlineColorProperty, new Binding("EmptyMessageUnderline"));
            emptyStateLayout.SetBinding(EmptyView.HeaderProperty, new Binding("ErrorMessageHeader"));
            emptyStateLayout.SetBinding(EmptyView.MessageProperty, new Binding("ErrorMessage"));
            emptyStateLayout.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Start);
            emptyStateLayout.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
            emptyStateLayout.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(25));
            mainGrid.Children.Add(emptyStateLayout);

            selectDateGrid = new Grid();
            selectDateGrid.SetValue(Xamarin.Forms.Grid.RowSpacingProperty, 0.0);
            selectDateGrid.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("DateSelectMode"));
            selectDateGrid.PropertyChanged += new PropertyChangedEventHandler(SelectDateGridPropertyChanged);
            selectDateGrid.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            selectDateGrid.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            selectDateGrid.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            selectDateGrid.SetValue(Xamarin.Forms.Grid.RowSpanProperty,8);
            selectDateGrid.SetValue(Xamarin.Forms.Grid.OpacityProperty,0.0);
            selectDateGrid.RowDefinitions.Add(new RowDefinition(){ Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")});
            selectDateGrid.RowDefinitions.Add(new RowDefinition(){ Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("300")});

            var faderBox = new BoxView();
            faderBox.SetValue(Xamarin.Forms.BoxView.MarginProperty,new Xamarin.Forms.Thickness(-12,0));
            faderBox.SetValue(Xamarin.Forms.BoxView.BackgroundColorProperty, Color.Black);
            faderBox.SetValue(Xamarin.Forms.BoxView.OpacityProperty,0.75);
            var tapHide = new TapGestureRecognizer();
            tapHide.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, new Binding("CancelTripDateCommand"));
            tapHide.Tapped += HideSelectDateGrid;
            faderBox.GestureRecognizers.Add(tapHide);
            selectDateGrid.Children.Add(faderBox);
            
            var pickerGrid = new Grid();
            pickerGrid.SetValue(Xamarin.Forms.Grid.RowProperty,1);
            pickerGrid.SetValue(Xamarin.Forms.Grid.ColumnSpacingProperty,10.0);
            pickerGrid.SetValue(Xamarin.Forms.View.MarginProperty,new Xamarin.Forms.Thickness(-12,0));
            pickerGrid.SetValue(Xamarin.Forms.Grid.RowSpacingProperty,10.0);
            pickerGrid.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty,LayoutOptions.FillAndExpand);
            pickerGrid.SetValue(Xamarin.Forms.View.BackgroundColorProperty, AlrevelColors.alrevel_lysereGra);
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("10")});
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")});
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")});
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("10")});
            pickerGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("15")});
            pickerGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25")});
            pickerGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("100")});
            pickerGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("45")});
            pickerGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("45")});
            pickerGrid.RowDefinitions.Add(new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("65")});

            var fromButton = new FilterButton();
            fromButton.SetValue(Xamarin.Forms.Grid.ColumnProperty,1);
            fromButton.SetValue(Xamarin.Forms.Grid.RowProperty,1);
            fromButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
            fromButton.SetBinding(FilterButton.CommandProperty, new Binding("SetContextDepartureCommand"));
            fromButton.SetBinding(FilterButton.IsSelectedProperty, new Binding("IsContextDeparture"));
            fromButton.Text = Translate("SearchPage.DeparturesFrom");
            pickerGrid.Children.Add(fromButton);

            var toButton = new FilterButton();
            toButton.SetValue(Xamarin.Forms.Grid.ColumnProperty,2);
            toButton.SetValue(Xamarin.Forms.Grid.RowProperty,1);
            toButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
            toButton.SetBinding(FilterButton.CommandProperty, new Binding("SetContextArrivalCommand"));
            toButton.SetBinding(FilterButton.IsSelectedProperty, new Binding("IsContextDeparture", converter: notConverter));
            toButton.Text = Translate("SearchPage.ArrivalsTo");
            pickerGrid.Children.Add(toButton);

            var dateTimePicker = new CustomTimePicker();
            dateTimePicker.SetValue(Xamarin.Forms.Grid.RowProperty,2);
            dateTimePicker.SetBinding(Xamarin.Forms.Grid.RowSpanProperty,new Binding("TimerRowSpan"));
            dateTimePicker.SetValue(Xamarin.Forms.Grid.ColumnProperty,1);
            dateTimePicker.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty,2);
            dateTimePicker.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty,LayoutOptions.CenterAndExpand);
            dateTimePicker.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("DateSelectMode"));
            dateTimePicker.SetBinding(BrivoTix.Controls.CustomTimePicker.SelectedDateTimeProperty, new Binding("FullSelectedDate"));
            dateTimePicker.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty, true);
            pickerGrid.Children.Add(dateTimePicker);
            
            var dp = new BrivoTix.Controls.ExtDatePicker();
            dp.SetValue(Xamarin.Forms.Grid.RowProperty,3);
            dp.SetValue(Xamarin.Forms.Grid.ColumnProperty,1);
            dp.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty,2);
            dp.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty,LayoutOptions.Center);
            dp.SetValue(Xamarin.Forms.DatePicker.FormatProperty,"D");
            dp.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ShowDatePicker"));
            dp.SetBinding(Xamarin.Forms.DatePicker.DateProperty, new Binding("SelectedDate"));
            dp.SetBinding(Xamarin.Forms.DatePicker.MinimumDateProperty, new Binding("MinStartDate"));
            dp.SetBinding(Xamarin.Forms.DatePicker.MaximumDateProperty, new Binding("MaxEndDate"));
            dp.SetValue(Xamarin.Forms.AutomationProperties.IsInAccessibleTreeProperty,true);
            pickerGrid.Children.Add(dp);

            var confirmButton = new StandardButton();
            confirmButton.SetValue(Xamarin.Forms.Grid.RowProperty, 4);
            confirmButton.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
            confirmButton.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            confirmButton.SetBinding(Xamarin.Forms.Button.CommandProperty, new Binding("SearchTripCommand"));
            confirmButton.Text = Translate("TripPlanner.Search");
            pickerGrid.Children.Add(confirmButton);

            selectDateGrid.Children.Add(pickerGrid);
            mainGrid.Children.Add(selectDateGrid);

            Content = mainGrid;
        }
    }
}
