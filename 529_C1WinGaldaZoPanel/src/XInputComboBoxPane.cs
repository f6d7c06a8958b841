/*
 * Builds the drop-down content of a combo box: a column holding a scroll-bar panel that hosts the
 * item column, plus a resize grip panel placed above or below it by GripOnTop. Styling comes
 * either from an XStyleSet through ApplyStyleSet or from a theme StyleSet through ApplyTheme. Both
 * paths style the scroll bar parts and then let the base class style every item element. In theme
 * mode the scroll bar's hot state swaps button and thumb images, and Layout adds a gripper image
 * to tall thumbs. ComboGripPanel turns a left-button drag on the grip into height changes of the
 * scroll panel, host view and popup form, with MinHeight as the floor.
 */
using System;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.GaldaZoPanel
{
    internal class XInputComboBoxPane : XInputDropDownPane
    {
        private ImageElement _scrollUpArrow;
        private ImageElement _scrollDownArrow;

        private ScrollBarPanel _scrollBarPanel;
        private ColumnPanel _itemPanel;

        private ComboGripPanel _gripPanel;
        private RowPanel _gripHandle;

        /// <summary>
        /// Resized copy of the theme's thumb gripper, created and owned by this pane; it stays null
        /// while the theme image can be used at its own size.
        /// </summary>
        private Image _vThumbHandle;

        /// <summary>
        /// Lowest height a grip drag may shrink the view to; ComboGripPanel enforces it, not this
        /// class.
        /// </summary>
        private int _minHeight;

        /// <summary>
        /// When set, the next Layout highlights the current option again once items are laid out,
        /// then clears the flag.
        /// </summary>
        private bool _firstLayout;
        private bool _gripOnTop;

        // init methods
        //
        internal XInputComboBoxPane(XInputComboBox comboBox)
            : base(comboBox)
        {
            _scrollBarPanel = new ScrollBarPanel();
            _scrollUpArrow = new ImageElement();
            _scrollDownArrow = new ImageElement();
            _itemPanel = new ColumnPanel();
            _gripPanel = new ComboGripPanel(this);
            _gripHandle = new RowPanel();

            // Items sit inside the scroll bar panel so that panel scrolls them.
            _scrollBarPanel.ContentElement = _itemPanel;
            // The default order puts the grip below the list, matching _gripOnTop starting out
            // false.
            Children.Add(_scrollBarPanel);
            Children.Add(_gripPanel);
            _gripPanel.Children.Add(_gripHandle);

            ScrollBarElement scrollBar = _scrollBarPanel.ScrollBarVertical;
            scrollBar.LineUpButton.Children.Add(_scrollUpArrow);
            scrollBar.LineDownButton.Children.Add(_scrollDownArrow);

            // In theme mode this handler swaps scroll button and thumb images as the pointer
            // enters or leaves the scroll bar.
            scrollBar.HotChanged += new EventHandler(ScrollBarVertical_HotChanged);
        }

        internal override void Dispose()
        {
            // The base call disposes the item elements; the thumb bitmap is released afterwards
            // because only this pane created it.
            base.Dispose();

            if (_vThumbHandle != null)
            {
                _vThumbHandle.Dispose();
                _vThumbHandle = null;
            }
        }

        #region Internal Properties

        internal int MinHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; }
        }

        internal bool GripOnTop
        {
            get { return _gripOnTop; }
            set
            {
                if (_gripOnTop != value)
                {
                    // The column is rebuilt because child order is what places the grip above or
                    // below the list.
                    Children.Clear();

                    _gripOnTop = value;
                    if (value)
                    {
                        Children.Add(_gripPanel);
                        Children.Add(_scrollBarPanel);
                    }
                    else
                    {
                        Children.Add(_scrollBarPanel);
                        Children.Add(_gripPanel);
                    }

					// While the popup is open its theme is reapplied, so the grip panel gets the
					// style for its new side.
					if (this.OwnerDropDown.IsDroppedDown)
						this.OwnerDropDown.PopupForm.ApplyTheme();
                }
            }
        }

        internal bool FirstLayout
        {
            get { return _firstLayout; }
            set { _firstLayout = value; }
        }

        #endregion

        #region Internal Methods


        /// <summary>
        /// Only the items are reported, so the base Dispose, ApplyStyleSet and ApplyTheme loops
        /// reach items but not the scroll or grip parts; each item must be an XInputElement for
        /// their casts.
        /// </summary>
        internal override ElementList GetElements()
        {
            return _itemPanel.Children;
        }
        #endregion

        #region Internal Properties

        internal ScrollBarPanel ScrollBarPanel 
        {
            get { return _scrollBarPanel; }
        }

        internal ScrollablePanel ScrollablePanel
        {
            get { return _scrollBarPanel.ScrollablePanel; }
        }

        internal RowPanel GripPanel
        {
            get { return _gripPanel; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Fills in dynamic styles by name for the scroll bar and grip parts, returning true for
        /// the names handled here and false for any other.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            InputStyle ixs = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet colors = ixs.ColorSet;

            switch (ds.Name)
            {
                case "VScrollArrow":
                    // Any element other than the up arrow gets the down glyph.
                    StyleGlyph glyph;
                    if (te == _scrollUpArrow)
                    {
                        glyph = StyleGlyph.ScrollArrowUp;
                    }
                    else
                    {
                        glyph = StyleGlyph.ScrollArrowDown;
                    }

                    if (te.IsEnabled)
                    {
                        ds.BackImage = ixs.GlyphSet.GetColored(glyph, colors[StyleColor.ScrollBarArrow], ds.RightToLeft);
                    }
                    else
                    {
                        ds.BackImage = ixs.GlyphSet.GetColored(glyph, colors[StyleColor.ScrollBarArrowDisabled], ds.RightToLeft);
                    }
                    return true;

                case "VScrollBarButton":
                    // Buttons always get a one-pixel border; only its color and the fill depend on
                    // state.
                    ds.Border = new Thickness(1);

                    StyleColor borderColor;

                    // enabled
                    if (te.IsEnabled)
                    {
                        // pressed (non-hot)
                        if (te.IsPressed)
                        {
                            // Pressed is checked before hot, so a pressed button keeps its pressed
                            // look while the pointer is over it.
                            borderColor = StyleColor.ScrollBarButtonPressedBorder;
                            ds.BackBrushProvider = ixs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonPressed);
                        }
                        // hot
                        else if (te.IsHot)
                        {
                            borderColor = StyleColor.ScrollBarButtonHotBorder;
                            ds.BackBrushProvider = ixs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonHot);
                        }
                        // normal
                        else
                        {
                            borderColor = StyleColor.ScrollBarButtonBorder;
                            ds.BackBrushProvider = ixs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButton);
                        }
                    }
                    // disabled
                    else
                    {
                        borderColor = StyleColor.ScrollBarButtonDisabledBorder;
                        ds.BackBrushProvider = ixs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonDisabled);
                    }

                    ds.BorderBrush = colors.GetBrush(borderColor);
                    return true;

                case "VScrollBarThumb":
                    // A disabled thumb gets no border or brush here, yet the name still counts as
                    // handled.
                    if (te.IsEnabled)
                    {
                        ds.Border = new Thickness(1);

                        // pressed
                        if (te.IsPressed)
                        {
                            borderColor = StyleColor.ScrollBarThumbPressedBorder;
                            ds.BackBrushProvider = ixs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbPressed);
                        }
                        // hot
                        else if (te.IsHot)
                        {
                            borderColor = StyleColor.ScrollBarThumbHotBorder;
                            ds.BackBrushProvider = ixs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbHot);
                        }
                        // normal
                        else
                        {
                            borderColor = StyleColor.ScrollBarThumbBorder;
                            ds.BackBrushProvider = ixs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumb);
                        }

                        ds.BorderBrush = colors.GetBrush(borderColor);
                    }
                    return true;

                case "VScrollBarPage":
                    // The track uses one brush in every state.
                    ds.BackBrushProvider = ixs.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
                    return true;

                case "ComboGripHandle":
                    ds.BackImage = ixs.GlyphSet.GetColored(StyleGlyph.PopupResizeGripper, ixs.ColorSet[StyleColor.MenuResizeGripper], ds.RightToLeft);
                    return true;

                default:
                    return false;
            }
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            InputStyle istyle = xss.InputStyle;

            // The pane, scroll panel and item panel all share the drop-down Panel style.
            Style = xss[XDropDownStyles.Panel];

            _scrollBarPanel.Style = xss[XDropDownStyles.Panel];
            _itemPanel.Style = xss[XDropDownStyles.Panel];

            ScrollBarElement scrollBar = _scrollBarPanel.ScrollBarVertical;
            scrollBar.ProportionalThumb = true;
            scrollBar.ZoomFactor = xss.FontZoomFactor;

            scrollBar.Style = xss[XDropDownStyles.VScrollBar];

            _scrollUpArrow.Style = xss[XDropDownStyles.VScrollArrow];
            // Arrow sizes come from the glyph set and are zoomed by the style set.
            _scrollUpArrow.Size = xss.ZoomSize(istyle.GlyphSet.GetSize(StyleGlyph.ArrowUp));

            _scrollDownArrow.Style = xss[XDropDownStyles.VScrollArrow];
            _scrollDownArrow.Size = xss.ZoomSize(istyle.GlyphSet.GetSize(StyleGlyph.ArrowDown));

            scrollBar.LineUpButton.Style = xss[XDropDownStyles.VScrollBarButton];
            scrollBar.LineDownButton.Style = xss[XDropDownStyles.VScrollBarButton];

            scrollBar.PageUpButton.Style = xss[XDropDownStyles.VScrollBarPage];
            scrollBar.PageDownButton.Style = xss[XDropDownStyles.VScrollBarPage];

            scrollBar.Thumb.Style = xss[XDropDownStyles.VScrollBarThumb];
            scrollBar.Thumb.Image = null; // image is set in Layout

            // base call for applying styles to child elements
            base.ApplyStyleSet(xss);

            // grip panel
            if (!ComboBox.GripHandleVisible)
            {
                // The grip is hidden rather than removed from Children, so toggling it needs no
                // reordering.
                _gripPanel.Visible = false;
            }
            else
            {
                // Top and bottom grips use different panel styles.
                _gripPanel.Style = _gripOnTop ? xss[XDropDownStyles.ComboGripTopPanel] : xss[XDropDownStyles.ComboGripPanel];
                // Grip height comes from the style's grip-panel constant, and the handle size
                // comes from the gripper glyph, both zoomed.
                _gripPanel.Height = xss.Zoom(istyle.ConstSet[StyleConst.GripPanelHeight]);

                _gripHandle.Style = xss[XDropDownStyles.ComboGripHandle];
                _gripHandle.Size = xss.ZoomSize(istyle.GlyphSet.GetSize(StyleGlyph.PopupResizeGripper));
                _gripPanel.Visible = true;
            }
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            // Cloned because the panel's font is written into it, which keeps the shared theme
            // style untouched.
            Style panelStyle = tss[ComboBoxStyles.Pane].Clone();

            GaldaZoPanel panel = tss.InputPanel;
            if (panel != null)
            {
                panelStyle.Font = panel.Font;
            }

            Style = panelStyle;
            // The scroll and item panels use the unmodified shared Pane style.
            _scrollBarPanel.Style = tss[ComboBoxStyles.Pane];
            _itemPanel.Style = tss[ComboBoxStyles.Pane];

            ScrollBarElement scrollBar = _scrollBarPanel.ScrollBarVertical;
            scrollBar.ProportionalThumb = true;
            scrollBar.ZoomFactor = tss.FontZoomFactor;

            _scrollUpArrow.Style = tss[ScrollBarStyles.ArrowUp];
            // Arrow sizes follow the zoomed size of each arrow style's back image, so those styles
            // must carry a BackImage.
            _scrollUpArrow.Size = tss.ZoomSize(_scrollUpArrow.Style.BackImage.Size);

            _scrollDownArrow.Style = tss[ScrollBarStyles.ArrowDown];
            _scrollDownArrow.Size = _scrollDownArrow.Style.Inflate(tss.ZoomSize(_scrollDownArrow.Style.BackImage.Size));

            Style s = tss[ScrollBarStyles.VScrollButton];
            // Each line button gets its own copy because ScrollBarVertical_HotChanged writes
            // BackImage into these styles; the page style is never written and is shared as is.
            scrollBar.LineUpButton.Style = s.Clone();
            scrollBar.LineDownButton.Style = s.Clone();

            s = tss[ScrollBarStyles.VScrollPage];
            scrollBar.PageUpButton.Style = s;
            scrollBar.PageDownButton.Style = s;

            // Cloned for the same reason as the line buttons.
            scrollBar.Thumb.Style = tss[ScrollBarStyles.VScrollThumb].Clone();

            // Items are themed after the scroll parts.
            base.ApplyTheme(tss);

            if (!ComboBox.GripHandleVisible)
            {
                _gripPanel.Visible = false;
            }
            else
            {
                _gripPanel.Style = _gripOnTop ? tss[ComboBoxStyles.GripTopPanel] : tss[ComboBoxStyles.GripPanel];
                // Grip height and handle size are taken from their zoomed back images, so those
                // theme styles need BackImage set.
                _gripPanel.Height = tss.Zoom(_gripPanel.Style.BackImage.Height);

                _gripHandle.Style = tss[ComboBoxStyles.GripHandle];
                _gripHandle.Size = tss.ZoomSize(_gripHandle.Style.BackImage.Size);

                _gripPanel.Visible = true;
            }
        }

        public override void Layout(Graphics g)
        {
            // Base layout runs first so the thumb height checked below is current.
            base.Layout(g);

            if (_firstLayout)
            {
                _firstLayout = false;
                // Consumes the one-shot flag and highlights the current option again now that the
                // items have positions.
                XInputOption io = ComboBox.HighlightedOption;
                if (io != null)
                {
                    ComboBox.HighlightOption(io, true);
                }
            }

            // Gripper images apply only outside custom-style mode; with a custom style the thumb
            // image cleared by ApplyStyleSet stays null.
            if (!CustomStyle)
            {
                ScrollBarElement.ScrollBarThumb thumb = _scrollBarPanel.ScrollBarVertical.Thumb;

                GaldaZoPanel panel = OwnerDropDown.InputComponent.InputPanel;
                // Thumbs shorter than 14 units at the panel's zoom get no gripper.
                if (panel != null && thumb.Height >= panel.Zoom(14))
                {
                    // Any bitmap from an earlier layout is disposed before a new image is chosen,
                    // so at most one is held.
                    if (_vThumbHandle != null)
                    {
                        _vThumbHandle.Dispose();
                        _vThumbHandle = null;
                    }

                    Image img = panel.ThemeStyleSet.Theme.VThumbGripperNormal;

                    Size size = panel.ZoomSize(img.Size);

                    // When zooming leaves the size unchanged the theme image is used directly and
                    // is not owned by the pane; otherwise a resized copy is made and kept for
                    // later disposal.
                    if (size == img.Size)
                    {
                        thumb.Image = img;
                    }
                    else
                    {
                        _vThumbHandle = new Bitmap(img, size);
                        thumb.Image = _vThumbHandle;
                    }
                }
                else
                {
                    // A short thumb or a missing panel shows no gripper.
                    thumb.Image = null;
                }
            }
        }

        #endregion

        internal XInputComboBox ComboBox
        {
            // The cast holds because the constructor accepts only an XInputComboBox.
            get { return (XInputComboBox)OwnerDropDown; }
        }

        #region Private Methods

        private void ScrollBarVertical_HotChanged(object sender, EventArgs e)
        {
            // Custom styles are left as configured; image swapping happens only in theme mode.
            if (CustomStyle)
                return;

            ScrollBarElement scrollBar = _scrollBarPanel.ScrollBarVertical;

            Style upButtonStyle = scrollBar.LineUpButton.Style;
            Style downButtonStyle = scrollBar.LineDownButton.Style;
            Style thumbButtonStyle = scrollBar.Thumb.Style;

            GaldaZoPanel panel = this.OwnerDropDown.InputComponent.InputPanel;

            // Nothing happens until all three parts have a style and a panel is present.
            if (panel != null && upButtonStyle != null && downButtonStyle != null && thumbButtonStyle != null)
            {
                InputTheme theme = panel.ThemeStyleSet.Theme;

                // Writing BackImage changes the style objects assigned in ApplyTheme, which are
                // per-button copies there, so the shared theme styles stay as they were.
                if (scrollBar.IsHot)
                {
                    upButtonStyle.BackImage = theme.VScrollButtonScHot;
                    downButtonStyle.BackImage = theme.VScrollButtonScHot;
                    thumbButtonStyle.BackImage = theme.VScrollThumbScHot;
                }
                else
                {
                    upButtonStyle.BackImage = theme.VScrollButtonNormal;
                    downButtonStyle.BackImage = theme.VScrollButtonNormal;
                    thumbButtonStyle.BackImage = theme.VScrollThumbNormal;
                }

                // Repaints so the swapped images show at once.
                scrollBar.Invalidate();
            }
        }

        #endregion
       
    }

    /// <summary>
    /// Grip strip that resizes the drop-down by dragging, keeping the dragged edge at a fixed
    /// distance from the pointer.
    /// </summary>
    internal class ComboGripPanel : RowPanel
    {
        /// <summary>
        /// Pointer offset from the dragged edge, measured from the top when the grip is on top and
        /// from the bottom otherwise.
        /// </summary>
        private int _dy;
        private XInputComboBoxPane _pane;
        private bool _resizeMode;

        internal ComboGripPanel(XInputComboBoxPane pane)
        {
            _pane = pane;
            // Hit testing is enabled so the strip receives the mouse events below.
            this.HitTestable = true;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
 	        base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                Form f = _pane.OwnerDropDown.PopupForm;
                XView xview = _pane.HostControl as XView;

                if (f != null && xview != null)
                {
                    // The form's region is cleared for the drag, and OnMouseUp restores the cut
                    // corners.
                    f.Region = null;

                    if (_pane.GripOnTop)
                    {
                        _dy = e.Y;
                    }
                    else
                    {
                        // Example: in a view 200 high, a press at Y 195 stores 5, the distance to
                        // the bottom edge.
                        _dy = xview.Height - e.Y;
                    }

                    // Drag mode starts only when both the popup form and the host view exist.
                    _resizeMode = true;
                }
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
 	        base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                BasePopupForm f = _pane.OwnerDropDown.PopupForm;

                if (f != null)
                {
                    f.CutOffCorners();
                }

                // Drag mode ends on left-button release even when there is no popup form.
                _resizeMode = false;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
 	        base.OnMouseMove(e);

            if (_resizeMode)
            {
                BasePopupForm f = _pane.OwnerDropDown.PopupForm;
                XView xview = _pane.HostControl as XView;

                if (f != null && xview != null)
                {
                    int h = 0;

                    if (_pane.GripOnTop)
                    {
                        // Top grip: for example a view 200 high with _dy 3 and the pointer moved
                        // to Y -17 gives 200 + 3 + 17 = 220.
                        h = xview.Height + _dy - e.Y;
                    }
                    else
                    {
                        // Bottom grip: with _dy 5, a pointer at Y 235 gives 240, which keeps the
                        // pointer 5 above the bottom edge.
                        h = e.Y + _dy;
                    }

                    // Only a lower bound is applied.
                    if (h < _pane.MinHeight)
                    {
                        h = _pane.MinHeight;
                    }

                    // The same delta goes to the scroll panel, host view and form so they stay in
                    // step.
                    int change = (h - xview.Height);

                    _pane.ScrollBarPanel.Height += change;
                    xview.Height += change;

                    if (_pane.GripOnTop)
                    {
                        // Only Y and Height are applied, so the form grows upward with its bottom
                        // edge in place; the zeros for X and width are ignored.
                        f.SetBounds(0, f.Top - change, 0, f.Height + change, BoundsSpecified.Y | BoundsSpecified.Height);
                    }
                    else
                    {
                        f.Height += change;
                    }
                }
            }
        }
    }
}
