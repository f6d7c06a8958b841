/*
 * Header parts numbered 1 to 4, HeaderItem first and HeaderSortArrow last.
 */
namespace App.Util.Win
{
    internal enum HeaderParts
    {
        HeaderItem = 1,
        HeaderItemLeft,
        HeaderItemRight,
        HeaderSortArrow
    }
}
