/*
 * Draws the design-time markers for the current ribbon selection. One glyph highlights the status
 * bar pane holding the selection, and others mark the toggle group, toolbar or top toolbar that
 * owns it; one more paints a help caption below the design surface. The four marker glyphs share a
 * two-phase scheme: an update call recomputes a pending target from the adapter's selection and
 * design stage and resets the adapter's idle timer when it changes. A later apply call then
 * promotes pending to current, invalidating the old and new rectangles. Each glyph registers
 * itself with the adapter in its constructor and returns a null hit-test cursor, so none of them
 * claims the mouse.
 */
#region Using

using System;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.Ribbon;

#endregion

#region Glyphs used to show selection indication

internal class RibbonGroupGlyph : Glyph
{
    RibbonDesignSupport _adapter;
    /// <summary>
    /// The pending pair is written by RefreshPlacement; _visible and _right hold what is drawn and
    /// change only in ApplyPlacement.
    /// </summary>
    bool _pendingVisible;
    bool _pendingRight;
    bool _visible;
    bool _right;
    /// <summary>
    /// Empty while hidden; otherwise the pane bounds fetched when the placement was last applied.
    /// </summary>
    Rectangle _rect = Rectangle.Empty;

    public RibbonGroupGlyph(RibbonDesignSupport adapter)
        : base(null)
    {
        _adapter = adapter;
        // Registers as the adapter's BottomBarGlyph, whose InRightPane OnHelpVisibleChanged reads
        // to choose the left- or right-pane text.
        _adapter.BottomBarGlyph = this;
    }

    internal bool InStatusBar
    {
        get { return _visible; }
    }

    internal bool InRightPane
    {
        get { return _right; }
    }

    public override Rectangle Bounds
    {
        get { return _rect; }
    }

    internal void RefreshPlacement()
    {
        bool visible = false;
        bool right = false;
        // A selected status bar itself is marked only when the design stage names one of its
        // panes; any other stage leaves the glyph hidden.
        if (_adapter.SelectedItem is C1StatusBar)
        {
            if (_adapter.DesignStage == DesignStageKind.StatusBarLeftPane)
            {
                visible = true;
                right = false;
            }
            else if (_adapter.DesignStage == DesignStageKind.StatusBarRightPane)
            {
                visible = true;
                right = true;
            }
        }
        else if (_adapter.SelectedItem != null)
        {
            IRibbonItem node = _adapter.SelectedItem;
            IRibbonItem owner = node.Owner;
            // Climbs the owner chain so that node ends as the status bar's direct child; e.g. for
            // a button inside a group in the right pane, node ends as that group, which is then
            // found in RightPaneItems.
            while (owner != null && !(owner is C1StatusBar))
            {
                node = owner;
                owner = node.Owner;
            }
            // owner is null when no ancestor is a status bar, which leaves the glyph hidden.
            if (owner != null)
            {
                C1StatusBar statusBar = (C1StatusBar)owner;
                if (statusBar.LeftPaneItems.IndexOfRef((RibbonItem)node) >= 0)
                {
                    visible = true;
                    right = false;
                }
                else if (statusBar.RightPaneItems.IndexOfRef((RibbonItem)node) >= 0)
                {
                    visible = true;
                    right = true;
                }
            }
        }
        // Only a change in the pending state resets the adapter's idle timer; refreshes that
        // compute the same placement leave the timer alone.
        if (visible != _pendingVisible || right != _pendingRight)
        {
            _pendingVisible = visible;
            _pendingRight = right;
            _adapter.ResetIdleTimer();
        }
    }

    internal void ApplyPlacement()
    {
        if (_visible != _pendingVisible || _right != _pendingRight)
        {
            bool wasVisible = _visible;
            _visible = _pendingVisible;
            _right = _pendingRight;
            // The old rectangle is invalidated before _rect is replaced, so the previous marker
            // area is repainted.
            if (wasVisible)
            {
                _adapter.InvalidateRect(_rect);
            }
            if (!_visible)
            {
                _rect = Rectangle.Empty;
                return;
            }
            // Bounds are fetched once per change and kept in _rect, which Paint and Bounds then
            // reuse.
            _rect = _adapter.GetStatusBarPaneBounds(_right, true);
            _adapter.InvalidateRect(_rect);
        }
    }

    public override void Paint(PaintEventArgs pe)
    {
        // Nothing is drawn while the adapter is paused, and the image is drawn only when the
        // marker overlaps the clip region.
        if (!_adapter.IsPaused)
        {
            Rectangle rect = _rect;
            if (_visible && rect.IntersectsWith(pe.ClipRectangle))
            {
                pe.Graphics.DrawImage(ImageUtil.GroupGlyph, rect);
            }
        }
    }

    /// <summary>
    /// We are not interested in hit testing this glyph...
    /// </summary>
    public override Cursor GetHitTest(Point p)
    {
        return null;
    }
}

internal class HelpTextGlyph : Glyph
{
    RibbonDesignSupport _adapter;
    string _text;
    Rectangle _textRect;
    Rectangle _bounds;
    /// <summary>
    /// Shared by all instances; centers the caption both horizontally and vertically inside
    /// _textRect.
    /// </summary>
    static readonly StringFormat _format;

    static HelpTextGlyph()
    {
        _format = new StringFormat();
        _format.Alignment = StringAlignment.Center;
        _format.LineAlignment = StringAlignment.Center;
    }

    /// <summary>
    /// Text as of the last measurement; MeasureText runs again only when _text differs from it.
    /// </summary>
    string _measuredText = string.Empty;

    public HelpTextGlyph(RibbonDesignSupport adapter)
        : base(null)
    {
        _adapter = adapter;
        // Registers with the adapter as its TextEditor.
        _adapter.TextEditor = this;
    }

    internal string Text
    {
        get { return _text; }
        set { _text = value; }
    }

    public override Rectangle Bounds
    {
        get { return _bounds; }
    }

    void MeasureText(Graphics g)
    {
        // Measured in the message box font with 2 pixels added each way, then placed 2 pixels in
        // and 3 pixels below the design surface's height, shifted by the adorner offset.
        SizeF size = g.MeasureString(_text, SystemFonts.MessageBoxFont, PointF.Empty, _format);
        size.Width += 2f;
        size.Height += 2f;
        _textRect = new Rectangle(2, _adapter.DesignSurface.Height + 3, (int)size.Width, (int)size.Height);
        Point offset = _adapter.AdornerOffset;
        _textRect.X += offset.X;
        _textRect.Y += offset.Y;
        // For a status bar the caption moves 2 pixels left, so it starts at x = 0 before the
        // offset.
        if (_adapter.RibbonControl is C1StatusBar)
        {
            _textRect.X -= 2;
        }
        // Bounds only grow: width and height keep the larger of the new and previous sizes; e.g.
        // previous 120x20 and new text measuring 80x18 keep 120x20, so an earlier longer caption's
        // area stays inside the bounds.
        _bounds = new Rectangle(_textRect.X, _textRect.Y,
            Math.Max(_textRect.Width, _bounds.Width), Math.Max(_textRect.Height, _bounds.Height));
        _measuredText = _text;
    }

    internal Rectangle GetTextBounds()
    {
        // Outside painting, a Graphics is created from the design surface only to measure; null
        // text skips measuring and returns the stored bounds.
        if (_text != null && _text != _measuredText)
        {
            using (Graphics g = _adapter.DesignSurface.CreateGraphics())
            {
                MeasureText(g);
            }
        }
        return _bounds;
    }

    public override void Paint(PaintEventArgs pe)
    {
        IFloatieHost host = _adapter.DesignerClient;
        // The caption is skipped when there is no text, when neither a pending refresh nor the
        // cursor inside the surface calls for it, when design time is disabled, or while a floatie
        // form, drop-down or in-place form is shown.
        if (_text == null
            || (!_adapter.IsPendingRefresh && !_adapter.IsCursorInside())
            || !RibbonDesignSupport.DesignTimeEnabled
            || host.FloatieFormShown
            || host.DropDownVisible
            || host.InplaceFormVisible)
        {
            return;
        }
        Graphics g = pe.Graphics;
        if (_text != _measuredText)
        {
            MeasureText(g);
        }
        // An info-colored box with 2-pixel rounded corners, outlined with the highlight pen, sits
        // behind the text.
        DrawRoundedRect(g, SystemBrushes.Info, SystemPens.Highlight, _textRect, 2);
        g.DrawString(_text, SystemFonts.MessageBoxFont, SystemBrushes.ControlText, _textRect, _format);
    }

    static void DrawRoundedRect(Graphics g, Brush brush, Pen pen, Rectangle rect, int radius)
    {
        using (GraphicsPath path = new GraphicsPath())
        {
            // Traces clockwise from the top-left: each corner is a quarter arc inside a
            // diameter-sized square, joined by straight edges; radius 2 gives 4x4 corner squares.
            int diameter = radius * 2;
            path.AddArc(rect.Left, rect.Top, diameter, diameter, 180f, 90f);
            path.AddLine(rect.Left + radius, rect.Top, rect.Right - radius, rect.Top);
            path.AddArc(rect.Right - diameter, rect.Top, diameter, diameter, 270f, 90f);
            path.AddLine(rect.Right, rect.Top + radius, rect.Right, rect.Bottom - radius);
            path.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0f, 90f);
            path.AddLine(rect.Right - radius, rect.Bottom, rect.Left + radius, rect.Bottom);
            path.AddArc(rect.Left, rect.Bottom - diameter, diameter, diameter, 90f, 90f);
            path.AddLine(rect.Left, rect.Bottom - radius, rect.Left, rect.Top + radius);
            // The caller's smoothing mode is restored afterward, so later drawing on the same
            // Graphics is unaffected.
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Either brush or pen may be null to skip the fill or the outline.
            if (brush != null)
            {
                g.FillPath(brush, path);
            }
            if (pen != null)
            {
                g.DrawPath(pen, path);
            }
            g.SmoothingMode = oldMode;
        }
    }

    public override Cursor GetHitTest(Point p)
    {
        return null;
    }
}

internal class ToggleGroupGlyph : Glyph
{
    RibbonDesignSupport _adapter;
    /// <summary>
    /// _pending is the group found by UpdateToggleGroup; _current is the one drawn, set only by
    /// ApplyToggleGroup.
    /// </summary>
    RibbonToggleGroup _pending;
    RibbonToggleGroup _current;
    Rectangle _rect = Rectangle.Empty;

    public ToggleGroupGlyph(RibbonDesignSupport adapter)
        : base(null)
    {
        _adapter = adapter;
        _adapter.ToolBarGlyph = this;
    }

    internal RibbonToggleGroup CurrentToggleGroup
    {
        get { return _current; }
    }

    public override Rectangle Bounds
    {
        get { return _rect; }
    }

    internal void UpdateToggleGroup()
    {
        RibbonToggleGroup group = null;
        // Only the direct owner is checked, and only in the None design stage; any other stage or
        // owner type clears the pending group.
        if (_adapter.SelectedItem != null && _adapter.DesignStage == DesignStageKind.None)
        {
            group = _adapter.SelectedItem.Owner as RibbonToggleGroup;
        }
        // Compared by reference, so only a different group object resets the idle timer.
        if (!ReferenceEquals(group, _pending))
        {
            _pending = group;
            _adapter.ResetIdleTimer();
        }
    }

    internal void ApplyToggleGroup()
    {
        // Same sequence as ApplyPlacement: the old handle is invalidated, then the new handle
        // bounds are fetched and invalidated, or the rectangle is emptied when no group remains.
        if (!ReferenceEquals(_pending, _current))
        {
            RibbonToggleGroup oldGroup = _current;
            _current = _pending;
            if (oldGroup != null)
            {
                _adapter.InvalidateRect(_rect);
            }
            if (_current == null)
            {
                _rect = Rectangle.Empty;
                return;
            }
            _rect = _adapter.GetToggleGroupHandleBounds(_current, true);
            _adapter.InvalidateRect(_rect);
        }
    }

    public override void Paint(PaintEventArgs pe)
    {
        if (!_adapter.IsPaused)
        {
            Rectangle rect = _rect;
            if (_current != null && rect.IntersectsWith(pe.ClipRectangle))
            {
                pe.Graphics.DrawImage(ImageUtil.GroupGlyph, rect);
            }
        }
    }

    public override Cursor GetHitTest(Point p)
    {
        return null;
    }
}

internal class ToolBarGlyph : Glyph
{
    RibbonDesignSupport _adapter;
    RibbonToolBar _pending;
    RibbonToolBar _current;
    Rectangle _rect = Rectangle.Empty;

    public ToolBarGlyph(RibbonDesignSupport adapter)
        : base(null)
    {
        _adapter = adapter;
        // Registers with the adapter under its GroupGlyph property.
        _adapter.GroupGlyph = this;
    }

    internal RibbonToolBar CurrentToolBar
    {
        get { return _current; }
    }

    public override Rectangle Bounds
    {
        get { return _rect; }
    }

    internal void UpdateToolBar()
    {
        IRibbonItem owner = null;
        if (_adapter.SelectedItem != null && _adapter.DesignStage == DesignStageKind.None)
        {
            owner = _adapter.SelectedItem.Owner;
            // Looks at most two levels up; e.g. an item inside a container inside a toolbar finds
            // the toolbar, but a toolbar three levels up is not found.
            if (owner != null && !(owner is RibbonToolBar))
            {
                owner = owner.Owner;
                if (!(owner is RibbonToolBar))
                {
                    owner = null;
                }
            }
        }
        if (!ReferenceEquals(owner, _pending))
        {
            // The cast cannot fail, because at this point owner is either null or a RibbonToolBar.
            _pending = (RibbonToolBar)owner;
            _adapter.ResetIdleTimer();
        }
    }

    internal void ApplyToolBar()
    {
        if (!ReferenceEquals(_pending, _current))
        {
            RibbonToolBar oldToolBar = _current;
            _current = _pending;
            if (oldToolBar != null)
            {
                _adapter.InvalidateRect(_rect);
            }
            if (_current == null)
            {
                _rect = Rectangle.Empty;
                return;
            }
            _rect = _adapter.GetToolBarHandleBounds(_current, true);
            _adapter.InvalidateRect(_rect);
        }
    }

    public override void Paint(PaintEventArgs pe)
    {
        if (!_adapter.IsPaused)
        {
            Rectangle rect = _rect;
            if (_current != null && rect.IntersectsWith(pe.ClipRectangle))
            {
                pe.Graphics.DrawImage(ImageUtil.GroupGlyph, rect);
            }
        }
    }

    public override Cursor GetHitTest(Point p)
    {
        return null;
    }
}

internal class TopToolBarGlyph : Glyph
{
    RibbonDesignSupport _adapter;
    RibbonTopToolBar _pending;
    RibbonTopToolBar _current;
    Rectangle _rect = Rectangle.Empty;

    public TopToolBarGlyph(RibbonDesignSupport adapter)
        : base(null)
    {
        _adapter = adapter;
        // Registers with the adapter under its ConfigGlyph property.
        _adapter.ConfigGlyph = this;
    }

    internal RibbonTopToolBar CurrentTopToolBar
    {
        get { return _current; }
    }

    public override Rectangle Bounds
    {
        get { return _rect; }
    }

    internal void UpdateTopToolBar()
    {
        IRibbonItem owner = null;
        if (_adapter.SelectedItem != null && _adapter.DesignStage == DesignStageKind.None)
        {
            owner = _adapter.SelectedItem.Owner;
            // Uses the same two-level owner search as ToolBarGlyph, matching RibbonTopToolBar
            // instead.
            if (owner != null && !(owner is RibbonTopToolBar))
            {
                owner = owner.Owner;
                if (!(owner is RibbonTopToolBar))
                {
                    owner = null;
                }
            }
        }
        if (!ReferenceEquals(owner, _pending))
        {
            _pending = (RibbonTopToolBar)owner;
            _adapter.ResetIdleTimer();
        }
    }

    internal void ApplyTopToolBar()
    {
        if (!ReferenceEquals(_pending, _current))
        {
            RibbonTopToolBar oldToolBar = _current;
            _current = _pending;
            if (oldToolBar != null)
            {
                _adapter.InvalidateRect(_rect);
            }
            if (_current == null)
            {
                _rect = Rectangle.Empty;
                return;
            }
            _rect = _adapter.GetTopToolBarHandleBounds(_current, true);
            _adapter.InvalidateRect(_rect);
        }
    }

    public override void Paint(PaintEventArgs pe)
    {
        if (!_adapter.IsPaused)
        {
            Rectangle rect = _rect;
            if (_current != null && rect.IntersectsWith(pe.ClipRectangle))
            {
                pe.Graphics.DrawImage(ImageUtil.GroupGlyph, rect);
            }
        }
    }

    public override Cursor GetHitTest(Point p)
    {
        return null;
    }
}

#endregion
