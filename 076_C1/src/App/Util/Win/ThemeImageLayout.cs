/*
 * Image layouts, with Vertical at zero and thus the default, and Horizontal at one.
 */
namespace App.Util.Win
{
    internal enum ThemeImageLayout
    {
        Vertical,
        Horizontal
    }
}
