/*
 * Builds an ASP.NET div control that splits its area into two content panels around a draggable
 * bar. The panels are stacked top and bottom when Orientation is Horizontal and sit side by side
 * when it is Vertical. Simple settings live in ViewState, while panel and bar settings live in
 * lazily created SplitterPanel, SplitterBar and ResizeBehaviorSettings objects; the panel and bar
 * objects save their view state as slots of one array. CreateChildControls turns these settings
 * into a Container panel holding Panel1, the Bar with its Expander, and Panel2, each styled with
 * classes derived from VisualStyle and Orientation. On postback, LoadPostData copies JSON written
 * by the client script back into the same properties, and Render writes that JSON and registers
 * the client component. Layout saving and loading is handed to C1SplitterSerializer.
 */
namespace C1.Web.UI.Controls.C1Splitter
{

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Resources;
	using System.Security.Permissions;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.Design.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	using C1.Web.UI.Controls;
	using C1.Web.UI;
	using C1.Web.UI.Localization;
	using C1.Web.UI.Interfaces;

	/// <summary>
	/// Represents a web control that divides its area into two resizable panels 
	/// separated by a splitter bar.
	/// </summary>
	[ToolboxData("<{0}:C1Splitter runat=server ></{0}:C1Splitter>")]
	[Designer("C1.Web.UI.Design.C1SplitterDesigner, C1.Web.UI.Design.3")]
	[LicenseProviderAttribute()]
	[ToolboxBitmap(typeof(C1Splitter), "C1Splitter.png")]
	public class C1Splitter : C1ThemeableControl, INamingContainer, IPostBackDataHandler, IC1Serializable // INamingContainer is important for ITemplate scenario in panel
	{
		#region fields
		/// <summary>
		/// IDs of the generated child controls; because the class is an INamingContainer, their
		/// client IDs are prefixed with this control's own ID.
		/// </summary>
		private const string CONST_ID_BAR = "Bar";
		private const string CONST_ID_PANEL1 = "Panel1";
		private const string CONST_ID_PANEL2 = "Panel2";
		private const string CONST_ID_EXPANDER = "Expander";
		private const string CONST_ID_CONTAINER = "Container";

		/// <summary>
		/// Fallback outer class that GetVisualStyleCssClassName returns when VisualStyle is empty.
		/// </summary>
		private const string CONST_CSS_CLASSNAME = "C1Splitter_ArcticFox";

		/// <summary>
		/// Suffixes appended to the prefix from GetPrefixName; for example VisualStyle "ArcticFox",
		/// Vertical orientation and CONST_CSS_PANEL1 give "C1sp-arcticfox-v-Panel1".
		/// </summary>
		private const string CONST_CSS_PANEL1 = "Panel1";
		private const string CONST_CSS_PANEL2 = "Panel2";
		private const string CONST_CSS_BAR = "Bar";
		private const string CONST_CSS_EXPANDER = "Expander";
		private const string CONST_CSS_CONTENT = "Content";
		private const string CONST_CSS_INNER = "Inner";
		private const string CONST_CSS_OUTER = "Outer";
		/// <summary>
		/// Appended by DetermineCompoundCssClass to the visual style class to form the outer
		/// element's class, e.g. "C1Splitter_Vista-Horizontal".
		/// </summary>
		private const string CONST_CSS_HORIZONTAL = "Horizontal";
		private const string CONST_CSS_VERTICAL = "Vertical";
		/// <summary>
		/// Expander classes per SplitterStyle; CreateExpander adds the Closed, Disabled or
		/// Closed-Disabled variant after the base class depending on Panel1.Collapsed and Enabled.
		/// </summary>
		private const string CONST_CSS_EXPANDER_ARROW = "Expander-Arrow";
		private const string CONST_CSS_EXPANDER_ARROW_CLOSED = "Expander-Arrow-Closed";
		private const string CONST_CSS_EXPANDER_ARROW_DISABLED = "Expander-Arrow-Disabled";
		private const string CONST_CSS_EXPANDER_ARROW_CLOSED_DISABLED = "Expander-Arrow-Closed-Disabled";
        private const string CONST_CSS_EXPANDER_THICK = "Expander-Thick";
        private const string CONST_CSS_EXPANDER_THICK_CLOSED = "Expander-Thick-Closed";
        private const string CONST_CSS_EXPANDER_THICK_DISABLED = "Expander-Thick-Disabled";
        private const string CONST_CSS_EXPANDER_THICK_CLOSED_DISABLED = "Expander-Thick-Closed-Disabled";
		private const string CONST_CSS_EXPANDER_THIN = "Expander-Thin";
		private const string CONST_CSS_EXPANDER_THIN_CLOSED = "Expander-Thin-Closed";
		private const string CONST_CSS_EXPANDER_THIN_DISABLED = "Expander-Thin-Disabled";
		private const string CONST_CSS_EXPANDER_THIN_CLOSED_DISABLED = "Expander-Thin-Closed-Disabled";

		/// <summary>
		/// Writes the Json-marked properties into a hidden data field during Render and reads them
		/// back from the posted form in LoadPostData.
		/// </summary>
		private C1.Web.UI.Interfaces.JsonSerializableHelper _JsonSerializableImpl;
		/// <summary>
		/// Backing fields for the settings objects; each is created on first access through its
		/// property, and SaveViewState writes only those that exist.
		/// </summary>
		private SplitterBar _bar;
		private SplitterPanel _panel1;
		private SplitterPanel _panel2;
		private ResizeBehaviorSettings _resizeBehaviorSettings;
		/// <summary>
		/// Rendered children built by CreatePanel1, CreatePanel2 and CreateBar; they stay null
		/// until CreateChildControls runs, which is why ResetPanelStyle and ResetBarStyle check
		/// them first.
		/// </summary>
		private ContentPanel panel1;
		private ContentPanel panel2;
		private Panel bar;
		/// <summary>
		/// Licensing result from the constructor, handed to the pre-render license check.
		/// </summary>
		private bool _productLicensed;
		/// <summary>
		/// Last value set through the SplitterDistance property; design-time code writes
		/// ViewState["SplitterDistance"] directly, and ResetSplitterDistance puts this value back.
		/// </summary>
		internal int _originalSplitterDistance = 100;
		#endregion

		#region constructor
		public C1Splitter()
		{
			_JsonSerializableImpl = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);

			// Default size of 400 by 250 pixels, the same values the DefaultValue attributes on
			// Width and Height declare.
			this.Width = System.Web.UI.WebControls.Unit.Parse("400");
			this.Height = System.Web.UI.WebControls.Unit.Parse("250");

			// Licensing
			C1.Util.Licensing.LicenseInfo licenseInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Splitter), this);
			// The control counts as licensed when the license is valid or when it runs on the
			// local host.
			_productLicensed = licenseInfo.IsValid || licenseInfo.IsLocalHost;
		}
		#endregion

		#region properties

		#region public properties

		/// <summary>
		/// Gets or sets a value indicating whether the splitter expand to whole document area or not.
		/// </summary>
        [C1Category("Category.Appearance")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.FullSplit", "Sets or retrieves a value that indicates whether or not the control is full of document.")]
		[DefaultValue(false)]
		[Json(true)]
		public bool FullSplit
		{
			get
			{
				// Returns false when nothing is stored; Render is the only reader, and there true
				// forces 100% width and height outside the designer.
				object ret = this.ViewState["FullSplit"];
				if (ret == null)
					return false;
				else
					return (bool)ret;
			}
			set { this.ViewState["FullSplit"] = value; }
		}

		/// <summary>
		/// Gets or sets the border color of the control(include SplitterBar).
		/// </summary>
		[Json(true)]
		[Browsable(true)]
		public override System.Drawing.Color BorderColor
		{
			get
			{
				return base.BorderColor;
			}
			set
			{
				// Rebuilds the children in the designer so the new border colour shows on the
				// panels; at run time NotifyToCreateChildControls does nothing.
				this.NotifyToCreateChildControls();
				base.BorderColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the control.
		/// </summary>
		[RefreshProperties(RefreshProperties.All), DefaultValue(typeof(Unit), "250"), Json(true)]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				// Panel and bar sizes are copied from Height when the children are built, so the
				// designer rebuilds them after a change.
				this.NotifyToCreateChildControls();
				base.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the control.
		/// </summary>
		[RefreshProperties(RefreshProperties.All), DefaultValue(typeof(Unit), "400"), Json(true)]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				// Same design-time rebuild as Height, since panel and bar widths are copied from
				// Width.
				this.NotifyToCreateChildControls();
				base.Width = value;
			}
		}

		/// <summary>
		/// Gets a SplitterBar object that defines the information for splitter bar.
		/// </summary>
        [C1Category("Category.Style")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.Bar", "Gets a SplitterBar object that defines the information for splitter bar.")]
		[Json(true)]
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SplitterBar Bar
		{
			get
			{
				// Created on first use; if view state tracking has already started, the new object
				// starts tracking too, so later changes to it are saved.
				if (_bar == null)
				{
					_bar = new SplitterBar(this);

					if (this.IsTrackingViewState)
					{
						((IStateManager)_bar).TrackViewState();
					}
				}

				return _bar;
			}
		}

		/// <summary>
		/// Gets the SplitterPanel object that defines the information for top or left panel of splitter.
		/// </summary>
        [C1Category("Category.Style")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.Panel1", "Gets the SplitterPanel object that defines the information for top or left panel of splitter.")]
		[Json(true)]
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SplitterPanel Panel1
		{
			get
			{
				if (_panel1 == null)
				{
					// The identity value tells this settings object that it describes the first
					// panel.
					_panel1 = new SplitterPanel(this);
					_panel1.identity = "panel1";

					if (this.IsTrackingViewState)
					{
						((IStateManager)_panel1).TrackViewState();
					}
				}

				return _panel1;
			}
		}

		/// <summary>
		/// Gets the SplitterPanel object that defines the information for bottom or right panel of splitter.
		/// </summary>
        [C1Category("Category.Style")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.Panel2", "Gets the SplitterPanel object that defines the information for bottom or right panel of splitter.")]
		[Json(true)]
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SplitterPanel Panel2
		{
			get
			{
				if (this._panel2 == null)
				{
					_panel2 = new SplitterPanel(this);
					// Marks this settings object as describing the second panel.
					_panel2.identity = "panel2";

					if (this.IsTrackingViewState)
					{
						((IStateManager)_panel2).TrackViewState();
					}
				}

				return this._panel2;
			}
		}

		/// <summary>
		/// Gets the ResizeBehaviorSettings object that defines the animation while the bar of splitter is beeing dragged.
		/// </summary>
        [C1Category("Category.Style")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.ResizeSettings", "Gets the ResizeBehaviorSettings object that defines the animation while the bar of splitter is beeing dragged.")]
		[Json(true)]
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ResizeBehaviorSettings ResizeSettings
		{
			get
			{
				if (_resizeBehaviorSettings == null)
				{
					// Same lazy creation and view state tracking as Bar.
					_resizeBehaviorSettings = new ResizeBehaviorSettings(this);

					if (this.IsTrackingViewState)
					{
						((IStateManager)_resizeBehaviorSettings).TrackViewState();
					}
				}
				return _resizeBehaviorSettings;
			}
		}

		/// <summary>
		/// Gets or sets the location of the splitter, in pixels, from the left or top edge of the splitter.
		/// </summary>
        [C1Category("Category.Appearance")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.SplitterDistance", "Gets or sets the location of the splitter, in pixels, from the left or top edge of the splitter.")]
		[NotifyParentProperty(true)]
		[DefaultValue(100)]
		[Json(true)]
		public int SplitterDistance
		{
			get
			{
				// Returns 100 when nothing is stored, matching the DefaultValue attribute.
				object result = this.ViewState["SplitterDistance"];

				if (result != null)
				{
					return (int)result;
				}
				else
				{
					return 100;
				}
			}
			set
			{
				// Negative distances throw, while zero is allowed; there is no upper bound here,
				// and CreateChildControls instead grows Width or Height so the distance fits.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("SplitterDistance");
				}

				// Kept apart from ViewState so ResetSplitterDistance can undo the design-time code
				// that overwrites the stored distance.
				this._originalSplitterDistance = value;
				this.NotifyToCreateChildControls();
				this.ViewState["SplitterDistance"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the horizontal or vertical orientation of the splitter panels.
		/// </summary>
        [C1Category("Category.Appearance")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the splitter panels.")]
		[DefaultValue(System.Web.UI.WebControls.Orientation.Vertical)]
		[Json(true)]
		public System.Web.UI.WebControls.Orientation Orientation
		{
			get
			{
				object result = this.ViewState["Orientation"];

				if (result != null)
				{
					return (System.Web.UI.WebControls.Orientation)result;
				}
				else
				{
					return System.Web.UI.WebControls.Orientation.Vertical;
				}
			}
			set
			{
				// Unlike most setters here, this marks the children for rebuild at run time as
				// well, because CSS prefixes, panel sizes and bar thickness all depend on
				// orientation.
				this.ChildControlsCreated = false;

				this.ViewState["Orientation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the visual style of C1Splitter.
		/// </summary>
        [C1Category("Category.Appearance")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.SplitterStyle", "The splitter style for the Web control.")]
		[DefaultValue(SplitterStyle.Thin)]
		[Json(true)]
		public SplitterStyle SplitterStyle
		{
			get
			{
				object result = this.ViewState["SplitterStyle"];

				if (result != null)
				{
					return (SplitterStyle)result;
				}
				else
				{
					return SplitterStyle.Thin;
				}
			}
			set
			{
				// Changing the style also resizes the bar: Thick gives 14 and every other style
				// gives 7. Setting Bar.Width after the style overrides this.
				Bar.Width = value == SplitterStyle.Thick ? 14 : 7;
				this.ViewState["SplitterStyle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is called when the splitter is initialized.
		/// </summary>
        [C1Category("Category.ClientSideEvents")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.OnClientLoad", "Raised when the splitter is initialized.")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		public string OnClientLoad
		{
			get
			{
				// An unset handler reads as an empty string; the remaining client handler
				// properties follow the same pattern.
				if (this.ViewState["OnClientLoad"] != null)
				{
					return (string)this.ViewState["OnClientLoad"];
				}
				return string.Empty;
			}
			set
			{
				this.ViewState["OnClientLoad"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is called when dragging the splitter.
		/// </summary>
        [C1Category("Category.ClientSideEvents")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.OnClientSizing", "Gets or sets the javascript function name that would be called at client side when dragging the splitter.")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		public string OnClientSizing
		{
			get
			{
				object ret = this.ViewState["OnClientSizing"];
				if (ret != null)
				{
					return (string)ret;
				}
				return "";
			}
			set
			{
				this.ViewState["OnClientSizing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is called when start dragging the splitter.
		/// </summary>
        [C1Category("Category.ClientSideEvents")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.OnClientSize", "Gets or sets the javascript function name that would be called at client side when start dragging the splitter.")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		public string OnClientSize
		{
			get
			{
				object ret = this.ViewState["OnClientSize"];
				if (ret != null)
				{
					return (string)ret;
				}
				return "";
			}
			set
			{
				this.ViewState["OnClientSize"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is called when finish dragging the splitter.
		/// </summary>
        [C1Category("Category.ClientSideEvents")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.OnClientSized", "Gets or sets the javascript function name that would be called at client side when finish dragging the splitter.")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		public string OnClientSized
		{
			get
			{
				object ret = this.ViewState["OnClientSized"];
				if (ret != null)
				{
					return (string)ret;
				}
				return "";
			}
			set
			{
				this.ViewState["OnClientSized"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is called when collapsing the panel1, such as, clicking on the 
		/// collapse/expand image or called clSplitter.toggle method of panel1 of the client side.
        /// It will also raise the event when calls the toggle method of the C1Splitter client object.
		/// </summary>
		[Json(true, true, "")]
		[C1.Web.UI.Localization.C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.OnClientCollapse", "Gets or sets the javascript function name that would be called before panel1 is collapsed.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, eventargs")]
		public string OnClientCollapse
		{
			get
			{
				object ret = this.ViewState["OnClientCollapse"];
				if (ret != null)
				{
					return (string)ret;
				}
				return "";
			}
			set
			{
				this.ViewState["OnClientCollapse"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is called when panel1 is collapsed out.
		/// </summary>
        [C1Category("Category.ClientSideEvents")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.OnClientCollapsed", "Gets or sets the javascript function name that would be called when panel1 is collapsed by clicking the collapse/expand image.")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		public string OnClientCollapsed
		{
			get
			{
				object ret = this.ViewState["OnClientCollapsed"];
				if (ret != null)
				{
					return (string)ret;
				}
				return "";
			}
			set
			{
				this.ViewState["OnClientCollapsed"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is called when expanding the panel1, such as, clicking on the 
        /// collapse/expand image or called clSplitter.toggle method of panel1 of the client side.
        /// It will also raise the event when calls the toggle method of the C1Splitter client object.
		/// </summary>
        [C1Category("Category.ClientSideEvents")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.OnClientExpand", "Gets or sets the javascript function name that would be called before panel1 is expanded out.")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		public string OnClientExpand
		{
			get
			{
				object ret = this.ViewState["OnClientExpand"];
				if (ret != null)
				{
					return (string)ret;
				}
				return "";
			}
			set
			{
				this.ViewState["OnClientExpand"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side event handler that is called when panel1 is expanded out.
		/// </summary>
        [C1Category("Category.ClientSideEvents")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.OnClientExpanded", "Gets or sets the javascript function name that would be called when panel1 is expanded out by clicking the collapse/expand image.")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		public string OnClientExpanded
		{
			get
			{
				object ret = this.ViewState["OnClientExpanded"];
				if (ret != null)
				{
					return (string)ret;
				}
				return "";
			}
			set
			{
				this.ViewState["OnClientExpanded"] = value;
			}
		}




		#region override

		/// <summary>
		/// Path of C1Splitter css file.
		/// </summary>
		[DefaultValue("~/C1Controls/Splitter/VisualStyle")]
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

		/// <summary>
		/// Customized css file, or predefined one.
		/// This takes effect only when the VisualStylePath is specified.
		/// </summary>
        [C1Category("Category.Appearance")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.VisualStyle", "The visual style name used by the control.")]
		[Bindable(true)]
		[DefaultValue("ArcticFox")]
		[Json(true)]
		[Layout(LayoutType.Appearance)]
		public override string VisualStyle
		{
			get
			{
				return base.VisualStyle;
			}
			set
			{
				// Marks the children for rebuild at any time, because every class prefix produced
				// by GetPrefixName comes from VisualStyle.
				this.ChildControlsCreated = false;
				base.VisualStyle = value;
			}
		}

		[Json(true)]
		public override bool UseEmbeddedVisualStyles
		{
		  get
		  {
			return base.UseEmbeddedVisualStyles;
		  }
		  set
		  {
			base.UseEmbeddedVisualStyles = value;
		  }
		}

	  public override string[] EmbeddedVisualStyles
	  {
		  get
		  {
			// Names of the visual styles built into the assembly; each read returns a new array.
			return  new string[] 
			{
				"ArcticFox",
				"Office2007Black",
				"Office2007Blue",
				"Office2007Silver",
				"Vista"
			};
		   }
	   }

		protected override System.Web.UI.HtmlTextWriterTag TagKey
		{
			get
			{
				// The outer element renders as a div.
				return System.Web.UI.HtmlTextWriterTag.Div;
			}
		}

		/// <summary>
		/// Gets or sets whether the control is enabled.
		/// </summary>
        [C1Category("Category.Behavior")]
		[C1.Web.UI.Localization.C1Description("C1Splitter.Enabled", "Gets or sets if C1Splitter is Enabled.")]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		public override bool Enabled
		{
			get
			{
				// CreateExpander reads this to choose the Disabled expander classes, and
				// AddAttributesToRender forces it true while the outer tag is written.
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}
		#endregion end of override
		#endregion end of public Properties

		#endregion end of properties

		#region methods

		internal void NotifyToCreateChildControls()
		{
			// Clearing ChildControlsCreated makes the next EnsureChildControls call rebuild the
			// tree. This happens only in the designer, so run-time size changes made after the
			// children exist do not rebuild them here.
			if (this.DesignMode)
			{
				this.ChildControlsCreated = false;
			}
		}

		#region override

		protected override void CreateChildControls()
		{
			System.Web.UI.Control container;

			// The whole child tree is rebuilt from scratch on every call.
			this.Controls.Clear();

			if (this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
			{
				// In the designer, when only Panel2 is collapsed, Panel1 takes the full height
				// minus the bar. The value is written straight to ViewState so
				// _originalSplitterDistance keeps the user's value. Example: Height 250 and bar
				// width 7 give a distance of 243.
				if (this.DesignMode && this.Panel2.Collapsed && !this.Panel1.Collapsed)
				{
					this.ViewState["SplitterDistance"] = (int)this.Height.Value - this.Bar.Width;
				}

				// Grows the control when the distance plus the bar does not fit. Example:
				// SplitterDistance 300, bar 7 and Height 250 give a new Height of 307.
				if (this.Height.Value < this.SplitterDistance + this.Bar.Width)
				{
					this.Height = Unit.Parse(System.Convert.ToString(this.SplitterDistance + this.Bar.Width));
				}
			}
			else
			{
				if (this.DesignMode && this.Panel2.Collapsed && !this.Panel1.Collapsed)
				{
					// Vertical counterpart of the horizontal case, using Width; for example Width
					// 400 and bar 7 give 393.
					this.ViewState["SplitterDistance"] = (int)this.Width.Value - this.Bar.Width;
				}

				// Example: SplitterDistance 450 with bar 7 raises a Width of 400 to 457.
				if (this.Width.Value < this.SplitterDistance + this.Bar.Width)
				{
					this.Width = Unit.Parse(System.Convert.ToString(this.SplitterDistance + this.Bar.Width));
				}
			}

			// Children go into the container in the order Panel1, Bar, Panel2, which is also their
			// render order.
			container = CreateContainer();

			container.Controls.Add(CreatePanel1());
			container.Controls.Add(this.CreateBar());
			container.Controls.Add(CreatePanel2());

			this.Controls.Add(container);
			// ClearChildViewState discards view state saved for the previous child tree, so the
			// new children do not load values meant for different controls.
			base.ClearChildViewState();
		}

		private System.Web.UI.Control CreateContainer()
		{
			System.Web.UI.WebControls.Panel container = new System.Web.UI.WebControls.Panel();

			container.ID = CONST_ID_CONTAINER;

			// Only a vertical splitter in the designer gets an explicit container size: Width plus
			// 4 pixels, and Height unchanged. Example: Width 400 gives 404px.
			if (this.IsDesignMode && this.Orientation == System.Web.UI.WebControls.Orientation.Vertical)
			{
				int bts = 4;
				container.Width = System.Web.UI.WebControls.Unit.Pixel(System.Convert.ToInt32(this.Width.Value + bts));
				container.Height = this.Height;
			}

			return container;
		}


		private System.Web.UI.Control CreateExpander()
		{
			System.Web.UI.WebControls.Panel expander = new System.Web.UI.WebControls.Panel();

			expander.ID = CONST_ID_EXPANDER;

			// The base class comes from the style. A second class is appended for three of the
			// four Collapsed/Enabled combinations, and none when Panel1 is expanded and enabled.
			// Example: Thin, collapsed and enabled gives "C1sp-arcticfox-v-Expander-Thin
			// C1sp-arcticfox-v-Expander-Thin-Closed".
			switch (SplitterStyle)
			{
				// None gets only the plain Expander class, with no state variant.
				case SplitterStyle.None:
					expander.CssClass = this.GetPrefixName() + CONST_CSS_EXPANDER;
					break;
				case SplitterStyle.Arrow:
					expander.CssClass = this.GetPrefixName() + CONST_CSS_EXPANDER_ARROW;
					if (this.Panel1.Collapsed && this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_ARROW_CLOSED;
					}
					else if (!this.Panel1.Collapsed && !this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_ARROW_DISABLED;
					}
					else if (this.Panel1.Collapsed && !this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_ARROW_CLOSED_DISABLED;
					}
					break;
				case SplitterStyle.Thick:
					expander.CssClass = this.GetPrefixName() + CONST_CSS_EXPANDER_THICK;
					if (this.Panel1.Collapsed && this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_THICK_CLOSED;
					}
					else if (!this.Panel1.Collapsed && !this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_THICK_DISABLED;
					}
					else if (this.Panel1.Collapsed && !this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_THICK_CLOSED_DISABLED;
					}
					break;
				case SplitterStyle.Thin:
					expander.CssClass = this.GetPrefixName() + CONST_CSS_EXPANDER_THIN;
					if (this.Panel1.Collapsed && this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_THIN_CLOSED;
					}
					else if (!this.Panel1.Collapsed && !this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_THIN_DISABLED;
					}
					else if (this.Panel1.Collapsed && !this.Enabled)
					{
						expander.CssClass = expander.CssClass + " " + this.GetPrefixName() + CONST_CSS_EXPANDER_THIN_CLOSED_DISABLED;
					}
					break;
			}

			if (this.IsDesignMode)
			{
				// In the designer the expander is hidden for None and placed (size - 49) / 2
				// pixels along the bar. Example: a horizontal splitter 400 wide gives left
				// 175.5px.
				expander.Visible = this.SplitterStyle != SplitterStyle.None;
				// center it on the bar when it is design mode.
				if (this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
				{
					expander.Style.Add(HtmlTextWriterStyle.Left, System.Convert.ToString((this.Width.Value - 49) / 2) + "px");
				}
				else
				{
					expander.Style.Add(HtmlTextWriterStyle.Top, System.Convert.ToString((this.Height.Value - 49) / 2) + "px");
				}
			}

			return expander;
		}

		/// <summary>
		/// Reapplies the bar's classes to an already built bar so a CssClass change takes effect
		/// without rebuilding; it does nothing before CreateBar has run.
		/// </summary>
		internal void ResetBarStyle() 
		{
			if (bar != null)
			{
				bar.CssClass = GetPrefixName() + CONST_CSS_BAR;
				if (Bar.CssClass != "")
				{
					bar.CssClass += " " + Bar.CssClass;
				}
			}
		}

		private System.Web.UI.Control CreateBar()
		{
			// Stored in the bar field so ResetBarStyle can reach it later.
			bar = new System.Web.UI.WebControls.Panel();
			bar.ID = CONST_ID_BAR;
			bar.ToolTip = Bar.ToolTip;

			bar.CssClass = GetPrefixName() + CONST_CSS_BAR;
			if (Bar.CssClass != "")
			{
				bar.CssClass = bar.CssClass + " " + Bar.CssClass;
			}

			// Bar.Width is the thickness across the split. In Horizontal it becomes the bar's
			// height and the bar spans the full Width; in Vertical it becomes the bar's width and
			// the bar spans the full Height.
			if (this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
			{
				bar.Height = System.Web.UI.WebControls.Unit.Parse(Bar.Width.ToString());
				bar.Width = this.Width;
			}
			else
			{
				bar.Height = this.Height;
				bar.Width = System.Web.UI.WebControls.Unit.Parse(Bar.Width.ToString());
			}

			//												BugID46674
			if ( this.IsDesignMode && C1.Web.UI.Controls.C1Slider.Utility.IsVS2008 &&
				this.Orientation == System.Web.UI.WebControls.Orientation.Vertical )
			{
				// In the designer under the IsVS2008 check, a vertical bar switches from floating
				// to inline-block; CreatePanel1 and CreatePanel2 apply the same change to the
				// panels.
				bar.Style.Add("float", "none");

				bar.Style["display"] = "inline-block";
			}

			// The expander is always a child of the bar, including when it is hidden in the
			// designer.
			bar.Controls.Add(CreateExpander());

			return bar;
		}

		/// <summary>
		/// Copies background colour, background image and content class from the SplitterPanel
		/// settings onto panels that are already built, leaving sizes and other classes untouched;
		/// panels not yet built are skipped.
		/// </summary>
		internal void ResetPanelStyle()
		{
			if (panel1 != null)
			{
				panel1.BackColor = Panel1.BackColor;
				panel1.BackImageUrl = Panel1.BackImageUrl;
				panel1.ContentElementClassName = GetPrefixName() + CONST_CSS_PANEL1 + "-" + CONST_CSS_CONTENT;
				if (Panel1.CssClass != "")
				{
					panel1.ContentElementClassName = panel1.ContentElementClassName + " " + Panel1.CssClass;
				}
			}

			if (panel2 != null)
			{
				panel2.BackColor = Panel2.BackColor;
				panel2.BackImageUrl = Panel2.BackImageUrl;
				panel2.ContentElementClassName = GetPrefixName() + CONST_CSS_PANEL2  + "-" + CONST_CSS_CONTENT;
				if (Panel2.CssClass != "")
				{
					panel2.ContentElementClassName = panel2.ContentElementClassName + " " + Panel2.CssClass;
				}
			}
		}
		
		private ContentPanel CreatePanel1()
		{
            // The ContentPanel takes its scroll bar mode from the Panel1 settings; its content,
            // inner and outer element classes share the prefix from GetPrefixName.
            panel1 = new ContentPanel(Panel1.ScrollBars);
			panel1.ContentElementClassName = GetPrefixName() + CONST_CSS_PANEL1 + "-" + CONST_CSS_CONTENT;
			panel1.InnerElementClassName = GetPrefixName() + CONST_CSS_PANEL1 + "-" + CONST_CSS_INNER;
			panel1.OuterElementClassName = GetPrefixName() + CONST_CSS_PANEL1 + "-" + CONST_CSS_OUTER;

			panel1.ID = CONST_ID_PANEL1;
			panel1.CssClass = GetPrefixName() + CONST_CSS_PANEL1;
			// A user CssClass is appended to the content element's class, not to the outer panel's
			// CssClass.
			if (Panel1.CssClass != "")
			{
				panel1.ContentElementClassName = panel1.ContentElementClassName + " " + Panel1.CssClass;
			}
			panel1.BackColor = Panel1.BackColor;
			panel1.BackImageUrl = Panel1.BackImageUrl;

			// A collapsed Panel1 is hidden with display:none but is still sized and filled below.
			if (Panel1.Collapsed)
			{
				panel1.Style.Add(HtmlTextWriterStyle.Display, "none");
			}

			// Horizontal makes Panel1 full width and SplitterDistance tall; Vertical makes it
			// SplitterDistance wide and full height. Example: Vertical, distance 100 and Height
			// 250 give a 100 by 250 panel.
			if (this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
			{
				panel1.Width = this.Width;
				panel1.Height = System.Web.UI.WebControls.Unit.Parse(this.SplitterDistance.ToString());
			}
			else
			{
				panel1.Width = System.Web.UI.WebControls.Unit.Parse(this.SplitterDistance.ToString());
				panel1.Height = this.Height;
			}


			// design mode, we need more space for design time region
			if (this.DesignMode)
			{
				//									[BugID45578]
				panel1.ContentElementAttributes.Add(System.Web.UI.Design.DesignerRegion.DesignerRegionAttributeName, "0");
				// Sizes the content element 2 pixels smaller than the panel in each direction, so
				// a 100 by 250 panel gives 98px by 248px. Any exception here is swallowed so the
				// designer still renders.
				try
				{
					panel1.ContentElementAttributes.CssStyle.Add(System.Web.UI.HtmlTextWriterStyle.Height, System.Convert.ToString(panel1.Height.Value - 2) + "px");
					panel1.ContentElementAttributes.CssStyle.Add(System.Web.UI.HtmlTextWriterStyle.Width, System.Convert.ToString(panel1.Width.Value - 2) + "px");
				}
				catch { }

				if (Panel1.Collapsed)
				{
					// In the designer a collapsed Panel1 shrinks to 0 by 0 with hidden overflow,
					// leaving the space to Panel2, which CreatePanel2 sizes to fill the rest.
					panel1.Width = new System.Web.UI.WebControls.Unit(0, System.Web.UI.WebControls.UnitType.Pixel);
					panel1.Height = new System.Web.UI.WebControls.Unit(0, System.Web.UI.WebControls.UnitType.Pixel);

					panel1.Style.Add("overflow", "hidden");
				}

				//BugID46649
				if (this.BorderColor != Color.Empty)
				{
					// In the designer the control's border colour is copied onto the content
					// element in HTML colour form.
					panel1.ContentElementAttributes.CssStyle.Add(System.Web.UI.HtmlTextWriterStyle.BorderColor,
								ColorTranslator.ToHtml(this.BorderColor));
				}

				//BugID46674
				if ( C1.Web.UI.Controls.C1Slider.Utility.IsVS2008 &&
					this.Orientation == System.Web.UI.WebControls.Orientation.Vertical )
				{
					panel1.Style.Add("float", "none");

					panel1.Style["display"] = "inline-block";
				}
			}

			// Template content goes into a SplitterPanelItem, and that item is added only when a
			// ContentTemplate exists.
			SplitterPanelItem content = new SplitterPanelItem();
			if (Panel1.ContentTemplate != null)
			{
				Panel1.ContentTemplate.InstantiateIn(content);

				panel1.Controls.Add(content);
			}

			// design mode, we need more space for design time region
			if (IsDesignMode) 
			{
				// In the designer a white dot is appended so an empty panel still has content to
				// render.
				LiteralControl wsDesignOnly = new LiteralControl("<span style=\"color:White;\">.</span>");
				panel1.Controls.Add(wsDesignOnly);
			}

			return panel1;
		}

		private ContentPanel CreatePanel2()
		{
            // Built like Panel1, except that at run time Panel2 gets no explicit size along the
            // split direction, and its Collapsed flag adds no display:none.
            panel2 = new ContentPanel(Panel2.ScrollBars);
			panel2.ContentElementClassName = GetPrefixName() + CONST_CSS_PANEL2 + "-" + CONST_CSS_CONTENT;
			panel2.InnerElementClassName = GetPrefixName() + CONST_CSS_PANEL2 + "-" + CONST_CSS_INNER;
			panel2.OuterElementClassName = GetPrefixName() + CONST_CSS_PANEL2 + "-" + CONST_CSS_OUTER;

			panel2.ID = CONST_ID_PANEL2;
			panel2.CssClass = GetPrefixName() + CONST_CSS_PANEL2;
			if (Panel2.CssClass != "")
			{
				panel2.ContentElementClassName = panel2.ContentElementClassName + " " + Panel2.CssClass;
			}
			panel2.BackColor = Panel2.BackColor;
			panel2.BackImageUrl = Panel2.BackImageUrl;

			if (this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
			{
				panel2.Width = this.Width;
				if (this.DesignMode)
				{
					if (this.Panel1.Collapsed)
					{
						// The designer size is whatever remains after Panel1 and the bar. Example:
						// Height 250, distance 100 and bar 7 give 143; if Panel1 is collapsed its
						// distance is ignored, giving 243.
						panel2.Height = System.Web.UI.WebControls.Unit.Parse(System.Convert.ToString(this.Height.Value - this.Bar.Width));
					}
					else
					{
						panel2.Height = System.Web.UI.WebControls.Unit.Parse(System.Convert.ToString(this.Height.Value - this.SplitterDistance - this.Bar.Width));
					}
				}
			}
			else
			{
				panel2.Height = this.Height;
				if (this.DesignMode)
				{
					if (this.Panel1.Collapsed)
					{
						// Vertical counterpart: Width 400, distance 100 and bar 7 give 293, or 393
						// when Panel1 is collapsed.
						panel2.Width = System.Web.UI.WebControls.Unit.Parse(System.Convert.ToString(this.Width.Value - this.Bar.Width));
					}
					else
					{
						panel2.Width = System.Web.UI.WebControls.Unit.Parse(System.Convert.ToString(this.Width.Value - this.SplitterDistance - this.Bar.Width));
					}
				}
			}
			//									[BugID45578]
			if (this.DesignMode)
			{
				// Panel2's content element is marked as designer region 1, alongside Panel1's
				// region 0.
				panel2.ContentElementAttributes.Add(System.Web.UI.Design.DesignerRegion.DesignerRegionAttributeName, "1");

				try
				{
					panel2.ContentElementAttributes.CssStyle.Add(System.Web.UI.HtmlTextWriterStyle.Height, System.Convert.ToString(panel2.Height.Value - 2) + "px");
					panel2.ContentElementAttributes.CssStyle.Add(System.Web.UI.HtmlTextWriterStyle.Width, System.Convert.ToString(panel2.Width.Value - 2) + "px");
				}
				catch { }

				//BugID46649
				if (this.BorderColor != Color.Empty)
				{
					panel2.ContentElementAttributes.CssStyle.Add(System.Web.UI.HtmlTextWriterStyle.BorderColor,
								ColorTranslator.ToHtml(this.BorderColor));
				}

				//BugID46674
				if ( C1.Web.UI.Controls.C1Slider.Utility.IsVS2008 &&
					this.Orientation == System.Web.UI.WebControls.Orientation.Vertical )
				{
					panel2.Style.Add("float", "none");

					panel2.Style["display"] = "inline-block";
				}
			}

			SplitterPanelItem content = new SplitterPanelItem();
			if (Panel2.ContentTemplate != null)
			{
				Panel2.ContentTemplate.InstantiateIn(content);

				panel2.Controls.Add(content);
			}

			// design mode, we must change SplitterDistance.
			if (IsDesignMode) 
			{
				// With Panel2 collapsed in the designer, the distance is pushed to the full size
				// minus the bar. It is written straight to ViewState so _originalSplitterDistance
				// still holds the user's value. Example: vertical, Width 400 and bar 7 give 393.
				if (Panel2.Collapsed)
				{
					if (Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
					{
						ViewState["SplitterDistance"] = Convert.ToInt32(
							this.Height.Value - this.Bar.Width );
					}
					else
					{
						ViewState["SplitterDistance"] = Convert.ToInt32(
							this.Width.Value - this.Bar.Width);
					}
				}

				// Same white placeholder as in Panel1, so an empty Panel2 still renders content in
				// the designer.
				LiteralControl wsDesignOnly = new LiteralControl("<span style=\"color:White;\">.</span>");
				panel2.Controls.Add(wsDesignOnly);
			}

			return panel2;
		}

		/// <summary>
		/// Restores the user's distance from _originalSplitterDistance, in the designer only; going
		/// through the setter also marks the children for rebuild there.
		/// </summary>
		internal void ResetSplitterDistance()
		{
			if (IsDesignMode)
			{
				this.SplitterDistance = _originalSplitterDistance;
			}
		}

		#endregion end of override

		/// <summary>
		/// Outer class built from the style name, e.g. "Vista" gives "C1Splitter_Vista"; an empty
		/// style falls back to the ArcticFox class.
		/// </summary>
		internal string GetVisualStyleCssClassName()
		{
			if (this.VisualStyle != string.Empty)
			{
				return string.Format("C1Splitter_{0}", this.VisualStyle);
			}

            return CONST_CSS_CLASSNAME;
		}

		private string GetPrefixName()
		{
			// Lower-cased style plus h or v, e.g. "Office2007Blue" with Horizontal gives
			// "C1sp-office2007blue-h-". There is no empty-style fallback here, so an empty style
			// gives "C1sp--h-".
			string prefixname = this.VisualStyle.ToLower();
			string orientationName = this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal ? "h" : "v";

			return "C1sp-" + prefixname + "-" + orientationName + "-";
		}

		private string DetermineCompoundCssClass()
		{
			// GetVisualStyleCssClassName never returns an empty string, so Horizontal or Vertical
			// always gets its suffix, e.g. "C1Splitter_ArcticFox-Vertical".
			string visualStyleCssClassName = this.GetVisualStyleCssClassName();
			string compoundCssClass = "";

			if (visualStyleCssClassName != "")
			{
				if (this.Orientation == System.Web.UI.WebControls.Orientation.Horizontal)
				{
					compoundCssClass = visualStyleCssClassName + "-" + CONST_CSS_HORIZONTAL;
				}
				else if (this.Orientation == System.Web.UI.WebControls.Orientation.Vertical)
				{
					compoundCssClass = visualStyleCssClassName + "-" + CONST_CSS_VERTICAL;
				}
			}

			return compoundCssClass;
		}

        #endregion

        #region event handlers

        /// <summary>
        /// The license check runs before base pre-render. Run-time style sheets are registered
        /// outside the designer, and the control then registers with the script manager, which
        /// pairs with the RegisterScriptDescriptors call in Render.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
			// licensing
			C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, this.Page, this);
			
			base.OnPreRender(e);

			if (!IsDesignMode)
			{
				base.ThemeHelper.RegisterRunTimeVisualStyle();
			}

			this.CurrentScriptManager.RegisterScriptControl<C1Splitter>(this);
        }

        protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
        {
			// The outer class is briefly prefixed with the compound style class, e.g.
			// "C1Splitter_ArcticFox-Vertical myClass". Enabled is forced true so the base call
			// writes no disabled attribute for this control's own setting. Both values are
			// restored at the end.
			string originalCssClass = this.CssClass;
			this.CssClass = string.Format("{0} {1}", this.DetermineCompoundCssClass(), originalCssClass);

			bool oriEnable = this.Enabled;
			this.Enabled = true;
			// EnsureID gives the element an id matching the ClientID used by the script
			// descriptor.
			this.EnsureID();

			base.AddAttributesToRender(writer);

			if (this.AccessKey.Length > 0)
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Accesskey, this.AccessKey);

			if (this.ToolTip.Length > 0)
				writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Title, this.ToolTip);

			this.CssClass = originalCssClass;
			this.Enabled = oriEnable;
        }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Children are built during Init so template controls exist before view state and
			// posted data are loaded. RegisterRequiresPostBack makes LoadPostData run on every
			// postback, even though no form field is named after this control.
			this.EnsureChildControls();

			this.Page.RegisterRequiresPostBack(this);

			try
			{
				if ( !DesignMode )
				{
					// Outside the designer, a style block that makes html, body and form 100% high
					// with no margin is added to the page head. Errors, such as a page whose
					// Header is null, are swallowed.
					System.Web.UI.HtmlControls.HtmlGenericControl htmlStyle = new System.Web.UI.HtmlControls.HtmlGenericControl( "style" );
					htmlStyle.Attributes["type"] = "text/css";
					htmlStyle.InnerHtml = "html,body,form { height:100%;margin:0;" +
					"}";
					Page.Header.Controls.Add( htmlStyle );
				}
			}
			catch { }
		}

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// FullSplit replaces Width and Height with 100% just before rendering, at run time
			// only.
			if ( !DesignMode && this.FullSplit )
			{
				this.Width = Unit.Parse("100%");
				this.Height = Unit.Parse("100%");
			}

			// Rebuilds the tree if a property change, such as a posted Orientation, cleared
			// ChildControlsCreated after Init.
			this.EnsureChildControls();

			base.Render(writer);
			if (!IsDesignMode)
			{
				// After the markup, and outside the designer only, the JSON data field is written
				// and the script descriptors are registered; LoadPostData reads that field back on
				// the next postback.
				_JsonSerializableImpl.RenderJsonDataField(writer);
				this.CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}

		protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
		{
			base.RenderContents(writer);
			// The theme helper's design-time style output is written after the child markup.
			this.ThemeHelper.RenderDesignTimeVisualStyle(writer);
		}

		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();

			// Adds one client component of type C1.Web.UI.Controls.C1Splitter.C1Splitter, bound to
			// this control's ClientID, to whatever descriptors the base supplies.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1Splitter.C1Splitter", this.ClientID);

			descriptors.Add(descriptor);

			return descriptors;
		}

		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> references = base.GetScriptReferences();

			// The client script is an embedded resource of the C1.Web.UI.Controls.3 assembly, and
			// the reference has NotifyScriptLoaded set.
			ScriptReference cssReference = new ScriptReference("C1.Web.UI.Controls.C1Splitter.Resources.C1SplitterClient.js",
				"C1.Web.UI.Controls.3");
			cssReference.NotifyScriptLoaded = true;
			references.Add(cssReference);

			return references;
		}

		#endregion

		#region designer methods
		#region view state
		protected override void LoadViewState(object state)
		{
			if (state != null)
			{
				// State is the four-slot array from SaveViewState: base, Panel1, Panel2, Bar. The
				// length and every slot are checked, so shorter or sparse arrays load what they
				// hold. Loading a panel or bar slot creates that settings object through its
				// property.
				object[] states = (object[])state;
				int statesCount = states.Length;
				if (statesCount > 0 && states[0] != null)
				{
					base.LoadViewState(states[0]);
				}

				if (statesCount > 1 && states[1] != null)
				{
					((IStateManager)Panel1).LoadViewState(states[1]);
				}
				if (statesCount > 2 && states[2] != null)
				{
					((IStateManager)Panel2).LoadViewState(states[2]);
				}
				if (statesCount > 3 && states[3] != null)
				{
					((IStateManager)Bar).LoadViewState(states[3]);
				}
			}
		}

		protected override object SaveViewState()
		{
			// Slots stay null for settings objects that were never created, and LoadViewState
			// skips those; the slot order here must match LoadViewState.
			object[] states = new object[4];

			states[0] = base.SaveViewState();

			if (_panel1 != null)
			{
				states[1] = ((IStateManager)_panel1).SaveViewState();
			}

			if (_panel2 != null)
			{
				states[2] = ((IStateManager)_panel2).SaveViewState();
			}

			if (_bar != null)
			{
				states[3] = ((IStateManager)_bar).SaveViewState();
			}

			return states;
		}

		protected override void TrackViewState()
		{
			// Starts tracking on the settings objects that exist; objects created later start
			// tracking in their property getters.
			base.TrackViewState();

			if (_panel1 != null)
			{
				((IStateManager)_panel1).TrackViewState();
			}
			if (_panel2 != null)
			{
				((IStateManager)_panel2).TrackViewState();
			}
			if (_bar != null)
			{
				((IStateManager)_bar).TrackViewState();
			}
		}
		#endregion
		#endregion

		#region IPostBackDataHandler Members

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool result = false;

			// Copies known keys from the JSON posted by the client into properties, in the order
			// ResizeSettings, Panel2, Panel1, Bar, Orientation, SplitterDistance; missing keys
			// leave a property unchanged. Most values are cast directly, so they must arrive as
			// boxed int or bool, while Easing and Orientation pass through Convert.ToInt32.
			Hashtable json = _JsonSerializableImpl.GetJsonData(postCollection);

			if (json != null)
			{
				if (json["ResizeSettings"] != null)
				{
					Hashtable resizesettings = (Hashtable)json["ResizeSettings"];

					if (resizesettings["AnimationDuration"] != null)
					{
						this.ResizeSettings.AnimationDuration = (int)resizesettings["AnimationDuration"];
					}

					if (resizesettings["Easing"] != null)
					{
						this.ResizeSettings.Easing = (Easing)Convert.ToInt32(resizesettings["Easing"]);
					}

					if (resizesettings["Increment"] != null)
					{
						this.ResizeSettings.Increment = (int)resizesettings["Increment"];
					}

					if (resizesettings["Ghost"] != null)
					{
						this.ResizeSettings.Ghost = (bool)resizesettings["Ghost"];
					}
				}
				if (json["Panel2"] != null)
				{
					Hashtable panel2 = (Hashtable)json["Panel2"];

					if (panel2["Collapsed"] != null)
					{
						this.Panel2.Collapsed = (bool)panel2["Collapsed"];
					}

					if (panel2["MinSize"] != null)
					{
						this.Panel2.MinSize = (int)panel2["MinSize"];
					}
				}
				if (json["Panel1"] != null)
				{
					Hashtable panel1 = (Hashtable)json["Panel1"];

					if (panel1["Collapsed"] != null)
					{
						this.Panel1.Collapsed = (bool)panel1["Collapsed"];
					}

					if (panel1["MinSize"] != null)
					{
						this.Panel1.MinSize = (int)panel1["MinSize"];
					}
				}

				if (json["Bar"] != null)
				{
					Hashtable bar = (Hashtable)json["Bar"];

					if (bar["Width"] != null)
					{
						this.Bar.Width = (int)bar["Width"];
					}
				}

				if (json["Orientation"] != null)
				{
					// Setting Orientation clears ChildControlsCreated, so the EnsureChildControls
					// call in Render rebuilds the tree for the posted orientation.
					this.Orientation = (System.Web.UI.WebControls.Orientation)Convert.ToInt32(json["Orientation"]);
				}
				if (json["SplitterDistance"] != null)
				{
					// Going through the setter rejects a negative posted distance with
					// ArgumentOutOfRangeException and updates _originalSplitterDistance.
					this.SplitterDistance = (int)json["SplitterDistance"];
				}
			}

			// Always false, so ASP.NET never calls RaisePostDataChangedEvent for this control.
			return result;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

		#endregion
		public void SaveLayout(string filename)
		{
			// A new serializer is created for each call and writes this control's layout to the
			// named file.
			C1SplitterSerializer s = new C1SplitterSerializer(this);
			s.SaveLayout(filename);
		}

		public void SaveLayout(Stream stream)
		{
			C1SplitterSerializer s = new C1SplitterSerializer(this);
			// Same as the file overload, but the serializer writes to the given stream.
			s.SaveLayout(stream);
		}

		/// <summary>
		/// Loads layout from a file.
		/// </summary>
		/// <param name="filename">
		/// The filename that the layout would be loaded from.
		/// </param>
		public void LoadLayout(string filename)
		{
			// Restores every layout type.
			LoadLayout(filename, LayoutType.All);
		}

		/// <summary>
		/// Loads layout from a stream.
		/// </summary>
		/// <param name="stream">
		/// The stream that the layout would be loaded from.
		/// </param>
		public void LoadLayout(Stream stream)
		{
			LoadLayout(stream, LayoutType.All);
		}


		/// <summary>
		/// <para>
		/// Loads layout from a file. The layout is determined by the type of layout.
		/// </para>
		/// <para>
		/// The 'layoutTypes' argument decide which part of the layout properties to restore.
		/// <see cref="C1.Web.UI.Controls.C1Splitter.LayoutType"/>
		/// </para>
		/// </summary>
		/// <param name="filename">
		/// The filename that the layout would be loaded from.
		/// </param>
		/// <param name="layoutTypes">
		/// Specifies the types that should be restored. <see cref="C1.Web.UI.Controls.C1Splitter.LayoutType"/>. 
		/// </param>
		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			// layoutTypes is passed through unchanged and decides which parts of the layout the
			// serializer restores from the file.
			C1SplitterSerializer s = new C1SplitterSerializer(this);
			s.LoadLayout(filename, layoutTypes);
		}

		/// <summary>
		/// <para>
		/// Loads layout from a stream. The layout is determined by the type of layout.
		/// </para>
		/// <para>
		/// The 'layoutTypes' argument decide which part of the layout properties to restore.
		/// <see cref="C1.Web.UI.Controls.C1Splitter.LayoutType"/>
		/// </para>
		/// </summary>
		/// <param name="stream">
		/// The stream that the layout would be loaded from.
		/// </param>
		/// <param name="layoutTypes">
		/// Specifies the types that should be restored. <see cref="C1.Web.UI.Controls.C1Splitter.LayoutType"/>. 
		/// </param>
		public void LoadLayout(Stream stream, LayoutType layoutTypes)
		{
			C1SplitterSerializer s = new C1SplitterSerializer(this);
			// Stream counterpart of the file overload; layoutTypes is likewise passed straight to
			// a new serializer.
			s.LoadLayout(stream, layoutTypes);
		}


	}
}
