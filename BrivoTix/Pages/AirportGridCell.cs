/*
 * Builds one tappable grid cell whose icon and caption bind to the bound item's Icon and Title. A
 * tap hands the whole item to the bindable Command, so a single command on the parent can serve
 * every cell.
 */
using System.Windows.Input;
using BrivoTix.Controls;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    /// <summary>
    /// One airport service on the landing page: the service's Icon above its Title. A tap runs
    /// Command with the service (the cell's BindingContext).
    /// </summary>
    public class AirportGridCell : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(AirportGridCell));

        public AirportGridCell()
        {
            var icon = new NoAutomationImage { HeightRequest = 40, HorizontalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, "Icon");
            var title = new SmallTitleLabel { HorizontalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, "Title");
            AutomationProperties.SetIsInAccessibleTree(this, true);
            // The cell itself joins the accessibility tree and takes Title as its name, so a
            // screen reader can announce the tile as one item.
            this.SetBinding(AutomationProperties.NameProperty, "Title");

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // A null Command, or one whose CanExecute returns false for this item, makes the
                // tap do nothing.
                if (Command?.CanExecute(BindingContext) == true)
                    Command.Execute(BindingContext);
            };
            GestureRecognizers.Add(tap);
            Content = new StackLayout { Padding = new Thickness(5, 10), Spacing = 8, Children = { icon, title } };
        }

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    }
}
