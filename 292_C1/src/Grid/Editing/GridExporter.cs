/*
 * Writes rows of a C1TrueDBGrid as text lines through the base exporter's WriteLine and Flush.
 * Every WriteRows overload funnels into ExportData. ExportData can write one caption line, then
 * writes one line per chosen row, walking the splits in order and each split's visible display
 * columns. Each field is written as the delimiter, then its text, then the isNullValue string,
 * with the separator placed between fields. Commit is a separate step that writes the header only
 * after CreateIndexFile succeeds.
 */
using System.Data;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace Grid.Editing
{
    internal class GridExporter : GridExportBase
    {
        internal GridExporter(string fileName) : base(fileName)
        {
            
        }
        internal GridExporter(string fileName,
            System.Text.Encoding enc) : base(fileName, enc)
        {
        }

        private void ExportData(C1TrueDBGrid dataGrid, RowSelectorEnum rowSelectorEnum,
            string colSeparator, string colDelimiter, string isNullValue, bool ExportHeaders)
        {
            // First draw the header line.
            int splits = dataGrid.Splits.Count;

            dataGrid.NotifyCurrentCellChanged();

            // A split adds captions only when it has visible columns and ExportColumnHeaders is
            // set. No line is written if nothing results.
            if (ExportHeaders)
            {
                string line = "";
                for (int i = 0; i < splits; i++)
                {
                    if (dataGrid.Splits[i].VisibleCols > 0 && dataGrid.Splits[i].ExportColumnHeaders)
                    {
                        int numCols = dataGrid.Splits[i].DisplayColumns.Count;

                        for (int colIndex = 0; colIndex < numCols; colIndex++)
                        {
                            if (dataGrid.Splits[i].DisplayColumns[colIndex].Visible)
                            {
                                // A separator is added only once the line holds text, so a first
                                // caption that yields an empty string suppresses the next
                                // separator.
                                if (line.Length > 0)
                                {
                                    line = line + colSeparator;
                                }

                                string headerText = dataGrid.Splits[i].DisplayColumns[colIndex].Column.Caption;
                                line = line + colDelimiter + headerText + isNullValue;
                            }
                        }
                    }
                }

                if (line != "")
                {
                    WriteLine(line);
                }
            }


            // Now draw the data
            int startRow = 0;
            int endRow = 0;

            // Picks an inclusive range of counters: every grid row, indices into SelectedRows, or
            // only the current row. For example, two selected rows give counters 0 and 1.
            switch (rowSelectorEnum)
            {
                case RowSelectorEnum.AllRows:
                    startRow = 0;
                    endRow = dataGrid.GetRowCount() - 1;
                    break;
                case RowSelectorEnum.SelectedRows:
                    startRow = 0;

                    if (dataGrid.SelectedRows.Count == 0)
                    {
                        // -1 makes the row loop run zero times, so no data lines are written when
                        // nothing is selected.
                        endRow = -1;
                    }
                    else
                    {
                        endRow = dataGrid.SelectedRows.Count - 1;
                    }
                    break;
                case RowSelectorEnum.CurrentRow:
                    startRow = endRow = dataGrid.Row;
                    break;
            }

            for (int rowCounter = startRow; rowCounter <= endRow; rowCounter++)
            {
                // In SelectedRows mode the counter is mapped to the actual grid row number. In the
                // other modes the counter and the row are the same.
                int row = rowSelectorEnum == RowSelectorEnum.SelectedRows ? dataGrid.SelectedRows[rowCounter] : rowCounter;

                // Get all data on this line.
                string line = "";
                // A flag is used instead of line.Length because fields can be empty strings, and a
                // length test would drop the separators between empty fields.
                bool firstTime = true;

                for (int i = 0; i < splits; i++)
                {
                    // The split is skipped for this line when the counter is not below its
                    // MaxRows.
                    if (rowCounter < dataGrid.Splits[i].MaxRows && dataGrid.Splits[i].VisibleCols > 0)
                    {
                        int numCols = dataGrid.Splits[i].DisplayColumns.Count;

                        for (int colIndex = 0; colIndex < numCols; colIndex++)
                        {
                            C1DisplayColumn dCol = dataGrid.Splits[i].DisplayColumns[colIndex];

                            if (dCol.Visible)
                            {
                                // A visible column that ShouldExport rejects keeps this single
                                // space as its text.
                                string fieldStr = " ";
                                if (dataGrid.Splits[i].ShouldExport(row, colIndex))
                                {
                                    if (!firstTime)
                                    {
                                        line = line + colSeparator;
                                    }
                                    firstTime = false;

                                    fieldStr = dataGrid.Splits[i].GetData(row, dCol).ToString();
                                    ValueItems items = dCol.DataColumn.ValueItems;
                                    // When the column's ValueItems translate, the stored value
                                    // text is replaced by the matching display value. Text with no
                                    // match is kept as it is.
                                    if(items.Translate)
                                    {
                                        ValueItem vi = items.GetValueItem(fieldStr);
                                        if (vi != null)
                                            fieldStr = vi.DisplayValue.ToString();
                                    }
                                }

                                // Now add the delimiters.
                                line = line + colDelimiter + fieldStr + isNullValue;
                            }
                        }
                    }
                }

                WriteLine(line);
            }

            // Flush runs once, after the header line and all row lines have been written.
            Flush();
        }

        internal void WriteRows(C1TrueDBGrid dataGrid, RowSelectorEnum rowSelectorEnum)
        {
            // Defaults to a single-space separator, no delimiter, no trailing text and no caption
            // line.
            ExportData(dataGrid, rowSelectorEnum, " ", "", "", false);
        }

        internal void WriteRows(C1TrueDBGrid dataGrid, RowSelectorEnum rowSelectorEnum,
            string colSeparator)
        {
            ExportData(dataGrid, rowSelectorEnum, colSeparator, "", "", false);
        }

        internal void WriteRows(C1TrueDBGrid dataGrid, RowSelectorEnum rowSelectorEnum,
            string colSeparator, string colDelimiter)
        {
            ExportData(dataGrid, rowSelectorEnum, colSeparator, colDelimiter, "", false);
        }

        internal void WriteRows(C1TrueDBGrid dataGrid, RowSelectorEnum rowSelectorEnum,
            string colSeparator, string colDelimiter, string isNullValue)
        {
            ExportData(dataGrid, rowSelectorEnum, colSeparator, colDelimiter, isNullValue, false);
        }
        /// <summary>
        /// This is the only entry point that can request the caption line.
        /// </summary>
        internal void WriteRowsChecked(C1TrueDBGrid dataGrid, RowSelectorEnum rowSelectorEnum,
            string colSeparator, string colDelimiter, string isNullValue, bool ExportHeaders)
        {
            ExportData( dataGrid,  rowSelectorEnum,
                 colSeparator,  colDelimiter,  isNullValue,  ExportHeaders);
        }
        internal bool Commit()
        {
            // A nonzero result from CreateIndexFile is treated as failure: the header is not
            // written and false is returned.
            if (this.CreateIndexFile(false) != 0)
            {
                return false;
            }

            WriteHeader();
            return true;
        }
    }
}
