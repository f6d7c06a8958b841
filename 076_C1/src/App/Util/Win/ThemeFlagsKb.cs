/*
 * ThemeFlagsKb values numbered from Min at zero to Draw at two.
 */
namespace App.Util.Win
{
    internal enum ThemeFlagsKb
    {
        Min = 0,
        TrueSize,
        Draw
    }
}
