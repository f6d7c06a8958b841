using C1.Win.C1List;
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// Writes list rows as delimited text lines, one line per exported row. The DataFile must have
	/// been opened through OpenExportFile before exporting.
	/// </summary>
	internal class ListExporter : DataFile
	{
		#region constructors
		internal ListExporter(string filePath) : base (filePath)
		{}			
		#endregion

		#region public

		/// <summary>
		///		Opens the output file for writing, creating it if needed, and creates its text writer.
		/// </summary>
		internal bool OpenExportFile()
		{
			// Opens without auto-created streams, because only the text writer is needed and it is
			// created just below. OpenOrCreate does not truncate, so a longer existing file keeps
			// its trailing bytes past the new end. The writes go to the end of the file in any
			// case, because WriteLine2 seeks there.
			ListBaseScrollMode fileResult = this.OpenOrCreateWrite(false);
			if (fileResult != ListBaseScrollMode.FILE_OPENED_SUCCESSFULLY)
				return false;

			this.CreateTextWriter();

			return true;
		}

		#endregion

		#region private
		private void ExportData(C1ListBase grid, RowSelectorEnum rowSelectorEnum, string rowDelimiter,string colLeftDelimiter,string colRightDelimiter
			, bool writeHeader)
		{
			int splitCount = grid.Splits.Count;
			string itemSpace;
			int colIndex, colCount, rowCount;
			
			// Commits pending edits first so the exported cells show current values.
			grid.UpdateData();		// update the data
			
			if (writeHeader)	// write the caption if writeHeader is true
			{
				itemSpace = "";
				// The loop names are reused: colIndex counts splits and rowCount counts columns
				// within a split. Only splits that have display columns and visible headers add
				// captions.
				for (colIndex = 0 ; colIndex < splitCount ; colIndex ++) // iterate through columns
					if (grid.Splits[colIndex].DisplayColumnCount > 0 && grid.Splits[colIndex].ColumnHeadersVisible) // if visible
					{
						colCount = grid.Splits[colIndex].InternalColumns.Count;
						for (rowCount = 0 ; rowCount < colCount ; rowCount ++)
							if (grid.Splits[colIndex].InternalColumns[rowCount].Visible)
							{
								string caption = grid.Splits[colIndex].InternalColumns[rowCount].DataColumn.Caption;
								// Each value becomes left + text + right + rowDelimiter. With the
								// defaults " ", "", "", the columns a, b give "a b ", and the line
								// keeps its trailing delimiter.
								itemSpace = itemSpace + colLeftDelimiter + caption + colRightDelimiter + rowDelimiter;
							}
					}
				
				if (itemSpace != "")		// if something written, write the line
					this.WriteLine2(itemSpace);
			}

			int rowIndex = 0;
			int lastRowIndex = 0;
			switch (rowSelectorEnum)
			{
				case (RowSelectorEnum.AllRows):
					rowIndex = 0;
					// The list's row count is used here. For example,
					// 10 gives rows 0 to 9.
					lastRowIndex = grid.ListCount - 1;
					break;
				case (RowSelectorEnum.SelectedRows):
					rowIndex = 0;
					int selCnt = grid.SelectedIndices.Count;
					// With no selection, lastRowIndex of -1 makes the row loop run zero times, so
					// only the header, if any, is written.
					if (selCnt == 0)
						lastRowIndex = -1;
					else
						lastRowIndex = grid.SelectedIndices.Count - 1;
					break;
				case (RowSelectorEnum.CurrentRow):
					rowIndex = grid.Row;
					lastRowIndex = grid.Row;
					break;
			}

			int gridRowIndex;
			for (int rowIdx = rowIndex ; rowIdx <= lastRowIndex ; rowIdx++)	// iterate through rows
			{
				// For SelectedRows, rowIdx indexes the selection list and is mapped to the actual
				// list row. The other modes use rowIdx directly.
				gridRowIndex = rowSelectorEnum == RowSelectorEnum.SelectedRows ? grid.SelectedIndices[rowIdx] : rowIdx; // at the same time, gridRowIndex is rowNumber
				itemSpace = "";
				for (colIndex = 0 ; colIndex < splitCount ; colIndex++)	// iterate through columns
					if (grid.Splits[colIndex].DisplayColumnCount > 0)	// if visible
					{
						colCount = grid.Splits[colIndex].InternalColumns.Count;
						for (rowCount = 0 ; rowCount < colCount ; rowCount ++)
							if (grid.Splits[colIndex].InternalColumns[rowCount].Visible)
							{
								string text = grid.Splits[colIndex].GetCellFormattedValue(gridRowIndex, grid.Splits[colIndex].InternalColumns[rowCount]);
								itemSpace = itemSpace + colLeftDelimiter + text + colRightDelimiter + rowDelimiter;
							}
					}
				// we always write a line for each row
				this.WriteLine2(itemSpace);
			}

			// Closes the file after every export, so each export needs a fresh OpenExportFile.
			this.CloseAll();
		}

		/// <summary>
		/// Exports the specified rows of grid's data sources with specified delimiters.
		/// </summary>
		/// <param name="grid">The grid</param>
		/// <param name="rowSelectorEnum">The rows to be written to output file</param>
		internal void Export(C1ListBase grid, RowSelectorEnum rowSelectorEnum)
		{
			// Default form: values separated by a single space, with no wrapping strings and no
			// header.
			ExportData(grid , rowSelectorEnum ,  " " , "" , "" , false);
		}

		/// <summary>
		///		Exports the specified rows of grid's data sources with specified delimiters.
		/// </summary>
		/// <param name="grid">The grid</param>
		/// <param name="rowSelectorEnum">The rows to be written to output file</param>
		/// <param name="rowDelimiter">The string that will be written after each value</param>
		internal void Export(C1ListBase grid, RowSelectorEnum rowSelectorEnum, string rowDelimiter)
		{
			ExportData(grid,rowSelectorEnum,rowDelimiter,"","",false);
		}

		/// <summary>
		/// 	Exports the specified rows of grid's data sources with specified delimiters.
		/// </summary>
		/// <param name="grid">The grid</param>
		/// <param name="rowSelectorEnum">The rows to be written to output file</param>
		/// <param name="rowDelimiter">The string that will be written after each value</param>
		/// <param name="colLeftDelimiter">The string that will be written before each value</param>
		internal void Export(C1ListBase grid, RowSelectorEnum rowSelectorEnum, string rowDelimiter,string colLeftDelimiter)
		{
			ExportData(grid,rowSelectorEnum,rowDelimiter,colLeftDelimiter,"",false);
		}

		/// <summary>
		///		Exports the specified rows of grid's data sources with specified delimiters.
		/// </summary>
		/// <param name="grid">The grid</param>
		/// <param name="rowSelectorEnum">The rows to be written to output file</param>
		/// <param name="rowDelimiter">The string that will be written after each value</param>
		/// <param name="colLeftDelimiter">The string that will be written before each value</param>
		/// <param name="colRigthDelimiter">The string that will be written right after each value</param>
		internal void Export(C1ListBase grid, RowSelectorEnum rowSelectorEnum, string rowDelimiter,string colLeftDelimiter,string colRigthDelimiter)
		{
			ExportData(grid,rowSelectorEnum,rowDelimiter,colLeftDelimiter,colRigthDelimiter,false);
		}

		/// <summary>
		///		Exports the specified rows of grid's data sources with specified delimiters.
		/// </summary>
		/// <param name="grid">The grid</param>
		/// <param name="rowSelectorEnum">The rows to be written to output file</param>
		/// <param name="rowDelimiter">The string that will be written after each value</param>
		/// <param name="colLeftDelimiter">The string that will be written before each value</param>
		/// <param name="colRigthDelimiter">The string that will be written right after each value</param>
		/// <param name="writeHeader">Indicates whether to write header</param>
		internal void Export(C1ListBase grid, RowSelectorEnum rowSelectorEnum, string rowDelimiter,string colLeftDelimiter,string colRigthDelimiter,bool writeHeader)
		{
			ExportData(grid,rowSelectorEnum,rowDelimiter,colLeftDelimiter,colRigthDelimiter,writeHeader);
		}
		#endregion
	}
}
