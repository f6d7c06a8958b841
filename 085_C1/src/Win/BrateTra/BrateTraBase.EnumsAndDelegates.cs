/*
 * Declares the grid's public vocabulary: event-handler delegates, plain enums that pick one mode
 * or kind, and [Flags] enums whose members are bits meant to be combined with bitwise OR and
 * tested with AND. None of these types holds state or runs logic. Other code stores, compares and
 * combines the numbers, so renumbering a member changes the meaning of any value already held as a
 * number.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Util.BaseControls;
using System.Resources;

namespace C1.Win.BrateTra
{
    #region
    #region
    /// <summary>
    /// Each delegate follows the (object sender, EventArgs-derived e) pattern. The second parameter
    /// fixes which event-args type a handler receives.
    /// </summary>
    public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);
    public delegate void GetErrorInfoEventHandler(object sender, GetErrorInfoEventArgs e);
    public delegate void GridChangedEventHandler(object sender, GridChangedEventArgs e);
    public delegate void GridErrorEventHandler(object sender, GridErrorEventArgs e);
    public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);
    public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);
    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    /// <summary>
    /// This delegate's name differs from its argument type: it takes ToolTipEventArgs, not a
    /// RowCol-named type.
    /// </summary>
    public delegate void RowColToolTipEventHandler(object sender, ToolTipEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
    public delegate void SubtotalEventHandler(object sender, SubtotalEventArgs e);
    public delegate void UnboundValueEventHandler(object sender, UnboundValueEventArgs e);
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
    /// <summary>
    /// Being internal, this delegate can only be used inside the assembly, unlike the public
    /// handlers above.
    /// </summary>
    internal delegate void ItemEventHandler(object sender, CheckStateChangedEventArgs e);
    [Flags]
    public enum DrawCellFlags
    {
        /// <summary>
        /// All is 0xff, eight bits, but only three parts are named (together 0x7). A test such as
        /// (flags &amp; All) == All therefore fails for Background | Border | Content, while (All
        /// &amp; Content) == Content holds.
        /// </summary>
        All = 0xff,
        Background = 0x1,
        Border = 0x2,
        Content = 0x4
    }
    public enum ConditionOperator
    {
        None = 0,
        Equals = 1,
        NotEquals = 2,
        GreaterThan = 3,
        LessThan = 4,
        GreaterThanOrEqualTo = 5,
        LessThanOrEqualTo = 6,
        Contains = 7,
        DoesNotContain = 8,
        BeginsWith = 9,
        EndsWith = 10
    }
    /// <summary>
    /// Members are listed out of numeric order. default(DisplayEnum) is TextOnly (0), not None (4).
    /// </summary>
    public enum DisplayEnum
    {
        ImageOnly = 1,
        None = 4,
        Overlay = 2,
        Stack = 3,
        TextOnly = 0
    }
    public enum DrawModeEnum
    {
        Normal = 0,
        OwnerDraw = 1
    }
    public enum DropModeEnum
    {
        Automatic = 2,
        Manual = 1,
        None = 0
    }
    /// <summary>
    /// Manual is 0, so an unset DragModeEnum value means Manual.
    /// </summary>
    public enum DragModeEnum
    {
        Automatic = 1,
        AutomaticCopy = 2,
        AutomaticMove = 3,
        Manual = 0
    }
    /// <summary>
    /// This enum is not [Flags], yet DataAndAllHeaders (3) equals DataAndColumnHeaders |
    /// DataAndRowHeaders (1 | 2) as a number. Disabled sits after them at 4.
    /// </summary>
    public enum ClipboardCopyModeEnum
    {
        DataOnly = 0,
        DataAndColumnHeaders = 1,
        DataAndRowHeaders = 2,
        DataAndAllHeaders = 3,
        Disabled = 4
    }
    [Flags]
    public enum EditFlags
    {
        None = 0x0,
        AutoSearch = 0x1,
        CycleOnDoubleClick = 0x2,
        MultiCheck = 0x4,
        UseNumericEditor = 0x8,
        DelayedCommit = 0x10,
        ExitOnLeftRightKeys = 0x20,
        EditOnRequest = 0x40,
        /// <summary>
        /// All is built from the other members and comes to 0x7F. Any new flag must be added here
        /// as well, or All will not include it.
        /// </summary>
        All = AutoSearch | CycleOnDoubleClick | MultiCheck | UseNumericEditor | DelayedCommit | ExitOnLeftRightKeys | EditOnRequest
    }
    /// <summary>
    /// EditorBrowsable(Never) hides this enum from editor completion lists; code can still use it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum MoveCursorEnum
    {
        CellDown = 4,
        CellLeft = 5,
        CellNext = 2,
        CellPrev = 1,
        CellRight = 6,
        CellUp = 3,
        /// <summary>
        /// 0xc is 12, placing EndDown between HomeUp (11) and HomeLeft (13).
        /// </summary>
        EndDown = 0xc,
        EndRight = 14,
        HomeLeft = 13,
        HomeUp = 11,
        None = 0,
        PageDown = 8,
        PageLeft = 9,
        PageRight = 10,
        PageUp = 7
    }
    [Flags]
    public enum FileFlags
    {
        AsDisplayed = 8,
        IncludeFixedCells = 1,
        /// <summary>
        /// IncludeMergedRanges is 0x30, the union of LoadMergedRanges and SaveMergedRanges. C#
        /// permits it to name members declared below it. Setting it turns on both merged-range bits
        /// at once.
        /// </summary>
        IncludeMergedRanges = LoadMergedRanges | SaveMergedRanges,
        LoadMergedRanges = 0x20,
        NoFreezing = 0x40,
        /// <summary>
        /// None is 0, so HasFlag(None) is true for any value. Test for it with equality instead.
        /// </summary>
        None = 0x0,
        OpenXml = 0x80,
        SaveMergedRanges = 0x10,
        SelectedRowsOnly = 4,
        VisibleOnly = 2,
        Outline = 0x100,
        ExcludeEmptyRows = 0x200,
        // joined from 090's FileFlags (the import/export version): the exporter (374) honours them
        /// <summary>
        /// Only data in selected ranges are exported.
        /// </summary>
        SelectedRangesOnly = 0x400,
        /// <summary>
        /// Export and import only the grid data, without data related to row/column size, position, visibility, merged ranges, frozen rows etc.
        /// </summary>
        DataOnly = 0x800
    }
    /// <summary>
    /// TextComma is 0 and is therefore the default format. Excel is 3.
    /// </summary>
    public enum FileFormatEnum
    {
        Excel = 3,
        TextComma = 0,
        TextCustom = 2,
        TextTab = 1
    }
    public enum FocusRectEnum
    {
        Heavy = 2,
        Inset = 5,
        Light = 1,
        None = 0,
        Raised = 4,
        Solid = 3
    }
    public enum GlyphEnum
    {
        Ascending = 0,
        Descending = 1,
        Checked = 2,
        Unchecked = 3,
        Grayed = 4,
        Collapsed = 5,
        Expanded = 6,
        DBCursor = 7,
        DBAdd = 8,
        ErrorInfo = 9,
        FilterEditor = 10,
        FilteredColumn = 11
    }
    /// <summary>
    /// Values run consecutively from 0 to 23, so each kind of change maps to a distinct integer.
    /// </summary>
    public enum GridChangedTypeEnum
    {
        None = 0,
        GridChanged = 1,
        LayoutChanged = 2,
        StyleChanged = 3,
        StyleApplied = 4,
        RepaintGrid = 5,
        RepaintCell = 6,
        RepaintRange = 7,
        Update = 8,
        BeforeCollapse = 9,
        AfterCollapse = 10,
        EnsureVisible = 11,
        Select = 12,
        RowMoved = 13,
        RowAdded = 14,
        RowRemoved = 15,
        RowSelected = 16,
        ColMoved = 17,
        ColAdded = 18,
        ColRemoved = 19,
        ColSelected = 20,
        BeforeSelChange = 21,
        AfterSelChange = 22,
        CellChanged = 23
    }
    public enum HighLightEnum
    {
        Never = 0,
        Always = 1,
        WithFocus = 2
    }
    public enum HitTestTypeEnum
    {
        None = 0,
        Cell = 1,
        ColumnHeader = 2,
        ColumnResize = 3,
        ColumnFreeze = 4,
        RowHeader = 5,
        RowResize = 6,
        RowFreeze = 7,
        Checkbox = 8,
        EditButton = 9,
        OutlineBar = 10,
        OutlineTree = 11,
        FilterIcon = 12
    }
    public enum KeyActionEnum
    {
        None = 0,
        MoveDown = 1,
        MoveAcross = 2,
        MoveAcrossOut = 3
    }
    public enum NodeMoveEnum
    {
        In = 0,
        Out = 1,
        Up = 2,
        Down = 3,
        First = 4,
        Last = 5,
        ChildOf = 6
    }
    public enum NodeTypeEnum
    {
        Root = 0,
        Parent = 1,
        FirstChild = 2,
        LastChild = 3,
        FirstSibling = 4,
        LastSibling = 5,
        NextSibling = 6,
        PreviousSibling = 7
    }
    public enum SubtotalPositionEnum
    {
        AboveData = 0,
        BelowData = 1
    }
    /// <summary>
    /// ActualSize is 0, so it is not a bit. It means that neither FitToPageWidth (1) nor FitToPage
    /// (2) is set, and HasFlag(ActualSize) is always true. Nothing in the enum stops both fitting
    /// bits from being set together (3).
    /// </summary>
    [Flags]
    public enum PrintGridFlags
    {
        ActualSize = 0,
        FitToPage = 2,
        FitToPageWidth = 1,
        ShowHighlight = 0x20,
        ShowPageSetupDialog = 4,
        ExtendLastCol = 0x40,
        ShowPreviewDialog = 0x10,
        ShowPrintDialog = 8
    }
    /// <summary>
    /// Each option occupies its own bit, so None (0) can only be detected by equality.
    /// </summary>
    [Flags]
    public enum ScrollFlags
    {
        AlwaysVisible = 1,
        DelayedScroll = 4,
        None = 0,
        ScrollByRowColumn = 2,
        ShowScrollTips = 8
    }
    /// <summary>
    /// Default is 0, so an unset SelectionModeEnum value is Default rather than Cell (1).
    /// </summary>
    public enum SelectionModeEnum
    {
        Cell = 1,
        CellRange = 2,
        Column = 5,
        ColumnRange = 6,
        Default = 0,
        ListBox = 7,
        Row = 3,
        RowRange = 4
    }
    public enum ShowButtonsEnum
    {
        Always = 2,
        WhenEditing = 0,
        WithFocus = 1
    }
    /// <summary>
    /// Auto is 0 and is the default. None is 1, so an unset value does not mean None.
    /// </summary>
    public enum ShowThemedHeadersEnum
    {
        Auto = 0,
        Both = 4,
        Columns = 3,
        None = 1,
        Rows = 2
    }
    /// <summary>
    /// Ascending and Descending are separate bits, so a single value can carry both. The enum
    /// itself does not rule that out.
    /// </summary>
    [Flags]
    public enum SortFlags
    {
        None = 0x0,
        Ascending = 0x1,
        Descending = 0x2,
        AsDisplayed = 0x4,
        IgnoreCase = 0x8,
        UseColSort = 0x10,
    }
    /// <summary>
    /// Every named element has its own bit, from 0x1 up to 0x400000 (23 bits). All is 0xffffff (24
    /// bits), so it also sets 0x800000, which no member names.
    /// </summary>
    [Flags]
    public enum StyleElementFlags
    {
        None = 0x0,
        Font = 0x1,
        BackColor = 0x2,
        ForeColor = 0x4,
        Margins = 0x8,
        Border = 0x10,
        TextAlign = 0x20,
        TextEffect = 0x40,
        ImageAlign = 0x80,
        ImageSpacing = 0x100,
        Trimming = 0x200,
        WordWrap = 0x400,
        Display = 0x800,
        Format = 0x1000,
        EditMask = 0x2000,
        ComboList = 0x4000,
        ImageMap = 0x8000,
        DataType = 0x10000,
        DataMap = 0x20000,
        TextDirection = 0x40000,
        Editor = 0x80000,
        UserData = 0x100000,
        BackgroundImage = 0x200000,
        BackgroundImageLayout = 0x400000,
        /// <summary>
        /// Because All has that unnamed bit, testing a combination of every named element for
        /// equality with All gives false.
        /// </summary>
        All = 0xffffff
    }
    public enum TextDirectionEnum
    {
        Down = 2,
        Normal = 0,
        Up = 1
    }
    public enum TextEffectEnum
    {
        Flat = 0,
        Raised = 1,
        Inset = 2
    }
    public enum VisualStyle
    {
        Custom = 0,
        System = 1,
        Office2007Blue = 2,
        Office2007Silver = 3,
        Office2007Black = 4,
        Office2010Blue = 5,
        Office2010Silver = 6,
        Office2010Black = 7,
    }
    /// <summary>
    /// The underlying type is short, so only 16 bits are available. Members are named only by their
    /// bit value, from 0x1 to 0x400, and can be combined.
    /// </summary>
    [Flags]
    internal enum GridOptionFlags : short
    {
        None = 0x0,
        Flag1 = 0x1,
        Flag2 = 0x2,
        Flag4 = 0x4,
        Flag8 = 0x8,
        Flag16 = 0x10,
        Flag32 = 0x20,
        Flag64 = 0x40,
        Flag128 = 0x80,
        Flag256 = 0x100,
        Flag512 = 0x200,
        Flag1024 = 0x400
    }
    #endregion
    #endregion
}
