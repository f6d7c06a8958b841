/*
 * Splits the first sheet of a template into header, detail and footer sections and writes the data
 * through them. Every cell in the sheet's row and column range becomes a DataBoundCell. The detail
 * runs from the first row that holds a field reference to the last such row, and the rows above
 * and below it form the header and footer. Apply runs the three sections in order on one
 * ApplyContext, so the row index and any rows Detail inserts carry over to the footer.
 */
using System.Collections;
using System.Collections.Generic;
using C1.ZenraFen;
using C1.DataBoundExcel.DataContext;

namespace C1.DataBoundExcel.Template
{
    internal class TemplateInfo
    {
        private readonly Section _header = new Section();
        public Section Header { get { return _header; } }

        private readonly Detail _detail = new Detail();
        public Detail Detail { get { return _detail; } }

        private readonly Section _footer = new Section();
        public Section Footer { get { return _footer; } }

        public TemplateInfo(C1XLBook workbook = null)
        {
            ReadTemplateInfo(workbook);
        }

        private void ReadTemplateInfo(C1XLBook workbook)
        {
            if (ReferenceEquals(workbook, null))
            {
                return;
            }
            var sheet0 = workbook.Sheets[0];
            var columnCount = sheet0.Columns.Count;
            var rowCount = sheet0.Rows.Count;
            // detailEndRowIndex is exclusive: one past the last row that holds a field reference.
            int? detailStartRowIndex = null, detailEndRowIndex = null;
            var rows = new Dictionary<int, IList<DataBoundCell>>();
            for (var rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                for (var columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    var cell = new DataBoundCell(sheet0[rowIndex, columnIndex], columnIndex);
                    IList<DataBoundCell> cells;
                    if (!rows.TryGetValue(rowIndex, out cells))
                    {
                        cells = new List<DataBoundCell>();
                        rows.Add(rowIndex, cells);
                    }
                    cells.Add(cell);
                    if (cell.IsDetailCell)
                    {
                        if (detailStartRowIndex == null)
                        {
                            detailStartRowIndex = rowIndex;
                        }
                        // Rows lying between two field-reference rows also belong to the detail,
                        // even if they have none of their own.
                        detailEndRowIndex = rowIndex + 1;
                    }
                }
            }
            // With no field reference at all, every row is header and the detail and footer are
            // empty. With 5 rows and references in rows 1 and 2, the header is row 0, the detail
            // rows 1 to 2 and the footer rows 3 to 4.
            detailStartRowIndex = detailStartRowIndex == null ? rowCount : detailStartRowIndex;
            detailEndRowIndex = detailEndRowIndex == null ? rowCount : detailEndRowIndex;
            // Read header
            ReadSection(Header, 0, detailStartRowIndex.Value, rows);
            // Read detail.
            ReadSection(Detail, detailStartRowIndex.Value, detailEndRowIndex.Value, rows);
            // Read footer
            ReadSection(Footer, detailEndRowIndex.Value, rowCount, rows);
        }

        private static void ReadSection(Section section, int rowIndex, int nextSectionRowIndex, IDictionary<int, IList<DataBoundCell>> table)
        {
            for (; rowIndex < nextSectionRowIndex; rowIndex++)
            {
                // Each entry is the full list of cells built for that row.
                section.Table.Add(table[rowIndex]);
            }
        }

        public void Apply(IEnumerable data, C1XLBook workbook, IEnumerable<DataColumnInfo> columnInfos)
        {
            var context = new ApplyContext(workbook, data, columnInfos);

            // The order matters: the header is written first from index 0, and the rows Detail
            // inserts move the footer's output down.
            Header.Apply(context);
            Detail.Apply(context);
            Footer.Apply(context);
        }
    }
}
