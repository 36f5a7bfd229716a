// Stand-in for Plugin.Badge.Abstractions.TabBadge: the badge text and colour of a tab's page, kept
// on the page for the host that shows the tabs.
using Xamarin.Forms;

namespace Plugin.Badge.Abstractions
{
    public static class TabBadge
    {
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.CreateAttached("BadgeText", typeof(string), typeof(TabBadge), null);

        public static readonly BindableProperty BadgeColorProperty =
            BindableProperty.CreateAttached("BadgeColor", typeof(Color), typeof(TabBadge), Color.Default);

        public static string GetBadgeText(BindableObject page) => (string)page.GetValue(BadgeTextProperty);

        public static void SetBadgeText(BindableObject page, string value) => page.SetValue(BadgeTextProperty, value);

        public static Color GetBadgeColor(BindableObject page) => (Color)page.GetValue(BadgeColorProperty);

        public static void SetBadgeColor(BindableObject page, Color value) => page.SetValue(BadgeColorProperty, value);
    }
}
