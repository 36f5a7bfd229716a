/*
 * Configures a bottom tab bar without swipe paging and keeps tab icons in step with selection: on
 * each tab change, the previous page's view model is deselected and the new one selected, and each
 * page's icon is reloaded from CurrentIcon before UpdateIcons fires.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

using BrivoTix.ViewModels;
using BrivoTix.Layouts;
using BrivoTix.Services;
using Prism.Ioc;
using Prism;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedRootBPage : Xamarin.Forms.TabbedPage
    {
        /// <summary>
        /// Remembers the last selected page so the next change can deselect it; null until the
        /// first change.
        /// </summary>
        protected Page prevPage;



        public event EventHandler UpdateIcons;

        public TabbedRootBPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetIsSwipePagingEnabled(false);
            SelectedTabColor = AlrevelColors.alrevel_fiolett;
            UnselectedTabColor = AlrevelColors.alrevel_blackTwo;

            // Opens on the second tab when the resolved travel service reports at least one
            // travel; otherwise the default tab stays current.
            if (PrismApplicationBase.Current.Container.Resolve<ITravelService>().TravelsCount() > 0)
            {
                CurrentPage = Children[1];
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BarBackgroundColor = AlrevelColors.alrevel_menuBackgroundColor;
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            Title = CurrentPage?.Title;
            // IsSelected is set before CurrentIcon is read, so the icon is taken after the flag
            // changes.
            if (prevPage?.BindingContext is IIconChange prev)
            {
                prev.IsSelected = false;
                prevPage.IconImageSource = prev.CurrentIcon;
            }

            prevPage = CurrentPage;
            if (CurrentPage.BindingContext is IIconChange curr)
            {
                curr.IsSelected = true;
                CurrentPage.IconImageSource = curr.CurrentIcon;
            }

            UpdateIcons?.Invoke(this, EventArgs.Empty);
        }
    }
}
