// In no part: RtfRow.Calculate(document), which 519's RtfExporter calls before it gives a cell the width of the
// object it holds (C1.ElbeLio's RtfRow, 362's net48 target, has no such member): the row's cells fitted to the
// width of the document's page between its margins, less the table's indent.
using C1.ElbeLio;
using C1.ElbeLio.Objects;

namespace C1.FenleVel.Export
{
    internal static class WordRowWidths
    {
        /// <summary>Fits the row's cells to the page: each cell keeps its share of the row, and the row spans
        /// the document's client width less the table's indent (cells of no width share what the others leave).
        /// Nothing changes when the row has no cells or the page leaves no room.</summary>
        public static void Calculate(this RtfRow row, ElbeLioDocument document)
        {
            if (row == null || document == null || row.Cells.Count == 0)
                return;
            float available = (float)document.ClientRectangle.Width - (row.Table != null ? row.Table.Indent : 0f);
            if (available <= 0)
                return;
            float total = 0;
            int unset = 0;
            foreach (RtfCell cell in row.Cells)
            {
                if (cell.Width > 0)
                    total += cell.Width;
                else
                    unset++;
            }
            if (unset > 0)
            {
                float share = total < available ? (available - total) / unset : 0f;
                if (share > 0)
                {
                    foreach (RtfCell cell in row.Cells)
                        if (cell.Width <= 0)
                            cell.Width = share;
                    return;
                }
            }
            if (total <= 0)
                return;
            float scale = available / total;
            foreach (RtfCell cell in row.Cells)
                if (cell.Width > 0)
                    cell.Width *= scale;
        }
    }
}
