using System.Reflection;
using System.Resources;
using C1.Win.Localization;
using System.Globalization;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Provides localizable strings in code for the run-time client libraries localization.
	/// </summary>
	public static class SearchPanelRuntimeStrings {
		private static ResourceManager s_ResourceManager;

		/// <summary>
		/// Gets or sets the resource manager for the run-time localization.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get
			{
				return SearchPanelRuntimeStrings.s_ResourceManager;
			}
			set
			{
				SearchPanelRuntimeStrings.s_ResourceManager = value;
			}
		}

		/// <summary>
		/// Gets the current UI culture information (gets value from Thread.CurrentThread.CurrentUICulture).
		/// </summary>
		public static CultureInfo UICulture
		{
			get { return CultureInfo.CurrentUICulture; }
		}

		/// <summary>
		/// Used as the default watermark; ShouldSerializeWatermark and ResetWatermark compare
		/// against it, so a culture change shifts the default.
		/// </summary>
		public static string Watermark
		{
			get
			{
				// The method handed to the strings manager identifies this property; the literal
				// is the fallback text.
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Enter text to search...");
			}
		}

		/// <summary>
		/// Tooltip texts for the panel's two buttons, read once when the panel is constructed.
		/// </summary>
		public static class Tooltips
		{
			public static string Search
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Search");
				}
			}

			public static string Clear
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), @"Clear");
				}
			}
		}
	}
}
