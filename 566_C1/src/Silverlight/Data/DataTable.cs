using System;
using System.Collections.Generic;
using System.Collections.Specialized;
#if !WINFX
using C1.Silverlight.Data.Expressions;
#endif

namespace C1.Silverlight.Data
{
	/// <summary>
	/// Represents one table of in-memory data.
	/// </summary>
	/// <remarks>
	/// In addition to the <b>DataTable</b> settings below, the properties
	/// and methods of the base class <see cref="NamedObject"/> may play
	/// vital role when working with tables.
	/// </remarks>
	internal class DataTable : NamedObject
	{
		/// <summary>
		/// This event is raised when a column value is changing.
		/// </summary>		
		public event DataColumnChangeEventHandler ColumnChanging
		{
			add { _onColumnChangingDelegate += value; }
			remove { _onColumnChangingDelegate -= value; }
		}
		/// <summary>
		/// This event is raised after a column value has been changed.
		/// </summary>
		public event DataColumnChangeEventHandler ColumnChanged
		{
			add { _onColumnChangedDelegate += value; }
			remove { _onColumnChangedDelegate -= value; }
		}
		/// <summary>
		/// Raises the <see cref="ColumnChanging"/> event.
		/// </summary>
		protected internal virtual void OnColumnChanging(DataColumnChangeEventArgs e)
		{
			if (_onColumnChangingDelegate != null)
				_onColumnChangingDelegate(this, e);
		}
		/// <summary>
		/// Raises the <see cref="ColumnChanged"/> event.
		/// </summary>
		protected internal virtual void OnColumnChanged(DataColumnChangeEventArgs e)
		{
			if (_onColumnChangedDelegate != null)
				_onColumnChangedDelegate(this, e);
		}
		internal bool NeedColumnChangeEvents
		{
			get { return _onColumnChangingDelegate != null || _onColumnChangedDelegate != null; }
		}

		private bool _enforceConstraints = true;

		/// <summary>
		/// Constructs a <see cref="DataTable"/>.
		/// </summary>
		/// <param name="tableName">The table name.</param>
		public DataTable(String tableName) : base()
		{
			_enforceConstraints = true;
			_culture = System.Globalization.CultureInfo.CurrentCulture;
			_columns = new DataColumnList(this);
			_rows = new DataRowCollection(this);
			this.Name = tableName;
			_columns.CollectionChanged += new NotifyCollectionChangedEventHandler(_columns_CollectionChanged);
		}

		/// <summary>
		/// Constructs a <see cref="DataTable"/>.
		/// </summary>
		public DataTable() : this(null) {}

		/// <summary>
		/// Gets or sets the table name.
		/// </summary>
		public string TableName
		{
			get { return this.Name; }
			set { this.Name = value; }
		}

		/// <summary>
		/// Gets a <see cref="DataColumn"/> collection of the required type.
		/// </summary>
		public DataColumnList Columns
		{
			get { return _columns; }
		}

		/// <summary>
		/// Gets a collection of <see cref="DataRow"/>s from this table.
		/// </summary>		
		public DataRowCollection Rows
		{
			get { return _rows; }
		}

		/// <summary>
		/// Gets or sets a primary key for this table.
		/// </summary>
		public DataColumn PrimaryKey
		{
			get { return _pk; }
			set { _pk = value; }
		}

		/// <summary>
		/// Creates a new <see cref="DataRow"/>.
		/// </summary>
		public virtual DataRow NewRow()
		{
			return NewRow(true);
		}

		/// <summary>
		/// Changes the <see cref="RowState"/> of all containing rows to DataRowState.Unchanged.
		/// </summary>
		public void AcceptChanges()
		{
			foreach (DataRow row in this.Rows)
			{
				row.SetRowState(DataRowState.Unchanged);
			}
			this.Rows.DeletedRows.Clear();
			this._hasChanges = false;
		}

		/// <summary>
		/// Returns a <b>DataTable</b> containing all the rows of the source <b>DataTable</b>
		/// that have a specific <see cref="RowState"/>.
		/// </summary>
		public DataTable GetChanges(DataRowState state)
		{
			if (!this._hasChanges && (state & DataRowState.Unchanged) == 0)
				return null;

			DataTable dtChanges = new DataTable(Name);
			dtChanges._columns = this.Columns;
			dtChanges.PrimaryKey = this.PrimaryKey;

			foreach (DataRow row in this.Rows)
			{
				if ((row.RowState & state) != 0)
				{
					dtChanges.AddRowClone(row);
				}
			}
			if ((state & DataRowState.Deleted) != 0)
			{
				foreach (DataRow row in this.Rows.DeletedRows)
				{
					DataRow copy = dtChanges.AddRowClone(row);
					copy.SetRowState(DataRowState.Deleted);
				}
			}
			if (dtChanges.Rows.Count <= 0)
				return null;
			return dtChanges;
		}

		/// <summary>
		/// Returns a <b>DataTable</b> containing all the rows of the source <b>DataTable</b>
		/// that have changed <see cref="RowState"/>.
		/// </summary>
		public DataTable GetChanges()
		{
			return GetChanges(DataRowState.Added | DataRowState.Deleted | DataRowState.Modified);
		}

		/// <summary>
		/// Call this method while adding large number of <see cref="DataRow"/>s. 
		/// </summary>
		/// <remarks>
		/// Call the <see cref="EndLoadData"/> method when loading is complete.
		/// </remarks>
		public void BeginLoadData()
		{
			Rows.BeginUpdate();
			Columns.BeginUpdate();
		}

		/// <summary>
		/// Ends loading data started by the <see cref="BeginLoadData"/> method.
		/// </summary>
		public void EndLoadData()
		{
			Rows.EndUpdate();
			Columns.EndUpdate();
		}

		/// <summary>
		/// Use this method to create objects of a custom <see cref="DataRow"/>-derived class.
		/// </summary>
		protected virtual DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new DataRow(builder);
		}

		#region internal members
        
		///<summary> Gets or sets a value indicating whether constraint rules are followed when attempting any update operation.
		/// </summary>
		/// <returns><see langword="true"/> to enforce the constraint rules (default); otherwise, <see langword="false"/>.
		/// </returns>
		/// <exception cref="ArgumentException">
		/// When trying to enable constraints and at least one of DataRows in the
		/// collection has one or more column values violating such constraints.
		/// For example, inserting a duplicate value into a unique column, or
		/// assigning a null to a non-nullable column.
		/// </exception>
		public bool EnforceConstraints
		{
			get { return _enforceConstraints; }
			set 
			{
				if (_enforceConstraints != value)
				{
					if (value == true)
						EnableConstraints();
					_enforceConstraints = value;
				}
			}
		}

		internal void EnableConstraints()
		{
			bool error = false;
			if (_pk != null)
			{
				// unique constraint is ruled by PK
				Type type = typeof(IndexList<>);
				Type[] types = new Type[] { _pk.DataType };
				Type genType = type.MakeGenericType(types);

				IIndexList il = Activator.CreateInstance(genType) as IIndexList;

				foreach (DataRow row in Rows)
				{
					if (!il.InsertItem(row[_pk]))
					{
						error = true;
						break;
					}
				}
			}
			foreach (DataColumn col in Columns)
			{
				if (!col.AllowDBNull)
				{
					foreach (DataRow row in Rows)
					{
						if (row[col] == null)
						{
							error = true;
							break;
						}
					}
				}
				if (col.MaxLength >= 0)
				{
					if (col.IsMaxLengthViolated())
						error = true;
				}
			}
			if (error == true)
			{
				this.EnforceConstraints = false;
                throw new System.ArgumentException("Failed to enable constraints. One or more rows contain values violating non-null, unique, or foreign-key constraints.");
			}
		}

		internal DataRow NewRow(bool increment)
		{
			DataRow newRow = NewRowFromBuilder(new DataRowBuilder(this));

			newRow.SetTable(this);
			newRow.SetRowState(DataRowState.Detached);

			foreach (DataColumn col in Columns)
			{
				if (col.DefaultValue != null)
					newRow[col] = col.DefaultValue;
				if (col.AutoIncrement)
				{					
					if (increment)
					{
						newRow[col] = col.AutoIncrementValue;
						col.AutoIncrementValue += col.AutoIncrementStep;
					}
					else
					{
						object val = newRow[col];
						int seed = (val == null) ? col.AutoIncrementStep : (int)val + col.AutoIncrementStep;
						if (seed > col.AutoIncrementValue)
							col.AutoIncrementValue = seed;
					}
				}
			}
			
			return newRow;
		}

		internal bool HasChanges
		{
			get { return this._hasChanges; }
			set { this._hasChanges = value; }
		}

		internal void AcceptChanges(DataRow row)
		{
			if (row.RowState == DataRowState.Unchanged)
				return;

			List<DataRow> deleted = this.Rows.DeletedRows;
			if (deleted.Contains(row))
			{
				deleted.Remove(row);
			}
			row.SetRowState(DataRowState.Unchanged);

			bool hasChanges = deleted.Count > 0;
			if (!hasChanges)
			{
				foreach (DataRow dr in this.Rows)
				{
					if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
					{
						hasChanges = true;
						break;
					}
				}
			}
			this._hasChanges = hasChanges;
		}

		#endregion

		#region private members

		#region private members

		private DataColumnList _columns;
		private DataRowCollection _rows;
		private DataColumn _pk;
		private bool _hasChanges;
		private bool _caseSensitive;
		private bool _caseSensitiveUserSet;
		private System.Globalization.CultureInfo _culture;
		private bool _cultureUserSet;
		private System.Globalization.CompareInfo _compareInfo;

		private DataColumnChangeEventHandler _onColumnChangedDelegate;
		private DataColumnChangeEventHandler _onColumnChangingDelegate;

		private System.Globalization.CompareInfo CompareInfo
		{
			get
			{
				if (this._compareInfo == null)
				{
					this._compareInfo = this._culture.CompareInfo;
				}
				return this._compareInfo;
			}
		}

		private DataRow AddRowClone(DataRow dr)
		{
			DataRow newRow = this.NewRow(false);
			object[] items = dr.ItemArray;
			for (int i = 0; i < items.Length; i++)
			{
				try
				{
					newRow[i] = items[i];
				}
				catch { }
			}
			this.Rows.Add(new object[] { newRow });
			newRow.SetRowState(dr.RowState);
			return newRow;
		}

		#endregion

		private void _columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}

		#endregion

	}
}
