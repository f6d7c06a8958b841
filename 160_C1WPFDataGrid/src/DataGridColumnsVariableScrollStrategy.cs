/*
 * Keeps a table of column widths in display order for horizontal scrolling. Frozen or collapsed
 * columns count as zero; every other column uses its rendered width, or a default when it has
 * none. Structural column events (add, remove, reorder, visibility, width, frozen count, load)
 * drop the whole table through DestroyTable. A rendered-width change instead patches one entry in
 * place and raises a change notification.
 */
#region Using directives

using System;
using System.Windows;

#endregion

namespace C1.WPF.DataGrid
{
  internal class DataGridColumnsVariableScrollStrategy : DataGridVariableScrollStrategy
  {
    /// <summary>
    /// Fallback width for a column that has no view column or no render width yet.
    /// </summary>
    public const double DefaultColumnWidth = 50;

    public DataGridColumnsVariableScrollStrategy(DataGridView view)
    {
      View = view;
      view.ColumnActualWidthChanged += (s, e) =>
        {
          int displayIndex = e.Column.DisplayIndex;
          var viewColumn = e.Column.ViewColumn;
          // The index check skips columns whose display index falls outside the current table,
          // such as one not yet counted.
          if (displayIndex >= 0 && displayIndex < Table.Count)
          {
            // Frozen and collapsed columns stay at zero here, the same as in BuildTable, so the
            // width sums agree after a partial update.
            Table.Update(displayIndex, e.Column.IsFrozen || e.Column.Visibility == Visibility.Collapsed ? 0 : (double)viewColumn.RenderWidth);
          }
          // Raised even when the index check skipped the update.
          RaiseOnChanged();
        };
      View.Model.Columns.AfterAddColumn += (s, e) => DestroyTable();
      View.Model.Columns.AfterRemoveColumn += (s, e) => DestroyTable();
      View.Model.ColumnsLoaded += (s, e) => DestroyTable();
      View.Model.Columns.ColumnVisibilityChanged += (s, e) => DestroyTable();
      View.Model.ColumnsLoaded += (s, e) => DestroyTable();
      View.Model.Columns.ColumnReordered += (s, e) => DestroyTable();
      View.Model.ColumnWidthChanged += (s, e) => DestroyTable();
      View.DataGrid.FrozenColumnCountChanged += (s, e) => DestroyTable();
    }

    protected override AggregatingTable<double, DoubleSumAggregator> BuildTable()
    {
      var columns = View.Model.Columns.OrderedColumns;
      var widths = new double[columns.Length];
      for (int i = 0; i < View.Model.Columns.OrderedColumns.Length; i++)
      {
        // Example: three columns where the first is frozen, the second has rendered at 120 and the
        // third has not rendered give widths {0, 120, 50}.
        var columnWidth = DefaultColumnWidth;
        var column = columns[i];
        if (column.IsFrozen || column.Visibility == Visibility.Collapsed)
        {
          columnWidth = 0;
        }
        else
        {
          var width = column.GetWidth();
          var viewColumn = column.GetViewColumn(width.IsAbsolute);
          if (viewColumn != null)
          {
            if (viewColumn.HasRenderWidth)
            {
              columnWidth = viewColumn.RenderWidth;
            }
          }
        }
        widths[i] = columnWidth;
      }
      return new AggregatingTable<double, DoubleSumAggregator>(widths);
    }

    public DataGridView View { get; set; }
  }
}
