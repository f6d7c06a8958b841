/*
 * Holds the design-time text for the search panel: a settable static ResourceManager, the current
 * UI culture, and the caption of the About command, which StringsManager supplies under a default
 * text.
 */
using System.Globalization;
using System.Text;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.BrateTra.Design
{
	public static class SearchPanelDesignStrings
	{
		static ResourceManager s_ResourceManager;

		public static ResourceManager ResourceManager
		{
			get
			{
				return s_ResourceManager;
			}
			set
			{
				s_ResourceManager = value;
			}
		}

		public static CultureInfo UICulture
		{
			get { return CultureInfo.CurrentUICulture; }
		}

		public static string AboutSearchPanel
		{
			// The getter passes its own reflected method together with the default caption, so the
			// lookup can key on the property being read.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About BrateTraSearchPanel"); }
		}
	}
}
