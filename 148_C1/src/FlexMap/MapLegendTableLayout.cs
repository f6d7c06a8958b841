/*
 * Base for grid legend layouts that split rows into columns, each divided into sub-columns by cell
 * position. A derived DoLayout decides how many rows each column takes and how wide it is, and
 * returns the unused space. Measure reports the constraints minus that space. Arrange spends the
 * unused space: half the spare width becomes a left margin, and the spare height is spread as gaps
 * between rows. Rows fill the columns in order, and rows beyond the last column are hidden.
 * UpdateColumns and UpdateAllColumnsEqualWidths let derived layouts recompute column sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal abstract class MapLegendTableLayout : IMapLegendLayout
  {
    /// <summary>
    /// Used as the "no limit" size when cells are measured.
    /// </summary>
    protected static readonly Size Unconstrained = new Size(float.MaxValue, float.MaxValue);

    protected MapLegend Legend { get; private set; }
    protected IList<MapLegendRow> Rows { get; private set; }

    protected MapLegendTableLayout(MapLegend legend, IEnumerable<MapLegendRow> legendRows)
    {
      if (legend == null)
        throw new ArgumentNullException("legend");
      if (legendRows == null)
        throw new ArgumentNullException("legendRows");

      Legend = legend;
      // Copied into a list so that UpdateColumns can reach rows by position.
      Rows = new List<MapLegendRow>(legendRows);
    }

    protected abstract TableLayoutInfo DoLayout(IMapDevice device, Size constraints);

    public Size Measure(IMapDevice device, Size constraints, out bool isFit)
    {
      TableLayoutInfo info = DoLayout(device, constraints);
      isFit = info.IsFit;
      Size leftSpace = info.LeftSpace;

      return new Size(constraints.Width - leftSpace.Width, constraints.Height - leftSpace.Height);
    }

    public void Arrange(IMapDevice device, Rect bounds, out bool isFit)
    {
      TableLayoutInfo info = DoLayout(device, new Size(bounds.Width, bounds.Height));
      isFit = info.IsFit;

      // With no columns, nothing is arranged and no row's hidden flag is changed.
      ColumnInfo column = info.Columns.FirstOrDefault();
      if (column == null)
        return;

      Size leftSpace = info.LeftSpace;
      int maxItemsPerColumn = info.Columns.Max(c => c.NumberOfRows);
      // Spare height is split evenly by the tallest column's row count. For example, 30 spare with
      // at most 3 rows gives a gap of 10, and the first row is shifted down by 5.
      double rowSeparator = maxItemsPerColumn > 0 ? leftSpace.Height / maxItemsPerColumn : 0.0;
      double left = bounds.X + leftSpace.Width / 2;
      double top = bounds.Y + rowSeparator / 2;

      bool isHidden = false;
      int currentColumn = 0;
      int currentRow = 0;
      double startLeft = left;
      double startTop = top;
      foreach (MapLegendRow row in Rows)
      {
        row.IsHidden = isHidden;
        if (isHidden)
        {
          isFit = false;
          continue;
        }

        double x = startLeft;
        double y = startTop;
        double height = row.MeasuredSize.Height;
        double colWidth = 0.0;
        foreach (var item in row.Cells.Select((c, i) => new { Item = c, Index = i }))
        {
          // Sub-column widths come from the current column, indexed by the cell's position in the
          // row.
          double subColWidth = column.SubColumns[item.Index];
          item.Item.Arrange(device, new Rect(x, y, subColWidth, height));
          x += subColWidth;
          colWidth += subColWidth;
        }
        row.Arrange(device, new Rect(startLeft, startTop, colWidth, height));

        currentRow++;
        startTop += height + rowSeparator;
        // A full column moves placement right by its width and back to the top. After the last
        // column, every remaining row is hidden and isFit becomes false.
        if (currentRow >= column.NumberOfRows)
        {
          startLeft += column.Width;
          startTop = top;
          currentRow = 0;
          if (currentColumn + 1 < info.Columns.Count)
          {
            column = info.Columns[++currentColumn];
          }
          else
          {
            isHidden = true;
          }
        }
      }
    }

    /// <summary>
    /// Width shrinks by the column's width, while height keeps the smallest spare height over all
    /// columns. For example, with a height of 100, columns 60 and 80 tall leave 20.
    /// </summary>
    protected static Size UpdateLeftSpace(Size leftSpace, Size constraints, double colWidth, double colHeight)
    {
      return new Size(leftSpace.Width - colWidth, Math.Min(leftSpace.Height, constraints.Height - colHeight));
    }

    /// <summary>
    /// Recomputes sub-column widths and heights from the cells' MeasuredSize, giving rows to
    /// columns in order by each column's NumberOfRows. The row counts must not exceed Rows.Count,
    /// and each SubColumns array must already be long enough for its cells. Returns the spare
    /// space.
    /// </summary>
    protected Size UpdateColumns(List<ColumnInfo> columns, Size constraints)
    {
      Size leftSpace = new Size(constraints.Width, constraints.Height);
      int cnt = 0;
      foreach (ColumnInfo column in columns)
      {
        // Replaced with a zeroed array of the same length so the maximums are rebuilt from
        // scratch.
        column.SubColumns = new double[column.SubColumns.Length];
        column.Height = 0;

        for (int j = 0; j < column.NumberOfRows; j++)
        {
          IList<MapLegendCell> cells = Rows[cnt + j].Cells;
          double[] likeWidths = cells.Select(c => c.MeasuredSize.Width).ToArray();

          for (int i = 0; i < likeWidths.Length; i++)
          {
            column.SubColumns[i] = Math.Max(column.SubColumns[i], likeWidths[i]);
          }

          // DefaultIfEmpty makes a row with no cells add 0 instead of throwing on Max.
          double maxLikeHeight = cells.Select(c => c.MeasuredSize.Height).DefaultIfEmpty().Max();
          column.Height += maxLikeHeight;
        }

        column.Width = column.SubColumns.Sum();
        leftSpace = UpdateLeftSpace(leftSpace, constraints, column.Width, column.Height);
        cnt += column.NumberOfRows;
      }

      // With equal spacing, the first column's array becomes the maximum per position across all
      // columns and is copied into the others. The spare width is then the constraint width minus
      // that shared width times the column count.
      if (Legend.EquallySpacedItems && columns.Count > 0)
      {
        double[] subCols = columns.First().SubColumns;
        for (int i = 0; i < subCols.Length; i++)
        {
          subCols[i] = columns.Max(col => col.SubColumns[i]);
        }
        double subColumnsSum = subCols.Sum();
        foreach (ColumnInfo column in columns)
        {
          if (subCols != column.SubColumns)
            Array.Copy(subCols, column.SubColumns, subCols.Length);
          column.Width = subColumnsSum;
        }
        leftSpace.Width = constraints.Width - subColumnsSum * columns.Count;
      }

      return leftSpace;
    }

    /// <summary>
    /// Gives every column the same width and copies the sub-column widths into each column's own
    /// array. The copy is skipped when the column already holds that array.
    /// </summary>
    protected static void UpdateAllColumnsEqualWidths(IEnumerable<ColumnInfo> columns, double newWidth, double[] subColumns)
    {
      foreach (ColumnInfo column in columns)
      {
        column.Width = newWidth;
        if (subColumns != column.SubColumns)
          Array.Copy(subColumns, column.SubColumns, subColumns.Length);
      }
    }

    /// <summary>
    /// Result of DoLayout: the chosen columns, the space they leave unused, and whether all rows
    /// fit.
    /// </summary>
    protected class TableLayoutInfo
    {
      public Size LeftSpace { get; set; }
      public List<ColumnInfo> Columns { get; set; }
      public bool IsFit { get; set; }
    }

    /// <summary>
    /// One legend column: how many consecutive rows it holds, its size, and the width of each cell
    /// position.
    /// </summary>
    protected class ColumnInfo
    {
      public int NumberOfRows { get; set; }
      public double Width { get; set; }
      public double Height { get; set; }
      public double[] SubColumns { get; set; }
    }
  }
}
