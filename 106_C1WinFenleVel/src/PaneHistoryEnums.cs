// Written from their callers: the preview pane's history actions, mouse modes and visited-document storages, which
// stand in no part under C1.Win.FenleVel (107's C1.Win.C1PrintPreview has enums of these names for its own, older
// pane over 016's engine: 6 history flags where this pane needs 21). Callers: the pane's layout sections and history
// (FenleVelPane*.cs, 109's FenleVelPane.cs, 378's LayoutSection in FenleVelPane.ThemeAndSsrs.cs), its document handlers
// (DocumentHandlerBase.cs: the storage kind), the tool bars (378's FenleVelToolsIntegrator.cs: the mouse modes).
using System;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// The user actions whose view states the pane's history saves (<see cref="HistoryOptions.SavedActions"/>), and the
    /// action that made a history item or a visited document. <see cref="Zoom"/> groups the zoom factor's and the zoom
    /// mode's changes (a layout section of only these takes the lighter relayout); <see cref="DocumentAction"/> groups
    /// the actions that make a new document to preview (each becomes a visited document).
    /// </summary>
    [Flags]
    public enum HistorySavedActionsEnum
    {
        /// <summary>No action.</summary>
        None = 0,
        /// <summary>The first shown page changed.</summary>
        StartPageChange = 0x1,
        /// <summary>A hyperlink jumped.</summary>
        HyperlinkJump = 0x2,
        /// <summary>The zoom factor changed.</summary>
        ZoomFactor = 0x4,
        /// <summary>The zoom mode changed.</summary>
        ZoomMode = 0x8,
        /// <summary>The view scrolled.</summary>
        Scroll = 0x10,
        /// <summary>A document was opened.</summary>
        DocumentOpen = 0x20,
        /// <summary>The page layout changed.</summary>
        PageLayout = 0x40,
        /// <summary>Continuous view was switched.</summary>
        Continuous = 0x80,
        /// <summary>The number of page rows changed.</summary>
        Rows = 0x100,
        /// <summary>The number of page columns changed.</summary>
        Cols = 0x200,
        /// <summary>Margins were hidden or shown.</summary>
        HideMarginsState = 0x400,
        /// <summary>Rulers were hidden or shown.</summary>
        ShowRulers = 0x800,
        /// <summary>The printable area was hidden or shown.</summary>
        ShowPrintableArea = 0x1000,
        /// <summary>The printing layout was switched.</summary>
        PrintingLayout = 0x2000,
        /// <summary>The printer changed.</summary>
        PrinterSettings = 0x4000,
        /// <summary>The document's page settings changed (the document is made again).</summary>
        DocumentChangePageSettings = 0x8000,
        /// <summary>The document's margins changed (the document is made again).</summary>
        DocumentChangeMargins = 0x10000,
        /// <summary>The document was reflowed.</summary>
        DocumentReflow = 0x20000,
        /// <summary>Any zoom change.</summary>
        Zoom = ZoomFactor | ZoomMode,
        /// <summary>Any action that makes a new document to preview.</summary>
        DocumentAction = DocumentOpen | DocumentChangePageSettings | DocumentChangeMargins | DocumentReflow,
    }

    /// <summary>What a mouse drag does in the pane.</summary>
    public enum MouseModeEnum
    {
        /// <summary>Nothing.</summary>
        None = 0,
        /// <summary>Drags the pages.</summary>
        Hand = 1,
        /// <summary>Zooms in.</summary>
        Zoom = 2,
        /// <summary>Zooms out.</summary>
        ZoomOut = 3,
        /// <summary>Selects text.</summary>
        Select = 4,
        /// <summary>
        /// The later designers' default (418's PreviewPaneBehaviorForm resets to it): drags the pages, as
        /// <see cref="Hand"/>, this pane's default.
        /// </summary>
        MultiPage = Hand,
    }

    /// <summary>Where a visited document is kept while another one is shown.</summary>
    public enum VisitedDocumentStorageEnum
    {
        /// <summary>In a temporary file.</summary>
        File = 0,
        /// <summary>In memory.</summary>
        Memory = 1,
        /// <summary>By the user, through the pane's SaveVisitedDocument and LoadVisitedDocument events.</summary>
        User = 2,
        /// <summary>The later designers' default (418's PreviewPaneBehaviorForm resets to it): in a temporary file, as <see cref="File"/>.</summary>
        CompressedFileCache = File,
    }
}
