// GraphicsUtils.GdiDc, in no part: the GDI device context over a GDI+ Graphics that the form-field renderers,
// the line drawers and the text fragments paint through. Written from its callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        /// <summary>A device context to paint on: the given Graphics (its handle taken only when a caller asks
        /// for <see cref="Dc"/>), or a Graphics made over a given handle. The painting goes through GDI+.</summary>
        public sealed partial class GdiDc : IDisposable
        {
            private Graphics _graphics;
            private readonly bool _ownsGraphics;
            private IntPtr _dc;
            private bool _dcTaken;

            public GdiDc(Graphics graphics, bool transparency)
            {
                if (graphics == null)
                    throw new ArgumentNullException(nameof(graphics));
                _graphics = graphics;
            }

            public GdiDc(IntPtr dc, bool transparency)
            {
                _dc = dc;
                _graphics = Graphics.FromHdc(dc);
                _ownsGraphics = true;
            }

            /// <summary>The native handle of the context (taken from the Graphics on first use; painting through
            /// this object gives it back first).</summary>
            public IntPtr Dc
            {
                get
                {
                    if (_dc == IntPtr.Zero && _graphics != null && !_ownsGraphics)
                    {
                        _dc = _graphics.GetHdc();
                        _dcTaken = true;
                    }
                    return _dc;
                }
            }

            public float DpiX => G.DpiX;

            public float DpiY => G.DpiY;

            /// <summary>The Graphics to paint through, the native handle given back to it first.</summary>
            private Graphics G
            {
                get
                {
                    if (_graphics == null)
                        throw new ObjectDisposedException(nameof(GdiDc));
                    if (_dcTaken)
                    {
                        _graphics.ReleaseHdc(_dc);
                        _dc = IntPtr.Zero;
                        _dcTaken = false;
                    }
                    return _graphics;
                }
            }

            public void FillRect(Rectangle bounds, Color color)
            {
                using (SolidBrush brush = new SolidBrush(color))
                    G.FillRectangle(brush, bounds);
            }

            /// <summary>A one-pixel frame drawn just inside <paramref name="bounds"/> (GDI's FrameRect).</summary>
            public void FrameRect(Rectangle bounds, Color color)
            {
                if (bounds.Width <= 0 || bounds.Height <= 0)
                    return;
                using (Pen pen = new Pen(color))
                    G.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }

            public void DrawFrameRectangle(Rectangle bounds, Color color)
            {
                FrameRect(bounds, color);
            }

            /// <summary>A rectangle filled with <paramref name="fillColor"/> and framed in <paramref name="lineColor"/>
            /// (GDI's Rectangle with a pen and a brush).</summary>
            public void Rectangle(Rectangle bounds, Color lineColor, Color fillColor)
            {
                FillRect(bounds, fillColor);
                FrameRect(bounds, lineColor);
            }

            public void Ellipse(Rectangle bounds, Color lineColor, Color fillColor)
            {
                Graphics g = G;
                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (SolidBrush brush = new SolidBrush(fillColor))
                    g.FillEllipse(brush, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                using (Pen pen = new Pen(lineColor))
                    g.DrawEllipse(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                g.SmoothingMode = mode;
            }

            public void Line(int x1, int y1, int x2, int y2, Color color)
            {
                using (Pen pen = new Pen(color))
                    G.DrawLine(pen, x1, y1, x2, y2);
            }

            /// <summary>A check mark within <paramref name="bounds"/>, as a check box draws it.</summary>
            public void DrawCheck(Rectangle bounds, Color color)
            {
                if (bounds.Width <= 0 || bounds.Height <= 0)
                    return;
                float w = bounds.Width, h = bounds.Height;
                PointF[] points =
                {
                    new PointF(bounds.X + w * 0.2f, bounds.Y + h * 0.5f),
                    new PointF(bounds.X + w * 0.42f, bounds.Y + h * 0.72f),
                    new PointF(bounds.X + w * 0.8f, bounds.Y + h * 0.28f),
                };
                using (Pen pen = new Pen(color, Math.Max(1f, Math.Min(w, h) / 7f)))
                    G.DrawLines(pen, points);
            }

            public void DrawFocusRect(Rectangle bounds)
            {
                ControlPaint.DrawFocusRectangle(G, bounds);
            }

            /// <summary>Text drawn with DrawText's format flags (TextFormatFlags carries the same values).</summary>
            public void DrawText(string text, Rectangle bounds, Font font, Color color, int format)
            {
                DrawText(text, bounds, font, color, (TextFormatFlags)format);
            }

            public void DrawText(string text, Rectangle bounds, Font font, Color color, TextFormatFlags format)
            {
                if (string.IsNullOrEmpty(text))
                    return;
                TextRenderer.DrawText(G, text, font, bounds, color, format);
            }

            /// <summary>Text drawn greyed, as a disabled control draws its caption.</summary>
            public void DrawDisabledText(string text, Rectangle bounds, Font font, int format)
            {
                DrawDisabledText(text, bounds, font, (TextFormatFlags)format);
            }

            public void DrawDisabledText(string text, Rectangle bounds, Font font, TextFormatFlags format)
            {
                if (string.IsNullOrEmpty(text))
                    return;
                ControlPaint.DrawStringDisabled(G, text, font, SystemColors.Control, bounds, format);
            }

            /// <summary>The clip set to <paramref name="bounds"/> (GDI's RGN_COPY).</summary>
            public void SetClipRegion(Rectangle bounds)
            {
                SetClipRegion(bounds, 5);
            }

            /// <summary>The clip combined with <paramref name="bounds"/> by a GDI region mode: 1 and, 2 or, 3 xor,
            /// 4 diff (the rectangle taken out), 5 copy.</summary>
            public void SetClipRegion(Rectangle bounds, int mode)
            {
                CombineMode combine;
                switch (mode)
                {
                    case 1: combine = CombineMode.Intersect; break;
                    case 2: combine = CombineMode.Union; break;
                    case 3: combine = CombineMode.Xor; break;
                    case 4: combine = CombineMode.Exclude; break;
                    case 5: combine = CombineMode.Replace; break;
                    default: throw new ArgumentOutOfRangeException(nameof(mode));
                }
                G.SetClip(bounds, combine);
            }

            public void Dispose()
            {
                if (_graphics == null)
                    return;
                if (_dcTaken)
                    _graphics.ReleaseHdc(_dc);
                if (_ownsGraphics)
                    _graphics.Dispose();
                _dc = IntPtr.Zero;
                _dcTaken = false;
                _graphics = null;
            }
        }
    }
}
