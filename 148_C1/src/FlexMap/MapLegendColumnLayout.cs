/*
 * Stacks legend rows top to bottom, one row per line, and lines their cells up into shared columns
 * whose widths are the widest cell found at each position. Measure sums those column widths for
 * the width and adds row heights until the constraint height runs out, reporting whether every row
 * fit. Arrange measures the cells again, places each cell in its column slot, clips it to the
 * width that is left, and hides every row from the first one taller than the remaining height
 * onward. Both public methods call the private Measure before any row's MeasuredSize is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal sealed class MapLegendColumnLayout : IMapLegendLayout
  {
    private readonly MapLegend _legend;
    private readonly IEnumerable<MapLegendRow> _rows;

    public MapLegendColumnLayout(MapLegend legend, IEnumerable<MapLegendRow> rows)
    {
      _legend = legend;
      _rows = rows;
    }

    private IEnumerable<MapLegendRow> LegendRows
    {
      get { return _rows; }
    }

    /// <summary>
    /// Measures every cell with no limit and keeps the widest width per cell position, e.g. rows
    /// with widths [10,30] and [20,25] give [20,30]. The array is sized from the first row. The
    /// loop stops after the row that drives the remaining height below zero, but that row's cells
    /// are still counted. Returns null when there are no rows.
    /// </summary>
    private double[] Measure(IMapDevice device, Size constraints)
    {
      Size unconstrained = new Size(Double.MaxValue, Double.MaxValue);
      Size leftSpace = constraints;
      double[] colWidths = null;

      foreach (MapLegendRow row in LegendRows)
      {
        if (colWidths == null)
          colWidths = new double[row.Cells.Count];

        double maxHeight = 0.0;

        foreach (var x in row.Cells.Select((c, i) => new { Item = c, Index = i }))
        {
          Size size = x.Item.Measure(device, unconstrained);

          colWidths[x.Index] = Math.Max(colWidths[x.Index], size.Width);
          maxHeight = Math.Max(maxHeight, size.Height);
        }

        leftSpace = new Size(leftSpace.Width, leftSpace.Height - maxHeight);

        if (leftSpace.Height < 0.0)
          break;
      }

      return colWidths;
    }

    /// <summary>
    /// Adds row heights until one overflows. For example, a height limit of 50 with rows of 20 each
    /// leaves 10 after two rows. The third row goes to -10, so isFit is false and the full 50 is
    /// reported. Width is capped at the constraint width.
    /// </summary>
    public Size Measure(IMapDevice device, Size constraints, out bool isFit)
    {
      double[] colWidths = Measure(device, constraints);
      isFit = true;

      Size leftSpace = constraints;

      double width = colWidths == null ? 0.0 : colWidths.Sum();
      double height = 0.0;
      foreach (double item in LegendRows.Select(item => item.MeasuredSize.Height))
      {
        leftSpace = new Size(leftSpace.Width, leftSpace.Height - item);
        if (leftSpace.Height < 0.0)
        {
          isFit = false;
          break;
        }

        height += item;
      }

      return new Size(
        Math.Min(width, constraints.Width),
        isFit ? height : constraints.Height);
    }

    public void Arrange(IMapDevice context, Rect bounds, out bool isFitted)
    {
      double left = bounds.X;
      double top = bounds.Y;
      double width = bounds.Width;
      double height = bounds.Height;

      double[] colWidths = Measure(context, new Size(width, height));
      isFitted = true;
      bool isHidden = false;
      foreach (MapLegendRow item in LegendRows)
      {
        item.IsHidden = isHidden;
        if (isHidden)
          continue;

        Size size = item.MeasuredSize;
        double r_left = left, r_top = top;
        double line_width = 0.0;
        double line_height = size.Height;
        double w = width;
        foreach (var x in item.Cells.Select((c, i) => new { Item = c, Index = i }))
        {
          // Each cell is clipped to the width still unused in this line, so later cells can shrink
          // to zero width instead of spilling past the bounds.
          double cell_width = Math.Min(colWidths[x.Index], w);
          double cell_height = line_height;
          Rect rect = new Rect(r_left, r_top, cell_width, cell_height);
          x.Item.Arrange(context, rect);
          r_left += cell_width;
          line_width += cell_width;
          w -= cell_width;
        }

        // Cells of this row were already arranged above. Once a row is taller than the height
        // left, it and every later row are marked hidden, and the later rows are skipped at the
        // top of the loop.
        item.IsHidden = isHidden = line_height > height;
        if (isHidden)
        {
          isFitted = false;
          continue;
        }
        item.Arrange(context, new Rect(left, top, line_width, line_height));

        top += line_height;
        height -= line_height;
      }
    }
  }
}
