/*
 * Glyph font sizing types numbered from None at zero to Dpi at two.
 */
namespace App.Util.Win
{
    internal enum ThemeGlyphFontSizingType
    {
        None,
        Size,
        Dpi
    }
}
