/*
 * A borderless form, kept off the taskbar, that shows one drop-down of a command bar, optionally
 * joined by a tab to the link that opened it. The constructor records the controller and parent
 * link, computes the tab rectangle in screen coordinates and then calls CalcPopupSize.
 * CreateHandle builds the window region from the drop and tab rectangles, adding a shadow band
 * when layered windows are not used. Painting lets the owner bar draw first through OnDrawBar and
 * falls back to the painter. It then redraws the parent link over the tab and adds the border and
 * shadow. Mouse input goes to the CommandBarController, and deactivation can close all bars
 * through PopupStack checks.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace C1.Win.CalviNix
{
    internal partial class MenuPopup : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shadow geometry in pixels. ShadowOffset is how far MakeShadowRegion shifts the caster
        /// region right and down.
        /// </summary>
        internal const int ShadowWidth = 4;
        internal const int ShadowOffset = 3;

        protected const int _width = 4;

        /// <summary>
        /// Outer and inner rectangles of the tab that joins the popup to its parent link;
        /// RefreshTabPosition empties both.
        /// </summary>
        protected Rectangle _tabOuter;
        protected Rectangle _tabInner;

        /// <summary>
        /// Outer and inner rectangles of the drop-down body. The outer one forms the window region,
        /// and the inner one places the items and the border.
        /// </summary>
        protected Rectangle _dropOuter;
        protected Rectangle _dropInner;

        /// <summary>
        /// Copied from the parent bar controller's Horizontal flag, or true when there is no parent
        /// bar. It decides whether a delimiter trims the link horizontally or vertically.
        /// </summary>
        private bool _tabVert = false;
        private Rectangle _tabBounds = Rectangle.Empty;
        protected enum TabDirection
        {
            None = 0,
            Up = 1,
            Down = 2,
            Left = 3,
            Right = 4
        }
        /// <summary>
        /// _closing is set in OnClosing, and _isVisible is set once Show has run; it gates shadow
        /// painting.
        /// </summary>
        private bool _closing = false;
        private bool _isVisible = false;

        // variables needed for item Selection
        protected CommandBarController _barAddIn = null;
        protected CalviNixLink _parentCommandLink = null;
        protected Form _masterForm = null;
        
        protected GraphicsPath _outlinePath = null;

        /// <summary>
        /// Cleared once the layered shadow window is attached, so it is attached only once;
        /// RefreshTabPosition sets it again.
        /// </summary>
        protected bool _drawShadow = true;
        /// <summary>
        /// Built by _setRegion only when layered windows are not used, and filled by
        /// DrawNonLayeredShadows.
        /// </summary>
        private Region _shadowRegion = null;
        private bool _withTab = true;

        /// <summary>
        /// Set once in the static constructor from the OS layered-window feature check.
        /// </summary>
        private static bool s_layeredWindowsAvailable = true;
        protected MenuPopup.TabDirection _tabDir = TabDirection.None;
        private static Brush s_darkBrush = SystemBrushes.ControlDarkDark;

        protected virtual bool DrawShadow
        {
            get
            {
                return _drawShadow;
            }
        }

        private bool _useLayeredWindows
        {
            get
            {
                // Layered shadows need both OS support and a screen colour depth of at least 16
                // bits; otherwise the shadow becomes part of the window region.
                return s_layeredWindowsAvailable && _barAddIn.OwnerBar.Colors.ScreenColorDepth >= 16;
            }
        }

        protected virtual bool ShowTab
        {
            get
            {
                // A tab is shown only when the painter uses hot tracking and the parent bar is a
                // C1MainMenu or C1ToolBar.
                var c = CalviNixHolder.GetPainter(_barAddIn.OwnerBar).UsesHotTracking();
                if (!c)
                    return false;

                if (_barAddIn.OwnerBar.ParentBar is C1MainMenu || _barAddIn.OwnerBar.ParentBar is C1ToolBar) 
                {
                    return true;
                }
                return false;
            }
        }

        public Point ItemsOffset
        {
            get
            {
                // Items start 2 pixels inside the inner drop rectangle. With _dropInner at (1,1),
                // the offset is (3,3).
                return new Point(_dropInner.X + 2, _dropInner.Y + 2);
            }
        }

        public bool WithTab
        {
            get
            {
                return _withTab;
            }
            set
            {
                _withTab = value;
            }
        }

        static MenuPopup()
        {
            s_layeredWindowsAvailable = System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.LayeredWindows);
        }

        public MenuPopup(CommandBarController barAddIn, CalviNixLink cl, Point screenPt)
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            _barAddIn = barAddIn;

            _parentCommandLink = cl;

            // Owner and font are taken from the owner bar only when PopupStack already has a root
            // popup.
            if (PopupStack.Instance.RootPopup != null)
            {
                _masterForm = _barAddIn.OwnerBar.MasterForm;

                Owner = _masterForm;

                this.Font = _barAddIn.OwnerBar.Font;
            }

            // Starts as a 6 by 6 client area. CalcPopupSize runs only after _tabBounds has been
            // computed from screenPt.
            ClientSize = new Size(4 + 2, 4 + 2);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            _tabBounds = TabBounds(screenPt);
            CalcPopupSize();
        }

        public bool IsClosing
        {
            get
            {
                return _closing;
            }
        }

        public void Show()
        {
            // Shows the window through the native call rather than Form.Show, then OnInternalShow
            // marks the popup visible so shadows may be drawn.
            App.Util.NativeMethods.ShowWindow(Handle, 4);
            OnInternalShow();
        }

        protected virtual void OnInternalShow()
        {
            _isVisible = true;
        }

        #region Form Method and Props
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                try
                {
                    OperatingSystem osInfo = Environment.OSVersion;
                    PlatformID platformId = osInfo.Platform;
                    // NT versions with a major number above 4 get the wider 0x08000008 set; older
                    // NT and non-NT systems get only the 0x8 bit.
                    if (platformId == PlatformID.Win32NT)   // Win NT, 2000
                    {
                        if (osInfo.Version.Major > 4)
                        {
                            cp.ExStyle |= 0x08000008;
                        }
                        else
                        {
                            cp.ExStyle |= 0x8;
                        }
                    }
                    else
                    {
                        cp.ExStyle |= 0x8;	// WS_EX_TOPMOST
                    }
                }
                catch
                {
                }

                return cp;
            }
        }

        protected override void CreateHandle()
        {
            base.CreateHandle();
            // Applies the window region as soon as the handle exists; RefreshTabPosition reapplies
            // it later when the tab is dropped.
            _setRegion();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The flag is set before the closing handlers run, so IsClosing already reports true
            // during close.
            _closing = true;
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // On close, the item states of the owner bar's visible links are reset, and a
            // CalviNixMenu command is told through OnMenuClosed.
            _barAddIn.OwnerBar.VisibleLinks.ResetItemStates();

            if (_parentCommandLink != null)
            {
                CalviNixMenu cm = _parentCommandLink.Command as CalviNixMenu;

                if (cm != null)
                    cm.OnMenuClosed();
            }

            if (_parentCommandLink != null)
            {
                // Parent main menus and toolbars re-lay out the parent link's bounds once the
                // drop-down closes.
                if (_parentCommandLink.OwnerBar is C1MainMenu || _parentCommandLink.OwnerBar is C1ToolBar)
                {
                    _parentCommandLink.OwnerBar.Layout(_parentCommandLink.Bounds);
                }
            }

            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0006: //WM_ACTIVATE
                    if (_masterForm != null)
                    {
                        // With a master form present, a WM_ACTIVATE whose WParam has any bit of
                        // the 0x1111 mask set sends a message with argument 1. It goes to the MDI
                        // parent for an MDI child, otherwise to the master form.
                        if (((int)m.WParam & 0x1111) != 0)
                        {
                            if (_masterForm.IsMdiChild && _masterForm.MdiParent != null)
                                App.Util.NativeMethods.SendMessage(_masterForm.MdiParent.Handle, 0x0086, 0x0001, 0);
                            else
                                App.Util.NativeMethods.SendMessage(_masterForm.Handle, 0x0086, 0x0001, 0);
                        }
                        else
                        {
                            // Otherwise, for an MDI child master form, a different message goes to
                            // the MDI parent and the WM_ACTIVATE is not passed to the base
                            // handler.
                            if (_masterForm.IsMdiChild && _masterForm.MdiParent != null)
                            {
                                App.Util.NativeMethods.SendMessage(_masterForm.MdiParent.Handle, 0x00A1, 0x0001, 0);
                                return;
                            }
                        }
                    }

                    base.WndProc(ref m);
                    break;

                case 0x0021: //WM_MOUSEACTIVATE
                    // Answering MA_NOACTIVATE means clicks on the popup do not activate it, so the
                    // previously active window stays active.
                    m.Result = (IntPtr)3; //MA_NOACTIVATE
                    break;

                case 0x0014: //WM_ERASEBKGND
                    // Background erasing is skipped; the background is filled in OnPaint instead.
                    return;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool handled = false;
            // The owner bar's OnDrawBar gets the first chance to paint; if it sets Done, the
            // painter's background fill is skipped.
            DrawBarEventArgs deba = new DrawBarEventArgs(e.Graphics, Rectangle.Empty, _outlinePath, handled);
            _barAddIn.OwnerBar.OnDrawBar(_barAddIn.OwnerBar, deba);
            handled = deba.Done;
            if (!handled)
                CalviNixHolder.GetPainter(_barAddIn.OwnerBar).FillMenuBackground((CalviNixMenu)_barAddIn.OwnerBar, e.Graphics, _outlinePath);

            base.OnPaint(e);

            // When a tab exists, the parent link is redrawn in the Open state inside it. The first
            // transform maps the link's location in the parent bar control to this popup's client
            // area, and the second undoes it. For example, a link at (40,0) that lands at (0,2)
            // here shifts drawing by (-40,2).
            if (_tabInner.Size != Size.Empty)
            {
                Point outerPt = _parentCommandLink.Bounds.Location;
                Point innerPt = this.PointToClient(_barAddIn.OwnerBar.ParentBar.Control.PointToScreen(outerPt));
                e.Graphics.TranslateTransform(innerPt.X - outerPt.X, innerPt.Y - outerPt.Y);
                _parentCommandLink.SetItemState(ItemStateEnum.Open);
                _barAddIn.OwnerBar.ParentBar.BarAddIn.DrawLink(_parentCommandLink, e.Graphics);
                e.Graphics.TranslateTransform(outerPt.X - innerPt.X, outerPt.Y - innerPt.Y);
            }

            CalviNixHolder.GetPainter(_barAddIn.OwnerBar).DrawMenuBorder((CalviNixMenu)_barAddIn.OwnerBar, e.Graphics, _dropInner, _outlinePath);

            _barAddIn.OnPaint(e);

            // Shadows are drawn only when the painter has a gripper and Show has already run.
            if (CalviNixHolder.GetPainter(_barAddIn.OwnerBar).HasGripper() && _isVisible)
            {
                DrawShadows(e.Graphics);
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);

            // When no drop-down is open and the popup stack is not empty, the cursor is tested
            // against every popup. A hit keeps everything open; otherwise all bars close.
            if (!PopupStack.Instance.HasOpenDropDown && !PopupStack.Instance.IsEmpty)
            {
                Point pt = Control.MousePosition;
                IEnumerator popups = PopupStack.Instance.GetPopupEnumerator();
                try
                {
                    while (popups.MoveNext())
                    {
                        IBarHost bar = (IBarHost)popups.Current;
                        if (bar.HitTest(pt))
                            return;
                    }
                }
                finally
                {
                    // The enumerator is disposed in finally, even when a hit returns early.
                    IDisposable disposable = popups as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
                CommandBarController.CloseAllBars(true);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = false;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _barAddIn.ClearSelectionIfNotHovered(e);

            base.OnMouseEnter(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _barAddIn.OnMouseMove(e);

            base.OnMouseMove(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            _barAddIn.OnIdle(e);
            
            base.OnMouseHover(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // At design time, presses go to the designer helper instead of the controller, and
            // releases are ignored.
            if (!this.DesignMode)
            {
                _barAddIn.OnMouseDown(e);

                base.OnMouseDown(e);
            }
            else
            {
                C1.Win.CalviNix.Design.BarDesignerUtil.HandleMouseDown(_barAddIn.OwnerBar, e);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel input is forwarded to the controller's OnMouseHover.
            _barAddIn.OnMouseHover(e);

            base.OnMouseWheel(e);
        }
        
        protected override void OnMouseUp(MouseEventArgs e)
        {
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
        #region Form Support
        internal void RefreshTabPosition()
        {
            // Drops the tab: shadows are re-enabled and the tab rectangles emptied. The outline
            // path and window region are then rebuilt from the drop-down alone before repainting.
            _drawShadow = true;
            OnSizeChanged(EventArgs.Empty);
            _withTab = false;
            _tabInner = Rectangle.Empty;
            _tabDir = TabDirection.None;
            _tabOuter = _tabInner;
            MakeOutlinePath();
            _setRegion();
            Invalidate();
        }

        private Rectangle TabBounds(Point screenPt)
        {
            Rectangle tabBounds = Rectangle.Empty;
            // Without a parent bar this is a standalone popup, and the tab is treated as if
            // _tabVert were true.
            if (_barAddIn.OwnerBar.ParentBar != null)
            {
                _tabVert = _barAddIn.OwnerBar.ParentBar.BarAddIn.Horizontal;
            }
            else
            {
                // new Popup case
                _tabVert = true;
            }

            Rectangle clItem = _parentCommandLink != null ? _parentCommandLink.Bounds : Rectangle.Empty;
            // A delimiter link loses the painter's border width from its leading edge. With a
            // width of 1, bounds (10,0,50,20) become (11,0,49,20) when _tabVert is true, and
            // (10,1,50,19) otherwise.
            if (_parentCommandLink != null && _parentCommandLink.Delimiter)
            {
                int delimSize = CalviNixHolder.GetPainter(_barAddIn.OwnerBar).GetBorderWidth(_barAddIn.OwnerBar);

                if (_tabVert)
                {
                    clItem.X += delimSize;
                    clItem.Width -= delimSize;
                }
                else
                {
                    clItem.Y += delimSize;
                    clItem.Height -= delimSize;
                }
            }
            if (_barAddIn.OwnerBar.ParentBar is C1MainMenu)
            {
                // A main menu parent trims one pixel of height. A toolbar parent trims one pixel
                // of height when _tabVert is true, or trims one pixel of width and adds one of
                // height when it is false.
                tabBounds.Size = new Size(clItem.Width, clItem.Height - 1);
                tabBounds.Location = ((C1MainMenu)_barAddIn.OwnerBar.ParentBar).PointToScreen(clItem.Location);
            }
            else if (_barAddIn.OwnerBar.ParentBar is C1ToolBar)
            {
                tabBounds.Size = new Size(clItem.Width - (_tabVert ? 0 : 1), clItem.Height - (_tabVert ? 1 : -1));
                tabBounds.Location = ((C1ToolBar)_barAddIn.OwnerBar.ParentBar).PointToScreen(clItem.Location);
            }
            else if (_barAddIn.OwnerBar.ParentBar != null && _barAddIn.OwnerBar.ParentBar.MenuForm != null)
            {
                // A parent popup form converts the whole rectangle to screen coordinates and
                // widens it by 2 pixels on each side.
                tabBounds = _barAddIn.OwnerBar.ParentBar.MenuForm.RectangleToScreen(clItem);
                tabBounds.Inflate(2, 0);
            }
            else
            {
                // With no parent form the tab is empty and anchored at the link location, or at
                // screenPt when there is no link.
                tabBounds.Size = Size.Empty;
                tabBounds.Location = _parentCommandLink != null ? clItem.Location : screenPt;
            }


            return tabBounds;
        }

        private static Region MakeShadowRegion(Region caster)
        {
            // Shifts a copy by ShadowOffset, keeps the overlap, shifts that again and cuts away
            // the caster. For a 100 by 50 caster at (0,0), the overlap (3,3,97,47) moves to
            // (6,6,97,47). Removing the caster leaves 3-pixel strips along the right (x 100 to
            // 103) and the bottom (y 50 to 53).
            Region s = caster.Clone();
            Region t = s.Clone();
            t.Translate(ShadowOffset, ShadowOffset);
            s.Intersect(t);
            // Only the temporary copy is disposed; the caller receives and keeps the returned
            // region.
            t.Dispose();
            s.Translate(ShadowOffset, ShadowOffset);

            // Exclude overlap at bottom and right (other shadow's edge)
            s.Exclude(caster);

            return s;
        }

        private void _setRegion()
        {
            // The window region is the union of the drop-down and tab outer rectangles.
            Region r = new Region(_dropOuter);
            r.Union(_tabOuter);

            // Without layered windows the shadow band joins the window region, so the pixels
            // filled by DrawNonLayeredShadows belong to the form.
            if (!_useLayeredWindows && DrawShadow)
            {
                _shadowRegion = MakeShadowRegion(r);
                r.Union(_shadowRegion);
            }

            Region = r;
        }

        private void DrawShadows(Graphics g)
        {
            if (DrawShadow)
            {
                // The layered shadow window is attached on the first qualifying paint. _drawShadow
                // is then cleared so later paints do not attach it again.
                if (_useLayeredWindows)
                {
                    DropShadowWindow.Attach(this);
                    _drawShadow = false;
                }
                else
                    DrawNonLayeredShadows(g);
            }
        }

        private void DrawNonLayeredShadows(Graphics g)
        {
            g.FillRegion(s_darkBrush, _shadowRegion);
        }
        #endregion
    }
}
