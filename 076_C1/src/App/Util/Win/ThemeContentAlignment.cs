/*
 * Content alignments numbered from zero, so a default value means Left; Right is 2.
 */
namespace App.Util.Win
{
    internal enum ThemeContentAlignment
    {
        Left = 0,
        Center,
        Right
    }
}
