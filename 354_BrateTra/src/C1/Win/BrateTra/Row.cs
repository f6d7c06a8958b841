using System;
using System.Collections;
using System.Collections.Generic;
using C1.Win.BrateTra.Resources;
using System.Linq;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Represents an individual row in a <see cref="Row"/> collection.
	/// </summary>
	/// <remarks>
	/// The <see cref="Rows"/> collection, which is a property of the <see cref="C1Grid"/>
	/// object, contains all the <see cref="Row"/> objects in the grid. You don't usually need to manually create
	/// instances of the <see cref="Row"/> class; instead, you can get references to it by indexing the <see cref="Rows"/>
	/// collection.
	/// <para>Individual rows represent rows displayed on the grid, and they contain <see cref="CellRange"/>
	/// objects that give you access to a single cell (by using <see cref="CellRange.RowSpan"/> and <see cref="CellRange.ColSpan"/> both equal to 1), 
	/// a range of cells (<see cref="CellRange.RowSpan"/> or <see cref="CellRange.ColSpan"/> set to values greater than 1), or all the cells in the grid
	/// (by using the <see cref="C1Grid"/> object's <see cref="BrateTraBase.GetCellRange(int,int)"/> method).</para>
	/// <para>You can combine cells in different ways to build cell ranges. You can refer to a range of cells in the
	/// grid by using <see cref="C1Grid"/> object's <see cref="BrateTraBase.GetCellRange(int,int,int,int)"/> method. 
	/// You can also combine cell ranges from individual cells,
	/// rows, or columns. You can add any combination of these to create the range you want by using 
	/// the <see cref="CellRange.Union(CellRange[])"/> method.</para>
	/// </remarks>
	public class Row : RowCol, System.ComponentModel.ITypedList
	{
		#region Construction
		/// <summary>
		/// Constructs a new <see cref="Row"/>.
		/// </summary>
		/// <param name="rows"><see cref="RowCollection"/> owning this row.</param>
		internal Row(RowCollection rows)
		{
			owner = rows;
		}
		#endregion

		#region Public properties.

		/// <summary>
		/// Gets or sets the value of the cell for this row and the grid's column with the specified column index.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object this[int columnIndex]
		{
			get
			{
				Grid2 grid = OwnerGrid;
				// Cell values are addressed by this row's current Index, so they follow the row
				// when it moves.
				return grid.bz(this.Index, columnIndex);
			}
			set
			{
				Grid2 grid = OwnerGrid;
				grid.cb(this.Index, columnIndex, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the cell for this row and the grid's column with the specified column name.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object this[string columnName]
		{
			get
			{
				Grid2 grid = OwnerGrid;
				return grid.bz(this.Index, grid.uk.IndexOf(columnName));
			}
			set
			{
				Grid2 grid = OwnerGrid;
				grid.cb(this.Index, grid.uk.IndexOf(columnName), value);
			}
		}

		/// <summary>
		/// Gets the y-coordinate representing the top of the row, in pixels.
		/// </summary>
		public int Top
		{
			get
			{
				// Same value as Position, so it updates the owner before reading.
				return Position;
			}
		}

		/// <summary>
		/// Gets the y-coordinate representing the bottom of the row, in pixels.
		/// </summary>
		public int Bottom
		{
			get
			{
				// Top plus HeightDisplay. A hidden or collapsed row has Bottom equal to Top.
				return End;
			}
		}


		/// <summary>
		/// Gets or sets the logical height of the row, in pixels.
		/// </summary>
		[System.ComponentModel.DefaultValue(-1)]
		public int Height
		{
			get
			{
				// -1 means default height; HeightDisplay returns the resolved pixels.
				return Size;
			}
			set
			{
				Size = value;
			}
		}

		/// <summary>
		/// Returns the current row's height, in pixels.
		/// </summary>
		public int HeightDisplay
		{
			get
			{
				return DisplaySize;
			}
			set
			{
				DisplaySize = value;
			}
		}

		/// <summary>
		/// Returns this row's index.
		/// </summary>
		/// <remarks>
		/// Note that even within the <see cref="Rows"/> collection the actual positions of rows are subject to changes 
		/// if offsetting and sorting are in effect. 
		/// This method updates the value of the <see cref="Row.DataIndex"/> and <see cref="Row.Index"/> properties, 
		/// which contain the corresponding data offset and true index.
		/// </remarks>
		public override int Index
		{
			get
			{
				if (owner == null)
					return -1;

				// The owner is brought up to date before the cached index is read.
				owner.Update();

				// A cached value of 0 is treated as unset and triggers a scan of the owner's list.
				if (GetCachedIndex() == 0)
				{
					for (int i = 0; i < owner.m.Count; ++i)
					{
						if (owner.m[i] == this)
						{
							SetCachedIndex(i);
							break;
						}
					}
				}

				return GetCachedIndex();
			}
		}

		/// <summary>
		/// Gets this row's index, throwing an exception if the row does not belong to a grid.
		/// </summary>
		public virtual int SafeIndex
		{
			get
			{
				int index = Index;

				if (index < 0)
					throw new InvalidOperationException(RuntimeStrings.Errors.RowNotInGrid);

				return index;
			}
		}

		/// <summary>
		/// Gets the index of data (<see cref="BrateTraBase.ItemsSource"/>) for this row.
		/// </summary>
		public int DataIndex
		{
			get
			{
				if (owner == null)
					return -1;

				// The owner is brought up to date so the data offset matches the current order.
				owner.Update();
				return dataIndex;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the row.
		/// </summary>
		/// <remarks>
		/// Grid in tree or outline mode displays a tree with captions representing the row data.
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		public string Caption
		{
			get
			{
				Grid2 grid = OwnerGrid;

				// Returns an empty string, and ignores sets, unless the grid's column collection
				// has a positive aal value. Otherwise the text lives in column 0.
				if (grid != null && grid.uk.aal > 0)
					return grid.cd(SafeIndex, 0);

				return string.Empty;
			}
			set
			{
				Grid2 grid = OwnerGrid;

				if (grid != null && grid.uk.aal > 0)
					grid.cb(SafeIndex, 0, value, false, true);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this row marks the position where new user-specified data will be entered.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool IsNew
		{
			get
			{
				return (flags & RowFlag.l) != 0;
			}
		}

		/// <summary>
		/// Gets the data item bound to the row.
		/// </summary>
		public object DataSource
		{
			get
			{
				Grid2 grid = OwnerGrid;

				if (!grid.ar())
					return null;

				// The data item is looked up by the row's Index.
				return grid.DataSource.o(Index);
			}
		}
		#endregion
		#region Misc public methods
		/// <summary>
		/// Clears the properties of a row.
		/// </summary>
		/// <param name="clearFlags">Specifies which parts of the row are to be cleared.</param>
		[System.ComponentModel.Browsable(false)]
		public override void Clear(ClearFlags clearFlags)
		{
			base.Clear(clearFlags);

			if ((clearFlags & ClearFlags.Content) != 0)
			{
				Grid2 grid = OwnerGrid;
				// Index is read once, after the base clear, and used for every column.
				int i = Index;

				for (int cc = 0; cc < grid.uk.Count; cc++)
					grid.z(i, cc, ClearFlags.Content);
			}
		}

		/// <summary>
		/// Moves a row within the grid.
		/// </summary>
		/// <param name="indexNew">Index this row or column should be moved to.</param>
		public override void Move(int indexNew)
		{
			// The old index is captured before the move because Index changes afterwards. The
			// notification carries both the old and the new index.
			int index = Index;

			if (index != indexNew)
			{
				base.Move(indexNew);
				NotifyRange(GridChangedTypeEnum.RowMoved, index, -1, indexNew, -1);
			}
		}
		#endregion
		#region Props for the tree rows
		/// <summary>
		/// Gets or sets whether the row is the node.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool IsNode
		{
			get
			{
				return (flags & RowFlag.i) != 0;
			}
			set
			{
				if (IsNode == value)
					return;

				Grid2 grid = OwnerGrid;
				grid.@as();

				// When a node stops being a node it is expanded first, while its Node is still
				// reachable. A row becoming a node starts out not collapsed.
				if (!value)
					Node.Collapsed = false;
				else
					SetFlag(RowFlag.k, false);

				grid.ba_.c(this, value);
			}
		}

		/// <summary>
		/// Gets the associated <see cref="Node"/> object with this row.
		/// </summary>
		public Node Node
		{
			get
			{
				return OwnerGrid.ba_.d(this);
			}
		}
		#endregion

		#region Misc public methods
		/// <summary>
		/// Gets or sets whether this row is selected
		/// </summary>
		/// <remarks>
		/// Use <see cref="C1Grid"/>'s method <see cref="C1Grid.Select()"/> to select multiple rows.
		/// </remarks>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DefaultValue(false)]
		public override bool Selected
		{
			get
			{
				return (flags & RowFlag.c) != 0;
			}
			set
			{
				// Only a real change raises events, in the order BeforeSelChange, flag change,
				// RowSelected, AfterSelChange.
				if (Selected == value)
					return;

				NotifyGrid(GridChangedTypeEnum.BeforeSelChange);
				SetFlag(RowFlag.c, value);
				NotifyAt(GridChangedTypeEnum.RowSelected, Index, -1);
				NotifyAt(GridChangedTypeEnum.AfterSelChange, Index, -1);
			}
		}

		/// <summary>
		/// Invalidates the row, causing its redrawal without refetching.
		/// Powerful performance optimization technique.
		/// </summary>
		public override void Invalidate()
		{
			// A repaint is requested only when a grid exists and its bk_ value is zero or below.
			if (owner != null && owner.aas != null && owner.aas.bk_ <= 0)
				NotifyAt(GridChangedTypeEnum.RepaintRange, Index, -1);
		}
		#endregion

		#region Tree data structure

		internal List<Row> ChildRows
		{
			get
			{
				// Only nodes have child lists.
				if (!IsNode)
					throw new Exception("This row is not node!");

				// Sorting by index is deferred until the list is read, and is skipped while the
				// grid's cq_ is non-zero.
				if (m_needSort && Grid.cq_ == 0)
					EnsureSorted();

				return m_children;
			}
		}

		/// <summary>
		/// Remove all children nodes.
		/// </summary>
		internal new void HasValueType()
		{
			// Iterates over a copy because RemoveChild changes m_children.
			foreach (Row row in m_children.ToList())
				RemoveChild(row);

			m_needSort = false;
		}

		/// <summary>
		/// Remove this.
		/// </summary>
		internal void DetachFromParent()
		{
			if (ParentRow == null)
				return;

			ParentRow.RemoveChild(this);
		}

		/// <summary>
		/// Remove child rows.
		/// </summary>
		/// <param name="row"></param>
		internal void RemoveChild(Row row)
		{
			// ParentRow is cleared even if the row was not in this list. The ParentRow setter
			// throws for a row that is not a node.
			row.ParentRow = null;
			if (m_children.Remove(row))
				m_needSort = true;
		}

		internal void AddChild(Row row)
		{
			InsertChild(row, -1);
		}

		internal void InsertChild(Row row, int index)
		{
			row.ParentRow = this;
			// Appending marks the list for re-sorting by Index. An explicit position leaves the
			// pending-sort state as it was.
			if (index < 0)
			{
				m_children.Add(row);
				m_needSort = true;
			}
			else
			{
				m_children.Insert(index, row);
			}
		}

		internal void AttachTo(Row row)
		{
			// Detaching first keeps a row in at most one parent's child list.
			DetachFromParent();
			row.AddChild(this);
		}

		internal void SortChildren(IComparer comparer)
		{
			// Goes through ArrayList so the non-generic IComparer can be used.
			var list = new ArrayList(m_children.ToArray());
			list.Sort(comparer);
			m_children.Clear();
			m_children.AddRange(list.Cast<Row>());
			// Clearing the flag stops ChildRows from re-sorting by Index and undoing this order.
			m_needSort = false;
		}

		internal void EnsureSorted()
		{
			if (!m_needSort)
				return;

			m_children.Sort(delegate(Row x, Row y)
			{
				// Children end up in the order of their Index in the grid.
				return x.Index.CompareTo(y.Index);
			});
			m_needSort = false;
		}

		internal int GetCachedIndex()
		{
			return m_cachedIndex;
		}

		internal void SetCachedIndex(int value)
		{
			m_cachedIndex = value;
		}

		internal bool HasPendingSort
		{
			get
			{
				return m_needSort;
			}
		}

		internal Row ParentRow
		{
			get
			{
				if (!IsNode)
					throw new Exception("This row is not node!");

				return m_parentNode;
			}
			set
			{
				// Assigning the current value returns before the node check, so it never throws.
				if (m_parentNode == value)
					return;

				if (!IsNode)
					throw new Exception("This row is not node!");

				m_parentNode = value;
			}
		}
		#endregion

		internal bool IsMarkedState
		{
			get
			{
				return m_isSummary;
			}
			set
			{
				m_isSummary = value;
			}
		}

		internal bool IsPinnedState 
		{
			get
			{
				return m_isAggragate;
			}
			set
			{
				m_isAggragate = value;
			}
		}

		#region ITypedList Members
		string System.ComponentModel.ITypedList.GetListName(System.ComponentModel.PropertyDescriptor[] listAccessors)
		{
			return "rows";
		}

		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ITypedList.GetItemProperties(System.ComponentModel.PropertyDescriptor[] listAccessors)
		{
			// Item properties come from the grid's vi, so bound consumers see the same fields for
			// every row.
			return owner.aas.vi.GetProperties(this);
		}
		#endregion

		internal System.Collections.ArrayList sortBuffer;
		internal System.Collections.ArrayList pendingRows;

		internal short heightStored;

		List<Row> m_children = new List<Row>();

		int m_cachedIndex;
		bool m_needSort;
		Row m_parentNode;

		bool m_isSummary;
		bool m_isAggragate;
	}
}
