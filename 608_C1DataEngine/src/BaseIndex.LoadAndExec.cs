using System;

namespace C1.DataEngine
{
	#region BaseIndex

	/// <summary>
	/// Index type Class
	/// </summary>
	internal partial class BaseIndex : IIndex, ICancelable
	{
		#region ** ctor
		/// <summary>
		/// default Index ctor
		/// </summary>
		public BaseIndex() : base()
		{
			_cancelled = false;
			_values = null;
			_oids = null;
			_grouping = null;
			_name = "";
		}

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="name">index name</param>
		/// <param name="values">value column</param>
		/// <param name="oids">object ids</param>
		public BaseIndex(string name, ColumnImpl values, ColumnImpl oids)
			: base()
		{
			_cancelled = false;
			_values = null;
			_oids = null;
			_grouping = null;
			_name = "";
			// _name is reset to empty and then overwritten, keeping the same field order as the
			// default constructor.
			_name = name;
			this._values = values;
			this._oids = oids;
			// Registers both columns in their metadata under this index name so Groups and
			// Deserialize can find them again.
			values.Meta.Add(this._values, "IndexValues", new string[] { name }, "", this._values.Info.Source);
			oids.Meta.Add(this._oids, "IndexOids", new string[] { name }, "", "");
		}
		#endregion

		#region ** interface implementation for IIndex

		/// <summary>
		/// When true, the index cannot be modified.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Index name
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Index real value column
		/// </summary>
		public ColumnImpl Values
		{
			get
			{
				return _values;
			}
		}

		/// <summary>
		/// Index object id for result column
		/// </summary>
		public ColumnImpl Oids
		{
			get
			{
				return _oids;
			}
		}

		/// <summary>
		/// Return value column length
		/// </summary>
		public long Count
		{
			get
			{
				// An index without a value column reports zero entries.
				return (_values != null) ? _values.Count : 0;
			}
		}

		/// <summary>
		/// total columns in this index
		/// </summary>
		public int ColumnsCount
		{
			get
			{
				return 1;
			}
		}

		#endregion

		#region ** IIndex interface implementation

		/// <summary>
		/// Return the grouping column of the index, or null if none is found
		/// </summary>
		public virtual ColumnImpl Groups
		{
			get
			{
				// Without a value column the grouping is looked up through the oids metadata by
				// index name; with one it is looked up by the value column's full name.
				if (_values == null)
				{
					if (_oids == null)
						return null;
					else
						return _oids.Meta.Find("Grouping", new string[] { _name }, false);
				}
				else
				{
					return _values.Meta.Find("Grouping", new string[] { _values.FullName }, false);
				}
			}
		}
		#endregion

		#region ** Exec/Load
		/// <summary>
		/// Load index data.
		/// </summary>
		internal virtual void Load()
		{
		}


		/// <summary>
		/// Execute the index
		/// </summary>
		public virtual void Exec()
		{
		}
		public virtual void Exec(long count)
		{
		}
		#endregion

		#region ** Operation functions
		/// <summary>
		/// get projection from index
		/// </summary>
		/// <param name="col">input values array</param>
		/// <param name="name">output column name</param>
		/// <returns>projected column</returns>
		public ColumnImpl GetProjection(ColumnImpl col, string name = null)
		{
			lock (this)
			{
				// Reuses a stored projection when one exists and covers every row of col; a
				// shorter one is rebuilt.
				ColumnImpl res = this.Values != null ? Find.Projection(this.Values.FullName, col): null;
				if (res == null || res.Count < col.Count)
				{
					Projection p = new Projection(this, col, name, false);
					res = p.Exec(null, null);
				}
				return res;
			}
		}

		/// <summary>
		/// create grouping and save
		/// </summary>
		public void CreateGrouping()
		{
			lock (this)
			{
				// The grouping object is created once and re-executed on every call.
				if (_grouping == null)
					_grouping = new Grouping(this, false);
				_grouping.Exec(null, null);
			}
		}
		#endregion

		#region ** object interface implementation

		public virtual void Close()
		{
			lock (this)
			{
				if (this.Values != null)
					this.Values.Close();
				if (Oids != null)
					Oids.Close();
				// Groups is a metadata lookup, so it is evaluated once for the null check and
				// again for the call.
				if (Groups != null)
					Groups.Close();
			}
		}

		public virtual void Open()
		{
			lock (this)
			{
				if (this.Values != null)
					this.Values.Open();
				if (Oids != null)
					Oids.Open();
				if (Groups != null)
					Groups.Open();
			}
		}


		/// <summary>
		/// Deserialize index from given saved column info
		/// </summary>
		/// <param name="info">column info object</param>
		/// <returns>the created index object</returns>
		public static IIndex Deserialize(Metadata.ColumnInfo info)
		{
			IIndex res = null;
			// One operation column means the index belongs to that single source column; otherwise
			// the first entry is skipped and the rest form a multi-column whose index is returned.
			if (info.OperationColumns.Length == 1)
			{
				ColumnImpl src = info.Meta.FindByFullname(info.OperationColumns[0]);
				res = src.Index;
			}
			else
			{
				ColumnImpl[] cols = new ColumnImpl[info.OperationColumns.Length-1];
				for (int i=0;i< cols.Length;i++)
					cols[i] = info.Meta.FindByFullname(info.OperationColumns[i+1]);
				MultiColumn mc = new MultiColumn(cols);
				res = mc.Index;
			}
			return res;
		}
		#endregion

		#region ** ICancelable implementation
		/// <summary>
		/// cancel current operation if it is executing
		/// </summary>
		public void Cancel()
		{
			// Only sets the flag; running operations must poll it to stop.
			_cancelled = true;
		}
		#endregion
	} // class BaseIndex

	#endregion
}
