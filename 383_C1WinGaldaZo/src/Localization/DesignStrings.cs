using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.GaldaZo.Localization
{
	/// <summary>
	/// Contains localizable resource strings.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		private static ResourceManager _rm;
		/// <summary>
		/// Left null until UICulture is first read, then cached for the lifetime of the process.
		/// </summary>
		private static CultureInfo _ci;

		/// <summary>
		/// Resource manager for the assembly.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get
			{
				return _rm;
			}
			set
			{
				_rm = value;
			}
		}

		/// <summary>
		/// CultureInfo used for strings.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				// Captures the thread's UI culture once; later changes to CurrentUICulture are not
				// picked up.
				if (_ci == null)
					_ci = CultureInfo.CurrentUICulture;
				return _ci;
			}
		}

		/// <summary>
		/// Looks up a localized string similar to "About {0}" .
		/// </summary>
		public static string StrAboutVerbCaption
		{
			get
			{
				// Gets MethodBase of the current method
				MethodBase mbase = MethodBase.GetCurrentMethod();
				// Looks up a localized string and uses the specified argument(s).
				return C1.Win.Localization.StringsManager.GetString(mbase, "About {0}");
			}
		}
		/// <summary>
		/// Looks up a localized string similar to "Property '{0}' cannot be changed when a theme is applied." .
		/// </summary>
		public static string StrThemeableProperty
		{
			get
			{
				// Gets MethodBase of the current method
				MethodBase mbase = MethodBase.GetCurrentMethod();
				// Looks up a localized string and uses the specified argument(s).
				return C1.Win.Localization.StringsManager.GetString(mbase, "Property '{0}' cannot be changed when a theme is applied.");
			}
		}
		/// <summary>
		/// Looks up a localized string similar to "Edit Items..." .
		/// </summary>
		public static string StrEditItems
		{
			get
			{
				// Gets MethodBase of the current method
				MethodBase mbase = MethodBase.GetCurrentMethod();
				// Looks up a localized string and uses the specified argument(s).
				return C1.Win.Localization.StringsManager.GetString(mbase, "Edit Items...");
			}
		}
		/// <summary>
		/// Looks up a localized string similar to "VisualStyle" .
		/// </summary>
		public static string StrVisualStyle
		{
			get
			{
				// Gets MethodBase of the current method
				MethodBase mbase = MethodBase.GetCurrentMethod();
				// Looks up a localized string and uses the specified argument(s).
				return C1.Win.Localization.StringsManager.GetString(mbase, "VisualStyle");
			}
		}
	} 
}
