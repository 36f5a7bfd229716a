// Stand-in for Plugin.SharedTransitions: a NavigationPage whose pages mark shared elements
// (Transition.Name, Transition.Group) and the group selected for the next push
// (SharedTransitionNavigationPage.TransitionSelectedGroup). Pushing and popping are those of
// NavigationPage; the marks are kept on the elements, no animation is drawn.
using Xamarin.Forms;

namespace Plugin.SharedTransitions
{
    public class SharedTransitionNavigationPage : NavigationPage
    {
        public static readonly BindableProperty TransitionSelectedGroupProperty =
            BindableProperty.CreateAttached("TransitionSelectedGroup", typeof(string), typeof(SharedTransitionNavigationPage), null);

        public static string GetTransitionSelectedGroup(BindableObject page) => (string)page.GetValue(TransitionSelectedGroupProperty);

        public static void SetTransitionSelectedGroup(BindableObject page, string value) => page.SetValue(TransitionSelectedGroupProperty, value);
    }

    public static class Transition
    {
        public static readonly BindableProperty NameProperty =
            BindableProperty.CreateAttached("Name", typeof(string), typeof(Transition), null);

        public static readonly BindableProperty GroupProperty =
            BindableProperty.CreateAttached("Group", typeof(string), typeof(Transition), null);

        public static string GetName(BindableObject view) => (string)view.GetValue(NameProperty);

        public static void SetName(BindableObject view, string value) => view.SetValue(NameProperty, value);

        public static string GetGroup(BindableObject view) => (string)view.GetValue(GroupProperty);

        public static void SetGroup(BindableObject view, string value) => view.SetValue(GroupProperty, value);
    }
}
