/*
 * Tree view parts numbered from one, TreeItem at 1 through Branch at 3.
 */
namespace App.Util.Win
{
    internal enum TreeViewParts
    {
        TreeItem = 1,
        Glyph,
        Branch
    }
}
