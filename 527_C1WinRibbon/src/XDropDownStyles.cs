/*
 * Style keys for drop-down parts: scroll bar pieces, combo grip panels, combo items and their
 * cells, and panels.
 */
namespace C1.Win.Ribbon
{
    internal enum XDropDownStyles
    {
        ScrollArrow,
        ScrollBar,
        ScrollBarButton,
        ScrollBarThumb,
        ScrollBarPage,
        ComboGripPanel,
        ComboGripTopPanel,
        ComboGripHandle,
        ComboItem,
        ComboItemText,
        OptionalImageCell,
        ComboLabelCell,
        ComboLabel2Cell,
        Panel,
        PanelSeparator,
    }
}
