using System;
using System.Collections;

namespace C1.Data
{
	/// <summary>
	/// The comparison half of SortComparer (026_Rowsets' DataHelper.cs holds its fields): a view
	/// sorts its rows and searches them by the columns of its sort, given as rows (DataItem) or
	/// as the key values of a search (object[]).
	/// </summary>
	partial class SortComparer
	{
		public int Compare(object x, object y)
		{
			for (int i = 0; i < sortColumns.Count; i++)
			{
				IndexEntry entry = sortColumns.GetItem(i);
				int result = CompareValues(ValueOf(x, entry, i), ValueOf(y, entry, i));
				if (result != 0)
					return entry.IsDescending() ? -result : result;
			}
			return 0;
		}

		private static object ValueOf(object o, IndexEntry entry, int position)
		{
			DataItem item = o as DataItem;
			if (item != null)
				return item.GetCurrentValue(entry.GetOrdinal());
			object[] values = o as object[];
			if (values != null)
				return position < values.Length ? values[position] : null;
			return o;
		}

		private int CompareValues(object a, object b)
		{
			bool aNull = a == null || a == Convert.DBNull;
			bool bNull = b == null || b == Convert.DBNull;
			if (aNull || bNull)
				return aNull == bNull ? 0 : (aNull ? -1 : 1);
			string s = a as string;
			if (s != null && b is string)
				return ci.CompareInfo.Compare(s, (string)b, co);
			IComparable comparable = a as IComparable;
			return comparable == null ? 0 : comparable.CompareTo(b);
		}
	}
}

namespace C1.Data
{
	/// <summary>
	/// The parameters component whose child views RelationPropertyDescriptor keeps in one
	/// shared view; no part declares it and nothing in this program creates one.
	/// </summary>
	internal class C1Parameters : System.ComponentModel.Component
	{
	}
}
