// The formulas of a book's cells. Written from its callers (C1XLBook) after the version of it that
// the grid's own spreadsheet code in part 086_C1 keeps (FormulaCollection.CollectExternalRefs).
using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
    internal class FormulaCollection : Collection<BiffFormula>
    {
        C1XLBook _book;

        internal FormulaCollection(C1XLBook book)
        {
            _book = book;
        }

        /// <summary>
        /// Collects the formulas of the cells of every sheet but the specified one (of every sheet
        /// when it is null). The list is rebuilt on each call.
        /// </summary>
        internal void Fill(XLSheet skip)
        {
            Clear();
            foreach (XLSheet sheet in _book.Sheets)
            {
                if (sheet == skip) continue;
                for (int r = 0; r < sheet.Rows.Count; r++)
                {
                    XLRow row = sheet.Rows[r];
                    if (row._cells == null) continue;
                    foreach (XLCell cell in row._cells)
                    {
                        if (cell != null && cell._formula != null) Add(cell._formula);
                    }
                }
            }
        }
    }
}
