using System.Collections; 
using C1.Win.C1TrueDBGrid; 
using C1.Win.C1TrueDBGrid.BaseGrid; 

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Class that represents a grouped Row.
	/// </summary>
	public class GroupRow: ViewRow
	{
		internal RowTypeEnum RowKind;
		internal string GroupCaption = string.Empty;
		internal bool IsExpanded = false;
        internal C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList ChildRows = null;
		/// <summary>
		/// -1 marks an unset range; the constructor always overwrites it.
		/// </summary>
		internal int FirstRow = -1;
		internal int LastRow = -1;
		internal int GroupDepth = -1;
        internal Hashtable CellLookup = new Hashtable();
        internal Hashtable GroupState = new Hashtable();

		internal GroupRow(int start,int end,string s,int level, RowTypeEnum rowtype)
		{
			FirstRow = start;
			LastRow = end;
			GroupCaption = s;
            GroupDepth = level;
            RowKind = rowtype;
		}

		/// <summary>
		/// The copy takes its own ChildRows list built from the source's, and it copies
		/// RowKind from the source.
		/// </summary>
		internal GroupRow(GroupRow other) : base(other)
		{
			FirstRow = other.FirstRow;
			LastRow = other.LastRow;
			GroupCaption = other.GroupCaption;
            GroupDepth = other.GroupDepth;
            RowKind = other.RowKind;
            ChildRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(null, other.ChildRows);
			IsExpanded = other.IsExpanded; 
		}
  
    internal override ViewRow CreateCopy()
		{
			return new GroupRow(this);
			
		}


        /// <summary>
        /// Gets the row type of the group row.
        /// </summary>
		/// <value>
        ///	<para>RowTypeEnum.ExpandedGroupRow</para>
        ///	<para>RowTypeEnum.CollapsedGroupRow</para>
        ///	<para>RowTypeEnum.FooterRow</para>
        /// </value>
        public override RowTypeEnum RowType 
		{
			get 
			{
				// For any kind except FooterRow, the reported type follows IsExpanded rather than
				// the stored kind.
				if (RowKind != RowTypeEnum.FooterRow)
				{
					return (IsExpanded == false ) ? RowTypeEnum.CollapsedGroupRow : RowTypeEnum.ExpandedGroupRow;
				}
                return RowKind;
            }
        }


        /// <summary>
        /// Returns the text assosiated with the group row as its value.
        /// </summary>
        public string GroupedText
		{
			get
			{
                return GroupCaption;
            }
        }


        /// <summary>
        /// Returns the grouped level this group row is contained in.
        /// </summary>
		public int Level
		{
			get
			{
                return GroupDepth; 
            }
        }


        /// <summary>
        /// Returns the index of the first row in the group.
        /// </summary>
        public int StartIndex
        {
            get
            {
                return FirstRow;
            }
        }


        /// <summary>
        /// Returns the index of the last row in the group.
        /// </summary>
        public int EndIndex
        {
            get
            {
                return LastRow;
            }
        }


        /// <summary>
        /// Returns the count of rows in the group.
        /// </summary>
		public int Count
		{
			get
			{
                // The range is inclusive, for example FirstRow 4 and LastRow 6 give 3 rows; the
                // unset -1 and -1 give 1.
                return LastRow - FirstRow + 1;
            }
        }
    }
}
