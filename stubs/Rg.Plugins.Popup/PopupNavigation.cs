// Stand-in for Rg.Plugins.Popup's PopupNavigation together with its platform part: keeps the
// stack of shown popups over the application's pages and sends their Appearing/Disappearing.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> stack = new List<PopupPage>();

        /// <summary>The shown popups, the topmost last.</summary>
        public static IReadOnlyList<PopupPage> PopupStack => stack;

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            page.IsPlatformEnabled = true;
            stack.Add(page);
            ((IPageController)page).SendAppearing();
            return Task.CompletedTask;
        }

        public static Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (stack.Remove(page))
            {
                ((IPageController)page).SendDisappearing();
                page.Parent = null;
            }

            return Task.CompletedTask;
        }
    }
}
