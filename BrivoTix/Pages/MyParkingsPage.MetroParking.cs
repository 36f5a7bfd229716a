/*
 * Code-behind for a bookings list page. The constructor resolves the view model from the
 * container, makes it the binding context and starts a data load without awaiting it. The template
 * builds each booking item as a tappable frame bound to a BookingViewModel. A tap reloads the list
 * when the booking is canceled, and otherwise navigates to a booking page with the item under the
 * "Booking" key.
 */
using BrivoTix.Models.Parking;
using BrivoTix.ViewModels;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages/Parking/MyParkingsPage.xaml")]
    public partial class MyParkingsPage : BaseContentPage
    {
        public MyParkingsPage()
        {
            InitializeComponent();

            // The view model is resolved and assigned before the load below, so bindings and the
            // handlers in this class all use the same instance.
            BindingContext = ViewModel = ContainerLocator.Container.Resolve<MyParkingsViewModel>();
            // When the page disappears, any navigation command still in flight is cancelled, if
            // the command exists.
            Disappearing += (s, e) => ViewModel.RequestNavigateCommand?.Cancel();
            // F¾rsta laddningen
            _ = ViewModel.GetData();
        }

        public DataTemplate CreateBookingTemplate()
        {
            return new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += OnBookingTapped;
                // The "." path binds the parameter to the whole item, which is the
                // BookingViewModel itself.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var from = new Label();
                from.SetBinding(Label.TextProperty, nameof(BookingViewModel.FormattedFrom));

                var canceledMarker = new BoxView();
                canceledMarker.SetBinding(IsVisibleProperty, nameof(BookingViewModel.IsCanceled));

                var frame = new Frame
                {
                    Content = new StackLayout { Children = { from, canceledMarker } }
                };
                frame.GestureRecognizers.Add(tap);

                // While IsCanceled is true the frame is drawn at half opacity, and it reverts when
                // the value turns false.
                var canceledTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding(nameof(BookingViewModel.IsCanceled)),
                    Value = true
                };
                canceledTrigger.Setters.Add(new Setter { Property = OpacityProperty, Value = 0.5 });
                frame.Triggers.Add(canceledTrigger);

                return frame;
            });
        }

        /// <summary>
        /// Any button passed in by the base page is wired to the view model's refresh command.
        /// </summary>
        protected override void AssignCommands(Button button) => button.Command = ViewModel.RefreshCommand;

        private async void OnHearderButtonClicked(object sender, EventArgs e) => await ViewModel.NavigateTo(nameof(AddMetroParkingPage));

        private async void OnBookingTapped(object sender, EventArgs e)
        {
            // The item comes from the frame's binding context, not from the command parameter.
            // Taps from other senders or context types are ignored.
            if ((sender as Frame)?.BindingContext is BookingViewModel model)
            {
                if (model.IsCanceled)
                {
                    // The reload is fire-and-forget, so the handler returns before data arrives
                    // and does not observe errors from GetData.
                    _ = ViewModel.GetData();
                }
                else
                {
                    await ViewModel.NavigateTo("BookingPage", new NavigationParameters { { "Booking", model } }).ConfigureAwait(true);
                }
            }
        }

        private async void OnMetroParkingTapped(object sender, EventArgs e)
        {
            if ((sender as Frame)?.BindingContext is BookingViewModel model)
            {
                // The "Booking" key matches OnBookingTapped, but this handler goes to a different
                // page and does not check IsCanceled.
                INavigationParameters navigationParameters = new NavigationParameters
                {
                    { "Booking", model }
                };
                await ViewModel.NavigateTo("MyMetroParkingPage", navigationParameters);
            }
        }
    }
}
