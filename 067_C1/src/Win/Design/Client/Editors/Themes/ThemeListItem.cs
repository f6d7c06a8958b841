#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ThemeListItem' is unsupported on: 'ios', 'maccatalyst', 'tvos'
namespace C1.Win.Design.Client.Editors.Themes
{
	/// <summary>
	/// Represents a theme instance in a list of themes.
	/// </summary>
	[System.Runtime.Versioning.UnsupportedOSPlatform("ios")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("maccatalyst")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("tvos")]
	internal class ThemeListItem
	{
		/// <summary>
		/// When no caption is given, Caption stays null; only ThemeName is always set.
		/// </summary>
		public ThemeListItem(string name, string? caption = null)
		{
			ThemeName = name;
			Caption = caption;
		}

		/// <summary>
		/// Gets friendly name to display.
		/// </summary>
		public string? Caption { get; }

		/// <summary>
		/// Gets the theme name.
		/// </summary>
		public string ThemeName { get; }
	}
}
