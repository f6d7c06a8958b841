using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Collections.Specialized;
using System.ComponentModel.Design;

using Control = System.Web.UI.Control;
using C1.Util.Licensing;
using C1.Web.UI.Controls.Licensing;

using C1.Web.UI.Localization;
using System.Reflection;
using C1.Web.UI.Interfaces;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

namespace C1.Web.UI.Controls.C1ToolBar
{
	#region ** ToolBar

	/// <summary>
	/// A ToolBar control.
	/// </summary>
	[ToolboxData("<{0}:C1ToolBar runat=server></{0}:C1ToolBar>")]
	[LicenseProvider()]
	[Designer("C1.Web.UI.Design.C1ToolBarDesigner, C1.Web.UI.Design.3")]
	[ToolboxBitmap(typeof(C1ToolBar), "C1ToolBar.png")]
	[ParseChildren(true)]
	public class C1ToolBar : C1ThemeableHierarchicalDataBoundControl, IC1ToolBarItemCollectionOwner, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, C1.Web.UI.Interfaces.IC1Dockable
	{

		#region ** fields

		internal bool _productLicensed = false;
		internal C1ToolBarItemCollection _items = null;
		private C1ToolBarScrollPanel _scrollPanel = null;
		private JsonSerializableHelper _JsonSerializableImpl = null;
		private C1ToolBarItemBindingCollection _bindings = null;
		private bool _subControlsDataBound;
		private DOMScrollBehaviorSettings _scrollSettings = null;
		private List<C1ToolBarItemTemplateContainer> _allTemplateContainers = new List<C1ToolBarItemTemplateContainer>();

		private ITemplate _itemsTemplate;
		private ITemplate _childItemsTemplate;
		private ITemplate _topItemsTemplate;
		#endregion

		#region ** serverevents
		[C1Category("Category.Action")]
		[C1Description("C1ToolBar.ItemPropertyChanged")]
		protected event C1ToolBarItemPropertyChangedEventHandler ItemPropertyChanged;

		[C1Category("Category.Action")]
		[C1Description("C1ToolBar.ItemCheck")]
		[Browsable(true)]
		public event C1ToolBarEventHandler ItemCheck;

		[C1Category("Category.Action")]
		[C1Description("C1ToolBar.ItemClick")]
		[Browsable(true)]
		public event C1ToolBarEventHandler ItemClick;

		[C1Category("Category.Action")]
		[C1Description("C1ToolBar.ItemSelect")]
		[Browsable(true)]
		public event C1ToolBarEventHandler ItemSelect;
		#endregion

		#region PostBack chaching
		private List<C1ToolBarItemPropertyChangedEventArgs> _postback_event_PropertyChanged = new List<C1ToolBarItemPropertyChangedEventArgs>();
		internal string _postBackEventReference;
		private Dock _dock;
		private DockMode _dockMode;
		private C1ToolBarEventArgs _postback_event_ItemClick = null;
		private C1ToolBarEventArgs _postback_event_ItemCheck = null;
		private C1ToolBarEventArgs _postback_event_ItemSelect = null;
		#endregion
		private bool _renderDesignTimeCss = true;

		#region ** constructor

		/// <summary>
		/// ToolBar constructor.
		/// </summary>
		public C1ToolBar()
			: base()
		{
			// The JSON helper and the scroll panel are created before the license check. The
			// scroll panel's short ID "ts" becomes part of every item's client ID.
			_JsonSerializableImpl = new JsonSerializableHelper(this, this);

			_scrollPanel = new C1ToolBarScrollPanel(this);
			_scrollPanel.ID = "ts";

			LicenseInfo license = ProviderInfo.Validate(typeof(C1ToolBar), this);
			// Licensing also passes when running on the local host.
			_productLicensed = license.IsValid || license.IsLocalHost;
		}

		/// <summary>
		/// Used internally to turn off design-time CSS and to validate the license against the
		/// calling assembly with the given key. This result overrides the one from the public
		/// constructor.
		/// </summary>
		internal C1ToolBar(bool renderDesignTimeCss, string key)
			: this()
		{
			_renderDesignTimeCss = renderDesignTimeCss;
			LicenseInfo license = ProviderInfo.Validate(typeof(C1ToolBar), this,
				Assembly.GetCallingAssembly(), key);
			_productLicensed = license.IsValid || license.IsLocalHost;
		}
		#endregion

		#region ** layout properties

		/// <summary>
		/// Gets or sets a value indicating whether to allow the user to drag ToolBar to anywhere.
		/// </summary>
		[C1Description("C1ToolBar.AllowDrag")]
		[DefaultValue(false)]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		public bool AllowDrag
		{
			get
			{
				bool result = false;
				if (ViewState["AllowDrag"] != null)
				{
					result = (bool)ViewState["AllowDrag"];
				}
				return result;
			}
			set
			{
				ViewState["AllowDrag"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the users are allowed to select multiple toolbar items.
		/// </summary>
		[C1Description("C1ToolBar.AllowMultipleSelectInControl")]
		[DefaultValue(true)]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		public bool AllowMultipleSelectInControl
		{
			get
			{
				bool result = true;
				if (ViewState["AllowMultipleSelectInControl"] != null)
				{
					result = (bool)ViewState["AllowMultipleSelectInControl"];
				}
				return result;
			}
			set
			{
				ViewState["AllowMultipleSelectInControl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the ToolBar's accceskey.
		/// </summary>
		[C1Description("C1ToolBar.AccessKey")]
		[C1Category("Category.Accessibility")]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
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

		/// <summary>
		/// Gets or sets a value indicating whether the ToolBarpanel should be automatically submit when statuses change.
		/// </summary>
		[C1Description("C1ToolBar.AutoPostBack")]
		[C1Category("Category.Behavior")]
		[DefaultValue(false)]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		public bool AutoPostBack
		{
			get { return (ViewState["AutoPostBack"] != null && (bool)ViewState["AutoPostBack"]); }
			set { ViewState["AutoPostBack"] = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ToolBar is enabled.
		/// </summary>
		[C1Description("C1ToolBar.Enabled")]
		[C1Category("Category.Behavior")]
		[DefaultValue(true)]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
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

		/// <summary>
		/// Gets or sets a value of EnableViewState.
		/// </summary>
		[C1Description("C1ToolBar.EnableViewState")]
		[C1Category("Category.Behavior")]
		[Layout(LayoutType.Behavior)]
		public override bool EnableViewState
		{
			get
			{
				return base.EnableViewState;
			}
			set
			{
				base.EnableViewState = value;
			}
		}

		/// <summary>
		/// Gets a collection of C1ToolBarItem objects representing the root items of the ToolBar control.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[Browsable(false)]
		[C1Category("Category.Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[MergableProperty(false)]
		public C1ToolBarItemCollection Items
		{
			// Created lazily, and the change handlers are attached only here.
			// LoadChildItemsFromJsonData attaches them itself when it replaces the collection.
			get
			{
				if (_items == null)
				{
					_items = new C1ToolBarItemCollection(this);
					_items.OnBeforeCollectionChanged += new EventHandler(items_OnBeforeCollectionChanged);
					_items.OnCollectionChanged += new EventHandler(items_OnCollectionChanged);
				}
				return _items;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not show the control's rounded corner.
		/// </summary>
		[C1Description("C1ToolBar.ShowRoundedCorner")]
		[C1Category("Category.Appearance")]
		[DefaultValue(true)]
		[Layout(LayoutType.Sizing)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool ShowRoundedCorner
		{
			get { return (ViewState["ShowRoundedCorner"] == null || (bool)ViewState["ShowRoundedCorner"]); }
			set { ViewState["ShowRoundedCorner"] = value; }
		}

		/// <summary>
		/// Gets or sets the ToolBar's width.
		/// </summary>
		[C1Description("C1ToolBar.Width")]
		[C1Category("Category.Appearance")]
		[Json(true)]
		[Layout(LayoutType.Sizing)]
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

		/// <summary>
		/// Gets or sets the ToolBar's height.
		/// </summary>
		[C1Description("C1ToolBar.Height")]
		[C1Category("Category.Appearance")]
		[Json(true)]
		[Layout(LayoutType.Sizing)]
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

		/// <summary>
		/// Overrides the Control.Visible property to indicate whether the ToolBar will be visible.
		/// </summary>
		[C1Description("C1ToolBar.Visible")]
		[C1Category("Category.Behavior")]
		[Json(true, true, true)]
		[Layout(LayoutType.Behavior)]
		public override bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// Gets or sets a string representing the file path to embedded or external style sheet files (Filename or ~/path/Filename).
		/// You can use VisualStyle property in place of VisualStylePath (in this case, the ring embedded style sheet files would be loaded).
		/// You can set the value to empty ("") if you don't want to support styles.
		/// </summary>
		[DefaultValue("~/C1Controls/ToolBar/VisualStyle")]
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
		/// Gets or sets a string representing the embedded style sheet name of the control (eg: "BlackOffice2007").
		/// </summary>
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

		/// <summary>
		/// Gets or sets a value if control's DropDownMenu Collision Detection for collision detection at edges of window. Window collisions for DropDownMenu will prevent the DropDownMenu window from freely being positioned.
		/// </summary>
		[C1Description("C1ToolBar.WindowCollisionDetection")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		[Layout(LayoutType.Behavior)]
		public bool WindowCollisionDetection
		{
			get { return (ViewState["WindowCollisionDetection"] != null && (bool)ViewState["WindowCollisionDetection"]); }
			set { ViewState["WindowCollisionDetection"] = value; }
		}

		/// <summary>
		/// Gets or sets the ToolBar's tooltip.
		/// </summary>
		[C1Description("C1ToolBar.ToolTip")]
		[Json(true, true, "")]
		[Layout(LayoutType.Behavior)]
		public override string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}
		#endregion

		#region ** windowDropDown properties

		/// <summary>
		/// Gets the scroll setting which determines how does the scrolling API works.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Json(true)]
		public DOMScrollBehaviorSettings ScrollSettings
		{
			// Created lazily. Its orientation is taken from Orientation at first access only, so a
			// later Orientation change does not update it. Tracking starts at once if the control
			// already tracks view state, so later changes are saved.
			get
			{
				if (_scrollSettings == null)
				{
					_scrollSettings = new DOMScrollBehaviorSettings();
					_scrollSettings.ScrollOrientation = DOMScrollOrientation.Horizontal;
					if (this.Orientation == Orientation.Vertical)
					{
						_scrollSettings.ScrollOrientation = DOMScrollOrientation.Vertical;
					}
					if (this.IsTrackingViewState)
					{
						((IStateManager)_scrollSettings).TrackViewState();
					}
				}
				return _scrollSettings;
			}
		}

		/// <summary>
		/// Gets or sets the toolbar's dock to at borders of screen.
		/// </summary>
		[C1Description("C1ToolBar.Dock")]
		[DefaultValue(Dock.None)]
		[Json(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Dock Dock
		{
			get { return _dock; }
			set
			{
				if (_dock != value)
				{
					_dock = value;
				}
				if (_dock == Dock.Left || _dock == Dock.Right)
				{
					this.Orientation = Orientation.Horizontal;
				}
				else if (_dock == Dock.Top || _dock == Dock.Bottom)
				{
					this.Orientation = Orientation.Vertical;
				}
			}
		}

		/// <summary>
		/// Gets or sets toolbar dock mode.
		/// </summary>
		[C1Description("C1ToolBar.DockMode")]
		[DefaultValue(DockMode.ByDefault)]
		[Json(true)]
		public DockMode DockMode
		{
			get { return _dockMode; }
			set
			{
				if (_dockMode != value)
				{
					_dockMode = value;
				}
			}
		}
		#endregion

		#region ** _hidden properties

		/// <summary>
		/// Gets the client-side script that causes the postback, or an empty script if no postback is needed.
		/// </summary>
		[DefaultValue("javascript: void(0);"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Json(true)]
		public string PostBackReferenceString
		{
			get
			{
				// Returns the cached postback reference only when AutoPostBack is on. Otherwise it
				// returns a script that does nothing.
				if (NeedPostback)
					return "javascript: " + _postBackEventReference;
				else
					return "javascript: void(0);";
			}
		}

		/// <summary>
		/// A string array with single or mutiple embedded style sheet works included in this control (design purpose).
		/// </summary>
		public override string[] EmbeddedVisualStyles
		{
			get { return new string[] { "ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista", "VistaBlack" }; }
		}
		#endregion

		#region new IDockable Related Json properties
		/// <summary>
		/// Gets the TagKey of main panel of ToolBar.
		/// </summary>
		protected override System.Web.UI.HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}
		#endregion

		#region ** hidden layout properties
		/// <summary>
		/// Gets the client ID of the container of all ToolBarItems.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Json(true)]
		public string ScrollContainerClientID
		{
			get
			{
				return _scrollPanel.ScrollContainer.ClientID;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether toolbar is vertical or horizontal.
		/// </summary>
		[C1Description("C1ToolBar.Orientation")]
		[C1Category("Category.Behavior")]
		[DefaultValue(Orientation.Horizontal)]
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public Orientation Orientation
		{
			get
			{
				object result = ViewState["Orientation"];
				if (result == null)
				{
					return Orientation.Horizontal;
				}
				else
				{
					return (Orientation)ViewState["Orientation"];
				}
			}
			set
			{
				ViewState["Orientation"] = value;
			}
		}
		#endregion

		#region ** IC1ToolBarItemCollectionOwner

		/// <summary>
		/// The toolbar acts as the root owner: index 0, no owner and no text. The setters ignore
		/// their values.
		/// </summary>
		int IC1ToolBarItemCollectionOwner.Index
		{
			get { return 0; }
			set { return; }
		}

		#endregion

		#region ** Bindings
		/// <summary>
		/// Gets a collection of C1ToolBarItemBinding objects.
		/// </summary>
		[C1Category("Category.Data")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor("C1.Web.UI.Design.UITypeEditor.C1ToolBarBindingsUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[DefaultValue(null)]
		[C1Description("C1ToolBar.DataBindings")]
		[MergableProperty(false)]
		public C1ToolBarItemBindingCollection DataBindings
		{
			// Created lazily with the same view-state tracking rule as ScrollSettings.
			get
			{
				if (_bindings == null)
				{
					_bindings = new C1ToolBarItemBindingCollection(this);
					if (this.IsTrackingViewState)
					{
						((IStateManager)_bindings).TrackViewState();
					}
				}
				return _bindings;
			}
		}
		#endregion

		#region ** Postback

		private bool NeedPostback
		{
			get
			{
				return AutoPostBack;
			}
		}
		#endregion

		#region ** Templates

		/// <summary>
		/// Gets or sets the template for the items.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(C1ToolBarItemTemplateContainer))]
		[TemplateInstance(TemplateInstance.Single)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[Bindable(false)]
		public virtual ITemplate ItemsTemplate
		{
			get
			{
				return _itemsTemplate;
			}
			set
			{
				_itemsTemplate = value;
			}
		}

		/// <summary>
		/// Gets or sets the template for the child item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(C1ToolBarItemTemplateContainer))]
		[TemplateInstance(TemplateInstance.Single)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[Bindable(false)]
		public virtual ITemplate ChildItemsTemplate
		{
			get
			{
				return _childItemsTemplate;
			}
			set
			{
				_childItemsTemplate = value;
			}
		}

		/// <summary>
		/// Gets or sets the template for the top-level items.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TemplateContainer(typeof(C1ToolBarItemTemplateContainer))]
		[TemplateInstance(TemplateInstance.Single)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[Bindable(false)]
		public virtual ITemplate TopItemsTemplate
		{
			get
			{
				return _topItemsTemplate;
			}
			set
			{
				_topItemsTemplate = value;
			}
		}
		#endregion

		#region ** new Client-Side Events 
		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ClientItemFocus event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemFocus")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("item, domEvent")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemFocus
		{
			get
			{
				if (ViewState["OnClientItemFocus"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemFocus"];
				}
			}
			set
			{
				// An empty string is stored as null so the entry leaves ViewState. The getter maps
				// null back to an empty string.
				ViewState["OnClientItemFocus"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ClientItemBlur event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemBlur")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("item, domEvent")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemBlur
		{
			get
			{
				if (ViewState["OnClientItemBlur"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemBlur"];
				}
			}
			set
			{
				ViewState["OnClientItemBlur"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ClientItemMouseOver event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemMouseOver")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("item, domEvent")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemMouseOver
		{
			get
			{
				if (ViewState["OnClientItemMouseOver"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemMouseOver"];
				}
			}
			set
			{
				ViewState["OnClientItemMouseOver"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ClientItemMouseOut event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemMouseOut")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("item, domEvent")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemMouseOut
		{
			get
			{
				if (ViewState["OnClientItemMouseOut"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemMouseOut"];
				}
			}
			set
			{
				ViewState["OnClientItemMouseOut"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ClientItemMouseDown event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemMouseDown")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("item, domEvent")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemMouseDown
		{
			get
			{
				if (ViewState["OnClientItemMouseDown"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemMouseDown"];
				}
			}
			set
			{
				ViewState["OnClientItemMouseDown"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ClientItemMouseUp event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemMouseUp")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("item, domEvent")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemMouseUp
		{
			get
			{
				if (ViewState["OnClientItemMouseUp"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemMouseUp"];
				}
			}
			set
			{
				ViewState["OnClientItemMouseUp"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ItemCheck event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemCheck")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemCheck
		{
			get
			{
				if (ViewState["OnClientItemCheck"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemCheck"];
				}
			}
			set
			{
				ViewState["OnClientItemCheck"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ItemClick event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemClick")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemClick
		{
			get
			{
				if (ViewState["OnClientItemClick"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemClick"];
				}
			}
			set
			{
				ViewState["OnClientItemClick"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the ItemSelect event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientItemSelect")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientItemSelect
		{
			get
			{
				if (ViewState["OnClientItemSelect"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientItemSelect"];
				}
			}
			set
			{
				ViewState["OnClientItemSelect"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the DropDownOpen event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientDropDownOpen")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("item, domEvent")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientDropDownOpen
		{
			get
			{
				if (ViewState["OnClientDropDownOpen"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientDropDownOpen"];
				}
			}
			set
			{
				ViewState["OnClientDropDownOpen"] = value == String.Empty ? null : value;
			}
		}

		/// <summary>
		/// Gets or sets the casual client-side javascript function to handle the DropDownClose event.
		/// </summary>
		[C1Description("C1ToolBar.OnClientDropDownClose")]
		[C1Category("Category.ClientSideEvents")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[ClientSideHandlerArgs("item, domEvent")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Bindable(false)]
		[Layout(LayoutType.Behavior)]
		public string OnClientDropDownClose
		{
			get
			{
				if (ViewState["OnClientDropDownClose"] == null)
				{
					return String.Empty;
				}
				else
				{
					return (string)ViewState["OnClientDropDownClose"];
				}
			}
			set
			{
				ViewState["OnClientDropDownClose"] = value == String.Empty ? null : value;
			}
		}
		#endregion

		#region ** public and protected methods

		/// <summary>
		/// Raises the ItemClick event.
		/// </summary>
		/// <param name="e">An ToolBarEventArgs that contains the event data.</param>
		protected virtual void OnItemClick(C1ToolBarEventArgs e)
		{
			if (ItemClick != null)
			{
				ItemClick(this, e);
			}
		}

		/// <summary>
		/// Raises the ItemCheck event.
		/// </summary>
		/// <param name="e">An ToolBarEventArgs that contains the event data.</param>
		protected virtual void OnItemChecked(C1ToolBarEventArgs e)
		{
			if (ItemCheck != null)
			{
				ItemCheck(this, e);
			}
		}

		/// <summary>
		/// Raises the ItemPropertyChanged event.
		/// </summary>
		/// <param name="e">An ToolBarEventArgs that contains the event data.</param>
		protected virtual void OnItemPropertyChanged(C1ToolBarItemPropertyChangedEventArgs e)
		{
			if (ItemPropertyChanged != null)
			{
				ItemPropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the ItemSelect event.
		/// </summary>
		/// <param name="e">An ToolBarEventArgs that contains the event data.</param>
		protected virtual void OnItemSelect(C1ToolBarEventArgs e)
		{
			if (ItemSelect != null)
			{
				ItemSelect(this, e);
			}
		}

		/// <summary>
		/// Binds a data source to the invoked server control and all its child controls.
		/// </summary>
		public sealed override void DataBind()
		{
			base.DataBind();
		}

		/// <summary>
		/// Configures this instance so that it is bound to the C1ToolbarItemBinding objects in its Bindings collection.
		/// </summary>
		protected override void EnsureDataBound()
		{
			base.EnsureDataBound();

			// Child controls and template containers are bound only once per instance. Without the
			// flag, every EnsureDataBound call would bind them again.
			if (!_subControlsDataBound)
			{
				foreach (Control ctrl in this.Controls)
				{
					ctrl.DataBind();
				}

				foreach (C1ToolBarItemTemplateContainer container in _allTemplateContainers)
				{
					container.DataBind();
				}

				_subControlsDataBound = true;
			}
		}

		#region ControlsCreation

		/// <summary>
		/// Creates the child controls in a control that implements INamingContainer, using the template object, and adds them to the control.
		/// </summary>
		protected virtual void CreateChildControlsFromItems(bool dataBinding)
		{
			// Clearing the controls and the container list first keeps repeated calls from
			// stacking up duplicate template containers.
			this.Controls.Clear();
			_allTemplateContainers = new List<C1ToolBarItemTemplateContainer>();
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.CreateChildControlsFromItems(Items[i], i, dataBinding);
			}
		}
		/// <summary>
		/// Picks a template per item in this order: the item's own template first. Items inside a
		/// drop-down then use ChildItemsTemplate, and items not in a group use TopItemsTemplate.
		/// ItemsTemplate is the fallback in every case. Items in a group skip TopItemsTemplate.
		/// </summary>
		private void CreateChildControlsFromItems(IC1ToolBarItemCollectionOwner item, int position, bool dataBinding)
		{
			if (item is C1ToolBarItem)
			{
				ITemplate template = ((C1ToolBarItem)item).ItemTemplate;
				if (template == null)
				{
					if (item.Owner is C1ToolBarDropDownBase)
					{
						template = this.ChildItemsTemplate;
					}
					else if (!(item.Owner is C1ToolBarGroup))
					{
						template = this.TopItemsTemplate;
					}
				}

				if (template == null)
				{
					template = this.ItemsTemplate;
				}

				if (template != null)
				{
					C1ToolBarItemTemplateContainer container = new C1ToolBarItemTemplateContainer(position, item as C1ToolBarItem);
					((C1ToolBarItem)item).Container = container;
					template.InstantiateIn(container);
					// During data binding each container is bound as soon as it is created.
					// Otherwise binding is left to EnsureDataBound.
					if (dataBinding) container.DataBind();
					_allTemplateContainers.Add(container);
				}
			}
			// Recurses into children with their position within their own parent, not a global
			// index.
			if (item.Items.Count > 0)
			{
				for (int i = 0; i < item.Items.Count; i++)
				{
					C1ToolBarItemBase cItem = item.Items[i];
					this.CreateChildControlsFromItems(cItem, i, dataBinding);
				}
			}
		}

		#endregion

		/// <summary>
		/// Performs the actual binding of the data source to the ToolBar control.
		/// </summary>
		protected override void PerformDataBinding()
		{
			// There are three binding paths. With no DataSourceID and no DataSource, the declared
			// items are used without binding. With the designer sample data, only the templates
			// are bound. Otherwise the data source view is selected and the items are rebuilt from
			// it.
			base.PerformDataBinding();
			// Data-bound using list of C1ToolBarItem
			if (!this.IsBoundUsingDataSourceID && this.DataSource == null)
			{
				this.CreateChildControlsFromItems(false);
				return;
			}

			// Data-bound using DataSource is a Hierarchical DataSource
			if (!this.IsBoundUsingDataSourceID && this.DataSource.GetType().Name == "HierarchicalSampleData")
			{
				this.CreateChildControlsFromItems(true);
				return;
			}

			// A null view means the data source control cannot supply hierarchical data, and that
			// is reported as an error.
			HierarchicalDataSourceView view = this.GetData(null);
			if (view == null)
			{
				throw new InvalidOperationException(C1Localizer.GetString("C1ToolBar.NoDataSourceView"));
			}
			IHierarchicalEnumerable enumerable = view.Select();
			this.DataBindInternal(enumerable);
			this.CreateChildControlsFromItems(true);
		}

		/// <summary>
		/// Actual DataBinding entry.
		/// </summary>
		/// <param name="enumerable"></param>
		protected virtual void DataBindInternal(IHierarchicalEnumerable enumerable)
		{
			// Binding replaces all existing root items.
			this.Items.Clear();
			foreach (object item in enumerable)
			{
				IHierarchyData hierarchyData = enumerable.GetHierarchyData(item);
				string memberName = hierarchyData.Type;
				// ViewState tracking starts before the binding sets values, so the bound values
				// are saved and survive postback.
				C1ToolBarItem cItem = this.CreateToolBarItem(memberName);
				((IStateManager)cItem).TrackViewState();
				C1ToolBarItemBinding binding = this.GetBinding(memberName);
				// A node the item refuses to bind is dropped together with its whole subtree.
				if (cItem.DataBind(binding, enumerable, item, this.AutoGenerateDataBindings))
				{
					this.Items.Add(cItem);
					if (hierarchyData.HasChildren)
					{
						IHierarchicalEnumerable childEnumerable = hierarchyData.GetChildren();
						if (childEnumerable != null)
						{
							cItem.DataBindInternal(childEnumerable, binding);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the binding of the ToolBarItem by specified data member.
		/// </summary>
		/// <param name="dataMember">The dataMember of the binding need to be returned.</param>
		/// <returns>The target ToolBarItemBinding.</returns>
		internal virtual C1ToolBarItemBinding GetBinding(string dataMember)
		{
			if (this._bindings == null) return null;
			return this._bindings.GetBinding(dataMember);
		}

		/// <summary>
		/// Gets whether the ToolBar should automatic generate dataBindings to a DataSourceControl by checking the bindings of the control.
		/// Default is true if no any binding added to the bindings.	
		/// </summary>
		internal virtual bool AutoGenerateDataBindings
		{
			get
			{
				// With no bindings, or an empty bindings collection, data bindings are generated
				// automatically.
				if (_bindings == null) return true;
				return _bindings.Count == 0;
			}
		}

		/// <summary>
		/// The hierarchy node type names a class in this control's namespace, looked up
		/// case-insensitively. Any failure to resolve or construct it yields a plain button. A type
		/// that resolves but is not a C1ToolBarItem gives null through the "as" cast.
		/// </summary>
		internal C1ToolBarItem CreateToolBarItem(string typeName)
		{
			string fullTypeName = this.GetType().Namespace + "." + typeName;
			try
			{
				return Activator.CreateInstance(Type.GetType(fullTypeName, true, true)) as C1ToolBarItem;
			}
			catch
			{
				return new C1ToolBarButton();
			}
		}

		#endregion

		#region ** Json postback
		/// <summary>
		/// Rebuilds an owner's child list from the client's JSON array. A null or empty array
		/// returns without touching the existing items. Entries without a "ClientType" are skipped
		/// entirely.
		/// </summary>
		private void LoadChildItemsFromJsonData(IC1ToolBarItemCollectionOwner owner,
			ArrayList jsonItems)
		{
			if (jsonItems == null || jsonItems.Count == 0)
			{
				return;
			}

			// A new collection is filled and then swapped in whole, so the old list stays intact
			// until the loop has finished.
			C1ToolBarItemCollection items = new C1ToolBarItemCollection(owner);

			for (int i = 0; i < jsonItems.Count; i++)
			{
				Hashtable hashItem = (Hashtable)jsonItems[i];

				IC1ToolBarItemCollectionOwner item = null;
				string s;
				if (hashItem["ClientType"] != null)
				{
					if ((s = hashItem["ClientType"].ToString()) != null)
					{
						// Unknown client type names fall back to a plain button.
						switch (s)
						{
							case "C1ToolBarGroup":
								item = new C1ToolBarGroup();
								break;
							case "C1ToolBarCheckButton":
								item = new C1ToolBarCheckButton();
								break;
							case "C1ToolBarDropDownList":
								item = new C1ToolBarDropDownList();
								break;
							case "C1ToolBarSplitButton":
								item = new C1ToolBarSplitButton();
								break;
							case "C1ToolBarSeparator":
								item = new C1ToolBarSeparator();
								break;
							default:
								item = new C1ToolBarButton();
								break;
						}
					}
					else
					{
						item = new C1ToolBarButton();
					}

					// The new instance is replaced by the matching declared item when the client
					// sent its static key. This happens before it is added and before its
					// properties are loaded, so the JSON values land on the reused instance.
					if (hashItem["StaticKey"] != null 
						&& hashItem["StaticKey"].ToString().Length > 0)
					{
						FindAndReplaceInitItems(ref item, hashItem["StaticKey"].ToString(), this._items);
					}

					items.Add(item);
					// Properties are loaded after the item joins the collection, so it already has
					// its owner when they are applied.
					LoadItemPropertiesFromJsonData(item, hashItem);

					if (hashItem["Items"] != null)
					{
						LoadChildItemsFromJsonData(item, (ArrayList)hashItem["Items"]);
					}
				}
			}

			// At root level the field is replaced directly, so the change handlers must be
			// attached again. The Items getter only attaches them when it creates the collection
			// itself.
			if (owner is C1ToolBar)
			{
				this._items = items;
				items.OnCollectionChanged += new EventHandler(items_OnCollectionChanged);
				items.OnBeforeCollectionChanged += new EventHandler(items_OnBeforeCollectionChanged);
			}
			else
			{
				((C1ToolBarItemBase)owner).SetItems(items);
			}
		}

		private void items_OnBeforeCollectionChanged(object sender, System.EventArgs e)
		{
			return;
		}


		/// <summary>
		/// Mirrors collection changes into the flow panel, but only once child controls exist.
		/// Before that, CreateChildControls adds all items itself. Non-control items are ignored.
		/// </summary>
		private void items_OnCollectionChanged(object sender, System.EventArgs e)
		{
			C1ToolBarItemCollectionChangedEventArgs eventargs = (C1ToolBarItemCollectionChangedEventArgs)e;
			if (eventargs != null)
			{
				if (!this.ChildControlsCreated)
				{
					return;
				}
				System.Web.UI.Control c = eventargs.Item as System.Web.UI.Control;
				if (c == null)
				{
					return;
				}
				if (eventargs.Status == ChangeStatus.ItemAdd)
				{
					// Inserted at the item's Index so the rendered order matches the collection
					// order.
					this._scrollPanel.FlowPanel.Controls.AddAt(eventargs.Item.Index, c);
				}
				else if (eventargs.Status == ChangeStatus.ItemRemove)
				{
					this._scrollPanel.FlowPanel.Controls.Remove(c);
				}
			}
		}

		/// <summary>
		/// Walks the tree depth-first and stops at the first item whose StaticKey matches. On a
		/// match it swaps the ref argument to that existing instance, so any templates and settings
		/// on the declared item carry over instead of using the freshly created one. Returns false
		/// and leaves the argument untouched when nothing matches.
		/// </summary>
		private bool FindAndReplaceInitItems(ref IC1ToolBarItemCollectionOwner item, string strStaticKey, C1ToolBarItemCollection tarItems)
		{
			for (int i = 0; i < tarItems.Count; i++)
			{
				if (tarItems[i].StaticKey == strStaticKey)
				{
					C1ToolBarItemBase newItem = tarItems[i];
					item = newItem;
					return true;
				}

				IC1ToolBarItemCollectionOwner _tarItem = (IC1ToolBarItemCollectionOwner)tarItems[i];
				if (_tarItem.Items != null && _tarItem.Items.Count > 0)
				{
					if (FindAndReplaceInitItems(ref item, strStaticKey, _tarItem.Items))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Applies posted properties to one item and records which server events the client
		/// flagged. The return value passes on what the item's own loader reports.
		/// </summary>
		private bool LoadItemPropertiesFromJsonData(IC1ToolBarItemCollectionOwner item, Hashtable jsonItem)
		{
			bool sortingItems = false;
			bool hasCheck = false;
			bool hasClick = false;
			bool hasSelect = false;
			bool hasCommand = false;

			C1ToolBarItem tbItem = item as C1ToolBarItem;

			if (jsonItem["ClientType"] != null)
			{
				switch (jsonItem["ClientType"].ToString())
				{
					// Separators load their properties but never queue click, check or select
					// events.
					case "C1ToolBarSeparator":
						hasCommand = true;
						break;
					case "C1ToolBarGroup":
						// Groups load through their own loader and queue no item events here.
						sortingItems = ((C1ToolBarGroup)item).LoadPropertiesFromJsonData(jsonItem, this._postback_event_PropertyChanged);
						break;
					case "C1ToolBarSplitButton":
					case "C1ToolBarDropDownList":
					case "C1ToolBarButton":
						hasClick = true;
						hasSelect = true;
						hasCommand = true;
						break;
					case "C1ToolBarCheckButton":
						hasCheck = true;
						hasClick = true;
						hasSelect = true;
						hasCommand = true;
						break;
					default:
						break;
				}
			}

			if (hasCommand)
			{
				sortingItems = tbItem.LoadPropertiesFromJsonData(jsonItem, this._postback_event_PropertyChanged);
			}

			if (hasCheck)
			{
				// Only one pending event per kind is kept. If several items flag the same event,
				// the last one in JSON order wins, because the field is overwritten.
				if (jsonItem["ev_ItemCheck"] != null
					&& (bool)jsonItem["ev_ItemCheck"])
				{
					this._postback_event_ItemCheck = new C1ToolBarEventArgs(tbItem, null, new CommandEventArgs(tbItem.CommandName, tbItem.CommandArgument));
				}
			}

			if (hasClick)
			{
				if (jsonItem["ev_ItemClick"] != null
					&& (bool)jsonItem["ev_ItemClick"])
				{
					this._postback_event_ItemClick = new C1ToolBarEventArgs(tbItem, null, new CommandEventArgs(tbItem.CommandName, tbItem.CommandArgument));
				}
			}

			if (hasSelect)
			{
				if (jsonItem["ev_ItemSelect"] != null
					&& (bool)jsonItem["ev_ItemSelect"])
				{
					this._postback_event_ItemSelect = new C1ToolBarEventArgs(tbItem, null, new CommandEventArgs(tbItem.CommandName, tbItem.CommandArgument));
				}
			}
			return sortingItems;
		}

		#endregion

		#region ** IC1Dockable

		#region Layout definition methods

		/// <summary>
		/// Saves the layout and style of the IDockable interface.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		public void SaveLayout(string filename)
		{
			C1ToolBarSerializer serializer = new C1ToolBarSerializer(this);
			serializer.SaveLayout(filename);
		}
		/// <summary>
		/// Saves the layout and style of the IDockable interface. 
		/// </summary>
		/// <param name="stream">The stream to which you want to save layout.</param>
		public void SaveLayout(Stream stream)
		{
			C1ToolBarSerializer serializer = new C1ToolBarSerializer(this);
			serializer.SaveLayout(stream);
		}
		/// <summary>
		/// Loads the layout and style of the IDockable interface from a file.
		/// </summary>
		/// <param name="filename">The name of the file.</param>
		public void LoadLayout(string filename)
		{
			this.LoadLayout(filename, LayoutType.All);
		}
		/// <summary>
		/// Loads the layout and style of the IDockable interface from a stream.
		/// </summary>
		/// <param name="stream">The stream from which you want to load layout.</param>
		public void LoadLayout(Stream stream)
		{
			this.LoadLayout(stream, LayoutType.All);
		}
		/// <summary>
		/// Loads the layout and style of the IDockable interface from a file.
		/// </summary>
		/// <param name="filename">The file from which you want to load layout.</param>
		/// <param name="layoutTypes">One or combinations of LayoutType, determines which properties will be loaded.</param>
		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			C1ToolBarSerializer serializer = new C1ToolBarSerializer(this);
			serializer.LoadLayout(filename, layoutTypes);
		}
		/// <summary>
		/// Loads the layout and style of the IDockable interface from a stream.
		/// </summary>
		/// <param name="stream">The stream from which you want to load layout.</param>
		/// <param name="layoutTypes">One or combinations of LayoutType, determines which properties will be loaded.</param>
		public void LoadLayout(Stream stream, LayoutType layoutTypes)
		{
			C1ToolBarSerializer serializer = new C1ToolBarSerializer(this);
			serializer.LoadLayout(stream, layoutTypes);
		}
		#endregion

		#region CSS Reference Methods
		/// <summary>
		/// Render embedded style sheets if exist, here includes only the style sheets that are required at design time.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="beforeVisualStyle">Set as True to render stylesheets before rendering C1ToolBar embedded style sheets, otherwise after.</param>
		public override void RenderDesignTimeStyleSheets(HtmlTextWriter writer, bool beforeVisualStyle)
		{
			// Design-time CSS is written only in design mode, only before the visual style, and
			// only when the internal constructor has not turned it off.
			if (!this.IsDesignMode) return;

			if (beforeVisualStyle)
			{
				if (_renderDesignTimeCss)
				{
					string designTimeCssUrl = "C1.Web.UI.Controls.C1ToolBar.Resources.C1ToolBar.Designer.css";
					ThemeHelper.RenderDesignTimeStyleSheet(writer, designTimeCssUrl, true);
				}
			}
		}

		/// <summary>
		/// Register C1ToolBar Components RunTime StyleSheet.
		/// </summary>
		/// <param name="beforeVisualStyle">Set as True to register stylesheets before registering C1ToolBar embedded style sheets, otherwise after.</param>
		public override void RegisterRunTimeStyleSheets(bool beforeVisualStyle)
		{
			if (beforeVisualStyle)
			{
				// The resource URL's "&t" is escaped to "&amp;t" so the URL is valid when written
				// into HTML markup.
				string cssRef = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "C1.Web.UI.Controls.C1ToolBar.Resources.C1ToolBar.css").Replace("&t", "&amp;t");
				this.ThemeHelper.RegisterRunTimeStyleSheet(cssRef, "c1webtoolbar_css_common");
			}
		}
		#endregion

		#region Page event handler
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Keys are assigned in OnInit, before view state and post data load.
			// FindAndReplaceInitItems relies on them being present when the posted JSON is
			// applied.
			AddSysStaticKey(this.Items, 0);
		}

		/// <summary>
		/// Numbers every item depth-first in pre-order and returns the next free index. For
		/// example, root A with children B and C, followed by root D, gives A=sk0, B=sk1, C=sk2,
		/// D=sk3. The same declared markup always yields the same keys, which is what lets posted
		/// items be matched back to declared ones.
		/// </summary>
		int AddSysStaticKey(C1ToolBarItemCollection collection, int index)
		{
			foreach (C1ToolBarItemBase loopItem in collection)
			{
				loopItem.StaticKey = "sk" + index.ToString();
				index++;
				IC1ToolBarItemCollectionOwner childItem = (IC1ToolBarItemCollectionOwner)loopItem;
				if (childItem.Items != null && childItem.Items.Count > 0)
				{
					index = AddSysStaticKey(childItem.Items, index);
				}
			}
			return index;
		}

		/// <summary>
		/// Handles the PreRender event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			// The license check runs before base PreRender and before any script registration.
			LicCheck.OnPreRenderCheckLicense(_productLicensed, this.Page, this);

			base.OnPreRender(e);

			this.ThemeHelper.RegisterRunTimeVisualStyle();

			this.CurrentScriptManager.RegisterScriptControl(this);

			if (this.Page != null)
			{
				// Both registrations are needed. RequiresPostBack makes the page call the
				// post-data handler without a form field named after this control, and
				// RequiresRaiseEvent routes the raise-event step here.
				this.Page.RegisterRequiresRaiseEvent(this);
				this.Page.RegisterRequiresPostBack(this);
				// Cached for PostBackReferenceString. It is only set during PreRender, so it is
				// empty before that.
				this._postBackEventReference = this.Page.ClientScript.GetPostBackEventReference(this, string.Empty);
			}
		}
		#endregion

		#region Render
		internal string GetVisualStyleCssClassName()
		{
			// An empty VisualStyle falls back to the ArcticFox class.
			if (this.VisualStyle != string.Empty)
			{
				return string.Format("C1ToolBar_{0}", this.VisualStyle);
			}
			else
			{
				return "C1ToolBar_ArcticFox";
			}
		}
		/// <summary>
		/// Sets the style properties of the control's appearance, inpromation from serverside object, using physical stylesheet only (Render Theme indepently).
		/// </summary>
		/// <param name="writer"></param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Prepends the style-specific and generic classes to whatever CssClass the user set.
			// With VisualStyle "Vista" in vertical mode, for example, this gives "C1ToolBar_Vista
			// C1ToolBar C1ToolBar_Vista-Vertical C1ToolBar-Vertical".
			C1ToolBarConstant.CSS.CSSGroup cssGroup = new C1ToolBarConstant.CSS.CSSGroup();

			string g = this.GetVisualStyleCssClassName();
			cssGroup.Add(g);
			cssGroup.Add("C1ToolBar");

			if (Orientation == Orientation.Vertical)
			{
				cssGroup.Add(g + "-Vertical");
				cssGroup.Add("C1ToolBar-Vertical");
			}
			else
			{
				cssGroup.Add(g + "-Horizontal");
				cssGroup.Add("C1ToolBar-Horizontal");
			}
			
			this.CssClass = string.Format(CultureInfo.InvariantCulture, "{0} {1}", cssGroup.ToString(), this.CssClass);

			base.AddAttributesToRender(writer);

			// Child controls are ensured here at the latest, before the contents render.
			EnsureChildControls();
		}
		#endregion

		#region CreateChildControls
		/// <summary>
		/// Called by the ASP.NET page framework to notify server controls that use composition-based implementation to create any child controls they contain in preparation for posting back or rendering.
		/// </summary>
		protected override void CreateChildControls()
		{
			this.Controls.Clear();

			// The ID is fixed before any child is created, so the child client IDs derive from a
			// stable prefix.
			this.EnsureID();

			// Create the child controls
			if (this.RequiresDataBinding && (!String.IsNullOrEmpty(base.DataSourceID) || this.DataSource != null))
			{
				this.EnsureDataBound();
			}
			else
			{
				CreateChildControlsFromItems(false);
				// On the non-data path the child view state is cleared, so stale state from a
				// different tree is not applied to the controls just created.
				this.ClearChildViewState();
			}

			foreach (IC1ToolBarItemCollectionOwner item in Items)
			{
				Control item_Ctrl = item as Control;
				// Invisible root items are never added to the flow panel, so they render nothing.
				if (item_Ctrl.Visible)
				{
					if (item is C1ToolBarGroup && this.Orientation == Orientation.Vertical)
					{
						// When Vertical, Group begins and ends with paddings
						C1ToolBarGroup itemGroup = (C1ToolBarGroup)item;
						// Old padding classes are removed first, so repeated calls do not
						// accumulate them.
						itemGroup.CssClass = itemGroup.CssClass.Replace("C1tbTopPaddingGroup", "").Replace("  ", " ");
						itemGroup.BottomPadding.Attributes.Remove("class");
						C1ToolBarConstant.CSS.CSSGroup cssGroup = new C1ToolBarConstant.CSS.CSSGroup();

						// In vertical mode a group gets top padding unless a separator or another
						// group sits directly above it. It gets bottom padding unless a separator
						// follows it. Being first or last always pads that side.
						if (itemGroup.Index == 0)
						{
							cssGroup.Add("C1tbTopPaddingGroup");
						}
						else
						{
							C1ToolBarItemBase preItem = (C1ToolBarItemBase)this.Items[itemGroup.Index - 1];
							if (!(preItem is C1ToolBarSeparator || preItem is C1ToolBarGroup))
							{
								cssGroup.Add("C1tbTopPaddingGroup");
							}
						}

						if (itemGroup.Index == this.Items.Count - 1)
						{
							itemGroup.BottomPadding.Attributes.Add("class", "C1tbBottomPaddingGroup");
						}
						else
						{
							C1ToolBarItemBase nextItem = (C1ToolBarItemBase)this.Items[itemGroup.Index + 1];
							if (!(nextItem is C1ToolBarSeparator))
							{
								itemGroup.BottomPadding.Attributes.Add("class", "C1tbBottomPaddingGroup");
							}
						}
						itemGroup.CssClass = string.Format(CultureInfo.InvariantCulture, "{0} {1}", cssGroup.ToString(), itemGroup.CssClass);
					}
					this._scrollPanel.FlowPanel.Controls.Add(item_Ctrl);
				}
			}
			// With rounded corners the scroll panel sits inside the corner panel. Without them it
			// sits in a plain "tn" div. With AllowDrag it is wrapped in the "tf" floater in either
			// case.
			if (this.ShowRoundedCorner)
			{
				this.Controls.Add(this.CreateRoundedCorner());
			}
			else
			{
				HtmlGenericControl div = new HtmlGenericControl("div");
				div.ID = "tn";
				div.Attributes.Add("class", "C1tbNoRoundedCorner");
				this._scrollPanel.CssClass = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "C1tbNoRoundedCorner", this._scrollPanel.CssClass);
				if (AllowDrag) div.Controls.Add(this.CreateFloater());
				else div.Controls.Add(this._scrollPanel);
				this.Controls.Add(div);
			}

			base.CreateChildControls();
		}

		private HtmlGenericControl CreateRoundedCorner()
		{
			C1RoundCornerPanel r = new C1RoundCornerPanel();
			r.ID = "tcr";
			r.ContainerCssClass = "C1tbContainer";
			r.OuterCssClass = "C1tbOuter";
			r.InnerCssClass = "C1tbInner";
			r.ContentCssClass = "C1tbContent";
			if (!this.Enabled) r.Attributes.Add("class", "C1tbDisabled");
			if (AllowDrag) r.AddChildControls(this.CreateFloater());
			else r.AddChildControls(this._scrollPanel);

			return r;
		}

		/// <summary>
		/// The floater wraps the scroll panel, so it must be created before the scroll panel is
		/// placed anywhere else. A control can only have one parent.
		/// </summary>
		private HtmlGenericControl CreateFloater()
		{
			HtmlGenericControl floaterPanel = new HtmlGenericControl("div");
			floaterPanel.ID = "tf";
			C1ToolBarConstant.CSS.CSSGroup cssGroup = new C1ToolBarConstant.CSS.CSSGroup();
			cssGroup.Add("C1tbFloater");
			floaterPanel.Attributes.Add("class", cssGroup.ToString());
			floaterPanel.Controls.Add(this._scrollPanel);

			return floaterPanel;
		}
		#endregion

		#region Render End Tag and Json fields
		/// <summary>
		/// Renders the markup for ending tags into the specified HtmlTextWriter object.
		/// </summary>
		/// <param name="writer">An HtmlTextWriter object that represents the output stream to render HTML content on the client.</param>
		public override void RenderEndTag(HtmlTextWriter writer)
		{
			base.RenderEndTag(writer);

			if (this._renderDesignTimeCss)
			{
				ThemeHelper.RenderDesignTimeVisualStyle(writer);
			}

			// The JSON data field and the script descriptors are emitted only at run time. The
			// client reads its initial state and posts it back through this field.
			if (!this.IsDesignMode)
			{
				this._JsonSerializableImpl.RenderJsonDataField(writer);
				CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}
		#endregion

		#region Helper Method
		//Convert from Unit to int
		private int Unit2Int(Unit value)
		{
			// The unit value is converted regardless of its unit type. Fractions are rounded by
			// Convert.ToInt32, for example 12.5 becomes 12 (rounded to even).
			return Convert.ToInt32(value.Value);
		}
		#endregion

		#region Script Content
		/// <summary>
		/// Returns descriptors that represent the script control.
		/// </summary>
		/// <returns>An list of descriptors that represent the script control.</returns>
		protected override System.Collections.Generic.List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> scriptDescriptors = base.GetScriptDescriptors();

			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1ToolBar.C1ToolBar", this.ClientID);
			scriptDescriptors.Add(descriptor);

			return scriptDescriptors;
		}
		#endregion

		#region Script Resources
		/// <summary>
		/// Returns references to client script related to the script control.
		/// </summary>
		/// <returns>A list of the references to the client scripts that your control requires on the client.</returns>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> scriptReferences = base.GetScriptReferences();

			ScriptReference reference = new ScriptReference("C1.Web.UI.Controls.C1ToolBar.Resources.C1ToolBarClient.js", "C1.Web.UI.Controls.3");
			reference.NotifyScriptLoaded = true;
			scriptReferences.Add(reference);
			return scriptReferences;
		}
		#endregion

		#region RaisePostDataChangedEvent, LoadPostData, RaisePostback events
		/// <summary>	
		/// Trigger all cached events.
		/// </summary>
		private void InternalRaisePostbackServerEvents()
		{
			// raise all client-side changed server events.
			if (this._postback_event_PropertyChanged != null)
			{
				for (int i = 0; i < this._postback_event_PropertyChanged.Count; i++)
				{
					this.OnItemPropertyChanged(this._postback_event_PropertyChanged[i]);
				}
				this._postback_event_PropertyChanged = new List<C1ToolBarItemPropertyChangedEventArgs>();
			}

			if (this._postback_event_ItemClick != null)
			{
				this.OnItemClick(this._postback_event_ItemClick);
				this._postback_event_ItemClick = null;
			}
			if (this._postback_event_ItemCheck != null)
			{
				this.OnItemChecked(this._postback_event_ItemCheck);
				this._postback_event_ItemCheck = null;
			}
			if (this._postback_event_ItemSelect != null)
			{
				this.OnItemSelect(this._postback_event_ItemSelect);
				this._postback_event_ItemSelect = null;
			}
		}
		#endregion

		#region ** IC1ToolBarItemCollectionOwner

		IC1ToolBarItemCollectionOwner IC1ToolBarItemCollectionOwner.Owner
		{
			get
			{
				return null;
			}
			set { return; }
		}

		string IC1ToolBarItemCollectionOwner.Text
		{
			get
			{
				return String.Empty;
			}
			set { return; }
		}

		#endregion

		#region ** ViewState
		/// <summary>
		/// Restores view-state information from a previous request that was saved with the SaveViewState method.
		/// </summary>
		/// <param name="savedState">An System.Object that represents the control state to be restored.</param>
		protected override void LoadViewState(object savedState)
		{
			// Restores the four slots written by SaveViewState: [0] base state, [1] Items, [2]
			// ScrollSettings and [3] the JSON snapshot. Slot 3 is filled only when the control was
			// invisible. In that case the client rendered no JSON field, so the snapshot is the
			// only source for the item tree.
			bool childItemsLoaded = false;

			if (savedState != null)
			{
				object[] saveViewState = ((object[])savedState);

				base.LoadViewState(saveViewState[0]);
				if (saveViewState[1] != null)
				{
					((IStateManager)Items).LoadViewState(saveViewState[1]);
				}
				if (saveViewState[2] != null)
				{
					((IStateManager)ScrollSettings).LoadViewState(saveViewState[2]);
				}
				if (saveViewState[3] != null)
				{
					childItemsLoaded = true;
					CreateChildItems(C1.Web.UI.Utils.Json.JsonHelper.StringToObject(saveViewState[3].ToString()));
				}
			}

			// When no snapshot was saved, the item tree is rebuilt from the posted form's JSON
			// field. This is skipped when slot 3 already rebuilt it, so the tree is never loaded
			// twice in one request.
			if (this.Page.Request.Form != null && !childItemsLoaded)
			{
				CreateChildItems(this.Page.Request.Form);
			}
		}

		private void CreateChildItems(System.Collections.Specialized.NameValueCollection postCollection)
		{
			// GetJsonData can return null when the form has no JSON field for this control. The
			// tree is only rebuilt when the client marked its data with ClientInitialized, so a
			// half-initialized client state never replaces the server items.
			Hashtable hashData = this._JsonSerializableImpl.GetJsonData(postCollection);
			if (hashData != null && hashData["ClientInitialized"] != null)
			{
				CreateChildItems(hashData);
			}
		}

		private void CreateChildItems(Hashtable data)
		{
			if (data != null)
			{
				// A missing ShowRoundedCorner entry counts as true, which matches the property
				// default. The property is written only on a real change so ViewState is not
				// dirtied for nothing.
				bool showCorner = true;
				if (data["ShowRoundedCorner"] != null)
				{
					showCorner = (bool)data["ShowRoundedCorner"];
				}

				if (ShowRoundedCorner != showCorner)
				{
					ShowRoundedCorner = showCorner;
				}
				// A missing or empty "Items" list returns early in LoadChildItemsFromJsonData, so
				// the current items are kept rather than cleared.
				this.LoadChildItemsFromJsonData(this, (ArrayList)data["Items"]);
			}
		}

		/// <summary>
		/// Saves any server control state changes that have occurred since the time the page was posted back to the server.
		/// </summary>
		/// <returns>Returns the server control's current view state. If there is no view state associated with the control, it returns null.</returns>
		protected override object SaveViewState()
		{
			// The array always has four slots, even when some are null, because LoadViewState
			// reads them by fixed index.
			Object[] result = new Object[4];

			result[0] = base.SaveViewState();

			if (this.Items != null)
			{
				result[1] = ((IStateManager)Items).SaveViewState();
			}

			if (this.ScrollSettings != null)
			{
				result[2] = ((IStateManager)ScrollSettings).SaveViewState();
			}

			// An invisible control renders no markup and no JSON field, so its client-visible
			// state is kept here instead. LoadViewState reads this slot back before it looks at
			// the form.
			if (!this.Visible)
			{
				result[3] = C1.Web.UI.Utils.Json.JsonHelper.ObjectToString(this, this);
			}
			return result;
		}

		/// <summary>
		/// Causes the server control to track changes to its view state so the changes can be stored in the StateBag object for the server control.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			if (this.Items != null)
			{
				((IStateManager)Items).TrackViewState();
			}

			if (this.ScrollSettings != null)
			{
				((IStateManager)ScrollSettings).TrackViewState();
			}
		}

		#endregion

		#region ** Interface Impl

		#region 1. IPostBackDataHandler

		/// <summary>
		/// Process postback data for the C1ToolBar control.
		/// </summary>
		/// <param name="postDataKey"></param>
		/// <param name="postCollection"></param>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Always reports a change, so ASP.NET always calls RaisePostDataChangedEvent. The
			// queued events are raised from there even when the postback was not started by this
			// control.
			return true;
		}

		///<summary>
		///When implemented by a class, signals the server control to notify the ASP.NET application that the state of the control has changed.
		///</summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			InternalRaisePostbackServerEvents();
		}

		#endregion
		#region 2. IPostBackEventHandler

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			InternalRaisePostbackServerEvents();
		}
		#endregion
		#endregion
		#endregion
	}

	#endregion
}
