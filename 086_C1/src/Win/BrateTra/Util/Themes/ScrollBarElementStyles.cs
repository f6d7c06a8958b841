// Written from its callers (no part holds it): the column picker's list view (296's ColumnPickerListView) gives its
// scroll bar the colours of a theme (StoreScrollBarElementStyles, then ApplyScrollBarElementStyles), or the system
// colours when no theme was stored.
using System.Drawing;
using C1.Framework;
using C1.Win.BrateTra.Theming;

namespace C1.Win.Shared.Themes
{
    internal class ScrollBarElementStyles
    {
        Color _backColor = SystemColors.ScrollBar;
        Color _foreColor = SystemColors.ControlDark;
        Color _borderColor = SystemColors.ControlLight;

        /// <summary>Reads the scroll bar colours of the theme under the path (BackColor, ForeColor, BorderColor).</summary>
        internal void StoreScrollBarElementStyles(object theme, string path)
        {
            var proxy = new C1ThemeProxy(theme);
            _backColor = proxy.GetColor(path + @"\BackColor", _backColor);
            _foreColor = proxy.GetColor(path + @"\ForeColor", _foreColor);
            _borderColor = proxy.GetColor(path + @"\BorderColor", _borderColor);
        }

        /// <summary>Gives the scroll bar's buttons, page areas and thumb a new style with the stored colours.</summary>
        internal void ApplyScrollBarElementStyles(ScrollBarElement scrollBar)
        {
            foreach (Element child in scrollBar.Children)
            {
                child.Style = new Style
                {
                    BackColor = child is ScrollBarElement.ScrollBarThumb ? _foreColor : _backColor,
                    ForeColor = _foreColor,
                    BorderColor = _borderColor
                };
            }
        }
    }
}
