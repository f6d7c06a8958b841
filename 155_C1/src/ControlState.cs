// In no part: the state flags of 519's styled controls (StyledControl, the styled radio button and combo box),
// written from the controls that set them and the drawers (Drawers.cs) that map them to visual-style states; the
// XPS writer's border shapes.
using System;

/// <summary>What a styled control is doing now, as flags the drawers read.</summary>
[Flags]
internal enum ControlState
{
    None = 0,
    /// <summary>The mouse is over the control.</summary>
    Mouse = 0x1,
    /// <summary>The drawers' name for the mouse-over state (the visual styles' "hot").</summary>
    Hot = Mouse,
    Pressed = 0x2,
    Focused = 0x4,
    Disabled = 0x8,
    ReadOnly = 0x10,
    /// <summary>The button is the form's default button.</summary>
    Default = 0x20,
    Checked = 0x40,
    Unchecked = 0x80,
    Indeterminate = 0x100,
}

// The visual-style part states the drawers (519's Drawers.cs) map ControlState to and pass, cast to int, to the
// theme calls (IsBackgroundPartiallyTransparent, DrawThemeBackground): the state ids of the Windows theme classes
// EDIT, COMBOBOX and BUTTON.

/// <summary>The states of the EDIT class's text part.</summary>
internal enum EditState
{
    Normal = 1,
    Hot = 2,
    Selected = 3,
    Disabled = 4,
    Focused = 5,
    ReadOnly = 6,
}

/// <summary>The states of the COMBOBOX class's drop-down button.</summary>
internal enum ComboBoxState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
}

/// <summary>The states of the BUTTON class's push button.</summary>
internal enum ButtonState
{
    Normal = 1,
    Hot = 2,
    Pressed = 3,
    Disabled = 4,
    Defaulted = 5,
}

/// <summary>The states of the BUTTON class's check box.</summary>
internal enum CheckBoxState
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

/// <summary>The states of the BUTTON class's radio button.</summary>
internal enum RadioState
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

/// <summary>The outline the XPS writer (519's XPS_RenderFragment.cs) draws for a fragment's borders: none, the
/// full rectangle, a half (one side open), or a corner (two adjacent sides).</summary>
internal enum BorderShape
{
    None,
    Full,
    HalfTop,
    HalfRight,
    HalfBottom,
    HalfLeft,
    TopLeft,
    TopRight,
    BottomRight,
    BottomLeft,
}
