using System;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.FlexGrid
{
	/// <summary>
	/// The <see cref="GroupRow"/> class represents a row created by <see cref="BrateTra"/>
	/// to display group information.
	/// </summary>
	/// <remarks>
	/// <para>Generally, the application does not work with <see cref="GroupRow"/> objects directly. 
	/// However, applications may use the <see cref="GroupRow"/> objects to customize app look and feel, 
	/// for example setting the <see cref="RowCol.Visible"/> property prevents the row from appearing.</para>
	/// </remarks>
	public class GroupRow : Row
	{
		// ** fields
		private ICollectionViewGroup _groupData;
		/// <summary>
		/// This is -1 only until the first assignment, because the Level setter never stores a
		/// negative value.
		/// </summary>
		private int _level = -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupRow"/> class.
		/// </summary>
		public GroupRow()
		{
			IsReadOnly = true; // read-only by default: user cannot edit group text/count;
		}

		/// <summary>
		/// Gets or sets the <see cref="ICollectionViewGroup"/> object containing group information.
		/// </summary>
		public ICollectionViewGroup Group
		{
			get { return _groupData; }
			set { _groupData = value; }
		}

		/// <summary>
		/// Gets or sets the group level.
		/// </summary>
		/// <remarks>
		/// The first (top) level is zero.
		/// </remarks>
		public int Level
		{
			get { return _level; }
			set
			{
				if (value != _level)
				{
					// Negative values are stored as 0. The check above compares the unclamped
					// value, so assigning -1 while at level 0 still raises "Level".
					_level = Math.Max(0, value);
					OnPropertyChanged("Level");
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="GroupRow"/> has child items.
		/// </summary>
		public bool HasChildren
		{
			get
			{
				if (Grid != null && Rows != null)
				{
					Rows.Update();
					bool groupAbove = Grid.GroupRowPosition == GroupRowPosition.AboveData;
					// The first member sits next to the group row: below it when groups are above
					// their data, above it otherwise. A group row at the edge of the collection
					// has no neighbour.
					Row sibling = groupAbove ? (Index < Rows.Count - 1 ? Rows[Index + 1] : null) : (Index > 0 ? Rows[Index - 1] : null); // get next row
					GroupRow gSibling = sibling as GroupRow;
					// A data row or a deeper group as the neighbour means members exist. A group
					// at the same or a shallower level means this group is empty; for example, a
					// level 1 group followed directly by another level 1 group has no children.
					return sibling != null && (gSibling == null || gSibling.Level > Level); // if no sibling or no nested group, row has no child members
				}
				// Without a grid or row collection the children cannot be checked, so true is
				// assumed.
				return true;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="GroupRow"/> is collapsed or expanded.
		/// </summary>
		/// <remarks>
		/// If a parent <see cref="GroupRow"/> is collapsed, its child items are hidden as well.  Collapsing a parent 
		/// group row has no effect on the state of the child group rows.  If you collapse a parent group, the child 
		/// groups will be hidden, but when the parent group is expanded again, the child groups will maintain their 
		/// expanded or collapsed state.
		/// </remarks>
		public bool IsCollapsed
		{
			get { return GetFlag(RowColFlags.Collapsed); }
			set
			{
				// do nothing if this is the right state already
				if (value == IsCollapsed) return;

				// do nothing if not associated with a row collection (frozen/active/regular)
				if (Rows == null) return;

				// change
				SetCollapsed(value);
			}
		}
		// called by IsCollapsed property and, at the beginning, by GridPanel

		internal void SetCollapsed(bool collapsed)
		{
			// fire changing/changed events
			var chg = new CellRangeEventArgs(Grid.Cells, new CellRange(Index, -1));
			var rows = Rows;
			var grid = Rows.Grid;
			// Changing is raised before anything is modified, and a handler can set Cancel. The
			// range passed names only this row, with column -1.
			grid.OnGroupCollapsedChanging(chg);
			// The collapse is also abandoned when the active edit cannot be finished.
			if (!chg.Cancel && grid.FinishEditing())
			{
				// This is computed before the flag changes. It depends only on group levels, not
				// on collapsed state.
				var rng = GetCellRange();
				using (rows.DeferNotifications())
				{
					bool above = grid == null || grid.GroupRowPosition == GroupRowPosition.AboveData;

					// set the collapsed state
					SetFlag(RowColFlags.Collapsed, collapsed);

					if (above)
					{
						// Members follow the group row. A collapsed nested group row is flagged
						// itself, but its members are skipped: they already carry ParentCollapsed
						// from that group and keep it when this parent expands. For example, a
						// group at row 2 covering 2..10 with a collapsed subgroup covering 5..7
						// flags rows 3, 4, 5, 8, 9 and 10.
						for (int r = rng.TopRow + 1; r <= rng.BottomRow && r > -1 && r < rows.Count; r++)
						{
							rows[r].SetFlag(RowColFlags.ParentCollapsed, collapsed); // no call to updateRows here, we do it later
							GroupRow g = rows[r] as GroupRow;
							if (g != null && g.IsCollapsed)
							{
								// no need to iterate over children, these are already handled
								var gRng = g.GetCellRange();
								// The loop increment then moves past the subgroup's last member.
								r = gRng.BottomRow;
							}
						}
					}
					else
					{
						// Here the group row is the last row of its range, so members are walked
						// upward from the row above it. A collapsed subgroup jumps to its first
						// row, and r-- then steps above it.
						for (int r = rng.BottomRow - 1; r >= rng.TopRow && r > -1 && r < rows.Count; r--)
						{
							rows[r].SetFlag(RowColFlags.ParentCollapsed, collapsed); // no call to updateRows here, we do it later
							GroupRow g = rows[r] as GroupRow;
							if (g != null && g.IsCollapsed)
							{
								// no need to iterate over children, these are already handled
								r = g.GetCellRange().TopRow;
							}
						}
					}
				}
			}

			// this update must be done even after cancel
			rows.OnCollectionChanged();

			// This is raised even after a cancel; chg.Cancel tells handlers whether anything
			// changed.
			grid.OnGroupCollapsedChanged(chg);
		}

		/// <summary>
		/// Gets the range of cells included by the group represented by this <see cref="GroupRow"/>.
		/// </summary>
		/// <returns>A <see cref="CellRange"/> object representing the group included by this <see cref="GroupRow"/>.</returns>
		public CellRange GetCellRange()
		{
			var rows = Rows;
			int nFirst = Index, nLast = Index;
			bool groupAbove = (Grid == null || Grid.GroupRowPosition == GroupRowPosition.AboveData);
			// When groups are above their data, the range runs from this row down to the row
			// before the next group at the same or a shallower level, or to the last row. For
			// example, rows G0, data, G1, data, G0 give 0..3 for row 0.
			if (groupAbove)
			{
				nLast = rows.Count - 1;
				for (int i = nFirst + 1; i <= nLast; i++)
				{
					GroupRow gr = rows[i] as GroupRow;
					if (gr != null && gr.Level <= Level) // nested groups have higher levels, include them
					{
						nLast = i - 1;
						break;
					}
				}
			}
			else
			{
				// Otherwise the group row ends its range, which starts after the previous group at
				// the same or a shallower level, or at row 0.
				nFirst = 0;
				for (int i = nLast - 1; i >= nFirst; i--)
				{
					GroupRow gr = rows[i] as GroupRow;
					if (gr != null && gr.Level <= Level) // nested groups have higher levels, include them
					{
						nFirst = i + 1;
						break;
					}
				}
			}
			// The range always spans every column.
			return new CellRange(nFirst, 0, nLast, Grid.Columns.Count - 1);
		}

		/// <summary>
		/// Gets the set of data items contained in the row group represented by this <see cref="GroupRow"/>.
		/// </summary>
		/// <returns>A .NET framework enumerator containing the set of data items.</returns>
		public System.Collections.IEnumerable GetDataItems()
		{
			// The range includes this group row and any nested group rows.
			var rng = GetCellRange();
			return Rows.GetDataItems(rng);
		}
	}

	/// <summary>
	/// The <see cref="BoundRow"/> class represents a row bound to a data item.
	/// </summary>
	public class BoundRow : Row
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BoundRow"/> class.
		/// </summary>
		/// <param name="dataItem">The data item bound to the row.</param>
		public BoundRow(object dataItem)
		{
			DataItem = dataItem;
		}
	}

	/// <summary>
	/// Represents a row least in the <see cref="RowCollection"/> that may be used to add new rows to the collection.
	/// </summary>
	/// <remarks>
	/// The <see cref="FlexGrid.NewRowTemplate"/> contains all properties for the rows added using the new row template.
	/// </remarks>
	public class NewRowTemplate : BoundRow
	{
		/// <summary>
		/// Only code in this assembly can create it, and it starts with no data item.
		/// </summary>
		internal NewRowTemplate()
			: base(null)
		{ }
	}
}
