// Written from its callers: the older ribbon's run-time strings (class Strings with MiscStrings), which its item
// collection and its localized attributes (388_C1) read and no part declares. Each string is looked up by its
// getter's name through the framework's StringsManager, with the text its name gives as the fallback; the
// members are those the built files call.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.C1Ribbon.Localization
{
	/// <summary>The older ribbon's run-time strings.</summary>
	public static class Strings
	{
		/// <summary>Texts of the ribbon's messages.</summary>
		public static class MiscStrings
		{
			public static string RibbonItemNotFound
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No item named '{0}' in the collection."); }
			}

			public static string Miscellaneous
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Miscellaneous"); }
			}

			public static string Properties
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Properties"); }
			}

			public static string TextSettings
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text Settings"); }
			}

			public static string LabelColon
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Label:"); }
			}

			public static string TextColon
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text:"); }
			}

			public static string ToolTipColon
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ToolTip:"); }
			}

			public static string CueBannerColon
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cue Banner:"); }
			}

			public static string TextAreaWidth
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text area width:"); }
			}

			public static string HorizontalAlignment
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Alignment:"); }
			}

			public static string MaxTextLength
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Max length:"); }
			}

			public static string Editable
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Editable"); }
			}
		}
	}
}
