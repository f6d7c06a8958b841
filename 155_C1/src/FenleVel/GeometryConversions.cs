// What the text layout (015's C1GdiPlusText) and the drawing of shapes take of the core's value types and of
// GraphicsUtils beyond 155's src/FenleVel/Core: GDI+'s float point and rectangle as the double ones, a tolerant
// intersection, a pixel rectangle in other units, a box filled with a style's brush or back colour. Written from
// their callers.
using System.Drawing;

namespace C1.FenleVel
{
    public partial struct PointD
    {
        public static implicit operator PointD(PointF value)
        {
            return new PointD(value.X, value.Y);
        }

        // a pixel point as a double one (519's tab text renderer's pixel positions): the implicit conversion in
        // Native/XpsPageParts.cs
    }

    public partial struct RectangleD
    {
        public static implicit operator RectangleD(RectangleF value)
        {
            return new RectangleD(value.X, value.Y, value.Width, value.Height);
        }

        /// <summary>Whether the rectangles share more than the comparer's tolerance (ones that only touch do
        /// not).</summary>
        internal bool IntersectsWith(Utils.FC fc, RectangleD rc)
        {
            return fc.IsPiecesIntersect(Left, Right, rc.Left, rc.Right) && fc.IsPiecesIntersect(Top, Bottom, rc.Top, rc.Bottom);
        }
    }

    internal static partial class Utils
    {
        /// <summary>A pixel rectangle in <paramref name="to"/> units.</summary>
        public static RectangleD ConvertUnits(Rectangle value, UnitTypeEnum from, UnitTypeEnum to, float dpiX, float dpiY)
        {
            return ConvertUnits(new RectangleD(value.X, value.Y, value.Width, value.Height), from, to, dpiX, dpiY);
        }
    }

    internal static partial class GraphicsUtils
    {
        /// <summary>Fills a box with the style's brush, or its back colour where it has no brush (nothing where
        /// the colour paints nothing).</summary>
        public static void FillRect(Graphics graphics, Style style, float x, float y, float width, float height)
        {
            if (style == null || width <= 0 || height <= 0)
                return;
            Brush brush = style.Brush;
            if (brush != null)
            {
                graphics.FillRectangle(brush, x, y, width, height);
                return;
            }
            Color backColor = style.BackColor;
            if (IsColorEmpty(backColor))
                return;
            using (SolidBrush solid = new SolidBrush(backColor))
                graphics.FillRectangle(solid, x, y, width, height);
        }
    }
}
