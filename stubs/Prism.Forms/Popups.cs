// Stand-in for Prism.Plugin.Popups' registration: after it, the navigation services show pages
// that derive from Rg's PopupPage through PopupNavigation instead of pushing them.
using Prism.Ioc;

namespace Prism.Plugin.Popups
{
    public static class PopupNavigationExtensions
    {
        public static IContainerRegistry RegisterPopupNavigationService(this IContainerRegistry containerRegistry)
        {
            ((PrismContainer)containerRegistry).Popups = true;
            return containerRegistry;
        }
    }
}
