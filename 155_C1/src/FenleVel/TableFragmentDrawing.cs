// In no part: a table fragment drawn through callbacks, under the obfuscated name 519's XPS table renderer
// (TableFragmentRenderer) calls (m_az): for each cell the fragment shows, its style's box (the cell's style in the
// table's context), then the content fragments of the cell's object, then the cell's borders (one rectangle where
// the four sides are alike, else a line a side); last the table's grid lines (its style's inner lines between the
// rows and columns it shows, its outer lines around them). Positions are pixels at the given resolution in the
// caller's frame (the fragment's areas in <c>dp</c>).
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>Paints a cell's style box.</summary>
    internal delegate void TableCellStyleHandler(object sender, Rectangle bounds, Style style, IScriptContext context);

    /// <summary>Renders a fragment of a cell's content in its bounds (pixels).</summary>
    internal delegate void TableCellFragmentHandler(object sender, RenderFragment cellFragment, Rectangle bounds, Rectangle canvasBounds,
        bool renderInputControls, bool renderChildren, bool writeMetafileComments);

    /// <summary>Draws a grid line (or one side of a cell's border) of a width in pixels.</summary>
    internal delegate void TableGridLineHandler(object sender, Point start, Point end, LineDef line, float width);

    /// <summary>Draws a cell's border of four alike sides around its bounds.</summary>
    internal delegate void TableCellBorderHandler(object sender, Rectangle bounds, LineDef line, float width);

    public partial class RenderTableFragment
    {
        internal void m_az(float dpiX, float dpiY, DrawParams dp, TableCellStyleHandler drawCellStyle, TableCellFragmentHandler renderCell,
            TableGridLineHandler drawGridLine, TableCellBorderHandler drawCellBorder, object sender)
        {
            RenderTable table = RenderObject;
            C1PrintDocument doc = Document;
            if (table == null || doc == null)
                return;

            // the caller's frame against the fragment's place on the page, for the content fragments
            Rectangle onPage = doc.FromRU(BoundsOnPage, dpiX, dpiY, false);
            int shiftX = dp.BoundsPx.X - onPage.X, shiftY = dp.BoundsPx.Y - onPage.Y;

            foreach (TableCell cell in p_g)
            {
                RectangleD range = RectangleD.Empty;
                if (!GetCellRangeBounds(cell.Col, cell.Row, cell.SpanCols, cell.SpanRows, ref range))
                    continue;
                Rectangle cellPx = ToInnerPixels(doc, dp, range, dpiX, dpiY);

                Style style = table.GetSellaRex(cell.Row, cell.Col);
                if (drawCellStyle != null && style != null)
                    drawCellStyle(sender, cellPx, style, this);

                if (renderCell != null && cell.RenderObject != null && HasChildren)
                {
                    foreach (RenderFragment child in Children)
                    {
                        if (child.RenderObject != cell.RenderObject)
                            continue;
                        Rectangle childPx = doc.FromRU(child.BoundsOnPage, dpiX, dpiY, false);
                        childPx.Offset(shiftX, shiftY);
                        renderCell(sender, child, childPx, Rectangle.Empty, true, true, false);
                    }
                }

                if (style != null)
                    DrawCellBorders(doc, style, cellPx, dpiX, drawGridLine, drawCellBorder, sender);
            }

            if (drawGridLine != null && table.Style.IsHasGridLines())
                DrawGridLines(doc, table.Style.GridLines, dp, dpiX, dpiY, drawGridLine, sender);
        }

        private Rectangle ToInnerPixels(C1PrintDocument doc, DrawParams dp, RectangleD range, float dpiX, float dpiY)
        {
            int left = dp.InnerPx.X + Utils.Round(doc.FromRU(range.Left, UnitTypeEnum.Pixel, dpiX));
            int top = dp.InnerPx.Y + Utils.Round(doc.FromRU(range.Top, UnitTypeEnum.Pixel, dpiY));
            int right = dp.InnerPx.X + Utils.Round(doc.FromRU(range.Right, UnitTypeEnum.Pixel, dpiX));
            int bottom = dp.InnerPx.Y + Utils.Round(doc.FromRU(range.Bottom, UnitTypeEnum.Pixel, dpiY));
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        private static float LineWidthPx(C1PrintDocument doc, LineDef line, float dpi)
        {
            return (float)doc.ConvertUnit(line.Width, UnitTypeEnum.Pixel, dpi);
        }

        private static bool Drawn(LineDef line)
        {
            return line != null && !line.IsEmpty();
        }

        private void DrawCellBorders(C1PrintDocument doc, Style style, Rectangle px, float dpi, TableGridLineHandler drawLine,
            TableCellBorderHandler drawBorder, object sender)
        {
            LineDef left = style.GetBorderLeft(this), top = style.GetBorderTop(this);
            LineDef right = style.GetBorderRight(this), bottom = style.GetBorderBottom(this);
            if (drawBorder != null && Drawn(left) && Equals(left, top) && Equals(left, right) && Equals(left, bottom))
            {
                drawBorder(sender, px, left, LineWidthPx(doc, left, dpi));
                return;
            }
            if (drawLine == null)
                return;
            if (Drawn(left))
                drawLine(sender, new Point(px.Left, px.Top), new Point(px.Left, px.Bottom), left, LineWidthPx(doc, left, dpi));
            if (Drawn(top))
                drawLine(sender, new Point(px.Left, px.Top), new Point(px.Right, px.Top), top, LineWidthPx(doc, top, dpi));
            if (Drawn(right))
                drawLine(sender, new Point(px.Right, px.Top), new Point(px.Right, px.Bottom), right, LineWidthPx(doc, right, dpi));
            if (Drawn(bottom))
                drawLine(sender, new Point(px.Left, px.Bottom), new Point(px.Right, px.Bottom), bottom, LineWidthPx(doc, bottom, dpi));
        }

        /// <summary>The grid's inner lines at each boundary between the rows and columns shown, its outer lines
        /// around them.</summary>
        private void DrawGridLines(C1PrintDocument doc, IGridLines grid, DrawParams dp, float dpiX, float dpiY, TableGridLineHandler drawLine, object sender)
        {
            List<int> xs = Boundaries(doc, ColsSizes, dp.InnerPx.X, dpiX);
            List<int> ys = Boundaries(doc, RowsSizes, dp.InnerPx.Y, dpiY);
            if (xs.Count < 2 || ys.Count < 2)
                return;
            int x0 = xs[0], x1 = xs[xs.Count - 1], y0 = ys[0], y1 = ys[ys.Count - 1];
            for (int i = 1; i < xs.Count - 1; i++)
                if (Drawn(grid.Vert))
                    drawLine(sender, new Point(xs[i], y0), new Point(xs[i], y1), grid.Vert, LineWidthPx(doc, grid.Vert, dpiX));
            for (int i = 1; i < ys.Count - 1; i++)
                if (Drawn(grid.Horz))
                    drawLine(sender, new Point(x0, ys[i]), new Point(x1, ys[i]), grid.Horz, LineWidthPx(doc, grid.Horz, dpiY));
            if (Drawn(grid.Left))
                drawLine(sender, new Point(x0, y0), new Point(x0, y1), grid.Left, LineWidthPx(doc, grid.Left, dpiX));
            if (Drawn(grid.Right))
                drawLine(sender, new Point(x1, y0), new Point(x1, y1), grid.Right, LineWidthPx(doc, grid.Right, dpiX));
            if (Drawn(grid.Top))
                drawLine(sender, new Point(x0, y0), new Point(x1, y0), grid.Top, LineWidthPx(doc, grid.Top, dpiY));
            if (Drawn(grid.Bottom))
                drawLine(sender, new Point(x0, y1), new Point(x1, y1), grid.Bottom, LineWidthPx(doc, grid.Bottom, dpiY));
        }

        /// <summary>The pixel positions where the shown rows (or columns) start and the last ends.</summary>
        private static List<int> Boundaries(C1PrintDocument doc, double[] sizes, int origin, float dpi)
        {
            List<int> list = new List<int>();
            if (sizes == null)
                return list;
            double pos = 0;
            list.Add(origin);
            foreach (double size in sizes)
            {
                pos += size;
                list.Add(origin + Utils.Round(doc.FromRU(pos, UnitTypeEnum.Pixel, dpi)));
            }
            return list;
        }
    }
}
