/*
 * Draws and caches the small bitmaps used for checkboxes, radio buttons, expand/collapse markers,
 * spin arrows, filter-editor buttons and comparison-operator icons. GetImage looks for a cached
 * entry matching the glyph, its three colors and its size. On a miss it creates a CachedGlyph,
 * picks a drawing routine by glyph kind, and that routine fills in the entry's Image before the
 * entry is stored. Most glyphs are drawn with GDI+ at sizes passed through DpiScaling.Scale.
 * Operator glyphs instead come from embedded PNG resources, recolored so that only their alpha
 * shape is kept. The cache owns every image it hands out and disposes all of them in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Linq;
using C1.Framework;
using C1.Win.DataFilter;

/// <summary>
/// Provides access to <see cref="Image"/> related to <see cref="Glyphs"/> system.
/// </summary>
internal class GlyphCache : IDisposable
{
    #region Construction

    /// <summary>
    /// Every image produced so far, one entry per distinct combination of glyph, colors and size.
    /// Lookups scan the list linearly. Entries are never removed one at a time, so the list grows
    /// with each new combination until Dispose clears it.
    /// </summary>
    private readonly List<CachedGlyph> _coloredGlyphs = new List<CachedGlyph>();

    # region IDispose
    /// <summary>
    /// Releases every cached image. Images already handed to callers are the same instances, so
    /// callers must stop using them after this call.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    /// <summary>
    /// With disposing false nothing is released, because the images are managed objects reached
    /// only through the list.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        // cleanup images
        if (disposing && _coloredGlyphs != null)
        {
            foreach (var item in _coloredGlyphs)
            {
                item.Dispose();
            }
            // Emptying the list keeps later GetImage calls from finding entries whose images are
            // already disposed; they would draw new ones instead.
            _coloredGlyphs.Clear();
        }
    }

    #endregion

    #endregion

    #region Public 

    /// <summary>
    /// Get <see cref="Image"/> from <see cref="Glyphs"/> system.
    /// </summary>
    /// <param name="glyph"><see cref="Glyphs"/> enum value which contain different type of glyphs, 
    /// used for arrange of <see cref="ExpressionDescriptor"/> or for tri state <see cref="CheckBox"/>, etc.</param>
    /// <param name="backColor">Background color of the glyph.</param>
    /// <param name="borderColor">Border color of the glyph.</param>
    /// <param name="internalColor">Color of the glyph's inner mark.</param>
    /// <param name="iconSize">Size of the glyph.</param>
    /// <returns>Returns the cached or newly drawn <see cref="Image"/>.</returns>
    public System.Drawing.Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color internalColor, GlyphSize iconSize)
    {
        // The key is all five values. Color equality in System.Drawing also compares name and
        // known-color state, so Color.Red and Color.FromArgb(255, 0, 0) make separate entries.
        // IconSize is part of the key even for glyphs whose drawing ignores it, so those get
        // identical but separate entries per size.
        var coloredGlyph = _coloredGlyphs.FirstOrDefault(x => x.Glyph == glyph && x.BackColor == backColor && x.BorderColor == borderColor && x.InternalColor == internalColor && x.IconSize == iconSize);
        if (coloredGlyph != null)
        {
            // The same instance is returned on every matching call and stays owned by the cache,
            // so the caller must not dispose it.
            return coloredGlyph.Image;
        }
        else
        {
            // The new entry carries the full request key. The drawing routine chosen below reads
            // its colors and size and sets its Image.
            coloredGlyph = new CachedGlyph { Glyph = glyph, BackColor = backColor, BorderColor = borderColor, InternalColor = internalColor, IconSize = iconSize };
            // custom drawing
            switch (glyph)
            {
                #region Checked-Unchecked-Indetermenote
                // All four states share one drawing. Normal, hot, pressed and disabled differ only
                // through the colors the caller passes in.
                case Glyphs.CheckBoxChecked:
                case Glyphs.CheckBoxCheckedHot:
                case Glyphs.CheckBoxCheckedPressed:
                case Glyphs.CheckBoxCheckedDisabled:
                    DrawCheckboxChecked(coloredGlyph);
                    break;

                case Glyphs.CheckBoxIndeterminate:
                case Glyphs.CheckBoxIndeterminateHot:
                case Glyphs.CheckBoxIndeterminatePressed:
                case Glyphs.CheckBoxIndeterminateDisabled:
                    DrawCheckboxIndetermine(coloredGlyph);
                    break;

                case Glyphs.CheckBoxUnchecked:
                case Glyphs.CheckBoxUncheckedHot:
                case Glyphs.CheckBoxUncheckedPressed:
                case Glyphs.CheckBoxUncheckedDisabled:
                    DrawCheckboxUnChecked(coloredGlyph);
                    break;

                case Glyphs.CheckBoxRoundedChecked:
                case Glyphs.CheckBoxRoundedCheckedHot:
                case Glyphs.CheckBoxRoundedCheckedPressed:
                case Glyphs.CheckBoxRoundedCheckedDisabled:
                    DrawCheckboxRoundedChecked(coloredGlyph);
                    break;

                case Glyphs.CheckBoxRoundedIndeterminate:
                case Glyphs.CheckBoxRoundedIndeterminateHot:
                case Glyphs.CheckBoxRoundedIndeterminatePressed:
                case Glyphs.CheckBoxRoundedIndeterminateDisabled:
                    DrawCheckboxRoundedIndetermine(coloredGlyph);
                    break;

                case Glyphs.CheckBoxRoundedUnchecked:
                case Glyphs.CheckBoxRoundedUncheckedHot:
                case Glyphs.CheckBoxRoundedUncheckedPressed:
                case Glyphs.CheckBoxRoundedUncheckedDisabled:
                    DrawCheckboxRoundedUnChecked(coloredGlyph);
                    break;
                #endregion

                #region Radio Checked-Unchecked
                case Glyphs.RadioChecked:
                case Glyphs.RadioCheckedHot:
                case Glyphs.RadioCheckedPressed:
                case Glyphs.RadioCheckedDisabled:
                    DrawRadioChecked(coloredGlyph);
                    break;

                case Glyphs.RadioUnchecked:
                case Glyphs.RadioUncheckedHot:
                case Glyphs.RadioUncheckedPressed:
                case Glyphs.RadioUncheckedDisabled:
                    DrawRadioUnChecked(coloredGlyph);
                    break;

                // The disabled state shares the normal drawing. Hot and pressed each have their
                // own routine, which draws a larger or smaller inner dot.
                case Glyphs.RadioRoundedChecked:
                case Glyphs.RadioRoundedCheckedDisabled:
                    DrawRadioRoundedChecked(coloredGlyph);
                    break;

                case Glyphs.RadioRoundedCheckedHot:
                    DrawRadioRoundedCheckedHot(coloredGlyph);
                    break;

                case Glyphs.RadioRoundedCheckedPressed:
                    DrawRadioRoundedCheckedPressed(coloredGlyph);
                    break;

                case Glyphs.RadioRoundedUnchecked:
                case Glyphs.RadioRoundedUncheckedHot:
                case Glyphs.RadioRoundedUncheckedPressed:
                case Glyphs.RadioRoundedUncheckedDisabled:
                    DrawRadioRoundedUnChecked(coloredGlyph);
                    break;
                #endregion

                #region Expanded-Collapsed
                // These four families take their sizes and stroke widths from
                // CachedGlyph.GetMetrics, keyed on IconSize.
                case Glyphs.Collapsed:
                case Glyphs.CollapsedHot:
                case Glyphs.CollapsedPressed:
                    DrawCollapsed(coloredGlyph);
                    break;

                case Glyphs.Expanded:
                case Glyphs.ExpandedHot:
                case Glyphs.ExpandedPressed:
                    DrawExpanded(coloredGlyph);
                    break;

                case Glyphs.CollapsedArrow:
                case Glyphs.CollapsedArrowHot:
                case Glyphs.CollapsedArrowPressed:
                    DrawCollapsedArrow(coloredGlyph);
                    break;

                case Glyphs.ExpandedArrow:
                case Glyphs.ExpandedArrowHot:
                case Glyphs.ExpandedArrowPressed:
                    DrawExpandedArrow(coloredGlyph);
                    break;
                #endregion

                #region Spin Arrow Up-Down
                // Spin arrows have no state variants and use only InternalColor.
                case Glyphs.SpinArrowUp:
                    DrawSpinArrowUp(coloredGlyph);
                    break;

                case Glyphs.SpinArrowDown:
                    DrawSpinArrowDown(coloredGlyph);
                    break;
                #endregion

                #region Clear Filter-Remove Expression-Drag Expression-Add Expression
                case Glyphs.ClearFilter:
                    DrawClearFilter(coloredGlyph);
                    break;

                case Glyphs.RemoveExpression:
                    DrawRemoveExpression(coloredGlyph);
                    break;

                case Glyphs.DragExpression:
                    DrawDragExpression(coloredGlyph);
                    break;

                case Glyphs.AddExpression:
                    DrawAddExpression(coloredGlyph);
                    break;
                #endregion

                #region Binary Operators
                // These glyphs are not drawn. Each one's enum name is also the base name of an
                // embedded PNG, which is recolored with InternalColor. BackColor and BorderColor
                // play no part in them.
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
                    // For example, Glyphs.GreaterThan becomes the mask "GreaterThan", and GetGlyph
                    // looks for a resource ending in ".GreaterThan.png".
                    var glyphName = coloredGlyph.Glyph;
                    GetGlyph(glyphName.ToString(), coloredGlyph);
                    break;
                #endregion
            }

            // The entry is cached even when no case matched, in which case its Image is still
            // null.
            if (coloredGlyph != null)
            {
                _coloredGlyphs.Add(coloredGlyph);
            }
            // For a Glyphs value not listed above this returns null, and later identical calls get
            // that same null from the cache.
            return coloredGlyph.Image;
        }
    }

    #endregion

    #region Check-UnCheck-Indeterminate

    /// <summary>
    /// Draws a square checkbox 13 units wide: background, a one-unit border, then a three-point
    /// check mark.
    /// </summary>
    private static void DrawCheckboxChecked(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(13);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillRectangle(brush, 0, 0, res.Width, res.Height);

            var tickness = DpiScaling.Scale(1);
            // A one-unit pen over a rectangle of width minus one covers pixels 0 through width
            // minus one. For 13 pixels the border touches both edges without being clipped.
            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawRectangle(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            // draw checked
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            // Smoothing is switched on only after the border, so the square border stays crisp and
            // only the diagonal check strokes are antialiased.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The check pen is 1 unit wide at any scale, while the points it joins are scaled.
            using (var pen = new Pen(coloredGlyph.InternalColor, 1f))
            {
                // Unscaled, the mark runs from (2,6) down to (5,9) and up to (10,3) inside the
                // 13-pixel box.
                var point1 = new Point(DpiScaling.Scale(2), DpiScaling.Scale(6));
                var point2 = new Point(DpiScaling.Scale(5), DpiScaling.Scale(9));
                var point3 = new Point(DpiScaling.Scale(10), DpiScaling.Scale(3));
                g.DrawLines(pen, new[] { point1, point2, point3 });
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Same square box as the checked glyph, but the mark is a filled inner square.
    /// </summary>
    private static void DrawCheckboxIndetermine(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(13);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillRectangle(brush, 0, 0, res.Width, res.Height);

            var tickness = DpiScaling.Scale(1);
            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawRectangle(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            using (var brush = new SolidBrush(coloredGlyph.InternalColor))
            {
                var size = DpiScaling.Scale(5);
                // Integer division centers the square. Unscaled: 13/2 − 5/2 = 6 − 2 = 4, so the
                // square covers 4..9 on both axes.
                var pos = (width / 2) - (size / 2);
                g.FillRectangle(brush, pos, pos, size, size);
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Background and border only; there is no inner mark.
    /// </summary>
    private static void DrawCheckboxUnChecked(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(13);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillRectangle(brush, 0, 0, res.Width, res.Height);

            var tickness = DpiScaling.Scale(1);
            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawRectangle(pen, 0, 0, res.Width - tickness, res.Height - tickness);
        }
        coloredGlyph.Image = res;
    }
    #endregion

    #region Rounded Check-UnCheck-Indeterminate

    /// <summary>
    /// Rounded variant on a 20-unit square. The corner radius is half the side, and the border is
    /// filled as a one-unit path rather than stroked with a pen.
    /// </summary>
    private static void DrawCheckboxRoundedChecked(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(20);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            // draw oval background and border
            var rect = new Rectangle(0, 0, width, width);
            using (var fill = new SolidBrush(coloredGlyph.BackColor))
            using (var path = DrawUtil.CreatePath(new Corners(rect.Width / 2), false, rect))
                g.FillPath(fill, path);

            // The border ring is filled after the background so that it lies on top of it.
            using (var fill = new SolidBrush(coloredGlyph.BorderColor))
            using (var path = DrawUtil.CreateBorderPath(new Corners(rect.Width / 2), false, rect, new Thickness(1)))
                g.FillPath(fill, path);

            // draw checked
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(coloredGlyph.InternalColor, 1f))
            {
                // Unscaled, the check runs from (5,10) to (8,13) to (14,7) inside the 20-pixel
                // glyph.
                var point1 = new Point(DpiScaling.Scale(5), DpiScaling.Scale(10));
                var point2 = new Point(DpiScaling.Scale(8), DpiScaling.Scale(13));
                var point3 = new Point(DpiScaling.Scale(14), DpiScaling.Scale(7));
                g.DrawLines(pen, new[] { point1, point2, point3 });
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Rounded variant whose inner mark is a horizontal bar.
    /// </summary>
    private static void DrawCheckboxRoundedIndetermine(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(20);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            // draw oval background and border
            var rect = new Rectangle(0, 0, width, width);
            using (var fill = new SolidBrush(coloredGlyph.BackColor))
            using (var path = DrawUtil.CreatePath(new Corners(rect.Width / 2), false, rect))
                g.FillPath(fill, path);

            using (var fill = new SolidBrush(coloredGlyph.BorderColor))
            using (var path = DrawUtil.CreateBorderPath(new Corners(rect.Width / 2), false, rect, new Thickness(1)))
                g.FillPath(fill, path);

            // The bar is 8 by 2 at (6,9), so it spans x 6..14 and y 9..11 around the center at
            // (10,10). These coordinates are not passed through DpiScaling.
            using (var fill = new SolidBrush(coloredGlyph.InternalColor))
                g.FillRectangle(fill, new Rectangle(6, 9, 8, 2));
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Rounded background and border only; there is no inner mark.
    /// </summary>
    private static void DrawCheckboxRoundedUnChecked(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(20);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            // draw oval background and border
            var rect = new Rectangle(0, 0, width, width);
            using (var fill = new SolidBrush(coloredGlyph.BackColor))
            using (var path = DrawUtil.CreatePath(new Corners(rect.Width / 2), false, rect))
                g.FillPath(fill, path);

            using (var fill = new SolidBrush(coloredGlyph.BorderColor))
            using (var path = DrawUtil.CreateBorderPath(new Corners(rect.Width / 2), false, rect, new Thickness(1)))
                g.FillPath(fill, path);
        }
        coloredGlyph.Image = res;
    }
    #endregion

    #region Radio Check-Uncheck

    /// <summary>
    /// Radio button 12 units wide: a filled and outlined circle with a centered dot.
    /// </summary>
    private static void DrawRadioChecked(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(12);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            // draw back and border
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            var tickness = DpiScaling.Scale(1);

            // The circle's bounding box is width minus the pen thickness. Unscaled it spans 0..11,
            // so its center is 5.5 and the one-unit outline stays inside the bitmap.
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillEllipse(brush, 0, 0, res.Width - tickness, res.Height - tickness);

            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawEllipse(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            // draw internal
            using (var brush = new SolidBrush(coloredGlyph.InternalColor))
            {
                var internalWidth = DpiScaling.Scale(5);
                // The extra −1 moves the dot onto the circle's 5.5 center. Unscaled: 6 − 2 − 1 =
                // 3, so the dot spans 3..8.
                var pos = (width / 2) - (internalWidth / 2) - DpiScaling.Scale(1);
                g.FillEllipse(brush, pos, pos, internalWidth, internalWidth);
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Circle background and outline only, with the same geometry as the checked radio.
    /// </summary>
    private static void DrawRadioUnChecked(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(12);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // draw back and border
            var tickness = DpiScaling.Scale(1);
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillEllipse(brush, 0, 0, res.Width - tickness, res.Height - tickness);


            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawEllipse(pen, 0, 0, res.Width - tickness, res.Height - tickness);
        }
        coloredGlyph.Image = res;
    }
    #endregion

    #region Radio Rounded Check-Uncheck

    /// <summary>
    /// Rounded radio on a 20-unit square. The outer circle spans 0..19 unscaled, with its center at
    /// 9.5.
    /// </summary>
    private static void DrawRadioRoundedChecked(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(20);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            // draw back and border
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            var tickness = DpiScaling.Scale(1);

            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillEllipse(brush, 0, 0, res.Width - tickness, res.Height - tickness);

            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawEllipse(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            // draw internal
            using (var brush = new SolidBrush(coloredGlyph.InternalColor))
            {
                var internalWidth = DpiScaling.Scale(9);
                // Unscaled: 10 − 4 − 1 = 5, so the 9-unit dot spans 5..14, centered on 9.5.
                var pos = (width / 2) - (internalWidth / 2) - DpiScaling.Scale(1);
                g.FillEllipse(brush, pos, pos, internalWidth, internalWidth);
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Hot state: same outer circle, with a larger 11-unit dot.
    /// </summary>
    private static void DrawRadioRoundedCheckedHot(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(20);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            // draw back and border
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            var tickness = DpiScaling.Scale(1);

            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillEllipse(brush, 0, 0, res.Width - tickness, res.Height - tickness);

            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawEllipse(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            // draw internal
            using (var brush = new SolidBrush(coloredGlyph.InternalColor))
            {
                var internalWidth = DpiScaling.Scale(11);
                // Unscaled: 10 − 5 − 1 = 4, so the dot spans 4..15, still centered on 9.5.
                var pos = (width / 2) - (internalWidth / 2) - DpiScaling.Scale(1);
                g.FillEllipse(brush, pos, pos, internalWidth, internalWidth);
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Pressed state: same outer circle, with a smaller 7-unit dot.
    /// </summary>
    private static void DrawRadioRoundedCheckedPressed(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(20);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            // draw back and border
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            var tickness = DpiScaling.Scale(1);

            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillEllipse(brush, 0, 0, res.Width - tickness, res.Height - tickness);

            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawEllipse(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            // draw internal
            using (var brush = new SolidBrush(coloredGlyph.InternalColor))
            {
                var internalWidth = DpiScaling.Scale(7);
                // Unscaled: 10 − 3 − 1 = 6, so the dot spans 6..13, centered on 9.5.
                var pos = (width / 2) - (internalWidth / 2) - DpiScaling.Scale(1);
                g.FillEllipse(brush, pos, pos, internalWidth, internalWidth);
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Outer circle only, with no dot, for every unchecked rounded state.
    /// </summary>
    private static void DrawRadioRoundedUnChecked(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(20);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            // draw back and border
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            var tickness = DpiScaling.Scale(1);

            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillEllipse(brush, 0, 0, res.Width - tickness, res.Height - tickness);

            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawEllipse(pen, 0, 0, res.Width - tickness, res.Height - tickness);
        }
        coloredGlyph.Image = res;
    }
    #endregion

    #region Expanded-Collapsed
    /// <summary>
    /// Draws an open chevron pointing up in a square whose side and stroke come from GetMetrics. No
    /// background or border is drawn, so the rest of the bitmap stays transparent.
    /// </summary>
    private static void DrawCollapsedArrow(CachedGlyph coloredGlyph)
    {
        // For arrow glyphs the metrics array is { side, stroke }. Small is { 9, 1 }, Medium { 13,
        // 1 }, Large { 19, 2 }.
        var values = coloredGlyph.GetMetrics();
        var width = DpiScaling.Scale(values[0]);
        var res = new Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = SmoothingMode.HighQuality;

            var tickness = DpiScaling.Scale(values[1]);

            // height is half the side and middle a quarter of it. The chevron spans the vertical
            // band from middle to height + middle.
            var height = width / 2;

            var middle = width / 4;
            using (var pen = new Pen(coloredGlyph.InternalColor, tickness))
            {
                // Small, unscaled: height 4, middle 2, giving the points (0,6), (4,2) and (8,6).
                var point1 = new Point(0, height + middle);
                // The width % 2 term adds one for odd sides, and subtracting the stroke keeps the
                // apex left of the right end point. With side 19 and stroke 2 the apex x is 9 + 1
                // − 2 = 8.
                var point2 = new Point(height + width % 2 - tickness, middle);
                var point3 = new Point(width - tickness, height + middle);

                g.DrawLines(pen, new[] { point1, point2, point3 });
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Mirror image of DrawCollapsedArrow: the same band, with the apex at the bottom, so the
    /// chevron points down.
    /// </summary>
    private static void DrawExpandedArrow(CachedGlyph coloredGlyph)
    {
        var values = coloredGlyph.GetMetrics();
        var width = DpiScaling.Scale(values[0]);
        var res = new Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = SmoothingMode.HighQuality;

            var tickness = DpiScaling.Scale(values[1]);

            var height = width / 2;
            var middle = width / 4;

            using (var pen = new Pen(coloredGlyph.InternalColor, tickness))
            {
                // Small, unscaled: (0,2), (4,6), (8,2).
                var point1 = new Point(0, middle);
                var point2 = new Point(height + width % 2 - tickness, height + middle);
                var point3 = new Point(width - tickness, middle);

                g.DrawLines(pen, new[] { point1, point2, point3 });
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Draws a plus sign in a bordered square. The side, stroke and arm ends come from GetMetrics.
    /// </summary>
    private static void DrawCollapsed(CachedGlyph coloredGlyph)
    {
        // For these glyphs the metrics are { side from GlyphLayout, stroke, x1, x2 }.
        var values = coloredGlyph.GetMetrics();
        var width = DpiScaling.Scale(values[0]);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillRectangle(brush, 0, 0, res.Width, res.Height);
            // The outer border is always one scaled unit wide, whatever stroke the metrics give
            // for the inner mark.
            var internalTickness = DpiScaling.Scale(1);

            using (var pen = new Pen(coloredGlyph.BorderColor, internalTickness))
                g.DrawRectangle(pen, 0, 0, res.Width - internalTickness, res.Height - internalTickness);

            var tickness = DpiScaling.Scale(values[1]);

            var middle = width / 2;
            using (var pen = new Pen(coloredGlyph.InternalColor, tickness))
            {
                // Horizontal arm from x1 to x2 across the vertical middle. Small, unscaled: from 2
                // to 6.
                g.DrawLine(pen, DpiScaling.Scale(values[2]), middle, DpiScaling.Scale(values[3]), middle);

                // The vertical arm uses the same x1..x2 span along the horizontal middle, which
                // completes the plus.
                g.DrawLine(pen, middle, DpiScaling.Scale(values[2]), middle, DpiScaling.Scale(values[3]));
            }
        }
        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Same box as DrawCollapsed, with only the horizontal arm, giving a minus sign.
    /// </summary>
    private static void DrawExpanded(CachedGlyph coloredGlyph)
    {
        var values = coloredGlyph.GetMetrics();
        var width = DpiScaling.Scale(values[0]);
        var res = new System.Drawing.Bitmap(width, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillRectangle(brush, 0, 0, res.Width, res.Height);
            var internalTickness = DpiScaling.Scale(1);

            using (var pen = new Pen(coloredGlyph.BorderColor, internalTickness))
                g.DrawRectangle(pen, 0, 0, res.Width - internalTickness, res.Height - internalTickness);

            var tickness = DpiScaling.Scale(values[1]);

            var middle = width / 2;
            using (var pen = new Pen(coloredGlyph.InternalColor, tickness))
            {
                g.DrawLine(pen, DpiScaling.Scale(values[2]), middle, DpiScaling.Scale(values[3]), middle);
            }
        }
        coloredGlyph.Image = res;
    }
    #endregion

    #region Spin Arrow Up-Down

    /// <summary>
    /// Builds the up arrow first, then flips it. Rotate180FlipX equals a vertical flip, so the apex
    /// moves to the bottom edge.
    /// </summary>
    private static void DrawSpinArrowDown(CachedGlyph coloredGlyph)
    {
        DrawSpinArrowUp(coloredGlyph);
        // RotateFlip changes the bitmap just stored in the entry in place; no new image is
        // created.
        coloredGlyph.Image.RotateFlip(RotateFlipType.Rotate180FlipX);
    }

    /// <summary>
    /// Filled triangle in an 8 by 4 unit bitmap, with its base along the bottom edge.
    /// </summary>
    private static void DrawSpinArrowUp(CachedGlyph coloredGlyph)
    {
        Size size = DpiScaling.ScaleSize(new Size(8, 4));
        var width = size.Width;
        var height = size.Height;
        var res = new System.Drawing.Bitmap(width, height, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = SmoothingMode.HighQuality;

            using (var brush = new SolidBrush(coloredGlyph.InternalColor))
            {
                // The base runs from (0,h) to (w,h) and the apex is at (w/2,0). Unscaled that is
                // (0,4), (8,4) and (4,0).
                var point1 = new Point(0, res.Height);
                var point2 = new Point(res.Width, res.Height);
                var point3 = new Point(res.Width / 2, 0);

                g.FillPolygon(brush, new[] { point1, point2, point3 });
            }
        }
        coloredGlyph.Image = res;
    }
    #endregion

    #region Clear-Remove-Drag-Add
    /// <summary>
    /// Draws a funnel outline in BorderColor with a small X in InternalColor over its lower right.
    /// No background is filled.
    /// </summary>
    private static void DrawClearFilter(CachedGlyph coloredGlyph)
    {
        Size size = DpiScaling.ScaleSize(new Size(13, 13));
        var width = size.Width;
        var height = size.Height;
        var res = new System.Drawing.Bitmap(width, height, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // A Pen without a width argument is one unit wide, unscaled.
            using (var pen = new Pen(coloredGlyph.BorderColor))
            {
                // upper part
                var point1 = new Point(0, 0);
                // Upper part: the top edge runs (0,0)–(10,0), then steps down to (10,1) and slants
                // in to (7,4), unscaled.
                var point2 = new Point(DpiScaling.Scale(10), 0);
                var point3 = new Point(DpiScaling.Scale(10), DpiScaling.Scale(1));
                var point4 = new Point(DpiScaling.Scale(7), DpiScaling.Scale(4));

                g.DrawLine(pen, point1, point2);
                g.DrawLine(pen, point2, point3);
                g.DrawLine(pen, point3, point4);

                // lower part
                var point5 = new Point(DpiScaling.Scale(4), DpiScaling.Scale(10));
                var point6 = new Point(DpiScaling.Scale(5), DpiScaling.Scale(10));
                g.DrawLine(pen, point5, point6);

                // Lower part: the stem runs (4,5)–(4,10)–(5,10), the left slant (0,1)–(4,5), and
                // the short left edge (0,0)–(0,1).
                var point7 = new Point(DpiScaling.Scale(4), DpiScaling.Scale(5));
                var point8 = new Point(0, DpiScaling.Scale(1));
                g.DrawLine(pen, point7, point5);
                g.DrawLine(pen, point8, point7);
                g.DrawLine(pen, point1, point8);
            }

            // The X pen width of 1.55 is fixed and is not passed through DpiScaling.
            using (var pen = new Pen(coloredGlyph.InternalColor, 1.55f))
            {
                // The two diagonals join (6,6)–(12,12) and (6,12)–(12,6), unscaled, in the lower
                // right of the 13-unit square.
                var point1 = DpiScaling.Scale(6);
                var point2 = DpiScaling.Scale(12);

                g.DrawLine(pen, point1, point1, point2, point2);
                g.DrawLine(pen, point1, point2, point2, point1);
            }
        }

        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Draws a 15-unit bordered square with an X. The X uses a pen twice as thick as the border.
    /// </summary>
    private static void DrawRemoveExpression(CachedGlyph coloredGlyph)
    {
        var widthHeight = DpiScaling.Scale(15);
        var res = new System.Drawing.Bitmap(widthHeight, widthHeight, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillRectangle(brush, 0, 0, res.Width, res.Height);

            var tickness = DpiScaling.Scale(1);

            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawRectangle(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            tickness = DpiScaling.Scale(2);

            using (var pen = new Pen(coloredGlyph.InternalColor, tickness))
            {
                // Smoothing is set only after the border is drawn, so the border stays
                // pixel-aligned and only the diagonals are antialiased.
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = SmoothingMode.HighQuality;

                // Unscaled, the X runs corner to corner between 3 and 11.
                var point1 = DpiScaling.Scale(3);
                var point2 = DpiScaling.Scale(11);

                g.DrawLine(pen, point1, point1, point2, point2);

                g.DrawLine(pen, point2, point1, point1, point2);
            }
        }

        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Draws a 16-unit bordered square with a plus sign.
    /// </summary>
    private static void DrawAddExpression(CachedGlyph coloredGlyph)
    {
        var widthHeight = DpiScaling.Scale(16);
        var res = new System.Drawing.Bitmap(widthHeight, widthHeight, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillRectangle(brush, 0, 0, res.Width, res.Height);

            var tickness = DpiScaling.Scale(1);
            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawRectangle(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            tickness = DpiScaling.Scale(2);

            using (var pen = new Pen(coloredGlyph.InternalColor, tickness))
            {
                // Unscaled, both arms span 3..13 and cross at 8, the midpoint of that span.
                var point0 = DpiScaling.Scale(3);
                var point1 = DpiScaling.Scale(8);
                var point2 = DpiScaling.Scale(13);

                g.DrawLine(pen, point0, point1, point2, point1);

                g.DrawLine(pen, point1, point0, point1, point2);
            }
        }

        coloredGlyph.Image = res;
    }

    /// <summary>
    /// Draws a grip of three dots stacked vertically in a bordered box.
    /// </summary>
    private static void DrawDragExpression(CachedGlyph coloredGlyph)
    {
        var width = DpiScaling.Scale(18);
        var height = DpiScaling.Scale(11);
        // The bitmap's width is the height value (11) and its height is the width value (18), so
        // the image is tall and narrow.
        var res = new System.Drawing.Bitmap(height, width, PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(res))
        {
            var tickness = DpiScaling.Scale(1);
            using (var brush = new SolidBrush(coloredGlyph.BackColor))
                g.FillRectangle(brush, 0, 0, res.Width, res.Height);

            using (var pen = new Pen(coloredGlyph.BorderColor, tickness))
                g.DrawRectangle(pen, 0, 0, res.Width - tickness, res.Height - tickness);

            using (var brush = new SolidBrush(coloredGlyph.InternalColor))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = SmoothingMode.HighQuality;

                tickness = DpiScaling.Scale(3);
                // Unscaled: tickHalf = 1 and tickQuart = 18/4 = 4. The dots are 3 pixels wide at x
                // = 11/2 − 1 = 4.
                var tickHalf = tickness / 2;
                var tickQuart = width / 4;

                var xPos = height / 2 - tickHalf;

                // The dots sit at y = 3, 7 and 11, one quarter-step apart and centered on 4, 8 and
                // 12.
                var yPos1 = tickQuart - tickHalf;
                var yPos2 = 2 * tickQuart - tickHalf;
                var yPos3 = 3 * tickQuart - tickHalf;

                g.FillEllipse(brush, xPos, yPos1, tickness, tickness);
                g.FillEllipse(brush, xPos, yPos2, tickness, tickness);
                g.FillEllipse(brush, xPos, yPos3, tickness, tickness);
            }
        }

        coloredGlyph.Image = res;
    }
    #endregion

    #region Binary Operators
    /// <summary>
    /// Sets an operator glyph's image. It recolors an image already cached for the same glyph when
    /// there is one, and otherwise loads the embedded PNG named by mask.
    /// </summary>
    private void GetGlyph(string mask, CachedGlyph coloredGlyph)
    {
        // if the same glyph had been created before - recolor its image
        CachedGlyph definedGlyph = _coloredGlyphs.FirstOrDefault(x => x.Glyph == coloredGlyph.Glyph);
        // The match ignores colors and size. Reusing an image in another color works because
        // GetbitMap overwrites every pixel's color and keeps only its alpha, so the result matches
        // recoloring the original resource.
        if (definedGlyph != null)
        {
            coloredGlyph.Image = GetbitMap(definedGlyph.Image, coloredGlyph.InternalColor);
        }
        // otherwise - create new one
        else
        {
            // Calls the private resource-loading overload, not the public cache lookup. The loaded
            // image is disposed once its pixels are copied into the new bitmap.
            using (var image = GetImage(mask + ".png"))
            {
                coloredGlyph.Image = GetbitMap(image, coloredGlyph.InternalColor);
            }
        }
    }

    /// <summary>
    /// Returns a new 32bpp bitmap of the same size in which every pixel has the given color and
    /// keeps the source pixel's alpha. The result is a solid-color silhouette of the source. The
    /// caller owns the returned bitmap.
    /// </summary>
    private static Image GetbitMap(Image img, Color color)
    {
        var imgWidth = img.Width;
        var imgHeight = img.Height;
        // The buffer size uses the source's bits per pixel. For a 32bpp 16×16 source that is 16 ×
        // 16 × 32 / 8 = 1024 bytes, which matches the locked 32bpp data, whose rows have no
        // padding.
        var totalImgBytes = imgWidth * imgHeight * Image.GetPixelFormatSize(img.PixelFormat) / 8;

        var bytes = new byte[totalImgBytes];

        // the new 32bpp Bitmap
        var bmp = new Bitmap(imgWidth, imgHeight, PixelFormat.Format32bppArgb);

        // draw image on new background
        using (var gr = Graphics.FromImage(bmp))
        {
            // Drawing onto a Format32bppArgb bitmap converts any source format to a known byte
            // layout before the raw bytes are read.
            gr.DrawImage(img, 0, 0, imgWidth, imgHeight);
        }

        // read from stream
        var data = bmp.LockBits(new Rectangle(0, 0, imgWidth, imgHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        // Copies the locked pixels into the managed array. The bitmap is then unlocked and
        // disposed, because only the bytes are needed from here on.
        Marshal.Copy(data.Scan0, bytes, 0, totalImgBytes);
        bmp.UnlockBits(data);
        bmp.Dispose();

        // loop the bytes and change the color of the pixels (stored as B, G, R, A)
        for (int i = 0; i < totalImgBytes; i += 4)
        {
            // Each pixel is four bytes in B, G, R, A order. Only the first three are replaced, so
            // byte i + 3 keeps the source alpha and with it the glyph's shape and antialiased
            // edges.
            bytes[i] = color.B;
            bytes[i + 1] = color.G;
            bytes[i + 2] = color.R;
        }

        //Create a new image
        bmp = new Bitmap(imgWidth, imgHeight, PixelFormat.Format32bppArgb);

        // write stream
        data = bmp.LockBits(new Rectangle(0, 0, imgWidth, imgHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        // The recolored bytes are written into a fresh bitmap of the same size and format.
        Marshal.Copy(bytes, 0, data.Scan0, totalImgBytes);
        bmp.UnlockBits(data);

        return bmp;
    }

    /// <summary>
    /// Resolves the full embedded-resource name for a file such as "Equal.png" and loads it as an
    /// Image.
    /// </summary>
    private static Image GetImage(string file)
    {
        string path = GetImageFullName(file);
        Image result = GetIcon(path);
        return result;
    }

    /// <summary>
    /// Reads the embedded resource with the given full name from the executing assembly and decodes
    /// it with Image.FromStream.
    /// </summary>
    private static Image GetIcon(string path)
    {
        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
        {
            return Image.FromStream(stream);
        }
    }

    /// <summary>
    /// Finds the first manifest resource whose name ends with "." plus the file name, ignoring
    /// case, and returns the empty string if none does.
    /// </summary>
    private static string GetImageFullName(string file)
    {
        Assembly thisAssembly = Assembly.GetExecutingAssembly();
        // The leading dot makes "Equal.png" match a name ending in ".Equal.png" but not one ending
        // in ".NotEqual.png". In the latter the character before "Equal" is 't', not a dot.
        file = "." + file;
        var resourcesNames = thisAssembly.GetManifestResourceNames();
        var resName = string.Empty;
        for (var i = 0; i < resourcesNames.Length; ++i)
        {
            resName = resourcesNames[i];
            // Resources are checked in the order the assembly lists them, and the first suffix
            // match wins.
            if (resName.EndsWith(file, StringComparison.OrdinalIgnoreCase))
            {
                return resName;
            }
        }

        return string.Empty;
    }
    #endregion

    #region Image Container
    /// <summary>
    /// Storage for available <see cref="Image"/> instances.
    /// </summary>
    private class CachedGlyph : IDisposable
    {
        /// <summary>
        /// Glyph and the three colors and size below form the cache key compared in GetImage. Image
        /// holds the drawn result.
        /// </summary>
        public Glyphs Glyph { get; set; }
        /// <summary>
        /// Owned by this entry and disposed with it.
        /// </summary>
        public Image Image { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Color InternalColor { get; set; }
        public GlyphSize IconSize { get; set; }

        /// <summary>
        /// Returns layout numbers for the expand/collapse box and arrow glyphs, before DPI scaling.
        /// It returns null for any other glyph or for an IconSize not handled below; only the
        /// routines for these glyph families call it.
        /// </summary>
        public int[] GetMetrics()
        {
            switch (Glyph)
            {
                case Glyphs.Collapsed:
                case Glyphs.CollapsedHot:
                case Glyphs.CollapsedPressed:
                case Glyphs.Expanded:
                case Glyphs.ExpandedHot:
                case Glyphs.ExpandedPressed:
                    // The box side comes from GlyphLayout for the requested size. Stroke and arm
                    // ends are fixed per size.
                    var size = GlyphLayout.GetGlyphSize(IconSize);
                    switch (IconSize)
                    {
                        // Small: a 1-unit stroke, with arms from 2 to 6.
                        case GlyphSize.Small:
                            // { size; tick; x1; x2 }
                            return new[] { size, 1, 2, 6 };
                        // Medium: a 2-unit stroke, with arms from 3 to 11.
                        case GlyphSize.Medium:
                            // { size; tick; x1; x2 }
                            return new[] { size, 2, 3, 11 };
                        // Large: a 2-unit stroke, with arms from 4 to 16.
                        case GlyphSize.Large:
                            // { size; tick; x1; x2 }
                            return new[] { size, 2, 4, 16 };
                    }
                    // A GlyphSize value other than these three falls through to the null return.
                    break;
                case Glyphs.CollapsedArrow:
                case Glyphs.CollapsedArrowHot:
                case Glyphs.CollapsedArrowPressed:
                case Glyphs.ExpandedArrow:
                case Glyphs.ExpandedArrowHot:
                case Glyphs.ExpandedArrowPressed:
                    // Arrow sides are fixed per size and do not come from GlyphLayout.
                    switch (IconSize)
                    {
                        case GlyphSize.Small:
                            // { size; tick }
                            return new[] { 9, 1 };
                        case GlyphSize.Medium:
                            return new[] { 13, 1 };
                        case GlyphSize.Large:
                            return new[] { 19, 2 };
                    }
                    break;
            }
            // Reached for glyphs that need no metrics and for unmatched sizes.
            return null;
        }

        /// <summary>
        /// Disposes the entry's image. GlyphCache.Dispose calls this for each cached entry.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // cleanup images
            if (disposing)
            {
                // Setting Image to null after disposing leaves no reference to a disposed image on
                // the entry.
                Image?.Dispose();
                Image = null;
            }
        }
    }
    #endregion
}
