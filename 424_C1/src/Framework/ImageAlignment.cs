/*
 * Byte-sized enums for placing an image at one of nine anchor points, and for clipping,
 * stretching, scaling, tiling or hiding it.
 */
namespace C1.Framework
{
    internal enum ImageAlignment : byte
    {
        LeftTop = 0,
        CenterTop = 1,
        RightTop = 2,
        LeftCenter = 3,
        CenterCenter = 4,
        RightCenter = 5,
        LeftBottom = 6,
        CenterBottom = 7,
        RightBottom = 8,
    }

    internal enum ImageScaling : byte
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
