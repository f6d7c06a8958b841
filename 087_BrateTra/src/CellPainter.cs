/*
 * Static painting helpers for grid cells: lay out an image and an optional additional image inside
 * a cell rectangle, work out the space left for text, build TextFormatFlags from a style, and make
 * grayscale copies of colors, brushes, pens and bitmaps. DrawCellImage chains the two image steps:
 * GetImageBounds positions the image, then DrawImageByAlignment chooses stretch, tile, nine-slice
 * or positioned drawing. GetRemainingBounds reads the same style attributes and uses the
 * Is*Aligned helpers to carve the text area out of the cell on the side where the images sit.
 * Right-to-left layout mirrors left and right placement throughout. The only shared state is the
 * read-only character array checked by HasZeroWidthChars.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.CoditionalFormatting;

internal static class CellPainter
{
    /// <summary>
    /// Characters whose presence in the text makes HasZeroWidthChars return true.
    /// </summary>
    private static char[] zeroWidthChars = new char[3] { '\u200D', '\uE0D0', '\uF154' };

    /// <summary>
    /// Draws img into rcDraw as a nine-slice: corners are copied at natural size, edges stretch
    /// along one axis and the centre along both. The slice is a third of the image or of the
    /// target, whichever is smaller. Example: a 30x30 image into 100x60 gives 10x10 slices, the top
    /// edge stretches a 10x10 strip to 80x10, the side edges to 10x40 and the centre to 80x40.
    /// </summary>
    public static void DrawNineSlice(Graphics grfx, Image img, Rectangle rcDraw)
    {
        // Only a target smaller than the image in both directions is scaled whole; a target
        // smaller in just one direction still goes through slicing.
        if (rcDraw.Width < img.Width && rcDraw.Height < img.Height)
        {
            grfx.DrawImage(img, rcDraw);
        }
        else
        {
            Size size1 = new Size(Math.Min(img.Width / 3, rcDraw.Width / 3), Math.Min(img.Height / 3, rcDraw.Height / 3));
            Rectangle destRect;
            Rectangle srcRect;
            // Corners need a non-zero slice both ways; a target under 3 pixels wide or high gives
            // a zero slice and leaves those parts out.
            if (size1.Height > 0 && size1.Width > 0)
            {
                destRect = new Rectangle(rcDraw.Location, size1);
                srcRect = new Rectangle(Point.Empty, size1);
                grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                destRect.X = rcDraw.Right - size1.Width;
                srcRect.X = img.Width - size1.Width;
                grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                destRect = new Rectangle(new Point(rcDraw.X, rcDraw.Bottom - size1.Height), size1);
                srcRect = new Rectangle(new Point(0, img.Height - size1.Height), size1);
                grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                destRect.X = rcDraw.Right - size1.Width;
                srcRect.X = img.Width - size1.Width;
                grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
            }
            // Top and bottom strips, spanning the width between the corners.
            if (size1.Height > 0)
            {
                destRect = new Rectangle(rcDraw.X + size1.Width, rcDraw.Y, rcDraw.Width - 2 * size1.Width, size1.Height);
                srcRect = new Rectangle(size1.Width, 0, img.Width - 2 * size1.Width, size1.Height);
                grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                destRect.Y = rcDraw.Bottom - size1.Height;
                srcRect.Y = img.Height - size1.Height;
                grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
            }
            // Left and right strips, spanning the height between the corners.
            if (size1.Width > 0)
            {
                destRect = new Rectangle(rcDraw.X, rcDraw.Y + size1.Height, size1.Width, rcDraw.Height - 2 * size1.Height);
                srcRect = new Rectangle(0, size1.Height, size1.Width, img.Height - 2 * size1.Height);
                grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                destRect.X = rcDraw.Right - size1.Width;
                srcRect.X = img.Width - size1.Width;
                grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
            }
            // The centre is drawn in every case; with a zero slice it maps the whole image onto
            // the whole target.
            destRect = new Rectangle(rcDraw.X + size1.Width, rcDraw.Y + size1.Height, rcDraw.Width - 2 * size1.Width, rcDraw.Height - 2 * size1.Height);
            srcRect = new Rectangle(size1.Width, size1.Height, img.Width - 2 * size1.Width, img.Height - 2 * size1.Height);
            grfx.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

        }
    }

    /// <summary>
    /// Get position and size of image value
    /// </summary>
    /// <param name="s">Image align style</param>
    /// <param name="rc">Available drawing area</param>
    /// <param name="val">Image</param>
    /// <param name="rightToLeft">Right-to-left layout</param>
    public static Rectangle GetImageBounds(Style s, Rectangle rc, Image val, ImageAlignEnum aimgStyle, bool rightToLeft, Image additionalImage = null)
    {
        // image uses the whole area
        if (aimgStyle == ImageAlignEnum.Stretch || aimgStyle == ImageAlignEnum.Tile || aimgStyle == ImageAlignEnum.TileStretch || aimgStyle == ImageAlignEnum.Hide)
            return rc;

        // image spacing
        int spacing = (int)s.GetAttribute("Spacing");

        // remove additional image from the drawing area
        if ((additionalImage != null) && !rightToLeft)
        {
            // In left-to-right layout the additional image sits on the left, so the area shifts
            // right and narrows by the same amount.
            rc.Offset(additionalImage.Width + spacing, 0);
            rc.Width -= additionalImage.Width + spacing;
        }
        else if ((additionalImage != null) & rightToLeft)
        {
            // In right-to-left layout only the width shrinks, leaving the right end of the area
            // free for the additional image.
            rc.Width -= additionalImage.Width + spacing;
        }

        // calculate image size
        Rectangle r = rc;
        // The image keeps its natural size but is clipped to the area: a 16x16 image in a 100x20
        // area gives a 16x16 rectangle at the area's top-left, which LeftTop keeps as is.
        Size szVal = val.Size;
        if (szVal.Width < r.Width) r.Width = szVal.Width;
        if (szVal.Height < r.Height) r.Height = szVal.Height;

        // flip align style for right-to-left layout
        if (rightToLeft)
        {
            // Mirroring only swaps left and right; centre, scale and other values pass through
            // unchanged.
            switch (aimgStyle)
            {
                case ImageAlignEnum.LeftTop:
                    aimgStyle = ImageAlignEnum.RightTop;
                    break;
                case ImageAlignEnum.LeftCenter:
                    aimgStyle = ImageAlignEnum.RightCenter;
                    break;
                case ImageAlignEnum.LeftBottom:
                    aimgStyle = ImageAlignEnum.RightBottom;
                    break;
                case ImageAlignEnum.RightTop:
                    aimgStyle = ImageAlignEnum.LeftTop;
                    break;
                case ImageAlignEnum.RightCenter:
                    aimgStyle = ImageAlignEnum.LeftCenter;
                    break;
                case ImageAlignEnum.RightBottom:
                    aimgStyle = ImageAlignEnum.LeftBottom;
                    break;
            }
        }

        // change image location
        int dy = rc.Height - r.Height;
        int dx = rc.Width - r.Width;
        // Example: a 16x16 image in a 100x20 area has dx 84 and dy 4, so RightCenter moves it by
        // (84, 2) from the area's corner.
        if (aimgStyle == ImageAlignEnum.LeftCenter)
            r.Offset(0, dy / 2);
        else if (aimgStyle == ImageAlignEnum.LeftBottom)
            r.Offset(0, dy);
        else if (aimgStyle == ImageAlignEnum.RightTop)
            r.Offset(dx, 0);
        else if (aimgStyle == ImageAlignEnum.RightCenter)
            r.Offset(dx, dy / 2);
        else if (aimgStyle == ImageAlignEnum.RightBottom)
            r.Offset(dx, dy);
        else if (aimgStyle == ImageAlignEnum.CenterTop)
            r.Offset(dx / 2, 0);
        else if (aimgStyle == ImageAlignEnum.CenterCenter)
            r.Offset(dx / 2, dy / 2);
        else if (aimgStyle == ImageAlignEnum.CenterBottom)
            r.Offset(dx / 2, dy);
        else if (aimgStyle == ImageAlignEnum.Scale)
        {
            // zoom in
            r = rc;
            // keep aspect ratio
            if (r.Width * szVal.Height > r.Height * szVal.Width)
            {
                // The area is relatively wider, so the height is kept: a 40x10 image in 100x20
                // compares 1000 with 800, the width becomes 20*40/10 = 80, and centring then
                // leaves 10 pixels on each side.
                r.Width = r.Height * szVal.Width / szVal.Height;
            }
            else
            {
                // Otherwise the area is relatively taller, so the full width is kept and the
                // height is derived from it.
                r.Height = r.Width * szVal.Height / szVal.Width;
            }
            dy = rc.Height - r.Height;
            dx = rc.Width - r.Width;
            r.Offset(dx / 2, dy / 2);
        }
        // intersect drawing area
        r.Intersect(rc);
        return r;
    }

    /// <summary>
    /// Returns the part of rc left for text after reserving room for the image and the additional
    /// image on the side they align to. Each present image reserves its size plus Spacing. For
    /// example, a 16-wide additional image and a 20-wide image with spacing 2 reserve 18 + 22 = 40,
    /// so left alignment moves X right by 40 and narrows the width by 40. Overlay display, Stretch
    /// or Tile alignment, or no images at all return rc unchanged.
    /// </summary>
    public static Rectangle GetRemainingBounds(Style s, Rectangle rc, Image val, bool rightToLeft, Image additionalImage = null)
    {
        // no drawing area
        if ((DisplayEnum)s.GetAttribute("Display") == DisplayEnum.Overlay) return rc;
        ImageAlignEnum aimgStyle = (ImageAlignEnum)s.GetAttribute("AlignImage");
        if (aimgStyle == ImageAlignEnum.Stretch || aimgStyle == ImageAlignEnum.Tile || (val == null && additionalImage == null))
            return rc;

        Rectangle r = rc;
        int spacing = (int)s.GetAttribute("Spacing");
        // Width and height totals are both accumulated; the alignment checks below pick which one
        // to subtract.
        int additionalImageWidth = 0;
        int additionalImageHeight = 0;
        if(additionalImage != null)
        {
            additionalImageWidth = additionalImage.Width + spacing;
            additionalImageHeight = additionalImage.Height + spacing;
        }
        if (val != null)
        {
            additionalImageWidth += val.Width + spacing;
            additionalImageHeight += val.Height + spacing;
        }
        // CenterCenter, Scale, TileStretch, Hide and any other style match none of these branches,
        // so the images then reserve no space. If the reserved size exceeds the cell, the
        // intersection below is empty.
        if (IsLeftAligned(aimgStyle, rightToLeft))
        {
            r.X += additionalImageWidth;
            r.Width -= additionalImageWidth;
        } 
        else if (IsRightAligned(aimgStyle, rightToLeft))
        {
            // Right side: X stays and only the width shrinks.
            r.Width -= additionalImageWidth;
        }
        else if (IsTopAligned(aimgStyle))
        {
            r.Y += additionalImageHeight;
            r.Height -= additionalImageHeight;
        } 
        else if (IsBottomAligned(aimgStyle))
        {
            r.Height -= additionalImageHeight;
        }

        // intersect drawing area
        r.Intersect(rc);
        return r;
    }
    
    /// <summary>
    /// Reports whether the image ends up at the left edge after mirroring. A Right* style counts as
    /// left in right-to-left layout, and a Left* style counts only in left-to-right layout; every
    /// other style returns false.
    /// </summary>
    public static bool IsLeftAligned(ImageAlignEnum aimgStyle, bool rightToLeft)
    {
        switch (aimgStyle)
        {
            case ImageAlignEnum.LeftTop:
            case ImageAlignEnum.LeftCenter:
            case ImageAlignEnum.LeftBottom:
                return !rightToLeft;
            case ImageAlignEnum.RightTop:
            case ImageAlignEnum.RightCenter:
            case ImageAlignEnum.RightBottom:
                return rightToLeft;
        }
        return false;
    }
    /// <summary>
    /// Mirror of IsLeftAligned for the right edge.
    /// </summary>
    public static bool IsRightAligned(ImageAlignEnum aimgStyle, bool rightToLeft)
    {
        switch (aimgStyle)
        {
            case ImageAlignEnum.LeftTop:
            case ImageAlignEnum.LeftCenter:
            case ImageAlignEnum.LeftBottom:
                return rightToLeft;
            case ImageAlignEnum.RightTop:
            case ImageAlignEnum.RightCenter:
            case ImageAlignEnum.RightBottom:
                return !rightToLeft;
            default:
                return false;
        }
    }
    /// <summary>
    /// Only CenterTop counts here; LeftTop and RightTop are handled as side alignments by
    /// IsLeftAligned and IsRightAligned.
    /// </summary>
    public static bool IsTopAligned(ImageAlignEnum aimgStyle)
    {
        return aimgStyle == ImageAlignEnum.CenterTop;
    }
    public static bool IsBottomAligned(ImageAlignEnum aimgStyle)
    {
        return aimgStyle == ImageAlignEnum.CenterBottom;
    }

    /// <summary>
    /// Calculate text drawing options from style and item format.
    /// </summary>
    /// <param name="s">Cell style</param>
    /// <param name="format">Item format</param>
    /// <param name="text">Cell text</param>
    /// <param name="rightToLeft">Right-to-left layout</param>
    /// <returns></returns>
    public static TextFormatFlags GetTextFormat(Style s, IItemStyle format, string text, bool rightToLeft)
    {
        // Base flags keep the caller's clip, use text-box style line breaking and draw ampersands
        // literally instead of as mnemonic prefixes.
        TextFormatFlags tff = TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix;
        // append trimming flag
        StringTrimming trim = (StringTrimming)s.GetAttribute("Trimming");
        // Character and word ellipsis both map to WordEllipsis; other trimming values add no flag.
        if (trim == StringTrimming.EllipsisCharacter || trim == StringTrimming.EllipsisWord)
            tff |= TextFormatFlags.WordEllipsis;
        else if (trim == StringTrimming.EllipsisPath)
            tff |= TextFormatFlags.PathEllipsis;
        // append wrap flag
        if ((bool)s.GetAttribute("Wrap")) tff |= TextFormatFlags.WordBreak;
        // append rtl layout flag
        if (rightToLeft)
        {
            // Numeric text does not get the right-to-left reading flag, so digits and signs keep
            // left-to-right order.
            if (!Types.IsNumeric(text))
            {
                tff |= TextFormatFlags.RightToLeft;
            }
        }

        // append alignment flags
        if ((format == null) || (format.TextAlignment == 0))
        {
            HorzAlignKind ha = (HorzAlignKind)s.GetAttribute("AlignHorz");
            switch (ha)
            {
                case HorzAlignKind.Left:
                case HorzAlignKind.Justify:
                    // Left and Justify mirror in right-to-left layout; Justify has no flag of its
                    // own and is drawn like Left.
                    tff |= rightToLeft ? TextFormatFlags.Right : TextFormatFlags.Left;
                    break;
                case HorzAlignKind.Right:
                    tff |= rightToLeft ? TextFormatFlags.Left : TextFormatFlags.Right;
                    break;
                case HorzAlignKind.Center:
                    tff |= TextFormatFlags.HorizontalCenter;
                    break;
                case HorzAlignKind.General:
                    // General right-aligns numeric text in both layouts and otherwise follows the
                    // reading direction.
                    tff |= Types.IsNumeric(text) ? TextFormatFlags.Right : (rightToLeft ? TextFormatFlags.Right : TextFormatFlags.Left);
                    break;
            }
            VertAlignKind va = (VertAlignKind)s.GetAttribute("AlignVert");
            switch (va)
            {
                case VertAlignKind.Top:
                    // Default is zero, the same as Top, so top alignment adds no bits.
                    tff |= TextFormatFlags.Default;
                    break;
                case VertAlignKind.Center:
                    tff |= TextFormatFlags.VerticalCenter;
                    break;
                case VertAlignKind.Bottom:
                    tff |= TextFormatFlags.Bottom;
                    break;
            }
            return tff;
        }

        // Alignment from the format is not mirrored for right-to-left layout, and a value outside
        // these nine adds no alignment flags.
        switch (format.TextAlignment)
        {
            case ContentAlignment.TopLeft:
                tff |= TextFormatFlags.Top | TextFormatFlags.Left;
                break;
            case ContentAlignment.TopCenter:
                tff |= TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                break;
            case ContentAlignment.TopRight:
                tff |= TextFormatFlags.Top | TextFormatFlags.Right;
                break;
            case ContentAlignment.MiddleLeft:
                tff |= TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                break;
            case ContentAlignment.MiddleCenter:
                tff |= TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                break;
            case ContentAlignment.MiddleRight:
                tff |= TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                break;
            case ContentAlignment.BottomLeft:
                tff |= TextFormatFlags.Bottom | TextFormatFlags.Left;
                break;
            case ContentAlignment.BottomCenter:
                tff |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                break;
            case ContentAlignment.BottomRight:
                tff |= TextFormatFlags.Bottom | TextFormatFlags.Right;
                break;
        }
        return tff;
    }

    /// <summary>
    /// Returns true when editing horizontal text, or when the text holds any character from
    /// zeroWidthChars; null text can only return true through the editing condition.
    /// </summary>
    public static bool HasZeroWidthChars(string text, TextDirectionKind dataType, bool toEdit)
    {
        if (toEdit && dataType == TextDirectionKind.Horizontal)
            return true;
        if (text != null && text.IndexOfAny(zeroWidthChars) > -1)
            return true;
        return dataType == TextDirectionKind.Horizontal && toEdit;
    }

    /// <summary>
    /// Positions img with GetImageBounds, reserving room for imgAdd, then draws it in that
    /// rectangle.
    /// </summary>
    public static void DrawCellImage(Style s, Graphics grfx, Rectangle rc, Image img, ImageAlignEnum imgAlign, bool rightToLeft, Image imgAdd)
    {
        Rectangle rcImg = GetImageBounds(s, rc, img, imgAlign, rightToLeft, imgAdd);
        DrawImageByAlignment(s, grfx, rcImg, img, imgAlign, rightToLeft);
    }

    /// <summary>
    /// Draws value into rcImage according to imgAlign: Stretch scales it to fill, Tile repeats it,
    /// TileStretch uses DrawNineSlice, Hide draws nothing, and the other styles place it with
    /// GetImageBounds.
    /// </summary>
    public static void DrawImageByAlignment(Style s, Graphics grfx, Rectangle rcImage, Image value, ImageAlignEnum imgAlign, bool rightToLeft)
    {
        if (imgAlign == ImageAlignEnum.Stretch)
        {
            grfx.DrawImage(value, rcImage);
            return;
        }
        else if (imgAlign == ImageAlignEnum.Tile)
        {
            // The image is copied to a Bitmap for the texture brush, and the brush is moved to the
            // rectangle's corner so tiling starts at rcImage's top-left instead of the surface
            // origin; both are disposed after filling.
            using (Bitmap bmp = new Bitmap(value))
            using (TextureBrush tb = new TextureBrush(bmp))
            {
                tb.TranslateTransform(rcImage.X, rcImage.Y);
                grfx.FillRectangle(tb, rcImage);
            }
        }
        else if (imgAlign == ImageAlignEnum.TileStretch)
        {
            DrawNineSlice(grfx, value, rcImage);
            return;
        }
        else if (imgAlign != ImageAlignEnum.Hide)
        {
            // This call passes no additional image. When rcImage comes from DrawCellImage it
            // already fits the image, so the positioned styles get a zero offset here.
            Rectangle r = GetImageBounds(s, rc: rcImage, val: value, aimgStyle: imgAlign, rightToLeft: rightToLeft);
            if (r.Width > 0 && r.Height > 0)
            {
                // draw image
                if (imgAlign == ImageAlignEnum.Scale) grfx.DrawImage(value, r);
                else
                {
                    // avoid too big image dimensions that lead to bad quality
                    Bitmap bmp = null;
                    // A metafile larger than the target is rendered into a Bitmap first; value
                    // then points at that copy, which is disposed after drawing while the caller's
                    // image is left alone.
                    if (value is Metafile && (value.Width > r.Width || value.Height > r.Height)) value = bmp = new Bitmap(value);
                    // The source rectangle matches the target size, so the image is drawn unscaled
                    // and only its top-left part shows when it was clipped.
                    Rectangle srcRect = new Rectangle(0, 0, r.Width, r.Height);
                    grfx.DrawImage(value, r, srcRect, GraphicsUnit.Pixel);
                    bmp?.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Create grayscale copy of the brush
    /// </summary>
    internal static T ConvertBrush<T>(this T brush) where T : Brush => (T) brush.ToGrayscaleBrush();

    /// <summary>
    /// Builds a new brush of the same kind with grayscale colors. Brushes other than hatch, linear
    /// gradient and solid are returned as a plain clone, so a new brush object comes back in every
    /// case.
    /// </summary>
    internal static Brush ToGrayscaleBrush(this Brush brush)
    {
        if (brush is HatchBrush hatchBrush)
        {
            return new HatchBrush(hatchBrush.HatchStyle, hatchBrush.ForegroundColor.ToGrayscaleColor(), hatchBrush.BackgroundColor.ToGrayscaleColor());
        }
        if (brush is LinearGradientBrush linearGradientBrush)
        {
            // Only the two linear colors are carried over; the new gradient runs horizontally from
            // the left edge to the right edge of the original brush rectangle.
            return new LinearGradientBrush(new PointF(linearGradientBrush.Rectangle.Left, linearGradientBrush.Rectangle.Top),
                new PointF(linearGradientBrush.Rectangle.Right, linearGradientBrush.Rectangle.Top),
                linearGradientBrush.LinearColors[0].ToGrayscaleColor(), linearGradientBrush.LinearColors[1].ToGrayscaleColor());
        }
        if (brush is SolidBrush solidBrush)
        {
            return new SolidBrush(solidBrush.Color.ToGrayscaleColor());
        }

        return (Brush) brush.Clone();
    }

    /// <summary>
    /// Clones the pen so its other settings carry over, then replaces its color and brush with
    /// grayscale versions.
    /// </summary>
    internal static Pen ToGrayscalePen(this Pen pen)
    {
        Pen res = (Pen) pen.Clone();
        res.Color = pen.Color.ToGrayscaleColor();
        res.Brush = pen.Brush.ToGrayscaleBrush();

        return res;
    }

    internal static Color ToGrayscaleColor(this Color color)
    {
        // Plain average of the three channels with alpha kept: (200, 100, 0) becomes (100, 100,
        // 100).
        int newColor = (color.R + color.G + color.B) / 3;
        return Color.FromArgb(color.A, newColor, newColor, newColor);
    }

    internal static Bitmap ToGrayscaleBitmap(this Image image)
    {
        // Draws the image into a new bitmap of the same size through a color matrix, so the
        // caller's image is not changed.
        Bitmap res = new Bitmap(image.Width, image.Height);

        using (Graphics gr = Graphics.FromImage(res))
        {
            // Each output channel gets 0.3 R + 0.59 G + 0.11 B with no offset, unlike the plain
            // average in ToGrayscaleColor: (200, 100, 0) becomes about 119. Alpha passes through
            // unchanged.
            ColorMatrix colorMatrix = new ColorMatrix(new[]
            {
                new[] { 0.3f, 0.3f, 0.3f, 0f, 0f },
                new[] { 0.59f, 0.59f, 0.59f, 0f, 0f },
                new[] { 0.11f, 0.11f, 0.11f, 0f, 0f },
                new[] { 0f, 0f, 0f, 1f, 0f },
                new[] { 0f, 0f, 0f, 0f, 1f }
            });
            using (ImageAttributes imageAttributes = new ImageAttributes())
            {
                imageAttributes.SetColorMatrix(colorMatrix);
                gr.DrawImage(image, new Rectangle(0, 0, res.Width, res.Height), 0, 0, image.Width,
                          image.Height, GraphicsUnit.Pixel, imageAttributes);
            }
        }
        return res;
    }
}
