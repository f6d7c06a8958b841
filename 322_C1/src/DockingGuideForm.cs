/*
 * Shows a borderless, topmost overlay of docking guide images over a dock target, works out which
 * guide the pointer is over, and computes the screen rectangle a drop there would take.
 * ShowForDock or ShowForTab records the target: a CalviNixDock, a dock hosted in a
 * FloatingDockForm, or a C1DockingTab. It then rebuilds the window region from the guide bitmaps
 * and places the form over the target's client area without activating it. UpdateHotZone hit-tests
 * pointer positions against the guide rectangles, filtered by the mask given to SetAnchors, and
 * HotZone, ZoneDockStyle and GetTargetBounds report the result. Images, opacity and highlight
 * style all follow the current target's DockingStyle, and hiding the form clears the target and
 * hot zone.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.CalviNix;
using C1.Util.Win;
using C1.Win.CalviNix.Properties;

internal class DockingGuideForm : Form
{
    /// <summary>
    /// Zone the pointer was last found over by UpdateHotZone. Painting highlights it, and
    /// ZoneDockStyle and GetTargetBounds read it through HotZone. It is reset to None whenever the
    /// form is hidden.
    /// </summary>
    private DockGuideZone _dockIndicator;
    /// <summary>
    /// Gap in pixels between each edge guide and the matching edge of the form's client area.
    /// </summary>
    internal const int EdgeInset = 20;
    /// <summary>
    /// Length in pixels by which the outline highlight of a diamond arm stops short of the arm's
    /// edge nearest the centre.
    /// </summary>
    internal const int CornerCut = 8;

    /// <summary>
    /// Dock target when its parent is not a FloatingDockForm. ShowForTab clears it and ShowForDock
    /// clears _dockingTab, so a dock target and a tab target are never set together.
    /// </summary>
    private CalviNixDock _command;
    /// <summary>
    /// Dock whose parent is a FloatingDockForm, set by ShowForDock, or the parent dock that
    /// GetDockTabCommand finds for a tab. The CanAutoDock properties consult it only while _command
    /// is null.
    /// </summary>
    private CalviNixDock _dockerTabCommand;
    private C1DockingTab _dockingTab;

    /// <summary>
    /// Style comes from the dock target first, then from the tab's slide host. With no target, as
    /// at construction and after hiding, it falls back to VS2005.
    /// </summary>
    private DockingStyle DockingStyle
    {
        get
        {
            if (_command != null)
                return _command.DockingStyle;
            if (_dockingTab != null)
                return ((IDockSlideHost)_dockingTab).DockHost.DockingStyle;
            return DockingStyle.VS2005;
        }
    }

    /// <summary>
    /// The image properties below map the current DockingStyle to a resource bitmap. Any style
    /// without its own case, VS2012 included, takes the default branch.
    /// </summary>
    private Bitmap _DockCenterImage
    {
        get
        {
            switch (DockingStyle)
            {
                case DockingStyle.VS2008:
                    return Resources.vs2008docking_center;
                case DockingStyle.VS2010:
                    return Resources.vs2010docking_center;
                default:
                    return Resources.vs2005docking_center;
            }
        }
    }
    private Bitmap _DockCenterSingleImage
    {
        get
        {
            switch (DockingStyle)
            {
                case DockingStyle.VS2008:
                    return Resources.vs2008docking_onlycenter;
                case DockingStyle.VS2010:
                    return Resources.vs2010docking_onlycenter;
                default:
                    return Resources.vs2005docking_onlycenter;
            }
        }
    }
    private Bitmap _DockCenterHorzImage
    {
        get
        {
            switch (DockingStyle)
            {
                case DockingStyle.VS2008:
                    return Resources.vs2005docking_center_horz;
                case DockingStyle.VS2010:
                    return Resources.vs2010docking_center_horz;
                default:
                    return Resources.vs2005docking_center_horz;
            }
        }
    }
    private Bitmap _DockCenterVertImage
    {
        get
        {
            switch (DockingStyle)
            {
                case DockingStyle.VS2008:
                    return Resources.vs2005docking_center_vert;
                case DockingStyle.VS2010:
                    return Resources.vs2010docking_center_vert;
                default:
                    return Resources.vs2005docking_center_vert;
            }
        }
    }

    private Bitmap _DockLeftImage
    {
        get
        {
            switch (DockingStyle)
            {
                case DockingStyle.VS2008:
                    return Resources.vs2008docking_left;
                case DockingStyle.VS2010:
                    return Resources.vs2010docking_left;
                default:
                    return Resources.vs2005docking_left;
            }
        }
    }

    /// <summary>
    /// Hot images exist only for VS2008 and are null otherwise. They are drawn only when
    /// _RenderMode is Bitmap, which is also VS2008 only, so the null never reaches DrawImage.
    /// </summary>
    private Bitmap _DockLeftHotImage
    {
        get
        {
            if (DockingStyle == DockingStyle.VS2008)
                return Resources.vs2008docking_left_hot;
            return null;
        }
    }

    private Bitmap _DockUpImage
    {
        get
        {
            switch (DockingStyle)
            {
                case DockingStyle.VS2008:
                    return Resources.vs2008docking_up;
                case DockingStyle.VS2010:
                    return Resources.vs2010docking_up;
                default:
                    return Resources.vs2005docking_up;
            }
        }
    }

    private Bitmap _DockUpHotImage
    {
        get
        {
            if (DockingStyle == DockingStyle.VS2008)
                return Resources.vs2008docking_up_hot;
            return null;
        }
    }

    private Bitmap _DockRightImage
    {
        get
        {
            switch (DockingStyle)
            {
                case DockingStyle.VS2008:
                    return Resources.vs2008docking_right;
                case DockingStyle.VS2010:
                    return Resources.vs2010docking_right;
                default:
                    return Resources.vs2005docking_right;
            }
        }
    }

    private Bitmap _DockRightHotImage
    {
        get
        {
            if (DockingStyle == DockingStyle.VS2008)
                return Resources.vs2008docking_right_hot;
            return null;
        }
    }

    private Bitmap _DockDownImage
    {
        get
        {
            switch (DockingStyle)
            {
                case DockingStyle.VS2008:
                    return Resources.vs2008docking_down;
                case DockingStyle.VS2010:
                    return Resources.vs2010docking_down;
                default:
                    return Resources.vs2005docking_down;
            }
        }
    }

    private Bitmap _DockDownHotImage
    {
        get
        {
            if (DockingStyle == DockingStyle.VS2008)
                return Resources.vs2008docking_down_hot;
            return null;
        }
    }

    private Bitmap _DockCenterHotImage
    {
        get
        {
            if (DockingStyle == DockingStyle.VS2008)
                return Resources.vs2008docking_center_hot;
            return null;
        }
    }

    /// <summary>
    /// Selects how the hot zone is highlighted: VS2005 outlines it in blue, VS2008 overlays the hot
    /// bitmap, and every other style draws no highlight.
    /// </summary>
    private RenderMode2 _RenderMode
    {
        get
        {
            if (DockingStyle == DockingStyle.VS2005)
                return RenderMode2.Outline;
            else if (DockingStyle == DockingStyle.VS2008)
                return RenderMode2.Bitmap;
            else
                return RenderMode2.Default;
        }
    }

    /// <summary>
    /// Multi lets GetGuideBitmap paint over unavailable diamond arms. VS2008 and any unlisted style
    /// get Single and always use the whole centre image.
    /// </summary>
    private DiamondLayoutKind _LayoutKind
    {
        get
        {
            if (DockingStyle == DockingStyle.VS2005 || DockingStyle == DockingStyle.VS2010 || DockingStyle == DockingStyle.VS2012)
                return DiamondLayoutKind.Multi;
            return DiamondLayoutKind.Single;
        }
    }

    /// <summary>
    /// Applied by ShowAt on every show; lower values let more of the covered window show through
    /// the guides.
    /// </summary>
    private double _MaxOpacity
    {
        get
        {
            if (DockingStyle == DockingStyle.VS2005)
                return 1.0;
            else if (DockingStyle == DockingStyle.VS2008)
                return 0.8;
            else
                return 0.65;
        }
    }

    /// <summary>
    /// None until UpdateHotZone finds a guide under the pointer.
    /// </summary>
    public DockGuideZone HotZone
    {
        get { return _dockIndicator; }
    }

    /// <summary>
    /// Moves item to the highest child index below any trailing run of menu, ribbon, top/bottom
    /// status bar or flagged CalviNixDock children. Higher indices dock first in WinForms, so
    /// those bars stay on the outer edges. A null item or one with no parent is ignored.
    /// </summary>
    private void DockClear(Control item)
    {
        if (item == null || item.Parent == null)
            return;

        // The scan runs down from the last child, steps past the trailing run of flagged children,
        // and stops at the first unflagged one or at item's own index. Example: children [item, B,
        // Menu] give idx 0. The menu at 2 is flagged and B at 1 is not, so item moves to index 1,
        // giving [B, item, Menu].
        int idx = item.Parent.Controls.GetChildIndex(item);
        int last = item.Parent.Controls.Count - 1;
        for (; last >= idx; last--)
        {
            Control child = item.Parent.Controls[last];
            // A CalviNixDock is flagged only while it has dock content. Menus and ribbons are
            // matched by type name, and status bars by StatusStrip type or type name, and only
            // when docked Top or Bottom.
            bool undockflag = child as CalviNixDock != null && ((CalviNixDock)child).HasDockContent;
            bool flag = child.GetType().Name.Contains("Menu") || child.GetType().Name.Contains("Ribbon") || (
               (child is StatusStrip || child.GetType().Name.Contains("StatusBar"))
               && (child.Dock == DockStyle.Top || child.Dock == DockStyle.Bottom)) || undockflag;
            if (!flag)
                break;
        }

        // When item already sits directly before the flagged run, last equals idx and this changes
        // nothing.
        item.Parent.Controls.SetChildIndex(item, last);
    }

    /// <summary>
    /// Both centre zones map to Fill, and the outer and inner zones of a side share that side. None
    /// and any zone without a case give DockStyle.None.
    /// </summary>
    internal DockStyle ZoneDockStyle()
    {
        DockStyle ret = DockStyle.None;
        switch (HotZone)
        {
            case DockGuideZone.Inside:
            case DockGuideZone.Screen:
                ret = DockStyle.Fill;
                break;
            case DockGuideZone.Left:
            case DockGuideZone.InsideLeft:
                ret = DockStyle.Left;
                break;
            case DockGuideZone.Right:
            case DockGuideZone.InsideRight:
                ret = DockStyle.Right;
                break;
            case DockGuideZone.Top:
            case DockGuideZone.InsideTop:
                ret = DockStyle.Top;
                break;
            case DockGuideZone.Bottom:
            case DockGuideZone.InsideBottom:
                ret = DockStyle.Bottom;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Returns, in screen coordinates, the area a drop in the hot zone would take. size1 caps the
    /// width for Left and Right, and size2 caps the height for Top and Bottom. None and any zone
    /// without a case return Rectangle.Empty.
    /// </summary>
    public Rectangle GetTargetBounds(int size1, int size2)
    {
        Rectangle ret = Rectangle.Empty;

        if (HotZone == DockGuideZone.Left
             || HotZone == DockGuideZone.Right
             || HotZone == DockGuideZone.Top
             || HotZone == DockGuideZone.Bottom)
        {
            // With no dock target, the form's own bounds stand in for the docking area; ShowAt
            // sets them to the target's client area in screen coordinates.
            if (_command == null)
            {
                ret = this.Bounds;
            }
            else
            {
                // The parent's client area is narrowed to run from the left dock's left edge to
                // the right dock's right edge, and from the top dock's top to the bottom dock's
                // bottom, all in parent coordinates.
                Control parent = _command.Parent;
                ret = parent.ClientRectangle;

                CalviNixDock child = _command.FindOrCreateDock(DockStyle.Left, true);
                // Each returned dock is first moved by DockClear so it sits before any trailing
                // menu, ribbon or status-bar children; a null result leaves that edge of the
                // parent area unchanged.
                DockClear(child);
                if (child != null)
                    ret.X = child.Left;
                child = _command.FindOrCreateDock(DockStyle.Right, true);
                DockClear(child);
                if (child != null)
                    ret.Width = child.Right - ret.X;
                child = _command.FindOrCreateDock(DockStyle.Top, true);
                DockClear(child);
                if (child != null)
                    ret.Y = child.Top;
                child = _command.FindOrCreateDock(DockStyle.Bottom, true);
                DockClear(child);
                if (child != null)
                    ret.Height = child.Bottom - ret.Y;

                // Converted to screen coordinates so the outer zones match the centre and inner
                // zones, which map client areas straight to the screen.
                ret = parent.RectangleToScreen(ret);
            }
        }

        switch (HotZone)
        {
            case DockGuideZone.Inside:
            case DockGuideZone.Screen:
                if (_dockingTab != null)
                {
                    ret = _dockingTab.RectangleToScreen(_dockingTab.ClientRectangle);
                }
                else
                {
                    // With no tab target, the centre zones cover the dock's whole client area.
                    ret = _command.RectangleToScreen(_command.ClientRectangle);
                }
                break;
            // Inner zones halve the tab's client area with integer division. A width of 301 gives
            // a left half of 150 and a right half of 150 that starts 150 pixels in, so one pixel
            // column belongs to neither.
            case DockGuideZone.InsideLeft:
                ret = _dockingTab.RectangleToScreen(_dockingTab.ClientRectangle);
                ret.Width = ret.Width / 2;
                break;
            case DockGuideZone.InsideRight:
                ret = _dockingTab.RectangleToScreen(_dockingTab.ClientRectangle);
                ret.Width = ret.Width / 2;
                ret.X = ret.X + ret.Width;
                break;
            case DockGuideZone.InsideTop:
                ret = _dockingTab.RectangleToScreen(_dockingTab.ClientRectangle);
                ret.Height = ret.Height / 2;
                break;
            case DockGuideZone.InsideBottom:
                ret = _dockingTab.RectangleToScreen(_dockingTab.ClientRectangle);
                ret.Height = ret.Height / 2;
                ret.Y = ret.Y + ret.Height;
                break;
            // Outer zones take at most half the docking area. For a width of 800, a size1 of 200
            // gives 200 and a size1 of 600 gives 400; Right and Bottom then anchor the result to
            // the far edge.
            case DockGuideZone.Left:
                ret.Width = Math.Min(ret.Width / 2, size1);
                break;
            case DockGuideZone.Right:
                int width = Math.Min(ret.Width / 2, size1);
                ret.X = ret.Right - width;
                ret.Width = width;
                break;
            case DockGuideZone.Top:
                // A docking area with no height gets size2 in full instead of half of nothing.
                if (ret.Height > 0)
                    ret.Height = Math.Min(ret.Height / 2, size2);
                else
                    ret.Height = size2;
                break;
            case DockGuideZone.Bottom:
                int height = Math.Min(ret.Height / 2, size2);
                ret.Y = ret.Bottom - height;
                ret.Height = height;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Guide mask that SetAnchors replaces. It starts as All, so every guide is enabled until a
    /// caller narrows it.
    /// </summary>
    Anchors _anchors = Anchors.All;
    public DockingGuideForm()
        : base()
    {
        // Double buffering with all painting done in WM_PAINT keeps highlight changes from
        // flickering.
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);

        // Only SetBounds in ShowAt positions the form.
        StartPosition = FormStartPosition.Manual;
        ShowInTaskbar = false;
        // The back colour equals the TransparencyKey, so any pixel not covered by a guide image is
        // see-through; GetRegionPath treats the same colour as empty.
        BackColor = Color.FromArgb(255, 0, 255);
        TransparencyKey = Color.FromArgb(255, 0, 255);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        TopMost = true;
        // With no target yet, DockingStyle is VS2005, so this leaves the window region unlimited.
        InitRegion();
    }

    /// <summary>
    /// For a dock inside a FloatingDockForm, the left guide also needs the managers'
    /// MaxAllowedAnchors to be All and the floating form not to be detached. Otherwise it follows
    /// the dock target's AutoDockLeft, and it is false with no dock target. The other three
    /// CanAutoDock properties apply the same rule to their sides.
    /// </summary>
    public bool CanAutoDockLeft
    {
        get
        {
            if (_command == null && _dockerTabCommand != null)
            {
                FloatingDockForm el = _dockerTabCommand.Parent as FloatingDockForm;
                var al = DockingManagerRegistry.GetManagersForControl(_dockerTabCommand).MaxAllowedAnchors;
                return _dockerTabCommand.AutoDockLeft && al == AllowedAnchors.All && !el.IsDetached;
            }
            return _command != null && _command.AutoDockLeft;
        }
    }

    public bool CanAutoDockRight
    {
        get
        {
            if (_command == null && _dockerTabCommand != null)
            {
                FloatingDockForm el = _dockerTabCommand.Parent as FloatingDockForm;
                var al = DockingManagerRegistry.GetManagersForControl(_dockerTabCommand).MaxAllowedAnchors;
                return _dockerTabCommand.AutoDockRight && al == AllowedAnchors.All && !el.IsDetached;
            }
            return _command != null && _command.AutoDockRight;
        }
    }

    public bool CanAutoDockBottom
    {
        get
        {
            if (_command == null && _dockerTabCommand != null)
            {
                FloatingDockForm el = _dockerTabCommand.Parent as FloatingDockForm;
                var al = DockingManagerRegistry.GetManagersForControl(_dockerTabCommand).MaxAllowedAnchors;
                return _dockerTabCommand.AutoDockBottom && al == AllowedAnchors.All && !el.IsDetached;
            }
            return _command != null && _command.AutoDockBottom;
        }
    }

    public bool CanAutoDockTop
    {
        get
        {
            if (_command == null && _dockerTabCommand != null)
            {
                FloatingDockForm el = _dockerTabCommand.Parent as FloatingDockForm;
                var al = DockingManagerRegistry.GetManagersForControl(_dockerTabCommand).MaxAllowedAnchors;
                return _dockerTabCommand.AutoDockTop && al == AllowedAnchors.All && !el.IsDetached;
            }
            return _command != null && _command.AutoDockTop;
        }
    }

    /// <summary>
    /// IsTabDocked and IsFloatingTarget never hold together. With a tab, its Floating flag picks
    /// exactly one of them; without a tab, only a dock target docked Fill counts as floating.
    /// </summary>
    public bool IsTabDocked
    {
        get { return _dockingTab != null && !_dockingTab.Floating; }
    }

    public bool IsFloatingTarget
    {
        // && binds tighter than ||, so this reads as (no tab and a dock target docked Fill) or (a
        // floating tab).
        get { return _dockingTab == null && _command != null && _command.Dock == DockStyle.Fill || _dockingTab != null && _dockingTab.Floating; }
    }

    /// <summary>
    /// The diamond is centred in this area. The tab's client rectangle is relative to the tab
    /// itself, and the dock's bounds are relative to its parent, which is the control ShowForDock
    /// places the form over.
    /// </summary>
    public Rectangle TargetBounds
    {
        get
        {
            if(_dockingTab != null)
            {
                return _dockingTab.ClientRectangle;
            }
            else
            {
                return _command.Bounds;
            }
        }
    }

    /// <summary>
    /// Centres the centre bitmap in TargetBounds. For example, bounds (0,0,400,300) and a 100x80
    /// bitmap give (150,110,100,80); odd differences round down.
    /// </summary>
    public Rectangle CenterRect
    {
        get
        {
            int w, h;
            w = _DockCenterImage.Width;
            h = _DockCenterImage.Height;
            int y = TargetBounds.Top + (TargetBounds.Height - h) / 2;
            return new Rectangle(TargetBounds.Left + (TargetBounds.Width - w) / 2, y, w, h);
        }
    }

    /// <summary>
    /// Each access returns a new Region that the caller owns.
    /// </summary>
    public Region TargetRegion
    {
        get { return new Region(TargetBounds); }
    }

    /// <summary>
    /// Edge guides are placed against the form's client area, not TargetBounds: EdgeInset from
    /// their own edge and centred along it. For a 600x400 client and a 32x40 image, LeftRect is
    /// (20,180,32,40) and RightRect starts at x 548.
    /// </summary>
    public Rectangle LeftRect
    {
        get
        {
            int w, h, x, y;
            w = _DockLeftImage.Width;
            h = _DockLeftImage.Height;
            x = EdgeInset;
            y = (ClientRectangle.Height - h) / 2;
            return new Rectangle(x, y, w, h);
        }
    }

    public Rectangle RightRect
    {
        get
        {
            int w, h, x, y;
            w = _DockRightImage.Width;
            h = _DockRightImage.Height;
            x = ClientRectangle.Width - w - EdgeInset;
            y = (ClientRectangle.Height - h) / 2;
            return new Rectangle(x, y, w, h);
        }
    }

    public Rectangle TopRect
    {
        get
        {
            int w, h, x, y;
            w = _DockUpImage.Width;
            h = _DockUpImage.Height;
            x = (ClientRectangle.Width - w) / 2;
            y = EdgeInset;
            return new Rectangle(x, y, w, h);
        }
    }

    public Rectangle BottomRect
    {
        get
        {
            int w, h, x, y;
            w = _DockDownImage.Width;
            h = _DockDownImage.Height;
            x = (ClientRectangle.Width - w) / 2;
            y = ClientRectangle.Height - h - EdgeInset;
            return new Rectangle(x, y, w, h);
        }
    }

    /// <summary>
    /// The arm rectangles lie inside CenterRect; the top arm starts at its top edge.
    /// </summary>
    public Rectangle TopDiamondRect
    {
        get
        {
            int w, h, x, y;
            w = _DockUpImage.Width;
            h = _DockUpImage.Height;
            x = CenterRect.Left + (_DockCenterImage.Width - _DockLeftImage.Width) / 2;
            y = CenterRect.Top;
            return new Rectangle(x, y, w, h);
        }
    }

    /// <summary>
    /// The bottom arm is centred horizontally in CenterRect and flush with its bottom edge.
    /// </summary>
    public Rectangle BottomDiamondRect
    {
        get
        {
            int w, h, x, y;
            w = _DockDownImage.Width;
            h = _DockDownImage.Height;
            x = CenterRect.Left + (_DockCenterImage.Width - _DockDownImage.Width) / 2;
            y = CenterRect.Top + (_DockCenterImage.Height - _DockDownImage.Height);
            return new Rectangle(x, y, w, h);
        }
    }

    /// <summary>
    /// The left arm is flush with CenterRect's left edge and centred vertically.
    /// </summary>
    public Rectangle LeftDiamondRect
    {
        get
        {
            int w, h, x, y;
            w = _DockLeftImage.Width;
            h = _DockLeftImage.Height;
            x = CenterRect.Left;
            y = CenterRect.Top + (_DockCenterImage.Height - _DockLeftImage.Height) / 2;
            return new Rectangle(x, y, w, h);
        }
    }

    /// <summary>
    /// The right arm is flush with CenterRect's right edge and centred vertically.
    /// </summary>
    public Rectangle RightDiamondRect
    {
        get
        {
            int w, h, x, y;
            w = _DockRightImage.Width;
            h = _DockRightImage.Height;
            x = CenterRect.Right - w;
            y = CenterRect.Top + (_DockCenterImage.Height - h) / 2;
            return new Rectangle(x, y, w, h);
        }
    }

    public Rectangle CenterDiamondRect
    {
        get
        {
            int w, h, x, y;
            if (_DockCenterHorzImage != null)
            {
                w = _DockCenterHotImage.Width;
                h = _DockCenterHotImage.Height;
                x = CenterRect.Left + (_DockCenterImage.Width - w) / 2;
                y = CenterRect.Top + (_DockCenterImage.Height - h) / 2;
                return new Rectangle(x, y, w, h);
            }
            else
            {
                x = CenterRect.Left + 3;
                w = CenterRect.Width / 3 - 3;
                h = CenterRect.Height / 3 - 3;
                y = CenterRect.Top + CenterRect.Height / 3;
                return new Rectangle(x, y, w, h);
            }
        }
    }

    /// <summary>
    /// Shifts DiamondTemplate from bitmap-relative to form coordinates by adding CenterRect's
    /// top-left corner; each access allocates a new array.
    /// </summary>
    public Point[] DiamondPoints
    {
        get
        {
            int x = CenterRect.Left;
            int y = CenterRect.Top;
            Size s = new Size(x, y);

            Point[] points = new Point[DiamondTemplate.Length];
            for (int i = 0; i < DiamondTemplate.Length; i++)
            {
                points[i] = Point.Add(DiamondTemplate[i], s);
            }
            return points;
        }
    }

    /// <summary>
    /// Eight vertices, in order, relative to the centre bitmap's top-left corner. DiamondPath
    /// closes them into one polygon for hit-testing, and the outline highlight draws only the
    /// segments 0-1, 2-3, 4-5 and 6-7.
    /// </summary>
    internal static Point[] DiamondTemplate = new Point[]{
            new Point(58, 23),
            new Point(64, 29),
            new Point(64, 57),
            new Point(57, 64),
            new Point(29, 64),
            new Point(23, 58),
            new Point(23, 28),
            new Point(28, 23)};

    /// <summary>
    /// A new path is built on each call; HitTest uses it to test whether a point lies in the centre
    /// zone.
    /// </summary>
    public GraphicsPath DiamondPath
    {
        get
        {
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(DiamondPoints);
            return path;
        }
    }

    /// <summary>
    /// Opacity is reset even when dockControl is null, and then nothing is moved or shown.
    /// Otherwise the form is shown first, SetBounds moves it over the control's client area in
    /// screen coordinates, and Refresh repaints it at once.
    /// </summary>
    public void ShowAt(Control dockControl)
    {
        Opacity = _MaxOpacity;
        if (dockControl == null)
            return;
        Rectangle rect = dockControl.ClientRectangle;
        Point leftTop = dockControl.PointToScreen(rect.Location);

        PrepareShow();
        SetBounds(leftTop.X, leftTop.Y, rect.Width, rect.Height);
        Refresh();
    }

    /// <summary>
    /// Overridable hook that runs before the form is moved; the base version only shows the window.
    /// </summary>
    protected virtual void PrepareShow()
    {
        ShowNoActivate();
    }

    /// <summary>
    /// ShowWindow with command 4 (SW_SHOWNOACTIVATE) shows the form without taking activation from
    /// the current window, which Form.Show would do. Reading Handle creates the window if it does
    /// not exist yet.
    /// </summary>
    public void ShowNoActivate()
    {
        Win32.ShowWindow(Handle, 4);
    }

    public void OnTabActivated(C1DockingTab dockingTab)
    {
    }

    /// <summary>
    /// Hiding by any route clears the targets and the hot zone, so the next ShowForDock or
    /// ShowForTab starts with no highlighted guide.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        if (!Visible)
        {
            _command = null;
            _dockingTab = null;
            _dockerTabCommand = null;
            _dockIndicator = DockGuideZone.None;
            Invalidate();
        }
    }

    /// <summary>
    /// Targets are cleared before Hide. If the form was visible, OnVisibleChanged then also resets
    /// the hot zone.
    /// </summary>
    internal void Dismiss()
    {
        _command = null;
        _dockingTab = null;
        _dockerTabCommand = null;
        Hide();
    }

    private CalviNixDock GetDockTabCommand(C1DockingTab tab)
    {
        if (tab.Parent != null && _dockingTab.Parent.Parent is FloatingDockForm)
            return tab.Parent as CalviNixDock;
        return null;
    }

    /// <summary>
    /// A null tab hides the form. Otherwise the targets are set before InitRegion, because the
    /// region depends on the style, the CanAutoDock flags and whether the tab floats.
    /// </summary>
    internal void ShowForTab(C1DockingTab tabPage)
    {
        _command = null;
        _dockerTabCommand = null;
        if (tabPage == null)
        {
            Hide();
            _dockingTab = null;
            _dockerTabCommand = null;
            return;
        }

        // The tab's parent dock is looked up only when this tab differs from the previous target.
        if (_dockingTab != tabPage)
        {
            _dockingTab = tabPage;
            _dockerTabCommand = GetDockTabCommand(tabPage);
        }

        InitRegion();

        ShowAt(tabPage);
        // When the tab belongs to such a dock, the form is shown again over that dock's parent,
        // and those bounds replace the ones just set for the tab.
        if(_dockerTabCommand != null)
            ShowAt(_dockerTabCommand.Parent);
    }

    /// <summary>
    /// A dock inside a FloatingDockForm is kept in _dockerTabCommand rather than _command, which
    /// changes how the CanAutoDock properties decide. Either way the form is shown over the dock's
    /// parent, and a null dock hides it.
    /// </summary>
    internal void ShowForDock(CalviNixDock command)
    {
        _dockingTab = null;

        _command = command;
        _dockerTabCommand = null;
        if (command != null && command.Parent is FloatingDockForm)
        {
            _command = null;
            _dockerTabCommand = command;
        }

        if (_command != null)
        {
            InitRegion();
            ShowAt(command.Parent);
        }
        else if(_dockerTabCommand != null)
        {
            InitRegion();
            ShowAt(command.Parent);
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Works out which guides the current target supports. The result is separate from _anchors,
    /// which only SetAnchors changes. Edge guides follow the CanAutoDock flags, and the first
    /// matching case below chooses the diamond bits.
    /// </summary>
    internal Anchors GetActiveAnchors()
    {
        Anchors anchors = Anchors.None;
        if (CanAutoDockLeft) anchors |= Anchors.Left;
        if (CanAutoDockTop) anchors |= Anchors.Top;
        if (CanAutoDockRight) anchors |= Anchors.Right;
        if (CanAutoDockBottom) anchors |= Anchors.Bottom;

        // Centre-only wins first: a Fill-docked dock target with no visible children, or a
        // floating tab. Example: a tab that can move tabs, whose parent holds two controls and is
        // docked Top, and whose managers allow less than All, has V but not H, so it gets the
        // centre plus the left and right arms. A docked tab that cannot move tabs gets no diamond
        // bits.
        if (AutoDockCenterOnly)
        {
            anchors |= Anchors.DiamondCenter;
        }
        else if (AutoDockCenterHasV && !AutoDockCenterHasH)
        {
            anchors |= Anchors.DiamondCenter | Anchors.DiamondLeft | Anchors.DiamondRight;
        }
        else if (AutoDockCenterHasH && !AutoDockCenterHasV)
        {
            anchors |= Anchors.DiamondCenter | Anchors.DiamondTop | Anchors.DiamondBottom;
        }
        else if (AutoDockCenterHasHV)
        {
            anchors |= Anchors.DiamondAll;
        }
        return anchors;
    }

    /// <summary>
    /// Only stores the mask. InitRegion and painting read it the next time they run, so the region
    /// reflects it only after the following ShowForDock or ShowForTab.
    /// </summary>
    internal void SetAnchors(Anchors anchors)
    {
        _anchors = anchors;
    }

    /// <summary>
    /// True when any bit of a is enabled, so a combined mask passes if even one of its guides is
    /// on.
    /// </summary>
    internal bool HasAnchor(Anchors a)
    {
        return (a & _anchors) > 0;
    }

    /// <summary>
    /// True when at least one of the five diamond guides is enabled.
    /// </summary>
    internal bool HasDiamondAnchor()
    {
        return ( _anchors & (Anchors.DiamondCenter | Anchors.DiamondTop | Anchors.DiamondLeft | Anchors.DiamondRight | Anchors.DiamondBottom) ) > 0;
    }

    #region Docking style functions

    /// <summary>
    /// These properties decide the diamond arms for a tab target. Each is false unless a tab can
    /// move tabs, except AutoDockCenterOnly, which also covers dock targets.
    /// </summary>
    private bool AutoDockCenterHasHV
    {
        get { return _dockingTab != null && _dockingTab.CanMoveTabs; }
    }

    /// <summary>
    /// H, which grants the top and bottom arms, holds when the tab's parent has this as its only
    /// child, is docked Left or Right, or its managers allow All.
    /// </summary>
    private bool AutoDockCenterHasH
    {
        get
        {
            bool forceH = _dockingTab != null && DockingManagerRegistry.GetManagersForControl(_dockingTab).MaxAllowedAnchors == AllowedAnchors.All;
            if (_dockingTab != null && _dockingTab.CanMoveTabs)
                return _dockingTab.Parent.Controls.Count == 1
                    || _dockingTab.Parent.Dock == DockStyle.Right || _dockingTab.Parent.Dock == DockStyle.Left
                    || forceH;
            return false;
        }
    }

    /// <summary>
    /// V, which grants the left and right arms, holds under the same rules but with the parent
    /// docked Top or Bottom.
    /// </summary>
    private bool AutoDockCenterHasV
    {
        get
        {
            bool forceV = _dockingTab != null && DockingManagerRegistry.GetManagersForControl(_dockingTab).MaxAllowedAnchors == AllowedAnchors.All;
            if (_dockingTab != null && _dockingTab.CanMoveTabs)
                return _dockingTab.Parent.Controls.Count == 1
                    || _dockingTab.Parent.Dock == DockStyle.Top || _dockingTab.Parent.Dock == DockStyle.Bottom
                    || forceV;
            return false;
        }
    }

    /// <summary>
    /// &amp;&amp; binds before ||, so this reads as (no tab, dock target docked Fill with no
    /// visible children) or (a floating tab).
    /// </summary>
    private bool AutoDockCenterOnly
    {
        get
        {
            return _dockingTab == null && _command != null && _command.Dock == DockStyle.Fill && DockCount(_command) == 0
                || _dockingTab != null && _dockingTab.Floating;
        }
    }

    /// <summary>
    /// Counts visible children only, so hidden children do not prevent the centre-only case.
    /// </summary>
    private int DockCount(Control container)
    {
        int cnt = 0;
        foreach (Control child in container.Controls)
        {
            if (child.Visible)
                cnt++;
        }
        return cnt;
    }
    #endregion



    /// <summary>
    /// Tests run in a fixed order and the first match wins, so where areas overlap the diamond
    /// beats the edge guides, and the arm rectangles beat the centre polygon. p is compared with
    /// rectangles in the form's client coordinates.
    /// </summary>
    internal DockGuideZone HitTest(Point p)
    {
        DockGuideZone indicator;

        // When DiamondCenter is the only bit of DiamondAll that is enabled, a hit on the polygon
        // reports Screen instead of Inside.
        if ( (_anchors & Anchors.DiamondAll) == Anchors.DiamondCenter
            && DiamondPath.IsVisible(p) )
        {
            indicator = DockGuideZone.Screen;
        }
        else if (HasAnchor(Anchors.DiamondTop) && TopDiamondRect.Contains(p))
        {
            indicator = DockGuideZone.InsideTop;
        }
        else if (HasAnchor(Anchors.DiamondBottom) && BottomDiamondRect.Contains(p))
        {
            indicator = DockGuideZone.InsideBottom;
        }
        else if (HasAnchor(Anchors.DiamondLeft) && LeftDiamondRect.Contains(p))
        {
            indicator = DockGuideZone.InsideLeft;
        }
        else if (HasAnchor(Anchors.DiamondRight) && RightDiamondRect.Contains(p))
        {
            indicator = DockGuideZone.InsideRight;
        }
        else if (HasAnchor(Anchors.DiamondCenter) && DiamondPath.IsVisible(p))
        {
            indicator = DockGuideZone.Inside;
        }
        else if (HasAnchor(Anchors.Left) && LeftRect.Contains(p))
        {
            indicator = DockGuideZone.Left;
        }
        else if (HasAnchor(Anchors.Right) && RightRect.Contains(p))
        {
            indicator = DockGuideZone.Right;
        }
        else if (HasAnchor(Anchors.Bottom) && BottomRect.Contains(p))
        {
            indicator = DockGuideZone.Bottom;
        }
        else if (HasAnchor(Anchors.Top) && TopRect.Contains(p))
        {
            indicator = DockGuideZone.Top;
        }
        else
        {
            indicator = DockGuideZone.None;
        }

        // For a tab whose parent is a FloatingDockForm, any inner side zone is reported as Inside.
        if (_dockingTab != null && _dockingTab.Parent is FloatingDockForm)
        {
            if (indicator == DockGuideZone.InsideBottom || indicator == DockGuideZone.InsideTop 
                || indicator == DockGuideZone.InsideLeft || indicator == DockGuideZone.InsideRight)
                indicator = DockGuideZone.Inside;
        }
        return indicator;
    }

    /// <summary>
    /// e.X and e.Y are used as given, so they must already be in this form's client coordinates;
    /// nothing is invalidated unless the zone changed.
    /// </summary>
    internal void UpdateHotZone(MouseEventArgs e)
    {
        DockGuideZone indicatorBak = _dockIndicator;
        Point p = new Point(e.X, e.Y);
        _dockIndicator = HitTest( p );

        if (_dockIndicator != indicatorBak)
        {
            // invalidate old/new flaged indicator
            Region reg = new Region();
            // UpdateIndicatorRegion adds area only for the four edge zones.
            UpdateIndicatorRegion(reg, indicatorBak);
            UpdateIndicatorRegion(reg, _dockIndicator);
            this.Invalidate(reg);
        }
    }

    /// <summary>
    /// For VS2005 the window region is unlimited, and transparency comes from TransparencyKey
    /// alone. Other styles clip the window to the non-key pixels of each shown guide, so both
    /// painting and mouse hits reach only those shapes.
    /// </summary>
    private void InitRegion()
    {
        if (DockingStyle == DockingStyle.VS2005)
        {
            this.Region = new Region();
            return;
        }

        Region reg = new Region();
        reg.MakeEmpty();
        // The centre image joins the region only when a diamond anchor is on and the target is
        // floating or a docked tab. Each edge guide needs both its anchor and its CanAutoDock
        // flag, the same tests OnPaint uses.
        if (HasDiamondAnchor())
        {
            Bitmap bitmap = _DockCenterImage;
            if (IsFloatingTarget || IsTabDocked)
            {
                // The path is in the bitmap's own pixel coordinates, so it is moved to where the
                // guide is drawn.
                GraphicsPath path = this.GetRegionPath(bitmap);
                Matrix mt = new Matrix();
                mt.Translate(CenterRect.Left, CenterRect.Top);
                path.Transform(mt);

                reg.Union(path);
            }
        }
        if (HasAnchor(Anchors.Left) && CanAutoDockLeft)
        {
            GraphicsPath path = this.GetRegionPath(_DockLeftImage);
            Matrix mt = new Matrix();
            mt.Translate(LeftRect.Left, LeftRect.Top);
            path.Transform(mt);

            reg.Union(path);
        }
        if (HasAnchor(Anchors.Top) && CanAutoDockTop)
        {
            GraphicsPath path = this.GetRegionPath(_DockUpImage);
            Matrix mt = new Matrix();
            mt.Translate(TopRect.Left, TopRect.Top);
            path.Transform(mt);

            reg.Union(path);
        }
        if (HasAnchor(Anchors.Right) && CanAutoDockRight)
        {
            GraphicsPath path = this.GetRegionPath(_DockRightImage);
            Matrix mt = new Matrix();
            mt.Translate(RightRect.Left, RightRect.Top);
            path.Transform(mt);

            reg.Union(path);
        }
        if (HasAnchor(Anchors.Bottom) && CanAutoDockBottom)
        {
            GraphicsPath path = this.GetRegionPath(_DockDownImage);
            Matrix mt = new Matrix();
            mt.Translate(BottomRect.Left, BottomRect.Top);
            path.Transform(mt);

            reg.Union(path);
        }

        this.Region = reg;
    }

    /// <summary>
    /// Zones other than the four edge guides add nothing to reg.
    /// </summary>
    private void UpdateIndicatorRegion(Region reg, DockGuideZone  indicator)
    {
        switch (indicator)
        {
            default:
                break;
            case DockGuideZone.Left:
                reg.Union(LeftRect);
                break;
            case DockGuideZone.Right:
                reg.Union(RightRect);
                break;
            case DockGuideZone.Top:
                reg.Union(TopRect);
                break;
            case DockGuideZone.Bottom:
                reg.Union(BottomRect);
                break;
        }
    }

    /// <summary>
    /// Single layout always returns the plain centre image. Otherwise, when the style has metrics,
    /// this returns a copy in which each disabled arm, and the centre if it is disabled, is painted
    /// over with ContentDialogColor. The arm tests read the _anchors field, and OnPaint disposes
    /// the copy when it differs from the plain image.
    /// </summary>
    internal Bitmap GetGuideBitmap(Anchors anchors)
    {
        if (_LayoutKind == DiamondLayoutKind.Single)
            return _DockCenterImage;

        //merge center.
        if (_LayoutKind == DiamondLayoutKind.Multi
            || (anchors & Anchors.DiamondAll) != Anchors.DiamondAll)
        {
            if (DockingStyleMetrics.metricsByStyle.ContainsKey(DockingStyle))
            {
                DockGuideColors zone = DockingStyleMetrics.metricsByStyle[DockingStyle];

                // make a new combine mode of image
                Bitmap bmp = (Bitmap)_DockCenterImage.Clone();
                Graphics g = Graphics.FromImage(bmp);
                // SourceCopy makes each fill replace the pixels, alpha included, instead of
                // blending over the arm.
                g.CompositingMode = CompositingMode.SourceCopy;

                // use transparent to cover.
                if (!HasAnchor(Anchors.DiamondCenter))
                {
                    using (SolidBrush brush = new SolidBrush(zone.ContentDialogColor))
                    {
                        // The metrics are bitmap-pixel bounds: ContentDimension/ContentDimensionWithButtons are the centre column's
                        // x-range, the ContentDialog pair the centre row's y-range, and ContentDialogButtonDimension the outer margin.
                        g.FillRectangle(brush, new Rectangle(zone.ContentDimension, zone.ContentDialogDimension, zone.ContentDimensionWithButtons - zone.ContentDimension, zone.ContentDialogDimensionWithButtons - zone.ContentDialogDimension));
                    }
                }
                if (!HasAnchor(Anchors.DiamondTop))
                {
                    using (SolidBrush brush = new SolidBrush(zone.ContentDialogColor))
                    {
                        g.FillRectangle(brush, new Rectangle(zone.ContentDimension, zone.ContentDialogButtonDimension, zone.ContentDimensionWithButtons - zone.ContentDimension, zone.ContentDialogDimension - zone.ContentDialogButtonDimension));
                    }
                }
                if (!HasAnchor(Anchors.DiamondLeft))
                {
                    using (SolidBrush brush = new SolidBrush(zone.ContentDialogColor))
                    {
                        g.FillRectangle(brush, new Rectangle(zone.ContentDialogButtonDimension, zone.ContentDialogDimension, zone.ContentDimension - zone.ContentDialogButtonDimension, zone.ContentDialogDimensionWithButtons - zone.ContentDialogDimension));
                    }
                }
                if (!HasAnchor(Anchors.DiamondRight))
                {
                    using (SolidBrush brush = new SolidBrush(zone.ContentDialogColor))
                    {
                        // The right arm runs from the centre column's right bound to the outer
                        // margin. With a bitmap 100 pixels wide, a bound of 65 and a margin of 5,
                        // it is 30 pixels wide.
                        g.FillRectangle(brush, new Rectangle(zone.ContentDimensionWithButtons, zone.ContentDialogDimension, bmp.Width - zone.ContentDimensionWithButtons - zone.ContentDialogButtonDimension, zone.ContentDialogDimensionWithButtons - zone.ContentDialogDimension));
                    }
                }
                if (!HasAnchor(Anchors.DiamondBottom))
                {
                    using (SolidBrush brush = new SolidBrush(zone.ContentDialogColor))
                    {
                        // The bottom arm mirrors the right one vertically, from the centre row's
                        // lower bound down to the bottom margin.
                        g.FillRectangle(brush, new Rectangle(zone.ContentDimension, zone.ContentDialogDimensionWithButtons, zone.ContentDimensionWithButtons - zone.ContentDimension, bmp.Height - zone.ContentDialogDimensionWithButtons - zone.ContentDialogButtonDimension));
                    }
                }
                g.Dispose();

                return bmp;
            }
        }
        return _DockCenterImage;
    }

    /// <summary>
    /// DrawImage at a point scales by the ratio of the bitmap's resolution to the device's, so
    /// matching them first draws the bitmap at its pixel size. This changes the bitmap's resolution
    /// in place.
    /// </summary>
    private void DrawImage(Graphics g, Bitmap bmp, Point pos)
    {
        if (bmp.VerticalResolution != g.DpiY || bmp.HorizontalResolution != g.DpiX)
        {
            bmp.SetResolution(g.DpiX, g.DpiY);
        }
        g.DrawImage(bmp, pos);
    }

    /// <summary>
    /// Each edge guide is painted only when its anchor and CanAutoDock flag hold and it meets the
    /// clip rectangle, then highlighted in the style's render mode if it is the hot zone. The
    /// diamond is painted last, on top of the edge guides.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = SmoothingMode.Default; // force turn off the antialiasing

        if ( HasAnchor(Anchors.Left) && CanAutoDockLeft )
        {
            if (e.ClipRectangle.IntersectsWith(LeftRect)) 
            {
                DrawImage(g, _DockLeftImage, LeftRect.Location);
                if (_dockIndicator == DockGuideZone.Left)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockLeftHotImage, LeftRect.Location);
                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        // Shrinking the width and height by 1 keeps the one-pixel outline inside
                        // the guide's rectangle.
                        gp.AddRectangle(new Rectangle(LeftRect.Location, new Size(LeftRect.Width - 1, LeftRect.Height - 1)));
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }
            }
        }
        if (HasAnchor(Anchors.Right) && CanAutoDockRight)
        {
            if (e.ClipRectangle.IntersectsWith(RightRect))
            {
                DrawImage(g, _DockRightImage, RightRect.Location);
                if (_dockIndicator == DockGuideZone.Right)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockRightHotImage, RightRect.Location);
                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddRectangle(new Rectangle(RightRect.Location, new Size(RightRect.Width - 1, LeftRect.Height - 1)));
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }
            }
        }

        if (HasAnchor(Anchors.Top) && CanAutoDockTop)
        {
            if (e.ClipRectangle.IntersectsWith(TopRect))
            {
                DrawImage(g, _DockUpImage, TopRect.Location);
                if (_dockIndicator == DockGuideZone.Top)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockUpHotImage, TopRect.Location);
                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddRectangle(new Rectangle(TopRect.Location, new Size(TopRect.Width - 1, TopRect.Height - 1)));
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }
            }
        }

        if (HasAnchor(Anchors.Bottom) && CanAutoDockBottom)
        {
            if (e.ClipRectangle.IntersectsWith(BottomRect))
            {
                DrawImage(g, _DockDownImage, BottomRect.Location);
                if (_dockIndicator == DockGuideZone.Bottom)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockDownHotImage, BottomRect.Location);
                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddRectangle(new Rectangle(BottomRect.Location, new Size(BottomRect.Width - 1, BottomRect.Height - 1)));
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }
            }
        }

        if (HasDiamondAnchor())
        {
            // May be a new bitmap, which is released at the end of the highlight block below.
            Bitmap dockcenter = GetGuideBitmap(_anchors);

            // A floating target shows the merged guide bitmap unchanged.
            if (HasAnchor(Anchors.DiamondCenter) && IsFloatingTarget)
            {
                if (e.ClipRectangle.IntersectsWith(CenterRect))
                {
                    DrawImage(g, dockcenter, CenterRect.Location);
                }
            }
            if (HasDiamondAnchor() && IsTabDocked)
            {
                if (e.ClipRectangle.IntersectsWith(CenterRect))
                {
                    // When the merged bitmap is the plain centre image, a docked tab swaps in the
                    // variant for its arms: V alone gives the horizontal image and H alone the
                    // vertical one.
                    Bitmap centerauto = _DockCenterImage;

                    if (AutoDockCenterHasV && !AutoDockCenterHasH)
                        centerauto = _DockCenterHorzImage;
                    else if (!AutoDockCenterHasV && AutoDockCenterHasH)
                        centerauto = _DockCenterVertImage;

                    if (dockcenter == _DockCenterImage)
                        dockcenter = centerauto; // if anchor full, keep center else use auto dock centerimage.

                    DrawImage(g, dockcenter, CenterRect.Location);
                }
            }
            // Centre-zone highlights are drawn for either kind of target, over the bitmap just
            // painted.
            if ((IsTabDocked || IsFloatingTarget) && e.ClipRectangle.IntersectsWith(CenterRect))
            {
                // hightlighting for diamond light indicators of FormRect.Center                    
                if (_dockIndicator == DockGuideZone.InsideBottom)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockDownHotImage, BottomDiamondRect.Location);
                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        Rectangle rc = BottomDiamondRect;
                        // The outline is an open three-sided line: it starts CornerCut pixels
                        // below the arm's top, runs down, across and back up, leaving the side
                        // that faces the centre open.
                        gp.AddLines(new Point[] {
                           new Point( rc.Left, rc.Top + CornerCut),
                           new Point( rc.Left, rc.Bottom),
                           new Point( rc.Right, rc.Bottom),
                           new Point( rc.Right, rc.Top + CornerCut)});
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }

                if (_dockIndicator == DockGuideZone.InsideTop)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockUpHotImage, TopDiamondRect.Location);

                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        Rectangle rc = TopDiamondRect;
                        // Mirror of the bottom arm: the open side is the bottom, which faces the
                        // centre.
                        gp.AddLines(new Point[] {
                           new Point( rc.Left, rc.Bottom - CornerCut),
                           new Point( rc.Left, rc.Top),
                           new Point( rc.Right, rc.Top),
                           new Point( rc.Right, rc.Bottom - CornerCut)});
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }

                if (_dockIndicator == DockGuideZone.InsideLeft)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockLeftHotImage, LeftDiamondRect.Location);
                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        Rectangle rc = LeftDiamondRect;
                        // The open side is the right one, facing the centre.
                        gp.AddLines(new Point[] {
                           new Point( rc.Right - CornerCut, rc.Top),
                           new Point( rc.Left, rc.Top),
                           new Point( rc.Left, rc.Bottom),
                           new Point( rc.Right - CornerCut, rc.Bottom)});
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }

                if (_dockIndicator == DockGuideZone.InsideRight)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockRightHotImage, RightDiamondRect.Location);
                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        GraphicsPath gp = new GraphicsPath();
                        Rectangle rc = RightDiamondRect;
                        // The open side is the left one, facing the centre.
                        gp.AddLines(new Point[] {
                           new Point( rc.Left + CornerCut, rc.Top),
                           new Point( rc.Right, rc.Top),
                           new Point( rc.Right, rc.Bottom),
                           new Point( rc.Left + CornerCut, rc.Bottom)});
                        g.DrawPath(new Pen(Color.Blue), gp);
                    }
                }

                // hightlighting for diamond dark indicator of FormRect.Center
                Pen pen = new Pen(Color.Blue);
                Point[] points = DiamondPoints;
                // Inside and Screen share this highlight; in outline mode only the four segments
                // between paired template vertices are drawn.
                if (_dockIndicator == DockGuideZone.Inside || _dockIndicator == DockGuideZone.Screen)
                {
                    if (_RenderMode == RenderMode2.Bitmap)
                    {
                        DrawImage(g, _DockCenterHotImage, CenterDiamondRect.Location);
                    }
                    else if (_RenderMode == RenderMode2.Outline)
                    {
                        g.DrawLine(pen, points[0], points[1]);
                        g.DrawLine(pen, points[2], points[3]);
                        g.DrawLine(pen, points[4], points[5]);
                        g.DrawLine(pen, points[6], points[7]);
                    }
                }

                // dispose possible newly allocated bitmap
                if (dockcenter != _DockCenterImage)
                {
                    dockcenter.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Builds a path of one-pixel-high rectangles, one for each horizontal run of non-key pixels.
    /// Example: a row y=3 of key, A, A, key, B gives (1,3,2,1) and (4,3,1,1).
    /// </summary>
    private GraphicsPath GetRegionPath(Bitmap bitmap)
    {
        GraphicsPath gp = new GraphicsPath();
        Color c = TransparencyKey;

        for (int y = 0; y < bitmap.Height; ++y)
        {
            for (int x = 0; x < bitmap.Width; ++x)
            {
                // Colors compare by exact ARGB value, so a pixel that matches the key in RGB but
                // differs in alpha stays in the region.
                if (bitmap.GetPixel(x, y) != c)
                {
                    int x0 = x;
                    while (++x < bitmap.Width && bitmap.GetPixel(x, y) != c)
                    {
                    }

                    // x now points at the first key pixel after the run, or at the width; the
                    // outer ++x skips that pixel, which is key anyway.
                    gp.AddRectangle(new Rectangle(x0, y, x - x0, 1));
                }
            }
        }
        return gp;
    }

    /// <summary>
    /// Null when the target is a tab or a dock hosted in a FloatingDockForm.
    /// </summary>
    public CalviNixDock CurrentCommandDock
    {
        get { return _command; }
    }

    private enum RenderMode2
    {
        Default,
        Outline,
        Bitmap
    }

    private enum DiamondLayoutKind
    {
        Single,
        Multi
    }
}
