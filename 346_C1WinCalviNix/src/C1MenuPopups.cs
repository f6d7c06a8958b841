/*
 * Implements the drop-down window of a menu bar. It is a borderless, non-activating top-level form
 * whose position and shape come from the screen rectangle of the item that opened it, plus a
 * separate layered window that paints a soft shadow. The constructor turns the opening item's
 * bounds, or a bare screen point, into tab bounds. CalcPopupSize then asks the menu add-in for the
 * content size, picks the side of the tab that fits the working area, and fills the tab and drop
 * rectangles, tab direction, outline path and window region that painting relies on. Painting and
 * mouse input are passed on to the bar add-in. With layered windows and at least 16-bit colour,
 * the shadow is a MenuShadowLayered window; otherwise it is part of the popup's own region, filled
 * with a dark system brush.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Hashtable = System.Collections.Hashtable;
using System.Reflection;
using C1.Util;
using C1.Util.Win;
using SmartAssembly.Attributes;

namespace C1.Win.CalviNix
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class MenuPopup : Form
    {

        /// <summary>
        /// Order matters here: _barAddIn and _parentCommandLink must be set before TabBounds and
        /// CalcPopupSize, which read them, and TabBounds also sets _tabVert, which CalcPopupSize
        /// then uses. Animation settings are copied only from an active holder whose Site is null;
        /// otherwise the popup shows without animation.
        /// </summary>
        public MenuPopup(BarAddIn barAddIn, CalviNixLink cl, Point screenPt)
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            CalviNixHolder holder = CalviNixHolder.FindActiveHolder();
            if (holder != null && holder.Site == null)
            {
                _animate = holder.Animate;
                _animateEffect = holder.AnimateEffect;
            }

            BackgroundImage = barAddIn.Bar.StyleDescriptor.BackImage;
            BackgroundImageLayout = barAddIn.Bar.StyleDescriptor.BackImageLayout;

            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            _barAddIn = barAddIn;
            _parentCommandLink = cl;
            // The owner and font are taken only when the stack has a root bar; otherwise
            // _masterForm stays null, and WM_ACTIVATE handling leaves the master form's title bar
            // alone.
            if (CalviNixStack.CurrentStack.RootBar != null)
            {
                _masterForm = _barAddIn.Bar.MasterForm;
                this.Owner = _masterForm;
                Font = _barAddIn.Bar.Font;
            }
            // A placeholder size; the real bounds are assigned at the end of CalcPopupSize.
            this.ClientSize = new Size(6, 6);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            _tabBounds = TabBounds(screenPt);
            CalcPopupSize();
        }

        static MenuPopup()
        {
            // Layered-window support is checked once per process and later combined with the
            // style's colour depth in _useLayeredWindows.
            s_layeredWindowsAvailable = OSFeature.Feature.IsPresent(OSFeature.LayeredWindows);
        }

        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            // Once closing has begun, no accessibility object is created and null is returned.
            if (this._closing)
            {
                return (AccessibleObject)null;
            }
            else
            {
                return (AccessibleObject)new CommandMenuAccessibleObject(this, this._barAddIn.Bar);
            }
        }

        /// <summary>
        /// Starts true and goes false only after a layered shadow window has been created;
        /// CalcPopupSize and RefreshTabPosition set it back to true when the shape changes, so the
        /// next paint builds a new shadow.
        /// </summary>
        protected virtual bool DrawShadow
        {
            get { return _drawShadow; }
        }

        /// <summary>
        /// A tab joins the popup to its opening item only when the renderer supports menu tabs and
        /// the parent bar is a main menu or toolbar; sub-menus opened from other menus never get
        /// one.
        /// </summary>
        protected virtual bool ShowTab
        {
            get
            {
                if (!_barAddIn.Bar.Renderer.HasMenuTab())
                    return false;
                return _barAddIn.Bar.ParentBar is C1MainMenu || _barAddIn.Bar.ParentBar is C1ToolBar;
            }
        }

        /// <summary>
        /// Client position of the first item: the drop part's inner origin plus a 2-pixel margin. A
        /// drop part at (0, 19) gives (2, 21).
        /// </summary>
        public Point ItemsOffset
        {
            get { return new Point(_dropInner.X + 2, _dropInner.Y + 2); }
        }

        public bool WithTab
        {
            get { return _withTab; }
            set { _withTab = value; }
        }

        public bool IsClosing
        {
            get { return _closing; }
        }

        #region Layered windows

        bool _useLayeredWindows
        {
            // False when the OS lacks layered windows or the style reports fewer than 16 bits per
            // pixel; in that case the shadow is built into the window region instead.
            get { return s_layeredWindowsAvailable && !(_barAddIn.Bar.StyleDescriptor.BitsPerPixel < 16); }
        }
        static private bool s_layeredWindowsAvailable = true;


        #endregion
        #region Constants

        /// <summary>
        /// ShadowWidth pads the content size and sets how many layered shadow bands are drawn;
        /// ShadowOffset is the diagonal shift used to shape the shadow.
        /// </summary>
        internal const int ShadowWidth = 4;
        internal const int ShadowOffset = 3;

        #endregion
        #region State

        private bool _closing;
        private bool _animate;
        private int _animateEffect;
        private bool _isVisible;

        protected BarAddIn _barAddIn;
        protected CalviNixLink _parentCommandLink;
        protected Form _masterForm;

        #endregion

        protected const int _width = ShadowWidth;
        private bool _tabVert;
        /// <summary>
        /// Screen rectangle of the opening item, computed once in the constructor; all later
        /// placement is measured from it.
        /// </summary>
        private Rectangle _tabBounds = Rectangle.Empty;
        /// <summary>
        /// The inner rectangles are in client coordinates of the popup; the outer copies equal them
        /// after CalcPopupSize and are what the window region is built from.
        /// </summary>
        protected Rectangle _tabOuter;
        protected Rectangle _tabInner;
        protected Rectangle _dropOuter;
        protected Rectangle _dropInner;
        /// <summary>
        /// Closed polygon around tab and drop part, used both to fill the background and to draw
        /// the border.
        /// </summary>
        protected GraphicsPath _outlinePath;
        private Region _shadowRegion;
        protected bool _drawShadow = true;

        bool _withTab = true;

        protected TabDirEnum _tabDir;

        /// <summary>
        /// Side of the drop part the tab is attached to; it picks the outline shape in
        /// MakeOutlinePath. None gives a plain rectangle.
        /// </summary>
        protected enum TabDirEnum
        {
            None,
            TabOnTop,
            TabOnBottom,
            TabOnLeft,
            TabOnRight
        }


        #region Form properties and events

        /// <summary>
        /// Replaces Form.Show so the popup appears without taking focus. The animated path
        /// positions the window, then runs AnimateWindow for 50 ms with the holder's effect flags.
        /// The plain path repositions with SetWindowPos (skipped when hosted in devenv) and shows
        /// without activating. Both end in OnInternalShow, which allows shadows to be painted.
        /// </summary>
        public new void Show()
        {
            if (_animate)
            {
                Win32.SetWindowPos(this.Handle, IntPtr.Zero, Location.X, Location.Y, Size.Width, Size.Height, 0x20040u);
                uint flags = (uint)(_animateEffect | 4);
                Win32.AnimateWindow(this.Handle, 50, flags);
                this.Visible = true;
                this.Invalidate(true);
            }
            else
            {
                if (!IsInDesignMode())
                    Win32.SetWindowPos(this.Handle, (IntPtr)(-1), this.Left, this.Top, this.Width, this.Height, 0x10u);
                Win32.ShowWindow(this.Handle, Win32.ShowWindowStyles.SW_SHOWNOACTIVATE);
            }
            OnInternalShow();
        }

        /// <summary>
        /// Detects design time only by checking whether the host executable path contains
        /// "devenv.exe", ignoring case.
        /// </summary>
        private static bool IsInDesignMode()
        {
            if (Application.ExecutablePath.IndexOf("devenv.exe", StringComparison.OrdinalIgnoreCase) > -1)
                return true;
            return false;
        }

        /// <summary>
        /// _isVisible gates shadow drawing in OnPaint, so nothing is shadowed before the popup is
        /// shown.
        /// </summary>
        protected virtual void OnInternalShow()
        {
            _isVisible = true;
        }

        /// <summary>
        /// Always adds the topmost extended style; the no-activate style is added only on NT
        /// platforms with a major version above 4. Any exception while reading the OS version is
        /// swallowed and the parameters built so far are returned.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_EX_TOPMOST = 0x00000008;
                const int WS_EX_NOACTIVATE = 0x08000000;

                CreateParams cp = base.CreateParams;
                try
                {
                    OperatingSystem os = System.Environment.OSVersion;
                    if (os.Platform == PlatformID.Win32NT)
                    {
                        if (os.Version.Major > 4)
                        {
                            cp.ExStyle |= WS_EX_NOACTIVATE | WS_EX_TOPMOST;
                        }
                        else
                        {
                            cp.ExStyle |= WS_EX_TOPMOST;
                        }
                    }
                    else
                    {
                        cp.ExStyle |= WS_EX_TOPMOST;
                    }
                }
                catch { }
                return cp;
            }
        }

        protected override void CreateHandle()
        {
            // A closing popup gets no new window handle.
            if (_closing)
                return;
            base.CreateHandle();
            // The region must be applied here because CalcPopupSize only sets it when a handle
            // already exists.
            _setRegion();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Set before the base call so that CreateHandle and CreateAccessibilityInstance
            // already see the popup as closing.
            _closing = true;
            base.OnClosing(e);
        }

        /// <summary>
        /// Detaches hosted controls from the visible items, raises the menu's closed event, and
        /// repaints the opening item on a main menu or toolbar, so the open state drawn over it by
        /// OnPaint is replaced by its normal look.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            _barAddIn.Bar.VisibleLinks.CommandControlsClearParent(true);
            if (_parentCommandLink != null)
            {
                CalviNixMenu menu = _parentCommandLink.Command as CalviNixMenu;
                if (menu != null)
                    menu.FireClosedEvent();
            }
            if (_parentCommandLink != null)
            {
                if (_parentCommandLink.Bar is C1MainMenu || _parentCommandLink.Bar is C1ToolBar)
                {
                    _parentCommandLink.Bar.Invalidate(_parentCommandLink.Bounds);
                }
            }
            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps the popup from taking activation: WM_MOUSEACTIVATE answers MA_NOACTIVATE, and
        /// WM_ERASEBKGND is swallowed because OnPaint fills the whole outline itself.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_ACTIVATE = 0x06;
            const int WM_ERASEBKGND = 0x14;
            const int WM_MOUSEACTIVATE = 0x21;
            const int WM_NCACTIVATE = 0x86;
            const int WM_NCLBUTTONDOWN = 0xA1;
            const int MA_NOACTIVATE = 3;

            switch (m.Msg)
            {
                case WM_ACTIVATE:
                    // keep the master form's title bar painted as active
                    if (_masterForm != null)
                    {
                        if ((((int)(IntPtr)m.WParam) & 0x1111) != 0)
                        {
                            if (_masterForm.IsMdiChild && _masterForm.MdiParent != null)
                                Win32.SendMessage(_masterForm.MdiParent.Handle, WM_NCACTIVATE, 1, 0); // repaint MDI titlebar
                            else
                                Win32.SendMessage(_masterForm.Handle, WM_NCACTIVATE, 1, 0); // repaint non-MDI titlebar
                        }
                        else
                        {
                            // For an MDI child's popup, this branch sends a non-client button-down
                            // to the MDI parent and returns without base processing.
                            if (_masterForm.IsMdiChild && _masterForm.MdiParent != null)
                            {
                                Win32.SendMessage(_masterForm.MdiParent.Handle, WM_NCLBUTTONDOWN, 1, 0);
                                return;
                            }
                        }
                    }
                    base.WndProc(ref m);
                    break;
                case WM_MOUSEACTIVATE:
                    // clicking the popup doesn't activate it
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    break;
                case WM_ERASEBKGND:
                    // background is painted in OnPaint
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// The bar's DrawBar handlers run first and may set Done to suppress the default background
        /// fill. After base painting, the opening item is redrawn inside the tab, then the border,
        /// the items and finally the shadow, so each layer covers the one before.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            bool done = false;
            DrawBarEventArgs d2 = new DrawBarEventArgs(e.Graphics, Rectangle.Empty, _outlinePath, done);
            _barAddIn.Bar.OnDrawBar(_barAddIn.Bar, d2);
            done = d2.Done;

            if (!done)
                _barAddIn.Bar.Renderer.FillMenuBarRegion((CalviNixMenu)_barAddIn.Bar, e.Graphics, _outlinePath);
        
            base.OnPaint(e);
            if (_tabInner.Size != Size.Empty)
            {

                // The item is drawn at its own bounds in parent-bar coordinates. Translating by
                // the difference between its popup-client position and those bounds maps it into
                // the tab: an item at (40, 0) that lands at (0, 0) in the popup is drawn with a
                // (-40, 0) shift.
                Point tabLocation = _parentCommandLink.Bounds.Location;
                Point pt = PointToClient(_barAddIn.Bar.ParentBar.Control.PointToScreen(tabLocation));
                e.Graphics.TranslateTransform(pt.X - tabLocation.X, pt.Y - tabLocation.Y);

                // The link is put into the Open state before drawing, so the tab shows the item in
                // its open appearance.
                _parentCommandLink.SetState(ItemStateEnum.Open);
                _barAddIn.Bar.ParentBar.BarAddIn.DrawItem(_parentCommandLink, e.Graphics);

                // Undoes the earlier translation so the border and items are drawn in plain client
                // coordinates.
                e.Graphics.TranslateTransform(tabLocation.X - pt.X, tabLocation.Y - pt.Y);
            }

            _barAddIn.Bar.Renderer.DrawMenuBarBorder((CalviNixMenu)_barAddIn.Bar, e.Graphics, _dropInner, _outlinePath);
            _barAddIn.OnPaint(e);
            // Shadows are painted only after Show has run and only if the renderer wants menu
            // shadows.
            if (_barAddIn.Bar.Renderer.HasMenuShadow() && _isVisible)
                DrawShadows(e.Graphics);
        }

        /// <summary>
        /// Losing activation closes the whole popup stack unless the stack is empty or changing
        /// state, or the mouse is over any bar in the stack, which covers a click moving into
        /// another open menu.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (!CalviNixStack.CurrentStack.ChangingActiveState && !CalviNixStack.CurrentStack.IsEmpty)
            {
                Point pt = Control.MousePosition;
                foreach (IBarInternal f in CalviNixStack.CurrentStack)
                {
                    if (f.ContainsScreenPoint(pt))
                        return;
                }
                BarAddIn.PopDownAll(true); // pop us down, we are not active
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Base is not called, so the form's KeyDown event is not raised from this popup.
            e.Handled = false; 
        }


        /// <summary>
        /// Each mouse event is handed to the bar add-in before the base handler runs.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            _barAddIn.OnMouseEnter(e);
            base.OnMouseEnter(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            _barAddIn.OnMouseMove(e);
            base.OnMouseMove(e);
        }
        protected override void OnMouseHover(EventArgs e)
        {
            _barAddIn.OnMouseHover(e);
            base.OnMouseHover(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // At design time the mouse-down goes to the designer helper, when one is set, and
            // neither the add-in nor base sees it.
            if (!this.DesignMode)
            {
                _barAddIn.OnMouseDown(e);
                base.OnMouseDown(e);
            }
            else if (CalviNix.BarDesignerHelper != null)
            {
                CalviNix.BarDesignerHelper.OnMouseDown(_barAddIn.Bar, e);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            _barAddIn.OnMouseWheel(e);
            base.OnMouseWheel(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // At design time mouse-up is ignored entirely.
            if (!this.DesignMode)
            {
                _barAddIn.OnMouseUp(e);
                base.OnMouseUp(e);
            }
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            _barAddIn.OnMouseLeave(e);
            base.OnMouseLeave(e);
        }
        #endregion
        #region Implementation

        /// <summary>
        /// Computes content size, placement, tab and drop rectangles, outline and region, then
        /// assigns Bounds. The constructor calls it once; it may be called again after the content
        /// changes.
        /// </summary>
        internal void CalcPopupSize()
        {
            Rectangle drop = Rectangle.Empty;
            // Content is measured on a screen device context because the popup's own handle may
            // not exist yet.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                drop.Size = ((MenuCommandAddIn)_barAddIn).CalcRequiredSize(g, _tabVert, _tabBounds);

            // add room for shadow
            if (drop.Height > 0) {
                drop.Width += ShadowWidth;
                drop.Height += ShadowWidth;
            }

            // add a gap when the new form won't fit on the screen
            Rectangle wa = Screen.GetWorkingArea(_tabBounds.Location);
            if (_barAddIn.Bar.MasterForm != null)
            {
                Rectangle parentBounds = _barAddIn.Bar.MasterForm.Bounds;
                if (_barAddIn.Bar.MasterForm.IsMdiChild && _barAddIn.Bar.MasterForm.MdiParent != null)
                {
                    Rectangle mdiParentBounds = _barAddIn.Bar.MasterForm.MdiParent.Bounds;
                }
            }
            Point offset = Point.Empty;
            bool hasMenuTab = _barAddIn.Bar.Renderer.HasMenuTab();
            // A horizontal parent bar (_tabVert) opens the popup below or above the item;
            // otherwise it opens beside the item.
            if (_tabVert)
            {
                //  vertical offset, 1-pixel overlap or 1-pixel gap if tabbed
                int overlap = hasMenuTab ? -1 : 1;
                // menu overlapping the main menu/toolbar moves up/down a bit differently
                if (_barAddIn.Bar.ParentBar is C1MainMenu || _barAddIn.Bar.ParentBar is C1ToolBar)
                {
                    if (_tabVert)
                    {
                        // The popup goes below the tab when it fits within the working area, or
                        // when it fits neither below nor above. With top 100, height 20, tab on,
                        // and a 200-pixel drop in a 1000-pixel area, offset.Y = 20 - 1 = 19, so
                        // the drop starts at 119.
                        bool up = true;
                        if (_tabBounds.Bottom + drop.Height > wa.Bottom)
                            up = false;
                        if (!up && (_tabBounds.Top - drop.Height) < wa.Top)
                            up = true;
                        if (up)
                            offset.Y = (_tabBounds.Height) + overlap;
                        else
                            offset.Y = (-drop.Height) - overlap;
                    }
                }
                else
                {
                    // Other parents open below when the drop fits, else above, without checking
                    // whether above fits.
                    if ((_tabBounds.Bottom + drop.Height) <= wa.Bottom)
                        offset.Y = (_tabBounds.Height) + overlap;
                    else
                        offset.Y = (-drop.Height) - overlap;
                }
                // if fits without resizing, put normal direction, else resize to right
                if (_barAddIn.Bar.RightToLeft != RightToLeft.No)
                {
                    // Right-to-left aligns the right edges of drop and tab, clamped to the working
                    // area's left edge. Tab left 500, width 60, drop width 200 gives offset -140
                    // and a popup left of 360.
                    if (_tabBounds.Left - drop.Width + _tabBounds.Width < wa.Left)
                        offset.X = wa.Left - _tabBounds.Left;
                    else
                        offset.X = -drop.Width + _tabBounds.Width;
                }
                else
                    offset.X = Math.Min(0, wa.Right - _tabBounds.Left - drop.Width - ShadowWidth);
            }
            else
            {
                //  horizontal offset
                if (_barAddIn.Bar.RightToLeft != RightToLeft.No)
                {
                    // Right-to-left opens to the left of the item when there is room, otherwise to
                    // its right, overlapping the item by one pixel either way.
                    if (wa.Left + drop.Width < _tabBounds.Left)
                        offset.X = -drop.Width + 1;
                    else
                        offset.X = _tabBounds.Width - 1;
                }
                else
                {
                    if ((_tabBounds.Right + drop.Width) <= wa.Right)
                        offset.X = (_tabBounds.Width) - 1; // write to right of item, 1-pixel overlap
                    else
                        offset.X = (-drop.Width) + 1; // or write to left item, 1-pixel overlap
                }
                // vertical offset
                offset.Y = Math.Min(0, wa.Bottom - _tabBounds.Top - drop.Height - ShadowWidth);
                // A tabless sub-menu of another menu that opens to the right moves left by one
                // shadow width.
                if (!hasMenuTab && _barAddIn.Bar.ParentBar is CalviNixMenu)
                {
                    if ((_tabBounds.Right + drop.Width) <= wa.Right)
                        offset.X -= ShadowWidth; // extra shadow
                }
            }

            // compose popup bounds, specified relative to tabBounds
            drop.Location = _tabBounds.Location;
            drop.X += offset.X;
            drop.Y += offset.Y;
             // compose inner and outer bounds
            Rectangle outer = Rectangle.Empty;
            // With a tab, the window covers the union of tab and drop part, and whichever one lies
            // farther up or left sits at client 0. For a tab at (100, 100, 60, 20) and offset (0,
            // 19): _tabInner is at (0, 0), _dropInner at (0, 19), and the direction is TabOnTop.
            if (ShowTab && _withTab)
            {
                outer.X = Math.Min(_tabBounds.X, drop.X);
                outer.Y = Math.Min(_tabBounds.Y, drop.Y);
                outer.Width = Math.Max(_tabBounds.Right, drop.Right) - outer.X;
                outer.Height = Math.Max(_tabBounds.Bottom, drop.Bottom) - outer.Y;
                _tabInner = Rectangle.Empty;
                _tabInner.Size = _tabBounds.Size;
                _tabInner.X = Math.Max(0, -offset.X);
                _tabInner.Y = Math.Max(0, -offset.Y);
                _dropInner = new Rectangle(_tabInner.Location, drop.Size);
                _dropInner.X += offset.X;
                _dropInner.Y += offset.Y;
                // When the tab lies within 2 pixels of a screen edge at x = 0, the drop part is
                // pushed right by the shortfall and the window widened to match.
                if (_tabBounds.X < 2 && wa.X == 0)
                {
                    // can't draw into neg x coordinates
                    _dropInner.X += (2 - _tabBounds.X);
                    outer.Width += (2 - _tabBounds.X);
                }
                if (_tabVert)
                {
                    _tabDir = offset.Y >= 0 ? TabDirEnum.TabOnTop : TabDirEnum.TabOnBottom;
                }
                else
                {
                    _tabDir = offset.X >= 0 ? TabDirEnum.TabOnLeft : TabDirEnum.TabOnRight;
                }
            }
            else
            {
                // no tab, popup
                outer = drop;
                _tabInner = Rectangle.Empty;
                _dropInner = new Rectangle(Point.Empty, drop.Size);
                _tabDir = TabDirEnum.None;
            }


            // The outer rectangles, which build the region, are copies of the inner ones.
            _tabOuter = _tabInner;
            _dropOuter = _dropInner;


            // add shadow width when non-layered is in use
            if (!_useLayeredWindows && DrawShadow)
            {
                outer.Width += ShadowWidth;
                outer.Height += ShadowWidth;
            }
            // Any change of bounds re-enables shadow drawing, so a new layered shadow is made at
            // the new size.
            if (!this.Bounds.Equals(outer))
                _drawShadow = true;
            // Outline and region are rebuilt before Bounds is set; if no handle exists yet,
            // CreateHandle applies the region later.
            MakeOutlinePath();
            if (this.IsHandleCreated)
                _setRegion();
            this.Bounds = outer;
        }

        /// <summary>
        /// Turns the popup into a plain tabless rectangle without changing its bounds. Raising
        /// SizeChanged through base.OnSizeChanged makes any existing layered shadow window destroy
        /// itself, and _drawShadow lets the next paint create a new one.
        /// </summary>
        internal void RefreshTabPosition()
        {
            _drawShadow = true;
            base.OnSizeChanged(EventArgs.Empty);
            _withTab = false;
            _tabInner = Rectangle.Empty;
            _tabDir = TabDirEnum.None;
            _tabOuter = _tabInner;
            MakeOutlinePath();
            _setRegion();
            this.Invalidate();
        }


        /// <summary>
        /// Returns the opening item's rectangle in screen coordinates and sets _tabVert as a side
        /// effect: true when the parent bar is horizontal or there is no parent bar.
        /// </summary>
        private Rectangle TabBounds(Point screenPt)
        {
            Rectangle screenBounds = Rectangle.Empty;

            if (_barAddIn.Bar.ParentBar != null)
                _tabVert = _barAddIn.Bar.ParentBar.BarAddIn.Horizontal;
            else _tabVert = true;

            Rectangle relativeBounds = _parentCommandLink != null ? _parentCommandLink.Bounds : Rectangle.Empty;
            // A delimiter's width is cut from the item's leading edge (left for horizontal bars,
            // top for vertical ones), so the tab covers only the item itself.
            if (_parentCommandLink != null && _parentCommandLink.Delimiter)
            {
                int dw = (_barAddIn.Bar.Renderer).GetDelimiterWidth(_barAddIn.Bar);
                if (_tabVert)
                {
                    relativeBounds.X += dw;
                    relativeBounds.Width -= dw;
                }
                else
                {
                    relativeBounds.Y += dw;
                    relativeBounds.Height -= dw;
                }
            }
            if (_barAddIn.Bar.ParentBar is C1MainMenu)
            {
                // On a main menu the tab is one pixel shorter than the item.
                screenBounds.Size = new Size(relativeBounds.Width, relativeBounds.Height - 1);
                screenBounds.Location = ((Control)_barAddIn.Bar.ParentBar).PointToScreen(relativeBounds.Location);
            }
            else if (_barAddIn.Bar.ParentBar is C1ToolBar)
            {
                // On a toolbar a horizontal bar trims one pixel of height, while a vertical bar
                // trims one pixel of width and adds one of height.
                screenBounds.Size = new Size(relativeBounds.Width - (_tabVert ? 0 : 1), relativeBounds.Height - (_tabVert ? 1 : -1));
                screenBounds.Location = ((Control)_barAddIn.Bar.ParentBar).PointToScreen(relativeBounds.Location);
            }
            else if (_barAddIn.Bar.ParentBar != null && _barAddIn.Bar.ParentBar.MenuForm != null)
            {
                // For an item in another popup menu, its bounds are mapped through that popup and
                // widened by 2 pixels on each side.
                screenBounds = _barAddIn.Bar.ParentBar.MenuForm.RectangleToScreen(relativeBounds);
                screenBounds.Inflate(2, 0);
            }
            else
            {
                screenBounds.Size = Size.Empty; //it's always empty..
            	// With no known parent, a zero-size rectangle is returned at the link's location
            	// as it stands, or at screenPt when there is no link.
            	screenBounds.Location = _parentCommandLink != null ? relativeBounds.Location : screenPt;
            }

            return screenBounds;
        }

        /// <summary>
        /// Builds an L-shaped shadow band to the right and below. For a caster (0, 0, 100, 50), the
        /// intersection with itself shifted by 3 is (3..100, 3..50); shifted again it becomes
        /// (6..103, 6..53), and removing the caster leaves a right strip at x 100..103 and a bottom
        /// strip at y 50..53.
        /// </summary>
        private static Region MakeShadowRegion(Region caster)
        {
            Region region = (Region)caster.Clone();
            Region rgn = (Region)region.Clone();
            rgn.Translate(ShadowOffset, ShadowOffset);
            region.Intersect(rgn);
            rgn.Dispose();
            region.Translate(ShadowOffset, ShadowOffset);
            region.Exclude(caster);
            return region;
        }
        /// <summary>
        /// The window region is the union of drop and tab rectangles, plus the shadow band when
        /// non-layered, so pixels outside it are neither painted nor hit-tested.
        /// </summary>
        private void _setRegion()
        {
            Region newRegion = new Region(_dropOuter);
            newRegion.Union(_tabOuter);
            if (!_useLayeredWindows && DrawShadow)
            {
                _shadowRegion = MakeShadowRegion(newRegion);
                newRegion.Union(_shadowRegion);
                
            }
            this.Region = newRegion;
        }

        private void DrawShadows(Graphics g)
        {
            // A layered shadow window is created only while _drawShadow is true and then the flag
            // is cleared, so repaints do not stack up new shadow windows.
            if (DrawShadow)
            {
                if (_useLayeredWindows)
                {
                    MenuShadowLayered.DrawShadow(this);
                    _drawShadow = false;
                }
                else
                {
                    DrawNonLayeredShadows(g);
                }
            }
        }

        /// <summary>
        /// A shared system brush used by every popup; it is never disposed here.
        /// </summary>
        private static Brush s_darkBrush = SystemBrushes.ControlDarkDark;
        private void DrawNonLayeredShadows(Graphics g)
        {
            g.FillRegion(s_darkBrush, _shadowRegion);
        }
        /// <summary>
        /// Builds the outline polygon in client coordinates, using Right - 1 and Bottom - 1 so the
        /// border lies on the last pixel row and column. Without a tab it is a four-point
        /// rectangle; with a tab, eight points trace around the tab and the drop part joined on the
        /// chosen side.
        /// </summary>
        private void MakeOutlinePath()
        {
            _outlinePath = new GraphicsPath();

            Point[] pts = null;
            switch (_tabDir)
            {
                case TabDirEnum.None:
                    pts = new Point[4];
                    pts[0] = _dropInner.Location;
                    pts[1] = pts[0]; pts[1].X += _dropInner.Width - 1;
                    pts[2] = pts[1]; pts[2].Y += _dropInner.Height - 1;
                    pts[3] = pts[2]; pts[3].X = pts[0].X;
                    break;
                case TabDirEnum.TabOnTop:
                    pts = new Point[8];
                    pts[0] = _tabInner.Location;
                    pts[1] = new Point(_tabInner.Right - 1, _tabInner.Y);
                    pts[2] = new Point(_tabInner.Right - 1, _dropInner.Y);
                    pts[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
                    pts[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
                    pts[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
                    pts[6] = _dropInner.Location;
                    pts[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
                    break;
                case TabDirEnum.TabOnBottom:
                    pts = new Point[8];
                    pts[0] = new Point(_tabInner.X, _dropInner.Bottom - 1);
                    pts[1] = new Point(_dropInner.X, _dropInner.Bottom - 1);
                    pts[2] = _dropInner.Location;
                    pts[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
                    pts[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
                    pts[5] = new Point(_tabInner.Right - 1, _dropInner.Bottom - 1);
                    pts[6] = new Point(_tabInner.Right - 1, _tabInner.Bottom - 1);
                    pts[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
                    break;
                case TabDirEnum.TabOnLeft:
                    pts = new Point[8];
                    pts[0] = _tabInner.Location;
                    pts[1] = new Point(_dropInner.X, _tabInner.Y);
                    pts[2] = _dropInner.Location;
                    pts[3] = new Point(_dropInner.Right - 1, _dropInner.Y);
                    pts[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
                    pts[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
                    pts[6] = new Point(_dropInner.X, _tabInner.Bottom - 1);
                    pts[7] = new Point(_tabInner.X, _tabInner.Bottom - 1);
                    break;
                case TabDirEnum.TabOnRight:
                    pts = new Point[8];
                    pts[0] = new Point(_dropInner.Right - 1, _tabInner.Y);
                    pts[1] = new Point(_tabInner.Right - 1, _tabInner.Y);
                    pts[2] = new Point(_tabInner.Right - 1, _tabInner.Bottom - 1);
                    pts[3] = new Point(_dropInner.Right - 1, _tabInner.Bottom - 1);
                    pts[4] = new Point(_dropInner.Right - 1, _dropInner.Bottom - 1);
                    pts[5] = new Point(_dropInner.X, _dropInner.Bottom - 1);
                    pts[6] = _dropInner.Location;
                    pts[7] = new Point(_dropInner.Right - 1, _dropInner.Y);
                    break;
            }
            _outlinePath.AddLines(pts);
            _outlinePath.CloseFigure();
        }
        #endregion
    }

    //useful container for the shadow part only, this is layered
    internal class MenuShadowLayered : System.Windows.Forms.NativeWindow
    {
        private Form _owner;
        /// <summary>
        /// The new instance is not stored; the handlers it subscribes on the owner keep it
        /// reachable until it removes them.
        /// </summary>
        public static void DrawShadow(Form owner)
        {
            new MenuShadowLayered(owner);
        }

        Rectangle _bounds = Rectangle.Empty;
        /// <summary>
        /// Covers the owner's bounds grown by ShadowWidth to the right and bottom. It is created as
        /// an owned, topmost, layered, non-activating tool popup, shown without activation and
        /// painted once.
        /// </summary>
        MenuShadowLayered(Form owner)
        {
            const int WS_EX_TOPMOST = 0x00000008;
            const int WS_EX_TOOLWINDOW = 0x00000080;
            const int WS_EX_LAYERED = 0x00080000;
            const int WS_EX_NOACTIVATE = 0x08000000;

            _owner = owner;
            _owner.Closed += new EventHandler(OnOwnerClosed);
            _owner.SizeChanged += new EventHandler(OnOwnerClosed);

            _bounds = new Rectangle(_owner.Left, _owner.Top, _owner.Width + MenuPopup.ShadowWidth, _owner.Height + MenuPopup.ShadowWidth);

            CreateParams cp = new CreateParams();
            cp.Parent = _owner.Handle;
            cp.X = _bounds.X;
            cp.Y = _bounds.Y;
            cp.Width = _bounds.Width;
            cp.Height = _bounds.Height;
            cp.Style = unchecked((int)(C1.Util.Win.Win32.WindowStyleFlags.WS_POPUP));
            cp.ExStyle = WS_EX_NOACTIVATE | WS_EX_LAYERED | WS_EX_TOOLWINDOW | WS_EX_TOPMOST;

            base.CreateHandle(cp);
            Win32.ShowWindow(this.Handle, Win32.ShowWindowStyles.SW_SHOWNOACTIVATE);
            Redraw();
        }
        /// <summary>
        /// Both closing and resizing of the owner hide and destroy the shadow and drop the owner
        /// references; a new shadow comes from the owner's next paint.
        /// </summary>
        void OnOwnerClosed(object sender, EventArgs e)
        {
            _owner.Closed -= new EventHandler(OnOwnerClosed);
            _owner.SizeChanged -= new EventHandler(OnOwnerClosed);
            _owner = null;
            Win32.ShowWindow(this.Handle, Win32.ShowWindowStyles.SW_HIDE);
            DestroyHandle();
        }
        /// <summary>
        /// Like MenuPopup.MakeShadowRegion but shifted by the given layer. The owner's region is in
        /// its client coordinates, which match this window's because the owner has no border and
        /// both windows share the same top-left corner.
        /// </summary>
        private Region MakeRegion(int layer)
        {
            Region region = (Region)_owner.Region.Clone();
            Region rgn = (Region)region.Clone();
            rgn.Translate(MenuPopup.ShadowOffset, MenuPopup.ShadowOffset);
            region.Intersect(rgn);
            rgn.Dispose();
            region.Translate(layer, layer);
            region.Exclude(_owner.Region);
            return region;
        }
        /// <summary>
        /// Draws ShadowWidth bands with a semi-transparent brush, shifted by 4, 3, 2 and 1 pixels.
        /// Pixels next to the popup edge lie in every band and end up darkest; those farthest out
        /// lie only in the widest one. The bitmap is then pushed to the screen with per-pixel alpha
        /// via UpdateLayeredWindow at the shadow's screen position.
        /// </summary>
        void Redraw()
        {
            Bitmap bmp = new Bitmap(_bounds.Width, _bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bmp);

            SolidBrush brush = new SolidBrush(Color.FromArgb(25, (byte)0, (byte)0, 16));
            for (int i = MenuPopup.ShadowWidth; i > 0; i--)
            {
                Region rgn = MakeRegion(i);
                g.FillRegion(brush, rgn);
                rgn.Dispose();
            }
            brush.Dispose();

            IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
            IntPtr memDc = Win32.CreateCompatibleDC(screenDc);
            IntPtr hBitmap = bmp.GetHbitmap(Color.FromArgb(0));
            IntPtr oldBitmap = Win32.SelectObject(memDc, hBitmap);
            
            Win32.SIZE size = new Win32.SIZE();
            size.cx = _bounds.Width;
            size.cy = _bounds.Height;
            Win32.POINT pointSource = new Win32.POINT(); 
            Win32.POINT topPos = new Win32.POINT();
            pointSource.x = _bounds.Left;
            pointSource.y = _bounds.Top;
            topPos.x = 0;
            topPos.y = 0;
            Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
            blend.BlendOp = Win32.AC_SRC_OVER;
            blend.BlendFlags = 0;
            blend.SourceConstantAlpha = 0xFF;
            blend.AlphaFormat = Win32.AC_SRC_ALPHA;
            Win32.UpdateLayeredWindow(this.Handle, screenDc, ref pointSource, ref size, memDc, ref topPos, 0, ref blend, (int)Win32.ULW_ALPHA);
            // The original bitmap is selected back before the GDI objects are released and
            // deleted.
            Win32.SelectObject(memDc, oldBitmap);
            Win32.ReleaseDC(IntPtr.Zero, screenDc);
            
            Win32.DeleteObject(hBitmap);
            Win32.DeleteDC(memDc);
            bmp.Dispose();
            g.Dispose();
        }
        /// <summary>
        /// Clicks on the shadow neither activate it nor reach it, because MA_NOACTIVATEANDEAT
        /// discards the mouse message; background erasing is skipped because the layered bitmap
        /// supplies every pixel.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEACTIVATE = 0x21;
            const int WM_ERASEBKGND = 0x14;
            const int MA_NOACTIVATEANDEAT = 4;

            switch (m.Msg)
            {
                case WM_ERASEBKGND:
                    break;
                case WM_MOUSEACTIVATE:
                    m.Result = (IntPtr)MA_NOACTIVATEANDEAT;
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
