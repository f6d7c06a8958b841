/*
 * Models one worksheet row: height, hidden and flagged state, style, format index and a list of
 * cells indexed by column position. ColumnCollection keeps that list aligned with the columns,
 * with null where a column has no cell. The height is stored as given, with -1 meaning unset.
 */
using System.Collections;
namespace C1.ZenraFen
{
	internal class Row
	{
		internal XlStyle style;
		internal Worksheet sheet = null;
		internal int height = -1;
		internal bool hidden = false;
		internal System.Collections.ArrayList cells;
		internal bool flagged = false;
		internal int formatIndex = 0;
		[System.Runtime.CompilerServices.SpecialName]
		public bool IsVisible()
		{
			return !hidden;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetVisible(bool value)
		{
			hidden = !value;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public bool IsFlagged()
		{
			return flagged;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetFlagged(bool value)
		{
			flagged = value;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int Height()
		{
			if (height >= 0)
			{
				return height;
			}
			return -1;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetHeight(int value)
		{
			// Any negative value is normalised to -1, so Height() reports either an explicit
			// height or -1.
			height = ((value >= 0) ? value : (-1));
		}
		[System.Runtime.CompilerServices.SpecialName]
		public XlStyle GetStyle()
		{
			return style;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetStyle(XlStyle value)
		{
			style = value;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Worksheet GetSheet()
		{
			return sheet;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public Workbook GetBook()
		{
			if (sheet == null)
			{
				return null;
			}
			return sheet.GetWorkbook();
		}
		internal Row Clone()
		{
			// MemberwiseClone alone would share the cell list with the original, so the list is
			// rebuilt below. The sheet link is cleared so the caller can attach the clone
			// elsewhere.
			Row row = (Row)MemberwiseClone();
			row.sheet = null;
			if (cells != null)
			{
				row.cells = new System.Collections.ArrayList();
				foreach (Cell cell in cells)
				{
					// Null slots are kept so each cloned cell stays at the same column position.
					if (cell == null)
					{
						row.cells.Add(null);
					}
					else
					{
						Cell value = cell.Clone();
						row.cells.Add(value);
					}
				}
			}
			return row;
		}
	}
}
