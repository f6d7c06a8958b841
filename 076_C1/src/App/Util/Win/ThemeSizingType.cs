/*
 * Sizing types numbered from zero, so TrueSize is the default and Tile is 2.
 */
namespace App.Util.Win
{
    internal enum ThemeSizingType
    {
        TrueSize,
        Stretch,
        Tile
    }
}
