// Stand-in for Prism.Forms' PrismApplicationBase and IPlatformInitializer: the application that
// builds the container, lets the platform and the app register their types, then starts the app.
using Prism.AppModel;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        /// <summary>
        /// Everything is registered and OnInitialized has run when this constructor returns.
        /// </summary>
        protected PrismApplicationBase(IPlatformInitializer initializer)
        {
            var container = new PrismContainer();
            Container = ContainerLocator.Container = container;
            container.Register(typeof(INavigationService), navigation => navigation ?? new PageNavigationService(container, null));
            container.RegisterSingleton<IPageDialogService, PageDialogService>();
            ModalPopped += (sender, e) => Lifecycle.SystemGoBack(e.Modal);
            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            NavigationService = container.Resolve<INavigationService>();
            OnInitialized();
        }

        public new static PrismApplicationBase Current => Application.Current as PrismApplicationBase;

        public IContainerProvider Container { get; }

        /// <summary>The application's own navigation service: it is bound to no page.</summary>
        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        protected override void OnResume()
        {
            base.OnResume();
            Lifecycle.InvokeShown<IApplicationLifecycleAware>(Lifecycle.Visible(), a => a.OnResume());
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            Lifecycle.InvokeShown<IApplicationLifecycleAware>(Lifecycle.Visible(), a => a.OnSleep());
        }
    }
}
