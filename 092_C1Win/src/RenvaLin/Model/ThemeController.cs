// Reads the values a theme gives the Gantt view, written from its caller (RenvaLin.ThemesAndConverters.cs, ThemeChanged and
// ApplyThemeProperties); no part declares it. The theme is the C1Theme (437_C1WinC1Themes) the theme
// controller hands to IC1ThemeControl.ThemeChanged; a missing path, or one without a value, gives the default.
using System;
using System.Drawing;
using C1.Win.C1Themes;

namespace C1.Win.RenvaLin
{
	internal class ThemeController
	{
		readonly C1Theme _theme;

		public ThemeController(object theme)
		{
			_theme = (C1Theme)theme;
		}

		/// <summary>Whether the theme has a value at the path.</summary>
		public bool Contains(string path)
		{
			return _theme.HasValue(path);
		}

		public Color GetColor(string path, Color defaultValue)
		{
			return _theme.GetColor(path, defaultValue);
		}

		/// <summary>The font at the path, or null when the theme has none.</summary>
		public Font GetFont(string path)
		{
			return _theme.GetFont(path, null);
		}

		/// <summary>An enumeration, integer or Boolean value at the path; the default when there is none or it does not
		/// read as a T.</summary>
		public T GetValue<T>(string path, T defaultValue)
		{
			if (!_theme.HasValue(path))
				return defaultValue;
			Type type = typeof(T);
			if (type.IsEnum)
			{
				string text = _theme.GetEnumStr(path);
				foreach (string name in Enum.GetNames(type))
					if (string.Equals(name, text, StringComparison.OrdinalIgnoreCase))
						return (T)Enum.Parse(type, name);
				return defaultValue;
			}
			if (type == typeof(int))
				return (T)(object)_theme.GetInt(path, (int)(object)defaultValue);
			if (type == typeof(bool))
				return (T)(object)_theme.GetBool(path, (bool)(object)defaultValue);
			return defaultValue;
		}
	}
}
