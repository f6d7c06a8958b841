/*
 * Declares the option enumerations used by the library's controls for layout, docking, dragging,
 * selection, tabs, masks, validation and zoom. Most are plain sequential values starting at zero.
 * A few use a byte backing type, explicit bit values or a start at one.
 */
using System;

namespace C1.WPF
{
    public enum Anchor
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3,
        Center = 4,
    }

    public enum AutoScrollMode
    {
        Vertical = 0,
        Both = 1,
        None = 2,
    }

    public enum AutoSizeMode
    {
        GrowAndShrink = 0,
        GrowOnly = 1,
        GrowHorizontally = 2,
    }

    /// <summary>
    /// Stored as a byte; AfterAndBefore is 3, the bitwise OR of After (1) and Before (2), though no
    /// Flags attribute is declared.
    /// </summary>
    public enum BreakLine : byte
    {
        None = 0,
        After = 1,
        Before = 2,
        AfterAndBefore = 3,
    }

    /// <summary>
    /// Absolute is the only member, so it is also the default value.
    /// </summary>
    public enum BrushBuilderExtrapolationMethod
    {
        Absolute = 0,
    }

    public enum C1ComboBoxSelectionMode
    {
        Single = 0,
        Multiple = 1,
    }

    internal enum C1DragDirection
    {
        Vertical = 0,
        Horizontal = 1,
        Diagonal = 2,
        None = 3,
    }

    /// <summary>
    /// Byte-backed with values 1, 2, 4, 8 and 16; TranslateXY is 3, which equals TranslateX |
    /// TranslateY. No member has the value 0, which is default(C1DragHelperMode).
    /// </summary>
    public enum C1DragHelperMode : byte
    {
        TranslateX = 1,
        TranslateY = 2,
        TranslateXY = 3,
        Inertia = 4,
        TranslateRailX = 8,
        TranslateRailY = 16,
    }

    public enum C1ExpandDirection
    {
        Down = 0,
        Up = 1,
        Left = 2,
        Right = 3,
    }

    public enum C1ListBoxItemState
    {
        Preview = 0,
        Full = 1,
    }

    public enum C1MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 2,
        YesNo = 3,
    }

    public enum C1MessageBoxIcon
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Information = 3,
        Question = 4,
    }

    public enum C1PointerDeviceType
    {
        Mouse = 0,
        Touch = 1,
        Pen = 2,
    }

    public enum C1SelectionMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
        Extended = 3,
    }

    public enum C1TabItemCloseOptions
    {
        None = 0,
        InEachTab = 1,
        GlobalClose = 2,
    }

    public enum C1TabItemShape
    {
        Rectangle = 0,
        Rounded = 1,
        Sloped = 2,
        Ribbon = 3,
    }

    /// <summary>
    /// Numbering starts at 1, so the type's default value 0 matches no named member.
    /// </summary>
    public enum C1TabPanelOverlapDirection
    {
        Right = 1,
        Left = 2,
        RightLeftFromSelected = 3,
    }

    public enum C1WindowState
    {
        Floating = 0,
        Maximized = 1,
        Minimized = 2,
    }

    public enum C1ZoomUnitType
    {
        Fixed = 0,
        Fill = 1,
        OneItem = 2,
    }

    public enum Condition
    {
        StartWith = 0,
        Contains = 1,
    }

    /// <summary>
    /// Byte-backed; Left is 0 and therefore the default.
    /// </summary>
    public enum Dock : byte
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
    }

    /// <summary>
    /// Uses the same names and numbers as DropAction.
    /// </summary>
    public enum DragDropEffect
    {
        None = 0,
        Move = 1,
        Copy = 2,
    }

    public enum DropAction
    {
        None = 0,
        Move = 1,
        Copy = 2,
    }

    public enum DropDownDirection
    {
        BelowOrAbove = 0,
        AboveOrBelow = 1,
        ForceBelow = 2,
        ForceAbove = 3,
    }

    public enum ExpandMode
    {
        Single = 0,
        Multiple = 1,
    }

    /// <summary>
    /// Internal, unlike most of the enums here.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum HighLightMode
    {
        HighLightAll = 0,
        HighLightFirst = 1,
        HighLightLast = 2,
    }

    internal enum ItemPosition
    {
        Normal = 0,
        Exclusive = 1,
        Root = 2,
        Last = 3,
    }

    public enum MaskFormat
    {
        IncludePrompt = 0,
        IncludeLiterals = 1,
        IncludePromptAndLiterals = 2,
        ExcludePromptAndLiterals = 3,
    }

    public enum PinMode
    {
        Unpinned = 0,
        Pinned = 1,
    }

    public enum RangeSliderScrollBehavior
    {
        None = 0,
        Thumb = 1,
        Range = 2,
    }

    public enum RangeValidationMode
    {
        Always = 0,
        AlwaysTruncate = 1,
        OnLostFocus = 2,
    }

    internal enum ScrollingDirection
    {
        None = 0,
        Up = 1,
        Down = 2,
    }

    public enum SelectOnFocusCondition
    {
        Never = 0,
        Always = 1,
        OnDefaultSelection = 2,
    }

    /// <summary>
    /// A Flags enum where All is 3, the OR of Header (1) and Icon (2); None (0) is the empty set.
    /// </summary>
    [Flags]
    public enum SelectedItemOptions
    {
        None = 0,
        Header = 1,
        Icon = 2,
        All = 3,
    }

    public enum UnselectedContentMode
    {
        Default = 0,
        OutsideVisualTree = 1,
        Collapsed = 2,
    }

    public enum ValidationState
    {
        Valid = 0,
        InvalidFocused = 1,
        InvalidUnfocused = 2,
    }

    public enum ZoomMode
    {
        Disabled = 0,
        Enabled = 1,
    }
}
