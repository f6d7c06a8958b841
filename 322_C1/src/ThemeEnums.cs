/// <summary>
/// Numbered visual states and parts for themed drawing of title bars, buttons, boxes, menus, tabs,
/// scroll bars, lists and other widgets. Every member has an explicit value of 1 or more, so
/// default(T), which is 0, matches no named member. Most state enums begin Normal 1, Hot 2, Pressed
/// 3; where they go on, Disabled is 4 and Focused 5. Check-style enums instead group four states
/// per check value.
/// </summary>
internal enum ThemeTitleBarState
{
    /// <summary>
    /// Title bars have only Active 1 and Inactive 2, not the hot and pressed set.
    /// </summary>
    Active = 1,
    Inactive = 2,
}

/// <summary>
/// Header, content and command areas share Normal 1, Hot 2 and Pressed 3, with no disabled state.
/// </summary>
internal enum ThemeHeaderAreaState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeContentAreaState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeCommandAreaState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeBackButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeComboBoxState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeDropDownButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeEditState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeHeaderItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeListItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeMenuItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeScrollBarThumbState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeSpinButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeTabItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemePushButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    /// <summary>
    /// Defaulted takes 5 here, the value other button enums give Focused; ThemeCommandLinkState
    /// uses the same layout.
    /// </summary>
    Defaulted = 5,
}

/// <summary>
/// One sequence runs across part kinds 1–5, state-like names 6–10 and theme-state names 11–13, so a
/// value alone does not say which group it belongs to.
/// </summary>
internal enum ButtonPart
{
    PushButton = 1,
    RadioButton = 2,
    CheckBox = 3,
    GroupBox = 4,
    UserButton = 5,
    Checked = 6,
    Hot = 7,
    Normal = 8,
    Pressed = 9,
    Selected = 10,
    ThemeStateHot = 11,
    ThemeStateNormal = 12,
    ThemeStatePressed = 13,
}

/// <summary>
/// Four states per check value: unchecked 1–4 and checked 5–8. Value = 4 × group + offset, so
/// CheckedHot 6 is group 1, offset 2, the same offset as UncheckedHot.
/// </summary>
internal enum ThemeRadioButtonState
{
    UncheckedNormal = 1,
    UncheckedHot = 2,
    UncheckedPressed = 3,
    UncheckedDisabled = 4,
    CheckedNormal = 5,
    CheckedHot = 6,
    CheckedPressed = 7,
    CheckedDisabled = 8,
}

/// <summary>
/// Adds a mixed group 9–12 after the radio layout; MixedPressed = 2 × 4 + 3 = 11.
/// </summary>
internal enum ThemeCheckBoxState
{
    UncheckedNormal = 1,
    UncheckedHot = 2,
    UncheckedPressed = 3,
    UncheckedDisabled = 4,
    CheckedNormal = 5,
    CheckedHot = 6,
    CheckedPressed = 7,
    CheckedDisabled = 8,
    MixedNormal = 9,
    MixedHot = 10,
    MixedPressed = 11,
    MixedDisabled = 12,
}

/// <summary>
/// Only two states, so Disabled is 2 here rather than 4. The separator, focus, selection, pin, size
/// box, resize grip and expand states use the same Normal 1, Disabled 2 pair.
/// </summary>
internal enum ThemeGroupBoxState
{
    Normal = 1,
    Disabled = 2,
}

internal enum ThemeCommandLinkState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Defaulted = 5,
}

internal enum ThemeCaptionButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

/// <summary>
/// Adds Focused 5 and Selected 6 after the usual four.
/// </summary>
internal enum ThemeWindowButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
}

internal enum ThemeTrackBarThumbState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeTreeItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
}

internal enum ThemeExpandoButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

/// <summary>
/// Tooltips, task bands and many list, bar and popup items add Focused 5 after Disabled 4.
/// </summary>
internal enum ThemeToolTipState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeTaskBandState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeProgressBarState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeSplitterState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeStatusPaneState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeGripperState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeSeparatorState
{
    Normal = 1,
    Disabled = 2,
}

internal enum ThemeNavigationButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

/// <summary>
/// Checked variants follow at 7–10 in the order Normal, Hot, Pressed, Disabled, so each is its
/// plain state plus 6: CheckedHot 8 = Hot 2 + 6.
/// </summary>
internal enum ThemeTabState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
    Checked = 7,
    CheckedHot = 8,
    CheckedPressed = 9,
    CheckedDisabled = 10,
}

internal enum ThemeToolBarButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeSplitButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeSplitButtonDropDownState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeMenuBarItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemePopupItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeScrollArrowState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeScrollBarTrackState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeListViewItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

/// <summary>
/// Same layout as ThemeTabState, values 1 through 10.
/// </summary>
internal enum ThemeMenuState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
    Checked = 7,
    CheckedHot = 8,
    CheckedPressed = 9,
    CheckedDisabled = 10,
}

/// <summary>
/// Part enums such as this one, and the rebar, status bar, window, dialog, tree view, progress and
/// track bar parts, hold only Default = 1.
/// </summary>
internal enum ThemeToolBarPart
{
    Default = 1,
}

internal enum ThemeRebarPart
{
    Default = 1,
}

internal enum ThemeStatusBarPart
{
    Default = 1,
}

internal enum ThemeListViewGroupState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeHeaderDropDownState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeExplorerBarItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeLinkState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeTextBoxState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeCalendarCellState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeWindowPart
{
    Default = 1,
}

internal enum ThemeDialogPart
{
    Default = 1,
}

internal enum ThemeCalendarNavigationState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemeChevronState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeFocusState
{
    Normal = 1,
    Disabled = 2,
}

internal enum ThemeSelectionState
{
    Normal = 1,
    Disabled = 2,
}

internal enum ThemeArrowState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemePageButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
}

internal enum ThemePinState
{
    Normal = 1,
    Disabled = 2,
}

internal enum ThemeCloseButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeMinimizeButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeMaximizeButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeRestoreButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeHelpButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeListButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

/// <summary>
/// Same ten-value layout as ThemeTabState.
/// </summary>
internal enum ThemeEditBoxState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
    Checked = 7,
    CheckedHot = 8,
    CheckedPressed = 9,
    CheckedDisabled = 10,
}

/// <summary>
/// Extends the check-box layout with an implicit group 13–16; ImplicitDisabled = 3 × 4 + 4 = 16.
/// </summary>
internal enum ThemeThreeStateCheckBoxState
{
    UncheckedNormal = 1,
    UncheckedHot = 2,
    UncheckedPressed = 3,
    UncheckedDisabled = 4,
    CheckedNormal = 5,
    CheckedHot = 6,
    CheckedPressed = 7,
    CheckedDisabled = 8,
    MixedNormal = 9,
    MixedHot = 10,
    MixedPressed = 11,
    MixedDisabled = 12,
    ImplicitNormal = 13,
    ImplicitHot = 14,
    ImplicitPressed = 15,
    ImplicitDisabled = 16,
}

internal enum ThemeScrollBoxState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeSizeBoxState
{
    Normal = 1,
    Disabled = 2,
}

internal enum ThemeResizeGripState
{
    Normal = 1,
    Disabled = 2,
}

/// <summary>
/// Ends at Checked 7, with no checked variants after it.
/// </summary>
internal enum ThemeComboItemState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
    Checked = 7,
}

internal enum ThemeTreeViewPart
{
    Default = 1,
}

internal enum ThemeTreeGlyphState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

internal enum ThemeProgressPart
{
    Default = 1,
}

internal enum ThemeTrackBarPart
{
    Default = 1,
}

/// <summary>
/// Names the two halves of a spin control, Up 1 and Down 2, rather than states.
/// </summary>
internal enum ThemeSpinPart
{
    Up = 1,
    Down = 2,
}

/// <summary>
/// Matches ThemeRadioButtonState name for name and value for value, so casting one to the other
/// lands on the like-named member.
/// </summary>
internal enum ThemeOptionState
{
    UncheckedNormal = 1,
    UncheckedHot = 2,
    UncheckedPressed = 3,
    UncheckedDisabled = 4,
    CheckedNormal = 5,
    CheckedHot = 6,
    CheckedPressed = 7,
    CheckedDisabled = 8,
}

internal enum ThemeSortArrowState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

/// <summary>
/// Repeats the ThemeTabState layout and adds Defaulted as 11.
/// </summary>
internal enum ThemeListViewState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
    Checked = 7,
    CheckedHot = 8,
    CheckedPressed = 9,
    CheckedDisabled = 10,
    Defaulted = 11,
}

internal enum ThemeMarginState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeBorderState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

/// <summary>
/// Matches ThemeCheckBoxState member for member: unchecked, checked and mixed at 1–4, 5–8 and 9–12.
/// </summary>
internal enum ThemeMenuCheckBoxState
{
    UncheckedNormal = 1,
    UncheckedHot = 2,
    UncheckedPressed = 3,
    UncheckedDisabled = 4,
    CheckedNormal = 5,
    CheckedHot = 6,
    CheckedPressed = 7,
    CheckedDisabled = 8,
    MixedNormal = 9,
    MixedHot = 10,
    MixedPressed = 11,
    MixedDisabled = 12,
}

internal enum ThemeCheckMarkState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeSubMenuState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
}

internal enum ThemeBulletState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeRadioGlyphState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeHotTrackState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeDragState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeDropTargetState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
}

internal enum ThemeExpandState
{
    Normal = 1,
    Disabled = 2,
}

/// <summary>
/// Ends with Selected 6, the same tail as window buttons, tree items and submenus.
/// </summary>
internal enum ThemeTaskDialogState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Focused = 5,
    Selected = 6,
}
