/*
 * Lays out legend rows as a grid of cells. A column takes the widest measured cell in that column
 * across the rows. FitSize reports how much space the grid needs. FitBounds places each cell and
 * row top to bottom and marks the rows that do not fit vertically. Both methods first call
 * MeasureColumnWidths, which measures every cell it reaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.FlexMap;
using C1.Win.Interop;

internal sealed class DefaultLegendLayout : ILayoutElement
{
	public DefaultLegendLayout(MapLegend legend, IEnumerable<LegendRow> rows)
	{
		this.legend = legend;
		this.rows = rows;
	}

	private IEnumerable<LegendRow> Rows
	{
		get
		{
			return this.rows;
		}
	}

	/// <summary>
	/// Measures each cell with an unbounded size, so widths are natural widths, and keeps the
	/// column-wise maximum; the array length comes from the first row's cell count. It stops after
	/// the first row whose cumulative height exceeds availableSize.Height, but that row's widths
	/// are still counted. Example: available height 30, row heights 20 then 15: remaining goes 10
	/// then -5, so both rows count. No rows gives an empty array.
	/// </summary>
	private double[] MeasureColumnWidths(IMapDevice device, Size availableSize)
	{
		Size unbounded = new Size(double.MaxValue, double.MaxValue);
		Size remaining = availableSize;
		double[] widths = null;
		foreach (LegendRow row in this.Rows)
		{
			if (widths == null)
			{
				widths = new double[row.Cells.Count];
			}
			double rowHeight = 0.0;
			foreach (IndexedItem<LegendCell, int> entry in row.Cells.Select((LegendCell cell, int i) => new IndexedItem<LegendCell, int>(cell, i)))
			{
				Size cellSize = entry.Item.Measure(device, unbounded);
				widths[entry.Index] = Math.Max(widths[entry.Index], cellSize.Width);
				rowHeight = Math.Max(rowHeight, cellSize.Height);
			}
			remaining = new Size(remaining.Width, remaining.Height - rowHeight);
			if (remaining.Height < 0.0)
			{
				break;
			}
		}
		return widths ?? new double[0];
	}

	/// <summary>
	/// Width is the sum of column widths clamped to the available width. Height sums each row's
	/// ContentSize height until the running total exceeds the available height; then fits is false
	/// and the full available height is returned instead.
	/// </summary>
	public Size FitSize(IMapDevice device, Size availableSize, out bool fits)
	{
		double[] widths = this.MeasureColumnWidths(device, availableSize);
		fits = true;
		Size remaining = availableSize;
		double totalWidth = widths.Sum();
		double totalHeight = 0.0;
		foreach (double rowHeight in this.Rows.Select((LegendRow item) => item.ContentSize.Height))
		{
			remaining = new Size(remaining.Width, remaining.Height - rowHeight);
			if (remaining.Height < 0.0)
			{
				fits = false;
				break;
			}
			totalHeight += rowHeight;
		}
		return new Size(Math.Min(totalWidth, availableSize.Width), fits ? totalHeight : availableSize.Height);
	}

	/// <summary>
	/// Gives cells left to right the column width clamped to the width still left in the row, so
	/// cells past the right edge get zero width. Rows stack downward, with the remaining height
	/// shrinking by each placed row. The first row taller than the remaining height, and every
	/// later row, is flagged IsOverflowed and is not arranged; the overflowing row's cells still
	/// received SetBounds.
	/// </summary>
	public void FitBounds(IMapDevice device, Rect bounds, out bool fits)
	{
		double left = bounds.X;
		double top = bounds.Y;
		double width = bounds.Width;
		double height = bounds.Height;
		double[] widths = this.MeasureColumnWidths(device, new Size(width, height));
		fits = true;
		bool overflowed = false;
		foreach (LegendRow row in this.Rows)
		{
			row.IsOverflowed = overflowed;
			if (!overflowed)
			{
				Size contentSize = row.ContentSize;
				double cellLeft = left;
				double cellTop = top;
				double rowWidth = 0.0;
				double rowHeight = contentSize.Height;
				double remainingWidth = width;
				foreach (IndexedItem<LegendCell, int> entry in row.Cells.Select((LegendCell cell, int i) => new IndexedItem<LegendCell, int>(cell, i)))
				{
					double cellWidth = Math.Min(widths[entry.Index], remainingWidth);
					double cellHeight = rowHeight;
					Rect cellBounds = new Rect(cellLeft, cellTop, cellWidth, cellHeight);
					entry.Item.SetBounds(device, cellBounds);
					cellLeft += cellWidth;
					rowWidth += cellWidth;
					remainingWidth -= cellWidth;
				}
				// Sets the flag for this row and, through the shared variable, for every row after
				// it.
				row.IsOverflowed = (overflowed = (rowHeight > height));
				if (overflowed)
				{
					fits = false;
				}
				else
				{
					row.Arrange(device, new Rect(left, top, rowWidth, rowHeight));
					top += rowHeight;
					height -= rowHeight;
				}
			}
		}
	}

	private readonly MapLegend legend;

	private readonly IEnumerable<LegendRow> rows;
}
