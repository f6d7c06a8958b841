/*
 * Image placement choices for a chart, stored as int from 0 to 8; the zero default is Hide rather
 * than a position.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_AlignImageEnum : int
    {
        Hide = 0,
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
        Center = 5,
        Scale = 6,
        Stretch = 7,
        Tile = 8,
    }
}
