using System.Collections;

namespace C1.Data
{
	/// <summary>
	/// Holds the columns of a sort expression.
	/// </summary>
	internal class SortColumnCollection: CollectionBase
	{
		private RowsetBase rowset;

		internal SortColumnCollection(RowsetBase rowset)
		{
			this.rowset = rowset;
		}
		
		internal void AddColumn(string columnName, bool desc)
		{
			SortColumn item = new SortColumn(rowset, columnName, desc);
			List.Add(item);
		}

		internal SortColumn GetSortColumn(int i)
		{
			return ((SortColumn)List[i]);
		}

		public override string ToString()
		{
			string sRet = "";
			foreach(SortColumn o in this)
			{
				if (sRet.Length != 0) sRet += ", ";
				sRet += o.ColumnName;
				// Only descending columns get a suffix, so the output can be parsed again by
				// ParseSort.
				if (o.Descending) sRet += " DESC";
			}
			return (sRet);
		}

		internal void ParseSort(string text)
		{
			// Parsing replaces any earlier columns.
			Clear();

			int pos = 0;
			// Remove all whitespaces:
			pos = IdentifierHelper.SkipWhitespace(text, pos);

			// Parse all column names:
			while (pos < text.Length) 
			{
				bool desc = false;
				string s = IdentifierHelper.ReadSortExpression(text, ref pos, out desc);

				if (pos < text.Length) 
				{
					// Both comma and semicolon separate columns. Any other character left at pos
					// is read as the start of the next expression.
					if (text[pos] == ',' || text[pos] == ';') 
					{
						pos++; pos = IdentifierHelper.SkipWhitespace(text, pos);
					} 
				} 
				AddColumn(s, desc);
			}
		}
	}
}
