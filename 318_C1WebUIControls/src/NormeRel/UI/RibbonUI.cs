/*
 * Builds the server-side control tree for a ribbon-style rich text editor: an outer container
 * holding a header of ribbon tabs, a body with a splitter that hosts a design view and a source
 * view, and a footer with a path selector and a view-mode toolbar. Create is the entry point; it
 * builds the container, then the header, body and footer, and returns the result. Each builder
 * reads width, height, visual style settings, ClientID and mode flags from the editor passed to
 * the constructor. Toolbars, groups, drop-downs and buttons come from small factory methods that
 * apply shared CSS classes, visual style settings and image resources. In design mode the header
 * becomes a static tab strip showing only the Format groups, icons are always gif, and no context
 * menu is added.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using C1.Web.UI.Controls;
using C1.Web.UI.Controls.C1Splitter;
using C1.Web.UI.Controls.C1TabControl;
using C1.Web.UI.Controls.C1ToolBar;
using C1.Web.UI.Controls.C1TabStrip;
using C1.Web.UI.Controls.C1MultiPage;

namespace C1.Web.UI.Controls.NormeRel.UI
{
    using C1ToolBar = C1.Web.UI.Controls.C1ToolBar.C1ToolBar;
    using C1Splitter = C1.Web.UI.Controls.C1Splitter.C1Splitter;
    using C1TabControl = C1.Web.UI.Controls.C1TabControl.C1TabControl;
    using C1TabStrip = C1.Web.UI.Controls.C1TabStrip.C1TabStrip;

    /// <summary>
    /// Keeps no built controls between calls; each Create call returns a new tree for the caller to
    /// place. The only mutable state is the one-shot _renderDesignCss flag, so only the first
    /// toolbar this instance builds receives true.
    /// </summary>
    internal class RibbonUI
    {
        #region #Constants
        /// <summary>
        /// CSS class names used by CreateContextMenu and CreateMenuItem. The list-item position
        /// classes are always combined with C1ListItem, and each item class is combined with
        /// C1TextNode on the item's inner span.
        /// </summary>
        const string CONST_CSS_CONTEXTMENU = "C1ContextMenu";
        const string CONST_CSS_LIST = "C1List";
        const string CONST_CSS_LISTITEM = "C1ListItem";
        /// <summary>
        /// Given only to the first context-menu entry, Cut.
        /// </summary>
        const string CONST_CSS_FIRSTLISTITEM = "C1FirstListItem";
        /// <summary>
        /// Given to the second and fourth entries, Copy and Remove hyperlink, so every other row
        /// carries it.
        /// </summary>
        const string CONST_CSS_ALTERNATINGLISTITEM = "C1AlternatingListItem";
        /// <summary>
        /// Given only to the sixth and final entry, TagInspector.
        /// </summary>
        const string CONST_CSS_LASTLISTITEM = "C1LastListItem";
        const string CONST_CSS_LINK = "C1Link";
        const string CONST_CSS_TEXTNODE = "C1TextNode";
        const string CONST_CSS_CUTMENUITEM = "C1CutItem";
        const string CONST_CSS_COPYMENUITEM = "C1CopyItem";
        const string CONST_CSS_PASTEMENUITEM = "C1PasteItem";
        const string CONST_CSS_TAGINSPECTORMENUITEM = "C1TagInspectorItem";
        const string CONST_CSS_REMOVELINKITEM = "C1RemoveLinkItem";
        const string CONST_CSS_EDITLINKITEM = "C1EditLinkItem";
        /// <summary>
        /// Server ID of the hidden context-menu div. The word list inside it gets an explicit id
        /// built from the editor's ClientID instead.
        /// </summary>
        const string CONST_ID_CONTEXTMENU = "ContextMenu";
        #endregion
        #region #Fields
        /// <summary>
        /// The owning editor. It supplies sizes, visual style settings, ClientID, Enabled,
        /// EditorMode, ShowPathSelector and image URLs to every builder, and it is never
        /// reassigned.
        /// </summary>
        readonly NormeRel _editor;
        /// <summary>
        /// When true, builders produce static design-time markup: a tab strip instead of a tab
        /// control, gif icons, and no context menu. The current request is never read on this path.
        /// </summary>
        readonly bool _isDesignMode;
        /// <summary>
        /// Starts true and is cleared by the first GetToolbar call. In both modes the header is
        /// built before the footer and its first group is Action, so the Save toolbar is the only
        /// toolbar that gets true.
        /// </summary>
        bool _renderDesignCss = true;
        #endregion

        #region #ctor
        /// <summary>
        /// Stores the editor and design flag. Nothing is built until Create runs, so editor
        /// properties are read at that later point.
        /// </summary>
        internal RibbonUI(NormeRel editor, bool isDesign)
        {
            this._editor = editor;
            this._isDesignMode = isDesign;
        }
        #endregion

        /// <summary>
        /// Assembles the layout top to bottom. The vertical budget is a 100px header, the body
        /// height from GetBodyPanelHeight, and a 60px footer. These add up to the editor height
        /// whenever that height is over 160.
        /// </summary>
        internal System.Web.UI.Control Create()
        {
            // The container comes first and, at runtime, already holds the context menu. The
            // header, body and footer are then appended after it, in that order.
            System.Web.UI.Control container = CreateContainer();
            // The header is built before the footer, so its first toolbar takes the
            // _renderDesignCss flag rather than the footer's mode toolbar.
            HtmlGenericControl toolbar = GetToolbarPanel();
            HtmlGenericControl body = GetBodyPanel();
            HtmlGenericControl footer = GetFooterPanel();
            // The append order sets the render order: the header div goes above the body div,
            // which goes above the footer div.
            container.Controls.Add(toolbar);
            container.Controls.Add(body);
            container.Controls.Add(footer);
            return container;
        }

        /// <summary>
        /// Creates a toolbar with the settings all toolbars share. A negative width leaves Width at
        /// its default, and every call in this class passes -1 through the two-argument overload.
        /// </summary>
        private C1ToolBar GetToolbar(string id, string css, int width)
        {
            // The first argument is the current one-shot flag. The same string literal is passed
            // to the C1TabControl built in GetToolbarPanel.
            C1ToolBar tab = new C1ToolBar(_renderDesignCss, "ttZzKzJ5mwNr/IihpBl2pA==");
            // Cleared only after the constructor has read it, so the toolbar being built still
            // gets true and every later toolbar gets false.
            _renderDesignCss = false;
            tab.Dock = C1.Web.UI.Dock.None;
            // Toolbars follow the editor's visual style. The style path and embedded flag are
            // copied only when the editor turns embedded styles off; otherwise the toolbar keeps
            // its own values.
            tab.VisualStyle = _editor.VisualStyle;
            tab.ID = id;
            // Appends the class after a space instead of replacing it. For example, the save
            // toolbar ends with whatever class the toolbar started with followed by "
            // NormeRel-SaveT".
            tab.CssClass += " " + css;

            // Zero is accepted as a real width, because the check is >= 0 and not > 0.
            if (width >= 0)
            {
                tab.Width = new Unit(width, UnitType.Pixel);
            }

            if (!_editor.UseEmbeddedVisualStyles)
            {
                tab.VisualStylePath = _editor.VisualStylePath;
                tab.UseEmbeddedVisualStyles = false;
            }

            return tab;
        }

        /// <summary>
        /// Builds the footer strip, whose id is the editor ClientID plus "_Footer". It stacks the
        /// path selector above a C1Modes div, and that div holds a right-floated toolbar with the
        /// view, word-wrap and full-screen buttons.
        /// </summary>
        private System.Web.UI.HtmlControls.HtmlGenericControl GetFooterPanel()
        {
            System.Web.UI.HtmlControls.HtmlGenericControl div = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            // Unit.ToString yields the CSS text, so a 600-pixel editor width becomes "600px".
            div.Style[HtmlTextWriterStyle.Width] = _editor.Width.ToString();
            // These 60px must match the 60 that GetBodyPanelHeight subtracts for the footer, or
            // the body and footer will not fill the editor height exactly.
            div.Style[HtmlTextWriterStyle.Height] = "60px";
            div.Style[HtmlTextWriterStyle.Overflow] = "hidden";
            div.Style[HtmlTextWriterStyle.Display] = "block";
            div.Attributes.Add("class", "NormeRelFooterContainer");
            div.Attributes.Add("id", _editor.ClientID + "_Footer");


            // The path selector comes first, so it renders above the mode toolbar inside the
            // footer.
            div.Controls.Add(CreatePathSelector());

            System.Web.UI.HtmlControls.HtmlGenericControl content = new System.Web.UI.HtmlControls.HtmlGenericControl("div");

            // The C1Modes div is given the editor width explicitly only in design mode. At runtime
            // its width is left to CSS.
            if (_isDesignMode)
            {
                content.Style[HtmlTextWriterStyle.Width] = _editor.Width.ToString();
            }
            content.Attributes.Add("class", "C1Modes");
            div.Controls.Add(content);

            // Floated right so the mode buttons sit against the right edge of the C1Modes div.
            C1ToolBar mode = GetToolbar("modes", "NormeRel-ModeSwitchT");
            mode.Style["float"] = "right";

            // GetC1ToolbarGroup always sets SelectionMode to None, so SelectionMode.One must be
            // assigned afterwards to make the three view buttons mutually exclusive.
            C1ToolBarGroup group = GetC1ToolbarGroup("Modes Group", "NormeRel-ModeSwitch-ModesG");
            group.SelectionMode = SelectionMode.One;

            // Each view button takes its CommandName from the EditorModeButton value, and its Name
            // is set to the same text, for example "DesignView".
            C1ToolBarButton b = GetToolbarButton("", "DesignView", "", TextImageRelation.TextBeforeImage, "wysiwyg_mode.gif", EditorModeButton.DesignView.ToString(), IconType.WysiwygMode);
            b.Name = "DesignView";
            group.Items.Add(b);
            b = GetToolbarButton("", "SourceView", "", TextImageRelation.TextBeforeImage, "source_mode.gif", EditorModeButton.SourceView.ToString(), IconType.SourceMode);
            b.Name = "SourceView";
            group.Items.Add(b);
            b = GetToolbarButton("", "SplitView", "", TextImageRelation.TextBeforeImage, "split_mode.gif", EditorModeButton.SplitView.ToString(), IconType.SplitMode);
            b.Name = "SplitView";
            group.Items.Add(b);
            mode.Items.Add(group);

            // Word wrap sits outside the view group, so it is not part of the exclusive selection.
            // It starts disabled, and nothing in this class enables it.
            b = GetToolbarButton("", "WordWrap", "NormeRel-ModeSwitch-WordWrap", TextImageRelation.TextBeforeImage, "wrap.gif", EditorModeButton.WordWrap.ToString(), IconType.Wrap);
            b.Name = "WordWrap";
            b.Enabled = false;
            mode.Items.Add(b);

            // The separator divides the word-wrap button from the full-screen button on the same
            // toolbar.
            C1ToolBarSeparator separator = new C1ToolBarSeparator();

            mode.Items.Add(separator);

            // Full screen uses a CommonButton command and, unlike the view buttons, is given no
            // Name.
            b = GetToolbarButton("", "FullScreen", "NormeRel-ModeSwitch-FullScreen", TextImageRelation.TextBeforeImage, "fullscreen.gif", CommonButton.FullScreen.ToString(), IconType.Fullscreen);

            mode.Items.Add(b);
            content.Controls.Add(mode);

            return div;
        }

        /// <summary>
        /// Builds the body div, whose id is the editor ClientID plus "_Content". It is as wide as
        /// the editor, its height is the space left after the header and footer, and it holds the
        /// splitter.
        /// </summary>
        private System.Web.UI.HtmlControls.HtmlGenericControl GetBodyPanel()
        {
            System.Web.UI.HtmlControls.HtmlGenericControl div = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            div.Attributes.Add("id", _editor.ClientID + "_Content");
            div.Attributes.Add("class", "NormeRelContentContainer");

            // Hidden overflow clips the splitter to the computed height rather than letting it
            // grow the editor.
            div.Style[HtmlTextWriterStyle.Overflow] = "hidden";
            div.Style[HtmlTextWriterStyle.Display] = "block";
            div.Style[HtmlTextWriterStyle.Width] = _editor.Width.ToString();
            // The computed height is a plain integer, so "px" is appended. A 500px editor gives
            // "340px".
            div.Style[HtmlTextWriterStyle.Height] = GetBodyPanelHeight() + "px";

            div.Controls.Add(CreateSplitter());
            return div;
        }

        /// <summary>
        /// Builds the splitter with the design view template in Panel1 and the source view template
        /// in Panel2, neither with scroll bars. The initial split and enabled state depend on the
        /// editor's EditorMode.
        /// </summary>
        private System.Web.UI.Control CreateSplitter()
        {
            C1Splitter splitter = new C1Splitter();
            splitter.VisualStyle = _editor.VisualStyle;
            // Same rule as in GetToolbar: the style path and embedded flag are copied only when
            // the editor opts out of embedded styles.
            if (!_editor.UseEmbeddedVisualStyles)
            {
                splitter.VisualStylePath = _editor.VisualStylePath;
                splitter.UseEmbeddedVisualStyles = false;
            }            splitter.ID = "Splitter";
            // The width comes from the editor. The height comes from the same helper as the body
            // div, so the splitter fills that div exactly.
            splitter.Width = this._editor.Width;
            splitter.Height = Unit.Pixel(GetBodyPanelHeight());
            splitter.Orientation = Orientation.Horizontal;
            splitter.SplitterStyle = C1.Web.UI.Controls.C1Splitter.SplitterStyle.None;
            // Both view templates receive the same editor and design flag as this builder.
            splitter.Panel1.ContentTemplate = new NormeRelDesignView(this._editor, this._isDesignMode);
            splitter.Panel1.ScrollBars = ScrollBars.None;
            splitter.Panel2.ContentTemplate = new NormeRelSourceView(this._editor, this._isDesignMode);
            splitter.Panel2.ScrollBars = ScrollBars.None;

            // Added to support different modes at design time
            switch (_editor.EditorMode)
            {
                // WYSIWYG sets the splitter distance to the full splitter height, for example 340
                // for a 500px editor, and disables the splitter.
                case EditorMode.WYSIWYG:
                    splitter.SplitterDistance = System.Convert.ToInt32(splitter.Height.Value);
                    splitter.Enabled = false;
                    break;
                // Code collapses Panel1, which holds the design view. SplitterDistance and Enabled
                // are left at their defaults.
                case EditorMode.Code:
                    splitter.Panel1.Collapsed = true;
                    break;
                // Split uses integer halving of the height: 340 gives 170, and an odd 341 also
                // gives 170.
                case EditorMode.Split:
                    splitter.SplitterDistance = System.Convert.ToInt32(splitter.Height.Value) / 2;
                    splitter.Enabled = true;
                    break;
            }

            return splitter;
        }

        /// <summary>
        /// Shared by GetBodyPanel and CreateSplitter, so the body div and the splitter always agree
        /// on their height.
        /// </summary>
        private int GetBodyPanelHeight()
        {
            // The height left for the body is the editor height minus the 100px header and the
            // 60px footer. For example, 500 gives 340. An editor 160px tall or less gives zero.
            // Only the numeric Value of the Unit is used, so the unit type is
            // ignored.
            int bodyPanelHeight = System.Convert.ToInt32(this._editor.Height.Value) - 100 - 60 ;
            // Clamping keeps negative values out of both the CSS and the splitter. A 120px editor
            // gives -40, which becomes 0.
            return Math.Max(0, bodyPanelHeight);
        }

        /// <summary>
        /// Builds the 22px path-selector panel with small top and left margins. It can show a
        /// static placeholder, stay empty, or be hidden, depending on the mode and
        /// ShowPathSelector.
        /// </summary>
        private System.Web.UI.Control CreatePathSelector()
        {
            System.Web.UI.WebControls.Panel panel = new Panel();

            panel.ID = "PathSelector";
            panel.CssClass = "C1PathSelector";
            panel.Width = _editor.Width;
            panel.Height = Unit.Pixel(22);
            panel.Style.Add(HtmlTextWriterStyle.MarginTop, "3px");
            panel.Style.Add(HtmlTextWriterStyle.MarginLeft, "2px");

            // In design mode, a static "body" label appears only when ShowPathSelector is true.
            // When it is false the empty panel stays visible and still takes its space.
            if (this._isDesignMode)
            {
                if (_editor.ShowPathSelector)
                {
                    Literal designPathText = new Literal();
                    // The placeholder is fixed markup with inline styles. It is the same for every
                    // document and is not derived from any content.
                    designPathText.Text = "<span style=\"BORDER: #383838 1px solid; margin: 0px 2px 0px 2px; BACKGROUND-COLOR: white; font-family:Arial; font-size:12px;\">&nbsp;body&nbsp;</span>";
                    panel.Controls.Add(designPathText);
                }
            }
            else
            {
                // At runtime the panel is always rendered empty. When it is turned off it is
                // hidden with visibility rather than display, so it keeps its 22px of layout space
                // in the footer.
                if (!_editor.ShowPathSelector)
                {
                    panel.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
                }
            }

            return panel;
        }

        /// <summary>
        /// Toolbar header.
        /// </summary>
        private System.Web.UI.HtmlControls.HtmlGenericControl GetToolbarPanel()
        {
            // The header div's id is the editor ClientID plus "_Header".
            System.Web.UI.HtmlControls.HtmlGenericControl div = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            div.Attributes.Add("id", _editor.ClientID + "_Header");
            div.Attributes.Add("class", "C1RichToolbarContainer");
            div.Style[HtmlTextWriterStyle.Overflow] = "hidden";
            // These 100px must match the 100 that GetBodyPanelHeight subtracts for the header.
            // Hidden overflow clips any ribbon content taller than that.
            div.Style[HtmlTextWriterStyle.Height] = "100px";
            div.Style[HtmlTextWriterStyle.Width] = this._editor.Width.ToString();


            // At runtime the header is an interactive tab control with two pages of ribbon groups.
            // In design mode it is a static tab strip with only the Format groups beneath it.
            if (!_isDesignMode)
            {
                // The tab control gets the same string literal as every toolbar from GetToolbar.
                C1TabControl tab = new C1TabControl("ttZzKzJ5mwNr/IihpBl2pA==");
                // Only the runtime tab control follows the editor's Enabled value; the design-time
                // strip does not set it.
                tab.Enabled = this._editor.Enabled;
                tab.ID = "tabs";
                tab.VisualStyle = _editor.VisualStyle;
                if (!_editor.UseEmbeddedVisualStyles)
                {
                    tab.VisualStylePath = _editor.VisualStylePath;
                    tab.UseEmbeddedVisualStyles = false;
                }

                // This fixes the world's shortest double click right action, setting it to None means that
                // there's no tab change animation.
                tab.Animation = PageSwitchEffect.None;

                // The Format page holds the Action, Font, Paragraph and Review groups in that
                // order. Its content element is fixed at 1000px wide, and the page itself hides
                // overflow.
                C1.Web.UI.Controls.C1TabControl.C1TabPage pageOne = new C1.Web.UI.Controls.C1TabControl.C1TabPage();
                pageOne.ID = "formatPage";
                pageOne.Text = "Format";
                pageOne.Style[HtmlTextWriterStyle.Overflow] = "hidden";
                pageOne.ContentElementAttributes.CssStyle[HtmlTextWriterStyle.Width] = "1000px";
                pageOne.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Action));
                pageOne.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Font));
                pageOne.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Paragraph));
                pageOne.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Review));
                tab.TabPages.Add(pageOne);


                // The Insert page holds the Tables, Breaks, Forms and Special groups, with the
                // same 1000px content width and hidden overflow as the Format page.
                C1.Web.UI.Controls.C1TabControl.C1TabPage pageTwo = new C1.Web.UI.Controls.C1TabControl.C1TabPage();
                pageTwo.ID = "insertPage";
                pageTwo.Text = "Insert";
                pageTwo.Style[HtmlTextWriterStyle.Overflow] = "hidden";
                pageTwo.ContentElementAttributes.CssStyle[HtmlTextWriterStyle.Width] = "1000px"; ;
                pageTwo.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Tables));
                pageTwo.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Breaks));
                pageTwo.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Forms));
                pageTwo.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Special));
                tab.TabPages.Add(pageTwo);

                div.Controls.Add(tab);
            }
            else
            {
                // Unlike the runtime branch, the design-time strip copies the visual style path
                // and embedded flag unconditionally, whatever value the editor has.
                C1.Web.UI.Controls.C1TabStrip.C1TabStrip tab = new C1TabStrip();
                tab.VisualStyle = _editor.VisualStyle;
                tab.VisualStylePath = _editor.VisualStylePath;
                tab.UseEmbeddedVisualStyles = _editor.UseEmbeddedVisualStyles;
                C1.Web.UI.Controls.C1TabStrip.C1Tab pageOne = new C1Tab();
                pageOne.Text = "Format";
                tab.Tabs.Add(pageOne);
                // The Insert tab is only a label here; no pane is built for its groups at design
                // time.
                C1.Web.UI.Controls.C1TabStrip.C1Tab pageTwo = new C1Tab();
                pageTwo.Text = "Insert";
                tab.Tabs.Add(pageTwo);

                // The wrapper panels carry class names built from the visual style, for example
                // "C1TabControl_" plus the style name. The pane is nested inside the tab strip
                // wrapper.
                System.Web.UI.WebControls.Panel tabstripcontainer = new System.Web.UI.WebControls.Panel();
                tabstripcontainer.CssClass = "C1TabControl_" + _editor.VisualStyle;
                tabstripcontainer.Controls.Add(tab);

                System.Web.UI.WebControls.Panel pageviewcontainer = new System.Web.UI.WebControls.Panel();
                pageviewcontainer.CssClass = "C1MultiPage_" + _editor.VisualStyle;

                System.Web.UI.WebControls.Panel pageviewholder = new System.Web.UI.WebControls.Panel();
                pageviewholder.CssClass = "C1pvOuter";

                // Only the four Format groups are rendered below the strip. Each call builds a new
                // group, so no controls are shared with the runtime branch.
                pageviewholder.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Action));
                pageviewholder.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Font));
                pageviewholder.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Paragraph));
                pageviewholder.Controls.Add(CreateRibbonGroup(EditorRibbonGroup.Review));

                pageviewcontainer.Controls.Add(pageviewholder);

                tabstripcontainer.Controls.Add(pageviewcontainer);

                div.Controls.Add(tabstripcontainer);
            }

            return div;
        }

        /// <summary>
        /// Casts the current HTTP handler to Page for browser checks. Every caller reads it only
        /// inside a runtime branch, so design-mode paths never touch HttpContext.
        /// </summary>
        private System.Web.UI.Page CurrentPage
        {
            get { return (System.Web.UI.Page)HttpContext.Current.Handler; }
        }

        /// <summary>
        /// Builds one ribbon group: a div holding a content panel and a header panel, both
        /// round-corner panels with the same outer, inner and content classes. The switch fills the
        /// content panel with toolbars and sets the header text, the panel ID and the group class.
        /// For a value with no case, the container ends up with an empty class and empty panels.
        /// </summary>
        private System.Web.UI.HtmlControls.HtmlGenericControl CreateRibbonGroup(EditorRibbonGroup editorRibbonGroup)
        {
            System.Web.UI.HtmlControls.HtmlGenericControl container = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            C1RoundCornerPanel panel = new C1RoundCornerPanel();
            C1RoundCornerPanel header = new C1RoundCornerPanel();
            panel.OuterCssClass = "C1hOuter";
            panel.InnerCssClass = "C1hInner";
            panel.ContentCssClass = "C1hContent";
            panel.CssClass = "C1hContentPanel";
            panel.Style[HtmlTextWriterStyle.BorderWidth] = "0px";
            header.CssClass = "C1hHeaderPanel";
            header.OuterCssClass = "C1hOuter";
            header.InnerCssClass = "C1hInner";
            header.ContentCssClass = "C1hContent";
            header.Style[HtmlTextWriterStyle.BorderWidth] = "0px";

            // Stays empty when no case matches, which leaves an empty class attribute on the
            // container.
            string groupCssStyle = "";
            // All locals are declared before the switch because its case sections share one scope.
            // Each case assigns only its own subset.
            C1ToolBar tab;
            C1ToolBarButton b;
            C1ToolBar tab2;
            C1ToolBarGroup group;
            C1ToolBarButton button;
            C1ToolBarGroup group2;
            C1ToolBarButton button2;
            C1ToolBarGroup group3;
            C1ToolBarButton button3;
            C1ToolBarButton button4;
            C1ToolBarButton button5;
            C1ToolBar tab3;
            C1ToolBarDropDownList dropDown;
            C1ToolBarDropDownList dropDown2;
            C1ToolBarGroup group4;
            C1ToolBarButton button6;
            C1ToolBarButton button7;
            C1ToolBarGroup group5;
            C1ToolBarButton button8;
            C1ToolBarGroup group6;
            C1ToolBarButton button9;
            C1ToolBarGroup group7;
            C1ToolBar tab4;
            C1ToolBarGroup group9;
            C1ToolBarButton button17;
            C1ToolBarButton button18;
            C1ToolBarButton button19;
            C1ToolBarButton button20;
            C1ToolBarGroup group10;
            C1ToolBarButton button21;
            C1ToolBarButton button22;
            C1ToolBarGroup group11;
            C1ToolBarGroup group13;
            C1ToolBarButton button27;
            C1ToolBarButton button28;
            C1ToolBar tab5;
            string imageUrl2;
            C1ToolBarButton button29;
            C1ToolBar tab6;
            C1ToolBarButton button30;
            C1ToolBarButton button31;
            C1ToolBar tab7;
            C1ToolBarGroup group14;
            C1ToolBarButton button32;
            C1ToolBarGroup group15;
            C1ToolBarButton button33;
            C1ToolBarButton button34;
            C1ToolBarButton button35;
            C1ToolBarGroup group16;
            C1ToolBarButton button36;
            C1ToolBarButton button37;
            C1ToolBarButton button38;
            C1ToolBar tab8;
            C1ToolBarButton button39;
            C1ToolBarButton button40;
            C1ToolBarButton button41;
            C1ToolBarButton button42;
            C1ToolBar tab9;
            C1ToolBarGroup group17;
            C1ToolBarButton button43;
            C1ToolBarGroup group18;
            C1ToolBarButton button44;
            C1ToolBarButton button45;
            C1ToolBarButton button46;
            C1ToolBarButton button47;
            C1ToolBarGroup group19;
            C1ToolBarButton button48;
            C1ToolBarButton button49;
            C1ToolBarGroup group20;
            C1ToolBarButton button50;
            C1ToolBarButton button51;
            C1ToolBarButton button52;
            C1ToolBarButton button53;
            C1ToolBar tab10;
            string imageUrl3;
            C1ToolBarButton button54;
            C1ToolBar tab11;
            C1ToolBarButton button55;
            C1ToolBarButton button56;
            C1ToolBarButton button57;
            switch (editorRibbonGroup)
            {
                case EditorRibbonGroup.Action:
                    // The content panel's server ID is a short lowercase name per group, separate
                    // from the container's client id set at the end.
                    panel.ID = "action";

                    groupCssStyle = "C1RibbonGroup C1RibbonGroup-Actions";

                    // The Save toolbar holds a single large button with its image above its text.
                    tab = GetToolbar("save_tb", "NormeRel-SaveT");
                    string saveIconUrl = "Save32.png";
                    // Handle special case for ie6 where png images aren't supported
                    if (!this._isDesignMode)
                    {
                        if (this.CurrentPage.Request.Browser.Browser == "IE" && this.CurrentPage.Request.Browser.MajorVersion == 6)
                        {
                            saveIconUrl = "Save32.gif";
                        }
                    }
                    else
                    {
                        // Design mode always takes the gif without reading the request. The same
                        // png-or-gif rule is repeated for the spelling, table and link icons
                        // below.
                        saveIconUrl = "Save32.gif";
                    }
                    // The button's text and tooltip are both "Save", and its CommandName comes
                    // from CommonButton.Save.
                    b = this.GetToolbarButton("Save", "Save", "C1ToolBarButtonBig", TextImageRelation.ImageAboveText, saveIconUrl, CommonButton.Save.ToString(), IconType.Save32);
                    b.Name = "Save";
                    tab.Items.Add(b);
                    panel.ContentPanel.Controls.Add(tab);


                    // The edit toolbar holds three groups: undo and redo, preview and print, and
                    // the clipboard and select-all buttons.
                    tab2 = GetToolbar("_edit_tb", "NormeRel-EditT");

                    group = GetC1ToolbarGroup("Redo/Undo Group", "NormeRel-EditT-RedoG");
                    group.SelectionMode = C1.Web.UI.Controls.C1ToolBar.SelectionMode.None;
                    button = GetToolbarButton("", "Undo", "", TextImageRelation.TextBeforeImage, "actionUndo.gif", CommonButton.Undo.ToString(), IconType.Undo);
                    // Undo and Redo both start disabled, and nothing in this class enables them.
                    button.Enabled = false;
                    button.Name = "Undo";
                    button2 = GetToolbarButton("", "Redo", "", TextImageRelation.TextBeforeImage, "actionRedo.gif", CommonButton.Redo.ToString(), IconType.Redo);
                    button2.Enabled = false;
                    button2.Name = "Redo";
                    group.Items.Add(button);
                    group.Items.Add(button2);
                    tab2.Items.Add(group);

                    group2 = GetC1ToolbarGroup("Preview/Print Group", "NormeRel-EditT-PreviewG");

                    button3 = GetToolbarButton("", "Preview", "", TextImageRelation.TextBeforeImage, "preview.gif", CommonButton.Preview.ToString(), IconType.Preview);
                    button4 = GetToolbarButton("", "Clean up", "", TextImageRelation.TextBeforeImage, "documentPrint.gif", CommonButton.CleanUp.ToString(), IconType.Print);
                    group2.Items.Add(button3);
                    group2.Items.Add(button4);
                    tab2.Items.Add(group2);

                    group3 = GetC1ToolbarGroup("Cut, Copy, Paste, Select All Group", "NormeRel-EditT-CutG");
                    group3.SelectionMode = C1.Web.UI.Controls.C1ToolBar.SelectionMode.None;
                    // button5 is reused four times. Each button is added to the group before the
                    // variable is reassigned, so all four remain in the group.
                    button5 = GetToolbarButton("", "Cut", "", TextImageRelation.TextBeforeImage, "cut.gif", CommonButton.Cut.ToString(), IconType.Cut);
                    group3.Items.Add(button5);
                    button5 = GetToolbarButton("", "Copy", "", TextImageRelation.TextBeforeImage, "copy.gif", CommonButton.Copy.ToString(), IconType.Copy);
                    group3.Items.Add(button5);
                    button5 = GetToolbarButton("", "Paste", "", TextImageRelation.TextBeforeImage, "paste.gif", CommonButton.Paste.ToString(), IconType.Paste);
                    group3.Items.Add(button5);
                    button5 = GetToolbarButton("", "Select All", "", TextImageRelation.TextBeforeImage, "selectall.gif", CommonButton.SelectAll.ToString(), IconType.Selectall);
                    group3.Items.Add(button5);
                    tab2.Items.Add(group3);
                    panel.ContentPanel.Controls.Add(tab2);
                    // The header label is set through InnerHtml from a constant string. Every case
                    // does the same with its own group title.
                    header.ContentPanel.InnerHtml = "Actions";
                    break;

                case EditorRibbonGroup.Font:
                    panel.ID = "font";

                    groupCssStyle = "C1RibbonGroup C1RibbonGroup-Font";

                    // The font toolbar holds the name and size drop-downs, the color group, the
                    // style toggles, and the format and remove-format buttons, in that order.
                    tab3 = GetToolbar("font_tb", "NormeRel-FontT");
                    dropDown = GetToolbarDropDownList("fontName", "Font Name", "NormeRel-FontT-Name");
                    dropDown.Name = "FontName";
                    // The first argument becomes the entry's Text and the second its ToolTip, so
                    // "Times" shows with the tooltip "Times New Roman". The image name is empty,
                    // so no ImageUrl is set, and every entry shares the DropDownFont command.
                    dropDown.Items.Add(this.GetToolbarButton("Arial", "Arial", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownFont.ToString(), IconType.None));
                    dropDown.Items.Add(this.GetToolbarButton("Courier New", "Courier New", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownFont.ToString(), IconType.None));
                    dropDown.Items.Add(this.GetToolbarButton("Garamond", "Garamond", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownFont.ToString(), IconType.None));
                    dropDown.Items.Add(this.GetToolbarButton("Tahoma", "Tahoma", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownFont.ToString(), IconType.None));
                    dropDown.Items.Add(this.GetToolbarButton("Times", "Times New Roman", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownFont.ToString(), IconType.None));
                    dropDown.Items.Add(this.GetToolbarButton("Verdana", "Verdana", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownFont.ToString(), IconType.None));
                    dropDown.Items.Add(this.GetToolbarButton("Wingdings", "Wingdings", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownFont.ToString(), IconType.None));
                    tab3.Items.Add(dropDown);


                    dropDown2 = GetToolbarDropDownList("fontSize", "Font Size", "NormeRel-FontT-Size");
                    dropDown2.Name = "FontSize";
                    // Each size entry shows a label and carries a tooltip from "1" to "7" in
                    // increasing order, all with the DropDownSize command.
                    dropDown2.Items.Add(this.GetToolbarButton("Very Small", "1", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownSize.ToString(), IconType.None));
                    dropDown2.Items.Add(this.GetToolbarButton("Smaller", "2", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownSize.ToString(), IconType.None));
                    dropDown2.Items.Add(this.GetToolbarButton("Small", "3", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownSize.ToString(), IconType.None));
                    dropDown2.Items.Add(this.GetToolbarButton("Medium", "4", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownSize.ToString(), IconType.None));
                    dropDown2.Items.Add(this.GetToolbarButton("Large", "5", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownSize.ToString(), IconType.None));
                    dropDown2.Items.Add(this.GetToolbarButton("Larger", "6", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownSize.ToString(), IconType.None));
                    dropDown2.Items.Add(this.GetToolbarButton("Very Large", "7", "", TextImageRelation.ImageBeforeText, "", StyleButton.DropDownSize.ToString(), IconType.None));
                    tab3.Items.Add(dropDown2);

                    group4 = GetC1ToolbarGroup("Background/Font Color Group", "NormeRel-FontT-ColorG");
                    button6 = GetToolbarButton("", "Background Color", "", TextImageRelation.TextBeforeImage, "bgcolor.gif", FormattingButton.BackgroundColor.ToString(), IconType.BackColor);
                    group4.Items.Add(button6);
                    button7 = GetToolbarButton("", "Font Color", "", TextImageRelation.TextBeforeImage, "fgcolor.gif", FormattingButton.FontColor.ToString(), IconType.ForeColor);
                    group4.Items.Add(button7);
                    tab3.Items.Add(group4);

                    group5 = GetC1ToolbarGroup("blackToSupGroup", "NormeRel-FontT-SettingG");
                    // Combines the Multiple and AllowUnselectItem flags, unlike the view group in
                    // the footer, which uses One alone.
                    group5.SelectionMode = C1.Web.UI.Controls.C1ToolBar.SelectionMode.Multiple | C1.Web.UI.Controls.C1ToolBar.SelectionMode.AllowUnselectItem;
                    // button8 is reused for six toggles, and each one's Name matches its style
                    // name, for example "Bold".
                    button8 = GetToolbarButton("", "Bold", "", TextImageRelation.TextBeforeImage, "bold.gif", StyleButton.Bold.ToString(), IconType.Bold);
                    button8.Name = "Bold";
                    group5.Items.Add(button8);
                    button8 = GetToolbarButton("", "Italic", "", TextImageRelation.TextBeforeImage, "italic.gif", StyleButton.Italic.ToString(), IconType.Italic);
                    button8.Name = "Italic";
                    group5.Items.Add(button8);
                    button8 = GetToolbarButton("", "Underline", "", TextImageRelation.TextBeforeImage, "underline.gif", StyleButton.Underline.ToString(), IconType.Underline);
                    button8.Name = "Underline";
                    group5.Items.Add(button8);
                    button8 = GetToolbarButton("", "Strikethrough", "", TextImageRelation.TextBeforeImage, "textStrike.gif", StyleButton.Strikethrough.ToString(), IconType.TextStrike);
                    button8.Name = "Strikethrough";
                    group5.Items.Add(button8);
                    button8 = GetToolbarButton("", "Subscript", "", TextImageRelation.TextBeforeImage, "textSubscript.gif", StyleButton.Subscript.ToString(), IconType.TextSubscript);
                    button8.Name = "Subscript";
                    group5.Items.Add(button8);
                    button8 = GetToolbarButton("", "Superscript", "", TextImageRelation.TextBeforeImage, "textSuperscript.gif", StyleButton.Superscript.ToString(), IconType.TextSuperscript);
                    button8.Name = "Superscript";
                    group5.Items.Add(button8);
                    tab3.Items.Add(group5);

                    group6 = GetC1ToolbarGroup("TemplateGroup", "NormeRel-FontT-TemplateG");
                    // button9 is reused for the format and remove-format buttons, but each is
                    // placed in its own group.
                    button9 = GetToolbarButton("", "Format", "", TextImageRelation.TextBeforeImage, "template.gif", StyleButton.DropDownFormat.ToString(), IconType.Template);
                    group6.Items.Add(button9);
                    tab3.Items.Add(group6);

                    group7 = GetC1ToolbarGroup("RemoveFormatGroup", "NormeRel-FontT-RemoveFormatG");
                    button9 = GetToolbarButton("", "RemoveFormat", "", TextImageRelation.TextBeforeImage, "removeformat.gif", StyleButton.RemoveFormat.ToString(), IconType.Removeformat);
                    group7.Items.Add(button9);
                    tab3.Items.Add(group7);
                    panel.ContentPanel.Controls.Add(tab3);
                    header.ContentPanel.InnerHtml = "Font";
                    break;

                case EditorRibbonGroup.Paragraph:
                    panel.ID = "para";

                    groupCssStyle = "C1RibbonGroup C1RibbonGroup-Para";

                    // The paragraph toolbar holds four groups: alignment, table borders, lists,
                    // and indentation.
                    tab4 = GetToolbar("para_tb", "NormeRel-ParaT");
                    group9 = GetC1ToolbarGroup("Paragraph Justify Group", "NormeRel-ParaT-JustifyG");
                    // SelectionMode.One makes the four alignment buttons exclusive; each carries a
                    // Name matching its FormattingButton value.
                    group9.SelectionMode = C1.Web.UI.Controls.C1ToolBar.SelectionMode.One;
                    button17 = GetToolbarButton("", "Justify Left", "", TextImageRelation.TextBeforeImage, "justifyleft.gif", FormattingButton.JustifyLeft.ToString(), IconType.Justifyleft);
                    button17.Name = "JustifyLeft";
                    group9.Items.Add(button17);
                    button18 = GetToolbarButton("", "Justify Center", "", TextImageRelation.TextBeforeImage, "justifycenter.gif", FormattingButton.JustifyCenter.ToString(), IconType.Justifycenter);
                    button18.Name = "JustifyCenter";
                    group9.Items.Add(button18);
                    button19 = GetToolbarButton("", "Justify Right", "", TextImageRelation.TextBeforeImage, "justifyright.gif", FormattingButton.JustifyRight.ToString(), IconType.Justifyright);
                    button19.Name = "JustifyRight";
                    group9.Items.Add(button19);
                    button20 = GetToolbarButton("", "Justify Full", "", TextImageRelation.TextBeforeImage, "justifyfull.gif", FormattingButton.JustifyFull.ToString(), IconType.Justifyfull);
                    button20.Name = "JustifyFull";
                    group9.Items.Add(button20);
                    tab4.Items.Add(group9);


                    group10 = GetC1ToolbarGroup("Border Group", "NormeRel-ParaT-BorderG");
                    // The single Border toggle starts selected and uses the AllowUnselectItem
                    // flag. Its command is ShowTableBorders.
                    group10.SelectionMode = C1.Web.UI.Controls.C1ToolBar.SelectionMode.AllowUnselectItem;
                    button21 = GetToolbarButton("", "Border", "", TextImageRelation.TextBeforeImage, "borders.gif", CommonButton.ShowTableBorders.ToString(), IconType.Borders);
                    button21.Selected = true;
                    group10.Items.Add(button21);
                    tab4.Items.Add(group10);

                    group11 = GetC1ToolbarGroup("Ordered/Unordered List Group", "NormeRel-ParaT-ListG");
                    // The numbered and bulleted list buttons combine One with AllowUnselectItem.
                    // button22 is reused for both after the first is added.
                    group11.SelectionMode = C1.Web.UI.Controls.C1ToolBar.SelectionMode.One | C1.Web.UI.Controls.C1ToolBar.SelectionMode.AllowUnselectItem;
                    button22 = GetToolbarButton("", "Numbered List", "", TextImageRelation.TextBeforeImage, "listOrdered.gif", FormattingButton.NumberedList.ToString(), IconType.ListOrdered);
                    button22.Name = "NumberedList";
                    group11.Items.Add(button22);
                    button22 = GetToolbarButton("", "Bulleted List", "", TextImageRelation.TextBeforeImage, "listUnordered.gif", FormattingButton.BulletedList.ToString(), IconType.ListUnordered);
                    button22.Name = "BulletedList";
                    group11.Items.Add(button22);
                    tab4.Items.Add(group11);

                    group13 = GetC1ToolbarGroup("Block Out/In Group", "NormeRel-ParaT-IndentG");
                    // Outdent and indent use SelectionMode.None, so neither stays selected after a
                    // click.
                    group13.SelectionMode = C1.Web.UI.Controls.C1ToolBar.SelectionMode.None;
                    button27 = GetToolbarButton("", "Outdent", "", TextImageRelation.TextBeforeImage, "blockOutdent.gif", FormattingButton.Outdent.ToString(), IconType.Outdent);
                    group13.Items.Add(button27);
                    button28 = GetToolbarButton("", "Indent", "", TextImageRelation.TextBeforeImage, "blockIndent.gif", FormattingButton.Indent.ToString(), IconType.Indent);
                    group13.Items.Add(button28);
                    tab4.Items.Add(group13);
                    panel.ContentPanel.Controls.Add(tab4);
                    header.ContentPanel.InnerHtml = "Paragraph";
                    break;

                case EditorRibbonGroup.Review:
                    panel.ID = "review";

                    groupCssStyle = "C1RibbonGroup C1RibbonGroup-Review";

                    // The spelling toolbar uses the same png-or-gif choice as the Save icon.
                    tab5 = GetToolbar("review_spell_tb", "NormeRel-SpellT");
                    imageUrl2 = "spellcheck32.png";
                    if (!this._isDesignMode)
                    {
                        if (CurrentPage.Request.Browser.Browser == "IE" && CurrentPage.Request.Browser.MajorVersion == 6)
                        {
                            imageUrl2 = "spellcheck32.gif";
                        }
                    }
                    else
                    {
                        imageUrl2 = "spellcheck32.gif";
                    }

                    // The large spelling button has no Name, unlike the style toggles.
                    button29 = GetToolbarButton("Spelling", "Spelling", "C1ToolBarButtonBig", TextImageRelation.ImageAboveText, imageUrl2, CommonButton.SpellCheck.ToString(), IconType.Spellcheck32);
                    tab5.Items.Add(button29);
                    panel.ContentPanel.Controls.Add(tab5);

                    tab6 = GetToolbar("review_inspect_tb", "NormeRel-InspectFindT");
                    // Inspect and Find put the image before a visible label, unlike the image-only
                    // buttons elsewhere.
                    button30 = GetToolbarButton("Inspect", "Tag Inspect", "NormeRel-InspectFindT-Inspect", TextImageRelation.ImageBeforeText, "taginspector.gif", CommonButton.TagInspector.ToString(), IconType.Taginspector);
                    tab6.Items.Add(button30);
                    button31 = GetToolbarButton("Find", "Find And Replace", "NormeRel-InspectFindT-Find", TextImageRelation.ImageBeforeText, "findandreplace.gif", CommonButton.FindAndReplace.ToString(), IconType.Findandreplace);
                    tab6.Items.Add(button31);
                    panel.ContentPanel.Controls.Add(tab6);
                    header.ContentPanel.InnerHtml = "Review";
                    break;

                case EditorRibbonGroup.Tables:
                    panel.ID = "tables";

                    groupCssStyle = "C1RibbonGroup C1RibbonGroup-Table";

                    // The table toolbar holds a single large split button whose drop-down offers
                    // Insert Table and Edit Table.
                    tab7 = GetToolbar("table_tb", "NormeRel-TableT");
                    // The leading "&nbsp;" in the text puts a space between the image and the
                    // label in these drop-down items.
                    button32 = GetToolbarButton("&nbsp; Insert", "Insert Table", "", TextImageRelation.ImageBeforeText, "tbl_instable.gif", TableEditingButton.InsertTable.ToString(), IconType.Inserttable);
                    button33 = GetToolbarButton("&nbsp; Edit", "Edit Table", "", TextImageRelation.ImageBeforeText, "tbl_edittable.gif", TableEditingButton.EditTable.ToString(), IconType.Edittable);
                    imageUrl3 = "table32.png";
                    if (!this._isDesignMode)
                    {
                        if (this.CurrentPage.Request.Browser.Browser == "IE" && this.CurrentPage.Request.Browser.MajorVersion == 6)
                        {
                            imageUrl3 = "table32.gif";
                        }
                    }
                    else
                    {
                        imageUrl3 = "table32.gif";
                    }

                    // The split button's command name is empty; its two items carry the
                    // InsertTable and EditTable commands. EnabledDefaultButton is set to false on
                    // it.
                    C1ToolBarSplitButton b2 = this.GetSplitButton("Table", "Table", "C1ToolBarButtonBig", TextImageRelation.ImageAboveText, imageUrl3, "", IconType.Table32);
                    b2.EnabledDefaultButton = false;
                    b2.Items.Add(button32);
                    b2.Items.Add(button33);
                    tab7.Items.Add(b2);
                    panel.ContentPanel.Controls.Add(tab7);


                    // The table-edit toolbar holds three groups: insert column, row and cell;
                    // split and merge cell; and delete row, column and cell.
                    tab8 = GetToolbar("table_edit_tb", "NormeRel-TableEditT");
                    group14 = GetC1ToolbarGroup("Tables Edit Group", "NormeRel-TableEditT-InsertG");
                    button34 = GetToolbarButton("", "Insert Column", "", TextImageRelation.TextBeforeImage, "tbl_insertcolumn.gif", TableEditingButton.InsertColumn.ToString(), IconType.Insertcolumn);
                    group14.Items.Add(button34);
                    button35 = GetToolbarButton("", "Insert Row", "", TextImageRelation.TextBeforeImage, "tbl_insertrow.gif", TableEditingButton.InsertRow.ToString(), IconType.Insertrow);
                    group14.Items.Add(button35);
                    button36 = GetToolbarButton("", "Insert Cell", "", TextImageRelation.TextBeforeImage, "tbl_insertcell.gif", TableEditingButton.InsertCell.ToString(), IconType.Insertcell);
                    group14.Items.Add(button36);
                    tab8.Items.Add(group14);
                    group15 = this.GetC1ToolbarGroup("Cell Split Merge Group", "NormeRel-TableEditT-MergeG");
                    button37 = GetToolbarButton("", "Split Cell", "", TextImageRelation.TextBeforeImage, "tbl_splitcell.gif", TableEditingButton.SplitCell.ToString(), IconType.Splitcell);
                    group15.Items.Add(button37);
                    button38 = GetToolbarButton("", "Merge Cell", "", TextImageRelation.TextBeforeImage, "tbl_mergecell.gif", TableEditingButton.MergeCell.ToString(), IconType.Mergecell);
                    group15.Items.Add(button38);
                    tab8.Items.Add(group15);
                    group16 = this.GetC1ToolbarGroup("Cell Split Merge Group", "NormeRel-TableEditT-RemoveG");
                    button39 = GetToolbarButton("", "Delete Row", "", TextImageRelation.TextBeforeImage, "tbl_deleterow.gif", TableEditingButton.DeleteRow.ToString(), IconType.Deleterow);
                    group16.Items.Add(button39);
                    button40 = GetToolbarButton("", "Delete Column", "", TextImageRelation.TextBeforeImage, "tbl_deletecolumn.gif", TableEditingButton.DeleteColumn.ToString(), IconType.Deletecolumn);
                    group16.Items.Add(button40);
                    button41 = GetToolbarButton("", "Delete Cell", "", TextImageRelation.TextBeforeImage, "tbl_deletecell.gif", TableEditingButton.DeleteCell.ToString(), IconType.Deletecell);
                    group16.Items.Add(button41);
                    tab8.Items.Add(group16);
                    panel.ContentPanel.Controls.Add(tab8);
                    header.ContentPanel.InnerHtml = "Tables";
                    break;

                case EditorRibbonGroup.Breaks:
                    panel.ID = "breaks";

                    groupCssStyle = "C1RibbonGroup C1RibbonGroup-Break";

                    // The break toolbar places its four buttons directly on the toolbar, with no
                    // group, and each has its own CSS class.
                    tab9 = GetToolbar("break_tb", "NormeRel-BreakT");
                    button42 = GetToolbarButton("", "Insert Break", "NormeRel-BreakT-Break", TextImageRelation.TextBeforeImage, "br.gif", FormattingButton.InsertBreak.ToString(), IconType.Br);
                    tab9.Items.Add(button42);
                    button43 = GetToolbarButton("", "Insert Paragraph", "NormeRel-BreakT-ParaBreak", TextImageRelation.TextBeforeImage, "paragraph.gif", FormattingButton.InsertParagraph.ToString(), IconType.Paragraph);
                    tab9.Items.Add(button43);
                    button44 = GetToolbarButton("", "Insert Print Page Break", "NormeRel-BreakT-PageBreak", TextImageRelation.TextBeforeImage, "printpagebreak.gif", FormattingButton.InsertPrintPageBreak.ToString(), IconType.Printpagebreak);
                    tab9.Items.Add(button44);
                    button45 = GetToolbarButton("", "Insert Horizontal Line", "NormeRel-BreakT-HLine", TextImageRelation.TextBeforeImage, "hr.gif", FormattingButton.InsertHorizontalLine.ToString(), IconType.Hr);
                    tab9.Items.Add(button45);
                    panel.ContentPanel.Controls.Add(tab9);
                    header.ContentPanel.InnerHtml = "Breaks";
                    break;

                case EditorRibbonGroup.Forms:
                    panel.ID = "forms";

                    groupCssStyle = "C1RibbonGroup C1RibbonGroup-Forms";

                    // The forms toolbar holds four groups: the form itself, text-style inputs,
                    // image and plain buttons, and list and choice controls.
                    tab10 = GetToolbar("forms_tb", "NormeRel-FormT");
                    group17 = GetC1ToolbarGroup("Forms Group", "NormeRel-FormT-InsertG");
                    button46 = GetToolbarButton("", "Form", "", TextImageRelation.TextBeforeImage, "elem_form.gif", HtmlElementsButton.InsertForm.ToString(), IconType.Form);
                    group17.Items.Add(button46);
                    tab10.Items.Add(group17);
                    group18 = GetC1ToolbarGroup("Form Inputs Group", "NormeRel-FormT-InputsG");
                    button47 = GetToolbarButton("", "TextArea", "", TextImageRelation.TextBeforeImage, "elem_textarea.gif", HtmlElementsButton.InsertTextArea.ToString(), IconType.Textarea);
                    group18.Items.Add(button47);
                    button48 = GetToolbarButton("", "TextBox", "", TextImageRelation.TextBeforeImage, "elem_textbox.gif", HtmlElementsButton.InsertTextBox.ToString(), IconType.Textbox);
                    group18.Items.Add(button48);
                    button49 = GetToolbarButton("", "Password Field", "", TextImageRelation.TextBeforeImage, "elem_passwordfield.gif", HtmlElementsButton.InsertPasswordField.ToString(), IconType.Passwordfield);
                    group18.Items.Add(button49);
                    button50 = GetToolbarButton("", "Hidden Field", "", TextImageRelation.TextBeforeImage, "elem_hiddenfield.gif", HtmlElementsButton.InsertHiddenField.ToString(), IconType.Hiddenfield);
                    group18.Items.Add(button50);
                    tab10.Items.Add(group18);
                    group19 = GetC1ToolbarGroup("Image/Button Group", "NormeRel-FormT-ImageBtnG");
                    button51 = GetToolbarButton("", "Image Button", "", TextImageRelation.TextBeforeImage, "elem_imagebutton.gif", HtmlElementsButton.InsertImageButton.ToString(), IconType.Imagebutton);
                    group19.Items.Add(button51);
                    button52 = GetToolbarButton("", "Button", "", TextImageRelation.TextBeforeImage, "elem_button.gif", HtmlElementsButton.InsertButton.ToString(), IconType.Button);
                    group19.Items.Add(button52);
                    tab10.Items.Add(group19);
                    group20 = GetC1ToolbarGroup("Listbox, DropDownList, Radio, Checkbox Group", "NormeRel-FormT-ControlsG");
                    // button53 is reused for four controls; each one is added before the variable
                    // is reassigned.
                    button53 = GetToolbarButton("", "ListBox", "", TextImageRelation.TextBeforeImage, "elem_listbox.gif", HtmlElementsButton.InsertListBox.ToString(), IconType.Listbox);
                    group20.Items.Add(button53);
                    button53 = GetToolbarButton("", "DropDownList", "", TextImageRelation.TextBeforeImage, "elem_dropdown.gif", HtmlElementsButton.InsertDropDownList.ToString(), IconType.Dropdown);
                    group20.Items.Add(button53);
                    button53 = GetToolbarButton("", "RadioButton", "", TextImageRelation.TextBeforeImage, "elem_radiobox.gif", HtmlElementsButton.InsertRadioButton.ToString(), IconType.Radiobox);
                    group20.Items.Add(button53);
                    button53 = GetToolbarButton("", "CheckBox", "", TextImageRelation.TextBeforeImage, "elem_checkbox.gif", HtmlElementsButton.InsertCheckBox.ToString(), IconType.Checkbox);
                    group20.Items.Add(button53);
                    tab10.Items.Add(group20);
                    panel.ContentPanel.Controls.Add(tab10);
                    header.ContentPanel.InnerHtml = "Forms";
                    break;

                case EditorRibbonGroup.Special:
                    panel.ID = "special";

                    groupCssStyle = "C1RibbonGroup C1RibbonGroup-Special";

                    // tab11 is reused for two toolbars. The link toolbar is added to the panel
                    // before the variable is reassigned, so both toolbars appear in order.
                    tab11 = this.GetToolbar("link_tb", "NormeRel-LinkT");
                    string imageUrl4 = "link32.png";
                    if (!this._isDesignMode)
                    {
                        if (CurrentPage.Request.Browser.Browser == "IE" && CurrentPage.Request.Browser.MajorVersion == 6)
                        {
                            imageUrl4 = "link32.gif";
                        }
                    }
                    else
                    {
                        imageUrl4 = "link32.gif";
                    }
                    // The large Link button carries CommonButton.None as its command name.
                    button54 = GetToolbarButton("Link", "Link", "C1ToolBarButtonBig", TextImageRelation.ImageAboveText, imageUrl4, CommonButton.None.ToString(), IconType.Link32);
                    tab11.Items.Add(button54);
                    panel.ContentPanel.Controls.Add(tab11);

                    tab11 = GetToolbar("special_tb", "NormeRel-SpecialT");
                    button55 = GetToolbarButton("", "Image Browser", "NormeRel-SpecialT-Image", TextImageRelation.TextBeforeImage, "imagebrowser.gif", CommonButton.ImageBrowser.ToString(), IconType.Imagebrowser);
                    tab11.Items.Add(button55);
                    button56 = GetToolbarButton("", "Media", "NormeRel-SpecialT-Media", TextImageRelation.TextBeforeImage, "media.gif", HtmlElementsButton.InsertMedia.ToString(), IconType.Media);
                    tab11.Items.Add(button56);
                    button57 = GetToolbarButton("", "Insert Special Character", "NormeRel-SpecialT-SpecialChar", TextImageRelation.TextBeforeImage, "specialcharacters.gif", CommonButton.InsertSpecialCharacter.ToString(), IconType.Specialcharacters);
                    tab11.Items.Add(button57);
                    // button57 is reused for the special-character and date-time buttons, and both
                    // stay on the toolbar.
                    button57 = GetToolbarButton("", "Insert Date Time", "NormeRel-SpecialT-DateTime", TextImageRelation.TextBeforeImage, "timestamp.gif", CommonButton.InsertDateAndTime.ToString(), IconType.Timestamp);
                    tab11.Items.Add(button57);
                    panel.ContentPanel.Controls.Add(tab11);
                    header.ContentPanel.InnerHtml = "Special";
                    break;
            }

            // The content panel is added before the header panel, so the group title renders below
            // its toolbars.
            container.Controls.Add(panel);
            container.Controls.Add(header);
            // The client id is the ClientID, an underscore and the enum name. For a ClientID of
            // "Editor1" and the Font group this gives "Editor1_Font".
            container.Attributes.Add("id", _editor.ClientID + "_" + editorRibbonGroup.ToString());
            container.Attributes.Add("class", groupCssStyle);
            return container;
        }



        /// <summary>
        /// Builds a split button much like GetToolbarButton. The difference is that css is appended
        /// to the existing class with no separating space.
        /// </summary>
        private C1ToolBarSplitButton GetSplitButton(string text, string toolTip, string css, TextImageRelation textImageRelation, string imageName, string cmdName, IconType iconType)
        {
            C1ToolBarSplitButton b = new C1ToolBarSplitButton();
            b.Text = text;
            b.ToolTip = toolTip;
            b.CssClass += css;
            b.TextImageRelation = textImageRelation;
            // An empty or null image name leaves ImageUrl untouched. Otherwise the URL comes from
            // the editor using both the file name and the icon type.
            if (!String.IsNullOrEmpty(imageName))
            {
                b.ImageUrl = _editor.GetImageResource(imageName, iconType);
            }
            b.CommandName = cmdName;

            return b;
        }

        /// <summary>
        /// The drop-down keeps its initial class and appends the given one after a space. Its
        /// entries are added by the caller.
        /// </summary>
        private C1ToolBarDropDownList GetToolbarDropDownList(string id, string text, string css)
        {
            C1ToolBarDropDownList d = new C1ToolBarDropDownList();
            d.ID = id;
            d.Text = text;
            d.CssClass += " " + css;
            return d;
        }

        /// <summary>
        /// Passing -1 leaves the group width unset; no caller in this class supplies a width.
        /// </summary>
        private C1ToolBarGroup GetC1ToolbarGroup(string text, string css)
        {
            return GetC1ToolbarGroup(text, css, -1);
        }

        private C1ToolBarGroup GetC1ToolbarGroup(string text, string css, int width)
        {
            C1ToolBarGroup grp = new C1ToolBarGroup();
            grp.CssClass += " " + css;
            // Every group starts with SelectionMode.None. Callers that need exclusive or multiple
            // selection override it after this returns.
            grp.SelectionMode = C1.Web.UI.Controls.C1ToolBar.SelectionMode.None;
            grp.Text = text;
            if (width >= 0)
            {
                grp.Width = width;
            }
            return grp;
        }

        /// <summary>
        /// Replaces CssClass with a space plus css, so an empty css gives a single space. The image
        /// resolves through the editor only when imageName is non-empty.
        /// </summary>
        private C1ToolBarButton GetToolbarButton(string text, string toolTip, string css, TextImageRelation textImageRelation, string imageName, string cmdName, IconType iconType)
        {
            C1ToolBarButton b = new C1ToolBarButton();
            b.Text = text;
            b.CssClass = " " + css;
            b.TextImageRelation = textImageRelation;
            b.ToolTip = toolTip;
            if (!String.IsNullOrEmpty(imageName))
            {
                b.ImageUrl = _editor.GetImageResource(imageName, iconType);
            }
            b.CommandName = cmdName;
            return b;
        }

        /// <summary>
        /// Passing -1 leaves the toolbar width unset, so all toolbars here size themselves.
        /// </summary>
        private C1ToolBar GetToolbar(string id, string css)
        {
            return GetToolbar(id, css, -1);
        }

        /// <summary>
        /// The outer panel takes the editor's full width and height, so the header, body and footer
        /// sit inside a box of the same size.
        /// </summary>
        private System.Web.UI.Control CreateContainer()
        {
            System.Web.UI.WebControls.Panel div = new Panel();
            div.ID = "Container";
            div.Width = this._editor.Width;
            div.Height = this._editor.Height;

            if (!this._editor.Enabled)
            {
                // A disabled editor gets an extra " C1Disabled" class on the outer panel. The
                // runtime tab control is also disabled separately in GetToolbarPanel.
                div.CssClass += " C1Disabled";
            }

            // The context menu is added only at runtime, and it is the first child, ahead of the
            // header, body and footer.
            if (!_isDesignMode)
            {
                div.Controls.Add(CreateContextMenu());
            }

            return div;
        }

        /// <summary>
        /// Builds the hidden context-menu div. It holds a hidden word list, with id ClientID plus
        /// "_Wordlist" and no items, followed by the visible menu list of six entries.
        /// </summary>
        private System.Web.UI.Control CreateContextMenu()
        {
            HtmlGenericControl div = new HtmlGenericControl("div");
            div.ID = CONST_ID_CONTEXTMENU;
            div.Attributes.Add("class", CONST_CSS_CONTEXTMENU);
            div.Style.Add(HtmlTextWriterStyle.Display, "none");

            HtmlGenericControl wordUl = new HtmlGenericControl("ul");
            wordUl.Attributes.Add("id", _editor.ClientID + "_Wordlist");
            wordUl.Attributes.Add("class", CONST_CSS_LIST);
            wordUl.Style.Add(HtmlTextWriterStyle.Display, "none");
            div.Controls.Add(wordUl);

            HtmlGenericControl ul = new HtmlGenericControl("ul");
            ul.Attributes.Add("class", CONST_CSS_LIST);
            div.Controls.Add(ul);

            // The first entry gets the class "C1ListItem C1FirstListItem". A new builder is
            // created for each entry so classes never carry over between entries.
            System.Text.StringBuilder liCss = new System.Text.StringBuilder(CONST_CSS_LISTITEM);
            liCss.AppendFormat(" {0}", CONST_CSS_FIRSTLISTITEM);
            Control menuItem = CreateMenuItem("Cut", liCss.ToString(), CONST_CSS_CUTMENUITEM);
            ul.Controls.Add(menuItem);

            liCss = new System.Text.StringBuilder(CONST_CSS_LISTITEM);
            liCss.AppendFormat(" {0}", CONST_CSS_ALTERNATINGLISTITEM);
            menuItem = CreateMenuItem("Copy", liCss.ToString(), CONST_CSS_COPYMENUITEM);
            ul.Controls.Add(menuItem);

            liCss = new System.Text.StringBuilder(CONST_CSS_LISTITEM);
            // Paste and Edit hyperlink carry only the base C1ListItem class.
            menuItem = CreateMenuItem("Paste", liCss.ToString(), CONST_CSS_PASTEMENUITEM);
            ul.Controls.Add(menuItem);

            liCss = new System.Text.StringBuilder(CONST_CSS_LISTITEM);
            liCss.AppendFormat(" {0}", CONST_CSS_ALTERNATINGLISTITEM);
            menuItem = CreateMenuItem("Remove hyperlink", liCss.ToString(), CONST_CSS_REMOVELINKITEM);
            ul.Controls.Add(menuItem);

            liCss = new System.Text.StringBuilder(CONST_CSS_LISTITEM);
            menuItem = CreateMenuItem("Edit hyperlink", liCss.ToString(), CONST_CSS_EDITLINKITEM);
            ul.Controls.Add(menuItem);

            liCss = new System.Text.StringBuilder(CONST_CSS_LISTITEM);
            // The final entry, TagInspector, gets "C1ListItem C1LastListItem".
            liCss.AppendFormat(" {0}", CONST_CSS_LASTLISTITEM);
            menuItem = CreateMenuItem("TagInspector", liCss.ToString(), CONST_CSS_TAGINSPECTORMENUITEM);
            ul.Controls.Add(menuItem);

            return div;
        }

        /// <summary>
        /// Builds a list item with the given class and an inner span whose class is C1TextNode plus
        /// the item class, for example "C1TextNode C1CutItem". The label is added as literal text.
        /// </summary>
        private Control CreateMenuItem(string text, string liCss, string anchorCss)
        {
            HtmlGenericControl li = new HtmlGenericControl("li");
            li.Attributes.Add("class", liCss);
            // The inner element is a span, not a link element, so it carries no href.
            HtmlGenericControl anchor = new HtmlGenericControl("span");
            li.Controls.Add(anchor);
            anchor.Attributes.Add("class", string.Format("{0} {1}", CONST_CSS_TEXTNODE, anchorCss));
            anchor.Controls.Add(new LiteralControl(text));
            return li;
        }
    }
}
