// Written from their callers: the preview pane's enumerations, which stand in no part. Callers: 106's FenleVelPane
// partials (.cs, .2-.6), C1PrintPreviewControl.generated.cs, DocumentHandler*.cs, Design/*.cs; 109's FenleVelPane.cs
// (the pane's public properties); 378's FenleVelToolsIntegrator.cs, Util.cs (RubberPainter) and the pane's scrolling,
// margin resizer and ruler code (C1.Win.TalleRen.FenleVelPaneScrollingAndSelection.cs, FenleVelPane.ThemeAndSsrs.cs, FenleVelPane.HistoryEventArgs.cs). Each enum holds the members its
// callers name; flags are single bits with the combinations the callers test.
using System;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// The preview actions offered by the pane's context menu and the preview control's tool bars
    /// (AvailablePreviewActions); a tool bar's action is one of the groups.
    /// </summary>
    [Flags]
    public enum FenleVelActionFlags
    {
        None = 0,
        FileOpen = 0x00000001,
        FileSave = 0x00000002,
        PageSetup = 0x00000004,
        Print = 0x00000008,
        Reflow = 0x00000010,
        PageSingle = 0x00000020,
        PageContinuous = 0x00000040,
        PageFacing = 0x00000080,
        PageFacingContinuous = 0x00000100,
        GoFirst = 0x00000200,
        GoPrev = 0x00000400,
        GoPage = 0x00000800,
        GoNext = 0x00001000,
        GoLast = 0x00002000,
        HistoryPrev = 0x00004000,
        HistoryNext = 0x00008000,
        HandTool = 0x00010000,
        SelectTextTool = 0x00020000,
        ZoomInTool = 0x00040000,
        ZoomOutTool = 0x00080000,
        ZoomOut = 0x00100000,
        ZoomFactor = 0x00200000,
        ZoomIn = 0x00400000,
        Find = 0x00800000,

        /// <summary>The File tool bar: open, save, page setup, print, reflow.</summary>
        File = FileOpen | FileSave | PageSetup | Print | Reflow,
        /// <summary>The Page View tool bar: the four page layouts.</summary>
        PageView = PageSingle | PageContinuous | PageFacing | PageFacingContinuous,
        /// <summary>The Navigation tool bar: page moves and the view history.</summary>
        Navigation = GoFirst | GoPrev | GoPage | GoNext | GoLast | HistoryPrev | HistoryNext,
        /// <summary>The Zoom tool bar: the zoom tools, zoom in/out and the zoom factor.</summary>
        Zoom = ZoomInTool | ZoomOutTool | ZoomOut | ZoomFactor | ZoomIn,
        /// <summary>The Text tool bar: the hand and text select tools and find.</summary>
        Text = HandTool | SelectTextTool | Find,
        All = File | PageView | Navigation | Zoom | Text,
    }

    /// <summary>
    /// A single preview action: a tool bar item's Tag names one as "FenleVelActionEnum.Name".
    /// </summary>
    public enum FenleVelActionEnum
    {
        None = 0,
        FileOpen,
        FileSave,
        PageSetup,
        Print,
        Reflow,
        PrintLayout,
        PageSingle,
        PageContinuous,
        PageFacing,
        PageFacingContinuous,
        GoFirst,
        GoPrev,
        GoPageLabel,
        GoPageNumber,
        GoPageCount,
        GoNext,
        GoLast,
        HistoryPrev,
        HistoryNext,
        HandTool,
        SelectTextTool,
        ZoomInTool,
        ZoomOutTool,
        ZoomOut,
        ZoomFactor,
        ZoomIn,
        Find,
        SearchText,
        SearchNext,
        SearchPrevious,
        MatchCase,
        MatchWholeWord,
        CloseSearch,
        NavigationPane,
        Parameters,
        Stop,
    }

    /// <summary>Which page margins are hidden (HideMargins, HideMarginsState).</summary>
    [Flags]
    public enum HideMarginsFlags
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        All = Horizontal | Vertical,
        // the later designer's names (418's FenleVelPaneDesigner adds one PageMarginGlyph for each; the glyph reads
        // Vertical as the left and right margins, any other value as the top and bottom ones)
        Top = Horizontal,
        Bottom = Vertical,
    }

    /// <summary>Which rulers the pane shows.</summary>
    [Flags]
    public enum ShowRulersFlags
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        All = Horizontal | Vertical,
        /// <summary>The later designers' spelling of <see cref="Horizontal"/> (418's PreviewPaneBehaviorForm).</summary>
        Horzontal = Horizontal,
    }

    /// <summary>How the pane sets its zoom factor: by hand, or fitted to the page or its text.</summary>
    public enum ZoomModeEnum
    {
        Custom,
        ActualSize,
        PageWidth,
        TextWidth,
        WholePage,
    }

    /// <summary>How pages stand side by side in the pane.</summary>
    public enum PageLayoutEnum
    {
        Normal,
        Facing,
        Continuous,
        Custom,
    }

    /// <summary>
    /// A page margin the user drags. Left and Right carry the Vertical bit: they are vertical lines, measured
    /// with the horizontal DPI (the document handlers test <c>(index &amp; Vertical) != 0</c>).
    /// </summary>
    [Flags]
    public enum MarginIndexEnum
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Vertical = 4,
        Left = Vertical | 8,
        Right = Vertical | 16,
    }

    /// <summary>What the cursor offers over the rulers and margins (the pane's tooltip and cursor choice).</summary>
    public enum CursorOpEnum
    {
        None,
        MagnifyPlus,
        HideShowMargins,
        HideMarginsHorz,
        HideMarginsVert,
        HideMarginsAll,
        ShowMarginsHorz,
        ShowMarginsVert,
        ShowMarginsAll,
        ResizeMargins,
        ResizeMarginVert,
        ResizeMarginTop,
        ResizeMarginBottom,
        ResizeMarginLeft,
        ResizeMarginRight,
    }

    /// <summary>The mouse operation in progress in the pane.</summary>
    public enum MouseOpEnum
    {
        None,
        Pan,
        Drag,
        Select,
        ZoomIn,
        ZoomOut,
        MarginResize,
        /// <summary>The later designers' name of <see cref="MarginResize"/> (418's FenleVelPaneDesigner).</summary>
        PageMarginResize = MarginResize,
    }

    /// <summary>The direction of an automatic pan (the pan marker's arrows); the corners are two bits.</summary>
    [Flags]
    public enum WorldDirectionFlags
    {
        None = 0,
        North = 1,
        East = 2,
        South = 4,
        West = 8,
        NorthEast = North | East,
        SouthEast = South | East,
        SouthWest = South | West,
        NorthWest = North | West,
    }

    /// <summary>How the pane's page list changed (PagesChangeEventArgs).</summary>
    public enum PagesChangeTypeEnum
    {
        Reset,
        PageAdded,
        PageAppended,
        PageChanged,
        PageDeleted,
        PageMoved,
    }

    /// <summary>Whether the pane may reach the printers (the pane's static PrinterAccess).</summary>
    public enum PrinterAccessEnum
    {
        None,
        Default,
        Restricted,
    }

    /// <summary>A step of a rubber-band line or frame drawn over the pane (the margin resize line, the zoom rectangle).</summary>
    public enum RubberDrawOp
    {
        Start,
        Begin,
        Draw,
        Erase,
        End,
    }

    /// <summary>Whether the preview control searches text through its tool bar or its text search panel.</summary>
    public enum TextSearchUIStyle
    {
        ToolBar,
        Panel,
    }
}

namespace C1.Win.FenleVel.Design
{
    /// <summary>What the pane tells its designer while it is designed (DesignEventArgs).</summary>
    public enum DesignEventIdEnum
    {
        DocumentPageSettingsChanging,
        DocumentPageSettingsChanged,
        DocumentOperationStarted,
        DocumentOperationFinished,
    }
}
