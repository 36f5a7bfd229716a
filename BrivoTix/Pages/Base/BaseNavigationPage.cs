/*
 * Navigation page type that inherits shared-element transition support and adds no behavior of its
 * own.
 */
using Plugin.SharedTransitions;

namespace BrivoTix.Pages.Base
{
    public class BaseNavigationPage : SharedTransitionNavigationPage
    {
        public BaseNavigationPage()
        {
        }
    }
}
