/*
 * Holds the index for a multi-column: the indexed values as a MultiColumn, an oid column giving
 * each value's row position in the indexed column, and an optional grouping column. When a source
 * column is given, the constructor registers the value and oid columns in metadata under the
 * source columns' names, so later lookups by those names find this index. CreateGrouping builds a
 * grouping once, runs it on every call and then takes its groups as this index's groups.
 * GetProjection reuses a projection stored in metadata unless that projection is shorter than the
 * column it projects. No lock is taken in any member here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
  /// <summary>
  /// The base class for indexes and groupings for multi-column conditions.
  /// </summary>
  internal partial class BaseIndex2 : IIndex, ICancelable
  {
    protected bool _cancelled;
    internal MultiColumn _values;
    internal MultiColumn _currentValues;
    internal ColumnImpl _oids;
    internal ColumnImpl _groups;
    internal string _name = "";

    /// <summary>
    /// Known subindexes constructor.
    /// </summary>
    public BaseIndex2()
    {
    }

    /// <summary>
    /// Index used for filtering.
    /// </summary>        
    /// <param name="values">Indexed values.</param>
    /// <param name="oids">Oid positions in indexed column for each indexed value.</param>
    public BaseIndex2(MultiColumn column, MultiColumn values, ColumnImpl oids, ColumnImpl groups)
    {
      // With no source column the index is left unnamed and nothing is registered in metadata.
      _name = column != null ? column.FullName : "";
      _values = values;
      _oids = oids;
      _groups = groups;

      // Starts as the very same object as the indexed values.
      _currentValues = values;

      if (column != null)
      {
        var columnNames = Utils.GetColumnNames(column); //uniquened

        //for multiindex chassis can be selected
        if (values != null && values.Columns.Length != 0 && _groups == null)
          _groups = values.Meta.Find("Grouping", columnNames, false);

        //register values: it is harder to register them, as we need to count chassis
        if (_values.Columns.Length > 1)
        {
          // Each value column is registered under a key of its own full name followed by all the
          // source names, so for sources a and b the first value column's key is its full name,
          // then a, then b.
          for (int ii = 0; ii < columnNames.Length; ii++)
          {
            var mcn = new string[columnNames.Length + 1];
            mcn[0] = _values.Columns[ii].FullName;
            columnNames.CopyTo(mcn, 1);
            _values.Meta.Add(_values.Columns[ii], "IndexValues", mcn, "", column.Columns[ii].Info.Source);
          }
        }
        else
          _values.Meta.Add(_values.Columns[0], "IndexValues", columnNames, "", column.Columns[0].Info.Source);

        //register oids
        _oids.Meta.Add(_oids, "IndexOids", columnNames, "", "");
      }
    }

    public bool ReadOnly { get { return true; } }
    public string Name { get { return _name; } }
    public MultiColumn Values { get { return _values; } }
    public MultiColumn CurrentValues { get { return _currentValues; } }

    public ColumnImpl Oids { get { return _oids; } }

    public long Count { get { return _values == null ? 0 : _values.Count; } }

    /// <summary>
    /// Zero without values, otherwise the number of value columns.
    /// </summary>
    public int ColumnsCount { get { return _values == null ? 0 : _values.Columns.Length; } }

    public ColumnImpl Groups { get { return _groups; } }

    internal virtual void Load() { }

    public virtual void Exec() { }
    public virtual void Exec(long count) { }

    public void CreateGrouping()
    {
      if (_grouping == null)
        _grouping = new Grouping(this);
      _grouping.Exec();

      // Replaces any grouping found in the constructor, so Groups reflects the last grouping run.
      _groups = ((Grouping)_grouping).Groups;
    }

    public void Close()
    {
      if (Values != null)
        Values.Close();
      if (Oids != null)
        Oids.Close();
      if (Groups != null)
        Groups.Close();
    }

    public void Open()
    {
      if (Values != null)
        Values.Open();
      if (Oids != null)
        Oids.Open();
      if (Groups != null)
        Groups.Open();
    }

    public ColumnImpl GetProjection(ColumnImpl col, string name = null)
    {
      // Keyed by the names of all value columns, not by a single full name.
      var proj = Values != null ? Values.Meta.FindProjection(Utils.GetColumnNames(Values), col) : null;

      // A projection shorter than the column is stale, because rows were added after it was built.
      if (proj == null || proj.Count < col.Count)
      {
        proj = new Projection(this, col, name).Exec();
      }
      return proj;
    }

    public void Cancel()
    {
      _cancelled = true;
    }
  }
}
