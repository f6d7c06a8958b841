/*
 * Defines the public enumerations the ribbon exposes: layout, button and tab colors, palettes and
 * themes, number, date and time format choices, QAT change actions, ribbon event kinds, and four
 * Style enumerations. No enum gives an underlying type or explicit values, so each is int and
 * numbered from 0 in declaration order. Adding or reordering a member therefore renumbers every
 * member after it, which matters wherever a value is stored or compared as an integer.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.C1Ribbon;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// The first five members match System.Windows.Forms.ImageLayout in name and order (0 to 4), so
    /// a cast maps them directly. TileStretch, 5, has no counterpart there.
    /// </summary>
    public enum BackgroundImageLayout
    {
        None,
        Tile,
        Center,
        Stretch,
        Zoom,
        TileStretch
    }

    /// <summary>
    /// Default is the fifth member, value 4, so default(ColoredButton) and an unassigned field read
    /// as Azure, not Default.
    /// </summary>
    public enum ColoredButton
    {
        Azure,
        Brown,
        Cyan,
        DarkBlue,
        Default,
        Green,
        Olive,
        Orange,
        Purple,
        Rose,
        Rust,
        Violet
    }

    public enum ContextualTabColor
    {
        Blue,
        Cyan,
        Green,
        Orange,
        Red,
        Violet,
        Yellow
    }

    /// <summary>
    /// Default is 0, so an unassigned field of this type reads as Default.
    /// </summary>
    public enum DropDownAlignment
    {
        Default,
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Inherit is 0 and so the default value. Yes is 1 and No is 2, so this is not a bool and must
    /// be compared by member name.
    /// </summary>
    public enum FontPadding
    {
        Inherit,
        Yes,
        No
    }

    public enum Office2007ColorThemes
    {
        Standard,
        Highlight,
        Office,
        GrayScale,
        Apex,
        Aspect,
        Civic,
        Concourse,
        Equity,
        Flow,
        Foundry,
        Median,
        Metro,
        Module,
        Opulent,
        Oriel,
        Origin,
        Paper,
        Solstice,
        Technic,
        Trek,
        Urban,
        Verve
    }

    /// <summary>
    /// Has the same 23 members in the same order as Office2007ColorThemes, so a cast from one to
    /// the other keeps the name; Verve, for example, is 22 in both. A member added to only one of
    /// them breaks this match.
    /// </summary>
    public enum OfficeColorPalette
    {
        Standard,
        Highlight,
        Office,
        GrayScale,
        Apex,
        Aspect,
        Civic,
        Concourse,
        Equity,
        Flow,
        Foundry,
        Median,
        Metro,
        Module,
        Opulent,
        Oriel,
        Origin,
        Paper,
        Solstice,
        Technic,
        Trek,
        Urban,
        Verve
    }

    public enum QatItemAction
    {
        ItemAdded,
        ItemRemoved,
        Reset
    }

    public enum RibbonDateFormat
    {
        ShortDate,
        LongDate,
        MonthDay,
        YearMonth,
        Custom
    }

    /// <summary>
    /// Has 23 event kinds, from CheckedChanged at 0 to ValueChanged at 22. Appending a new kind at
    /// the end keeps the existing numbers.
    /// </summary>
    public enum RibbonEventType
    {
        CheckedChanged,
        Click,
        DoubleClick,
        DialogLauncherClick,
        DropDown,
        DropDownClosed,
        GotFocus,
        LostFocus,
        MouseEnter,
        MouseLeave,
        PressedChanged,
        PressedButtonChanged,
        QatItemsChanged,
        QatPositionChanged,
        SelectedIndexChanged,
        SelectedColorChanged,
        HighlightedIndexChanged,
        SelectTab,
        DeselectTab,
        TextChanged,
        ChangeCommitted,
        ChangeCanceled,
        ValueChanged
    }

    /// <summary>
    /// Custom is last in each format enum: 8 here, 4 in RibbonDateFormat and 2 in RibbonTimeFormat.
    /// Appending after it changes no earlier value, but inserting before it shifts Custom.
    /// </summary>
    public enum RibbonNumberFormat
    {
        Currency,
        Decimal,
        Scientific,
        FixedPoint,
        General,
        Number,
        Percent,
        Hexadecimal,
        Custom
    }

    /// <summary>
    /// Lists the same colors in the same order as ContextualTabColor, shifted by the leading
    /// Default. Blue is 1 here and 0 there, so an integer cast between the two needs an offset of
    /// one.
    /// </summary>
    public enum RibbonTabColor
    {
        Default,
        Blue,
        Cyan,
        Green,
        Orange,
        Red,
        Violet,
        Yellow
    }

    public enum RibbonComboBoxStyle
    {
        DropDown,
        DropDownList
    }

    public enum RibbonTimeFormat
    {
        ShortTime,
        LongTime,
        Custom
    }

    /// <summary>
    /// None is 0 here and in StyleFlag, StyleFont and StyleGlyph, so default(...) of each is None.
    /// TooltipGradient, the last member here, is 38.
    /// </summary>
    public enum StyleConst
    {
        None,
        FormIconOffsetX,
        FormIconOffsetY,
        FormTextOffsetX,
        FormTextOffsetY,
        FormButtonOffsetY,
        FormButtonWidth,
        FormButtonHeight,
        MdiChildButtonWidth,
        FormTitleHeight,
        WatermarkOpacity,
        StatusBarHeight,
        StatusBarAreaSeparatorWidth,
        StatusBarSeparatorWidth,
        SizingGripAreaWidth,
        TabGroupTopLineHeight,
        TabGroupBottomPadding,
        TabAreaHeight,
        ContentAreaHeight,
        GroupButtonBoxSize,
        SmallItemHeight,
        LargeItemHeight,
        CheckBoxSize,
        ItemSeparatorWidth,
        QatItemHeight,
        ProgressBarPadding,
        TrackBarThumbWidth,
        TrackBarThumbHeight,
        TrackBarTickWidth,
        TrackBarTickHeight,
        GripPanelHeight,
        StackScrollButtonHeight,
        ExpandedGalleryHeight,
        ExpandedGalleryPadding,
        GalleryButtonWidth,
        MenuSeparatorLeftPadding,
        LargeMenuSeparatorLeftPadding,
        QatIndent,
        TooltipGradient
    }

    /// <summary>
    /// This is not a [Flags] enum, since values simply run 0 to 11. Combining members with | gives
    /// another member or an unnamed number: TooltipBorder (1) | TooltipShadow (2) is 3, which is
    /// TooltipRoundedCorners.
    /// </summary>
    public enum StyleFlag
    {
        None,
        TooltipBorder,
        TooltipShadow,
        TooltipRoundedCorners,
        TooltipUseFading,
        TextFontPadding,
        AppButtonTextFontPadding,
        TabGroupFontPadding,
        TabTextFontPadding,
        GroupTextFontPadding,
        MenuBoldFontPadding,
        MenuHeaderFontPadding
    }

    public enum StyleFont
    {
        None,
        FormTitle,
        Text,
        AppButtonText,
        TabGroup,
        TabText,
        GroupText,
        MenuBold,
        MenuHeader,
        Tooltip,
        FontSample
    }

    /// <summary>
    /// After None the members are in alphabetical order. Inserting a new glyph in sorted position
    /// renumbers every glyph after it, for example SubmenuArrow, now 27.
    /// </summary>
    public enum StyleGlyph
    {
        None,
        ArrowDown,
        ArrowUp,
        CalendarDropDown,
        CheckMark,
        CloseButton,
        CustomizeQatArrow,
        DialogLauncher,
        GalleryBottomGripper,
        GalleryTopGripper,
        HelpButton,
        MaximizeButton,
        MenuCheckMark,
        MinimizeButton,
        MinusButton,
        NextMonthArrow,
        NextYearArrow,
        PlusButton,
        PopupResizeGripper,
        PrevMonthArrow,
        PrevYearArrow,
        QatChevron,
        RestoreButton,
        SmallArrowDown,
        SmallArrowLeft,
        SmallArrowRight,
        SmallArrowUp,
        SubmenuArrow
    }

    public enum SupportedGroupSizing
    {
        Any,
        TextAlwaysVisible,
        LargeImageOnly
    }

    /// <summary>
    /// Inside this namespace the name resolves to this enum rather than
    /// System.Windows.Forms.TextImageRelation from the using directive. Code that imports both
    /// namespaces must qualify it.
    /// </summary>
    public enum TextImageRelation
    {
        Automatic,
        ImageAboveText,
        ImageBeforeText
    }

    public enum ThemeColor
    {
        Azure,
        Blue,
        Green,
        Orange,
        Orchid,
        Red,
        Teal,
        Violet
    }

    public enum ThemeLightness
    {
        DarkGray,
        LightGray,
        White
    }

    /// <summary>
    /// None is 0 and Automatic is 1, so an unassigned value is None rather than Automatic.
    /// </summary>
    public enum ToolTipGradient
    {
        None,
        Automatic,
        Silver,
        Blue,
        Gold,
        Olive,
        Vista
    }
}
