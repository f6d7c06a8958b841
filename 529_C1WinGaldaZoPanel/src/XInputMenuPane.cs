/*
 * Implements the drop-down pane of a menu. It stacks a scrollable item panel, whose previous and
 * next scroll buttons each hold an arrow row, and a resize grip panel, in the order set by
 * GripOnTop. Styling comes either from an XStyleSet through ApplyStyleSet or from a theme style
 * set through ApplyTheme. Both set the panel styles, pass the set on to every XInputElement item,
 * size the arrows and grip, and hide the grip when the owner drop-down does not show it.
 * MenuScrollablePanel adjusts the scroll position and the hot state of the scroll buttons after
 * each layout. MenuGripPanel snapshots heights on left mouse down and resizes the popup, view and
 * stack from the vertical mouse offset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The pane that droped down in the menu.
    /// </summary>
    internal class XInputMenuPane : XInputDropDownPane
    {
        #region Private members

        #region Fields

        // The panel contains elements
        private MenuScrollablePanel _stackPanel;
        /// <summary>
        /// Rows placed as the only child of the previous and next scroll buttons; their styles
        /// carry the up and down arrow glyphs.
        /// </summary>
        private RowPanel _arrowPrev;
        private RowPanel _arrowNext;
        private ColumnPanel _itemPanel;

        /// <summary>
        /// Hit-testable panel that handles drag-resizing; _gripHandle is its single child and shows
        /// the gripper glyph.
        /// </summary>
        private MenuGripPanel _gripPanel;
        private RowPanel _gripHandle;

        /// <summary>
        /// Lower bound that MenuGripPanel uses when clamping a drag-resize; it compares this value
        /// with the view height.
        /// </summary>
        private int _minHeight;
        private int _maxHeight;

        /// <summary>
        /// Chooses the child order and the top or bottom grip panel style; it starts false, which
        /// matches the order the constructor builds.
        /// </summary>
        private bool _gripOnTop;

        #endregion // Fields

        #endregion // Private members

        #region Internal - Constructor

        internal XInputMenuPane(XInputMenu ownerMenu)
            : base(ownerMenu)
        {
            _stackPanel = new MenuScrollablePanel(ownerMenu);
            _stackPanel.ForceScrollButtons = false;
            _stackPanel.ScrollStep = 5;
            _stackPanel.ScrollDelay = 200;
            _stackPanel.ScrollInterval = 50;
            _stackPanel.ScrollDelayHover = 200;

            _itemPanel = new ColumnPanel();

            _gripPanel = new MenuGripPanel(this);
            _gripHandle = new RowPanel();

            _arrowPrev = new RowPanel();
            _arrowNext = new RowPanel();
            // The default button content is replaced by the arrow rows so the arrow styles set
            // later are what the buttons display.
            _stackPanel.ButtonPrevious.Children.Clear();
            _stackPanel.ButtonPrevious.Children.Add(_arrowPrev);
            _stackPanel.ButtonNext.Children.Clear();
            _stackPanel.ButtonNext.Children.Add(_arrowNext);

            // The stack is added before the grip, which is the order GripOnTop expects while it is
            // false.
            this.Children.Add(_stackPanel);
            // Menu items live in _itemPanel, which becomes the scrolled content; Items and
            // GetElements both return its children.
            _stackPanel.ContentElement = _itemPanel;

            this.Children.Add(_gripPanel);
            _gripPanel.Children.Add(_gripHandle);
        }

        #endregion // Internal - Constructor

        #region Internal - Properties

        internal XInputMenu Menu
        {
            // Casts OwnerDropDown, which holds the XInputMenu the constructor passed to the base
            // class.
            get { return (XInputMenu)OwnerDropDown; }
        }

        internal ElementList Items
        {
            get { return _itemPanel.Children; }
        }

        internal int MinHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; }
        }

        internal int MaxHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; }
        }

        internal MenuScrollablePanel StackPanel
        {
            get { return _stackPanel; }
        }

        internal ScrollablePanel ScrollablePanel
        {
            get { return _stackPanel.ScrollablePanel; }
        }

        internal ColumnPanel ItemPanel
        {
            get { return _itemPanel; }
        }

        internal MenuGripPanel GripPanel
        {
            get { return _gripPanel; }
        }

        internal bool GripOnTop
        {
            get { return _gripOnTop; }
            set
            {
                // Runs only on a real change: it clears the children and re-adds the grip before
                // or after the stack. ReapplyTheme follows because both styling methods pick the
                // grip panel's top or bottom style from this flag.
                if (_gripOnTop != value)
                {
                    this.Children.Clear();
                    _gripOnTop = value;
                    if (value)
                    {
                        this.Children.Add(_gripPanel);
                        this.Children.Add(_stackPanel);
                    }
                    else
                    {
                        this.Children.Add(_stackPanel);
                        this.Children.Add(_gripPanel);
                    }
                    this.ReapplyTheme();
                }
            }
        }

        #endregion // Internal - Properties

        #region Internal - Methods

        internal override ElementList GetElements()
        {
             return this.Items;
        }

        /// <summary>
        /// Dynamic style callback keyed by style name. It returns true when it filled the style and
        /// false for any other name. A hot scroll button gets a hot border and the hot back brush;
        /// a button that is not hot only has its border brush set.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet cs = inputStyle.ColorSet;

            switch (ds.Name)
            {
                case "StackScrollButton":
                    ds.Border = new Thickness(1, 1, 1, 1);
                    if (te.IsHot)
                    {
                        ds.BorderBrush = cs.GetBrush(StyleColor.ButtonBoxHotBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    else
                    {
                        ds.BorderBrush = cs.GetBrush(StyleColor.ButtonBoxBorder);
                    }
                    break;
                case "StackScrollArrowVPrev":
                    // The arrow colour follows whether the owning scroll button is hot, not
                    // whether the arrow element te is hot.
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowUp, cs[_stackPanel.ButtonPrevious.IsHot ? StyleColor.MenuSelFore : StyleColor.MenuFore], false);
                    break;

                case "StackScrollArrowVNext":
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, cs[_stackPanel.ButtonNext.IsHot ? StyleColor.MenuSelFore : StyleColor.MenuFore], false);
                    break;
                
                case "ComboGripHandle":
                    // The gripper glyph is requested with the style's RightToLeft flag, unlike the
                    // arrows, which always pass false.
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.PopupResizeGripper, inputStyle.ColorSet[StyleColor.MenuResizeGripper], ds.RightToLeft);
                    break;
                default:
                    return false;
            }
            return true;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            InputStyle inputStyle = xss.InputStyle;

            // The pane and the item panel share the drop-down panel style; each XInputElement item
            // then styles itself from the same set.
            this.Style = xss[XDropDownStyles.Panel];
            _stackPanel.Style = xss[XMenuStyles.ScrollableStack];
            _itemPanel.Style = xss[XDropDownStyles.Panel];
            foreach (Element item in Items)
            {
                XInputElement ie = item as XInputElement;
                if (ie != null)
                {
                    ie.ApplyStyleSet(xss);
                }
            }

            Style btnStyle = xss[XMenuStyles.StackScrollButton];
            _stackPanel.ButtonPrevious.Style = btnStyle;
            _stackPanel.ButtonNext.Style = btnStyle;
            // The scroll button height comes from a style constant scaled by the set's zoom.
            _stackPanel.ButtonSize = xss.Zoom(inputStyle.ConstSet[StyleConst.StackScrollButtonHeight]);

            _arrowPrev.Style = xss[XMenuStyles.StackScrollArrowVPrev];
            // Each arrow's size is its glyph size after zooming, then inflated by the arrow style.
            _arrowPrev.Size = _arrowPrev.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowUp)));
            _arrowNext.Style = xss[XMenuStyles.StackScrollArrowVNext];
            _arrowNext.Size = _arrowNext.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));

            // When the grip is hidden the method returns before setting any grip style or size, so
            // those keep their previous values.
            if (!OwnerDropDown.GripHandleVisible)
            {
                _gripPanel.Visible = false;
                return;
            }

            _gripPanel.Style = _gripOnTop ? xss[XDropDownStyles.ComboGripTopPanel] : xss[XDropDownStyles.ComboGripPanel];
            _gripPanel.Height = xss.Zoom(inputStyle.ConstSet[StyleConst.GripPanelHeight]);

            _gripHandle.Style = xss[XDropDownStyles.ComboGripHandle];
            _gripHandle.Size = xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.PopupResizeGripper));

            _gripPanel.Visible = true;
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            // The font of the owning GaldaZoPanel is set on a Clone of the theme's pane style
            // rather than on the style taken from tss.
            this.Style = tss[MenuStyles.Pane].Clone();
            GaldaZoPanel owner = tss.InputPanel;
            if (owner != null)
            {
                this.Style.Font = owner.Font;
            }
            _stackPanel.Style = tss[MenuStyles.ScrollableStackV];
            _itemPanel.Style = tss[MenuStyles.Pane];
            foreach (Element item in Items)
            {
                XInputElement ie = item as XInputElement;
                if (ie != null)
                {
                    ie.ApplyTheme(tss);
                }
            }

            Style btnStyle = tss[MenuStyles.StackScrollButton];
            _stackPanel.ButtonPrevious.Style = btnStyle;
            _stackPanel.ButtonNext.Style = btnStyle;
            // Here the button size is a fixed 12 scaled by the theme zoom, not the style constant
            // that ApplyStyleSet uses.
            _stackPanel.ButtonSize = tss.Zoom(12);

            Style imgStyle = tss[MenuStyles.StackScrollArrowVPrev];
            _arrowPrev.Style = imgStyle;
            // Arrow sizes come from the theme style's BackImage, so these theme styles must have a
            // BackImage.
            _arrowPrev.Size = imgStyle.Inflate(tss.ZoomSize(imgStyle.BackImage.Size));

            imgStyle = tss[MenuStyles.StackScrollArrowVNext];
            _arrowNext.Style = imgStyle;
            _arrowNext.Size = imgStyle.Inflate(tss.ZoomSize(imgStyle.BackImage.Size));

            if (!OwnerDropDown.GripHandleVisible)
            {
                _gripPanel.Visible = false;
                return;
            }

            _gripPanel.Style = _gripOnTop ? tss[MenuStyles.MenuGripTopPanel] : tss[MenuStyles.MenuGripPanel];
            // The grip panel height and the handle size are also read from their styles'
            // BackImage, scaled by the zoom.
            _gripPanel.Height = tss.Zoom(_gripPanel.Style.BackImage.Height);
            _gripHandle.Style = tss[MenuStyles.MenuGripHandle];
            _gripHandle.Size = tss.ZoomSize(_gripHandle.Style.BackImage.Size);
            
            _gripPanel.Visible = true;
        }

        #endregion // Internal - Methods

    } // XInputMenuPane class

    /// <summary>
    /// Scroll stack used by the menu pane. It corrects the scroll position once after scroll
    /// buttons appear and re-marks a scroll button as hot and pressed if the mouse still lies over
    /// it.
    /// </summary>
    internal class MenuScrollablePanel : ScrollableStackPanel
    {
        private XInputMenu _owner;
        private Element _hotElement;

        internal MenuScrollablePanel(XInputMenu owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The recorded element is read by the next Layout, which clears it whenever the popup has
        /// an XView.
        /// </summary>
        internal void SetHotElement(Element hotElement)
        {
            _hotElement = hotElement;
        }

        public override void Layout(Graphics g)
        {
            XView xView = null;
            if (_owner.PopupForm != null)
            {
                xView = _owner.PopupForm.XView;
            }
            // Button state is captured before base.Layout so the code can detect buttons that this
            // layout just made visible.
            bool buttonPrevVisible = this.ButtonPrevious.Visible;
            bool buttonHot = ((this.ButtonPrevious.IsHot) || (this.ButtonNext.IsHot));
            base.Layout(g);

            if (_hotElement != null && xView != null)
            {
                // If the buttons have just appeared and the hot item fits between them, the
                // content scrolls back by one button height. For example, with Height 200 and
                // ButtonSize 12 the free height is 176, so a 20-pixel item fits and
                // ScrollPosition.Y goes from 40 to 28.
                if ((!buttonPrevVisible) && (this.ButtonPrevious.Visible) && (this.ButtonNext.Visible))
                {
                    int itemHeight = _hotElement.Height;
                    int visibleHeight = this.Height - (this.ButtonSize * 2);
                    if (itemHeight <= visibleHeight)
                    {
                        Point scrollPos = this.ScrollablePanel.ScrollPosition;
                        scrollPos.Y -= this.ButtonSize;
                        this.ScrollablePanel.ScrollPosition = scrollPos;
                    }
                }
                _hotElement = null;
            }

            // If either button was hot before the layout, the mouse's screen position is converted
            // to view coordinates and hit-tested against both buttons again.
            if ((buttonHot) && xView != null)
            {
                Point pt = xView.PointToClient(Control.MousePosition);
                CheckButtonHot(xView, this.ButtonPrevious, pt);
                CheckButtonHot(xView, this.ButtonNext, pt);
            }
        }

        /// <summary>
        /// Only sets hot and pressed on a visible button under the point; it never clears those
        /// flags.
        /// </summary>
        private static void CheckButtonHot(XView xView, RepeatButtonElement button, Point pt)
        {
            if (button.Visible == true)
            {
                if (xView.GetBounds(button).Contains(pt))
                {
                    button.IsHot = true;
                    button.IsPressed = true;
                }
            }
        }
    }

    internal class MenuGripPanel: RowPanel
    {
        private XInputMenuPane _pane;
        /// <summary>
        /// Snapshot taken on mouse down; every move measures against it, so deltas are absolute
        /// rather than cumulative.
        /// </summary>
        private Point _pt;
        private int _form_top;
        private int _form_h;
        private int _xView_h;
        private int _pane_h;
        private bool _resizeMode;

        internal MenuGripPanel(XInputMenuPane pane)
        {
            _pane = pane;
            this.HitTestable = true;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                BasePopupForm popup = _pane.OwnerDropDown.PopupForm;
                XView xView = _pane.HostControl as XView;
                if (popup != null && xView != null)
                {
                    // Resizing starts only when both a popup and an XView host exist. The popup
                    // Region is cleared for the drag and restored by CutOffCorners on mouse up.
                    popup.Region = null;
                    _pt = xView.PointToScreen(e.Location);
                    _form_top = popup.Top;
                    _form_h = popup.Height;
                    _xView_h = xView.Height;
                    _pane_h = _pane.StackPanel.Height;
                    popup.InternalResizing = true;
                    _resizeMode = true;
                }
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // Resize mode is turned off on left mouse up even when no popup exists.
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                BasePopupForm popup = _pane.OwnerDropDown.PopupForm;
                if (popup != null)
                {
                    popup.InternalResizing = false;
                    popup.CutOffCorners();
                }
                _resizeMode = false;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_resizeMode)
            {
                BasePopupForm popup = _pane.OwnerDropDown.PopupForm;
                XView xView = _pane.HostControl as XView;
                if (popup != null && xView != null)
                {
                    Point pt = xView.PointToScreen(e.Location);
                    // d_h is the mouse's vertical travel in screen pixels since mouse down.
                    int d_h = pt.Y - _pt.Y;
                    if (_pane.GripOnTop)
                    {
                        // With the grip on top, dragging down shrinks the popup: its top moves by
                        // d_h and its height drops by d_h. For example, _xView_h 300, MinHeight
                        // 100 and d_h 250 give 50, so d_h becomes 200 and the view stays at 100.
                        if (_xView_h - d_h < _pane.MinHeight)
                        {
                            d_h = _xView_h - _pane.MinHeight;
                        }
                        popup.SetBounds(0, _form_top + d_h, 0, _form_h - d_h, BoundsSpecified.Y | BoundsSpecified.Height);
                        xView.Height = _xView_h - d_h;
                        _pane.StackPanel.Height = _pane_h - d_h;
                    }
                    else
                    {
                        // With the grip at the bottom, dragging down grows the popup. For example,
                        // _xView_h 300, MinHeight 100 and d_h -250 give 50, so d_h becomes -200
                        // and the view height is 100.
                        if (_xView_h + d_h < _pane.MinHeight)
                        {
                            d_h = _pane.MinHeight - _xView_h;
                        }
                        popup.Height = _form_h + d_h;
                        xView.Height = _xView_h + d_h;
                        _pane.StackPanel.Height = _pane_h + d_h;
                    }
                }
            }
        }
    }
}
