/*
 * Fills columns from top to bottom. Each row joins the current column while its height and the
 * available width allow. Otherwise a new column starts to the right if the width permits; if not,
 * layout stops and is marked as not fitting. With more than one column, JustifyRows then evens
 * them out by moving rows from earlier columns into the last. With EquallySpacedItems, every
 * column shares the same sub-column widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal class MapLegendTallTableLayout : MapLegendTableLayout
  {
    public MapLegendTallTableLayout(MapLegend legend, IEnumerable<MapLegendRow> legendRows)
      : base(legend, legendRows)
    {
    }

    protected override TableLayoutInfo DoLayout(IMapDevice device, Size constraints)
    {
      Size leftSpace = new Size(constraints.Width, constraints.Height);
      bool isFit = true;
      List<ColumnInfo> columns = new List<ColumnInfo>() { new ColumnInfo() };
      ColumnInfo column = columns[0];
      // Holds each row's tallest cell height by row index, and is passed to JustifyRows as its row
      // heights.
      double[] colWidths = new double[Rows.Count];
      int cnt = 0;

      foreach (MapLegendRow row in Rows)
      {
        if (column.SubColumns == null)
          column.SubColumns = new double[row.Cells.Count];

        Size[] sizes = row.Cells.Select(cell => cell.Measure(device, Unconstrained)).ToArray();
        double maxHeight = sizes.Max(size => size.Height);
        colWidths[cnt++] = maxHeight;
        // Widest width per position in the current column, including this row.
        double[] actualColumns = sizes.Select((size, i) => Math.Max(size.Width, column.SubColumns[i])).ToArray();

        double minColWidth = actualColumns.Sum();
        double startLeftSpaceWidth = leftSpace.Width;
        if (Legend.EquallySpacedItems)
        {
          // With equal spacing, widening the current column widens every other column by the same
          // amount. For example, with 3 columns, a width growing from 50 to 60 also costs 20 for
          // the other two.
          startLeftSpaceWidth -= (minColWidth - column.Width) * (columns.Count - 1);
        }

        if ((column.Height + maxHeight <= constraints.Height) && (minColWidth <= startLeftSpaceWidth))
        {
          column.NumberOfRows++;
          column.Height += maxHeight;
          if (Legend.EquallySpacedItems)
          {
            UpdateAllColumnsEqualWidths(columns, minColWidth, actualColumns);
            leftSpace.Width = startLeftSpaceWidth;
          }
          else
          {         
            column.Width = minColWidth;
            column.SubColumns = actualColumns;
          }
        }
        else if (column.NumberOfRows > 0)
        {
          // Width needed to open a new column: two columns at the new width when equally spaced,
          // or the current column plus this row otherwise.
          double minWidthWithNewColumn = Legend.EquallySpacedItems ? minColWidth * 2 : column.Width + minColWidth;
          if (!Legend.EquallySpacedItems)
          {
            // Without equal spacing, the new column's sub-columns start from this row alone.
            actualColumns = sizes.Select(size => size.Width).ToArray();
            minColWidth = actualColumns.Sum();
          }

          if (startLeftSpaceWidth >= minWidthWithNewColumn)
          {
            if (Legend.EquallySpacedItems)
            {
              UpdateAllColumnsEqualWidths(columns, minColWidth, actualColumns);
              leftSpace.Width = startLeftSpaceWidth;
            }
            // Charges the finished column's width and height against the spare space before the
            // new column opens.
            leftSpace = UpdateLeftSpace(leftSpace, constraints, column.Width, column.Height);
            column = new ColumnInfo() { NumberOfRows = 1, Width = minColWidth, Height = maxHeight, SubColumns = actualColumns };
            columns.Add(column);
          }
          else
          {
            isFit = false;
            break;
          }
        }
        else
        {
          // Even the first row does not fit in an empty column. All columns are dropped and the
          // loop stops.
          isFit = false;
          columns.Clear();
          break;
        }
      }

      // Charges the last, still open column.
      leftSpace = UpdateLeftSpace(leftSpace, constraints, column.Width, column.Height);

      if (columns.Count > 1)
      {
        leftSpace = JustifyRows(columns, colWidths, leftSpace, constraints);
      }

      return new TableLayoutInfo() { Columns = columns, LeftSpace = new Size(Math.Abs(leftSpace.Width), Math.Abs(leftSpace.Height)), IsFit = isFit };
    }

    /// <summary>
    /// Repeatedly checks whether moving rows into the last column keeps it no taller than the
    /// tallest earlier column. Each pass gives every earlier column its rows minus one and totals
    /// the rows left over. For example, with columns of 4 and 1 rows, all 10 high, 10 + 10 ≤ 30
    /// gives 3 and 2 rows. The next pass has 10 + 10 &gt; 20, so it stops.
    /// </summary>
    private Size JustifyRows(List<ColumnInfo> columns, double[] itemHeights, Size leftSpace, Size constraints)
    {
      ColumnInfo lastCol = columns.Last();

      bool change;
      int groupRowsCount;
      double[] groupRowsHeights;
      do
      {
        groupRowsCount = columns.Take(columns.Count - 1).Sum(col => col.NumberOfRows);
        double lastColRows = 0.0;
        groupRowsHeights = new double[columns.Count - 1];
        int cnt = 0;
        int currN = 0;
        // Rows are dealt to the earlier columns in order, each taking all but one of its rows. The
        // surplus at the end of the group is what would move to the last column.
        foreach (double height in Rows.Take(groupRowsCount).Select((item, i) => itemHeights[i]))
        {
          if (cnt < columns.Count - 1)
          {
            groupRowsHeights[cnt] += height;
            currN++;
            if (currN >= columns[cnt].NumberOfRows - 1)
            {
              currN = 0;
              cnt++;
            }
          }
          else
          {
            lastColRows += height;
          }
        }
        double maxHeightsSum = groupRowsHeights.Max();
        // A change makes each earlier column give up one row, which the last column gains.
        // UpdateColumns then recomputes all sizes and the spare space.
        change = lastColRows > 0 && (lastCol.Height + lastColRows <= maxHeightsSum);
        if (change)
        {
          for (int i = 0; i < columns.Count - 1; i++)
          {
            columns[i].NumberOfRows--;
          }
          lastCol.NumberOfRows += columns.Count - 1;
          leftSpace = UpdateColumns(columns, constraints);
        }
      } while (change);

      return leftSpace;
    }
  }
}
