// Written from its callers: the design-time strings of the ribbon (namespace DesignStrings, class MiscStrings),
// which the designers, floaties and editors of 486_C1 and 527_C1WinRibbon read and no part declares. Each
// string is looked up by its getter's name through the framework's StringsManager, with the text its name
// gives as the fallback; the members are those the built files call.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.Ribbon.Localization.DesignStrings
{
	/// <summary>
	/// Texts of the ribbon's design-time forms and menus.
	/// </summary>
	public static class MiscStrings
	{
		public static string AmpReset
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Reset"); }
		}

		public static string AmpDescription
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Description"); }
		}

		public static string PresetSize
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preset size:"); }
		}

		public static string Size16
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "16 x 16"); }
		}

		public static string Size20
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "20 x 20"); }
		}

		public static string Size32
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "32 x 32"); }
		}
	}
}
