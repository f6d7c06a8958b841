using System;
using System.Drawing;

namespace DorviRo
{
    /// <summary>
    /// Text and brush helpers the chart's renderers share (titles, legend, pie labels). Written from their callers.
    /// Positions are in the engine's terms: a string is drawn from its top left corner; halign 0, 1, 2 puts pos at
    /// the left, centre or right of the text, valign 0, 1, 2 at its top, middle or bottom.
    /// </summary>
    internal static class RenderUtils
    {
        public static _Rect RenderText(IRenderEngine engine, string text, _Point pos)
        {
            return RenderText(engine, text, pos, 1, 0, null, null, null);
        }

        public static _Rect RenderText(IRenderEngine engine, string text, _Point pos, int halign, int valign, _Style style, _Style bdrStyle, Func<_Rect, bool> test)
        {
            _Size size = engine.MeasureString(text);
            _Rect r = Align(pos, size, halign, valign);
            if (test != null && !test(r))
                return _Rect.Empty;
            DrawBox(engine, r, style, bdrStyle);
            DrawText(engine, style, () => engine.DrawString(text, new _Point(r.Left, r.Top)));
            return r;
        }

        /// <summary>
        /// Text laid out in a rectangle (wrapped as asked); pos aligned as for a point, by the rectangle's size.
        /// </summary>
        public static _Rect RenderText(IRenderEngine engine, string text, _Rect rect, int halign, int valign, _Style style, _Style bdrStyle, Func<_Rect, bool> test, TextWrapping wrapping)
        {
            if (test != null && !test(rect))
                return _Rect.Empty;
            DrawBox(engine, rect, style, bdrStyle);
            DrawText(engine, style, () => engine.DrawString(text, rect, wrapping));
            return rect;
        }

        /// <summary>
        /// Text turned by angle (degrees) around center.
        /// </summary>
        public static void RenderRotatedText(IRenderEngine engine, string text, _Point pos, int halign, int valign, _Point center, double angle, _Style style, _Style bdrStyle)
        {
            _Size size = engine.MeasureString(text);
            _Rect r = Align(pos, size, halign, valign);
            DrawText(engine, style, () => engine.DrawStringRotated(text, new _Point(r.Left, r.Top), center, angle));
        }

        /// <summary>
        /// Text along a circle of the given radius around center, each character turned to the circle's tangent;
        /// pos is the middle of the text, angle (degrees) the direction of pos from the centre.
        /// </summary>
        public static void RenderCircularText(IRenderEngine engine, string text, _Point pos, _Point center, double angle, double radius, _Style style, _Style bdrStyle)
        {
            if (string.IsNullOrEmpty(text) || radius <= 0)
                return;
            double total = engine.MeasureString(text).Width;
            // the text runs clockwise, centred on angle: its start lies half its arc before it
            double a = angle * Math.PI / 180 - 0.5 * total / radius;
            DrawText(engine, style, () =>
            {
                foreach (char c in text)
                {
                    string s = c.ToString();
                    _Size sz = engine.MeasureString(s);
                    double mid = a + 0.5 * sz.Width / radius;
                    var p = new _Point(center.X + radius * Math.Cos(mid), center.Y + radius * Math.Sin(mid));
                    engine.DrawStringRotated(s, new _Point(p.X - 0.5 * sz.Width, p.Y - 0.5 * sz.Height), p, mid * 180 / Math.PI + 90);
                    a += sz.Width / radius;
                }
            });
        }

        /// <summary>
        /// The text shortened with an ellipsis so that it fits the width (the whole text when it fits).
        /// </summary>
        public static string Compact(IRenderEngine engine, string text, double width, EllipsisFormat format)
        {
            if (string.IsNullOrEmpty(text) || format == EllipsisFormat.None || engine.MeasureString(text).Width <= width)
                return text;
            const string ellipsis = "...";
            for (int len = text.Length - 1; len > 0; len--)
            {
                string s;
                switch (format)
                {
                    case EllipsisFormat.Start:
                        s = ellipsis + text.Substring(text.Length - len);
                        break;
                    case EllipsisFormat.Middle:
                        s = text.Substring(0, (len + 1) / 2) + ellipsis + text.Substring(text.Length - len / 2);
                        break;
                    default:
                        s = text.Substring(0, len) + ellipsis;
                        break;
                }
                if (engine.MeasureString(s).Width <= width)
                    return s;
            }
            return ellipsis;
        }

        /// <summary>
        /// The brush (a colour, an ARGB value or a solid brush) with the given opacity; other brushes as they are.
        /// </summary>
        public static object SetOpacity(this object brush, double opacity)
        {
            int alpha = (int)Math.Round(255 * Math.Max(0, Math.Min(1, opacity)));
            if (brush is int)
            {
                var c = Color.FromArgb((int)brush);
                return Color.FromArgb(alpha, c).ToArgb();
            }
            if (brush is Color)
                return Color.FromArgb(alpha, (Color)brush);
            var sb = brush as SolidBrush;
            if (sb != null)
                return new SolidBrush(Color.FromArgb(alpha, sb.Color));
            return brush;
        }

        /// <summary>
        /// The common part of two rectangles; _Rect.Empty when they do not overlap.
        /// </summary>
        public static _Rect Intersect(_Rect a, _Rect b)
        {
            double l = Math.Max(a.Left, b.Left), t = Math.Max(a.Top, b.Top);
            double r = Math.Min(a.Right, b.Right), btm = Math.Min(a.Bottom, b.Bottom);
            return r < l || btm < t ? _Rect.Empty : new _Rect(l, t, r - l, btm - t);
        }

        private static _Rect Align(_Point pos, _Size size, int halign, int valign)
        {
            double x = pos.X, y = pos.Y;
            if (halign == 1)
                x -= .5 * size.Width;
            else if (halign == 2)
                x -= size.Width;
            if (valign == 1)
                y -= .5 * size.Height;
            else if (valign == 2)
                y -= size.Height;
            return new _Rect(x, y, size.Width, size.Height);
        }

        private static void DrawBox(IRenderEngine engine, _Rect r, _Style style, _Style bdrStyle)
        {
            if (style == null)
                return;
            const double margin = 2;
            engine.SetFill(style.Fill);
            engine.SetStroke(bdrStyle != null ? bdrStyle.Stroke : style.Stroke);
            engine.SetStrokeThickness(bdrStyle != null ? bdrStyle.StrokeThickness : style.StrokeThickness);
            engine.DrawRect(r.Left - margin, r.Top - margin, r.Width + 2 * margin, r.Height + 2 * margin);
        }

        // the engine paints text with its fill: a style's Stroke is the text colour
        private static void DrawText(IRenderEngine engine, _Style style, Action draw)
        {
            if (style != null && style.Stroke != null)
            {
                engine.SetFill(style.Stroke);
                draw();
                engine.SetFill(null);
            }
            else
                draw();
        }
    }
}
