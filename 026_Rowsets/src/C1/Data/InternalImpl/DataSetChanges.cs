namespace C1.Data.InternalImpl
{
	using System.Collections;
	using System.Collections.Specialized;
	using System.Data;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Contains info on changes (updates, deletes, adds) to the underlying
	/// entity data.
	/// </summary>
	[ComVisible(false)]
	public class DataSetChanges
	{
		DataSet _addsAndUpdates;
		DataSet _deletes;
		/// <summary>
		/// Keys are table view names, and each value is an IList of DiagramEntityRow objects.
		/// </summary>
		ListDictionary _diagEntityAdds = new ListDictionary();

		/// <summary>
		/// Initializes a new instance with the added/updated and the deleted entity rows.
		/// </summary>
		public DataSetChanges(DataSet addsAndUpdates, DataSet deletes)
		{
			this._addsAndUpdates = addsAndUpdates;
			this._deletes = deletes;
		}

		/// <summary>
		/// We special case the adds to new diagramn entities because those
		/// will only be applied to the diagram cache and not to the entity cache
		/// </summary>
		internal void AddDiagEntityRow(string tableViewName, object[] mainEntityKeys, ListDictionary calcFieldValues)
		{
			DiagramEntityRow row = new DiagramEntityRow();
			row.MainEntityKeys = mainEntityKeys;
			row.CalcFieldValues = calcFieldValues;

			// The first row for a table view creates its list. Later rows are appended to it in
			// the order they arrive.
			IList rows = (IList)_diagEntityAdds[tableViewName];
			if (rows == null)
			{
				rows = new ArrayList();
				_diagEntityAdds.Add(tableViewName, rows);
			}
			rows.Add(row);
		}
		
		/// <summary>
		/// Returns the entities that have been changed to a rowset.
		/// </summary>
		public DataSet EntityAddsAndUpdates
		{
			get { return _addsAndUpdates; }
		}

		/// <summary>
		/// Returns the entities that have been deleted to a dataset.
		/// </summary>
		public DataSet EntityDeletes
		{
			get { return _deletes; }
		}

		/// <summary>
		/// New rows on diagram table views, grouped by table view name. Each row is found again by
		/// the keys of its main entities.
		/// </summary>
		public ListDictionary DiagEntityAdds
		{
			get { return _diagEntityAdds; }
		}

		/// <summary>
		/// Represents a list of new rows to a diagram entity
		/// </summary>
		public class DiagramEntityRow
		{
			object[] _mainEntityKeys;
			ListDictionary _calcFieldValues;

			public object[] MainEntityKeys
			{
				get { return _mainEntityKeys; }
				set { _mainEntityKeys = value; }
			}

			public ListDictionary CalcFieldValues
			{
				get { return _calcFieldValues; }
				set { _calcFieldValues = value; }
			}
		}
	}
}
