using System.Globalization;
using Prism;
using Prism.Ioc;

namespace BrivoTix
{
    public static class LanguageHelper
    {
        /// <summary>
        /// Shows the app in the phone's language: XAML texts, Strings and GetText all follow it.
        /// MainActivity calls it before the app (and its container) exists; the phone's UI
        /// culture is then the device language.
        /// </summary>
        public static void SetupLocalization()
        {
            var culture = Prism.PrismApplicationBase.Current?.Container.Resolve<IDeviceService>().GetLanguage() ?? CultureInfo.CurrentUICulture;
            TranslateExtension.SetCulture(culture);
            Resources.Strings.Culture = culture;
        }

        public static string CurrentLanguage()
        {
            try
            {
                var cultureCode = Prism.PrismApplicationBase.Current.Container.Resolve<IDeviceService>().GetLanguage().TwoLetterISOLanguageName;
                // Bokmål and Nynorsk both map to "no"; any other language falls back to "en", so
                // only "no" or "en" is returned.
                if (cultureCode == "nb" || cultureCode == "nn")
                    cultureCode = "no";
                if (cultureCode != "no" && cultureCode != "en")
                    cultureCode = "en";
                return cultureCode;
            }
            catch (CultureNotFoundException)
            {
                return "en";
            }
        }
    }
}
