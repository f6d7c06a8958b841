using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Data;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
using Point = System.Windows.Point;
using ScrollBar = System.Windows.Controls.Primitives.ScrollBar;

namespace C1.Silverlight.FlexGrid
{
	public partial class BrateTra : Control
	{

		#region Grid control events

		/// <summary>
		/// Occurs when rows are resized.
		/// </summary>
		public event EventHandler<CellRangeEventArgs> ResizedRow;
		/// <summary>
		/// Raises the <see cref="ResizedRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnResizedRow(CellRangeEventArgs e)
		{
			if (ResizedRow != null)
			{
				ResizedRow(this, e);
			}
		}

		/// <summary>
		/// Occurs after a column is dropped somewhere.
		/// </summary>
		public event EventHandler<CellRangeEventArgs> DraggedColumn;
		/// <summary>
		/// Raises the <see cref="DraggedColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDraggedColumn(CellRangeEventArgs e)
		{
			if (DraggedColumn != null)
			{
				DraggedColumn(this, e);
			}
		}

		/// <summary>
		/// Occurs after a row is dropped somewhere.
		/// </summary>
		public event EventHandler<CellRangeEventArgs> DraggedRow;
		/// <summary>
		/// Raises the <see cref="DraggedRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDraggedRow(CellRangeEventArgs e)
		{
			if (DraggedRow != null)
			{
				DraggedRow(this, e);
			}
		}

		/// <summary>
		/// Occurs while a column is being dragged around.
		/// </summary>
		public event EventHandler<CellRangeEventArgs> DraggingColumn;
		/// <summary>
		/// Raises the <see cref="DraggingColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDraggingColumn(CellRangeEventArgs e)
		{
			if (DraggingColumn != null)
			{
				DraggingColumn(this, e);
			}
		}

		/// <summary>
		/// Occurs while a row is being dragged around.
		/// </summary>
		public event EventHandler<CellRangeEventArgs> DraggingRow;
		/// <summary>
		/// Raises the <see cref="DraggingRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDraggingRow(CellRangeEventArgs e)
		{
			if (DraggingRow != null)
			{
				DraggingRow(this, e);
			}
		}

		/// <summary>
		/// Occurs before grid binds to a new set of rows.
		/// </summary>
		public event EventHandler LoadingRows;
		/// <summary>
		/// Raises the <see cref="LoadingRows"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected internal virtual void OnLoadingRows(EventArgs e)
		{
			if (LoadingRows != null)
			{
				LoadingRows(this, e);
			}
		}

		/// <summary>
		/// Occurs after grid binds to a new set of rows.
		/// </summary>
		public event EventHandler LoadedRows;
		/// <summary>
		/// Raises the <see cref="LoadedRows"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected internal virtual void OnLoadedRows(EventArgs e)
		{
			if (LoadedRows != null)
			{
				LoadedRows(this, e);
			}
		}

		/// <summary>
		/// Occurs before changing the collapsed state of a group row.
		/// </summary>
		public event EventHandler<CellRangeEventArgs> GroupCollapsedChanging;
		/// <summary>
		/// Raises the <see cref="GroupCollapsedChanging"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGroupCollapsedChanging(CellRangeEventArgs e)
		{
			if (GroupCollapsedChanging != null)
			{
				GroupCollapsedChanging(this, e);
			}
		}

		/// <summary>
		/// Occurs after changing the collapsed state of a group row.
		/// </summary>
		public event EventHandler<CellRangeEventArgs> GroupCollapsedChanged;
		/// <summary>
		/// Raises the <see cref="GroupCollapsedChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellRangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGroupCollapsedChanged(CellRangeEventArgs e)
		{
			// stop raising events on restore
			if (GroupCollapsedChanged != null && !_restoringState)
			{
				GroupCollapsedChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs before the user starts editing a cell.
		/// </summary>
		public event EventHandler<CellEditEventArgs> BeginningEdit;
		/// <summary>
		/// Raises the <see cref="BeginningEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeginningEdit(CellEditEventArgs e)
		{
			if (BeginningEdit != null)
			{
				BeginningEdit(this, e);
			}
		}

		/// <summary>
		/// Occurs when an editing element is created.
		/// </summary>
		public event EventHandler<CellEditEventArgs> PrepareCellForEdit;
		/// <summary>
		/// Raises the <see cref="PrepareCellForEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnPrepareCellForEdit(CellEditEventArgs e)
		{
			if (PrepareCellForEdit != null)
			{
				PrepareCellForEdit(this, e);
			}
		}

		/// <summary>
		/// Occurs when the value of a cell has been changed.
		/// </summary>
		public event EventHandler<CellEditEventArgs> CellEditEnding;
		/// <summary>
		/// Raises the <see cref="CellEditEnding"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellEditEnding(CellEditEventArgs e)
		{
			if (CellEditEnding != null)
			{
				CellEditEnding(this, e);
			}
		}

		/// <summary>
		/// Occurs before a row exits editing mode.
		/// </summary>
		public event EventHandler<CellEditEventArgs> RowEditEnding;
		/// <summary>
		/// Raises the <see cref="RowEditEnding"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnRowEditEnding(CellEditEventArgs e)
		{
			if (RowEditEnding != null)
			{
				RowEditEnding(this, e);
			}
		}

		/// <summary>
		/// Occurs after a cell has exited editing mode.
		/// </summary>
		public event EventHandler<CellEditEventArgs> CellEditEnded;
		/// <summary>
		/// Raises the <see cref="CellEditEnded"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellEditEnded(CellEditEventArgs e)
		{
			if (CellEditEnded != null)
			{
				CellEditEnded(this, e);
			}
		}

		/// <summary>
		/// Occurs after a user has moved the focus away from the current row.
		/// </summary>
		public event EventHandler<CellEditEventArgs> RowEditEnded;
		/// <summary>
		/// Raises the <see cref="RowEditEnded"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CellEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnRowEditEnded(CellEditEventArgs e)
		{
			if (RowEditEnded != null)
			{
				RowEditEnded(this, e);
			}
		}

		#endregion

		#region Editing

		/// <summary>
		/// Gets a value indicating whether editing is allowed for the specified cell.
		/// </summary>
		/// <param name="row">Row index.</param>
		/// <param name="col">Column index.</param>
		/// <returns>True if editing is allowed.</returns>
		internal bool AllowEditing(int row, int col)
		{
			return _editHandler.AllowEditing(row, col);
		}

		#endregion

		#region Object model

		/// <summary>
		/// Updates information about selected cells and items.
		/// </summary>
		/// <param name="viewNotification">Value indicating whether the notification comes from the collection/view or from the grid selection.</param>
		internal void UpdateSelectedItems(bool viewNotification)
		{
			// Setting SelectedIndex, SelectedItem or the view's current position can raise
			// notifications that call back here; the flag turns those nested calls into no-ops,
			// and finally clears it even if an update throws.
			if (!_updatingSelection)
			{
				try
				{
					_updatingSelection = true;
					UpdateSelectedItemsPrivate(viewNotification);
				}
				finally
				{
					_updatingSelection = false;
				}
			}
		}

		private void UpdateSelectedItemsPrivate(bool viewNotification)
		{
			var view = CollectionView;
			if (view != null)
			{
				if (IsSynchronizedWithCurrentItem)
				{
					// A view notification copies the view's current item into the grid, while a
					// grid change moves the view's current item to the selected row.
					if (viewNotification)
					{
						// control binding to grid
						SelectedIndex = view.CurrentPosition;
						SelectedItem = view.CurrentItem;
					}
					else
					{
						// control binding to code
						var row = Selection.Row;
						// A selection outside the rows gives -1 here and a null SelectedItem
						// below.
						var newIndex = GetDataIndex(row);
						view.MoveCurrentToPosition(newIndex);
						SelectedIndex = newIndex;
						SelectedItem = row > -1 && row < Rows.Count ? Rows[row].DataItem : null;
					}
				}
				else
				{
					// Without synchronization, changes to the view's current item are ignored and
					// only grid selection changes are reported.
					if (!viewNotification)
					{
						var row = Selection.Row;
						var newIndex = GetDataIndex(row);
						SelectedIndex = newIndex;
						SelectedItem = row > -1 && row < Rows.Count ? Rows[row].DataItem : null;
					}
				}

				// update SelectedItems
				SetValue(SelectedItemsProperty, new SelectedItemList(this));
			}
			else
			{
				// no view, clear selected items
				SelectedIndex = -1;
				SelectedItem = null;
				SetValue(SelectedItemsProperty, null);
			}
		}

		#endregion

		#region misc

		/// <summary>
		/// Gets a value indicating whether a range is valid in the context of a grid.
		/// </summary>
		/// <param name="rng">Range to check.</param>
		/// <returns>True if valid.</returns>
		internal bool IsRangeValid(CellRange rng)
		{
			// Upper bounds are checked against the current row and column counts, so a range kept
			// from before rows or columns were removed is rejected.
			return rng.IsValid && rng.BottomRow < Rows.Count && rng.RightColumn < Columns.Count;
		}

		/// <summary>
		/// Gets the index of the data item that a <see cref="Row"/> is
		/// bound to.
		/// </summary>
		internal int GetDataIndex(int rowIndex)
		{
			// Rows.Update runs before the bounds check so the count and DataIndex include pending
			// changes; out-of-range indexes give -1.
			Rows.Update(); // make sure rows are up to date
			if (rowIndex <= -1 || rowIndex >= Rows.Count)
			{
				return -1;
			}
			return Rows[rowIndex].DataIndex;
		}

		/// <summary>
		/// Gets the index of the <see cref="Row"/> that is 
		/// bound to a given data item index.
		/// </summary>
		internal int GetRowIndex(int dataIndex)
		{
			if (dataIndex > -1)
			{
				Rows.Update(); // make sure the rows are up to date
				// The search starts at dataIndex, which assumes a bound row never sits above its
				// own data index; with two group rows above it, data item 4 is found at row 6.
				for (int i = dataIndex; i < Rows.Count; i++)
				{
					if (Rows[i].DataIndex == dataIndex)
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Gets a reference to the scroll bar used for panning.
		/// </summary>
		internal ScrollBar ScrollBarVertical { get { return _sbV; } }

		/// <summary>
		/// Gets a reference to the scroll bar used for panning.
		/// </summary>
		internal ScrollBar ScrollBarHorizontal { get { return _sbH; } }

		internal FrameworkElement CreateCell(GridPanel panel, CellRange rng)
		{
			var f = GetCellFactory();
			return f.CreateCell(this, panel.CellType, rng);
		}

		internal void DisposeCell(GridPanel panel, FrameworkElement cell)
		{
			var f = GetCellFactory();
			f.DisposeCell(this, panel.CellType, cell);
		}

		internal CellRange GetMergedRange(GridPanel panel, CellRange rng)
		{
			// do not merge if we have no merge manager
			if (_mergeManager == null)
			{
				return rng;
			}

			// check scrolling cells panel, and if it's a row header belonging to a group row
			var isInRowHeader = panel == _gCells && Rows[rng.Row] is GroupRow;

			// merge depending on panel type
			var allowMerging = AllowMerging;
			// A group row in the scrolling cells panel is merged even when AllowMerging is None or
			// leaves out cells. The Rows lookup above requires rng.Row to be a valid row index.
			if (allowMerging != AllowMerging.None || isInRowHeader)
			{
				switch (panel.CellType)
				{
					case CellType.Cell:
						if ((allowMerging & AllowMerging.Cells) == 0 && !isInRowHeader)
						{
							return rng;
						}
						return _mergeManager.GetMergedRange(this, panel.CellType, rng);
					case CellType.ColumnHeader:
						if ((allowMerging & AllowMerging.ColumnHeaders) == 0)
						{
							return rng;
						}
						return _mergeManager.GetMergedRange(this, panel.CellType, rng);
					case CellType.RowHeader:
						if ((allowMerging & AllowMerging.RowHeaders) == 0)
						{
							return rng;
						}
						return _mergeManager.GetMergedRange(this, panel.CellType, rng);
					case CellType.TopLeft:
						// Top-left cells merge when any bit of AllHeaders is set in AllowMerging.
						if ((allowMerging & AllowMerging.AllHeaders) == 0)
						{
							return rng;
						}
						return _mergeManager.GetMergedRange(this, panel.CellType, rng);
				}					
			}
			// Cell types not listed above are returned unmerged.
			return rng;
		}

		internal ListSortDirection? GetColumnSort(int col)
		{
			var view = _view;
			if (view != null)
			{
				// Names are compared exactly as returned, so a column matches only a sort
				// description on its bound property name; the first match wins, and null means
				// unsorted or no view.
				string propName = GetNormalizedSortDescription(Columns[col].BoundPropertyName);
				foreach (var sd in view.SortDescriptions)
				{
					if (sd.PropertyName == propName)
					{
						return sd.Direction;
					}
				}
			}
			return null;
		}

		internal string GetNormalizedSortDescription(string propName)
		{
			return propName;
		}

		internal SelectionHandler SelectionHandler { get { return _selHandler; } }

		#endregion

		#region private

		/// <summary>
		/// Changes are applied row by row only when the cached property list is filled and the item
		/// type is unchanged, or the item type is primitive, or the view reports object items; in
		/// every other case the whole source is reloaded.
		/// </summary>
		void _view_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// live shaping?
			if (_props == null || _props.Count == 0 ||
				_itemType != GetItemType(_view))
			{

				// can't handle notifications if we have members
				if (_itemType == null || !C1.Util.Util.IsPrimitive(_itemType))
				{
					if (GetItemType(_view) != typeof(object))
					{
						OnItemsSourceChanged(false);
						return;
					}
				}
			}
			OnViewChanged(e);
		}

		internal void OnViewChanged(NotifyCollectionChangedEventArgs e)
		{
			// info needed if we're grouping
			if (GetChildItemsPropertyInfo() != null)
			{

				// remember which rows are collapsed/expanded
				using (Rows.DeferNotifications())
				{
					// Collapsed groups are remembered by their data item, since LoadRows creates
					// new group rows; groups with no data item are not kept.
					var dic = new Dictionary<object, bool>();
					for (int i = 0; i < Rows.Count; i++)
					{
						var gr = Rows[i] as GroupRow;
						if (gr != null)
						{
							if (gr.IsCollapsed && gr.DataItem != null)
							{
								dic[gr.DataItem] = true;
							}
						}
					}

					// re-load rows
					LoadRows();

					// restore collapsed state of group rows
					_restoringState = true;
					// _restoringState keeps OnGroupCollapsedChanged from raising
					// GroupCollapsedChanged while the old collapsed state is put back.
					for (int i = 0; i < Rows.Count; i++)
					{
						var gr = Rows[i] as GroupRow;
						if (gr != null && dic.ContainsKey(gr.DataItem))
						{
							gr.IsCollapsed = true;
						}
					}
					_restoringState = false;
				}
				return;
			}

			// get rows collection
			var rows = Rows;

			// go do the work
			switch (e.Action)
			{
				// Each new row goes in front of the row found for its data index; if none is
				// found, it is appended, but above a trailing new-row template.
				case NotifyCollectionChangedAction.Add:
					for (int i = 0; i < e.NewItems.Count; i++)
					{
						var newRow = CreateBoundRow(e.NewItems[i]);
						var ir = GetRowIndex(e.NewStartingIndex + i);
						if (ir < 0)
						{
							ir = rows.Count;
							if (rows.Count > 0 && rows[rows.Count - 1] is NewRowTemplate)
							{
								ir--;
							}
						}
						rows.Insert(ir, newRow);
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					// Items are removed from last to first, so removing one row does not move the
					// rows of the items still to be removed. If any item has no row, the whole
					// source is reloaded instead.
					for (int i = e.OldItems.Count - 1; i >= 0; i--)
					{
						var ir = GetRowIndex(e.OldStartingIndex + i);
						if (ir < 0)
						{
							OnItemsSourceChanged(false); // something is wrong, re-load
							return;
						}
						rows.RemoveAt(ir);
					}

					// selection may have been removed, too
					_selHandler.UpdateRowSelection();
					break;
				case NotifyCollectionChangedAction.Replace:
					for (int i = 0; i < e.NewItems.Count; i++)
					{
						var ir = GetRowIndex(e.NewStartingIndex + i);
						if (ir < 0)
						{
							OnItemsSourceChanged(false);
							return;
						}
						var row = rows[ir];
						// Replace keeps the existing row and only rebinds its item, so the whole
						// row, from column 0 to the last, is repainted.
						row.DataItem = e.NewItems[i];
						_gCells.Invalidate(new CellRange(ir, 0, ir, Columns.Count - 1));
					}
					break;
				// Move and Reset both land here and rebuild all rows.
				default:
					LoadRows();
					break;
			}

			// pick up group rows (a reset has already re-loaded them)
			if (e.Action != NotifyCollectionChangedAction.Reset)
			{
				CreateGroupRows(e.Action == NotifyCollectionChangedAction.Add);
			}

			// move new row to last position
			_addNewHandler.UpdateNewRowTemplate();

			// update total
			UpdateAggregates(null, true);

			// sync selection with view if not committing
			if (!IsCommitting)
			{
				// While IsCommitting, the selection is not re-synced with the view's current item.
				_view_CurrentChanged(this, e);
			}

			// invalidate even if nothing was added (e.g. adding and removing empty group)
			InvalidateArrange();
		}

		private void LoadRows()
		{
			if (_view != null)
			{
				OnLoadingRows(EventArgs.Empty);
				using (Rows.DeferNotifications())
				{
					Rows.Clear();
					CreateBoundRows();
					// _groupsDirty is set before CreateGroupRows runs, since the group rows it
					// built earlier were removed by Clear.
					_groupsDirty = true;
					CreateGroupRows(false);
				}
				OnLoadedRows(EventArgs.Empty);

				// move new row to bottom
				_addNewHandler.UpdateNewRowTemplate();

				// update total summaries
				UpdateAggregates(null, true);

				// sync rows to selection in ListBox mode
				if (SelectionMode == SelectionMode.ListBox)
				{
					// The rows are new objects, so in ListBox mode their Selected flags are set
					// again from the current selection.
					var sel = Selection;
					for (int i = 0; i < Rows.Count; i++)
					{
						Rows[i].SetFlag(RowColFlags.Selected, sel.ContainsRow(i));
					}
				}

				// done
				Invalidate();
			}
		}

		/// <summary>
		/// Adds the group row for group and, recursively, for its subgroups, and returns the index
		/// just past the group row and all its item rows. For a bottom-level group of 3 items
		/// starting at 5, the items span 5 to 7 and 9 is returned whether the group row goes above
		/// or below them.
		/// </summary>
		private int InsertGroupRows(CollectionViewGroup group, int level, int index, Dictionary<object, GroupRow> groupRows)
		{
			// listen to changes in this group's items
			var ng = group.Items as INotifyCollectionChanged;
			if (ng != null)
			{
				// Removing before adding keeps repeated rebuilds from attaching the handler twice;
				// removing a handler that is not attached does nothing.
				ng.CollectionChanged -= new NotifyCollectionChangedEventHandler(ncc_CollectionChanged);
				ng.CollectionChanged += new NotifyCollectionChangedEventHandler(ncc_CollectionChanged);
			}
			GroupRow gr;
			if (!groupRows.TryGetValue(groupRows, out gr))
			{
				gr = new GroupRow();
			}
			gr.Level = level;
			gr.Group = group;
			int ir = index;

			// recurse into children
			if (group.IsBottomLevel)
			{
				index += group.ItemCount;
			}
			else
			{
				foreach (CollectionViewGroup g in group.Items)
				{
					index = InsertGroupRows(g, level + 1, index, groupRows);
				}
			}

			// insert the group row above or below its children
			bool parentCollapsed = false;
			if (GroupRowPosition == GroupRowPosition.Above)
			{
				// The new group row takes its collapsed state from the ParentCollapsed flag of the
				// row at its insert position, or false when it goes at the end.
				parentCollapsed = ir < Rows.Count && Rows[ir].GetFlag(RowColFlags.ParentCollapsed);
				Rows.Insert(ir, gr);
			}
			else
			{
				parentCollapsed = index < Rows.Count && Rows[index].GetFlag(RowColFlags.ParentCollapsed);
				Rows.Insert(index, gr);
			}
			gr.SetFlag(RowColFlags.Collapsed, parentCollapsed);

			// done
			return index + 1;
		}
		#endregion
	}
}
