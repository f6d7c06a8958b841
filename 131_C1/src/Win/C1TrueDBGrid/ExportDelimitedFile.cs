/*
 * Writes grid rows to a text file, one line per row, with visible column values wrapped in a
 * prefix and suffix and joined by a delimiter, optionally preceded by a header line of column
 * captions. OpenFile must succeed first, since it creates the text writer that every line goes
 * through, and the export closes the file when it finishes.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Text;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Exports grid rows to a delimited text file.
	/// </summary>
	internal class ExportDelimitedFile: BaseIOFile
	{
		/// <summary>
		/// Used as the default delimiter when ExportToDelimitedFile is called without one.
		/// </summary>
		const string _defaultDelim  = " ";

		internal ExportDelimitedFile(string filePath)
			:base(filePath)
		{
		}

		internal ExportDelimitedFile(string filePath, Encoding enc) : 
			base(filePath, enc)
		{
		}	
		
		internal bool OpenFile()
		{
			// Create mode truncates any existing file. With initSettings false no wrappers are
			// built, so only the text writer is created below.
			FileOpenResult openResult = OpenOrCreateForWriteFile(false);
			if (openResult != FileOpenResult.Success)
			{
				return false;
			}
			InitStreamWriter();
			return true;
		}		

		private void GeneralExport( C1TrueDBGrid grid, RowSelectorEnum Selector, string Delim, string Prefix, string Suffix, bool Headers)
		{
			int splitNum = grid.Splits.Count;
			int maxRows = grid.getMaxRows();
			
			if (Headers)
			{
				string rowText = "";
				for (int i = 0; i < splitNum; i++)
					if (grid.Splits[i].VisibleCols > 0 && grid.Splits[i].m_colHeaders)
					{
						// Only splits that show column headers contribute captions, and the
						// delimiter goes between captions, not before the first.
						for (int j = grid.Splits[i].m_columns.Count, k = 0; k < j; k++)
						{
							if (grid.Splits[i].m_columns[k].Visible)
							{
								if (rowText.Length > 0)
									rowText += Delim;
								string caption = grid.Splits[i].m_columns[k].m_dataCol.Caption;
								rowText += Prefix + caption + Suffix;
							};
						};
					};
				// write headers
				if (rowText != "") WriteLine(rowText);
			};

			int startRow; // first row to export to file
			int endRow;   // last row to export to file
			// SelectedRows loops over positions in the selection list and maps each one to its
			// grid row below; for example, with three selected rows i runs 0 to 2. An empty
			// selection gives endRow -1, so no rows are written. Any other selector exports only
			// row 0.
			switch (Selector) 
			{
				case RowSelectorEnum.AllRows:
					startRow = 0;
					endRow = grid.getMaxViewRows() - 1;
					break;
				case RowSelectorEnum.SelectedRows:
					startRow = 0;
					if (grid.SelectedRows.Count == 0)
						endRow = -1;
					else
						endRow = grid.SelectedRows.Count - 1;
					break;
				case RowSelectorEnum.CurrentRow:
                    startRow = endRow = grid.Row;
					break;
				default:
					startRow = 0;
					endRow = 0;
					break;
			}

			for (int i = startRow; i <= endRow; i++)
			{
				int row = Selector == RowSelectorEnum.SelectedRows ? grid.SelectedRows[i] : i;
				string rowText = "";
				bool first = true;
				for (int j = 0; j < splitNum; j++)
					if (i < grid.Splits[j].MaxRows && grid.Splits[j].VisibleCols > 0)
					{
						for (int k = grid.Splits[j].m_columns.Count, l = 0; l < k; l++)
						{
							C1DisplayColumn column = grid.Splits[j].m_columns[l];
							if (column.Visible)
							{								
								string str = " ";
								// A visible cell that should not be exported still adds Prefix, a
								// single space and Suffix, with no delimiter before it.
								if (grid.Splits[j].ShouldExport(row, l))
								{
									if (first == false) rowText += Delim;
									first = false;
									str = grid.Splits[j].GetData(row, column, -1).ToString();
									ValueItems vit = column.DataColumn.ValueItems;
									// When translation is on, a value with a matching value item
									// is written as its display value; unmatched values keep their
									// raw text.
									if (vit.Translate)
									{
                                        ValueItem vi = vit.TranslateValue(str);
										if (vi != null)
											str = vi.DisplayValue.ToString();
									};
								};
								rowText += Prefix + str + Suffix;
							};
						};
					};
				// write indexed row
				WriteLine(rowText);
			};
			// Closing here means the instance must be reopened with OpenFile before another
			// export.
			base.Close();
		}

		/// <summary>
		/// The defaults give space-delimited text with no prefix, no suffix and no header line.
		/// </summary>
		internal void ExportToDelimitedFile( C1TrueDBGrid grid, RowSelectorEnum Selector, string Delim = _defaultDelim, string Prefix = "", string Suffix = "", bool Headers = false)
		{			
			GeneralExport(grid, Selector, Delim, Prefix, Suffix, Headers);
		}		
	}
}
