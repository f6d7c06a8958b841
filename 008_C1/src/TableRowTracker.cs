/*
 * Maps each row of one extended table to the complete view row sets that use it, and relays the
 * table's row, clear and column events to a view controller. The constructor registers the tracker
 * as the source's row listener, and only an explicit Dispose removes it. A row's entry is a single
 * row set or, once several row sets share the row, a NodeMap. AddNodeToRows, RemoveNodeFromRows
 * and GetNodesForRow each handle both shapes. The Set methods pass their flag unchanged to the
 * source's setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

internal class TableRowTracker: IRowChangeListener, IDisposable
{
  private readonly ViewController controller;
  private readonly ITableExtender source;
  private bool disposed;
  /// <summary>
  /// Keyed by DataRow reference; each value is either one ViewRowSet or a NodeMap holding several.
  /// </summary>
  private readonly Hashtable rowNodes = new Hashtable();

  public TableRowTracker(ViewController dataConnection, ITableExtender dataTableInfo)
  {
    if (dataConnection == (ViewController) null || dataTableInfo == (ITableExtender) null)
      throw new ArgumentNullException();
    this.controller = dataConnection;
    this.source = dataTableInfo;
    this.source.AddRowListener((IRowChangeListener) this);
  }

  ~TableRowTracker()
  {
    this.Dispose(false);
  }

  void IDisposable.Dispose()
  {
    this.Dispose(true);
  }

  /// <summary>
  /// The finalizer path does nothing. The disposed flag is set in finally, so a removal that throws
  /// is still not retried by a later call.
  /// </summary>
  private void Dispose(bool disposing)
  {
    if (this.disposed)
      return;
    if (disposing)
    {
      try
      {
        this.source.RemoveRowListener((IRowChangeListener) this);
      }
      finally
      {
        this.disposed = true;
      }
    }
  }

  internal ITableExtender GetSource()
  {
    return this.source;
  }

  internal DataTable GetTable()
  {
    return this.GetSource().Table;
  }

  internal bool IsAttached
  {
    get
    {
      return this.GetSource().HasChanges;
    }
  }

  /// <summary>
  /// Returns an empty collection for an untracked row, a one-element array for a single row set, or
  /// the NodeMap's live key collection, which changes as row sets are added or removed later.
  /// </summary>
  internal ICollection<ViewRowSet> GetNodesForRow(DataRow row)
  {
    object entry = this.rowNodes[(object) row];
    if (entry == null)
      return (ICollection<ViewRowSet>) new Collection<ViewRowSet>();
    ViewRowSet node = entry as ViewRowSet;
    if (node == null)
      return ((NodeMap) entry).Keys;
    return (ICollection<ViewRowSet>) new ViewRowSet[1]
    {
      node
    };
  }

  void IRowChangeListener.RowChanged(DataRowChangeEventArgs e)
  {
    // The controller's HandleRowChanging closes and processes the change once the row has changed.
    this.DataConnection.HandleRowChanging(e);
  }

  void IRowChangeListener.RowChanging(DataRowChangeEventArgs e)
  {
    // The controller's HandleRowChanged reads the proposed values, so it runs before the change.
    this.DataConnection.HandleRowChanged(e);
  }

  void IRowChangeListener.TableCleared(DataTableClearEventArgs e)
  {
    this.DataConnection.OnTableCleared(e);
  }

  void IRowChangeListener.AvailableColumnsChanged(CollectionChangeEventArgs e)
  {
    this.DataConnection.ForwardTableChange(this.GetTable(), e);
  }

  internal void AddNode(ViewRowSet node)
  {
    this.AddNodeToRows(node, this.GetAmbientDataRows(node));
  }

  internal void AddNodeToRows(ViewRowSet node, ICollection<DataRow> rows)
  {
    // Only complete rows are tracked; any other node is ignored without error.
    if (node == (ViewRowSet) null || node.LoadMode != NodeKind.Complete)
      return;
    // Rows from other tables are ignored. An entry grows from none, to a single row set, to a
    // NodeMap, and Register ignores repeats of a row set already in the map.
    foreach (DataRow row in (IEnumerable<DataRow>) rows)
    {
      if (row != null && row.Table == this.GetTable())
      {
        object entry = this.rowNodes[(object) row];
        if (entry == null)
        {
          this.rowNodes.Add((object) row, (object) node);
        }
        else
        {
          ViewRowSet node1 = entry as ViewRowSet;
          if (node1 != null)
          {
            NodeMap dictionary = new NodeMap();
            dictionary.Register(node1);
            dictionary.Register(node);
            this.rowNodes[(object) row] = (object) dictionary;
          }
          else
          {
            NodeMap dictionary = (NodeMap) entry;
            dictionary.Register(node);
          }
        }
      }
    }
  }

  internal void RemoveNode(ViewRowSet node)
  {
    this.RemoveNodeFromRows(node, this.GetAmbientDataRows(node));
  }

  /// <summary>
  /// Removal does not check LoadMode. A map entry is dropped only when its last row set goes. A map
  /// left with one row set stays a map, which GetNodesForRow still reads correctly.
  /// </summary>
  internal void RemoveNodeFromRows(ViewRowSet node, ICollection<DataRow> rows)
  {
    foreach (DataRow row in (IEnumerable<DataRow>) rows)
    {
      if (row != null && row.Table == this.GetTable())
      {
        object entry = this.rowNodes[(object) row];
        if (entry != null)
        {
          NodeMap dictionary = entry as NodeMap;
          if (dictionary != null)
          {
            if (dictionary.Remove(node) && dictionary.Count == 0)
              this.rowNodes.Remove((object) row);
          }
          else if (entry == (object) node)
            this.rowNodes.Remove((object) row);
        }
      }
    }
  }

  internal void ClearNodes()
  {
    this.rowNodes.Clear();
  }

  internal void SetEditing(bool value)
  {
    this.GetSource().SetAutoFetch(value);
  }

  internal void SetSuspendEvents(bool value)
  {
    this.GetSource().SetEnabled(value);
  }

  internal void SetEnforceRules(bool value)
  {
    this.GetSource().SetSerializable(value);
  }

  private ViewController DataConnection
  {
    get
    {
      return this.controller;
    }
  }

  /// <summary>
  /// Asks the row set for one row per table index, up to the controller's table count, and keeps
  /// the non-null rows of this table. For example, with three tables where only index 1 maps here,
  /// at most one row results.
  /// </summary>
  private ICollection<DataRow> GetAmbientDataRows(ViewRowSet node)
  {
    Collection<DataRow> collection = new Collection<DataRow>();
    int tableCount = this.DataConnection.GetTableCount();
    for (int index = 0; index < tableCount; ++index)
    {
      DataRow dataRow = node.GetRowAt(index);
      if (dataRow != null && dataRow.Table == this.GetTable())
        collection.Add(dataRow);
    }
    return (ICollection<DataRow>) collection;
  }

  /// <summary>
  /// Register uses the indexer, so a repeated key overwrites instead of throwing as Add would; each
  /// key maps to itself, making the map act as a set.
  /// </summary>
  private class NodeMap : Dictionary<ViewRowSet, ViewRowSet>
  {
    public void Register(ViewRowSet key)
    {
      this[key] = key;
    }
  }
}
