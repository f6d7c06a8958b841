/*
 * Extends a base query with a join: the base columns come first, followed by columns of an inner
 * query matched on linked key columns. Execute runs the base query, then ExecuteLink. ExecuteLink
 * reuses a "Join" result already stored in Meta under the same key columns and properties, or
 * computes one with Join.OuterJoin and registers it. It then rebuilds the column list from copies
 * of the base columns and projections of the inner columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
  internal class JoinQueryImpl : BaseQueryImpl
  {
    public JoinQueryImpl(TableImpl table) : base(table)
    {

    }

    public JoinQueryImpl(BaseQueryImpl previous) : base(previous)
    {

    }

    public JoinQueryImpl(TableImpl table, string name)
      : base(table, name)
    {

    }

    public JoinQueryImpl(BaseQueryImpl previous, string name)
      : base(previous, name)
    {

    }

    /// <summary>
    /// Executes the operation and returns the columns.
    /// </summary>
    public override ColumnImpl[] Execute()
    {
      // ExecuteLink reads and replaces _columns, so the base result must be stored here before the
      // link runs.
      _columns = new List<ColumnImpl>(base.Execute());
      
      ExecuteLink();

      // Saving after ExecuteLink persists the join and virtual-column entries that it added to
      // Meta.
      if (Meta.Autosave)
        Meta.Save();

      return _columns.ToArray();
    }

    /// <summary>
    /// Gets or sets the link specifying the outer and the inner query, as well as the inner columns to take into account.
    /// </summary>
    public JoinLink Link
    {
      get { return _link; }
      set { _link = value; }
    }

    private void ExecuteLink()
    {
      // Without a link, Execute returns the base query's columns unchanged.
      if (_link == null)
        return;

      ColumnImpl innerOids = null;
      // The inner query is executed here so that its full column list can be projected through the
      // join result below.
      List<ColumnImpl> transformedInnerColumns = new List<ColumnImpl>(_link.InnerQuery.Execute());

      // Both branches index InnerColumns with positions taken from OuterColumns, so InnerColumns
      // needs at least as many entries.
      if (_link.OuterColumns.Length == 1)
      {
        // One-column
        ColumnImpl columnOuter = Meta.Find(_link.OuterColumns[0], Previous, true);
        ColumnImpl columnInner = Meta.Find(_link.InnerColumns[0], _link.InnerQuery, true);

        int indexType = columnOuter.Index;

        MultiColumn multiOuter = new MultiColumn(new ColumnImpl[] { columnOuter });
        MultiColumn multiInner = new MultiColumn(new ColumnImpl[] { columnInner });

        // A non-null result means a join with the same columns and properties is already
        // registered, so computing it again is skipped.
        innerOids = PrepareOperation(multiOuter, multiInner);

        if (innerOids == null)
        {
          innerOids = Join.OuterJoin(columnOuter, columnInner, ColumnImpl.GenerateName(Name));
          AddMetadataInfo(innerOids, multiOuter, multiInner);
        }
      }
      else
      {
        // More-columns
        ColumnImpl[] columnOuter = new ColumnImpl[_link.OuterColumns.Length];
        ColumnImpl[] columnInner = new ColumnImpl[_link.OuterColumns.Length];

        for (int i = 0; i < _link.OuterColumns.Length; i++)
        {
          columnOuter[i] = Meta.Find(_link.OuterColumns[i], Previous, true);
          columnInner[i] = Meta.Find(_link.InnerColumns[i], _link.InnerQuery, true);
        }

        MultiColumn multiOuter = new MultiColumn(columnOuter);

        int indexType = multiOuter.Index;

        MultiColumn multiInner = new MultiColumn(columnInner);

        innerOids = PrepareOperation(multiOuter, multiInner);

        if (innerOids == null)
        {
          innerOids = Join.OuterJoin(multiOuter, multiInner, ColumnImpl.GenerateName(Name));
          AddMetadataInfo(innerOids, multiOuter, multiInner);
        }
      }

      List<ColumnImpl> newColumns = new List<ColumnImpl>();

      // Each base column is kept and also registered in Meta as a "VirtualCopy" under this query's
      // name.
      foreach (ColumnImpl column in _columns)
      {
        newColumns.Add(column);
        Meta.AddVirtual(column.Name, Name, column.Filename, "VirtualCopy", new string[] { column.FullName }, null, column.DisplayType.FullName, column.Info.Source);
      }

      // Each inner column is read through innerOids. The helper column gets innerOids' name plus
      // "_v" and innerOids' count. The projection is named by GetInnerResultColumnName and
      // qualified with this query's name.
      foreach (ColumnImpl ci in transformedInnerColumns)
      {
        ColumnImpl newColumn = ColumnImpl.Get(ci.Meta, innerOids.Name + "_v", ci.DisplayType, Utils.GetTypeSize(ci.Type), null);
        newColumn.Count = innerOids.Count;
        BaseIndex idx = new BaseIndex(string.Empty, newColumn, innerOids);
        ColumnId cid = new ColumnId(GetInnerResultColumnName(ci.Name), _name);
        newColumns.Add(idx.GetProjection(ci, cid.FullName));
      }

      _columns = newColumns;
    }

    private void AddMetadataInfo(ColumnImpl innerOids, MultiColumn multiOuter, MultiColumn multiInner)
    {
      Meta.Add(innerOids, "Join", GetColumns(multiOuter, multiInner), GetProperties(multiOuter, multiInner), string.Empty);
    }

    private ColumnImpl PrepareOperation(MultiColumn multiOuter, MultiColumn multiInner)
    {
      string[] paramCols = GetColumns(multiOuter, multiInner);
      string paramProps = GetProperties(multiOuter, multiInner);

      return Meta.Find("Join", paramCols, paramProps);
    }

    /// <summary>
    /// Outer names come before inner names. This order is part of the lookup key in
    /// PrepareOperation, so it must match the order used in AddMetadataInfo.
    /// </summary>
    private static string[] GetColumns(MultiColumn multiOuter, MultiColumn multiInner)
    {
      ColumnImpl[] columns = new ColumnImpl[multiOuter.Columns.Length + multiInner.Columns.Length];
      multiOuter.Columns.CopyTo(columns, 0);
      multiInner.Columns.CopyTo(columns, multiOuter.Columns.Length);
      return Utils.GetColumnNames(new MultiColumn(columns));
    }

    /// <summary>
    /// Each side is described as a range from 0 to that side's count, named after the side, so the
    /// stored key changes when either row count changes.
    /// </summary>
    private static string GetProperties(MultiColumn multiOuter, MultiColumn multiInner)
    {
      Range rangeOuter = new Range(0, multiOuter.Count);
      rangeOuter.Name = multiOuter.Name;
      Range rangeInner = new Range(0, multiInner.Count);
      rangeInner.Name = multiInner.Name;
      return string.Format("{0}, {1}", rangeOuter.ToString(), rangeInner.ToString());
    }

    /// <summary>
    /// With InnerAliases {"Price": "P2"}, "Price" becomes "P2". A missing key, a null map or a null
    /// alias keeps "Price".
    /// </summary>
    private string GetInnerResultColumnName(string key)
    {
      if (_link.InnerAliases == null)
        return key;
      if (!_link.InnerAliases.ContainsKey(key))
        return key;
      return _link.InnerAliases[key] ?? key;
    }
  }
}
