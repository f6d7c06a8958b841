/*
 * Image scaling modes stored as int from Clip (0) to Hide (7), with three tile-stretch variants at
 * 4 to 6.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ImageScaling : int
    {
        Clip = 0,
        Stretch = 1,
        Scale = 2,
        Tile = 3,
        TileStretch = 4,
        TileStretchHorizontal = 5,
        TileStretchVertical = 6,
        Hide = 7,
    }
}
