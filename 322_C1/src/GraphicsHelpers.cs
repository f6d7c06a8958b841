using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.CalviNix;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.IO;


//***************************************************
/// <summary>
/// Helper class for the navbar and tab controls designer.
/// </summary>
internal static class GraphicsHelpers
{
    // the dimension for the drag handles
    public const int PaddingSmall = 2;
    public const int PaddingMinor = 2;
    public const int SampleCellSize = 23;
    public const int SizingThreshold = 12;
    public const int MinHandleSpan = 4;
    public const int ArrowGlyphWidth = 7;
    public const int ArrowGlyphStep = 8;
    public const int ChevronLength = 7;
    public const int ShadowOffset = 2;
    public const int HandleInset = 2;
    public const int HandleSizeDefault = 4;
    public const int HandleBorderWidth = 4;

    public static Size GetBorderSize(Control control)
    {
        // default size of 0
        Size size = Size.Empty;

        // check the control for a border style
        PropertyInfo pi = control.GetType().GetProperty("BorderStyle", BindingFlags.Instance | BindingFlags.Public);
        // Controls without a public BorderStyle property of type BorderStyle get Size.Empty,
        // meaning no border.
        if (pi == null || pi.PropertyType != typeof(BorderStyle))
            return size;

        // try to fetch the real size from a cache
        if (sBorderSizes == null)
        {
            // create a new cache
            sBorderSizes = new Dictionary<BorderStyle, Size>(Enum.GetValues(typeof(BorderStyle)).Length);

            // create a hidden form to use as the parent
            Form form = new Form();
            // The border sizes are measured once, on a 10x10 panel, and cached for every
            // BorderStyle value. They are shared by all controls afterwards.
            Panel panel = new Panel();
            panel.Size = new Size(10, 10);
            form.Controls.Add(panel);
            
            // go thru all border styles
            foreach (BorderStyle bs in Enum.GetValues(typeof(BorderStyle)))
            {
                // set the border style on the panel
                panel.BorderStyle = bs;
                // Reading Handle forces the panel's window to be created, so ClientSize reflects
                // the real non-client border.
                IntPtr handle = panel.Handle;

                // cache the difference between the outer and inner size as border size
                sBorderSizes[bs] = new Size( 
                    (panel.Width - panel.ClientSize.Width) / 2,
                    (panel.Height - panel.ClientSize.Height) / 2);
            }
        }

        // retrieve the size from the cache
        BorderStyle style = (BorderStyle)pi.GetValue(control, null);
        // Every BorderStyle value was filled into the cache above, so this lookup always finds the
        // style.
        return sBorderSizes[style];
    }

    public static Image GetImage(string name)
    {
        Assembly asm = Assembly.GetAssembly(typeof(GlyphBase));
        if (asm == null)
            throw new InvalidOperationException();

        // The resource name is built from the given name, so "x" looks up
        // "C1.Win.FenleVel.Resources.Images.x.png". A missing resource returns null rather than
        // throwing.
        string manifestName = string.Format(
            "C1.Win.FenleVel.Resources.Images.{0}.png", name);
        Stream stream = asm.GetManifestResourceStream(manifestName);
        return stream != null ? Image.FromStream(stream) : null;
    }

    //-----------------------------------------------
    // Drawing Helpers
    //-----------------------------------------------

    // Draw a little opaque square
    public static void DrawHandle(Graphics graphics,
        int x, int y, Brush brush, Pen pen)
    {
        // The square is centred on (x, y). With HandleSizeDefault 4 it spans x-2 to x+2.
        Rectangle square = new Rectangle(x - HandleSizeDefault / 2,
            y - HandleSizeDefault / 2, HandleSizeDefault, HandleSizeDefault);
        graphics.FillRectangle(brush, square);
        graphics.DrawRectangle(pen, square);
    }

    // Draw a little arrow glyph
    public static void DrawArrowGlyph(Graphics graphics,
       int ix, int iy, int nWidth, int nHeight)
    {
        // The glyph is a downward triangle of four rows, 7, 5, 3 and 1 pixels wide. Each row
        // starts one pixel further right and one lower, centred in the given cell.
        int x = ix + nWidth / 2 - 3;
        int y = iy + nHeight / 2 - 2;
        int len = 7;
        for (int i = 0; i < 4; i++)
        {
            graphics.FillRectangle(SystemBrushes.ControlText, x, y,
                len, 1);
            x++;
            y++;
            len -= 2;
        }
    }
    public static void DrawChevron(Graphics graphics, int x, int y,
        Brush brush)
    {
        // Two 2-pixel strokes start 6 pixels apart and move toward each other over 7 rows. They
        // meet at the bottom to form a V.
        for (int n = 0; n < 7; n++)
        {
            graphics.FillRectangle(brush, new Rectangle(
                x + n / 2, y + n, 2, 1));
            graphics.FillRectangle(brush, new Rectangle(
                x + 6 - n / 2, y + n, 2, 1));
        }
    }

    public static void DrawBorder(Graphics graphics, Rectangle rect)
    {

        // DrawRectangle paints one pixel past Width and Height, so shrinking by one keeps the
        // outline inside rect.
        rect.Width--;
        rect.Height--;

        // draw a simple rectangle
        graphics.DrawRectangle(GraphicsHelpers.SelectPen, rect);
    }

    public static void DrawSizingHandles(Graphics graphics,
        Rectangle rect, bool omitIfInside, Rectangle omitRect)
    {
        Pen pen = GraphicsHelpers.SelectPen;
        Brush brush = GraphicsHelpers.SelectGrabBrush;

        // This uses the same one-pixel shrink as DrawBorder, so the handles sit on the drawn
        // outline's corners.
        rect.Width--;
        rect.Height--;

        // don't draw grab handles if the rectangle is too small
        if (rect.Width <= MinHandleSpan || 
            rect.Height <= MinHandleSpan)
            return;

        // draw 4 corner squares
        if (!omitIfInside || omitRect.Contains(rect.Left, rect.Top))
            GraphicsHelpers.DrawHandle(graphics, rect.Left, rect.Top, brush, pen);
        // When omitIfInside is true, a handle is drawn only if its centre lies inside omitRect.
        // Despite the parameter name, points outside omitRect are skipped.
        if (!omitIfInside || omitRect.Contains(rect.Right, rect.Top))
            GraphicsHelpers.DrawHandle(graphics, rect.Right, rect.Top, brush, pen);
        if (!omitIfInside || omitRect.Contains(rect.Right, rect.Bottom))
            GraphicsHelpers.DrawHandle(graphics, rect.Right, rect.Bottom, brush, pen);
        if (!omitIfInside || omitRect.Contains(rect.Left, rect.Bottom))
            GraphicsHelpers.DrawHandle(graphics, rect.Left, rect.Bottom, brush, pen);
        
        // don't draw top/bottom handles if rect is too small 
        if (rect.Width > SizingThreshold)
        {
            // Mid-edge handles appear only when the span exceeds SizingThreshold (12). This keeps
            // them from crowding the corner handles.
            int midx = rect.X + rect.Width / 2;
            if (!omitIfInside || omitRect.Contains(midx, rect.Top))
                GraphicsHelpers.DrawHandle(graphics, midx, rect.Top, brush, pen);
            if (!omitIfInside || omitRect.Contains(midx, rect.Bottom))
                GraphicsHelpers.DrawHandle(graphics, midx, rect.Bottom, brush, pen);
        }

        // don't draw left/right handles if rect is too small 
        if (rect.Height > SizingThreshold)
        {
            int midy = rect.Y + rect.Height / 2;
            if (!omitIfInside || omitRect.Contains(rect.Right, midy))
                GraphicsHelpers.DrawHandle(graphics, rect.Right, midy, brush, pen);
            if (!omitIfInside || omitRect.Contains(rect.Left, midy))
                GraphicsHelpers.DrawHandle(graphics, rect.Left, midy, brush, pen);
        }
    }

    //-----------------------------------------------
    // Color Helpers
    //-----------------------------------------------

    public static Color AdjustBrightness(Color baseColor, float fPercent)
    {
        // lighten or darken by a percentage of the range (0-255)
        int offs = (int)((255) * fPercent / 100.0f);

        // compute new color components and return the new color
        int r = Math.Min(255, Math.Max(0, baseColor.R + offs));
        // The offset is a share of 255 and is clamped per channel. For example, 10% adds 25, so
        // R=240 becomes 255. Alpha is kept.
        int g = Math.Min(255, Math.Max(0, baseColor.G + offs));
        int b = Math.Min(255, Math.Max(0, baseColor.B + offs));
        return Color.FromArgb(baseColor.A, r, g, b);
    }

    //-----------------------------------------------
    // Misc
    //-----------------------------------------------

    public static Rectangle GetInflatedRect(Rectangle rect)
    {
        // This grows the rectangle by 3 on every side, so width and height each increase by 6.
        rect.Inflate(3, 3);
        return rect;
    }

    //-----------------------------------------------
    // Concrete Rects
    //-----------------------------------------------

    public static void DrawRoundedRectangle(Graphics graphics, Brush brush, Pen pen,
        RectangleF rect, int diam)
    {
        using (GraphicsPath gp = new GraphicsPath())
        {
            // Each corner arc uses a 2*diam box, so diam is the corner radius. The straight edges
            // join the arcs diam in from each corner.
            int d2 = diam * 2;
            gp.AddArc(rect.Left, rect.Top, d2, d2, 180, 90);
            gp.AddLine(rect.Left + diam, rect.Top, rect.Right - diam, rect.Top);
            gp.AddArc(rect.Right - d2, rect.Top, d2, d2, 270, 90);
            gp.AddLine(rect.Right, rect.Top + diam, rect.Right, rect.Bottom - diam);
            gp.AddArc(rect.Right - d2, rect.Bottom - d2, d2, d2, 0, 90);
            gp.AddLine(rect.Right - diam, rect.Bottom, rect.Left + diam, rect.Bottom);
            gp.AddArc(rect.Left, rect.Bottom - d2, d2, d2, 90, 90);
            gp.AddLine(rect.Left, rect.Bottom - diam, rect.Left, rect.Top + diam);

            // The smoothing mode is restored afterwards so that antialiasing does not leak into
            // the caller's later drawing.
            SmoothingMode save = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (brush != null)
                graphics.FillPath(brush, gp);
            if (pen != null)
                graphics.DrawPath(pen, gp);
            graphics.SmoothingMode = save;
        }
    }

    static Pen SelectPen = Pens.Black;
    static Brush SelectGrabBrush = Brushes.White;
    static Dictionary<BorderStyle, Size> sBorderSizes = null;
}
