namespace C1.Data
{
	/// <summary>
	/// One column of a KeyIndex. Built under the name and members its callers in 028_App use.
	/// </summary>
	class IndexEntry
	{
		private RowsetBase rowset;
		private bool mDescending;
		private string mName = "";

		internal IndexEntry(RowsetBase rowset, string name, bool desc)
		{
			this.rowset = rowset;
			mName = name;
			mDescending = desc;
			if (rowset != null)
			{
				// The column number is looked up once at construction; a name not found at that
				// point is looked up again on the first GetOrdinal call.
				columnNumber = rowset.GetColumnList().IndexOfName(name);
			}
		}

		internal string GetColumnName()
		{
			return mName;
		}

		internal bool IsDescending()
		{
			return mDescending;
		}

		private int columnNumber = -1;

		internal int GetOrdinal()
		{
				// -1 means unresolved, so an unknown name is looked up again on every access.
				if (columnNumber != -1)
					return columnNumber;
				if (rowset != null)
					columnNumber = rowset.GetColumnList().IndexOfName(mName);
				return columnNumber;
		}
	}
}
