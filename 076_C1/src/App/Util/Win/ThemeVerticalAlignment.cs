/*
 * Vertical alignments numbered from zero, so a default value means Top.
 */
namespace App.Util.Win
{
    internal enum ThemeVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
