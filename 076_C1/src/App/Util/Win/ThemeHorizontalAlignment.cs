/*
 * Horizontal alignments numbered from zero, so a default value means Left.
 */
namespace App.Util.Win
{
    using System.Drawing.Design;

    internal enum ThemeHorizontalAlignment
    {
        Left,
        Center,
        Right
    }
}
