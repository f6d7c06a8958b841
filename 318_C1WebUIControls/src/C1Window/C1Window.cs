/*
 * Builds a server-side ASP.NET AJAX window control: a hidden, absolutely positioned div holding a
 * header (icon, caption text and six caption buttons), a content panel with a status bar, and a
 * footer, all assembled from nested HtmlGenericControls. Most settings live in ViewState, and each
 * getter falls back to its default. On render they go out as a JSON data field plus a script
 * descriptor for the client class. On postback LoadPostData reads that JSON back and reassigns the
 * settings through LoadDialogPropertiesFromJsonData. At run time the content and status templates
 * go into two UpdatePanels. In design mode they are instantiated into plain div containers, sized
 * from a static per-style table. Child controls are built in OnInit, and Render sets visibility,
 * first/last caption classes and icon/text attributes before writing markup.
 */
namespace C1.Web.UI.Controls.C1Window
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.IO;
	using System.Reflection;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;

	using C1.Web.UI;
	using C1.Web.UI.Controls;
	using C1.Web.UI.Localization;
	using C1.Web.UI.Controls.Licensing;
	using C1.Web.UI.Interfaces;
	using C1.Util.Licensing;
	using System.Security.Permissions;
	using System.Drawing;
	using C1.Web.UI.Controls.C1Slider;

	/// <summary>
	/// Represents the C1Window control, which represents a desktops window in Web UI (ASP.NET AJAX). Uses two different UpdatePanels for status and content panel.
	/// </summary>
	[Designer("C1.Web.UI.Design.C1WindowDesigner, C1.Web.UI.Design.3")]
	[ToolboxData("<{0}:C1Window runat=\"server\"></{0}:C1Window>")]
	[LicenseProvider()]
	[ToolboxBitmap(typeof(C1Window), "C1Window.png")]
	[ParseChildren(true)]
	public class C1Window : C1ThemeableControl, INamingContainer, IPostBackDataHandler, IUrlResolutionService, IC1Serializable
	{
		#region Constants
		/// <summary>
		/// CSS class names written into the generated markup. Several values repeat (C1wContent,
		/// C1wInner and C1wOuter serve the header, content panel and footer alike), so only the
		/// nesting tells those sections apart in a stylesheet.
		/// </summary>
		private const string CSS_Anchor = "C1wAccesskeyAnchor";
		private const string CSS_C1FOOTER = "C1wFooter";
		private const string CSS_C1HEADING = "C1wHeading";
		private const string CSS_C1HEADING_C1CONTENT = "C1wContent";
		private const string CSS_C1HEADING_C1INNER = "C1wInner";
		private const string CSS_C1HEADING_C1OUTER = "C1wOuter";
		private const string CSS_C1LIST = "C1wList";
		private const string CSS_C1LIST_C1LISTITEM = "C1wListItem";
		private const string CSS_C1LIST_C1FIRSTITEM = "C1wFirstItem";
		private const string CSS_C1LIST_C1LASTITEM = "C1wLastItem";
		private const string CSS_C1LIST_C1FIRSTLASTITEM = "C1wFirstItem-LastItem";
		private const string CSS_C1LINK = "C1wLink";
		private const string CSS_CAPTION_CONTROLBOX = "C1wControlBox";
		private const string CSS_CAPTION_ICON = "C1wIcon";
		private const string CSS_CAPTION_CLOSE = "C1wCloser";
		private const string CSS_CAPTION_MAXIMIZER = "C1wMaximizer";
		private const string CSS_CAPTION_MINIMIZER = "C1wMinimizer";
		private const string CSS_CAPTION_PINNER = "C1wPinner";
		private const string CSS_CAPTION_TOGGLER = "C1wToggler";
		private const string CSS_CAPTION_RELOADER = "C1wReloader";
		private const string CSS_CAPTION_TEXT_OUTER = "C1wTextNode-Outer";
		private const string CSS_CAPTION_TEXT_INNER = "C1wTextNode-Inner";
		private const string CSS_CAPTION_TEXT = "C1wTextNode";
		private const string CSS_CP = "C1wContentPanel";
		private const string CSS_CP_C1CONTENT = "C1wContent";
		private const string CSS_CP_C1INNER = "C1wInner";
		private const string CSS_CP_OUTER = "C1wOuter";
		private const string CSS_FOOTER_C1CONTENT = "C1wContent";
		private const string CSS_FOOTER_C1INNER = "C1wInner";
		private const string CSS_FOOTER_C1OUTER = "C1wOuter";
		private const string CSS_OPENED = "C1wOpened";
		private const string CSS_STATUS = "C1wStatusBar";
		private const string CSS_STATUS_SPINNER = "C1wSpinner";
		private const string CSS_STATUS_SPINNERCONTAINER = "C1wSpinnerContainer";
		private const string CSS_INVISIBLE = "C1wInvisible";
		private const string CSS_STATUSTEMPLATE = "C1wStatusTemplate";
		private const string CSS_CONTENTTEMPLATE = "C1wContentTemplate";

		/// <summary>
		/// Server IDs of the generated children. Because the window is an INamingContainer, their
		/// client IDs are prefixed with the window's own ID. The two update panel IDs are assigned
		/// once in Init, the others each time CreateChildControls runs.
		/// </summary>
		private const string ID_ANCHOR = "accesskeyanchor";
		private const string ID_C1HEADING = "heading";
		private const string ID_CAPTION_CLOSE = "captioncloser";
		private const string ID_CAPTION_CONTROLBOX = "controlbox";
		private const string ID_CAPTION_ICON = "captionicon";
		private const string ID_CAPTION_MAXIMIZER = "captionmaximizer";
		private const string ID_CAPTION_MINIMIZER = "captionminimizer";
		private const string ID_CAPTION_PINNER = "captionpinner";
		private const string ID_CAPTION_RELOADER = "captionreloader";
		private const string ID_CAPTION_TEXT = "captiontext";
		private const string ID_CAPTION_TOGGLER = "captiontoggler";
		private const string ID_CONTENTPANEL = "content";
		private const string ID_FOOTER = "footer";
		private const string ID_STATECONTAINER = "statecontainer";
		private const string ID_STATUS = "statusbar";
		private const string ID_CONTENTUPDATEPANEL = "c1contentupdatepanel";
		private const string ID_STATUSUPDATEPANEL = "c1statusupdatepanel";
		private const string ID_DESIGNUPDATECONTAINER = "c1designerupdatecontainer";
		private const string ID_DESIGNSTATUSCONTAINER = "c1designerstatuscontainer";

		/// <summary>
		/// Run-time holders of StatusTemplate and ContentTemplate. They are created in Init, so the
		/// template setters and ChildrenAsTriggers can reach them before any child controls are
		/// built.
		/// </summary>
		private UpdatePanel _statusUpdatePanel;
		private UpdatePanel _contentUpdatePanel;
		private HtmlGenericControl _anchorForAccessKey;
		private HtmlGenericControl _c1controlbox;
		private HtmlGenericControl _c1Heading;
		private HtmlGenericControl _c1icon;
		private HtmlGenericControl _c1statusbar;
		private HtmlGenericControl _c1textnode;
		/// <summary>
		/// Caption button anchors, replaced by CreateDialogHeader each time the child tree is
		/// rebuilt. SetControlVisibility switches them on or off before rendering.
		/// </summary>
		internal HtmlGenericControl _closer;
		internal HtmlGenericControl _maximizer;
		internal HtmlGenericControl _minimizer;
		internal HtmlGenericControl _pinner;
		internal HtmlGenericControl _reloader;
		internal HtmlGenericControl _toggler;
		private HtmlGenericControl _footer;
		private HtmlGenericControl _stateContainer;
		#endregion
	
		/// <summary>
		/// Set by the license checks in the constructors and passed to LicCheck in OnPreRender.
		/// Either a valid license or a localhost request sets it to true.
		/// </summary>
		internal bool _productLicensed = false;
		/// <summary>
		/// Created once per instance and never replaced. Its view state occupies slot 1 of the
		/// array returned by SaveViewState.
		/// </summary>
		private readonly CaptionButtons _captionButtons;
		private ResizeBehaviorSettings _resizeBehaviorSettings;
		private readonly JsonSerializableHelper _jsonSerializableImpl;
		/// <summary>
		/// Caption button settings in the same order as the anchors added to the control box.
		/// ReformatCaptionButtons walks this list to find the first and last visible button.
		/// </summary>
		private IList<CaptionElement> buttons;
		/// <summary>
		/// Shared by every instance. It maps a visual style name, plain or with _PNG, to values
		/// that SetDesignerUpdateContainerBound subtracts from the window size in design mode.
		/// </summary>
		private static Dictionary<string, VisualStyleInfo> _defaultHeadFooterHeight;
		/// <summary>
		/// Design-mode div that receives ContentTemplate in place of the content update panel.
		/// SetDesignerUpdateContainerBound gives it an explicit size.
		/// </summary>
		private HtmlGenericControl _c1DesignerUpdateTemplateContainer;
		/// <summary>
		/// Kept apart from the update panels because in design mode the templates are never handed
		/// to the panels.
		/// </summary>
		private ITemplate _contentTemplate;
		private ITemplate _statusTemplate;

		#region  Constructors

		/// <summary>
		/// Initializes a new instance of the C1Window class.
		/// </summary>
		public C1Window()
		{
			// Checks the license for this type. A valid license or a localhost request both count
			// as licensed.
			LicenseInfo info = ProviderInfo.Validate(typeof(C1Window), this);
			_productLicensed = info.IsValid || info.IsLocalHost;

			// The helper receives this instance for both of its arguments. Render uses it to write
			// the JSON data field, and LoadPostData uses it to parse that field back from the
			// posted form.
			_jsonSerializableImpl = new JsonSerializableHelper(this, this);
			_captionButtons = new CaptionButtons(this);
			// Creates the update panels that the template and ChildrenAsTriggers setters write to,
			// so properties assigned right after construction find them.
			Init();
		}

		/// <summary>
		/// Runs the public constructor first, then validates again with the calling assembly and
		/// the key. This second result overwrites the licensed flag from the first check.
		/// </summary>
		internal C1Window(string key): this()
		{
			LicenseInfo info = ProviderInfo.Validate(typeof(C1Window), this, System.Reflection.Assembly.GetCallingAssembly(), key);
			_productLicensed = info.IsValid || info.IsLocalHost;
		}

		/// <summary>
		/// Creates both update panels with fixed IDs. On first use in the process it also fills the
		/// shared style table.
		/// </summary>
		private void Init()
		{
			_statusUpdatePanel = new UpdatePanel();
			_statusUpdatePanel.ID = ID_STATUSUPDATEPANEL;
			_contentUpdatePanel = new UpdatePanel();
			_contentUpdatePanel.ID = ID_CONTENTUPDATEPANEL;
			// The table is static and filled only while null. Later instances reuse the entries,
			// each of which was built with the first instance as its last argument.
			if (_defaultHeadFooterHeight == null)
			{
				_defaultHeadFooterHeight = new Dictionary<string, VisualStyleInfo>();
				// Keys are the embedded style names plus a _PNG variant, which is chosen when
				// Utility.IsVS2008 is true. VisualStyleInfo consumes the three numbers, and its
				// Width and Height are read in SetDesignerUpdateContainerBound.
				_defaultHeadFooterHeight.Add("ArcticFox", new VisualStyleInfo(10, 35, 30, this));
				_defaultHeadFooterHeight.Add("ArcticFox_PNG", new VisualStyleInfo(10, 35, 30, this));
				_defaultHeadFooterHeight.Add("Office2007Black", new VisualStyleInfo(8, 38, 22, this));
				_defaultHeadFooterHeight.Add("Office2007Black_PNG", new VisualStyleInfo(12, 34, 22, this));
				_defaultHeadFooterHeight.Add("Office2007Blue", new VisualStyleInfo(8, 38, 22, this));
				_defaultHeadFooterHeight.Add("Office2007Blue_PNG", new VisualStyleInfo(12, 34, 22, this));
				_defaultHeadFooterHeight.Add("Office2007Silver", new VisualStyleInfo(8, 38, 22, this));
				_defaultHeadFooterHeight.Add("Office2007Silver_PNG", new VisualStyleInfo(12, 34, 22, this));
				_defaultHeadFooterHeight.Add("Vista", new VisualStyleInfo(16, 44, 22, this));
				_defaultHeadFooterHeight.Add("Vista_PNG", new VisualStyleInfo(40, 63, 22, this));
			}
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Returns whether or not the C1Window control may be moved by the user.
		/// </summary>
		[JsonAttribute(true, true, true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(true)]
		[C1Description("C1Window.AllowMove")]
		[Layout(LayoutType.Behavior)]
		public bool AllowMove
		{
			get
			{
				// ViewState holds null until the value is first set, so the default true applies.
				// LoadDialogPropertiesFromJsonData uses the same true when the posted JSON lacks
				// this key; the other simple settings follow this pattern.
				return (bool)(ViewState["AllowMove"] ?? true);
			}
			set
			{
				ViewState["AllowMove"] = value;
			}
		}
		/// <summary>
		/// Returns whether or not the C1Window control may be resized by the user.
		/// </summary>
		[JsonAttribute(true, true, true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(true)]
		[C1Description("C1Window.AllowResize")]
		[Layout(LayoutType.Behavior)]
		public bool AllowResize
		{
			get
			{
				return (bool)(ViewState["AllowResize"] ?? true);
			}
			set
			{
				ViewState["AllowResize"] = value;
			}
		}
		/// <summary>
		/// Gets the AnimationEffectOnCollapsing.
		/// </summary>
		[JsonAttribute(true, true, AnimationEffect.None)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(AnimationEffect.None)]
		[C1Description("C1Window.AnimationEffectOnCollapsing")]
		[Layout(LayoutType.Behavior)]
		public AnimationEffect AnimationEffectOnCollapsing
		{
			// AnimationEffect.None is used both here and in LoadDialogPropertiesFromJsonData when
			// the key is missing.
			get { return (AnimationEffect)(ViewState["AnimationEffectOnCollapsing"] ?? AnimationEffect.None); }
			set { ViewState["AnimationEffectOnCollapsing"] = value; }
		}

		/// <summary>
		/// Gets the AnimationDurationOnCollapsing.
		/// </summary>
		[JsonAttribute(true, true, 1000)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(1000)]
		[C1Description("C1Window.AnimationDurationOnCollapsing")]
		[Layout(LayoutType.Behavior)]
		public int AnimationDurationOnCollapsing
		{
			// The 1000 fallback matches the DefaultValue attribute and the value used when posted
			// JSON omits this key.
			get { return (int)(ViewState["AnimationDurationOnCollapsing"] ?? 1000); }
			set { ViewState["AnimationDurationOnCollapsing"] = value; }
		}

		/// <summary>
		/// Gets the AnimationEffectOnExpanding.
		/// </summary>
		[JsonAttribute(true, true, AnimationEffect.None)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(AnimationEffect.None)]
		[C1Description("C1Window.AnimationEffectOnExpanding")]
		[Layout(LayoutType.Behavior)]
		public AnimationEffect AnimationEffectOnExpanding
		{
			get { return (AnimationEffect)(ViewState["AnimationEffectOnExpanding"] ?? AnimationEffect.None); }
			set { ViewState["AnimationEffectOnExpanding"] = value; }
		}

		/// <summary>
		/// Gets the AnimationDurationOnExpanding.
		/// </summary>
		[JsonAttribute(true, true, 1000)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(1000)]
		[C1Description("C1Window.AnimationDurationOnExpanding")]
		[Layout(LayoutType.Behavior)]
		public int AnimationDurationOnExpanding
		{
			get { return (int)(ViewState["AnimationDurationOnExpanding"] ?? 1000); }
			set { ViewState["AnimationDurationOnExpanding"] = value; }
		}

		/// <summary>
		/// Gets the AnimationEffectOnHiding.
		/// </summary>
		[JsonAttribute(true, true, AnimationEffect.None)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(AnimationEffect.None)]
		[C1Description("C1Window.AnimationEffectOnHiding")]
		[Layout(LayoutType.Behavior)]
		public AnimationEffect AnimationEffectOnHiding
		{
			get { return (AnimationEffect)(ViewState["AnimationEffectOnHiding"] ?? AnimationEffect.None); }
			set { ViewState["AnimationEffectOnHiding"] = value; }
		}

		/// <summary>
		/// Gets the AnimationDurationOnHiding.
		/// </summary>
		[JsonAttribute(true, true, 1000)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(1000)]
		[C1Description("C1Window.AnimationDurationOnHiding")]
		[Layout(LayoutType.Behavior)]
		public int AnimationDurationOnHiding
		{
			get { return (int)(ViewState["AnimationDurationOnHiding"] ?? 1000); }
			set { ViewState["AnimationDurationOnHiding"] = value; }
		}

		/// <summary>
		/// Gets the AnimationEffectOnShowing.
		/// </summary>
		[JsonAttribute(true, true, AnimationEffect.None)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(AnimationEffect.None)]
		[C1Description("C1Window.AnimationEffectOnShowing")]
		[Layout(LayoutType.Behavior)]
		public AnimationEffect AnimationEffectOnShowing
		{
			get { return (AnimationEffect)(ViewState["AnimationEffectOnShowing"] ?? AnimationEffect.None); }
			set { ViewState["AnimationEffectOnShowing"] = value; }
		}

		/// <summary>
		/// Gets the AnimationDurationOnShowing.
		/// </summary>
		[JsonAttribute(true, true, 1000)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(1000)]
		[C1Description("C1Window.AnimationDurationOnShowing")]
		[Layout(LayoutType.Behavior)]
		public int AnimationDurationOnShowing
		{
			get { return (int)(ViewState["AnimationDurationOnShowing"] ?? 1000); }
			set { ViewState["AnimationDurationOnShowing"] = value; }
		}

		/// <summary>
		/// Gets the state of caption-area buttons.
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[JsonAttribute(true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[C1Description("C1Window.CaptionButtons")]
		[Layout(LayoutType.Behavior)]
		public CaptionButtons CaptionButtons
		{
			get
			{
				// Starts tracking on every read once the window tracks its own view state, so
				// later changes to the buttons are saved. The same CaptionButtons object is always
				// returned.
				if (IsTrackingViewState)
				{
					((IStateManager)_captionButtons).TrackViewState();
				}
				return _captionButtons;
			}
		}

		/// <summary>
		/// Specifies whether or not the C1Window content child controls such as UpdatePanels are used as triggers, to start processing when they fire within the C1Window.
		/// </summary>
		[JsonAttribute(true, true, true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(true)]
		[C1Description("C1Window.ChildrenAsTriggers")]
		[Layout(LayoutType.Behavior)]
		public bool ChildrenAsTriggers
		{
			get
			{
				return (bool)(ViewState["ChildrenAsTriggers"] ?? true);
			}
			set
			{
				// Mirrors the value into both update panels: true makes them update Always with
				// children as triggers, false makes them Conditional without child triggers. A
				// value restored only from view state does not pass through here. On postback,
				// LoadDialogPropertiesFromJsonData calls this setter.
				ViewState["ChildrenAsTriggers"] = value;
				_statusUpdatePanel.ChildrenAsTriggers = value;
				_statusUpdatePanel.UpdateMode = value ? UpdatePanelUpdateMode.Always : UpdatePanelUpdateMode.Conditional;
				_contentUpdatePanel.ChildrenAsTriggers = value;
				_contentUpdatePanel.UpdateMode = value ? UpdatePanelUpdateMode.Always : UpdatePanelUpdateMode.Conditional;
			}
		}

		/// <summary>
		/// Gets/sets the url of a pop-up dialog content.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue("")]
		[C1Description("C1Window.ContentUrl")]
		[Layout(LayoutType.Behavior)]
		public string ContentUrl
		{
			get
			{
				// Empty when unset. It is only stored and serialized for the client; nothing in
				// this class reads it.
				return (string)(ViewState["ContentUrl"] ?? string.Empty);
			}
			set
			{
				ViewState["ContentUrl"] = value;
			}
		}

		/// <summary>
		/// Gets/sets a value indicating whether the control box is displayed in the caption bar of the C1Window control.
		/// </summary>
		[JsonAttribute(true, true, true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue(true)]
		[C1Description("C1Window.")]
		[Layout(LayoutType.Appearance)]
		public bool ControlBox
		{
			get
			{
				// When false, SetControlVisibility hides all six caption buttons whatever
				// CaptionButtons says. The icon is governed by CaptionButtons.Icon instead.
				return (bool)(ViewState["ControlBox"] ?? true);
			}
			set
			{
				ViewState["ControlBox"] = value;
			}
		}

		/// <summary>
		/// Gets/sets the content template.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1Window.ContentTemplate")]
		[Browsable(false)]
		[TemplateInstance(TemplateInstance.Single)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue(null)]
		public ITemplate ContentTemplate
		{
			get
			{
				return _contentTemplate;
			}
			set
			{
				// In design mode the template is kept only in this field, and CreateDialogContent
				// instantiates it into the designer container. At run time it is also handed to
				// the content update panel.
				_contentTemplate = value;
				
				if (!IsDesignMode)
				{
					_contentUpdatePanel.ContentTemplate = value;
				}
			}
		}

		/// <summary>
		/// Gets/sets the visual style(css directory).
		/// </summary>
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue("~/C1WebControls/VisualStyles")]
		[Layout(LayoutType.Appearance)]
		public override string VisualStylePath
		{
			get
			{
				// Overridden only to attach category, default and layout attributes. The value is
				// stored by the base class.
				return base.VisualStylePath;
			}
			set
			{
				base.VisualStylePath = value;
			}
		}

		/// <summary>
		/// Gets/sets the image url to display as the icon on the caption bar.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue("")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
		[C1Description("C1Window.ImageUrl")]
		[Layout(LayoutType.Appearance)]
		public string ImageUrl
		{
			get
			{
				// Empty means SetChildrenAttributes sets no background image on the icon.
				return (string)(ViewState["ImageUrl"] ?? "");
			}
			set
			{
				ViewState["ImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets/sets the height of the icon on the caption bar.
		/// </summary>
		[JsonAttribute(true, true, 0)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[C1Description("C1Window.ImageHeight")]
		[Layout(LayoutType.Appearance)]
		public int ImageHeight
		{
			get
			{
				// Zero or less leaves the icon height to the stylesheet, because
				// SetChildrenAttributes writes it only when it is positive.
				if (ViewState["ImageHeight"] == null)
					return 0;
				return (int)ViewState["ImageHeight"];
			}
			set
			{
				ViewState["ImageHeight"] = value;
			}
		}

		/// <summary>
		/// Gets/sets the width of the icon on the caption bar.
		/// </summary>
		[JsonAttribute(true, true, 0)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[C1Description("C1Window.ImageWidth")]
		[Layout(LayoutType.Appearance)]
		public int ImageWidth
		{
			get
			{
				// Same rule as ImageHeight: a width is written only when it is positive.
				if (ViewState["ImageWidth"] == null)
					return 0;
				return (int)ViewState["ImageWidth"];
			}
			set
			{
				ViewState["ImageWidth"] = value;
			}
		}
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				// The five styles listed here each have an entry in the shared table built in
				// Init, together with a _PNG variant.
				return new string[] { 
					"ArcticFox", "Office2007Black", "Office2007Blue", 
					"Office2007Silver", "Vista"
				};
			}
		}

		/// <summary>
		/// Gets or sets the name of a visual style which the control will use.
		/// </summary>
		[JsonAttribute(true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue("ArcticFox")]
		[Bindable(true)]
		[C1Description("C1Window.VisualStyle")]
		[Layout(LayoutType.Appearance)]
		public override string VisualStyle
		{
			get
			{
				// GetVisualStyleClassName turns this value into the root CSS class; for example,
				// Vista gives C1Window_Vista.
				return base.VisualStyle;
			}
			set
			{
				base.VisualStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets a flag that determines whether to use built-in dist styles.
		/// </summary>
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue(true)]
		[C1Description("C1Window.UseEmbeddedVisualStyles")]
		[Layout(LayoutType.Appearance)]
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

		/// <summary>
		/// Gets or sets a value indicating whether the control must repond to user interaction.
		/// </summary>
		[JsonAttribute(true, true, true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue(true)]
		[Layout(LayoutType.Appearance)]
		public override bool Enabled
		{
			get
			{
				// Overridden only to add the JSON and layout attributes. Storage and behaviour
				// stay in the base class.
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Returns or sets horizontal alignment relative to the center of the browser.
		/// </summary>
		[JsonAttribute(true, true, HorizontalPosition.Left)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(HorizontalPosition.Left)]
		[C1Description("C1Window.HorizontalAlign")]
		[Layout(LayoutType.Behavior)]
		public HorizontalPosition HorizontalAlign
		{
			get
			{
				// Fallback Left matches the DefaultValue attribute and the JSON default used on
				// postback.
				return (HorizontalPosition)(ViewState["HorizontalAlign"] ?? HorizontalPosition.Left);
			}
			set
			{
				ViewState["HorizontalAlign"] = value;
			}
		}

		/// <summary>
		/// Returns or sets vertical alignment relative to the center of the browser.
		/// </summary>
		[JsonAttribute(true, true, VerticalPosition.Top)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(VerticalPosition.Top)]
		[C1Description("C1Window.VerticalAlign")]
		[Layout(LayoutType.Behavior)]
		public VerticalPosition VerticalAlign
		{
			get
			{
				return (VerticalPosition)(ViewState["VerticalAlign"] ?? VerticalPosition.Top);
			}
			set
			{
				ViewState["VerticalAlign"] = value;
			}
		}

		/// <summary>
		/// Gets/sets the id of the element to be animated when minimizing the C1Window. 
		/// If empty, the minimized window will be animated to the bottom-left corner of the document.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue("")]
		[C1Description("C1Window.MinimizeZoneElementId")]
		[IDReferenceProperty(typeof(WebControl))]
		[Layout(LayoutType.Behavior)]
		public string MinimizeZoneElementId
		{
			get
			{
				// Empty when unset. It is only serialized for the client.
				return (string)(ViewState["MinimizeZoneElementId"] ?? string.Empty);
			}
			set
			{
				ViewState["MinimizeZoneElementId"] = value;
			}
		}
		
		/// <summary>
		/// Gets/sets a value whether to close the C1Window on ESC key.
		/// </summary>
		[JsonAttribute(true, true, false)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(false)]
		[C1Description("C1Window.OnEscPressedClose")]
		[Layout(LayoutType.Behavior)]
		public bool OnEscPressedClose
		{
			get
			{
				return (bool)(ViewState["OnEscPressedClose"] ?? false);
			}
			set
			{
				ViewState["OnEscPressedClose"] = value;
			}
		}
		/// <summary>
		/// Gets/sets the Javascript function name which is invoked when the C1Window is activated.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientActivated")]
		[ClientSideHandlerArgs("sender, e")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[Layout(LayoutType.Events)]
		public string OnClientActivated
		{
			get
			{
				// Stored under the key OnActivate rather than the property name. Like the other
				// client handler names, it is not read back in LoadDialogPropertiesFromJsonData,
				// so it keeps its markup or view state value across postbacks.
				return (string)(ViewState["OnActivate"]  ?? string.Empty);
			}
			set
			{
				ViewState["OnActivate"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called when a user clicks
		/// an active caption button of C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientButtonClicked")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientButtonClicked
		{
			get
			{
				// Stored under the key OnButtonClicked; the view state keys of these handlers drop
				// the Client part of the property name.
				return (string)(ViewState["OnButtonClicked"] ?? string.Empty);
			}
			set
			{
				ViewState["OnButtonClicked"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called before a user can click
		/// an active caption button of C1Window and this event has been raised.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientButtonClicking")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientButtonClicking
		{
			get
			{
				return (string)(ViewState["OnButtonClicking"] ?? string.Empty);
			}
			set
			{
				ViewState["OnButtonClicking"] = value;
			}
		}

		/// <summary>
		/// Gets/sets the Javascript function name which is invoked when the C1Window is deactivated.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientDeactivated")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientDeactivated
		{
			get
			{
				return (string)(ViewState["OnDeactivate"] ?? string.Empty);
			}
			set
			{
				ViewState["OnDeactivate"] = value;
			}
		}

		/// <summary>
		/// Gets/sets the Javascript function name which is invoked when the user drags the C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientDragStart")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientDragStart
		{
			get
			{
				return (string)(ViewState["OnDragStart"] ?? string.Empty);
			}
			set
			{
				ViewState["OnDragStart"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called while dragging the window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientDragging")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientDragging
		{
			get
			{
				return (string)(ViewState["OnDragging"] ?? string.Empty);
			}
			set
			{
				ViewState["OnDragging"] = value;
			}
		}
		/// <summary>
		/// Gets/sets the Javascript function name which is invoked when the user stops to drag the C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientDragEnd")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientDragEnd
		{
			get
			{
				return (string)(ViewState["OnDragEnd"] ?? string.Empty);
			}
			set
			{
				ViewState["OnDragEnd"] = value;
			}
		}

		/// <summary>
		/// Gets/sets the Javascript function name which is invoked when the C1Window is hidden.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientHidden")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientHidden
		{
			get
			{
				// Stored under the key OnHide, so renaming this key would make previously saved
				// view state unreadable for this property.
				return (string)(ViewState["OnHide"] ?? string.Empty);
			}
			set
			{
				ViewState["OnHide"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called before a user maximizes the C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientMaximizing")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientMaximizing
		{
			get
			{
				return (string)(ViewState["OnMaximizing"] ?? string.Empty);
			}
			set
			{
				ViewState["OnMaximizing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called after a user maximizes the C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientMaximized")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientMaximized
		{
			get
			{
				return (string)(ViewState["OnMaximized"] ?? string.Empty);
			}
			set
			{
				ViewState["OnMaximized"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called before a user minimizes the C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientMinimizing")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientMinimizing
		{
			get
			{
				return (string)(ViewState["OnMinimizing"] ?? string.Empty);
			}
			set
			{
				ViewState["OnMinimizing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called after a user minimizes the C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientMinimized")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientMinimized
		{
			get
			{
				return (string)(ViewState["OnMinimized"] ?? string.Empty);
			}
			set
			{
				ViewState["OnMinimized"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called before a user normalizes the maximized C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientNormalizing")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientNormalizing
		{
			get
			{
				return (string)(ViewState["OnNormalizing"] ?? string.Empty);
			}
			set
			{
				ViewState["OnNormalizing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called after a user normalizes the maximized C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientNormalized")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientNormalized
		{
			get
			{
				return (string)(ViewState["OnNormalized"] ?? string.Empty);
			}
			set
			{
				ViewState["OnNormalized"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called after a user reload the C1Window and before performing the action.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientReloading")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientReloading
		{
			get
			{
				return (string)(ViewState["OnReloading"] ?? string.Empty);
			}
			set
			{
				ViewState["OnReloading"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called after a user reload the C1Window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientReloaded")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientReloaded
		{
			get
			{
				return (string)(ViewState["OnReloaded"] ?? string.Empty);
			}
			set
			{
				ViewState["OnReloaded"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called when window resize starts.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientResizeStart")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientResizeStart
		{
			get
			{
				return (string)(ViewState["OnResizeStart"] ?? string.Empty);
			}
			set
			{
				ViewState["OnResizeStart"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called when window is resizing.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientResizing")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientResizing
		{
			get
			{
				return (string)(ViewState["OnResizing"] ?? string.Empty);
			}
			set
			{
				ViewState["OnResizing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called when window resize ends.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientResizeEnd")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientResizeEnd
		{
			get
			{
				return (string)(ViewState["OnResizeEnd"] ?? string.Empty);
			}
			set
			{
				ViewState["OnResizeEnd"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called after the window is shown.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientShown")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientShown
		{
			get
			{
				// Stored under the key OnShow, following the same naming as OnHide.
				return (string)(ViewState["OnShow"] ?? string.Empty);
			}
			set
			{
				ViewState["OnShow"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called before pinning the window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientPinning")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientPinning
		{
			get
			{
				return (string)(ViewState["OnPinning"] ?? string.Empty);
			}
			set
			{
				ViewState["OnPinning"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the client-side script function that is called after pinning the window.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.ClienSideEvents")]
		[DefaultValue("")]
		[C1Description("C1Window.OnClientPinned")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[ClientSideHandlerArgs("sender, e")]
		[Layout(LayoutType.Events)]
		public string OnClientPinned
		{
			get
			{
				return (string)(ViewState["OnPinned"] ?? string.Empty);
			}
			set
			{
				ViewState["OnPinned"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the element that will be used to offset the loading screen elements. 
		/// By default empty, indicating that C1Window itself will be used.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue("")]
		[C1Description("C1Window.OffsetElementId")]
		[IDReferenceProperty(typeof(WebControl))]
		[Layout(LayoutType.Behavior)]
		[NotifyParentProperty(true)]
		public string OffsetElementId
		{
			get
			{
				// Empty when unset. It is only serialized for the client.
				return (string)(ViewState["OffsetElementId"] ?? string.Empty);
			}
			set
			{
				ViewState["OffsetElementId"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the size options for the C1Window.
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[JsonAttribute(true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[C1Description("C1Window.ResizeSettings")]
		public ResizeBehaviorSettings ResizeSettings
		{
			get
			{
				// Created on first read, and tracked at once if the window already tracks view
				// state. It is not part of the array SaveViewState returns, and posted JSON does
				// not reassign it.
				if (_resizeBehaviorSettings == null)
				{
					_resizeBehaviorSettings = new ResizeBehaviorSettings(this);
					if (IsTrackingViewState)
					{
						((IStateManager)_resizeBehaviorSettings).TrackViewState();
					}
				}
				return _resizeBehaviorSettings;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether the C1Window should be shown on page load.
		/// </summary>
		[JsonAttribute(true, true, false)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(false)]
		[C1Description("C1Window.ShowOnLoad")]
		[Layout(LayoutType.Behavior)]
		public bool ShowOnLoad
		{
			get
			{
				// Also forced to true by the ShowModalWindowOnLoad setter whenever that property
				// is set to true.
				return (bool)(ViewState["ShowOnLoad"] ?? false);
			}
			set
			{
				ViewState["ShowOnLoad"] = value;
			}
		}

		/// <summary>
		/// Gets/sets whether or not to show the C1Window as a modal dialog.
		/// </summary>
		[JsonAttribute(true, true, false)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue(false)]
		[C1Description("C1Window.ShowModalWindowOnLoad")]
		[Layout(LayoutType.Behavior)]
		public bool ShowModalWindowOnLoad
		{
			get
			{
				return (bool)(ViewState["ShowModalWindowOnLoad"] ?? false);
			}
			set
			{

				// Turning modal on also turns ShowOnLoad on. Turning it off leaves ShowOnLoad as
				// it was.
				if (value)
					ShowOnLoad = true;
				ViewState["ShowModalWindowOnLoad"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the window position.
		/// </summary>
		[JsonAttribute(true, true, C1WindowPosition.ByDefault)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[C1Description("C1Window.StartPosition")]
		[DefaultValue(C1WindowPosition.ByDefault)]
		[Layout(LayoutType.Behavior)]
		public C1WindowPosition StartPosition
		{
			get
			{
				// ByDefault when unset. X and Y are stored regardless of this value.
				return (C1WindowPosition)(ViewState["StartPosition"] ?? C1WindowPosition.ByDefault);
			}
			set
			{
				ViewState["StartPosition"] = value;
			}
		}

		/// <summary>
		/// The horizontal position. Used only if StartPosition is set to Manual
		/// </summary>
		[JsonAttribute(true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[C1Description("C1Window.X")]
		[DefaultValue(0)]
		[Layout(LayoutType.Behavior)]
		public int X
		{
			get
			{
				// Stored as given, with no range check on the server. Zero when unset.
				if (ViewState["X"] == null)
					return 0;
				return (int)ViewState["X"];
			}
			set
			{
				ViewState["X"] = value;
			}
		}

		/// <summary>
		/// The vertical position. Used only if StartPosition is set to Manual
		/// </summary>
		[JsonAttribute(true)]
		[DefaultValue(0)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[C1Description("C1Window.Y")]
		[Layout(LayoutType.Behavior)]
		public int Y
		{
			get
			{
				if (ViewState["Y"] == null)
					return 0;
				return (int)ViewState["Y"];
			}
			set
			{
				ViewState["Y"] = value;
			}
		}
		/// <summary>
		/// Gets/sets the status panel that is displayed in the window's status bar.
		/// </summary>
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[C1Description("C1Window.StatusTemplate")]
		[TemplateInstance(TemplateInstance.Single)]
		public ITemplate StatusTemplate
		{
			get
			{
				return _statusTemplate;
			}
			set
			{
				// Same split as ContentTemplate: kept here in design mode, and also given to the
				// status update panel at run time.
				_statusTemplate = value;

				if (!IsDesignMode)
				{
					_statusUpdatePanel.ContentTemplate = value;
				}
			}
		}

		/// <summary>
		/// Gets/sets whether the status bar is visible.
		/// </summary>
		[JsonAttribute(true, true, true)]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue(true)]
		[C1Description("C1Window.StatusVisible")]
		[Layout(LayoutType.Appearance)]
		public bool StatusVisible
		{
			get
			{
				// The view state key is spelled StatusVisisble in both accessors. Values saved
				// under that key are what this getter reads, so the spelling must stay identical
				// in both places.
				return (bool)(ViewState["StatusVisisble"] ?? true);
			}
			set
			{
				ViewState["StatusVisisble"] = value;
			}
		}

		/// <summary>
		/// Gets/sets the text displayed in the caption bar.
		/// </summary>
		[JsonAttribute(true, true, "")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Behavior")]
		[DefaultValue("")]
		[C1Description("C1Window.Text")]
		[Layout(LayoutType.Behavior)]
		public string Text
		{
			get
			{
				// SetChildrenAttributes writes this with InnerText, so any markup in it is
				// encoded, not rendered.
				return (string)(ViewState["Text"] ?? string.Empty);
			}
			set
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the control.
		/// </summary>
		[JsonAttribute(true, true, "300px")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue(typeof(Unit), "300px")]
		[Layout(LayoutType.Appearance)]
		public override Unit Width
		{
			get
			{
				// An unset width reads as 300px, which matches DefaultValue and the JSON default.
				if (base.Width == Unit.Empty)
					return Unit.Pixel(300);
				return base.Width;
			}
			set
			{
				// Any explicit width switches AutoExpand off. LoadDialogPropertiesFromJsonData
				// writes base.Width directly, so restoring a posted size does not touch
				// AutoExpand.
				AutoExpand = false;

				if (value == Unit.Empty)
					value = Unit.Pixel(300);
				// Non-pixel units keep their number but become pixels, so 50% is stored as 50px
				// and 10em as 10px.
				if (value.Type != UnitType.Pixel)
					value = new Unit(value.Value, UnitType.Pixel);
				base.Width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the control.
		/// </summary>
		[JsonAttribute(true, true, "150px")]
		[C1.Web.UI.Localization.C1CategoryAttribute("Category.Appearance")]
		[DefaultValue(typeof(Unit), "150px")]
		[Layout(LayoutType.Appearance)]
		public override Unit Height
		{
			get
			{
				if (base.Height == Unit.Empty)
					return Unit.Pixel(150);
				return base.Height;
			}
			set
			{
				// Same rules as Width with 150px as the default: an empty unit becomes 150px, and
				// 2in becomes 2px.
				AutoExpand = false;

				if (value == Unit.Empty)
					value = Unit.Pixel(150);
				if (value.Type != UnitType.Pixel)
					value = new Unit(value.Value, UnitType.Pixel);
				base.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets a value which determines whether the window must auto expand.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[JsonAttribute(true)]
		public bool AutoExpand
		{
			get
			{
				// Starts true and turns false once Width or Height is set through their public
				// setters. Posted JSON can set it back to true.
				return (bool)(ViewState["AutoExpand"] ?? true);
			}
			set
			{
				ViewState["AutoExpand"] = value;
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Adds a control to the control collection of the ContentPanel.
		/// </summary>
		/// <param name="control">
		/// A control as type Control.
		/// </param>
		public void AddControl(Control control)
		{
			// Makes sure the child tree and the update panel's template container exist first. The
			// control always goes into the content update panel, which is part of the rendered
			// tree only outside design mode.
			EnsureChildControls();
			_contentUpdatePanel.ContentTemplateContainer.Controls.Add(control);
		}
		#endregion Methods

		#region Overriden Methods

		/// <summary>
		/// Builds the child tree during Init, so the update panels and caption elements exist
		/// before view state and post data are loaded.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			EnsureChildControls();
		}
		/// <summary>
		/// Gets a value indicating the html element for the control. 
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			// The root is a div; the anchor and the state container with header, content and
			// footer are nested inside it.
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}

		/// <summary>
		/// Overrides the <see cref="AddAttributesToRender" /> method to add attributes to the HTML tag to be rendered to the client.
		/// </summary>
		/// <param name="writer">Represents the HTML writer to write out to.</param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// The root gets an empty accesskey attribute. The AccessKey value itself is placed on
			// the anchor built in CreateChildControls.
			writer.AddAttribute("accesskey", string.Empty);

			// Prefixes the existing CssClass with the visual-style class; for example, VisualStyle
			// Vista and CssClass my give C1Window_Vista my. The result is written back to
			// CssClass, which base.AddAttributesToRender then emits.
			string oldCssClass = CssClass;
			CssClass = GetVisualStyleClassName();
			if (!oldCssClass.Equals(string.Empty))
			{
				CssClass = string.Format("{0} {1}", CssClass, oldCssClass);
			}

			// Makes sure the root has an ID, which serves as the prefix for the children's client
			// IDs and is the ClientID given to the script descriptor.
			EnsureID();

			if (!IsDesignMode)
			{
				// Outside design mode the window starts hidden and absolutely positioned, and
				// nothing in this class makes it visible. In the designer it stays visible in
				// normal flow.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
			}

			// Width and Height come from the getters, so unset sizes are written as 300px and
			// 150px.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "left");
			base.AddAttributesToRender(writer);
		}

		protected override void CreateChildControls()
		{
			// Clearing first means a repeated call rebuilds the tree instead of appending a second
			// copy. The fields pointing at child elements are replaced by the builder methods.
			Controls.Clear();
			// The C1wOpened container fills the root and clips overflow. Header, content panel and
			// footer are added to it in that order.
			_stateContainer = BuildHtmlElement(CSS_OPENED);
			_stateContainer.ID = ID_STATECONTAINER;
			_stateContainer.Style.Add(HtmlTextWriterStyle.Width, "100%");
			_stateContainer.Style.Add(HtmlTextWriterStyle.Height, "100%");
			_stateContainer.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
			_stateContainer.Controls.Add(CreateDialogHeader());
			_stateContainer.Controls.Add(CreateDialogContent());
			_stateContainer.Controls.Add(CreateDialogFooter());
			// A separate link carries AccessKey, and tabindex -1 keeps it out of the tab order. It
			// is added before the state container, so it comes first inside the root.
			_anchorForAccessKey = BuildHtmlElement(CSS_Anchor, "a");
			_anchorForAccessKey.Attributes.Add("accesskey", AccessKey);
			_anchorForAccessKey.Attributes.Add("tabindex", "-1");
			_anchorForAccessKey.ID = ID_ANCHOR;

			Controls.Add(_anchorForAccessKey);
			Controls.Add(_stateContainer);

			// This order matches the anchors added to the control box in CreateDialogHeader.
			// ReformatCaptionButtons relies on it to mark the first and last visible button.
			buttons = new List<CaptionElement>
			{
				CaptionButtons.PinButton,
				CaptionButtons.ReloadButton,
				CaptionButtons.CollapseExpandButton,
				CaptionButtons.MinimizeButton,
				CaptionButtons.MaximizeButton,
				CaptionButtons.CloseButton
			};
		}

		protected override void OnPreRender(EventArgs e)
		{
			// The license check runs before the base pre-render work.
			LicCheck.OnPreRenderCheckLicense(_productLicensed, Page, this);

			base.OnPreRender(e);

			if (!IsDesignMode)
			{
				// Run-time only. Registering with RegisterRequiresPostBack makes the page call
				// LoadPostData on the next postback even though no form field carries this
				// control's name.
				ThemeHelper.RegisterRunTimeVisualStyle();
				CurrentScriptManager.RegisterScriptControl<C1Window>(this);

				Page.RegisterRequiresPostBack(this);
			}
		}


		/// <summary>
		/// Overrides <see cref="System.Web.UI.Control.Render"/> method, 
		/// which outputs control content to a provided HtmlTextWriter output stream.
		/// </summary>
		/// <param name="writer">The System.Web.UI.HtmlTextWriter that represents
		/// the output stream to render HTML content on the client.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			LicCheck.RenderLicenseWebComment(writer, this.IsDesignMode);
			EnsureChildControls();
			if (!IsDesignMode)
			{
				// Registered under the type and the key OnLoad, so it is emitted once per page
				// however many windows exist. It sets a global flag when the browser window has
				// loaded.
				Page.ClientScript.RegisterStartupScript(GetType(), "OnLoad", "$addHandler(window, \"load\", function(){window.___isPageLoaded = true;});", true);
			}
			else
			{
				// In the designer, sizes the template container from the style table before
				// rendering.
				SetDesignerUpdateContainerBound();
			}
			// These three steps change child controls and attributes, so they must run before
			// base.Render writes the tree.
			SetControlVisibility();
			ReformatCaptionButtons();
			SetChildrenAttributes();
			base.Render(writer);
			if (!IsDesignMode)
			{
				// After the markup, writes the JSON data field that LoadPostData reads back, then
				// registers the client descriptors.
				_jsonSerializableImpl.RenderJsonDataField(writer);
				CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}

		private void SetChildrenAttributes()
		{
			// In the designer the URL becomes a physical path without a trailing separator. At run
			// time ResolveUrl resolves it relative to the control, so ~ paths work.
			string imageUrl = ImageUrl;
			if (imageUrl.Length > 0)
			{
				imageUrl = IsDesignMode ? Utils.Common.ResolvePhysicalPath(this, imageUrl).TrimEnd(System.IO.Path.DirectorySeparatorChar) : ResolveUrl(imageUrl);

				_c1icon.Style.Add(HtmlTextWriterStyle.BackgroundImage, string.Format("url('{0}')", imageUrl));
			}
			if (ImageHeight > 0)
			{
				_c1icon.Style.Add(HtmlTextWriterStyle.Height, ImageHeight + "px");
			}
			if (ImageWidth > 0)
			{
				_c1icon.Style.Add(HtmlTextWriterStyle.Width, ImageWidth + "px");
			}

			// Set on every render, so the caption always shows the current Text.
			_c1textnode.InnerText = Text;
		}

		private void SetDesignerUpdateContainerBound()
		{
			// Starts from the full window size in whole pixels, truncating any fraction. These
			// values are applied only if a style entry is found below; otherwise the container
			// gets no explicit size.
			string width = string.Concat((int)Width.Value, "px");
			string height = string.Concat((int)Height.Value, "px");

			if (UseEmbeddedVisualStyles)
			{
				string key;
				if (Utility.IsVS2008)
				{
					// Utility.IsVS2008 selects the _PNG entries of the shared table.
					key = VisualStyle + "_PNG";
				}
				else
				{
					key = VisualStyle;
				}
				if (_defaultHeadFooterHeight.ContainsKey(key))
				{
					VisualStyleInfo info = _defaultHeadFooterHeight[key];
					// Subtracts the entry's Width and Height. For example, a 300 by 150 window
					// with an entry whose Width is 10 and Height is 35 gives 290px by 115px.
					// Negative results are clamped to 0.
					int iWidth = (int)Width.Value - info.Width;
					int iHeight = (int)Height.Value - info.Height;
					if (iWidth < 0)
					{
						iWidth = 0;
					}
					if (iHeight < 0)
					{
						iHeight = 0;
					}
					width = string.Concat(iWidth, "px");
					height = string.Concat(iHeight, "px");
					_c1DesignerUpdateTemplateContainer.Style.Add(HtmlTextWriterStyle.Width, width);
					_c1DesignerUpdateTemplateContainer.Style.Add(HtmlTextWriterStyle.Height, height);
					// Overflow auto lets designer content larger than the computed box scroll
					// instead of spilling out.
					_c1DesignerUpdateTemplateContainer.Style.Add(HtmlTextWriterStyle.Overflow, "auto");
				}
			}
		}
		protected override void RenderContents(HtmlTextWriter writer)
		{
			// Writes the child tree first, then the design-time visual style markup after it.
			base.RenderContents(writer);
			ThemeHelper.RenderDesignTimeVisualStyle(writer);
		}

		private void ReformatCaptionButtons()
		{
			// Visibility here is CaptionElement.Visible, independent of ControlBox. For example,
			// with only Minimize and Close visible, Minimize gets C1wFirstItem and Close gets
			// C1wLastItem. With none visible, nothing changes.
			CaptionElement firstItem = null;
			CaptionElement lastItem = null;
			foreach (CaptionElement element in buttons)
			{
				if (element.Visible)
				{
					if (firstItem == null)
						firstItem = element;
					lastItem = element;
				}
			}
			if (firstItem != null)
			{
				firstItem.Element.Attributes["class"] += " " + CSS_C1LIST_C1FIRSTITEM;
			}
			if (lastItem != null)
			{
				lastItem.Element.Attributes["class"] += " " + CSS_C1LIST_C1LASTITEM;
			}
			// A single visible button is both first and last, so it carries C1wFirstItem,
			// C1wLastItem and C1wFirstItem-LastItem. The classes are appended to its existing
			// class attribute.
			if (firstItem == lastItem && firstItem != null)
			{
				firstItem.Element.Attributes["class"] += " " + CSS_C1LIST_C1FIRSTLASTITEM;
			}
		}

		private void SetControlVisibility()
		{
			// ControlBox false overrides each button's own Visible setting.
			if (ControlBox)
			{
				SetControl(_closer, CaptionButtons.CloseButton.Visible);
				SetControl(_maximizer, CaptionButtons.MaximizeButton.Visible);
				SetControl(_toggler, CaptionButtons.CollapseExpandButton.Visible);
				SetControl(_reloader, CaptionButtons.ReloadButton.Visible);
				SetControl(_pinner, CaptionButtons.PinButton.Visible);
				SetControl(_minimizer, CaptionButtons.MinimizeButton.Visible);
			}
			else
			{
				SetControl(_closer, false);
				SetControl(_maximizer, false);
				SetControl(_toggler, false);
				SetControl(_reloader, false);
				SetControl(_pinner, false);
				SetControl(_minimizer, false);
			}

			// A hidden status bar is removed from output in the designer. At run time it is still
			// rendered, with C1wInvisible added to its class.
			if (!StatusVisible)
			{
				if (IsDesignMode)
				{
					SetControl(_c1statusbar, StatusVisible);
				}
				else
				{
					_c1statusbar.Attributes["class"] += " " + CSS_INVISIBLE;
				}
			}
			// The icon follows CaptionButtons.Icon regardless of ControlBox.
			SetControl(_c1icon, CaptionButtons.Icon.Visible);
		}

		/// <summary>
		/// A control whose Visible is false is not rendered, and neither are its children.
		/// </summary>
		private static void SetControl(HtmlControl c, bool visible)
		{
			c.Visible = visible;
		}

		private Control CreateDialogHeader()
		{
			// All six buttons are links sharing the list item and link classes, plus a class
			// naming the action.
			_closer = BuildHtmlElement(CSS_C1LIST_C1LISTITEM + " " + CSS_C1LINK + " " + CSS_CAPTION_CLOSE, "a");
			_maximizer = BuildHtmlElement(CSS_C1LIST_C1LISTITEM + " " + CSS_C1LINK + " " + CSS_CAPTION_MAXIMIZER, "a");
			_minimizer = BuildHtmlElement(CSS_C1LIST_C1LISTITEM + " " + CSS_C1LINK + " " + CSS_CAPTION_MINIMIZER, "a");
			_toggler = BuildHtmlElement(CSS_C1LIST_C1LISTITEM + " " + CSS_C1LINK + " " + CSS_CAPTION_TOGGLER, "a");
			_pinner = BuildHtmlElement(CSS_C1LIST_C1LISTITEM + " " + CSS_C1LINK + " " + CSS_CAPTION_PINNER, "a");
			_reloader = BuildHtmlElement(CSS_C1LIST_C1LISTITEM + " " + CSS_C1LINK + " " + CSS_CAPTION_RELOADER, "a");

			_c1controlbox = BuildHtmlElement(CSS_C1LIST + " " + CSS_CAPTION_CONTROLBOX);

			// Left-to-right order in the control box: pin, reload, toggle, minimize, maximize,
			// close. The buttons list in CreateChildControls must follow it.
			_c1controlbox.Controls.Add(_pinner);
			_c1controlbox.Controls.Add(_reloader);
			_c1controlbox.Controls.Add(_toggler);
			_c1controlbox.Controls.Add(_minimizer);
			_c1controlbox.Controls.Add(_maximizer);
			_c1controlbox.Controls.Add(_closer);

			_c1icon = BuildHtmlElement(CSS_CAPTION_ICON);

			_c1textnode = BuildHtmlElement(CSS_CAPTION_TEXT, "span");

			HtmlGenericControl c1Content = BuildHtmlElement(CSS_C1HEADING_C1CONTENT);
			HtmlGenericControl c1Inner = BuildHtmlElement(CSS_C1HEADING_C1INNER);
			HtmlGenericControl c1Outer = BuildHtmlElement(CSS_C1HEADING_C1OUTER);
			HtmlGenericControl textnodeOuter = BuildHtmlElement(CSS_CAPTION_TEXT_OUTER, "span");
			HtmlGenericControl textnodeInner = BuildHtmlElement(CSS_CAPTION_TEXT_INNER, "span");

			// Nesting is heading > outer > inner > content. Content holds the control box, then
			// the icon, then the caption text inside two wrapper spans.
			c1Content.Controls.Add(_c1controlbox);
			c1Content.Controls.Add(_c1icon);
			textnodeInner.Controls.Add(_c1textnode);
			textnodeOuter.Controls.Add(textnodeInner);
			c1Content.Controls.Add(textnodeOuter);

			c1Content.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");

			c1Inner.Controls.Add(c1Content);
			c1Outer.Controls.Add(c1Inner);

			_c1Heading = BuildHtmlElement(CSS_C1HEADING);
			_c1Heading.Controls.Add(c1Outer);
			// IDs are assigned after the elements are nested; the client IDs still come from the
			// window as naming container.
			_closer.ID = ID_CAPTION_CLOSE;
			_maximizer.ID = ID_CAPTION_MAXIMIZER;
			_toggler.ID = ID_CAPTION_TOGGLER;
			_pinner.ID = ID_CAPTION_PINNER;
			_reloader.ID = ID_CAPTION_RELOADER;
			_c1icon.ID = ID_CAPTION_ICON;
			_c1textnode.ID = ID_CAPTION_TEXT;
			_c1Heading.ID = ID_C1HEADING;
			_c1controlbox.ID = ID_CAPTION_CONTROLBOX;
			_minimizer.ID = ID_CAPTION_MINIMIZER;

			return _c1Heading;
		}

		private Control CreateDialogContent()
		{
			// The spinner starts with C1wInvisible, so it is hidden until something removes that
			// class.
			HtmlGenericControl statusbarSpinner =
				BuildHtmlElement(CSS_INVISIBLE + " " + CSS_STATUS_SPINNER);

			_c1statusbar = BuildHtmlElement(CSS_STATUS);
			HtmlGenericControl c1Content = BuildHtmlElement(CSS_C1HEADING_C1CONTENT);
			HtmlGenericControl c1Inner = BuildHtmlElement(CSS_C1HEADING_C1INNER);
			HtmlGenericControl c1Outer = BuildHtmlElement(CSS_C1HEADING_C1OUTER);

			HtmlGenericControl contentPanel = BuildHtmlElement(CSS_CP);
			
			_c1DesignerUpdateTemplateContainer = BuildHtmlElement(CSS_CONTENTTEMPLATE);
			HtmlGenericControl c1DesignerStatusContainer = BuildHtmlElement(CSS_STATUSTEMPLATE);
			HtmlGenericControl spinnerContainer = BuildHtmlElement(CSS_STATUS_SPINNERCONTAINER);
			_c1DesignerUpdateTemplateContainer.ID = ID_DESIGNUPDATECONTAINER;
			c1DesignerStatusContainer.ID = ID_DESIGNSTATUSCONTAINER;
			
			_c1statusbar.ID = ID_STATUS;
			contentPanel.ID = ID_CONTENTPANEL;
			spinnerContainer.Controls.Add(statusbarSpinner);
			// The spinner container is always the first child of the status bar.
			_c1statusbar.Controls.Add(spinnerContainer);
			// In the designer, templates are instantiated into plain divs, because the update
			// panels are not placed in the tree there.
			if (IsDesignMode)
			{
				if (ContentTemplate != null)
				{
					ContentTemplate.InstantiateIn(_c1DesignerUpdateTemplateContainer);
				}
				if (StatusTemplate != null)
				{
					StatusTemplate.InstantiateIn(c1DesignerStatusContainer);
				}
				c1Content.Controls.Add(_c1DesignerUpdateTemplateContainer);
				_c1statusbar.Controls.Add(c1DesignerStatusContainer);
			}
			else
			{
				// At run time the update panels, which already hold the templates from the
				// setters, take the place of the designer divs.
				c1Content.Controls.Add(_contentUpdatePanel);
				_c1statusbar.Controls.Add(_statusUpdatePanel);
			}
			// The status bar sits inside the content section, after the content itself, so it
			// renders at the bottom of the content panel.
			c1Content.Controls.Add(_c1statusbar);
			c1Inner.Controls.Add(c1Content);
			c1Outer.Controls.Add(c1Inner);

			contentPanel.Controls.Add(c1Outer);
			return contentPanel;
		}

		private Control CreateDialogFooter()
		{
			// The footer is three empty nested divs inside the C1wFooter element; its look comes
			// entirely from CSS.
			HtmlGenericControl c1Content = BuildHtmlElement(CSS_FOOTER_C1CONTENT);
			HtmlGenericControl c1Inner = BuildHtmlElement(CSS_FOOTER_C1INNER);
			HtmlGenericControl c1Outer = BuildHtmlElement(CSS_FOOTER_C1OUTER);
			_footer = BuildHtmlElement(CSS_C1FOOTER);
			c1Inner.Controls.Add(c1Content);
			c1Outer.Controls.Add(c1Inner);
			_footer.Controls.Add(c1Outer);
			_footer.ID = ID_FOOTER;
			return _footer;
		}

		private static HtmlGenericControl BuildHtmlElement(string cssClass)
		{
			// Defaults to a div element.
			return BuildHtmlElement(cssClass, "div");
		}

		private static HtmlGenericControl BuildHtmlElement(string cssClass, string tag)
		{
			HtmlGenericControl c = new HtmlGenericControl(tag);
			// A null or empty class adds no class attribute.
			if (!string.IsNullOrEmpty(cssClass))
			{
				c.Attributes.Add("class", cssClass);
			}

			// The tag comparison ignores case. Links get a script href that does nothing, so
			// clicking a caption button does not navigate.
			if (tag.ToLower() == "a")
			{
				c.Attributes.Add("href", "javascript:void(0)");
			}
			return c;
		}
		#endregion Overriden Methods

		#region IPostBackDataHandler Implementation
		private bool LoadDialogPropertiesFromJsonData(Hashtable jsonData)
		{
			// Null or empty data returns before any property is touched, leaving all settings
			// unchanged.
			if (jsonData == null || jsonData.Count == 0)
			{
				return false;
			}
			// Every key falls back to the same default as its getter, so a key missing from the
			// JSON resets the value rather than keeping the old one.
			AllowMove = (bool)(jsonData["AllowMove"] ?? true);
			AllowResize = (bool)(jsonData["AllowResize"] ?? true);
			AnimationEffectOnShowing = (AnimationEffect)(jsonData["AnimationEffectOnShowing"] ?? AnimationEffect.None);
			AnimationDurationOnShowing = (int)(jsonData["AnimationDurationOnShowing"] ?? 1000);
			AnimationEffectOnHiding = (AnimationEffect)(jsonData["AnimationEffectOnHiding"] ?? AnimationEffect.None);
			AnimationDurationOnHiding = (int)(jsonData["AnimationDurationOnHiding"] ?? 1000);
			AnimationEffectOnExpanding = (AnimationEffect)(jsonData["AnimationEffectOnExpanding"] ?? AnimationEffect.None);
			AnimationDurationOnExpanding = (int)(jsonData["AnimationDurationOnExpanding"] ?? 1000);
			AnimationEffectOnCollapsing = (AnimationEffect)(jsonData["AnimationEffectOnCollapsing"] ?? AnimationEffect.None);
			AnimationDurationOnCollapsing = (int)(jsonData["AnimationDurationOnCollapsing"] ?? 1000);
			// The CaptionButtons entry is passed on only if it is a Hashtable; otherwise
			// AssignPropertiesState receives null.
			CaptionButtons.AssignPropertiesState(jsonData["CaptionButtons"] as Hashtable);
			// Goes through the setter, so both update panels get the matching trigger and update
			// mode.
			ChildrenAsTriggers = (bool)(jsonData["ChildrenAsTriggers"] ?? true);
			ContentUrl = (string)(jsonData["ContentUrl"] ?? "");
			ControlBox = (bool)(jsonData["ControlBox"] ?? true);
			HorizontalAlign = (HorizontalPosition)(jsonData["HorizontalAlign"] ?? HorizontalPosition.Left);
			ImageUrl = (string)(jsonData["ImageUrl"] ?? "");
			ImageWidth = (int)(jsonData["ImageWidth"] ?? 0);
			ImageHeight = (int)(jsonData["ImageHeight"] ?? 0);
			MinimizeZoneElementId = (string)(jsonData["MinimizeZoneElementId"] ?? "");
			OffsetElementId = (string)(jsonData["OffsetElementId"] ?? "");
			OnEscPressedClose = (bool)(jsonData["OnEscPressedClose"] ?? false);
			// ShowOnLoad is assigned before ShowModalWindowOnLoad, whose setter forces ShowOnLoad
			// to true when modal is true. For example, posted ShowOnLoad false with modal true
			// ends with both true.
			ShowOnLoad = (bool)(jsonData["ShowOnLoad"] ?? false);
			ShowModalWindowOnLoad = (bool)(jsonData["ShowModalWindowOnLoad"] ?? false);
			StartPosition = (C1WindowPosition)(jsonData["StartPosition"] ?? C1WindowPosition.ByDefault);
			StatusVisible = (bool)(jsonData["StatusVisible"] ?? true);
			Text = (string)(jsonData["Text"] ?? "");
			VerticalAlign = (VerticalPosition)(jsonData["VerticalAlign"] ?? VerticalPosition.Top);
			VisualStyle = (string)(jsonData["VisualStyle"] ?? "ArcticFox");
			AutoExpand = (bool)(jsonData["AutoExpand"] ?? true);
			// Sizes go to base.Width and base.Height, skipping the overriding setters, so
			// AutoExpand keeps its posted value and units are not converted. A missing value
			// becomes 300 or 150 pixels through the implicit int-to-Unit conversion.
			base.Width = (jsonData["Width"] != null) ? Unit.Parse(jsonData["Width"].ToString()) : 300;
			base.Height = (jsonData["Height"] != null) ? Unit.Parse(jsonData["Height"].ToString()) : 150;
			X = (int)(jsonData["X"] ?? 0);
			Y = (int)(jsonData["Y"] ?? 0);
			// Always returns false, so LoadPostData reports no change.
			return false;
		}

		private string GetVisualStyleClassName()
		{
			// An empty style gives the plain class C1Window; otherwise the style name is appended
			// after an underscore.
			string visualStyle = VisualStyle;
			if (visualStyle == string.Empty)
				return "C1Window";
			return "C1Window_" + visualStyle;
		}

		protected override void LoadViewState(object savedState)
		{
			// Expects the two-element array from SaveViewState: slot 0 holds the base state and
			// slot 1 the caption buttons. A null state skips both, so defaults remain.
			if (savedState != null)
			{
				object[] state = (object[])savedState;
				base.LoadViewState(state[0]);
				((IStateManager)CaptionButtons).LoadViewState(state[1]);
			}
		}

		protected override object SaveViewState()
		{
			// The array order must match LoadViewState. A null caption-button slot is stored as
			// null.
			object[] state = new object[]
            {
                base.SaveViewState(),
                _captionButtons == null ? null : ((IStateManager)_captionButtons).SaveViewState()
            };
			return state;
		}

		protected override void TrackViewState()
		{
			// Caption buttons start tracking together with the window, so changes after this point
			// go into slot 1.
			base.TrackViewState();
			if (_captionButtons != null)
			{
				((IStateManager)_captionButtons).TrackViewState();
			}
		}

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// The helper extracts the JSON from the posted collection; postDataKey is not used
			// here. A null result leaves every setting unchanged.
			bool changed = false;
			Hashtable jsonData = _jsonSerializableImpl.GetJsonData(postCollection);
			if (jsonData != null)
			{
				changed = LoadDialogPropertiesFromJsonData(jsonData);
			}
			return changed;
		}



		/// <summary>
		/// Has no body. Since LoadPostData always returns false, the page does not call it.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

		#endregion IPostBackDataHandler Implementation

		#region Client-side methods implementation

		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			// Adds the client component type, bound to the root's ClientID, to the base
			// descriptors. This descriptor adds no properties of its own.
			List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();

			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1Window.C1Window", this.ClientID);
			descriptors.Add(descriptor);
			return descriptors;
		}

		protected override List<ScriptReference> GetScriptReferences()
		{
			// The client script is a resource embedded in this assembly. NotifyScriptLoaded is set
			// on the reference before it is added.
			List<ScriptReference> references = base.GetScriptReferences();
			ScriptReference reference = new ScriptReference("C1.Web.UI.Controls.C1Window.Resources.C1WindowClient.js", System.Reflection.Assembly.GetExecutingAssembly().FullName);
			reference.NotifyScriptLoaded = true;
			references.Add(reference);
			return references;
		}

		#endregion Client-side methods implementation

		#region IUrlResolutionService Members

		string IUrlResolutionService.ResolveClientUrl(string url)
		{
			// Explicit interface member that forwards to the control's own ResolveClientUrl.
			return this.ResolveClientUrl(url);
		}

		#endregion

		#region ** Layout serialization

		/// <summary>
		/// Each call creates a new C1WindowSerializer around this window and lets it write the
		/// layout to the file.
		/// </summary>
		public void SaveLayout(string filename) {
			var wndSerializer = new C1WindowSerializer(this);
			wndSerializer.SaveLayout(filename);
		}

		public void SaveLayout(Stream stream)
		{
			// Same as the file overload, but writes to the caller's stream.
			var wndSerializer = new C1WindowSerializer(this);
			wndSerializer.SaveLayout(stream);
		}

		/// <summary>
		/// Loads the Events, Behavior and Appearance groups, which are the Layout categories tagged
		/// on this class's properties.
		/// </summary>
		public void LoadLayout(string filename) {
			LoadLayout(filename, LayoutType.Events | LayoutType.Behavior | LayoutType.Appearance);
		}
		public void LoadLayout(Stream stream) {
			// Stream counterpart of the file overload, with the same three categories.
			LoadLayout(stream, LayoutType.Events | LayoutType.Behavior | LayoutType.Appearance);
		}

		public void LoadLayout(string filename, LayoutType layoutTypes) {
			// Only settings in the given layoutTypes are applied, as selected by the serializer.
			var wndSerializer = new C1WindowSerializer(this);
			wndSerializer.LoadLayout(filename, layoutTypes);
		}

		public void LoadLayout(Stream stream, LayoutType layoutTypes) {
			// Stream counterpart of the filtered file load.
			var wndSerializer = new C1WindowSerializer(this);
			wndSerializer.LoadLayout(stream, layoutTypes);
		}
		#endregion
	}

}
