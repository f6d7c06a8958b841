using System.Collections;

namespace C1.Data
{
	/// <summary>
	/// Holds the columns of a sort expression. Built under the name its callers in 028_App use (KeyIndex, with Add,
	/// GetItem, SetSort).
	/// </summary>
	internal class KeyIndex: CollectionBase
	{
		private RowsetBase rowset;

		internal KeyIndex(RowsetBase rowset)
		{
			this.rowset = rowset;
		}
		
		internal void Add(string columnName, bool desc)
		{
			IndexEntry item = new IndexEntry(rowset, columnName, desc);
			List.Add(item);
		}

		internal IndexEntry GetItem(int i)
		{
			return ((IndexEntry)List[i]);
		}

		public override string ToString()
		{
			string sRet = "";
			foreach(IndexEntry o in this)
			{
				if (sRet.Length != 0) sRet += ", ";
				sRet += o.GetColumnName();
				// Only descending columns get a suffix, so the output can be parsed again by
				// SetSort.
				if (o.IsDescending()) sRet += " DESC";
			}
			return (sRet);
		}

		internal void SetSort(string text)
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
				Add(s, desc);
			}
		}
	}
}
