// Stand-in for Prism.Navigation (with the popup part of Prism.Plugin.Popups): navigation by
// registered page name, parameters, and the page model lifecycle calls around each step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        /// <summary>
        /// "A/B" with "?key=value" after a name. From a page: relative to it (pushed on its
        /// navigation page, else modal). From the application: "/A/B", or any name while there is
        /// no main page, replaces the main page; otherwise it is relative to the main page, and a
        /// first name that is already on the main navigation stack goes back to that page.
        /// </summary>
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>Closes popups and modal pages and pops the main navigation page to its root.</summary>
        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);
    }

    public interface INavigationResult
    {
    }

    public interface INavigationParameters
    {
        bool ContainsKey(string key);

        /// <summary>The value under the key, or default(T) when there is none of that type.</summary>
        T GetValue<T>(string key);

        NavigationMode GetNavigationMode();
    }

    public enum NavigationMode
    {
        New,
        Back,
        Refresh
    }

    public class NavigationParameters : INavigationParameters, IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal NavigationMode Mode { get; set; }

        public void Add(string key, object value) => values[key] = value;

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public T GetValue<T>(string key) => values.TryGetValue(key, out var value) && value is T t ? t : default;

        public NavigationMode GetNavigationMode() => Mode;

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    internal sealed class NavigationResult : INavigationResult
    {
    }

    /// <summary>Finds pages and calls the lifecycle members on pages and their page models.</summary>
    internal static class Lifecycle
    {
        static Page Inner(Page page) => (page as NavigationPage)?.CurrentPage ?? (page as TabbedPage)?.CurrentPage;

        /// <summary>The page and the pages shown inside it (current page, current tab).</summary>
        static IEnumerable<Page> Shown(Page page)
        {
            for (; page != null; page = Inner(page))
                yield return page;
        }

        /// <summary>The page and every page it holds (whole stack, all tabs).</summary>
        static IEnumerable<Page> All(Page page)
        {
            IEnumerable<Page> inner = (page as NavigationPage)?.Navigation.NavigationStack ?? (IEnumerable<Page>)(page as TabbedPage)?.Children ?? Array.Empty<Page>();
            return inner.SelectMany(All).Prepend(page);
        }

        static void Invoke<T>(IEnumerable<Page> pages, Action<T> action)
        {
            foreach (var target in pages.SelectMany(p => new[] { p, p.BindingContext }).OfType<T>().Distinct().ToList())
                action(target);
        }

        internal static void InvokeShown<T>(Page page, Action<T> action) => Invoke(Shown(page), action);

        internal static void Initialize(Page page, INavigationParameters parameters)
            => Invoke<IInitialize>(All(page), i => i.Initialize(parameters));

        internal static void Destroy(Page page) => Invoke<IDestructible>(All(page).Reverse(), d => d.Destroy());

        /// <summary>Above zero while the navigation service itself changes the pages.</summary>
        internal static int Navigating;

        /// <summary>
        /// A page popped by the system (back button), not by the navigation service: the page
        /// below is navigated to with NavigationMode.Back and the popped page is destroyed.
        /// </summary>
        internal static void SystemGoBack(Page left)
        {
            if (Navigating > 0)
                return;
            var parameters = new NavigationParameters { Mode = NavigationMode.Back };
            InvokeShown<INavigationAware>(left, a => a.OnNavigatedFrom(parameters));
            InvokeShown<INavigationAware>(Visible(), a => a.OnNavigatedTo(parameters));
            Destroy(left);
        }

        /// <summary>The topmost modal page, else the main page.</summary>
        internal static Page Top()
        {
            var main = Application.Current?.MainPage;
            var modals = main?.Navigation.ModalStack;
            return modals?.Count > 0 ? modals[modals.Count - 1] : main;
        }

        /// <summary>The page the user sees: the topmost popup, else the deepest shown page.</summary>
        internal static Page Visible() => PopupNavigation.PopupStack.LastOrDefault() ?? Shown(Top()).LastOrDefault();

        internal static NavigationPage NavigationPageOf(Page page)
        {
            for (var element = page?.Parent; element != null; element = element.Parent)
            {
                if (element is NavigationPage navigationPage)
                    return navigationPage;
            }

            return null;
        }
    }

    /// <summary>The navigation service of one page (Page null: the application's service).</summary>
    internal sealed class PageNavigationService : INavigationService
    {
        readonly PrismContainer container;

        public PageNavigationService(PrismContainer container, Page page)
        {
            this.container = container;
            Page = page;
        }

        internal Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            => Run(() => Navigate(name, parameters, useModalNavigation, animated));

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            => Run(() => GoBack(parameters, useModalNavigation, animated));

        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
            => Run(() => GoBackToRoot(parameters));

        /// <summary>A failed navigation is logged, not thrown.</summary>
        static async Task<INavigationResult> Run(Func<Task> navigation)
        {
            Lifecycle.Navigating++;
            try
            {
                await navigation();
                return new NavigationResult();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"[Prism] navigation failed: {ex.GetType().Name}: {ex.Message}");
                return new NavigationResult();
            }
            finally
            {
                Lifecycle.Navigating--;
            }
        }

        static NavigationParameters Copy(INavigationParameters parameters, NavigationMode mode)
        {
            var copy = new NavigationParameters { Mode = mode };
            foreach (var entry in (parameters as NavigationParameters) ?? Enumerable.Empty<KeyValuePair<string, object>>())
                copy.Add(entry.Key, entry.Value);
            return copy;
        }

        async Task Navigate(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var application = Application.Current;
            var context = name.StartsWith("/") || Page == null && application.MainPage == null ? null : Page ?? application.MainPage;
            foreach (var segment in name.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = segment.Split('?', 2);
                var segmentParameters = Copy(parameters, NavigationMode.New);
                foreach (var pair in parts.Length > 1 ? parts[1].Split('&', StringSplitOptions.RemoveEmptyEntries) : Array.Empty<string>())
                {
                    var keyValue = pair.Split('=', 2);
                    segmentParameters.Add(Uri.UnescapeDataString(keyValue[0]), keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : "");
                }

                if (context is NavigationPage stack && await GoBackTo(stack, container.PageType(parts[0])) is Page reused)
                {
                    context = reused;
                    continue;
                }

                var page = container.CreatePage(parts[0]);
                Lifecycle.Initialize(page, segmentParameters);
                if (context == null)
                {
                    var old = application.MainPage;
                    var left = await CloseOverlays(old);
                    application.MainPage = page;
                    left.Append(old).Where(p => p != null).ToList().ForEach(Lifecycle.Destroy);
                }
                else
                {
                    Lifecycle.InvokeShown<INavigationAware>(context, a => a.OnNavigatedFrom(segmentParameters));
                    if (container.Popups && page is PopupPage popup)
                        await PopupNavigation.PushAsync(popup, animated);
                    else if (useModalNavigation != true && (context as NavigationPage ?? Lifecycle.NavigationPageOf(context)) is NavigationPage navigationPage)
                        await navigationPage.PushAsync(page, animated);
                    else
                        await application.MainPage.Navigation.PushModalAsync(page, animated);
                }

                Lifecycle.InvokeShown<INavigationAware>(page, a => a.OnNavigatedTo(segmentParameters));
                context = page;
            }
        }

        /// <summary>
        /// When a page of the type is on the stack, pops the pages above it and returns it.
        /// </summary>
        static async Task<Page> GoBackTo(NavigationPage navigationPage, Type type)
        {
            var pages = navigationPage.Navigation.NavigationStack.ToList();
            var index = pages.FindLastIndex(p => p.GetType() == type);
            if (index < 0)
                return null;
            while (navigationPage.Navigation.NavigationStack.Count > index + 1)
                Lifecycle.Destroy(await navigationPage.PopAsync(false));
            return pages[index];
        }

        /// <summary>
        /// Closes this page's popup, pops its navigation page, or closes the top modal page
        /// (useModalNavigation forces one of the last two); the page below gets the parameters
        /// with NavigationMode.Back.
        /// </summary>
        async Task GoBack(INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var backParameters = Copy(parameters, NavigationMode.Back);
            var page = Page ?? Lifecycle.Visible();
            var navigationPage = Lifecycle.NavigationPageOf(page);
            var main = Application.Current.MainPage;
            Page left;
            if (page is PopupPage popup && PopupNavigation.PopupStack.Contains(popup))
            {
                left = popup;
                Lifecycle.InvokeShown<INavigationAware>(left, a => a.OnNavigatedFrom(backParameters));
                await PopupNavigation.RemovePageAsync(popup, animated);
            }
            else if (useModalNavigation != true && navigationPage?.Navigation.NavigationStack.Count > 1)
            {
                left = navigationPage.CurrentPage;
                Lifecycle.InvokeShown<INavigationAware>(left, a => a.OnNavigatedFrom(backParameters));
                await navigationPage.PopAsync(animated);
            }
            else if (useModalNavigation != false && main.Navigation.ModalStack.Count > 0)
            {
                left = Lifecycle.Top();
                Lifecycle.InvokeShown<INavigationAware>(left, a => a.OnNavigatedFrom(backParameters));
                await main.Navigation.PopModalAsync(animated);
            }
            else
            {
                throw new InvalidOperationException("There is no page to go back to");
            }

            Lifecycle.InvokeShown<INavigationAware>(Lifecycle.Visible(), a => a.OnNavigatedTo(backParameters));
            Lifecycle.Destroy(left);
        }

        async Task GoBackToRoot(INavigationParameters parameters)
        {
            var backParameters = Copy(parameters, NavigationMode.Back);
            var main = Application.Current.MainPage;
            var from = Lifecycle.Visible();
            var left = await CloseOverlays(main);
            if (main is NavigationPage navigationPage)
            {
                left.AddRange(navigationPage.Navigation.NavigationStack.Skip(1).Reverse());
                await navigationPage.PopToRootAsync(false);
            }

            if (left.Count == 0)
                return;
            Lifecycle.InvokeShown<INavigationAware>(from, a => a.OnNavigatedFrom(backParameters));
            Lifecycle.InvokeShown<INavigationAware>(Lifecycle.Visible(), a => a.OnNavigatedTo(backParameters));
            left.ForEach(Lifecycle.Destroy);
        }

        /// <summary>Closes every popup and modal page; returns them, the topmost first.</summary>
        static async Task<List<Page>> CloseOverlays(Page main)
        {
            var closed = PopupNavigation.PopupStack.Reverse<Page>().ToList();
            foreach (PopupPage popup in closed)
                await PopupNavigation.RemovePageAsync(popup, false);
            while (main?.Navigation.ModalStack.Count > 0)
                closed.Add(await main.Navigation.PopModalAsync(false));
            return closed;
        }
    }
}
