// Written from its callers: the run-time strings of the ribbon (class Strings with MiscStrings and
// WindowButtons) and the localized category and description attributes of its properties stood in no part of
// this namespace (388_C1 holds the older ribbon's). Each string is looked up by its getter's name through the
// framework's StringsManager, with the text its name gives as the fallback; the members are those the built
// files call.
using System;
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.Ribbon.Localization
{
	/// <summary>The ribbon's run-time strings.</summary>
	public static class Strings
	{
		/// <summary>Texts of the ribbon's editors and messages.</summary>
		public static class MiscStrings
		{
			public static string ConfigToolBarItemsCE
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Configuration ToolBar Items Collection Editor"); }
			}

			public static string MustBeGreaterOrEqual
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Value of '{0}' is not valid for '{1}'. '{1}' must be greater than or equal to {2}."); }
			}

			public static string MustBeLessOrEqual
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Value of '{0}' is not valid for '{1}'. '{1}' must be less than or equal to {2}."); }
			}

			public static string ValueMustBePositive
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "'{0}' must be positive."); }
			}
		}

		/// <summary>Tool tips of the window buttons the ribbon shows for a maximized MDI child.</summary>
		public static class WindowButtons
		{
			public static string MinimizeWindow
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Minimize Window"); }
			}

			public static string RestoreWindow
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Restore Window"); }
			}

			public static string Close
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close"); }
			}
		}
	}

	/// <summary>The category of a ribbon property, looked up in <see cref="Strings"/>.</summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName)
			: base(typeof(Strings), categoryName)
		{
		}

		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(Strings), key, categoryName)
		{
		}
	}

	/// <summary>The description of a ribbon property, looked up in <see cref="Strings"/>.</summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(Strings), key, description)
		{
		}
	}
}
