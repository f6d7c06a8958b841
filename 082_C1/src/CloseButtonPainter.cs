/*
 * Draws a close button (an X) onto a host control and acts as a clickable area without being a
 * control itself. The constructor hooks the host's paint, mouse, resize and dispose events. Mouse
 * handlers feed SetState, which records hover and press flags and invalidates the host only when
 * the derived visual state changes. Painting uses the themed tooltip close part when visual styles
 * allow it, and otherwise a hand-drawn classic button. Resizes move the button according to
 * Anchor, and a left click released inside the bounds raises Click2.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

internal class CloseButtonPainter
{
#region Enums

    private enum ButtonVisualState
    {
        Normal,
        Hovered,
        Pressed
    }

#endregion

#region Fields

    /// <summary>
    /// The host control may be null. In that case no events are hooked and ButtonSize returns
    /// Size.Empty.
    /// </summary>
    private Control control;
    private bool visible = true;
    private bool pressed;
    private bool hovered;

    /// <summary>
    /// Holds the client size from the previous resize, so OnControlClientSizeChanged can shift the
    /// button by the change in size.
    /// </summary>
    private Size lastClientSize = Size.Empty;
    /// <summary>
    /// Holds the paint area and the hit-test rectangle. It keeps a zero size until ButtonLocation
    /// is set to a new point.
    /// </summary>
    private Rectangle bounds = Rectangle.Empty;
    private AnchorStyles anchor = AnchorStyles.Top | AnchorStyles.Right;

#endregion

#region Constructors

    /// <summary>
    /// The starting client size is stored here so that the first resize produces the correct
    /// offset.
    /// </summary>
    public CloseButtonPainter(Control control)
    {
        this.control = control;
        if (control != null)
        {
            this.control.Paint += new PaintEventHandler(this.OnControlPaint);
            this.control.MouseMove += new MouseEventHandler(this.OnControlMouseMove);
            this.control.MouseLeave += new EventHandler(this.OnControlMouseLeave);
            this.control.MouseDown += new MouseEventHandler(this.OnControlMouseDown);
            this.control.MouseUp += new MouseEventHandler(this.OnControlMouseUp);
            this.control.ClientSizeChanged += new EventHandler(this.OnControlClientSizeChanged);
            this.control.Disposed += new EventHandler(this.OnControlDisposed);
            this.lastClientSize = this.control.ClientSize;
        }
    }

#endregion

#region Properties

    /// <summary>
    /// All three tooltip close parts must be defined, because Renderer and ButtonSize may ask for
    /// any of them.
    /// </summary>
    private bool CanUseVisualStyles
    {
        get
        {
            return (Application.RenderWithVisualStyles &&
                    VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Close.Normal) &&
                    VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Close.Hot) &&
                    VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Close.Pressed));
        }
    }

    /// <summary>
    /// A press with the pointer outside the bounds shows as Hovered, and only a press with the
    /// pointer inside shows as Pressed.
    /// </summary>
    private CloseButtonPainter.ButtonVisualState State
    {
        get
        {
            if (this.pressed && this.hovered)
            {
                return CloseButtonPainter.ButtonVisualState.Pressed;
            }
            if (this.pressed || this.hovered)
            {
                return CloseButtonPainter.ButtonVisualState.Hovered;
            }
            return CloseButtonPainter.ButtonVisualState.Normal;
        }
    }

    /// <summary>
    /// A new renderer is built on each access. A disabled host always gets the Normal part.
    /// </summary>
    private VisualStyleRenderer Renderer
    {
        get
        {
            if (!this.control.Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.ToolTip.Close.Normal);
            }
            switch (this.State)
            {
                case CloseButtonPainter.ButtonVisualState.Hovered:
                    return new VisualStyleRenderer(VisualStyleElement.ToolTip.Close.Hot);

                case CloseButtonPainter.ButtonVisualState.Pressed:
                    return new VisualStyleRenderer(VisualStyleElement.ToolTip.Close.Pressed);
            }
            return new VisualStyleRenderer(VisualStyleElement.ToolTip.Close.Normal);
        }
    }

    /// <summary>
    /// With themes, the size comes from the renderer for the current state and needs a temporary
    /// Graphics. Without themes, the size is fixed at 17 by 16.
    /// </summary>
    public Size ButtonSize
    {
        get
        {
            if (this.control == null)
            {
                return Size.Empty;
            }
            if (this.CanUseVisualStyles)
            {
                using (Graphics graphics = this.control.CreateGraphics())
                {
                    return this.Renderer.GetPartSize(graphics, ThemeSizeType.True);
                }
            }
            return new Size(0x11, 0x10);
        }
    }

    public Control TargetControl
    {
        get
        {
            return this.control;
        }
    }

    public Point ButtonLocation
    {
        get
        {
            return this.bounds.Location;
        }
        set
        {
            // The size is recomputed only when the location actually changes, so setting the same
            // point leaves the current size in place.
            if (this.bounds.Location != value)
            {
                this.bounds = new Rectangle(value, this.ButtonSize);
                if ((this.visible && (this.control != null)))
                {
                    this.control.Invalidate();
                }
            }
        }
    }

    public AnchorStyles Anchor
    {
        get
        {
            return this.anchor;
        }
        set
        {
            this.anchor = value;
        }
    }

    public bool Visible
    {
        get
        {
            return this.visible;
        }
        set
        {
            if ((value != this.visible))
            {
                this.visible = value;
                // SetState returns true when it has already invalidated, which avoids a second
                // Invalidate. When the button is being hidden, SetState never invalidates, so the
                // explicit call erases the button.
                if ((this.control != null) && !this.SetState(this.hovered, this.pressed))
                {
                    this.control.Invalidate();
                }
            }
        }
    }

#endregion

#region Events

    /// <summary>
    /// Raised by OnClick after a left-button press and release that both fall inside the bounds.
    /// </summary>
    public event EventHandler Click2;

#endregion

#region Methods

    private void OnControlPaint(object sender, PaintEventArgs e)
    {
        if (this.visible)
        {
            if (this.CanUseVisualStyles)
            {
                this.Renderer.DrawBackground(e.Graphics, this.bounds);
            }
            else
            {
                this.DrawClassicButton(e.Graphics, this.bounds);
            }
        }
    }

    private void OnControlMouseMove(object sender, MouseEventArgs e)
    {
        // The button counts as hovered only inside the bounds, and only while it is pressed or no
        // mouse button is held. Dragging in with another button held does not highlight it.
        this.SetState(((this.pressed || (e.Button == MouseButtons.None)) && this.bounds.Contains(e.Location)), this.pressed);
    }

    private void OnControlMouseLeave(object sender, EventArgs e)
    {
        this.SetState(false, this.pressed);
    }

    private void OnControlMouseDown(object sender, MouseEventArgs e)
    {
        // A press starts only with the left button, inside the bounds, while the button is
        // visible. The hover flag is left unchanged.
        this.SetState(this.hovered, (this.visible && (this.bounds.Contains(e.Location) && (e.Button == MouseButtons.Left))));
    }

    private void OnControlMouseUp(object sender, MouseEventArgs e)
    {
        if ((this.visible && (this.pressed && this.bounds.Contains(e.Location))))
        {
            this.OnClick(EventArgs.Empty);
        }
        // Pending messages are processed after the click handlers run, and those handlers may have
        // disposed the host. On a disposed host, SetState would invalidate a disposed control, so
        // only the press flag is cleared.
        Application.DoEvents();
        if (this.control.IsDisposed)
        {
            this.pressed = false;
            return;
        }
        // Hover is taken again from the actual cursor position, because the pointer may have moved
        // during the click handling.
        this.SetState(this.bounds.Contains(this.control.PointToClient(Control.MousePosition)), false);
    }

    private void OnControlClientSizeChanged(object sender, EventArgs e)
    {
        Point location = this.bounds.Location;
        Size clientSize = this.control.ClientSize;
        // Example: the width grows from 200 to 240. With only Right set, X moves by 40. With Left
        // and Right set, X moves by 20, which keeps the button centred. Integer division
        // truncates, so a shrink of 5 moves X by -2. With only Left or Top set, the button stays
        // where it is.
        if (this.anchor != 0)
        {
            if ((((this.anchor & AnchorStyles.Left) == AnchorStyles.Left) && ((this.anchor & AnchorStyles.Right) == AnchorStyles.Right)))
            {
                location.X += (clientSize.Width - this.lastClientSize.Width) / 2;
            }
            else if ((this.anchor & AnchorStyles.Right) == AnchorStyles.Right)
            {
                location.X += clientSize.Width - this.lastClientSize.Width;
            }
            if ((((this.anchor & AnchorStyles.Top) == AnchorStyles.Top) && ((this.anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)))
            {
                location.Y += (clientSize.Height - this.lastClientSize.Height) / 2;
            }
            else if ((this.anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
            {
                location.Y += clientSize.Height - this.lastClientSize.Height;
            }
        }
        // The baseline must be updated before ButtonLocation is assigned, because the next delta
        // is measured from this size.
        this.lastClientSize = clientSize;
        this.ButtonLocation = location;
    }

    /// <summary>
    /// Unhooks every handler the constructor attached.
    /// </summary>
    private void OnControlDisposed(object sender, EventArgs e)
    {
        this.control.Paint -= new PaintEventHandler(this.OnControlPaint);
        this.control.MouseMove -= new MouseEventHandler(this.OnControlMouseMove);
        this.control.MouseLeave -= new EventHandler(this.OnControlMouseLeave);
        this.control.MouseDown -= new MouseEventHandler(this.OnControlMouseDown);
        this.control.MouseUp -= new MouseEventHandler(this.OnControlMouseUp);
        this.control.ClientSizeChanged -= new EventHandler(this.OnControlClientSizeChanged);
        this.control.Disposed -= new EventHandler(this.OnControlDisposed);
    }

    private Pen CreateGlyphPen()
    {
        if (!this.control.Enabled)
        {
            return new Pen(Color.Gray);
        }
        switch (this.State)
        {
            case CloseButtonPainter.ButtonVisualState.Hovered:
            case CloseButtonPainter.ButtonVisualState.Pressed:
                return new Pen(Color.FromArgb(0xb6, 60, 0x3d));
        }
        return new Pen(Color.Gray);
    }

    /// <summary>
    /// The pressed state reverses the direction of the gradient.
    /// </summary>
    private System.Drawing.Drawing2D.LinearGradientBrush CreateBackgroundBrush(Rectangle rect)
    {
        if (this.State == CloseButtonPainter.ButtonVisualState.Pressed)
        {
            return new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.Gainsboro, Color.White, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
        }
        return new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.White, Color.Gainsboro, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
    }

    /// <summary>
    /// Returns true only when the visible state changed and the host was invalidated.
    /// </summary>
    private bool SetState(bool isHovered, bool isPressed)
    {
        CloseButtonPainter.ButtonVisualState previousState = this.State;
        this.hovered = isHovered;
        this.pressed = isPressed;
        if ((this.visible && (previousState != this.State)))
        {
            this.control.Invalidate();
            return true;
        }
        return false;
    }

    private void DrawClassicButton(Graphics graphics, Rectangle area)
    {
        // The rectangle is shrunk by one pixel because DrawRectangle's outline extends one pixel
        // past Width and Height, and the frame must stay inside the area.
        Rectangle rect = new Rectangle(area.Location, area.Size);
        rect.Width--;
        rect.Height--;
        // The background, frame and corner strokes are drawn only for an enabled host in the
        // Hovered or Pressed state. Otherwise only the glyph is drawn.
        if ((this.control.Enabled && (this.State != CloseButtonPainter.ButtonVisualState.Normal)))
        {
            using (System.Drawing.Drawing2D.LinearGradientBrush brush = this.CreateBackgroundBrush(rect))
            {
                graphics.FillRectangle(brush, rect);
            }
            using (Pen pen = new Pen(Color.Gray))
            {
                graphics.DrawRectangle(pen, rect);
            }
            // Short WhiteSmoke diagonals at each corner soften the gray frame's corners.
            using (Pen pen2 = new Pen(Color.WhiteSmoke))
            {
                graphics.DrawLine(pen2, new Point(rect.X, rect.Y), new Point(rect.X + 1, rect.Y + 1));
                graphics.DrawLine(pen2, new Point(rect.Right, rect.Y), new Point(rect.Right - 1, rect.Y + 1));
                graphics.DrawLine(pen2, new Point(rect.X, rect.Bottom), new Point(rect.X + 1, rect.Bottom - 1));
                graphics.DrawLine(pen2, new Point(rect.Right, rect.Bottom), new Point(rect.Right - 1, rect.Bottom - 1));
            }
        }
        System.Drawing.Drawing2D.SmoothingMode smoothingMode = graphics.SmoothingMode;
        // Smoothing is turned off so the glyph lines land on whole pixels. The caller's mode is
        // restored afterwards.
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
        using (Pen pen3 = this.CreateGlyphPen())
        {
            // Three diagonals, each shifted one pixel right, form a thick X. For a 17 by 16 area
            // at the origin, rect is 16 by 15, and the first stroke runs from (4,4) to (10,11).
            for (int i = 0; i < 3; i++)
            {
                graphics.DrawLines(pen3, new Point[] { new Point(rect.X + 4 + i, rect.Y + 4), new Point(rect.Right - 6 + i, rect.Bottom - 4) });
                graphics.DrawLines(pen3, new Point[] { new Point(rect.Right - 6 + i, rect.Y + 4), new Point(rect.X + 4 + i, rect.Bottom - 4) });
            }
        }
        graphics.SmoothingMode = smoothingMode;
    }

    /// <summary>
    /// Override point that raises Click2 when there are subscribers.
    /// </summary>
    protected virtual void OnClick(EventArgs e)
    {
        if (this.Click2 != null)
        {
            this.Click2(this, e);
        }
    }

#endregion
}
