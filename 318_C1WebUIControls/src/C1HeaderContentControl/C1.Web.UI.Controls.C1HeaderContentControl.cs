/*
 * Builds a server control that renders a header panel and a content panel inside one div, with the
 * text and templates placed in the panels. The panels are created lazily by their properties.
 * CreateChildControls fills them from the header text and the Header and Content templates, then
 * adds them in an order set by the content side. At render time the control's CSS classes, the
 * panel classes and the panel sizes are computed from the state hooks (expanded, content side,
 * orientation), written out, and then put back to their stored values. The virtual Determine* and
 * Internal* hooks hold the base behaviour (always expanded, content below, vertical, postbacks
 * ignored), and derived controls override them. Outside design mode, OnPreRender registers the
 * client script control and postback handling, and Render emits the JSON data and the script
 * descriptors.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel.Design;

using C1.Util.Licensing;

using C1.Web.UI.Interfaces;
using C1.Web.UI.Controls.C1Expander;

namespace C1.Web.UI.Controls.C1HeaderContentControl
{
    #region C1HeaderContentControl Control
    /// <summary>
    /// Markup children are parsed as properties, so the Header and Content elements in the toolbox
    /// snippet fill the ITemplate properties rather than becoming child controls.
    /// </summary>
    [LicenseProviderAttribute()]
    [ToolboxData("<{0}:C1HeaderContentControl Width=\"100px\" Height=\"200px\" HeaderSize=\"25px\" runat=\"server\"><Header>Header</Header><Content>Content</Content></{0}:C1HeaderContentControl>")]
    [ToolboxBitmap(typeof(C1HeaderContentControl), "C1HeaderContentControl.png")]
    [Designer("C1.Web.UI.Design.C1HeaderContentControlDesigner, C1.Web.UI.Design.3")]
    [System.ComponentModel.Localizable(true)]
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class C1HeaderContentControl : C1ThemeableControl, System.Web.UI.INamingContainer, IPostBackDataHandler, IPostBackEventHandler, IC1ThemeSupport, System.Web.UI.IStateManager
    {
        /// <summary>
        /// Set once by VerifyLicense in the constructor and read by the license check in
        /// OnPreRender.
        /// </summary>
        internal bool _productLicensed = false;
        /// <summary>
        /// Built in the constructor with this control passed as both arguments; LoadPostData uses
        /// it to pull this control's JSON hashtable out of the posted form values.
        /// </summary>
        protected C1.Web.UI.Interfaces.JsonSerializableHelper JsonHelper;

        /// <summary>
        /// Both templates are assigned through the Header and Content properties and instantiated
        /// into the panels by CreateChildControls. In design mode a missing template is replaced by
        /// a parsed one-space template.
        /// </summary>
        protected ITemplate HeaderTemplate = null;
        protected ITemplate ContentTemplate = null;
        /// <summary>
        /// Only the string constructor sets this; CreateChildControls turns a non-empty value into
        /// a LiteralControl placed ahead of any header template output.
        /// </summary>
        private string _headerText;
        /// <summary>
        /// Both class names are assigned by SetHeaderContentClassNames during construction. They
        /// serve as each panel's base class and as the suffix of its C1Opened-/C1Closed- compound
        /// class.
        /// </summary>
        protected string _headerPanelClassName;
        protected string _contentPanelClassName;
        /// <summary>
        /// Created on first access by the HeaderPanel and ContentPanel getters, so reading those
        /// properties never yields null.
        /// </summary>
        private ContentPanel _headerPanelControl = null;
        private ContentPanel _contentPanelControl = null;

        /// <summary>
        /// Factory used by the ContentPanel getter; derived controls override it to supply another
        /// panel. The content gets automatic scrollbars, while the header factory below uses none.
        /// </summary>
        protected virtual ContentPanel CreateContentPanel()
        {
            return new ContentPanel(ScrollBars.Auto, "C1hOuter",
                "C1hInner", "C1hContent");
        }

        protected virtual ContentPanel CreateHeaderPanel()
        {
            return new ContentPanel(ScrollBars.None, "C1hOuter",
                "C1hInner", "C1hContent");
        }

        /// <summary>
        /// Called from the base constructor, so a derived override runs before the derived
        /// constructor's body and must not depend on anything that body sets.
        /// </summary>
        protected virtual void SetHeaderContentClassNames()
        {
            _headerPanelClassName = "C1hHeaderPanel";
            _contentPanelClassName = "C1hContentPanel";
        }

        #region .ctor
        /// <summary>
        /// Create a new instance of the C1HeaderContentControl.
        /// </summary>
        public C1HeaderContentControl() : base(HtmlTextWriterTag.Div)
        {
            // The helper is created first so it exists for postback handling whatever happens in
            // the steps after it.
            JsonHelper = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);

            VerifyLicense();
            // Class names must be set here, before any render, because
            // DetermineHeaderPanelCssClass and GetPanelCompoundCssClass read the fields directly.
            SetHeaderContentClassNames();
        }

        /// <summary>
        ///  Create a new instance of the C1HeaderContentControl with text.
        /// </summary>
        /// <param name="headerText">Header text.</param>
        public C1HeaderContentControl(string headerText)
            : this()
        {
            // this() has already created the JSON helper, checked the license and set the class
            // names; the text is only stored until CreateChildControls runs.
            _headerText = headerText;
        }
        #endregion

        #region Licensing
        internal virtual void VerifyLicense()
        {
            // The control counts as licensed when validation succeeds or when the request is
            // treated as local host; otherwise the flag stays false.
            LicenseInfo info = ProviderInfo.Validate(typeof(C1HeaderContentControl), this);
            _productLicensed = info.IsValid || info.IsLocalHost;
        }

        internal virtual void InternalVerifyLicense(string key)
        {
            // Same rule as VerifyLicense, but it passes an explicit key together with the assembly
            // that called this method.
            LicenseInfo info = ProviderInfo.Validate(typeof(C1HeaderContentControl), this, Assembly.GetCallingAssembly(), key);
            _productLicensed = info.IsValid || info.IsLocalHost;
        }
        #endregion

        #region Override from PresenterBase
        /// <summary>
        /// AccessKey property for the ToggleControl.
        /// </summary>
        [JsonAttribute(IncludeDefaultValue = true, HasDefaultValue = true, DefaultValue = "")]
        [Layout(LayoutType.Behavior | LayoutType.Sizes)]
        public override String AccessKey
        {
            get
            {
                // The override adds only the Json and Layout attributes; the value itself is still
                // kept by the base control.
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }
        #endregion

        #region fields

        #region ContentUrl
        /// <summary>
        /// Gets or sets a content URL to load on demand into the content area.
        /// </summary>
        [JsonAttribute(IncludeDefaultValue = true, HasDefaultValue = true, DefaultValue = "")]
        [DefaultValue("")]
        [Layout(LayoutType.Appearance)]
        [UrlProperty()]
        public String ContentUrl
        {
            get
            {
                // A missing entry and a whitespace-only entry both read as empty, so
                // CreateChildControls treats "  " as no URL and uses the content template instead.
                if (this.ViewState["ContentUrl"] == null)
                {
                    return String.Empty;
                }
                string s = (string)this.ViewState["ContentUrl"];
                if (s.Trim() == "")
                {
                    return string.Empty;
                }
                // A non-blank value is returned untrimmed; for example " page.aspx" comes back
                // with its leading space.
                return s;

            }
            set
            {
                // The raw value, null included, is stored; the getter normalizes null and blank
                // values on every read.
                this.ViewState["ContentUrl"] = value;
            }
        }
        #endregion

        /// <summary>
        /// Protected and backed by view state, so only derived controls set it. A missing entry
        /// reads as false, and Render passes the value to FlowPanel.SetFlowPanelOrientation.
        /// </summary>
        [DefaultValue(false)]
        protected bool FlowRight
        {
            get
            {
                return (this.ViewState["FlowRight"] != null) && (bool)this.ViewState["FlowRight"];
            }
            set
            {
                this.ViewState["FlowRight"] = value;
            }
        }

        #region Concrete Overrides

        #region public override string[] EmbeddedVisualStyles
        /// <summary>
        /// Gets the names of various visual styles that can applied to a control.
        /// </summary>
        public override string[] EmbeddedVisualStyles
        {
            get
            {
                // A new array is built on each call; its five names match the cases in the size
                // and border-box switch statements further down.
                return new string[] { 
                "ArcticFox",
                "Office2007Black",
                "Office2007Blue",
                "Office2007Silver",
                "Vista"
                };
            }
        }
        #endregion

        #region public override string VisualStyle
        /// <summary>
        /// Gets the name of a visual style.
        /// </summary>
        [Layout(LayoutType.Appearance)]
        [JsonAttribute(IncludeDefaultValue = true, HasDefaultValue = true, DefaultValue = "")]
        public override String VisualStyle
        {
            get
            {
                // Read by GetVisualStyleCssClassName and by the per-style size and border methods,
                // so changing it alters both the class names and the computed panel sizes.
                return base.VisualStyle;
            }
            set
            {
                base.VisualStyle = value;
            }
        }
        #endregion
        #region Browsable( true ) DisplayVisible
        /// <summary>
        /// True if item is visible; Otherwise, false.
        /// </summary>
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        [Description("Gets or sets a value that indicates whether a server control is rendered as UI on the page.")]
        [Category("Behavior")]
        [DefaultValue(true)]
        [JsonAttribute(IncludeDefaultValue = true, HasDefaultValue = true, DefaultValue = true)]
        [Layout(LayoutType.Behavior)]
        public bool DisplayVisible
        {
            get
            {
                // A missing entry means visible. Unlike Visible, false still renders the markup
                // and registers the scripts; AddAttributesToRender only adds display:none.
                if (this.ViewState["DisplayVisible"] == null)
                {
                    return true;
                }
                return (bool)this.ViewState["DisplayVisible"];
            }
            set
            {
                this.ViewState["DisplayVisible"] = value;
            }
        }
        #endregion

        #region public override bool Enabled
        /// <summary>
        /// Gets or sets a value indicating whether a control is enabled.
        /// </summary>
        [JsonAttribute(IncludeDefaultValue = true, HasDefaultValue = true, DefaultValue = true)]
        public override bool Enabled
        {
            get
            {
                // DetermineCompoundCssClass reads this to add the -C1Disabled segment to the
                // compound class.
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }
        #endregion

#region public bool SuppressHeaderPostbacks
        /// <summary>
        /// Whether or not we suppress the client-side click handlers of 
        /// any elements in the header sections. For instance, if the header
        /// section contained a LinkButton. Ordinarily, clicking on the link
        /// button would post back the page. By setting this property to true,
        /// we prevent any the button's event handler from deflecting the toggle
        /// event sent by the containing control.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Whether or not we suppress the client-side click handlers of any elements in the header sections.")]
        [JsonAttribute(IncludeDefaultValue = true, HasDefaultValue = true, DefaultValue = false)]
        [Layout(LayoutType.Behavior)]
        public bool SuppressHeaderPostbacks
        {
            get
            {
                // A missing entry reads as false. Server code here only serializes the value,
                // through its Json attribute, and takes no other action on it.
                if( this.ViewState["SuppressHeaderPostbacks"] == null)
                {
                    return false;
                }
                return (bool)this.ViewState["SuppressHeaderPostbacks"];
            }
            set
            {
                this.ViewState["SuppressHeaderPostbacks"] = value;
            }
        }
        #endregion

        #region Browsable( true ) HeaderSize
        /// <summary>
        /// The amount of space reserved for the header elements. Without this
        /// parameter, the buttons and header will have only the amount of space
        /// needed to render text or non-text headers. However, it might be desireable
        /// to reserve more space in order to display all header controls evenly, for
        /// example.
        /// </summary>
        [Layout(LayoutType.Sizes)]
        [DefaultValue(typeof(Unit), "")]
        [JsonAttribute(IncludeDefaultValue=true, HasDefaultValue=true, DefaultValue="")]
        [Category("Layout")]
        public virtual Unit HeaderSize
        {
            get
            {
                // Empty when unset. It sets the collapsed height (vertical) or collapsed width
                // (horizontal), a vertical header's height, and a horizontal header's width.
                if( this.ViewState["HeaderSize"] == null )
                {
                    return Unit.Empty;
                }
                return (Unit)this.ViewState["HeaderSize"];
            }
            set
            {
                this.ViewState["HeaderSize"] = value;
            }
        }
        #endregion

        #region public override Unit Width
        /// <summary>
        /// Width of control.
        /// </summary>
        [JsonAttribute(IncludeDefaultValue = true, HasDefaultValue = true, DefaultValue = "")]
        [Layout(LayoutType.Sizes)]
        public override Unit Width
        {
            get
            {
                // AddAttributesToRender replaces this value for the duration of one render and
                // then restores it, so the stored width never holds the computed one.
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        #endregion

        #region public override Unit Height
        /// <summary>
        /// Height of control.
        /// </summary>
        [JsonAttribute(IncludeDefaultValue = true, HasDefaultValue = true, DefaultValue = "")]
        [Layout(LayoutType.Sizes)]
        public override Unit Height
        {
            get
            {
                // Like Width, this is swapped in AddAttributesToRender. Render also reads it to
                // split the height between the header and the content.
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        #endregion

        #region public ContentPanel HeaderPanel
        /// <summary>
        /// Gets the control that is used as the header panel.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Description("Gets the control that is used as the header panel.")]
        public ContentPanel HeaderPanel
        {
            get
            {
                // The fixed ID "hdr" keeps the panel's ClientID predictable inside this naming
                // container, which HeaderPanelID exposes to the client.
                if( _headerPanelControl == null )
                {
                    _headerPanelControl = CreateHeaderPanel();
                    _headerPanelControl.ID = "hdr";
                    if( this.IsDesignMode )
                    {
                        // The inline style is added only in design mode, at creation, so it is not
                        // re-added on later reads.
                        _headerPanelControl.Attributes.Add( "style", "overflow:hidden;margin:0;padding:0;" );
                    }
                }
                return _headerPanelControl;
            }
        }
        #endregion

        #region public ContentPanel ContentPanel
        /// <summary>
        /// Gets the control that is used as the content panel.
        /// </summary>
        [Description("Gets the control that is used as the content panel.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContentPanel ContentPanel
        {
            get
            {
                // Same lazy pattern as HeaderPanel, with the fixed ID "cnt"; in the designer the
                // content panel allows scrolling where the header hides overflow.
                if( _contentPanelControl == null )
                {
                    _contentPanelControl = CreateContentPanel();
                    _contentPanelControl.ID = "cnt";
                    if( this.IsDesignMode )
                    {
                        _contentPanelControl.Attributes.Add( "style", "overflow:auto;margin:0;padding:0;" );
                    }
                }
                return _contentPanelControl;
            }
        }
        #endregion

        #region public string HeaderPanelID
        /// <summary>
        /// Gets the ClientID of the header region panel.
        /// </summary>
        [JsonAttribute(IsReadOnly = true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable( false )]
        public string HeaderPanelID
        {
            get
            {
                // Reading this creates the panel if needed; the ClientID includes this control's
                // naming-container prefix.
                if( HeaderPanel == null )
                {
                    return String.Empty;
                }
                return HeaderPanel.ClientID;
            }
        }
        #endregion

        #region public string ContentPanelID
        /// <summary>
        /// Gets the content panel client ID for the C1HeaderContentControl.
        /// </summary>
        [Description("Gets the content panel client ID for the C1HeaderContentControl.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [JsonAttribute(IsReadOnly = true)]
        public string ContentPanelID
        {
            get
            {
                if( ContentPanel == null )
                {
                    return String.Empty;
                }
                // ContentPanelID is marked read-only for JSON, so the client gets this ID without
                // it being read back from a postback.
                return ContentPanel.ClientID;
            }
        }

        #endregion

        #region ITemplate Header
        /// <summary>
        /// Gets or sets the content of a HeaderControl.
        /// </summary>
        [Browsable(false)]
        [Description("Gets or sets the content of a HeaderControl.")]
        [Layout(LayoutType.Expando)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(( string )null)]  
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(ContentPanel))]
        [TemplateInstanceAttribute(TemplateInstance.Single)]
        public ITemplate Header
        {
            get 
            { 
                // Instantiated once, into HeaderPanel, as the TemplateContainer attribute
                // declares, so template bindings see the panel as their container.
                return this.HeaderTemplate; 
            }
            set
            {
                this.HeaderTemplate = value;
            }
        }
        #endregion

        #region ITemplate Content

        /// <summary>
        /// Gets or sets the content of a ContentControl.
        /// </summary>
        [TemplateInstanceAttribute(TemplateInstance.Single)]
        [Description("Gets or sets the content of a ContentControl.")]
        [Browsable(false)]
        [DefaultValue(( string )null)]  
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [RefreshProperties(RefreshProperties.All)]
        [TemplateContainer(typeof(ContentPanel))]
        [Layout(LayoutType.Expando)]
        public ITemplate Content
        {
            get
            {
                // Skipped entirely by CreateChildControls when ContentUrl is non-blank.
                return this.ContentTemplate;
            }
            set
            {
                this.ContentTemplate = value;
            }
        }
        #endregion

        #endregion

        #region Implementations for Abstract Members
        protected override void OnInit(System.EventArgs e)
        {
            // Base initialization runs first, and then the children are built.
            base.OnInit(e);

            // Building the children during Init means the template controls exist in time to take
            // part in view state loading and postback processing.
            EnsureChildControls();
        }

        protected override void EnsureChildControls()
        {
            base.EnsureChildControls();
        }

        public override System.Web.UI.ControlCollection Controls
        {
            get
            {
                // Any access to Controls, including the framework's own, builds the header and
                // content first, so the collection is never seen without them.
                EnsureChildControls();
                return base.Controls;
            }
        }

        protected override void CreateChildControls()
        {
            // Clearing makes a repeated call rebuild the top-level list instead of adding the
            // panels twice.
            Controls.Clear();

            // The literal is added before the template is instantiated, so the header text appears
            // ahead of the template's controls.
            if( _headerText != null
                && _headerText.Length > 0 )
            {
                LiteralControl lc = new LiteralControl( _headerText );
                HeaderPanel.Controls.Add( lc );
            }

            if( HeaderTemplate != null )
            {
                // Outside design mode, a missing header template leaves the header holding only
                // the text literal, if there is one.
                HeaderTemplate.InstantiateIn(HeaderPanel);
            }
            else if (IsDesignMode)
            {
                this.CreateDefaultHeaderTemplateForDesign();
            }
            // A non-blank ContentUrl leaves the content panel without template controls; the
            // content is meant to be loaded from that URL on demand.
            if( String.IsNullOrEmpty( ContentUrl ) )
            {
                if( ContentTemplate != null )
                {
                    ContentTemplate.InstantiateIn(ContentPanel);
                }
                else if (IsDesignMode)
                {
                    this.CreateDefaultContentTemplateForDesign();
                }
            }

            // The last argument puts the content first for the Top and Left sides. With the base
            // side, Bottom, the header is added first and the content second.
            AddCreatedChildControlsToPage(true, true, this.DetermineContentSide() == C1ExpandDirection.Top ||
                this.DetermineContentSide() == C1ExpandDirection.Left);
        }

        /// <summary>
        /// Finds the design site on this control or the nearest ancestor and parses a one-space
        /// template. The template is only stored here and is instantiated on the next
        /// CreateChildControls call.
        /// </summary>
        private void CreateDefaultContentTemplateForDesign()
        {
            ISite site = GetSite(this);
            if (site != null)
            {
                IDesignerHost designerHost = (
                    IDesignerHost)site.GetService(typeof(IDesignerHost));
                if (designerHost != null)
                {
                    ContentTemplate = System.Web.UI.Design.ControlParser.ParseTemplate(
                        designerHost, " ");
                }
            }
        }

        /// <summary>
        /// Header version of the design-time default; it also does nothing when no site or no
        /// designer host is found.
        /// </summary>
        private void CreateDefaultHeaderTemplateForDesign()
        {
            ISite site = GetSite(this);
            if (site != null)
            {
                IDesignerHost designerHost = (
                    IDesignerHost)site.GetService(typeof(IDesignerHost));
                if (designerHost != null)
                {
                    HeaderTemplate = System.Web.UI.Design.ControlParser.ParseTemplate(
                        designerHost, " ");
                }
            }
        }

        /// <summary>
        /// The header is added either before or after the content, depending on addContentBefore.
        /// In the designer a collapsed control leaves its content panel out; at run time the
        /// content is always added so the client can expand it.
        /// </summary>
        protected virtual void AddCreatedChildControlsToPage(bool addHeader, bool addContent, bool addContentBefore)
        {
            if (addHeader)
            {
                if (!addContentBefore)
                {
                    Controls.Add(HeaderPanel);
                }
            }
            if (addContent)
            {
                // With the base DetermineIsExpanded returning true, this condition always holds
                // unless a derived control reports itself collapsed.
                if (DetermineIsExpanded() || !IsDesignMode)
                {
                    Controls.Add(ContentPanel);
                }
            }
            if (addHeader)
            {
                if (addContentBefore)
                {
                    Controls.Add(HeaderPanel);
                }
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Makes sure an ID is assigned, so the rendered element and the script descriptor
            // share the same ClientID.
            EnsureID();

            // The stored sizes are saved so the computed sizes can be rendered and then undone,
            // leaving view state unchanged.
            Unit oldWidth = Width;
            Unit oldHeight = Height;

            // Overflow is always rendered as visible, whatever other styles are set.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "visible");
            if (!DisplayVisible)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            }

            // For example, a collapsed vertical control with HeaderSize 25px renders at 25px high,
            // whatever its Height is.
            Width = DetermineControlWidth();
            Height = DetermineControlHeight();

            base.AddAttributesToRender(writer);

            // Restores the sizes after the base has written them; without this the collapsed size
            // would become the stored one.
            Width = oldWidth;
            Height = oldHeight;
        }

        protected override void OnPreRender( System.EventArgs e )
        {
            // The license check runs before anything else in PreRender and is given the flag set
            // during construction.
            C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense( _productLicensed, this.Page, this );
            base.OnPreRender( e );

            // In the designer none of the script or postback wiring is registered.
            if( !IsDesignMode )
            {
                ThemeHelper.RegisterRunTimeVisualStyle();
                CurrentScriptManager.RegisterScriptControl( this );

                if (this.Page != null)
                {
                    // These two registrations make the page call LoadPostData on every postback,
                    // even when no form field carries this control's name, and send
                    // RaisePostBackEvent to this control.
                    this.Page.RegisterRequiresRaiseEvent(this);
                    this.Page.RegisterRequiresPostBack(this);
                }
            }
        }

        protected override void Render( System.Web.UI.HtmlTextWriter writer )
        {
            // Children must exist before their CSS and sizes are adjusted below.
            EnsureChildControls();
            C1.Web.UI.Controls.Licensing.LicCheck.RenderLicenseWebComment( writer, this.IsDesignMode );

            if( !DetermineIsExpanded())
            {
                // The display:none style is added to the panel's own style collection during
                // render, so the content stays in the markup while hidden.
                this.ContentPanel.Style.Add(HtmlTextWriterStyle.Display, "none");
                if( this.IsDesignMode )
                {
                    this.ContentPanel.Style.Add(HtmlTextWriterStyle.Height, "0");
                }
            }

            // Every property changed below is saved here and restored after base.Render, so the
            // computed values never stay in properties or view state. Without the restore, for
            // example, the border-box subtraction would build up on each render.
            string controlCssClass = this.CssClass;
            string origHeaderCssClass = this.HeaderPanel.CssClass;
            string origContentCssClass = this.ContentPanel.CssClass;
            Unit origHeaderWidth = this.HeaderPanel.Width;
            Unit origHeaderHeight = this.HeaderPanel.Height;
            Unit origContentWidth = this.ContentPanel.Width;
            Unit origContentHeight = this.ContentPanel.Height;

            string idCssClass = "";
            if( DetermineIsExpanded())
            {
                idCssClass = " C1Opened";
            }
            else
            {
                idCssClass = " C1Closed";
            }
            idCssClass += " " + DetermineContentSideCssClass();
            idCssClass += " " + DetermineCompoundCssClass();
            // For example, CssClass "my", VisualStyle "Vista", expanded, side Bottom, enabled
            // gives "C1HeaderContentControl my C1HeaderContentControl_Vista C1Opened C1Bottom
            // C1HeaderContentControl_Vista-C1Bottom".
            this.CssClass = string.Format(this.GetTopSelectorCssClassName() + " {0} {1}{2}",
                controlCssClass,
                this.GetVisualStyleCssClassName(),
                idCssClass);
            // The panel classes are computed while the original panel classes are still in place,
            // because both Determine methods read them.
            this.HeaderPanel.CssClass = DetermineHeaderPanelCssClass();
            this.ContentPanel.CssClass = DetermineContentPanelCssClass();
            this.HeaderPanel.Width = DetermineHeaderPanelWidth();
            this.ContentPanel.Width = DetermineContentPanelWidth();
            if( DetermineOrientation() == Orientation.Vertical )
            {
                // The header height defaults to the per-style value (27 px for every style) and is
                // replaced by HeaderSize when one is set. Only the HeaderSize case sets the header
                // panel's height explicitly.
                double headerHeight = this.DetermineHeaderHeightFromCssInPx();
                if (!HeaderSize.IsEmpty)
                {
                    headerHeight = HeaderSize.Value;
                    this.HeaderPanel.Height = Unit.Pixel((int)headerHeight);
                }
                if (!Height.IsEmpty)
                {
                    double controlHeight = Height.Value;
                    // For example, Height 200px with HeaderSize 25px gives the content 175px.
                    // Without a HeaderSize the default 27 is used and the content gets 173px. No
                    // height is set when the result is zero or less.
                    double contentHeight = controlHeight - headerHeight;
                    if (contentHeight > 0)
                    {
                        this.ContentPanel.Height = Unit.Pixel((int)contentHeight);
                    }
                }
            }
            else
            {
                if( !Height.IsEmpty )
                {
                    // In horizontal layout the panels sit side by side, so each takes the full
                    // control height.
                    this.HeaderPanel.Height = this.Height;
                    this.ContentPanel.Height = this.Height;
                }
            }
            // Must follow the size assignments above, because it shrinks only pixel sizes that are
            // already set on the panels.
            this.UpdateHeaderContentPanelsSizeAcordingBorderBox();
            // The returned dictionary holds the CSS classes that were replaced, and
            // RestoreOriginalCssClasses uses it after rendering.
            Dictionary<WebControl, string> savedCss = FlowPanel.SetFlowPanelOrientation(this,
                this.DetermineOrientation(), this.FlowRight);

            // Everything the element needs is in place at this point: the control's attributes,
            // the panel classes and the panel sizes.
            base.Render( writer );

            FlowPanel.RestoreOriginalCssClasses(savedCss);
            this.CssClass = controlCssClass;
            this.HeaderPanel.CssClass = origHeaderCssClass;
            this.ContentPanel.CssClass = origContentCssClass;
            this.HeaderPanel.Width = origHeaderWidth;
            this.HeaderPanel.Height = origHeaderHeight;
            this.ContentPanel.Width = origContentWidth;
            this.ContentPanel.Height = origContentHeight;

            if( !this.IsDesignMode )
            {
                // A fresh helper writes the JSON data field after the control's element, and the
                // script descriptors are registered during Render as the script manager expects.
                JsonSerializableHelper jsh = new JsonSerializableHelper(this);
                jsh.RenderJsonDataField(writer);
                this.CurrentScriptManager.RegisterScriptDescriptors(this);
            }
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            EnsureChildControls();

            bool renderControlsOutsideTable = false;

            // Only the designer, in horizontal orientation, wraps the panels in a one-row table so
            // that they appear side by side.
            bool shouldRenderTable = this.IsDesignMode
                && this.DetermineOrientation() == Orientation.Horizontal
                && !renderControlsOutsideTable;
            if( shouldRenderTable )
            {
                writer.AddAttribute("border", "0");
                writer.AddAttribute("cellpadding", "0");
                writer.AddAttribute("cellspacing", "0");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute("valign", "top");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
            }
            // The order matches the order in which AddCreatedChildControlsToPage added the panels:
            // content first for Top and Left, header first otherwise.
            C1ExpandDirection contentSide = this.DetermineContentSide();
            if (contentSide == C1ExpandDirection.Top
                || contentSide == C1ExpandDirection.Left)
            {
                if( !renderControlsOutsideTable )
                {
                    ContentPanel.RenderControl(writer);
                }
                if( shouldRenderTable )
                {
                    // Closes the first cell and opens the second, so each panel gets its own
                    // top-aligned cell.
                    writer.RenderEndTag();
                    writer.AddAttribute("valign", "top");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                }
                HeaderPanel.RenderControl(writer);
            }
            else
            {
                HeaderPanel.RenderControl(writer);
                if( shouldRenderTable )
                {
                    writer.RenderEndTag();
                    writer.AddAttribute("valign", "top");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                }
                if( !renderControlsOutsideTable )
                {
                    ContentPanel.RenderControl(writer);
                }
            }
            if( shouldRenderTable )
            {
                // Closes the cell, the row and the table, in that order.
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The base renders the children through RenderChildren above; the design-time visual
            // style is written after them, inside the element.
            base.RenderContents(writer);
            this.ThemeHelper.RenderDesignTimeVisualStyle(writer);
        }
        #endregion

        protected override List<ScriptDescriptor> GetScriptDescriptors()
        {
            List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();


            // The client type name must match the type defined in the embedded client script; the
            // descriptor is bound to this control's ClientID.
            ScriptControlDescriptor desc = new ScriptControlDescriptor( "C1.Web.UI.Controls.C1HeaderContentControl.C1HeaderContentControl", this.ClientID );
            descriptors.Add( desc );
            return descriptors;
        }

        protected override List<ScriptReference> GetScriptReferences()
        {
            List<ScriptReference> references = base.GetScriptReferences();
            // The base references come first, and then the control's own client script.
            references.Add(___GetHeaderedContentControlScriptReference());
            return references;
        }

        internal static System.Web.UI.ScriptReference ___GetHeaderedContentControlScriptReference()
        {
            var scriptRef = new System.Web.UI.ScriptReference("C1.Web.UI.Controls.C1HeaderContentControl.Resources.C1HeaderContentControlClient.js", "C1.Web.UI.Controls.3");
            // NotifyScriptLoaded set to true makes the script manager expect the script to report
            // when it has loaded.
            scriptRef.NotifyScriptLoaded = true;
            return scriptRef;
        }

        public override void RenderDesignTimeStyleSheets(HtmlTextWriter writer, bool beforeVisualStyle)
        {
            // Design-time stylesheets are written only in the designer, and only in the pass that
            // comes before the visual style.
            if (!this.IsDesignMode)
            {
                return;
            }
            if (beforeVisualStyle)
            {
                // WARNING: apparently order of rendered css is important, be sure to render custom css immediately.
                string customCssUrl = "C1.Web.UI.Controls.C1HeaderContentControl.Resources.C1HeaderContentControl.css";
                this.ThemeHelper.RenderDesignTimeStyleSheet(writer, customCssUrl, true);
            }
        }

        /// <summary>
        /// At run time the common stylesheet is registered once per pass before the visual style,
        /// under a fixed key that is the same for every instance.
        /// </summary>
        public override void RegisterRunTimeStyleSheets(bool beforeVisualStyle)
        {
            if (beforeVisualStyle)
            {
                // WARNING: apparently order of rendered css is important, be sure to render custom css immediately.
                string urlCustom = this.Page.ClientScript.GetWebResourceUrl(this.GetType(),
                    "C1.Web.UI.Controls.C1HeaderContentControl.Resources.C1HeaderContentControl.css")
                    .Replace("&t", "&amp;t");
                this.ThemeHelper.RegisterRunTimeStyleSheet(urlCustom, "C1HeaderContentControl_common_css");
            }
        }
        #region IPostBackDataHandler región
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The helper returns null when the post holds no data for this control; that case
            // reports no change.
            Hashtable postData = JsonHelper.GetJsonData(postCollection);
            if (postData != null)
                return this.InternalLoadPostData(postData);

            return false;
        }

        public void RaisePostDataChangedEvent()
        {
            // RaisePostBackEvent calls the same hook, so an override can run twice in one request:
            // once after a reported data change and once for the raised event.
            this.InternalRaisePostbackServerEvents();
        }

        #endregion

        #region IPostBackEventHandler región
        public void RaisePostBackEvent(string eventArgument)
        {
            this.InternalRaisePostbackServerEvents();
        }
        #endregion

        #region IStateManager Members

        bool System.Web.UI.IStateManager.IsTrackingViewState
        {
            get
            {
                // The explicit IStateManager members forward to the control's own protected view
                // state methods.
                return this.IsTrackingViewState;
            }
        }

        void System.Web.UI.IStateManager.LoadViewState(object state)
        {
            this.LoadViewState(state);
        }

        object System.Web.UI.IStateManager.SaveViewState()
        {
            return this.SaveViewState();
        }

        void System.Web.UI.IStateManager.TrackViewState()
        {
            this.TrackViewState();
        }

        #endregion

        #region virtual protected
        /// <summary>
        /// Base hook ignores the posted data and reports no change; derived controls override it to
        /// apply the client's state.
        /// </summary>
        virtual protected bool InternalLoadPostData(Hashtable data)
        { 
            return false;
        }

        /// <summary>
        /// The base hook is empty, so in the base control postbacks have no server-side effect.
        /// </summary>
        virtual protected void InternalRaisePostbackServerEvents()
        { 
        }

        virtual protected Unit DetermineControlWidth()
        {
            // For example, a collapsed horizontal control with HeaderSize 30px renders 30px wide;
            // in every other case the stored Width is used.
            if (!DetermineIsExpanded()
                && this.DetermineOrientation() == Orientation.Horizontal)
            {
                return this.HeaderSize;
            }
            return this.Width;
        }

        virtual protected Unit DetermineControlHeight()
        {
            if (!DetermineIsExpanded()
                && this.DetermineOrientation() == Orientation.Vertical)
            {
                return this.HeaderSize;
            }
            return this.Height;
        }

        private Unit DetermineContentPanelWidth()
        {
            // Vertical panels stack, so the content takes the full control width when one is set;
            // otherwise it keeps its own width.
            if (this.DetermineOrientation() == Orientation.Vertical)
            {
                if (!this.Width.IsEmpty)
                {
                    return this.Width;
                }
                return this.ContentPanel.Width;
            }
            else
            {
                if (!this.Width.IsEmpty)
                {
                    // Horizontal panels share the width. For example, Width 300px and HeaderSize
                    // 25px leave the content 275px; a result of zero or less falls back to the
                    // panel's own width.
                    double calculatedWidth = this.Width.Value - this.DetermineHeaderPanelWidth().Value;
                    if (calculatedWidth > 0)
                    {
                        return Unit.Pixel((int)calculatedWidth);
                    }
                }
                return this.ContentPanel.Width;
            }
        }

        private Unit DetermineHeaderPanelWidth()
        {
            // Vertical: the header takes the control's width when one is set. Horizontal: it takes
            // HeaderSize when set. In all other cases the panel keeps its own width.
            if (this.DetermineOrientation() == Orientation.Vertical)
            {
                if (!this.Width.IsEmpty)
                {
                    return this.Width;
                }
            }
            else
            {
                if (!this.HeaderSize.IsEmpty)
                {
                    return this.HeaderSize;
                }
                Unit res =  Unit.Pixel((int)this.DetermineHeaderWidthFromCssInPx());

            }
            return this.HeaderPanel.Width;
        }

        /// <summary>
        /// Turns outer pixel sizes into inner ones by subtracting each panel's border box.
        /// Non-pixel and empty sizes are left unchanged, and results below zero are clamped to 0.
        /// </summary>
        private void UpdateHeaderContentPanelsSizeAcordingBorderBox()
        {
            C1BorderBox zero = new C1BorderBox(0, 0);
            C1BorderBox headerPanelBorderBox = this.DetermineHeaderPanelBorderBox();
            C1BorderBox contentPanelBorderBox = this.DetermineContentPanelBorderBox();
            double width;
            double height;

            if (!this.HeaderPanel.Width.IsEmpty)
                if (this.HeaderPanel.Width.Type == UnitType.Pixel)
                {
                    // For example, a 25px header with the header border box (2, 2) is set to 23px.
                    width = this.HeaderPanel.Width.Value - headerPanelBorderBox.horizontal - zero.horizontal;
                    if (width < 0)
                    {
                        width = 0;
                    }
                    this.HeaderPanel.Width = Unit.Pixel((int)width);
                }
            if (!this.HeaderPanel.Height.IsEmpty)
                if (this.HeaderPanel.Height.Type == UnitType.Pixel)
                {
                    height = this.HeaderPanel.Height.Value - headerPanelBorderBox.vertical - zero.vertical;
                    if (height < 0)
                    {
                        height = 0;
                    }
                    this.HeaderPanel.Height = Unit.Pixel((int)height);
                }
            if (!this.ContentPanel.Width.IsEmpty)
                if (this.ContentPanel.Width.Type == UnitType.Pixel)
                {
                    width = this.ContentPanel.Width.Value - contentPanelBorderBox.horizontal - zero.horizontal;
                    if (width < 0)
                    {
                        width = 0;
                    }
                    this.ContentPanel.Width = Unit.Pixel((int)width);
                }
            if (!this.ContentPanel.Height.IsEmpty)
                if (this.ContentPanel.Height.Type == UnitType.Pixel)
                {
                    // For example, a content height of 2px or less becomes 0 rather than negative.
                    height = this.ContentPanel.Height.Value - contentPanelBorderBox.vertical - zero.vertical;
                    if (height < 0)
                    {
                        height = 0;
                    }
                    this.ContentPanel.Height = Unit.Pixel((int)height);
                }
        }

        internal double DetermineHeaderWidthFromCssInPx()
        {
            // The horizontal header width uses the same per-style value as the vertical header
            // height.
            return this.DetermineHeaderHeightFromCssInPx();
        }

        internal double DetermineHeaderHeightFromCssInPx()
        {
            string responceVisualStyle = this.VisualStyle;
            // Each named style returns 27, and so does any other value, including an empty style.
            switch (responceVisualStyle)
            {
                case "ArcticFox":
                    return 27;
                case "Office2007Black":
                    return 27;
                case "Office2007Blue":
                    return 27;
                case "Office2007Silver":
                    return 27;
                case "Vista":
                    return 27;

            }
            return 27;
        }

        /// <summary>
        /// Every style gets the header border box (2, 2); derived controls can override this per
        /// style.
        /// </summary>
        virtual internal C1BorderBox DetermineHeaderPanelBorderBox()
        {
            string responceVisualStyle = this.VisualStyle;

            switch (responceVisualStyle)
            {
                case "ArcticFox":
                    return new C1BorderBox(2, 2);
                case "Office2007Black":
                    return new C1BorderBox(2, 2);
                case "Office2007Blue":
                    return new C1BorderBox(2, 2);
                case "Office2007Silver":
                    return new C1BorderBox(2, 2);
                case "Vista":
                    return new C1BorderBox(2, 2);
            }
            return new C1BorderBox(2, 2);
        }

        /// <summary>
        /// Every style gets the content border box (1, 2); derived controls can override this per
        /// style.
        /// </summary>
        virtual internal C1BorderBox DetermineContentPanelBorderBox()
        {
            string responceVisualStyle = this.VisualStyle;

            switch (responceVisualStyle)
            {
                case "ArcticFox":
                    return new C1BorderBox(1, 2);
                case "Office2007Black":
                    return new C1BorderBox(1, 2);
                case "Office2007Blue":
                    return new C1BorderBox(1, 2);
                case "Office2007Silver":
                    return new C1BorderBox(1, 2);
                case "Vista":
                    return new C1BorderBox(1, 2);
            }
            return new C1BorderBox(1, 2);
        }

        virtual protected bool DetermineIsExpanded()
        {
            // The base control is always open, so it always renders as C1Opened and never hides
            // its content.
            return true;
        }

        virtual protected string DetermineContentSideCssClass()
        {
            // Maps each of the four sides to a class; any other enum value throws an HttpException
            // and the render stops.
            C1ExpandDirection contentSide = this.DetermineContentSide();
            switch (contentSide)
            {
                case C1ExpandDirection.Top: return "C1Top";
                case C1ExpandDirection.Right: return "C1Right";
                case C1ExpandDirection.Bottom: return "C1Bottom";
                case C1ExpandDirection.Left: return "C1Left";
            }
            throw new HttpException("(e992384)DetermineContentSideCssClass failed.");
        }

        /// <summary>
        /// Can be used by derived classes to supply a css class based on things like the
        /// visual style and whether or not the control is enabled and in which direction
        /// the content expands. This css class gets rendered in the HTML.
        /// </summary>
        /// <returns>A css class.</returns>
        virtual protected string DetermineCompoundCssClass()
        {
            // Uses the visual-style class when there is one and the top class otherwise. For
            // example, Vista, disabled, Bottom gives
            // "C1HeaderContentControl_Vista-C1Disabled-C1Bottom", and no style with enabled gives
            // "C1HeaderContentControl-C1Bottom".
            string cssClass = this.GetVisualStyleCssClassName();
            if( cssClass == "" )
            {
                cssClass = this.GetTopSelectorCssClassName();
            }
            string compoundClass = cssClass;
            if (!this.Enabled)
            {
                compoundClass += "-C1Disabled";
            }
            compoundClass += "-" + this.DetermineContentSideCssClass();
            return compoundClass;
        }
        virtual protected C1ExpandDirection DetermineContentSide()
        {
            // The base side is Bottom, so the header comes before the content in both the child
            // order and the rendering.
            return C1ExpandDirection.Bottom;
        }

        virtual protected Orientation DetermineOrientation()
        {
            // The base control stacks vertically, so the height split in Render applies and
            // HeaderSize sets the header's height.
            return Orientation.Vertical;
        }

        /// <summary>
        /// Returns the css class name for the top-most element en the C1HeaderContentControl default markup.
        /// </summary>
        /// <returns>The css class name for the top-most element in the C1HeaderContentControl default markup.</returns>
        virtual protected string GetTopSelectorCssClassName()
        {
            // Derived controls override this to change both the leading class and the fallback
            // prefix of the compound class.
            return "C1HeaderContentControl";
        }

        virtual protected string GetVisualStyleCssClassName()
        {
            // Returns an empty string when no style is set, so Render's format then leaves a bare
            // separating space.
            string visualStyle = this.VisualStyle;
            if (visualStyle == String.Empty)
                return "";
            else
                return String.Format("C1HeaderContentControl_{0}", visualStyle);
        }

        protected string DetermineHeaderPanelCssClass()
        {
            // For example, a HeaderPanel.CssClass of "x", when expanded, gives "x C1hHeaderPanel
            // C1Opened-C1hHeaderPanel". Without a user class the result starts with
            // "C1hHeaderPanel".
            string css = _headerPanelClassName;
            if (!String.IsNullOrEmpty(HeaderPanel.CssClass))
            {
                css = " " + css;
                css = HeaderPanel.CssClass + css;
            }
            css += " " + this.GetPanelCompoundCssClass(false);
            return css;
        }

        protected string DetermineContentPanelCssClass()
        {
            // Same construction as the header, giving for example "C1hContentPanel
            // C1Opened-C1hContentPanel" when no user class is set.
            string css = _contentPanelClassName;
            if (!String.IsNullOrEmpty(ContentPanel.CssClass))
            {
                css = " " + css;
                css = ContentPanel.CssClass + css;
            }
            css += " " + this.GetPanelCompoundCssClass(true);
            return css;
        }


        private string GetPanelCompoundCssClass(bool isContentPanel)
        {
            string res = "";
            // Combines the open or closed state with the panel's base class, for example
            // "C1Closed-C1hContentPanel".
            if (this.DetermineIsExpanded())
            {
                res += "C1Opened-";
            }
            else
            {
                res += "C1Closed-";
            }
            if (isContentPanel)
            {
                return res + _contentPanelClassName;
            }
            else
            {
                return res + _headerPanelClassName;
            }
        }

        #endregion
        #endregion

        #region Protected members

        protected bool ParseBool(object o)
        {
            // A bool is returned as is, and a string goes through bool.Parse, which throws on text
            // it does not recognise. Other objects are parsed through ToString with failures
            // swallowed, and null gives false.
            if (o is bool)
            {
                return (bool)o;
            }
            if (o is string)
            {
                return bool.Parse((string)o);
            }
            if (o != null)
            {
                try
                {
                    return bool.Parse(o.ToString());
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        #endregion

        #region Private members
        private static ISite GetSite(System.Web.UI.Control webControl)
        {
            // Walks up from the control through its parents and returns the first site found, or
            // null when none of them is sited.
            if (webControl.Site != null)
                return webControl.Site;

            for (System.Web.UI.Control control = webControl.Parent; control != null; control = control.Parent)
                if (control.Site != null)
                    return control.Site;

            return null;
        }

        #endregion
    }
    #endregion
}
