/*
 * Exposes a design-time display string for the group panel through static properties, with a
 * shared, settable resource manager and the current UI culture.
 */
using System.Reflection;

namespace C1.Win.BrateTra.Design
{
	public static class GroupPanelDesignStrings
	{
		/// <summary>
		/// Stays null until the ResourceManager setter assigns it.
		/// </summary>
		static System.Resources.ResourceManager s_ResourceManager;

		public static System.Resources.ResourceManager ResourceManager
		{
			get { return GroupPanelDesignStrings.s_ResourceManager; }
			set { GroupPanelDesignStrings.s_ResourceManager = value; }
		}

		public static System.Globalization.CultureInfo UICulture
		{
			get { return System.Globalization.CultureInfo.CurrentUICulture; }
		}

		public static string AboutGroupPanel
		{
			// Passes this getter's own MethodInfo and a literal text to StringsManager.GetString.
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About BrateTraGroupPanel"); }
		}
	}
}
