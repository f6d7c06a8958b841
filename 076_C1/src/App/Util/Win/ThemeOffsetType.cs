/*
 * Offset anchors numbered from zero in declared order; TopLeft is the default, MiddleRight is 7
 * and BelowLastButton is 13.
 */
namespace App.Util.Win
{
    internal enum ThemeOffsetType
    {
        TopLeft,
        TopRight,
        TopMiddle,
        BottomLeft,
        BottomRight,
        BottomMiddle,
        MiddleLeft,
        MiddleRight,
        LeftOfCaption,
        RightOfCaption,
        LeftOfLastButton,
        RightOfLastButton,
        AboveLastButton,
        BelowLastButton
    }
}
