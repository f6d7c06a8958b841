/*
 * Paints a Style across the panel's client area. When that style uses radial gradient mode, the
 * user can drag with the left mouse button to move the gradient center. The center is kept in
 * Style.GradientCenter as percentages (0 to 100) of the client size and is drawn as a marker image
 * centered on that point. Changing Style or moving the center invalidates the panel so it
 * repaints. The constructor's double-buffering styles reduce flicker while dragging.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.C1Sizer;

internal class GradientPanel : Panel
{
    // ** ctor
    public GradientPanel()
    {
        // styles
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }

    // ** object model

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal Style Style
    {
        get { return _style; }
        set
        {
            _style = value;
            Invalidate();
        }
    }

    // ** overrides

    protected override void OnPaint(PaintEventArgs e)
    {
        // paint style frames and background
        if (_style != null)
        {
            // The style is drawn before base.OnPaint, so it sits behind anything the base paint
            // adds.
            _style.Render(e.Graphics, ClientRectangle);

            // support highlight center
            if (_style.GradientMode == GradientMode.Radial)
            {
                DrawGradientCenter(e);
            }
        }

        // paint children
        base.OnPaint(e);
    }
    protected override void OnMouseDown(MouseEventArgs e)
    {
        UpdateGradientCenter(e);
        base.OnMouseDown(e);
    }
    protected override void OnMouseMove(MouseEventArgs e)
    {
        UpdateGradientCenter(e);
        base.OnMouseMove(e);
    }

    // ** implementation

    private void UpdateGradientCenter(MouseEventArgs e)
    {
        // Requires the left button to be held, so a plain hover does not move the center.
        if (_style != null && _style.GradientMode == GradientMode.Radial && (e.Button & MouseButtons.Left) != 0)
        {
            Point pt = Point.Empty;
            // Clamps to the client area, then scales to a percentage. For example, at width 200, X
            // 250 clamps to 200 and becomes 100, while X 50 becomes 25.
            pt.X = Math.Max(0, Math.Min(ClientSize.Width, e.X));
            pt.Y = Math.Max(0, Math.Min(ClientSize.Height, e.Y));
            pt.X = pt.X * 100 / ClientSize.Width;
            pt.Y = pt.Y * 100 / ClientSize.Height;
            _style.GradientCenter = pt;
            Invalidate();
        }
    }
    private void DrawGradientCenter(PaintEventArgs e)
    {
        if (_style != null && _style.GradientMode == GradientMode.Radial)
        {
            Image img = CenterImage;
            Point pt = _style.GradientCenter;
            // Reverses the percentage and subtracts half the image size so the marker is centered.
            // For example, 25% of width 200 is 50.
            pt.X = (int)(ClientSize.Width * pt.X / 100f) - img.Width / 2;
            pt.Y = (int)(ClientSize.Height * pt.Y / 100f) - img.Height / 2;
            e.Graphics.DrawImage(img, pt);
        }
    }

    // ** fields
    private Style _style;
    private static Image _centerImage;
    private static Image CenterImage
    {
        get
        {
            // Loaded on first use and then shared by every instance through the static field.
            if (_centerImage == null) _centerImage = BitmapResources.LoadBitmap("center.bmp");
            return _centerImage;
        }
    }
}
