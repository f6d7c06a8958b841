/*
 * Draws and styles the outer scrolling panel of a GaldaZoPanel. It hosts the inner layout panel as
 * its scrolled content, owns both scroll bars and their arrow images, and keeps the panel's own
 * back color, border, background image and tooltip. Each property setter stores its value and
 * calls ReapplyTheme on the owning GaldaZoPanel. ApplyTheme then takes one of two paths: a
 * built-in InputTheme.StyleSet, or, when CustomStyle holds, an XStyleSet whose dynamic styles
 * UpdateStyle fills in by name. Both paths style this panel, the inner panel and the scroll bars,
 * then hand the same set to every item's XInputElement; in theme mode the hot-change handlers and
 * Layout also swap theme images onto scroll buttons and thumbs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    internal class XInputPanel : ScrollBarPanel, IToolTipElement, IBrushProvider
    {
        // private fields
        private GaldaZoPanel		_inputPanel;
        /// <summary>
        /// Tooltip text reported through IToolTipElement; the internal setter keeps it non-null by
        /// turning null into an empty string.
        /// </summary>
        private string				_toolTip = string.Empty;
        // visual styles
        private VisualStyle				_visualStyle;
        /// <summary>
        /// Theme-mode style set, created lazily by ThemeStyleSet for the current _visualStyle;
        /// disposed and cleared whenever VisualStyle changes, so the next read builds one for the
        /// new style.
        /// </summary>
        private C1.Win.GaldaZoPanel.InputTheme.StyleSet	_themeStyleSet;
        /// <summary>
        /// Custom-mode style set, created lazily by the XStyleSet property and then refreshed in
        /// place rather than rebuilt.
        /// </summary>
        private XStyleSet				_xStyleSet;
        // style elements
        private XInputLayoutPanel		_layoutPanel;
        /// <summary>
        /// Arrow images hosted inside the scroll bars' line buttons; UpdateStyle compares elements
        /// against these fields by reference to pick the glyph, so they must stay the instances
        /// added in the constructor.
        /// </summary>
        private ImageElement		_scrollUpArrow;
        private ImageElement		_scrollDownArrow;
        private ImageElement		_scrollLeftArrow;
        private ImageElement		_scrollRightArrow;
        // background, color
        private Color				_backColor = Color.Empty;
        /// <summary>
        /// Color.Empty marks a color the panel has not set.
        /// </summary>
        private Color				_foreColor = Color.Empty;
        /// <summary>
        /// Solid brush mirroring _backColor, or null while _backColor is Empty; owned here,
        /// replaced by the BackColor setter and released in Dispose. UpdateStyle uses its presence
        /// to make this panel the back brush provider.
        /// </summary>
        private Brush				_backBrush;
        private Image				_backgroundImage;
        /// <summary>
        /// Mapped to a back-image scaling and alignment in both ApplyStyleSet and ApplyTheme; the
        /// constructor defaults it to Tile.
        /// </summary>
        private ImageLayout			_backgroundImageLayout;
        // border, color
        private int					_borderThickness;
        private Color				_borderColor = Color.Empty;
        /// <summary>
        /// Resized copies of the theme's thumb gripper images, made in Layout when the zoomed size
        /// differs from the original; owned here and disposed on the next resize or in Dispose.
        /// They stay null while the theme image is used at its own size.
        /// </summary>
        private Image				_vThumbHandle;
        private Image				_hThumbHandle;
        /// <summary>
        /// Solid brush mirroring _borderColor, or null when that color is Empty; UpdateStyle draws
        /// the custom-mode border only when this brush exists and _borderThickness is above zero.
        /// </summary>
        private Brush				_borderBrush;

        /// <summary>
        /// Builds the arrow elements and the inner layout panel but applies no style, so nothing
        /// here is styled until ApplyTheme runs.
        /// </summary>
        internal XInputPanel(GaldaZoPanel inputPanel)
        {
            // currently, the parent should always be GaldaZoPanel
            _inputPanel = inputPanel;

            // default settings
            _visualStyle = VisualStyle.System;
            _borderColor = InputTheme.BorderDefaultColor;
            _backgroundImageLayout = ImageLayout.Tile;
            // _borderThickness starts at zero, so this default brush is not drawn until
            // BorderThickness is set above zero.
            _borderBrush = new SolidBrush(_borderColor);

            HitTestable = true;
            // Both bars are enabled up front; the arrow images below are hung on their line
            // buttons.
            ScrollBars = ScrollBars.Both;

            // vertical scrollbar arrows
            _scrollUpArrow = new ImageElement();
            _scrollDownArrow = new ImageElement();
            ScrollBarElement vetScrollBar = ScrollBarVertical;
            vetScrollBar.LineUpButton.Children.Add(_scrollUpArrow);
            vetScrollBar.LineDownButton.Children.Add(_scrollDownArrow);
            // In theme mode this handler swaps hot and normal images on the bar's buttons and
            // thumb.
            vetScrollBar.HotChanged += new EventHandler(ScrollBarVertical_HotChanged);

            // horizontal scrollbar arrows
            _scrollLeftArrow = new ImageElement();
            _scrollRightArrow = new ImageElement();
            ScrollBarElement horScrollBar = ScrollBarHorizontal;
            // The horizontal bar reuses the line up/down buttons for left and right, so the left
            // arrow goes on LineUpButton and the right arrow on LineDownButton.
            horScrollBar.LineUpButton.Children.Add(_scrollLeftArrow);
            horScrollBar.LineDownButton.Children.Add(_scrollRightArrow);
            horScrollBar.HotChanged += new EventHandler(ScrollBarHorizontal_HotChanged);

            // inner panel
            _layoutPanel = new XInputLayoutPanel(this);
            // The layout panel becomes the scrolled content and receives this panel as its owner.
            ContentElement = _layoutPanel;
        }

        #region IBrushProvider

        /// <summary>
        /// False because _backBrush is owned and reused by this panel; whoever calls GetBrush must
        /// not dispose what it returns.
        /// </summary>
        bool IBrushProvider.DisposeBrushAfterUse
        {
            get { return false; }
        }

        /// <summary>
        /// Ignores brushRect and returns the cached solid brush; UpdateStyle only installs this
        /// provider while _backBrush is non-null.
        /// </summary>
        Brush IBrushProvider.GetBrush(Rectangle brushRect)
        {
            return _backBrush;
        }

        Color IBrushProvider.GetBrushColor()
        {
            return _backColor;
        }

        #endregion

        #region IToolTipElement implementation

        string IToolTipElement.ToolTipText
        {
            get { return _toolTip; }
        }

        #endregion

        #region internal properties

        /// <summary>
        /// Same text that the explicit IToolTipElement member reports; this setter is the only
        /// place it changes.
        /// </summary>
        internal string ToolTipText
        {
            get { return _toolTip; }
            set { _toolTip = value ?? string.Empty; }
        }

        /// <summary>
        /// The setters below share one pattern: return when unchanged, store, ask the owner to
        /// reapply its theme, then, where present, raise the owner's matching change event. Images
        /// compare by reference, so a different Image object with the same pixels still counts as a
        /// change.
        /// </summary>
        internal Image BackgroundImage
        {
            get { return _backgroundImage; }
            set
            {
                if (_backgroundImage != value)
                {
                    _backgroundImage = value;
                    _inputPanel.ReapplyTheme();
                    _inputPanel.RaiseBackgroundImageChanged();
                }
            }
        }

        internal ImageLayout BackgroundImageLayout
        {
            get { return _backgroundImageLayout; }
            set
            {
                if (_backgroundImageLayout != value)
                {
                    _backgroundImageLayout = value;
                    _inputPanel.ReapplyTheme();
                    _inputPanel.RaiseBackgroundImageLayoutChanged();
                }
            }
        }

        /// <summary>
        /// The old brush is disposed before a new one is made, so at most one back brush is alive;
        /// setting Color.Empty leaves no brush, and UpdateStyle then falls back to the style's
        /// Panel brush.
        /// </summary>
        internal Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    if (_backBrush != null)
                    {
                        _backBrush.Dispose();
                        _backBrush = null;
                    }
                    _backColor = value;
                    if (!value.IsEmpty)
                    {
                        _backBrush = new SolidBrush(value);
                    }
                    _inputPanel.ReapplyTheme();
                    _inputPanel.RaiseBackColorChanged();
                }
            }
        }

        internal Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    _inputPanel.ReapplyTheme();
                    _inputPanel.RaiseForeColorChanged();
                }
            }
        }

        /// <summary>
        /// Raises no change event; a value of zero or less turns the border off in both styling
        /// paths and adds no padding in ApplyStyleSet.
        /// </summary>
        internal int BorderThickness
        {
            get { return _borderThickness; }
            set
            {
                if (_borderThickness != value)
                {
                    _borderThickness = value;
                    _inputPanel.ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Replaces the brush just as BackColor does; an Empty color leaves no brush, which
        /// suppresses the custom-mode border even with a positive thickness, while theme mode still
        /// copies the Empty color into BorderColor.
        /// </summary>
        internal Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                if (_borderColor != value)
                {
                    if (_borderBrush != null)
                    {
                        _borderBrush.Dispose();
                        _borderBrush = null;
                    }
                    _borderColor = value;
                    if (!value.IsEmpty)
                    {
                        _borderBrush = new SolidBrush(value);
                    }
                    _inputPanel.ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Builds the set on first read, then updates its styles whenever the owner's
        /// StyleSetNeedsRefresh flag is raised; the flag is shared with ThemeStyleSet and is
        /// cleared by whichever getter reads it first.
        /// </summary>
        internal XStyleSet XStyleSet
        {
            get
            {
                if (_xStyleSet == null)
                {
                    _xStyleSet = new XStyleSet(_inputPanel);
                }
                if (_inputPanel.StyleSetNeedsRefresh)
                {
                    _xStyleSet.UpdateStyles();
                    _inputPanel.StyleSetNeedsRefresh = false;
                }
                return _xStyleSet;
            }
        }

        /// <summary>
        /// Built for the theme of _visualStyle on first read, with the same update-and-clear
        /// handling of the shared refresh flag as XStyleSet.
        /// </summary>
        internal InputTheme.StyleSet ThemeStyleSet
        {
            get
            {
                if (_themeStyleSet == null)
                {
                    _themeStyleSet = new InputTheme.StyleSet(_inputPanel, InputTheme.GetTheme(_visualStyle));
                }
                if (_inputPanel.StyleSetNeedsRefresh)
                {
                    _themeStyleSet.UpdateStyles();
                    _inputPanel.StyleSetNeedsRefresh = false;
                }
                return _themeStyleSet;
            }
        }

        /// <summary>
        /// Disposing the theme set forces ThemeStyleSet to build a new one for the new style; the
        /// refresh flag is raised before reapplying so the next read of either set also updates its
        /// styles.
        /// </summary>
        internal VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                if (_visualStyle != value)
                {
                    _visualStyle = value;
                    if (_themeStyleSet != null)
                    {
                        _themeStyleSet.Dispose();
                        _themeStyleSet = null;
                    }
                    _inputPanel.StyleSetNeedsRefresh = true;
                    _inputPanel.ReapplyTheme();
                }
            }
        }

        // the built-in visual styles draw with their theme's pictures, which ship in no part (ThemeImages finds none):
        // without them every style draws with the panel's own InputStyle, as Custom does
        internal bool CustomStyle
        {
            get { return _visualStyle == VisualStyle.Custom || ThemeImages.GetInstance(_visualStyle).GetCalendarHeader() == null; }
        }

        internal GaldaZoPanel InputPanel
        {
            get { return _inputPanel; }
        }

        internal XInputLayoutPanel InnerPanel
        {
            get { return _layoutPanel; }
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Releases the owned brushes, the scaled gripper copies and the theme set, nulling each so
        /// a repeated call finds nothing left to release.
        /// </summary>
        internal void Dispose()
        {
            // release theme
            if (_backBrush != null)
            {
                _backBrush.Dispose();
                _backBrush = null;
            }
            if (_borderBrush != null)
            {
                _borderBrush.Dispose();
                _borderBrush = null;
            }
            if (_vThumbHandle != null)
            {
                _vThumbHandle.Dispose();
                _vThumbHandle = null;
            }
            if (_hThumbHandle != null)
            {
                _hThumbHandle.Dispose();
                _hThumbHandle = null;
            }
            if (_themeStyleSet != null)
            {
                _themeStyleSet.Dispose();
                _themeStyleSet = null;
            }
        }

        /// <summary>
        /// Picks the styling path from CustomStyle; reading XStyleSet or ThemeStyleSet may first
        /// create or refresh that set.
        /// </summary>
        internal void ApplyTheme()
        {
            if (CustomStyle)
            {
                ApplyStyleSet(XStyleSet);
            }
            else
            {
                ApplyTheme(ThemeStyleSet);
            }
        }

        /// <summary>
        /// Fills the custom path's dynamic styles by name. ds.Owner is cast to XStyleSet, so this
        /// must only run for styles owned by an XStyleSet, or the cast throws InvalidCastException.
        /// Returns true for a handled name and false for any other.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            // update background style
            XStyleSet xss = (XStyleSet)ds.Owner;
            C1.Win.GaldaZoPanel.InputStyle style = xss.InputStyle;
            C1.Win.GaldaZoPanel.StyleColorSet colors = style.ColorSet;
            switch (ds.Name)
            {
                // base element style
                case ("InputPanel"):
                    // A back color set on the panel takes priority over the style's Panel brush.
                    if (_backBrush != null)
                    {
                        ds.BackBrushProvider = this;
                    }
                    else
                    {
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Panel);
                    }
                    // Both conditions must hold: a positive thickness and a non-Empty border
                    // color; the thickness is scaled by the set's zoom.
                    if (_borderThickness > 0 && _borderBrush != null)
                    {
                        ds.Border = xss.ZoomThick(_borderThickness);
                        ds.BorderBrush = _borderBrush;
                    }
                    // Assigned even when null, which leaves the panel with no back image.
                    ds.BackImage = _backgroundImage;
                    return true;
                // vertical scrollbar arrow style
                case ("VScrollArrow"):
                    // Any element other than the up arrow gets the down glyph; only the two
                    // vertical arrows are styled under this name.
                    StyleGlyph gg = (te == _scrollUpArrow) ? StyleGlyph.ArrowUp : StyleGlyph.ArrowDown;
                    // The glyph is tinted with the scroll-arrow color or its disabled variant;
                    // ds.RightToLeft is passed along to GetColored.
                    if (te.IsEnabled)
                        ds.BackImage = style.GlyphSet.GetColored(gg, style.ColorSet[StyleColor.ScrollBarArrow], ds.RightToLeft);
                    else
                        ds.BackImage = style.GlyphSet.GetColored(gg, style.ColorSet[StyleColor.ScrollBarArrowDisabled], ds.RightToLeft);
                    return true;
                // horizontal scrollbar arrow style
                case ("HScrollArrow"):
                    // Same choice for the horizontal arrows: the left arrow is matched by
                    // reference, anything else gets the right glyph.
                    StyleGlyph gr = (te == _scrollLeftArrow) ? StyleGlyph.ArrowLeft : StyleGlyph.ArrowRight;
                    if (te.IsEnabled)
                        ds.BackImage = style.GlyphSet.GetColored(gr, style.ColorSet[StyleColor.ScrollBarArrow], ds.RightToLeft);
                    else
                        ds.BackImage = style.GlyphSet.GetColored(gr, style.ColorSet[StyleColor.ScrollBarArrowDisabled], ds.RightToLeft);
                    return true;
                // button style
                case ("VScrollBarButton"):
                case ("HScrollBarButton"):
                    // Button states are checked in priority order: disabled, pressed, hot, then
                    // normal; a button both pressed and hot therefore gets the pressed brush and
                    // border.
                    ds.Border = new Thickness(1);
                    StyleColor i;
                    if (!te.IsEnabled)
                    {
                        i = StyleColor.ScrollBarButtonDisabledBorder;
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonDisabled);
                    }
                    else if (te.IsPressed)
                    {
                        i = StyleColor.ScrollBarButtonPressedBorder;
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonPressed);
                    }
                    else if (te.IsHot)
                    {
                        i = StyleColor.ScrollBarButtonHotBorder;
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonHot);
                    }
                    else
                    {
                        i = StyleColor.ScrollBarButtonBorder;
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButton);
                    }
                    ds.BorderBrush = colors.GetBrush(i);
                    return true;
                // thumb style
                case ("VScrollBarThumb"):
                case ("HScrollBarThumb"):
                    // A disabled thumb still returns true but sets nothing, keeping its base
                    // style.
                    if (te.IsEnabled)
                    {
                        ds.Border = new Thickness(1);
                        StyleColor j;
                        if (te.IsPressed)
                        {
                            j = StyleColor.ScrollBarThumbPressedBorder;
                            ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbPressed);
                        }
                        else if (te.IsHot)
                        {
                            j = StyleColor.ScrollBarThumbHotBorder;
                            ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbHot);
                        }
                        else
                        {
                            j = StyleColor.ScrollBarThumbBorder;
                            ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumb);
                        }
                        ds.BorderBrush = colors.GetBrush(j);
                    }
                    return true;
                // Both track styles use the same ScrollBarTrack brush.
                case ("VScrollBarPage"):
                    ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
                    return true;
                case ("HScrollBarPage"):
                    ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
                    return true;
                default:
                    break;
            }
            // Only names not matched above reach here.
            return false;
        }

        /// <summary>
        /// Custom-mode styling: the panel and inner-panel styles are cloned before they are
        /// changed, so the set's own entries keep their values, while scroll bar styles are
        /// assigned straight from the set. Items are styled last with the same set.
        /// </summary>
        internal void ApplyStyleSet(XStyleSet xss)
        {
            XInputLayoutPanel lp = _layoutPanel;
            GaldaZoPanel aw = _inputPanel;
            // apply styles
            C1.Win.GaldaZoPanel.InputStyle style = xss.InputStyle;
            // internal layout panel
            lp.Style = xss[XElementStyles.InnerPanel].Clone();
            // Child spacing and padding come from the owner and are scaled by the set's zoom.
            lp.Style.ChildSpacing = xss.ZoomSize(aw.ChildSpacing);
            // outer panel style
            Style ds = xss[XElementStyles.InputPanel].Clone();
            ds.Padding = xss.ZoomThick(aw.Padding);
            // take Padding border size into account
            if (_borderThickness > 0)
            {
                // Padding is widened by the zoomed border thickness so content is not laid out
                // under the border UpdateStyle draws.
                ds.Padding = ds.Padding.Inflate(xss.Zoom(_borderThickness));
            }
            // Maps the WinForms ImageLayout onto the framework's scaling; Tile, Stretch and Zoom
            // keep the alignment the style already has, and a value not listed keeps the style's
            // scaling.
            switch (_backgroundImageLayout)
            {
                case (ImageLayout.None):
                    ds.BackImageScaling = ImageScaling.Clip;
                    ds.BackImageAlignment = ImageAlignment.LeftTop;
                    break;
                case (ImageLayout.Tile):
                    ds.BackImageScaling = ImageScaling.Tile;
                    break;
                case (ImageLayout.Center):
                    ds.BackImageScaling = ImageScaling.Clip;
                    ds.BackImageAlignment = ImageAlignment.CenterCenter;
                    break;
                case (ImageLayout.Stretch):
                    ds.BackImageScaling = ImageScaling.Stretch;
                    break;
                case (ImageLayout.Zoom):
                    ds.BackImageScaling = ImageScaling.Scale;
                    break;
            }
            ds.Font = _inputPanel.Font;
            // Replaces this panel's style with the adjusted clone.
            Style = ds;
            // update vertical scrollbar
            ScrollBarElement efv = ScrollBarVertical;
            efv.ProportionalThumb = true;
            // Scroll bars follow the set's font zoom.
            efv.ZoomFactor = xss.FontZoomFactor;
            efv.Style = xss[XDropDownStyles.VScrollBar];
            _scrollUpArrow.Style = xss[XDropDownStyles.VScrollArrow];
            // Arrow size is the glyph's own size scaled by the zoom; the image itself is supplied
            // later by UpdateStyle.
            _scrollUpArrow.Size = xss.ZoomSize(style.GlyphSet.GetSize(StyleGlyph.ArrowUp));
            _scrollDownArrow.Style = xss[XDropDownStyles.VScrollArrow];
            _scrollDownArrow.Size = xss.ZoomSize(style.GlyphSet.GetSize(StyleGlyph.ArrowDown));
            efv.LineUpButton.Style = xss[XDropDownStyles.VScrollBarButton];
            efv.LineDownButton.Style = xss[XDropDownStyles.VScrollBarButton];
            efv.PageUpButton.Style = xss[XDropDownStyles.VScrollBarPage];
            efv.PageDownButton.Style = xss[XDropDownStyles.VScrollBarPage];
            efv.Thumb.Style = xss[XDropDownStyles.VScrollBarThumb];
            // Custom mode shows no gripper; Layout sets one only in theme mode.
            efv.Thumb.Image = null;
            // update horizontal scrollbar
            ScrollBarElement efh = ScrollBarHorizontal;
            efh.ProportionalThumb = true;
            efh.ZoomFactor = xss.FontZoomFactor;
            efh.Style = xss[XDropDownStyles.HScrollBar];
            _scrollLeftArrow.Style = xss[XDropDownStyles.HScrollArrow];
            _scrollLeftArrow.Size = xss.ZoomSize(style.GlyphSet.GetSize(StyleGlyph.ArrowLeft));
            _scrollRightArrow.Style = xss[XDropDownStyles.HScrollArrow];
            _scrollRightArrow.Size = xss.ZoomSize(style.GlyphSet.GetSize(StyleGlyph.ArrowRight));
            efh.LineUpButton.Style = xss[XDropDownStyles.HScrollBarButton];
            efh.LineDownButton.Style = xss[XDropDownStyles.HScrollBarButton];
            efh.PageUpButton.Style = xss[XDropDownStyles.HScrollBarPage];
            efh.PageDownButton.Style = xss[XDropDownStyles.HScrollBarPage];
            efh.Thumb.Style = xss[XDropDownStyles.HScrollBarThumb];
            efh.Thumb.Image = null;
            // Items are styled after the panel, with the same set.
            foreach (InputComponent component in aw.Items)
                component.XInputElement.ApplyStyleSet(xss);
        }

        /// <summary>
        /// Theme-mode styling: the panel's back image, back color and border override the theme's
        /// InputPanel style only when they are set, and here the padding is not widened by the
        /// border.
        /// </summary>
        internal void ApplyTheme(C1.Win.GaldaZoPanel.InputTheme.StyleSet tss)
        {
            XInputLayoutPanel lp = _layoutPanel;
            GaldaZoPanel aw = _inputPanel;
            // internal layout panel
            lp.Style = tss[CoreStyles.InnerPanel].Clone();
            lp.Style.ChildSpacing = tss.ZoomSize(aw.ChildSpacing);
            // main panel style
            Style ds = tss[CoreStyles.InputPanel].Clone();
            // apply Padding
            ds.Padding = tss.ZoomThick(aw.Padding);
            // apply BackImage
            if (_backgroundImage != null)
            {
                // The layout mapping runs only when an image is set, so without one the theme's
                // scaling and alignment stay untouched.
                ds.BackImage = _backgroundImage;
                switch (_backgroundImageLayout)
                {
                    case (ImageLayout.None):
                        ds.BackImageScaling = ImageScaling.Clip;
                        ds.BackImageAlignment = ImageAlignment.LeftTop;
                        break;
                    case (ImageLayout.Tile):
                        ds.BackImageScaling = ImageScaling.Tile;
                        break;
                    case (ImageLayout.Center):
                        ds.BackImageScaling = ImageScaling.Clip;
                        ds.BackImageAlignment = ImageAlignment.CenterCenter;
                        break;
                    case (ImageLayout.Stretch):
                        ds.BackImageScaling = ImageScaling.Stretch;
                        break;
                    case (ImageLayout.Zoom):
                        ds.BackImageScaling = ImageScaling.Scale;
                        break;
                }
            }
            if (!_backColor.IsEmpty)
            {
                ds.BackColor = _backColor;
            }
            if (_borderThickness > 0)
            {
                ds.Border = tss.ZoomThick(_borderThickness);
                ds.BorderColor = _borderColor;
            }
            ds.Font = _inputPanel.Font;
            Style = ds;
            // update vertical scrollbar
            ScrollBarElement efv = ScrollBarVertical;
            efv.ProportionalThumb = true;
            efv.ZoomFactor = tss.FontZoomFactor;
            _scrollUpArrow.Style = tss[ScrollBarStyles.ArrowUp];
            // Arrow size comes from the theme style's back image, so each arrow style must carry a
            // BackImage or this line throws NullReferenceException.
            _scrollUpArrow.Size = tss.ZoomSize(_scrollUpArrow.Style.BackImage.Size);
            _scrollDownArrow.Style = tss[ScrollBarStyles.ArrowDown];
            // The down and right arrows additionally pass the zoomed size through the style's
            // Inflate.
            _scrollDownArrow.Size = _scrollDownArrow.Style.Inflate(tss.ZoomSize(_scrollDownArrow.Style.BackImage.Size));
            ds = tss[ScrollBarStyles.VScrollButton];
            // Each line button gets its own clone because the hot-change handlers overwrite its
            // BackImage; the page buttons below share one uncloned theme style.
            efv.LineUpButton.Style = ds.Clone();
            efv.LineDownButton.Style = ds.Clone();
            ds = tss[ScrollBarStyles.VScrollPage];
            efv.PageUpButton.Style = ds;
            efv.PageDownButton.Style = ds;
            // Cloned as well, since the hot-change handler overwrites the thumb's BackImage.
            efv.Thumb.Style = tss[ScrollBarStyles.VScrollThumb].Clone();
            // update horizontal scrollbar
            ScrollBarElement efh = ScrollBarHorizontal;
            efh.ProportionalThumb = true;
            efh.ZoomFactor = tss.FontZoomFactor;
            _scrollLeftArrow.Style = tss[ScrollBarStyles.ArrowLeft];
            _scrollLeftArrow.Size = tss.ZoomSize(_scrollLeftArrow.Style.BackImage.Size);
            _scrollRightArrow.Style = tss[ScrollBarStyles.ArrowRight];
            _scrollRightArrow.Size = _scrollRightArrow.Style.Inflate(tss.ZoomSize(_scrollRightArrow.Style.BackImage.Size));
            ds = tss[ScrollBarStyles.HScrollButton];
            efh.LineUpButton.Style = ds.Clone();
            efh.LineDownButton.Style = ds.Clone();
            ds = tss[ScrollBarStyles.HScrollPage];
            efh.PageUpButton.Style = ds;
            efh.PageDownButton.Style = ds;
            efh.Thumb.Style = tss[ScrollBarStyles.HScrollThumb].Clone();
            // Items receive the same theme set after the panel is styled.
            foreach (InputComponent component in aw.Items)
                component.XInputElement.ApplyTheme(tss);
        }
        #endregion

        #region implementation

        /// <summary>
        /// Acts only in theme mode; in custom mode the button and thumb styles are the XStyleSet's
        /// own entries, assigned without cloning, and UpdateStyle covers their hot states.
        /// </summary>
        private void ScrollBarVertical_HotChanged(object sender, EventArgs e)
        {
            if (!CustomStyle)
            {
                ScrollBarElement vs = ScrollBarVertical;
                Style ds = vs.LineUpButton.Style;
                Style dsdown = vs.LineDownButton.Style;
                Style ts = vs.Thumb.Style;
                InputTheme th = ThemeStyleSet.Theme;
                // Any of the three styles can still be null before ApplyTheme has run, in which
                // case nothing changes.
                if (ds != null && dsdown != null && ts != null)
                {
                    // Uses the whole bar's hot state, so hovering anywhere on the bar switches
                    // both buttons and the thumb to their hot images at once.
                    if (vs.IsHot)
                    {
                        ds.BackImage = th.VScrollButtonScHot;
                        dsdown.BackImage = th.VScrollButtonScHot;
                        ts.BackImage = th.VScrollThumbScHot;
                    }
                    else
                    {
                        ds.BackImage = th.VScrollButtonNormal;
                        dsdown.BackImage = th.VScrollButtonNormal;
                        ts.BackImage = th.VScrollThumbNormal;
                    }
                    // A repaint is requested because only style images changed.
                    vs.Invalidate();
                }
            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical handler, using the theme's H images.
        /// </summary>
        private void ScrollBarHorizontal_HotChanged(object sender, EventArgs e)
        {
            if (!CustomStyle)
            {
                ScrollBarElement hs = ScrollBarHorizontal;
                Style ds = hs.LineUpButton.Style;
                Style dsdown = hs.LineDownButton.Style;
                Style ts = hs.Thumb.Style;
                InputTheme th = ThemeStyleSet.Theme;
                if (ds != null && dsdown != null && ts != null)
                {
                    if (hs.IsHot)
                    {
                        ds.BackImage = th.HScrollButtonScHot;
                        dsdown.BackImage = th.HScrollButtonScHot;
                        ts.BackImage = th.HScrollThumbScHot;
                    }
                    else
                    {
                        ds.BackImage = th.HScrollButtonNormal;
                        dsdown.BackImage = th.HScrollButtonNormal;
                        ts.BackImage = th.HScrollThumbNormal;
                    }
                    hs.Invalidate();
                }
            }
        }

        /// <summary>
        /// Runs the base layout, lets the owner react through OnLayoutCompleted, and repeats the
        /// base pass only if the element is dirty again; in theme mode it then sets the thumb
        /// grippers.
        /// </summary>
        public override void Layout(Graphics g)
        {
            base.Layout(g);
            _inputPanel.OnLayoutCompleted();
            if (IsDirty)
            {
                base.Layout(g);
            }
            if (!CustomStyle)
            {
                // update thumbs
                GaldaZoPanel p = _inputPanel;
                ScrollBarElement ehv = ScrollBarVertical;
                ScrollBarElement.ScrollBarThumb threv = ehv.Thumb;
                // The minimum length is 14 scaled through the owner's Zoom; a disabled bar or a
                // shorter thumb gets no gripper.
                if (ehv.IsEnabled && threv.Height >= p.Zoom(14))
                {
                    // release
                    if (_vThumbHandle != null)
                    {
                        // The previous scaled copy is released first, so at most one copy per
                        // direction is held.
                        _vThumbHandle.Dispose();
                        _vThumbHandle = null;
                    }
                    // update thumb
                    Image img = ThemeStyleSet.Theme.VThumbGripperNormal;
                    Size sz = p.ZoomSize(img.Size);
                    // At an unchanged size the theme's own image is used directly and is not owned
                    // here.
                    if (sz == img.Size)
                    {
                        threv.Image = img;
                    }
                    else
                    {
                        // new Bitmap(Image, Size) draws a resized copy, which this panel then
                        // owns.
                        _vThumbHandle = new Bitmap(img, sz);
                        threv.Image = _vThumbHandle;
                    }
                }
                else
                {
                    // Clearing the image leaves any earlier scaled copy in _vThumbHandle until the
                    // next resize or Dispose.
                    threv.Image = null;
                }
                ScrollBarElement ehh = ScrollBarHorizontal;
                ScrollBarElement.ScrollBarThumb threh = ehh.Thumb;
                // The horizontal check measures the thumb's width against the same zoomed minimum.
                if (ehh.IsEnabled && threh.Width >= p.Zoom(14))
                {
                    // release
                    if (_hThumbHandle != null)
                    {
                        _hThumbHandle.Dispose();
                        _hThumbHandle = null;
                    }
                    // update thumb
                    Image img = ThemeStyleSet.Theme.HThumbGripperNormal;
                    Size sz = p.ZoomSize(img.Size);
                    if (sz == img.Size)
                    {
                        threh.Image = img;
                    }
                    else
                    {
                        _hThumbHandle = new Bitmap(img, sz);
                        threh.Image = _hThumbHandle;
                    }
                }
                else
                {
                    // As with the vertical thumb, _hThumbHandle keeps its copy until the next
                    // resize or Dispose.
                    threh.Image = null;
                }
            }
        }

        #endregion
    }
}
