/*
 * Builds, in code, the list cell that shows one flight's tile: weather forecasts at both ends, a
 * progress strip of airplane images and dots, airport names, and scheduled and changed times with
 * the flight duration between them. LoadDataTemplate creates every view, and all data bindings use
 * the element found under the name flightpage as their source, with paths that start at that
 * element's BindingContext. FindByName and FindResource are the lookups LoadDataTemplate relies
 * on; both walk the objects in parentValues in order and return the first match. The returned cell
 * has a fixed layout; only bindings and data triggers change what is shown.
 */
using BrivoTix.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrivoTix.Pages
{
    public partial class FlightPage : BaseContentPage
    {
        private sealed partial class FlightImageTemplate
        {
            /// <summary>
            /// Returns a NoSelectColorViewCell whose View is a vertical stack of four rows
            /// (forecast, progress, airports, times), added top to bottom in that order. Each call
            /// builds a fresh tree, so cells never share view instances.
            /// </summary>
            internal object LoadDataTemplate ()
            {
                // Both lookups run once, before any view is built, and every binding below reuses
                // their results.
                var flightpage = FindByName ("flightpage");
                // The as-cast yields null when the key is missing or the resource is not an
                // IValueConverter. In that case the bindings below that use it are created with a
                // null Converter.
                var notConverter = FindResource ("not") as IValueConverter;

                // The cell's BindingContext is the looked-up element, the same object every
                // binding below names as its Source.
                var cell = new NoSelectColorViewCell { BindingContext = flightpage };

                // The outer stack gets its accessible name from DurationAccessibility and stays in
                // the accessible tree, while most of the rows further down take themselves out of
                // it.
                var layout = new StackLayout {
                    Padding = new Thickness (20, 10, 20, 10),
                    BackgroundColor = Color.White,
                };
                layout.SetBinding (AutomationProperties.NameProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.DurationAccessibility" });
                AutomationProperties.SetIsInAccessibleTree (layout, true);

                // Forecast row, inset 55 units on the left and right: departure icon and degree at
                // the start, arrival icon and degree pushed to the end.
                var forecastLayout = new StackLayout {
                    Margin = new Thickness (55, 0),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                // The image source comes from the bound DepartureForecastWeather value, and the
                // image is kept to a requested width of 25.
                var departureWeather = new NoAutomationImage {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.Center,
                };
                departureWeather.SetBinding (Image.SourceProperty, new Binding { Source = flightpage, Path = "BindingContext.DepartureForecastWeather" });
                AutomationProperties.SetIsInAccessibleTree (departureWeather, true);
                AutomationProperties.SetHelpText (departureWeather, "helo");
                forecastLayout.Children.Add (departureWeather);

                // StartAndExpand lets this label take the free space in the row, so the arrival
                // pair that follows is pushed toward the right edge.
                var departureDegree = new ContentLabelSmall { HorizontalOptions = LayoutOptions.StartAndExpand };
                departureDegree.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.DepartureForecastDegree" });
                AutomationProperties.SetIsInAccessibleTree (departureDegree, true);
                departureDegree.SetBinding (AutomationProperties.NameProperty, new Binding { Source = flightpage, Path = "BindingContext.DepartureForecastDegreesAutomationText" });
                forecastLayout.Children.Add (departureDegree);

                // EndAndExpand on this image, together with End on the arrival degree, keeps the
                // arrival pair at the right end of the row.
                var arrivalWeather = new NoAutomationImage {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.Center,
                };
                arrivalWeather.SetBinding (Image.SourceProperty, new Binding { Source = flightpage, Path = "BindingContext.ArrivalForecastWeather" });
                AutomationProperties.SetIsInAccessibleTree (arrivalWeather, true);
                AutomationProperties.SetHelpText (arrivalWeather, "helo");
                forecastLayout.Children.Add (arrivalWeather);

                // Screen readers get the text from ArrivalForecastDegreesAutomationText rather
                // than the visible degree text.
                var arrivalDegree = new ContentLabelSmall { HorizontalOptions = LayoutOptions.End };
                arrivalDegree.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.ArrivalForecastDegree" });
                AutomationProperties.SetIsInAccessibleTree (arrivalDegree, true);
                arrivalDegree.SetBinding (AutomationProperties.NameProperty, new Binding { Source = flightpage, Path = "BindingContext.ArrivalForecastDegreesAutomationText" });
                forecastLayout.Children.Add (arrivalDegree);

                layout.Children.Add (forecastLayout);

                // Progress strip, 22 units high. It holds three image pairs, and a dotted label
                // sits between each pair. None of its children are in the accessible tree.
                var progressLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 22,
                };

                // Each stage has two images bound to the same Status flag. The first is shown
                // directly by the flag's value. The second binds the same flag through the
                // converter stored under the key not, so the converter alone decides how its
                // visibility differs from the first image's.
                var departureGray = new NoAutomationImage { Source = "Avgang_gray.png", HorizontalOptions = LayoutOptions.Start };
                departureGray.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.DeparturePlaneImage" });
                AutomationProperties.SetIsInAccessibleTree (departureGray, false);
                progressLayout.Children.Add (departureGray);

                var departureBlack = new NoAutomationImage { Source = "Avgang_black.png", HorizontalOptions = LayoutOptions.Start };
                // If notConverter is null, this binding has no converter and follows
                // DeparturePlaneImage directly.
                departureBlack.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.DeparturePlaneImage", Converter = notConverter });
                AutomationProperties.SetIsInAccessibleTree (departureBlack, false);
                progressLayout.Children.Add (departureBlack);

                // The dotted label separates the departure stage from the midair stage. secondDots
                // does the same between the midair and arrival stages.
                var firstDots = new HorizontalDotsLabel { FontFamily = "Alrevel-Medium", TextColor = AlrevelColors.alrevel_mellomGra };
                AutomationProperties.SetIsInAccessibleTree (firstDots, false);
                progressLayout.Children.Add (firstDots);

                // The midair pair is centered with a width of 25 and switches on MidairPlaneImage.
                var midairGray = new NoAutomationImage { Source = "Plane_gray.png", WidthRequest = 25, HorizontalOptions = LayoutOptions.Center };
                midairGray.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.MidairPlaneImage" });
                AutomationProperties.SetIsInAccessibleTree (midairGray, false);
                progressLayout.Children.Add (midairGray);

                var midairBlack = new NoAutomationImage { Source = "Plane_black.png", WidthRequest = 25, HorizontalOptions = LayoutOptions.Center };
                midairBlack.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.MidairPlaneImage", Converter = notConverter });
                AutomationProperties.SetIsInAccessibleTree (midairBlack, false);
                progressLayout.Children.Add (midairBlack);

                var secondDots = new HorizontalDotsLabel { FontFamily = "Alrevel-Medium", TextColor = AlrevelColors.alrevel_mellomGra };
                AutomationProperties.SetIsInAccessibleTree (secondDots, false);
                progressLayout.Children.Add (secondDots);

                // The arrival pair follows the same pattern as the two pairs before it, driven by
                // ArrivalPlaneImage.
                var arrivalGray = new NoAutomationImage { Source = "Annkomst_gray.png", WidthRequest = 25, HorizontalOptions = LayoutOptions.Center };
                arrivalGray.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.ArrivalPlaneImage" });
                AutomationProperties.SetIsInAccessibleTree (arrivalGray, false);
                progressLayout.Children.Add (arrivalGray);

                var arrivalBlack = new NoAutomationImage { Source = "Annkomst_black.png", WidthRequest = 25, HorizontalOptions = LayoutOptions.Center };
                arrivalBlack.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.ArrivalPlaneImage", Converter = notConverter });
                AutomationProperties.SetIsInAccessibleTree (arrivalBlack, false);
                progressLayout.Children.Add (arrivalBlack);

                layout.Children.Add (progressLayout);

                // Airport row: departure at the start and arrival at the end. Both use the Expand
                // options, so they split the free space between them.
                var airportLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var departureAirport = new ContentLabelSmall { HorizontalOptions = LayoutOptions.StartAndExpand };
                departureAirport.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.DepartureAirport" });
                AutomationProperties.SetIsInAccessibleTree (departureAirport, false);
                airportLayout.Children.Add (departureAirport);

                var arrivalAirport = new ContentLabelSmall { HorizontalOptions = LayoutOptions.EndAndExpand };
                arrivalAirport.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.ArrivalAirport" });
                AutomationProperties.SetIsInAccessibleTree (arrivalAirport, false);
                airportLayout.Children.Add (arrivalAirport);

                layout.Children.Add (airportLayout);

                // Time row, made of three parts: a departure column, the duration centered in the
                // middle, and an arrival column.
                var timeLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

                // Departure column from top to bottom: the date when the departure and arrival
                // days differ, the scheduled time, and then the changed time when there is one.
                var departureLayout = new StackLayout ();

                // Only visible when IsDifferentDays is true. The format dd. MMM turns a date of 7
                // March into "07. Mar", with the month name depending on the current culture.
                var departureDay = new ContentLabelSmall { HorizontalOptions = LayoutOptions.End };
                departureDay.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.DepartureDate", StringFormat = "{0:dd. MMM}" });
                departureDay.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.IsDifferentDays" });
                AutomationProperties.SetIsInAccessibleTree (departureDay, false);
                departureLayout.Children.Add (departureDay);

                var departureTime = new SmallTitleLabel { HorizontalOptions = LayoutOptions.Start };
                // The backslash escapes the colon as a literal character in the custom format, so
                // 14:05 renders as "14:05".
                departureTime.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.DepartureDate", StringFormat = "{0:HH\\:mm}" });
                AutomationProperties.SetIsInAccessibleTree (departureTime, false);
                // When IsDepartureNewTime matches the trigger Value "true", the scheduled time is
                // restyled: struck through, recolored and shrunk to font size 12. The changed time
                // then appears below it.
                departureTime.Triggers.Add (new DataTrigger (typeof (Label)) {
                    Binding = new Binding { Source = flightpage, Path = "BindingContext.Status.IsDepartureNewTime" },
                    Value = "true",
                    Setters = {
                        new Setter {
                            // FontSizeConverter turns the string "12" into the double 12 that
                            // FontSizeProperty expects.
                            Property = Label.TextDecorationsProperty,
                            Value = TextDecorations.Strikethrough,
                        },
                        new Setter {
                            Property = Label.TextColorProperty,
                            Value = AlrevelColors.alrevel_mellomGra,
                        },
                        new Setter {
                            Property = Label.FontSizeProperty,
                            Value = new FontSizeConverter ().ConvertFromInvariantString ("12"),
                        },
                    },
                });
                departureLayout.Children.Add (departureTime);

                // The wrapper for the changed time is shown only when IsDepartureNewTime is true,
                // the same flag that strikes out the scheduled time.
                var departureStatus = new ContentView ();
                departureStatus.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.IsDepartureNewTime" });
                // When DepartureIsDelayed matches "true", the wrapper gets a colored background
                // and 3 units of padding around the time.
                departureStatus.Triggers.Add (new DataTrigger (typeof (ContentView)) {
                    Binding = new Binding { Source = flightpage, Path = "BindingContext.Status.DepartureIsDelayed" },
                    Value = "true",
                    Setters = {
                        new Setter {
                            Property = VisualElement.BackgroundColorProperty,
                            Value = AlrevelColors.alrevel_varselGul,
                        },
                        new Setter {
                            Property = Xamarin.Forms.Layout.PaddingProperty,
                            Value = new Thickness (3),
                        },
                    },
                });
                // Shows StatusDepartureDate in the same HH:mm format used for the scheduled time.
                var departureStatusTime = new ContentLabel { HorizontalOptions = LayoutOptions.Start };
                departureStatusTime.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.StatusDepartureDate", StringFormat = "{0:HH\\:mm}" });
                AutomationProperties.SetIsInAccessibleTree (departureStatusTime, false);
                departureStatus.Content = departureStatusTime;
                departureLayout.Children.Add (departureStatus);

                timeLayout.Children.Add (departureLayout);

                // CenterAndExpand lets the duration take the space between the two time columns,
                // so they are pushed to the edges.
                var duration = new ContentLabel { HorizontalOptions = LayoutOptions.CenterAndExpand };
                duration.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.Duration" });
                AutomationProperties.SetIsInAccessibleTree (duration, false);
                timeLayout.Children.Add (duration);

                var arrivalLayout = new StackLayout ();

                // The arrival column mirrors the departure column, using ArrivalDate,
                // IsArrivalNewTime, ArrivalIsDelayed and StatusArrivalDate.
                var arrivalDay = new ContentLabelSmall { HorizontalOptions = LayoutOptions.End };
                arrivalDay.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.ArrivalDate", StringFormat = "{0:dd. MMM}" });
                arrivalDay.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.IsDifferentDays" });
                AutomationProperties.SetIsInAccessibleTree (arrivalDay, false);
                arrivalLayout.Children.Add (arrivalDay);

                var arrivalTime = new SmallTitleLabel { HorizontalOptions = LayoutOptions.End };
                arrivalTime.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.ArrivalDate", StringFormat = "{0:HH\\:mm}" });
                AutomationProperties.SetIsInAccessibleTree (arrivalTime, false);
                // Same restyling as for the departure time, keyed on IsArrivalNewTime.
                arrivalTime.Triggers.Add (new DataTrigger (typeof (Label)) {
                    Binding = new Binding { Source = flightpage, Path = "BindingContext.Status.IsArrivalNewTime" },
                    Value = "true",
                    Setters = {
                        new Setter {
                            Property = Label.TextDecorationsProperty,
                            Value = TextDecorations.Strikethrough,
                        },
                        new Setter {
                            Property = Label.TextColorProperty,
                            Value = AlrevelColors.alrevel_mellomGra,
                        },
                        new Setter {
                            Property = Label.FontSizeProperty,
                            Value = new FontSizeConverter ().ConvertFromInvariantString ("12"),
                        },
                    },
                });
                arrivalLayout.Children.Add (arrivalTime);

                // Unlike the departure wrapper, this one is itself taken out of the accessible
                // tree, and so is its label.
                var arrivalStatus = new ContentView ();
                arrivalStatus.SetBinding (VisualElement.IsVisibleProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.IsArrivalNewTime" });
                AutomationProperties.SetIsInAccessibleTree (arrivalStatus, false);
                arrivalStatus.Triggers.Add (new DataTrigger (typeof (ContentView)) {
                    Binding = new Binding { Source = flightpage, Path = "BindingContext.Status.ArrivalIsDelayed" },
                    Value = "true",
                    Setters = {
                        new Setter {
                            Property = VisualElement.BackgroundColorProperty,
                            Value = AlrevelColors.alrevel_varselGul,
                        },
                        new Setter {
                            Property = Xamarin.Forms.Layout.PaddingProperty,
                            Value = new Thickness (3),
                        },
                    },
                });
                // The label is set as the wrapper's Content, so the delayed-state padding and
                // background surround it.
                var arrivalStatusTime = new ContentLabel { HorizontalOptions = LayoutOptions.Start };
                arrivalStatusTime.SetBinding (Label.TextProperty, new Binding { Source = flightpage, Path = "BindingContext.Status.StatusArrivalDate", StringFormat = "{0:HH\\:mm}" });
                AutomationProperties.SetIsInAccessibleTree (arrivalStatusTime, false);
                arrivalStatus.Content = arrivalStatusTime;
                arrivalLayout.Children.Add (arrivalStatus);

                timeLayout.Children.Add (arrivalLayout);

                layout.Children.Add (timeLayout);

                // The whole tile becomes the cell's single View.
                cell.View = layout;
                return cell;
            }

            /// <summary>
            /// Returns the first non-null result of a name-scope lookup across parentValues, in
            /// order. Objects that are not BindableObject, or that have no name scope, are skipped.
            /// </summary>
            private object FindByName (string name)
            {
                foreach (var parent in parentValues) {
                    if (parent is BindableObject bindable) {
                        // GetNameScope can return null, and the null-conditional turns that into a
                        // miss instead of an exception.
                        var found = NameScope.GetNameScope (bindable)?.FindByName (name);
                        if (found != null)
                            return found;
                    }
                }
                // If nothing matches, the result is null, and every binding in LoadDataTemplate
                // then receives that null as its Source.
                return null;
            }

            /// <summary>
            /// Looks for the key first in the resources of each VisualElement in parentValues, in
            /// order, and then in the current application's resources. The first hit wins.
            /// </summary>
            private object FindResource (string key)
            {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement provider && provider.Resources.TryGetValue (key, out var value))
                        return value;
                }
                // If Application.Current or its Resources is null, TryGetValue is never called and
                // applicationValue stays null, which is also the result when no dictionary holds
                // the key.
                object applicationValue = null;
                Application.Current?.Resources?.TryGetValue (key, out applicationValue);
                return applicationValue;
            }
        }
    }
}
