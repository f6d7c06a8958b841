using System;
using System.Drawing;

namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Reads a theme's values for a control's ThemeChanged: the theme object the theme library hands
	/// in (C1.Win.C1Themes.C1Theme) looked up by path, with the caller's default where the theme has
	/// no value. It stood in no part; written from its callers in C1List and C1Combo.
	/// </summary>
	internal class C1ThemeProxy
	{
		private readonly C1Theme _theme;

		public C1ThemeProxy(object theme)
		{
			_theme = (C1Theme)theme;
		}

		/// <summary>The format version of the theme library's themes.</summary>
		public Version FormatVersion
		{
			get { return C1Theme.FormatVersion; }
		}

		public bool HasValue(string path)
		{
			return _theme.HasValue(path);
		}

		public Color GetColor(string path)
		{
			return _theme.GetColor(path);
		}

		public Color GetColor(string path, Color defaultValue)
		{
			return _theme.GetColor(path, defaultValue);
		}

		public bool GetBool(string path)
		{
			return _theme.GetBool(path);
		}

		public bool GetBool(string path, bool defaultValue)
		{
			return _theme.GetBool(path, defaultValue);
		}

		public int GetInt(string path)
		{
			return _theme.GetInt(path);
		}

		public Font GetFont(string path)
		{
			return _theme.GetFont(path);
		}

		public Image GetImage(string path)
		{
			return _theme.GetImage(path);
		}

		public T GetEnum<T>(string path, T defaultValue)
		{
			return _theme.GetEnum<T>(path, defaultValue);
		}

		/// <summary>The name of an enumeration value, or defaultValue where the theme has none.</summary>
		public string GetEnum(string path, string defaultValue)
		{
			return _theme.HasValue(path) ? _theme.GetEnumStr(path) : defaultValue;
		}

		/// <summary>The brush of a background property, or defaultValue where the theme has none.</summary>
		public ThemeBrushBase GetBrush(string path, ThemeBrushBase defaultValue)
		{
			ThemeProp<ThemeBackground> tp = _theme.Children.GetItemByPath(path) as ThemeProp<ThemeBackground>;
			ThemeBackground tb;
			if (tp == null || !tp.TryGetValue(out tb) || tb == null || !tb.Valid)
				return defaultValue;
			return tb.GetBrush() ?? defaultValue;
		}
	}

	/// <summary>
	/// Creates the brush of a theme background for the controls' ThemeChanged. It stood in no part;
	/// written from its callers in C1List.
	/// </summary>
	internal static class ThemeBrushHelper
	{
		public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy tp, string path, ThemeBrushBase defaultValue)
		{
			return tp.GetBrush(path, defaultValue);
		}
	}

	/// <summary>
	/// The theme format versions the list compares with (the framework's ThemeVersions lacks this one):
	/// themes from format 1.1 on give backgrounds as brushes.
	/// </summary>
	internal static class ThemeVersions
	{
		internal static readonly Version NewBackgroundsFormatVersion = new Version(1, 1);
	}
}
