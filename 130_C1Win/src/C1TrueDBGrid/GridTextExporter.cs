using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing.Printing;
using C1.Win.C1TrueDBGrid;
using System.Resources;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid
{
    #region Text File

    /// <summary>
    /// Text file and Raw file opened for write or read operations.
    /// </summary>
    internal class GridTextExporter : FileStreamHelper
    {
        #region internal ----------------------------------------------------------------

        internal GridTextExporter(string filePath) : base(filePath)
        {}

        internal GridTextExporter(string filePath, Encoding enc): base(filePath, enc)
        {}
		
		internal bool OpenTextWriter()
        {
            // Streams are not created automatically here. Only the text writer is created below,
            // so that it uses the exporter's encoding.
            SortOrder result = OpenOrCreateForWriting(false);
            if (result != SortOrder.OK)
                return false;

            CreateStreamWriter();

            return true;
        }
        #endregion 

        private void WriteGrid(C1TrueDBGrid grid, RowSelectorEnum selector, string separator, string colNameDel, string colValDel, bool useHeader)
        {
            int sCount = grid.Splits.Count;
            grid.aac();
		

            string sCols;
            // header
            if (useHeader)
            {
                sCols = "";
                for (int i = 0; i < sCount; i++)
                {// each split
                    // A header row is built only from splits where both of these flags are set.
                    // Each visible column caption is wrapped in colNameDel and colValDel and
                    // joined with the separator.
                    if (grid.Splits[i].cet > 0 && grid.Splits[i].aec)
                    {// split has header
                        int iCount = grid.Splits[i].adq.Count;
                        for (int j = 0; j < iCount; j++)
                        {// each item
                            if (grid.Splits[i].adq[j].Visible)
                            {
                                if (sCols.Length > 0)
                                    sCols += separator;
                                string s = grid.Splits[i].adq[j].aoz.Caption;
                                sCols += colNameDel + s + colValDel;
                            }
                        }
                    }
                }
                // No header line is written when no split contributed a caption.
                if (sCols != "")
                    WriteTextLine(sCols);
            }

            // data
            int start = 0;
            int end = 0;
            switch (selector)
            {
                case RowSelectorEnum.AllRows:
                    start = 0;
                    // With zero rows, end becomes -1 and the loop below writes nothing.
                    end = grid.aad() - 1;
                    break;

                case RowSelectorEnum.SelectedRows:
                    start = 0;
                    int count = grid.SelectedRows.Count;
                    // With nothing selected, end is -1 so no row is exported.
                    if (count == 0)
                        end = -1;
                    else
                        end = grid.SelectedRows.Count - 1;
                    break;

                case RowSelectorEnum.CurrentRow:
                    // Exactly one line is written, for the grid's current row.
                    start = end = grid.Row;
                    break;
            }

            for (int i = start; i <= end; i++)
            {//each row
                // For selected rows, i is a position in SelectedRows, not a grid row index.
                int iRow = selector == RowSelectorEnum.SelectedRows ? grid.SelectedRows[i] : i;
                string row = "";

                bool first = true;

                for (int j = 0; j < sCount; j++)
                {//each split
                    // This compares the loop index i, not iRow, against MaxRows. For selected rows
                    // the two can differ.
                    if (i < grid.Splits[j].MaxRows && grid.Splits[j].cet > 0)
                    {// row exists and Split has header
                        int iCount = grid.Splits[j].adq.Count;
                        for (int k = 0; k < iCount; k++)
                        {//each column
                            C1DisplayColumn dispCol = grid.Splits[j].adq[k];
                            if (dispCol.Visible)
                            {// column is visible 
                                // A cell that fails the JO check still gets a blank placeholder
                                // wrapped in delimiters, but no separator is added before it.
                                string s = " ";

                                if (grid.Splits[j].JO(iRow, k))
                                {
                                    if (!first)
                                        row += separator;
                                    first = false;
                                    s = grid.Splits[j].JS(iRow, dispCol).ToString();

                                    ValueItems valItems = dispCol.DataColumn.ValueItems;
                                    // When translation is on and a matching value item exists, the
                                    // exported text is the item's display value. Otherwise the raw
                                    // cell text is kept.
                                    if (valItems.Translate)
                                    {
                                        ValueItem varItem = valItems.MV(s);
                                        if (varItem != null)
                                            s = varItem.DisplayValue.ToString(); 
                                    }
                                }
                                row += colNameDel + s + colValDel;
                            }
                        }
                    }
                }
                // A row where no split passed the checks is still written, as an empty line.
                WriteTextLine(row);
            }

			// The file is closed after each export, so one exporter instance writes a single
			// export. Any further export must reopen the file first.
			Close2();
        }

        /// <summary>
		/// exports data to a text file using a blank as separator and without colName and column value delimiters
		/// </summary>
		/// <param name="grid">Grid object</param>
		/// <param name="selector">Selecion criteria of rows to process</param>
        internal void ExportGrid(C1TrueDBGrid grid, RowSelectorEnum selector)
        {
			WriteGrid(grid, selector," ","","", false);
		}

            
		/// <summary>
		/// exports data to a text file
		/// </summary>
		/// <param name="grid">Grid object</param>
		/// <param name="selector">Selecion criteria of rows to process</param>
		/// <param name="separator">Column separator</param>
		internal void ExportGrid(C1TrueDBGrid grid, RowSelectorEnum selector, string separator)
        {
			WriteGrid(grid, selector,separator,"","", false);
		}

		/// <summary>
		/// exports data to a text file
		/// </summary>
		/// <param name="grid">Grid object</param>
		/// <param name="selector">Selecion criteria of rows to process</param>
		/// <param name="separator">Column separator</param>
		/// <param name="colNameDel">Column name delimiter</param>
		internal void ExportGrid(C1TrueDBGrid grid, RowSelectorEnum selector, string separator, string colNameDel)
        {
			WriteGrid(grid, selector,separator,colNameDel,"", false);
		}

		/// <summary>
		/// exports data to a text file
		/// </summary>
		/// <param name="grid">Grid object</param>
		/// <param name="selector">Selecion criteria of rows to process</param>
		/// <param name="separator">Column separator</param>
		/// <param name="colNameDel">Column name delimiter</param>
		/// <param name="colValDel">Column value delimiter</param>
        internal void ExportGrid(C1TrueDBGrid grid, RowSelectorEnum selector, string separator, string colNameDel, string colValDel)
        {
			WriteGrid(grid, selector,separator,colNameDel,colValDel, false);
		}

        /// <summary>
        /// exports data to a text file
        /// </summary>
        /// <param name="grid">Grid object</param>
        /// <param name="selector">Selecion criteria of rows to process</param>
        /// <param name="separator">Column separator</param>
        /// <param name="colNameDel">Column name delimiter</param>
        /// <param name="colValDel">Column value delimiter</param>
        /// <param name="useHeader">use header flag</param>
        internal void ExportGrid(C1TrueDBGrid grid, RowSelectorEnum selector, string separator, string colNameDel, string colValDel,bool useHeader)
        {
            WriteGrid(grid, selector, separator, colNameDel, colValDel, useHeader);
        }
    }

    #endregion
}
