using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Mirrors the fill of a brush for right-to-left elements. Written from its caller (Element).
/// </summary>
internal static class BrushMirror
{
    /// <summary>
    /// Whether the brush has a direction that mirroring changes (gradients, textures).
    /// </summary>
    internal static bool m_a(Brush brush)
    {
        return brush is LinearGradientBrush || brush is PathGradientBrush || brush is TextureBrush;
    }

    /// <summary>
    /// Mirrors the brush within rect: horizontally and/or vertically, after rotating it by angle degrees.
    /// </summary>
    internal static void m_b(Brush brush, Rectangle rect, float angle, bool horizontal, bool vertical)
    {
        using (Matrix m = new Matrix())
        {
            float cx = rect.X + rect.Width / 2f, cy = rect.Y + rect.Height / 2f;
            m.Translate(cx, cy);
            if (angle != 0f)
                m.Rotate(angle);
            m.Scale(horizontal ? -1f : 1f, vertical ? -1f : 1f);
            m.Translate(-cx, -cy);
            if (brush is LinearGradientBrush lg)
                lg.MultiplyTransform(m, MatrixOrder.Append);
            else if (brush is PathGradientBrush pg)
                pg.MultiplyTransform(m, MatrixOrder.Append);
            else if (brush is TextureBrush tb)
                tb.MultiplyTransform(m, MatrixOrder.Append);
        }
    }
}
