using System.Globalization;
using Prism;
using Prism.Ioc;

namespace BrivoTix
{
    public static class LanguageHelper
    {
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
