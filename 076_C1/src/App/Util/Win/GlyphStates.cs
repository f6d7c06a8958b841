/*
 * Glyph states with Closed at 1 and Opened at 2.
 */
namespace App.Util.Win
{
    internal enum GlyphStates
    {
        Closed = 1,
        Opened
    }
}
