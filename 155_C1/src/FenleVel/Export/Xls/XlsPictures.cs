// In no part: a picture placed in a cell by alignment and scaling, which the report's XLS filter (155's
// TalleRen/XlsFilter.cs) asks of the Excel book's XLPictureShape(image, cellSize, alignment, scale); 389's book
// (C1.ZenraFen) has only XLPictureShape(image, rectangle), so the placement is done here: the picture keeps its
// size in twips (Clip), fills the cell (Stretch) or fits it keeping its proportions (Scale), is aligned in the cell,
// and under Clip what falls outside the cell is cut off the image.
using System;
using System.Drawing;
using ImageScaling = C1.Framework.ImageScaling;
using XLPictureShape = C1.ZenraFen.XLPictureShape;

namespace C1.FenleVel.Export.Xls
{
    internal static class XlsPictures
    {
        private const int TwipsPerInch = 1440;

        /// <summary>A picture of <paramref name="image"/> in a cell of <paramref name="cellSize"/> twips.</summary>
        internal static XLPictureShape InCell(Image image, Size cellSize, ContentAlignment alignment, ImageScaling scale)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            float dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f;
            float dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96f;
            Size size = new Size((int)Math.Round(image.Width * TwipsPerInch / dpiX), (int)Math.Round(image.Height * TwipsPerInch / dpiY));
            switch (scale)
            {
                case ImageScaling.Stretch:
                    size = cellSize;
                    break;
                case ImageScaling.Scale:
                    if (size.Width > 0 && size.Height > 0)
                    {
                        double k = Math.Min((double)cellSize.Width / size.Width, (double)cellSize.Height / size.Height);
                        size = new Size((int)Math.Round(size.Width * k), (int)Math.Round(size.Height * k));
                    }
                    break;
            }

            // ContentAlignment's flags: the centre column 0x222, the right one 0x444, the middle row 0x070, the bottom 0x700
            Rectangle rc = new Rectangle(
                Place(cellSize.Width, size.Width, alignment, 0x222, 0x444),
                Place(cellSize.Height, size.Height, alignment, 0x070, 0x700),
                size.Width, size.Height);

            if (scale == ImageScaling.Clip && rc.Width > 0 && rc.Height > 0)
            {
                Rectangle visible = Rectangle.Intersect(rc, new Rectangle(Point.Empty, cellSize));
                if (visible != rc && visible.Width > 0 && visible.Height > 0)
                {
                    // the part of the image inside the cell, in the image's pixels
                    Rectangle src = new Rectangle(
                        (int)((long)(visible.X - rc.X) * image.Width / rc.Width),
                        (int)((long)(visible.Y - rc.Y) * image.Height / rc.Height),
                        Math.Max(1, (int)((long)visible.Width * image.Width / rc.Width)),
                        Math.Max(1, (int)((long)visible.Height * image.Height / rc.Height)));
                    Bitmap part = new Bitmap(src.Width, src.Height);
                    part.SetResolution(dpiX, dpiY);
                    using (Graphics g = Graphics.FromImage(part))
                        g.DrawImage(image, new Rectangle(Point.Empty, src.Size), src, GraphicsUnit.Pixel);
                    image = part;
                    rc = visible;
                }
            }
            return new XLPictureShape(image, rc);
        }

        /// <summary>Where a picture of <paramref name="size"/> starts in a cell of <paramref name="cell"/> along one
        /// axis: centred, at the far end, else at the start.</summary>
        private static int Place(int cell, int size, ContentAlignment alignment, int centerFlags, int farFlags)
        {
            int flags = (int)alignment;
            if ((flags & centerFlags) != 0)
                return (cell - size) / 2;
            return (flags & farFlags) != 0 ? cell - size : 0;
        }
    }
}
