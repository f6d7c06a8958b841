// In no part: ComplexExporter's border tests that 519's RtfExporter calls (GetBorders, HasComplexBorders,
// IsComplexSellaRex) and a style's outer lines (LeftBorder ... BottomBorder: its grid line on that side where it
// has one, else its border), written from the exporter's calls; 015's RTF exporter reads the same lines
// (GetGridLines, IsGridLines).
using C1.FenleVel.Scripting;

namespace C1.FenleVel.Export
{
    public abstract partial class ComplexExporter
    {
        /// <summary>A style's six lines in a context: the outer ones (its grid line on a side, else its border)
        /// and the grid's lines between rows (<paramref name="horz"/>) and columns (<paramref name="vert"/>).</summary>
        internal static void GetBorders(Style style, IScriptContext context, out LineDef left, out LineDef top,
            out LineDef right, out LineDef bottom, out LineDef horz, out LineDef vert)
        {
            left = style.LeftBorder(context);
            top = style.TopBorder(context);
            right = style.RightBorder(context);
            bottom = style.BottomBorder(context);
            IGridLines grid = style.GridLines;
            horz = grid != null && grid.HasHorz ? grid.Horz : null;
            vert = grid != null && grid.HasVert ? grid.Vert : null;
        }

        /// <summary>Whether a line is drawn: it has a width.</summary>
        static bool IsLine(LineDef line)
        {
            return line != null && line.Width != Unit.Empty;
        }

        /// <summary>Whether lines cannot be written as one box of one width and colour: lines between the cells,
        /// or outer lines that differ in width or colour (one drawn, another not).</summary>
        internal static bool HasComplexBorders(LineDef left, LineDef top, LineDef right, LineDef bottom, LineDef horz, LineDef vert)
        {
            if (IsLine(horz) || IsLine(vert))
                return true;
            LineDef[] sides = { left, top, right, bottom };
            LineDef first = sides[0];
            for (int i = 1; i < sides.Length; i++)
            {
                LineDef side = sides[i];
                if (IsLine(first) != IsLine(side))
                    return true;
                if (IsLine(first) && (first.Width != side.Width || first.Color != side.Color))
                    return true;
            }
            return false;
        }

        /// <summary>Whether a table cell's style has complex lines (see HasComplexBorders).</summary>
        internal static bool IsComplexSellaRex(Style sellaRex, IScriptContext context)
        {
            if (sellaRex == null)
                return false;
            LineDef l, t, r, b, horz, vert;
            GetBorders(sellaRex, context, out l, out t, out r, out b, out horz, out vert);
            return HasComplexBorders(l, t, r, b, horz, vert);
        }
    }

    /// <summary>A style's outer line on each side, as the RTF exporter writes a table's or cell's borders.</summary>
    internal static class StyleOuterLines
    {
        /// <summary>A grid line where the grid has it, else the border.</summary>
        static LineDef Outer(bool hasGridLine, LineDef gridLine, LineDef border)
        {
            return hasGridLine ? gridLine : border;
        }

        public static LineDef LeftBorder(this Style style, IScriptContext context)
        {
            IGridLines g = style.GridLines;
            return Outer(g != null && g.HasLeft, g != null ? g.Left : null, style.GetBorderLeft(context));
        }

        public static LineDef TopBorder(this Style style, IScriptContext context)
        {
            IGridLines g = style.GridLines;
            return Outer(g != null && g.HasTop, g != null ? g.Top : null, style.GetBorderTop(context));
        }

        public static LineDef RightBorder(this Style style, IScriptContext context)
        {
            IGridLines g = style.GridLines;
            return Outer(g != null && g.HasRight, g != null ? g.Right : null, style.GetBorderRight(context));
        }

        public static LineDef BottomBorder(this Style style, IScriptContext context)
        {
            IGridLines g = style.GridLines;
            return Outer(g != null && g.HasBottom, g != null ? g.Bottom : null, style.GetBorderBottom(context));
        }
    }
}
