/*
 * Draws lines, shapes, pie and donut segments, images and text into whatever UIKit graphics
 * context is current when each method runs, so the engine keeps no canvas of its own. Setter
 * methods store stroke, fill, thickness, dash pattern and font in fields, and each draw call
 * copies them into the context before drawing. Each draw method that applies a dash pattern clears
 * it again afterwards. SetClipRect/ClearClipRect and RotateCanvas/ResetRotateCanvas save and
 * restore the context's graphics state, so these calls must be made in balanced, nested pairs. The
 * font is rescaled by the user's preferred content size category.
 */
using System;
using System.Linq;
using C1.iOS.Core;
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.Core
{
    internal class RenderEngine : RenderHelper, IRenderEngine
    {
        #region fields
        
        /// <summary>
        /// Used when SetFont gets null; its point size is also the base for the scaled default
        /// font.
        /// </summary>
        static readonly UIFont DefaultFont = UIFont.FromName("HelveticaNeue", 12);
        static readonly UIColor DefaultStroke = UIColor.Black;
        static readonly UIColor DefaultFill = UIColor.Clear;
        const float DefaultOpacity = 1f;
        const double DefaultThickness = 1;
        /// <summary>
        /// The font as passed to SetFont, before scaling by the content size category.
        /// </summary>
        UIFont nominalFont;
        double fontSize;
        string fontFamily;
        /// <summary>
        /// The scaled font that MeasureString and the text drawing methods use.
        /// </summary>
        UIFont font;
        /// <summary>
        /// Dash lengths passed to SetLineDash; null draws solid lines.
        /// </summary>
        double[] strokePattern;

        // common properties: stroke, fill, thickness, opacity
        protected float opacity = DefaultOpacity;
        protected double thickness = DefaultThickness;
        protected UIColor stroke = DefaultStroke;
        protected UIColor fill = DefaultFill;
        #endregion

        #region object model

        public RenderEngine()
        {
        }

        public void SetStroke(object brush)
        {
            // An int is read as a packed ARGB color; any other value is cast to UIColor, and null
            // falls through to the default stroke.
            var c = brush is int ? ColorEx.FromArgb((int)brush) : (UIColor)brush;
            SetStroke(c);
        }

        public void SetStroke(UIColor stroke)
        {
            this.stroke = stroke ?? DefaultStroke;
        }

        public void SetStrokeThickness(double thickness)
        {
            // NaN restores the default thickness of 1.
            this.thickness = double.IsNaN(thickness) ? DefaultThickness : thickness;
        }

        public void SetStrokePattern(double[] pattern)
        {
            this.strokePattern = pattern;
        }

        public void SetFill(object brush)
        {
            // Same int-or-UIColor handling as SetStroke; a null brush gives the clear default
            // fill.
            var c = brush is int ? ColorEx.FromArgb((int)brush) : (UIColor)brush;
            SetFill(c);
        }

        public void SetFill(UIColor fill)
        {
            this.fill = fill ?? DefaultFill;
        }

        /// <summary>
        /// Returns a copy of the brush with its alpha replaced and leaves the engine's own opacity
        /// untouched. An int ARGB brush goes through UIColor and comes back as an int; other brush
        /// types come back unchanged.
        /// </summary>
        public object SetOpacity(object brush, double opacity)
        {
            var c = brush as UIColor;
            if (c != null)
            {
                brush = ((UIColor)c).ColorWithAlpha((nfloat)opacity);
            }
            else if (brush is int)
            {
                brush = ColorEx.ToArgb(ColorEx.FromArgb((int)brush).ColorWithAlpha((nfloat)opacity));
            }
            return brush;
        }

        public void SetFont(C1Font font)
        {
            // A null C1Font leaves the current font as it is, unlike SetFont(UIFont), which falls
            // back to the default font.
            if (font != null)
            {
                SetFont(font.GetUIFont());
            }
        }

        public void SetFont(UIFont font)
        {
            // The size factor depends on this category. Example: a 12-point font becomes 12.6
            // points at ExtraLarge and 24 points at AccessibilityExtraExtraLarge.
            string cat = (string)UIApplication.SharedApplication.PreferredContentSizeCategory;
            nominalFont = font ?? DefaultFont;
            var s = (font != null ? font.PointSize : DefaultFont.PointSize);

            // Only one branch below can match a given category; a category not listed leaves the
            // size unchanged, and Large multiplies by 1.
            if (cat.Contains("Accessibility"))
            {
                if (cat.Equals(UIContentSizeCategory.AccessibilityMedium))
                {
                    s = (float)s * 1.1f;
                }
                if (cat.Equals(UIContentSizeCategory.AccessibilityLarge))
                {
                    s = (float)s * 1.2f;
                }
                if (cat.Equals(UIContentSizeCategory.AccessibilityExtraLarge))
                {
                    s = (float)s * 1.5f;
                }
                if (cat.Equals(UIContentSizeCategory.AccessibilityExtraExtraLarge))
                {
                    s = (float)s * 2.0f;
                }
                if (cat.Equals(UIContentSizeCategory.AccessibilityExtraExtraExtraLarge))
                {
                    s = (float)s * 3.0f;
                }
            }
            else
            {
                if (cat.Equals(UIContentSizeCategory.ExtraSmall))
                {
                    s = (float)s * 0.7f;
                }
                if (cat.Equals(UIContentSizeCategory.Small))
                {
                    s = (float)s * 0.75f;
                }
                if (cat.Equals(UIContentSizeCategory.Medium))
                {
                    s = (float)s * 0.8f;
                }
                if (cat.Equals(UIContentSizeCategory.Large))
                {
                    s = (float)s * 1f;
                }
                if (cat.Equals(UIContentSizeCategory.ExtraLarge))
                {
                    s = (float)s * 1.05f;
                }
                if (cat.Equals(UIContentSizeCategory.ExtraExtraLarge))
                {
                    s = (float)s * 1.1f;
                }
                if (cat.Equals(UIContentSizeCategory.ExtraExtraExtraLarge))
                {
                    s = (float)s * 1.2f;
                }
            }
            // The scaled size goes to the passed font, or to the default font when none was given,
            // and fontSize records it.
            font = font != null ? font.WithSize(s) : null;
            fontSize = (double)s;
            fontFamily = font != null ? font.FamilyName : DefaultFont.FamilyName;
            this.font = font ?? DefaultFont.WithSize(s);
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            // The context is fetched on every call, so drawing works only while a UIKit graphics
            // context is current, for example inside a view's draw pass.
            var dc = UIGraphics.GetCurrentContext();
            dc.SetAlpha(opacity);
            dc.SetStrokeColor(stroke.CGColor);
            dc.SetLineWidth((float)thickness);
            if (strokePattern != null)
            {
                // The pattern starts at phase 0, so each line begins with a dash.
                dc.SetLineDash((nfloat)0, strokePattern.Select(i => (nfloat)i).ToArray());
            }
            dc.MoveTo((float)x1, (float)y1);
            dc.AddLineToPoint((float)x2, (float)y2);
            dc.StrokePath();
            // The dash pattern is part of the context state, so it is cleared here to keep it from
            // affecting later drawing.
            dc.SetLineDash((nfloat)0, null);
        }

        public void DrawLines(double[] xs, double[] ys)
        {
            // Only as many points as the shorter array holds are used; fewer than two points draws
            // nothing.
            var n = xs.Length < ys.Length ? xs.Length : ys.Length;
            if (n > 1)
            {
                var dc = UIGraphics.GetCurrentContext();
                dc.SetAlpha(opacity);
                dc.SetStrokeColor(stroke.CGColor);
                dc.SetLineWidth((float)thickness);
                // Round joins smooth the corners where segments of the polyline meet.
                dc.SetLineJoin(CGLineJoin.Round);
                if (strokePattern != null)
                {
                    dc.SetLineDash((nfloat)0, strokePattern.Select(i => (nfloat)i).ToArray());
                }
                dc.MoveTo((float)xs[0], (float)ys[0]);
                for (var i = 1; i < n; i++)
                {
                    dc.AddLineToPoint((float)xs[i], (float)ys[i]);
                }
                dc.StrokePath();
                dc.SetLineDash((nfloat)0, null);
            }
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            var dc = UIGraphics.GetCurrentContext();
            var rect = new CGRect(x, y, w, h);
            dc.SetAlpha(opacity);
            dc.SetFillColor(fill.CGColor);
            dc.SetStrokeColor(stroke.CGColor);
            dc.SetLineWidth((float)thickness);
            if (strokePattern != null)
            {
                dc.SetLineDash((nfloat)0, strokePattern.Select(i => (nfloat)i).ToArray());
            }
            // Filling first and stroking second keeps the outline on top; with the default clear
            // fill only the outline shows.
            dc.FillRect(rect);
            dc.StrokeRect(rect);
            dc.SetLineDash((nfloat)0, null);
        }

        public void DrawPolygon(double[] xs, double[] ys)
        {
            // As in DrawLines, the shorter array sets the point count and fewer than two points
            // draws nothing.
            var n = xs.Length < ys.Length ? xs.Length : ys.Length;
            if (n > 1)
            {
                var dc = UIGraphics.GetCurrentContext();
                dc.SetAlpha(opacity);
                dc.SetStrokeColor(stroke.CGColor);
                dc.SetFillColor(fill.CGColor);
                dc.SetLineWidth((float)thickness);
                if (strokePattern != null)
                {
                    dc.SetLineDash((nfloat)0, strokePattern.Select(i => (nfloat)i).ToArray());
                }
                dc.MoveTo((float)xs[0], (float)ys[0]);
                for (var i = 1; i < n; i++)
                {
                    dc.AddLineToPoint((float)xs[i], (float)ys[i]);
                }
                // The fill and the stroke are drawn together from the same path, with the outline
                // on top of the fill.
                dc.DrawPath(CGPathDrawingMode.FillStroke);
                dc.SetLineDash((nfloat)0, null);
            }
        }

        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var dc = UIGraphics.GetCurrentContext();
            // The center and radii become a bounding box. Example: cx 50, cy 40, rx 10, ry 5 gives
            // the rectangle (40, 35, 20, 10).
            var x = cx - rx;
            var y = cy - ry;
            var w = rx * 2;
            var h = ry * 2;
            var rect = new CGRect(x, y, w, h);
            dc.SetAlpha(opacity);
            dc.SetFillColor(fill.CGColor);
            dc.SetStrokeColor(stroke.CGColor);
            dc.SetLineWidth((float)thickness);
            if (strokePattern != null)
            {
                dc.SetLineDash((nfloat)0, strokePattern.Select(i => (nfloat)i).ToArray());
            }
            dc.FillEllipseInRect(rect);
            dc.StrokeEllipseInRect(rect);
            dc.SetLineDash((nfloat)0, null);
        }

        public void DrawImage(object source, double x, double y, double w, double h)
        {
            // Sources that are not UIImage are ignored; the image is scaled to fill the given
            // rectangle.
            var img = source as UIImage;
            if (img != null)
            {
                img.Draw(new CGRect(x, y, w, h));
            }
        }

        public CGSize MeasureString(string s)
        {
            var size = new CGSize(0, 0);
            // Null or empty text measures as zero by zero; otherwise the scaled font is used, so
            // sizes match DrawString.
            if (s != null && s.Length > 0)
            {
                // measure the string using the specified font family, size and style
                var sfAttr = new NSMutableDictionary();
                if (font != null)
                {
                    sfAttr[UIStringAttributeKey.Font] = font;
                }
                size = new NSString(s).GetSizeUsingAttributes(new UIStringAttributes(sfAttr));
            }

            return size;
        }

        public void DrawString(string s, CGPoint pos)
        {
            UIGraphics.GetCurrentContext().SetAlpha(opacity);
            var sfAttr = new NSMutableDictionary();
            // Text is colored with the fill color, not the stroke.
            sfAttr[UIStringAttributeKey.ForegroundColor] = this.fill;
            if (font != null)
            {
                sfAttr[UIStringAttributeKey.Font] = font;
            }
            NSString str = new NSString(s);
            CGPoint point = new CGPoint(pos.X, pos.Y);
            str.WeakDrawString(point, new NSDictionary(sfAttr));
        }

        /// <summary>
        /// angle is in degrees and turns the text about center; saving and restoring the state
        /// keeps the rotation from affecting later drawing.
        /// </summary>
        public void DrawStringRotated(string s, CGPoint pos, CGPoint center, double angle)
        {
            var dc = UIGraphics.GetCurrentContext();
            dc.SaveState();
            dc.TranslateCTM(center.X, center.Y);
            dc.RotateCTM((nfloat)(angle * Math.PI / 180));
            dc.TranslateCTM(-center.X, -center.Y);
            dc.SetAlpha(opacity);
            var attr = new UIStringAttributes()
            {
                ForegroundColor = fill,
                Font = font
            };
            var str = new NSAttributedString(s, attr);
            str.DrawString(pos);
            dc.RestoreState();
        }

        /// <summary>
        /// Rotates everything drawn afterwards by angle degrees about the point; the saved state
        /// stays on the stack until ResetRotateCanvas restores it.
        /// </summary>
        public void RotateCanvas(float centerX, float centerY, float angle)
        {
            var dc = UIGraphics.GetCurrentContext();
            dc.SaveState();
            dc.TranslateCTM(centerX, centerY);
            dc.RotateCTM((nfloat)(angle * Math.PI / 180));
            dc.TranslateCTM(-centerX, -centerY);
        }

        /// <summary>
        /// Pops the most recent saved state, so it must match the last RotateCanvas, or
        /// SetClipRect, still open.
        /// </summary>
        public void ResetRotateCanvas()
        {
            var dc = UIGraphics.GetCurrentContext();
            dc.RestoreState();
        }

        /// <summary>
        /// Passing null restores the state saved by the last SetClipRect, which removes that clip.
        /// </summary>
        public void SetClipRect(CGRect? rect)
        {
            if (rect.HasValue)
            {
                var dc = UIGraphics.GetCurrentContext();
                dc.SaveState();
                dc.ClipToRect((CGRect)rect);
            }
            else
            {
                ClearClipRect();
            }
        }

        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            var path = new CGPath();
            var trans = CGAffineTransform.MakeTranslation(0, 0);
            // A sweep of 2π or more draws a full circle through DrawEllipse.
            if (sweep >= Math.PI * 2) // ellipse
            {
                DrawEllipse(cx, cy, radius, radius);
                path.AddEllipseInRect(trans, new CGRect(cx - radius, cy - radius, radius * 2, radius * 2));
            }
            else
            {
                // ptMove is the point at angle + π on the circle, which is where the arc starts.
                // Example: angle 0, radius 10, center (50, 50) gives (40, 50), and the arc starts
                // at angle −π, also (40, 50).
                var ptMove = new CGPoint(cx, cy);
                ptMove.X -= (nfloat)(radius * Math.Cos(angle));
                ptMove.Y -= (nfloat)(radius * Math.Sin(angle));
                var dc = UIGraphics.GetCurrentContext();
                dc.SetFillColor(fill.CGColor);
                dc.SetStrokeColor(stroke.CGColor);
                dc.SetLineWidth((float)thickness);
                dc.SetLineJoin(CGLineJoin.Round);
                if (strokePattern != null)
                {
                    dc.SetLineDash((nfloat)0, strokePattern.Select(i => (nfloat)i).ToArray());
                }

                // Both arc angles are shifted by −π to match ptMove; the path then runs to the
                // center and back to the arc's start to close the wedge.
                path.AddArc(trans, (float)cx, (float)cy, (float)radius, (float)(angle - Math.PI),
                    (float)(angle + sweep - Math.PI), false);
                path.AddLineToPoint(trans, (float)cx, (float)cy);
                path.AddLineToPoint(trans, (float)ptMove.X, (float)ptMove.Y);
                dc.AddPath(path);
                dc.DrawPath(CGPathDrawingMode.FillStroke);
                dc.SetLineDash((nfloat)0, null);
            }


        }

        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            var path = new CGPath();
            var trans = CGAffineTransform.MakeTranslation(0, 0);
            var ptMove = new CGPoint(cx, cy);
            // As in DrawPieSegment, ptMove is the start of the outer arc at angle − π.
            ptMove.X -= (nfloat)(radius * Math.Cos(angle));
            ptMove.Y -= (nfloat)(radius * Math.Sin(angle));
            var dc = UIGraphics.GetCurrentContext();
            dc.SetFillColor(fill.CGColor);
            dc.SetStrokeColor(stroke.CGColor);
            dc.SetLineWidth((float)thickness);
            if (strokePattern != null)
            {
                dc.SetLineDash((nfloat)0, strokePattern.Select(i => (nfloat)i).ToArray());
            }
            var a = angle + sweep;
            // The outer arc runs from start to end. CGPath adds a straight line from there to the
            // inner arc's start, and the inner arc runs backwards to the start angle. The final
            // line back to ptMove closes the ring segment.
            path.AddArc(trans, (nfloat)cx, (nfloat)cy, (nfloat)radius, (nfloat)(angle - Math.PI), (nfloat)(a - Math.PI),
                false);
            path.AddArc(trans, (nfloat)cx, (nfloat)cy, (nfloat)innerRadius, (nfloat)(a - Math.PI),
                (nfloat)(angle - Math.PI), true);
            path.AddLineToPoint(trans, (float)ptMove.X, (float)ptMove.Y);
            dc.AddPath(path);
            dc.DrawPath(CGPathDrawingMode.FillStroke);
            dc.SetLineDash((nfloat)0, null);
        }

        /// <summary>
        /// Restores the last saved graphics state, so it undoes only a SetClipRect that has not
        /// been closed yet.
        /// </summary>
        public void ClearClipRect()
        {
            var dc = UIGraphics.GetCurrentContext();
            dc.RestoreState();
        }

        internal UIColor GetFill()
        {
            return fill;
        }
        #endregion
        #region RenderHelper overrides

        /// <summary>
        /// Nothing to set up, because every draw method uses the current UIKit context.
        /// </summary>
        internal override void SetCanvas(UIView canvas)
        {
        }

        internal override void BeginDraw(bool redrawAll, UIColor brush, CGSize arrangeSize)
        {
        }

        internal override void EndDraw()
        {
        }

        public override void Dispose()
        {
        }

        #endregion
    }
}
