/*
 * Holds row trackers and finds one by table reference with a linear search, returning the first
 * match, or null when no tracker uses that table.
 */
using System.Data;

internal class TableRowTrackerCollection: System.Collections.ObjectModel.Collection<TableRowTracker>
{
  public TableRowTrackerCollection()
  {
  }

  public TableRowTracker GetByTable(DataTable table)
  {
    foreach (TableRowTracker tracker in (System.Collections.ObjectModel.Collection<TableRowTracker>)this)
    {
      if (tracker.GetTable() == table)
        return tracker;
    }
    return (TableRowTracker) null;
  }
}
