// Written from its caller (106's Design/SampleC1PrintDocument.cs, the sample document the designers preview): the
// sample document's texts in the preview's string table (C1.Win.FenleVel.Strings, PreviewStrings.cs), looked up through
// 266's StringsManager under "SampleDocument.<name>"; the English texts are those of 418's design table
// (DesignStrings.SampleDocument), the later design assembly's copy of the group. Also the designers' Design groups
// (Outline, Thumbnails, TextSearch, PrintPreviewControl, PreviewPane; callers: 106's src/Design and 418's joined
// designers and forms), with the English texts of the same keys in 418's DesignStrings, and About (DesignerUtil).
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.FenleVel
{
    public static partial class Strings
    {
        public static partial class Outline
        {
            public static class Design
            {
                public static string StatusText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Outline view"); } }
                public static string AppearanceToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Outline view appearance"); } }
                public static string BehaviorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Outline view behavior"); } }
            }
        }

        public static partial class Thumbnails
        {
            public static class Design
            {
                public static string StatusText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Thumbnail view"); } }
                public static string AppearanceToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Thumbnail view appearance"); } }
                public static string BehaviorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Thumbnail view behavior"); } }
            }
        }

        public static partial class TextSearch
        {
            public static class Design
            {
                public static string StatusText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text search panel"); } }
                public static string AppearanceToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text search panel appearance"); } }
                public static string BehaviorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text search panel behavior"); } }
            }
        }

        public static partial class PrintPreviewControl
        {
            public static class Design
            {
                public static string InplaceTextEditStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Click to edit text"); } }
                public static string ClickToSwitchToPanelStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Click to switch to this panel"); } }
                public static string ToolBarsVisible { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbars visible"); } }
                public static string NavigationPanelVisible { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Navigation panel visible"); } }
                public static string StatusBarVisible { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Status bar visible"); } }
                public static string ToolStripStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview control toolbars"); } }
                public static string ToolStripItemStatusFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "ToolStrip item '{0}'"); } }
                public static string ChangeToolbarTransactionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change toolbar '{0}'"); } }
                public static string ImageSetToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select preset toolbar images"); } }
                public static string PanelVisibilityToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide or show preview control panels"); } }
                public static string ToolbarVisibilityToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide or show toolbars"); } }
                public static string LocalizeToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Localize preview"); } }
                public static string ToolbarsTreeNode { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "ToolBars"); } }
                public static string ChangeToolbarsSectionName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change preview toolbars"); } }
                public static string ToolbarTextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit text-related properties"); } }
                public static string ToolbarImageToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit image and background image"); } }
                public static string ToolbarColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit item colors"); } }
                public static string ToolbarLayoutToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit item layout"); } }
                public static string ToolbarMoreToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit other properties"); } }
            }
        }

        public static partial class PreviewPane
        {
            public static class Design
            {
                public static string CreatePreview { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create preview control"); } }
                public static string CreateToolBars { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create toolbars"); } }
                public static string CreateStatusBar { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create status bar"); } }
                public static string CreatePreviewDesc { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Creates an integrated preview control on the form, using the current preview pane and adding navigation panel, toolbars, and status bar."); } }
                public static string CreateToolBarsDesc { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adds standard preview toolbars to the form, and connects them to the current preview pane."); } }
                public static string CreateStatusBarDesc { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adds status bar with the status text and progress bar to the form, and connects them to the current preview pane."); } }
                public static string NotSupportedInControl { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Not supported when the preview pane is part of a C1PrintPreviewControl."); } }
                public static string Integration { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Integration"); } }
                public static string VerticalRulerStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Vertical ruler area"); } }
                public static string HorizontalRulerStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Horizontal ruler area"); } }
                public static string VerticalPageMarginStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Vertical margins"); } }
                public static string HorizontalPageMarginStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Horizontal margins"); } }
                public static string VerticalPagePaddingStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Vertical page padding"); } }
                public static string HorizontalPagePaddingStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Horizontal page padding"); } }
                public static string PageBodyStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page body"); } }
                public static string MarginResizeStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Click and drag to resize the page margin"); } }
                public static string EnableRulersToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enable/disable rulers"); } }
                public static string LayoutAndZoomToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview pane layout and zoom settings"); } }
                public static string BehaviorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview pane behavior (mouse, keyboard, history settings)"); } }
                public static string MarginsToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide/show document page margins"); } }
                public static string ExportOptionsFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), " Options for: {0} "); } }
                public static string SetPrintOptionsToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Set printing options"); } }
                public static string SetTooltipsToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Set preview pane tooltips"); } }
                public static string SetExportOptionsToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Set export options"); } }
                public static string AppearanceToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview pane appearance (colors, padding, etc.)"); } }
            }
        }

        public static class About
        {
            // the designers' about smart tag (DesignerUtil.MakeAboutActionList); the English text is the engine's (155's Strings.About)
            public static string AboutFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); } }
        }

        public static class SampleDocument
        {
            public static string Sample { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample"); } }
            public static string PageHeader { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample document page header"); } }
            public static string PageFooter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample document page footer"); } }
            // [PageNo] and [PageCount] stay untranslated: the engine replaces them with the page numbers
            public static string PageOfPages { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page [PageNo] of [PageCount]"); } }
            public static string TextOnPageFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample text on page {0}"); } }
            public static string PageOutlineFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0}"); } }
            public static string TopNodeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Node {0}"); } }
            public static string NestedNodeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Nested node {0}"); } }
        }
    }
}
