using System;
using System.Linq;

namespace C1.DataEngine
{
  /// <summary>
  /// The base class for indexes and groupings.
  /// </summary>
  internal partial class BaseIndex : IIndex, ICancelable
  {
    protected bool _cancelled;
    internal ColumnImpl _values;
    internal ColumnImpl _oids;
    internal string _name = "";

    /// <summary>
    /// Known subindexes constructor.
    /// </summary>
#if REPEATED_MEMBER
    public BaseIndex() { }
#endif

    /// <summary>
    /// Index used for filtering.
    /// </summary>        
    /// <param name="name">Name.</param>
    /// <param name="values">Indexed values.</param>
    /// <param name="oids">Oid positions in indexed column for each indexed value.</param>
#if REPEATED_MEMBER
    public BaseIndex(string name, ColumnImpl values, ColumnImpl oids)
    {
      _name = name;
      _values = values;
      _oids = oids;
      // Registers the values column under the index name so later lookups by that name find this
      // index.
      values.Meta.Add(_values, "IndexValues", new string[] { name }, "", _values.Info.Source);
      oids.Meta.Add(_oids, "IndexOids", new string[] { name }, "", "");
    }
#endif

#if REPEATED_MEMBER
    public bool ReadOnly { get { return true; } }
#endif

#if REPEATED_MEMBER
    public string Name { get { return _name; } }
#endif

#if REPEATED_MEMBER
    public ColumnImpl Values { get { return _values; } }
#endif

#if REPEATED_MEMBER
    public ColumnImpl Oids { get { return _oids; } }
#endif

#if REPEATED_MEMBER
    public long Count { get { return _values == null ? 0 : _values.Count; } }
#endif

#if REPEATED_MEMBER
    public int ColumnsCount { get { return 1; } }
#endif

#if REPEATED_MEMBER
    public virtual ColumnImpl Groups
    {
      get
      {
        // With values present, the grouping is looked up by the values column's full name; with
        // only oids, by the index name.
        if (_values != null)
          return _values.Meta.Find("Grouping", new string[] { _values.FullName }, false);
        else if (_oids != null)
          return _oids.Meta.Find("Grouping", new string[] { _name }, false);
        else return null;
      }
    }
#endif

#if REPEATED_MEMBER
    internal virtual void Load() { }
#endif

#if REPEATED_MEMBER
    public virtual void Exec() { }
#endif

#if REPEATED_MEMBER
    public virtual void Exec(long count) { }
#endif

    /// <summary>
    /// Get existing or create dedicated projection execution.
    /// </summary>
#if REPEATED_MEMBER
    public ColumnImpl GetProjection(ColumnImpl col, string name = null)
    {
      // Locked so concurrent callers reuse one projection instead of each building its own.
      lock (this)
      {
        var proj = Values != null ? Values.Meta.FindProjection(Values.FullName, col) : null;

        // A projection shorter than the column is stale because rows were added after it was
        // built, so a new one is executed.
        if (proj == null || proj.Count < col.Count)
        {
          proj = new Projection(this, col, name).Exec();
        }
        return proj;
      }
    }
#endif

    /// <summary>
    /// Creates projection with groups indices.
    /// Call to ensure grouping will be remain single when asynchronous calculation is executed.
    /// </summary>
#if REPEATED_MEMBER
    public void CreateGrouping()
    {
      lock (this)
      {
        // Created once and reused, so repeated calls run Exec again on the same grouping object.
        if (_grouping == null)
          _grouping = new Grouping(this);
        _grouping.Exec();
      }
    }
#endif

    /// <summary>
    /// Closes underlying columns.
    /// </summary>
#if REPEATED_MEMBER
    public virtual void Close()
    {
      lock(this)
      {
        if(Values != null)
          Values.Close();
        if(Oids != null)
          Oids.Close();
        // Groups is evaluated again through a metadata lookup on each access, not cached.
        if(Groups != null)
          Groups.Close();
      }
    }
#endif

    /// <summary>
    /// Opens underlying columns.
    /// </summary>
#if REPEATED_MEMBER
    public virtual void Open()
    {
      lock (this)
      {
        if (Values != null)
          Values.Open();
        if(Oids != null)
          Oids.Open();
        if(Groups != null)
          Groups.Open();
      }
    }
#endif

#if REPEATED_MEMBER
    public static IIndex Deserialize(Metadata.ColumnInfo info)
    {
      IIndex i = null;

      // One operation column names a single column whose index is used; otherwise entry 0 is
      // skipped and the remaining names form a multi-column.
      if (info.OperationColumns.Length == 1)
      {
        i = info.Meta.FindByFullname(info.OperationColumns[0]).Index;
      }
      else
      {
        var cols = new ColumnImpl[info.OperationColumns.Length - 1];
        for (int ss = 0; ss < cols.Length; ss++)
          cols[ss] = info.Meta.FindByFullname(info.OperationColumns[ss + 1]);
        var col = new MultiColumn(cols);
        i = col.Index;
      }

      return i;
    }
#endif

#if REPEATED_MEMBER
    public void Cancel()
    {
      _cancelled = true;
    }
#endif
  }
}
