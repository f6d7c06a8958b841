// C1PrintDocument's conversions between its resolved unit (the unit its layout resolves lengths in, pixels at
// the creation resolution) and other units or device pixels, in none of its halves: the pages (C1Page's
// drawing and metafiles), the fragments' drawing (lines, round rectangles, field borders), the barcode sizes,
// the column widths of page areas and the exporters (HTML, RTF, XLS, XPS) call them, and the preview (106's
// DocumentHandlerC1Doc: points and rectangles of anchors and locations in its units). Written from them.
using System;
using System.Drawing;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>A length in the resolved unit as a length in <paramref name="to"/> units (pixels at
        /// <paramref name="dpi"/>).</summary>
        public double FromRU(double value, UnitTypeEnum to, float dpi)
        {
            return Utils.ConvertUnits(value, ResolvedUnit, to, CreationDpi, dpi);
        }

        /// <summary>A length in the resolved unit as whole device pixels at <paramref name="dpi"/>: a position
        /// (<paramref name="isPosition"/>) to the nearest pixel; a size likewise, but a positive size never
        /// under one pixel (a thin pen or a small box stays visible).</summary>
        public int FromRU(double value, float dpi, bool isPosition)
        {
            double px = FromRU(value, UnitTypeEnum.Pixel, dpi);
            int result = (int)Math.Round(px);
            if (!isPosition && result == 0 && px > 0)
                result = 1;
            return result;
        }

        /// <summary>A rectangle in the resolved unit as device pixels: its edges to the nearest pixel, so that
        /// rectangles that meet still meet.</summary>
        public Rectangle FromRU(RectangleD value, float dpiX, float dpiY, bool isPosition)
        {
            int left = (int)Math.Round(FromRU(value.Left, UnitTypeEnum.Pixel, dpiX));
            int top = (int)Math.Round(FromRU(value.Top, UnitTypeEnum.Pixel, dpiY));
            int right = (int)Math.Round(FromRU(value.Right, UnitTypeEnum.Pixel, dpiX));
            int bottom = (int)Math.Round(FromRU(value.Bottom, UnitTypeEnum.Pixel, dpiY));
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        /// <summary>A point in the resolved unit as a point in <paramref name="to"/> units (pixels at
        /// <paramref name="dpiX"/>, <paramref name="dpiY"/>): the preview's anchors and locations.</summary>
        public PointD FromRU(PointD value, UnitTypeEnum to, float dpiX, float dpiY)
        {
            return new PointD(FromRU(value.X, to, dpiX), FromRU(value.Y, to, dpiY));
        }

        /// <summary>A rectangle in the resolved unit as a rectangle in <paramref name="to"/> units (pixels at
        /// <paramref name="dpiX"/>, <paramref name="dpiY"/>).</summary>
        public RectangleD FromRU(RectangleD value, UnitTypeEnum to, float dpiX, float dpiY)
        {
            return new RectangleD(FromRU(value.X, to, dpiX), FromRU(value.Y, to, dpiY), FromRU(value.Width, to, dpiX), FromRU(value.Height, to, dpiY));
        }

        /// <summary>A length in <paramref name="from"/> units (pixels at the creation resolution) in the
        /// resolved unit.</summary>
        public double ToRU(double value, UnitTypeEnum from)
        {
            return ToRU(value, from, CreationDpi);
        }

        /// <summary>A length in <paramref name="from"/> units (pixels at <paramref name="dpi"/>) in the resolved
        /// unit.</summary>
        public double ToRU(double value, UnitTypeEnum from, float dpi)
        {
            if (from == UnitTypeEnum.Default)
                from = DefaultUnit;
            return Utils.ConvertUnits(value, from, ResolvedUnit, dpi, CreationDpi);
        }

        /// <summary>An absolute length in <paramref name="to"/> units (pixels at the creation resolution).</summary>
        public double ConvertUnit(Unit unit, UnitTypeEnum to)
        {
            return ConvertUnit(unit, to, CreationDpi);
        }

        /// <summary>An absolute length (the document's default unit where it names none) in
        /// <paramref name="to"/> units (pixels at <paramref name="dpi"/>).</summary>
        public double ConvertUnit(Unit unit, UnitTypeEnum to, float dpi)
        {
            if (!unit.IsAbs)
                throw new ArgumentException("The length is not absolute.", nameof(unit));
            return ConvertUnit(unit.Value, unit.Units, to, dpi);
        }

        /// <summary>A length in <paramref name="from"/> units (the default unit for Default; pixels at the
        /// creation resolution) in <paramref name="to"/> units (pixels at <paramref name="dpi"/>, the creation
        /// resolution where it is 0).</summary>
        public double ConvertUnit(double value, UnitTypeEnum from, UnitTypeEnum to, float dpi)
        {
            if (from == UnitTypeEnum.Default)
                from = DefaultUnit;
            if (to == UnitTypeEnum.Default)
                to = DefaultUnit;
            return Utils.ConvertUnits(value, from, to, CreationDpi, dpi > 0 ? dpi : CreationDpi);
        }
    }
}
