// Written from its callers (no part holds it): the column picker's list view (296's ColumnPickerListView.ApplyTheme)
// reads the colours and fonts of a theme of the theme library (437_C1WinC1Themes) by path, through ThemeReader.
using System.Drawing;
using C1.Win.C1Themes.Shared;

namespace C1.Win.BrateTra.Theming
{
    internal class C1ThemeProxy
    {
        readonly ThemeReader _reader;

        internal C1ThemeProxy(object theme)
        {
            _reader = new ThemeReader(theme);
        }

        /// <summary>The colour at the path when the theme sets it, else the default.</summary>
        internal Color GetColor(string path, Color defaultValue)
        {
            return _reader.GetColor(path, defaultValue);
        }

        /// <summary>The font at the path when the theme sets it, else the default.</summary>
        internal Font GetFont(string path, Font defaultValue)
        {
            return _reader.GetValue<Font>(path, defaultValue);
        }
    }
}
