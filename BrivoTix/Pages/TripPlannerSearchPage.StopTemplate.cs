/*
 * Builds the row template for the stop list on the trip planner search page. Each row shows a stop
 * label on the left and four 25 by 25 category icons packed to the right. The two generic helpers
 * return the element they receive, so they can be nested inside the collection initializer. The
 * icons are taken out of the accessibility tree, while the cell itself is kept in.
 */
using BrivoTix.Controls;
using BrivoTix.Helpers;
using BrivoTix.Models;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class TripPlannerSearchPage : BaseContentPage
    {
        /// <summary>
        /// The factory lambda runs each time the list needs a new cell, so every row gets its own
        /// set of controls and bindings.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // The label's StartAndExpand takes up the spare width and pushes the End-aligned
                // icons to the right edge. The icons appear left to right as StopCategory4, 3, 2,
                // then 1.
                var cell = new NoSelectColorViewCell
                {
                    View = new StackLayout
                    {
                        Padding = 7,
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = Color.White,

                        Children =
                        {
                            Bind(new SmallTitleLabel
                            {
                                VerticalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.StartAndExpand
                            }, Label.TextProperty, nameof(StopViewModel.Label)),

                            HideFromAccessibility(Bind(new NoAutomationImage()
                            {
                                WidthRequest = 25,
                                HeightRequest = 25,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.End
                            }, Image.SourceProperty, nameof(StopViewModel.StopCategory4))),

                            HideFromAccessibility(Bind(new NoAutomationImage()
                            {
                                WidthRequest = 25,
                                HeightRequest = 25,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.End
                            }, Image.SourceProperty, nameof(StopViewModel.StopCategory3))),

                            HideFromAccessibility(Bind(new NoAutomationImage()
                            {
                                WidthRequest = 25,
                                HeightRequest = 25,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.End
                            }, Image.SourceProperty, nameof(StopViewModel.StopCategory2))),

                            HideFromAccessibility(Bind(new NoAutomationImage()
                            {
                                WidthRequest = 25,
                                HeightRequest = 25,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.End
                            }, Image.SourceProperty, nameof(StopViewModel.StopCategory1))),
                        },
                    },
                };
                // The cell stays in the accessible tree while all four icons are removed, which
                // leaves the label as the only child not excluded.
                AutomationProperties.SetIsInAccessibleTree(cell, true);
                return cell;
            });
        }

        /// <summary>
        /// Returning the element typed as T lets the outer call keep the concrete control type,
        /// such as the image passed back from Bind.
        /// </summary>
        private static T HideFromAccessibility<T>(T element) where T : BindableObject
        {
            AutomationProperties.SetIsInAccessibleTree(element, false);
            return element;
        }

        /// <summary>
        /// Binds the property to the path and returns the element, for the same inline use.
        /// </summary>
        private static T Bind<T>(T element, BindableProperty property, string path) where T : BindableObject
        {
            // The binding has no explicit source, so the path resolves against the element's
            // BindingContext. That context is inherited from the cell's row item.
            element.SetBinding(property, path);
            return element;
        }
    }
}
