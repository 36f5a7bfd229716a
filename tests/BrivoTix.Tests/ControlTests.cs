/*
 * Checks, on the headless phone, that an AlrevelEntry, a ToggleBox and the close button of a
 * BaseContentPage each reach their bindings. Typed text must flow into the model and model changes
 * back onto the screen. The toggle and the close button must each run their command exactly once,
 * and the page must still be the one shown after the close tap.
 */
using BrivoTix.Controls;
using BrivoTix.Pages;
using Headless;
using MvvmHelpers;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// SetProperty raises the change notice that lets the entry pick up the later assignment of
        /// "third"; a plain field would leave the screen showing the old text.
        /// </summary>
        private sealed class Model : ObservableObject
        {
            private string text;

            public string Text { get => text; set => SetProperty(ref text, value); }
        }

        [Fact]
        public void EntryToggleBoxAndCloseButtonReachTheirBindings()
        {
            TestPhone.Start();
            int toggles = 0, closes = 0;
            var model = new Model { Text = "first" };
            var entry = new AlrevelEntry();
            entry.SetBinding(AlrevelEntry.EntryTextProperty, nameof(Model.Text));
            var page = new BaseContentPage
            {
                BindingContext = model,
                ShowCloseButton = true,
                CloseCommand = new Command(() => closes++),
                Content = new StackLayout { Children = { entry, new ToggleBox { ToggleCommand = new Command(() => toggles++) } } }
            };
            Application.Current.MainPage.Navigation.PushModalAsync(page);

            // The entry shows "first" from the model before any typing, and the check below needs
            // the typed "second" to have reached the model through the EntryText binding.
            Screen.Type("first", "second");
            Assert.Equal("second", model.Text);
            model.Text = "third";
            Screen.Tap("☐");
            Screen.Tap(this.GetText("General.Close"));

            // "third" was set in code after the typing, so finding it on screen shows that the
            // binding also carries model changes back to the entry.
            Screen.Find("third");
            Assert.Equal(1, toggles);
            Assert.Equal(1, closes);
            Assert.Same(page, TestPhone.Shown);
        }
    }
}
