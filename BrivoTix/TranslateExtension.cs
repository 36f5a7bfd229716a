/*
 * Resolves the XAML Text key to a string from the Strings resources in the culture set by
 * SetCulture; a missing entry yields the key, a null Text an empty string.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix
{
	// You exclude the 'Extension' suffix when using in Xaml markup
	[ContentProperty("Text")]
	public class TranslateExtension : IMarkupExtension
	{
		private const string ResourceId = "BrivoTix.Resources.Strings";

		private readonly ResourceManager _resMgr;

		/// <summary>
		/// Static, so one SetCulture call applies to every instance; while null, ResourceManager
		/// uses the current UI culture.
		/// </summary>
		private static CultureInfo _ci;

		public string Text { get; set; }

		public TranslateExtension()
		{
			_resMgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
		}

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			if (Text == null)
			{
				return string.Empty;
			}

			var translation = _resMgr.GetString(Text, _ci);

			if (translation == null)
			{
				translation = Text; // HACK: returns the key, which GETS DISPLAYED TO THE USER
			}
			return translation;
		}

		public static void SetCulture(CultureInfo ci)
		{
			_ci = ci;
			Thread.CurrentThread.CurrentCulture = ci;
			Thread.CurrentThread.CurrentUICulture = ci;
		}
	}
}
