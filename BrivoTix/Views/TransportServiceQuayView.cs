/*
 * Builds one row of a trip itinerary for a single transport leg: a start-time column, a mode icon
 * column and a content column with the departure place, any service messages and, when the leg has
 * intermediate stops, a tappable stop summary and the arrival place. The constructor stores the
 * leg and calls RenderQuay, which creates the pieces through its helper methods, sets their
 * margins according to the mode and the presence of stops, and places them in the grid. The tap
 * handler keeps a collapsed summary and a hidden stop list in step, so that exactly one of the two
 * is visible. The last step sets a single spoken description on the whole row for screen readers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrivoTix.Controls;
using BrivoTix.Services.CydeRa;
using BrivoTix.ViewModels;
using Xamarin.Forms;

namespace BrivoTix.Views
{
    /// <summary>
    /// A grid with one row and three columns, filled entirely from the leg passed to the
    /// constructor.
    /// </summary>
    public class TransportServiceQuayView : Grid
    {
        /// <summary>
        /// Read by every render helper, so it must be assigned before RenderQuay runs.
        /// </summary>
        readonly CydeRaTripBasicLegInfo _leg;

        public TransportServiceQuayView(CydeRaTripBasicLegInfo leg)
        {
            // Fixed 40 and 50 unit columns hold the time and the icon; the star column gives the
            // rest of the width to the place names and stops.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Padding = new Thickness(17, 0);
            Margin = new Thickness(0, 0, 0, 17);

            // Assigned before RenderQuay because every helper it calls reads _leg.
            _leg = leg;
            RenderQuay();
        }

        public void RenderQuay()
        {
            // Makes the row itself a screen reader element, so the name set later in
            // SetAutomationText is read for the whole row.
            AutomationProperties.SetIsInAccessibleTree(this, true);
            var startTimeLabel = SetUpStartTimeLabel();
            var icon = new NoAutomationImage { VerticalOptions = LayoutOptions.Start, Source = _leg.ModeIcon, WidthRequest = 32, HeightRequest = 30 };
            var nameLabel = SetUpNameLabel();
            // For air legs the plain departure name replaces the name-plus-line-code text built by
            // SetUpNameLabel.
            if (_leg.ModeIsAir)
            {
                nameLabel.FormattedText = _leg.FromPlaceName;
            }

            // Margins depend on the icon, the time label's plain Text and whether stops exist, so
            // this must run after those labels are filled in.
            IntermediateQuayListMarginHandler(startTimeLabel, icon, nameLabel);

            var quayContainer = new StackLayout();
            quayContainer.Children.Add(nameLabel);

            AddSituationMessagesIfAny(quayContainer);
            RenderIntermediateQuays(quayContainer);

            Children.Add(startTimeLabel, 0, 0);
            Children.Add(icon, 1, 0);
            Children.Add(quayContainer, 2, 0);
            // Runs last so the spoken summary describes the finished row; it also reads
            // IntermediateQuays directly, treating a null list as having no stops.
            SetAutomationText();
        }

        private SmallTitleLabel SetUpStartTimeLabel()
        {
            var startTimeLabel = new SmallTitleLabel();
            // A changed realtime time is shown as the struck-through planned time above the
            // expected time on a second line. Only FormattedText is set in this branch and Text
            // stays unset, which the margin handler relies on.
            if (_leg.Realtime && _leg.IsStartTimeAltered)
            {
                var startTimes = new FormattedString();
                startTimes.Spans.Add(new Span
                {
                    Text = _leg.AimedStartTime,
                    TextDecorations = TextDecorations.Strikethrough
                });
                startTimes.Spans.Add(new Span
                {
                    Text = Environment.NewLine + _leg.ExpectedStartTime
                });
                startTimeLabel.FormattedText = startTimes;
            }
            else
            {
                startTimeLabel.Text = _leg.ExpectedStartTime;
            }
            return startTimeLabel;
        }

        private ContentLabel SetUpNameLabel()
        {
            var nameLabel = new ContentLabel();

            // With a line, the place name is followed by the line's public code on a light grey
            // badge, padded with two spaces on each side. Without a line, the departure place is
            // cast straight to a FormattedString.
            nameLabel.FormattedText = null != _leg.Line
                ? new FormattedString
                {
                    Spans = {
                        new Span { Text = $"{_leg.FromPlaceName}  " },
                         new Span { Text = $"  {_leg.Line.PublicCode}  ", BackgroundColor = AlrevelColors.alrevel_lysereGra }
                }
                }
                : (FormattedString)_leg.FromPlace;

            return nameLabel;
        }

        private void AddSituationMessagesIfAny(StackLayout quayContainer)
        {
            // Returns early when Situations is null as well as when it is empty.
            if (_leg.Situations?.Any() != true)
            {
                return;
            }

            // Summary, description and advice entries are filtered against this language inside
            // the loop.
            var currentLanguage = LanguageHelper.CurrentLanguage();

            var listStack = new StackLayout
            {
                Padding = new Thickness(7),
                HorizontalOptions = LayoutOptions.Start
            };

            // Drops situations that SituationDescComparer treats as equal, so each one is listed
            // only once.
            foreach (var situation in _leg.Situations.Distinct(new SituationDescComparer()).ToList())
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                // Draws a small round badge with an exclamation mark beside each message.
                var exclaimationMarkCircle = new CircleLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    Radius = 8,
                    BorderColor = _leg.Situations.Any(l => l.ReportType == ReportType.Incident)
                        ? AlrevelColors.alrevel_black
                        : AlrevelColors.alrevel_mellomGra,
                    BorderThickness = 1
                };
                exclaimationMarkCircle.Children.Add(new ExtraSmallTitleLabel { Text = "!", FontSize = 12, TextColor = _leg.Situations.Any(l => l.ReportType == ReportType.Incident) ? AlrevelColors.alrevel_black : AlrevelColors.alrevel_white });
                exclaimationMarkCircle.BackgroundColor = _leg.Situations.Any(l => l.ReportType == ReportType.Incident) ? AlrevelColors.alrevel_varselGul : AlrevelColors.alrevel_mellomGra;
                stack.Children.Add(exclaimationMarkCircle);

                var headerLabel = new ContentLabel();
                var headerLine = new StringBuilder();

                // An entry is kept when it has no language, or when its language matches the
                // current one ignoring case, and only if its value is present. For example, with
                // current language "nb", entries tagged "nb" and untagged entries are kept, while
                // "en" entries are skipped.
                if (situation.Summary.Any())
                {
                    foreach (var summary in situation.Summary)
                    {
                        if (summary.Language.NotPresent() && summary.Value.IsPresent())
                        {
                            headerLine.Append($"{summary.Value}\n");
                        }
                        else if (currentLanguage.Equals(summary.Language, StringComparison.OrdinalIgnoreCase)
                            && summary.Value.IsPresent())
                        {
                            headerLine.Append($"{summary.Value}\n");
                        }
                    }
                }

                if (situation.Description.Any())
                {
                    // When earlier text exists, an empty line is added to separate the description
                    // block from the summary block.
                    if (headerLine.Length > 0)
                    {
                        headerLine.AppendLine();
                    }

                    foreach (var desc in situation.Description)
                    {
                        if (desc.Language.NotPresent() && desc.Value.IsPresent())
                        {
                            headerLine.Append($"{desc.Value}\n");
                        }
                        else if (currentLanguage.Equals(desc.Language, StringComparison.OrdinalIgnoreCase)
                            && desc.Value.IsPresent())
                        {
                            headerLine.Append($"{desc.Value}\n");
                        }
                    }
                }

                if (situation.Advice.Any())
                {
                    // Same blank-line separator, placed before the advice block.
                    if (headerLine.Length > 0)
                    {
                        headerLine.AppendLine();
                    }

                    foreach (var advice in situation.Advice)
                    {
                        if (advice.Language.NotPresent() && advice.Value.IsPresent())
                        {
                            headerLine.Append($"{advice.Value}\n");
                        }
                        else if (currentLanguage.Equals(advice.Language, StringComparison.OrdinalIgnoreCase)
                            && advice.Value.IsPresent())
                        {
                            headerLine.Append($"{advice.Value}\n");
                        }
                    }
                }

                headerLabel.Text = headerLine.ToString();

                // Every kept entry ends with "\n", so a non-empty header always ends with a
                // newline; it is trimmed here so the label has no empty last line.
                if (headerLabel.Text.IsPresent())
                {
                    headerLabel.Text = headerLabel.Text.Remove(headerLabel.Text.Length - 1);
                }

                stack.Children.Add(headerLabel);
                listStack.Children.Add(stack);
            }

            listStack.BackgroundColor = AlrevelColors.alrevel_lysereGra;
            quayContainer.Children.Add(listStack);
        }

        private void RenderIntermediateQuays(StackLayout quayContainer)
        {
            // Legs with no intermediate stop list get no stop summary, no stop list and no arrival
            // label.
            if (_leg.IntermediateQuaysIsNull) { return; }

            var collapsableView = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 3) };
            collapsableView.Children.Add(new Image
            {
                Source = "VisStopp.png",
                WidthRequest = 15,
                HeightRequest = 15
            });
            // Collapsed summary, e.g. "5 <stops text> (1 <hours text> 10 <minutes text>)", using
            // the leg's expected duration.
            collapsableView.Children.Add(new ContentLabel
            {
                Text =
                $"{_leg.IntermediateQuays.Count()} {this.GetText("TripPlanner.Stops")} ({GetTotalTravelTimeOfQuayList()})",
                TextColor = AlrevelColors.alrevel_mellomGra
            });

            // Starts hidden and fully transparent, so the first fade-in in ShowList animates from
            // 0 to 1.
            var quayList = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(12, 0, 0, 8),
                Opacity = 0
            };

            AddStopsToList(quayList);
            // The tap is attached to the whole content column, so tapping the name, the messages
            // or the summary all toggle the list.
            RegisterTapGesture(quayContainer, collapsableView, quayList);

            var endPlace = new SmallTitleLabel { Text = _leg.ToPlaceName };
            quayContainer.Children.Add(collapsableView);
            quayContainer.Children.Add(quayList);
            quayContainer.Children.Add(endPlace);
        }

        private void RegisterTapGesture(StackLayout quayContainer, StackLayout collapseView, StackLayout quayList)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // The list's visibility is the toggle state: a hidden list is shown, and a visible
                // one is hidden.
                if (!quayList.IsVisible)
                {
                    ShowList(collapseView, quayList);
                }
                else
                {
                    HideList(collapseView, quayList);
                }
            };
            quayContainer.GestureRecognizers.Add(tap);
        }

        private void ShowList(StackLayout collapseView, StackLayout quayList)
        {
            // Shows the expanded list in place of the collapsed summary, so the two are never
            // visible together.
            collapseView.IsVisible = false;
            quayList.IsVisible = true;
            AnimateFadeIn(quayList);
        }

        private void HideList(StackLayout collapseView, StackLayout quayList)
        {
            collapseView.IsVisible = true;
            // The zero-length fade resets opacity to 0 at once, so that the next ShowList fades in
            // from transparent.
            AnimateFadeOut(quayList);
            quayList.IsVisible = false;
        }

        private void AnimateFadeIn(StackLayout quayList)
        {
            // Fades from the current opacity to fully opaque over 300 ms.
            quayList.FadeTo(1, 300);
        }

        private void AnimateFadeOut(StackLayout quayList)
        {
            quayList.FadeTo(0, 0);
        }

        private void IntermediateQuayListMarginHandler(Label timeLabel, NoAutomationImage iconImg, Label nameLabel)
        {
            // With stops, the icon and time are pushed down by a mode-specific offset. The checks
            // are independent ifs, so when several mode flags are true the last matching one
            // (metro) decides the icon margin.
            if (!_leg.IntermediateQuaysIsNull)
            {
                if (_leg.ModeIsBus)
                {
                    iconImg.Margin = new Thickness(10, 21.5, 10, 0);
                }
                if (_leg.ModeIsRail || _leg.ModeIsWater || _leg.ModeIsTram)
                {
                    iconImg.Margin = new Thickness(10, 20, 10, 0);
                }
                if (_leg.ModeIsMetro)
                {
                    iconImg.Margin = new Thickness(12, 20, 12, 0);
                }

                // A time set as plain Text gets a 27 unit top margin. The two-line struck-through
                // form has no Text and gets 18.5, because its extra line already takes up height.
                timeLabel.Margin = timeLabel.Text.IsPresent() ? new Thickness(0, 27, 0, 0) : new Thickness(0, 18.5, 0, 0);
            }
            else
            {
                // Without stops the row is compact: only small top margins on the name and time,
                // and horizontal spacing around the icon.
                iconImg.Margin = new Thickness(10, 0);
                nameLabel.Margin = new Thickness(0, 7, 0, 0);
                timeLabel.Margin = timeLabel.Text.IsPresent() ? new Thickness(0, 7, 0, 0) : new Thickness(0, 0);
            }
        }

        private void AddStopsToList(StackLayout quayList)
        {
            foreach (var quay in _leg.IntermediateQuays)
            {
                // Each stop is shown as a bulleted grey line with 8 units of space above it.
                quayList.Children.Add(new ContentLabel { Text = $"• {quay.Name}", TextColor = AlrevelColors.alrevel_mellomGra, Margin = new Thickness(0, 8, 0, 0) });
            }
        }

        private string GetTotalTravelTimeOfQuayList()
        {
            try
            {
                // The duration is expected end minus expected start. For example, 10:05 to 11:30
                // gives 1 hour 25 minutes, while 10:05 to 10:45 gives only "40" plus the minutes
                // text, because the hours part is omitted when it is zero.
                var totalTime = _leg.ExpectedEndDateTime.Subtract(_leg.ExpectedStartDateTime);

                if (totalTime.Hours > 0)
                {
                    return $"{totalTime.Hours} {this.GetText("Date.Hours")} {totalTime.Minutes} {this.GetText("Date.Minutes")}";
                }
                else
                {
                    return $"{totalTime.Minutes} {this.GetText("Date.Minutes")}";
                }
            }
            catch (FormatException e)
            {
                // A FormatException is sent to the crash report with the method name and message,
                // and a localized error text is shown in place of the duration.
                this.AppCenterCrashReport(nameof(GetTotalTravelTimeOfQuayList), e, new Dictionary<string, string> { { "Message", $"Error formating date, {e.Message}" } });
                return this.GetText("Error.ProblemFormatingDate");
            }
        }

        private string GetAccessibleTravelMode(Mode icon)
        {
            // Maps the mode to a localized spoken name. Bus and coach share one text, and any
            // other mode gives an empty string, so the spoken text then starts with ", ".
            switch (icon)
            {
                case Mode.Air:
                    return this.GetText("TripPlanner.Airplane");
                case Mode.Bus:
                case Mode.Coach:
                    return this.GetText("TripPlanner.Bus");
                case Mode.Water:
                    return this.GetText("TripPlanner.Ferry");
                case Mode.Rail:
                    return this.GetText("TripPlanner.Rail");
                case Mode.Metro:
                    return this.GetText("TripPlanner.Subway");
                case Mode.Tram:
                    return this.GetText("TripPlanner.Tram");
                case Mode.Foot:
                    return this.GetText("TripPlanner.Walk");
                default:
                    break;
            }
            return string.Empty;
        }

        private void SetAutomationText()
        {
            // Uses null-conditional counting instead of IntermediateQuaysIsNull, so a missing list
            // counts as 0 stops here.
            var numberOfStops = $"{(_leg.IntermediateQuays?.Count() ?? 0)} {this.GetText("TripPlanner.Stops")} ( {GetTotalTravelTimeOfQuayList()} )";
            var accessibleInfo = string.Empty;

            // Walking legs are read as mode, departure place, time and destination, with the stop
            // count added only when at least one stop exists. All other legs are read as mode,
            // time and destination, followed by the departure place.
            if (_leg.ModeIsFeet)
            {
                if ((_leg.IntermediateQuays?.Count() ?? 0) > 0)
                {
                    accessibleInfo = $"{GetAccessibleTravelMode(_leg.Mode)}, {_leg.FromPlace}, {this.GetText("TripPlanner.At")} {_leg.ExpectedStartTime} {this.GetText("SearchPage.To")} {_leg.ToPlaceName}. {numberOfStops}.";
                }
                else
                {
                    accessibleInfo = $"{GetAccessibleTravelMode(_leg.Mode)}, {_leg.FromPlace}, {this.GetText("TripPlanner.At")} {_leg.ExpectedStartTime} {this.GetText("SearchPage.To")} {_leg.ToPlaceName}.";
                }
            }
            else
            {
                accessibleInfo = $"{GetAccessibleTravelMode(_leg.Mode)}, {_leg.ExpectedStartTime} {this.GetText("SearchPage.To")} {_leg.ToPlaceName}. {_leg.FromPlace}.";
            }

            // Becomes the single name read for the whole row, since the row was placed in the
            // accessibility tree at the start of RenderQuay.
            AutomationProperties.SetName(this, accessibleInfo);
        }
    }
}
