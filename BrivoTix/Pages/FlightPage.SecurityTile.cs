/*
 * Builds in code the list cell for the flight page's security tile: a white grid with a bound
 * title above a centred row holding a time label and a webcam icon. The cell's own binding context
 * supplies Title, ShouldShowTitle and ShouldShowWebcamIconWhen. The time text and the row's
 * accessible name are bound to the binding context of the element named "flightpage", found by
 * searching the name scopes of the parent values. When ShouldShowWebcamIconWhen equals
 * "HAS_NO_SECURITY_INFO", data triggers swap the time for translated text, raise it slightly and
 * take the row out of the accessibility tree.
 */
using BrivoTix.Controls;
using BrivoTix.Pages.Base;
using BrivoTix.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightPage : BaseContentPage
    {
        private sealed partial class FlightTileTemplate
        {
            internal object LoadDataTemplate()
            {
                // Looked up first because two later bindings use it as their source; it is null
                // when no scope knows the name.
                var flightPageReference = FindReference("flightpage");

                var cell = new NoSelectColorViewCell();

                // Row 0 (27 high) holds the title and row 1 (45 high) holds the security row; both
                // children span both columns.
                var grid = new Grid
                {
                    RowSpacing = 0,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0, 5),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 27 },
                        new RowDefinition { Height = 45 }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 20 }
                    }
                };

                var titleLabel = new SmallTitleLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.End
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");
                Grid.SetColumnSpan(titleLabel, 2);
                // The title is kept out of the accessibility tree, so screen readers get the
                // security row's bound name instead.
                titleLabel.SetBinding(VisualElement.IsVisibleProperty, "ShouldShowTitle");
                AutomationProperties.SetIsInAccessibleTree(titleLabel, false);
                grid.Children.Add(titleLabel);

                var securityLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(securityLayout, 1);
                AutomationProperties.SetIsInAccessibleTree(securityLayout, true);
                // The source is the page element, so the name comes from the page's binding
                // context rather than the cell's item.
                securityLayout.SetBinding(AutomationProperties.NameProperty,
                    new Binding("BindingContext.TimeInSecurityAccessibility", source: flightPageReference));
                Grid.SetColumnSpan(securityLayout, 2);

                // The trigger compares the bound value with this string; when the value stops
                // matching, its setters are undone.
                var layoutNoSecurityInfoTrigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("ShouldShowWebcamIconWhen"),
                    Value = "HAS_NO_SECURITY_INFO"
                };
                layoutNoSecurityInfoTrigger.Setters.Add(new Setter
                {
                    Property = AutomationProperties.IsInAccessibleTreeProperty,
                    Value = false
                });
                securityLayout.Triggers.Add(layoutNoSecurityInfoTrigger);

                var timeInSecurityLabel = new XtraLargeLabelBold
                {
                    VerticalOptions = LayoutOptions.Start,
                    FontSize = 22
                };
                timeInSecurityLabel.SetBinding(Label.TextProperty,
                    new Binding("BindingContext.TimeInSecurity", source: flightPageReference));
                Grid.SetColumnSpan(timeInSecurityLabel, 2);
                AutomationProperties.SetIsInAccessibleTree(timeInSecurityLabel, false);

                var labelNoSecurityInfoTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ShouldShowWebcamIconWhen"),
                    Value = "HAS_NO_SECURITY_INFO"
                };
                // While there is no security info, the translated text replaces the time text and
                // the label moves up by 2.
                labelNoSecurityInfoTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextProperty,
                    Value = Translate("FlightPage.Security")
                });
                labelNoSecurityInfoTrigger.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new Thickness(0, -2, 0, 0)
                });
                timeInSecurityLabel.Triggers.Add(labelNoSecurityInfoTrigger);
                securityLayout.Children.Add(timeInSecurityLabel);

                // The icon stays visible in both states and carries its own translated accessible
                // name.
                var webcamImage = new NoAutomationImage
                {
                    Source = "webcamera.png",
                    IsVisible = true,
                    Margin = new Thickness(3, 0, 0, 0),
                    HeightRequest = 21
                };
                AutomationProperties.SetIsInAccessibleTree(webcamImage, true);
                webcamImage.SetValue(AutomationProperties.NameProperty, Translate("FlightPage.WebcamOnly.Accessibility"));
                securityLayout.Children.Add(webcamImage);

                grid.Children.Add(securityLayout);

                cell.View = grid;
                return cell;
            }

            private static object Translate(string key)
            {
                // ProvideValue gets no service provider; the result is returned as a plain object.
                return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
            }

            private object FindReference(string name)
            {
                // With no parent values there is nothing to search, so the reference and its
                // bindings get null.
                if (parentValues == null)
                    return null;

                foreach (var value in parentValues)
                {
                    // Only bindable objects can carry a name scope, so other values are skipped.
                    if (!(value is BindableObject bindable))
                        continue;

                    // The first scope that knows the name wins, so the order of parentValues
                    // decides which match is used.
                    var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                    if (found != null)
                        return found;
                }

                return null;
            }
        }
    }
}
