using System;
using System.Collections;
using C1.Util.Localization;


namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Collection of C1DataColumn objects.
	/// </summary>
	/// <remarks>
	/// If a C1Grid's DataColumns property is set to a DataSource (DataSet, DataView, DataViewManager, DataTable, etc.)
	/// this collection is automatically populated with C1DataColumn objects corresponding to DataColumns in
	/// the specified DataSource. You can then set the properties of the DataColumns in this collection to change
	/// the appearance of data in the table column that corresponds to the given C1DataColumns object. 
	/// </remarks>
	[System.ComponentModel.Editor("C1.Win.C1TrueDBGrid.Designer.GridColumnEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public class C1DataColumnCollection: System.Collections.CollectionBase
	{
		/// <summary>
		/// The grid frame that receives attach, detach and view updates; when it is null, the
		/// collection is a plain list.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.Frame m_owner;
		/// <summary>
		/// Cleared temporarily by derived collections so list changes do not add or remove display
		/// columns in the views.
		/// </summary>
		internal bool m_updateViews = true;
		internal C1DataColumnCollection()
		{
			// no impl
		}
		
		internal C1DataColumnCollection(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
		{
			m_owner = owner;
		} // end of ctor.

		internal void addColToView(C1DataColumn dc)
		{
			dc.m_owner = m_owner;
			m_owner.m_layout = LayoutEnum.Modified;
			m_owner.m_views.AddDisplayCol(dc);
		}

		/// <param name="index">The index of the value to insert.</param>
		/// <param name="value">The value to insert.</param>
		protected override void OnInsert(int index, object value)
		{
			C1DataColumn dc = value as C1DataColumn;
			// Only columns not yet owned are added to the views, so a column is not given a
			// display column twice.
			if(m_owner != null && dc != null && dc.m_owner == null) 
			{
				addColToView(dc);
			}
		}


		/// <summary>
		/// [SILVER] Get the C1DataColumn object at position index.
		/// </summary>
		public C1DataColumn this[int index]
		{
			get 
			{
				// An index out of range returns null instead of throwing.
				if (index < 0 || index > InnerList.Count -1)
					return null;
				return (C1DataColumn)InnerList[index];
			}
			set
			{
				// The setter writes the list directly, with no attach, ordinal or view update.
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Get a C1DataColumn object by its string field name.
		/// </summary>
		public C1DataColumn this[string name]
		{
			get
			{
				foreach(C1DataColumn dc in InnerList)
				{
					// Case-insensitive match on data field or caption; the first column that
					// matches either one wins.
					if( string.Compare(dc.DataField, name, true) == 0
						|| string.Compare(dc.Caption, name, true) == 0) 
						return dc;
				}
				throw new ArgumentException(C1Localizer.GetString("DataField or Caption not found"));
			}
		}


		/// <summary>
		/// Clear all the C1DataColumn object in this collection.
		/// </summary>
		/// <seealso cref="C1DataColumnCollection.RemoveAt"/>
		public new void Clear()
		{
			if(m_owner != null)
			{
				// Every column is detached from the owner before the list is emptied, so the owner
				// keeps no references to removed columns.
				for(int i = 0; i < InnerList.Count; i++)
				{
					C1DataColumn dc = this[i];
					m_owner.DetachDataColumn(dc);
				}
			}

			if(this.m_updateViews && this.m_owner!=null)
			{
				m_owner.m_views.clearDisplayCols();
			}
			base.Clear();
		}

		/// <summary>
		/// Empties the list with no detach and no view update.
		/// </summary>
		internal void InternalClear()
		{
			base.Clear();
		}

		/// <summary>
		/// Add new C1DataColumn object to this collection. The C1DataColumn will
		/// be added at the last position.
		/// </summary>
		/// <param name="dc">The C1DataColumn object to add.</param>
		/// <seealso cref="C1DataColumnCollection.RemoveAt"/>
		public virtual int Add(C1DataColumn dc)
		{
			int idx = InnerList.Add(dc);
			// The ordinal is set to the position at the end of the list; Insert does not set it.
			dc.Ordinal = idx;
			if (m_updateViews && this.m_owner!=null)
				addColToView(dc);

			if(this.m_owner != null)
			{
				// Detaching first makes the attach idempotent if this column was already attached.
				m_owner.DetachDataColumn(dc);
				m_owner.AttachDataColumn(dc);
			}
			return idx;
		}

		/// <summary>
		/// Remove the C1DataColumn object at position index.
		/// </summary>
		public void RemoveAt(int index)
		{
			// The expression editors are looked up through the column's own owner, so the column
			// must already be owned at this point.
			C1DataColumn dc = this[index];

			// remove associated expression editor
			if(dc.IsExpressionColumn)
			{
				dc.m_owner.RemoveExpressionEditor(dc.ColumnName, C1.Win.C1TrueDBGrid.BaseGrid.ExpressionType.Grid);
			}
			if(!string.IsNullOrEmpty(dc.FooterExpression))
			{
				dc.m_owner.RemoveExpressionEditor(dc.ColumnName, C1.Win.C1TrueDBGrid.BaseGrid.ExpressionType.Footer);
			}
			// The display column goes from the views before the data column is detached and leaves
			// the list.
			if(this.m_updateViews && this.m_owner!=null)
				m_owner.m_views.RemoveDisplayCol(dc);
			if(this.m_owner!=null)
				m_owner.DetachDataColumn(dc);
			base.RemoveAt(index);

		}

		/// <summary>
		/// Insert new C1DataColumn object at position index of this collection.
		/// </summary>
		public virtual void Insert(int index, C1DataColumn dc)
		{
			InnerList.Insert(index, dc);
			if (m_updateViews && this.m_owner!=null)
			{
				addColToView(dc);
			}
			if(this.m_owner != null)
			{
				m_owner.AttachDataColumn(dc);
			}
		}

		/// <summary>
		/// Get the index of the given C1DataColumn object in this collection
		/// </summary>
		/// <param name="dc">The C1DataColumn object to get the index</param>
		public int IndexOf(C1DataColumn dc)
		{
			return InnerList.IndexOf(dc);
		}


		/// <summary>
		/// Get the index of the given string field name in this collection.
		/// </summary>
		/// <param name="dataField">The field name to get the index.</param>
		public int IndexOf(String dataField)
		{
			int idx = -1;
			for(int i = 0; i < InnerList.Count; i++)
			{
				if(String.Compare(((C1DataColumn)InnerList[i]).DataField, dataField, false) == 0)
				{
					idx = i;
					break;
				}
			}
			return idx;
		}
	} // end of C1DataColumnCollection.


	/// <summary>
	/// A collection which holds selected C1DataColumn corresponding to grid columns. Need to 
	/// set AllowColSelect properties of the grid to true.
	/// </summary>
	/// <seealso cref="C1TrueDBGrid.AllowColSelect"/>
	public class SelectedColumnCollection: C1DataColumnCollection
	{

		internal SelectedColumnCollection(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
			: base(owner)
		{
		}

		internal void internalClear()
		{
			for(int i = 0; i < InnerList.Count; i++)
			{
				this[i].m_selected = false;
			}

			m_updateViews = false;
			if(m_owner != null) m_owner.m_selRange = false;
			this.InternalClear();
			m_updateViews = true;
		}

		// set to false if we should not save selection state in the Clear method
		private bool _save = true;

		/// <summary>
		/// Clear selection but decide whether or not to save selection state
		/// </summary>
		internal void Clear(bool save)
		{
			// A save flag of false skips SaveSelectionState and MaybeRestoreSelectionState for
			// this clear only.
			_save = save;
			Clear();
			_save = true;
		}
        
		/// <summary>
		/// Clear the C1DataColumn in this collection.
		/// </summary>
		public new void Clear()
		{
			for(int i = 0; i < InnerList.Count; i++)
			{
				C1DataColumn dc = this[i];
				dc.m_selected = false;

				// Each column is repainted after it is unmarked, before the list is emptied.
				m_owner.m_views.RefreshColumn(dc);
			}

			m_owner.m_selRange = false;
			m_updateViews = false;

			// An empty collection skips the save and restore pair, so clearing nothing fires no
			// selection-state work.
			bool reset = Count > 0;
			if (reset && _save)
				m_owner.SaveSelectionState();

			InternalClear();

			if (reset && _save)
				m_owner.MaybeRestoreSelectionState();

			m_updateViews = true;
		}

		/// <summary>
		/// Remove the C1DataColumn in this collection.
		/// </summary>
		public new void RemoveAt(int index)
		{
			// The column is unmarked and repainted before it leaves the list.
			this[index].m_selected = false;

			C1DataColumn dc = this[index];
			m_owner.m_views.RefreshColumn(dc);

			// The column leaves the list directly, so it keeps its display column, expression
			// editors and grid attachment.
			m_updateViews = false;
			m_owner.SaveSelectionState();
			InnerList.RemoveAt(index);
			m_owner.MaybeRestoreSelectionState();

			if(InnerList.Count == 0 && m_owner != null) m_owner.m_selRange = false;
			m_updateViews = true;
		}

		internal int internalAdd(C1DataColumn dc)
		{
			dc.m_selected = true;
			return InnerList.Add(dc);
		}

		/// <summary>
		/// Add a new C1DataColumn at the last position to this collection.
		/// </summary>
		internal int Add(C1DataColumn dc, bool save)
		{
			_save = save;
			try {
				return Add(dc);
			} finally {
				_save = true;
			}
		}

		/// <summary>
		/// Add a new C1DataColumn at the last position to this collection.
		/// </summary>
		/// <param name="dc">The C1DataColumn object to add.</param>
		public override int Add(C1DataColumn dc)
		{
			dc.m_selected = true;
			m_owner.m_views.RefreshColumn(dc);
			if (_save) m_owner.SaveSelectionState();
			int ret = InnerList.Add(dc);
			// When restoring selection state reports true, the add is treated as undone for this
			// column, so its selected mark is dropped.
			if (_save && m_owner.MaybeRestoreSelectionState())
			{
				dc.m_selected = false;
			}

			return ret;
		}

		/// <summary>
		/// Insert new C1DataColumn at position index of this collection.
		/// </summary>
		/// <param name="index">Position to insert the given C1DataColumn object.</param>
		/// <param name="dc">The C1DataColumn object to be inserted.</param>
		public override void Insert(int index, C1DataColumn dc)
		{
			dc.m_selected = true;
			m_owner.m_views.RefreshColumn(dc);
			m_updateViews = false;
			m_owner.SaveSelectionState();
			InnerList.Insert(index, dc);
			m_updateViews = true;
			if (m_owner.MaybeRestoreSelectionState())
			{
				dc.m_selected = false;
			}
		}
	} // end of SelectedColumnCollection



	/// <summary>
	/// A collection that holds grouped C1DataColumn.
	/// </summary>
	/// <remarks>
	/// This collection is automatically managed by Grid. You don't need to add the C1DataColumn in this
	/// collection manually. All is automatically managed when you group/ungroup the grid. There is no need
	/// to control this column.
	/// 
	/// The C1DataColumn inside this collection deal with group property.
	/// </remarks>
	[System.ComponentModel.Editor("C1.Win.C1TrueDBGrid.Design.C1GroupedColumnCollectionEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public class GroupedColumnCollection: C1DataColumnCollection
	{
		/// <summary>
		/// Changes made through the public members regroup the grid; the underscore members only
		/// update the group state in the views.
		/// </summary>
		internal GroupedColumnCollection(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner) : base(owner)
		{
		}

		internal void _clear()
		{
			InnerList.Clear();
		}

		/// <summary>
		/// Clear all C1DataColumn from this collection.
		/// </summary>
		public new void Clear()
		{
			for(int i = 0; i < InnerList.Count; i++)
			{
				C1DataColumn dc = this[i];
				m_owner.m_views.updateGroup(dc, false);
			}
			InnerList.Clear();

			if(m_owner != null) ((C1TrueDBGrid)m_owner).regroup();

		}

		/// <summary>
		/// The insert comes before the removal, so src must be given as it stands after the insert.
		/// For example, moving the item at 3 to 1 means passing src 4.
		/// </summary>
		internal void Exchange(int src, int dst, C1DataColumn dc)
		{
			InnerList.Insert(dst, dc);
			InnerList.RemoveAt(src);
		}

		internal void _removeAt(int index)
		{
			C1DataColumn dc = this[index];
			m_owner.m_views.updateGroup(dc, false);
			InnerList.RemoveAt(index);
		}

		internal int _add(C1DataColumn dc)
		{
			int ret = InnerList.Add(dc);

			m_owner.m_views.updateGroup(dc, true);

			return ret;
		}

		internal void _insert(int index, C1DataColumn dc)
		{
			InnerList.Insert(index, dc);
			m_owner.m_views.updateGroup(dc, true);
		}


		/// <summary>
		/// Exchange the C1DataColumn position in this collection.
		/// </summary>
		/// <param name="src">The source position to exchange the C1DataColumn with destination.</param>
		/// <param name="dst">The destination position to exchange the C1DataColumn with source.</param>
		public void Exchange(int src, int dst)
		{
			// The item is removed first and then inserted, so dst is read against the shortened
			// list. For example, with A B C D, Exchange(0, 2) gives B C A D.
			object dstDatacolumn = InnerList[src];

			InnerList.RemoveAt(src);
			InnerList.Insert(dst, dstDatacolumn);

			((C1TrueDBGrid)m_owner).regroup();
		}


		/// <summary>
		/// Remove the C1DataColumn at index from this collection.
		/// </summary>
		public new void RemoveAt(int index)
		{
			C1DataColumn dc = this[index];
			m_owner.m_views.updateGroup(dc, false);

			// A column leaving the group has its sort direction reset to None. Insert sets
			// Ascending, but Add leaves the direction as it was.
			dc.m_sortDir = C1.Win.C1TrueDBGrid.SortDirEnum.None;
			InnerList.RemoveAt(index);

			((C1TrueDBGrid)m_owner).regroup();

		}

		/// <summary>
		/// Add a new C1DataColumn at the last position of the collection.
		/// </summary>
		public override int Add(C1DataColumn dc)
		{
			CheckCanGroup(dc);
			int ret = InnerList.Add(dc);

			m_owner.m_views.updateGroup(dc, true);

			((C1TrueDBGrid)m_owner).regroup();
			return ret;
		}

		/// <summary>
		/// Insert new C1DataColumn in this collection at position "index".
		/// </summary>
		/// <param name="index">The position to insert the C1DataColumn object.</param>
		/// <param name="dc">The C1DataColumn object to insert.</param>
		public override void Insert(int index, C1DataColumn dc)
		{
			CheckCanGroup(dc);
			InnerList.Insert(index, dc);

			m_owner.m_views.updateGroup(dc, true);
			dc.m_sortDir = C1.Win.C1TrueDBGrid.SortDirEnum.Ascending;
			((C1TrueDBGrid)m_owner).regroup();
		}

		/// <summary>
		/// Throws when the column is already grouped, or when grouping it would leave no grid
		/// column ungrouped.
		/// </summary>
		private void CheckCanGroup(C1DataColumn dc)
		{
			if(InnerList.Contains(dc))
			{
				throw new System.ArgumentException(C1Localizer.GetString("Column already exists in collection"));
			}
			bool bcanGroup = true;
			// Grouping is allowed only if some other column in the grid would stay ungrouped.
			foreach(C1DataColumn  odc in ((C1TrueDBGrid)m_owner).Columns)
			{
				if(odc != dc && !InnerList.Contains(odc))
				{
					bcanGroup = false;
					break;
				}
				
			}
			if(bcanGroup)
			{
				throw new System.InvalidOperationException(C1Localizer.GetString("Last column can not be grouped."));
			}
		}
	}


	/// <summary>
	/// <para>A collection which deals with the selected rows of the grid. Need to set
	/// the <c>AllowRowSelect</c> property of the grid to true.</para>
	/// </summary>
	/// <seealso cref="C1TrueDBGrid.AllowRowSelect"/>
	public class SelectedRowCollection : System.Collections.CollectionBase
	{
		private C1.Win.C1TrueDBGrid.BaseGrid.Frame	m_owner;

		internal SelectedRowCollection(SelectedRowCollection other)
		{
			m_owner = other.m_owner;
			InnerList.AddRange(other.InnerList);
		}

		internal SelectedRowCollection(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Get or sets a value in the SelectedRowCollection list.
		/// </summary>
		/// <param name="index">index of the SelectedRowCollection list to retrieve or set.</param>
		/// <returns>A row index.</returns>
		/// <seealso cref="C1TrueDBGrid.AllowRowSelect"/>
		public int this[int index]
		{
			get
			{
				return (int)InnerList[index];
			}
			set
			{
				// The selection state is saved and restored only when the stored row actually
				// changes.
				bool restoreState = ((int)InnerList[index] != value);

				if (restoreState) m_owner.SaveSelectionState();
				InnerList[index] = value;
				if (restoreState) m_owner.MaybeRestoreSelectionState();
			}
		}

		internal void Clear(bool refresh, bool save = true)
		{
			this._save = save;
			this.m_refresh = refresh;
			Clear();
			this.m_refresh = true;
			this._save = true;
		}

		// do all the stuff with select rows that clients are not supposed to know
		// about
		internal void ClearInternal(bool clearHandler=false)
		{
			if (clearHandler)
				m_owner.OnClearSelectedRows();

			// Rows are repainted one by one only when no range selection is active and refreshing
			// is on.
			if(!m_owner.m_selRange && this.m_refresh)
			{
				for(int i = 0; i < InnerList.Count; i++)
				{
					int row = this[i];
					m_owner.m_views.RefreshVisibleRow(row);
				}
			}

			// The range flag is cleared on every clear, whether or not any rows were held.
			m_owner.m_selRange = false;

			bool reset = InnerList.Count > 0;
			if (reset && _save) m_owner.SaveSelectionState();
			base.Clear();
			if (reset && _save) m_owner.MaybeRestoreSelectionState();
		}

		// True if selection should be refreshed
		private bool m_refresh = true;

		// set to false if we should not save selection state during Clear
		private bool _save = true;

		/// <summary>
		/// Clears the selected rows in this collection. 
		/// </summary>
		public new void Clear()
		{
			ClearInternal(true);
		}

		internal void RemoveAt(int index, bool refresh)
		{
			m_refresh = refresh;
			RemoveAt(index);
			m_refresh = true;
		}

		/// <summary>
		/// Removes the given item from the SelectedRowCollection.
		/// </summary>
		/// <param name="index">index of the item to remove.</param>
		public new void RemoveAt(int index)
		{
			if(!m_owner.m_selRange && this.m_refresh)
			{
				int row = this[index];
				m_owner.m_views.RefreshVisibleRow(row);
			}

			m_owner.m_selRange = false;
			m_owner.SaveSelectionState();
			base.RemoveAt(index);
			m_owner.MaybeRestoreSelectionState();

		}

		internal int Add(int row, bool refresh, bool save = true)
		{
			m_refresh = refresh;
			this._save = save;
			int ret = Add(row);
			m_refresh = true;
			this._save = true;
			return ret;
		}

		/// <summary>
		/// adds the given row to the SelectedRowCollection.
		/// </summary>
		/// <param name="row">Row to be added</param>
		public int Add(int row)
		{
			if(!m_owner.m_selRange && this.m_refresh)
			{
				m_owner.m_views.RefreshVisibleRow(row);
			}
			
			// The current view can veto adding this row, and then -1 is returned with nothing
			// added.
			if (m_owner != null && m_owner.m_views.CurrentView.OnAddNewRow(row))
				return -1; // if adding a new row into the SelectedRowCollection should be canceled
			if (_save) m_owner.SaveSelectionState();
			int ret = InnerList.Add(row);
			// -1 is returned when restoring selection state reports true, meaning the add was
			// undone.
			if (this._save && m_owner.MaybeRestoreSelectionState())
				ret = -1;
			return ret;
		}

		/// <summary>
		///  adds the given array of rows to the SelectedRowCollection.
		/// </summary>
		/// <param name="rows">Array of int in which specifies the row index.</param>
		public void Add(int[] rows)
		{
			// An empty array skips the save and restore pair. The rows are added without any
			// repaint.
			if (rows.Length != 0) m_owner.SaveSelectionState();
			InnerList.AddRange(rows);
			if (rows.Length != 0) m_owner.MaybeRestoreSelectionState();
		}

		internal void Insert(int index, int row, bool refresh)
		{
			m_refresh = refresh;
			Insert(index, row);
			m_refresh = true;
		}

		/// <summary>
		/// inserts the given row to the SelectedRowCollection at the specified index.
		/// </summary>
		/// <param name="index">Location to insert the row.</param>
		/// <param name="row">Row to be inserted.</param>
		public void Insert(int index, int row)
		{
			if(!m_owner.m_selRange && this.m_refresh)
			{
				m_owner.m_views.RefreshVisibleRow(row);
			}
			m_owner.SaveSelectionState();
			InnerList.Insert(index, row);
			m_owner.MaybeRestoreSelectionState();
			
		}

		/// <summary>
		/// Gets the index of the specified row
		/// </summary>
		/// <param name="row">Row to locate in the SelectedRowCollection</param>
		public int IndexOf(int row)
		{
			return InnerList.IndexOf(row);
		}
	} // end of class SelectedRowCollection.


	/// <summary>
	/// A collection of Splits.
	/// </summary>
	[System.ComponentModel.Editor("C1.Win.C1TrueDBGrid.Design.SplitCollectionEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public class SplitCollection: System.Collections.CollectionBase, Util.Xml.Serialization.IMemberTypeEncoder
	{
		internal C1.Win.C1TrueDBGrid.BaseGrid.Frame m_owner;
		internal int m_rowCount;
		internal int m_colCount;


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string TypeToString(object o)
		{
			// The helper matches only by exact type name. For unknown types the fallback writes
			// the full name and the assembly name joined by "--".
			string ret = _mteHelper.TypeToString(o); // static mte helper sees the matching type by exact name only,
													 // not by partial verification

			if (ret == null)
			{ // if mteHelper didn't locate the type -- let's try to serialize it somehow ourselves.
				Type t = o.GetType();
				ret = t.FullName + "--" + t.Assembly.GetName().Name;
			}

			return ret;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Type StringToType(string str)
		{
			Type t = _mteHelper.StringToType(str); // static mte helper sees the matching type by exact name only,
													 // not by partial verification
			if (t == null)
			{
				// Reverses the fallback encoding: "--" becomes a comma, giving a string that
				// Type.GetType can resolve.
				str = str.Replace("--", ",");
				t = Type.GetType(str);
			}

			return t;
		}


		internal SplitCollection()
		{
			// no impl
		}
		
		internal SplitCollection(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
		{
			m_owner = owner;
		} // end of ctor.

		/// <summary>
		/// Performs additional custom processes when adding a value to the <c>System.Collections.CollectionBase</c> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <remarks>
		/// Assure that the inserted Split have its owner set to be this Grid.
		/// </remarks>

		protected override void OnInsert(int index, object value)
		{
			Split sp = value as Split;
			if(m_owner != null && sp != null && sp.m_owner == null) 
			{
				sp.m_owner = this.m_owner;
			}
		}

		/// <summary>
		/// Input: index position on collection or name; return Split.
		/// </summary>
		public Split this[int index]
		{
			get 
			{
				return (Split)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Gets a Split object by its name.
		/// </summary>
		public Split this[string name]
		{
			get
			{
				foreach(C1.Win.C1TrueDBGrid.BaseGrid.View v in InnerList)
				{
					if(v.m_name == name) return (Split)v;
				}
				throw new ArgumentException(C1Localizer.GetString("Invalid Split Name"));
			}
		}

		/// <summary>
		/// Gets the Split object at row and col in the split matrix.
		/// </summary>
		public Split this[int row, int col]
		{
			// The split matrix is stored row by row. With 3 columns, the split at row 1, column 2
			// is at index 1*3+2=5.
			get { return (Split)InnerList[m_colCount * row + col]; }
			set { InnerList[m_colCount * row + col] = value; }
		}

		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetBaseView(int row, int col)
		{
			C1.Win.C1TrueDBGrid.BaseGrid.View ret = (C1.Win.C1TrueDBGrid.BaseGrid.View)InnerList[m_colCount * row + col];
			return ret;
		}

		/// <summary>
		/// Reinheriting add method from collection
		/// </summary>
		/// <param name="v">View to add to list.</param>
		internal int Add(C1.Win.C1TrueDBGrid.BaseGrid.View v)
		{
			v.m_owner = m_owner;
			// The first split added sets up a 1x1 matrix. Later adds do not change the row and
			// column counts.
			if(m_colCount == 0 || m_rowCount == 0) m_colCount = m_rowCount = 1;
			return InnerList.Add(v);
		}

		/// <summary>
		/// Reinherits Insert method from collection
		/// </summary>
		/// <param name="index">The index where we need to add the view.</param>
		/// <param name="v">View to be added to the list.</param>
		internal void Insert(int index, C1.Win.C1TrueDBGrid.BaseGrid.View v)
		{
			v.m_owner = m_owner;
			InnerList.Insert(index, v);
		}

		/// <summary>
		/// Reinheriting indexof method.
		/// </summary>
		/// <param name="v">View to get the index of.</param>
		public int IndexOf(C1.Win.C1TrueDBGrid.BaseGrid.View v)
		{
			return InnerList.IndexOf(v);
		}

		/// <summary>
		/// Gets the row count for the split matrix.
		/// </summary>
		public int RowCount
		{
			get {return m_rowCount;}
		}

		/// <summary>
		/// Gets the col count for the split matrix.
		/// </summary>
		public int ColCount
		{
			get {return m_colCount;}
		}

		/// <summary>
		/// The table pairs each split type with its exact serialized type name.
		/// </summary>
		private static readonly Util.Xml.Serialization.MemberTypeEncoderHelper _mteHelper
	= new Util.Xml.Serialization.MemberTypeEncoderHelper(new object[,]{
									 { typeof(Split), "C1.Win.C1TrueDBGrid.MergeView"},
									 { typeof(MultipleLinesView), "C1.Win.C1TrueDBGrid.MultipleLinesView"},
									 { typeof(MultipleLinesFixedView), "C1.Win.C1TrueDBGrid.MultipleLinesFixedView"},
									 { typeof(InvertedView), "C1.Win.C1TrueDBGrid.InvertedView"},
									 { typeof(HierarchicalView), "C1.Win.C1TrueDBGrid.HierarchicalView"},
									 { typeof(FormView), "C1.Win.C1TrueDBGrid.FormView"},
									 { typeof(GroupByView), "C1.Win.C1TrueDBGrid.GroupByView"},
									 { typeof(DropdownView), "C1.Win.C1TrueDBGrid.DropdownView"}});

	} // end of class Splits.


	public class C1PropImagesCollection : System.Collections.CollectionBase
	{
		internal C1PropImagesCollection()
		{
			// n/a
		}

		internal System.Drawing.Image this[int index]
		{
			get { return (System.Drawing.Image)InnerList[index]; }
			set { InnerList[index] = value; }
		}

		public int Add(System.Drawing.Image m)
		{
			return InnerList.Add(m);
		}

		internal int IndexOf(System.Drawing.Image m)
		{
			return InnerList.IndexOf(m);
		}

		internal C1PropImagesCollection Clone()
		{
			C1PropImagesCollection col = new C1PropImagesCollection();
			foreach(System.Drawing.Image im in this.InnerList)
			{
				col.Add(im);
			}
			return col;
		}
	}

}
