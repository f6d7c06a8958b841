// In no part: the names 519's XPS page and fragment renderers give Style's values in a context (the obfuscated
// m_p: a property's value, m_ce: the shape's line, m_cd: its fill colour, m_cc: its fill brush, m_ac: the image alignment; and the
// border's GetIsBorderSpecified, GetBorderLineDef, GetBorderRadiusX/Y), over the values Style has.
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    internal static class StyleXpsNames
    {
        /// <summary>A property's value (its default where the style has none), as a context sees it.</summary>
        public static object m_p(this Style style, int propKey, IScriptContext context)
        {
            return style.GetPropValue(propKey);
        }

        public static LineDef m_ce(this Style style, IScriptContext context)
        {
            return style.GetShapeLine(context);
        }

        public static Color m_cd(this Style style, IScriptContext context)
        {
            return style.ShapeFillColor;
        }

        public static Brush m_cc(this Style style, IScriptContext context)
        {
            return style.ShapeFillBrush;
        }

        /// <summary>The image alignment as a value.</summary>
        public static ImageAlign m_ac(this Style style, IScriptContext context)
        {
            IImageAlign align = style.GetImageAlign(context);
            if (align is ImageAlign)
                return (ImageAlign)align;
            return new ImageAlign(align.AlignHorz, align.AlignVert, align.StretchHorz, align.StretchVert, align.KeepAspectRatio, align.TileHorz, align.TileVert);
        }

        /// <summary>Whether any side of the border has a line.</summary>
        public static bool GetIsBorderSpecified(this Style style, IScriptContext context)
        {
            return HasLine(style.GetBorderLeft(context)) || HasLine(style.GetBorderTop(context))
                || HasLine(style.GetBorderRight(context)) || HasLine(style.GetBorderBottom(context));
        }

        /// <summary>The line of the border: the first side that has one (top, left, right, bottom), else null.</summary>
        public static LineDef GetBorderLineDef(this Style style, IScriptContext context)
        {
            LineDef[] sides = { style.GetBorderTop(context), style.GetBorderLeft(context), style.GetBorderRight(context), style.GetBorderBottom(context) };
            foreach (LineDef side in sides)
                if (HasLine(side))
                    return side;
            return null;
        }

        public static LengthBase GetBorderRadiusX(this Style style, IScriptContext context)
        {
            return style.Borders.RadiusX.AsUnit;
        }

        public static LengthBase GetBorderRadiusY(this Style style, IScriptContext context)
        {
            return style.Borders.RadiusY.AsUnit;
        }

        private static bool HasLine(LineDef line)
        {
            return line != null && !line.IsEmpty();
        }
    }
}
