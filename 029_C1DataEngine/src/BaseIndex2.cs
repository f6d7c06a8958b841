/*
 * Keeps the stored parts of an index over a multi-column key: the value columns, the oid column
 * and an optional grouping column. It records them in the key columns' metadata so they can be
 * found again by key name. The constructor registers value columns under "IndexValues" and oids
 * under "IndexOids". Open and Close pass through to each non-null part, and derived classes supply
 * Load and Exec.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

namespace C1.DataEngine
{
	internal partial class BaseIndex2 : IIndex
	{
		internal MultiColumn _values;
		/// <summary>
		/// Starts equal to _values; Index2 narrows it to the columns finished so far while it
		/// builds an index.
		/// </summary>
		internal MultiColumn _currentValues;
		internal ColumnImpl _oids;
		internal ColumnImpl _groups;
		internal string _name = "";

		public BaseIndex2()
		{}

		public BaseIndex2(MultiColumn column, MultiColumn values, ColumnImpl oids, ColumnImpl groups)
		{
			_name = (column != null) ? column.FullName : "";

			_values = values;
			_oids = oids;
			_groups = groups;
			_currentValues = values;

			if (column != null)
			{
				string[] colNames = Utils.GetColumnNames(column);

				if (values != null && values.Columns.Length > 0 && _groups == null)
				{
					// Reuses a grouping already recorded in metadata for these column names when
					// none was passed in.
					_groups = values.Meta.Find("Grouping", colNames, false);
				}

				if (_values.Columns.Length > 1)
				{
					// With several value columns, each is registered under a key that starts with
					// its own full name followed by all source column names. For example, value
					// column A of key (X,Y) gets (A,X,Y). A single column is keyed by the source
					// names alone. Index2.Load looks them up with the same scheme.
					for (int i = 0; i < colNames.Length; i++)
					{
						string[] newColNames = new string[colNames.Length + 1];
						newColNames[0] = _values.Columns[i].FullName;
						colNames.CopyTo(newColNames, 1);
						_values.Meta.Add(_values.Columns[i], "IndexValues", newColNames, "", column.Columns[i].Info.Source);
					}
				}
				else
				{
					_values.Meta.Add(_values.Columns[0], "IndexValues", colNames, "", column.Columns[0].Info.Source);
				}

				_oids.Meta.Add(_oids, "IndexOids", colNames, "", "");
			}
		}

		public bool ReadOnly
		{
			get
			{
				return true;
			}
		}
		public string Name
		{
			get
			{
				return _name;
			}
		}
		public MultiColumn Values
		{
			get
			{
				return _values;
			}
		}
		public MultiColumn CurrentValues
		{
			get
			{
				return _currentValues;
			}
		}
		public ColumnImpl Oids
		{
			get
			{
				return _oids;
			}
		}
		public long Count
		{
			get
			{
				return _values != null ? _values.Count : 0;
			}
		}
		public int ColumnsCount
		{
			get
			{
				return _values != null ? _values.Columns.Length : 0;
			}
		}
		public ColumnImpl Groups
		{
			get
			{
				return _groups;
			}
		}

		internal virtual void Load()
		{
		}
		public virtual void Exec()
		{
		}
		public virtual void Exec(long count)
		{
		}

		public void CreateGrouping()
		{
			// The Grouping object is created once and reused; each call reruns it and replaces
			// _groups with its result.
			if (_grouping == null) _grouping = new Grouping(this);
			_grouping.Exec(null, null);
			_groups = _grouping.Groups;
		}

		public void Close()
		{
			if (Values != null) Values.Close();
			if (Oids != null) Oids.Close();
			if (Groups != null) Groups.Close();
		}

		public void Open()
		{
			if (Values != null) Values.Open();
			if (Oids != null) Oids.Open();
			if (Groups != null) Groups.Open();
		}

		public ColumnImpl GetProjection(ColumnImpl col, string name = null)
		{
			// An existing projection of col over these value columns is reused only if it covers
			// at least col.Count rows; otherwise a new Projection is run.
			ColumnImpl proj = Values != null ? Find.Projection(Utils.GetColumnNames(Values), col) : null;
			if (proj == null || proj.Count < col.Count)
			{
				Projection p = new Projection(this, col, name);
				proj = p.Exec(null, null);
			}
			return proj;
		}

	}
}
