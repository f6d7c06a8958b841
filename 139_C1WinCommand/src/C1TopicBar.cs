/*
 * Implements a scrollable WinForms control that paints a vertical stack of collapsible pages
 * (C1TopicPage) holding links, handing mouse, keyboard, paint and hit-test work to the pages in
 * Pages order. Its appearance follows one of two paths: a built-in VisualStyle drawn by the
 * renderer VisualStyleRenderer returns for VisualStyleBase, or a theme object given to
 * ThemeChanged whose values are read into the nested ThemeDescriptor and drawn by a
 * TopicBarRendererThemed. The fields _useThemes and _themedRenderer decide which path Renderer,
 * ResetLinkStyle/ResetPageStyle and the color and font change handlers take, so theme state has to
 * be set or cleared before the style properties are rebuilt. Layout is recomputed by RefreshBounds
 * after padding, font, size, scroll or style changes; it sets the scroll extent from the summed
 * page heights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.Command.Localization;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using C1.Win.Command.TopicBar;
using C1.Util.Win;


namespace C1.Win.Command
{
    /// <summary>
    /// The control class; its Controls collection refuses child controls, so content enters only
    /// through Pages, and arrow keys are handled in ProcessCmdKey once the control has focus.
    /// </summary>
    [
        DefaultEvent( "Click" ),
        ToolboxItem( false ),
        C1Description( "C1TopicBar", "Represents a collection of links or commands organized into various groups." )
    ]
    public class C1TopicBar : ScrollableControl, IC1ThemeControl, IC1ThemeControlEx, ISupportInitialize, IC1StyledControl
    {
        #region Theme helper

        /// <summary>
        /// Prefix of every theme key read by ThemeChanged and ThemeDescriptor, so a full key reads
        /// like "CalviNix\C1TopicBar\Page\Default\Hot\Font".
        /// </summary>
        internal const string sRoot = "CalviNix\\" + "C1TopicBar\\";

        /// <summary>
        /// True only while an applied theme resolves to VisualStyle.Custom; it gates Renderer, the
        /// themed branch of the style reset methods, and the pushes of BackColor, ForeColor and
        /// Font into _themeDescriptor.
        /// </summary>
        private bool _useThemes;
        /// <summary>
        /// Wrapper around the last theme object passed to ThemeChanged; ResetTheme sets it back to
        /// null.
        /// </summary>
        private CalviNixThemeProxy _themeProxy;

        /// <summary>
        /// Flat set of colors, fonts, glyphs and background brush helpers read from a theme;
        /// ThemeChanged hands it to TopicBarRendererThemed and to the visual style helper when it
        /// builds themed link and page styles. It owns the two glyphs and disposes them.
        /// </summary>
        internal class ThemeDescriptor : IDisposable
        {
            /// <summary>
            /// Every font starts as Control.DefaultFont and every color as Color.Empty until Load
            /// runs; BrushHelpers starts empty.
            /// </summary>
            internal ThemeDescriptor()
            {
                PageSpecialHotTitleFont = PageSpecialPressedTitleFont = PageSpecialTitleFont = PageSpecialHotTitleFont = PagePressedTitleFont = PageHotTitleFont = PageDefaultTitleFont = LinkDisabledFont = LinkHotFont = LinkPressedFont = LinkDefaultFont = Control.DefaultFont;

                // Load combines each of these two page states with each of the three caption
                // states, giving six brush keys such as "Default\Hot" or "Special\Pressed".
                _pageStates = new string[]{ "Default", "Special"};
                _captionStates = new string[] { "Default", "Hot", "Pressed" };

                BrushHelpers = new Dictionary<string, ThemeBrushHelper>();
            }

            readonly string[] _pageStates;
            readonly string[] _captionStates;

            /// <summary>
            /// Sets the same defaults as the parameterless constructor and then loads at once from
            /// the proxy under sRoot.
            /// </summary>
            internal ThemeDescriptor(CalviNixThemeProxy themeProxy)
            {
                string parent = sRoot;

                PageSpecialHotTitleFont = PageSpecialPressedTitleFont = PageSpecialTitleFont = PageSpecialHotTitleFont = PagePressedTitleFont = PageHotTitleFont = PageDefaultTitleFont = LinkDisabledFont = LinkHotFont = LinkPressedFont = LinkDefaultFont = Control.DefaultFont;

                _pageStates = new string[] { "Default", "Special" };
                _captionStates = new string[] { "Default", "Hot", "Pressed" };

                BrushHelpers = new Dictionary<string, ThemeBrushHelper>();

                this.Load(themeProxy, parent);
            }

            #region IDisposable Members

            /// <summary>
            /// Releases only the glyphs; the fonts and brush helpers are left alone.
            /// </summary>
            public void Dispose()
            {
                if (ExpandGlyph != null) ExpandGlyph.Dispose();
                if (CollapseGlyph != null) CollapseGlyph.Dispose();
            }

            #endregion

            /// <summary>
            /// Reads every value from keys under root. Colors pass their current value as the
            /// second argument of GetColor, while every font passes Control.DefaultFont to
            /// GetMergedFont, so fonts never start from a value set by SetFont. ThemeChanged calls
            /// it with sRoot after the proxy is assigned.
            /// </summary>
            internal void Load(CalviNixThemeProxy themeProxy, string root)
            {
                BackColor = themeProxy.GetColor(root + "BackColor", BackColor);
                LinkDefaultForeColor = themeProxy.GetColor(root + "Link\\Default\\ForeColor", LinkDefaultForeColor);
                LinkDefaultFont = themeProxy.GetMergedFont(root + "Link\\Default\\Font", Control.DefaultFont);
                LinkPressedForeColor = themeProxy.GetColor(root + "Link\\Pressed\\ForeColor", LinkPressedForeColor);
                LinkPressedFont = themeProxy.GetMergedFont(root + "Link\\Pressed\\Font", Control.DefaultFont);
                LinkHotForeColor = themeProxy.GetColor(root + "Link\\Hot\\ForeColor", LinkHotForeColor);
                LinkHotFont = themeProxy.GetMergedFont(root + "Link\\Hot\\Font", Control.DefaultFont);
                LinkDisabledForeColor = themeProxy.GetColor(root + "Link\\Disabled\\ForeColor", LinkDisabledForeColor);
                LinkDisabledFont = themeProxy.GetMergedFont(root + "Link\\Disabled\\Font", Control.DefaultFont);
                // The expand glyph is set only when the key exists and GetImage returns an image;
                // in both other cases the property becomes null rather than keeping a glyph from
                // an earlier load.
                string rootExpandGlyph = root + "Page\\ExpandGlyph";
                if (themeProxy.HasValue(rootExpandGlyph))
                {
                    System.Drawing.Image image = themeProxy.GetImage(rootExpandGlyph);
                    this.ExpandGlyph = image == null ? null : new ThemedGlyph(image);
                }
                else
                    this.ExpandGlyph = null;

                string rootCollapseGlyph = root + "Page\\CollapseGlyph";
                if (themeProxy.HasValue(rootCollapseGlyph))
                {
                    System.Drawing.Image image = themeProxy.GetImage(rootCollapseGlyph);
                    this.CollapseGlyph = (image == null) ? null : new ThemedGlyph(image);
                }
                else
                    this.CollapseGlyph = null;

                // Border and back color sit directly under Page\Default, while arrow color, font,
                // fore color and title back color are read per caption state under
                // Page\Default\Default, \Hot and \Pressed.
                PageDefaultBackColor = themeProxy.GetColor(root + "Page\\Default\\BackColor", PageDefaultBackColor);
                PageDefaultBorderColor = themeProxy.GetColor(root + "Page\\Default\\BorderColor", PageDefaultBorderColor);
                PageDefaultArrowColor = themeProxy.GetColor(root + "Page\\Default\\Default\\ArrowColor", PageDefaultArrowColor);
                PageDefaultTitleFont = themeProxy.GetMergedFont(root + "Page\\Default\\Default\\Font", Control.DefaultFont);
                PageDefaultTitleForeColor = themeProxy.GetColor(root + "Page\\Default\\Default\\ForeColor", PageDefaultTitleForeColor);
                PageDefaultTitleBackColor = themeProxy.GetColor(root + "Page\\Default\\Default\\BackColor", PageDefaultTitleBackColor);
                PageHotArrowColor = themeProxy.GetColor(root + "Page\\Default\\Hot\\ArrowColor", PageHotArrowColor);
                PageHotTitleFont = themeProxy.GetMergedFont(root + "Page\\Default\\Hot\\Font", Control.DefaultFont);
                PageHotTitleForeColor = themeProxy.GetColor(root + "Page\\Default\\Hot\\ForeColor", PageHotTitleForeColor);
                PageHotTitleBackColor = themeProxy.GetColor(root + "Page\\Default\\Hot\\BackColor", PageHotTitleBackColor);
                PagePressedArrowColor = themeProxy.GetColor(root + "Page\\Default\\Pressed\\ArrowColor", PagePressedArrowColor);
                PagePressedTitleFont = themeProxy.GetMergedFont(root + "Page\\Default\\Pressed\\Font", Control.DefaultFont);
                PagePressedTitleForeColor = themeProxy.GetColor(root + "Page\\Default\\Pressed\\ForeColor", PagePressedTitleForeColor);
                PagePressedTitleBackColor = themeProxy.GetColor(root + "Page\\Default\\Pressed\\BackColor", PagePressedTitleBackColor);

                // Special pages use the same key layout under Page\Special.
                PageSpecialBackColor = themeProxy.GetColor(root + "Page\\Special\\BackColor", PageSpecialBackColor);
                PageSpecialBorderColor = themeProxy.GetColor(root + "Page\\Special\\BorderColor", PageSpecialBorderColor);
                PageSpecialArrowColor = themeProxy.GetColor(root + "Page\\Special\\Default\\ArrowColor", PageSpecialArrowColor);
                PageSpecialTitleFont = themeProxy.GetMergedFont(root + "Page\\Special\\Default\\Font", Control.DefaultFont);
                PageSpecialTitleForeColor = themeProxy.GetColor(root + "Page\\Special\\Default\\ForeColor", PageSpecialTitleForeColor);
                PageSpecialTitleBackColor = themeProxy.GetColor(root + "Page\\Special\\Default\\BackColor", PageSpecialTitleBackColor);
                PageSpecialHotArrowColor = themeProxy.GetColor(root + "Page\\Special\\Hot\\ArrowColor", PageSpecialHotArrowColor);
                PageSpecialHotTitleFont = themeProxy.GetMergedFont(root + "Page\\Special\\Hot\\Font", Control.DefaultFont);
                PageSpecialHotTitleForeColor = themeProxy.GetColor(root + "Page\\Special\\Hot\\ForeColor", PageSpecialHotTitleForeColor);
                PageSpecialHotTitleBackColor = themeProxy.GetColor(root + "Page\\Special\\Hot\\BackColor", PageSpecialHotTitleBackColor);
                PageSpecialPressedArrowColor = themeProxy.GetColor(root + "Page\\Special\\Pressed\\ArrowColor", PageSpecialPressedArrowColor);
                PageSpecialPressedTitleFont = themeProxy.GetMergedFont(root + "Page\\Special\\Pressed\\Font", Control.DefaultFont);
                PageSpecialPressedTitleForeColor = themeProxy.GetColor(root + "Page\\Special\\Pressed\\ForeColor", PageSpecialPressedTitleForeColor);
                PageSpecialPressedTitleBackColor = themeProxy.GetColor(root + "Page\\Special\\Pressed\\BackColor", PageSpecialPressedTitleBackColor);

                // Creates one ThemeBrushHelper per page/caption pair. The dictionary key
                // "<page>\<caption>" has the same shape as the strings PageStateFromBool returns,
                // and the indexer overwrites an existing entry, so a reload replaces all six
                // helpers without throwing.
                foreach (string paegeState in _pageStates)
                {
                    foreach (string caption in _captionStates)
                    {
                        ThemeBrushHelper helper = new ThemeBrushHelper();
                        helper.ThemeBrush = themeProxy.CreateThemeBrush(root + "Page\\" + paegeState + "\\" + caption + "\\Background");
                        this.BrushHelpers[paegeState + "\\" + caption] = helper;
                    }
                }
            }

            /// <summary>
            /// Called from OnFontChanged while themed; it puts the control font on every title and
            /// link font, so theme fonts are replaced until the next Load.
            /// </summary>
            internal void SetFont(System.Drawing.Font value)
            {
                PageDefaultTitleFont = value;
                PageHotTitleFont = value;
                PagePressedTitleFont = value;
                PageSpecialTitleFont = value;
                PageSpecialHotTitleFont = value;
                PageSpecialPressedTitleFont = value;
                LinkDisabledFont = value;
                LinkDefaultFont = value;
                LinkHotFont = value;
                LinkPressedFont = value;
            }

            /// <summary>
            /// Called from OnForeColorChanged while themed; it sets every link and title fore color
            /// to one value, but LinkDisabledForeColor is not among them and keeps its loaded
            /// value.
            /// </summary>
            internal void SetForeColor(System.Drawing.Color value)
            {
                LinkDefaultForeColor = value;
                LinkHotForeColor = value;
                LinkPressedForeColor = value;
                PageDefaultTitleForeColor = value;
                PageHotTitleForeColor = value;
                PagePressedTitleForeColor = value;
                PageSpecialTitleForeColor = value;
                PageSpecialHotTitleForeColor = value;
                PageSpecialPressedTitleForeColor = value;
            }

            #region Brushes

            /// <summary>
            /// Keyed by "&lt;pageState&gt;\&lt;captionState&gt;", for example "Special\Hot"; filled
            /// only by Load.
            /// </summary>
            public System.Collections.Generic.Dictionary<string, ThemeBrushHelper> BrushHelpers
            {
                get;
                set;
            }

            #endregion
            #region Color & Fonts

            /// <summary>
            /// Updated from the control's BackColor by OnBackColorChanged while _useThemes is true.
            /// </summary>
            public System.Drawing.Color BackColor
            {
                get;
                set;
            }
            public System.Drawing.Color LinkDefaultForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font LinkDefaultFont
            {
                get;
                set;
            }
            public System.Drawing.Color LinkHotForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font LinkHotFont
            {
                get;
                set;
            }
            public System.Drawing.Color LinkDisabledForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font LinkDisabledFont
            {
                get;
                set;
            }
            public System.Drawing.Color LinkPressedForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font LinkPressedFont
            {
                get;
                set;
            }
            /// <summary>
            /// Owned by the descriptor and disposed in Dispose, together with CollapseGlyph.
            /// </summary>
            public ThemedGlyph ExpandGlyph
            {
                get;
                set;
            }
            public ThemedGlyph CollapseGlyph
            {
                get;
                set;
            }
            public System.Drawing.Color PageDefaultBackColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageDefaultBorderColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageDefaultTitleForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font PageDefaultTitleFont
            {
                get;
                set;
            }
            public System.Drawing.Color PageDefaultTitleBackColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageDefaultArrowColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageHotArrowColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageHotTitleForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font PageHotTitleFont
            {
                get;
                set;
            }
            public System.Drawing.Color PageHotTitleBackColor
            {
                get;
                set;
            }
            public System.Drawing.Color PagePressedTitleForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font PagePressedTitleFont
            {
                get;
                set;
            }
            public System.Drawing.Color PagePressedTitleBackColor
            {
                get;
                set;
            }
            public System.Drawing.Color PagePressedArrowColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialBackColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialBorderColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialTitleForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font PageSpecialTitleFont
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialTitleBackColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialArrowColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialHotArrowColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialHotTitleForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font PageSpecialHotTitleFont
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialHotTitleBackColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialPressedTitleForeColor
            {
                get;
                set;
            }
            public System.Drawing.Font PageSpecialPressedTitleFont
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialPressedTitleBackColor
            {
                get;
                set;
            }
            public System.Drawing.Color PageSpecialPressedArrowColor
            {
                get;
                set;
            }
            #endregion

            /// <summary>
            /// Builds a brush key in the same form Load uses. Pressed wins over hot: (false, true,
            /// true) gives "Default\Pressed", (true, true, false) gives "Special\Hot", and (false,
            /// false, false) gives "Default\Default". The three suffix tests exclude one another,
            /// so exactly one suffix is appended for any input.
            /// </summary>
            public string PageStateFromBool(bool special, bool hot, bool pressed)
            {
                string page = string.Empty;
                if (special)
                    page = "Special";
                else
                    page = "Default";

                if (hot && !pressed)
                    page += "\\Hot";

                if (pressed)
                    page += "\\Pressed";

                if (!hot && !pressed)
                    page += "\\Default";

                return page;
            }

            /// <summary>
            /// Only hot and not-hot are told apart here; the pressed arrow colors are not returned.
            /// For example hot = true, special = false returns PageHotArrowColor.
            /// </summary>
            public System.Drawing.Color GetPageArrowColor(bool hot, bool special)
            {
                if (special)
                {
                    if (!hot)
                        return PageSpecialArrowColor;
                    else
                        return PageSpecialHotArrowColor;
                }
                else
                {
                    if (!hot)
                        return PageDefaultArrowColor;
                    else
                        return PageHotArrowColor;
                }
            }
        }

        /// <summary>
        /// One descriptor per control, reloaded in place by ThemeChanged rather than replaced; it
        /// is filled with defaults until a themed theme is applied.
        /// </summary>
        private ThemeDescriptor _themeDescriptor = new ThemeDescriptor();

        /// <summary>
        /// Explicit interface members that expose the current theme state to the theme
        /// infrastructure.
        /// </summary>
        bool IC1ThemeControlEx.UseTheme
        {
            get { return _useThemes; }
        }

        CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get { return _themeProxy; }
        }

        /// <summary>
        /// A null theme clears theme state and returns to Control.DefaultFont and Office2010Blue. A
        /// non-null theme is read for its VisualStyle key: Custom makes the theme drive padding,
        /// colors, renderer and styles, while any other value only selects that built-in style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            if (theme == null)
            {
                this.ResetTheme();
                this.Font = Control.DefaultFont;
                this.VisualStyle = C1.Win.Command.VisualStyle.Office2010Blue;
            }
            else
            {
                // Going through a non-Custom style first resets the style properties to a known
                // baseline; because that setter also calls ResetTheme, the new proxy has to be
                // created afterwards or it would be cleared again.
                this.SafeVisualStyleChanged(VisualStyle.Office2010Blue);
                _themeProxy = new CalviNixThemeProxy(theme);

                // A theme without a VisualStyle key counts as Custom and is applied fully.
                VisualStyle visualStyle = this._themeProxy.GetEnum<VisualStyle>(sRoot + "VisualStyle", VisualStyle.Custom);
                if (visualStyle == C1.Win.Command.VisualStyle.Custom)
                {
                    // The flag is set before BackColor is assigned below so that
                    // OnBackColorChanged copies the themed color into _themeDescriptor.
                    this._useThemes = true;

                    // Padding keys hold one integer applied to all four sides, e.g. 8 gives
                    // Padding(8, 8, 8, 8).
                    if (_themeProxy.HasValue(sRoot + "Padding"))
                        this.Padding = new System.Windows.Forms.Padding(this._themeProxy.GetInt(sRoot + "Padding"));

                    if (_themeProxy.HasValue(sRoot + "BackColor"))
                        this.BackColor = this._themeProxy.GetColor(sRoot + "BackColor");

                    if (_themeProxy.HasValue(sRoot + "Page\\Padding"))
                        this.PagePadding = new System.Windows.Forms.Padding(this._themeProxy.GetInt(sRoot + "Page\\Padding"));

                    if (_themeProxy.HasValue(sRoot + "Page\\Offset"))
                        this.PageOffset = this._themeProxy.GetInt(sRoot + "Page\\Offset");

                    // The Custom value does not make the VisualStyle setter call ResetTheme, so
                    // the flag and proxy set above survive this switch.
                    this.SafeVisualStyleChanged(C1.Win.Command.VisualStyle.Custom);

                    // The descriptor is loaded before the renderer is built from it, and both
                    // exist before the two resets run, so those resets take their themed branch.
                    this._themeDescriptor.Load(this._themeProxy, sRoot);
                    this._themedRenderer = new TopicBarRendererThemed(this._themeDescriptor);

                    this.ResetLinkStyle();
                    this.ResetPageStyle();
                }
                else
                {
                    // The theme names a built-in style: theme state is dropped and the setter
                    // resets the style properties for that style.
                    this.ResetTheme();
                    this.VisualStyle = visualStyle;
                }
            }
            ((IC1StyledControl)this).RecreateStyleDescriptor();
            this.Invalidate();
        }

        /// <summary>
        /// The VisualStyle setter clears BackgroundImage through ResetStyleProperties for any
        /// non-Custom value; this keeps the image across the change by saving and restoring it.
        /// </summary>
        private void SafeVisualStyleChanged(VisualStyle vs)
        {
            Image backgr = this.BackgroundImage;
            this.VisualStyle = vs;
            this.BackgroundImage = backgr;
        }

        /// <summary>
        /// With _themedRenderer null, Renderer and the style resets fall back to the built-in path
        /// for VisualStyleBase; values already loaded into _themeDescriptor stay in place.
        /// </summary>
        private void ResetTheme()
        {
            this._themeProxy = null;
            _useThemes = false;
            this._themedRenderer = null;
        }


        #endregion

        private bool _showToolTips = true;
        private bool _showInvisibleItems = true;
        private LookAndFeelEnum _lookAndFeel = LookAndFeelEnum.Office2010;
        private HorizontalAlignment _align;
        /// <summary>
        /// Returned by DefaultPadding: 15 pixels on every side.
        /// </summary>
        private Padding _defaultPadding = new Padding( 15 );
        /// <summary>
        /// Baseline for ShouldSerializePagePadding and ResetPagePadding: 10 pixels on every side.
        /// </summary>
        private Padding _defaultPagePadding = new Padding( 10 );
        private Padding _pagePadding = new Padding( 10 );
        private int _pageOffset = 15;
        private ImageList _imageList;
        private C1TopicPageCollection _pages;
        private bool _suspendAnimating;
        private ToolTip _toolTip;

        private VisualStyleDescriptor _styleDescriptor;
        private AmbientPropertyMonitor _ambientVisualStyleMonitor;
        private System.Reflection.Assembly _callingAssembly = System.Reflection.Assembly.GetCallingAssembly();

        /// <summary>
        /// Last value assigned to VisualStyle; the getter reports Custom instead while _useThemes
        /// is true.
        /// </summary>
        private VisualStyle _visualStyle = VisualStyle.System;
        /// <summary>
        /// Selects the built-in renderer and the link/page styles; a Custom VisualStyle leaves it
        /// unchanged, so custom colors still draw on the last built-in style.
        /// </summary>
        private VisualStyle _visualStyleBase = VisualStyle.System;
        /// <summary>
        /// int.MaxValue on both axes marks the pointer as outside; ClientRectangle never contains
        /// that point, so the parameterless HitTest then returns None.
        /// </summary>
        private Point _mousePos = new Point( int.MaxValue, int.MaxValue );
        private StringFormat _titleStringFormat;

        private C1AnimationEnum _animation;

        /// <summary>
        /// Design-time selection (a page or a link); OnMouseUp clears it before asking the pages.
        /// </summary>
        private object _selected;
        private Cursor _controlCursor = Cursors.Default;
        /// <summary>
        /// Page or link under the pointer at design time, set by CheckMouseMove and read by HotPage
        /// and HotLink.
        /// </summary>
        private object _hotArea;
        private TopicBarVisualStyleHelper _visualStyleHelper = new C1.Win.Command.TopicBar.TopicBarVisualStyleHelper();
        private TopicBarRenderer _themedRenderer;
        private TopicBarStyle _linkStyle;
        private TopicBarPagesStyle _pageStyle;
        private C1TopicPage _currentPage;
        private bool _showFocus;
        private AnimationService _animationService;

        /// <summary>
        /// Backing delegate for the VisualStyleChanged event accessors.
        /// </summary>
        private EventHandler _visualStyleChangedEvent;

        /// <summary>
        /// Initialization brackets do nothing; properties take effect as they are set.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        #region Construction

        /// <summary>
        /// Creates a new instance of the C1TopicBar control.
        /// </summary>
        public C1TopicBar()
        {
            ProviderInfo.Validate(typeof(C1TopicBar), this);

            InitInternal();
        }

        /// <summary>
        /// Creates a new instance of the C1TopicBar control.
        /// </summary>
        /// <param name="imageList">ImageList that contains the images to display next to the menu text.</param>
        public C1TopicBar( ImageList imageList ) : this()
        {
            // Assigned to the field directly, so unlike the ImageList setter this attaches no
            // Disposed handler and does not invalidate.
            _imageList = imageList;
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new TopicBarAccessibleObject( this );
        }

        /// <summary>
        /// Builds the tooltip inactive, sets painting styles, creates the ambient VisualStyle
        /// monitor and the style descriptor, then the title format, the page collection and the
        /// animation service.
        /// </summary>
        private void InitInternal()
        {
            _toolTip = new ToolTip();
            _toolTip.Active = false;

            // The control paints everything itself with double buffering and redraws on resize; it
            // is selectable but not a container, so it takes focus for the arrow-key handling in
            // ProcessCmdKey.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ContainerControl, false);
            this.SetStyle(ControlStyles.Selectable, true);

            _ambientVisualStyleMonitor = new AmbientPropertyMonitor(this, "VisualStyle");
            ((IC1StyledControl)this).RecreateStyleDescriptor();

            this.AutoScroll = true;

            // The control's own StringFormat, which RefreshStringFlags later changes; titles do
            // not wrap and long ones end in an ellipsis.
            _titleStringFormat = StringFormat.GenericDefault.Clone() as StringFormat;
            _titleStringFormat.FormatFlags = StringFormatFlags.NoWrap;
            _titleStringFormat.Trimming = StringTrimming.EllipsisCharacter;

            _animation = C1AnimationEnum.System;

            _pages = new C1TopicPageCollection( this );

            _animationService = new AnimationService( this );
        }

        /// <summary>
        /// Disposes and nulls each owned helper; the image list is only unhooked, not disposed.
        /// Unsubscribing with a new delegate instance works because delegate equality compares
        /// target and method.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // session finished against the ambient root object:
                if( _ambientVisualStyleMonitor != null )
                {
                    _ambientVisualStyleMonitor.Dispose();
                    _ambientVisualStyleMonitor = null;
                }

                if (_animationService != null)
                {
                    _animationService.Dispose();
                    _animationService = null;
                }

                if( _styleDescriptor != null )
                {
                    _styleDescriptor.Dispose();
                }
                _styleDescriptor = null;

                if( _imageList != null )
                    _imageList.Disposed -= new EventHandler( DetachImageList );

                if( _toolTip != null )
                {
                    // The tooltip has its delay zeroed and all tips removed before being disposed.
                    _toolTip.AutomaticDelay = 0;
                    _toolTip.RemoveAll();
                    _toolTip.Dispose();
                    _toolTip = null;
                }
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the look and feel of this topic bar.
        /// </summary>
        [
            C1Category( "Appearance" ),
            C1Description( "C1TopicBar.LookAndFeel", "Gets or sets the look and feel of this topic bar." ),
            EditorBrowsable( EditorBrowsableState.Never ),
            DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
            Obsolete("Use VisualStyle instead."),
            Browsable(false)
        ]
        public LookAndFeelEnum LookAndFeel
        {
            // Only stores the value; ResetStyleProperties overwrites it from VisualStyleBase
            // whenever a non-Custom VisualStyle is applied.
            get
            {
                return _lookAndFeel;
            }
            set
            {
                _lookAndFeel = value;
            }
        }
        /// <summary>
        /// Gets or sets the alignment of page title bars.
        /// </summary>
        [
            C1Category( "Appearance" ),
            C1Description( "C1TopicBar.Align", "Gets or sets the alignment of page title bars." ),
            DefaultValue( HorizontalAlignment.Left )
        ]
        public HorizontalAlignment Align
        {
            // A change recomputes title alignment through AlignInternal, which swaps Left and
            // Right under RightToLeft.Yes.
            get { return _align; }
            set
            {
                if( _align != value )
                {
                    _align = value;
                    this.RefreshStringFlags();

                    this.Invalidate();
                    
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to use animation when collapsing/expanding pages.
        /// </summary>
        [
            C1Category( "Behavior" ),
            C1Description( "C1TopicBar.Animation", "Gets or sets the value indicating whether to use animation when collapsing/expanding pages." ),
            DefaultValue( C1AnimationEnum.System )
        ]
        public C1AnimationEnum Animation
        {
            // Read by Animate together with the system combo box animation setting.
            get { return _animation; }
            set { _animation = value; }
        }

        /// <summary>
        /// Gets or sets the ImageList that contains the images shown on page title bars.
        /// </summary>
        [
            C1Category( "Appearance" ),
            C1Description( "C1TopicBar.ImageList", "Gets or sets the ImageList that contains the images shown on page title bars." )
        ]
        public ImageList ImageList
        {
            // Moves the Disposed handler from the old list to the new one, so disposing the
            // assigned list clears the field through DetachImageList.
            get { return _imageList; }
            set
            {
                if( _imageList == value ) return;

                EventHandler handler = new EventHandler( this.DetachImageList );
                if( _imageList != null )
                    _imageList.Disposed -= handler;

                _imageList = value;

                if( _imageList != null )
                    _imageList.Disposed += handler;

                this.Invalidate();
            }
        }
        /// <summary>
        /// Designer hooks: the list is serialized only when set; ResetImageList clears the field
        /// without detaching the handler or repainting.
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
        [
            C1Category( "Appearance" ),
            C1Description( "C1TopicBar.PagePadding", "Gets or sets the padding between a page border and a link." )
        ]
        public Padding PagePadding
        {
            // Goes through OnPaddingChanged, so a change re-lays out and repaints the pages like a
            // Padding change.
            get { return _pagePadding; }
            set
            {
                if( _pagePadding != value )
                {
                    _pagePadding = value;
                    this.OnPaddingChanged( EventArgs.Empty );
                }
            }
        }
        /// <summary>
        /// Serialized only when it differs from the 10-pixel default.
        /// </summary>
        private bool ShouldSerializePagePadding()
        {
            return ( PagePadding.Equals( _defaultPagePadding ) == false );
        }
        private void ResetPagePadding()
        {
            PagePadding = _defaultPagePadding;
        }
        /// <summary>
        /// Gets or sets the space between pages.
        /// </summary>
        [
            C1Category( "Appearance" ),
            C1Description( "C1TopicBar.PageOffset", "Gets or sets the space between pages." ),
            DefaultValue( 15 )
        ]
        public int PageOffset
        {
            // Space added between pages in GetControlHeight; a change re-lays out through
            // OnPaddingChanged.
            get { return _pageOffset; }
            set
            {
                if( _pageOffset != value )
                {
                    _pageOffset = value;
                    this.OnPaddingChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Gets the collection of topic bar pages.
        /// </summary>
        [
            C1Category( "Behavior" ),
            C1Description( "C1TopicBar.Pages", "Gets the collection of topic bar pages." ),
            DesignerSerializationVisibility( DesignerSerializationVisibility.Content )
        ]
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
        [
            C1Category( "Behavior" ),
            C1Description( "C1TopicBar.ShowToolTips", "Gets or sets a value indicating whether tool tip is shown when the mouse is over the page title bar." ),
            DefaultValue( true )
        ]
        public bool ShowToolTips
        {
            // The tooltip is switched on or off immediately; OnHoverStateChange later turns it on
            // only while hovering and while this flag is true.
            get { return _showToolTips; }
            set
            {
                _showToolTips = value;
                _toolTip.Active = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether invisible pages and links are shown at design time.
        /// </summary>
        [
        C1Category("Layout"),
        C1Description("C1TopicBar.ShowInvisibleItems", "Gets or sets the value indicating whether invisible pages and links are shown at design time."),
        DefaultValue(true)
        ]
        public bool ShowInvisibleItems
        {
            // Layout and repaint happen only in design mode; at run time the new value is just
            // stored.
            get { return _showInvisibleItems; }
            set
            {
                _showInvisibleItems = value;
                if( this.DesignMode )
                {
                    this.RefreshBounds();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the style of the links on pages.
        /// </summary>
        [
            C1Category( "Appearance" ),
            C1Description( "C1TopicBar.LinkStyle", "Gets the style of the links on pages." ),
            DesignerSerializationVisibility( DesignerSerializationVisibility.Content )
        ]
        public TopicBarStyle LinkStyle
        {
            // Built lazily by ResetLinkStyle on first read, so the getter never returns null.
            get
            {
                if( _linkStyle == null ) this.ResetLinkStyle();
                return _linkStyle;
            }
        }

        /// <summary>
        /// Also used by OnLinkStyleChanged to decide whether a user customization turns the control
        /// to Custom.
        /// </summary>
        protected bool ShouldSerializeLinkStyle()
        {
            return LinkStyle.ShouldSerializeNormalPage() || LinkStyle.ShouldSerializeSpecialPage();
        }
        /// <summary>
        /// Builds a new style from the helper, using the themed overload only when both _useThemes
        /// and _themedRenderer are set. The change event fires only when an earlier style exists
        /// and differs, so the first call is silent. The event runs before _linkStyle is replaced,
        /// so handlers and the ShouldSerializeLinkStyle check inside OnLinkStyleChanged still see
        /// the old style.
        /// </summary>
        public void ResetLinkStyle()
        {
            TopicBarStyle newLinkStyle = this._visualStyleHelper.GetLinkStyle(this);
            if (this._useThemes && this._themedRenderer != null)
                newLinkStyle = this._visualStyleHelper.GetLinkStyle(this, this._themeDescriptor);

            if (this._linkStyle != null && !newLinkStyle.Equals(this._linkStyle))
                this.OnLinkStyleChanged(EventArgs.Empty);

            this._linkStyle = newLinkStyle;
        }
        /// <summary>
        /// Same as ResetLinkStyle, except that a differing new style is passed the old one through
        /// UpdateStyle before the event; it runs from the VisualStyleBase setter.
        /// </summary>
        internal void UpdateLinkStyle()
        {
            TopicBarStyle newLinkStyle = this._visualStyleHelper.GetLinkStyle(this);
            if (this._useThemes && this._themedRenderer != null)
                newLinkStyle = this._visualStyleHelper.GetLinkStyle(this, this._themeDescriptor);

            if (this._linkStyle != null && !newLinkStyle.Equals(this._linkStyle))
            {
                newLinkStyle.UpdateStyle(this._linkStyle);
                this.OnLinkStyleChanged(EventArgs.Empty);
            }

            this._linkStyle = newLinkStyle;
        }

        /// <summary>
        /// Gets the style of the pages.
        /// </summary>
        [
            C1Category( "Appearance" ),
            C1Description( "C1TopicBar.PageStyle", "Gets the style of the pages."),
            DesignerSerializationVisibility( DesignerSerializationVisibility.Content )
        ]
        public TopicBarPagesStyle PageStyle
        {
            // Built lazily by ResetPageStyle on first read, so the getter never returns null.
            get
            {
                if( _pageStyle == null ) this.ResetPageStyle();
                return _pageStyle;
            }
        }

        protected bool ShouldSerializePageStyle()
        {
            return PageStyle.ShouldSerializeNormalPage() || PageStyle.ShouldSerializeSpecialPage();
        }

        /// <summary>
        /// Mirrors ResetLinkStyle for pages: themed overload only with flag and renderer set, event
        /// only when an earlier style differs, and the field replaced after the event.
        /// </summary>
        public void ResetPageStyle()
        {
            TopicBarPagesStyle newPageStyle = this._visualStyleHelper.GetPageStyle(this);
            if (this._useThemes && this._themedRenderer != null)
                newPageStyle = this._visualStyleHelper.GetPageStyle(this, this._themeDescriptor);

            if (this._pageStyle != null && !newPageStyle.Equals(this._pageStyle))
                this.OnPageStyleChanged(EventArgs.Empty); 

            this._pageStyle = newPageStyle;
        }
        /// <summary>
        /// Mirrors UpdateLinkStyle for pages; called from the VisualStyleBase setter.
        /// </summary>
        internal void UpdatePageStyle()
        {
            TopicBarPagesStyle newPageStyle = this._visualStyleHelper.GetPageStyle(this);
            if (this._useThemes && this._themedRenderer != null)
                newPageStyle = this._visualStyleHelper.GetPageStyle(this, this._themeDescriptor);

            if (this._pageStyle != null && !newPageStyle.Equals(this._pageStyle))
            {
                newPageStyle.UpdateStyle(this._pageStyle);
                this.OnPageStyleChanged(EventArgs.Empty);
            }

            this._pageStyle = newPageStyle;
        }

        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
        [
            C1Category( "Appearance" ),
            C1Description( "Common.VisualStyle", "Gets or sets the visual style of the control." ),
            EditorBrowsable( EditorBrowsableState.Always )
        ]
        public VisualStyle VisualStyle
        {
            // Reports Custom while a theme is applied, whatever _visualStyle holds.
            get
            {
                if (_useThemes == true)
                    return VisualStyle.Custom;
                return this._visualStyle;
            }
            // raiseEvent compares with the stored field, not the getter, so a themed control set
            // to Custom raises the event when the field held another style. Any non-Custom value
            // drops the theme, moves VisualStyleBase (which updates link and page styles) and
            // resets colors, styles and background image; Custom only stores the value and
            // rebuilds the descriptor.
            set
            {
                bool raiseEvent = this._visualStyle != value;
                this._visualStyle = value;

                // backward compatibility- in case someone desides to set the VisualStyle value explicitly
                // this should force using theme based render mechanics:
                if (value != VisualStyle.Custom)
                {
                    this.ResetTheme();

                    this.VisualStyleBase = value;
                    this.ResetStyleProperties();
                }

                ((IC1StyledControl)this).RecreateStyleDescriptor();

                if (raiseEvent == true)
                    this.OnVisualStyleChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Not serialized while themed or while the value comes from the ambient holder; otherwise
        /// only when it is not System.
        /// </summary>
        protected bool ShouldSerializeVisualStyle()
        {
            if (_useThemes == true)
                return false;

            if (_ambientVisualStyleMonitor.IsValueAmbient)
                return false;

            return (this.VisualStyle != C1.Win.Command.VisualStyle.System);
        }
        /// <summary>
        /// Same rule as VisualStyle but without the ambient check.
        /// </summary>
        protected bool ShouldSerializeVisualStyleBase()
        {
            if (_useThemes == true)
                return false;

            return (VisualStyleBase != C1.Win.Command.VisualStyle.System);
        }
        /// <summary>
        /// The theme is always dropped; an ambient value stops the reset there. Otherwise
        /// properties are reset, System is applied, and the monitor resets its own value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetVisualStyle()
        {
            ResetTheme();

            if (_ambientVisualStyleMonitor.IsValueAmbient)
                return;

            ResetStyleProperties();
            this.VisualStyle = Command.VisualStyle.System;
            _ambientVisualStyleMonitor.ResetValue();
        }

        /// <summary>
        /// LookAndFeel is derived last from _visualStyleBase, so callers set VisualStyleBase first,
        /// as the VisualStyle setter does.
        /// </summary>
        private void ResetStyleProperties()
        {
            this.ResetBackColor();
            this.ResetForeColor();
            this.ResetLinkStyle();
            this.ResetPageStyle();
            this.BackgroundImage = null;
            _lookAndFeel = VisualStyleRenderer.GetLookAndFeel(_visualStyleBase);
        }
        /// <summary>
        /// Gets or sets a value indicating whether pages and links should display focus rectangles.
        /// 
        /// </summary>
        [
            C1Category( "Appearance" ),
            C1Description( "C1TopicBar.ShowFocus", "Gets or sets a value indicating whether pages and links should display focus rectangles." ),
            DefaultValue( false )
        ]
        public bool ShowFocus
        {
            // Stored only; it is read through ShowFocusCues when the control paints.
            get
            {
                return _showFocus;
            }
            set
            {
                _showFocus = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns C1TopicBarHitTestInfo object that contains information about specified point on the C1TopicBar control.
        /// </summary>
        public C1TopicBarHitTestInfo HitTest()
        {
            // Tests the last pointer position; after OnMouseLeave that position is the sentinel
            // and the result is None.
            return this.HitTest( _mousePos );
        }

        /// <summary>
        /// Returns C1TopicBarHitTestInfo object that contains information about specified point on the C1TopicBar control.
        /// </summary>
        /// <param name="x">The X coordinate to test</param>
        /// <param name="y">The Y coordinate to test</param>
        public C1TopicBarHitTestInfo HitTest( int x, int y )
        {
            return this.HitTest( new Point( x, y ) );
        }

        /// <summary>
        /// Returns C1TopicBarHitTestInfo object that contains information about specified query point in the C1TopicBar control.
        /// </summary>
        /// <param name="p">The query point to test</param>
        public C1TopicBarHitTestInfo HitTest( Point p )
        {
            // first of all we check out if hit is in C1TopicBar:
            if( this.ClientRectangle.Contains( p ) == false )
                // returning "none" state:
                return new C1TopicBarHitTestInfo( C1TopicBarHitTestTypeEnum.None, null, null );

            // need to subtract the scroll position
            p = Point.Subtract( p, new Size( this.AutoScrollPosition ) );

            foreach( C1TopicPage page in this.Pages )
            {
                // return child's hit result:
                // it  can be "none", "empty" or some elements hit inside of C1TopicPage
                C1TopicBarHitTestInfo result = page.HitTest( p );
                if( result.Type != C1TopicBarHitTestTypeEnum.None )
                {
                    // if not "none" then we have actual result - return it:
                    return result;
                }
            }
            // returning "empty" - means that we have hit inside of C1TopicBar:
            return new C1TopicBarHitTestInfo( C1TopicBarHitTestTypeEnum.Empty, null, null );
        }
        /// <summary>
        /// Collapses all the pages.
        /// </summary>
        public void CollapseAll()
        {
            // The flag makes Animate false, so each page changes without animation; it is cleared
            // once every page has been handled.
            _suspendAnimating = true;
            foreach( C1TopicPage page in this.Pages )
                page.Collapse();
            _suspendAnimating = false;
        }
        /// <summary>
        /// Expands all the pages.
        /// </summary>
        public void ExpandAll()
        {
            _suspendAnimating = true;
            foreach( C1TopicPage page in this.Pages )
                page.Expand();
            _suspendAnimating = false;
        }

        /// <summary>
        /// Returns C1TopicPage with specified text.
        /// </summary>
        /// <param name="text">page text</param>
        public C1TopicPage FindPage( string text )
        {
            // String.CompareTo is a culture-sensitive, case-sensitive comparison; the first page
            // in order that matches is returned, or null.
            foreach( C1TopicPage page in this.Pages )
                if( page.Text.CompareTo( text ) == 0 )
                    return page;
            return null;
        }

        /// <summary>
        /// Returns C1TopicPage with specified tag.
        /// </summary>
        /// <param name="value">page tag</param>
        public C1TopicPage FindPageByTag(object value)
        {
            // The tag is converted to a string and compared with Equals, so only string values can
            // match: a tag of 5 matches "5" but not the integer 5.
            foreach (C1TopicPage page in this.Pages)
                if (Convert.ToString(page.Tag).Equals(value))
                    return page;
            return null;
        }

        /// <summary>
        /// Returns C1TopicLink with specified tag.
        /// </summary>
        /// <param name="value">link tag</param>
        public C1TopicLink FindLinkByTag(object value)
        {
            // Each page searches its own links; the first page with a match decides the result.
            foreach (C1TopicPage page in this.Pages)
            {
                C1TopicLink link = page.FindLinkByTag(value);
                if (link != null)
                    return link;
            }
            return null;
        }

        /// <summary>
        /// Returns index of C1TopicPage with specified text.
        /// </summary>
        /// <param name="text">page text.</param>
        public int FindPageIndex( string text )
        {
            // Returns the matching page's Index property, or -1 when no page title matches.
            foreach( C1TopicPage page in this.Pages )
                if( page.Text.CompareTo( text ) == 0 )
                    return page.Index;

            return -1;
        }

        /// <summary>
        /// Returns C1TopicLink in the top topic bar with the specified text.
        /// </summary>
        /// <param name="text">text contained the link.</param>
        public C1TopicLink FindLink( string text )
        {
            // Pages are searched in order and the first link found is returned, or null.
            foreach( C1TopicPage page in this.Pages )
            {
                C1TopicLink link = page.FindLink( text );
                if( link != null )
                    return link;
            }
            return null;
        }

        #endregion

        #region Public Events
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
        public event EventHandler VisualStyleChanged
        {
            add
            {
                _visualStyleChangedEvent += value;
            }
            remove
            {
                _visualStyleChangedEvent -= value;
            }
        }

        /// <summary>
        /// Raises the event through the backing delegate kept by the custom accessors.
        /// </summary>
        protected virtual void OnVisualStyleChanged( EventArgs e )
        {
            if( _visualStyleChangedEvent != null )
                _visualStyleChangedEvent( this, e );
        }
        #endregion

        /// <summary>
        /// Hidden from the designer; changes still flow to OnForeColorChanged, which may switch the
        /// control to Custom.
        /// </summary>
        [
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Browsable(false)
        ]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Browsable(false)
        ]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// The setter ignores its value and always keeps scrolling on, because layout depends on
        /// the AutoScrollMinSize set by RefreshBounds.
        /// </summary>
        [
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Browsable(false)
        ]
        public override bool AutoScroll
        {
            get
            {
                return base.AutoScroll;
            }
            set
            {
                base.AutoScroll = true;
            }
        }

        /// <summary>
        /// This and the following members only hide inherited properties and events from the
        /// designer and editor, forwarding to the base class unchanged.
        /// </summary>
        [
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Bindable( BindableSupport.No ),
        Browsable(false)
        ]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Browsable(false)
        ]
        public override bool AllowDrop
        {
            get
            {
                return base.AllowDrop;
            }
            set
            {
                base.AllowDrop = value;
            }
        }

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Browsable(false)
        ]
        public new bool UseWaitCursor
        {
            get
            {
                return base.UseWaitCursor;
            }
            set
            {
                base.UseWaitCursor = value;
            }
        }

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Browsable(false)
        ]
        public new bool CausesValidation
        {
            get
            {
                return base.CausesValidation;
            }
            set
            {
                base.CausesValidation = value;
            }
        }

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
        public new event EventHandler ImeModeChanged
        {
            add
            {
                base.ImeModeChanged += value;
            }
            remove
            {
                base.ImeModeChanged -= value;
            }
        }

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Browsable(false)
        ]
        public new Padding Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
                base.Margin = value;
            }
        }

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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

        [
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable(false)
        ]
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
        #region Protected

        /// <summary>
        /// Focus rectangles follow ShowFocus instead of the system keyboard-cue setting.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get { return _showFocus; }
        }

        /// <summary>
        /// With no current page, focus moves to the first visible page so the arrow keys have a
        /// starting point.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if( this.CurrentPage == null )
            {
                this.CurrentPage = GetNextPage();
            }
            this.Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.Invalidate();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Arrow keys are handled here and always report handled, so they never reach KeyDown or
        /// base key processing; any other key goes to the base method.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if( keyData == Keys.Up )
            {
                // On a link, Up moves to the previous link, or back to the page title when there
                // is none (CurrentLink null).
                if( _currentPage != null && this.CurrentPage.CurrentLink != null )
                {
                    C1TopicLink prevLink = this.CurrentPage.GetPrevLink();
                    if( prevLink != null )
                    {
                        this.CurrentPage.CurrentLink = prevLink;
                        return true;
                    }
                    _currentPage.CurrentLink = null;

                    return true;
                }

                // On a title, Up moves to the previous visible page and, if it is expanded, to the
                // link GetPrevLink returns there.
                C1TopicPage prevPage = GetPrevPage();
                if( prevPage != null )
                {
                    this.CurrentPage = prevPage;
                    if( !_currentPage.Collapsed )
                    {
                        C1TopicLink prevLink = _currentPage.GetPrevLink();
                        if( prevLink != null )
                        {
                            this.CurrentPage.CurrentLink = prevLink;
                            return true;
                        }
                    }
                    return true;
                }
                return true;
            }
            else if( keyData == Keys.Down )
            {
                // Down walks the links of an expanded current page first; past the last link it
                // moves to the next visible page with its link cleared, so focus lands on that
                // page's title.
                if( _currentPage != null && !_currentPage.Collapsed )
                {
                    C1TopicLink nextLink = _currentPage.GetNextLink();
                    if( nextLink != null )
                    {
                        this.CurrentPage.CurrentLink = nextLink;
                        return true;
                    }
                }
                C1TopicPage nextPage = GetNextPage();
                if( nextPage != null )
                {
                    if( _currentPage != null )
                        _currentPage.CurrentLink = null;
                    this.CurrentPage = nextPage;
                    _currentPage.CurrentLink = null;
                    return true;
                }
                return true;
            }
            else if( keyData == Keys.Left )
            {
                // Left collapses and Right expands, but only when the page title itself is current
                // and the page is in the opposite state.
                if( _currentPage != null && _currentPage.CurrentLink == null && !_currentPage.Collapsed )
                {
                    _currentPage.Collapse();
                }
                return true;
            }
            else if( keyData == Keys.Right )
            {
                if( _currentPage != null && _currentPage.CurrentLink == null && _currentPage.Collapsed )
                {
                    _currentPage.Expand();
                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        //Specifies the default size of the control. The default Size is 200, 300.
        protected override Size DefaultSize
        {
            get
            {
                return new Size( 200, 300 );
            }
        }
        /// <summary>
        /// The returned collection refuses Add, so child controls cannot be placed on the topic
        /// bar.
        /// </summary>
        protected override ControlCollection CreateControlsInstance()
        {
            return new C1TopicBarCollection( this );
        }

        //Specifies the default value of Padding property.
        protected override Padding DefaultPadding
        {
            get
            {
                return _defaultPadding;
            }
        }
        /// <summary>
        /// Also reached from the PagePadding and PageOffset setters, so all three re-lay out and
        /// repaint the same way.
        /// </summary>
        protected override void OnPaddingChanged( EventArgs e )
        {
            base.OnPaddingChanged( e );
            this.RefreshBounds();
            this.Invalidate();
        }
        /// <summary>
        /// Pages paint in collection order and hidden pages are skipped; the background is drawn
        /// earlier by OnPaintBackground.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            base.OnPaint( e );
            foreach( C1TopicPage page in Pages )
                if( page.IsPageVisible ) page.Paint( e );
        }
        /// <summary>
        /// Page bounds are recomputed after every scroll step.
        /// </summary>
        protected override void OnScroll( ScrollEventArgs se )
        {
            base.OnScroll( se );
            this.RefreshBounds();
        }
        /// <summary>
        /// Wheel scrolling recomputes bounds and repaints; scroll bar messages are repainted in
        /// WndProc.
        /// </summary>
        protected override void OnMouseWheel( MouseEventArgs e )
        {
            base.OnMouseWheel( e );
            RefreshBounds();

            this.Invalidate();
        }
        /// <summary>
        /// Title formats of the bar and each page are rebuilt and page bounds flagged for
        /// recomputation before the base class raises the event.
        /// </summary>
        protected override void OnRightToLeftChanged( EventArgs e )
        {
            this.RefreshStringFlags();
            foreach( C1TopicPage page in this.Pages )
            {
                page.RefreshStringFlags();
                page.ResetBoundsFlags();
            }
            base.OnRightToLeftChanged( e );
        }
        protected override void OnResize( EventArgs e )
        {
            RefreshBounds();

            this.Invalidate();
            base.OnResize( e );
        }

        /// <summary>
        /// Any non-default back color switches the control to Custom; going back to the default
        /// resets the style descriptor instead. While themed the color is copied into the
        /// descriptor.
        /// </summary>
        protected override void OnBackColorChanged( EventArgs e )
        {
            base.OnBackColorChanged(e);

            if (this.BackColor != Control.DefaultBackColor)
                this.VisualStyle = VisualStyle.Custom;
            else if (this._styleDescriptor != null)
                this._styleDescriptor.Reset();

            // update the backcolor in theme:
            if (_useThemes == true)
                _themeDescriptor.BackColor = this.BackColor;
        }

        /// <summary>
        /// Any non-default fore color switches to Custom; while themed the color is also spread
        /// over the descriptor's link and title colors.
        /// </summary>
        protected override void OnForeColorChanged( EventArgs e )
        {
            base.OnForeColorChanged(e);

            if (this.ForeColor != Control.DefaultForeColor)
                this.VisualStyle = VisualStyle.Custom;

            // update the forecolor in theme:
            if (_useThemes == true)
                _themeDescriptor.SetForeColor(ForeColor);
        }

        /// <summary>
        /// Setting an image switches to Custom; clearing it resets the style descriptor.
        /// </summary>
        protected override void OnBackgroundImageChanged( EventArgs e )
        {
            base.OnBackgroundImageChanged(e);

            if (this.BackgroundImage != null)
                this.VisualStyle = VisualStyle.Custom;
            else
                this._styleDescriptor.Reset();
        }

        /// <summary>
        /// The active renderer draws the client area before the base background painting runs.
        /// </summary>
        protected override void OnPaintBackground( PaintEventArgs e )
        {
            this.Renderer.DrawControlBackground(this, e.Graphics, this.ClientRectangle);

            base.OnPaintBackground(e);
        }

        /// <summary>
        /// Set while the control changes its own cursor so OnCursorChanged does not record the hand
        /// cursor as the user's cursor in _controlCursor.
        /// </summary>
        bool _cursorChanging;
        protected override void OnCursorChanged( EventArgs e )
        {
            if( _cursorChanging ) return;

            _controlCursor = this.Cursor;
            base.OnCursorChanged( e );
        }
        /// <summary>
        /// Resets the pointer to the outside sentinel and, at run time on an enabled control,
        /// clears page hover and restores the user's cursor.
        /// </summary>
        protected override void OnMouseLeave( EventArgs e )
        {
            base.OnMouseLeave( e );
            _mousePos = new Point( int.MaxValue, int.MaxValue );
            if( this.Enabled )
            {
                if( DesignMode == false )
                {
                    foreach( C1TopicPage page in this.Pages )
                        page.OnMouseLeave( e );

                    SetCurrentCursor(_controlCursor);
                }
            }
        }
        /// <summary>
        /// Hover is not tracked while an animation runs. The loop keeps going after a hot page, so
        /// every page receives the move, and the hand cursor shows when any page reports hot.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove( e );
            _mousePos = e.Location;

            if( this.Enabled == true && DesignMode == false && _animationService.IsAnimating == false )
            {
                bool hot = false;

                foreach( C1TopicPage page in this.Pages )
                {
                    hot |= page.OnMouseMove( e );
                }

                SetCurrentCursor( hot ? Cursors.Hand : _controlCursor );
            }

            // Design Mode section
            if( true == this.DesignMode )
            {
                this.CheckMouseMove( e.X, e.Y );
            }
        }

        /// <summary>
        /// Puts the user's cursor back on entry without recording it again.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            _cursorChanging = true;
            this.Cursor = _controlCursor;
            _cursorChanging = false;
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// The first page that reports a hot area wins; when none does, HotArea becomes null.
        /// </summary>
        internal void CheckMouseMove(int x, int y)
        {
            object hotArea = null;
            foreach (C1TopicPage page in this.Pages)
            {
                hotArea = page.GetHotArea(x, y);
                if (hotArea != null)
                    break;
            }

            this.HotArea = hotArea;
        }
        /// <summary>
        /// Every page receives the press; each decides whether the point concerns it.
        /// </summary>
        protected override void OnMouseDown( MouseEventArgs e )
        {
            base.OnMouseDown( e );
            if( this.Enabled )
            {
                foreach( C1TopicPage page in Pages )
                    page.OnMouseDown( e );
            }
        }
        /// <summary>
        /// Focus is taken first so keyboard navigation follows the click. The selection is cleared
        /// directly, bypassing the Selected setter, and pages are asked in order until one handles
        /// the release; at design time a selection cleared by this click is reported through
        /// OnSelectedChanged.
        /// </summary>
        protected override void OnMouseUp( MouseEventArgs e )
        {
            this.Focus();
            base.OnMouseUp( e );
            object oldSelected = _selected;
            _selected = null;

            if( this.Enabled )
            {
                foreach( C1TopicPage page in this.Pages )
                    if( page.OnMouseUp( e ) )
                        break;
            }

            if( DesignMode && Selected == null && oldSelected != null )
                OnSelectedChanged();
        }

        private const int WM_VSCROLL = 0x0115;
        private const int WM_THEMECHANGED = 0x031A;

        /// <summary>
        /// Scroll bar messages trigger a repaint; WM_THEMECHANGED and message 0x031B reset the
        /// shared topic bar renderers and rebuild the style descriptor. Every message still reaches
        /// the base class.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_VSCROLL:
                    Invalidate();
                    break;

                case WM_THEMECHANGED:
                case 0x031B:
                    VisualStyleRenderer.ResetTopicBarRenderers();
                    ((IC1StyledControl)this).RecreateStyleDescriptor();
                    break;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Called by pages when they expand; raises PageExpanded.
        /// </summary>
        protected internal virtual void OnPageExpanded( C1TopicBarPageEventArgs e )
        {
            if( PageExpanded != null )
                PageExpanded( this, e );
        }
        protected internal virtual void OnPageCollapsed( C1TopicBarPageEventArgs e )
        {
            if( PageCollapsed != null )
                PageCollapsed( this, e );
        }
        protected virtual void OnLinkClick( C1TopicBarClickEventArgs e )
        {
            if (LinkClick != null)
                LinkClick(this, e);
        }
        protected override void OnFontChanged( EventArgs e )
        {
            base.OnFontChanged( e );
            RefreshBounds();

            // update fonts for standard & special pages:
            if (_useThemes == true)
                _themeDescriptor.SetFont(this.Font);

            Invalidate();
        }
        /// <summary>
        /// The event is raised first; a link style differing from its defaults then switches the
        /// control to Custom, which leaves link styles alone and so does not call back here. Layout
        /// and repaint follow.
        /// </summary>
        protected internal virtual void OnLinkStyleChanged( EventArgs e )
        {
            if (LinkStyleChanged != null)
                LinkStyleChanged(this, e);

            // a customized LinkStyle means a custom visual style:
            if (true == this.ShouldSerializeLinkStyle())
                this.VisualStyle = VisualStyle.Custom;

            RefreshBounds();
            this.Invalidate();
        }
        /// <summary>
        /// Same order as OnLinkStyleChanged, applied to the page style.
        /// </summary>
        protected internal virtual void OnPageStyleChanged( EventArgs e )
        {
            if (PageStyleChanged != null)
                PageStyleChanged(this, e);

            // a customized PageStyle means a custom visual style:
            if (true == this.ShouldSerializePageStyle())
                this.VisualStyle = VisualStyle.Custom;

            RefreshBounds();
            this.Invalidate();
        }

        #endregion

        #region Private / Internal

        internal AnimationService AnimationService
        {
            get { return _animationService; }
        }

        /// <summary>
        /// Without a current page the search starts at the last page; hidden pages are skipped.
        /// Example: pages A (visible), B (hidden), C (visible) with C current checks B, then
        /// returns A. A current page not in Pages gives IndexOf -1, an index of -2, and null.
        /// </summary>
        internal C1TopicPage GetPrevPage()
        {
            int index = this.Pages.Count - 1;
            if( _currentPage != null )
            {
                index = this.Pages.IndexOf( _currentPage ) - 1;
            }

            while( index >= 0 )
            {
                if( this.Pages[ index ].IsPageVisible )
                    return this.Pages[ index ];
                index--;
            }

            return null;
        }

        /// <summary>
        /// Without a current page the search starts at index 0; hidden pages are skipped and null
        /// means no visible page follows.
        /// </summary>
        internal C1TopicPage GetNextPage()
        {
            int index = 0;
            if( _currentPage != null )
            {
                index = this.Pages.IndexOf( _currentPage ) + 1;
            }

            while( index < this.Pages.Count )
            {
                if( this.Pages[ index ].IsPageVisible )
                    return this.Pages[ index ];
                index++;
            }

            return null;
        }

        /// <summary>
        /// Every assignment repaints, so the focus display follows keyboard navigation.
        /// </summary>
        internal C1TopicPage CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;

                this.Invalidate();
            }
        }

        /// <summary>
        /// In the designer a message box is shown and the control is ignored; at run time Add
        /// throws NotSupportedException.
        /// </summary>
        private class C1TopicBarCollection : ScrollableControl.ControlCollection
        {
            private C1TopicBar _owner;
            public C1TopicBarCollection( C1TopicBar owner ) : base( owner )
            {
                _owner = owner;
            }

            public override void Add( Control value )
            {
                if( _owner.DesignMode )
                {
                    MessageBox.Show( Strings.TopicBarNotParent );
                    return;
                }

                throw new System.NotSupportedException( Strings.TopicBarNotParent );
            }
        }

        internal bool IsDesignMode
        {
            get { return this.DesignMode; }
        }

        /// <summary>
        /// Mirrors Left and Right when RightToLeft is Yes; Center is returned unchanged.
        /// </summary>
        internal HorizontalAlignment AlignInternal
        {
            get
            {
                if( this.RightToLeft == RightToLeft.Yes )
                {
                    if( _align == HorizontalAlignment.Left )
                        return HorizontalAlignment.Right;

                    if( _align == HorizontalAlignment.Right )
                        return HorizontalAlignment.Left;
                }
                return _align;
            }
        }

        /// <summary>
        /// Separate from _useThemes, which is the flag Renderer and the style methods read.
        /// </summary>
        internal bool UseThemes
        {
            get;
            set;
        }

        internal C1.Win.Themes.Shared.C1ThemeProxy Theme
        {
            get;
            set;
        }

        #region Renderer
        /// <summary>
        /// The themed renderer is used only when both the flag and the renderer are set; otherwise
        /// the built-in renderer for VisualStyleBase is used, not for VisualStyle.
        /// </summary>
        internal TopicBarRenderer Renderer
        {
            get
            {
                if (this._useThemes && this._themedRenderer != null)
                    return this._themedRenderer;

                return VisualStyleRenderer.GetTopicBarRenderer(this.VisualStyleBase);
            }
        }
        #endregion

        /// <summary>
        /// Reference comparison: reassigning the same object raises nothing.
        /// </summary>
        internal object Selected
        {
            get { return _selected; }
            set
            {
                if( _selected == value ) return;

                _selected = value;
                this.OnSelectedChanged();
            }
        }

        internal object HotArea
        {
            get { return _hotArea; }
            set
            {
                if( _hotArea == value ) return;

                _hotArea = value;
                this.OnHotAreaChanged();
            }
        }

        /// <summary>
        /// A hot link resolves to its owning page, so the page still reads as hot while a link on
        /// it is.
        /// </summary>
        internal C1TopicPage HotPage
        {
            get
            {
                if( _hotArea is C1TopicPage )
                    return ( C1TopicPage )_hotArea;

                if( _hotArea is C1TopicLink )
                    return ( ( C1TopicLink )_hotArea ).TopicPage;

                return null;
            }
        }

        internal C1TopicLink HotLink
        {
            get
            {
                if( _hotArea is C1TopicLink )
                    return ( C1TopicLink )_hotArea;

                return null;
            }
        }

        internal void RaiseLinkClick(C1TopicPage page , C1TopicLink link)
        {
            OnLinkClick(new C1TopicBarClickEventArgs(page, link));
        }

        #region ToolTips support

        /// <summary>
        /// The tooltip is always switched off first and switched back on only when hovering and
        /// ShowToolTips is true.
        /// </summary>
        internal void OnHoverStateChange( bool active )
        {
            _toolTip.Active = false;
            if( active == true && this.ShowToolTips == true )
                _toolTip.Active = active;
        }
        internal void SetToolTipText( string text )
        {
            _toolTip.SetToolTip( this, text );
        }

        #endregion

        #region Bounds calculation support

        /// <summary>
        /// Pages recompute their bounds first, then the total height. When everything fits, the
        /// vertical scroll goes back to the top; the getter gives negative offsets and the setter
        /// takes positive ones, hence the negated X. The minimum scroll width is 0, so pages never
        /// cause horizontal scrolling.
        /// </summary>
        internal void RefreshBounds()
        {
            foreach( C1TopicPage page in this.Pages )
                page.RefreshBounds();

            int height = this.GetControlHeight();
            if( height <= this.ClientSize.Height )
            {
                this.AutoScrollPosition = new Point( -this.AutoScrollPosition.X, 0 );
            }

            this.AutoScrollMinSize = new Size( 0, height );
        }

        /// <summary>
        /// Top and bottom padding, plus each visible page's height, plus PageOffset for every page
        /// whose Index is not 0, hidden ones included. Example: Padding 15, three visible pages of
        /// 100 and an offset of 15 give 30 + 300 + 30 = 360.
        /// </summary>
        internal int GetControlHeight()
        {
            int height = this.Padding.Top + this.Padding.Bottom;

            foreach( C1TopicPage page in this.Pages )
            {
                if( page.IsPageVisible )
                {
                    height += page.GetPageHeight();
                }
                if( page.Index != 0 )
                {
                    height += this.PageOffset;
                }
            }
            return height;
        }

        #endregion

        /// <summary>
        /// False while CollapseAll or ExpandAll runs; otherwise On animates, and System follows
        /// SystemInformation.IsComboBoxAnimationEnabled.
        /// </summary>
        internal bool Animate
        {
            get
            {
                return !_suspendAnimating && ( this.Animation == C1AnimationEnum.On || ( this.Animation == C1AnimationEnum.System && SystemInformation.IsComboBoxAnimationEnabled == true ) );
            }
        }

        internal int GetFontHeight()
        {
            return this.Font.Height;
        }

        #region TitleStringFormat

        internal StringFormat TitleStringFormat
        {
            get { return _titleStringFormat; }
        }

        #endregion

        /// <summary>
        /// Changes the cursor under the _cursorChanging guard so _controlCursor keeps the user's
        /// cursor.
        /// </summary>
        private void SetCurrentCursor( Cursor cursor )
        {
            _cursorChanging = true;
            this.Cursor = cursor;
            _cursorChanging = false;
        }

        private bool EnableFloaties()
        {
            return false;
        }
        /// <summary>
        /// Handler for the image list's Disposed event; it drops the reference to the list.
        /// </summary>
        private void DetachImageList( object sender, EventArgs e )
        {
            _imageList = null;
        }

        /// <summary>
        /// At design time a selection change repaints; at run time nothing happens.
        /// </summary>
        private void OnSelectedChanged()
        {
            // selection management is still relevant for design time:
            if( this.DesignMode == true )
            {
                this.Invalidate();
            }
        }
        private void OnHotAreaChanged()
        {
        }

        /// <summary>
        /// Uses the mirrored alignment, so under RightToLeft.Yes a Left setting gives Far; Center
        /// maps to Center.
        /// </summary>
        private void RefreshStringFlags()
        {
            if( this.AlignInternal == HorizontalAlignment.Left )
            {
                _titleStringFormat.Alignment = StringAlignment.Near;
                return;
            }

            if( this.AlignInternal == HorizontalAlignment.Right )
            {
                _titleStringFormat.Alignment = StringAlignment.Far;
                return;
            }
            _titleStringFormat.Alignment = StringAlignment.Center;
        }

        /// <summary>
        /// Draws a frame 4 pixels wider on each side around the selected item, black for pages and
        /// white for links.
        /// </summary>
        private void DrawSelectionBorder( PaintEventArgs e )
        {
            Rectangle bounds;
            if( this.Selected is C1TopicPage )
            {
                bounds = ( ( C1TopicPage )this.Selected ).Bounds;
            }
            else
            {
                bounds = ( ( C1TopicLink )this.Selected ).Bounds;
            }

            Rectangle selectionBounds = bounds;
            selectionBounds.Inflate( 4, 4 );
            if( this.Selected is C1TopicPage )
            {
                ControlPaint.DrawSelectionFrame( e.Graphics, true, selectionBounds, bounds, Color.Black );
            }
            else
                ControlPaint.DrawSelectionFrame( e.Graphics, true, selectionBounds, bounds, Color.White );
        }
        #endregion

        #region theme implementation:

        /// <summary>
        /// The old descriptor is disposed before a new one is created and reset; this runs on
        /// construction, style changes and system theme messages.
        /// </summary>
        void IC1StyledControl.RecreateStyleDescriptor()
        {
            if( _styleDescriptor != null ) _styleDescriptor.Dispose();
            _styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor( this );
            _styleDescriptor.Reset();
        }

        /// <summary>
        /// Gets or sets the "inherited VisualStyle" - temporary used by child objects.
        /// The _visualStyleBase value should be used when rendering a control.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never ) , Browsable(false)]
        public VisualStyle VisualStyleBase
        {
            // Every assignment, even of the same value, refreshes link and page styles through
            // UpdateLinkStyle and UpdatePageStyle.
            get { return this._visualStyleBase; }
            set
            {
                this._visualStyleBase = value;
                this.UpdateLinkStyle();
                this.UpdatePageStyle();
            }
        }
        #region IC1StyledControl

        /// <summary>
        /// The highlight colors reuse the normal fore and back colors.
        /// </summary>
        Font IC1StyledControl.Font { get { return this.Font; } }
        Color IC1StyledControl.ForeColor { get { return this.ForeColor; } }
        Color IC1StyledControl.BackColor { get { return this.BackColor; } }
        Color IC1StyledControl.ForeHiColor { get { return this.ForeColor; } }
        Color IC1StyledControl.BackHiColor { get { return this.BackColor; } }

        VisualStyleDescriptor IC1StyledControl.StyleDescriptor { get { return this._styleDescriptor; } }

        void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
        {
            this._ambientVisualStyleMonitor.UpdateRootSource();
        }
        void IC1StyledControl.StyleDescriptorChanged()
        {
            this.Invalidate();
        }

        Control IC1StyledControl.Control
        {
            get { return this; }
        }

        /// <summary>
        /// The control counts as owning its style exactly when ShouldSerializeVisualStyle is true.
        /// </summary>
        bool IC1StyledControl.VisualStyleOwn { get { return ShouldSerializeVisualStyle(); } }

        #endregion

        #endregion
        #region IC1AmbientPropertyService
        /// <summary>
        /// Only the "VisualStyle" property is resolved, through a case-sensitive string.Compare.
        /// The active CalviNixHolder becomes the ambient source only when its own style is not
        /// Custom; otherwise null is returned and no ambient value applies.
        /// </summary>
        public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
        {
            // Should we lookup an ambient value?
            if ((string.Compare(propertyName, "VisualStyle") == 0))
            {
                // Retrieve the owning CalviNixHolder:
                CalviNixHolder commandHolder = MiscHelper.GetActiveCommandHolder(this);
                if (commandHolder != null)
                {
                    if (commandHolder.VisualStyle != VisualStyle.Custom)
                        return commandHolder;
                }
            }
            return null;
        }
        #endregion



    }
}
