// Written from its callers (the designers' `C1Localizer.GetString(key)` and `GetString(key, defaultValue)`): the
// designers' string lookup, as the web UI designers' C1Localizer (615) does it, over the web UI framework's
// C1ResourceLoader (application global resources first, then this assembly's embedded table).
using System.Globalization;
using System.Reflection;
using C1.Web.UI.Localization;

namespace C1.Web.Wijmo.Controls.Design.Localization
{
	internal class C1Localizer
	{
		private static C1ResourceLoader _loader;

		internal static string GetString(string key)
		{
			return GetString(key, null);
		}

		internal static string GetString(string key, string defaultValue)
		{
			// A key with no entry gives the caller's default, else the key itself.
			string s = Loader.GetString(key);
			if (s != null)
				return s;
			return defaultValue ?? key;
		}

		private static C1ResourceLoader Loader
		{
			get
			{
				if (_loader == null)
					_loader = new C1ResourceLoader("C1.Web.Wijmo.Controls.Design.Localization.Resources.C1Designer", Assembly.GetExecutingAssembly());
				return _loader;
			}
		}
	}
}
