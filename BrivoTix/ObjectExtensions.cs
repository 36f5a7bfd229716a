using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrivoTix.Resources;
using Microsoft.AppCenter.Crashes;

namespace BrivoTix
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The text of a string key in the current language, read through the same resources as
        /// TranslateExtension. A key with no entry gives the key itself, as in XAML.
        /// </summary>
        public static string GetText(this object o, string key)
        {
            return Strings.ResourceManager.GetString(key, Strings.Culture) ?? key;
        }

        /// <summary>
        /// True for null and for an empty collection.
        /// </summary>
        public static bool Not(this object o)
        {
            return o == null || (o is IEnumerable items && !(o is string) && items.Count() == 0);
        }

        /// <summary>
        /// True when the value is not a T (null included).
        /// </summary>
        public static bool Not<T>(this object o)
        {
            return !(o is T);
        }

        public static int Count(this IEnumerable items)
        {
            var count = 0;
            var enumerator = items.GetEnumerator();
            while (enumerator.MoveNext())
                count++;
            return count;
        }

        public static bool AnyWithNullCheck<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }

        /// <summary>
        /// Reports a handled error with the reporting class and method added to the properties.
        /// </summary>
        public static void AppCenterCrashReport(this object source, string method, Exception e = null, Dictionary<string, string> properties = null)
        {
            var reportProperties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
            reportProperties["Class"] = source as string ?? source?.GetType().Name;
            reportProperties["Method"] = method;
            Crashes.TrackError(e, reportProperties);
        }
    }
}
