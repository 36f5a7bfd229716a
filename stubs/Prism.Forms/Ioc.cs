// Stand-in for Prism.Ioc (and the DryIoc container behind Prism.DryIoc): singletons created on
// first resolve, instances, and any concrete class built by its constructor with the most
// resolvable parameters; pages and their page models registered for navigation by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        T Resolve<T>();
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry RegisterInstance<TInterface>(TInterface instance);
    }

    public static class ContainerLocator
    {
        public static IContainerProvider Container { get; internal set; }
    }

    public static class IContainerRegistryExtensions
    {
        /// <summary>Registers the page under its type name.</summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry)
            where TView : Page
            => ((PrismContainer)containerRegistry).RegisterPage(typeof(TView), null);

        /// <summary>As above; the page gets a TViewModel built by the container as BindingContext.</summary>
        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry)
            where TView : Page
            => ((PrismContainer)containerRegistry).RegisterPage(typeof(TView), typeof(TViewModel));
    }

    internal sealed class PrismContainer : IContainerProvider, IContainerRegistry
    {
        // Each factory gets the navigation service of the page being built (null otherwise).
        readonly Dictionary<Type, Func<PageNavigationService, object>> factories = new Dictionary<Type, Func<PageNavigationService, object>>();
        readonly Dictionary<string, Type> pages = new Dictionary<string, Type>();
        readonly Dictionary<Type, Type> viewModels = new Dictionary<Type, Type>();

        /// <summary>Set by RegisterPopupNavigationService: popup pages are then shown as popups.</summary>
        internal bool Popups { get; set; }

        internal void Register(Type type, Func<PageNavigationService, object> factory) => factories[type] = factory;

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            object instance = null;
            var gate = new object();
            Register(typeof(TFrom), _ =>
            {
                lock (gate)
                    return instance ??= Create(typeof(TTo), null);
            });
            return this;
        }

        public IContainerRegistry RegisterInstance<TInterface>(TInterface instance)
        {
            Register(typeof(TInterface), _ => instance);
            return this;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T), null);

        internal object Resolve(Type type, PageNavigationService navigation)
            => factories.TryGetValue(type, out var factory) ? factory(navigation) : Create(type, navigation);

        bool CanResolve(Type type) => factories.ContainsKey(type)
            || type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);

        object Create(Type type, PageNavigationService navigation)
        {
            var constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault()
                ?? throw new InvalidOperationException($"{type.FullName} is not registered and has no resolvable constructor");
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, constructor.GetParameters()
                .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType, navigation) : p.DefaultValue)
                .ToArray(), null);
        }

        internal IContainerRegistry RegisterPage(Type view, Type viewModel)
        {
            pages[view.Name] = view;
            if (viewModel != null)
            {
                viewModels[view] = viewModel;
            }

            return this;
        }

        internal Type PageType(string name)
            => pages.TryGetValue(name, out var type) ? type : throw new KeyNotFoundException($"No page is registered for navigation as '{name}'");

        /// <summary>
        /// Builds the page (page models it takes get a navigation service bound to it), then wires
        /// the page models of the page and, for a TabbedPage, of its tabs.
        /// </summary>
        internal Page CreatePage(string name)
        {
            var navigation = new PageNavigationService(this, null);
            var page = (Page)Create(PageType(name), navigation);
            navigation.Page = page;
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Popped += (sender, e) => Lifecycle.SystemGoBack(e.Page);
            }

            foreach (var each in page is TabbedPage tabs ? tabs.Children.Prepend(page) : new[] { page })
            {
                if (!each.IsSet(ViewModelLocator.AutowireViewModelProperty))
                {
                    ViewModelLocator.SetAutowireViewModel(each, true);
                }
            }

            return page;
        }

        /// <summary>A page that has no BindingContext yet gets the page model registered for it.</summary>
        internal void AutowireViewModel(Page page)
        {
            if (page.BindingContext == null && viewModels.TryGetValue(page.GetType(), out var viewModel))
            {
                page.BindingContext = Resolve(viewModel, new PageNavigationService(this, page));
            }
        }
    }
}
