/*
 * Listens to DataRowView items through their underlying DataRow, using a DataRowListener, and maps
 * each row back to its view, so PropertyChanged reports the view as the sender. A row can be
 * watched through only one view at a time.
 */
using System.Collections.Generic;
using System.Data;

namespace C1.LiveLinq.Listeners
{
	internal class DataRowViewListener<TRow> : PropertyChangeListener<TRow> where TRow : DataRowView
	{
		private readonly DataRowListener<DataRow> _rowListener;
		private readonly Dictionary<DataRow, TRow> _rowViewMap;

		public DataRowViewListener()
		{
			_rowListener = new DataRowListener<DataRow>();
			_rowViewMap = new Dictionary<DataRow, TRow>();
			// The lookup expects a mapped row; the row listener raises events only for rows
			// started through this class, and each of those is added to the map.
			_rowListener.PropertyChanged += (sender, e) => OnPropertyChanged(_rowViewMap[sender as DataRow], e);
		}

		public override void StartListening(TRow rowView)
		{
			if (_rowViewMap.ContainsKey(rowView.Row))
			{
				throw new System.InvalidOperationException();
			}

			_rowListener.StartListening(rowView.Row);
			_rowViewMap.Add(rowView.Row, rowView);
		}

		public override void StopListening(TRow item)
		{
			_rowListener.StopListening(item.Row);
			_rowViewMap.Remove(item.Row);
		}

		public override void Clear()
		{
			_rowListener.Clear();
			_rowViewMap.Clear();
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			return _rowListener.GetListeningProperties();
		}
	}
}
