namespace C1.FenleVelClient
{
	/// <summary>
	/// Written from their callers (103's row and column collections, the newer RenderObject's Clone): how the
	/// table's rows and columns split between pages, and the assignment of a table's content that the newer
	/// RenderObject's AssignFrom hook takes (the older engine's Copy in RenderTable.cs stays under OLDER_ENGINE).
	/// </summary>
	internal partial class RenderTable
	{
		private SplitBehaviorEnum _rowsSplitBehavior = SplitBehaviorEnum.SplitIfNeeded;
		private SplitBehaviorEnum _colsSplitBehavior = SplitBehaviorEnum.SplitIfNeeded;

		/// <summary>How a row that does not fit splits between pages (the rows' default).</summary>
		public SplitBehaviorEnum RowsSplitBehavior
		{
			get { return _rowsSplitBehavior; }
			set { _rowsSplitBehavior = value; }
		}

		/// <summary>How a column that does not fit splits between pages (the columns' default).</summary>
		public SplitBehaviorEnum ColsSplitBehavior
		{
			get { return _colsSplitBehavior; }
			set { _colsSplitBehavior = value; }
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderTable table = source as RenderTable;
			if (table == null)
				return;
			_StretchColumns = table._StretchColumns;
			_StretchRows = table._StretchRows;
			_RowSizingMode = table._RowSizingMode;
			_ColSizingMode = table._ColSizingMode;
			_rowsSplitBehavior = table._rowsSplitBehavior;
			_colsSplitBehavior = table._colsSplitBehavior;
			if (table._SellaRex != null)
				SellaRex.CopyFrom(table._SellaRex);
			else
				_SellaRex = null;
			_Rows.AssignFrom(table._Rows);
			_Cols.AssignFrom(table._Cols);
			_Cells.Assign(table._Cells);
			_RowGroups.Assign(table._RowGroups);
			_ColGroups.Assign(table._ColGroups);
			_UserCellGroups.CopyRanges(table._UserCellGroups);
		}
	}
}
