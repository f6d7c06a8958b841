/*
 * Paints the layout through DirectWrite's custom renderer callbacks during C1DXTextLayout.Draw.
 * For each glyph run it looks up the Range registered as its drawing effect and computes the run's
 * box from font metrics and glyph advances. It then rotates the graphics context for rotated or
 * sideways glyphs and paints backgrounds and glyphs in layers. Underline and strikethrough are
 * drawn as lines in the span's fore color. TextLayout and Graphics must be set before drawing
 * starts, since every callback reads them.
 */
using System;
using Windows.Foundation;
using Windows.UI;

using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;

namespace C1.Xaml.Document
{
    partial class C1DXTextLayout
    {
        class TextRenderer : TextRenderer1Base
        {
            /// <summary>
            /// Scoped rotation of the graphics context, used in a using block; Dispose restores the
            /// previous transform.
            /// </summary>
            private struct Transform : IDisposable
            {
                C1.Xaml.Document.Graphics.C1DXGraphics _graphics;
                Matrix3x2 _oldTransform;

                /// <summary>
                /// Degrees for each glyph orientation value, indexed by the enum's integer value.
                /// </summary>
                private static readonly int[] s_Angles = new int[] { 0, 90, 180, 270 };

                public Transform(C1.Xaml.Document.Graphics.C1DXGraphics graphics, GlyphOrientationAngle glyphOrientationAngle, bool isSideways, Point2F rotationPoint)
                {
                    _graphics = graphics;
                    // Sideways glyphs turn a further 90 degrees; for example, orientation value 1
                    // plus sideways gives 180.
                    int angle = s_Angles[(int)glyphOrientationAngle];
                    if (isSideways)
                    {
                        angle += 90;
                    }
                    // With no rotation the transform is left alone, and a null _graphics makes
                    // Dispose do nothing.
                    if (angle == 0)
                    {
                        _graphics = null;
                        _oldTransform = Matrix3x2.Identity;
                    }
                    else
                    {
                        _oldTransform = graphics.Context.Transform;
                        // The rotation about the baseline origin is combined with the current
                        // transform, and the old transform is saved for Dispose.
                        _graphics.Context.Transform = Matrix3x2.Rotation(angle, rotationPoint) * _oldTransform;
                    }
                }

                public void Dispose()
                {
                    if (_graphics != null)
                    {
                        _graphics.Context.Transform = _oldTransform;
                        _graphics = null;
                    }
                }
            }

            /// <summary>
            /// Set by Draw through an object initializer.
            /// </summary>
            public C1DXTextLayout TextLayout;
            public C1.Xaml.Document.Graphics.C1DXGraphics Graphics;

            /// <summary>
            /// Turns an advance width and a cross-axis offset into x and y displacements for a
            /// reading direction. For example, RightToLeft with width 20 and offset 3 gives (-20,
            /// 3), and TopToBottom gives (3, 20).
            /// </summary>
            private void GetOffsets(ReadingDirection readingDirection, double width, double offset, out double offsetX, out double offsetY)
            {
                switch (readingDirection)
                {
                    case ReadingDirection.RightToLeft:
                        offsetX = -width;
                        offsetY = offset;
                        break;
                    case ReadingDirection.TopToBottom:
                        offsetX = offset;
                        offsetY = width;
                        break;
                    case ReadingDirection.BottomToTop:
                        offsetX = -offset;
                        offsetY = -width;
                        break;
                    default:
                        offsetX = width;
                        offsetY = offset;
                        break;
                }
            }

            public override HResult DrawGlyphRun(object clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle glyphOrientationAngle, MeasuringMode measuringMode, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, IntPtr clientDrawingEffectPtr)
            {
                // Empty runs have nothing to paint.
                if (glyphRun.GlyphCount == 0)
                {
                    return HResult.Ok;
                }
                Range range = null;
                // Runs whose effect pointer has no registered Range are not drawn.
                if (clientDrawingEffectPtr != IntPtr.Zero)
                {
                    TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out range);
                }
                if (range == null)
                {
                    return HResult.Ok;
                }
                RectF rect = RectF.Empty;
                {
                    global::C1.Util.DX.DirectWrite.TextRange textRange;
                    // Font metrics for the run's font face are found through the layout's font
                    // collection at the run's text position; both objects are disposed afterwards.
                    using (var fontCollection = TextLayout._textLayout.GetFontCollection(glyphRunDescription.TextPosition, out textRange))
                    {
                        using (var font = fontCollection.GetFontFromFontFace(glyphRun.FontFace))
                        {
                            var fontMetrics = font.Metrics;
                            if (glyphRun.IsSideways)
                            {
                                // A sideways run gets a box centered on the baseline, spanning the
                                // em-scaled ascent plus descent. With FontSize 20, ascent 800,
                                // descent 200 and 1000 units per em, the height is 20, from
                                // baseline-10 to baseline+10.
                                var height = glyphRun.FontSize * (fontMetrics.Ascent + fontMetrics.Descent) / fontMetrics.DesignUnitsPerEm;
                                rect.Top = baselineOriginY - height / 2;
                                rect.Bottom = baselineOriginY + height / 2;
                            }
                            else
                            {
                                // An upright run spans the em-scaled ascent above the baseline and
                                // descent below it; the same numbers give baseline-16 to
                                // baseline+4.
                                rect.Top = baselineOriginY - glyphRun.FontSize * fontMetrics.Ascent / fontMetrics.DesignUnitsPerEm;
                                rect.Bottom = baselineOriginY + glyphRun.FontSize * fontMetrics.Descent / fontMetrics.DesignUnitsPerEm;
                            }
                            rect.Left = baselineOriginX;
                            rect.Right = rect.Left;
                            // The run's width is the sum of its glyph advances, measured from the
                            // baseline origin.
                            for (var i = 0; i < glyphRun.GlyphCount; i++)
                            {
                                rect.Right += glyphRun.Advances[i];
                            }
                            // A right-to-left run (odd bidi level) extends left of the origin.
                            if ((glyphRun.BidiLevel & 1) != 0)
                            {
                                var runWidth = rect.Right - rect.Left;
                                rect.Left -= runWidth;
                                rect.Right -= runWidth;
                            }
                        }
                    }
                }
                // The rotation wraps both the background fills and the glyph drawing, so the box
                // turns with the glyphs.
                using (new Transform(Graphics, glyphOrientationAngle, glyphRun.IsSideways, new Point2F(baselineOriginX, baselineOriginY)))
                {
                    // Paint order is the style back color, or the style brush if that color is
                    // transparent; then highlight back colors; then glyphs in the style fore
                    // color; then glyphs again in each highlight fore color.
                    var backColor = range.Style.BackColor;
                    var r2 = new Rect(rect.X, rect.Y, rect.Width, rect.Height);
                    if (!C1Colors.IsTransparent(backColor))
                    {
                        Graphics.FillRectangle(backColor, r2);
                    }
                    else
                    {
                        var brush = range.Style.Brush;
                        if (brush != null)
                        {
                            Graphics.FillRectangle(brush, r2);
                        }
                    }
                    foreach (var c in range.BackColor)
                    {
                        Graphics.FillRectangle(c, r2);
                    }
                    var foreColor = range.Style.ForeColor;
                    if (C1Colors.IsVisible(foreColor))
                    {
                        // The shared SolidBrush is recolored before every glyph draw, so each
                        // layer uses its own color.
                        Graphics.SolidBrush.SetColor(new ColorF(foreColor));
                        Graphics.Context.DrawGlyphRun(new Point2F(baselineOriginX, baselineOriginY), glyphRun, glyphRunDescription, Graphics.SolidBrush, measuringMode);
                    }
                    foreach (var c in range.ForeColor)
                    {
                        Graphics.SolidBrush.SetColor(new ColorF(c));
                        Graphics.Context.DrawGlyphRun(new Point2F(baselineOriginX, baselineOriginY), glyphRun, glyphRunDescription, Graphics.SolidBrush, measuringMode);
                    }
                }
                return HResult.Ok;
            }

            /// <summary>
            /// Uses the span's style fore color, or black when no Range is registered. A
            /// left-to-right line runs right from the origin and a right-to-left line runs left. A
            /// vertical line runs down at x minus the offset. Nothing is drawn for an invisible
            /// color.
            /// </summary>
            public override HResult DrawUnderline(object clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle glyphOrientationAngle, ref Underline underline, IntPtr clientDrawingEffectPtr)
            {
                Range range = null;
                if (clientDrawingEffectPtr != IntPtr.Zero)
                {
                    TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out range);
                }
                var foreColor = C1Colors.Black;
                if (range != null)
                {
                    foreColor = range.Style.ForeColor;
                }
                if (C1Colors.IsVisible(foreColor))
                {
                    switch (underline.ReadingDirection)
                    {
                        case ReadingDirection.LeftToRight:
                            Graphics.DrawLine(baselineOriginX, baselineOriginY + underline.Offset, baselineOriginX + underline.Width, baselineOriginY + underline.Offset, foreColor, underline.Thickness, LineStyle.Solid);
                            break;
                        case ReadingDirection.RightToLeft:
                            Graphics.DrawLine(baselineOriginX, baselineOriginY + underline.Offset, baselineOriginX - underline.Width, baselineOriginY + underline.Offset, foreColor, underline.Thickness, LineStyle.Solid);
                            break;
                        case ReadingDirection.TopToBottom:
                        case ReadingDirection.BottomToTop:
                            Graphics.DrawLine(baselineOriginX - underline.Offset, baselineOriginY, baselineOriginX - underline.Offset, baselineOriginY + underline.Width, foreColor, underline.Thickness, LineStyle.Solid);
                            break;
                    }
                }
                return HResult.Ok;
            }
            /// <summary>
            /// Follows the same color and direction rules as DrawUnderline, using the
            /// strikethrough's offset, width and thickness.
            /// </summary>
            public override HResult DrawStrikethrough(object clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle glyphOrientationAngle, ref Strikethrough strikethrough, IntPtr clientDrawingEffectPtr)
            {
                Range range = null;
                if (clientDrawingEffectPtr != IntPtr.Zero)
                {
                    TextLayout._drawingEffects.TryGetValue(clientDrawingEffectPtr, out range);
                }
                var foreColor = C1Colors.Black;
                if (range != null)
                {
                    foreColor = range.Style.ForeColor;
                }
                if (C1Colors.IsVisible(foreColor))
                {
                    switch (strikethrough.ReadingDirection)
                    {
                        case ReadingDirection.LeftToRight:
                            Graphics.DrawLine(baselineOriginX, baselineOriginY + strikethrough.Offset, baselineOriginX + strikethrough.Width, baselineOriginY + strikethrough.Offset, foreColor, strikethrough.Thickness, LineStyle.Solid);
                            break;
                        case ReadingDirection.RightToLeft:
                            Graphics.DrawLine(baselineOriginX, baselineOriginY + strikethrough.Offset, baselineOriginX - strikethrough.Width, baselineOriginY + strikethrough.Offset, foreColor, strikethrough.Thickness, LineStyle.Solid);
                            break;
                        case ReadingDirection.TopToBottom:
                        case ReadingDirection.BottomToTop:
                            Graphics.DrawLine(baselineOriginX - strikethrough.Offset, baselineOriginY, baselineOriginX - strikethrough.Offset, baselineOriginY + strikethrough.Width, foreColor, strikethrough.Thickness, LineStyle.Solid);
                            break;
                    }
                }
                return HResult.Ok;
            }

            /// <summary>
            /// Inline objects are not drawn; the renderer reports NotImplemented.
            /// </summary>
            public override HResult DrawInlineObject(object clientDrawingContext, float originX, float originY, GlyphOrientationAngle orientationAngle, InlineObject inlineObject, bool isSideways, bool isRightToLeft, IntPtr clientDrawingEffectPtr)
            {
                return HResult.NotImplemented;
            }

            /// <summary>
            /// One pixel per DIP, so DirectWrite applies no extra scaling.
            /// </summary>
            public override float GetPixelsPerDip(object clientDrawingContext)
            {
                return 1.0f;
            }

            /// <summary>
            /// Reports the context's current transform, including any rotation applied by
            /// Transform.
            /// </summary>
            public override Matrix3x2 GetCurrentTransform(object clientDrawingContext)
            {
                return Graphics.Context.Transform;
            }

        }

    }
}
