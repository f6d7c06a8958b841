/*
 * A picture box that switches between two layouts: in Expanded mode it paints its image and shows
 * a small down-arrow button in the top-right corner while the cursor is inside; in Normal mode it
 * draws a bordered strip with the Caption text and an up-arrow button. Mouse events call
 * UpdateMouseMode, which sorts the cursor into outside, body or button and repaints only when that
 * zone changes; OnPaint reads that zone and the mode. When Interactive is true, a click toggles
 * the mode through Expand or Restore, which move and resize the control to a stored rectangle, and
 * then raises StateChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

internal class CollapsiblePictureBox : PictureBox 
{
    public event EventHandler StateChanged;
    /// <summary>
    /// Last computed cursor zone; OnPaint uses it for the hover fill, the button look and whether
    /// the button shows in Expanded mode.
    /// </summary>
    private HoverZone m_modeMouse = HoverZone.Outside;

    /// <summary>
    /// Bounds applied when Restore switches to Normal mode; Expand captures the current bounds here
    /// if it is still Empty.
    /// </summary>
    private Rectangle m_rectExpanded = Rectangle.Empty;
    /// <summary>
    /// Bounds applied when Expand switches to Expanded mode, exposed as NormalBounds; Restore
    /// captures the current bounds here if it is still Empty.
    /// </summary>
    private Rectangle m_rectCollapsed = Rectangle.Empty;

    private enum DisplayMode { Normal, Expanded };

    private DisplayMode mCollapseMode = DisplayMode.Expanded;
    private bool mAllowCollapse = true;

    enum HoverZone { Outside, Body, ScrollButton };

    public String Caption
    {
        get { return fm_text; }
        set { fm_text = value; }
    }
    string fm_text;

    public Rectangle NormalBounds
    {
        get { return m_rectCollapsed; }
        set { m_rectCollapsed = value; }
    }

    public Rectangle ExpandedBounds
    {
        get { return m_rectExpanded; }
        set { m_rectExpanded = value; }
    }

    public bool Interactive
    {
        get { return mAllowCollapse; }
        set { mAllowCollapse = value; }
    }

    /// <summary>
    /// Border style held while in Normal mode, where the real border is forced to FixedSingle;
    /// Expand writes it back.
    /// </summary>
    private BorderStyle m_borderRestore;
    public BorderStyle NormalBorderStyle
    {
        get
        {
            // In Expanded mode the held style is the one actually applied, so the live base value
            // is returned.
            if (mCollapseMode == DisplayMode.Expanded)
                return base.BorderStyle;
            else
                return m_borderRestore;
        }
        set
        {
            m_borderRestore = value;
            // In Normal mode the value is only stored, and the FixedSingle border stays until
            // Expand.
            if (mCollapseMode == DisplayMode.Expanded)
                base.BorderStyle = value;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // With interaction off, the control paints like a plain picture box, with no button or
        // caption.
        if (!mAllowCollapse)
        {
            base.OnPaint(e);
            return;
        }
        
        if (mCollapseMode == DisplayMode.Normal)
        {
            // Normal mode skips the image and only draws a solid border.
            ControlPaint.DrawBorder(e.Graphics, this.Bounds, SystemColors.ControlText, ButtonBorderStyle.Solid);
        }
        else
        {
            base.OnPaint(e);
        }

        Rectangle rcClient = this.ClientRectangle;

        if (mCollapseMode == DisplayMode.Normal &&
            HoverZone.Outside != m_modeMouse)
        {
            // Lightens the whole strip while the cursor is inside in Normal mode.
            e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, rcClient);
        }

        //Button部份的繪圖
        if (HoverZone.Outside != m_modeMouse || mCollapseMode == DisplayMode.Normal)
        {
            // In Expanded mode the button is drawn only while the cursor is inside; in Normal mode
            // it is always drawn.
            Rectangle rcButton = Rectangle.Empty;
            if (mCollapseMode == DisplayMode.Expanded)
                rcButton = new Rectangle(rcClient.Right - 16, 0, 16, 16);
            else
                rcButton = new Rectangle(rcClient.Right - 16, 0, 16, this.ExpandedBounds.Height - 1);
            ScrollButton btn = (mCollapseMode == DisplayMode.Expanded) ? ScrollButton.Down : ScrollButton.Up;

            if (m_modeMouse == HoverZone.ScrollButton)
            {
                // Pushed look while the left button is held over the button, Checked look on plain
                // hover; OnMouseDown invalidates so the pushed look appears.
                if ((Control.MouseButtons & MouseButtons.Left) > 0)
                    ControlPaint.DrawScrollButton(e.Graphics, rcButton, btn, ButtonState.Flat | ButtonState.Pushed);
                else
                    ControlPaint.DrawScrollButton(e.Graphics, rcButton, btn, ButtonState.Checked | ButtonState.Flat);
            }
            else
            {
                ControlPaint.DrawScrollButton(e.Graphics, rcButton, btn, ButtonState.Flat);
            }
        }

        if (mCollapseMode == DisplayMode.Normal)
        {
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            // Caption is centred in the client area in the default font, drawn over any hover
            // fill.
            e.Graphics.DrawString(fm_text,
                                 Control.DefaultFont,
                                 SystemBrushes.ControlText,
                                 rcClient, stringFormat);
        }        
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        UpdateMouseMode();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);        
        // Repaint on press so the button switches to its pushed look.
        if(m_modeMouse == HoverZone.ScrollButton)
        {
            this.Invalidate();
        }
    }
    protected override void OnMouseHover(EventArgs e)
    {
        base.OnMouseHover(e);
        UpdateMouseMode();
    }
    /// <summary>
    /// Leaving recomputes the zone to Outside, which clears the hover fill and hides the
    /// Expanded-mode button.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        UpdateMouseMode();
    }
    protected override void OnClick(EventArgs e)
    {
        // Toggles only with interaction on and the cursor over the button, or on any click in
        // Normal mode; toggling clicks do not reach the base Click event.
        if (mAllowCollapse && 
            (m_modeMouse == HoverZone.ScrollButton || mCollapseMode == DisplayMode.Normal))
        {
            if (mCollapseMode == DisplayMode.Normal) 
                Expand();
            else
                Restore();
            OnStateChanged();
        }
        else
            base.OnClick(e);
    }

    protected void Expand()
    {
        // Does nothing unless in Normal mode and NormalBounds is set, either directly or by an
        // earlier Restore.
        if (mCollapseMode == DisplayMode.Normal && !m_rectCollapsed.IsEmpty)
        {
            // Keeps the current bounds as the Normal-mode rectangle so Restore can return to them.
            if (m_rectExpanded.IsEmpty)
                m_rectExpanded = new Rectangle(Location, Size);

            BorderStyle = m_borderRestore;
            Location = m_rectCollapsed.Location;
            Size = m_rectCollapsed.Size;
            mCollapseMode = DisplayMode.Expanded;
            // The control has moved under the cursor, so the hover zone is recomputed.
            this.UpdateMouseMode();
            this.Invalidate();
        }
    }
    protected void Restore()
    {
        // Does nothing unless in Expanded mode and ExpandedBounds is set, directly or by an
        // earlier Expand.
        if (mCollapseMode == DisplayMode.Expanded && !m_rectExpanded.IsEmpty)
        {
            if (m_rectCollapsed.IsEmpty)
                m_rectCollapsed = new Rectangle(Location, Size);

            // Saves the border before forcing FixedSingle so Expand can put it back.
            m_borderRestore = this.BorderStyle;
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Location = m_rectExpanded.Location;
            Size = m_rectExpanded.Size;
            mCollapseMode = DisplayMode.Normal;
            UpdateMouseMode();
            this.Invalidate();
        }
    }

    /// <summary>
    /// Raised from OnClick after a toggle; calling Expand or Restore directly raises no event.
    /// </summary>
    protected virtual void OnStateChanged()
    {
        if (StateChanged != null)
            StateChanged(this, EventArgs.Empty);
    }
    
    void UpdateMouseMode()
    {
        HoverZone mouseMode = GetMouseMode();
        // Invalidating only on a zone change avoids a repaint on every mouse move.
        if (mouseMode != m_modeMouse)
        {
            m_modeMouse = mouseMode;
            this.Invalidate();
        }
    }

    HoverZone GetMouseMode()
    {
        Point pt = System.Windows.Forms.Control.MousePosition;
        pt = this.PointToClient(pt);
        Rectangle rcClient = this.ClientRectangle;

        if (rcClient.Contains(pt))
        {
            // The hit area is a fixed 16x16 square in both modes, even though Normal mode draws a
            // taller button.
            Rectangle rcButton = new Rectangle(rcClient.Right - 16, 0, 16, 16);
            if (rcButton.Contains(pt))
            {
                return HoverZone.ScrollButton;
            }
            else
            {
                return HoverZone.Body;
            }
        }
        else
        {
            return HoverZone.Outside;
        }
    }
}
