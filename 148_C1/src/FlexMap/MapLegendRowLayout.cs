/*
 * Lays legend rows side by side from left to right. Each cell takes its own measured width, or,
 * when the legend's EquallySpacedItems is set, the widest width found at its cell position.
 * Measure adds row widths until the constraint width runs out and uses the tallest row as the
 * height. Arrange measures the cells again, places cells and rows, and hides every row from the
 * first one wider than the remaining width onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal sealed class MapLegendRowLayout : IMapLegendLayout
  {
    private readonly MapLegend _legend;
    private readonly IEnumerable<MapLegendRow> _rows;

    public MapLegendRowLayout(MapLegend legend, IEnumerable<MapLegendRow> rows)
    {
      _legend = legend;
      _rows = rows;
    }

    private IEnumerable<MapLegendRow> LegendRows
    {
      get { return _rows; }
    }

    /// <summary>
    /// Keeps the widest cell width per position and subtracts every cell's width from the remaining
    /// width. For example, with a width of 100, rows of 30+40 and 20+20 leave 30 and then -10, so
    /// the loop stops after the second row, which is still counted.
    /// </summary>
    private double[] Measure(IMapDevice device, Size constraints)
    {
      Size unconstrained = new Size(float.MaxValue, float.MaxValue);
      Size leftSpace = constraints;
      double[] colWidths = null;

      foreach (MapLegendRow row in LegendRows)
      {
        if (colWidths == null)
          colWidths = new double[row.Cells.Count];

        foreach (var x in row.Cells.Select((c, i) => new { Item = c, Index = i }))
        {
          Size size = x.Item.Measure(device, unconstrained);

          colWidths[x.Index] = Math.Max(colWidths[x.Index], size.Width);
          leftSpace = new Size(leftSpace.Width - size.Width, leftSpace.Height);
        }

        if (leftSpace.Width < 0.0)
        {
          break;
        }
      }

      return colWidths;
    }

    public Size Measure(IMapDevice device, Size constraints, out bool isFit)
    {
      double[] widths = Measure(device, constraints);

      isFit = true;
      Size leftSpace = constraints;
      double width1 = 0.0;
      // Starts from the first row's height, so a first row that is too wide still yields a
      // non-zero height, capped at the constraint.
      double height = LegendRows.Any() ? LegendRows.First().MeasuredSize.Height : 0.0;
      foreach (MapLegendRow item in LegendRows)
      {
        // A row's width uses the shared per-position widths when items are equally spaced, and its
        // own cell widths otherwise.
        double lineWidth = item.Cells.Select((cell, i) => _legend.EquallySpacedItems ? widths[i] : cell.MeasuredSize.Width).Sum();
        double lineHeight = item.MeasuredSize.Height;

        leftSpace = new Size(leftSpace.Width - lineWidth, leftSpace.Height);
        if (leftSpace.Width < 0.0)
        {
          isFit = false;
          break;
        }
        width1 += lineWidth;
        height = Math.Max(height, lineHeight);
      }

      // When a row overflowed, the whole constraint width is reported rather than the partial sum.
      return new Size(
        isFit ? width1 : constraints.Width,
        Math.Min(height, constraints.Height));
    }

    public void Arrange(IMapDevice device, Rect bounds, out bool isFitted)
    {
      double left = bounds.X;
      double top = bounds.Y;
      double width = bounds.Width;
      double height = bounds.Height;

      double[] colWidths = Measure(device, new Size(width, height));
      isFitted = true;
      // Returns the cell size to place: the shared column width with the cell's own height when
      // equally spaced, or the cell's measured size otherwise.
      Func<MapLegendCell, int, Size> getSize =
        (item, index) => _legend.EquallySpacedItems ? new Size(colWidths[index], item.MeasuredSize.Height) : item.MeasuredSize;

      bool isHidden = false;
      foreach (MapLegendRow row in LegendRows)
      {
        row.IsHidden = isHidden;
        if (isHidden)
          continue;

        Size measuredSize = row.MeasuredSize;
        double x = left;
        double y = top;
        double lineWidth = 0.0;
        double lineHeight = measuredSize.Height;

        foreach (var c in row.Cells.Select((c, i) => new { Item = c, Index = i }))
        {
          Size itemSize = getSize(c.Item, c.Index);
          Rect rect = new Rect(x, y, itemSize.Width, lineHeight);
          c.Item.Arrange(device, rect);
          x += rect.Width;
          lineWidth += rect.Width;
        }

        // A row wider than the width left is hidden, and so is every later row. Its cells have
        // already been arranged at this point.
        row.IsHidden = isHidden = lineWidth > width;
        if (isHidden)
        {
          isFitted = false;
          continue;
        }
        row.Arrange(device, new Rect(left, top, lineWidth, lineHeight));

        // The next row starts right after this one, and the width still available shrinks by the
        // same amount.
        left += lineWidth;
        width -= lineWidth;
      }
    }
  }
}
