// The reader of a theme that the calendar's styles take their values through (C1ThemeProxy,
// ThemeBrushHelper, Utils), which no part holds: written from the callers in the calendar's styles
// and themes. The theme handed to ThemeChanged is the theme library's C1Theme; its values are read
// through its own getters.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace C1.Win.C1Themes.Shared
{
    internal class C1ThemeProxy
    {
        /// <summary>Separates the names of a path into the theme's tree.</summary>
        public const string THEME_SEPARATOR = "\\";

        private readonly C1Theme _theme;

        public C1ThemeProxy(object theme)
        {
            _theme = theme as C1Theme;
        }

        public C1Theme Theme
        {
            get { return _theme; }
        }

        public bool HasValue(string path)
        {
            return _theme != null && _theme.HasValue(path);
        }

        public bool GetBool(string path, bool defaultValue)
        {
            return HasValue(path) ? _theme.GetBool(path, defaultValue) : defaultValue;
        }

        public Color GetColor(string path)
        {
            return GetColor(path, Color.Empty);
        }

        public Color GetColor(string path, Color defaultValue)
        {
            return HasValue(path) ? _theme.GetColor(path, defaultValue) : defaultValue;
        }

        public double GetDouble(string path, double defaultValue)
        {
            return HasValue(path) ? _theme.GetDouble(path) : defaultValue;
        }

        public string GetString(string path, string defaultValue)
        {
            return HasValue(path) ? _theme.GetString(path) : defaultValue;
        }

        public Font GetFont(string path, Font defaultValue = null)
        {
            return HasValue(path) ? _theme.GetFont(path, defaultValue) : defaultValue;
        }

        public Image GetImage(string path)
        {
            return GetImage(path, null);
        }

        public Image GetImage(string path, Image defaultValue)
        {
            return HasValue(path) ? _theme.GetImage(path, defaultValue) : defaultValue;
        }

        public Padding GetThickness(string path, Padding defaultValue)
        {
            return HasValue(path) ? _theme.GetThickness(path) : defaultValue;
        }

        /// <summary>The theme keeps an enumeration by its name: the value of that name in T, else defaultValue.</summary>
        public T GetEnum<T>(string path, T defaultValue) where T : struct
        {
            T value;
            return HasValue(path) && Enum.TryParse(_theme.GetEnumStr(path), true, out value) ? value : defaultValue;
        }

        /// <summary>The brush stored under the path, as its text; null when there is none.</summary>
        public string GetBackgroundBrushStr(string path)
        {
            return HasValue(path) ? _theme.GetBackgroundBrushStr(path) : null;
        }
    }

    internal static class ThemeBrushHelper
    {
        /// <summary>The brush of a background in the theme, or defaultValue when the theme has none there.</summary>
        public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy tp, string path, ThemeBrushBase defaultValue)
        {
            string s = tp.GetBackgroundBrushStr(path);
            ThemeBrushBase brush;
            return s != null && ThemeBrushBase.TryDecodeFromString(s, out brush) ? brush : defaultValue;
        }
    }
}

namespace C1.Win.C1Themes.Shared.Utils
{
    internal static class Utils
    {
        /// <summary>The gradient mode of a brush's angle (the theme library's rule).</summary>
        public static int AngleToGradientMode(float angle)
        {
            return (int)C1.Win.C1Themes.Utils.Utils.AngleToGradientMode(angle);
        }
    }
}
