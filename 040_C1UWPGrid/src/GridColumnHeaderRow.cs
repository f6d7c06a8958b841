// The UWP form of the Android grid's GridColumnHeaderRow (005_C1AndroidGrid/src/GridColumnHeaderRow.cs), which no UWP part
// holds: the header row of FlexGrid's column headers, showing this grid's GridColumnHeaderCell with the grid's column
// header font, foreground and outline bar.
using System;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using C1.CollectionView;
namespace C1.UWP.Grid
#else
using System.Windows;
using C1.DataCollection;
namespace C1.WPF.Grid
#endif
{
	public class GridColumnHeaderRow : GridRow
	{
		public GridColumnHeaderRow() : base()
		{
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

		internal protected override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
		{
			if (cellType == GridCellType.ColumnHeader)
				return new GridColumnHeaderCell() { OutlineBorderWidth = Grid.GridLinesWidth };
			return base.CreateCellContent(cellType, col, cellContentType);
		}

		internal protected override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
		{
			if (cellType == GridCellType.ColumnHeader)
			{
				var c = cellContent as GridColumnHeaderCell;
				// The outline buttons are built only on the first column, one per group level plus
				// one for the ungrouped level.
				c.Title = Grid.GetCellText(cellType, this, col) ?? "";
				c.TitlePadding = Grid.CellPadding;
				c.TitleAlignment = col.HeaderHorizontalAlignment;
				c.TitleFontSize = Grid.ColumnHeaderFontSize;
				c.TitleFontFamily = Grid.ColumnHeaderFontFamily;
				c.TitleFontWeight = Grid.ColumnHeaderFontWeight;
				c.TitleFontStyle = Grid.ColumnHeaderFontStyle;
				c.SortState = col.SortDirection;
				c.TitleColor = Grid.ColumnHeaderForeground.IsDefaultColor() ? Grid.Foreground : Grid.ColumnHeaderForeground;
				c.SortColor = Grid.ColumnHeaderForeground.IsDefaultColor() ? Grid.Foreground : Grid.ColumnHeaderForeground;
				if (col.Index == 0 && Grid.ShowOutlineBar)
				{
					c.BuildOutlines(Grid.MaxGroupLevel + 1, Grid.Foreground);
				}
				else
				{
					c.RemoveOutlines();
				}
				// Cells are reused, so every Bind adds a handler and UnbindCellContent must remove
				// it. Otherwise repeated taps would collapse once per bind.
				c.OutlineTapped += OnOutlineTapped;
			}
			base.BindCellContent(cellContent, cellType, col);
		}

		internal protected override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
		{
			if (cellType == GridCellType.ColumnHeader)
			{
				(cellContent as GridColumnHeaderCell).OutlineTapped -= OnOutlineTapped;
			}
			base.UnbindCellContent(cellContent, cellType, col);
		}

		internal protected override object GetCellValue(GridCellType cellType, GridColumn column)
		{
			// An empty header string falls back to the base value.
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
