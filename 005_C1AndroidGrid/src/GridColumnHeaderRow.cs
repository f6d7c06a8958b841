/*
 * Row that supplies the grid's column header cells. It picks GridColumnHeaderCell as the content
 * type and creates it for ColumnHeader cells, filling it from grid-wide header styling and the
 * column's header alignment and sort direction. Other cell types go to the base GridRow. Tapping
 * an outline level in the first header cell collapses the grid's groups to that level.
 */
using System;
using Android.Content;
using Android.Graphics;
using C1.Android.Core;
using C1.CollectionView;

namespace C1.Android.Grid
{
	public class GridColumnHeaderRow : GridRow
	{
		public GridColumnHeaderRow() : base()
		{
			// Header rows opt out of resizing and dragging by default.
			AllowResizing = false;
			AllowDragging = false;
		}
		internal protected override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
		{
			base.PrepareCell(cellType, col, cell);
		}

		internal protected override object GetCellContentType(GridCellType cellType, GridColumn col)
		{
			if (cellType == GridCellType.ColumnHeader)
				return typeof(GridColumnHeaderCell);
			return base.GetCellContentType(cellType, col);
		}

		internal protected override global::Android.Views.View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
		{
			if (cellType == GridCellType.ColumnHeader)
				return new GridColumnHeaderCell(Grid.Context) { OutlineBorderWidth = Grid.GridLinesWidth };
			return base.CreateCellContent(cellType, col, cellContentType);
		}

		internal protected override void BindCellContent(global::Android.Views.View cellContent, GridCellType cellType, GridColumn col)
		{
			if (cellType == GridCellType.ColumnHeader)
			{
				var c = cellContent as GridColumnHeaderCell;
				// A null cell text becomes an empty title.
				c.Title = Grid.GetCellText(cellType, this, col) ?? "";
				c.TitlePadding = Grid.CellPadding;
				c.TitleAlignment = col.HeaderHorizontalAlignment;
				c.TitleTextSize = Grid.ColumnHeaderTextSize;
				c.TitleTypeface = Grid.ColumnHeaderTypeface;
				c.SortState = col.SortDirection;
				// When the header text colour is left at its default, the title and the sort
				// indicator both fall back to the grid's general TextColor.
				c.TitleColor = Grid.ColumnHeaderTextColor.IsDefaultColor() ? Grid.TextColor : Grid.ColumnHeaderTextColor;
				c.SortColor = Grid.ColumnHeaderTextColor.IsDefaultColor() ? Grid.TextColor : Grid.ColumnHeaderTextColor;
				// Outline buttons appear only in the first column while the outline bar is shown,
				// one more than MaxGroupLevel. For example, MaxGroupLevel 2 gives three buttons.
				// Any other header cell has them removed, because cell views can be bound again
				// for a different column.
				if (col.Index == 0 && Grid.ShowOutlineBar)
				{
					c.BuildOutlines(Grid.MaxGroupLevel + 1, Grid.TextColor);
				}
				else
				{
					c.RemoveOutlines();
				}
				// UnbindCellContent removes this handler, so each bind is paired with exactly one
				// unbind.
				c.OutlineTapped += OnOutlineTapped;
			}
			base.BindCellContent(cellContent, cellType, col);
		}

		internal protected override void UnbindCellContent(global::Android.Views.View cellContent, GridCellType cellType, GridColumn col)
		{
			if (cellType == GridCellType.ColumnHeader)
			{
				(cellContent as GridColumnHeaderCell).OutlineTapped -= OnOutlineTapped;
			}
			base.UnbindCellContent(cellContent, cellType, col);
		}

		internal protected override object GetCellValue(GridCellType cellType, GridColumn column)
		{
			// An empty or null ActualHeader defers to the base row's value.
			if (cellType == GridCellType.ColumnHeader && column.ActualHeader != null && column.ActualHeader.Length > 0)
				return column.ActualHeader;
			return base.GetCellValue(cellType, column);
		}

		void OnOutlineTapped(object sender, GridOutlineEventArgs e)
		{
			Grid.CollapseGroups(e.Level);
		}
	}
}
