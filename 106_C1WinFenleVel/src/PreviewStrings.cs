// Written from its callers: the preview's string table (the texts of its tool bar tooltips, context menu, margin
// tooltips, view history entries, messages and the preview control's captions), which stands in no part; 155's
// C1.FenleVel.Localization.Strings is the engine's table and holds none of these groups. Callers: 106's FenleVelPane
// partials, C1PrintPreviewControl.generated.cs (its CheckToolTip/CheckText read the tooltips by reflection as public
// static properties), ShowMessage.cs, DocumentHandlers.cs, DocumentHandlerBindingList.cs, ExporterOptions.cs; 109's
// FenleVelPane.cs; 378's FenleVelToolsIntegrator.cs and the pane's scrolling and history code (C1.Win.TalleRen.FenleVelPaneScrollingAndSelection.cs,
// FenleVelPane.ThemeAndSsrs.cs). It stands in the pane's namespace, where every caller finds it before the engine's table that
// most of them also import (several callers import no Localization namespace at all). Each getter looks itself up
// through 266's StringsManager under its nested name (for instance "PreviewAction.ToolTipPrint"): a ResourceManager
// set on this class wins, unless StringsManager.SkipUserResources is on; else the English text given here.
// Partial: the views and designers add their own groups.
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// The preview's localizable strings, grouped by the part of the preview that shows them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static partial class Strings
    {
        private static ResourceManager s_resourceManager;

        /// <summary>
        /// The user's resources, looked up before the built-in texts (StringsManager reads this property by name).
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return s_resourceManager; }
            set { s_resourceManager = value; }
        }


        public static class PreviewAction
        {
            public static string ToolTipFileOpen { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open File"); } }
            public static string ToolTipFileSave { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save File"); } }
            public static string ToolTipPageSetup { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Setup"); } }
            public static string ToolTipPrint { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Print"); } }
            public static string ToolTipReflow { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reflow"); } }
            public static string ToolTipViewSinglePage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Single Page View"); } }
            public static string ToolTipViewContinuous { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Continuous View"); } }
            public static string ToolTipViewFacing { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Pages Facing View"); } }
            public static string ToolTipViewFacingContinuous { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Pages Facing Continuous View"); } }
            public static string ToolTipGoToFirstPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go To First Page"); } }
            public static string ToolTipGoToPrevPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go To Previous Page"); } }
            public static string ToolTipPageNo { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Current Page"); } }
            public static string ToolTipGoToNextPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go To Next Page"); } }
            public static string ToolTipGotoLastPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go To Last Page"); } }
            public static string ToolTipHistoryPrev { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous View"); } }
            public static string ToolTipHistoryNext { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next View"); } }
            public static string ToolTipToolHand { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hand Tool"); } }
            public static string ToolTipToolTextSelect { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text Select Tool"); } }
            public static string ToolTipToolZoomIn { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom In Tool"); } }
            public static string ToolTipToolZoomOut { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom Out Tool"); } }
            public static string ToolTipZoomOut { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom Out"); } }
            public static string ToolTipZoomFactor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom Factor"); } }
            public static string ToolTipZoomIn { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom In"); } }
            public static string ToolTipFind { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find Text"); } }
        }

        public static partial class PreviewPane
        {
            public static string PaneIsBusy { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The preview pane is busy."); } }
            public static string ScrollPageOfPagesFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0} of {1}"); } }
            public static string SaveVisitedDocEventNotDefined { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The visited document storage is User, but no SaveVisitedDocument event handler is attached."); } }
            public static string LoadVisitedDocEventNotDefined { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The visited document storage is User, but no LoadVisitedDocument event handler is attached."); } }
            public static class ContextMenu
            {
                public static string HandTool { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hand Tool"); } }
                public static string SelectTool { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text Select Tool"); } }
                public static string ZoomTool { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom Tool"); } }
                public static string Copy { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Copy"); } }
                public static string SelectAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select All"); } }
                public static string DeselectAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Deselect All"); } }
                public static string ZoomIn { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom In"); } }
                public static string ZoomOut { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom Out"); } }
                public static string Find { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find..."); } }
                public static string Print { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Print..."); } }
            }
        }

        public static class PreviewPaneToolTips
        {
            public static string HideMarginsHorz { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide top and bottom margins"); } }
            public static string HideMarginsVert { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide left and right margins"); } }
            public static string HideMarginsAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide all margins"); } }
            public static string ShowMarginsHorz { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show top and bottom margins"); } }
            public static string ShowMarginsVert { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show left and right margins"); } }
            public static string ShowMarginsAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show all margins"); } }
            public static string DoubleClickToHideMarginsHorz { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to hide top and bottom margins"); } }
            public static string DoubleClickToHideMarginsVert { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to hide left and right margins"); } }
            public static string DoubleClickToHideMarginsAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to hide all margins"); } }
            public static string DoubleClickToShowMarginsHorz { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to show top and bottom margins"); } }
            public static string DoubleClickToShowMarginsVert { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to show left and right margins"); } }
            public static string DoubleClickToShowMarginsAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to show all margins"); } }
            public static string ResizeMarginTop { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag to resize the top margin"); } }
            public static string ResizeMarginBottom { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag to resize the bottom margin"); } }
            public static string ResizeMarginLeft { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag to resize the left margin"); } }
            public static string ResizeMarginRight { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag to resize the right margin"); } }
        }

        public static class History
        {
            public static string DocumentOpen { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open document \"{0}\""); } }
            public static string DocumentOpenNoCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open document"); } }
            public static string UnnamedDocumentCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Document {0}"); } }
            public static string Scroll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll"); } }
            public static string StartPageChange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go to page {0}"); } }
            public static string HyperlinkJump { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Jump to {0}"); } }
            public static string Zoom { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom {0:P0}"); } }
            public static string ZoomMode { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom mode: {0}"); } }
            public static string PageLayout { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page layout: {0}"); } }
            public static string Rows { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rows: {0}"); } }
            public static string Cols { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Columns: {0}"); } }
            public static string ContinuousTrue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Continuous view"); } }
            public static string ContinuousFalse { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Single page view"); } }
            public static string HideMarginsState { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hidden margins: {0}"); } }
            public static string ShowRulers { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rulers: {0}"); } }
            public static string PrinterSettings { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Printer: {0}"); } }
            public static string PrintingLayoutTrue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Printing layout"); } }
            public static string PrintingLayoutFalse { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview layout"); } }
            public static string ShowPrintableAreaTrue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show printable area"); } }
            public static string ShowPrintableAreaFalse { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide printable area"); } }
        }

        public static partial class PrintPreviewControl
        {
            public static string ThumbnailViewCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Thumbnails"); } }
            public static string OutlineViewCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Outline"); } }
            public static string UnknownToolStripItem { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tool strip item is not one of the preview control's items."); } }
            public static string DescriptionItemVisible { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the item is visible."); } }
            public static string DescriptionToolbarVisible { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the tool bar is visible."); } }
        }

        public static class ToolsIntegrator
        {
            public static string LabelPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page"); } }
            public static string OfPagesFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "of {0}"); } }
            public static string ZoomItemActualSize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Actual Size"); } }
            public static string ZoomItemPageWidth { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Width"); } }
            public static string ZoomItemTextWidth { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text Width"); } }
            public static string ZoomItemWholePage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Whole Page"); } }
            public static string ZoomPercentItemFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}%"); } }
            public static string ZoomPercentTextFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0:0.#}%"); } }
        }

        public static partial class TextSearch
        {
            public static string InstancesFoundFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} instance(s) found"); } }
            public static string NoInstancesFound { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No instances found"); } }
        }

        public static class ShowMessage
        {
            public static string MessageCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Message"); } }
            public static string WarningCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Warning"); } }
            public static string ErrorCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error"); } }
            public static string CriticalCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Critical Error"); } }
            public static string ExceptionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "An error occurred:\r\n{0}"); } }
            public static string ExceptionInnerExceptionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "An error occurred:\r\n{0}\r\n{1}"); } }
        }

        public static class DocumentHandler
        {
            public static string CannotAssignPageSettings { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The page settings cannot be changed for this document."); } }
        }

        public static class Export
        {
            public static string OptionsForExporterFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Options of the {0} export."); } }
        }

        public static class Global
        {
            public static string DosNewline { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\r\n"); } }
            public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(none)"); } }
            public static string Unknown { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(unknown)"); } }
        }
    }
}
