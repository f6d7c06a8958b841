/*
 * A legend row owns a copy of its cells, the bounds a layout gives it, and a hidden flag that
 * layouts set. Its measured size is the sum of its cells' widths by the tallest cell height.
 */
using System;
using System.Collections.Generic;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal sealed class MapLegendRow
  {
    private readonly IList<MapLegendCell> _cells;

    public MapLegendRow(params MapLegendCell[] cells)
    {
      if (cells == null)
        throw new ArgumentNullException("cells");

      // Copies the array, so later changes to the caller's array do not reach the row.
      _cells = new List<MapLegendCell>(cells);
    }

    public IList<MapLegendCell> Cells
    {
      get { return _cells; }
    }

    public bool IsHidden
    {
      get; set;
    }

    public Rect ArrangedBounds
    {
      get; private set;
    }

    /// <summary>
    /// Recomputed from the cells on every read. A row with no cells measures 0 by 0.
    /// </summary>
    public Size MeasuredSize
    {
      get
      {
        double w = 0;
        double h = 0;
        foreach (MapLegendCell cell in this.Cells)
        {
          w += cell.MeasuredSize.Width;
          h = Math.Max(h, cell.MeasuredSize.Height);
        }
        return new Size(w, h);
      }
    }


    public void Arrange(IMapDevice device, Rect rect)
    {
      ArrangedBounds = rect;
    }

    /// <summary>
    /// Draws every cell and does not check IsHidden itself.
    /// </summary>
    public void Draw(IMapDevice device)
    {
      foreach (MapLegendCell cell in Cells)
      {
        cell.Draw(device);
      }
    }
  }
}
