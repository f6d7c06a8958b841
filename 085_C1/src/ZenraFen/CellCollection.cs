/*
 * Holds the CellRecord items of one worksheet and returns that sheet, and its workbook when a
 * sheet is set.
 */
using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
	internal class CellCollection : Collection<CellRecord>
	{
		internal Worksheet Sheet;

		internal CellCollection(Worksheet sheet)
		{
			this.Sheet = sheet;
		}

		public Worksheet GetSheet()
		{
			return this.Sheet;
		}

		public Workbook GetSheetTable()
		{
			if (this.Sheet == null)
				return null;

			return this.Sheet.File;
		}
	}
}
