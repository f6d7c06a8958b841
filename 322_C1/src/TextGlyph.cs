using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Glyph that displays the text of the active glyph below the control.
/// </summary>
internal class TextGlyph : GlyphBase
{
    #region Private Vars
    protected string LabelText;
    #endregion

    #region Constructor
    public TextGlyph(IBarDesignerHost baseDesigner, GlyphController controller) : base(baseDesigner, controller)
    {
        LabelText = string.Empty;
        // The text follows the controller's active glyph and is cleared whenever a tool window
        // opens.
        controller.ActiveGlyphChanged += new EventHandler(OnGlyphShowing);
        controller.ToolWindowShowing += new EventHandler(OnDesignerActionVisibilityChanged);
    }
    #endregion

    #region Events
    private void OnDesignerActionVisibilityChanged(object sender, EventArgs e)
    {
        Text = string.Empty;
    }
    private void OnGlyphShowing(object sender, EventArgs e)
    {
        GlyphBase glyph = Controller.ActiveGlyph;
        // Ignores itself so that hovering over the caption does not replace its own text.
        if (glyph == this)
            return;
        Text = glyph == null ? string.Empty : glyph.DisplayText;
    }
    #endregion

    #region User Accessible Properties

    /// <summary>
    /// Text to display over design glyph
    /// </summary>
    public string Text
    {
        get { return LabelText; }
        set
        {
            if (LabelText != value)
            {
                // First redraw with current value
                base.Invalidate();
                LabelText = value;

                Refresh();
                base.Invalidate();
            }
        }
    }
    #endregion
    #region Overridables
    /// <summary>
    /// Overridden to find the rectangles for this glyph.
    /// <see cref="Text"/> property controls the width of the
    /// glyph with a little padding on each side of the text.
    /// </summary>
    /// <returns>Rectangle[] that represent the current glyph.</returns>
    protected override Rectangle[] ComputeHitAreas()
    {
        // An empty array rather than null, so Invalidate and PaintTitle treat the glyph as having
        // no area.
        if (string.IsNullOrEmpty(Text) || HostControl == null)
            return new Rectangle[0];

        SizeF size;
        Point ptLoc;
        Rectangle rc;
        using (Graphics g = HostControl.CreateGraphics())
        {
            using (StringFormat fmt = CenteredString)
            {
                size = g.MeasureString(Text, Font, PointF.Empty, fmt);
            }
        }
        // Adds 2 pixels for text padding and another 2 on each side via Inflate; for example, text
        // measured 50x13 gives a 56x19 rectangle.
        size.Width += 2;
        size.Height += 2;

        // The caption is anchored just below the control's bottom-left corner in adorner space.
        ptLoc = new Point(0, HostControl.Height);
        ptLoc.Offset(ServiceHost.BehaviorService.ControlToAdornerWindow(HostControl));

        rc = new Rectangle(ptLoc.X + 2, ptLoc.Y + 3, (int)size.Width, (int)size.Height);
        rc.Inflate(2, 2);

        return new Rectangle[]
            {
                rc
            };
    }

    /// <summary>
    /// Overrriden to paint the title on background. <see cref="Text"/> may cause this method to be called.
    /// </summary>
    /// <param name="pe"><see cref="PaintEventArgs"/> to paint with.</param>
    protected override void OnPaintContent(PaintEventArgs pe)
    {
        if (!HitTestable || !ServiceHost.EnableUI)
            return;
        PaintTitle(pe.Graphics);
    }
    #endregion

    #region Drawing Tasks

    /// <summary>
    /// Draws the glyph onto the screen
    /// </summary>
    /// <param name="g"></param>
    private void PaintTitle(Graphics g)
    {
        // Draws only the single rectangle that ComputeHitAreas produces.
        if (string.IsNullOrEmpty(Text) || HitAreaRects == null || HitAreaRects.Length != 1)
            return;

        Rectangle rect = HitAreaRects[0];
        // Undoes the Inflate(2,2) from ComputeHitAreas so the frame sits inside the invalidated
        // area.
        rect.Inflate(-2, -2);

        using (SolidBrush brush = new SolidBrush(Color.FromArgb(192, SystemColors.Window)))
        {
            GraphicsHelpers.DrawRoundedRectangle(g, brush, SystemPens.Highlight, rect, 2);
        }

        using (StringFormat fmt = CenteredString)
        {
            g.DrawString(Text, Font, SystemBrushes.ControlText, rect, fmt);
        }
    }

    #endregion
    #region Helper Methods
    /// <summary>
    /// Returns a new StringFormat on each call, which is why every caller disposes it.
    /// </summary>
    static StringFormat CenteredString
    {
        get
        {
            return new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
        }
    }
    #endregion

    static Font Font
    {
        get { return Control.DefaultFont; }
    }

}
