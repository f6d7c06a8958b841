/*
 * Writes rows of a list control to a text file, one line per row. Each visible column's value is
 * wrapped in a prefix and suffix and followed by a delimiter. OpenFile must succeed before an
 * export, because it sets up the writer that the lines go through. The export routine closes the
 * file itself when it finishes. The ExportToDelimitedFile overloads all call one shared routine,
 * filling in a single-space delimiter, empty prefix and suffix, and no header line by default.
 */
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List.ListBase
{
	internal class ExportDelimitedFile : BaseIOFile
	{
		internal ExportDelimitedFile(string filePath)
			:base(filePath)
		{
		}

		internal bool OpenFile()
		{
			FileOpenResult res = OpenOrCreateForWriteFile(false);
			if(res != FileOpenResult.Success)
				return false;

			InitStreamWriter();
			return true;
		}

		private void GeneralExport(C1ListBase grid, RowSelectorEnum Selector,
			string Delim, string Prefix, string Suffix, bool Headers)
		{
			int nSplitCount = grid.Splits.Count;
			int nRowCount = grid.getMaxRows();
			string localBuffer;
			int splitIndex, colIndex, colCount;

			if(Headers)
			{
				localBuffer = "";
				for(splitIndex = 0; splitIndex < nSplitCount; splitIndex++)
				{
					if(	grid.Splits[splitIndex].VisibleCols > 0 
						&& grid.Splits[splitIndex].m_colHeaders)
					{
						colCount = grid.Splits[splitIndex].m_columns.Count;
						for(colIndex = 0; colIndex < colCount; colIndex++)
						{
							if(grid.Splits[splitIndex].m_columns[colIndex].Visible)
							{
								string currChar = grid.Splits[splitIndex].m_columns[colIndex].m_dataCol.Caption;
								// Every field is followed by Delim, including the last one in a
								// row. With Delim "," and quote marks as Prefix and Suffix,
								// captions a and b give the line "a","b", with a trailing comma.
								localBuffer += Prefix + currChar
									+ Suffix + Delim;
							}
						}
					}
				}
				// The header line is skipped when no split has both visible columns and headers
				// turned on.
				if(localBuffer != "")
					WriteLine(localBuffer);
			}

			int lo = 0, hi = 0;
			int[] rows = null;
			switch(Selector)
			{
				case RowSelectorEnum.AllRows:
					lo = 0;
					hi = grid.getMaxRows() - 1;
					break;
				case RowSelectorEnum.SelectedRows:
					int curSelectCout = grid.SelectedIndices.Count;
					// With nothing selected, hi is -1, so the row loop below runs zero times and
					// only the header, if any, is written.
					if(curSelectCout == 0)
					{
						lo = 0;
						hi = -1;
					}
					else
						if(curSelectCout == 1)
					{
						lo = grid.SelectedIndices[0];
						hi = lo;
					}
					else
					{
						// Only the selected rows are exported, in the order of the selection;
						// with selections 5 and 2 the rows 5 and 2 are written.
						rows = new int[curSelectCout];
						for(int i = 0; i < curSelectCout; i++)
							rows[i] = grid.SelectedIndices[i];
						// Here lo and hi index into rows, not into the grid; the loop maps each r
						// through rows[r] whenever rows is set.
						lo = 0;
						hi = curSelectCout - 1;
					}
					break;
				case RowSelectorEnum.CurrentRow:
					lo = hi = grid.Row;
					break;
			}
			
			int r;
			for(r = lo; r < hi+1; r++)
			{
				localBuffer = "";
				for(splitIndex = 0; splitIndex < nSplitCount; splitIndex++)
				{
					if(grid.Splits[splitIndex].VisibleCols > 0)
					{
						colCount = grid.Splits[splitIndex].m_columns.Count;
						for(colIndex = 0; colIndex < colCount; colIndex++)
						{
							if(grid.Splits[splitIndex].m_columns[colIndex].Visible)
							{
								string currChar = grid.Splits[splitIndex].getData(rows != null ? rows[r] : r,
									grid.Splits[splitIndex].m_columns[colIndex]);
								localBuffer += Prefix + currChar
									+ Suffix + Delim;
							}
						}
					}
				}
				// Unlike the header, a data line is written even when it is empty.
				WriteLine(localBuffer);
			}
			// Once the file is closed, OpenFile must be called again before another export.
			Close();
		}

		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector)
		{
			GeneralExport(grid, Selector, " ", "", "", false);
		}

		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector,
			string Delim)
		{
			GeneralExport(grid, Selector, Delim, "", "", false);
		}
	
		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector,
			string Delim, string Prefix)
		{
			GeneralExport(grid, Selector, Delim, Prefix, "", false);
		}
	
		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector,
			string Delim, string Prefix, string Suffix)
		{
			GeneralExport(grid, Selector, Delim, Prefix, Suffix, false);
		}

		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector,
			string Delim, string Prefix, string Suffix, bool Headers)
		{
			GeneralExport(grid, Selector, Delim, Prefix, Suffix, Headers);
		}

	}
}
