// In no part: drawing an image into a box by an image alignment (the style's ImageAlign: where in the box,
// stretched either way, keeping its aspect ratio, tiled), written from its callers (015's image helpers of the
// barcode and field fragments, 015's RenderInputFragment, 018's Field, 519's barcode layout, 019's barcode
// helper).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        /// <summary>Draws <paramref name="image"/> in <paramref name="bounds"/> (device units) as the alignment
        /// places it; with <paramref name="clip"/> nothing is drawn outside the box.</summary>
        public static void DrawImage(Graphics graphics, Image image, Rectangle bounds, IImageAlign align, ImageAttributes attributes, bool clip)
        {
            DrawImage(graphics, image, bounds, bounds, align, attributes, clip);
        }

        /// <summary>Draws <paramref name="image"/> laid out in <paramref name="bounds"/> and clipped to
        /// <paramref name="clipBounds"/>; with <paramref name="clipToBounds"/> not outside the box either.</summary>
        public static void DrawImage(Graphics graphics, Image image, Rectangle bounds, Rectangle clipBounds, IImageAlign align, ImageAttributes attributes, bool clipToBounds)
        {
            if (image == null || bounds.Width <= 0 || bounds.Height <= 0)
                return;
            GraphicsState state = graphics.Save();
            try
            {
                if (clipBounds != bounds || clipToBounds)
                {
                    Rectangle clipRect = clipToBounds ? Rectangle.Intersect(clipBounds, bounds) : clipBounds;
                    graphics.SetClip(clipRect, CombineMode.Intersect);
                }
                SizeF size = GetImageDrawSize(graphics, image, bounds, align);
                if (size.Width <= 0 || size.Height <= 0)
                    return;
                bool tileHorz = align != null && align.TileHorz && !align.StretchHorz;
                bool tileVert = align != null && align.TileVert && !align.StretchVert;
                PointF origin = PlaceImage(size, bounds, align);
                float x0 = origin.X, y0 = origin.Y;
                if (tileHorz)
                    while (x0 > bounds.Left)
                        x0 -= size.Width;
                if (tileVert)
                    while (y0 > bounds.Top)
                        y0 -= size.Height;
                for (float y = y0; y < bounds.Bottom; y += size.Height)
                {
                    for (float x = x0; x < bounds.Right; x += size.Width)
                    {
                        DrawImageAt(graphics, image, new RectangleF(x, y, size.Width, size.Height), attributes);
                        if (!tileHorz)
                            break;
                    }
                    if (!tileVert)
                        break;
                }
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        private static void DrawImageAt(Graphics graphics, Image image, RectangleF dest, ImageAttributes attributes)
        {
            if (attributes == null)
            {
                graphics.DrawImage(image, dest);
                return;
            }
            PointF[] corners = { dest.Location, new PointF(dest.Right, dest.Top), new PointF(dest.Left, dest.Bottom) };
            graphics.DrawImage(image, corners, new RectangleF(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, attributes);
        }

        /// <summary>The image's drawn size: stretched to the box where the alignment says so (uniformly when it
        /// keeps the aspect ratio or fits best), else its own size at the device's resolution.</summary>
        private static SizeF GetImageDrawSize(Graphics graphics, Image image, Rectangle bounds, IImageAlign align)
        {
            SizeF natural = GetImageSize(image, UnitTypeEnum.Pixel, graphics.DpiX, graphics.DpiY);
            if (align == null || natural.Width <= 0 || natural.Height <= 0)
                return natural;
            bool stretchHorz = align.StretchHorz || align.BestFit;
            bool stretchVert = align.StretchVert || align.BestFit;
            if (stretchHorz && stretchVert)
            {
                if (!align.KeepAspectRatio && !align.BestFit)
                    return new SizeF(bounds.Width, bounds.Height);
                float scale = Math.Min(bounds.Width / natural.Width, bounds.Height / natural.Height);
                return new SizeF(natural.Width * scale, natural.Height * scale);
            }
            if (stretchHorz)
                return align.KeepAspectRatio
                    ? new SizeF(bounds.Width, natural.Height * bounds.Width / natural.Width)
                    : new SizeF(bounds.Width, natural.Height);
            if (stretchVert)
                return align.KeepAspectRatio
                    ? new SizeF(natural.Width * bounds.Height / natural.Height, bounds.Height)
                    : new SizeF(natural.Width, bounds.Height);
            return natural;
        }

        /// <summary>Where an image of <paramref name="size"/> starts in the box by the alignment (left or top when
        /// there is none).</summary>
        private static PointF PlaceImage(SizeF size, Rectangle bounds, IImageAlign align)
        {
            float x = bounds.Left, y = bounds.Top;
            if (align != null)
            {
                if (align.AlignHorz == ImageAlignHorzEnum.Center)
                    x = bounds.Left + (bounds.Width - size.Width) / 2;
                else if (align.AlignHorz == ImageAlignHorzEnum.Right)
                    x = bounds.Right - size.Width;
                if (align.AlignVert == ImageAlignVertEnum.Center)
                    y = bounds.Top + (bounds.Height - size.Height) / 2;
                else if (align.AlignVert == ImageAlignVertEnum.Bottom)
                    y = bounds.Bottom - size.Height;
            }
            return new PointF(x, y);
        }
    }
}
