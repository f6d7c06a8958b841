/*
 * Defines the color, font, padding and size settings of the viewer pane and of the thumbnail view
 * that can replace the page view. Each setter compares against the stored field, stores the new
 * value, pushes it into the live rendering objects and raises a property-changed notification.
 * Those objects are the _style table, the parameter header and sections, the thumbnail viewer or
 * each thumbnail element, and paired ShouldSerialize and Reset methods compare against or restore
 * the def_ values. Switching ThumbViewActive swaps the visible viewer, re-targets both scroll bars
 * and builds the thumbnail elements from the page holders on first use. Thumbnail drawing is
 * queued once per page index under _extraSync, and a timer tick turns a pending-invalidate flag
 * into one repaint. CreateThumbsViewer has to run before any thumbnail setter, because those
 * dereference _thumbViewer and _thumbPanel without null checks.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using C1.Util;
using C1.Util.DX;
using C1.Util.Licensing;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using C1.Win.DxToolkit;
using C1.Win.GaldaZoPanel;
using C1.Win.C1Themes.Shared;
using C1.Win.FlexViewer.Localization;
using C1.FenleVel;

using System.Windows.Forms.Design;
using Font = System.Drawing.Font;

namespace C1.Win.FlexViewer
{
    #region C1FlexViewerPane
    public partial class C1FlexViewerPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
    {
        #region export properties

        #region OutlineButtonBorderColorNormal
        /// <summary>
        /// The border color of the expand/collapse outline button in normal state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonBorderColorNormal", "The border color of the expand/collapse outline button in normal state.")]
        [C1Category("Colors")]
        public Color OutlineButtonBorderColorNormal
        {
            // The Color field serves the getter and the ShouldSerialize comparison. The setter
            // also writes a ColorF built from the same value into _style under
            // StyleColor.OutlineButtonBorderNormal, so the two copies change together.
            get { return _outlineButtonBorderColorNormal; }
            set
            {
                // Assigning the stored value again does nothing: no _style write and no
                // PropertyChanged. System.Drawing.Color equality also compares the known-color
                // name, so Color.Red and Color.FromArgb(255, 0, 0) count as different and do
                // trigger an update.
                if (_outlineButtonBorderColorNormal != value)
                {
                    _outlineButtonBorderColorNormal = value;
                    _style[StyleColor.OutlineButtonBorderNormal] = new ColorF(value);
                    OnPropertyChanged("OutlineButtonBorderColorNormal");
                }
            }
        }
        /// <summary>
        /// Uses the ShouldSerialize naming pattern that the Windows Forms designer finds by
        /// reflection. The property is written to designer code only while it differs from
        /// def_OutlineButtonBorderColorNormal, and the getter returns that default for a fresh
        /// pane.
        /// </summary>
        protected internal bool ShouldSerializeOutlineButtonBorderColorNormal()
        {
            return _outlineButtonBorderColorNormal != def_OutlineButtonBorderColorNormal;
        }
        /// <summary>
        /// Resets value of OutlineButtonBorderColorNormal property.
        /// </summary>
        public void ResetOutlineButtonBorderColorNormal()
        {
            // Goes through the property setter, not the field, so the _style entry and
            // PropertyChanged listeners are updated as well; resetting when already at the default
            // is a no-op.
            OutlineButtonBorderColorNormal = def_OutlineButtonBorderColorNormal;
        }
        #endregion

        #region OutlineButtonForeColorHot
        /// <summary>
        /// The foreground color of the expand/collapse outline button in 'hot' state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonForeColorHot", "The foreground color of the expand/collapse outline button in 'hot' state.")]
        [C1Category("Colors")]
        public Color OutlineButtonForeColorHot
        {
            get { return _outlineButtonForeColorHot; }
            set
            {
                // Same guarded pattern as the normal-state border color. Here the ColorF goes into
                // the OutlineButtonForeHot slot, so each state and part has its own key in _style.
                if (_outlineButtonForeColorHot != value)
                {
                    _outlineButtonForeColorHot = value;
                    // _style is indexed by StyleColor, so the color is converted to ColorF only
                    // once per change rather than on every read.
                    _style[StyleColor.OutlineButtonForeHot] = new ColorF(value);
                    OnPropertyChanged("OutlineButtonForeColorHot");
                }
            }
        }
        protected internal bool ShouldSerializeOutlineButtonForeColorHot()
        {
            return _outlineButtonForeColorHot != def_OutlineButtonForeColorHot;
        }
        /// <summary>
        /// Resets value of OutlineButtonForeColorHot property.
        /// </summary>
        public void ResetOutlineButtonForeColorHot()
        {
            OutlineButtonForeColorHot = def_OutlineButtonForeColorHot;
        }
        #endregion

        #region OutlineButtonBackColorHot
        /// <summary>
        /// The background color of the expand/collapse outline button in 'hot' state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonBackColorHot", "The background color of the expand/collapse outline button in 'hot' state.")]
        [C1Category("Colors")]
        public Color OutlineButtonBackColorHot
        {
            get { return _outlineButtonBackColorHot; }
            set
            {
                // Unchanged values return early, so repeated assignments from a theme or designer
                // raise no redundant notifications.
                if (_outlineButtonBackColorHot != value)
                {
                    _outlineButtonBackColorHot = value;
                    _style[StyleColor.OutlineButtonBackHot] = new ColorF(value);
                    OnPropertyChanged("OutlineButtonBackColorHot");
                }
            }
        }
        protected internal bool ShouldSerializeOutlineButtonBackColorHot()
        {
            return _outlineButtonBackColorHot != def_OutlineButtonBackColorHot;
        }
        /// <summary>
        /// Resets value of OutlineButtonBackColorHot property.
        /// </summary>
        public void ResetOutlineButtonBackColorHot()
        {
            OutlineButtonBackColorHot = def_OutlineButtonBackColorHot;
        }
        #endregion

        #region OutlineButtonBorderColorHot
        /// <summary>
        /// The border color of the expand/collapse outline button in 'hot' state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonBorderColorHot", "The border color of the expand/collapse outline button in 'hot' state.")]
        [C1Category("Colors")]
        public Color OutlineButtonBorderColorHot
        {
            get { return _outlineButtonBorderColorHot; }
            set
            {
                // The hot-state border color is stored independently of the normal and pressed
                // border colors; changing one leaves the other two slots in _style untouched.
                if (_outlineButtonBorderColorHot != value)
                {
                    _outlineButtonBorderColorHot = value;
                    _style[StyleColor.OutlineButtonBorderHot] = new ColorF(value);
                    OnPropertyChanged("OutlineButtonBorderColorHot");
                }
            }
        }
        protected internal bool ShouldSerializeOutlineButtonBorderColorHot()
        {
            return _outlineButtonBorderColorHot != def_OutlineButtonBorderColorHot;
        }
        /// <summary>
        /// Resets value of OutlineButtonBorderColorHot property.
        /// </summary>
        public void ResetOutlineButtonBorderColorHot()
        {
            OutlineButtonBorderColorHot = def_OutlineButtonBorderColorHot;
        }
        #endregion

        #region OutlineButtonForeColorPressed
        /// <summary>
        /// The foreground color of the expand/collapse outline button in pressed state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonForeColorPressed", "The foreground color of the expand/collapse outline button in pressed state.")]
        [C1Category("Colors")]
        public Color OutlineButtonForeColorPressed
        {
            get { return _outlineButtonForeColorPressed; }
            set
            {
                // Pressed-state colors follow the same three-part split (fore, back, border) as
                // the hot state, each with its own def_ default for ShouldSerialize and Reset.
                if (_outlineButtonForeColorPressed != value)
                {
                    _outlineButtonForeColorPressed = value;
                    _style[StyleColor.OutlineButtonForePressed] = new ColorF(value);
                    OnPropertyChanged("OutlineButtonForeColorPressed");
                }
            }
        }
        protected internal bool ShouldSerializeOutlineButtonForeColorPressed()
        {
            return _outlineButtonForeColorPressed != def_OutlineButtonForeColorPressed;
        }
        /// <summary>
        /// Resets value of OutlineButtonForeColorPressed property.
        /// </summary>
        public void ResetOutlineButtonForeColorPressed()
        {
            OutlineButtonForeColorPressed = def_OutlineButtonForeColorPressed;
        }
        #endregion

        #region OutlineButtonBackColorPressed
        /// <summary>
        /// The background color of the expand/collapse outline button in pressed state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonBackColorPressed", "The background color of the expand/collapse outline button in pressed state.")]
        [C1Category("Colors")]
        public Color OutlineButtonBackColorPressed
        {
            get { return _outlineButtonBackColorPressed; }
            set
            {
                if (_outlineButtonBackColorPressed != value)
                {
                    _outlineButtonBackColorPressed = value;
                    // Writes the OutlineButtonBackPressed entry of _style; the notification is
                    // raised only after both the field and the style entry hold the new value.
                    _style[StyleColor.OutlineButtonBackPressed] = new ColorF(value);
                    OnPropertyChanged("OutlineButtonBackColorPressed");
                }
            }
        }
        protected internal bool ShouldSerializeOutlineButtonBackColorPressed()
        {
            return _outlineButtonBackColorPressed != def_OutlineButtonBackColorPressed;
        }
        /// <summary>
        /// Resets value of OutlineButtonBackColorPressed property.
        /// </summary>
        public void ResetOutlineButtonBackColorPressed()
        {
            OutlineButtonBackColorPressed = def_OutlineButtonBackColorPressed;
        }
        #endregion

        #region OutlineButtonBorderColorPressed
        /// <summary>
        /// The border color of the expand/collapse outline button in pressed state.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineButtonBorderColorPressed", "The border color of the expand/collapse outline button in pressed state.")]
        [C1Category("Colors")]
        public Color OutlineButtonBorderColorPressed
        {
            get { return _outlineButtonBorderColorPressed; }
            set
            {
                if (_outlineButtonBorderColorPressed != value)
                {
                    _outlineButtonBorderColorPressed = value;
                    // Last of the outline button colors; all of them share this store-field,
                    // write-style, notify order.
                    _style[StyleColor.OutlineButtonBorderPressed] = new ColorF(value);
                    OnPropertyChanged("OutlineButtonBorderColorPressed");
                }
            }
        }
        protected internal bool ShouldSerializeOutlineButtonBorderColorPressed()
        {
            return _outlineButtonBorderColorPressed != def_OutlineButtonBorderColorPressed;
        }
        /// <summary>
        /// Resets value of OutlineButtonBorderColorPressed property.
        /// </summary>
        public void ResetOutlineButtonBorderColorPressed()
        {
            OutlineButtonBorderColorPressed = def_OutlineButtonBorderColorPressed;
        }
        #endregion

        #region OutlineFont
        /// <summary>
        /// Specifies the font used for drawing outlines.
        /// </summary>
        [C1Description("C1FlexViewerPane.OutlineFont", "Specifies the font used for drawing outlines.")]
        [C1Category("Appearance")]
        [DefaultValue(null)]
        [Localizable(true)]
        public Font OutlineFont
        {
            // Returns the raw field, which is null until a font is assigned. With
            // DefaultValue(null), a null font is the unserialized state, and GetOutlineFont
            // supplies the effective font.
            get
            {
                return _outlineFont;
            }
            set
            {
                // Reference comparison: assigning a different Font object with the same family and
                // size still counts as a change here.
                if (_outlineFont != value)
                {
                    _outlineFont = value;
                    // Called on every change, including a change to null, so text layouts built
                    // with the previous font are dropped before the outline panel lays text out
                    // again.
                    _outlinePanel.ClearTextLayouts();
                    OnPropertyChanged("OutlineFont");
                }
            }
        }
        internal Font GetOutlineFont()
        {
            // Null-coalescing fallback: with no font assigned this yields def_OutlineFont, so
            // callers get the default instead of null.
            return _outlineFont ?? def_OutlineFont;
        }
        #endregion

        #region ParamHeaderBackColor
        /// <summary>
        /// The background color of the Parameters panel header.
        /// </summary>
        [C1Description("C1FlexViewerPane.ParamHeaderBackColor", "The background color of the Parameters panel header.")]
        [C1Category("Colors")]
        public Color ParamHeaderBackColor
        {
            get { return _paramHeaderBackColor; }
            set
            {
                // The color is stored even when there is no header to apply it to, so the getter
                // and ShouldSerialize still report it.
                if (_paramHeaderBackColor != value)
                {
                    _paramHeaderBackColor = value;
                    // The null check lets the color be set before _header exists. In that case
                    // only the field and the notification change.
                    if (_header != null)
                        _header.BackColor = value;
                    OnPropertyChanged("ParamHeaderBackColor");
                }
            }
        }
        protected internal bool ShouldSerializeParamHeaderBackColor()
        {
            return _paramHeaderBackColor != def_ParamHeaderBackColor;
        }
        /// <summary>
        /// Resets value of ParamHeaderBackColor property.
        /// </summary>
        public void ResetParamHeaderBackColor()
        {
            ParamHeaderBackColor = def_ParamHeaderBackColor;
        }
        #endregion

        #region ParamHeaderForeColor
        /// <summary>
        /// The foreground color of the Parameters panel header.
        /// </summary>
        [C1Description("C1FlexViewerPane.ParamHeaderForeColor", "The foreground color of the Parameters panel header.")]
        [C1Category("Colors")]
        public Color ParamHeaderForeColor
        {
            get { return _paramHeaderForeColor; }
            set
            {
                if (_paramHeaderForeColor != value)
                {
                    _paramHeaderForeColor = value;
                    // Same null guard as the background color; the foreground color is applied to
                    // _header only when the header object exists.
                    if (_header != null)
                        _header.ForeColor = value;
                    OnPropertyChanged("ParamHeaderForeColor");
                }
            }
        }
        protected internal bool ShouldSerializeParamHeaderForeColor()
        {
            return _paramHeaderForeColor != def_ParamHeaderForeColor;
        }
        /// <summary>
        /// Resets value of ParamHeaderForeColor property.
        /// </summary>
        public void ResetParamHeaderForeColor()
        {
            ParamHeaderForeColor = def_ParamHeaderForeColor;
        }
        #endregion

        #region ParamErrorForeColor
        /// <summary>
        /// The color of the validation error message displayed for the report parameters.
        /// </summary>
        [C1Description("C1FlexViewerPane.ParamErrorForeColor", "The color of the validation error message displayed for the report parameters.")]
        [C1Category("Colors")]
        public Color ParamErrorForeColor
        {
            get { return _paramErrorForeColor; }
            set
            {
                if(_paramErrorForeColor != value)
                {
                    _paramErrorForeColor = value;
                    // Every parameter section in _paramSections refreshes its error text color. An
                    // empty list just stores the value and raises the event.
                    foreach (var ps in _paramSections)
                    {
                        ps.UpdateErrForeColor();
                    }
                    OnPropertyChanged("ParamErrorForeColor");
                }
            }
        }
        protected internal bool ShouldSerializeParamErrorForeColor()
        {
            return _paramErrorForeColor != def_ParamErrorForeColor;
        }
        /// <summary>
        /// Resets value of ParamErrorForeColor property.
        /// </summary>
        public void ResetParamErrorForeColor()
        {
            ParamErrorForeColor = def_ParamErrorForeColor;
        }
        #endregion

        #region ThumbAreaBackColor
        /// <summary>
        /// The color used to fill the area behind the page thumbnails.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbAreaBackColor", "The color used to fill the area behind the page thumbnails.")]
        [C1Category("Colors")]
        public Color ThumbAreaBackColor
        {
            get { return _thumbAreaBackColor; }
            set
            {
				// Unlike the thumbnail colors below, this one is pushed straight into the scroll
				// viewer's BackColor as a ColorF, so _thumbViewer must already exist.
				if(_thumbAreaBackColor != value)
                {
					_thumbAreaBackColor = value;
                    _thumbViewer.BackColor = new ColorF(value);
                    OnPropertyChanged("ThumbAreaBackColor");
                }
            }
        }
        protected internal bool ShouldSerializeThumbAreaBackColor()
        {
            return _thumbAreaBackColor != def_ThumbAreaBackColor;
        }
        /// <summary>
        /// Resets value of ThumbAreaBackColor property.
        /// </summary>
        public void ResetThumbAreaBackColor()
        {
            ThumbAreaBackColor = def_ThumbAreaBackColor;
        }
        #endregion

        #region ThumbBackColorHot
        /// <summary>
        /// The background color of a 'hot' thumbnail.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbBackColorHot", "The background color of a 'hot' thumbnail.")]
        [C1Category("Colors")]
        public Color ThumbBackColorHot
        {
            get { return _thumbBackColorHot; }
            set
            {
                // Nothing is pushed into the thumbnail elements here. Only the field changes, and
                // _thumbPanel is invalidated to request a repaint after the notification is
                // raised.
                if (_thumbBackColorHot != value)
                {
                    _thumbBackColorHot = value;
                    OnPropertyChanged("ThumbBackColorHot");
                    _thumbPanel.Invalidate();
                }
            }
        }
        protected internal bool ShouldSerializeThumbBackColorHot()
        {
            return _thumbBackColorHot != def_ThumbBackColorHot;
        }
        /// <summary>
        /// Resets value of ThumbBackColorHot property.
        /// </summary>
        public void ResetThumbBackColorHot()
        {
            ThumbBackColorHot = def_ThumbBackColorHot;
        }
        #endregion

        #region ThumbBackColorSelected
        /// <summary>
        /// The background color of a selected thumbnail.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbBackColorSelected", "The background color of a selected thumbnail.")]
        [C1Category("Colors")]
        public Color ThumbBackColorSelected
        {
            get { return _thumbBackColorSelected; }
            set
            {
                // Same field-then-notify-then-invalidate order as the hot color; the selected
                // color is kept separate from the hot and pressed colors.
                if (_thumbBackColorSelected != value)
                {
                    _thumbBackColorSelected = value;
                    OnPropertyChanged("ThumbBackColorSelected");
                    _thumbPanel.Invalidate();
                }
            }
        }
        protected internal bool ShouldSerializeThumbBackColorSelected()
        {
            return _thumbBackColorSelected != def_ThumbBackColorSelected;
        }
        /// <summary>
        /// Resets value of ThumbBackColorSelected property.
        /// </summary>
        public void ResetThumbBackColorSelected()
        {
            ThumbBackColorSelected = def_ThumbBackColorSelected;
        }
        #endregion

        #region ThumbBackColorPressed
        /// <summary>
        /// The background color of a pressed thumbnail.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbBackColorPressed", "The background color of a pressed thumbnail.")]
        [C1Category("Colors")]
        public Color ThumbBackColorPressed
        {
            get { return _thumbBackColorPressed; }
            set
            {
                // Pressed thumbnail background: only the field changes, followed by a repaint
                // request on _thumbPanel.
                if (_thumbBackColorPressed != value)
                {
                    _thumbBackColorPressed = value;
                    OnPropertyChanged("ThumbBackColorPressed");
                    _thumbPanel.Invalidate();
                }
            }
        }
        protected internal bool ShouldSerializeThumbBackColorPressed()
        {
            return _thumbBackColorPressed != def_ThumbBackColorPressed;
        }
        /// <summary>
        /// Resets value of ThumbBackColorPressed property.
        /// </summary>
        public void ResetThumbBackColorPressed()
        {
            ThumbBackColorPressed = def_ThumbBackColorPressed;
        }
        #endregion

        #region ThumbPageNumBackColor
        /// <summary>
        /// The color used to fill the page number background on thumbnails.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbPageNumBackColor", "The color used to fill the page number background on thumbnails.")]
        [C1Category("Colors")]
        public Color ThumbPageNumBackColor
        {
            get { return _thumbPageNumBackColor; }
            set
            {
                // The page number background is not cached per element, so one invalidate of the
                // panel is the whole update.
                if (_thumbPageNumBackColor != value)
                {
                    _thumbPageNumBackColor = value;
                    OnPropertyChanged("ThumbPageNumBackColor");
                    _thumbPanel.Invalidate();
                }
            }
        }
        protected internal bool ShouldSerializeThumbPageNumBackColor()
        {
            return _thumbPageNumBackColor != def_ThumbPageNumBackColor;
        }
        /// <summary>
        /// Resets value of ThumbPageNumBackColor property.
        /// </summary>
        public void ResetThumbPageNumBackColor()
        {
            ThumbPageNumBackColor = def_ThumbPageNumBackColor;
        }
        #endregion

        #region ThumbPageNumForeColor
        /// <summary>
        /// The color used to draw the page number on thumbnails.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbPageNumForeColor", "The color used to draw the page number on thumbnails.")]
        [C1Category("Colors")]
        public Color ThumbPageNumForeColor
        {
            get { return _thumbPageNumForeColor; }
            set
            {
                // Like the page number background, the page number text color only needs a repaint
                // of _thumbPanel after the field changes.
                if (_thumbPageNumForeColor != value)
                {
                    _thumbPageNumForeColor = value;
                    OnPropertyChanged("ThumbPageNumForeColor");
                    _thumbPanel.Invalidate();
                }
            }
        }
        protected internal bool ShouldSerializeThumbPageNumForeColor()
        {
            return _thumbPageNumForeColor != def_ThumbPageNumForeColor;
        }
        /// <summary>
        /// Resets value of ThumbPageNumForeColor property.
        /// </summary>
        public void ResetThumbPageNumForeColor()
        {
            ThumbPageNumForeColor = def_ThumbPageNumForeColor;
        }
        #endregion

        #region ThumbPageNumFont
        /// <summary>
        /// Specifies the font used for drawing numbers on page thumbnails.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbPageNumFont", "Specifies the font used for drawing numbers on page thumbnails.")]
        [C1Category("Appearance")]
        [DefaultValue(null)]
        [Localizable(true)]
        public Font ThumbPageNumFont
        {
            get
            {
                return _thumbPageNumFont;
            }
            set
            {
                if (_thumbPageNumFont != value)
                {
                    // Null is allowed and means the default font; GetThumbPageNumFont resolves it.
                    _thumbPageNumFont = value;
                    // reset elements
                    DxElementCollection els = _thumbPanel.Elements;
                    // Each existing thumbnail resets its page number font so the new font takes
                    // effect. The cast expects every element of _thumbPanel to be a ThumbElement,
                    // as all the ones InitThumbnails adds are.
                    for (int n = 0; n < els.Count; ++n)
                    {
                        ((ThumbElement)els[n]).ResetPageNumFont();
                    }
                    // The invalidate comes after all elements are reset, so one repaint covers the
                    // whole batch.
                    _thumbPanel.Invalidate();
                    OnPropertyChanged("ThumbPageNumFont");
                }
            }
        }
        internal Font GetThumbPageNumFont()
        {
            // Effective page number font: the assigned font, or def_ThumbPageNumFont when the
            // field is null.
            return _thumbPageNumFont ?? def_ThumbPageNumFont;
        }
        #endregion

        #region ThumbPageAreaBackColor
        /// <summary>
        /// The color used to fill the area of a thumbnail where the page is drawn.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbPageAreaBackColor", "The color used to fill the area of a thumbnail where the page is drawn.")]
        [C1Category("Colors")]
        public Color ThumbPageAreaBackColor
        {
            get { return _thumbPageAreaBackColor; }
            set
            {
                // Page area fill is applied at repaint time; as with the other thumbnail colors,
                // no element state is touched.
                if (_thumbPageAreaBackColor != value)
                {
                    _thumbPageAreaBackColor = value;
                    OnPropertyChanged("ThumbPageAreaBackColor");
                    _thumbPanel.Invalidate();
                }
            }
        }
        protected internal bool ShouldSerializeThumbPageAreaBackColor()
        {
            return _thumbPageAreaBackColor != def_ThumbPageAreaBackColor;
        }
        /// <summary>
        /// Resets value of ThumbPageAreaBackColor property.
        /// </summary>
        public void ResetThumbPageAreaBackColor()
        {
            ThumbPageAreaBackColor = def_ThumbPageAreaBackColor;
        }
        #endregion

        #endregion

        /// <summary>
        /// Internal read-only access to the viewer and panel created by CreateThumbsViewer; both
        /// return null before that method has run.
        /// </summary>
        internal DxScrollViewer ThumbViewer { get { return _thumbViewer; } }
        internal ThumbFlowPanel ThumbPanel { get { return _thumbPanel; } }

        // Backing fields
        private bool _canShowThumbnails = true; // Indicates if the Thumbnails mode can be activated.
        /// <summary>
        /// Kept separate from _thumbViewActive. The view is active only when this flag,
        /// _canShowThumbnails, page availability and pagination all agree at the time one of the
        /// two flags changes.
        /// </summary>
        private bool _showThumbnails = false; // Indicates if the Thumbnails mode should be activated whenever possible.
        /// <summary>
        /// Hosts _thumbPanel as its content from the first time ThumbViewActive turns on; hidden
        /// while the page viewer is shown.
        /// </summary>
        private DxScrollViewer _thumbViewer;
        private ThumbFlowPanel _thumbPanel;
        private FlexViewerThumbScrollDirection _thumbScrollDirection = FlexViewerThumbScrollDirection.Vertical;
        /// <summary>
        /// The size and padding fields start from their def_ constants, so ShouldSerialize returns
        /// false for each of them on a fresh pane.
        /// </summary>
        private Padding _thumbAreaPadding = def_ThumbAreaPadding;
        private Padding _thumbPadding = def_ThumbPadding;
        private Size _thumbPageNumSize = def_ThumbPageNumSize;
        private int _thumbPageNumSpacing = def_ThumbPageNumSpacing;
        private Size _thumbPagePreviewSize = def_ThumbPagePreviewSize;
        private int _lastPreviewThumbWidth;
        private int _lastPreviewThumbHeight;
        /// <summary>
        /// Null means no explicit font; GetThumbPageNumFont then returns def_ThumbPageNumFont.
        /// </summary>
        private Font _thumbPageNumFont = null;

        #region FlexViewer API

        /// <summary>
        /// Indicates if the Thumbnails view can be activated.
        /// </summary>
        [C1Description("C1FlexViewerPane.CanShowThumbnails", "Indicates if the Thumbnails view can be activated.")]
        [C1Category("Thumbnails")]
        [DefaultValue(true)]
        public bool CanShowThumbnails
        {
            get { return _canShowThumbnails; }
            set
            {
                if (_canShowThumbnails != value)
                {
                    _canShowThumbnails = value;
                    // ThumbViewActive follows the new value only when there are pages, the
                    // document is paginated and ShowThumbnails is on. For example, with pages
                    // present and ShowThumbnails true, setting CanShowThumbnails to false switches
                    // back to the page view. Otherwise only the flag is stored.
                    if (HasPages && Paginated && ShowThumbnails)
                        ThumbViewActive = value;
                    OnPropertyChanged("CanShowThumbnails");
                }
            }
        }
        /// <summary>
        /// Indicates if the Thumbnails view should be activated whenever possible.
        /// </summary>
        [C1Description("C1FlexViewerPane.ShowThumbnails", "Indicates if the Thumbnails view should be activated whenever possible.")]
        [C1Category("Thumbnails")]
        [DefaultValue(false)]
        public bool ShowThumbnails
        {
            get { return _showThumbnails; }
            set
            {
                if (_showThumbnails != value)
                {
                    _showThumbnails = value;
                    // The mirror of CanShowThumbnails. With pages, pagination and
                    // CanShowThumbnails all true, true activates the thumbnail view at once and
                    // false deactivates it; if any condition fails the current view is left as it
                    // is.
                    if (HasPages && Paginated && CanShowThumbnails)
                        ThumbViewActive = value;
                    OnPropertyChanged("ShowThumbnails");
                }
            }
        }

        /// <summary>
        /// Specifies if the Thumbnails view is active.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ThumbViewActive {
            get
            {
                return _thumbViewActive; 
            }
            // The setter is internal, so outside code changes the view only through ShowThumbnails
            // and CanShowThumbnails.
            internal set
            {
                if(_thumbViewActive != value)
                {
                    _thumbViewActive = value;
                    // Leaving thumbnail view: pending thumbnail draws are dropped and the extra
                    // thread stopped first. Then the selection is cleared, the page viewer shown,
                    // both scroll bars pointed back at _pagePanel, the saved target restored and
                    // focus moved to the page panel.
                    if(!value)
                    {
                        ClearThumbsToDraw();
                        _thumbPanel.SelectedIndex = -1;
                        _thumbViewer.Visible = false;
                        _pageViewer.Visible = true;
                        _vScrollBar.ScrollableElement = _pagePanel;
                        _hScrollBar.ScrollableElement = _pagePanel;
                        _activeTarget = _storedTarget; // restore target
                        _pagePanel.Focus();
                    }
                    else
                    {
                        // Entering thumbnail view: the current target is saved before visibility
                        // and scroll bar wiring change, so leaving the view can put it back.
                        _storedTarget = GetTarget(false); // remember the current target
                        _pageViewer.Visible = false;
                        _thumbViewer.Visible = true;
                        // Both scroll bars are rebound to _thumbPanel, so scrolling applies to the
                        // thumbnails while this view is visible.
                        _vScrollBar.ScrollableElement = _thumbPanel;
                        _hScrollBar.ScrollableElement = _thumbPanel;
                        // Thumbnails are built lazily. The viewer has no content until the first
                        // activation, so InitThumbnails runs here, the panel is attached and
                        // _lastThumbOffset is reset to 0; later activations skip this while
                        // Content stays set.
                        if(_thumbViewer.Content == null)
                        {
                            InitThumbnails();
                            _thumbViewer.Content = _thumbPanel;
                            _lastThumbOffset = 0;
                        }
                        // The current page index becomes both the selected thumbnail and the
                        // thumbnail target, so the view opens on the page being read.
                        _thumbPanel.SelectedIndex = _pageIndex;
                        _targetThumbIndex = _pageIndex;
						_thumbPanel.Focus();
                    }
                    OnPropertyChanged("ThumbViewActive");
                }
            }
        }

        /// <summary>
        /// Specifies the direction of scrolling for the Thumbnails view.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbScrollDirection", "The direction of scrolling for the Thumbnails view.")]
        [C1Category("Thumbnails")]
        [DefaultValue(FlexViewerThumbScrollDirection.Vertical)]
        public FlexViewerThumbScrollDirection ThumbScrollDirection
        {
            get { return _thumbScrollDirection; }
            set
            {
                if (_thumbScrollDirection != value)
                {
                    _thumbScrollDirection = value;
                    // The Spread axis matches the flow direction. Horizontal scrolling lays
                    // thumbnails left to right with HorizontalAlignment Spread; vertical scrolling
                    // lays them top down with VerticalAlignment Spread. The other axis is set to
                    // Near in both cases.
                    if(value == FlexViewerThumbScrollDirection.Horizontal)
                    {
                        _thumbViewer.VerticalAlignment = DxAlignment.Near;
                        _thumbViewer.HorizontalAlignment = DxAlignment.Spread;
                        _thumbPanel.FlowDirection = DxFlowDirection.LeftToRight;
                    }
                    else
                    {
                        _thumbViewer.VerticalAlignment = DxAlignment.Spread;
                        _thumbViewer.HorizontalAlignment = DxAlignment.Near;
                        _thumbPanel.FlowDirection = DxFlowDirection.TopDown;
                    }
                    OnPropertyChanged("ThumbScrollDirection");
                }
            }
        }

        /// <summary>
        /// The size of a page preview in thumbnail.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbPagePreviewSize", "The size of a page preview in thumbnail.")]
        [C1Category("Thumbnails")]
        public Size ThumbPagePreviewSize
        {
            get { return _thumbPagePreviewSize; }
            set
            {
                if (_thumbPagePreviewSize != value)
                {
                    // The draw queue is emptied and the extra thread stopped before the size
                    // changes, so no queued element is drawn while the size is being switched.
                    ClearThumbsToDraw();
                    _thumbPagePreviewSize = value;
                    DxElementCollection els = _thumbPanel.Elements;
                    // Cached thumbnail images of every page holder are cleared so images made at
                    // the old preview size are not kept.
                    ClearThumbImages(els);
                    int width = value.Width;
                    int height = value.Height;
                    // Each element receives width and height separately; for example, a 120x160
                    // value passes 120 and 160 to UpdatePagePreviewSize.
                    for (int n = 0; n < els.Count; ++n)
                    {
                        ((ThumbElement)els[n]).UpdatePagePreviewSize(width, height);
                    }
                    OnPropertyChanged("ThumbPagePreviewSize");
                }
            }
        }
        protected internal bool ShouldSerializeThumbPagePreviewSize()
        {
            return _thumbPagePreviewSize != def_ThumbPagePreviewSize;
        }
        /// <summary>
        /// Resets value of ThumbPagePreviewSize property.
        /// </summary>
        public void ResetThumbPagePreviewSize()
        {
            ThumbPagePreviewSize = def_ThumbPagePreviewSize;
        }

        /// <summary>
        /// The amount of padding between the thumbnails and the preview window edges.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbAreaPadding", "The amount of padding between the thumbnails and the preview window edges.")]
        [C1Category("Thumbnails")]
        public Padding ThumbAreaPadding
        {
            get { return _thumbAreaPadding; }
            set
            {
                if (_thumbAreaPadding != value)
                {
                    _thumbAreaPadding = value;
                    // The Padding struct is copied field by field into the viewer's own padding
                    // object; CreateThumbsViewer does the same with the initial value.
                    _thumbViewer.Padding.Update(value.Left, value.Top, value.Right, value.Bottom);
                    OnPropertyChanged("ThumbAreaPadding");
                }
            }
        }
        protected internal bool ShouldSerializeThumbAreaPadding()
        {
            return _thumbAreaPadding != def_ThumbAreaPadding;
        }
        /// <summary>
        /// Resets value of ThumbAreaPadding property.
        /// </summary>
        public void ResetThumbAreaPadding()
        {
            ThumbAreaPadding = def_ThumbAreaPadding;
        }
        /// <summary>
        /// The amount of padding within a page thumbnail.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbPadding", "The amount of padding within a page thumbnail.")]
        [C1Category("Thumbnails")]
        public Padding ThumbPadding
        {
            get { return _thumbPadding; }
            set
            {
                if(_thumbPadding != value)
                {
                    _thumbPadding = value;
                    // Padding is held per element, so every existing thumbnail gets the four
                    // values in Left, Top, Right, Bottom order.
                    DxElementCollection els = _thumbPanel.Elements;
                    for (int n = 0; n < els.Count; ++n)
                    {
                        ((ThumbElement)els[n]).Padding.Update(value.Left, value.Top, value.Right, value.Bottom);
                    }
                    OnPropertyChanged("ThumbPadding");
                }
            }
        }
        protected internal bool ShouldSerializeThumbPadding()
        {
            return _thumbPadding != def_ThumbPadding;
        }
        /// <summary>
        /// Resets value of ThumbPadding property.
        /// </summary>
        public void ResetThumbPadding()
        {
            ThumbPadding = def_ThumbPadding;
        }
        /// <summary>
        /// The size of the page number area within a thumbnail.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbPageNumSize", "The size of the page number area within a thumbnail.")]
        [C1Category("Thumbnails")]
        public Size ThumbPageNumSize
        {
            get { return _thumbPageNumSize; }
            set
            {
                if(_thumbPageNumSize != value)
                {
                    _thumbPageNumSize = value;
                    // update the thumbs
                    int width = value.Width;
                    int height = value.Height;
                    // Each existing thumbnail updates its page number area from the new width and
                    // height; an empty panel only stores the value and notifies.
                    DxElementCollection els = _thumbPanel.Elements;
                    for (int n = 0; n < els.Count; ++n)
                    {
                        ((ThumbElement)els[n]).UpdatePageNumSize(width, height);
                    }
                    OnPropertyChanged("ThumbPageNumSize");
                }
            }
        }
        protected internal bool ShouldSerializeThumbPageNumSize()
        {
            return _thumbPageNumSize != def_ThumbPageNumSize;
        }
        /// <summary>
        /// Resets value of ThumbPageNumSize property.
        /// </summary>
        public void ResetThumbPageNumSize()
        {
            ThumbPageNumSize = def_ThumbPageNumSize;
        }
        /// <summary>
        /// The amount of spacing between the page number and page content in thumbnails.
        /// </summary>
        [C1Description("C1FlexViewerPane.ThumbPageNumSpacing", "The amount of spacing between the page number and page content in thumbnails.")]
        [C1Category("Thumbnails")]
        [DefaultValue(10)]
        public int ThumbPageNumSpacing
        {
            get { return _thumbPageNumSpacing; }
            set
            {
                if (_thumbPageNumSpacing != value)
                {
                    _thumbPageNumSpacing = value;
                    // Spacing is applied to each thumbnail's HorizontalSpacing. A value equal to
                    // the current one returns early, so no element is touched.
                    DxElementCollection els = _thumbPanel.Elements;
                    for (int n = 0; n < els.Count; ++n)
                    {
                        ((ThumbElement)els[n]).HorizontalSpacing = value;
                    }
                    OnPropertyChanged("ThumbPageNumSpacing");
                }
            }
        }

        /// <summary>
        /// Creates the hidden, double-buffered, non-zooming scroll viewer, adds it to the grid at
        /// (1, 6) with its scroll events subscribed, and creates the panel. The panel is not
        /// attached as content here; ThumbViewActive attaches it on first activation.
        /// </summary>
        private void CreateThumbsViewer(DxGridPanel hg)
        {
            // viewer
            _thumbViewer = new DxScrollViewer();
            _thumbViewer.BackColor = new ColorF(ThumbAreaBackColor);
            _thumbViewer.DoubleBuffered = true;
            _thumbViewer.Visible = false;
            _thumbViewer.ZoomingEnabled = false;
            _thumbViewer.ScrollOffsetChanged += svScrollOffsetChanged;
            _thumbViewer.ScrollExtentChanged += svScrollExtentChanged;
            // Initial padding comes from _thumbAreaPadding, so a value set before this call is
            // honored.
            _thumbViewer.Padding.Update(
                        _thumbAreaPadding.Left, _thumbAreaPadding.Top,
                        _thumbAreaPadding.Right, _thumbAreaPadding.Bottom);
            hg.AddElement(_thumbViewer, 1, 6);
            // panel
            _thumbPanel = new ThumbFlowPanel(this);

            // Initial layout follows _thumbScrollDirection, setting the Spread axis and flow
            // direction the same way as the ThumbScrollDirection setter.
            if(_thumbScrollDirection == FlexViewerThumbScrollDirection.Horizontal)
            {
                _thumbViewer.HorizontalAlignment = DxAlignment.Spread;
                _thumbPanel.FlowDirection = DxFlowDirection.LeftToRight;
            }
            else
            {
                _thumbViewer.VerticalAlignment = DxAlignment.Spread;
                _thumbPanel.FlowDirection = DxFlowDirection.TopDown;
            }
            // The timer handler this installs invalidates _thumbPanel, so it is hooked only after
            // the panel has been created.
            InitThumbAsyncDrawing();
        }

        private void InitThumbnails()
        {
            // Pending draws are drained and the extra thread stopped before the elements they
            // refer to are removed.
            ClearThumbsToDraw();
            DxElementCollection thumbs = _thumbPanel.Elements;
            thumbs.Clear(true);
            // One ThumbElement per page holder that has a PageElement, in page holder order;
            // holders without one get no thumbnail. The count is read once into n.
            for (int n = _pageHolders.Count, i = 0; i < n; ++i)
            {
                C1PageHolder ph = _pageHolders[i];
                if (ph.PageElement != null)
                    thumbs.Add(new ThumbElement(this, ph));
            }
        }

        private void ScrollToThumbPage(int pageIndex)
        {
            int n = _thumbPanel.Elements.Count;
            // An empty panel does nothing. Otherwise the index is clamped into range: with 5
            // thumbnails, 7 becomes 4 and -2 becomes 0.
            if (n > 0)
            {
                if (pageIndex >= n)
                    pageIndex = n - 1;
                if (pageIndex < 0)
                    pageIndex = 0;
                DxElement el = _thumbPanel.Elements[pageIndex];
                // The scroll uses the _linkOverpan size and the offset remembered in
                // _lastThumbOffset, which ThumbViewActive resets to 0 when it first builds the
                // thumbnails.
                _thumbViewer.ScrollIntoView(el, (float)_linkOverpan.Width, (float)_linkOverpan.Height, _lastThumbOffset, -1f);
            }
        }

        #endregion

        #region thumbnails async drawing
        internal C1DXGraphics ThumbExtraGraphics
        {
            get { return _thumbExtraGraphics; }
        }

        private void InitThumbAsyncDrawing()
        {
            // The queue keeps draw order, and the set of page indices blocks duplicates; both are
            // only touched under _extraSync in this file.
            _thumbsToDraw = new Queue<ThumbElement>();
            _thumbIndices = new HashSet<int>();
            _timer.Tick += Timer_CheckThumbInvalidate;
        }

        private void Timer_CheckThumbInvalidate(object sender, EventArgs e)
        {
            // Coalesces repaint requests: however many times the flag was set since the last tick,
            // the panel is invalidated once and the flag cleared on the thread that raises Tick.
            if (_invalidateThumbPanel)
            {
                _invalidateThumbPanel = false;
                _thumbPanel.Invalidate();
            }
        }

        internal void ClearThumbsToDraw()
        {
            // Queue and index set are cleared together under the lock, so a concurrent enqueue
            // never sees one emptied without the other.
            lock(_extraSync)
            {
                _thumbsToDraw.Clear();
                _thumbIndices.Clear();
            }
            // The thread is stopped outside the lock and the pending-invalidate flag reset
            // afterwards, so no repaint is triggered on the next tick for work that was just
            // discarded.
            StopExtraThread();
            _invalidateThumbPanel = false;
        }

        /// <summary>
        /// Walks a collection and clears the cached thumbnail image of each element's page holder.
        /// Every item must be a ThumbElement, or the cast throws InvalidCastException.
        /// </summary>
        internal static void ClearThumbImages(DxElementCollection coll)
        {
            for(int n = coll.Count, i = 0; i < n; ++i)
            {
                ((ThumbElement)coll[i]).PageHolder.ClearThumbImage();
            }
        }

        internal void EnqueueThumbToDraw(ThumbElement te)
        {
            int n = 0;
            lock (_extraSync)
            {
                int pageIndex = te.PageHolder.PageIndex;
                // Deduplicates by page index, not by element: enqueuing page 3 twice leaves one
                // entry and a count of 1.
                if(!_thumbIndices.Contains(pageIndex))
                {
                    _thumbsToDraw.Enqueue(te);
                    _thumbIndices.Add(pageIndex);
                }
                // The count is read inside the lock but the thread is ensured outside it. A
                // duplicate still leaves n above zero, so EnsureExtraThreadRunning is called
                // whenever any work remains queued.
                n = _thumbsToDraw.Count;
            }
            if (n > 0)
                EnsureExtraThreadRunning();
        }
        #endregion
    }
    #endregion
}
