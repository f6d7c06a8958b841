/*
 * Watches one CurrencyManager bound to a table view of a C1DataSet and forwards its navigation to
 * that data set. The constructor subscribes and registers itself only when the data set's diagram
 * contains the table view, and it synchronizes at once if the data set is already filled. Each
 * position change is offered to the data table sources with a matching table view. If none handles
 * it, the data set raises its own PositionChanged. The data set's internal-change depth suppresses
 * re-entrant handling while this propagation runs, and Detach removes the subscriptions.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Data;

namespace C1.Data
{
	internal class BindingSynchronizer
	{
		private C1DataSet _dataSet;
		private CurrencyManager _currencyManager;
		private IBindingList _currentSiteList;
		private BindingSynchronizer _parentSite;
		private String _dataSource = "";
		private String _tableView = "";
		/// <summary>
		/// Last position processed, with -1 meaning no row seen yet; it is compared against the
		/// manager to skip repeated notifications.
		/// </summary>
		private Int32 _position = -1;
		
		/// <summary>
		/// bindingInfo is passed by ref so that a null list can be created here and handed back to
		/// the caller.
		/// </summary>
		internal BindingSynchronizer(C1DataSet dataSet, CurrencyManager currencyManager, String dataSource, String tableView, ref System.Collections.ArrayList bindingInfo, BindingSynchronizer parentSite)
		{
			_dataSet = dataSet;
			_currencyManager = currencyManager;
			_currentSiteList = _currencyManager.List as IBindingList;
			_dataSource = dataSource;
			_tableView = tableView;
			_parentSite = parentSite;
			// When the table view is not in the diagram, nothing is subscribed and the instance is
			// not added to bindingInfo.
			if (_dataSet.Diagram != null && _dataSet.Diagram.TableViews.IndexOf(tableView) != -1)
			{
				_currencyManager.PositionChanged += new EventHandler(OnCurrencyManagerPositionChanged);
				if (_currentSiteList != null)
				{
					_currentSiteList.ListChanged += new ListChangedEventHandler(OnCurrencyManagerListChanged);
				}
				if (bindingInfo == null)
					bindingInfo = new System.Collections.ArrayList();
				bindingInfo.Add(this); 
				if (dataSet.Filled)
				{
					// Because _position starts at -1, any current position other than -1 passes
					// the guard and is propagated.
					OnCurrencyManagerPositionChanged(_currencyManager, new EventArgs());
				}
			}
		}

		public CurrencyManager GetCurrencyManager()
		{
			return _currencyManager;
		}

		public String GetRelationName()
		{
			return _dataSource;
		}

		public BindingSynchronizer GetParent()
		{
			return _parentSite;
		}

		internal void Detach()
		{
			_currencyManager.PositionChanged -= new EventHandler(OnCurrencyManagerPositionChanged);
			if (_currentSiteList != null)
			{
				_currentSiteList.ListChanged -= new ListChangedEventHandler(OnCurrencyManagerListChanged);
			}

		}

		#region Event handling
		private void OnCurrencyManagerPositionChanged(object sender, EventArgs e)
		{
			// Changes made while the data set is inside an internal change are ignored, including
			// those this handler triggers.
			if (_dataSet.InternalChange > 0 || _currencyManager.Position == _position)
				return;
			bool bRootSite = true;
			// Entering and leaving the depth are paired in try/finally, so an exception cannot
			// leave notifications suppressed.
			_dataSet.SetInternalChangeDepth(true);
			try
			{
				foreach(BaseDataTableSource dts in _dataSet.DataTableSources)
				{
					// The first source that handles the navigation ends the search and receives
					// the previous position.
					if (dts.TableView == _tableView && dts.TraceNavigation(_currencyManager, _dataSource, _position))
					{
						bRootSite = false;
						break;
					}
				}
				if (bRootSite)
				{
					_dataSet.RaisePositionChanged(this, _position);
				}
			}
			finally
			{
				_dataSet.SetInternalChangeDepth(false);
				// The position is recorded even if propagation throws.
				_position = _currencyManager.Position;
			}
		}

		private void OnCurrencyManagerListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
			{
				// The list has been emptied after a row was current. The change is propagated, and
				// then the position is forced back to -1 so that a later refill counts as a
				// change.
				if (_position != -1 && _currencyManager.Count == 0)
				{
					OnCurrencyManagerPositionChanged(sender, EventArgs.Empty);
					_position = -1;
				}
				else if (e.ListChangedType == ListChangedType.Reset && _position != _currencyManager.Position)
				{
					OnCurrencyManagerPositionChanged(sender, EventArgs.Empty);
				}
			}
		}
		#endregion
	}
}
