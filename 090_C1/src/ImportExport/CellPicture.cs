// Written from its caller (the exporter, which puts a cell's image on the sheet with the cell's alignment and
// scaling): the workbook library's picture shape takes only an image and a rectangle, so the rectangle in the cell
// (in twips) is worked out here.
using System;
using System.Drawing;
using C1.Win.BrateTra.Util.Enums;
using C1.ZenraFen;

namespace C1.Win.BrateTra
{
    internal static class CellPicture
    {
        internal static XLPictureShape Create(Image image, Size cell, ContentAlignment alignment, ImageScaling scaling)
        {
            Size size = new Size(C1XLBook.PixelsToTwips(image.Width), C1XLBook.PixelsToTwips(image.Height));
            if (scaling == ImageScaling.Stretch)
                size = cell;
            else if (scaling == ImageScaling.Scale && size.Width > 0 && size.Height > 0)
            {
                double f = Math.Min((double)cell.Width / size.Width, (double)cell.Height / size.Height);
                size = new Size((int)(size.Width * f), (int)(size.Height * f));
            }
            int x = 0, y = 0;
            switch (alignment)
            {
                case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter:
                    x = (cell.Width - size.Width) / 2; break;
                case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
                    x = cell.Width - size.Width; break;
            }
            switch (alignment)
            {
                case ContentAlignment.MiddleLeft: case ContentAlignment.MiddleCenter: case ContentAlignment.MiddleRight:
                    y = (cell.Height - size.Height) / 2; break;
                case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                    y = cell.Height - size.Height; break;
            }
            return new XLPictureShape(image, new Rectangle(Math.Max(0, x), Math.Max(0, y), size.Width, size.Height));
        }
    }
}
