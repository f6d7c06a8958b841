/*
 * Shows a borderless, topmost overlay window that draws drop-target glyphs while a dock or tab is
 * dragged: four edge anchors near the form's edges and a center diamond with four arms.
 * UpdateLayout picks the target (a tab or a dock) and places the window over it, and UpdateAnchors
 * stores the set of enabled targets, which GetEnabledAnchors can compute from the current target.
 * OnDraggerMove hit-tests the pointer through GetHighlightedAnchor, keeps one highlighted anchor
 * and repaints it; callers then read GetHighligntedDockStyle and GetOutlineRectangle to learn the
 * dock side and the screen rectangle of the drop preview. The docking style of the target sets the
 * look: VS2005 leaves the window unshaped and outlines the highlight in blue, VS2008 shapes the
 * window to the glyph pixels and overlays hot bitmaps, and other styles shape it without drawing a
 * highlight. Hiding the window clears the target and the highlight.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;
using System.Drawing.Drawing2D;

namespace C1.Win.CalviNix{
	/// <summary>
	/// All anchor rectangles are in this form's client coordinates, which match the target's
	/// coordinates because Show places the form exactly over the target's client area.
	/// </summary>
	internal class VsDockingTabWindow : Form
	{

        #region anchors

        /// <summary>
        /// Eight vertices of the octagonal center target, relative to the top-left corner of the
        /// center bitmap. CenterCenterPoints shifts them onto the form. The path built from them is
        /// the hit area for a center drop, and in lines mode the pairs 0-1, 2-3, 4-5 and 6-7 are
        /// drawn as the four short diagonal corner strokes.
        /// </summary>
        internal static Point[] s_CenterCenterPointsBase = new Point[] {
            new Point(58, 23), 
            new Point(64, 29), 
            new Point(64, 57), 
            new Point(57, 64), 
            new Point(29, 64), 
            new Point(23, 58), 
            new Point(23, 28), 
            new Point(28, 23) };

        public VsDockingTabWindow()
        {
            // Together these three styles send all painting through OnPaint into an off-screen
            // buffer, so redrawing a highlighted anchor does not flicker while the pointer moves.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Manual placement, because Show(Control) sets the bounds from the target's screen
            // position.
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            // The background is the same magenta as TransparencyKey, so every pixel OnPaint leaves
            // unpainted is see-through and only the glyphs show. CalculateControlGraphicsPath also
            // treats this colour as empty space.
            this.BackColor = Color.FromArgb(255, 0, 255);
            this.TransparencyKey = Color.FromArgb(255, 0, 255);
            this.FormBorderStyle = FormBorderStyle.None;

            // TopMost keeps the glyphs above other windows for as long as the overlay is shown.
            this.TopMost = true;
            // At construction both _dock and _tab are null, so DockingStyle reports VS2005 and
            // UpdateFormRegion takes its early branch without reading any anchor geometry.
            UpdateFormRegion();
        }

        /// <summary>
        /// Gap in pixels between an edge anchor glyph and the matching client edge of the form.
        /// </summary>
        internal const int AnchorOffset = 20;
        /// <summary>
        /// The blue outline of a highlighted diamond arm stops this many pixels short of the arm's
        /// inner end, which leaves the side facing the middle open.
        /// </summary>
        internal const int CenterAnchorTriangle = 8;

        /// <summary>
        /// _dock is the target set by UpdateLayout(CalviNixDock) and _tab the one set by
        /// UpdateLayout(C1DockingTab). Each overload clears the other field, and hiding clears
        /// both, so at most one of them is non-null.
        /// </summary>
        private CalviNixDock _dock;
        private C1DockingTab _tab;

        /// <summary>
        /// Chooses the bitmaps, opacity and highlight mode: the dock's own style, else the style of
        /// the tab's master dock, else VS2005 when there is no target.
        /// </summary>
        private DockingStyle DockingStyle
        {
            get
            {
                if (_dock != null)
                    return _dock.DockingStyle;
                if (_tab != null)
                    return ((IDocking)_tab).MasterDock.DockingStyle;
                return DockingStyle.VS2005;
            }
        }

        /// <summary>returns true if anchor for left autohide dock is enabled</summary>
        public bool LeftAnchor
        {
            get
            {
                // Edge anchors come only from a dock target and its AutoDock flags. With a tab
                // target, all four edge properties are false.
                return _dock != null && _dock.AutoDockLeft;
            }
        }
        /// <summary>returns true if anchor for right autohide dock is enabled</summary>
        public bool RightAnchor
        {
            get
            {
                return _dock != null && _dock.AutoDockRight;
            }
        }
        /// <summary>returns true if anchor for bottom autohide dock is enabled</summary>
        public bool DownAnchor
        {
            get
            {
                return _dock != null && _dock.AutoDockBottom;
            }
        }
        /// <summary>returns true if anchor for top autohide dock is enabled</summary>
        public bool UpAnchor
        {
            get
            {
                return _dock != null && _dock.AutoDockTop;
            }
        }
        /// <summary>returns true if anchor for center of master docking container is enabled</summary>
        public bool CenterAnchor
        {
            get
            {
                // A non-floating tab gets the full center diamond. A floating tab is handled by
                // OnlyCenterAnchor instead.
                return _tab != null && !_tab.Floating;
            }
        }
        /// <summary>returns true if dock is dragging without tab and treated as single anchor</summary>
        public bool OnlyCenterAnchor
        {
            get
            {
                // && binds tighter than ||, so this is true either for a Fill-docked dock with no
                // tab, or for any floating tab.
                return _tab == null && _dock != null && _dock.Dock == DockStyle.Fill
                    || _tab != null && _tab.Floating;
            }
        }

        /// <summary>
        /// Frame in which the center glyph is centered. A tab's ClientRectangle starts at (0,0) and
        /// the form covers that client area; a dock's Bounds are in its parent's coordinates and
        /// the form covers the parent's client area. Either way the frame is in form client
        /// coordinates. One of _tab or _dock must be set before this is read.
        /// </summary>
        public Rectangle CenterAnchorFrame
        {
            get
            {
                if (_tab != null)
                    return _tab.ClientRectangle;
                return _dock.Bounds;
            }
        }

        /// <summary>returns center anchor body rectangle</summary>
        public Rectangle CenterAnchorRectangle
        {
            get
            {
                // The glyph is centered in the frame. Example: frame (0,0,400,300) with an 88x88
                // center bitmap gives left (400-88)/2 = 156 and top (300-88)/2 = 106.
                var cw = CenterBitmap.Width;
                var ch = CenterBitmap.Height;
                var t = CenterAnchorFrame.Top + (CenterAnchorFrame.Height - ch) / 2;
                return new Rectangle(CenterAnchorFrame.Left + (CenterAnchorFrame.Width - cw) / 2, 
                    t, cw, ch);
            }
        }
        /// <summary>returns center anchor body region</summary>
        public Region CenterAnchorRegion
        {
            get
            {
                // Covers the whole frame, not only the glyph. A new Region is created on every
                // read, so the caller owns it.
                return new Region(CenterAnchorFrame);
            }
        }

        /// <summary>returns left anchor rectangle</summary>
        public Rectangle LeftAnchorRectangle
        {
            get
            {
                // Example: a client area of 800x600 and a 32x40 bitmap give the rectangle (20,
                // 280, 32, 40), which is vertically centered and 20 pixels in from the left.
                var w = LeftBitmap.Width;
                var h = LeftBitmap.Height;
                var l = AnchorOffset;
                var t = (this.ClientRectangle.Height - h) / 2;
                return new Rectangle(l, t, w, h);
            }
        }
        /// <summary>returns right anchor rectangle</summary>
        public Rectangle RightAnchorRectangle
        {
            get
            {
                var w = RightBitmap.Width;
                var h = RightBitmap.Height;
                // Right-aligned with the same offset. Example: 800 - 32 - 20 = 748.
                var l = ClientRectangle.Width - w - AnchorOffset;
                var t = (this.ClientRectangle.Height - h) / 2;
                return new Rectangle(l, t, w, h);
            }
        }
        /// <summary>returns up anchor rectangle</summary>
        public Rectangle UpAnchorRectangle
        {
            get
            {
                var w = UpBitmap.Width;
                var h = UpBitmap.Height;
                var l = AnchorOffset;
                // Here t holds the horizontal, centered position and l holds the fixed offset, so
                // the rectangle is centered across the width and sits 20 pixels below the top.
                var t = (this.ClientRectangle.Width - w) / 2;
                return new Rectangle(t, l, w, h);
            }
        }
        /// <summary>returns down anchor rectangle</summary>
        public Rectangle DownAnchorRectangle
        {
            get
            {
                var w = DownBitmap.Width;
                var h = DownBitmap.Height;
                // Bottom-aligned with the offset and horizontally centered. Example: height 600,
                // bitmap 40 high, so top = 600 - 40 - 20 = 540.
                var b = ClientRectangle.Height - h - AnchorOffset;
                var l = (this.ClientRectangle.Width - w) / 2;
                return new Rectangle(l, b, w, h);
            }
        }

        /// <summary>
        /// Top arm of the diamond. It sits on the top edge of CenterAnchorRectangle and has the
        /// size of UpBitmap.
        /// </summary>
        public Rectangle UpCenterAnchorRectangle
        {
            get
            {
                var w = UpBitmap.Width;
                var h = UpBitmap.Height;

                var l = CenterAnchorRectangle.Left + (CenterBitmap.Width - LeftBitmap.Width) / 2;
                var t = CenterAnchorRectangle.Top;
                return new Rectangle(l, t, w, h);
            }
        }

        public Rectangle DownCenterAnchorRectangle
        {
            get
            {
                var w = DownBitmap.Width;
                var h = DownBitmap.Height;

                var l = CenterAnchorRectangle.Left + (CenterBitmap.Width - DownBitmap.Width) / 2;
                // Bottom arm, aligned to the bottom of the center glyph. Example: center top 106,
                // center height 88 and a down bitmap 32 high give top 106 + 56 = 162.
                var t = CenterAnchorRectangle.Top + (CenterBitmap.Height - DownBitmap.Height);
                return new Rectangle(l, t, w, h);
            }
        }

        public Rectangle LeftCenterAnchorRectangle
        {
            get
            {
                var w = LeftBitmap.Width;
                var h = LeftBitmap.Height;

                // Left arm, flush with the left edge of the center glyph and vertically centered
                // on it.
                var l = CenterAnchorRectangle.Left;
                var t = CenterAnchorRectangle.Top + (CenterBitmap.Height - LeftBitmap.Height) / 2;
                return new Rectangle(l, t, w, h);
            }
        }

        public Rectangle RightCenterAnchorRectangle
        {
            get
            {
                var w = RightBitmap.Width;
                var h = RightBitmap.Height;

                // Right arm, flush with the right edge of the center glyph.
                var l = CenterAnchorRectangle.Right - w;
                var t = CenterAnchorRectangle.Top + (CenterBitmap.Height - h) / 2;
                return new Rectangle(l, t, w, h);
            }
        }

        public Rectangle CenterCenterAnchorRectangle
        {
            get
            {
                // Read only when painting CenterHotBitmap in VS2008 style, the one style where
                // CenterHotBitmap is non-null. It centers the hot bitmap inside the center glyph.
                if (CenterHorzBitmap != null)
                {
                    var w = CenterHotBitmap.Width;
                    var h = CenterHotBitmap.Height;

                    var l = CenterAnchorRectangle.Left + (CenterBitmap.Width - w) / 2;
                    var t = CenterAnchorRectangle.Top + (CenterBitmap.Height - h) / 2;
                    return new Rectangle(l, t, w, h);
                }
                else
                {
                    var l = CenterAnchorRectangle.Left + 3;
                    var w = CenterAnchorRectangle.Width / 3 - 3;
                    var h = CenterAnchorRectangle.Height / 3 - 3;
                    var t = CenterCenterAnchorRectangle.Top + CenterAnchorRectangle.Height / 3;
                    return new Rectangle(l, t, w, h);
                }
            }
        }

        public Point[] CenterCenterPoints
        {
            get
            {
                // Example: with CenterAnchorRectangle at (156,106), base point (58,23) becomes
                // (214,129).
                var shift = new Size(CenterAnchorRectangle.Left, CenterAnchorRectangle.Top);
                var r = new Point[s_CenterCenterPointsBase.Length];
                for (var i = 0; i < s_CenterCenterPointsBase.Length; i++)
                {
                    r[i] = Point.Add(s_CenterCenterPointsBase[i], shift);
                }
                return r;
            }
        }

        public GraphicsPath CenterCenterAnchorGraphicsPath
        {
            get
            {
                // A new path is built on each read. GetHighlightedAnchor uses IsVisible on it to
                // test whether a point lies inside the octagon.
                var draggerPath = new GraphicsPath();
                draggerPath.AddPolygon(CenterCenterPoints);
                return draggerPath;
            }
        }

        #endregion


        #region docking

        /// <summary>
        /// Anchor under the pointer. OnDraggerMove updates it, and OnVisibleChanged resets it to
        /// None when the window hides.
        /// </summary>
        private HighligntedAnchor _highlightedAnchor;

        public HighligntedAnchor Highlight
        {
            get
            {
                return _highlightedAnchor;
            }
        }

        /// <summary>
        /// Moves c to the highest child index below the run of menu, ribbon, status-bar and
        /// toolbar-dock controls at the end of the parent's collection. WinForms lays out docked
        /// controls from the highest index down, so c then docks outside every control except those
        /// bars.
        /// </summary>
        private void SendToBackEx(Control c)
        {
            if (c == null || c.Parent == null)
                return;

            // Example: with Controls [A, c, B, Menu], index is 1. The loop passes Menu at 3 and
            // stops on B at 2, and SetChildIndex(c, 2) gives [A, B, c, Menu].
            var index = c.Parent.Controls.GetChildIndex(c);
            var i = c.Parent.Controls.Count - 1;
            for (; i >= index; i--)
            {
                var control = c.Parent.Controls[i];
                var isToolBarDock = control is CalviNixDock && ((CalviNixDock)control).IsToolBarDock;
                var typeName = control.GetType().Name;
                // Bars are recognised by type name. Menu and Ribbon types count whatever their
                // Dock value; a StatusStrip or StatusBar type counts only when docked Top or
                // Bottom, because && binds tighter than ||.
                var isBar = typeName.Contains("Menu") || typeName.Contains("Ribbon")
                    || (control is StatusStrip || typeName.Contains("StatusBar"))
                        && (control.Dock == DockStyle.Top || control.Dock == DockStyle.Bottom);
                if (!(isBar || isToolBarDock))
                    break;
            }
            c.Parent.Controls.SetChildIndex(c, i);
        }

        /// <summary>returns highlighted anchor dock style</summary>
        internal DockStyle GetHighligntedDockStyle()
        {
            // Both the edge anchor and the matching diamond arm map to the same side. Example:
            // Left and CenterLeft both give DockStyle.Left. None, and any value not listed, gives
            // DockStyle.None.
            var style = DockStyle.None;
            switch (this.Highlight)
            {
                case HighligntedAnchor.CenterCenter:
                case HighligntedAnchor.OnlyCenterCenter:
                    style = DockStyle.Fill; break;
                case HighligntedAnchor.Left:
                case HighligntedAnchor.CenterLeft:
                    style = DockStyle.Left; break;
                case HighligntedAnchor.Right:
                case HighligntedAnchor.CenterRight:
                    style = DockStyle.Right; break;
                case HighligntedAnchor.Up:
                case HighligntedAnchor.CenterUp:
                    style = DockStyle.Top; break;
                case HighligntedAnchor.Down:
                case HighligntedAnchor.CenterDown:
                    style = DockStyle.Bottom; break;
            }
            return style;
        }

        /// <summary>returns an outline rectangle based on current highlighted anchor</summary>
        public Rectangle GetOutlineRectangle(int draggerWidth, int draggerHeight)
        {
            // Stays empty for None, so the caller gets Rectangle.Empty when nothing is
            // highlighted.
            var rt = Rectangle.Empty;
            //left, right, up, down
            if (Highlight == HighligntedAnchor.Left ||
                Highlight == HighligntedAnchor.Right ||
                Highlight == HighligntedAnchor.Up ||
                Highlight == HighligntedAnchor.Down
            )
            {
                // With a tab target there is no dock to measure, so the form's own Bounds are
                // used. These are already screen coordinates because the form is top-level.
                if (_dock == null)
                {
                    //docking with only one tab
                    rt = Bounds;
                }
                else
                {
                    //reconstruct bounds docks
                    var parent = _dock.Parent;
                    // Starts from the parent's client area. Each side dock found or created by
                    // FindOrCreateDock is moved by SendToBackEx before its edge is read, so the
                    // result runs from the left dock's left edge to the right dock's right edge
                    // and from the top dock's top to the bottom dock's bottom. The result is then
                    // converted to screen coordinates.
                    rt = parent.ClientRectangle;
                    var dock = _dock;
                    dock = dock.FindOrCreateDock(DockStyle.Left, true);
                    SendToBackEx(dock);
                    // SendToBackEx returns early on null, so only the edge read needs this check.
                    if (dock != null)
                        rt.X = dock.Left;
                    dock = _dock.FindOrCreateDock(DockStyle.Right, true);
                    SendToBackEx(dock);
                    if (dock != null)
                        rt.Width = dock.Right - rt.X;
                    dock = _dock.FindOrCreateDock(DockStyle.Top, true);
                    SendToBackEx(dock);
                    if (dock != null)
                        rt.Y = dock.Top;
                    dock = _dock.FindOrCreateDock(DockStyle.Bottom, true);
                    SendToBackEx(dock);
                    if (dock != null)
                        rt.Height = dock.Bottom - rt.Y;
                    rt = parent.RectangleToScreen(rt);
                }
            }

            switch (Highlight)
            {
                case HighligntedAnchor.CenterCenter:
                case HighligntedAnchor.OnlyCenterCenter:
                    // A center drop previews the whole client area of the tab, or of the dock when
                    // no tab is set, in screen coordinates.
                    if (_tab != null)
                        rt = _tab.RectangleToScreen(_tab.ClientRectangle);
                    else
                        rt = _dock.RectangleToScreen(_dock.ClientRectangle);
                    break;

                case HighligntedAnchor.CenterLeft:
                    // Diamond arms preview half of the tab. Example: a tab at screen
                    // (100,50,600,400) gives (100,50,300,400) for CenterLeft. CenterRight then
                    // shifts X by 300 to 400.
                    rt = _tab.RectangleToScreen(_tab.ClientRectangle);
                    rt.Width = rt.Width / 2;
                    break;

                case HighligntedAnchor.CenterRight:
                    rt = _tab.RectangleToScreen(_tab.ClientRectangle);
                    rt.Width = rt.Width / 2;
                    rt.X += rt.Width;
                    break;

                case HighligntedAnchor.CenterUp:
                    rt = _tab.RectangleToScreen(_tab.ClientRectangle);
                    rt.Height = rt.Height / 2;
                    break;

                case HighligntedAnchor.CenterDown:
                    rt = _tab.RectangleToScreen(_tab.ClientRectangle);
                    rt.Height = rt.Height / 2;
                    rt.Y += rt.Height;
                    break;


                case HighligntedAnchor.Left:
                    // An edge drop is as wide as the dragged item, but no more than half the
                    // available area. Example: width 1000 with draggerWidth 250 gives 250; width
                    // 300 gives 150.
                    rt.Width = Math.Min(rt.Width / 2, draggerWidth);
                    break;

                case HighligntedAnchor.Right:
                    var w = Math.Min(rt.Width / 2, draggerWidth);
                    // Keeps the right edge and grows the preview leftward by w.
                    rt.X = rt.Right - w;
                    rt.Width = w;
                    break;

                case HighligntedAnchor.Up:
                    // A height of zero or less means there is no area to halve, so the full
                    // draggerHeight is used.
                    if (rt.Height > 0)
                        rt.Height = Math.Min(rt.Height / 2, draggerHeight);
                    else
                        rt.Height = draggerHeight;
                    break;

                case HighligntedAnchor.Down:
                    // Example: a rectangle from Y 0 to 600 with draggerHeight 200 gives h = 200
                    // and Y = 400.
                    var h = Math.Min(rt.Height / 2, draggerHeight);
                    rt.Y = rt.Bottom - h;
                    rt.Height = h;
                    break;
            }

            return rt;
        }
        #endregion

        #region overrides

        /// <summary>show window</summary>
        public void Show(Control c)
        {
            // Opacity follows the docking style and is set even when c is null and nothing is
            // shown.
            Opacity = DockingOpacity;

            if (c == null)
                return;

            // The form is laid exactly over c's client area: the client origin is converted to
            // screen coordinates and the client size is reused. The window is shown before
            // SetBounds moves it.
            var rt = c.ClientRectangle;
            var lt = c.PointToScreen(rt.Location);
            ShowInternal();
            SetBounds(lt.X, lt.Y, rt.Width, rt.Height);
            Refresh();
        }

        protected virtual void ShowInternal()
        {
            // Overridable hook so a derived form can change how the window is made visible.
            Show();
        }

        public void Show()
        {
            // SW_SHOWNOACTIVATE shows the window without activating it, so activation and keyboard
            // focus stay with the window that was active during the drag.
            Win32.ShowWindow(Handle, (int)Win32.SW.SHOWNOACTIVATE);
        }

        public void ShowWindow(C1DockingTab tab)
        {

        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Hiding drops the target and the highlight, so the next show never paints a stale
            // highlight or reads a released target.
            if (!Visible)
            {
                _dock = null;
                _tab = null;
                _highlightedAnchor = HighligntedAnchor.None;
                Invalidate();
            }
        }

        #endregion

        #region update anchors

        internal void UpdateLayout()
        {
            // Clears both targets and hides; OnVisibleChanged clears them again when visibility
            // actually changes.
            _dock = null;
            _tab = null;
            Hide();
        }

        internal void UpdateLayout(C1DockingTab tab)
        {
            _dock = null;
            // A null tab means there is nothing to dock into, so the window hides.
            if (tab == null)
            {
                Hide();
                _tab = null;
                return;
            }
            if (_tab != tab)
            {
                _tab = tab;
            }
            // _tab must be assigned before this call, because the region reads CenterAnchor and
            // the center frame from it. The region uses whatever _enabledAnchors the last
            // UpdateAnchors stored.
            UpdateFormRegion();

            Show(tab);
        }

        /// <summary>
        /// Every target stays enabled until UpdateAnchors stores a narrower set.
        /// </summary>
        private Anchors _enabledAnchors = Anchors.All;

        internal void UpdateLayout(CalviNixDock dock)
        {
            _tab = null;
            _dock = dock;
            // A dock hosted inside a DockingTabDragger is not used as a target: _dock is cleared
            // and the window hides.
            if (dock != null && dock.Parent is DockingTabDragger)
                _dock = null;

            if (_dock != null)
            {
                UpdateFormRegion();
                // Shown over the dock's parent rather than the dock itself, which matches the
                // parent-relative _dock.Bounds used as the center frame.
                Show(dock.Parent);
            }
            else
            {
                Hide();
            }
        }
        #endregion 

        #region anchors
        internal Anchors GetEnabledAnchors()
        {
            // Computes the set from the current target but does not store it; UpdateAnchors does
            // that.
            var enabledAnchors = Anchors.None;
            //autohide anchors
            if (LeftAnchor)
                enabledAnchors |= Anchors.Left;
            if (UpAnchor)
                enabledAnchors |= Anchors.Top;
            if (RightAnchor)
                enabledAnchors |= Anchors.Right;
            if (DownAnchor)
                enabledAnchors |= Anchors.Bottom;

            // The first matching rule decides the diamond. Example: a tab whose parent holds
            // several controls and is docked Top gets Center, Left and Right. A tab alone in its
            // parent makes both restricted rules true, skips both exclusive branches and gets
            // DiamondAll.
            if (AllowDropOnlyCenterCenter)
            {
                enabledAnchors |= Anchors.DiamondCenter;
            }
            else if (AllowDropOnlyCenterLeftRight && !AllowDropOnlyCenterUpDown)
            {
                enabledAnchors |= Anchors.DiamondCenter | Anchors.DiamondLeft | Anchors.DiamondRight;
            }
            else if (AllowDropOnlyCenterUpDown && !AllowDropOnlyCenterLeftRight)
            {
                enabledAnchors |= Anchors.DiamondCenter | Anchors.DiamondTop | Anchors.DiamondBottom;
            }
            else if (AllowDropCenterCenter)
            {
                enabledAnchors |= Anchors.DiamondAll;
            }
            return enabledAnchors;
        }

        internal void UpdateAnchors(Anchors enabledAnchors)
        {
            _enabledAnchors = enabledAnchors;
        }

        /// <summary>
        /// True when any bit of anchor is set in the stored set, so a combined mask such as
        /// DiamondAll matches if even one arm is enabled.
        /// </summary>
        internal bool IsAnchorEnabled(Anchors anchor)
        {
            return (_enabledAnchors & anchor) > 0;
        }
        internal bool IsDiamondAnchorEnabled() 
        {
            return (_enabledAnchors & Anchors.DiamondAll) > 0;
        }

        private bool AllowDropCenterCenter
        {
            get
            {
                return _tab != null && _tab.CanMoveTabs;
            }
        }

        private bool AllowDropOnlyCenterUpDown
        {
            get
            {
                // Up/down arms apply when the tab's parent holds only this tab or is docked Left
                // or Right. _tab.Parent must be non-null here.
                return _tab != null && _tab.CanMoveTabs && (_tab.Parent.Controls.Count == 1 || _tab.Parent.Dock == DockStyle.Right || _tab.Parent.Dock == DockStyle.Left);
            }
        }
        private bool AllowDropOnlyCenterLeftRight
        {
            get
            {
                return _tab != null && _tab.CanMoveTabs && (_tab.Parent.Controls.Count == 1 || _tab.Parent.Dock == DockStyle.Top || _tab.Parent.Dock == DockStyle.Bottom);
            }
        }
        private bool AllowDropOnlyCenterCenter
        {
            get
            {
                // && binds tighter than ||: either an empty Fill-docked dock with no tab (no
                // visible children), or any floating tab.
                return _tab == null && _dock != null && _dock.Dock == DockStyle.Fill 
                        && VisibleControlsCount(_dock) == 0 
                    || _tab != null && _tab.Floating;
            }
        }

        private int VisibleControlsCount(Control control)
        {
            // Counts only direct children whose Visible property is true.
            int count = 0;
            foreach (Control c in control.Controls)
            {
                if (c.Visible) count++;
            }
            return count;
        }

        #endregion


        #region anchors & mouse handlers
        internal HighligntedAnchor GetHighlightedAnchor(Point p)
        {
            HighligntedAnchor r;
            // p must be in this form's client coordinates. Tests run in order and the first hit
            // wins, so where areas overlap, the diamond arms beat the diamond center and the
            // diamond beats the edge anchors. When the center is the only diamond bit set, the
            // octagon reports OnlyCenterCenter.
            if ((_enabledAnchors & Anchors.DiamondAll) == Anchors.DiamondCenter
                    && CenterCenterAnchorGraphicsPath.IsVisible(p))
                 r = HighligntedAnchor.OnlyCenterCenter;
            else if (IsAnchorEnabled(Anchors.DiamondTop) && UpCenterAnchorRectangle.Contains(p))
                r = HighligntedAnchor.CenterUp;
            else if (IsAnchorEnabled(Anchors.DiamondBottom) && DownCenterAnchorRectangle.Contains(p))
                r = HighligntedAnchor.CenterDown;
            else if (IsAnchorEnabled(Anchors.DiamondLeft) && LeftCenterAnchorRectangle.Contains(p))
                r = HighligntedAnchor.CenterLeft;
            else if (IsAnchorEnabled(Anchors.DiamondRight) && RightCenterAnchorRectangle.Contains(p))
                r = HighligntedAnchor.CenterRight;
            else if (IsAnchorEnabled(Anchors.DiamondCenter)
                    && CenterCenterAnchorGraphicsPath.IsVisible(p))
                r = HighligntedAnchor.CenterCenter;
            else if (IsAnchorEnabled(Anchors.Left) && LeftAnchorRectangle.Contains(p))
                r = HighligntedAnchor.Left;
            else if (IsAnchorEnabled(Anchors.Right) && RightAnchorRectangle.Contains(p))
                r = HighligntedAnchor.Right;
            else if (IsAnchorEnabled(Anchors.Bottom) && DownAnchorRectangle.Contains(p))
                r = HighligntedAnchor.Down;
            else if (IsAnchorEnabled(Anchors.Top) && UpAnchorRectangle.Contains(p))
                r = HighligntedAnchor.Up;
            else
                r = HighligntedAnchor.None;
            //check for master docking 
            if (_tab != null && _tab.Parent is DockingTabDragger)
            {
                if (r == HighligntedAnchor.CenterDown ||
                    r == HighligntedAnchor.CenterUp ||
                    r == HighligntedAnchor.CenterLeft ||
                    r == HighligntedAnchor.CenterRight)
                    r = HighligntedAnchor.CenterCenter;
            }
            return r;
        }

        internal void OnDraggerMove(MouseEventArgs e)
        {
            // The previous value is kept so that only a change of highlight triggers a repaint.
            var prevHighlight = _highlightedAnchor;
            var p = new Point(e.X, e.Y);
            _highlightedAnchor = GetHighlightedAnchor(p);
            if (_highlightedAnchor != prevHighlight)
            {
                // invalidate the hightlighted anchors
                var r = new Region();
                AddDirtyRectangle(r, prevHighlight);
                AddDirtyRectangle(r, _highlightedAnchor);
                Invalidate(r);
            }
        }
        #endregion 

        #region form region calculation
        private void UpdateFormRegion()
        {
            // The parameterless Region is infinite, so in VS2005 the whole form is window area and
            // only TransparencyKey hides the background.
            if (DockingStyle == DockingStyle.VS2005)
            {
                this.Region = new Region();
                return;
            }

            var r = new Region();
            // Starts empty; each enabled glyph adds its pixel-shaped path, translated to its
            // anchor position, so the window exists only where glyph pixels are.
            r.MakeEmpty();
            if (IsDiamondAnchorEnabled())
            {
                // The diamond shape is added only when at least one diamond bit is enabled and the
                // target offers a center.
                if (OnlyCenterAnchor || CenterAnchor)
                {
                    var p = CalculateControlGraphicsPath(CenterBitmap);
                    var m = new Matrix();
                    m.Translate(CenterAnchorRectangle.Left, CenterAnchorRectangle.Top);
                    p.Transform(m);
                    r.Union(p);
                }
            }
            // An edge glyph needs both its bit in the stored set and the dock's AutoDock flag, the
            // same test OnPaint uses to draw it.
            if (IsAnchorEnabled(Anchors.Left) && LeftAnchor)
            {
                var p = CalculateControlGraphicsPath(LeftBitmap);
                var m = new Matrix();
                m.Translate(LeftAnchorRectangle.Left, LeftAnchorRectangle.Top);
                p.Transform(m);
                r.Union(p);
            }
            if (IsAnchorEnabled(Anchors.Top) && UpAnchor)
            {
                var p = CalculateControlGraphicsPath(UpBitmap);
                var m = new Matrix();
                m.Translate(UpAnchorRectangle.Left, UpAnchorRectangle.Top);
                p.Transform(m);
                r.Union(p);
            }
            if (IsAnchorEnabled(Anchors.Right) && RightAnchor)
            {
                var p = CalculateControlGraphicsPath(RightBitmap);
                var m = new Matrix();
                m.Translate(RightAnchorRectangle.Left, RightAnchorRectangle.Top);
                p.Transform(m);
                r.Union(p);
            }
            if (IsAnchorEnabled(Anchors.Bottom) && DownAnchor)
            {
                var p = CalculateControlGraphicsPath(DownBitmap);
                var m = new Matrix();
                m.Translate(DownAnchorRectangle.Left, DownAnchorRectangle.Top);
                p.Transform(m);
                r.Union(p);
            }

            Region = r;
        }
        /// <summary>
        /// Only the four edge anchor values add area here. None and every center value leave the
        /// region unchanged.
        /// </summary>
        private void AddDirtyRectangle(Region region, HighligntedAnchor highligntedAnchor)
        {
            switch (highligntedAnchor)
            {
                case HighligntedAnchor.Left: 
                    region.Union(LeftAnchorRectangle); break;
                case HighligntedAnchor.Right: 
                    region.Union(RightAnchorRectangle); break;
                case HighligntedAnchor.Up: 
                    region.Union(UpAnchorRectangle); break;
                case HighligntedAnchor.Down: 
                    region.Union(DownAnchorRectangle); break;
            }
        }
        #endregion 

        #region paint
        enum HighlightModeEnum
        {
            None, Lines , Bitmap
        }

        /// <summary>
        /// VS2005 outlines the highlight with blue lines and VS2008 overlays hot bitmaps; any other
        /// style draws no highlight.
        /// </summary>
        private HighlightModeEnum HighlightMode
        {
            get
            {
                if (DockingStyle == DockingStyle.VS2005)
                    return HighlightModeEnum.Lines;
                else if (DockingStyle == DockingStyle.VS2008)
                    return HighlightModeEnum.Bitmap;
                else
                    return HighlightModeEnum.None;
            }
        }

        /// <summary>
        /// Each style has its own resource; VS2012 and any other style fall back to the VS2005
        /// images.
        /// </summary>
        private Bitmap CenterBitmap
        {
            get 
            {
                switch (DockingStyle)
                {
                    case DockingStyle.VS2008:
                        return C1.Win.CalviNix.Properties.Resources.vs2008docking_center;
                    case DockingStyle.VS2010:
                        return C1.Win.CalviNix.Properties.Resources.vs2010docking_center;
                    default:
                        return C1.Win.CalviNix.Properties.Resources.vs2005docking_center;
                }

            }
        }

        private Bitmap OnlyCenterBitmap
        {
            get
            {
                switch (DockingStyle)
                {
                    case DockingStyle.VS2008:
                        return Properties.Resources.vs2008docking_onlycenter;
                    case DockingStyle.VS2010:
                        return Properties.Resources.vs2010docking_onlycenter;
                    default:
                        return Properties.Resources.vs2005docking_onlycenter;
                }

            }
        }

        private Bitmap CenterHorzBitmap
        {
            get
            {
                switch (DockingStyle)
                {
                    case DockingStyle.VS2008:
                        return Properties.Resources.vs2005docking_center_horz;
                    case DockingStyle.VS2010:
                        return Properties.Resources.vs2010docking_center_horz;
                    default:
                        return Properties.Resources.vs2005docking_center_horz;
                }

            }
        }

        private Bitmap CenterVertBitmap
        {
            get
            {
                switch (DockingStyle)
                {
                    case DockingStyle.VS2008:
                        return Properties.Resources.vs2005docking_center_vert;
                    case DockingStyle.VS2010:
                        return Properties.Resources.vs2010docking_center_vert;
                    default:
                        return Properties.Resources.vs2005docking_center_vert;
                }

            }
        }

        private Bitmap LeftBitmap
        {
            get
            {
                switch(DockingStyle)
                {
                    case DockingStyle.VS2008:
                        return Properties.Resources.vs2008docking_left;
                    case DockingStyle.VS2010:
                        return Properties.Resources.vs2010docking_left;
                    default:
                        return Properties.Resources.vs2005docking_left;
                }

            }
        }
        /// <summary>
        /// Hot bitmaps exist only for VS2008 and are null otherwise. OnPaint draws them only in
        /// Bitmap mode, which only VS2008 selects.
        /// </summary>
        private Bitmap LeftHotBitmap { get { return DockingStyle == DockingStyle.VS2008 ? Properties.Resources.vs2008docking_left_hot : null; } }

        private Bitmap UpBitmap
        {
            get
            {
                switch (DockingStyle)
                {
                    case DockingStyle.VS2008:
                        return C1.Win.CalviNix.Properties.Resources.vs2008docking_up;
                    case DockingStyle.VS2010:
                        return Properties.Resources.vs2010docking_up;
                    default:
                        return C1.Win.CalviNix.Properties.Resources.vs2005docking_up;
                }
            }
        }
        private Bitmap UpHotBitmap { get { return DockingStyle == DockingStyle.VS2008 ? C1.Win.CalviNix.Properties.Resources.vs2008docking_up_hot : null; } }

        private Bitmap RightBitmap
        {
            get
            {
                switch (DockingStyle)
                {
                    case DockingStyle.VS2008:
                        return C1.Win.CalviNix.Properties.Resources.vs2008docking_right;
                    case DockingStyle.VS2010:
                        return Properties.Resources.vs2010docking_right;
                    default:
                        return C1.Win.CalviNix.Properties.Resources.vs2005docking_right;
                }
            }
        }
        private Bitmap RightHotBitmap { get { return DockingStyle == DockingStyle.VS2008 ? C1.Win.CalviNix.Properties.Resources.vs2008docking_right_hot : null; } }

        private Bitmap DownBitmap
        {
            get
            {
                switch (DockingStyle)
                {
                    case DockingStyle.VS2008:
                        return Properties.Resources.vs2008docking_down;
                    case DockingStyle.VS2010:
                        return Properties.Resources.vs2010docking_down;
                    default:
                        return Properties.Resources.vs2005docking_down;
                }
            }
        }
        private Bitmap DownHotBitmap { get { return DockingStyle == DockingStyle.VS2008 ? Properties.Resources.vs2008docking_down_hot : null; } }

        private Bitmap CenterHotBitmap { get { return DockingStyle == DockingStyle.VS2008 ? Properties.Resources.vs2008docking_center_hot : null; } }

        enum DiamondsMode
        {
            None, Rectangle
        }

        /// <summary>
        /// VS2005, VS2010 and VS2012 blank out disabled diamond arms with filled rectangles; other
        /// styles use the center bitmap unchanged.
        /// </summary>
        private DiamondsMode DisableDiamondsMode
        {
            get
            {
                if (DockingStyle == DockingStyle.VS2005
                    || DockingStyle == DockingStyle.VS2010
                    || DockingStyle == DockingStyle.VS2012)
                    return DiamondsMode.Rectangle;
                else
                    return DiamondsMode.None;
            }
        }

        /// <summary>
        /// VS2005 is fully opaque, VS2008 is 80 percent opaque and every other style is 65 percent.
        /// </summary>
        private double DockingOpacity
        {
            get
            {
                if (DockingStyle == DockingStyle.VS2005)
                    return 1;
                else if (DockingStyle == DockingStyle.VS2008)
                    return 0.8;
                return 0.65;
            }
        }

        /// <summary>
        /// Returns either the plain center bitmap or a modified clone in which each disabled
        /// diamond part is filled with the style's colour from DiamondsHelper. The clone is
        /// returned to the caller, which owns it.
        /// </summary>
        internal Bitmap PrepareCenterBitmap(Anchors enabledAnchors)
        {
            if (DisableDiamondsMode == DiamondsMode.None)
                return CenterBitmap;

            // Only two modes exist and None has already returned, so this branch is taken for
            // every style that reaches it.
            if (DisableDiamondsMode == DiamondsMode.Rectangle
                || (enabledAnchors & Anchors.DiamondAll) != Anchors.DiamondAll)
            {
                // A style with no DiamondsHelper entry gets the plain center bitmap.
                if (DiamondsHelper.Dictionary.ContainsKey(DockingStyle))
                {
                    var dinfo = DiamondsHelper.Dictionary[DockingStyle];

                    //create hole in bitmap
                    var sb = (Bitmap)CenterBitmap.Clone();
                    var tg = System.Drawing.Graphics.FromImage(sb);
                    // SourceCopy makes each fill replace the pixels, alpha included, instead of
                    // blending with them.
                    tg.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    

                    if (!IsAnchorEnabled(Anchors.DiamondCenter))
                    {
                        using (var br = new System.Drawing.SolidBrush(dinfo.Color))
                        {
                            // Horz1..Horz2 and Vert1..Vert2 bound the middle cell of the diamond.
                            tg.FillRectangle(br, new Rectangle(dinfo.Horz1, dinfo.Vert1, 
                                dinfo.Horz2 - dinfo.Horz1, dinfo.Vert2 - dinfo.Vert1));
                        }
                    }
                    if (!IsAnchorEnabled(Anchors.DiamondTop))
                    {
                        using (var br = new System.Drawing.SolidBrush(dinfo.Color))
                        {
                            // The top arm runs from Padding down to Vert1. Example: with Horz1 30,
                            // Horz2 58, Vert1 30 and Padding 2, the fill is (30, 2, 28, 28).
                            tg.FillRectangle(br, new Rectangle(dinfo.Horz1, 
                                dinfo.Padding, 
                                dinfo.Horz2 - dinfo.Horz1, dinfo.Vert1 - dinfo.Padding));
                        }
                    }
                    if (!IsAnchorEnabled(Anchors.DiamondLeft))
                    {
                        using (var br = new System.Drawing.SolidBrush(dinfo.Color))
                        {
                            tg.FillRectangle(br, new Rectangle(
                                dinfo.Padding, dinfo.Vert1, 
                                dinfo.Horz1 - dinfo.Padding, dinfo.Vert2 - dinfo.Vert1));
                        }
                    }
                    if (!IsAnchorEnabled(Anchors.DiamondRight))
                    {
                        using (var br = new System.Drawing.SolidBrush(dinfo.Color))
                        {
                            // The right arm runs from Horz2 to the bitmap width less Padding.
                            // Example: width 88, Horz2 58 and Padding 2 give a width of 88 - 58 -
                            // 2 = 28.
                            tg.FillRectangle(br, new Rectangle(dinfo.Horz2, dinfo.Vert1,
                                sb.Width - dinfo.Horz2 - dinfo.Padding, dinfo.Vert2 - dinfo.Vert1));
                        }
                    }
                    if (!IsAnchorEnabled(Anchors.DiamondBottom))
                    {
                        using (var br = new System.Drawing.SolidBrush(dinfo.Color))
                        {
                            tg.FillRectangle(br, new Rectangle(dinfo.Horz1, dinfo.Vert2, 
                                dinfo.Horz2 - dinfo.Horz1, sb.Height - dinfo.Vert2 - dinfo.Padding));
                        }
                    }
                    tg.Dispose();
                    return sb;
                }
            }
            return CenterBitmap;
        }
 

        private void DrawImage(Graphics g, Bitmap image, Point p)
        {
            // DrawImage(Image, Point) draws at the image's physical size, so a bitmap whose DPI
            // differs from the surface would be scaled. Matching the resolutions draws it pixel
            // for pixel; note that this changes the bitmap that was passed in.
            if (image.VerticalResolution != g.DpiY
                || image.HorizontalResolution != g.DpiX)
            {
                image.SetResolution(g.DpiX, g.DpiY);
            }
            g.DrawImage(image, p);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            // An edge glyph is drawn only when its bit is enabled, the dock allows that side and
            // the glyph lies in the area being repainted.
            if (IsAnchorEnabled(Anchors.Left) && LeftAnchor)
            {
                if (e.ClipRectangle.IntersectsWith(LeftAnchorRectangle))
                {
                    DrawImage(g, LeftBitmap, LeftAnchorRectangle.Location);
                    if (_highlightedAnchor == HighligntedAnchor.Left) {
                        if (HighlightMode == HighlightModeEnum.Bitmap)
                        {
                            DrawImage(g, LeftHotBitmap, LeftAnchorRectangle.Location);
                        }
                        else if (HighlightMode == HighlightModeEnum.Lines)
                        {
                            var p = new GraphicsPath();
                            // One pixel is taken off the width and height so the 1-pixel pen stays
                            // inside the glyph's bounds.
                            p.AddRectangle(new Rectangle(LeftAnchorRectangle.Location,
                                new Size(LeftAnchorRectangle.Width - 1, LeftAnchorRectangle.Height - 1)));
                            g.DrawPath(new Pen(Color.Blue), p);
                        }
                    }
                }
            }
            if (IsAnchorEnabled(Anchors.Right) && RightAnchor)
            {
                if (e.ClipRectangle.IntersectsWith(RightAnchorRectangle)) {
                    DrawImage(g, RightBitmap, RightAnchorRectangle.Location);
                    if (_highlightedAnchor == HighligntedAnchor.Right) {
                        if (HighlightMode == HighlightModeEnum.Bitmap)
                        {
                            DrawImage(g, RightHotBitmap, RightAnchorRectangle.Location);
                        }
                        else if (HighlightMode == HighlightModeEnum.Lines)
                        {
                            var p = new GraphicsPath();
                            p.AddRectangle(new Rectangle(RightAnchorRectangle.Location,
                                new Size(RightAnchorRectangle.Width - 1, LeftAnchorRectangle.Height - 1)));
                            g.DrawPath(new Pen(Color.Blue), p);
                        }
                    }
                }
            }
            if (IsAnchorEnabled(Anchors.Top) && UpAnchor)
            {
                if (e.ClipRectangle.IntersectsWith(UpAnchorRectangle)) {
                    DrawImage(g, UpBitmap, UpAnchorRectangle.Location);
                    if (_highlightedAnchor == HighligntedAnchor.Up) {
                        if (HighlightMode == HighlightModeEnum.Bitmap)
                        {
                            DrawImage(g, UpHotBitmap, UpAnchorRectangle.Location);
                        }
                        else if (HighlightMode == HighlightModeEnum.Lines)
                        {
                            var p = new GraphicsPath();
                            p.AddRectangle(new Rectangle(UpAnchorRectangle.Location,
                                new Size(UpAnchorRectangle.Width - 1, UpAnchorRectangle.Height - 1)));
                            g.DrawPath(new Pen(Color.Blue), p);
                        }
                    }
                }
            }
            if (IsAnchorEnabled(Anchors.Bottom) && DownAnchor)
            {
                if (e.ClipRectangle.IntersectsWith(DownAnchorRectangle)) {
                    DrawImage(g, DownBitmap, DownAnchorRectangle.Location);
                    if (_highlightedAnchor == HighligntedAnchor.Down) {
                        if (HighlightMode == HighlightModeEnum.Bitmap)
                        {
                            DrawImage(g, DownHotBitmap, DownAnchorRectangle.Location);
                        }
                        else if (HighlightMode == HighlightModeEnum.Lines)
                        {                            
                            var p = new GraphicsPath();
                            p.AddRectangle(new Rectangle(DownAnchorRectangle.Location,
                                new Size(DownAnchorRectangle.Width - 1, DownAnchorRectangle.Height - 1)));
                            g.DrawPath(new Pen(Color.Blue), p);
                        }
                    }
                }
            }
            if (IsDiamondAnchorEnabled())
            {
                // Prepared once per paint and shared by both the only-center and the full-diamond
                // drawing below.
                var enabledBitmap = PrepareCenterBitmap(_enabledAnchors);

                // A lone center target draws the prepared bitmap as it is.
                if (IsAnchorEnabled(Anchors.DiamondCenter) && OnlyCenterAnchor)
                {
                    if (e.ClipRectangle.IntersectsWith(CenterAnchorRectangle))
                    {
                        DrawImage(g, enabledBitmap, CenterAnchorRectangle.Location);
                    }
                }

                if (IsDiamondAnchorEnabled() && CenterAnchor)
                {
                    if (e.ClipRectangle.IntersectsWith(CenterAnchorRectangle))
                    {
                        var centerBitmap = CenterBitmap;
                        // A tab limited to left/right arms uses the horizontal variant and one
                        // limited to up/down arms uses the vertical one. When both or neither
                        // restriction applies, the full bitmap stays.
                        if (AllowDropOnlyCenterLeftRight && !AllowDropOnlyCenterUpDown)
                        {
                            centerBitmap = CenterHorzBitmap;
                        }
                        else if (!AllowDropOnlyCenterLeftRight && AllowDropOnlyCenterUpDown)
                        {
                            centerBitmap = CenterVertBitmap;
                        }

                        if (enabledBitmap == CenterBitmap)
                        {
                            enabledBitmap = centerBitmap;
                        }

                        DrawImage(g,enabledBitmap, CenterAnchorRectangle.Location);
                    }
                }
                if (CenterAnchor || OnlyCenterAnchor)
                {
                    if (e.ClipRectangle.IntersectsWith(CenterAnchorRectangle))
                    {

                        // In lines mode a highlighted arm is outlined on three sides, open toward
                        // the middle. Example: a bottom arm with top 162 has its side lines start
                        // at 162 + 8 = 170.
                        if (_highlightedAnchor == HighligntedAnchor.CenterDown)
                        {
                            if (HighlightMode == HighlightModeEnum.Bitmap) {
                                DrawImage(g, DownHotBitmap, DownCenterAnchorRectangle.Location);
                            } else if (HighlightMode == HighlightModeEnum.Lines) {
                                var p = new GraphicsPath();
                                var r = DownCenterAnchorRectangle;
                                p.AddLines(new Point[] {
                                    new Point(r.Left, r.Top + CenterAnchorTriangle),
                                    new Point(r.Left, r.Bottom),
                                    new Point(r.Right, r.Bottom),
                                    new Point(r.Right, r.Top + CenterAnchorTriangle)});
                                g.DrawPath(new Pen(Color.Blue), p);
                            }
                        }
                        if (_highlightedAnchor == HighligntedAnchor.CenterUp) {
                            if (HighlightMode == HighlightModeEnum.Bitmap) {
                                DrawImage(g, UpHotBitmap, UpCenterAnchorRectangle.Location);
                            } else if (HighlightMode == HighlightModeEnum.Lines) {
                                var p = new GraphicsPath();
                                var r = UpCenterAnchorRectangle;
                                p.AddLines(new Point[] {
                                    new Point(r.Left, r.Bottom - CenterAnchorTriangle),
                                    new Point(r.Left, r.Top),
                                    new Point(r.Right, r.Top),
                                    new Point(r.Right, r.Bottom - CenterAnchorTriangle)});
                                g.DrawPath(new Pen(Color.Blue), p);
                            }
                        }
                        if (_highlightedAnchor == HighligntedAnchor.CenterLeft) {
                            if (HighlightMode == HighlightModeEnum.Bitmap) {
                                DrawImage(g, LeftHotBitmap, LeftCenterAnchorRectangle.Location);
                            } else if (HighlightMode == HighlightModeEnum.Lines) {
                                var p = new GraphicsPath();
                                var r = LeftCenterAnchorRectangle;
                                p.AddLines(new Point[] {
                                    new Point(r.Right - CenterAnchorTriangle, r.Top),
                                    new Point(r.Left, r.Top),
                                    new Point(r.Left, r.Bottom),
                                    new Point(r.Right - CenterAnchorTriangle, r.Bottom)});
                                g.DrawPath(new Pen(Color.Blue), p);
                            }
                        }
                        if (_highlightedAnchor == HighligntedAnchor.CenterRight) {
                            if (HighlightMode == HighlightModeEnum.Bitmap) {
                                DrawImage(g, RightHotBitmap, RightCenterAnchorRectangle.Location);
                            } else if (HighlightMode == HighlightModeEnum.Lines) {
                                var p = new GraphicsPath();
                                var r = RightCenterAnchorRectangle;
                                p.AddLines(new Point[] {
                                    new Point(r.Left + CenterAnchorTriangle, r.Top),
                                    new Point(r.Right, r.Top),
                                    new Point(r.Right, r.Bottom),
                                    new Point(r.Left + CenterAnchorTriangle, r.Bottom)});
                                g.DrawPath(new Pen(Color.Blue), p);
                            }
                        }

                        var centerPen = new Pen(Color.Blue);
                        var centerPoints = CenterCenterPoints;
                        if (_highlightedAnchor == HighligntedAnchor.CenterCenter || _highlightedAnchor == HighligntedAnchor.OnlyCenterCenter)
                        {
                            if (HighlightMode == HighlightModeEnum.Bitmap)
                            {
                                DrawImage(g, CenterHotBitmap, CenterCenterAnchorRectangle.Location);
                            }
                            else if (HighlightMode == HighlightModeEnum.Lines)
                            {
                                // These four segments are the diagonal corners of the octagon,
                                // which mark the center target in lines mode.
                                g.DrawLine(centerPen, centerPoints[0], centerPoints[1]);
                                g.DrawLine(centerPen, centerPoints[2], centerPoints[3]);
                                g.DrawLine(centerPen, centerPoints[4], centerPoints[5]);
                                g.DrawLine(centerPen, centerPoints[6], centerPoints[7]);
                            }
                        }

                        if (enabledBitmap != CenterBitmap)
                            enabledBitmap.Dispose();
                    }
                }
            }
        }

        #endregion

        #region helpers
        private GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
        {
            // Builds a shape from every pixel of bitmap that is not the TransparencyKey colour,
            // row by row. Each row adds one rectangle, one pixel high, for each run of such
            // pixels. The result is in bitmap coordinates, and the caller translates it.
            var path = new GraphicsPath();
            var transparentColor = this.TransparencyKey;

            int start = 0;
            for (int i = 0; i < bitmap.Height; i++)
            {
                start = 0;
                for (int j = 0; j < bitmap.Width; j++)
                {
                    // Transparent pixels are skipped until a run starts.
                    if (bitmap.GetPixel(j, i) == transparentColor)
                        continue;

                    start = j;

                    int k;

                    // k advances to the first transparent pixel after the run, or to the row
                    // width.
                    for (k = start; k < bitmap.Width; ++k)
                        if (bitmap.GetPixel(k, i) == transparentColor)
                            break;

                    // Example: in a row where pixels 3 to 7 are opaque and pixel 8 is transparent,
                    // this adds (3, i, 5, 1).
                    path.AddRectangle(new Rectangle(start, i, k - start, 1));

                    // Jumps to k; the loop's j++ then moves past it, since pixel k is transparent
                    // or past the end of the row.
                    j = k;
                }
            }

            return path;
        }

        #endregion


        /// <summary>
        /// Current dock target; null when the target is a tab or there is none.
        /// </summary>
        public CalviNixDock OverDock { get { return _dock; } }
	}
}
