using System.Collections;

namespace C1.Data
{
    /// <summary>
    /// The columns of a sort expression over a rowset, in order, each with its direction.
    /// Written from its callers (InternalView, VirtualDataSource, DataItemList, RowComparer,
    /// KeyValue); the sort parsing is that of the rowsets' sort column collection of 026_Rowsets.
    /// </summary>
    internal class KeyIndex : CollectionBase
    {
        private RowsetBase rowset;

        internal KeyIndex(RowsetBase rowset)
        {
            this.rowset = rowset;
        }

        internal void Add(string columnName, bool descending)
        {
            List.Add(new IndexEntry(this.rowset, columnName, descending));
        }

        internal IndexEntry GetItem(int index)
        {
            return (IndexEntry)List[index];
        }

        /// <summary>
        /// Replaces the columns with those of a sort expression such as "Name, Date DESC".
        /// </summary>
        internal void SetSort(string text)
        {
            Clear();
            if (text == null)
                return;
            int pos = IdentifierHelper.SkipWhitespace(text, 0);
            while (pos < text.Length)
            {
                bool desc = false;
                string s = IdentifierHelper.ReadSortExpression(text, ref pos, out desc);
                if (pos < text.Length && (text[pos] == ',' || text[pos] == ';'))
                {
                    pos++;
                    pos = IdentifierHelper.SkipWhitespace(text, pos);
                }
                Add(s, desc);
            }
        }

        public override string ToString()
        {
            string s = "";
            foreach (IndexEntry entry in this)
            {
                if (s.Length != 0)
                    s += ", ";
                s += entry.GetColumnName();
                if (entry.IsDescending())
                    s += " DESC";
            }
            return s;
        }
    }

    /// <summary>
    /// One column of a KeyIndex: its name, direction and ordinal in the rowset's columns.
    /// </summary>
    internal class IndexEntry
    {
        private RowsetBase rowset;
        private string columnName;
        private bool descending;
        private int ordinal = -1;

        internal IndexEntry(RowsetBase rowset, string columnName, bool descending)
        {
            this.rowset = rowset;
            this.columnName = columnName;
            this.descending = descending;
        }

        internal string GetColumnName()
        {
            return this.columnName;
        }

        internal bool IsDescending()
        {
            return this.descending;
        }

        /// <summary>
        /// -1 while the rowset has no column of this name; looked up again until found.
        /// </summary>
        internal int GetOrdinal()
        {
            if (this.ordinal == -1 && this.rowset != null)
                this.ordinal = this.rowset.GetColumnList().IndexOfName(this.columnName);
            return this.ordinal;
        }
    }
}
