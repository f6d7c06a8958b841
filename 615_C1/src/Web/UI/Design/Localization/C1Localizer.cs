/*
 * Looks up designer strings through a resource loader over the executing assembly, which is
 * created on first use.
 */
using System.Text;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.Globalization;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Design.Localization
{
	class C1Localizer
	{
		private static readonly System.Collections.Hashtable _cache = new System.Collections.Hashtable();
		private static C1ResourceLoader _loader = null;

		/// <summary>
		/// Returns the key itself when no string is found, while the culture overload returns null.
		/// </summary>
		internal static string GetString(string key)
		{
			string o = Loader.GetString(key);
			if (o != null)
				return o;
			return key;
		}

		internal static string GetString(string key, CultureInfo c)
		{
			string o = Loader.GetString(key, c);
			return o;
		}

		private static C1ResourceLoader Loader
		{
			get
			{
				if (_loader == null)
				{
					_loader = new C1ResourceLoader("C1.Web.UI.Design.Localization.Resources.C1Designer", Assembly.GetExecutingAssembly());
				}
				return _loader;
			}
		}

	}
}
