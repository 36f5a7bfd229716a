/*
 * Builds the visual tree for one booking card in code rather than from markup. An outer grid
 * carries the card's accessibility name and holds a single Expander. The Expander's header is a
 * bound four-row, two-column grid with a chevron and a canceled-state overlay. The expanded body
 * is built only when the Expander asks for it, through a DataTemplate whose loader is a
 * BookingDetailsTemplate that gets this card's parent chain and root.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using BrivoTix.Controls;
using BrivoTix.ViewModels;
using Expander = Xamarin.CommunityToolkit.UI.Views.Expander;

namespace BrivoTix.Pages
{
    public partial class MyParkingsPage : BaseContentPage
    {
        private sealed partial class BookingItemTemplate
        {
            /// <summary>
            /// Builds one booking card: a container grid holding an Expander whose header is built
            /// here and whose content template is loaded later by BookingDetailsTemplate. Each call
            /// returns a fresh tree, so no element is shared between cards.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var expander = new Expander
                {
                    StyleId = "expander"
                };

                var chevronImage = new NoAutomationImage
                {
                    StyleId = "chevronImage"
                };

                // A name scope on the container lets the Expander and chevron be found by name
                // within this card only. The names come from nameof, so renaming these locals
                // changes the registered names.
                var currentScope = new NameScope();
                NameScope.SetNameScope(container, currentScope);
                ((INameScope)currentScope).RegisterName(nameof(expander), expander);
                ((INameScope)currentScope).RegisterName(nameof(chevronImage), chevronImage);

                // The whole card is one accessible element whose spoken name is bound to the
                // BookingAutomation property.
                AutomationProperties.SetIsInAccessibleTree(container, true);
                container.SetBinding(AutomationProperties.NameProperty, new Binding(nameof(BookingViewModel.BookingAutomation)));

                // Collapse takes 300 milliseconds.
                expander.CollapseAnimationLength = 300;

                var content = new Grid
                {
                    RowSpacing = 0,
                    BackgroundColor = AlrevelColors.alrevel_white
                };
                // The star column gives the text all the width left over after the fixed 30-unit
                // chevron column. The rows are 1 (separator), 39 (title), 24 (product) and 32
                // (from date), so the header is 96 units tall.
                content.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                content.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") });
                content.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1") });
                content.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("39") });
                content.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("24") });
                content.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("32") });

                // With no row set, the separator sits in row 0, and it spans both columns to draw
                // a full-width line.
                var separator = new BoxView { BackgroundColor = AlrevelColors.alrevel_lyseGra, HeightRequest = 1 };
                Grid.SetColumnSpan(separator, 2);
                content.Children.Add(separator);

                var titleLabel = new MediumTitleLabel { LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(15, 3, 15, 0) };
                Grid.SetRow(titleLabel, 1);
                titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(BookingViewModel.Title)));
                content.Children.Add(titleLabel);

                var productLabel = new MediumTitleLabel { LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(15, 0) };
                Grid.SetRow(productLabel, 2);
                productLabel.SetBinding(Label.TextProperty, new Binding(nameof(BookingViewModel.ProductName)));
                content.Children.Add(productLabel);

                var fromLabel = new SecondarySmallTitleLabel
                {
                    Margin = new Thickness(15, 0, 15, 4),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(fromLabel, 3);
                fromLabel.SetBinding(Label.TextProperty, new Binding(nameof(BookingViewModel.FormattedFrom)));
                content.Children.Add(fromLabel);

                // At 90 degrees the chevron shows the collapsed state. The trigger below turns it
                // to 270 while the Expander is open.
                chevronImage.Source = ImageSource.FromFile("Chevron_black.png");
                chevronImage.WidthRequest = 7;
                chevronImage.HorizontalOptions = LayoutOptions.Start;
                chevronImage.VerticalOptions = LayoutOptions.Center;
                chevronImage.Rotation = 90;
                Grid.SetRow(chevronImage, 1);
                Grid.SetRowSpan(chevronImage, 3);
                Grid.SetColumn(chevronImage, 1);
                // The binding source is the Expander itself, not the booking, so the chevron
                // follows the expand state and not any view-model value.
                chevronImage.Triggers.Add(new DataTrigger(typeof(Image))
                {
                    Binding = new Binding("IsExpanded", source: expander),
                    Value = "True",
                    Setters =
                    {
                        new Setter()
                        {
                            // The value is cast to double to match the type of the Rotation
                            // property.
                            Property = VisualElement.RotationProperty,
                            Value = (double)270
                        },
                    }
                });
                content.Children.Add(chevronImage);

                // The overlay spans all four rows and both columns. Its negative margins stretch
                // it 20 units past each side. Because it is added after the labels and chevron, it
                // draws over them and pales the card at 0.65 opacity while IsCanceled is true.
                var canceledOverlay = new BoxView
                {
                    Margin = new Thickness(-20, 0, -20, 0),
                    Color = Color.White,
                    Opacity = 0.65,
                };
                Grid.SetRowSpan(canceledOverlay, 4);
                Grid.SetColumnSpan(canceledOverlay, 2);
                canceledOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BookingViewModel.IsCanceled)));
                content.Children.Add(canceledOverlay);

                var canceledLabel = new MediumLabelBold() { Margin = new Thickness(-20, 0, -20, 0), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                Grid.SetRowSpan(canceledLabel, 4);
                Grid.SetColumnSpan(canceledLabel, 2);
                canceledLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BookingViewModel.IsCanceled)));
                // The canceled text is translated once, when the card is built, by calling the
                // extension with no service provider. It is not bound, so it won't change while
                // the card exists.
                canceledLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "ProfilePage.MyParking.ParkingCanceled" }).ProvideValue(null);
                content.Children.Add(canceledLabel);

                expander.Header = content;

                var contentTemplate = new DataTemplate();
                // The details loader receives a longer parent chain: the new template, the
                // Expander and the container at indexes 0 to 2, followed by this template's own
                // parentValues. For example, with two incoming parents the array has five slots,
                // and the old entries land at indexes 3 and 4.
                var templateParents = new object[parentValues.Length + 3];
                Array.Copy(parentValues, 0, templateParents, 3, parentValues.Length);
                templateParents[0] = contentTemplate;
                templateParents[1] = expander;
                templateParents[2] = container;
                var contentLoader = new BookingDetailsTemplate { parentValues = templateParents, root = root };
                ((IDataTemplate)contentTemplate).LoadTemplate = contentLoader.LoadDataTemplate;
                // Setting ContentTemplate rather than Content defers building the details until
                // the Expander loads them.
                expander.ContentTemplate = contentTemplate;

                // The Expander is the container's only child and is added once it is fully
                // configured.
                container.Children.Add(expander);

                return container;
            }
        }
    }
}
