// Written from its caller (BrateTra.ThemeChanged and UpdateStyleFromTheme): reads the grid's settings from a theme
// of the theme library (437_C1WinC1Themes) by path. The theme is given as a C1Theme, a theme name or a theme file.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.C1Themes.Shared
{
    internal class ThemeReader
    {
        readonly C1Theme _theme;

        public ThemeReader(object theme)
        {
            _theme = theme as C1Theme;
            string name = theme as string;
            if (_theme == null && name != null)
            {
                if (File.Exists(name))
                {
                    _theme = new C1Theme();
                    _theme.Load(name);
                }
                else
                {
                    _theme = C1ThemeController.GetThemeByName(name, true);
                }
            }
            if (_theme == null)
                throw new ArgumentException("Not a theme: " + theme, "theme");
        }

        /// <summary>The theme format the theme was saved in.</summary>
        public Version GetVersion()
        {
            C1ThemeVersion v = _theme.OriginalThemeVersion;
            return v != null ? v.FormatVersion : C1Theme.FormatVersion;
        }

        public bool StyleHasValue(string path)
        {
            return _theme.HasValue(path);
        }

        /// <summary>The value at the path when it is set and of the asked type, else the default.</summary>
        public T GetValue<T>(string path, T defaultValue)
        {
            ThemePropBase prop = _theme.Children.GetItemByPath(path) as ThemePropBase;
            if (prop == null || !prop.HasValue)
                return defaultValue;
            object value = prop.Value;
            if (value is T)
                return (T)value;
            if (typeof(T).IsEnum && value != null)
            {
                try
                {
                    return (T)Enum.Parse(typeof(T), value.ToString(), true);
                }
                catch (ArgumentException)
                {
                    return defaultValue;
                }
            }
            return defaultValue;
        }

        public Color GetColor(string path, Color defaultValue)
        {
            return _theme.GetColor(path, defaultValue);
        }

        public Color GetColorKey(string path)
        {
            return _theme.GetColor(path);
        }

        public Font GetFontKey(string path)
        {
            return _theme.GetFont(path);
        }

        public Image GetImage(string path)
        {
            return _theme.GetImage(path);
        }

        public int GetInt(string path)
        {
            return _theme.GetInt(path);
        }

        public bool GetBool(string path)
        {
            return _theme.GetBool(path);
        }

        public string GetString(string path, string defaultValue)
        {
            return _theme.HasValue(path) ? _theme.GetString(path) : defaultValue;
        }

        public Padding GetPadding(string path)
        {
            return _theme.GetThickness(path);
        }
    }
}
