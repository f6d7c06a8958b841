#region using
using System;
#endregion

namespace C1.DataEngine
{
	/// <summary>
	/// BaseIndex class is a base index class.
	/// It contains Values, Oids and Groups columns to store 
	/// different types of index.
	/// </summary>
	internal class BaseIndex
		: IIndex
	{
		internal Metadata.Column _values;
		internal Metadata.Column _oids;
		internal Metadata.Column _groups;
		internal Grouping _grouping;

		internal string _name = "";

		public BaseIndex()
		{
		}

		public BaseIndex(string name, Metadata.Column values, Metadata.Column oids, Metadata.Column groups)
		{
			_name = name;
			_values = values;
			_oids = oids;
			_groups = groups;

			if (_groups == null)
			{
				// When no grouping column is passed, a grouping already registered under this
				// index name is reused if one exists.
				_groups = Metadata.Find("Grouping", new string[] { name }, false);
			}

			// Registers the values and oids under this index name so that later lookups by name
			// find them. The values column must not be null, because its Info is read.
			Metadata.Add(_values, "IndexValues", new string[] { name }, "", _values.Info.Source);
			Metadata.Add(_oids, "IndexOids", new string[] { name }, "", "");
		}

		/// <summary>
		/// Get whether this index is readonly index.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Name
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Get values column.
		/// </summary>
		public Metadata.Column Values
		{
			get
			{
				return _values;
			}
		}

		/// <summary>
		/// Get Oids column.
		/// </summary>
		public Metadata.Column Oids
		{
			get
			{
				return _oids;
			}
		}

		/// <summary>
		/// Get count of index values.
		/// </summary>
		public long Count
		{
			get
			{
				return _values == null ? 0 : _values.Count;
			}
		}

		/// <summary>
		/// Get index columns count.
		/// </summary>
		public int ColumnsCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Grouping column.
		/// </summary>
		public Metadata.Column Groups
		{
			get
			{
				return _groups;
			}
		}

		/// <summary>
		/// Load the index
		/// </summary>
		internal virtual void Load()
		{

		}

		/// <summary>
		/// Create the index.
		/// </summary>
		public virtual void Exec()
		{
		}

		/// <summary>
		/// Create the index, and limit the resulting size to the given count.
		/// </summary>
		public virtual void Exec(long count)
		{
		}

		/// <summary>
		/// Get a Column which is the projection of col.
		/// if a proper projection can be found in the default Metadata, the
		/// resulting column is returned directly.
		/// </summary>
		public Metadata.Column GetProjection(Metadata.Column col, string name = null, object nullValue = null)
		{
			Metadata.Column pref = Values == null ? null : Find.Projection(Values.FullName, col);
			// A stored projection is reused only when it covers every row of col; a shorter one is
			// rebuilt.
			if (pref == null || pref.Count < col.Count)
			{
				Projection p = new Projection(this, col, name, false);
				// String columns with no given null value use -1L as their null marker.
				if (nullValue == null && col.DisplayType == typeof(string))
					nullValue = -1L;
				p.NullValue = nullValue;
				pref = p.Exec(null, null);
			}
			return pref;
		}

		/// <summary>
		/// Create the grouping column, based on the values of the index.
		/// </summary>
		public void CreateGrouping()
		{
			if (_grouping == null)
			{
				_grouping = new Grouping(this, false);
			}
			// Exec runs on every call, even when the Grouping object is reused, so the groups
			// always reflect the current values.
			_grouping.Exec(null, null);
			// Groups only refers to the new column after Exec has run.
			_groups = _grouping.Groups;
		}

		/// <summary>
		/// Close the indexes' values, oids and grouping columns.
		/// </summary>
		public virtual void Close()
		{
			if (Values != null)
			{
				Values.Close(true);
			}
			if (Oids != null)
			{
				Oids.Close(true);
			}
			if (Groups != null)
			{
				Groups.Close(true);
			}
		}

		/// <summary>
		/// open the indexes' values, oids and grouping columns.
		/// </summary>
		public virtual void Open()
		{
			if (Values != null)
			{
				Values.Open();
			}
			if (Oids != null)
			{
				Oids.Open();
			}
			if (Groups != null)
			{
				Groups.Open();
			}
		}

		/// <summary>
		/// reload the persistented index info.
		/// </summary>
		public static IIndex Deserialize(Metadata.ColumnInfo info)
		{
			IIndex index = null;
			// A single operation column means the index belongs to that column. Otherwise the
			// first entry is skipped, and the remaining entries name the columns of a MultiColumn
			// whose index is returned.
			if (info.OperationColumns.Length == 1)
			{
				Metadata.Column col = Metadata.FindByFullname(info.OperationColumns[0]);
				// FindByFullname is assumed to resolve; a missing column would fail here on null.
				index = col.Index;
			}
			else
			{
				Metadata.Column[] cols = new Metadata.Column[info.OperationColumns.Length - 1];
				for (int i = 0; i < cols.Length; i++)
				{
					cols[i] = Metadata.FindByFullname(info.OperationColumns[i + 1]);
				}
				MultiColumn mcol = new MultiColumn(cols);
				index = mcol.Index;
			}
			return index;
		}
	}
}
