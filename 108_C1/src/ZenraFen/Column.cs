/*
 * Models one worksheet column. It holds a raw width, hidden and flagged state, a style and a
 * format index, plus a link back to the owning sheet. The width is stored in 256ths of the
 * workbook's default character width. Width and SetWidth convert to and from character units
 * through the book reached via the sheet, so a column with no sheet reports and stores -1.
 */
using System;
namespace C1.ZenraFen
{
	internal class Column
	{
		internal XlStyle style;
		internal Worksheet sheet = null;
		internal int width = -1;
		internal bool hidden = false;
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
		public int Width()
		{
			if (width >= 0 && GetBook() != null)
			{
				// The raw width is converted back to character units and rounded. For example, raw
				// 512 with a default char width of 7 gives 512 * 7 / 256 = 14.
				return (int)System.Math.Round((double)((float)width * (float)GetBook().DefaultCharWidth() / 256f), 0);
			}
			return -1;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void SetWidth(int value)
		{
			// Negative input, or a column not attached to a book, resets the width to -1 (unset).
			// Otherwise the value is scaled up, so SetWidth(14) with char width 7 stores 14 * 256
			// / 7 = 512.
			width = (((value < 0 || GetBook() == null) ? (-1) : ((int)System.Math.Round((double)((float)value * 256f / (float)GetBook().DefaultCharWidth()), 0))));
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
		internal Column Clone()
		{
			// This is a shallow copy, so the style object is shared with the original. The sheet
			// link is cleared so the caller can attach the clone to another sheet.
			Column column = (Column)MemberwiseClone();
			column.sheet = null;
			return column;
		}
	}
}
