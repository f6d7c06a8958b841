/*
 * Applies a theme to the viewer pane and defines the color and font properties that the theme
 * writes to. UpdateThemeProperties reads one theme entry per property and assigns it through the
 * public setter. When the theme gives nothing, it calls the matching Reset method instead, or
 * assigns null for fonts, so the setter side effects run just as they would for a user assignment.
 * Each setter stores a backing field, skips all work when the value is unchanged, raises
 * OnPropertyChanged, and then pushes the value to the object that draws it or invalidates the
 * panel that shows it.
 */
using C1.TorveRex;
using C1.Util.DX;
using C1.Win.BeldaTor;
using C1.Win.C1Themes.Shared;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer.Localization;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Windows.Forms;

namespace C1.Win.FlexViewer
{
    public partial class C1FlexViewerPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
    {
        /// <summary>
        /// Assigns every themed property from tp in one pass, grouped as common, preview, outlines,
        /// parameters and thumbnails. Each color key is read with GetColor, and an empty result
        /// resets the property to its default. This way, switching from a theme that set a value to
        /// one that does not leaves no color from the earlier theme behind. Fonts are checked with
        /// HasValue instead, and a missing font becomes null rather than a default.
        /// </summary>
        private void UpdateThemeProperties(C1ThemeProxy tp)
        {
            // The outline button color setters below write into _style, so the whole pass runs
            // between BeginUpdate and EndUpdate rather than issuing those style writes outside
            // that bracket.
            _style.BeginUpdate();

            // The finally makes EndUpdate run even if a theme lookup or a setter throws partway
            // through, so the BeginUpdate above is always balanced.
            try
            {
                // common
                var val = tp.GetColor(@"C1FlexViewer\Common\BackColor");
                // Color.IsEmpty is true only for Color.Empty, not for black or for a color with
                // zero alpha, so a theme entry that is explicitly transparent still counts as set
                // and is assigned.
                if (!val.IsEmpty)
                {
                    // Only the control background goes through Util.MakeOpaque here; the other
                    // colors in this method are handed to their setters exactly as the theme
                    // returns them.
                    BackColor = Util.MakeOpaque(val);
                }
                else
                {
                    // ResetBackColor is the Control base method, so with no themed value the
                    // background returns to the Control default rather than to a def_ field of
                    // this class.
                    ResetBackColor();
                }

                // The SplitterColor setter itself invalidates both splitters, so this assignment
                // needs no extra repaint call.
                val = tp.GetColor(@"C1FlexViewer\Common\SplitterColor");
                if (!val.IsEmpty)
                {
                    SplitterColor = val;
                }
                else
                {
                    ResetSplitterColor();
                }

                // preview
                val = tp.GetColor(@"C1FlexViewer\Preview\PageAreaBackColor");
                // PageAreaBackColor, and PageFillColor below, force full alpha in their setters,
                // so a translucent theme color arrives there stored as opaque.
                if (!val.IsEmpty)
                {
                    PageAreaBackColor = val;
                }
                else
                {
                    ResetPageAreaBackColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Preview\PageFillColor");
                if (!val.IsEmpty)
                {
                    PageFillColor = val;
                }
                else
                {
                    ResetPageFillColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Preview\LoadingPageForeColor");
                // LoadingPageForeColor only triggers a repaint while Generating is true; at other
                // times the themed value is just stored for the next paint.
                if (!val.IsEmpty)
                {
                    LoadingPageForeColor = val;
                }
                else
                {
                    ResetLoadingPageForeColor();
                }

                // The same local is reused for each font key below; fonts need HasValue because,
                // unlike the color path, no empty sentinel is checked after GetFont.
                var propName = @"C1FlexViewer\Preview\LoadingPageFont";
                if (tp.HasValue(propName))
                {
                    LoadingPageFont = tp.GetFont(propName);
                }
                else
                {
                    // Null means no themed font; GetLoadingPageFont then falls back to
                    // def_LoadingPageFont when the loading message is drawn.
                    LoadingPageFont = null;
                }

                val = tp.GetColor(@"C1FlexViewer\Preview\FindMatchHighlightColor");
                // The highlight colors keep whatever alpha the theme supplies; their setters do
                // not force opacity.
                if (!val.IsEmpty)
                {
                    FindMatchHighlightColor = val;
                }
                else
                {
                    ResetFindMatchHighlightColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Preview\ActiveFindMatchHighlightColor");
                if (!val.IsEmpty)
                {
                    ActiveFindMatchHighlightColor = val;
                }
                else
                {
                    ResetActiveFindMatchHighlightColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Preview\SelectionHighlightColor");
                if (!val.IsEmpty)
                {
                    SelectionHighlightColor = val;
                }
                else
                {
                    ResetSelectionHighlightColor();
                }

                // Neither touch grip setter invalidates anything, so these two values take effect
                // the next time a grip is painted.
                val = tp.GetColor(@"C1FlexViewer\Preview\TouchGripBackColor");
                if (!val.IsEmpty)
                {
                    TouchGripBackColor = val;
                }
                else
                {
                    ResetTouchGripBackColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Preview\TouchGripBorderColor");
                if (!val.IsEmpty)
                {
                    TouchGripBorderColor = val;
                }
                else
                {
                    ResetTouchGripBorderColor();
                }

                // outlines
                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineAreaBackColor");
                // OutlineAreaBackColor is forwarded to _outlineViewer as a ColorF by its setter.
                if (!val.IsEmpty)
                {
                    OutlineAreaBackColor = val;
                }
                else
                {
                    ResetOutlineAreaBackColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineLineColor");
                if (!val.IsEmpty)
                {
                    OutlineLineColor = val;
                }
                else
                {
                    ResetOutlineLineColor();
                }

                // Each outline item color setter invalidates _outlinePanel itself, so every
                // changed color in this block requests its own repaint of that panel.
                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineBackColorNormal");
                if (!val.IsEmpty)
                {
                    OutlineBackColorNormal = val;
                }
                else
                {
                    ResetOutlineBackColorNormal();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineBackColorHot");
                if (!val.IsEmpty)
                {
                    OutlineBackColorHot = val;
                }
                else
                {
                    ResetOutlineBackColorHot();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineBackColorHotSelected");
                if (!val.IsEmpty)
                {
                    OutlineBackColorHotSelected = val;
                }
                else
                {
                    ResetOutlineBackColorHotSelected();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineBackColorSelected");
                if (!val.IsEmpty)
                {
                    OutlineBackColorSelected = val;
                }
                else
                {
                    ResetOutlineBackColorSelected();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineForeColorNormal");
                if (!val.IsEmpty)
                {
                    OutlineForeColorNormal = val;
                }
                else
                {
                    ResetOutlineForeColorNormal();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineForeColorHot");
                if (!val.IsEmpty)
                {
                    OutlineForeColorHot = val;
                }
                else
                {
                    ResetOutlineForeColorHot();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineForeColorHotSelected");
                if (!val.IsEmpty)
                {
                    OutlineForeColorHotSelected = val;
                }
                else
                {
                    ResetOutlineForeColorHotSelected();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\OutlineForeColorSelected");
                if (!val.IsEmpty)
                {
                    OutlineForeColorSelected = val;
                }
                else
                {
                    ResetOutlineForeColorSelected();
                }

                propName = @"C1FlexViewer\Outlines\OutlineFont";
                if (tp.HasValue(propName))
                {
                    OutlineFont = tp.GetFont(propName);
                }
                else
                {
                    // Assigning null clears any font set by a previous theme, so switching themes
                    // never keeps an old outline font.
                    OutlineFont = null;
                }

                // The theme key segment Default corresponds to the ...Normal properties, Hot to
                // ...Hot, and HotPressed to ...Pressed, so the key names and property names differ
                // on purpose in this block.
                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\Default\ForeColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonForeColorNormal = val;
                }
                else
                {
                    ResetOutlineButtonForeColorNormal();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\Default\BackColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonBackColorNormal = val;
                }
                else
                {
                    ResetOutlineButtonBackColorNormal();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\Default\BorderColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonBorderColorNormal = val;
                }
                else
                {
                    ResetOutlineButtonBorderColorNormal();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\Hot\ForeColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonForeColorHot = val;
                }
                else
                {
                    ResetOutlineButtonForeColorHot();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\Hot\BackColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonBackColorHot = val;
                }
                else
                {
                    ResetOutlineButtonBackColorHot();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\Hot\BorderColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonBorderColorHot = val;
                }
                else
                {
                    ResetOutlineButtonBorderColorHot();
                }

                // HotPressed keys feed the ...Pressed properties; there is no separate plain
                // Pressed theme key read here.
                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\HotPressed\ForeColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonForeColorPressed = val;
                }
                else
                {
                    ResetOutlineButtonForeColorPressed();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\HotPressed\BackColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonBackColorPressed = val;
                }
                else
                {
                    ResetOutlineButtonBackColorPressed();
                }

                val = tp.GetColor(@"C1FlexViewer\Outlines\CollapseButton\HotPressed\BorderColor");
                if (!val.IsEmpty)
                {
                    OutlineButtonBorderColorPressed = val;
                }
                else
                {
                    ResetOutlineButtonBorderColorPressed();
                }

                // parameters
                val = tp.GetColor(@"C1FlexViewer\Parameters\ParamHeaderBackColor");
                // The parameter panel colors are read the same way: a non-empty color is assigned
                // and an empty one resets the property to its def_ default.
                if (!val.IsEmpty)
                {
                    ParamHeaderBackColor = val;
                }
                else
                {
                    ResetParamHeaderBackColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Parameters\ParamHeaderForeColor");
                if (!val.IsEmpty)
                {
                    ParamHeaderForeColor = val;
                }
                else
                {
                    ResetParamHeaderForeColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Parameters\ParamErrorForeColor");
                if (!val.IsEmpty)
                {
                    ParamErrorForeColor = val;
                }
                else
                {
                    ResetParamErrorForeColor();
                }

                // thumbnails
                val = tp.GetColor(@"C1FlexViewer\Thumbnails\ThumbAreaBackColor");
                // The thumbnail colors come last; none of them is applied before _style.EndUpdate
                // in the finally block below.
                if (!val.IsEmpty)
                {
                    ThumbAreaBackColor = val;
                }
                else
                {
                    ResetThumbAreaBackColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Thumbnails\ThumbBackColorHot");
                if (!val.IsEmpty)
                {
                    ThumbBackColorHot = val;
                }
                else
                {
                    ResetThumbBackColorHot();
                }

                val = tp.GetColor(@"C1FlexViewer\Thumbnails\ThumbBackColorSelected");
                if (!val.IsEmpty)
                {
                    ThumbBackColorSelected = val;
                }
                else
                {
                    ResetThumbBackColorSelected();
                }

                val = tp.GetColor(@"C1FlexViewer\Thumbnails\ThumbBackColorPressed");
                if (!val.IsEmpty)
                {
                    ThumbBackColorPressed = val;
                }
                else
                {
                    ResetThumbBackColorPressed();
                }

                val = tp.GetColor(@"C1FlexViewer\Thumbnails\ThumbPageNumBackColor");
                if (!val.IsEmpty)
                {
                    ThumbPageNumBackColor = val;
                }
                else
                {
                    ResetThumbPageNumBackColor();
                }

                val = tp.GetColor(@"C1FlexViewer\Thumbnails\ThumbPageNumForeColor");
                if (!val.IsEmpty)
                {
                    ThumbPageNumForeColor = val;
                }
                else
                {
                    ResetThumbPageNumForeColor();
                }

                propName = @"C1FlexViewer\Thumbnails\ThumbPageNumFont";
                if (tp.HasValue(propName))
                {
                    ThumbPageNumFont = tp.GetFont(propName);
                }
                else
                {
                    // A null ThumbPageNumFont clears any earlier themed font for the thumbnail
                    // page numbers.
                    ThumbPageNumFont = null;
                }

                val = tp.GetColor(@"C1FlexViewer\Thumbnails\ThumbPageAreaBackColor");
                if (!val.IsEmpty)
                {
                    ThumbPageAreaBackColor = val;
                }
                else
                {
                    ResetThumbPageAreaBackColor();
                }
            }
            finally
            {
                // EndUpdate is reached whether the block above completes or throws partway
                // through.
                _style.EndUpdate();
            }
        }

        #region Common properties

        /// <summary>
        /// The color used to fill the area behind the document pages.
        /// </summary>
        [C1Description("C1FlexViewerPane.PageAreaBackColor", "The color used to fill the area behind the document pages.")]
        [C1Category("Colors")]
        public Color PageAreaBackColor
        {
            // Returns the stored value, which the setter below always keeps at full alpha.
            get { return _pageAreaBackColor; }
            // The setter normalizes first and only then compares, so every stored value has alpha
            // 255 and the change check sees the normalized color.
            set
            {
                // Color.FromArgb(0xFF, value) keeps R, G and B and replaces only the alpha. For
                // example, A=128, R=10, G=20, B=30 becomes A=255, R=10, G=20, B=30. A color that
                // is already fully opaque is left untouched, including a named color.
                if (value.A < 0xFF)
                    value = Color.FromArgb(0xFF, value);

                // Because the comparison follows normalization, assigning a translucent version of
                // the current color changes nothing and raises no notification.
                if (_pageAreaBackColor != value)
                {
                    _pageAreaBackColor = value;
                    // _pageViewer.BackColor is shared with PageFillColor: in paginated mode it
                    // shows this page area color, otherwise PageFillColor owns it. Changing this
                    // property while not paginated therefore only stores the value and notifies.
                    if (Paginated)
                    {
                        _pageViewer.BackColor = new ColorF(value);
                    }
                    // The notification comes after the field update, so handlers that read
                    // PageAreaBackColor see the new value.
                    OnPropertyChanged(@"PageAreaBackColor");
                }
            }
        }

        /// <summary>
        /// Designer pattern method: returns true only when the color differs from
        /// def_PageAreaBackColor, so a default value is not written out.
        /// </summary>
        protected internal bool ShouldSerializePageAreaBackColor()
        {
            return _pageAreaBackColor != def_PageAreaBackColor;
        }
        /// <summary>
        /// Resets the PageAreaBackColor property to its default value.
        /// </summary>
        public void ResetPageAreaBackColor()
        {
            // Reset goes through the setter, so alpha normalization, the viewer update and the
            // change notification all run as for any assignment.
            PageAreaBackColor = def_PageAreaBackColor;
        }

        /// <summary>
        /// The color used to fill the document pages before drawing the content.
        /// </summary>
        [C1Description("C1FlexViewerPane.PageFillColor", "The color used to fill the document pages before drawing the content.")]
        [C1Category("Colors")]
        public Color PageFillColor
        {
            get { return _pageFillColor; }
            set
            {
                // The same alpha normalization as PageAreaBackColor; a translucent fill is stored
                // opaque and only then compared.
                if (value.A < 0xFF)
                    value = Color.FromArgb(0xFF, value);

                if (_pageFillColor != value)
                {
                    // The pending thumbnail list is cleared before the new fill is stored, and the
                    // cached thumbnail images are dropped right after. This means no thumbnail
                    // drawn with the old page fill is kept or queued.
                    ClearThumbsToDraw();
                    _pageFillColor = value;
                    // Every element of _thumbPanel loses its cached image, not just the visible
                    // ones, so any thumbnail drawn later is produced again after this change.
                    ClearThumbImages(_thumbPanel.Elements);

                    // This is the counterpart to the Paginated check in PageAreaBackColor: in
                    // non-paginated mode the page fill is what _pageViewer uses as its background.
                    if (!Paginated)
                    {
                        _pageViewer.BackColor = new ColorF(value);
                    }

                    OnPropertyChanged(@"PageFillColor");
                    // Only the panel currently shown is invalidated, either the thumbnail view or
                    // the page view; the hidden one shows the new fill on its next paint.
                    if (ThumbViewActive)
                    {
                        _thumbPanel.Invalidate();
                    }
                    else
                    {
                        _pagePanel.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the fill differs from def_PageFillColor, so the default is not
        /// serialized.
        /// </summary>
        protected internal bool ShouldSerializePageFillColor()
        {
            return _pageFillColor != def_PageFillColor;
        }
        /// <summary>
        /// Resets the PageFillColor property to its default value.
        /// </summary>
        public void ResetPageFillColor()
        {
            // Routes through the setter, so resetting also discards thumbnail images and repaints
            // the active panel.
            PageFillColor = def_PageFillColor;
        }

        /// <summary>
        /// The color used to draw the message on a page which is not loaded yet.
        /// </summary>
        [C1Description("C1FlexViewerPane.LoadingPageForeColor", "The color used to draw the message on a page which is not loaded yet.")]
        [C1Category("Colors")]
        public Color LoadingPageForeColor
        {
            // Unlike the page colors, this color is stored with its alpha unchanged.
            get { return _loadingPageForeColor; }
            set
            {
                if (_loadingPageForeColor != value)
                {
                    _loadingPageForeColor = value;
                    OnPropertyChanged(@"LoadingPageForeColor");
                    // The loading message is only repainted while Generating is true; outside
                    // generation the value is stored and used on a later paint.
                    if (Generating)
                        _pagePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_LoadingPageForeColor.
        /// </summary>
        protected internal bool ShouldSerializeLoadingPageForeColor()
        {
            return _loadingPageForeColor != def_LoadingPageForeColor;
        }
        /// <summary>
        /// Resets the LoadingPageForeColor property to its default value.
        /// </summary>
        public void ResetLoadingPageForeColor()
        {
            // Reset uses the setter, so a notification is raised if the value actually changes.
            LoadingPageForeColor = def_LoadingPageForeColor;
        }

        /// <summary>
        /// Specifies the font used for drawing the message on a page which is not loaded yet.
        /// </summary>
        [C1Description("C1FlexViewerPane.LoadingPageFont", "Specifies the font used for drawing the message on a page which is not loaded yet.")]
        [C1Category("Appearance")]
        [DefaultValue(null)]
        [Localizable(true)]
        public Font LoadingPageFont
        {
            // May return null; code that draws the message should use GetLoadingPageFont, which
            // supplies the default in that case.
            get { return _loadingPageFont; }
            set
            {
                // Font does not overload the != operator, so this is a reference comparison:
                // assigning a different Font instance with identical settings still counts as a
                // change and raises a notification.
                if (_loadingPageFont != value)
                {
                    // No invalidation follows, so a new font appears only when the page panel next
                    // repaints.
                    _loadingPageFont = value;
                    OnPropertyChanged(@"LoadingPageFont");
                }
            }
        }

        /// <summary>
        /// Internal accessor that turns a null LoadingPageFont into def_LoadingPageFont, so callers
        /// always get a font as long as that default is set.
        /// </summary>
        internal Font GetLoadingPageFont()
        {
            return _loadingPageFont ?? def_LoadingPageFont;
        }

        #endregion

        #region Highlighting properties

        /// <summary>
        /// The color used to highlight each find match except the active one.
        /// </summary>
        [C1Description("C1FlexViewerPane.FindMatchHighlightColor", "The color used to highlight each find match except the active one.")]
        [C1Category("Colors")]
        public Color FindMatchHighlightColor
        {
            // Returns the stored value; the same color is also copied into _findMatchHighlight by
            // the setter.
            get { return _findMatchHighlightColor; }
            set
            {
                if (_findMatchHighlightColor != value)
                {
                    // The field and _findMatchHighlight.BackColor are updated together, keeping
                    // the property and the highlight object in step.
                    _findMatchHighlightColor = value;
                    _findMatchHighlight.BackColor = value;
                    OnPropertyChanged(@"FindMatchHighlightColor");
                    // A repaint is requested only when a search manager exists and has found
                    // positions; with no matches on screen there is nothing to redraw.
                    if (_textSearchManager != null && _textSearchManager.HasFoundPositions())
                        _pagePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_FindMatchHighlightColor.
        /// </summary>
        protected internal bool ShouldSerializeFindMatchHighlightColor()
        {
            return _findMatchHighlightColor != def_FindMatchHighlightColor;
        }
        /// <summary>
        /// Resets the FindMatchHighlightColor property to its default value.
        /// </summary>
        public void ResetFindMatchHighlightColor()
        {
            // Reset uses the setter, so _findMatchHighlight is updated too.
            FindMatchHighlightColor = def_FindMatchHighlightColor;
        }

        /// <summary>
        /// The color used to highlight the active find match.
        /// </summary>
        [C1Description("C1FlexViewerPane.ActiveFindMatchHighlightColor", "The color used to highlight the active find match.")]
        [C1Category("Colors")]
        public Color ActiveFindMatchHighlightColor
        {
            get { return _activeFindMatchHighlightColor; }
            set
            {
                if (_activeFindMatchHighlightColor != value)
                {
                    // Mirrors FindMatchHighlightColor but writes to _activeFindMatchHighlight, the
                    // highlight object used for the active match.
                    _activeFindMatchHighlightColor = value;
                    _activeFindMatchHighlight.BackColor = value;
                    OnPropertyChanged(@"ActiveFindMatchHighlightColor");
                    // The same guard as for the other find match color: the page panel is
                    // repainted only while found positions exist.
                    if (_textSearchManager != null && _textSearchManager.HasFoundPositions())
                        _pagePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_ActiveFindMatchHighlightColor.
        /// </summary>
        protected internal bool ShouldSerializeActiveFindMatchHighlightColor()
        {
            return _activeFindMatchHighlightColor != def_ActiveFindMatchHighlightColor;
        }
        /// <summary>
        /// Resets the ActiveFindMatchHighlightColor property to its default value.
        /// </summary>
        public void ResetActiveFindMatchHighlightColor()
        {
            // Reset through the setter keeps _activeFindMatchHighlight in step with the property.
            ActiveFindMatchHighlightColor = def_ActiveFindMatchHighlightColor;
        }

        /// <summary>
        /// The color used to highlight text selection.
        /// </summary>
        [C1Description("C1FlexViewerPane.SelectionHighlightColor", "The color used to highlight text selection.")]
        [C1Category("Colors")]
        public Color SelectionHighlightColor
        {
            get { return _selectionHighlightColor; }
            set
            {
                if (_selectionHighlightColor != value)
                {
                    // The field and _selectionHighlight.BackColor change together before the
                    // notification.
                    _selectionHighlightColor = value;
                    _selectionHighlight.BackColor = value;
                    OnPropertyChanged(@"SelectionHighlightColor");
                    // A repaint is requested only while a selection range exists; with
                    // _selectedRange null no selection is drawn.
                    if (_selectedRange != null)
                        _pagePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_SelectionHighlightColor.
        /// </summary>
        protected internal bool ShouldSerializeSelectionHighlightColor()
        {
            return _selectionHighlightColor != def_SelectionHighlightColor;
        }
        /// <summary>
        /// Resets the SelectionHighlightColor property to its default value.
        /// </summary>
        public void ResetSelectionHighlightColor()
        {
            // Reset through the setter also updates _selectionHighlight.
            SelectionHighlightColor = def_SelectionHighlightColor;
        }

        /// <summary>
        /// The color used for filling background of a grip handle for text selection with touch.
        /// </summary>
        [C1Description("C1FlexViewerPane.TouchGripBackColor", "The color used for filling background of a grip handle for text selection with touch.")]
        [C1Category("Colors")]
        public Color TouchGripBackColor
        {
            get { return _touchGripBackColor; }
            set
            {
                if (_touchGripBackColor != value)
                {
                    // Only stores the color and notifies; no panel is invalidated, so a grip
                    // already on screen keeps the old color until its next paint.
                    _touchGripBackColor = value;
                    OnPropertyChanged(@"TouchGripBackColor");
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_TouchGripBackColor.
        /// </summary>
        protected internal bool ShouldSerializeTouchGripBackColor()
        {
            return _touchGripBackColor != def_TouchGripBackColor;
        }
        /// <summary>
        /// Resets the TouchGripBackColor property to its default value.
        /// </summary>
        public void ResetTouchGripBackColor()
        {
            TouchGripBackColor = def_TouchGripBackColor;
        }

        /// <summary>
        /// The color used for drawing border of a selection grip handle.
        /// </summary>
        [C1Description("C1FlexViewerPane.TouchGripBorderColor", "The color used for drawing border of a selection grip handle.")]
        [C1Category("Colors")]
        public Color TouchGripBorderColor
        {
            get { return _touchGripBorderColor; }
            set
            {
                if (_touchGripBorderColor != value)
                {
                    // The same as TouchGripBackColor: the value is stored and announced, with no
                    // repaint.
                    _touchGripBorderColor = value;
                    OnPropertyChanged(@"TouchGripBorderColor");
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_TouchGripBorderColor.
        /// </summary>
        protected internal bool ShouldSerializeTouchGripBorderColor()
        {
            return _touchGripBorderColor != def_TouchGripBorderColor;
        }
        /// <summary>
        /// Resets the TouchGripBorderColor property to its default value.
        /// </summary>
        public void ResetTouchGripBorderColor()
        {
            TouchGripBorderColor = def_TouchGripBorderColor;
        }

        #endregion

        #region Layout properties

        /// <summary>
        /// The color of the splitter for resizing the outline and parameter panels.
        /// </summary>
        [C1Description("C1FlexViewerPane.SplitterColor", "The color of the splitter for resizing the outline and parameter panels.")]
        [C1Category("Colors")]
        public Color SplitterColor
        {
            get { return _splitterColor; }
            set
            {
                if (_splitterColor != value)
                {
                    // Both _paramSplitter and _otSplitter draw with this one color, so both are
                    // invalidated after the notification.
                    _splitterColor = value;
                    OnPropertyChanged(@"SplitterColor");
                    _paramSplitter.Invalidate();
                    _otSplitter.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_SplitterColor.
        /// </summary>
        protected internal bool ShouldSerializeSplitterColor()
        {
            return _splitterColor != def_SplitterColor;
        }
        /// <summary>
        /// Resets the SplitterColor property to its default value.
        /// </summary>
        public void ResetSplitterColor()
        {
            SplitterColor = def_SplitterColor;
        }

        #endregion

        #region Outline properties
        /// <summary>
        /// The background color for the outline panel.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineAreaBackColor", "The background color for the outline panel.")]
        [C1Category("Colors")]
        public Color OutlineAreaBackColor
        {
            get { return _outlineAreaBackColor; }
            set
            {
                if (_outlineAreaBackColor != value)
                {
                    // The field is stored and converted to the ColorF used by _outlineViewer; no
                    // explicit invalidation follows.
                    _outlineAreaBackColor = value;
                    _outlineViewer.BackColor = new ColorF(value);
                    OnPropertyChanged(@"OutlineAreaBackColor");
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineAreaBackColor.
        /// </summary>
        protected internal bool ShouldSerializeOutlineAreaBackColor()
        {
            return _outlineAreaBackColor != def_OutlineAreaBackColor;
        }

        /// <summary>
        /// Resets the OutlineAreaBackColor property to its default value.
        /// </summary>
        public void ResetOutlineAreaBackColor()
        {
            // Reset through the setter also updates _outlineViewer.BackColor.
            OutlineAreaBackColor = def_OutlineAreaBackColor;
        }

        /// <summary>
        /// The color of a vertical line drawn for child outline nodes.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineLineColor", "The color of a vertical line drawn for child outline nodes.")]
        [C1Category("Colors")]
        public Color OutlineLineColor
        {
            get { return _outlineLineColor; }
            set
            {
                if (_outlineLineColor != value)
                {
                    // Stored and followed by an invalidation of _outlinePanel, the pattern shared
                    // by all the outline item colors below.
                    _outlineLineColor = value;
                    OnPropertyChanged(@"OutlineLineColor");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineLineColor.
        /// </summary>
        protected internal bool ShouldSerializeOutlineLineColor()
        {
            return _outlineLineColor != def_OutlineLineColor;
        }
        /// <summary>
        /// Resets the OutlineLineColor property to its default value.
        /// </summary>
        public void ResetOutlineLineColor()
        {
            OutlineLineColor = def_OutlineLineColor;
        }

        /// <summary>
        /// The background color used for filling outline items in normal state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineBackColorNormal", "The background color used for filling outline items in normal state.")]
        [C1Category("Colors")]
        public Color OutlineBackColorNormal
        {
            get { return _outlineBackColorNormal; }
            set
            {
                if (_outlineBackColorNormal != value)
                {
                    // This color is kept only in the field, which is read when _outlinePanel
                    // repaints after the invalidation below.
                    _outlineBackColorNormal = value;
                    OnPropertyChanged(@"OutlineBackColorNormal");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineBackColorNormal.
        /// </summary>
        protected internal bool ShouldSerializeOutlineBackColorNormal()
        {
            return _outlineBackColorNormal != def_OutlineBackColorNormal;
        }
        /// <summary>
        /// Resets the OutlineBackColorNormal property to its default value.
        /// </summary>
        public void ResetOutlineBackColorNormal()
        {
            OutlineBackColorNormal = def_OutlineBackColorNormal;
        }

        /// <summary>
        /// The background color used for filling outline items in 'hot' state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineBackColorHot", "The background color used for filling outline items in 'hot' state.")]
        [C1Category("Colors")]
        public Color OutlineBackColorHot
        {
            get { return _outlineBackColorHot; }
            set
            {
                if (_outlineBackColorHot != value)
                {
                    // Hot item background, stored in the field; the invalidation lets
                    // _outlinePanel repaint with the new value.
                    _outlineBackColorHot = value;
                    OnPropertyChanged(@"OutlineBackColorHot");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineBackColorHot.
        /// </summary>
        protected internal bool ShouldSerializeOutlineBackColorHot()
        {
            return _outlineBackColorHot != def_OutlineBackColorHot;
        }
        /// <summary>
        /// Resets the OutlineBackColorHot property to its default value.
        /// </summary>
        public void ResetOutlineBackColorHot()
        {
            OutlineBackColorHot = def_OutlineBackColorHot;
        }

        /// <summary>
        /// The background color used for filling the selected outline item in 'hot' state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineBackColorHotSelected", "The background color used for filling the selected outline item in 'hot' state.")]
        [C1Category("Colors")]
        public Color OutlineBackColorHotSelected
        {
            get { return _outlineBackColorHotSelected; }
            set
            {
                if (_outlineBackColorHotSelected != value)
                {
                    // This background applies to an item that is both selected and hot, kept
                    // separate from the plain hot and plain selected colors.
                    _outlineBackColorHotSelected = value;
                    OnPropertyChanged(@"OutlineBackColorHotSelected");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineBackColorHotSelected.
        /// </summary>
        protected internal bool ShouldSerializeOutlineBackColorHotSelected()
        {
            return _outlineBackColorHotSelected != def_OutlineBackColorHotSelected;
        }
        /// <summary>
        /// Resets the OutlineBackColorHotSelected property to its default value.
        /// </summary>
        public void ResetOutlineBackColorHotSelected()
        {
            OutlineBackColorHotSelected = def_OutlineBackColorHotSelected;
        }

        /// <summary>
        /// The background color used for filling the selected outline item.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineBackColorSelected", "The background color used for filling the selected outline item.")]
        [C1Category("Colors")]
        public Color OutlineBackColorSelected
        {
            get { return _outlineBackColorSelected; }
            set
            {
                if (_outlineBackColorSelected != value)
                {
                    // Background for the selected item when it is not hot, stored before
                    // _outlinePanel is invalidated.
                    _outlineBackColorSelected = value;
                    OnPropertyChanged(@"OutlineBackColorSelected");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineBackColorSelected.
        /// </summary>
        protected internal bool ShouldSerializeOutlineBackColorSelected()
        {
            return _outlineBackColorSelected != def_OutlineBackColorSelected;
        }
        /// <summary>
        /// Resets the OutlineBackColorSelected property to its default value.
        /// </summary>
        public void ResetOutlineBackColorSelected()
        {
            OutlineBackColorSelected = def_OutlineBackColorSelected;
        }

        /// <summary>
        /// The foreground color used for drawing text on the outline items in normal state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineForeColorNormal", "The foreground color used for drawing text on the outline items in normal state.")]
        [C1Category("Colors")]
        public Color OutlineForeColorNormal
        {
            get { return _outlineForeColorNormal; }
            set
            {
                if (_outlineForeColorNormal != value)
                {
                    // Text color for items in normal state, applied when _outlinePanel next
                    // paints.
                    _outlineForeColorNormal = value;
                    OnPropertyChanged(@"OutlineForeColorNormal");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineForeColorNormal.
        /// </summary>
        protected internal bool ShouldSerializeOutlineForeColorNormal()
        {
            return _outlineForeColorNormal != def_OutlineForeColorNormal;
        }
        /// <summary>
        /// Resets the OutlineForeColorNormal property to its default value.
        /// </summary>
        public void ResetOutlineForeColorNormal()
        {
            OutlineForeColorNormal = def_OutlineForeColorNormal;
        }

        /// <summary>
        /// The foreground color used for drawing text on 'hot' outline items.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineForeColorHot", "The foreground color used for drawing text on 'hot' outline items.")]
        [C1Category("Colors")]
        public Color OutlineForeColorHot
        {
            get { return _outlineForeColorHot; }
            set
            {
                if (_outlineForeColorHot != value)
                {
                    // Text color for hot items, stored before the panel is invalidated.
                    _outlineForeColorHot = value;
                    OnPropertyChanged(@"OutlineForeColorHot");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineForeColorHot.
        /// </summary>
        protected internal bool ShouldSerializeOutlineForeColorHot()
        {
            return _outlineForeColorHot != def_OutlineForeColorHot;
        }
        /// <summary>
        /// Resets the OutlineForeColorHot property to its default value.
        /// </summary>
        public void ResetOutlineForeColorHot()
        {
            OutlineForeColorHot = def_OutlineForeColorHot;
        }

        /// <summary>
        /// The foreground color used for drawing text on a selected outline item when it is also 'hot'.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineForeColorHotSelected", "The foreground color used for drawing text on a selected outline item when it is also 'hot'.")]
        [C1Category("Colors")]
        public Color OutlineForeColorHotSelected
        {
            get { return _outlineForeColorHotSelected; }
            set
            {
                if (_outlineForeColorHotSelected != value)
                {
                    // Text color for an item that is both selected and hot, the text counterpart
                    // of OutlineBackColorHotSelected.
                    _outlineForeColorHotSelected = value;
                    OnPropertyChanged(@"OutlineForeColorHotSelected");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineForeColorHotSelected.
        /// </summary>
        protected internal bool ShouldSerializeOutlineForeColorHotSelected()
        {
            return _outlineForeColorHotSelected != def_OutlineForeColorHotSelected;
        }
        /// <summary>
        /// Resets the OutlineForeColorHotSelected property to its default value.
        /// </summary>
        public void ResetOutlineForeColorHotSelected()
        {
            OutlineForeColorHotSelected = def_OutlineForeColorHotSelected;
        }

        /// <summary>
        /// The foreground color used for drawing text on a selected outline item.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineForeColorSelected", "The foreground color used for drawing text on a selected outline item.")]
        [C1Category("Colors")]
        public Color OutlineForeColorSelected
        {
            get { return _outlineForeColorSelected; }
            set
            {
                if (_outlineForeColorSelected != value)
                {
                    // Text color for the selected item when it is not hot.
                    _outlineForeColorSelected = value;
                    OnPropertyChanged(@"OutlineForeColorSelected");
                    _outlinePanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineForeColorSelected.
        /// </summary>
        protected internal bool ShouldSerializeOutlineForeColorSelected()
        {
            return _outlineForeColorSelected != def_OutlineForeColorSelected;
        }
        /// <summary>
        /// Resets the OutlineForeColorSelected property to its default value.
        /// </summary>
        public void ResetOutlineForeColorSelected()
        {
            OutlineForeColorSelected = def_OutlineForeColorSelected;
        }

        /// <summary>
        /// The foreground color of the expand/collapse outline button in normal state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonForeColorNormal", "The foreground color of the expand/collapse outline button in normal state.")]
        [C1Category("Colors")]
        public Color OutlineButtonForeColorNormal
        {
            get { return _outlineButtonForeColorNormal; }
            set
            {
                if (_outlineButtonForeColorNormal != value)
                {
                    // Unlike the outline item colors, the button colors are not read from a field
                    // at paint time. They are written into _style under their StyleColor key, and
                    // no panel is invalidated here.
                    _outlineButtonForeColorNormal = value;
                    // The _style entry is the ColorF copy of the field; during
                    // UpdateThemeProperties this write happens between BeginUpdate and EndUpdate.
                    _style[StyleColor.OutlineButtonForeNormal] = new ColorF(value);
                    OnPropertyChanged(@"OutlineButtonForeColorNormal");
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineButtonForeColorNormal.
        /// </summary>
        protected internal bool ShouldSerializeOutlineButtonForeColorNormal()
        {
            return _outlineButtonForeColorNormal != def_OutlineButtonForeColorNormal;
        }
        /// <summary>
        /// Resets the OutlineButtonForeColorNormal property to its default value.
        /// </summary>
        public void ResetOutlineButtonForeColorNormal()
        {
            // Reset through the setter also rewrites the _style entry, keeping it in step with the
            // field.
            OutlineButtonForeColorNormal = def_OutlineButtonForeColorNormal;
        }

        /// <summary>
        /// The background color of the expand/collapse outline button in normal state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonBackColorNormal", "The background color of the expand/collapse outline button in normal state.")]
        [C1Category("Colors")]
        public Color OutlineButtonBackColorNormal
        {
            get { return _outlineButtonBackColorNormal; }
            set
            {
                if (_outlineButtonBackColorNormal != value)
                {
                    // The same pattern as the foreground button color: update the field, then the
                    // _style entry under StyleColor.OutlineButtonBackNormal, then notify.
                    _outlineButtonBackColorNormal = value;
                    _style[StyleColor.OutlineButtonBackNormal] = new ColorF(value);
                    OnPropertyChanged(@"OutlineButtonBackColorNormal");
                }
            }
        }

        /// <summary>
        /// Returns true only when the color differs from def_OutlineButtonBackColorNormal.
        /// </summary>
        protected internal bool ShouldSerializeOutlineButtonBackColorNormal()
        {
            return _outlineButtonBackColorNormal != def_OutlineButtonBackColorNormal;
        }
        /// <summary>
        /// Resets the OutlineButtonBackColorNormal property to its default value.
        /// </summary>
        public void ResetOutlineButtonBackColorNormal()
        {
            // Reset through the setter so the _style entry and the notification follow the default
            // value too.
            OutlineButtonBackColorNormal = def_OutlineButtonBackColorNormal;
        }

        #endregion
    }
}
