namespace C1.Data
{
	class SortColumn
	{
		private RowsetBase rowset;
		private bool mDescending;
		private string mName = "";

		internal SortColumn(RowsetBase rowset, string name, bool desc)
		{
			this.rowset = rowset;
			mName = name;
			mDescending = desc;
			if (rowset != null)
			{
				// The column number is looked up once at construction; a name not found at that
				// point is looked up again on the first ColumnIndex call.
				columnNumber = rowset.GetFieldList().GetColumnNumber(name);
			}
		}

		internal string ColumnName
		{
			get { return mName; }
		}

		internal bool Descending
		{
			get { return mDescending; }
		}

		private int columnNumber = -1;

		internal int ColumnIndex
		{
			get
			{
				// -1 means unresolved, so an unknown name is looked up again on every access.
				if (columnNumber != -1)
					return columnNumber;
				if (rowset != null)
					columnNumber = rowset.GetFieldList().GetColumnNumber(mName);
				return columnNumber;
			}
		}
	}
}
