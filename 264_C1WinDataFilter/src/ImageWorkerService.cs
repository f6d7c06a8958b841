/*
 * Draws and caches the small bitmaps used by the data filter UI: check boxes, radio buttons,
 * expand/collapse boxes, spin arrows, the clear/add/remove/drag buttons and the condition operator
 * icons. GetImage is the public entry point. It first looks in the _glyphs list for an entry with
 * the same glyph, three colors and size. Otherwise it builds a ColoredGlyph, passes it to a Render
 * method chosen by the glyph, and appends it to the list. Most glyphs are drawn with GDI+ on a
 * 32-bit premultiplied bitmap whose pixel dimensions go through HDPIService scaling. Operator
 * icons are instead loaded from embedded PNG resources and recolored by GetColoredImage. The
 * service owns every cached image and frees them all in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using C1.Win.DataFilter.Util;

namespace C1.Win.DataFilter
{
    class ImageWorkerService : IDisposable
    {
        /// <summary>
        /// Cache of every ColoredGlyph built so far. It is searched linearly and nothing is removed
        /// until Dispose, so it grows by one entry for each distinct combination of glyph, colors
        /// and size that is requested.
        /// </summary>
        private readonly List<ColoredGlyph> _glyphs = new List<ColoredGlyph>();

        #region ** IDisposable

        public void Dispose()
        {
            // Disposes every cached image and empties the list. Images handed out earlier by
            // GetImage are these same instances, so they become unusable after this call.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The cache is only touched on an explicit Dispose; there is no finalizer path that
            // frees the GDI+ images.
            if (disposing && _glyphs != null)
            {
                foreach (var coloredGlyph in _glyphs)
                {
                    coloredGlyph.Dispose();
                }
                _glyphs.Clear();
            }
        }

        #endregion

        #region ** Colored Glyph

        /// <summary>
        /// One cache entry: the key (glyph, three colors, size) together with the bitmap rendered
        /// for that key. The entry owns the Image.
        /// </summary>
        private class ColoredGlyph : IDisposable
        {
            public Glyphs Glyph { get; set; }
            public Image Image { get; set; }
            public Color BackColor { get; set; }
            public Color BorderColor { get; set; }
            public Color InternalColor { get; set; }

            public GlyphSize GlyphSize { get; set; }

            public int[] GetGlyphSize()
            {
                switch (Glyph)
                {
                    case Glyphs.Expanded:
                    case Glyphs.ExpandedHot:
                    case Glyphs.ExpandedPressed:
                    case Glyphs.Collapsed:
                    case Glyphs.CollapsedHot:
                    case Glyphs.CollapsedPressed:

                        // The box edge length comes from DataFilterConst for the requested size;
                        // only the three inner-line values are fixed here.
                        int size = DataFilterConst.GetFilterCaptionGlyphSize(GlyphSize);
                        switch (GlyphSize)
                        {
                            case GlyphSize.Small:
                                return new int[] { size, 1, 2, 6 };
                            case GlyphSize.Medium:
                                return new int[] {size, 2, 3, 11};
                            case GlyphSize.Large:
                                return new int[] { size, 2, 4, 16 };
                        }
                        break;
                }
                return null;
            }

            #region ** IDisposable

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Clearing the reference after disposing means a second Dispose call does
                    // nothing.
                    this.Image?.Dispose();
                    this.Image = null;
                }
            }

            #endregion
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the cached image for this exact combination of glyph, colors and size, or
        /// renders and caches a new one. The same Image instance is returned to every matching
        /// caller, and the service keeps ownership of it, so callers must not dispose it. A glyph
        /// value that no case handles leaves Image null, and that null-image entry is still cached
        /// and returned as null on every later request.
        /// </summary>
        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color internalColor, GlyphSize iconSize)
        {
            // All five key fields must match. Two requests that differ only in, for example,
            // BorderColor get separate bitmaps.
            var coloredGlyph = _glyphs.FirstOrDefault(x => 
                                                x.Glyph == glyph &&
                                                x.BackColor == backColor &&
                                                x.BorderColor == borderColor &&
                                                x.InternalColor == internalColor &&
                                                x.GlyphSize == iconSize);
            if (coloredGlyph != null)
            {
                return coloredGlyph.Image;
            }

            // The new entry is not yet in _glyphs while it renders. GetImageFromFile relies on
            // this so that its lookup finds only earlier entries.
            coloredGlyph = new ColoredGlyph
            {
                Glyph = glyph,
                BackColor = backColor,
                BorderColor = borderColor,
                InternalColor = internalColor,
                GlyphSize = iconSize
            };

            // Hot, pressed and disabled variants share one renderer. They differ only through the
            // colors the caller passes in, and Glyph is still part of the cache key, so each
            // variant gets its own entry.
            switch (glyph)
            {
                case Glyphs.CheckBoxChecked:
                case Glyphs.CheckBoxCheckedHot:
                case Glyphs.CheckBoxCheckedPressed:
                case Glyphs.CheckBoxCheckedDisabled:
                    RenderCheckBoxChecked(coloredGlyph);
                    break;
                case Glyphs.CheckBoxIndeterminate:
                case Glyphs.CheckBoxIndeterminateHot:
                case Glyphs.CheckBoxIndeterminatePressed:
                case Glyphs.CheckBoxIndeterminateDisabled:
                    RenderCheckBoxIndeterminate(coloredGlyph);
                    break;
                case Glyphs.CheckBoxUnchecked:
                case Glyphs.CheckBoxUncheckedHot:
                case Glyphs.CheckBoxUncheckedPressed:
                case Glyphs.CheckBoxUncheckedDisabled:
                    RenderCheckBoxUnchecked(coloredGlyph);
                    break;
                case Glyphs.Collapsed:
                case Glyphs.CollapsedHot:
                case Glyphs.CollapsedPressed:
                    RenderCollapsed(coloredGlyph);
                    break;
                case Glyphs.Expanded:
                case Glyphs.ExpandedHot:
                case Glyphs.ExpandedPressed:
                    RenderExpanded(coloredGlyph);
                    break;
                case Glyphs.RadioChecked:
                case Glyphs.RadioCheckedHot:
                case Glyphs.RadioCheckedPressed:
                case Glyphs.RadioCheckedDisabled:
                    RenderRadioChecked(coloredGlyph);
                    break;
                case Glyphs.RadioUnchecked:
                case Glyphs.RadioUncheckedHot:
                case Glyphs.RadioUncheckedPressed:
                case Glyphs.RadioUncheckedDisabled:
                    RenderRadioUnchecked(coloredGlyph);
                    break;
                case Glyphs.SpinArrowUp:
                    RenderSpinArrowUp(coloredGlyph);
                    break;
                case Glyphs.SpinArrowDown:
                    RenderSpinArrowDown(coloredGlyph);
                    break;
                case Glyphs.ClearFilter:
                    RenderClearFilter(coloredGlyph);
                    break;
                case Glyphs.RemoveExpression:
                    RenderRemoveExpression(coloredGlyph);
                    break;
                case Glyphs.DragExpression:
                    RenderDragExpression(coloredGlyph);
                    break;
                case Glyphs.AddExpression:
                    RenderAddExpression(coloredGlyph);
                    break;
                case Glyphs.Equal:
                case Glyphs.NotEqual:
                case Glyphs.GreaterThan:
                case Glyphs.GreaterThanOrEqual:
                case Glyphs.LessThan:
                case Glyphs.LessThanOrEqual:
                case Glyphs.EqualText:
                case Glyphs.NotEqualText:
                case Glyphs.Contains:
                case Glyphs.StartsWith:
                case Glyphs.EndsWith:
                case Glyphs.IsOneOf:
                    // The enum name doubles as the resource file stem. Glyphs.Contains loads the
                    // embedded resource whose name ends in ".Contains.png".
                    GetImageFromFile(coloredGlyph.Glyph.ToString(), coloredGlyph);
                    break;
            }

            if (coloredGlyph != null)
            {
                _glyphs.Add(coloredGlyph);
            }

            return coloredGlyph?.Image;
        }

        #endregion

        #region ** render

        /// <summary>
        /// Draws a 13-unit square filled with BackColor and outlined in BorderColor.
        /// </summary>
        private static void RenderCheckBoxUnchecked(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(6 + 7);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                using (var backBrush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(backBrush, 0, 0, bmp.Width, bmp.Height);
                }
                int thickness = HDPIService.Scale(1);
                using (var pen = new Pen(coloredGlyph.BorderColor, thickness))
                {
                    // GDI+ DrawRectangle covers width+1 pixels, so subtracting the pen thickness
                    // keeps the right and bottom edges inside the bitmap. With a thickness of 1 on
                    // a 13-pixel bitmap, the outline runs from 0 to 12.
                    g.DrawRectangle(pen, 0, 0, bmp.Width - thickness, bmp.Height - thickness);
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Same box as the unchecked check box, plus a filled InternalColor square in the center.
        /// </summary>
        private static void RenderCheckBoxIndeterminate(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(6 + 7);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                using (var backBrush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(backBrush, 0, 0, bmp.Width, bmp.Height);
                }
                int thickness = HDPIService.Scale(1);
                using (var pen = new Pen(coloredGlyph.BorderColor, thickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - thickness, bmp.Height - thickness);
                }
                using (var brush = new SolidBrush(coloredGlyph.InternalColor))
                {
                    int glyphSize = HDPIService.Scale(5);
                    // Centers the inner square using integer halves. With size 13 and glyphSize 5,
                    // pos = 6 - 2 = 4, so the square covers pixels 4 to 8 and leaves 4 pixels on
                    // each side.
                    int pos = size / 2 - glyphSize / 2;
                    g.FillRectangle(brush, pos, pos, glyphSize, glyphSize);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Same box as the unchecked check box, plus an anti-aliased check mark drawn in
        /// InternalColor.
        /// </summary>
        private static void RenderCheckBoxChecked(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(6 + 7);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                using (var backBrush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(backBrush, 0, 0, bmp.Width, bmp.Height);
                }
                int thickness = HDPIService.Scale(1);
                using (var pen = new Pen(coloredGlyph.BorderColor, thickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - thickness, bmp.Height - thickness);
                }
                // The smoothing is set only after the box is drawn, so the box edges stay crisp
                // while the check mark stroke is anti-aliased.
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The check mark pen is 1 pixel wide and is not scaled, while its three points
                // (2,6), (5,9) and (10,3) are.
                using (var pen = new Pen(coloredGlyph.InternalColor, 1))
                {
                    Point[] points =
                    {
                        new Point(HDPIService.Scale(2), HDPIService.Scale(6)),
                        new Point(HDPIService.Scale(5), HDPIService.Scale(9)),
                        new Point(HDPIService.Scale(10),HDPIService.Scale(3))
                    };
                    g.DrawLines(pen, points);
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a 12-unit circle filled with BackColor and outlined in BorderColor. The corners
        /// outside the circle stay transparent.
        /// </summary>
        private static void RenderRadioUnchecked(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(6 + 6);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                var thick = HDPIService.Scale(1);
                using (var brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    // The ellipse is one pen width smaller than the bitmap so that the outline
                    // stroke is not clipped on the right and bottom.
                    g.FillEllipse(brush, 0, 0, bmp.Width - thick, bmp.Height - thick);
                }

                using (var pen = new Pen(coloredGlyph.BorderColor, thick))
                {
                    g.DrawEllipse(pen, 0, 0, bmp.Width - thick, bmp.Height - thick);
                }
            }

            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Same circle as the unchecked radio button, plus a filled InternalColor dot.
        /// </summary>
        private static void RenderRadioChecked(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(6 + 6);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                var thick = HDPIService.Scale(1);
                using (var brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillEllipse(brush, 0, 0, bmp.Width - thick, bmp.Height - thick);
                }
                using (var pen = new Pen(coloredGlyph.BorderColor, thick))
                {
                    g.DrawEllipse(pen, 0, 0, bmp.Width - thick, bmp.Height - thick);
                }

                using (var brush = new SolidBrush(coloredGlyph.InternalColor))
                {
                    int glyphSize = HDPIService.Scale(5);
                    // The extra Scale(1) shift matches the outer circle, which is itself one unit
                    // smaller than the bitmap. With size 12 and glyphSize 5, pos = 6 - 2 - 1 = 3,
                    // so the dot spans 3 to 8 and shares the outer circle's center at 5.5.
                    int pos = size / 2 - glyphSize / 2 - HDPIService.Scale(1);
                    g.FillEllipse(brush, pos, pos, glyphSize, glyphSize);
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a square box with a horizontal InternalColor bar, a minus sign. Its size,
        /// thickness and extent come from GetGlyphSize.
        /// </summary>
        private static void RenderExpanded(ColoredGlyph coloredGlyph)
        {
            var glyphSize = coloredGlyph.GetGlyphSize();
            int size = HDPIService.Scale(glyphSize[0]);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                using (var backBrush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(backBrush, 0, 0, bmp.Width, bmp.Height);
                }
                int tickness = HDPIService.Scale(1);
                using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - tickness, bmp.Height - tickness);
                }

                int glyphTickness = HDPIService.Scale(glyphSize[1]);
                int halfSize = size / 2;
                using (var glyphPen = new Pen(coloredGlyph.InternalColor, glyphTickness))
                {
                    // The bar is drawn at the vertical center (halfSize) from Scale(start) to
                    // Scale(end). For Small, that is a 1-unit bar from 2 to 6.
                    g.DrawLine(glyphPen, HDPIService.Scale(glyphSize[2]), halfSize, HDPIService.Scale(glyphSize[3]), halfSize);
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Same box as RenderExpanded, but with both a horizontal and a vertical bar, forming a
        /// plus sign.
        /// </summary>
        private static void RenderCollapsed(ColoredGlyph coloredGlyph)
        {
            var glyphSize = coloredGlyph.GetGlyphSize();
            int size = HDPIService.Scale(glyphSize[0]);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            using (var g = Graphics.FromImage(bmp))
            {
                using (var backBrush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(backBrush, 0, 0, bmp.Width, bmp.Height);
                }
                int tickness = HDPIService.Scale(1);
                using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - tickness, bmp.Height - tickness);
                }

                int glyphTickness = HDPIService.Scale(glyphSize[1]);
                int halfSize = size / 2;
                using (var glyphPen = new Pen(coloredGlyph.InternalColor, glyphTickness))
                {
                    g.DrawLine(glyphPen, HDPIService.Scale(glyphSize[2]), halfSize, HDPIService.Scale(glyphSize[3]), halfSize);
                    // The vertical bar mirrors the horizontal one by swapping x and y, so both
                    // bars cross at (halfSize, halfSize).
                    g.DrawLine(glyphPen, halfSize, HDPIService.Scale(glyphSize[2]), halfSize, HDPIService.Scale(glyphSize[3]));
                }
            }
            coloredGlyph.Image = bmp;
        }

        private static void RenderSpinArrowDown(ColoredGlyph coloredGlyph)
        {
            // Reuses the up-arrow bitmap. Rotate180FlipX amounts to a vertical flip, which moves
            // the apex to the bottom edge and the base to the top.
            RenderSpinArrowUp(coloredGlyph);
            coloredGlyph.Image.RotateFlip(RotateFlipType.Rotate180FlipX);
        }

        private static void RenderSpinArrowUp(ColoredGlyph coloredGlyph)
        {
            // The arrow is a filled triangle 8 units wide and 4 tall. It has no background or
            // border, so everything outside the triangle stays transparent.
            var bmpSize = HDPIService.ScaleSize(new Size(8, 4));

            var bmp = new Bitmap(bmpSize.Width, bmpSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = SmoothingMode.HighQuality;
                using (var brush = new SolidBrush(coloredGlyph.InternalColor))
                {
                    // The base spans the full bottom edge and the apex sits at the top center.
                    // With an 8x4 bitmap, the points are (0,4), (8,4) and (4,0).
                    var p1 = new Point(0, bmp.Height);
                    var p2 = new Point(bmp.Width, bmp.Height);
                    var p3 = new Point(bmp.Width / 2, 0);
                    g.FillPolygon(brush, new[] { p1, p2, p3 });
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a funnel outline in BorderColor on a transparent 13-unit square, with an
        /// InternalColor cross over its lower right corner.
        /// </summary>
        private static void RenderClearFilter(ColoredGlyph coloredGlyph)
        {
            var bmpSize = HDPIService.ScaleSize(new Size(8 + 5, 8 + 5));

            var bmp = new Bitmap(bmpSize.Width, bmpSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = SmoothingMode.HighQuality;
                // The outline pen uses the default 1-pixel width and is not scaled, while the
                // points are.
                using (var pen = new Pen(coloredGlyph.BorderColor))
                {
                    var p1 = new Point(0, 0);
                    var p2 = new Point(HDPIService.Scale(10), 0);
                    var p3 = new Point(HDPIService.Scale(10), HDPIService.Scale(1));
                    var p4 = new Point(HDPIService.Scale(7), HDPIService.Scale(4));
                    g.DrawLine(pen, p1, p2);
                    g.DrawLine(pen, p2, p3);
                    g.DrawLine(pen, p3, p4);

                    //down line
                    var p7 = new Point(HDPIService.Scale(4), HDPIService.Scale(10));
                    var p8 = new Point(HDPIService.Scale(5), HDPIService.Scale(10));
                    g.DrawLine(pen, p7, p8);

                    //left line
                    var p5 = new Point(HDPIService.Scale(4), HDPIService.Scale(5));
                    var p6 = new Point(0, HDPIService.Scale(1));
                    g.DrawLine(pen, p5, p7);
                    g.DrawLine(pen, p6, p5);
                    // Together these segments close the funnel outline: top edge, right lip, right
                    // slope, the bottom stub from (4,10) to (5,10), left slope and left lip.
                    g.DrawLine(pen, p1, p6); //left-top line
                }
                // The cross pen has a fixed width of 1.55 that is not DPI-scaled. The cross covers
                // the square from (6,6) to (12,12).
                using (var pen = new Pen(coloredGlyph.InternalColor, 1.55f))
                {
                    int p1 = HDPIService.Scale(4 + 2);
                    int p2 = HDPIService.Scale(8 + 4);
                    g.DrawLine(pen, p1, p1, p2, p2);
                    g.DrawLine(pen, p1, p2, p2, p1);
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a 15-unit box with a 2-unit InternalColor cross running from (3,3) to (11,11) and
        /// from (11,3) to (3,11).
        /// </summary>
        private static void RenderRemoveExpression(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(13 + 2);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                using (var backBrush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(backBrush, 0, 0, bmp.Width, bmp.Height);
                }
                int thickness = HDPIService.Scale(1);
                using (var pen = new Pen(coloredGlyph.BorderColor, thickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - thickness, bmp.Height - thickness);
                }

                int glyphThickness = HDPIService.Scale(2);
                using (var pen = new Pen(coloredGlyph.InternalColor, glyphThickness))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    g.SmoothingMode = SmoothingMode.HighQuality;

                    int p1 = HDPIService.Scale(3);
                    int p2 = HDPIService.Scale(11);
                    g.DrawLine(pen, p1, p1, p2, p2);
                    g.DrawLine(pen, p2, p1, p1, p2);
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws a 16-unit box with a 2-unit InternalColor plus sign. The bars run from 3 to 13,
        /// centered on 8.
        /// </summary>
        private static void RenderAddExpression(ColoredGlyph coloredGlyph)
        {
            int size = HDPIService.Scale(13 + 3);
            var bmp = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                using (var backBrush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(backBrush, 0, 0, bmp.Width, bmp.Height);
                }
                int thickness = HDPIService.Scale(1);
                using (var pen = new Pen(coloredGlyph.BorderColor, thickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - thickness, bmp.Height - thickness);
                }

                int glyphThickness = HDPIService.Scale(2);
                using (var pen = new Pen(coloredGlyph.InternalColor, glyphThickness))
                {
                    int p1 = HDPIService.Scale(3);
                    int p2 = HDPIService.Scale(8);
                    int p3 = HDPIService.Scale(13);

                    g.DrawLine(pen, p1, p2, p3, p2);
                    g.DrawLine(pen, p2, p1, p2, p3);
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Draws an 11x18 box holding three InternalColor dots stacked vertically, placed at one,
        /// two and three quarters of the height.
        /// </summary>
        private static void RenderDragExpression(ColoredGlyph coloredGlyph)
        {
            int height = HDPIService.Scale(18);
            int width = HDPIService.Scale(11);
            var bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                using (var brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
                }
                int thickness = HDPIService.Scale(1);
                using (var pen = new Pen(coloredGlyph.BorderColor, thickness))
                {
                    g.DrawRectangle(pen, 0, 0, bmp.Width - thickness, bmp.Height - thickness);
                }

                int glyphThickness = HDPIService.Scale(3);
                using (var brush = new SolidBrush(coloredGlyph.InternalColor))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    g.SmoothingMode = SmoothingMode.HighQuality;

                    int half = glyphThickness / 2;
                    // Integer positioning, traced with unscaled values: half = 3/2 = 1, quater =
                    // 18/4 = 4, left = 11/2 - 1 = 4, and the tops come out at 3, 7 and 11. Each
                    // dot is a 3x3 circle.
                    int quater = height / 4;
                    int left = width / 2 - half;
                    int top1 = quater - half;
                    int top2 = 2 * quater - half;
                    int top3 = 3 * quater - half;
                    g.FillEllipse(brush, left, top1, glyphThickness, glyphThickness);
                    g.FillEllipse(brush, left, top2, glyphThickness, glyphThickness);
                    g.FillEllipse(brush, left, top3, glyphThickness, glyphThickness);
                }
            }
            coloredGlyph.Image = bmp;
        }

        /// <summary>
        /// Produces an operator icon in coloredGlyph.InternalColor. If an earlier cache entry
        /// already holds the same glyph in any colors, that image is recolored instead of reloading
        /// the resource. Otherwise the PNG is read from the assembly, recolored, and the loaded
        /// original is disposed. In both cases the result is a new bitmap owned by coloredGlyph.
        /// </summary>
        private void GetImageFromFile(string resourceName, ColoredGlyph coloredGlyph)
        {
            // The match is on Glyph alone, so any earlier entry of this icon serves as the source
            // whatever its colors or size. GetColoredImage replaces only the color channels, so
            // the shape is the same either way.
            var glyph = _glyphs.FirstOrDefault(x =>
                x.Glyph == coloredGlyph.Glyph);
            if (glyph != null)
            {
                coloredGlyph.Image = GetColoredImage(glyph.Image, coloredGlyph.InternalColor);
            }
            else
            {
                using (var image = GetImageFromResource($"{resourceName}.png"))
                {
                    coloredGlyph.Image = GetColoredImage(image, coloredGlyph.InternalColor);
                }
            }
        }

        #endregion

        #region ** get colored images

        /// <summary>
        /// Returns a new 32-bit ARGB bitmap with the same size and alpha as srcImage, but with
        /// every pixel's red, green and blue set to newColor. newColor's own alpha is ignored, so
        /// anti-aliased edges keep the source's transparency. srcImage is not modified, and the
        /// caller owns the result.
        /// </summary>
        private static Image GetColoredImage(Image srcImage, Color newColor)
        {
            int width = srcImage.Width;
            int height = srcImage.Height;
            // The byte count comes from the source's pixel format. The loop below steps 4 bytes
            // per pixel, matching the Format32bppArgb copy.
            int length = width * height * Image.GetPixelFormatSize(srcImage.PixelFormat) / 8;
            byte[] values = new byte[length];
            Bitmap img = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(img))
            {
                // Draw image into this bitmap. Bitmaps are optimized for drawing by themselves ,whereas the original
                // image might have been disposed already.
                g.DrawImage(srcImage, 0, 0, width, height);
            }
            // A 32bpp row is exactly width*4 bytes, so Scan0 holds the whole image as one
            // contiguous block for Marshal.Copy.
            var data = img.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Marshal.Copy(data.Scan0, values, 0, length);
            img.UnlockBits(data);
            img.Dispose();

            // Only the three color bytes are overwritten. Transparent pixels keep alpha 0 and stay
            // invisible, even though their color changes.
            for (int i = 0; i < length; i += 4)
            {
                // index: 0 - blue, 1 - green, 2 - red, 3 - alpha
                values[i] = newColor.B;
                values[i + 1] = newColor.G;
                values[i + 2] = newColor.R;
            }
            // The edited bytes go into a fresh bitmap because the first one was already disposed
            // once the pixels had been read out.
            img = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            data = img.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Marshal.Copy(values, 0, data.Scan0, length);
            img.UnlockBits(data);
            return img;
        }

        /// <summary>
        /// Opens the embedded resource found by GetFullResourceName and decodes it with
        /// Image.FromStream. The caller owns the returned Image.
        /// </summary>
        private static Image GetImageFromResource(string resourceName)
        {
            string resName = GetFullResourceName(resourceName);

            Image result;
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resName))
            {
                result = Image.FromStream(stream);
            }
            return result;
        }

        /// <summary>
        /// Finds the first manifest resource whose name ends with "." followed by resourceName,
        /// ignoring case, and returns its full name. If nothing matches, it returns an empty
        /// string.
        /// </summary>
        private static string GetFullResourceName(string resourceName)
        {
            var asm = Assembly.GetExecutingAssembly();
            // The leading dot makes the match start at a name-segment boundary. For "Equal.png", a
            // resource "X.NotEqual.png" does not match because it ends in "NotEqual.png" and not
            // ".Equal.png", while "X.Equal.png" does match.
            resourceName = "." + resourceName;
            var arr = asm.GetManifestResourceNames();
            var tmp = string.Empty;
            for (int i = 0; i < arr.Length; i++)
            {
                tmp = arr[i];
                if (tmp.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return tmp;
                }
            }

            return String.Empty;
        }
        #endregion
    }
}
