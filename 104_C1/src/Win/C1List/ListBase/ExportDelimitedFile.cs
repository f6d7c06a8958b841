/*
 * Exports rows of a C1ListBase as lines of delimited text, with an optional header line of column
 * captions. OpenFile creates or truncates the target file and builds only the StreamWriter, which
 * every WriteLine call needs. Each ExportToDelimitedFile overload fills in defaults and calls
 * WriteDelimitedFile, which walks the visible columns of every split in order and closes the file
 * when it is done. A new OpenFile call is therefore required before each export.
 */
namespace C1.Win.C1List.ListBase
{
	internal class ExportDelimitedFile : BaseIOFile
	{
		internal ExportDelimitedFile(string filePath)
            : base(filePath)
        {
        }

        /// <summary>
        /// Create truncates an existing file, so an export replaces what is already there.
        /// </summary>
        internal bool OpenFile()
        {
            // Passing false means OpenFile creates no readers or writers, so only the text writer
            // is added next; the binary writer is never built here.
            FileOpenResult openResult = this.CreateForWriteFile(false);
            if (openResult != FileOpenResult.Success)
                return false;
            this.InitStreamWriter();
            return true;
        }

		private void WriteDelimitedFile(C1ListBase grid, RowSelectorEnum Selector, string Delim, string Prefix, string Suffix, bool Headers)
		{
			int nSplitNumber = grid.Splits.Count;
			int nMaxNumRows = grid.getMaxRows();
			int FirstNum;
			int LastNum;
			
			if(Headers)
			{
				string str = "";
				for(int s = 0 ; s < nSplitNumber ; s ++)
				{
					// A split adds header captions only when it has visible columns and shows
					// column headers. The data pass below checks only VisibleCols.
					if(grid.Splits[s].VisibleCols > 0 && grid.Splits[s]._bShowColHeaders)
					{
						int count = grid.Splits[s].m_columns.Count;
						for(int j = 0; j < count ; j ++)
						{
							if(grid.Splits[s].m_columns[j].Visible)
							{
								string HeaderValue = grid.Splits[s].m_columns[j].m_dataCol.Caption;
								// Every field is wrapped as Prefix + value + Suffix and then
								// followed by Delim, so each line ends with the delimiter. For
								// example, with a comma delimiter, a double-quote prefix and
								// suffix, and captions A and B, the line is "A","B",
								str += Prefix + HeaderValue + Suffix + Delim;
							}
						}
					}
				}
				// No header line is written when no split contributed a caption.
				if(str != "")
					WriteLine(str);
			}
								
			switch(Selector)
			{
				case RowSelectorEnum.AllRows:
					FirstNum = 0;
					LastNum = grid.getMaxRows() - 1;
					break;
				// For selected rows, FirstNum and LastNum index into SelectedIndices, not into the
				// grid. An empty selection gives LastNum -1, so the loop writes nothing.
				case RowSelectorEnum.SelectedRows:
					FirstNum = 0;
					if(grid.SelectedIndices.Count == 0)
						LastNum = -1;
					else
						LastNum = grid.SelectedIndices.Count - 1; 
					break;
				case RowSelectorEnum.CurrentRow:
					FirstNum = LastNum = grid.Row;
					break;
				// Any other selector value exports row 0 only.
				default:
					FirstNum = 0;
					LastNum = 0;
					break;
			}

			for(int i = FirstNum ; i < LastNum + 1 ; i ++)
			{
				// Rows are written in the order SelectedIndices lists them. For example, selected
				// indices {5, 2} write row 5 and then row 2.
				int RowNum = (Selector == RowSelectorEnum.SelectedRows) ?
					grid.SelectedIndices[i] : i;
				
				string str = "";
				for(int s = 0 ; s < nSplitNumber ; s ++)
				{
					if(grid.Splits[s].VisibleCols > 0)
					{
						int count = grid.Splits[s].m_columns.Count;
						for(int j = 0; j < count; j ++)
						{
							if(grid.Splits[s].m_columns[j].Visible)
							{
								string ExportValue = grid.Splits[s].getData(RowNum, grid.Splits[s].m_columns[j]);
								str += Prefix + ExportValue + Suffix + Delim;
							}
						}
					}
				}
				WriteLine(str);
			}
            // Closing here ends the export, so one opened file serves exactly one call.
            Close();
		}

		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector)
		{
			// With no delimiter given, fields are separated by a single space, with no prefix or
			// suffix and no header line.
			WriteDelimitedFile(grid, Selector, " ", "", "", false);
		}

		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector, string Delim)
		{
			WriteDelimitedFile(grid, Selector, Delim, "", "", false);
		}

		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector, string Delim, string Prefix)
		{
			WriteDelimitedFile(grid, Selector, Delim, Prefix, "", false);
		}

		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector, string Delim, string Prefix, string Suffix)
		{
			WriteDelimitedFile(grid, Selector, Delim, Prefix, Suffix, false);
		}

		internal void ExportToDelimitedFile(C1ListBase grid, RowSelectorEnum Selector, string Delim, string Prefix, string Suffix, bool Headers)
		{
			WriteDelimitedFile(grid, Selector, Delim, Prefix, Suffix, Headers);
		}
			
	}
}
