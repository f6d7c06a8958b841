/*
 * Glyph types numbered from None at zero to FontGlyph at two.
 */
namespace App.Util.Win
{
    internal enum ThemeGlyphType
    {
        None,
        ImageGlyph,
        FontGlyph
    }
}
