using System.Collections.Generic;
using System.Globalization;

using Windows.ApplicationModel.Resources.Core;

#if WINDOWS_UWP
using Windows.UI.Xaml;
#else
using System.Windows;
#endif

namespace C1.Util.Localization
{
	// C1Localizer
	/// <summary>
	/// Handles localization of Descriptions, Category names and GetString().
	/// </summary>
	internal class C1Localizer
	{
		private static Dictionary<string, string> _htDesc = null;
		private static Dictionary<string, string> _htCat = null;
		private static Dictionary<string, string> _htGetStr = null;
		private static Dictionary<string, Dictionary<string, string>> _htForms = null;
		internal static System.Globalization.CultureInfo CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;

		internal static string GetStringDescription(string key)
		{
			if (_htDesc == null)
				InitTables();
			if (_htDesc != null)
				if (_htDesc.ContainsKey(key))
					return _htDesc[key];
			return null;
		}
		internal static string GetStringCategory(string key)
		{
			if (_htCat == null)
				InitTables();
			if (_htCat != null)
				if (_htCat.ContainsKey(key))
					return _htCat[key];
			return null;
		}
		internal static string GetString(string key)
		{
			if (_htGetStr == null)
				InitTables();
			if (_htGetStr != null)
				if (_htGetStr.ContainsKey(key))
					return _htGetStr[key];
			return key;
		}
		internal static string GetFormString(string formName, string key)
		{
			if (_htForms == null)
				InitTables();
			if (_htForms != null)
			{
				if (_htForms.ContainsKey(formName))
				{
					Dictionary<string, string> ht = _htForms[formName];
					if (ht != null)
						if (ht.ContainsKey(key))
							return ht[key];
				}
			}
			return key;
		}
		internal static string GetAboutString(string key)
		{
			return GetFormString("AboutForm", key);
		}
		internal static string GetLicString(string key)
		{
			return GetFormString("LicensingForm", key);
		}
		private static void InitTables()
		{
			_htDesc = new Dictionary<string, string>();
			_htCat = new Dictionary<string, string>();
			_htGetStr = new Dictionary<string, string>();
			_htForms = new Dictionary<string, Dictionary<string, string>>();
			string culture = CurrentUICulture.Name;
			StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, culture);
		}
	}
}
