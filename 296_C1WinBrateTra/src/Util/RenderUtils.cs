/*
 * Computes where a cell's image, optional check image and text go inside a rectangle, builds the
 * TextRenderer flags for that text, draws the image in one of several modes, and converts brushes,
 * pens, colours and images to gray. GetImageRectangle and GetTextRectangle read Spacing, Display
 * and AlignImage from a Style and split the cell between image and text, with the ImageOn* helpers
 * deciding which physical edge the image takes, mirrored in right-to-left mode.
 * RenderImageAfterCheckbox places the image past the check image and passes that box to
 * RenderImage, which lays it out again and draws it, sending TileStretch through TileStretchImage.
 * Apart from a fixed character list that steers the choice of text renderer, the methods share no
 * state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.CoditionalFormatting;
using System.Windows.Forms;
using System.Drawing.Text;

namespace C1.Win.BrateTra.Util
{
    internal static class RenderUtils
    {
        #region stretch image helper

        // draws image in rectangle center(1px width) being translucent
        static public void TileStretchImage(Graphics g, Image img, Rectangle r)
        {
            // Draws the image as a nine-part grid: the four corners are copied at their own pixel
            // size, the four edges stretch along one axis and the middle stretches both ways, so
            // borders keep their thickness at any target size. The plain stretched draw is used
            // only when the target is smaller than the image in both width and height; being
            // smaller in one dimension alone still takes the grid path.
            if (r.Width < img.Width && r.Height < img.Height)
            {
                // too small: use normal drawing
                g.DrawImage(img, r);
                return;
            }

            // minimum size for the tile
            Size siz = new Size(
                Math.Min(img.Width / 3, r.Width / 3),
                Math.Min(img.Height / 3, r.Height / 3));

            // Corner size is a third of the smaller of image and target on each axis, using
            // integer division. Example: a 30x30 image into 100x60 gives 10x10 corners, top and
            // bottom edges drawn from 10 source pixels into 80, and the middle from 10x10 into
            // 80x40. An image under 3 pixels on an axis gets a zero size there, so the corners and
            // the edges that depend on that size are skipped.
            Rectangle rTo, rFrom;

            // draw top
            if (siz.Height > 0 && siz.Width > 0)
            {
                // draw top/left
                rTo = new Rectangle(r.Location, siz);
                rFrom = new Rectangle(Point.Empty, siz);
                g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);

                // draw top/right
                rTo.X = r.Right - siz.Width;
                // Only X moves, so the mirrored corner keeps the same row and size; the source X
                // is measured back from the image's right edge.
                rFrom.X = img.Width - siz.Width;
                g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);

                // draw bottom/left
                rTo = new Rectangle(
                    new Point(r.X, r.Bottom - siz.Height),
                    siz);
                rFrom = new Rectangle(
                    new Point(0, img.Height - siz.Height),
                    siz);
                g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);

                // draw bottom/right
                rTo.X = r.Right - siz.Width;
                rFrom.X = img.Width - siz.Width;
                g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);
            }

            // top
            if (siz.Height > 0)
            {
                // Edge strips span the gap between the corners in both source and target, so the
                // draw stretches them horizontally only.
                rTo = new Rectangle(
                    r.X + siz.Width, r.Y,
                    r.Width - 2 * siz.Width, siz.Height);
                rFrom = new Rectangle(
                    siz.Width, 0,
                    img.Width - 2 * siz.Width, siz.Height);
                g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);

                // bottom
                rTo.Y = r.Bottom - siz.Height;
                rFrom.Y = img.Height - siz.Height;
                g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);
            }

            // left
            if (siz.Width > 0)
            {
                // Side strips span the gap between top and bottom corners, so these draws stretch
                // vertically only.
                rTo = new Rectangle(
                    r.X, r.Y + siz.Height,
                    siz.Width, r.Height - 2 * siz.Height);
                rFrom = new Rectangle(
                    0, siz.Height,
                    siz.Width, img.Height - 2 * siz.Height);
                g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);

                // right
                rTo.X = r.Right - siz.Width;
                rFrom.X = img.Width - siz.Width;
                g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);
            }

            // center
            rTo = new Rectangle(
                r.X + siz.Width, r.Y + siz.Height,
                r.Width - 2 * siz.Width, r.Height - 2 * siz.Height);
            // The middle takes whatever the corners and edges leave in both image and target and
            // is stretched on both axes.
            rFrom = new Rectangle(
                siz.Width, siz.Height,
                img.Width - 2 * siz.Width, img.Height - 2 * siz.Height);
            g.DrawImage(img, rTo, rFrom, GraphicsUnit.Pixel);
        }
        #endregion

        /// <summary>
        /// Returns where the image goes inside r. For layout modes it removes the check image's
        /// width plus spacing (from the left in left-to-right mode, from the right in
        /// right-to-left), caps the box at the image's pixel size, then moves it into the leftover
        /// space by alignment. Stretch, Tile, TileStretch and Hide skip all of this and return r
        /// unchanged, check image area included.
        /// </summary>
        public static Rectangle GetImageRectangle(
            Style s, Rectangle r, Image img,
            AlignImageEnum ai, bool rightToLeft, Image checkImage = null)
        {
            // hidden, strecth, tiled images don't have layout
            if (ai == AlignImageEnum.Hide ||
                ai == AlignImageEnum.Stretch ||
                ai == AlignImageEnum.Tile ||
                ai == AlignImageEnum.TileStretch)
                return r;

            // The attribute is unboxed straight to int, so the style must hold a boxed int under
            // this name or the cast throws.
            var spacing = (int)s.GetAttribute("Spacing");
            if (checkImage != null)
            {
                if (!rightToLeft)
                {
                    r.X += checkImage.Width + spacing;
                    r.Width -= checkImage.Width + spacing;
                }
                else
                {
                    r.Width -= checkImage.Width + spacing;
                }
            }

            // get normal rectangle
            Rectangle ri = r;
            Size szi = img.Size;
            // Capping keeps ri no larger than r; an image bigger than the cell is later cropped,
            // not shrunk, by RenderImage.
            if (szi.Width < ri.Width)
                ri.Width = szi.Width;
            if (szi.Height < ri.Height)
                ri.Height = szi.Height;

            // invert left/right if RTL mode on
            if (rightToLeft)
            {
                // Mirroring the alignment here lets the single offset switch below serve both
                // directions; center alignments and Scale need no change.
                switch (ai)
                {
                    case AlignImageEnum.LeftTop:
                        ai = AlignImageEnum.RightTop;
                        break;
                    case AlignImageEnum.LeftCenter:
                        ai = AlignImageEnum.RightCenter;
                        break;
                    case AlignImageEnum.LeftBottom:
                        ai = AlignImageEnum.RightBottom;
                        break;
                    case AlignImageEnum.RightTop:
                        ai = AlignImageEnum.LeftTop;
                        break;
                    case AlignImageEnum.RightCenter:
                        ai = AlignImageEnum.LeftCenter;
                        break;
                    case AlignImageEnum.RightBottom:
                        ai = AlignImageEnum.LeftBottom;
                        break;
                }
            }

            // get space left
            int cy = r.Height - ri.Height;
            // cx and cy are the free space beside and below the capped box; center cases take half
            // with integer division, so an odd remainder leaves the extra pixel on the right or
            // bottom. Example: r 100 wide and an image 41 wide give cx 59 and a left offset of 29.
            int cx = r.Width - ri.Width;

            // apply layout based on AlignImage setting
            switch (ai)
            {
                case AlignImageEnum.LeftCenter:
                    ri.Offset(0, cy / 2);
                    break;
                case AlignImageEnum.LeftBottom:
                    ri.Offset(0, cy);
                    break;
                case AlignImageEnum.RightTop:
                    ri.Offset(cx, 0);
                    break;
                case AlignImageEnum.RightCenter:
                    ri.Offset(cx, cy / 2);
                    break;
                case AlignImageEnum.RightBottom:
                    ri.Offset(cx, cy);
                    break;
                case AlignImageEnum.CenterTop:
                    ri.Offset(cx / 2, 0);
                    break;
                case AlignImageEnum.CenterCenter:
                    ri.Offset(cx / 2, cy / 2);
                    break;
                case AlignImageEnum.CenterBottom:
                    ri.Offset(cx / 2, cy);
                    break;
                // scale image to fit inside cell
                case AlignImageEnum.Scale:
                    // Compares aspect ratios by cross-multiplying to avoid fractions, fits the
                    // image to the tighter side and centers it. Example: r 100x50 with a 40x40
                    // image: 100*40 exceeds 50*40, so the width becomes 50*40/40 = 50 and the
                    // 50x50 box is offset 25 to the right.
                    ri = r;
                    if (ri.Width * szi.Height > ri.Height * szi.Width)
                    {
                        ri.Width = ri.Height * szi.Width / szi.Height;
                    }
                    else
                    {
                        ri.Height = ri.Width * szi.Height / szi.Width;
                    }
                    cy = r.Height - ri.Height;
                    cx = r.Width - ri.Width;
                    ri.Offset(cx / 2, cy / 2);
                    break;
                case AlignImageEnum.LeftTop:
                default:
                    break;
            }

            // return image rectangle
            ri.Intersect(r);
            return ri;
        }

        /// <summary>
        /// Returns the part of r left for text after the check image and image take their share.
        /// Only Left*, Right*, CenterTop and CenterBottom alignments shrink it; CenterCenter,
        /// Scale, Hide and TileStretch pass every branch below untouched and get r back.
        /// </summary>
        public static Rectangle GetTextRectangle(Style s, Rectangle r, Image img, bool rightToLeft, Image checkImage = null)
        {
            // overlay docked cell: use entire cell
            var disp = (DisplayEnum)s.GetAttribute("Display");

            // return entire cell for overlaay images
            if (disp == DisplayEnum.Overlay)
                return r;

            // get style attributes
            var ai = (AlignImageEnum)s.GetAttribute("AlignImage");

            // image doesn't get any space in these modes
            if (ai == AlignImageEnum.Stretch ||
                ai == AlignImageEnum.Tile ||
                img == null && checkImage == null)
                return r;

            // reduce the space we give the text based on spacing and alignment
            Rectangle rt = r;
            int spacing = (int)s.GetAttribute("Spacing");
            int dx = 0, dy = 0;

            // dx and dy add up the widths and heights of both images, each followed by one
            // spacing. Example: a 16-pixel check image, a 20-pixel image and spacing 2 give dx =
            // 18 + 22 = 40, so left-placed text starts 40 pixels in and is 40 narrower.
            if (checkImage != null)
            {
                dx = checkImage.Width + spacing;
                dy = checkImage.Height + spacing;
            }
            if (img != null)
            {
                dx += img.Width + spacing;
                dy += img.Height + spacing;
            }

            // Only one edge is reserved; the helpers apply the right-to-left mirroring, so a Left
            // alignment in right-to-left mode trims the right side.
            if (ImageOnLeft(ai, rightToLeft))
            {
                rt.X += dx;
                rt.Width -= dx;
            }
            else if (ImageOnRight(ai, rightToLeft))
            {
                rt.Width -= dx;
            }
            else if (ImageOnTop(ai))
            {
                rt.Y += dy;
                rt.Height -= dy;
            }
            else if (ImageOnBottom(ai))
            {
                rt.Height -= dy;
            }

            // return text rectangle
            rt.Intersect(r);
            // When the reserved space exceeds the cell, Rectangle.Intersect yields
            // Rectangle.Empty, so callers get no text area rather than a negative one.
            return rt;
        }

        /// <summary>
        /// True for the physical left edge: Left* alignments in left-to-right mode or Right*
        /// alignments in right-to-left mode; centered and other values give false.
        /// </summary>
        public static bool ImageOnLeft(AlignImageEnum ai, bool rightToLeft)
        {
            switch (ai)
            {
                case AlignImageEnum.LeftTop:
                case AlignImageEnum.LeftCenter:
                case AlignImageEnum.LeftBottom:
                    return !rightToLeft;

                case AlignImageEnum.RightTop:
                case AlignImageEnum.RightCenter:
                case AlignImageEnum.RightBottom:
                    return rightToLeft;
            }
            return false;
        }

        /// <summary>
        /// Mirror of ImageOnLeft for the physical right edge, so for any Left* or Right* alignment
        /// exactly one of the two is true.
        /// </summary>
        public static bool ImageOnRight(AlignImageEnum ai, bool rightToLeft)
        {
            switch (ai)
            {
                case AlignImageEnum.LeftTop:
                case AlignImageEnum.LeftCenter:
                case AlignImageEnum.LeftBottom:
                    return rightToLeft;

                case AlignImageEnum.RightTop:
                case AlignImageEnum.RightCenter:
                case AlignImageEnum.RightBottom:
                    return !rightToLeft;
            }
            return false;
        }

        /// <summary>
        /// Only CenterTop counts here; LeftTop and RightTop are already taken as side placements by
        /// the checks before this one in GetTextRectangle.
        /// </summary>
        public static bool ImageOnTop(AlignImageEnum ai)
        {
            return ai == AlignImageEnum.CenterTop;
        }

        /// <summary>
        /// Only CenterBottom counts; LeftBottom and RightBottom are side placements.
        /// </summary>
        public static bool ImageOnBottom(AlignImageEnum ai)
        {
            return ai == AlignImageEnum.CenterBottom;
        }

        /// <summary>
        /// Builds TextRenderer flags from the style's trimming, wrap and alignment. A nonzero
        /// TextAlignment on the item style overrides AlignHorz and AlignVert and returns early;
        /// ContentAlignment has no zero member, so zero works as unset.
        /// </summary>
        public static TextFormatFlags GetTextFormatFlags(Style styleDisplay, IItemStyle itemStyle, string str, bool rightToLeft)
        {
            // NoPrefix draws an ampersand literally instead of as a mnemonic underline;
            // PreserveGraphicsClipping keeps any clip region already set on the Graphics.
            TextFormatFlags flags = TextFormatFlags.NoPrefix |
                TextFormatFlags.TextBoxControl |
                TextFormatFlags.PreserveGraphicsClipping;

            // trimming
            var trim = (StringTrimming)styleDisplay.GetAttribute("Trimming");
            switch (trim)
            {
                // Character and word ellipsis both map to WordEllipsis; trimming values not listed
                // add no ellipsis flag.
                case StringTrimming.EllipsisCharacter:
                case StringTrimming.EllipsisWord:
                    flags |= TextFormatFlags.WordEllipsis;
                    break;
                case StringTrimming.EllipsisPath:
                    flags |= TextFormatFlags.PathEllipsis;
                    break;
            }

            // word wrapping
            if ((bool)styleDisplay.GetAttribute("Wrap"))
            {
                flags |= TextFormatFlags.WordBreak;
            }

            if (rightToLeft)
            {
                // Strings that Types.IsNumeric accepts keep left-to-right reading order even in
                // right-to-left mode.
                if (!Types.IsNumeric(str))
                    flags |= TextFormatFlags.RightToLeft;
            }

            // horizontal alignment
            if (itemStyle != null && itemStyle.TextAlignment != 0)
            {
                switch (itemStyle.TextAlignment)
                {
                    case System.Drawing.ContentAlignment.TopLeft:
                        // TextFormatFlags.Top and Left are zero, so OR-ing them adds nothing and
                        // leaves the default top-left placement.
                        flags |= TextFormatFlags.Top;
                        flags |= TextFormatFlags.Left;
                        break;
                    case System.Drawing.ContentAlignment.TopCenter:
                        flags |= TextFormatFlags.Top;
                        flags |= TextFormatFlags.HorizontalCenter;
                        break;
                    case System.Drawing.ContentAlignment.TopRight:
                        flags |= TextFormatFlags.Top;
                        flags |= TextFormatFlags.Right;
                        break;
                    case System.Drawing.ContentAlignment.MiddleLeft:
                        flags |= TextFormatFlags.VerticalCenter;
                        flags |= TextFormatFlags.Left;
                        break;
                    case System.Drawing.ContentAlignment.MiddleCenter:
                        flags |= TextFormatFlags.VerticalCenter;
                        flags |= TextFormatFlags.HorizontalCenter;
                        break;
                    case System.Drawing.ContentAlignment.MiddleRight:
                        flags |= TextFormatFlags.VerticalCenter;
                        flags |= TextFormatFlags.Right;
                        break;
                    case System.Drawing.ContentAlignment.BottomLeft:
                        flags |= TextFormatFlags.Bottom;
                        flags |= TextFormatFlags.Left;
                        break;
                    case System.Drawing.ContentAlignment.BottomCenter:
                        flags |= TextFormatFlags.Bottom;
                        flags |= TextFormatFlags.HorizontalCenter;
                        break;
                    case System.Drawing.ContentAlignment.BottomRight:
                        flags |= TextFormatFlags.Bottom;
                        flags |= TextFormatFlags.Right;
                        break;
                }
                return flags;
            }

            var align = (AlignHorzEnum)styleDisplay.GetAttribute("AlignHorz");
            switch (align)
            {
                // Justify has no TextFormatFlags counterpart and is laid out like Near. Near and
                // Far swap physical sides in right-to-left mode, so Far with rightToLeft true
                // yields Left.
                case AlignHorzEnum.Near:
                case AlignHorzEnum.Justify:
                    flags |= rightToLeft ? TextFormatFlags.Right : TextFormatFlags.Left;
                    break;
                case AlignHorzEnum.Far:
                    flags |= rightToLeft ? TextFormatFlags.Left : TextFormatFlags.Right;
                    break;
                case AlignHorzEnum.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case AlignHorzEnum.General:
                    // General right-aligns numeric text in either direction and otherwise aligns
                    // to the start of the reading direction.
                    flags |= Types.IsNumeric(str) ? TextFormatFlags.Right : rightToLeft ? TextFormatFlags.Right : TextFormatFlags.Left;
                    break;
            }

            // vertical align
            var avert = (AlignVertEnum)styleDisplay.GetAttribute("AlignVert");
            // Values outside these three add no vertical flag, which leaves the zero-valued Top
            // placement.
            switch (avert)
            {
                case AlignVertEnum.Top:
                    flags |= TextFormatFlags.Top;
                    break;
                case AlignVertEnum.Center:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case AlignVertEnum.Bottom:
                    flags |= TextFormatFlags.Bottom;
                    break;
            }

            return flags;
        }

        #region TextRenderer drawing methods
        /// <summary>
        /// Text containing any of these characters forces the TextRenderer path in
        /// GetUseTextRenderer, whatever the direction or the caller's setting.
        /// </summary>
        private static char[] _unsupportedChars = { '\u200D', '\uE0D0', '\uF154' };

        /// <summary>
        /// Returns true to draw with TextRenderer and false for GDI+. The character check runs
        /// before the direction check, so listed characters win even for rotated text.
        /// </summary>
        public static bool GetUseTextRenderer(string str, TextDirEnum td, bool useTextRenderer)
        {
            // ClearType renderer doesn't work with vertical rotated text, so force GDI+
            if (useTextRenderer && td == TextDirEnum.LeftRight)
                return true;

            if (str != null && str.IndexOfAny(_unsupportedChars) > -1)
                return true;

            if (td != TextDirEnum.LeftRight)
                return false;

            return useTextRenderer;
        }

        #endregion

        #region Render methods
        /// <summary>
        /// Reserves room for the check image when placing the image, then draws it. RenderImage
        /// lays out r1 again without the check image; for the fixed-position alignments r1 already
        /// has the image's placed size, so that second pass leaves it in place.
        /// </summary>
        public static void RenderImageAfterCheckbox(Style s, Graphics g, Rectangle r, Image img, AlignImageEnum ai, bool rightToLeft, Image checkImage)
        {
            var r1 = GetImageRectangle(s, r, img, ai, rightToLeft, checkImage);
            RenderImage(s, g, r1, img, ai, rightToLeft);
        }

        /// <summary>
        /// Draws img into r by ai. Stretch, Tile and TileStretch cover all of r; other modes draw
        /// into the box from GetImageRectangle and draw nothing when that box is empty.
        /// </summary>
        public static void RenderImage(Style s, Graphics g, Rectangle r, Image img, AlignImageEnum ai, bool rightToLeft)
        {
            switch (ai)
            {
                case AlignImageEnum.Stretch:
                    g.DrawImage(img, r);
                    break;
                case AlignImageEnum.Tile:
                    // The brush is built from a Bitmap copy, and the translation anchors the tile
                    // grid at r's corner instead of the Graphics origin, so tiles line up with the
                    // cell wherever it sits.
                    using (var bmp1 = new Bitmap(img))
                    using (TextureBrush b = new TextureBrush(bmp1))
                    {
                        b.TranslateTransform(r.X, r.Y);
                        g.FillRectangle(b, r);
                    }
                    break;
                case AlignImageEnum.TileStretch:
                    TileStretchImage(g, img, r);
                    break;
                case AlignImageEnum.Hide:
                    break;
                default:
                    {
                        var r1 = GetImageRectangle(s, r, img, ai, rightToLeft);
                        if (r1.Width > 0 && r1.Height > 0)
                        {
                            // compensate GDI+ scalability problems:
                            //  see: http://msdn2.microsoft.com/en-US/library/ms535526.aspx
                            if (ai == AlignImageEnum.Scale)
                            {
                                // Scale draws the whole image resized into the aspect-fitted box.
                                g.DrawImage(img, r1);
                            }
                            else
                            {
                                // metafiles cannot be upsampled, convert to bitmap
                                if (img is Metafile)
                                {
                                    // Conversion happens only when the metafile exceeds the box on
                                    // some axis, the case where the draw below crops it.
                                    if (img.Width > r1.Width || img.Height > r1.Height)
                                        img = new Bitmap(img);
                                }

                                // The source rectangle has the box's size at the image origin, so
                                // drawing is 1:1 in pixels and a larger image shows only its
                                // top-left part. Example: a 64x64 image in a 32x32 box draws
                                // source pixels 0 to 31 on each axis.
                                var rSrc = new Rectangle(0, 0, r1.Width, r1.Height);
                                g.DrawImage(img, r1, rSrc, GraphicsUnit.Pixel);
                            }
                        }
                    }
                    break;
            }
        }

        #endregion

        #region grayscale conversions

        /// <summary>
        /// Casts the non-generic result through object back to T, which succeeds only when the
        /// returned brush is a T.
        /// </summary>
        internal static T ConvertToGrayscale<T>(this T brush) where T : Brush
        {
            return (T)(object)ConvertToGrayscale((Brush)brush);
        }

        /// <summary>
        /// Returns a new brush the caller owns; hatch, linear gradient and solid brushes are
        /// rebuilt with gray colours, and any other brush type is cloned with its colours
        /// untouched.
        /// </summary>
        internal static Brush ConvertToGrayscale(this Brush original)
        {
            if (original is HatchBrush)
            {
                var hatchBrush = (HatchBrush)original;
                return new HatchBrush(hatchBrush.HatchStyle,
                    hatchBrush.ForegroundColor.ConvertToGrayscale(), hatchBrush.BackgroundColor.ConvertToGrayscale());
            }
            if (original is LinearGradientBrush)
            {
                var b = (LinearGradientBrush)original;
                // The gray gradient runs horizontally from the source rectangle's top-left to its
                // top-right and uses the first two linear colours; blend and transform settings
                // are not carried onto it.
                return new LinearGradientBrush(new PointF(b.Rectangle.Left, b.Rectangle.Top),
                    new PointF(b.Rectangle.Right, b.Rectangle.Top),
                    b.LinearColors[0].ConvertToGrayscale(), b.LinearColors[1].ConvertToGrayscale());
            }

            if (original is SolidBrush)
            {
                var b = (SolidBrush)original;
                return new SolidBrush(b.Color.ConvertToGrayscale());
            }

            return (Brush)original.Clone();
        }

        /// <summary>
        /// Clones the pen so width, dash and other settings carry over, then replaces its colour
        /// and brush with gray versions; the caller owns the returned pen.
        /// </summary>
        internal static Pen ConvertToGrayscale(this Pen original)
        {
            var p = (Pen)original.Clone();
            p.Color = original.Color.ConvertToGrayscale();
            p.Brush = original.Brush.ConvertToGrayscale();
            return p;
        }

        /// <summary>
        /// Uses the plain average of R, G and B, keeping alpha. Example: pure red (255,0,0) becomes
        /// (85,85,85); integer division drops any remainder.
        /// </summary>
        internal static Color ConvertToGrayscale(this Color original)
        {
            var intensity = (original.R + original.G + original.B) / 3;
            return Color.FromArgb(original.A, intensity, intensity, intensity);
        }

        /// <summary>
        /// Returns a new bitmap of the same pixel size with each pixel replaced by a weighted
        /// luminance; the caller owns it.
        /// </summary>
        internal static Bitmap ConvertToGrayscale(this Image original)
        {
            var result = new Bitmap(original.Width, original.Height);

            using (var g = Graphics.FromImage(result))
            {
                // Rows are the input R, G, B, A and constant terms and the first three columns are
                // the output R, G and B, so every output channel gets 0.3R + 0.59G + 0.11B and
                // alpha passes through. Example: pure red gives about 76 per channel, against 85
                // from the Color overload's plain average.
                var colorMatrix = new ColorMatrix(new[]
                {
                    new[] { .3f, .3f, .3f, 0f, 0f },
                    new[] { .59f, .59f, .59f, 0f, 0f },
                    new[] { .11f, .11f, .11f, 0f, 0f },
                    new[] { 0f, 0f, 0f, 1f, 0f },
                    new[] { 0f, 0f, 0f, 0f, 1f },
                });

                using (var ia = new ImageAttributes())
                {
                    ia.SetColorMatrix(colorMatrix);
                    // Source coordinates are in pixels, so the whole original maps onto the result
                    // 1:1 whatever its resolution setting.
                    g.DrawImage(
                        original,
                        new Rectangle(0, 0, result.Width, result.Height),
                        0,
                        0,
                        original.Width,
                        original.Height,
                        GraphicsUnit.Pixel,
                        ia);

                }
            }

            return result;
        }
        #endregion

    }
}
