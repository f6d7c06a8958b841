/*
 * Ways to draw a background picture, stored as int; the zero default is Center, not Stretch.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundPictureDrawModeEnum : int
    {
        Center = 0,
        Stretch = 1,
        Tile = 2,
        Fill = 3,
    }
}
