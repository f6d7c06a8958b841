/*
 * Style keys for status bar areas, sizing grip, status buttons and split buttons, separators and
 * text.
 */
namespace C1.Win.Ribbon
{
    internal enum XStatusBarStyles
    {
        StatusBar,
        NotificationsArea,
        ViewControlsArea,
        AreaSeparator,
        SizingGrip,
        SizingGripArea,
        StatusButton,
        StatusSplit,
        StatusSplitButton,
        StatusSplitDropDown,
        ItemSeparator,
        TextArea,
    }

}
