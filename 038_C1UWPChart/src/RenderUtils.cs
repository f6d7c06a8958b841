/*
 * Draws chart text through an IRenderEngine, shifting the anchor by the measured text size
 * according to alignment codes, and changes the alpha of ARGB int colors. RenderText can also draw
 * a background box and lets a caller veto drawing through a test on the text's bounds.
 */
using System;
using Windows.Foundation;
using Windows.UI;

namespace C1.UWP.Chart
{
    internal class RenderUtils
    {
        /// <summary>
        /// halign and valign values of 1 and 2 shift by half or all of the text width or height,
        /// and other values leave the point as is. For example, a 40-wide label with halign 1 at
        /// x=100 starts at x=80. The returned rect sits one text height above the shifted point. It
        /// is _Rect.Empty when test returns false, and then nothing is drawn.
        /// </summary>
        public static _Rect RenderText(C1.UWP.Core.IRenderEngine engine, string text, _Point pos, int halign, int valign, _Style style = null, _Style bdrStyle = null, 
            Func<_Rect, bool> test = null)
        {
            Size size = engine.MeasureString(text);
            double x = pos.X, y = pos.Y;
            switch (halign)
            {
                case 1:
                    x -= .5 * size.Width;
                    break;
                case 2:
                    x -= size.Width;
                    break;
            }
            switch (valign)
            {
                case 1:
                    y -= .5 * size.Height;
                    break;
                case 2:
                    y -= size.Height;
                    break;
            }
            _Rect r = new _Rect(x, y - size.Height, size.Width, size.Height);
            var draw = true;
            if (test != null)
            {
                draw = test(r);
            }
            if (draw)
            {
                var margin = 2;
                if (style != null)
                {
                    // Fill is cleared first, so a style without Fill gives an unfilled box instead
                    // of reusing the engine's last fill.
                    engine.SetFill(null);
                    if (style.Fill != null)
                    {
                        engine.SetFill(style.Fill);
                    }
                    engine.SetStrokeThickness(style.StrokeThickness);
                    engine.SetStroke(style.Stroke);
                    if (bdrStyle != null)
                    {
                        engine.SetStroke(bdrStyle.Stroke);
                        engine.SetStrokeThickness(bdrStyle.StrokeThickness);
                    }
                    // r.Top plus r.Height equals y, so with the 2-unit margin the box spans y-2 to
                    // y+height+2 and x-2 to x+width+2.
                    engine.DrawRect(r.Left - margin, r.Top - margin + r.Height, r.Width + 2 * margin, r.Height + 2 * margin);
                }
                if (style != null && style.Stroke != null)
                {
                    // The style's Stroke becomes the text color by being set as the fill. The fill
                    // is then reset so later shapes are not filled with it.
                    engine.SetFill(style.Stroke);
                    engine.DrawString(text, new Point(x, y));
                    engine.SetFill(null);
                }
                else
                {
                    engine.DrawString(text, new Point(x, y));
                }
            }
            else
            {
                r = _Rect.Empty;
            }
            return r;
        }

        public static void RenderRotatedText(C1.UWP.Core.IRenderEngine engine, string text, _Point pos, int halign, int valign,
            _Point center, double angle)
        {
            Size size = engine.MeasureString(text);
            double x = pos.X, y = pos.Y;
            switch (halign)
            {
                case 1:
                    x -= .5 * size.Width;
                    break;
                case 2:
                    x -= size.Width;
                    break;
            }
            // Unlike RenderText, valign 0 shifts up by a full height and valign 2 leaves y
            // unchanged.
            switch (valign)
            {
                case 0:
                    y -= size.Height;
                    break;
                case 1:
                    y -= .5 * size.Height;
                    break;
            }

            engine.DrawStringRotated(text, new Point(x, y), new Point(center.X, center.Y), angle);
        }

        public static object SetOpacity(object brush, double opacity)
        {
            // Only int ARGB colors change: alpha becomes 255 times opacity, truncated (0.5 gives
            // 127), and RGB is kept. Opacity is expected between 0 and 1, and other brush objects
            // come back unchanged.
            if (brush is int)
            {
                int argb = (int)brush;
                Color color = C1.UWP.Core.ColorEx.FromArgb(argb);
                Color newColor = Color.FromArgb((byte)(255 * opacity), color.R, color.G, color.B);
                return C1.UWP.Core.ColorEx.ToArgb(newColor);
            }
            return brush;
        }
    }
}
