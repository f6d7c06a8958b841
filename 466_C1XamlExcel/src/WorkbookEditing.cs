/*
 * Gathers formulas from workbook cells and keeps their references consistent when sheets, rows or
 * columns are shifted. FormulaCollection.Fill walks every sheet except one excluded sheet and
 * collects each cell formula. Its correction methods act only on the formulas currently in the
 * collection. For each formula they pass the shift to both normal and shared tokens, adjust
 * shared-formula anchors, force recalculation and clear Data. The shared and table collections
 * belong to one sheet and find the formula whose shared area contains a given cell.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Xaml.Excel
{
	internal class FormulaCollection : Collection<BiffFormula>
	{
		/// <summary>
		/// Workbook whose sheets Fill scans.
		/// </summary>
		internal C1XLBook _book;

		internal FormulaCollection(C1XLBook book)
		{
			_book = book;
		}

		public C1XLBook Book
		{
			get { return _book; }
		}

		/// <summary>
		/// Clears and rebuilds the list, skipping the excluded sheet, null rows, rows with no cell
		/// list, and cells without a formula.
		/// </summary>
		internal void Fill(XLSheet excludeSheet)
		{
			base.Clear();
			for (int i = 0; i < _book.Sheets.Count; i++)
			{
				XLSheet item = _book.Sheets[i];
				if (item != excludeSheet)
				{
					for (int j = 0; j < item.Rows.Count; j++)
					{
						XLRow row = item.Rows[j];
						if (row != null)
						{
							int cellCount = row._cells != null ? row._cells.Count : 0;
							if (cellCount != 0)
							{
								for (int k = 0; k < cellCount; k++)
								{
									XLCell item2 = row._cells[k];
									if (item2 != null && item2._formula != null)
									{
										base.Add(item2._formula);
									}

								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adjusts sheet references in every collected formula, whichever sheet owns it.
		/// </summary>
		internal void SheetCorrect(XLSheet sheet, int delta)
		{
			if (_book.Sheets.IndexOf(sheet) >= _book.Sheets.Count)
			{
				return;
			}
			int i = 0;
			int count = base.Count;
			while (i < count)
			{
				foreach (Tokens.Token token in base[i].Tokens)
				{
					token.SheetCorrect(sheet, delta);
				}
				foreach (Tokens.Token sharedToken in base[i].SharedTokens)
				{
					sharedToken.SheetCorrect(sheet, delta);
				}
				BiffFormula formula = base[i];
				// Setting RecalcAlways and clearing Data means Data is not reused after the tokens
				// have changed.
				formula.Options |= FormulaFlags.RecalcAlways;
				base[i].Data = null;
				i++;
			}
		}

		/// <summary>
		/// Returns without changes when row is past the sheet's row count. Otherwise it updates
		/// only formulas on this sheet or with no sheet.
		/// </summary>
		internal void RowCorrect(XLSheet sheet, int row, int delta)
		{
			if (row >= sheet.Rows.Count)
			{
				return;
			}
			int i = 0;
			int count = base.Count;
			while (i < count)
			{
				if (base[i].Sheet == null || sheet == base[i].Sheet)
				{
					foreach (Tokens.Token token in base[i].Tokens)
					{
						token.RowCorrect(sheet, row, delta);
					}
					foreach (Tokens.Token sharedToken in base[i].SharedTokens)
					{
						sharedToken.RowCorrect(sheet, row, delta);
					}
					// For shared formulas, positions at or after row move by delta. For example,
					// with row 5 and delta 2, SharedRow 7 becomes 9, while SharedRow 4 stays the
					// same.
					if (base[i].IsShared)
					{
						if (base[i].IsParentShared)
						{
							// Only the parent of a shared group also shifts the cell references of
							// its shared area.
							foreach (CellReference cellReference in base[i].SharedArea.CellReferences)
							{
								if (row <= cellReference.Row)
								{
									cellReference.Row += delta;
								}
							}
						}
						if (row <= base[i].SharedRow)
						{
							base[i].SharedRow += delta;
						}
					}
					BiffFormula formula = base[i];
					formula.Options |= FormulaFlags.RecalcAlways;
					base[i].Data = null;
				}
				i++;
			}
		}

		/// <summary>
		/// Works the same way as RowCorrect, but for columns, with the guard using the sheet's
		/// column count.
		/// </summary>
		internal void ColumnCorrect(XLSheet sheet, int col, int delta)
		{
			if (col >= sheet.Columns.Count)
			{
				return;
			}
			int i = 0;
			int count = base.Count;
			while (i < count)
			{
				if (base[i].Sheet == null || sheet == base[i].Sheet)
				{
					foreach (Tokens.Token token in base[i].Tokens)
					{
						token.ColumnCorrect(sheet, col, delta);
					}
					foreach (Tokens.Token sharedToken in base[i].SharedTokens)
					{
						sharedToken.ColumnCorrect(sheet, col, delta);
					}
					if (base[i].IsShared)
					{
						if (base[i].IsParentShared)
						{
							foreach (CellReference cellReference in base[i].SharedArea.CellReferences)
							{
								if (col <= cellReference.Column)
								{
									cellReference.Column += delta;
								}
							}
						}
						if (col <= base[i].SharedColumn)
						{
							base[i].SharedColumn += delta;
						}
					}
					BiffFormula formula = base[i];
					formula.Options |= FormulaFlags.RecalcAlways;
					base[i].Data = null;
				}
				i++;
			}
		}
	}

	internal class SharedFormulaCollection : Collection<BiffFormula>
	{
		internal XLSheet _sheet;

		internal SharedFormulaCollection(XLSheet sheet)
		{
			_sheet = sheet;
		}

		public XLSheet Sheet
		{
			get { return _sheet; }
		}

		public C1XLBook Book
		{
			get
			{
				return (_sheet != null) ? _sheet.Book : null;
			}
		}

		/// <summary>
		/// Keeps the first formula index for each distinct delta that Contains reports, then
		/// returns the index with the smallest delta. For example, if formula 0 has delta 3 and
		/// formula 2 has delta 1, it returns 2. It returns -1 when no area contains the cell.
		/// </summary>
		public int IndexOf(int row, int col)
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			for (int i = 0; i < base.Count; i++)
			{
				int delta;
				if (base[i].SharedArea.Contains(row, col, out delta) && !dictionary.ContainsKey(delta))
				{
					dictionary.Add(delta, i);
				}
			}
			int minDelta = int.MaxValue;
			foreach (int key in dictionary.Keys)
			{
				minDelta = Math.Min(minDelta, key);
			}
			if (minDelta != int.MaxValue)
			{
				return dictionary[minDelta];
			}
			return -1;
		}
	}

	internal class TableFormulaCollection : Collection<BiffFormula>
	{
		internal XLSheet _sheet;

		internal TableFormulaCollection(XLSheet sheet)
		{
			_sheet = sheet;
		}

		public XLSheet Sheet
		{
			get { return _sheet; }
		}

		public C1XLBook Book
		{
			get
			{
				return (_sheet != null) ? _sheet.Book : null;
			}
		}

		/// <summary>
		/// Uses the same smallest-delta choice as SharedFormulaCollection.IndexOf, returning -1
		/// when no area contains the cell.
		/// </summary>
		public int IndexOf(int row, int col)
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			for (int i = 0; i < base.Count; i++)
			{
				int delta;
				if (base[i].SharedArea.Contains(row, col, out delta) && !dictionary.ContainsKey(delta))
				{
					dictionary.Add(delta, i);
				}
			}
			int minDelta = int.MaxValue;
			foreach (int key in dictionary.Keys)
			{
				minDelta = Math.Min(minDelta, key);
			}
			if (minDelta != int.MaxValue)
			{
				return dictionary[minDelta];
			}
			return -1;
		}
	}

}
