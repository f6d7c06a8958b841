using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.Design.WebControls;

using C1.Web.UI;

namespace C1.Web.UI.Controls.C1Accordion
{
	/// <summary>
	/// C1Accordion is an ASP.NET control that represents Accordion user interface (UI) panel,
	/// which contains collection of expandable content panes.
	/// </summary>
	[ToolboxData("<{0}:C1Accordion runat=\"server\" Width=\"300px\" Height=\"300px\"></{0}:C1Accordion>")]
	[ParseChildren(true)]
	[LicenseProvider()]
	[System.Drawing.ToolboxBitmap(typeof(C1Accordion), "C1Accordion.png")]
	[Designer("C1.Web.UI.Design.C1AccordionDesigner, C1.Web.UI.Design.3")]
	public class C1Accordion : C1ThemeableDataBoundControl, IPostBackDataHandler, IPostBackEventHandler, INamingContainer, ICompositeControlDesignerAccessor, C1.Web.UI.Interfaces.IC1Serializable, IUrlResolutionService
	{
		#region Fields
		internal bool _productLicensed;
		internal bool IsPreviewMode;
		private static readonly object EventSelectedPaneChanged = new object();
		private C1.Web.UI.Interfaces.JsonSerializableHelper _JsonSerializableImpl;

		private C1AccordionPaneCollection _panes;
		private Dictionary<int, bool> _storedPaneProperties_Expanded = new Dictionary<int, bool>();
		private Dictionary<int, bool> _storedPaneProperties_AutoPostBack = new Dictionary<int, bool>();
		private Dictionary<int, bool> _storedPaneProperties_SuppressHeaderPostbacks = new Dictionary<int, bool>();
		private Dictionary<int, C1.Web.UI.Controls.C1Expander.C1ExpandDirection> _storedPaneProperties_Orientation = new Dictionary<int, C1.Web.UI.Controls.C1Expander.C1ExpandDirection>();
		private Dictionary<int, string> _storedPaneProperties_CssClass = new Dictionary<int, string>();
		private Dictionary<int, Unit> _storedPaneProperties_Width = new Dictionary<int, Unit>();
		private Dictionary<int, Unit> _storedPaneProperties_Height = new Dictionary<int, Unit>();
		private Dictionary<int, Unit> _storedPaneProperties_HeaderSize = new Dictionary<int, Unit>();
		private bool _subControlsDataBound;

		internal ulong _visiblePanesVersion;
		private List<C1AccordionPane> _visiblePanes;
		internal string _postBackEventReference;
		#endregion

		#region Ctors
		/// <summary>
		/// C1Accordion is an ASP.NET control that represents Accordion user interface (UI) panel,
		/// which contains collection of expandable content panes.
		/// </summary>
		public C1Accordion()
		{
		    this.VerifyLicense();
			_JsonSerializableImpl = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);
		}

        internal virtual void VerifyLicense()
        {
			C1.Util.Licensing.LicenseInfo licInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Accordion), this);
            _productLicensed = licInfo.IsValid || licInfo.IsLocalHost;
        }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

            EnsureChildControls();
		}
		#endregion Ctors



		#region Create child controls

		protected override void CreateChildControls()
		{
            // Child controls are rebuilt from scratch on every call, so any controls left over
            // from an earlier creation are dropped first.
            Controls.Clear();
            if (RequiresDataBinding)
			{
                //If we've specified a data source then we need to bind to it now if required, otherwise the DataSource details
                //will be lost when previously rendered ViewState is reloaded
                if (!String.IsNullOrEmpty(this.DataSourceID) || this.DataSource != null)
				{
					// When a data source is set, binding creates the panes itself, so the plain
					// creation from the Panes collection below is skipped.
					EnsureDataBound();
					return;
				}
			}

            // Clearing again keeps the collection empty when RequiresDataBinding is set but no
            // data source is configured.
            Controls.Clear();
            CreateChildControlsFromPanes(false);
		}

		private int PerformDataBindingInternal(IEnumerable retrievedData)
		{
			int count = 0;
			
			if (retrievedData != null)
			{
				//Child controls are recreated every time, so we need to clear this collection
				//on every call to PerformDataBinding.
				this.Panes.Clear();

				foreach (object o in retrievedData)
				{
					C1AccordionPane pane = this.CreateAccordionPane();
					// Only the row whose position matches SelectedIndex starts expanded. With
					// SelectedIndex 2, the third data item is the open pane.
					pane.Expanded = (count == this.SelectedIndex);

					string headerValue = "";
					// ContentField feeds the value that ends up in the header panel further down,
					// and HeaderField feeds the content panel. The two are crossed here, so
					// renaming either variable or field changes which panel shows what.
					if (this.ContentField.Length > 0)
						headerValue = DataBinder.GetPropertyValue(o, ContentField, null);
					else
					{
						// With no field name, the value falls back to the second public property
						// of the item. If the item has fewer than two properties or that property
						// is null, an empty string is used.
						PropertyDescriptorCollection attributes = TypeDescriptor.GetProperties(o);
						headerValue = string.Empty;
						if (attributes.Count >= 2 && attributes[1].GetValue(o) != null)
							headerValue = attributes[1].GetValue(o).ToString();
					}

					string contentValue = "";
					if (this.HeaderField.Length > 0)
						contentValue = DataBinder.GetPropertyValue(o, HeaderField, null);
					else
					{
						// With no field name, the value falls back to the first public property of
						// the item. If the item has no properties or that property is null, an
						// empty string is used.
						PropertyDescriptorCollection attributes = TypeDescriptor.GetProperties(o);
						contentValue = string.Empty;
						if (attributes.Count >= 1 && attributes[0].GetValue(o) != null)
							contentValue = attributes[0].GetValue(o).ToString();
					}

					pane.SetHeaderPanelContent(contentValue);
					pane.SetContentPanelContent(headerValue);
					this.Panes.Add(pane);
					count++;
				}

				// The panes were rebuilt above, so the old child controls no longer match and must
				// be replaced.
				this.Controls.Clear();

				this.CreateChildControlsFromPanes(true);
				ChildControlsCreated = true;
				// This runs after the panes exist so that expansion matches SelectedIndex. It also
				// clamps an index past the end to the last bound row.
				EnsureSelectedPane();
			}

			// Returns the number of data items bound. A null data source returns 0 and leaves
			// Panes untouched.
			return count;
		}

		public sealed override void DataBind()
		{
			base.DataBind();
		}

		protected override void EnsureDataBound()
		{
			base.EnsureDataBound();
			// Each child pane is data-bound only once per control instance, even if
			// EnsureDataBound runs again.
			if (!_subControlsDataBound)
			{
				foreach (Control childPanel in this.Controls)
				{
					childPanel.DataBind();
				}
				_subControlsDataBound = true;
			}
		}

		protected virtual void CreateChildControlsFromPanes(bool dataBinding)
		{
			// Only panes with Visible set take part. In design mode, panes that are hidden from
			// display or removed are also kept out of the control tree.
			for (int i = 0; i < this.AvailablePanes.Count; i++)
			{
				if( this.IsDesignMode)
				{
					if( this.AvailablePanes[i].DisplayVisible && (! this.AvailablePanes[i].Removed))
					{
						if (FlowRight)
							this.Controls.AddAt(0, this.AvailablePanes[i]);
						else
							this.Controls.Add(this.AvailablePanes[i]);
					}
				}
				else
				{
					if (FlowRight)
						this.Controls.AddAt(0, this.AvailablePanes[i]);
					else
						this.Controls.Add(this.AvailablePanes[i]);
				}
			}
			// This loop runs over all available panes, including ones skipped in design mode, so
			// every pane gets its OutlookUI flag and its own child controls.
			int paneIndex = 0;
			foreach (C1AccordionPane p in this.AvailablePanes)
			{
                EnsurePaneCeation(p, paneIndex);
			    paneIndex++;
			}

			ChildControlsCreated = true;
		}

		#endregion Create child controls

		#region Public properties
		#region C1Accordion Specific Properties

		/// <summary>
		/// True if child panels should flow right, false otherwise.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets a value that indicates whether or not children will flow to the right side of the control.")]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[Category("Behavior")]
		[DefaultValue(false)]
        [Json(true, true, false)]
        protected bool FlowRight
		{
			get
			{
				// When no value has been stored in view state, the default is false.
				return this.ViewState["FlowRight"] != null && (bool)this.ViewState["FlowRight"];
			}
			set
			{
				this.ViewState["FlowRight"] = value;
			}
		}

        [Json(true, true, false)]
		[DefaultValue(false)]
		[Category("Behavior")]
        [Layout(LayoutType.Behavior)]
		[Description("Sets or retrieves a value that indicates whether or not the control posts back to the server each time a user interacts with the control. ")]
		public bool AutoPostBack
		{
			get
			{
				return this.ViewState["AutoPostBack"] != null && (bool)this.ViewState["AutoPostBack"];
			}
			set
			{
				this.ViewState["AutoPostBack"] = value;
			}
		}

        [Json(true, true, "")]
        [DefaultValue(typeof(Unit), "")]
		[Category("Layout")]
        [Layout(LayoutType.Sizes)]
		public Unit DefaultHeaderSize
		{
			get
			{
				object obj = this.ViewState["DefaultHeaderSize"];
				if (obj == null)
					return Unit.Empty;
				return (Unit)obj;
			}
			set
			{
				this.ViewState["DefaultHeaderSize"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates which side is expanded.
		/// </summary>
		/// <remarks>
        /// Gets or sets a value that indicates which side is expanded.
		/// </remarks>
		[DefaultValue(C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Bottom)]
        [Json(true, true, C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Bottom)]
        [Layout(LayoutType.Behavior)]
		public virtual C1.Web.UI.Controls.C1Expander.C1ExpandDirection ExpandDirection
		{
			get
			{
				object obj = this.ViewState["ExpandDirection"];
				if (obj == null)
					return C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Bottom;
				return (C1.Web.UI.Controls.C1Expander.C1ExpandDirection)obj;
			}

			set
			{
			    this.ViewState["ExpandDirection"] = value;
			}
		}

		/// <summary>
		/// Gets a collection of C1AccordionPane objects representing the child panes in the Accordion.
		/// </summary>
		/// <remarks>
		/// Gets a collection of C1AccordionPane objects representing the child panes in the Accordion.
		/// </remarks>
		[Description("Collection of child panes in the Accordion.")]
		[MergableProperty(false)]
		[Category("Appearance")]
        [Layout(LayoutType.Appearance)]
		[NotifyParentProperty(true)]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public C1AccordionPaneCollection Panes
		{
			get
			{
				if (_panes == null)
					_panes = new C1AccordionPaneCollection(this);
				return _panes;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public List<C1AccordionPane> AvailablePanes
		{
			get
			{
				// The filtered list is cached and rebuilt only when the Panes collection reports a
				// new Version. Any change to the collection must bump that Version, or this list
				// will be stale.
				if (this._visiblePanes == null || this._visiblePanesVersion != this.Panes.Version)
				{
					_visiblePanes = new List<C1AccordionPane>();
					for (int i = 0; i < this.Panes.Count; i++)
					{
						if (this.Panes[i].Visible)
							this._visiblePanes.Add(this.Panes[i]);
					}
					_visiblePanesVersion = this.Panes.Version;
				}
				return this._visiblePanes;
			}
		}

		/// <summary>
		/// Gets or sets the zero-based index of the selected AccordionPane.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The AccordionPane specified by the SelectedIndex value will automatically have its Expanded 
		/// value set to true.
		/// </para>
		/// </remarks>
        [Layout(LayoutType.Behavior)]
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Index of the AccordionPane to be displayed")]
		[DefaultValue(0)]
        [Json(true, true, 0)]
		public int SelectedIndex
		{
			get
			{
				object obj = this.ViewState["SelectedIndex"];
				if (obj != null)
					return (int)obj;
				return 0;
			}
			set
			{
				this.ViewState["SelectedIndex"] = value;
			}
		}


		/// <summary>
		/// True if Accordion require an expanded pane at all times (clicking a pane will always close the previously opened pane), false otherwise.
		/// </summary>
		/// <remarks>
		/// True if Accordion requires an expanded pane at all times (clicking a pane will always close the previously opened pane), false otherwise.
		/// </remarks>
		[Browsable(true)]
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Whether or not clicking the header will close the currently opened pane (leaving all the Accordion's panes closed).")]
        [Layout(LayoutType.Behavior)]
        [Json(true, true, true)]
		public bool RequireOpenedPane
		{
			get
			{
				object obj = this.ViewState["RequireOpenedPane"];
				if (obj == null)
					return true;
				return (bool)obj;
			}
			set
			{
				this.ViewState["RequireOpenedPane"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the selected pane in the C1Accordion.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The AccordionPane specified will automatically have its Expanded value set to true and the 
		/// SelectedIndex will be updated accordingly.
		/// </para>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets the selected pane in the Accordion.")]
		[Browsable(false)]
		public C1AccordionPane SelectedPane
		{
			get
			{
				// Reading the selected pane also updates the Expanded flags of every pane and may
				// clamp SelectedIndex, so this getter has side effects.
				EnsureSelectedPane();
				int index = SelectedIndex;
				// Returns null for a negative index or when no panes are visible.
				if (index < 0 || index >= AvailablePanes.Count)
					return null;
				return AvailablePanes[index];
			}

			set
			{
				// Only visible panes can be selected. Passing a hidden pane or null throws.
				int index = AvailablePanes.IndexOf(value);

				if (index < 0)
					throw new ArgumentOutOfRangeException("value");

				SelectedIndex = index;
			}
		}

		/// <summary>
		/// This enables or disables the native postbacks for all the headers.
		/// </summary>
		/// <remarks>
		/// 
		/// Default is false. This setting is handy when any of headers consist something that would 
		/// naturally produce postback, for example buttons or asp:hyperlinks, you can turn Suppress 
		/// postbacks on so those behaviour would be minimized.
		/// 
		/// </remarks>
        [Json(true, true, false)]
        [Layout(LayoutType.Behavior)]
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Whether or not we suppress the client-side click handlers of any elements in the header sections.")]
		[DefaultValue(false)]
		public bool SuppressHeaderPostbacks
		{
			get
			{
				object obj = this.ViewState["SuppressHeaderPostbacks"];
				if (obj == null)
					return false;
				return (bool)obj;
			}
			set
			{
				this.ViewState["SuppressHeaderPostbacks"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the Accordion will automatically adjust its 
		/// size based on the size of its contained panes. 
		/// </summary>
		/// <remarks>
		/// Gets or sets a value that indicates whether the Accordion will automatically adjust its 
		/// size based on the size of its contained panes. 
		/// </remarks>
        [Layout(LayoutType.Sizes)]
		[Description("Determines how the width or height of the Accordion control will be controlled. Default value is None. If it is set to None, then the Accordion can increase as large or as small as necessary to fit the pane's information. If it is set to Fill then it will always be equal to its height or width for horizontal orientation.")]
		[Browsable(true)]
		[Category("Layout")]
		[DefaultValue(C1AccordionAutoSize.None)]
        [Json(true, true, C1AccordionAutoSize.None)]
		public virtual C1AccordionAutoSize AutoSize
		{
			get
			{
				object obj = this.ViewState["AutoSize"];
				if (obj == null)
					return C1AccordionAutoSize.None;
				return (C1AccordionAutoSize)obj;
			}
			set
			{
				this.ViewState["AutoSize"] = value;
			}
		}


		#endregion C1Accordion Specific Properties

		#region  System.Web.UI.WebControls.WebControl

		[Category("Layout")]
        [Layout(LayoutType.Sizes)]
		[Json(true, true, "")]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

        [Layout(LayoutType.Sizes)]
		[Json(true, true, "")]
		[Category("Layout")]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		#endregion  System.Web.UI.WebControls.WebControl

		#region  C1ThemeableControlBase properties you need to think about regarding client side use
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				return new string[] { "ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista" };
			}
		}

        [Layout(LayoutType.Appearance)]
        [Json(true, true, "")]
		public override string VisualStyle
		{
			get
			{
				return base.VisualStyle;
			}
			set
			{
				base.VisualStyle = value;
			}
		}

        [Json(true, false, true)]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		[DefaultValue("~/C1Accordion/VisualStyle")]
		[Layout(LayoutType.Appearance)]
		public override string VisualStylePath
		{
			get
			{
				return base.VisualStylePath;
			}
			set
			{
				base.VisualStylePath = value;
			}
		}

		#endregion  C1ThemeableControlBase properties you need to think about regarding client side use

		#region Animation properties

		/// <summary>
		/// Gets or sets a value that indicates the duration (in milliseconds) of animation.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value that indicates the duration (in milliseconds) of animation.
		/// </remarks>
		[Description("Animation duration in milliseconds.")]
		[DefaultValue(500)]
		[NotifyParentProperty(true)]
		[Category("Behavior")]
        [Json(true, true, 500)]
        [Layout(LayoutType.Behavior)]
		public virtual int AnimationDuration
		{
			get
			{
				object obj = this.ViewState["AnimationDuration"];
				if (obj == null)
					return 500;
				return (int)obj;
			}
			set
			{
				// Negative durations are stored as 0.
				if (value < 0)
					value = 0;
				this.ViewState["AnimationDuration"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicate transition of expand animation.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value that indicate transition of expand animation.
		/// </remarks>
		[DefaultValue(Easing.EaseOutCubic)]
        [Json(true, true, Easing.EaseOutCubic)]
		[Description("Specifies the transition for expand animation.")]
		[NotifyParentProperty(true)]
		[Category("Behavior")]
        [Layout(LayoutType.Behavior)]
		public virtual Easing ExpandEasing
		{
			get
			{
				object obj = this.ViewState["ExpandEasing"];
				if (obj == null)
					return Easing.EaseOutCubic;
				return (Easing)obj;
			}
			set
			{
				this.ViewState["ExpandEasing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates transition of collapse animation.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value that indicates transition of collapse animation.
		/// </remarks>
		[Description("Specifies the transition for collapse animation.")]
		[DefaultValue(Easing.EaseOutCubic)]
		[NotifyParentProperty(true)]
		[Category("Behavior")]
        [Layout(LayoutType.Behavior)]
        [Json(true, true, Easing.EaseOutCubic)]
		public virtual Easing CollapseEasing
		{
			get
			{
				object obj = this.ViewState["CollapseEasing"];
				if (obj == null)
					return Easing.EaseOutCubic;
				return (Easing)obj;
			}
			set
			{
				this.ViewState["CollapseEasing"] = value;
			}
		}

		#endregion Animation properties

		#region System.Web.UI.Control properties

        [Layout(LayoutType.Behavior)]
        [Json(true, true, "")]
        public override string AccessKey
		{
			get
			{
				return base.AccessKey;
			}
			set
			{
				base.AccessKey = value;
			}
		}
		#endregion System.Web.UI.Control properties
		#endregion  Public properties

		#region  Protected properties
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}
		#endregion  Protected properties

		#region Public events
		[Category("Behavior")]
		[Description("Raised when the selected pane is changed.")]
		public event EventHandler SelectedPaneChanged
		{
			add
			{
				Events.AddHandler(EventSelectedPaneChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedPaneChanged, value);
			}
		}
		protected virtual void OnSelectedPaneChanged(EventArgs e)
		{
			EventHandler handler = Events[EventSelectedPaneChanged] as EventHandler;

			if (handler != null)
				handler(this, e);
		}
		#endregion Public events

		#region  Rendering & CSS support
        public override void RenderDesignTimeStyleSheets(HtmlTextWriter writer, bool beforeVisualStyle)
		{
			if (!IsDesignMode)
				return;

			if (beforeVisualStyle)
			{
				string cssPath = GetCssLayoutResourcePath();
				ThemeHelper.RenderDesignTimeStyleSheet(writer, cssPath, true);
			}
		}

		public override void RegisterRunTimeStyleSheets(bool beforeVisualStyle)
		{
			if (beforeVisualStyle)
			{
				// Inside the generated resource URL, "&t" is changed to "&amp;t" so the link is
				// valid inside the emitted markup.
				string ss = Page.ClientScript.GetWebResourceUrl(this.GetType(), GetCssLayoutResourcePath()).Replace("&t", "&amp;t");

				ThemeHelper.RegisterRunTimeStyleSheet(ss, "c1webaccordion_css_common");
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
            // The license check runs before the base pre-render, so it happens even when
            // registration below is skipped.
            C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);

            base.OnPreRender(e);

			if (!IsDesignMode)
			{
				ThemeHelper.RegisterRunTimeVisualStyle();

			    CurrentScriptManager.RegisterScriptControl(this);
				if(this.Page != null)
				{
					// This is needed to enable the event validation
					// http://support.microsoft.com/kb/915853
					this.Page.RegisterRequiresRaiseEvent(this);
					// Registering for postback makes LoadPostData run on every postback. That is
					// how the client-chosen SelectedIndex comes back even when no event is raised.
					this.Page.RegisterRequiresPostBack(this);
                    this._postBackEventReference = this.Page.ClientScript.GetPostBackEventReference(this, String.Empty);
				}
			}
		}

		/// <summary>
		/// Deermine the CSS class to use for Content box top/bottom/left/right shape
		/// </summary>
		protected virtual string DetermineContentSideCssClass()
		{
			C1.Web.UI.Controls.C1Expander.C1ExpandDirection dir = ExpandDirection;

			switch (dir)
			{
				case C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Top:
					return "C1Top";
				case C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Right:
					return "C1Right";
				case C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Bottom:
					return "C1Bottom";
				case C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Left:
					return "C1Left";
				default:
					// Only the four expand directions are handled. Any other value stops
					// rendering.
					throw new HttpException("(e992384)DetermineContentSideCssClass failed.");
			}
		}

		/// <summary>
		/// Complete CSS class names to be assigned to this control
		/// </summary>
		protected virtual string DetermineCompoundCssClass()
		{
            string cls = this.GetVisualStyleCssClassName();
            if (cls == "")
            {
                cls = this.GetTopSelectorCssClassName();
            }
			// This produces names such as "C1Accordion_Vista-C1Bottom", or
			// "C1Accordion-C1Left-C1Disabled" when no visual style is set.
			cls+= "-" + DetermineContentSideCssClass();
			if (!Enabled)
				cls += "-C1Disabled";
			if (IsDesignMode)
				cls = cls + " C1DesignMode-" + cls;
			return cls;
		}

        protected virtual string GetTopSelectorCssClassName()
        {
            return "C1Accordion";
        }


        protected virtual string GetVisualStyleCssClassName()
        {
            string vs = VisualStyle;
            if (vs == string.Empty)
            {
                return "";
            }
            else
            {
                return string.Format("C1Accordion_{0}", vs);
            }
        }
		/// <summary>
		/// Adds the HTML attributes to be rendered.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Making sure an ID exists keeps ClientID stable before attributes are written.
			EnsureID();
			string cls = CssClass;
			string xcls = "";

			xcls += " " + DetermineContentSideCssClass();
			xcls += " " + DetermineCompoundCssClass();

            if (string.IsNullOrEmpty(VisualStyle))
            {
                // The stored CssClass is replaced only for this render. It becomes the top
                // selector, then the optional visual style class, then the user class, then the
                // side and compound classes.
                CssClass = string.Format(this.GetTopSelectorCssClassName() + " {0}", cls);
            }
            else
            {
                CssClass = string.Format(this.GetTopSelectorCssClassName() + " {0} {1}", this.GetVisualStyleCssClassName(), cls);
            }
            CssClass = CssClass+xcls;

			EnsureID();
            string key = AccessKey;
            // AccessKey is blanked while the base writes attributes, so the outer div does not get
            // the access key. It is put back straight after.
            AccessKey = String.Empty;
            base.AddAttributesToRender(writer);
            AccessKey = key;

			// When no ID was set, the generated client id is written so that the client script can
			// still find the element.
			if (ID == null)
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);

			// restore CssClass:
			CssClass = cls;
		}

		internal Orientation DetermineOrientation()
		{
			if (ExpandDirection == C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Left || ExpandDirection == C1.Web.UI.Controls.C1Expander.C1ExpandDirection.Right)
				return Orientation.Horizontal;
			return Orientation.Vertical;
		}

		#endregion  Rendering & CSS support
		#region Render

		protected override void EnsureChildControls()
		{
			base.EnsureChildControls();
			EnsureChildControlsInternalEnd();
		}

		public virtual void EnsureChildControlsInternalEnd()
		{
			// Panes added after the controls were first created trigger a full rebuild. Removing
			// panes does not, because this only checks for a higher pane count.
			if (this.AvailablePanes.Count > this.Controls.Count)
			{
				this.Controls.Clear();
				this.CreateChildControlsFromPanes(false);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
            C1.Web.UI.Controls.Licensing.LicCheck.RenderLicenseWebComment(writer, this.IsDesignMode);

			// Make sure panes are created prior to rendering.
			EnsureChildControls();
            // The flow-panel helper changes the CSS classes of the children. It returns the
            // original classes so they can be restored once rendering is done.
            Dictionary<WebControl, string> _UnfixedCssClasses = FlowPanel.SetFlowPanelOrientation(this, this.DetermineOrientation(), this.FlowRight);
			// A selected pane that is not displayed is replaced by the first visible pane.
			if (SelectedPane != null && ! SelectedPane.DisplayVisible) {
                SelectedPane = AvailablePanes[0];
            }

            this.OnRenderStart(writer);
            base.Render(writer);
            this.OnRenderEnd(writer);

            FlowPanel.RestoreOriginalCssClasses(_UnfixedCssClasses);
		}
        #region Render sub-style
		/// <summary>
		/// Prepares the panes before the C1Accordion is rendered.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter that is used to render the control.</param>
        protected virtual void OnRenderStart(HtmlTextWriter writer)
		{
            int paneIndex = 0;
		    double firstHeaderSizeUpTo = 0;
            ArrayList expandedPanes = new ArrayList();
			foreach (C1AccordionPane pane in this.AvailablePanes)
			{
                //Ensure the main cotnrol's control collection is filled, to prevent controls were 
                //not recreated if there's no base.render so far in the mail control's render, since 
                //no controls will be added if onrenderstart doesn't ensure. If the control collection 
                //this.Controls is empty, in the later operation "this.Controls.AddAt" will throw an exception..
                this.EnsurePaneCeation(pane, paneIndex);

			    // Pane properties are changed for this render only. OnRenderEnd restores them by
			    // the same index, so both loops must go over AvailablePanes in the same order.
			    this.SetPanePropertiesBeforeRender(pane, paneIndex);
				// Collect the expanded panes.
			    if (pane.Expanded)
			    {
			        expandedPanes.Add(pane);
			    }

                // In Fill mode the header sizes of every displayed pane are added up along the
                // axis of expansion. The expanded panes then share whatever space is left.
                if (this.AutoSize == C1AccordionAutoSize.Fill && this.DetermineOrientation() == Orientation.Vertical)
                {
                    firstHeaderSizeUpTo += GetPaneHeaderSizeIncludeBordersInPx(true, pane);
                }
                else if (this.AutoSize == C1AccordionAutoSize.Fill && this.DetermineOrientation() == Orientation.Horizontal)
                {
                    firstHeaderSizeUpTo += GetPaneHeaderSizeIncludeBordersInPx(false, pane);
                }
                paneIndex++;
			}

		    if (this.AutoSize == C1AccordionAutoSize.Fill && this.DetermineOrientation() == Orientation.Vertical)
		    {
                if (!this.Height.IsEmpty)
                {
                    double panesSize = CalculateFillSizeForExpandedPane(firstHeaderSizeUpTo, expandedPanes);
                    // When the headers leave no room, or when no pane is expanded, the content
                    // sizes stay as they are.
                    if (panesSize > 0)
                    {
                        for (int i = 0; i < expandedPanes.Count; i++)
                        {
                            C1AccordionPane pane = (C1AccordionPane)expandedPanes[i];
                            if (this.OutlookUI)
                            {
                                pane.Height = pane.HeaderSize;
                                // In Outlook mode the pane itself is cut down to its header size,
                                // and the content panel carries the filled size.
                                pane.ContentPanel.Height = Unit.Pixel((int)panesSize);
                            }
                            else
                            {
                                pane.ContentPanel.Height = Unit.Pixel((int)panesSize);
                            }
                        }
                    }
                }
		    }
            else if (this.AutoSize == C1AccordionAutoSize.Fill && this.DetermineOrientation() == Orientation.Horizontal)
            {
                if (!this.Width.IsEmpty)
                {
                    double panesSize = CalculateFillSizeForExpandedPane(firstHeaderSizeUpTo, expandedPanes);
                    if (panesSize > 0)
                    {
                        for (int i = 0; i < expandedPanes.Count; i++)
                        {
                            C1AccordionPane pane = (C1AccordionPane)expandedPanes[i];
                            if (this.OutlookUI)
                            {
                                pane.Width = pane.HeaderSize;
                                pane.ContentPanel.Width = Unit.Pixel((int)panesSize);
                            }
                            else
                            {
                                pane.ContentPanel.Width = Unit.Pixel((int)panesSize);
                            }
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Restores the panes and renders the client state of the C1Accordion.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter that is used to render the control.</param>
        protected virtual void OnRenderEnd(HtmlTextWriter writer)
		{
			int paneIndex = 0;
			foreach (C1AccordionPane pane in this.AvailablePanes)
			{
				this.RestorePanePropertiesAfterRender(pane, paneIndex);
				paneIndex++;
			}

            if (!this.IsDesignMode)
            {
                // The JSON state field is written after the panes have been restored. LoadPostData
                // later reads SelectedIndex back from this field.
                this._JsonSerializableImpl.RenderJsonDataField(writer);
                CurrentScriptManager.RegisterScriptDescriptors(this);
            }
		}


        protected virtual double CalculateFillSizeForExpandedPane(double headersSize, ArrayList expandedPanes)
        {
            if (this.DetermineOrientation() == Orientation.Vertical)
            {
                Unit height = this.Height;
                // Only the numeric value of Height is used, whatever its unit. Example: a height
                // of 300 with headers totalling 90 and 2 expanded panes gives 105 for each pane.
                // With no expanded panes this divides by zero and the result is not a positive
                // number.
                return (height.Value - headersSize) / expandedPanes.Count;
            }
            else
            {
                return (this.Width.Value - headersSize) / expandedPanes.Count;
            }
        }
        #endregion
        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            base.ThemeHelper.RenderDesignTimeVisualStyle(writer);
        }
		#endregion Render

		#region Child panes support

		/// <summary>
		/// Creates control that represents a pane.
		/// </summary>
		/// <returns>C1AccordionPane object</returns>
		/// <remarks>
		/// Creates control that represents a pane.
		/// </remarks>
		internal virtual C1AccordionPane CreateAccordionPane()
		{
			return new C1AccordionPane(this);
		}

		#endregion Child panes support

		#region Databinding support

		/// <summary>
		/// Gets or sets the name of the field from the data source to bind to the 
		/// panes header.
		/// </summary>
		/// <remarks>
		/// Gets or sets the name of the field from the data source to bind to the 
		/// panes header.
		/// </remarks>
		[Category("Data")]
		[Description("Gets or sets the name of the field from the data source to bind to the panes header.")]
		public string HeaderField
		{
			get
			{
				object obj = this.ViewState["HeaderField"];
				if (obj != null)
					return (string)obj;
				return string.Empty;
			}
			set
			{
				this.ViewState["HeaderField"] = value;
				if (this.Initialized)
					this.OnDataPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the name of the field from the data source to bind to the panes content.
		/// </summary>
		/// <remarks>
		/// Gets or sets the name of the field from the data source to bind to the panes content.
		/// </remarks>
		[Description("Gets or sets the name of the field from the data source to bind to the panes content.")]
		[Category("Data")]
		public string ContentField
		{
			get
			{
				object obj = this.ViewState["ContentField"];
				if (obj != null)
					return (string)obj;
				return string.Empty;
			}
			set
			{
				this.ViewState["ContentField"] = value;
				if (this.Initialized)
					this.OnDataPropertyChanged();
			}
		}

		protected override void PerformSelect()
		{
			if (!this.IsBoundUsingDataSourceID)
			{
				// When a DataSource object is used, OnDataBinding is raised here. When a
				// DataSourceID is used, it is raised in the select callback instead, so it fires
				// once either way.
				this.OnDataBinding(EventArgs.Empty);
			}
			GetData().Select(CreateDataSourceSelectArguments(), new DataSourceViewSelectCallback(this.OnDataSourceViewSelectCallback));
			RequiresDataBinding = false;
			MarkAsDataBound();
			this.OnDataBound(EventArgs.Empty);
		}

		private void OnDataSourceViewSelectCallback(IEnumerable retrievedData)
		{
			if (this.IsBoundUsingDataSourceID)
			{
				this.OnDataBinding(EventArgs.Empty);
			}
			this.PerformDataBinding(retrievedData);
		}

		protected override void PerformDataBinding(IEnumerable retrievedData)
		{
			base.PerformDataBinding(retrievedData);
			// With neither a DataSourceID nor a DataSource, the panes declared in markup are shown
			// instead of bound rows.
			if (!this.IsBoundUsingDataSourceID && DataSource == null)
			{
				Controls.Clear();
				this.CreateChildControlsFromPanes(false);
				return;
			}
			this.PerformDataBindingInternal(retrievedData);
		}
		#endregion  Databinding support

		#region Helpers

		private void EnsurePaneCeation(C1AccordionPane pane, int paneIndex)
		{
		    // The OutlookUI flag must be set before the pane's child controls are created below.
		    pane.SetOutlookUIUsed(this.OutlookUI);

            // Use a lazy way to let controls be recreated.
            string clientID = pane.ClientID;
            ControlCollection controlss = pane.Controls;
		}

		/// <summary>
		/// Saves the layout of the Accordion to an xml file.
		/// </summary>
		/// <param name="filename">File to save.</param>
		public void SaveLayout(string filename)
		{
			C1AccordionSerializer ser = new C1AccordionSerializer(this);
			ser.SaveLayout(filename);
		}

		/// <summary>
		/// Saves the layout of the Accordion to a stream.
		/// </summary>
		/// <param name="stream">A System.IO.Stream to write the layout to.</param>
		public void SaveLayout(Stream stream)
		{
			C1AccordionSerializer ser = new C1AccordionSerializer(this);
			ser.SaveLayout(stream);
		}

		public void LoadLayout(string filename)
		{
			this.LoadLayout(filename, LayoutType.All);
		}

		public void LoadLayout(Stream stream)
		{
			this.LoadLayout(stream, LayoutType.All);
		}

		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			C1AccordionSerializer ser = new C1AccordionSerializer(this);
			ser.LoadLayout(filename, layoutTypes);
		}

		public void LoadLayout(Stream stream, LayoutType layoutTypes)
		{
			C1AccordionSerializer ser = new C1AccordionSerializer(this);
			ser.LoadLayout(stream, layoutTypes);
		}

        #endregion  Helpers

		#region IPostBackDataHandler members

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Hashtable table = this._JsonSerializableImpl.GetJsonData(postCollection);
            bool result = false;
            // Only a changed SelectedIndex counts as changed post data. RaisePostDataChangedEvent
            // is empty, though, so SelectedPaneChanged is not raised here.
            if (table != null && table["SelectedIndex"] != null)
            {
                // A value that is not a number makes ParseInt throw while the postback is being
                // processed.
                int oldIndex = this.ParseInt(table["SelectedIndex"]);
                if (oldIndex != this.SelectedIndex)
                {
                    this.SelectedIndex = oldIndex;
                    result = true;
                }
            }

            return result;
        }

		public void RaisePostDataChangedEvent()
		{
		}

		#endregion IPostBackDataHandler members

		#region IPostBackEventHandler members

		public void RaisePostBackEvent(string eventArgument)
		{
			
		}

		#endregion IPostBackEventHandler members

		#region ViewState Managment
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				// The saved state is an array whose first slot holds the base state. This must
				// match the shape written by SaveViewState.
				Object[] myState = (Object[])savedState;
				base.LoadViewState(myState[0]);
			}
		}

		protected override object SaveViewState()
		{
		    return new object[]{base.SaveViewState()};
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
		}

		#endregion ViewState Managment

        #region IC1Serializable members
        protected override List<ScriptDescriptor> GetScriptDescriptors()
        {
            List<ScriptDescriptor> scripts = base.GetScriptDescriptors();

            ScriptControlDescriptor scd = new ScriptControlDescriptor("C1.Web.UI.Controls.C1Accordion.C1Accordion", this.ClientID);
            scripts.Add(scd);

            return scripts;
        }


        protected override List<ScriptReference> GetScriptReferences()
        {
            List<ScriptReference> list = base.GetScriptReferences();

            // c1headeredcontentcontrol script.
            list.Add(C1HeaderContentControl.C1HeaderContentControl.___GetHeaderedContentControlScriptReference());

            // Expander.
            list.Add(C1Expander.C1Expander.___GetExpanderScriptReference());

            ScriptReference sr = new ScriptReference("C1.Web.UI.Controls.C1Accordion.Resources.C1AccordionClient.js", "C1.Web.UI.Controls.3");
            sr.NotifyScriptLoaded = true;
            list.Add(sr);

            return list;
        }
        #endregion

		#region Misc helpers


        private double GetPaneHeaderSizeIncludeBordersInPx(bool isVertical, C1AccordionPane pane)
        {
            double size = 0;
            if (pane.DisplayVisible && !pane.Removed)
            {
                C1.Web.UI.Controls.C1HeaderContentControl.C1BorderBox borders = pane.DetermineHeaderPanelBorderBox();
                double height = 0;
                if (!pane.HeaderSize.IsEmpty)
                {
                    height = pane.HeaderSize.Value;
                }
                else
                {
                    if (isVertical)
                    {
                        height = pane.DetermineHeaderHeightFromCssInPx();

                    }
                    else
                    {
                        height = pane.DetermineHeaderWidthFromCssInPx();
                    }
                }
                if (isVertical)
                {
                    size = height;
                    size += borders.vertical;
                }
                else
                {
                    size = height;
                    size += borders.horizontal;
                }
            }

            return size;
        }

		private bool NeedPostback
		{
			get
			{
				return AutoPostBack;
			}
		}

		private string WebResourceEvaluator(Match match)
		{
			return Page.ClientScript.GetWebResourceUrl(GetType(),
				match.Groups["resourceName"].Value);
		}

		private void SetPanePropertiesBeforeRender(C1AccordionPane pane, int paneIndex)
		{
			// Pane arrangements.
			_storedPaneProperties_Expanded[paneIndex] = pane.Expanded;
			_storedPaneProperties_AutoPostBack[paneIndex] = pane.AutoPostBack;
			_storedPaneProperties_SuppressHeaderPostbacks[paneIndex] = pane.SuppressHeaderPostbacks;
			_storedPaneProperties_Orientation[paneIndex] = pane.ExpandDirection;
			_storedPaneProperties_CssClass[paneIndex] = pane.CssClass;
			_storedPaneProperties_HeaderSize[paneIndex] = pane.HeaderSize;
            
            
            // When an open pane is required, only the pane at SelectedIndex is shown expanded in
            // this render, whatever its stored Expanded value.
            if (RequireOpenedPane)
			{
				if (paneIndex == SelectedIndex)
					pane.Expanded = true;
				else
					pane.Expanded = false;
			}

            // The index-based class "paneN" counts only visible panes, so it can differ from the
            // pane's position in Panes.
            pane.CssClass = pane.CssClass + " C1ListItem pane" + paneIndex;

			if (paneIndex == 0)
				pane.CssClass += " C1FirstItem";
			if (paneIndex == this.AvailablePanes.Count - 1)
				pane.CssClass += " C1LastItem";

			// The control-wide settings can only switch these flags on for a pane. A false value
			// at the control level leaves each pane's own setting alone.
			if (AutoPostBack)
				pane.AutoPostBack = this.AutoPostBack;
						
			if (SuppressHeaderPostbacks)
				pane.SuppressHeaderPostbacks = this.SuppressHeaderPostbacks;
						
			pane.ExpandDirection = this.ExpandDirection;
			// DefaultHeaderSize fills in only for panes that have no header size of their own.
			if (!this.DefaultHeaderSize.IsEmpty)
			{
				if (pane.HeaderSize.IsEmpty)
					pane.HeaderSize = this.DefaultHeaderSize;
			}
		}

		/// <summary>
		/// Restores properties that were changed for render.
		/// </summary>
		/// <param name="pane">Pane.</param>
		private void RestorePanePropertiesAfterRender(C1AccordionPane pane, int paneIndex)
		{
			// Pane arrangements.
			pane.Expanded = _storedPaneProperties_Expanded[paneIndex];
			pane.AutoPostBack = _storedPaneProperties_AutoPostBack[paneIndex];
			pane.SuppressHeaderPostbacks = _storedPaneProperties_SuppressHeaderPostbacks[paneIndex];
			pane.ExpandDirection = _storedPaneProperties_Orientation[paneIndex];
			pane.CssClass = _storedPaneProperties_CssClass[paneIndex];
			pane.HeaderSize = _storedPaneProperties_HeaderSize[paneIndex];
		}


		internal void ClearPanes()
		{
			// The loop runs backwards so that removing an item does not shift the indexes still to
			// be checked.
			for (int i = this.Controls.Count - 1; i >= 0; i--)
			{
				if (this.Controls[i] is C1AccordionPane)
					this.Controls.RemoveAt(i);
			}
		}

		/// <summary>
		/// In design mode the site may sit on an ancestor, so the parent chain is searched. Returns
		/// null when there is no site anywhere.
		/// </summary>
		internal ISite GetSite()
		{
			if (this.Site != null)
				return this.Site;
			Control parent = this.Parent;
			while (parent != null)
			{
				if (parent.Site != null)
					return parent.Site;
				parent = parent.Parent;
			}
			return null;
		}

		private int ParseInt(object o)
		{
			if (o is int)
				return (int)o;
			else if (o is string)
				return int.Parse((string)o);
			else
				return int.Parse(o.ToString());
		}


		private void EnsureSelectedPane()
		{
			// Set it properly.
            bool hadexpanded = false;
			// The pane at SelectedIndex is always expanded. The other panes are collapsed only
			// when RequireOpenedPane is set. A negative index expands nothing.
			for (int i = 0; i < AvailablePanes.Count; i++)
			{
				if (i == SelectedIndex)
                {
					AvailablePanes[i].Expanded = true;
                    hadexpanded = true;
                }
				else if (RequireOpenedPane)
					AvailablePanes[i].Expanded = false;
			}

            // Move an index beyond the last pane to the last pane.
            if (!hadexpanded && SelectedIndex >= AvailablePanes.Count && AvailablePanes.Count > 0)
                SelectedIndex = AvailablePanes.Count - 1;
		}
		#endregion Misc helpers

        public void RecreateChildControls()
        {
            this.CreateChildControls();
        }

        string IUrlResolutionService.ResolveClientUrl(string relativeUrl)
        {
            // Without a page, no URL can be resolved, so an empty string is returned.
            if (this.Page == null)
            {
                return "";
            }
            string url = "";
            //check if the url is a webresource and render it properly
            if (relativeUrl.StartsWith("res:"))
            {
                string resourceName = relativeUrl.Remove(0, 4);
                string fullResourceName = GetClientResourceFullName(resourceName);
                url = this.Page.ClientScript.GetWebResourceUrl(typeof(C1Accordion), fullResourceName);
            }
            else
            {
                url = this.ResolveClientUrl(relativeUrl);
            }
            return url;
        }

        private static string GetClientResourceFullName(string value)
        {
            if (value.IndexOf("C1.Web.UI.Controls.C1Accordion.Resources.") != -1)
            {
                return value;
            }
            else
            {
                return String.Format("C1.Web.UI.Controls.C1Accordion.Resources.{0}", value);
            }
        }

		protected virtual string GetCssLayoutResourcePath()
		{
			return "C1.Web.UI.Controls.C1Accordion.Resources.C1Accordion.css";
		}

        internal virtual bool OutlookUI { get { return false;} }
	} // End of Accordion.
}
