/*
 * Raises property change notifications for DataRow items by listening to ColumnChanged on each
 * row's table through a weak listener, reporting the column name. Each table is subscribed once.
 * The number of listened rows in a table is stored in the table's ExtendedProperties under a key
 * owned by this instance, so StartListening subscribes on the first row and StopListening
 * unsubscribes on the last. _listenedRows maps each row to its table and filters out events for
 * other rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using C1.LiveLinq.Listeners.Weak;

namespace C1.LiveLinq.Listeners
{
	internal sealed class DataRowListener<TRow> : PropertyChangeListener<TRow> where TRow : DataRow
	{
		private readonly WeakListener<DataTable> _columnChangedListener;
		/// <summary>
		/// A fresh object key per instance, so two listeners keep separate counts on the same
		/// table.
		/// </summary>
		private readonly object _listeningRowCountKey = new object();
		private readonly Dictionary<DataRow, DataTable> _listenedRows = new Dictionary<DataRow, DataTable>();

		public DataRowListener()
		{
			_columnChangedListener = EventWeakListener.Create<DataTable, DataColumnChangeEventHandler, DataColumnChangeEventArgs>(
				(t, h) => t.ColumnChanged += h,
				(t, h) => t.ColumnChanged -= h,
				dataTable_ColumnChanged,
				h => (s, e) => h(s, e));
		}

		private void dataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			// The table event also fires for rows in that table that were never started; those are
			// dropped here.
			if (!_listenedRows.ContainsKey(e.Row))
			{
				return;
			}

			OnPropertyChanged(e.Row, new PropertyChangedEventArgs(e.Column.ColumnName));
		}

		private IEnumerable<DataTable> GetAllListeningTables()
		{
			return (from p in _listenedRows
					select p.Value).Distinct();
		}

		public override void StartListening(TRow row)
		{
			if (_listenedRows.ContainsKey(row))
			{
				// A row can be listened to only once; a second StartListening before StopListening
				// throws.
				throw new InvalidOperationException();
			}

			if (row.Table == null)
			{
				throw new ArgumentException(EMCommon.RowListener_TableIsNull);
			}

			int count = 0;
			if (row.Table.ExtendedProperties.Contains(_listeningRowCountKey))
			{
				count = (int)row.Table.ExtendedProperties[_listeningRowCountKey];
			}
			else
			{
				_columnChangedListener.StartListening(row.Table);
			}

			// Example: starting a third row in a table raises the stored count from 2 to 3, while
			// the first row finds no entry, subscribes, and stores 1.
			row.Table.ExtendedProperties[_listeningRowCountKey] = ++count;
			_listenedRows.Add(row, row.Table);
		}

		public override void StopListening(TRow row)
		{
			DataTable dataTable;
			if (!_listenedRows.TryGetValue(row, out dataTable))
			{
				return;
			}

			int count = (int)row.Table.ExtendedProperties[_listeningRowCountKey];
			// On the table's last row the handler is detached and the count entry removed, so a
			// later StartListening subscribes again.
			if (count == 1)
			{
				_columnChangedListener.StopListening(row.Table);
				row.Table.ExtendedProperties.Remove(_listeningRowCountKey);
			}
			else
			{
				row.Table.ExtendedProperties[_listeningRowCountKey] = --count;
			}
			_listenedRows.Remove(row);
		}

		public override void Clear()
		{
			// Drops all subscriptions at once and erases the count on every table still
			// referenced, so later counting starts from zero.
			_columnChangedListener.Clear();
			foreach (var t in GetAllListeningTables())
			{
				t.ExtendedProperties.Remove(_listeningRowCountKey);
			}
			_listenedRows.Clear();
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			// Lists every column of every listened table once each, whether or not any row changed
			// it.
			return (from table in GetAllListeningTables()
					from column in table.Columns.Cast<DataColumn>()
					select column.ColumnName).Distinct();
		}
	}
}
