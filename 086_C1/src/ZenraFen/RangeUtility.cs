using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
#if USE_DRAWING
#endif

namespace C1.ZenraFen
{
	internal class FindUniqueMatchCollection : Collection<CellFormula>
	{
		internal Worksheet SheetRef;
		
		internal FindUniqueMatchCollection(Worksheet sheet)
		{
			SheetRef = sheet;
		}

		public Worksheet Sheet
		{
			get
			{
				return SheetRef;
			}
		}

		public Workbook Document
		{
			get
			{
				if (SheetRef == null) return null;
				return SheetRef.Book;
			}
		}

		public int FindUniqueMatchIndex(int row, int col)
		{
			Dictionary<int, int> dic = new Dictionary<int, int>();
			int i;
			for (i = 0; i < Count; i++)
			{
				CellRange2 range = this[i].GetRange();
				int rc;
				if (range.TryGetIndex(row, col, out rc))
				{
					if (!dic.ContainsKey(rc)) dic.Add(rc, i);
				}
			}

			int index = int.MaxValue;
			foreach (int key in dic.Keys)
			{
				index = Math.Min(index, key);
			}
			if (index != int.MaxValue)
				return dic[index];

			return -1;
		}
	}

	internal class FindFirstMatchCollection : Collection<CellFormula>
	{
		internal Worksheet SheetRef;
		
		internal FindFirstMatchCollection(Worksheet sheet)
		{
			SheetRef = sheet;
		}

		public Worksheet Sheet
		{
			get
			{
				return SheetRef;
			}
		}

		public Workbook Document
		{
			get
			{
				if (SheetRef == null) return null;
				return SheetRef.Book;
			}
		}

		public int FindFirstMatchIndex(int row, int col)
		{
			Dictionary<int, int> dic = new Dictionary<int, int>();
			int i;
			for (i = 0; i < Count; i++)
			{
				CellRange2 range = this[i].GetRange();
				int rc;
				if (range.TryGetIndex(row, col, out rc))
				{
					dic.Add(rc, i);
				}
			}

			int index = int.MaxValue;
			foreach (int key in dic.Keys)
			{
				index = Math.Min(index, key);
			}
			if (index != int.MaxValue)
				return dic[index];

			return -1;
		}
	}
}
