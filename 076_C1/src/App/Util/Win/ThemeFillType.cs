/*
 * Fill types numbered from Solid at zero to TileImage at four.
 */
namespace App.Util.Win
{
    internal enum ThemeFillType
    {
        Solid = 0,
        VertGradient,
        HorzGradient,
        RadialGradient,
        TileImage
    }
}
