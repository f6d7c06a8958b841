namespace C1.Util.Design.Floaties
{
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;
	using C1.Win.Localization;

	/// <summary>
	/// Class containing all strings that require localization.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class FloatiesStrings
	{
		/// <summary>
		/// Gets the string "Open the main menu".
		/// </summary>
		public static string OpenMainMenu
		{
			// The current method is passed as the lookup key, so renaming this property changes
			// which localized entry is found; the English text is the fallback.
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Open the main menu"); }
		}

		/// <summary>
		/// Gets the string "Close the main menu".
		/// </summary>
		public static string CloseMainMenu
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close the main menu"); }
		}

		/// <summary>
		/// Culture to be used for localization.
		/// </summary>
		public static CultureInfo UICulture
		{
			// Localized strings follow the thread's current UI culture, read fresh on every
			// access.
			get { return CultureInfo.CurrentUICulture; }
		}
	}
}
