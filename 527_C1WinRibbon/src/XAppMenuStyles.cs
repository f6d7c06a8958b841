/*
 * Style keys for application menu parts and, in a second enum, for backstage view parts.
 */
namespace C1.Win.Ribbon
{
    internal enum XAppMenuStyles
    {
        AppMenu,
        AppMenuArea,
        AppButton,
        AppPaneButton,
        AppButtonText,
        AppButtonHotText,
        AppButtonImage,
        AppMenuTopArea,
        AppMenuMiddleArea,
        AppMenuLeftRightPane,
        AppMenuVerticalBorder,
        AppMenuItemSeparator,
        AppMenuBottomArea,
        AppMenuBottomPane,
        BottomButton,
        ListItem,
        ListItemSeparator,
        ListItemHeaderLabel,
        ListItemLabel,
        ListItemButton,

    }
    /// <summary>
    /// Default Folder application menu styles.
    /// </summary>
    internal enum XBackStageViewStyles
    {
        BackstageView,
        TopArea,
        LeftPane,
        RightPane,
        ItemSeparator,
        /// <summary>
        /// Same name as in XAppMenuStyles but a distinct value: AppButton is 5 here and 2 there, so
        /// a cast between the enums does not match by name.
        /// </summary>
        AppButton,
        AppPaneButton,
        AppButtonText,
        AppButtonImage,
    }
}
