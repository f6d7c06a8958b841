/*
 * Watches one CurrencyManager bound to a table view and relays its position moves to the dataset.
 * The constructor subscribes only when the dataset's diagram lists the full table name among its
 * table views. It then adds itself to the caller's list, creating that list when null, and syncs
 * at once if the dataset is already filled. Each move is offered first to the data table sources
 * for that view, then to the dataset. Detach removes both subscriptions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Data
{
	internal class ViewPositionSync
	{
		private C1DataSet _ds;
		private CurrencyManager _cm;

		private IBindingList _bindingList;

		private string _tableView = "";
		private string _fullTableName = "";

		/// <summary>
		/// -1 means no position has been reported yet; it is passed on as the previous position.
		/// </summary>
		private int _lastPosition = -1;
		private ViewPositionSync _nextWatcher;

		internal ViewPositionSync(C1DataSet ds, CurrencyManager cm, string tableView, string fullTableName, ref ArrayList list, ViewPositionSync nextWatcher)
		{
			this._ds = ds;
			this._cm = cm;
			this._bindingList = _cm.List as IBindingList;
			this._tableView = tableView;
			this._fullTableName = fullTableName;
			_nextWatcher = nextWatcher;

			if (_ds.Diagram != null && _ds.Diagram.TableViews.IndexOf(_fullTableName) != -1)
			{
				cm.PositionChanged += new EventHandler(OnPositionChange);
				if (_bindingList != null)
				{
					_bindingList.ListChanged += new ListChangedEventHandler(OnBindingListChanged);
				}
				if (list == null)
				{
					list = new ArrayList();
				}
				// The list is passed by ref, so a list created here reaches the caller.
				list.Add(this);
				if (ds.Filled)
				{
					OnPositionChange(_cm, new EventArgs());
				}
			}
		}

		public CurrencyManager GetCurrencyManager()
		{
			return this._cm;
		}

		public string GetTableName()
		{
			return this._tableView;
		}

		public ViewPositionSync GetParent()
		{
			return _nextWatcher;
		}

		internal void Detach()
		{
			_cm.PositionChanged -= new EventHandler(OnPositionChange);
			if (_bindingList != null)
			{
				_bindingList.ListChanged -= new ListChangedEventHandler(OnBindingListChanged);
			}
		}

		private void OnPositionChange(object o, EventArgs e)
		{
			// Skips moves raised while the dataset is inside an internal change, such as one
			// triggered by this handler's own notification, and skips cases where the position has
			// not actually moved.
			if (_ds.InternalChange > 0 || _cm.Position == _lastPosition)
			{
				return;
			}

			bool view = true;
			_ds.AdjustInternalChange(true);

			try
			{
				foreach (BaseDataTableSource dataTable in _ds.DataTableSources)
				{
					if (dataTable.TableView == _fullTableName)
					{
						// The first source that accepts the navigation handles it, and the
						// dataset-wide notification is then skipped.
						if (dataTable.RequestNavigation(_cm, _tableView, _lastPosition))
						{
							view = false;
							break;
						}
					}
				}
				if (view)
				{
					_ds.NotifyPositionChanged(this, _lastPosition);
				}
			}
			finally
			{
				_ds.AdjustInternalChange(false);
				// Set in finally so the next comparison uses the current position even if a source
				// throws.
				_lastPosition = _cm.Position;
			}
		}

		private void OnBindingListChanged(object sender, ListChangedEventArgs args)
		{
			if (args.ListChangedType == ListChangedType.ItemDeleted || args.ListChangedType == ListChangedType.Reset)
			{
				// When the list empties, for example _lastPosition 3 and Count 0, the move is
				// reported with the old position 3 and the tracking is then reset to -1.
				if (_lastPosition != -1 && _cm.Count == 0)
				{
					OnPositionChange(sender, EventArgs.Empty);
					_lastPosition = -1;
					return;
				}
				if (args.ListChangedType == ListChangedType.Reset && _lastPosition != _cm.Position)
				{
					OnPositionChange(sender, EventArgs.Empty);
				}
			}
		}//OnBindingListChanged
	}
}
