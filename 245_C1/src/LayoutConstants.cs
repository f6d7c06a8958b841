/*
 * Collects layout sizes, delays, steps and numeric bounds as named compile-time constants. It also
 * holds a few static readonly values whose types cannot be const or that need a conversion when
 * the class initializes. None of its members change after initialization.
 */
using System;
using System.Windows.Forms;

// internal definitions
internal static class LayoutConstants
{
    #region Definitions

    internal const Int32 BorderWidth = 8;

    internal const Int32 ButtonWidth = 16;

    internal const Int32 PopupMaxHeight = 40;

    internal const Int32 ListWidth = 100;

    internal const Int32 RowHeight = 30;

    /// <summary>
    /// Padding is a struct, so it cannot be a compile-time constant and is built once as a static
    /// readonly value instead.
    /// </summary>
    internal readonly static Padding DefaultPadding = new Padding(2);

    internal const Int32 OwnerDrawIdLimit = 9998;
    internal const Int32 ArrowPadding = 2;
    internal const Int32 ThinBorder = 2;

    internal const Int32 IconMargin = 8;

    internal const Int32 DropDownButtonSize = 22;

    internal const Int32 ComboBoxHeight = 24;

    internal const Int32 ScrollBarWidth = 25;

    internal const Int32 TextBoxWidth = 100;

    internal const Int32 CalendarMinWidth = 50;

    internal const Int32 PopupDelay = 500;

    internal const Int32 MinPopupWidth = 150;

    internal const Int32 ImageWidth = 100;

    internal const Int32 ToolbarHeight = 29;

    internal const Int32 TooltipWidth = 70;

    internal const Int32 ListBoxWidth = 100;

    /// <summary>
    /// decimal's range, roughly plus or minus 7.9e28, is converted to double once at class
    /// initialization. The conversion rounds to the nearest representable value, so these bounds
    /// are approximate rather than exact decimal limits.
    /// </summary>
    internal readonly static double DecimalMinValueAsDouble = System.Convert.ToDouble(decimal.MinValue);
    internal readonly static double DecimalMaxValueAsDouble = System.Convert.ToDouble(decimal.MaxValue);
    /// <summary>
    /// float keeps only about seven significant digits, so these bounds are rounded more coarsely
    /// than the double versions above.
    /// </summary>
    internal readonly static float DecimalMinValueAsSingle = System.Convert.ToSingle(decimal.MinValue);
    internal readonly static float DecimalMaxValueAsSingle = System.Convert.ToSingle(decimal.MaxValue);

    internal const Int32 CheckBoxSize = 15;

    internal const Int32 RadioButtonSize = 21;

    internal const Int32 SpinnerWidth = 100;

    internal const Int32 NoOffset = 0;
    internal const Int32 TickInterval = 10;

    internal const Int32 ZeroMargin = 0;

    internal const Int32 MenuMinWidth = 102;

    internal const Int32 SingleStep = 1;
    internal const Int32 ArrowWidth = 7;

    internal const Int32 ExpandedWidth = 300;

    internal const Int32 MaskWidth = 80;

    internal const Int32 AutoSuggestDelay = 500;

    internal const Int32 AutoSuggestMinWidth = 150;
    internal const Int32 TimerInterval = 250;

    internal const Int32 CellWidth = 100;
    internal const Int32 PreviewWidth = 120;

    internal const Int32 IndentStep = 10;
    internal const Int32 NoIndent = 0;
    internal const Int32 RepaintDelay = 500;
    internal const Int32 SlideWidth = 150;
    internal const Int32 Increment = 1;
    internal const Int32 SmallStep = 5;
    internal const Int32 NoGap = 0;
    internal const Int32 StripHeight = 22;
    internal const Int32 HeaderHeight = 14;
    internal const Int32 FooterHeight = 20;
    /// <summary>
    /// These decimal values are stored as static readonly fields and are read at run time rather
    /// than inlined at compile time.
    /// </summary>
    internal readonly static decimal UnitValue = 1.0m;
    internal readonly static decimal HundredValue = 100.0m;
    internal readonly static decimal ZeroValue = 0.0m;
    /// <summary>
    /// These limits are Int64, so comparing an Int32 value against them promotes it to a 64-bit
    /// comparison. For example, MillionLimit is 1,000,000 and OneAndHalfMillionLimit is 1,500,000.
    /// </summary>
    internal const Int64 MillionLimit = 1000000;
    internal const Int64 ThreeMillionLimit = 3200000;
    internal const Int64 OneAndHalfMillionLimit = 1500000;
    #endregion
}
