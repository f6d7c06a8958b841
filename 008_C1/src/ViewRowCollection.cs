/*
 * Keeps a view's rows in a keyed ComparerFactory list, a dictionary from each CompositeRow to its
 * view row, and a list of rows with pending edits. A row being added is held apart and appears as
 * one extra row at the last index, so the count, the indexer, the index lookups and removal all
 * check it first. AddRow and removal keep the three stores in step. CommitPendingEdits ends edits
 * until none remain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using C1.C1DataExtender;

//------------------------------------------------------------------
#region ** C1DataView row collection

internal class ViewRowCollection
{
	private readonly C1DataView _viewWindow;
	private readonly Dictionary<CompositeRow, C1ViewRow> _hashIDsToViewRows;
	private C1ViewRow _newRow;
	private readonly Collection<C1ViewRow> _dirtyRows;

	internal ViewRowCollection(C1DataView viewWindow)
		: base()
	{
		if (viewWindow == null)
			throw new ArgumentNullException(); // do not localize

		this._hashIDsToViewRows = new Dictionary<CompositeRow, C1ViewRow>();
		this._dirtyRows = new Collection<C1ViewRow>();
		this._viewWindow = viewWindow;
		// _viewRows, declared at the end of the class, is built from the same view.
		this._viewRows = new ComparerFactory(viewWindow);
	}

	// adds a view row to the map, if view row is already in map
	// does nothing
	internal int AddRow(C1ViewRow viewRow)
	{
		if (viewRow == null || viewRow.CompositeViewRow == null)
			throw new ArgumentNullException(); // do not localize

		int pos = this._viewRows.InsertRow(viewRow, KeyedObjectCollection<C1ViewRow>.RowUniquenessEnum.UniqueItem);

		if (pos >= 0)
		{
			// Only a row the list accepted is mapped; Dictionary.Add throws if its CompositeRow is
			// already mapped.
			this._hashIDsToViewRows.Add(viewRow.CompositeViewRow, viewRow);
			// Rows whose CompositeRow has a nonzero EditMode are recorded as dirty right away.
			if ((int)viewRow.CompositeViewRow.EditMode != 0)
				this.AddDirty(viewRow);
		}

		return pos;
	}

	// remove a prescribed viewRow
	internal bool RemoveRow(C1ViewRow viewRow)
	{
		int position = this.IndexOfRow(viewRow);
		bool b = position >= 0;

		if (b)
			this.RemoveViewRowYesReallyRemove(position);
		//---------------------------------
		return b;
	}

	// remove a row at a given position (i.e. by index)
	internal void RemoveRowAt(int position)
	{
		this.RemoveViewRowYesReallyRemove(position);
	}

	// clear map
	internal void Clear()
	{
		this._viewRows.Clear();
		this._hashIDsToViewRows.Clear();
		this._dirtyRows.Clear();

		this.SetAddingRow(null);
	}

	// get index of a given view row
	internal int IndexOfRow(C1ViewRow viewRow)
	{
		// The adding row is not in _viewRows, so its index is the virtual last one: with 5 listed
		// rows it is 5.
		if (this.GetAddingRow() != null && (object)viewRow == (object)this.GetAddingRow())
			return this.GetRowCount() - 1;

		return this._viewRows.IndexOfItem(viewRow);
	}

	internal int FindRowIndex(object[] keys, int count)
	{
		return this._viewRows.IndexOfKeyFromPosition(keys, count);
	}

	internal C1ViewRow this[int index]
	{
		get
		{
			if (this.GetAddingRow() != null && index == this.GetRowCount() - 1)
				return this.GetAddingRow();

			return this._viewRows[index];
		}
	}

	internal C1ViewRow GetRowByComposite(CompositeRow compositeRow)
	{
		if (this.GetAddingRow() != null && (object)this.GetAddingRow().CompositeViewRow == (object)compositeRow)
			return this.GetAddingRow();

		C1ViewRow viewRow;
		if (this._hashIDsToViewRows.TryGetValue(compositeRow, out viewRow))
			return viewRow;

		return null;
	}

	internal int GetRowCount()
	{
		if (this.GetAddingRow() == null)
			return this._viewRows.Count;
		else
			return this._viewRows.Count + 1;
	}

	internal C1ViewRow GetAddingRow()
	{
		return this._newRow;
	}

	internal void SetAddingRow(C1ViewRow viewRow)
	{
		this._newRow = viewRow;
	}

	internal int TryGetRowIndex(C1ViewRow viewRow, out int index)
	{
		if (this.GetAddingRow() != null && (object)this.GetAddingRow() == (object)viewRow)
		{
			index = this.GetRowCount() - 1;
			return index;
		}

		return this._viewRows.ReindexItem(viewRow, out index);
	}

	internal void Reindex()
	{
		this._viewRows.RebuildComparer();
	}

	internal void Rebuild()
	{
		this._viewRows.SortItems();
	}

	private void RemoveViewRowYesReallyRemove(int position)
	{
		// Removing at the adding row's index just clears _newRow and leaves the list, the map and
		// the dirty set untouched.
		if (this.GetAddingRow() != null && position == this.GetRowCount() - 1)
		{
			this.SetAddingRow(null);
			return;
		}

		// The row is read before RemoveAt so that its CompositeRow can still be removed from the
		// map, and the row from the dirty list.
		C1ViewRow viewRow = this._viewRows[position];
		this._viewRows.RemoveAt(position);
		this._hashIDsToViewRows.Remove(viewRow.CompositeViewRow);
		this._dirtyRows.Remove(viewRow);
	}

	//
	// dirty rows support code
	//
	internal void SetRowDirty(CompositeRow compositeRow, bool dirty)
	{
		if (compositeRow == null)
			return;

		C1ViewRow viewRow = this.GetRowByComposite(compositeRow);
		// Unknown rows and the adding row are ignored here.
		if (viewRow == null || (object)viewRow == (object)this.GetAddingRow())
			return;

		if (dirty)
		{
			this.AddDirty(viewRow);
			return;
		}

		this._dirtyRows.Remove(viewRow);
	}

	private void AddDirty(C1ViewRow viewRow)
	{
		// The Contains check keeps each row in the dirty list at most once.
		if (!this._dirtyRows.Contains(viewRow))
			this._dirtyRows.Add(viewRow);
	}

	internal void CommitPendingEdits()
	{
		Boolean loop = true;
		Int32 iterations = 0;
		// Rounds repeat while an adding row or dirty rows were found. The cap of 200 stops edits
		// that keep re-marking rows from looping forever.
		while(loop && iterations < 200)
		{
			loop = false;
			iterations++; // avoiding recursion...

			// edit a new row, if any
			if (this.GetAddingRow() != null)
			{
				loop = true;
				this.GetAddingRow().EndEdit();
			}

			// proccess dirty rows, if any
			if (this._dirtyRows.Count > 0)
			{
				loop = true;

				// The dirty list is copied and cleared before EndEdit runs. Rows marked dirty
				// during those calls then land in the fresh list for the next round and do not
				// disturb this foreach.
				C1ViewRow[] viewRows = new C1ViewRow[this._dirtyRows.Count];
				this._dirtyRows.CopyTo(viewRows, 0);
				this._dirtyRows.Clear();
				foreach (C1ViewRow viewRow in viewRows)
					viewRow.EndEdit();
			}
		}
	}

	//------------------------------------------
	private readonly ComparerFactory _viewRows;
} // class ViewRowCollection

#endregion end of ** C1DataView row collection
//------------------------------------------------------------------
