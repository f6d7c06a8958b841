/*
 * Draws shapes, paths, text and bitmaps onto an Android Canvas through two anti-aliased paints.
 * The fill paint also carries typeface and text size, and the stroke paint carries color, width
 * and dash pattern. Callers set colors, thickness, pattern and font first, then call draw methods
 * that read the current paints. A Canvas must be assigned through a constructor, the Canvas
 * property or SetGraphicCanvas before drawing. Thickness, dash lengths and text size are scaled
 * from dp to pixels with the system display metrics, while coordinates are used as given.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Text;
using Android.Content.Res;
using Android.Util;
using Android.Webkit;
using Java.Lang;
using Android.Widget;

namespace C1.Android.Core
{
    class RenderEngine : RenderHelper, IRenderEngine
    {
        /// <summary>
        /// Used when a null or unrecognized stroke is set: opaque black.
        /// </summary>
        private static readonly Color? DefaultStroke = ColorEx.FromARGB(255, 0, 0, 0);

        /// <summary>
        /// Fill falls back to transparent, so after SetFill(null) filled shapes show only their
        /// outline.
        /// </summary>
        private static readonly Color? DefaultFill = ColorEx.Transparent;

        /// <summary>
        /// Keeps the pattern as passed in, unscaled; the paint holds the pixel-scaled copy.
        /// </summary>
        private double[] strokePattern;

        protected Paint paintFill;
        protected Paint paintStroke;
        // draws bitmaps whole, whatever the fill's alpha
        readonly Paint paintImage = new Paint(PaintFlags.AntiAlias);
        protected bool isInEditMode = false;

        /// <summary>
        /// Without a canvas, one must be assigned before any draw call.
        /// </summary>
        public RenderEngine(bool isInEditMode = false)
        {
            InitRenderEngine();
            this.isInEditMode = isInEditMode;
        }

        public RenderEngine(Canvas canvas, bool isInEditMode)
        {
            InitRenderEngine();
            this.isInEditMode = isInEditMode;
            this.Canvas = canvas;
        }

        private void InitRenderEngine()
        {
            paintFill = new Paint
            {
                AntiAlias = true
            };
            paintFill.SetStyle(Paint.Style.Fill);

            paintStroke = new Paint
            {
                AntiAlias = true
            };
            paintStroke.SetStyle(Paint.Style.Stroke);
        }

        #region IRenderEngine implementation

        /// <summary>
        /// Accepts a Color or a packed ARGB int. Anything else, null included, resets the stroke to
        /// the default black.
        /// </summary>
        public void SetStroke(object brush)
        {
            if (brush is Color)
            {
                SetStroke((Color)brush);
            }
            else if (brush is int)
            {
                SetStroke(new Color((int)brush));
            }
            else
            {
                SetStroke(null);
            }
        }

        public void SetStroke(Color? stroke)
        {
            paintStroke.Color = (stroke ?? DefaultStroke).Value;
        }

        public void SetStrokeThickness(double thickness)
        {
            SetStrokeThickness(thickness, true);
        }

        /// <summary>
        /// With convert true, thickness is treated as dp and multiplied by display density, so 2
        /// becomes 6 pixels at density 3. With false, thickness is taken as pixels.
        /// </summary>
        internal void SetStrokeThickness(double thickness, bool convert)
        {
            if (convert)
            {
                paintStroke.StrokeWidth = GetDimensionSize((float)thickness);
            }
            else
            {
                paintStroke.StrokeWidth = (float)thickness;
            }
        }

        /// <summary>
        /// Each dash and gap length is scaled from dp to pixels, so {4, 2} at density 2 becomes {8,
        /// 4}. Null removes the dash effect. Android's DashPathEffect requires at least two entries
        /// in an even count.
        /// </summary>
        public void SetStrokePattern(double[] pattern)
        {
            strokePattern = pattern;

            if (pattern != null)
            {
                var values = pattern.Select(i => (float)i).ToArray();
                for (int index = 0; index < values.Length; ++index)
                    values[index] = GetDimensionSize(values[index]);

                var pathEffect = new DashPathEffect(values, 0);

                paintStroke.SetPathEffect(pathEffect);
            }
            else
            {
                paintStroke.SetPathEffect(null);
            }
        }

        /// <summary>
        /// Accepts a Color or a packed ARGB int; anything else resets the fill to transparent.
        /// </summary>
        public void SetFill(object brush)
        {
            if (brush is Color)
            {
                SetFill((Color)brush);
            }
            else if (brush is int)
            {
                SetFill(new Color((int)brush));
            }
            else
            {
                SetFill(null);          
            }
        }

        public void SetFill(Color? color)
        {
            paintFill.Color = (color ?? DefaultFill).Value;

        }

        /// <summary>
        /// Returns the color with alpha replaced, not scaled, by 255 × opacity truncated to a byte,
        /// so 0.5 gives 127. Opacity is expected in 0 to 1. Any brush that is not an int or a Color
        /// comes back unchanged.
        /// </summary>
        public object SetOpacity(object brush, double opacity)
        {
            if (brush is int)
            {
                return new Color((int)brush)
                {
                    A = (byte)(255 * opacity)
                };
            }
            else if (brush is Color)
            {
                var c = (Color)brush;
                c.A = (byte)(255 * opacity);
                return c;
            }

            return brush;
        }

        /// <summary>
        /// A null font leaves the current typeface and text size in place.
        /// </summary>
        public void SetFont(C1Font font)
        {
            if (font != null)
            {
                SetTypeface(font.Typeface);
                SetTextSize(font.FontSize);
            }
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            DrawDashLine((float)x1, (float)y1, (float)x2, (float)y2);
        }

        /// <summary>
        /// Draws one segment as a path with the stroke paint, including any dash effect.
        /// </summary>
        private void DrawDashLine(float x1, float y1, float x2, float y2)
        {
            var path = new Path();
            path.MoveTo(x1, y1);
            path.LineTo(x2, y2);
            Canvas.DrawPath(path, paintStroke);
        }

        /// <summary>
        /// xs and ys are read pairwise from index 0, so both need at least one point, and ys at
        /// least as many entries as xs.
        /// </summary>
        public void DrawLines(double[] xs, double[] ys)
        {
            var path = new Path();

            path.MoveTo((float)xs[0], (float)ys[0]);

            for (int i = 1; i < xs.Length; i ++)
            {
                path.LineTo((float)xs[i], (float)ys[i]);
            }

            Canvas.DrawPath(path, paintStroke);
        }

        /// <summary>
        /// Each pass is skipped when its paint color equals ColorEx.Default, and the outline also
        /// needs a positive width. Fill comes before stroke, so the outline is drawn on top.
        /// </summary>
        public void DrawRect(double x, double y, double w, double h)
        {
            if (paintFill.Color != ColorEx.Default)
            {
                Canvas.DrawRect((float)x, (float)y, (float)(x + w), (float)(y + h), paintFill);
            }
            if (paintStroke.Color != ColorEx.Default && paintStroke.StrokeWidth > 0)
            {
                Canvas.DrawRect((float)x, (float)y, (float)(x + w), (float)(y + h), paintStroke);
            }
        }

        /// <summary>
        /// Strokes before filling and always fills. The path is left open, but Android closes it
        /// implicitly when filling.
        /// </summary>
        public void DrawPolygon(double[] xs, double[] ys)
        {
            var path = new Path();

            path.MoveTo((float)xs[0], (float)ys[0]);
            for (int i = 1; i < xs.Length; i++)
            {
                path.LineTo((float)xs[i], (float)ys[i]);
            }

            if (paintStroke.StrokeWidth != 0)
            {
                Canvas.DrawPath(path, paintStroke);
            }

            Canvas.DrawPath(path, paintFill);
        }

        /// <summary>
        /// Does nothing without a canvas; the oval's bounds come from the center and the two radii.
        /// </summary>
        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            if (Canvas != null)
            {
                var rect = new RectF((float)(cx - rx), (float)(cy - ry), (float)(cx + rx), (float)(cy + ry));

                Canvas.DrawOval(rect, paintStroke);
                Canvas.DrawOval(rect, paintFill);
            }
        }

        /// <summary>
        /// Only Bitmap sources are drawn, scaling the whole image into x, y, w, h; any other source
        /// is ignored.
        /// </summary>
        public void DrawImage(object source, double x, double y, double w, double h)
        {
            if (source is Bitmap bitmap)
            {
                var rect = new RectF((float)x, (float)y, (float)(x + w), (float)(y + h));
                Canvas.DrawBitmap(bitmap, null, rect, paintImage);
            }
        }

        /// <summary>
        /// Multi-line text measures as the widest line by line count × font top-to-bottom height,
        /// so three lines with a height of 20 give 60. Single-line text uses the scaled text size
        /// as its height, and null or empty text measures 0 by 0. Measuring uses the fill paint, so
        /// the font must be set first.
        /// </summary>
        public C1Size MeasureString(string s)
        {
            var size = new C1Size(0, 0);
            if (s != null && s.Length > 0)
            {
                var sArray = s.Split('\n');
                if (sArray.Length > 1)
                {
                    float maxWidth = 0f;
                    float lineHeight = 0f;
                    for (int i = 0; i < sArray.Length; i++)
                    {
                        float tempWidth = paintFill.MeasureText(sArray[i]);
                        lineHeight = paintFill.GetFontMetrics().Bottom - paintFill.GetFontMetrics().Top;
                        maxWidth = Java.Lang.Math.Max(maxWidth, tempWidth);
                    }

                    size = new C1Size(maxWidth, sArray.Length * lineHeight);
                }
                else
                {
                    size = new C1Size(paintFill.MeasureText(s), GetDimensionTextSize((float)GetTextSize()));
                }
            }

            return size;
        }

        /// <summary>
        /// s must be non-null. Multi-line text goes line by line from pos. Single-line text is
        /// centered in a box of its own measured size at pos, so pos marks the top-left, not the
        /// baseline.
        /// </summary>
        public void DrawString(string s, C1Point pos)
        {
            var size = MeasureString(s);
            if (s.Split('\n').Length > 1)
            {
                DrawStringWithMutipleLines(s, pos, new C1Rect(pos.X, pos.Y, size.Width, size.Height));
                return;
            }
            DrawString(s, new C1Rect(pos.X, pos.Y, size.Width, size.Height));
        }

        /// <summary>
        /// Rotates about center by angle degrees, clockwise on screen, for this text only. The Save
        /// and Restore bracket keeps the rotation out of later drawing.
        /// </summary>
        public void DrawStringRotated(string s, C1Point pos, C1Point center, double angle)
        {
            Canvas.Save();
            Canvas.Rotate((float)angle, (float)center.X, (float)center.Y);

            DrawString(s, pos);
            Canvas.Restore();
        }

        /// <summary>
        /// Leaves the canvas rotated, so each call must be paired with ResetRotateCanvas, which
        /// restores the saved state.
        /// </summary>
        public void RotateCanvas(float centerX, float centerY, float angle)
        {
            Canvas.Save();
            Canvas.Rotate(angle, centerX, centerY);
        }

        public void ResetRotateCanvas()
        {
            Canvas.Restore();
        }

        /// <summary>
        /// A rectangle saves the canvas state and then clips; null restores the latest save. Each
        /// clip must be paired with a later null call or ClearClipRect, and a save made in between,
        /// such as by RotateCanvas, is popped first.
        /// </summary>
        public void SetClipRect(C1Rect? rect)
        {
            if(Canvas != null)
            {
                if (rect != null && rect.HasValue)
                {
                    Canvas.Save();
                    Canvas.ClipRect((float)rect.Value.Left, (float)rect.Value.Top, (float)rect.Value.Right, (float)rect.Value.Bottom);
                }
                else
                {
                    Canvas.Restore();
                }
            }
        }

        /// <summary>
        /// angle and sweep are in radians and converted to degrees, so PI/2 gives 90. A sweep of
        /// exactly 360 degrees is drawn as a full ellipse instead of a wedge.
        /// </summary>
        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            var startAngle = (float)(angle * 180 / System.Math.PI);
            var sweepAngle = (float)(sweep * 180 / System.Math.PI);

            if(sweepAngle == 360)
            {
                DrawEllipse(cx, cy, radius, radius);
                return;
            }
            Path path = new Path();
            var rect = new RectF((float)(cx - radius), (float)(cy - radius), (float)(cx + radius), (float)(cy + radius)); ;
            // On the empty path the arc starts the contour; the line to the center and Close
            // complete the wedge, which is then filled and stroked.
            path.ArcTo(rect, startAngle, sweepAngle);
            path.LineTo((float)cx, (float)cy);
            path.Close();
            this.DrawPath(path, Paint.Style.FillAndStroke);
        }

        /// <summary>
        /// Builds a ring segment from an outer arc and an inner arc traced back in the opposite
        /// direction, then fills and strokes it. With reversedAngle the angles and sine terms are
        /// negated, so angle PI/2 starts at -90 degrees, above the center.
        /// </summary>
        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep, bool reversedAngle)
        {
            var startAngle = (float)(angle * 180 / System.Math.PI);
            var sweepAngle = (float)(sweep * 180 / System.Math.PI);
            float factor = reversedAngle ? -1 : 1;
            Path path = new Path();

            RectF rect = new RectF((float)(cx - radius), (float)(cy - radius), (float)(cx + radius), (float)(cy + radius));
            RectF innerRect = new RectF((float)(cx - innerRadius), (float)(cy - innerRadius), (float)(cx + innerRadius), (float)(cy + innerRadius));
            var endInnerPoint = new PointF();
            endInnerPoint.X = (float)(cx + radius * System.Math.Cos(angle + sweep));
            endInnerPoint.Y = (float)(cy + factor * radius * System.Math.Sin(angle + sweep));
            var startInnerPoint = new PointF();
            startInnerPoint.X = (float)(cx + radius * System.Math.Cos(angle));
            startInnerPoint.Y = (float)(cy + factor * radius * System.Math.Sin(angle));
            // A full ring is two concentric circles in opposite directions, so the default winding
            // fill leaves the hole unpainted.
            if (sweepAngle == 360)
            {
                path.AddCircle(innerRect.CenterX(), innerRect.CenterY(), (float)radius, Path.Direction.Cw);
                path.AddCircle(innerRect.CenterX(), innerRect.CenterY(), (float)innerRadius, Path.Direction.Ccw);
            }
            else
            {
                path.ArcTo(rect, factor * startAngle, factor * sweepAngle);
                path.LineTo(endInnerPoint.X, endInnerPoint.Y);
                path.ArcTo(innerRect, factor * (startAngle + sweepAngle), factor * -sweepAngle);
                path.LineTo(startInnerPoint.X, startInnerPoint.Y);
            }
            
            this.DrawPath(path, Paint.Style.FillAndStroke);
        }

        #endregion

        /// <summary>
        /// Each SaveState must be matched by a later RestoreState.
        /// </summary>
        internal void SaveState()
        {
            Canvas.Save();
        }

        internal void RestoreState()
        {
            Canvas.Restore();
        }

        /// <summary>
        /// Concat multiplies the matrix into the current transform rather than replacing it;
        /// bracket it with SaveState and RestoreState to undo it.
        /// </summary>
        internal void SetMatrix(Matrix matrix)
        {
            Canvas.Concat(matrix);
        }

        internal void DrawBitmap(Bitmap bitmap, RectF destRect)
        {
            var paint = new Paint(PaintFlags.AntiAlias);
            Canvas.DrawBitmap(bitmap, null, destRect, paint);
        }

        public void ClearClipRect()
        {
            Canvas.Restore();
        }

        /// <summary>
        /// With InScaled false the image decodes at its own pixel size, without density scaling.
        /// The whole bitmap is stretched into destRect and recycled right after drawing, and a
        /// stream that fails to decode draws nothing.
        /// </summary>
        internal void DrawImageWithStream(System.IO.Stream stream, RectF destRect)
        {
            var options = new BitmapFactory.Options();
            options.InScaled = false;
            var rect = new global::Android.Graphics.Rect();
            using (var bitmap = BitmapFactory.DecodeStream(stream, rect, options))
            {
                if (bitmap != null)
                {
                    var paint = new Paint(PaintFlags.AntiAlias);
                    Canvas.DrawBitmap(bitmap, new global::Android.Graphics.Rect(0, 0, bitmap.Width, bitmap.Height), destRect, paint);
                    bitmap.Recycle();
                }
            }
        }

        public Canvas Canvas { get; set; }

        /// <summary>
        /// Returns the fill paint's current color, which is transparent after SetFill(null).
        /// </summary>
        internal Color? GetFill()
        {
            return paintFill.Color;
        }

        public void SetGraphicCanvas(Canvas canvas)
        {
            Canvas = canvas;
        }

        /// <summary>
        /// Text is drawn with the fill paint, so the typeface is set only there.
        /// </summary>
        public void SetTypeface(Typeface typeface)
        {
            paintFill.SetTypeface(typeface);
        }

        /// <summary>
        /// Returns the size as last set, in dp, not the pixel size held by the paint; it is 0 until
        /// SetTextSize is called.
        /// </summary>
        public double GetTextSize()
        {
            return textSize;
        }

        double textSize;

        /// <summary>
        /// Scaled by density and the system font scale, so 12 at density 2 and font scale 1.5
        /// becomes 36 pixels.
        /// </summary>
        public void SetTextSize(double textSize)
        {
            this.textSize = textSize;
            paintFill.TextSize = GetDimensionTextSize((float)textSize);
        }

        /// <summary>
        /// Centers the font's top-to-bottom box vertically in r. For r from 0 to 40 with Top -16
        /// and Bottom 4, y = (40 - 4 - 16) / 2 + 16 = 26 as the baseline. Text starts at r.Left,
        /// and r's width is not used.
        /// </summary>
        public void DrawString(string s, C1Rect r)
        {
            var fontMetricsInt = paintFill.GetFontMetricsInt();
            double y = r.Top + (r.Bottom - r.Top - fontMetricsInt.Bottom + fontMetricsInt.Top) / 2 - fontMetricsInt.Top;
            Canvas.DrawText(s, (float)r.Left, (float)(y), paintFill);
        }

        /// <summary>
        /// Lines are trimmed and left-aligned at pos.X. The block of line count × line height is
        /// centered in r, and because r's height comes from MeasureString, the first baseline sits
        /// at r.Top - fontMetrics.Top.
        /// </summary>
        private void DrawStringWithMutipleLines(string s, C1Point pos, C1Rect r)
        {
            var fontMetrics = paintFill.GetFontMetrics();
            float lineHeight = fontMetrics.Bottom - fontMetrics.Top;

            var sArray = s.Split('\n');
            float baseLine = (float)(r.Top + (r.Bottom - r.Top - sArray.Count() * lineHeight) / 2 - fontMetrics.Top);

            foreach (var s0 in sArray)
            {
                var s1 = s0.Trim();
                Canvas.DrawText(s1, (float)pos.X, baseLine, paintFill);
                baseLine += lineHeight;
            }
        }

        /// <summary>
        /// Fill is drawn before stroke. A zero stroke width skips the stroke pass, because Android
        /// draws width 0 as a one-pixel hairline.
        /// </summary>
        public void DrawPath(Path path, Paint.Style style)
        {
            if (style == Paint.Style.Fill || style == Paint.Style.FillAndStroke)
            {
                Canvas.DrawPath(path, paintFill);
            }

            if (style == Paint.Style.Stroke || style == Paint.Style.FillAndStroke)
            {
                if (paintStroke.StrokeWidth != 0)
                {
                    Canvas.DrawPath(path, paintStroke);
                }
            }
        }

        /// <summary>
        /// The single-argument DrawPath and DrawCircle only stroke, while DrawRect(rect) both fills
        /// and strokes.
        /// </summary>
        public void DrawPath(Path path)
        {
            DrawPath(path, Paint.Style.Stroke);
        }

        public void DrawCircle(double cx, double cy, double radius, Paint.Style style)
        {
            if (style == Paint.Style.Fill || style == Paint.Style.FillAndStroke)
            {
                Canvas.DrawCircle((float)cx, (float)cy, (float)radius, paintFill);
            }

            if (style == Paint.Style.Stroke || style == Paint.Style.FillAndStroke)
            {
                if (paintStroke.StrokeWidth != 0)
                {
                    Canvas.DrawCircle((float)cx, (float)cy, (float)radius, paintStroke);
                }
            }
        }

        public void DrawCircle(double cx, double cy, double radius)
        {
            DrawCircle(cx, cy, radius, Paint.Style.Stroke);
        }

        public void DrawRect(double x, double y, double width, double height, Paint.Style style)
        {
            if (style == Paint.Style.Fill || style == Paint.Style.FillAndStroke)
            {
                Canvas.DrawRect((float)x, (float)y, (float)(x + width), (float)(y + height), paintFill);
            }

            if (style == Paint.Style.Stroke || style == Paint.Style.FillAndStroke)
            {
                if (paintStroke.StrokeWidth != 0)
                {
                    Canvas.DrawRect((float)x, (float)y, (float)(x + width), (float)(y + height), paintStroke);
                }
            }
        }

        public void DrawRect(C1Rect rect, Paint.Style style)
        {
            DrawRect(rect.Left, rect.Top, rect.Width, rect.Height, style);
        }

        public void DrawRect(C1Rect rect)
        {
            DrawRect(rect, Paint.Style.FillAndStroke);
        }

        /// <summary>
        /// Text sizes apply the system font scale on top of density, and both helpers read the
        /// system resources rather than a particular context's.
        /// </summary>
        public static float GetDimensionTextSize(float size)
        {
            return GetDimensionSize(size) * Resources.System.Configuration.FontScale;
        }
        /// <summary>
        /// Converts dp to pixels as size × display density, so 10 dp at density 2.75 gives 27.5.
        /// </summary>
        public static float GetDimensionSize(float size)
        {
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, size, Resources.System.DisplayMetrics);
        }

        private void drawString(string s, global::Android.Graphics.Rect parentRect, GravityFlags gravity, TruncateType truncateType, int angle, Canvas canvas, Paint paint)
        {
            var targetCanvas = canvas == null ? Canvas : canvas;
            var targetPaint = paint == null ? paintFill : paint;
            var screenRect = parentRect;

            var fontMetrics = targetPaint.GetFontMetrics();
            float baselineDistance = fontMetrics.Bottom - fontMetrics.Top;

            var textLength = targetPaint.MeasureText(s);
            RectF stringRect = new RectF(0f, 0f, textLength, baselineDistance);
            angle = angle % 360;

            float maxTextWidth;
            if (angle == 0)
            {
                maxTextWidth = screenRect.Width();
            }
            else
            {
                maxTextWidth = getMaxTextWdith(screenRect.Width(), screenRect.Height(), angle, baselineDistance);
                stringRect = getStringRect(textLength, baselineDistance, angle);
            }

            if (textLength > maxTextWidth)
            {
                var textPaint = new TextPaint();
                textPaint.Set(targetPaint);

                if (truncateType == TruncateType.ELLIPSIZE)
                {
                    s = TextUtils.Ellipsize(s, textPaint, maxTextWidth, TextUtils.TruncateAt.End).ToString();
                    TextUtils.Ellipsize(s, textPaint, maxTextWidth, TextUtils.TruncateAt.Marquee, false, null);
                    textLength = targetPaint.MeasureText(s);
                    stringRect = getStringRect(textLength, baselineDistance, angle);
                }
                else if (truncateType == TruncateType.CLIPRECT)
                {
                    var eplisizeLength = targetPaint.MeasureText("...");
                    s = TextUtils.Ellipsize(s, textPaint, maxTextWidth + eplisizeLength, TextUtils.TruncateAt.End).ToString();
                    s = s.Substring(0, s.Length - 3);
                    textLength = targetPaint.MeasureText(s);
                    stringRect = getStringRect(textLength, baselineDistance, angle);
                }
            }

            var result = new global::Android.Graphics.Rect();
            if (angle == 0)
                Gravity.Apply(gravity, (int)textLength, (int)baselineDistance, screenRect, result);
            else
                Gravity.Apply(gravity, (int)stringRect.Width(), (int)stringRect.Height(), screenRect, result);

            targetCanvas.Save();
            targetCanvas.Rotate(angle, (result.Left + result.Right) / 2, (result.Top + result.Bottom) / 2);
            targetCanvas.DrawText(s, (result.Left + result.Right - textLength) / 2, (result.Top + result.Bottom) / 2 + fontMetrics.Bottom, targetPaint);
            targetCanvas.Restore();
        }

        private float getMaxTextWdith(int maxWidth, int maxHeight, double angle, float stringHeight)
        {
            double radian = angle * System.Math.PI / 180;

            double h = maxWidth - System.Math.Abs(stringHeight * System.Math.Sin(radian));
            double cw = System.Math.Abs(h / System.Math.Cos(radian));

            if (System.Math.Abs((stringHeight * System.Math.Sin(radian - System.Math.PI / 2)) + System.Math.Abs(cw * System.Math.Sin(radian))) > maxHeight)
            {
                double h2 = maxHeight - System.Math.Abs(stringHeight * System.Math.Sin(radian - System.Math.PI / 2));
                cw = System.Math.Abs(h2 / System.Math.Sin(radian));
            }

            return (float)cw;
        }

        /// <summary>
        /// Bounding box of a length by height rectangle rotated by angle degrees; for example 100
        /// by 20 at 90 degrees gives 20 wide and 100 tall.
        /// </summary>
        private static RectF getStringRect(float stringLength, float stringHeight, int angle)
        {
            double radian = angle * System.Math.PI / 180;

            float w = (float)(System.Math.Abs(stringLength * System.Math.Cos(radian)) + System.Math.Abs(stringHeight * System.Math.Cos(radian + System.Math.PI / 2)));
            float h = (float)(System.Math.Abs(stringLength * System.Math.Sin(radian)) + System.Math.Abs(stringHeight * System.Math.Sin(radian + System.Math.PI / 2)));

            return new RectF(0, 0, w, h);
        }

        /// <summary>
        /// Drawing goes straight to the assigned Canvas, so the layout and begin/end hooks do
        /// nothing here, and Dispose releases nothing.
        /// </summary>
        internal override void SetCanvas(FrameLayout canvas)
        {

        }

        internal override void BeginDraw(bool redrawAll, Color? brush, C1Size arrangeSize)
        {
            
        }

        internal override void EndDraw()
        {
            
        }

        public override void Dispose()
        {

        }
    }
}
