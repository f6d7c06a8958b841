/*
 * Implements a scrollable Windows Forms control that draws a vertical stack of collapsible pages
 * of links and passes paint, mouse and keyboard input on to those pages. Appearance comes from one
 * of two sources. A named VisualStyle picks a shared renderer and default styles through
 * VisualStyleBase. A theme object, read by ThemeReader under SettingsRoot, fills
 * TopicBarAppearance, which then feeds a CustomTopicBarRenderer and the theme-based styles.
 * Changes to padding, fonts, styles, size and scrolling all go through UpdateScrollLayout, which
 * sets AutoScrollMinSize from the summed page heights. Keyboard navigation keeps the selected page
 * in _currentPage and moves each page's FocusedLink. The nested control collection rejects child
 * controls.
 */
namespace C1.Win.CalviNix
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.Layout;
    using C1.Win.CalviNix.Design;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using C1.Win.CalviNix.Localization;
	using C1.Win.C1Themes.Shared;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Security.Permissions;

    /// <summary>
    /// C1TopicBar is a collapsible toolbar control similar to a navigation bar or explorer bar which accompanies each area of an application's functionality with a distinct functional category. 
    /// </summary>
    /// <threadsafety static="true" instance="true"/>
	[Designer(typeof(C1TopicBarDesigner))]
	[DefaultEvent("Click")]
	[ToolboxBitmap(typeof(C1TopicBar), "C1TopicBar.png")]
	[DesignerCategory("Form")]
	[ToolboxItem(true)]
	[LicenseProvider]
	[C1Description("C1TopicBar", "Represents a collection of links or commands organized into various groups.")]
	public class C1TopicBar : ScrollableControl, C1.Win.C1Themes.Shared.IC1ThemeControl, ILicenseInfo, ISupportInitialize, IC1StyledControl
	{
		/// <summary>
		/// Prefix for every theme key read by ThemeChanged and TopicBarAppearance.LoadFrom, e.g.
		/// SettingsRoot + "Page\\Offset".
		/// </summary>
		internal const string SettingsRoot = "CalviNix\\C1TopicBar\\";
		#region fields
		/// <summary>
		/// True only after ThemeChanged has applied a theme whose VisualStyle key reads as Custom.
		/// While it is set, the VisualStyle getter reports Custom, Renderer returns _themeRenderer,
		/// and the style factories build from _linkGclr.
		/// </summary>
		private bool _themeFound = false;
		/// <summary>
		/// Reader of the theme applied last; ResetTheme clears it.
		/// </summary>
		private ThemeReader _info;
		private HorizontalAlignment _align = HorizontalAlignment.Left;
		private ImageList _imageList;
		private C1TopicPageCollection _pages;
		/// <summary>
		/// Set by CollapseAll and ExpandAll so that AnimationEnabled reports false while the bulk
		/// change runs.
		/// </summary>
		private bool _animDisabled = false;
		private ToolTip _toolTip;
		private VisualStyleDescriptor _styleDescriptor;
		private ControlAmbientBinding _ambientVisualStyleMonitor;
		private StringFormat _textFormat;
		/// <summary>
		/// Theme-derived colors, fonts and glyphs. ThemeChanged loads them; the BackColor,
		/// ForeColor and Font change handlers update them while a theme is active. The style
		/// factory and the custom renderer read them.
		/// </summary>
		private TopicBarAppearance _linkGclr = new TopicBarAppearance();
		private System.Reflection.Assembly _imageLoadAssembly = System.Reflection.Assembly.GetCallingAssembly();
		private Padding _pagePadding = new Padding(10);
		/// <summary>
		/// Vertical gap that CalculateContentHeight adds before each page whose Index is not 0.
		/// </summary>
		private int _pageOffset = 15;
		private bool _showToolTips = true;
        private bool _showInvisibleItems = true;
		/// <summary>
		/// Value returned by DefaultPadding, so resetting Padding falls back to 15 on every side.
		/// </summary>
		private Padding _defaultPadding = new Padding(15);
		/// <summary>
		/// Reference value for ShouldSerializePagePadding and ResetPagePadding.
		/// </summary>
		private Padding _defaultPagePadding = new Padding(10);
		private C1AnimationEnum _anim;
		private VisualStyle _visualStyle = VisualStyle.System;
		private VisualStyle _visualStyleBase = VisualStyle.System;
		/// <summary>
		/// Last mouse position in client coordinates. The int.MaxValue sentinel lies outside any
		/// client rectangle, so the parameterless HitTest returns None until the mouse moves over
		/// the control.
		/// </summary>
		private Point _lastPos = new Point(int.MaxValue, int.MaxValue);
		private TopicBarStyleFactory _styleFactory = new TopicBarStyleFactory();
		/// <summary>
		/// Cursor chosen by the user. SetCursor swaps in Hand over active items and later restores
		/// this value.
		/// </summary>
		private Cursor _fCursor = Cursors.Default;
		private string _licenseInfoXml = "none";
		/// <summary>
		/// Design-time item pressed by the mouse, reached through MouseDownTarget; OnMouseUp clears
		/// it before dispatching.
		/// </summary>
		private object _mouseDownItem;
		/// <summary>
		/// Design-time hover item, reached through HotTarget; HotPage and HotLink derive from it.
		/// </summary>
		private object _dsItem;
		private TopicBarRenderer _themeRenderer;
		private TopicBarStyle _linkStyle;
		private TopicBarPagesStyle _pageStyle;
		/// <summary>
		/// Page that holds keyboard selection, read and written through SelectedPage and by
		/// ProcessCmdKey.
		/// </summary>
		private C1TopicPage _currentPage;
		private bool _showFocus;
		private TopicFadeAnimator _animator;
		/// <summary>
		/// Raised around the control's own cursor swaps so OnCursorChanged does not record them as
		/// the user's cursor.
		/// </summary>
		private bool _internalCursorChange;
		private bool _needsRelayout;
		private ViewState _viewState;
		#endregion 

		#region ILicenseInfo Members
		/// <summary>
		/// Reports whether a custom theme is currently applied.
		/// </summary>
		bool ILicenseInfo.IsValid
		{
			get
			{
				return _themeFound;
			}
		}

		ThemeReader ILicenseInfo.Reader
		{
			get
			{
				return _info;
			}
		}
		#endregion

		#region ITheme
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme drops all theme state, restores the default font and falls back to
			// Office2010Blue.
			if (theme == null)
			{
				ResetTheme();
				this.Font = Control.DefaultFont;
				this.VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				// First applies Office2010Blue as a baseline while keeping the background image,
				// since the VisualStyle setter's ResetLooks would clear it. Theme values then
				// override the baseline.
				SetVisualStyleWithoutResetTheme(VisualStyle.Office2010Blue);
				_info = new ThemeReader(theme);
				// A theme with no VisualStyle entry defaults to Custom, so it is applied key by
				// key below; any named style is delegated to the VisualStyle setter.
				VisualStyle vs = _info.GetEnum<VisualStyle>(SettingsRoot + "VisualStyle",
					VisualStyle.Custom);
				if(vs == VisualStyle.Custom)
				{
					// Set before the property assignments below. That way the BackColor change
					// handler already writes into _linkGclr and later checks treat the theme as
					// active.
					_themeFound = true;
					// Each key is optional and applied only when present. A padding entry is a
					// single int applied to all four sides, e.g. 8 becomes Padding(8,8,8,8).
					if (_info.HasValue(SettingsRoot + "Padding"))
						Padding = new Padding(_info.GetInt(SettingsRoot + "Padding"));
					if (_info.HasValue(SettingsRoot + "BackColor"))
						BackColor = _info.GetColor(SettingsRoot + "BackColor");
					if (_info.HasValue(SettingsRoot + "Page\\Padding"))
						PagePadding = new Padding(_info.GetInt(SettingsRoot + "Page\\Padding"));
					if (_info.HasValue(SettingsRoot + "Page\\Offset"))
						PageOffset = _info.GetInt(SettingsRoot + "Page\\Offset");
					// Assigning Custom skips ResetTheme in the VisualStyle setter, so the theme
					// state set above survives.
					SetVisualStyleWithoutResetTheme(VisualStyle.Custom);
				    
				    // Missing color keys keep the current appearance values, but missing font keys
				    // fall back to the default font (see LoadFrom).
				    this._linkGclr.LoadFrom(_info, SettingsRoot);
				    // The renderer is built after loading so it receives the loaded appearance.
				    this._themeRenderer = new CustomTopicBarRenderer(vs, this._linkGclr);

					// Needs _themeFound and _themeRenderer both set, otherwise the reset styles
					// would be the non-theme defaults.
					ResetLinkStyle();
					ResetPageStyle();
				}
				else
				{
					// A named style in the theme is treated like a plain VisualStyle assignment
					// with no theme state kept.
					ResetTheme();
					VisualStyle = vs;
				}
			}
            
            ((IC1StyledControl)this).RecreateStyleDescriptor();
            // Repaints with the rebuilt style descriptor and the new renderer.
            Invalidate();
		}

        /// <summary>
        /// Setting VisualStyle to a non-Custom value runs ResetLooks, which nulls BackgroundImage,
        /// so the image is saved and put back. Restoring a non-null image runs
        /// OnBackgroundImageChanged, which switches VisualStyle to Custom.
        /// </summary>
        void SetVisualStyleWithoutResetTheme(VisualStyle vs)
        {
            Image img = BackgroundImage;
            VisualStyle = vs; // resets theme
            BackgroundImage = img;
        }

		/// <summary>
		/// After this, Renderer falls back to the shared renderer for VisualStyleBase and the style
		/// resets use default factories.
		/// </summary>
		void ResetTheme()
		{
			_info = null;
			_themeFound = false;
            this._themeRenderer = null;
		}
		#endregion

		#region Constructor/destructor
		/// <summary>
		/// Initializes a new instance of the C1TopicBar class.
		/// </summary>
		public C1TopicBar()
		{
			// The license check runs before any field setup in Init.
			LicenseGuard.ValidateLicense(typeof(C1TopicBar), this);
			Init();
		}

		/// <summary>
		/// Constructor with parameter.
		/// </summary>
		/// <param name="imageList">The ImageList with the page images.</param>
		public C1TopicBar(ImageList imageList)
			: this()
		{
			// The chained constructor has already run Init. The field is assigned directly, so the
			// ImageList setter's Disposed hookup and Invalidate do not run here.
			_imageList = imageList;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1TopicBar(string info)
		{
			// Keeps the supplied info and passes the calling assembly to the license check before
			// running the same Init as the other constructors.
			_licenseInfoXml = info;
			LicenseGuard.ValidateLicense(typeof(C1TopicBar), this, Assembly.GetCallingAssembly(), info);

			Init();
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			// Supplies the control's accessibility object to screen readers and automation
			// clients.
			return new TopicBarAccessible(this);
		}

		private void Init()
		{
			// Starts inactive; SetToolTipActive and ShowToolTips switch it on.
			_toolTip = new ToolTip();
			_toolTip.Active = false;

			// All drawing goes through OnPaintBackground and OnPaint with double buffering, and
			// any resize forces a full repaint.
			this.SetStyle(ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.DoubleBuffer, true);
			// Not a container and selectable, so the control itself takes focus and the arrow keys
			// that ProcessCmdKey handles.
			this.SetStyle(ControlStyles.ContainerControl, false);
			this.SetStyle(ControlStyles.Selectable, true);

			// Lets VisualStyle follow an ambient source; IC1GetAmbientRootSource below decides
			// which component that is.
			_ambientVisualStyleMonitor = new ControlAmbientBinding(this, "VisualStyle");
			((IC1StyledControl)this).RecreateStyleDescriptor();

			// Written to the base directly because the public AutoScroll override ignores its
			// value. Vertical scrolling is driven by AutoScrollMinSize in UpdateScrollLayout.
			base.AutoScroll = true;

			// Titles and links draw on one line, with an ellipsis when clipped; SetFormat adjusts
			// only the alignment later.
			_textFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			_textFormat.FormatFlags = StringFormatFlags.NoWrap;
			_textFormat.Trimming = StringTrimming.EllipsisCharacter;

			// System follows the operating system's combo-box animation setting (see
			// AnimationEnabled).
			_anim = C1AnimationEnum.System;

			// The collection is given its owner so that pages can reach this control.
			_pages = new C1TopicPageCollection(this);

			// Created last and exposed as LayoutEngine; OnMouseMove checks IsAnimating to pause
			// hover tracking during a fade.
			_animator = new TopicFadeAnimator(this);
		}

		/// <summary>
		/// Both ISupportInitialize methods are empty, so property assignments in designer code take
		/// effect immediately.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the managed helpers are released here; each is nulled so later calls see null
			// rather than a disposed object.
			if (disposing)
			{
				if (_ambientVisualStyleMonitor != null)
				{
					_ambientVisualStyleMonitor.Dispose();
					_ambientVisualStyleMonitor = null;
				}

				if (_animator != null)
				{
					_animator.Dispose();
					_animator = null;
				}

				if (_styleDescriptor != null)
					_styleDescriptor.Dispose();
				_styleDescriptor = null;

				// The list's Disposed delegate references this control; removing it drops that
				// link before the control goes away.
				if (_imageList != null)
					_imageList.Disposed -= new EventHandler(_imageList_Disposed);

				if (_toolTip != null)
				{
					_toolTip.AutomaticDelay = 0;
					_toolTip.RemoveAll();
					_toolTip.Dispose();
					_toolTip = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion
		#region Public properties
        /// <summary>
        /// Gets or sets the alignment of page title bars. 
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TopicBar.Align", "Gets or sets the alignment of page title bars.")]
        [DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment Align
		{
			set
			{
				// Same value: no reformat and no repaint.
				if (_align == value)
					return;
				_align = value;
				// Under right-to-left, Left and Right are swapped before being mapped onto
				// _textFormat.
				SetFormat();
				Invalidate();
			}
			get
			{
				return _align;
			}
		}

        /// <summary>
        /// Gets or sets the value indicating whether to use animation when collapsing/expanding pages. 
        /// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TopicBar.Animation", "Gets or sets the value indicating whether to use animation when collapsing/expanding pages.")]
		[DefaultValue(C1AnimationEnum.System)]
		public C1AnimationEnum Animation
		{
			set
			{
				// No repaint; AnimationEnabled reads the value each time a page collapses or
				// expands.
				_anim = value;
			}
			get
			{
				return _anim;
			}
		}

		/// <summary>
		/// Gets or sets the ImageList that contains the images shown on page title bars. 
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TopicBar.ImageList", "Gets or sets the ImageList that contains the images shown on page title bars.")]
		public ImageList ImageList
		{
			get
			{
				return _imageList;
			}
			set
			{
				// Reassigning the same list does nothing, so the handler is never added twice.
				if (_imageList == value)
					return;

				// Delegates built from the same method and target compare equal, so this new
				// instance removes the earlier subscription.
				EventHandler ih = new EventHandler(_imageList_Disposed);
				if (_imageList != null)
					_imageList.Disposed -= ih;

				_imageList = value;

				// Once subscribed, disposing the list clears _imageList through
				// _imageList_Disposed, so no disposed list is used for drawing.
				if (_imageList != null)
					_imageList.Disposed += ih;

				Invalidate();
			}
		}

		/// <summary>
		/// Designer serialization hook: the ImageList is written only when one is set.
		/// </summary>
		private bool ShouldSerializeImageList()
		{
			return _imageList != null;
		}

		private void ResetImageList()
		{
			_imageList = null;
		}

		/// <summary>
		/// Gets or sets the padding between a page border and a link.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TopicBar.PagePadding", "Gets or sets the padding between a page border and a link.")]
		public Padding PagePadding
		{
			set
			{
				// Same value: no relayout.
				if (_pagePadding == value)
					return;

				_pagePadding = value;
				// Goes through OnPaddingChanged so page padding triggers the same scroll relayout
				// and repaint as Padding. The PaddingChanged event is raised as well.
				OnPaddingChanged(EventArgs.Empty);
			}
			get
			{
				return _pagePadding;
			}
		}

		private bool ShouldSerializePagePadding()
		{
			// Serialized only when it differs from the default of 10 on every side.
			return !PagePadding.Equals(_defaultPagePadding);
		}

		private void ResetPagePadding()
		{
			PagePadding = _defaultPagePadding;
		}

		/// <summary>
		/// Gets or sets the space between pages.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TopicBar.PageOffset", "Gets or sets the space between pages.")]
		[DefaultValue(15)]
		public int PageOffset
		{
			set
			{
				if (_pageOffset == value)
					return;
				_pageOffset = value;
			    // Page spacing reuses the padding path, because it changes the content height
			    // computed in CalculateContentHeight.
			    OnPaddingChanged(EventArgs.Empty);
			}
			get
			{
				return _pageOffset;
			}
		}

		/// <summary>
		/// Gets the collection of topic bar pages.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TopicBar.Pages", "Gets the collection of topic bar pages.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1TopicPageCollection Pages
		{
			get
			{
				return _pages;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether tool tip is shown when the mouse is over the page title bar.
		/// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TopicBar.ShowToolTips", "Gets or sets a value indicating whether tool tip is shown when the mouse is over the page title bar.")]
		[DefaultValue(true)]
		public bool ShowToolTips
		{
			get
			{
				return _showToolTips;
			}
			set
			{
				// Activation is applied immediately; SetToolTipActive later consults this flag
				// before activating again.
				_showToolTips = value;
				_toolTip.Active = value;
			}
		}

        /// <summary>
        /// Gets or sets the value indicating whether invisible pages and links are shown at design time.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1TopicBar.ShowInvisibleItems", "Gets or sets the value indicating whether invisible pages and links are shown at design time.")]
        [DefaultValue(true)]
        public bool ShowInvisibleItems
        {
            get
            {
                return _showInvisibleItems;
            }
            set
            {
                _showInvisibleItems = value;
                // The flag changes what is laid out only in the designer, so relayout and repaint
                // run only in DesignMode. At run time the value is just stored.
                if (DesignMode)
                {
                    UpdateScrollLayout();
                    Invalidate();
                }
            }
        }

		/// <summary>
		/// Gets the style of the links on pages.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicBar.LinkStyle", "Gets the style of the links on pages.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TopicBarStyle LinkStyle
		{
			get
			{
				// Created lazily, so the first read builds the default or theme-based style
				// without raising LinkStyleChanged.
				if (null == _linkStyle)
					ResetLinkStyle();

				return _linkStyle;
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeLinkStyle()
		{
			// Link styles are serialized when either the normal-page or the special-page part
			// differs from its default.
			return LinkStyle.ShouldSerializeNormalPage() || LinkStyle.ShouldSerializeSpecialPage();
		}

		/// <exclude/>
		public void ResetLinkStyle()
		{
			// Builds a fresh default style, or a theme-based one when a theme and renderer are
			// active. The event fires only when an earlier style existed and differs, and it fires
			// before the field is replaced. Handlers therefore still see the old style through
			// LinkStyle.
			TopicBarStyle style = _styleFactory.CreateDefaultTopicBarStyle(this);
			if (_themeFound && null != _themeRenderer)
				style = _styleFactory.CreateTopicBarStyle(this, _linkGclr);
			if (null != _linkStyle && !style.Equals(_linkStyle))
				OnLinkStyleChanged(EventArgs.Empty);
			_linkStyle = style;
		}

        /// <summary>
        /// Like ResetLinkStyle, but when the new base style differs it copies the current style's
        /// settings into it first. User edits therefore carry over onto the new base.
        /// VisualStyleBase's setter calls this.
        /// </summary>
        internal void ApplyLinkStyleChange()
        {
            TopicBarStyle style = _styleFactory.CreateDefaultTopicBarStyle(this);
            if (_themeFound && null != _themeRenderer)
                style = _styleFactory.CreateTopicBarStyle(this, _linkGclr);
            if (null != _linkStyle && !style.Equals(_linkStyle))
            {
                style.CopyFrom(_linkStyle);
                OnLinkStyleChanged(EventArgs.Empty);
            }
            _linkStyle = style;
        }

		/// <summary>
		/// Gets the style of the pages.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TopicBar.PageStyle", "Gets the style of the pages.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TopicBarPagesStyle PageStyle
		{
			get
			{
				if (null == _pageStyle)
					ResetPageStyle();

				return _pageStyle;
			}
		}

		/// <exclude/>
		protected bool ShouldSerializePageStyle()
		{
			return PageStyle.ShouldSerializeNormalPage() || PageStyle.ShouldSerializeSpecialPage();
		}

		/// <exclude/>
		public void ResetPageStyle()
		{
			// Same rules as ResetLinkStyle, applied to the page style and PageStyleChanged.
			TopicBarPagesStyle style = _styleFactory.CreateDefaultPagesStyle(this);
            if (_themeFound && null != _themeRenderer)
				style = _styleFactory.CreatePagesStyle(this, _linkGclr);
			if (null != _pageStyle && !style.Equals(_pageStyle))
				OnPageStyleChanged(EventArgs.Empty);
			_pageStyle = style;
		}

        /// <summary>
        /// Same carry-over as ApplyLinkStyleChange, applied to the page style.
        /// </summary>
        internal void ApplyPageStyleChange()
        {
            TopicBarPagesStyle style = _styleFactory.CreateDefaultPagesStyle(this);
            if (_themeFound && null != _themeRenderer)
                style = _styleFactory.CreatePagesStyle(this, _linkGclr);
            if (null != _pageStyle && !style.Equals(_pageStyle))
            {
                style.CopyFrom(_pageStyle);
                OnPageStyleChanged(EventArgs.Empty);
            }
            _pageStyle = style;
        }

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public VisualStyle VisualStyle
		{
			get
			{
				// While a theme is applied the reported style is Custom, whatever _visualStyle
				// holds.
				if (_themeFound)
					return VisualStyle.Custom;
				else
					return _visualStyle;
			}
			set
			{
				// Compared against the stored field, not the getter, so an active theme does not
				// change whether the event fires.
				bool fire = _visualStyle != value;

				_visualStyle = value;

				// Custom keeps the current looks and any theme. Every other value drops the theme,
				// sets the base style and restores default colors, styles and background image.
				if (value != VisualStyle.Custom)
				{
					ResetTheme();
					// The base is set before ResetLooks so the styles rebuilt there start from the
					// new base.
					this.VisualStyleBase = value;
					ResetLooks();
				}

                ((IC1StyledControl)this).RecreateStyleDescriptor();
                if (fire)
                    OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeVisualStyle()
		{
			// A theme or an ambient source supplies the style in those cases, so nothing is
			// written then; otherwise only non-System values are serialized.
			if (_themeFound)
				return false;
			if (_ambientVisualStyleMonitor.IsEnabled)
				return false;
            return this.VisualStyle != VisualStyle.System;
		}

		/// <exclude/>
		protected bool ShouldSerializeVisualStyleBase()
		{
			if (_themeFound)
				return false;
			// The base style is written only without a theme and when it differs from System.
			return VisualStyleBase != VisualStyle.System;
		}

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetVisualStyle()
        {
            // The theme is always dropped, even when the ambient source then decides the style.
            ResetTheme();

            // With an ambient source active, the style comes from that source and nothing else is
            // reset.
            if (_ambientVisualStyleMonitor.IsEnabled)
                return;

            ResetLooks();
            VisualStyle = VisualStyle.System;
            // Lets the ambient binding re-evaluate its source after the style returns to System.
            _ambientVisualStyleMonitor.Refresh();
        }

        void ResetLooks()
        {
            // Uses the base resets so colors go back to their inherited defaults before the link
            // and page styles are rebuilt.
            base.ResetBackColor();
            base.ResetForeColor();
            ResetLinkStyle();
            ResetPageStyle();
            // Cleared last; a null image makes OnBackgroundImageChanged reset the style
            // descriptor.
            BackgroundImage = null;
        }

		/// <summary>
		/// Gets or sets a value indicating whether pages and links should display focus rectangles.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TopicBar.ShowFocus", "Gets or sets a value indicating whether pages and links should display focus rectangles.")]
		[DefaultValue(false)]
		public bool ShowFocus
		{
			get { return _showFocus; }
			// Only stored; ShowFocusCues reads it, and no repaint happens until the next
			// invalidation.
			set { _showFocus = value;}
		}
		#endregion
		#region Public methods
		/// <summary>
		/// Returns the topic bar page and/or topic bar link at the control's last known mouse pointer location.
		/// </summary>
		/// <returns> A C1TopicBarHitTestInfo object.</returns>
        /// <seealso cref="C1TopicBarHitTestInfo"/>
        public C1TopicBarHitTestInfo HitTest()
		{
			// Uses the position recorded by OnMouseMove; after the mouse leaves, the sentinel
			// makes this return None.
			return HitTest(_lastPos);
		}

		/// <summary>
		/// Returns the topic bar page and/or topic bar link at an x and y coordinate within the control.
		/// </summary>
		/// <param name="x">The horizontal coordinate.</param>
		/// <param name="y">The vertical coordinate.</param>
		/// <returns> A C1TopicBarHitTestInfo object.</returns>
        /// <seealso cref="C1TopicBarHitTestInfo"/>
        public C1TopicBarHitTestInfo HitTest(int x, int y)
		{
			return HitTest(new Point(x, y));
		}

		/// <summary>
		/// Returns the topic bar page and/or topic bar link at a point within the control.
		/// </summary>
		/// <param name="p">The point.</param>
		/// <returns> A C1TopicBarHitTestInfo object.</returns>
        /// <seealso cref="C1TopicBarHitTestInfo"/>
		public C1TopicBarHitTestInfo HitTest(Point p)
		{
			// None means outside the client area. Empty, returned at the end, means inside the
			// area but over no page.
			if (!ClientRectangle.Contains(p))
				return new C1TopicBarHitTestInfo(C1TopicBarHitTestTypeEnum.None, null, null);
			// Converts client to content coordinates. AutoScrollPosition is negative once
			// scrolled: with (0,-40), the point (10,5) becomes (10,45).
			p = Point.Subtract(p, new Size(AutoScrollPosition));
			// Pages are tested in collection order and the first non-None result wins.
			foreach (C1TopicPage page in Pages)
			{
                C1TopicBarHitTestInfo hti = page.HitTest(p);
                if (hti.Type != C1TopicBarHitTestTypeEnum.None)
					return hti;
			}
            return new C1TopicBarHitTestInfo(C1TopicBarHitTestTypeEnum.Empty, null, null);
		}

		/// <summary>
		/// Collapses all pages in this topic bar.
		/// </summary>
		public void CollapseAll()
		{
			// With animation disabled each page switches at once instead of fading one after
			// another.
			_animDisabled = true;
			foreach (C1TopicPage page in Pages)
			{
				page.Collapse();
			}
			_animDisabled = false;
		}

		/// <summary>
		/// Expands all pages in this topic bar.
		/// </summary>
		public void ExpandAll()
		{
			_animDisabled = true;
			foreach (C1TopicPage page in Pages)
			{
				page.Expand();
			}
			_animDisabled = false;
		}

		/// <summary>
		/// Searches for the first page that has its System.Windows.Forms.Control.Text property
		/// set to the value specified by the text parameter.
		/// </summary>
		/// <param name="text">The text to match against page Text property</param>
		/// <returns></returns>
		public C1TopicPage FindPage(string text)
		{
			foreach (C1TopicPage page in this.Pages)
			{
				// Uses culture-sensitive CompareTo; a null argument never matches because
				// CompareTo(null) returns a positive value.
				if(page.Text.CompareTo(text) == 0)
				{ 
					return page;
				}
			}

			return null;
		}

		/// <summary>
		/// Searches for the first page that has its System.Object.Tag property
		/// set to the value specified by the value parameter.
		/// </summary>
		/// <param name="value">The value to match against page Tag property</param>
		/// <returns></returns>
		public C1TopicPage FindPageByTag(object value)
		{
			foreach (C1TopicPage page in this.Pages)
			{
				// The Tag is converted to a string and compared with string.Equals(object), so
				// only a string argument can match: a Tag of 5 matches "5" but not the integer 5.
				if (Convert.ToString(page.Tag).Equals(value))
				{
					return page;
				}
			}

			return null;
		}

		/// <summary>
		/// Searches for the first link that has its System.Object.Tag property
		/// set to the value specified by the value parameter.
		/// </summary>
		/// <param name="value">The value to match against page Tag property</param>
		/// <returns></returns>
		public C1TopicLink FindLinkByTag(object value)
		{
			foreach (C1TopicPage page in this.Pages)
			{
				// Each page searches its own links; the first hit in page order is returned.
				C1TopicLink link = page.FindLinkByTag(value);

				if (link != null)
				{
					return link;
				}
			}
			
			return null;
		}

		/// <summary>
		/// Returns index of the firstpage that has its System.Windows.Forms.Control.Text property
		/// set to the value specified by the text parameter.
		/// </summary>
		/// <param name="text">The text to match against page Text property</param>
		/// <returns></returns>
		public int FindPageIndex(string text)
		{
			foreach (C1TopicPage page in this.Pages)
			{
				if(page.Text.CompareTo(text) == 0)
				{ 
					// Returns the page's own Index, not a loop counter, and -1 when no title
					// matches.
					return page.Index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Searches for the first link that has its System.Windows.Forms.Control.Text property
		/// set to the value specified by the text parameter.
		/// </summary>
		/// <param name="text">The text to match against link Text property</param>
		/// <returns></returns>
		public C1TopicLink FindLink(string text)
		{
			foreach (C1TopicPage page in this.Pages)
			{
				C1TopicLink link = page.FindLink(text);

				if(link != null)
				{
					return link;
				}
			}

			return null;
		}
		#endregion

		#region IC1GetAmbientRootSource Members
		/// <exclude/>
		public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
		{
			//are we dealing with visual style property?
			if (propertyName == "VisualStyle")
			{
				//look for command holder
				CalviNixHolder holder = MiscHelper.GetActiveCommandHolder(this);

				// Only a holder whose style is not Custom becomes the ambient source. A custom
				// holder, or no holder, leaves the control's own VisualStyle in charge.
				if (holder != null && holder.VisualStyle != VisualStyle.Custom)
					return holder;
			}
			return null;
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs when a link on this topic bar is clicked.
		/// </summary>
        [C1Description("C1TopicBar.LinkClick", "Occurs when a link on this topic bar is clicked.")]
        public event C1TopicBarClickEventHandler LinkClick;

		/// <summary>
		/// Occurs when a page is expanded.
		/// </summary>
        [C1Description("C1TopicBar.PageExpanded", "Occurs when a page is expanded.")]
        public event C1TopicBarPageEventHandler PageExpanded;

		/// <summary>
		/// Occurs when a page is collapsed.
		/// </summary>
        [C1Description("C1TopicBar.PageCollapsed", "Occurs when a page is collapsed.")]
        public event C1TopicBarPageEventHandler PageCollapsed;

		/// <summary>
		/// Occurs when the LinkStyle property has changed.
		/// </summary>
        [C1Description("C1TopicBar.LinkStyleChanged", "Occurs when the LinkStyle property has changed.")]
        public event EventHandler LinkStyleChanged;

		/// <summary>
		/// Occurs when the PageStyle property has changed.
		/// </summary>
        [C1Description("C1TopicBar.PageStyleChanged", "Occurs when the PageStyle property has changed.")]
        public event EventHandler PageStyleChanged;

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        public event EventHandler VisualStyleChanged;

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// Copy-free raise: handlers are invoked only when at least one is attached.
			if(VisualStyleChanged != null)
				VisualStyleChanged(this, e);
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			// This and the following overrides only hide inherited members from the designer and
			// editor, passing values through unchanged.
			set
			{
				base.ForeColor = value;
			}

			get
			{
				return base.ForeColor;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			set
			{
				base.Font = value;
			}

			get
			{
				return base.Font;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoScroll
		{
			set
			{
				// The value is ignored and AutoScroll is forced to true, because layout depends on
				// vertical scrolling via AutoScrollMinSize.
				base.AutoScroll = true;
			}

			get
			{
				return base.AutoScroll;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
        public override string Text
		{
			set
			{
				base.Text = value;
			}

			get
			{
				return base.Text;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowDrop
		{
			set
			{
				base.AllowDrop = value;
			}

			get
			{
				return base.AllowDrop;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseWaitCursor
		{
			set
			{
				base.UseWaitCursor = value;
			}

			get
			{
				return base.UseWaitCursor;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CausesValidation
		{
			set
			{
				base.CausesValidation = value;
			}

			get
			{
				return base.CausesValidation;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ImeModeChanged
		{
			// The re-declared events forward to the base events; they exist only to hide them from
			// the designer.
			add
			{
				base.ImeModeChanged += value;
			}
			remove
			{
				base.ImeModeChanged -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyDown
		{
			add
			{
				base.KeyDown += value;
			}
			remove
			{
				base.KeyDown -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyPressEventHandler KeyPress
		{
			add
			{
				base.KeyPress += value;
			}
			remove
			{
				base.KeyPress -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyUp
		{
			add
			{
				base.KeyUp += value;
			}
			remove
			{
				base.KeyUp -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event PreviewKeyDownEventHandler PreviewKeyDown
		{
			add
			{
				base.PreviewKeyDown += value;
			}
			remove
			{
				base.PreviewKeyDown -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseCaptureChanged
		{
			add
			{
				base.MouseCaptureChanged += value;
			}
			remove
			{
				base.MouseCaptureChanged -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Margin
		{
			set
			{
				base.Margin = value;
			}

			get
			{
				return base.Margin;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add
			{
				base.TextChanged += value; 
			}
			remove
			{
				base.TextChanged -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler FontChanged
		{
			add
			{
				base.FontChanged += value;
			}
			remove
			{
				base.FontChanged -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ForeColorChanged
		{
			add
			{
				base.ForeColorChanged += value;
			}
			remove
			{
				base.ForeColorChanged -= value;
			}
		}
		
        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MarginChanged
		{
			add
			{
				base.MarginChanged += value;
			}
			remove
			{
				base.MarginChanged -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler CausesValidationChanged
		{
			add
			{
				base.CausesValidationChanged += value;
			}
			remove
			{
				base.CausesValidationChanged -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragEnter
		{
			add
			{
				base.DragEnter += value;
			}
			remove
			{
				base.DragEnter -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DragLeave
		{
			add
			{
				base.DragLeave += value;
			}
			remove
			{
				base.DragLeave -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragDrop
		{
			add
			{
				base.DragDrop += value;
			}
			remove
			{
				base.DragDrop -= value;
			}
		}

        /// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragOver
		{
			add
			{
				base.DragOver += value;
			}
			remove
			{
				base.DragOver -= value;
			}
		}
		#endregion

		#region Protected definitions
		/// <summary>
		/// Standard Win32 message ids handled in WndProc.
		/// </summary>
		private const int WM_VSCROLL = 0x0115;
		private const int WM_THEMECHANGED = 0x031A;
		private const int WM_DWMCOMPOSITIONCHANGED = 0x031B;

		/// <exclude/>
		protected override bool ShowFocusCues
		{
			// Focus cues follow ShowFocus instead of the system keyboard-cue setting.
			get { return _showFocus; }
		}

		/// <exclude/>
		protected override void OnGotFocus(EventArgs e)
		{
			// On first focus the first visible page becomes selected, so the arrow keys have a
			// starting point.
			if (SelectedPage == null)
				SelectedPage = FindNextPage();
			Invalidate();
			base.OnGotFocus (e);
		}

		/// <exclude/>
		protected override void OnLostFocus(EventArgs e)
		{
			// Repaints so focus visuals disappear.
			Invalidate();
			base.OnLostFocus (e);
		}

		/// <summary>
		/// Processes Command keys.
		/// </summary>
		/// <param name="keyData">One of the <see cref="P:System.Windows.Forms.Keys"/> values that represents the key to process.</param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Up moves within the current page first. From a focused link it goes to the previous
			// link, or clears the link focus when there is none, which leaves the page title
			// focused.
			if (keyData == Keys.Up)
			{
				if (_currentPage != null && _currentPage.FocusedLink != null)
				{
					C1TopicLink prevLink = _currentPage.FindPreviousLink();
					if (prevLink != null)
					{
						_currentPage.FocusedLink = prevLink;
						return true;
					}
					else
					{
						_currentPage.FocusedLink = null;
						return true;
					}
				}
				else
				{
					// With no link focused, Up selects the previous visible page. If that page is
					// expanded, focus goes to whatever FindPreviousLink returns for it.
					C1TopicPage prevPage = FindPreviousPage();
					if (prevPage != null)
					{
						SelectedPage = prevPage;
						// SelectedPage has just set _currentPage to prevPage, so this refers to
						// the newly selected page.
						if (!_currentPage.Collapsed)
						{
							C1TopicLink lastLink = _currentPage.FindPreviousLink();
							if (lastLink != null)
							{
								_currentPage.FocusedLink = lastLink;
								return true;
							}
						}
						return true;
					}
					// Up is always consumed, even at the top, so the base class does not move
					// focus to another control.
					return true;
				}

			}
			else if (keyData == Keys.Down)
			{
				// Down first tries the next link of an expanded current page, then falls through
				// to the next visible page.
				if (_currentPage != null && !_currentPage.Collapsed)
				{
					C1TopicLink nextLink = _currentPage.FindNextLink();
					if (nextLink != null)
					{
						_currentPage.FocusedLink = nextLink;
						return true;
					}
				}
				// With no page selected, FindNextPage starts at index 0 and returns the first
				// visible page.
				C1TopicPage nextPage = FindNextPage();
				if (nextPage != null)
				{
					// The link focus is cleared on both the old and the new page, so the new
					// page's title holds focus.
					if (_currentPage != null)
						_currentPage.FocusedLink = null;
					SelectedPage = nextPage;
					_currentPage.FocusedLink = null;
					return true;
				}
				// Down is consumed even at the last item.
				return true;
			}
			else if (keyData == Keys.Left)
			{
				// Left collapses only when the page title, not a link, has focus and the page is
				// expanded. The key is consumed in every case.
				if (_currentPage != null
					&& _currentPage.FocusedLink == null
					&& !_currentPage.Collapsed)
				{
					_currentPage.Collapse();
				}
				return true;
			}
			else if (keyData == Keys.Right)
			{
				// Right mirrors Left: it expands a collapsed page whose title has focus.
				if (_currentPage != null
					&& _currentPage.FocusedLink == null
					&& _currentPage.Collapsed)
				{
					_currentPage.Expand();
				}
				return true;
			}
			// All other keys go to the default processing.
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <exclude/>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(200, 300);
			}
		}

		/// <exclude/>
		protected override ControlCollection CreateControlsInstance()
		{
			// The custom collection rejects Add, so the control never hosts child controls.
			return new TopicBarControls(this);
		}

		/// <exclude/>
		protected override Padding DefaultPadding
		{
			get
			{
				return _defaultPadding;
			}
		}

		/// <exclude/>
		protected override void OnPaddingChanged(EventArgs e)
		{
			// PagePadding and PageOffset also end up here, so every spacing change recomputes
			// scroll size and repaints.
			base.OnPaddingChanged(e);
			UpdateScrollLayout();

			Invalidate();
		}

		/// <exclude/>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Runs after base.OnPaint, so pages draw over anything Paint handlers drew. Pages not
			// visible on the bar are skipped.
			foreach(C1TopicPage page in Pages)
			{
				if (page.IsVisibleOnBar)
					page.Paint(e);
			}
		}

		/// <exclude/>
		protected override void OnScroll(ScrollEventArgs se)
		{
			// Page layouts depend on the scroll position; in the designer the glyphs are moved to
			// follow the scrolled content.
			base.OnScroll(se);
			UpdateScrollLayout();
			if (InDesignMode && CalviNix.BarDesignerHelper != null)
				CalviNix.BarDesignerHelper.GetTopicBarDesigner(this).UpdateGlyphsPositions();
		}

		/// <exclude/>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// The wheel scrolls without a WM_VSCROLL, so layout and repaint are triggered here.
			base.OnMouseWheel (e);
			UpdateScrollLayout();
			Invalidate();
		}

		/// <exclude/>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Text alignment is recomputed for the new direction before each page refreshes its
			// own format and layout.
			SetFormat();
			foreach (C1TopicPage page in Pages)
			{
				page.UpdateStringFormat();
				page.ResetLayout();
			}
			base.OnRightToLeftChanged (e);
		}

		/// <exclude/>
		protected override void OnResize(EventArgs e)
		{
			// A new width can change link layout and a new height decides whether the vertical
			// scroll offset must go back to zero.
			UpdateScrollLayout();
			Invalidate();
			base.OnResize (e);
		}

		/// <exclude/>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
            // Any non-default back color switches the control to Custom. Returning to the default
            // only resets the style descriptor and leaves VisualStyle unchanged.
            if (BackColor != Control.DefaultBackColor)
            {
                VisualStyle = VisualStyle.Custom;
            }
            else
            {
                if (_styleDescriptor != null)
                    _styleDescriptor.Reset();
            }

			// Keeps the theme appearance in step with a back color set after the theme was
			// applied.
			if (_themeFound)
				this._linkGclr.BackColor = BackColor;
		}

		/// <exclude/>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			// Same rule as OnBackColorChanged, except that no descriptor reset happens when
			// returning to the default. While a theme is active, every fore color in the
			// appearance follows, except the disabled-link color.
			if (ForeColor != Control.DefaultForeColor)
				VisualStyle = VisualStyle.Custom;

			if (_themeFound)
				_linkGclr.SetAllForeColors(ForeColor);
		}

		/// <exclude/>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged (e);
			// A background image turns the style into Custom; removing it only resets the
			// descriptor.
			if (BackgroundImage != null)
			{
				VisualStyle = VisualStyle.Custom;
				return;
			}
			_styleDescriptor.Reset();
		}

		/// <exclude/>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// The active renderer paints the background before the base background painting runs.
			Renderer.DrawControlBackground(this, e.Graphics, ClientRectangle);
			base.OnPaintBackground (e);
		}

        /// <exclude/>
        protected override void OnCursorChanged(EventArgs e)
        {
            // Cursor swaps made by the control itself are ignored, so _fCursor keeps the user's
            // choice and no CursorChanged event is raised for them.
            if (_internalCursorChange)
                return;

            _fCursor = Cursor;
            base.OnCursorChanged(e);
        }

		/// <exclude/>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			// The sentinel makes HitTest() report None once the mouse is outside.
			_lastPos = new Point(int.MaxValue, int.MaxValue);
			if (Enabled && !DesignMode)
			{
				// Every page clears its hover state and the user's cursor comes back.
				foreach(C1TopicPage page in this.Pages)
				{
					page.OnLeave(e);
				}
				SetCursor(_fCursor);
			}
		}

        /// <exclude/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _lastPos = e.Location;
            // Hover tracking pauses while a page animates.
            if (Enabled && !DesignMode && !_animator.IsAnimating)
            {
                bool act = false;
                foreach (C1TopicPage page in Pages)
                {
                    // Uses |= rather than ||, so every page receives the move even after one has
                    // reported an active item.
                    act |= page.OnMouseMove(e);
                }
                // Hand whenever any page reports an active item under the mouse, otherwise the
                // user's cursor.
                SetCursor(act ? Cursors.Hand : _fCursor);
            }
            // In the designer the hovered link is tracked through HotTarget instead.
            if (DesignMode)
                UpdateHoverTarget(e.X, e.Y);
        }

		/// <exclude/>
		protected override void OnMouseEnter(EventArgs e)
		{
			// Re-applies the user's cursor on entry without recording it again in OnCursorChanged.
			_internalCursorChange = true;
			Cursor = _fCursor;
			_internalCursorChange = false;
			base.OnMouseEnter (e);
		}

		/// <summary>
		/// Finds the first link under the point across pages in order; HotTarget becomes null when
		/// none is found.
		/// </summary>
		internal void UpdateHoverTarget(int x, int y)
		{
			object newItem = null;

			foreach (C1TopicPage page in Pages)
			{
				newItem = page.GetLinkAt(x, y);
				if (newItem != null)
					break;
			}

            HotTarget = newItem;
		}

		/// <exclude/>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if (Enabled)
			{
				// Every page receives the press, not only the one under the mouse.
				foreach(C1TopicPage page in Pages)
				{
					page.OnMouseDown(e);
				}
			}
		}

		/// <exclude/>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Taking focus on release lets the arrow keys work right after a click.
			this.Focus();
			base.OnMouseUp(e);

			// The pressed design item is remembered and cleared before the pages see the release,
			// so page handlers can set a new target.
			object oldDS = _mouseDownItem;
			_mouseDownItem = null;

			if (Enabled)
			{
				foreach(C1TopicPage page in Pages)
				{
					// Dispatch stops at the first page that reports it handled the release.
					if(page.OnMouseUp(e))
						break;
				}
			}

			if (DesignMode)
			{
				// A target that existed before release and was not replaced counts as a
				// design-item change and triggers a designer repaint.
				if (MouseDownTarget == null && oldDS != null)
					OnCurrentDesignedItemChanged();

				if (CalviNix.BarDesignerHelper != null)
				{
					CalviNix.BarDesignerHelper.GetTopicBarDesigner(this).OnMouseUp(e);
				}
			}
		}

		/// <exclude/>
        [SecurityPermission(SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m)
		{
            // Vertical scroll messages force a repaint. Theme or desktop composition changes drop
            // the cached shared renderers and rebuild the style descriptor before the base handles
            // the message.
            switch (m.Msg)
            {
                case WM_VSCROLL:
                    Invalidate();
                    break;
                case WM_THEMECHANGED:
				case WM_DWMCOMPOSITIONCHANGED:
                    VisualStyleRenderer.ResetTopicBarRenderers();
                    ((IC1StyledControl)this).RecreateStyleDescriptor();
                    break;
            }
            
            base.WndProc(ref m);
		}
		#endregion
		#region Internal Notification
		/// <summary>
		/// Raises the <see cref="PageExpanded"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1TopicBarPageEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnPageExpanded(C1TopicBarPageEventArgs e)
		{
			// Called by pages after they expand; raises PageExpanded when handlers are attached.
			if (PageExpanded != null)
			{
				PageExpanded(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="PageCollapsed"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1TopicBarPageEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnPageCollapsed(C1TopicBarPageEventArgs e)
		{
			if (PageCollapsed != null)
			{
				PageCollapsed(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="LinkClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnLinkClick(C1TopicBarClickEventArgs e)
		{
			if (LinkClick != null)
			{
				LinkClick(this, e);
			}
		}

		/// <summary>
		/// Raises the FontChange event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			// Text heights drive link and page heights, so layout is recomputed; with a theme
			// active, all appearance fonts follow the new font.
			base.OnFontChanged (e);
			UpdateScrollLayout();
			if (_themeFound)
				_linkGclr.SetAllFonts(Font);
			Invalidate();
		}

		/// <summary>
		/// Raises the LinkStyleChanged event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected internal virtual void OnLinkStyleChanged(EventArgs e)
		{
			// After handlers run, any non-default link style switches VisualStyle to Custom;
			// layout and repaint follow.
			if (LinkStyleChanged != null)
			{
				LinkStyleChanged(this, e);
			}
			if (ShouldSerializeLinkStyle())
				VisualStyle = VisualStyle.Custom;
			UpdateScrollLayout();
			Invalidate();
		}

		/// <summary>
		/// Raises the PageStyleChanged event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected internal virtual void OnPageStyleChanged(EventArgs e)
		{
			// Same sequence as OnLinkStyleChanged, applied to the page style.
			if (PageStyleChanged != null)
			{
				PageStyleChanged(this, e);
			}
			if (ShouldSerializePageStyle())
				VisualStyle = VisualStyle.Custom;
			UpdateScrollLayout();
			Invalidate();
		}
		#endregion
        #region Internal and private methods
		internal TopicFadeAnimator LayoutEngine
		{
			get
			{
				return _animator;
			}
		}

        /// <summary>
        /// Searches backwards from the page before the current one, or from the last page when none
        /// is selected, skipping pages not visible on the bar. With four pages, current index 2 and
        /// page 1 hidden, it returns page 0. If the current page is not in the collection, IndexOf
        /// gives -1, the start is -2 and the result is null.
        /// </summary>
        internal C1TopicPage FindPreviousPage()
		{
			int index = Pages.Count - 1;
			if (_currentPage != null)
				index = this.Pages.IndexOf(_currentPage) - 1;

			while (index >= 0)
			{
				if (Pages[index].IsVisibleOnBar)
					return Pages[index];
				--index;
			}

			return null;
		}

        /// <summary>
        /// Searches forward from the page after the current one, or from index 0 when none is
        /// selected; returns null past the last visible page. A current page missing from the
        /// collection gives IndexOf -1, so the search starts at 0.
        /// </summary>
        internal C1TopicPage FindNextPage()
		{
			int index = 0;
			if (_currentPage != null)
				index = this.Pages.IndexOf(_currentPage) + 1;

			while (index < this.Pages.Count)
			{
				if (Pages[index].IsVisibleOnBar)
					return Pages[index];
				++index;
			}

			return null;
		}

		/// <summary>
		/// Changes only the selection and repaints; focused links on pages are left for the caller
		/// to adjust.
		/// </summary>
		internal C1TopicPage SelectedPage
		{
			set 
			{ 
				this._currentPage = value;
				Invalidate();
			}
			get 
			{ 
				return this._currentPage;
			}
		}

		internal bool InDesignMode
		{
			get 
			{ 
				return DesignMode;
			}
		}

		/// <summary>
		/// Right-to-left swaps Left and Right; Center is returned unchanged.
		/// </summary>
		internal HorizontalAlignment EffectiveAlignment
		{
			get
			{
				if (this.RightToLeft == RightToLeft.Yes)
				{
					if (this._align == HorizontalAlignment.Left)
						return HorizontalAlignment.Right;
					else if (this._align == HorizontalAlignment.Right)
						return HorizontalAlignment.Left;
				}
				return _align;
			}
		}

        internal bool NeedsRelayout
        {
            get
            {
                return _needsRelayout;
            }
            set
            {
                _needsRelayout = value;
            }
        }

        internal ViewState ViewState
        {
            get
            {
                return _viewState;
            }
            set
            {
                _viewState = value;
            }
        }

		/// <summary>
		/// The theme renderer is used only while a theme is active; otherwise a shared renderer is
		/// looked up for the base style.
		/// </summary>
		internal TopicBarRenderer Renderer
		{
			get
			{
				if (_themeFound && null != _themeRenderer)
					return _themeRenderer;
				else
					return VisualStyleRenderer.GetTopicBarRenderer(((IC1StyledControl)this).VisualStyleBase);
			}
		}

		/// <summary>
		/// Assigning the same item does nothing; a change triggers a designer repaint.
		/// </summary>
		internal object MouseDownTarget
		{
			set
			{
				if (_mouseDownItem == value)
					return;
				_mouseDownItem = value;

				OnCurrentDesignedItemChanged();
			}

			get
			{
				return _mouseDownItem;
			}
		}

		/// <summary>
		/// Assigning the same item does nothing; a change calls OnTargetItemChanged, which has an
		/// empty body.
		/// </summary>
		internal object HotTarget
		{
			set
			{
				if (_dsItem == value)
					return;
				_dsItem = value;

				OnTargetItemChanged();
			}

			get
			{
				return _dsItem;
			}
		}

        /// <summary>
        /// Resolves the hovered item to its page, whether the item is a page or one of its links.
        /// </summary>
        internal C1TopicPage HotPage
        {
            get
            {
                if (_dsItem is C1TopicPage)
                    return (C1TopicPage)_dsItem;
                if (_dsItem is C1TopicLink)
                    return ((C1TopicLink)_dsItem).TopicPage;
                return null;
            }
        }

        internal C1TopicLink HotLink
        {
            get
            {
                if (_dsItem is C1TopicLink)
                    return (C1TopicLink)_dsItem;
                return null;
            }
        }

		internal void RaiseLinkClick(C1TopicPage page, C1TopicLink link)
		{
			OnLinkClick(new C1TopicBarClickEventArgs(page, link));
		}

		internal void SetToolTipActive(bool active)
		{
			// Always deactivates first, then reactivates only when asked and ShowToolTips allows
			// it.
			_toolTip.Active = false;
			if (active && ShowToolTips)
				_toolTip.Active = active;
		}

		internal void SetToolTipText(string tip)
		{
			// One tip is registered for the whole control, so callers replace the text as the
			// hovered item changes.
			_toolTip.SetToolTip(this, tip);
		}

		/// <summary>
		/// Clears every page's link layout before measuring, so the height reflects current fonts,
		/// padding and width.
		/// </summary>
		internal void UpdateScrollLayout()
		{
			foreach(C1TopicPage page in this.Pages)
			{
				page.InvalidateLinks();
			}

            int height = CalculateContentHeight();

			// When everything fits, the vertical offset returns to 0. The getter's negative X is
			// negated because the setter takes positive offsets, so horizontal scrolling is kept.
			if (height <= this.ClientSize.Height)
				AutoScrollPosition = new Point(-AutoScrollPosition.X, 0);

			// Width 0 means content never asks for a horizontal scroll bar; the height alone
			// decides the vertical one.
			AutoScrollMinSize = new Size(0, height);
		}

		/// <summary>
		/// Sums top and bottom padding, the heights of pages visible on the bar, and PageOffset for
		/// each page whose Index is not 0, whether visible or not. Example: padding 15/15, three
		/// visible pages of 100, 80 and 60, offset 15: 30 + 240 + 30 = 300.
		/// </summary>
		internal int CalculateContentHeight()
		{
			int height = Padding.Top + Padding.Bottom;
			foreach(C1TopicPage page in this.Pages)
			{
				if (page.IsVisibleOnBar)
					height += page.GetHeight();
				if (page.Index != 0)
					height += PageOffset;
			}

			return height;
		}

		/// <summary>
		/// On forces animation, System follows the combo-box animation setting, and CollapseAll or
		/// ExpandAll suppress it either way.
		/// </summary>
		internal bool AnimationEnabled
		{
			get
			{
				return (false == _animDisabled)
					&& ((Animation == C1AnimationEnum.On)
					|| (Animation == C1AnimationEnum.System && SystemInformation.IsComboBoxAnimationEnabled));
			}
		}

		internal int GetFontHeight()
		{
			return Font.Height;
		}

		internal StringFormat TextFormat
		{
			get
			{
				return _textFormat;
			}
		}

		/// <summary>
		/// Wraps the assignment in _internalCursorChange so _fCursor keeps the user's cursor.
		/// </summary>
		private void SetCursor(Cursor cursor)
		{
			_internalCursorChange = true;
			Cursor = cursor;
			_internalCursorChange = false;
		}

		/// <summary>
		/// Once the list is disposed the control stops referencing it.
		/// </summary>
		private void _imageList_Disposed(object sender, EventArgs e)
		{
			_imageList = null;
		}

		private void OnCurrentDesignedItemChanged()
		{
			if (DesignMode)
				Invalidate();
		}

		private void OnTargetItemChanged()
		{
		}

		/// <summary>
		/// Maps the effective alignment: Left to Near, Center to Center, and anything else to Far.
		/// </summary>
		private void SetFormat()
		{
			if (this.EffectiveAlignment == HorizontalAlignment.Left)
				_textFormat.Alignment = StringAlignment.Near;
			else if (this.EffectiveAlignment == HorizontalAlignment.Center)
				_textFormat.Alignment = StringAlignment.Center;
			else
				_textFormat.Alignment = StringAlignment.Far;
		}

		/// <summary>
		/// Disposes the previous descriptor before creating one for the current state and resetting
		/// it.
		/// </summary>
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			if (_styleDescriptor != null)
				_styleDescriptor.Dispose();
			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_styleDescriptor.Reset();
		}

		/// <summary>
		/// Gets or sets the visual style that is used as a base for the current visual styles. See <see cref="VisualStyle" />. This property IS NOT visible at design-time.
		/// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VisualStyle VisualStyleBase
		{
			get { return _visualStyleBase; }
			// Rebuilds the link and page styles on the new base while copying over user edits (see
			// ApplyLinkStyleChange).
			set 
			{ 
				_visualStyleBase = value;
                ApplyLinkStyleChange();
                ApplyPageStyleChange();
            }
		}

		/// <exclude/>
		Font IC1StyledControl.Font
		{
			get { return Font; }
		}
		/// <exclude/>
		Color IC1StyledControl.ForeColor
		{
			get { return ForeColor; }
		}
		/// <exclude/>
		Color IC1StyledControl.BackColor
		{
            get { return BackColor; }
		}
		/// <exclude/>
		Color IC1StyledControl.ForeHiColor
		{
			// The highlight colors are the normal fore and back colors.
			get { return ForeColor; }
		}
		/// <exclude/>
		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackColor; }
		}
		/// <exclude/>
		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return _styleDescriptor; }
		}
		/// <exclude/>
		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientVisualStyleMonitor.UpdateAmbientRoot();
		}
		/// <exclude/>
		void IC1StyledControl.StyleDescriptorChanged()
		{
			Invalidate();
		}
		/// <exclude/>
		Control IC1StyledControl.Control { get { return this; } }

		/// <exclude/>
		bool IC1StyledControl.VisualStyleOwn
		{
			// The control owns its style exactly when that style would be serialized.
			get { return ShouldSerializeVisualStyle(); }
		}

		#endregion

		#region class TopicBarAppearance
		/// <summary>
		/// Holds theme values for links, normal pages and special pages in default, hot, pressed
		/// and (for links) disabled states, plus glyphs and per-state backgrounds.
		/// </summary>
		internal class TopicBarAppearance : IDisposable
		{
			private readonly string[] PagesTypes;
			private readonly string[] PagesModes;

			internal TopicBarAppearance()
			{
				// The chained assignments start all ten fonts at Control.DefaultFont.
				SpecialHotFont = SpecialPressedFont = Control.DefaultFont;
				SpecialDefaultFont = SpecialHotFont;
				PagePressedFont = SpecialDefaultFont;
				PageHotFont = PagePressedFont;
				PageDefaultFont = PageHotFont;
				LinkDisabledFont = PageDefaultFont;
				LinkHotFont = LinkDisabledFont;
				LinkPressedFont = LinkHotFont;
				LinkFont = LinkPressedFont;
				// Two page types times three modes give the six background keys filled by
				// LoadFrom.
				PagesTypes = new string[] { "Default", "Special" };
				PagesModes = new string[] { "Default", "Hot", "Pressed" };
				StateBackgrounds = new Dictionary<string, NavBarElementStyle>();
			}

			internal TopicBarAppearance(ThemeReader reader)
				: this()
			{
				LoadFrom(reader, SettingsRoot);
			}

			/// <summary>
			/// Releases the glyph caches created by LoadFrom.
			/// </summary>
			public void Dispose()
			{
				if (ExpandGlyph != null)
					ExpandGlyph.Dispose();
				if (CollapseGlyph != null)
					CollapseGlyph.Dispose();
			}

			internal void LoadFrom(ThemeReader reader, string path)
			{
				// Each color read passes the current value as fallback, so missing color keys keep
				// earlier values.
				BackColor = reader.GetColor(path + "BackColor", BackColor);

				// Link
				LinkForeColor = reader.GetColor(path + "Link\\Default\\ForeColor", LinkForeColor);
				// Font reads fall back to Control.DefaultFont rather than the current font, so a
				// missing font key resets that font.
				LinkFont = reader.GetFont(path + "Link\\Default\\Font", Control.DefaultFont);
				LinkPressedForeColor = reader.GetColor(path + "Link\\Pressed\\ForeColor", LinkPressedForeColor);
				LinkPressedFont = reader.GetFont(path + "Link\\Pressed\\Font", Control.DefaultFont);
				LinkHotForeColor = reader.GetColor(path + "Link\\Hot\\ForeColor", LinkHotForeColor);
				LinkHotFont = reader.GetFont(path + "Link\\Hot\\Font", Control.DefaultFont);
				LinkDisabledForeColor = reader.GetColor(path + "Link\\Disabled\\ForeColor", LinkDisabledForeColor);
				LinkDisabledFont = reader.GetFont(path + "Link\\Disabled\\Font", Control.DefaultFont);

				// Page glyphs
				string expandKey = path + "Page\\ExpandGlyph";
				// A present key with a loadable image becomes a tint cache; an absent key or a
				// null image leaves no glyph.
				if (reader.HasValue(expandKey))
				{
					Image image = reader.GetImage(expandKey);
					ExpandGlyph = image != null ? new ImageTintCache2(image) : null;
				}
				else
					ExpandGlyph = null;

				string collapseKey = path + "Page\\CollapseGlyph";
				if (reader.HasValue(collapseKey))
				{
					Image image = reader.GetImage(collapseKey);
					CollapseGlyph = image != null ? new ImageTintCache2(image) : null;
				}
				else
					CollapseGlyph = null;

				// Page
				PageBackColor = reader.GetColor(path + "Page\\Default\\BackColor", PageBackColor);
				PageBorderColor = reader.GetColor(path + "Page\\Default\\BorderColor", PageBorderColor);
				PageDefaultArrowColor = reader.GetColor(path + "Page\\Default\\Default\\ArrowColor", PageDefaultArrowColor);
				PageDefaultFont = reader.GetFont(path + "Page\\Default\\Default\\Font", Control.DefaultFont);
				PageDefaultForeColor = reader.GetColor(path + "Page\\Default\\Default\\ForeColor", PageDefaultForeColor);
				PageDefaultBackColor = reader.GetColor(path + "Page\\Default\\Default\\BackColor", PageDefaultBackColor);
				PageHotArrowColor = reader.GetColor(path + "Page\\Default\\Hot\\ArrowColor", PageHotArrowColor);
				PageHotFont = reader.GetFont(path + "Page\\Default\\Hot\\Font", Control.DefaultFont);
				PageHotForeColor = reader.GetColor(path + "Page\\Default\\Hot\\ForeColor", PageHotForeColor);
				PageHotBackColor = reader.GetColor(path + "Page\\Default\\Hot\\BackColor", PageHotBackColor);
				PagePressedArrowColor = reader.GetColor(path + "Page\\Default\\Pressed\\ArrowColor", PagePressedArrowColor);
				PagePressedFont = reader.GetFont(path + "Page\\Default\\Pressed\\Font", Control.DefaultFont);
				PagePressedForeColor = reader.GetColor(path + "Page\\Default\\Pressed\\ForeColor", PagePressedForeColor);
				PagePressedBackColor = reader.GetColor(path + "Page\\Default\\Pressed\\BackColor", PagePressedBackColor);

				// Special page
				SpecialBackColor = reader.GetColor(path + "Page\\Special\\BackColor", SpecialBackColor);
				SpecialBorderColor = reader.GetColor(path + "Page\\Special\\BorderColor", SpecialBorderColor);
				SpecialDefaultArrowColor = reader.GetColor(path + "Page\\Special\\Default\\ArrowColor", SpecialDefaultArrowColor);
				SpecialDefaultFont = reader.GetFont(path + "Page\\Special\\Default\\Font", Control.DefaultFont);
				SpecialDefaultForeColor = reader.GetColor(path + "Page\\Special\\Default\\ForeColor", SpecialDefaultForeColor);
				SpecialDefaultBackColor = reader.GetColor(path + "Page\\Special\\Default\\BackColor", SpecialDefaultBackColor);
				SpecialHotArrowColor = reader.GetColor(path + "Page\\Special\\Hot\\ArrowColor", SpecialHotArrowColor);
				SpecialHotFont = reader.GetFont(path + "Page\\Special\\Hot\\Font", Control.DefaultFont);
				SpecialHotForeColor = reader.GetColor(path + "Page\\Special\\Hot\\ForeColor", SpecialHotForeColor);
				SpecialHotBackColor = reader.GetColor(path + "Page\\Special\\Hot\\BackColor", SpecialHotBackColor);
				SpecialPressedArrowColor = reader.GetColor(path + "Page\\Special\\Pressed\\ArrowColor", SpecialPressedArrowColor);
				SpecialPressedFont = reader.GetFont(path + "Page\\Special\\Pressed\\Font", Control.DefaultFont);
				SpecialPressedForeColor = reader.GetColor(path + "Page\\Special\\Pressed\\ForeColor", SpecialPressedForeColor);
				SpecialPressedBackColor = reader.GetColor(path + "Page\\Special\\Pressed\\BackColor", SpecialPressedBackColor);

				// page backgrounds per type and state
				foreach (string pagesType in PagesTypes)
				{
					foreach (string pagesMode in PagesModes)
					{
						// Each of the six type and mode pairs gets a fresh style whose key looks
						// like "Special\\Hot", matching BuildStateKey; earlier entries are
						// replaced.
						NavBarElementStyle style = new NavBarElementStyle();
						style.Background = reader.GetBackground(path + "Page\\"
							+ pagesType + "\\" + pagesMode + "\\Background");
						StateBackgrounds[pagesType + "\\" + pagesMode] = style;
					}
				}
			}

			/// <summary>
			/// Sets all ten page, special-page and link fonts, including the disabled-link font.
			/// </summary>
			internal void SetAllFonts(Font font)
			{
				PageDefaultFont = font;
				PageHotFont = font;
				PagePressedFont = font;
				SpecialDefaultFont = font;
				SpecialHotFont = font;
				SpecialPressedFont = font;
				LinkDisabledFont = font;
				LinkFont = font;
				LinkHotFont = font;
				LinkPressedFont = font;
			}

			/// <summary>
			/// Sets nine fore colors; the disabled-link color keeps its theme value.
			/// </summary>
			internal void SetAllForeColors(Color color)
			{
				LinkForeColor = color;
				LinkHotForeColor = color;
				LinkPressedForeColor = color;
				PageDefaultForeColor = color;
				PageHotForeColor = color;
				PagePressedForeColor = color;
				SpecialDefaultForeColor = color;
				SpecialHotForeColor = color;
				SpecialPressedForeColor = color;
			}

			public Dictionary<string, NavBarElementStyle> StateBackgrounds { get; set; }
			public Color BackColor { get; set; }
			public Color LinkForeColor { get; set; }
			public Font LinkFont { get; set; }
			public Color LinkHotForeColor { get; set; }
			public Font LinkHotFont { get; set; }
			public Color LinkDisabledForeColor { get; set; }
			public Font LinkDisabledFont { get; set; }
			public Color LinkPressedForeColor { get; set; }
			public Font LinkPressedFont { get; set; }
			public ImageTintCache2 ExpandGlyph { get; set; }
			public ImageTintCache2 CollapseGlyph { get; set; }
			public Color PageBackColor { get; set; }
			public Color PageBorderColor { get; set; }
			public Color PageDefaultForeColor { get; set; }
			public Font PageDefaultFont { get; set; }
			public Color PageDefaultBackColor { get; set; }
			public Color PageDefaultArrowColor { get; set; }
			public Color PageHotArrowColor { get; set; }
			public Color PageHotForeColor { get; set; }
			public Font PageHotFont { get; set; }
			public Color PageHotBackColor { get; set; }
			public Color PagePressedForeColor { get; set; }
			public Font PagePressedFont { get; set; }
			public Color PagePressedBackColor { get; set; }
			public Color PagePressedArrowColor { get; set; }
			public Color SpecialBackColor { get; set; }
			public Color SpecialBorderColor { get; set; }
			public Color SpecialDefaultForeColor { get; set; }
			public Font SpecialDefaultFont { get; set; }
			public Color SpecialDefaultBackColor { get; set; }
			public Color SpecialDefaultArrowColor { get; set; }
			public Color SpecialHotArrowColor { get; set; }
			public Color SpecialHotForeColor { get; set; }
			public Font SpecialHotFont { get; set; }
			public Color SpecialHotBackColor { get; set; }
			public Color SpecialPressedForeColor { get; set; }
			public Font SpecialPressedFont { get; set; }
			public Color SpecialPressedBackColor { get; set; }
			public Color SpecialPressedArrowColor { get; set; }

			/// <summary>
			/// Builds keys in the StateBackgrounds format, with pressed taking priority over hot.
			/// (false,true,false) gives "Default\\Hot", (true,true,true) gives "Special\\Pressed",
			/// and (false,false,false) gives "Default\\Default".
			/// </summary>
			public string BuildStateKey(bool special, bool hot, bool pressed)
			{
				string key = string.Empty;
				if (special)
					key = "Special";
				else
					key = "Default";
				if (hot && !pressed)
					key += "\\Hot";
				if (pressed)
					key += "\\Pressed";
				if (!hot && !pressed)
					key += "\\Default";
				return key;
			}

			/// <summary>
			/// Chooses between the default and hot arrow colors of the page type; the pressed arrow
			/// colors are not consulted here.
			/// </summary>
			public Color GetArrowColor(bool hot, bool special)
			{
				if (special)
				{
					if (!hot)
						return SpecialDefaultArrowColor;
					return SpecialHotArrowColor;
				}
				if (!hot)
					return PageDefaultArrowColor;
				return PageHotArrowColor;
			}
		}
		#endregion

		#region class TopicBarControls
		/// <summary>
		/// Replaces the control collection so no child control can be added to the bar.
		/// </summary>
		private class TopicBarControls : ControlCollection
		{
			private C1TopicBar _owner;

			public TopicBarControls(C1TopicBar owner)
				: base(owner)
			{
				_owner = owner;
			}

			public override void Add(Control control)
			{
				// In the designer the user sees a message and the add is skipped instead of the
				// designer failing.
				if (_owner.DesignMode)
				{
					MessageBox.Show(Strings.TopicBarNotParent);
					return;
				}
				// At run time any attempt to add a child control throws NotSupportedException.
				throw new NotSupportedException(Strings.TopicBarNotParent);
			}
		}
		#endregion
	}
}
