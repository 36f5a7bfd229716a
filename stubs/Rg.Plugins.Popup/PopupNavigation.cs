// Stand-in for Rg.Plugins.Popup's PopupNavigation: keeps the stack of popups shown over the
// application's pages. The host shows PopupStack on top of the screen (and sends Appearing and
// Disappearing), as Rg's platform part does on a phone.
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
            stack.Add(page);
            return Task.CompletedTask;
        }

        public static Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (stack.Remove(page))
            {
                page.Parent = null;
            }

            return Task.CompletedTask;
        }
    }
}
