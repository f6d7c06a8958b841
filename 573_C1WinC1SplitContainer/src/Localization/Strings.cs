using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Security;

namespace C1.Win.C1SplitContainer.Localization.Strings
{
	/// <summary>
	/// C1.Win.C1SplitContainer.Localization.Strings class.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public static class Strings
	{
		/// <summary>
		/// Gets or sets resource manager
		/// </summary>
		public static ResourceManager ResourceManager 
		{
			get { return s_ResourceManager; }
			set { s_ResourceManager=value; }
		}

		private static ResourceManager s_ResourceManager;

		/// <summary>
		/// Gets UICulture info.
		/// </summary>
		public static CultureInfo UICulture
		{
			// Unlike DesignStrings, the current UI culture is read on every access.
			get { return CultureInfo.CurrentUICulture; }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string CloseButtonToolTip
		{
			// The resource key comes from the getter's name, and the literal is used when no
			// resource is found.
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string Expand
		{
			// {0} is filled in by the caller with the thing being expanded; a translation must
			// keep it.
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Expand {0}"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string Minimize
		{
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Minimize {0}"); }
		}
	}
}
