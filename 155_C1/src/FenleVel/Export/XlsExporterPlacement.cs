// In no part: helpers of the XLS exporter (519's XlsExporter, partial) that its file calls and lacks, written from
// their callers: where a table cell lies on the page being exported (GetRowColFromTableCell places the cell by it,
// relative to the table, in twips; empty when no fragment of the table shows the cell, and the cell then falls back
// to its TableCell.Bounds and its rows' and columns' sizes) and whether a page fragment is the page header's image
// (the export loop makes it the sheet's header picture instead of skipping it with the rest of the header).
namespace C1.FenleVel.Export
{
    public partial class XlsExporter
    {
        /// <summary>The bounds of <paramref name="cell"/> within its table's fragment on the current page (else
        /// the first fragment that shows it), in twips from the fragment's top left; empty when none shows it.</summary>
        private RectangleD GetBoundsOnPage(TableCell cell)
        {
            RenderTable table = cell != null ? cell.Table : null;
            if (table == null || table.Fragments == null)
                return RectangleD.Empty;
            RectangleD bounds = RectangleD.Empty;
            bool found = false;
            foreach (RenderFragment fragment in table.Fragments)
            {
                RenderTableFragment tf = fragment as RenderTableFragment;
                RectangleD b = RectangleD.Empty;
                if (tf == null || !tf.GetCellRangeBounds(cell.Col, cell.Row, cell.SpanCols, cell.SpanRows, ref b))
                    continue;
                if (!found || tf.PageIndex == CurrentPage)
                {
                    bounds = b;
                    found = true;
                }
                if (tf.PageIndex == CurrentPage)
                    break;
            }
            if (!found)
                return RectangleD.Empty;
            return new RectangleD(W2Twips(bounds.Left), W2Twips(bounds.Top), W2Twips(bounds.Width), W2Twips(bounds.Height));
        }

        /// <summary>Whether <paramref name="fr"/> is an image of the page header (the header object itself, an
        /// object within it, or an object of a report's header section).</summary>
        private bool IsHeaderImage(RenderFragment fr)
        {
            RenderObject o = fr != null ? fr.RenderObject : null;
            if (!(o is RenderImage) || _printDocument == null)
                return false;
            RenderObject header = _printDocument.PageLayout.PageHeader;
            for (RenderObject p = o; p != null; p = p.Parent)
                if ((header != null && p == header) || p.Owner is HeaderSection)
                    return true;
            return false;
        }
    }
}
