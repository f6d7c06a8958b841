// In no part: helpers of the XLS exporter (519's XlsExporter, made partial) that its file calls and lacks, written
// from their callers: whether a table cell's own style paints a background (then it, not the style of the object
// in the cell, gives the cell's look) and the grid lines a table draws between its cells (applied to each cell's
// sides: the vertical line to its left and right, the horizontal one to its top and bottom).
using C1.FenleVel.Scripting;

namespace C1.FenleVel.Export
{
    public partial class XlsExporter
    {
        /// <summary>Whether <paramref name="style"/> paints a background: a visible back colour or an image.</summary>
        private static bool HasCellBackground(Style style, IScriptContext sc)
        {
            if (style == null)
                return false;
            System.Drawing.Color back = style.GetBackColor(sc);
            return (!Utils.IsColorEmpty(back) && !Utils.IsColorTransparent(back)) || style.BackgroundImage != null;
        }

        /// <summary>The lines a table's style draws between its cells: <paramref name="leftL"/> the vertical one,
        /// <paramref name="topL"/> the horizontal one (each its outer line where no inner one is set); null for
        /// none.</summary>
        private static void GetBordersFromTable(Style style, IScriptContext sc, out LineDef leftL, out LineDef topL)
        {
            leftL = topL = null;
            if (style == null || !style.IsHasGridLines())
                return;
            IGridLines grid = style.GridLines;
            leftL = grid.Vert ?? grid.Left;
            topL = grid.Horz ?? grid.Top;
        }
    }
}
