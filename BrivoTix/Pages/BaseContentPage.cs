/*
 * Draws a custom header in place of the platform navigation bar by using BuildFrame as the page's
 * control template. Every header element binds to the page's own bindable properties, with the
 * page as binding source, so they work whatever the BindingContext is. The frame stacks the
 * header, the error banner and the content in three rows, with an optional dimming overlay over
 * the first two. Back and close share one handler that prefers a bound command over popping a
 * stack.
 */
using System;
using System.Linq;
using System.Windows.Input;
using BrivoTix.Controls;
using BrivoTix.Resources;
using Prism.AppModel;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    /// <summary>
    /// Base of the app's pages. It draws its own header instead of the navigation bar: a back
    /// button, the NavigationTitle, an info or save button and a close button, each shown on
    /// request, then an error banner with ErrorText, then the page's Content (through a
    /// ControlTemplate, so pages set Content as usual). Back and close run CloseCommand when one
    /// is bound, otherwise they leave the page. The page model hears the page's appearing (with
    /// the page's type name) and disappearing when it implements IPageLifecycleAware.
    /// </summary>
    public class BaseContentPage : ContentPage
    {
        /// <summary>
        /// The flags default to false except ShowNavBar and SaveIsEnabled, which default to true,
        /// so a page that sets nothing shows the header with its title and no buttons.
        /// </summary>
        public static readonly BindableProperty NavigationTitleProperty = BindableProperty.Create(nameof(NavigationTitle), typeof(string), typeof(BaseContentPage));
        public static readonly BindableProperty ShowNavBarProperty = BindableProperty.Create(nameof(ShowNavBar), typeof(bool), typeof(BaseContentPage), true);
        public static readonly BindableProperty ShowBackButtonProperty = BindableProperty.Create(nameof(ShowBackButton), typeof(bool), typeof(BaseContentPage), false);
        public static readonly BindableProperty ShowCloseButtonProperty = BindableProperty.Create(nameof(ShowCloseButton), typeof(bool), typeof(BaseContentPage), false);
        public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(nameof(CloseCommand), typeof(ICommand), typeof(BaseContentPage));
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(BaseContentPage));
        public static readonly BindableProperty ShowSaveButtonProperty = BindableProperty.Create(nameof(ShowSaveButton), typeof(bool), typeof(BaseContentPage), false);
        public static readonly BindableProperty SaveCommandProperty = BindableProperty.Create(nameof(SaveCommand), typeof(ICommand), typeof(BaseContentPage));
        public static readonly BindableProperty SaveIsEnabledProperty = BindableProperty.Create(nameof(SaveIsEnabled), typeof(bool), typeof(BaseContentPage), true);
        public static readonly BindableProperty IsSavingProperty = BindableProperty.Create(nameof(IsSaving), typeof(bool), typeof(BaseContentPage), false);
        public static readonly BindableProperty ShowInfoButtonProperty = BindableProperty.Create(nameof(ShowInfoButton), typeof(bool), typeof(BaseContentPage), false);
        public static readonly BindableProperty ShowInfoCommandProperty = BindableProperty.Create(nameof(ShowInfoCommand), typeof(ICommand), typeof(BaseContentPage));
        public static readonly BindableProperty ShowTopOverlayProperty = BindableProperty.Create(nameof(ShowTopOverlay), typeof(bool), typeof(BaseContentPage), false);

        public BaseContentPage()
        {
            // Hides the platform bar because the template draws its own header; without this, a
            // page inside a NavigationPage would show both bars.
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = AlrevelColors.alrevel_lysereGra;
            // BuildFrame runs when the template is applied, so the header, banner and overlay do
            // not exist before then, and each run adds another PropertyChanged handler to the
            // page.
            ControlTemplate = new ControlTemplate(BuildFrame);
        }

        public string NavigationTitle { get => (string)GetValue(NavigationTitleProperty); set => SetValue(NavigationTitleProperty, value); }
        public bool ShowNavBar { get => (bool)GetValue(ShowNavBarProperty); set => SetValue(ShowNavBarProperty, value); }
        public bool ShowBackButton { get => (bool)GetValue(ShowBackButtonProperty); set => SetValue(ShowBackButtonProperty, value); }
        public bool ShowCloseButton { get => (bool)GetValue(ShowCloseButtonProperty); set => SetValue(ShowCloseButtonProperty, value); }
        public ICommand CloseCommand { get => (ICommand)GetValue(CloseCommandProperty); set => SetValue(CloseCommandProperty, value); }
        public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
        public bool ShowSaveButton { get => (bool)GetValue(ShowSaveButtonProperty); set => SetValue(ShowSaveButtonProperty, value); }
        public ICommand SaveCommand { get => (ICommand)GetValue(SaveCommandProperty); set => SetValue(SaveCommandProperty, value); }
        public bool SaveIsEnabled { get => (bool)GetValue(SaveIsEnabledProperty); set => SetValue(SaveIsEnabledProperty, value); }
        public bool IsSaving { get => (bool)GetValue(IsSavingProperty); set => SetValue(IsSavingProperty, value); }
        public bool ShowInfoButton { get => (bool)GetValue(ShowInfoButtonProperty); set => SetValue(ShowInfoButtonProperty, value); }
        public ICommand ShowInfoCommand { get => (ICommand)GetValue(ShowInfoCommandProperty); set => SetValue(ShowInfoCommandProperty, value); }
        public bool ShowTopOverlay { get => (bool)GetValue(ShowTopOverlayProperty); set => SetValue(ShowTopOverlayProperty, value); }

        /// <summary>
        /// What the back and close buttons do: CloseCommand when one is bound, otherwise pop this
        /// page from the navigation stack, or from the modal stack when it is shown modally.
        /// </summary>
        protected async void NavigateBack(object sender, EventArgs e)
        {
            // A bound command replaces the default navigation entirely, even when CanExecute is
            // false; in that case the tap does nothing and no page is popped.
            if (CloseCommand != null)
            {
                if (CloseCommand.CanExecute(null)) CloseCommand.Execute(null);
                return;
            }

            // The modal case applies when the page is on the modal stack, either directly or as
            // the current page of a modal NavigationPage, and has no page beneath it. Otherwise a
            // pop needs at least two pages on the stack. With one page and no modal, nothing
            // happens.
            if (Navigation.ModalStack.Any(p => p == this || (p as NavigationPage)?.CurrentPage == this) && Navigation.NavigationStack.Count <= 1)
                await Navigation.PopModalAsync();
            else if (Navigation.NavigationStack.Count > 1)
                await Navigation.PopAsync();
        }

        /// <summary>
        /// Passes the runtime type name, so a subclass reports its own name, such as FlightPage,
        /// not BaseContentPage. A binding context that does not implement IPageLifecycleAware is
        /// not told.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as IPageLifecycleAware)?.PageAppearing(GetType().Name);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as IPageLifecycleAware)?.PageDisappearing();
        }

        private View BuildFrame()
        {
            // Back and close run the same handler, so they differ only in text and place: back
            // sits in the left 60-unit column and close in the right one.
            var back = HeaderButton(Strings.General_Back, ShowBackButtonProperty);
            back.Clicked += NavigateBack;
            var close = HeaderButton(Strings.General_Close, ShowCloseButtonProperty);
            close.Clicked += NavigateBack;
            var info = HeaderButton(Strings.General_AccessibleInformation, ShowInfoButtonProperty);
            // Info and save bind Command to the page's properties, so a command set later still
            // reaches the button. With a null command the button stays visible but does nothing
            // when tapped.
            info.SetBinding(Button.CommandProperty, new Binding(nameof(ShowInfoCommand), source: this));
            var save = HeaderButton(Strings.General_Save, ShowSaveButtonProperty);
            save.SetBinding(Button.CommandProperty, new Binding(nameof(SaveCommand), source: this));
            // IsEnabled depends on two properties, so it is set here once and kept in step by the
            // handler below. For example, SaveIsEnabled true with IsSaving true gives false, so
            // the button is disabled while a save runs.
            save.IsEnabled = SaveIsEnabled && !IsSaving;
            var saving = new ActivityIndicator { Color = AlrevelColors.alrevel_fiolett, WidthRequest = 25 };
            saving.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsSaving), source: this));
            saving.SetBinding(IsVisibleProperty, new Binding(nameof(IsSaving), source: this));
            // Reacts only to the two properties that feed the save state; changes to any other
            // property leave the button alone.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IsSaving) || e.PropertyName == nameof(SaveIsEnabled))
                    save.IsEnabled = SaveIsEnabled && !IsSaving;
            };

            var title = new MediumTitleLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            title.SetBinding(Label.TextProperty, new Binding(nameof(NavigationTitle), source: this));
            AutomationProperties.SetIsInAccessibleTree(title, true);

            // The 60-unit columns hold back and close. The star column gives the title the
            // leftover width, and the title truncates at the tail. The auto column fits the info,
            // spinner and save group. The outer columns keep their width whether or not their
            // button is visible.
            var header = new Grid
            {
                HeightRequest = 50,
                Padding = new Thickness(5, 0),
                ColumnSpacing = 0,
                BackgroundColor = AlrevelColors.alrevel_white,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(60) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(60) }
                }
            };
            header.SetBinding(IsVisibleProperty, new Binding(nameof(ShowNavBar), source: this));
            header.Children.Add(back, 0, 0);
            header.Children.Add(title, 1, 0);
            header.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { info, saving, save } }, 2, 0);
            header.Children.Add(close, 3, 0);

            var error = new ContentLabel { BackgroundColor = AlrevelColors.alrevel_varselGul, Padding = new Thickness(15, 10) };
            error.SetBinding(Label.TextProperty, new Binding(nameof(ErrorText), source: this));
            // The banner shows only when ErrorText has a non-whitespace character. Null, empty or
            // blank text hides it: for example, " " hides it and "Offline" shows it.
            error.SetBinding(IsVisibleProperty, new Binding(nameof(ErrorText), source: this, converter: new HasTextConverter()));
            AutomationProperties.SetIsInAccessibleTree(error, true);

            // The overlay spans rows 0 and 1 (header and banner) and is added last, so it draws
            // above them while leaving the content row uncovered.
            var overlay = new BoxView { Color = Color.Black, Opacity = 0.75 };
            overlay.SetBinding(IsVisibleProperty, new Binding(nameof(ShowTopOverlay), source: this));
            Grid.SetRowSpan(overlay, 2);

            var frame = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            frame.Children.Add(header, 0, 0);
            frame.Children.Add(error, 0, 1);
            frame.Children.Add(new ContentPresenter(), 0, 2);
            frame.Children.Add(overlay, 0, 0);
            return frame;
        }

        private Button HeaderButton(string text, BindableProperty shownBy)
        {
            var button = new Button
            {
                Text = text,
                FontSize = 14,
                Padding = new Thickness(5, 0),
                BackgroundColor = Color.Transparent,
                TextColor = AlrevelColors.alrevel_fiolett
            };
            // Visibility binds by the flag's property name on the page, so each button appears
            // only while its Show flag is true.
            button.SetBinding(IsVisibleProperty, new Binding(shownBy.PropertyName, source: this));
            return button;
        }

        private class HasTextConverter : IValueConverter
        {
            /// <summary>
            /// Only strings count: a value that is not a string is treated like null and hides the
            /// banner. The IsVisible binding runs one way, from page to banner, so ConvertBack is
            /// not reached.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !string.IsNullOrWhiteSpace(value as string);

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
        }
    }
}
