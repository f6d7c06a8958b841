using System;
using System.Collections.ObjectModel;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Defines a collection of <see cref="XLConditionalFormatting" /> objects.
	/// </summary>
	public class XLConditionalFormattingCollection : Collection<XLConditionalFormatting>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XLConditionalFormattingCollection" /> class.
		/// </summary>
		/// <param name="sheet">Parent sheet object that uses this <see cref="XLConditionalFormattingCollection" />.</param>
		internal XLConditionalFormattingCollection(XLSheet sheet)
		{
			this.Sheet = sheet;
		}

		/// <summary>
		/// Gets or sets the parent sheet object that uses this <see cref="XLConditionalFormattingCollection" />.
		/// </summary>
		public XLSheet Sheet { get; private set; }

		// internal clone method
		internal XLConditionalFormattingCollection Clone(XLSheet sheet)
		{
			XLConditionalFormattingCollection nv = new XLConditionalFormattingCollection(sheet);
			foreach (XLConditionalFormatting item in this)
				nv.Add(item.Clone());
			return nv;
		}

		// correct row
		internal void RowCorrect(XLSheet sheet, int row, int delta)
		{
			// Only corrections for this collection's own sheet are applied.
			if (this.Sheet != sheet)
				return;
			// An index at or beyond the sheet's current row count changes nothing.
			if (row >= sheet.Rows.Count)
				return;
			for (int i = 0; i < this.Count; i++)
			{
				foreach (XLRange rng in this[i].Ranges)
					rng.RowCorrect(row, delta);
			}
		}

		// correct column
		internal void ColumnCorrect(XLSheet sheet, int col, int delta)
		{
			if (this.Sheet != sheet)
				return;
			// Same bound check as for rows, using the column count.
			if (col >= sheet.Columns.Count)
				return;
			for (int i = 0; i < this.Count; i++)
			{
				foreach (XLRange rng in this[i].Ranges)
					rng.ColumnCorrect(col, delta);
			}
		}
	}
}
