// In no part: GraphicsUtils' fill of a shape's box by the style's properties named by id (015's ellipse, pie, arc,
// rectangle and round rectangle pass ShapeFillColor and ShapeFillBrush, 55 and 54; 017's polygon the same with a
// context), written from those callers beside Ex's FillRect by the style's back colour.
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        /// <summary>Fills a box with the style's brush property <paramref name="brushKey"/>, or where it has none its
        /// colour property <paramref name="colorKey"/> (nothing where the colour paints nothing).</summary>
        public static void FillRect(Graphics graphics, Style style, int colorKey, int brushKey, float x, float y, float width, float height)
        {
            if (style == null || width <= 0 || height <= 0)
                return;
            Brush brush = style.GetPropValue(brushKey) as Brush;
            if (brush != null)
            {
                graphics.FillRectangle(brush, x, y, width, height);
                return;
            }
            object color = style.GetPropValue(colorKey);
            if (!(color is Color) || ((Color)color).IsEmpty || ((Color)color).A == 0)
                return;
            using (SolidBrush solid = new SolidBrush((Color)color))
                graphics.FillRectangle(solid, x, y, width, height);
        }

        /// <summary>The same in a context (015's style keeps no values of a context: its own are taken).</summary>
        public static void FillRect(Graphics graphics, Style style, IScriptContext context, int colorKey, int brushKey, float x, float y, float width, float height)
        {
            FillRect(graphics, style, colorKey, brushKey, x, y, width, height);
        }
    }
}
