using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.Reflection;

namespace C1.Xaml.FlexGrid
{
	// AddNew support, split from the giant BrateTra class...
	internal class AddNewHandler
	{
		BrateTra _grid;
		NewRowTemplate _nrt = new NewRowTemplate();

		public AddNewHandler(BrateTra grid)
		{
			_grid = grid;
			_grid.BeginningEdit += new EventHandler<CellEditEventArgs>(_grid_BeginningEdit);
			_grid.RowEditEnded += new EventHandler<CellEditEventArgs>(_grid_RowEditEnded);
		}

		void _grid_BeginningEdit(object sender, CellEditEventArgs e)
		{
			if (!e.Cancel)
			{
				var row = _grid.Rows[e.Row];
				if (row is NewRowTemplate)
				{
					var ecv = _grid.CollectionView as IEditableCollectionView;
					if (ecv != null && ecv.CanAddNew)
					{
						// With the new row at the top, a throwaway item is created and cancelled
						// at once. It is only held as a scratch copy; the real item is added and
						// filled from it when the row edit ends.
						if (_grid.NewRowPosition == NewRowPosition.Top)
						{
							// latch transient data item so we don't create it again in this row
							if (_nrt.DataItem == null)
							{
								_nrt.DataItem = ecv.AddNew();
								ecv.CancelNew();
							}
						}
						else
						{
							// Reuses an add already in progress so a second BeginningEdit on the
							// same row does not create a second item.
							var dataItem = ecv.IsAddingNew ? ecv.CurrentAddItem : ecv.AddNew();
							_grid.SelectedItem = dataItem;
							UpdateNewRowTemplate();
						}
					}
				}
			}
		}

		void _grid_RowEditEnded(object sender, CellEditEventArgs e)
		{
			var cv = _grid.CollectionView as IC1CollectionView;
			var ecv = cv as IEditableCollectionView;
			if (ecv != null)
			{
				if (_grid.NewRowPosition == NewRowPosition.Top &&
					e.Row > -1 && e.Row < _grid.Rows.Count && _grid.Rows[e.Row] == _nrt)
				{
					// make sure both we and the CV recognize the edited row as the AddNew item
					var dataItem = _nrt.DataItem;
					// Cleared before committing so the next edit in the template row starts with a
					// fresh scratch item.
					_nrt.DataItem = null;
					if (!e.CancelEdits && dataItem != null)
					{
						// copy values from temporary item
						var newItem = ecv.AddNew();
						CopyItem(dataItem, newItem);

						// commit, but bypass Refresh
						_grid.IsCommitting = true;
						ecv.CommitNew();
						try
						{
							cv.Refresh();
						}
						catch
						{
							// ignore exceptions here
						}
						_grid.IsCommitting = false;

						// user might still be editing (e.g. ComboBox DropDown)
						if (!_grid.IsMouseDown)
						{
							SelectNewRowTemplate();
						}
					}
				}
				else if (ecv.IsAddingNew && e.Row > -1 && _grid.Rows[e.Row].DataItem == ecv.CurrentAddItem)
				{
					// commit new item, but bypass Refresh
					_grid.IsCommitting = true;
					ecv.CommitNew();
					try
					{
						cv.Refresh();
					}
					catch
					{
						// ignore exceptions here
					}
					_grid.IsCommitting = false;
				}
			}
		}

		private void CopyItem(object src, object dst)
		{
			var props = src.GetType().GetRuntimeProperties();
			foreach (var prop in props)
			{
				// Only read-write, non-indexed properties are copied; everything else keeps the
				// new item's own value.
				if (prop.CanRead && prop.CanWrite)
				{
					// can't handle indexed properties!
					var indexed = prop.GetIndexParameters();
					if (indexed == null || indexed.Length == 0)
					{
						var value = prop.GetValue(src, null);
						prop.SetValue(dst, value, null);
					}
				}
			}
		}

		void SelectNewRowTemplate()
		{
			var nrti = _nrt != null ? _nrt.Index : -1;
			if (nrti > -1)
			{
				// Selection is deferred through the dispatcher so it runs after the grid finishes
				// handling the current edit.
				_grid.Dispatcher.RunAsync(
					Windows.UI.Core.CoreDispatcherPriority.Normal,
					() =>
					{
						_grid.Select(nrti, 0, true);
						C1.Util.Util.SetFocus(_grid);
					});

			}
		}

		public void UpdateNewRowTemplate()
		{
			var cv = _grid.CollectionView as IC1CollectionView;

			// decide whether to show row or not
			var ecv = cv as IEditableCollectionView;
			var add = ecv != null && ecv.CanAddNew && _grid.AllowAddNew;
			var top = _grid.NewRowPosition == NewRowPosition.Top;

			// but never show row if cv is grouped and sorted...
			if (cv != null &&
				cv.CanGroup && cv.GroupDescriptions != null && cv.GroupDescriptions.Count > 0 &&
				cv.CanSort && cv.SortDescriptions != null && cv.SortDescriptions.Count > 0)
			{
				add = false;
			}

			// see if new row template exists in the grid
			int ir = _grid.Rows.IndexOf(_nrt);
			// The expected position is the first row for Top and the last row otherwise.
			int ii = top ? 0 : _grid.Rows.Count - 1;
			if (!add && ir > -1)
			{
				// remove existing row
				_grid.Rows.RemoveAt(ir);
			}
			else if (add)
			{
				// add row if it's not there
				if (ir < 0)
				{
					ii = top ? 0 : _grid.Rows.Count;
					_grid.Rows.Insert(ii, _nrt);
				}
				else
				{
					// or move it to the proper position if it's already there
					// (to handle position changes on the fly)
					if (ir != ii)
					{
						_grid.Rows.RemoveAt(ir);
						// Recomputed after RemoveAt because removing the row reduces the count by
						// one.
						ii = top ? 0 : _grid.Rows.Count;
						_grid.Rows.Insert(ii, _nrt);
					}
				}
				if (_nrt != null)
				{
					// Clears ParentCollapsed so the template row is not left hidden.
					_nrt.SetFlag(RowColFlags.ParentCollapsed, false);
				}
			}
		}
	}
}
