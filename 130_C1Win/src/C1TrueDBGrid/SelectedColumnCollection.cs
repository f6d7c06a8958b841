namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Collection of selected columns.
	/// </summary>
	public class SelectedColumnCollection : C1DataColumnCollection
	{
		internal SelectedColumnCollection(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Clears every column's selected flag and the grid's all-columns highlight without
		/// refreshing the view, so the caller must repaint afterwards. Unlike Clear, this tolerates
		/// a null grid.
		/// </summary>
		internal void ClearSilently()
		{
			for (int i = 0; i < this.InnerList.Count; i++)
			{
				C1DataColumn column = (C1DataColumn)this[i];
				column.selected = false;
			}
			// fireEvents is turned off only around the base call so removing the items raises no
			// change events; it is restored to true afterwards.
			this.fireEvents = false;
			if (grid != null)
				grid.allColumnHilited = false;
			base.Clear();
			this.fireEvents = true;
		}
		/// <summary>
		/// Removes all elements from the selected columns collection.
		/// </summary>
		public void Clear()
		{
			for (int i = 0; i < this.InnerList.Count; i++)
			{
				C1DataColumn column = (C1DataColumn)this[i];
				column.selected = false;
				// Each column is repainted as it is deselected, which needs grid to be non-null
				// here.
				grid.mainView.RefreshColumn(column);
			}
			grid.allColumnHilited = false;
			this.fireEvents = false;
			base.Clear();
			this.fireEvents = true;
		}
		/// <summary>
		/// Removes the element at the indicated index.
		/// </summary>
		/// <param name="index">Zero - based index of the element to remove.</param>
		public void RemoveAt( int index )
		{
			((C1DataColumn)this[index]).selected = false;
			// The flag is cleared and the column repainted before removal, while the index still
			// refers to it.
			C1DataColumn column = (C1DataColumn)this[index];
			grid.mainView.RefreshColumn(column);
			this.fireEvents = false;
			base.RemoveAt( index );
			// Once the last selected column is gone, the all-columns highlight no longer applies.
			if (this.InnerList.Count == 0 && grid != null)
			{
				grid.allColumnHilited = false;
			}
			this.fireEvents = true;
		}
		/// <summary>
		/// Adds directly to InnerList, so no refresh or collection events occur; the caller handles
		/// repainting.
		/// </summary>
		internal int AddSilently(C1DataColumn value)
		{
			value.selected = true;
			return this.InnerList.Add(value);
		}
		/// <summary>
		/// Add a C1DataColumn to the end of the selected columns.
		/// </summary>
		/// <param name="value">C1DataColumn object to be added.</param>
		/// <returns>Zero based index that references new entry.</returns>
		public override int Add( C1DataColumn value )
		{
			value.selected = true;
			grid.mainView.RefreshColumn(value);
			// Appends straight to InnerList, bypassing the base Add, so no collection events are
			// raised here; duplicates are not rejected.
			return this.InnerList.Add( value );
		}
		/// <summary>
		/// Insert C1DataColumn into selected columns at specified index.
		/// </summary>
		/// <param name="index">Zero based index where new C1DataColumn will be inserted.</param>
		/// <param name="value">C1DataColumn object to be inserted.</param>
		public override void Insert( int index, C1DataColumn value )
		{
			value.selected = true;
			grid.mainView.RefreshColumn(value);
			this.fireEvents = false;
			base.Insert( index, value );
			this.fireEvents = true;
		}
	}
}
