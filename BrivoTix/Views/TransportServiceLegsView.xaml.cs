/*
 * Renders a trip's legs as a horizontal row of small columns. Each leg gets a mode icon, a
 * line-name badge with an optional situation marker, and a start time. Chevrons sit between the
 * legs, and a dots marker appears when the row is cut short. While the views are built, the
 * helpers append spoken fragments to the shared automationList. That list is recreated on each
 * ItemsSource change and then joined into the accessibility name of the parent Grid. The list must
 * therefore exist before any CreateLeg* call, and the parent is labelled only after all children
 * are built.
 */
using System;
using Xamarin.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrivoTix.Services.CydeRa;
using BrivoTix.ViewModels;
using BrivoTix.Controls;
using BrivoTix.Helpers;

namespace BrivoTix.Views
{
    public class TransportServiceLegsView : StackLayout
    {
        /// <summary>
        /// The change callback rebuilds the whole row each time the bound value changes, including
        /// when it is set to null.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable<object>), typeof(TransportServiceLegsView), null, BindingMode.OneWay, null, OnItemSourcePropertyChanged);

        public IEnumerable<object> ItemsSource
        {
            get => (IEnumerable<object>)GetValue(ItemsSourceProperty);

            set
            {
                // Assigning an equal value does nothing, so the row is not rebuilt. A new value
                // raises the bindable callback and also an explicit PropertyChanged.
                if (!Equals(ItemsSource, value))
                {
                    SetValue(ItemsSourceProperty, value);
                    OnPropertyChanged(nameof(ItemsSource));
                }
            }
        }

        /// <summary>
        /// Holds spoken fragments in the order they were appended. Within each leg that order is
        /// mode, then line name, then start time, following the call order in CreateLegView.
        /// </summary>
        private List<string> automationList; 

        private static void OnItemSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as TransportServiceLegsView;
            control?.ItemSourcePropertyChanged(oldValue, newValue);
        }

        /// <summary>
        /// Clears the previous children and fragments, then rebuilds both from newValue. A null
        /// value still relabels the parent, with an empty accessibility name.
        /// </summary>
        void ItemSourcePropertyChanged(object oldValue, object newValue)
        {
            Orientation = StackOrientation.Horizontal;
            Children.Clear();
            automationList = new List<string>();
            var automationName = string.Empty;
            if(newValue != null)
            {
                // Only a List<CydeRaTripBasicLegInfo> is handled; the legs are read by index.
                var list = newValue as List<CydeRaTripBasicLegInfo>;
                // The spoken header is added only when the first leg has both times. It holds the
                // humanized date, the time range, its voice-over form and the "Take" prompt.
                if (list.Count() > 0 && list[0].ExpectedStartTime != null && list[0].ExpectedEndTime != null)
                {
                    automationList.Add(DateHelper.HumanizedDate(list[0].ExpectedStartTime) + (" " + list[0].ExpectedStartTime + " - " + list[0].ExpectedEndTime) + ", ");
                    automationList.Add(DateHelper.GetTimeRangeVoiceOver(list[0].ExpectedStartTime, list[0].ExpectedEndTime)  +". "+ this.GetText("TripPlanner.Take") );
                }
                var bike = false;
                for (var i = 0; i < list.Count(); i++)
                {
                    // A walking first leg is skipped when other legs follow. Setting i to 1 draws
                    // index 1 in this pass, and the loop then continues from 2.
                    if (i == 0 && list[i].Type == Mode.Foot && list.Count() > 1)
                    {
                        bike = true;
                        i = 1;
                    }
                    // The bike flag raises the cutoff by one, so at most four legs are drawn in
                    // either case. Example: with seven legs starting on foot, indices 1 to 4 are
                    // drawn, chevrons follow 1, 2 and 3, and index 4 gets the dots marker.
                    var maxResult = bike ? 5 : 4;
                    AddStepToView(list, i, maxResult);
                }
            }
            // Fragments are joined without separators because each one already ends in a space or
            // punctuation.
            for (var i = 0; i < automationList.Count(); i++)
            {
                automationName += automationList[i];
            }
            // The combined name goes on the parent Grid rather than on this layout, so the whole
            // row is read as one element.
            var grid = Parent as Grid;
            AutomationProperties.SetIsInAccessibleTree(grid, true);
            AutomationProperties.SetName(grid, automationName);        
        }

        /// <summary>
        /// A leg is drawn only while its index is below maxResult. A chevron follows each drawn leg
        /// except the last leg and the one at maxResult - 1. That index, unless it is the last leg,
        /// gets the dots marker and the spoken "can't show more" note instead. Indices at or above
        /// maxResult add nothing.
        /// </summary>
        void AddStepToView(List<CydeRaTripBasicLegInfo> list, int i, int maxResult)
        {
            if (i < list.Count())
            {
                if (i < maxResult)
                {
                    Children.Add(CreateLegView(list[i]));
                }
               
                // Example with maxResult 4 and six legs: indices 0 to 3 are drawn, chevrons follow
                // 0, 1 and 2, and index 3 gets the dots. With exactly four legs, index 3 is the
                // last leg, so nothing follows it.
                if (i < maxResult - 1 && i != list.Count() - 1)
                {
                    // The empty ShortName and ExpectedStartTime keep this placeholder's name and
                    // time out of the spoken text.
                    Children.Add(CreateLegView(new CydeRaTripBasicLegInfo() { ModeIcon = "Chevron_black.png", ShortName = string.Empty, ExpectedStartTime = string.Empty }));
                }
                
                if ( i == maxResult - 1 && i != list.Count() - 1)
                {
                    Children.Add(CreateLegView(new CydeRaTripBasicLegInfo() { ModeIcon = "meny_dots_horizontal.png", ShortName = string.Empty, ExpectedStartTime = string.Empty }));
                    automationList.Add(this.GetText("TripPlanner.CantShowMoreSteps"));
                }
            }
        }

        /// <summary>
        /// Three fixed rows: the icon at 31, the name badge at 20, and the time sized to its
        /// content.
        /// </summary>
        Grid CreateLegView(CydeRaTripBasicLegInfo leg)
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(31, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.Children.Add(CreateLegImage(leg.ModeIcon, leg.Type), 0,0);
            grid.Children.Add(CreateLegIdLabel(leg.ShortName, leg ), 0 ,1);
            grid.Children.Add(CreateLegStartTimeLabel(leg), 0, 2);
            return grid;
        }

        /// <summary>
        /// The default size is 35 by 35. The chevron narrows to 7 and the dots to 15, Fly and tbane
        /// shrink to 25 by 25, and gaa is 28 high. Comparison is by exact file name.
        /// </summary>
        NoAutomationImage CreateLegImage(string src, Mode type = Mode.Nan)
        {
            int height = 35;
            int width = 35;
            if(src == "Chevron_black.png")
            {
                width = 7;
            }
            else if (src == "meny_dots_horizontal.png")
            {
                width = 15;
            }else if (src.Equals("Fly.png") || src.Equals("tbane.png"))
            {
                height = 25;
                width = 25;
            }
            else if (src.Equals("gaa.png"))
            {
                height = 28;
            }
            var image = new NoAutomationImage()
            {
                Source = src,
                HeightRequest = height,
                WidthRequest = width ,
                HorizontalOptions = LayoutOptions.Center
            };
            if (src == "meny_dots_horizontal.png")
            {
                image.Margin = new Thickness(10, 0, 0, 0);
            }
            // The image is hidden from the accessibility tree and its mode is spoken through
            // automationList instead. Mode.Nan contributes nothing.
            if(type != Mode.Nan)
            {
                AutomationProperties.SetIsInAccessibleTree(image, false);
                automationList.Add(GetAccessubleTravelMode(type) + " ");
            }
            return image;
        }

        /// <summary>
        /// Coach is read with the same text as Bus. Water, Nan and unlisted modes return empty,
        /// which leaves only a trailing space in the spoken text.
        /// </summary>
        string GetAccessubleTravelMode(Mode icon)
        {
            switch (icon)
            {
                case Mode.Air:
                    return this.GetText("TripPlanner.Airplane");
                case Mode.Bus:
                    return this.GetText("TripPlanner.Bus");
                case Mode.Coach:
                    return this.GetText("TripPlanner.Bus");
                case Mode.Rail:
                    return this.GetText("TripPlanner.Rail");
                case Mode.Metro:
                    return this.GetText("TripPlanner.Subway");
                case Mode.Tram:
                    return this.GetText("TripPlanner.Tram");
                case Mode.Foot:
                    return this.GetText("TripPlanner.Walk");
                case Mode.Nan:
                    return string.Empty;
                case Mode.Water:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        StackLayout CreateLegIdLabel(string shortName, CydeRaTripBasicLegInfo leg)
        {
            var stack = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            // The marker appears when the leg has any situation. Any incident gives a black border
            // and black "!" on alrevel_varselGul; otherwise the circle is mellomGra with a white
            // "!".
            if(leg.Situations?.Any() == true)
            {
                var circle = new CircleLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Radius = 8,
                    BorderColor = leg.Situations.Any(l => l.ReportType == ReportType.Incident) ? AlrevelColors.alrevel_black : AlrevelColors.alrevel_mellomGra,
                    BorderThickness = 1
                };
                circle.Children.Add(new ExtraSmallTitleLabel() { Text = "!", FontSize = 12, TextColor = leg.Situations.Any(l => l.ReportType == ReportType.Incident) ? AlrevelColors.alrevel_black : AlrevelColors.alrevel_white });
                circle.BackgroundColor = leg.Situations.Any(l => l.ReportType == ReportType.Incident) ? AlrevelColors.alrevel_varselGul : AlrevelColors.alrevel_mellomGra;
                stack.Children.Add(circle);
            }

            // The name is padded with three spaces on each side. The light grey badge background
            // is used only when shortName is present; otherwise the background is white.
            var label = new ExtraSmallTitleLabel() { Text = "   " + shortName + "   ", VerticalOptions = LayoutOptions.CenterAndExpand, HeightRequest = 17, BackgroundColor = (shortName.IsPresent() ? AlrevelColors.alrevel_lysereGra : Color.White) };

            if (label.Text.IsPresent())
            {
                automationList.Add(shortName + " ");
            }
            else
            {
                AutomationProperties.SetIsInAccessibleTree(label, false); 
            }
            stack.Children.Add(label);
            return stack;
        }

        Xamarin.Forms.Label CreateLegStartTimeLabel(CydeRaTripBasicLegInfo leg)
        {
            var legStartTimeLabel = new SmallTitleLabel
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // For an altered realtime start, the aimed time is shown struck through, with the
            // expected time on the line below.
            if (leg.Realtime && leg.IsStartTimeAltered)
            {
                var formattedString = new FormattedString();
                formattedString.Spans.Add(new Span { Text = leg.AimedStartTime, TextDecorations = TextDecorations.Strikethrough });
                formattedString.Spans.Add(new Span { Text = System.Environment.NewLine + leg.ExpectedStartTime });
                legStartTimeLabel.FormattedText = formattedString;
            }
            else
            {
                legStartTimeLabel.Text = leg.ExpectedStartTime;
            }
            // With no expected time, the label is shrunk to width 1 and hidden from accessibility.
            // Otherwise "At <time>. " is added to the spoken text.
            if (leg.ExpectedStartTime.NotPresent())
            {
                legStartTimeLabel.WidthRequest = 1;
                AutomationProperties.SetIsInAccessibleTree(legStartTimeLabel, false);
            }
            else
            {
                automationList.Add(this.GetText("TripPlanner.At") +" " + leg.ExpectedStartTime + ". "); 
            }
            return legStartTimeLabel;
        }
    }
}
