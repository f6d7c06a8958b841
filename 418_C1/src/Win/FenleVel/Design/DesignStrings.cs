/*
 * Supplies the English default text for the preview designers' status bar messages, tooltips,
 * smart-tag captions, undo descriptions and sample document. Each property getter passes its own
 * accessor, from MethodInfo.GetCurrentMethod(), together with an English text to
 * StringsManager.GetString, and returns whatever that call gives back. Nested static classes group
 * the strings by designer area, and most areas put them in an inner Design class. Names ending in
 * Fmt hold a {0} placeholder, and callers fill it with string.Format. The lookup runs again on
 * every read, because no property stores its result.
 */
using System.Text;
using C1.FenleVel.Localization;
using System.Reflection;

namespace C1.Win.FenleVel.Design
{
    /// <summary>
    /// The class holds only nested static classes of read-only string properties. EditorBrowsable
    /// Never keeps it out of IntelliSense listings, but it stays public and callable.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
    {

        #region Outline Tree
        /// <summary>
        /// Callers reach these strings through the full path, such as
        /// DesignStrings.Outline.Design.StatusText. The Thumbnails and TextSearch groups below
        /// reuse the same three property names, StatusText, AppearanceToolTip and BehaviorToolTip.
        /// </summary>
        public static class Outline
        {
            public static class Design
            {
                /// <summary>
                /// Inside a property getter, MethodInfo.GetCurrentMethod() returns that getter's
                /// own accessor (get_StatusText here). As a result, each property passes
                /// StringsManager a different method, even where names repeat across groups. The
                /// call must stay inline in every getter, because moving it into a shared helper
                /// method would make it return the helper instead.
                /// </summary>
                public static string StatusText { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Outline view"); } }
                public static string AppearanceToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Outline view appearance"); } }
                public static string BehaviorToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Outline view behavior"); } }
            }
        }
        #endregion
        #region Thumbnails
        public static class Thumbnails
        {
            public static class Design
            {
                /// <summary>
                /// The property names match Outline.Design, but the accessors passed belong to the
                /// Thumbnails.Design type, so the two sets stay distinct.
                /// </summary>
                public static string StatusText { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Thumbnail view"); } }
                public static string AppearanceToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Thumbnail view appearance"); } }
                public static string BehaviorToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Thumbnail view behavior"); } }
            }
        }
        #endregion
        #region Text Search
        public static class TextSearch
        {
            public static class Design
            {
                /// <summary>
                /// These are the same three roles as the two groups above, applied here to the text
                /// search panel.
                /// </summary>
                public static string StatusText { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text search panel"); } }
                public static string AppearanceToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text search panel appearance"); } }
                public static string BehaviorToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text search panel behavior"); } }
            }
        }
        #endregion
        #region PrintPreviewControl

        public static class PrintPreviewControl
        {
            public static class Design
            {
                /// <summary>
                /// These are status texts and visibility captions for the parts of a print preview
                /// control; format strings, undo descriptions and floatie tooltips follow below.
                /// </summary>
                public static string InplaceTextEditStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Click to edit text"); } }
                public static string ClickToSwitchToPanelStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Click to switch to this panel"); } }
                public static string ToolBarsVisible { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Toolbars visible"); } }
                public static string NavigationPanelVisible { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Navigation panel visible"); } }
                public static string StatusBarVisible { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Status bar visible"); } }
                public static string NavigationPanelStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview navigation panel"); } }
                public static string StatusBarStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview status bar"); } }
                public static string ToolStripStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview control toolbars"); } }
                /// <summary>
                /// Each Fmt string here takes one argument in {0}.
                /// ToolStripItemGlyphBase.StatusText formats this one with the glyph's
                /// DropDownFormCaption; for example, an unsited ToolStripButton yields "ToolStrip
                /// item 'ToolStripButton'" with the English default.
                /// </summary>
                public static string ToolStripItemStatusFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ToolStrip item '{0}'"); } }
                public static string ToolStripItemButtonStatusFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Click to edit '{0}' item properties"); } }
                public static string ToolBarStatusFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "'{0}' toolbar"); } }
                public static string ToolBarButtonStatusFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Click to edit '{0}' toolbar properties"); } }

                /// <summary>
                /// These take one argument in {0}; for example, formatting
                /// ChangePropertyTransactionFmt with "Visible" gives "Set property 'Visible'".
                /// </summary>
                public static string ChangePropertyTransactionFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Set property '{0}'"); } }
                public static string ChangeComponentTransactionFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Change component '{0}'"); } }
                public static string ChangeToolbarTransactionFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Change toolbar '{0}'"); } }

                /// <summary>
                /// This property and StatusBarToolTip have identical English defaults, but each
                /// still passes its own accessor to StringsManager.
                /// </summary>
                public static string NavigationPanelToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview control layout options"); } }
                public static string StatusBarToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview control layout options"); } }
                public static string ToolbarToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Toolbar options"); } }
                public static string ImageSetToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select preset toolbar images"); } }
                public static string PanelVisibilityToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hide or show preview control panels"); } }
                public static string ToolbarVisibilityToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hide or show toolbars"); } }
                public static string LocalizeToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Localize preview"); } }
                public static string ToolbarsTreeNode { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ToolBars"); } }


                public static string ChangeToolbarsSectionName { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Change preview toolbars"); } }

                /// <summary>
                /// These are the tooltips for the five buttons that ToolStripItemGlyph.MakeFloatie
                /// puts on a toolbar item's floatie, in order: text, image, color, layout and other
                /// properties.
                /// </summary>
                public static string ToolbarTextToolTip { get{ return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit text-related properties");} }
                public static string ToolbarImageToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit image and background image"); } }
                public static string ToolbarColorToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit item colors"); } }
                public static string ToolbarLayoutToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit item layout"); } }
                public static string ToolbarMoreToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit other properties"); } }
            }
        }
        #endregion
        #region PreviewPane

        public static class PreviewPane
        {
            public static class Design
            {
                /// <summary>
                /// These are the captions and descriptions that
                /// PreviewPaneActionList.GetSortedActionItems passes to its three
                /// DesignerActionMethodItem entries.
                /// </summary>
                public static string CreatePreview { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Create preview control"); } }
                public static string CreateToolBars { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Create toolbars"); } }
                public static string CreateStatusBar { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Create status bar"); } }

                public static string CreatePreviewDesc { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Creates an integrated preview control on the form, using the current preview pane and adding navigation panel, toolbars, and status bar."); } }
                public static string CreateToolBarsDesc { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Adds standard preview toolbars to the form, and connects them to the current preview pane."); } }
                public static string CreateStatusBarDesc { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Adds status bar with the status text and progress bar to the form, and connects them to the current preview pane."); } }
                /// <summary>
                /// {0} takes the name of the property that was not found.
                /// </summary>
                public static string PropertyNotFoundFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "FenleVelPaneDesigner: Property {0} not found."); } }
                public static string NotSupportedInControl { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Not supported when the preview pane is part of a C1PrintPreviewControl."); } }

                /// <summary>
                /// This is the header text of the smart-tag section. PreviewPaneActionList uses it
                /// only as display text and groups the items under its own literal category
                /// "Integration".
                /// </summary>
                public static string Integration { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Integration"); } }

                /// <summary>
                /// These are status texts for the individual regions of the preview pane surface:
                /// rulers, margins, padding and page body.
                /// </summary>
                public static string VerticalRulerStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Vertical ruler area"); } }
                public static string HorizontalRulerStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Horizontal ruler area"); } }
                public static string VerticalPageMarginStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Vertical margins"); } }
                public static string HorizontalPageMarginStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Horizontal margins"); } }
                public static string VerticalPagePaddingStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Vertical page padding"); } }
                public static string HorizontalPagePaddingStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Horizontal page padding"); } }
                public static string PageBodyStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page body"); } }

                public static string MarginResizeStatus { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Click and drag to resize the page margin"); } }

                public static string RulerButtonToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Ruler options"); } }
                public static string PageMarginToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Margin options"); } }
                public static string PageGapsToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview area padding options"); } }
                public static string PageBodyToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview pane layout options"); } }
                public static string EnableRulersToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable/disable rulers"); } }
                public static string LayoutAndZoomToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview pane layout and zoom settings"); } }
                public static string BehaviorToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview pane behavior (mouse, keyboard, history settings)"); } }

                public static string MarginsToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hide/show document page margins"); } }
                /// <summary>
                /// The leading and trailing spaces are part of the default text, so they surround
                /// the formatted result; for example, formatting with "X" gives " Options for: X ".
                /// </summary>
                public static string ExportOptionsFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), " Options for: {0} "); } }


                public static string SetPrintOptionsToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Set printing options"); } }
                public static string SetTooltipsToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Set preview pane tooltips"); } }
                public static string SetExportOptionsToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Set export options"); } }
                public static string AppearanceToolTip { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview pane appearance (colors, padding, etc.)"); } }

            }
        }

        #endregion
        #region Sample document
		/// <summary>
		/// Unlike the other groups, this one has no inner Design class, so its strings are read
		/// directly, as in DesignStrings.SampleDocument.PageHeader.
		/// </summary>
		public static class SampleDocument
		{
			public static string Sample { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sample"); } }
			public static string PageHeader { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sample document page header"); } }
			public static string PageFooter { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sample document page footer"); } }
			/// <summary>
			/// This string has no brace placeholder, unlike the Fmt strings around it, so
			/// string.Format would leave its bracketed tokens as plain text.
			/// </summary>
			public static string PageOfPages { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page [PageNo] of [PageCount]"); } }//do not localize - this is a field
			public static string TextOnPageFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sample text on page {0}"); } }

			/// <summary>
			/// Each of these takes a number in {0}; for example, 3 gives "Page 3", "Node 3" and
			/// "Nested node 3" with the English defaults.
			/// </summary>
			public static string PageOutlineFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page {0}"); } }
			public static string TopNodeFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Node {0}"); } }
			public static string NestedNodeFmt { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Nested node {0}"); } }
		}
        #endregion
        #region PreviewDesignerBase
        public static class PreviewDesignerBase
        {
            /// <summary>
            /// This is the caption for the option that switches the designer's on-surface UI on or
            /// off.
            /// </summary>
            public static string EnableDesignerUI { get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable Smart Designer"); } }
        }
        #endregion
    }
}
