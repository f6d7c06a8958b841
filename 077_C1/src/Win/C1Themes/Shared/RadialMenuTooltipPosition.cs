/*
 * Byte-backed tooltip side; None (0) is the default, then Left, Top, Right and Bottom in clockwise
 * order.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum RadialMenuTooltipPosition : byte
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4
    }
}
