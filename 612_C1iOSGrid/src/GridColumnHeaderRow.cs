/*
 * Supplies the grid's column header row, which cannot be resized or dragged. For ColumnHeader
 * cells it creates GridColumnHeaderCell views and fills in title, padding, alignment, font, sort
 * direction and colors; every other cell type goes to the base row. In the first column it builds
 * outline level markers when the grid shows its outline bar, and tapping a level collapses the
 * grid's groups to that level. The tap handler is added on bind and removed on unbind.
 */
using System;
using C1.CollectionView;
using C1.iOS.Core;
using CoreGraphics;
using UIKit;

namespace C1.iOS.Grid
{
   public class GridColumnHeaderRow : GridRow
   {
      public GridColumnHeaderRow()
      {
         AllowResizing = false;
         AllowDragging = false;
      }

      protected internal override void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
      {
         base.PrepareCell(cellType, col, cell);
      }

      protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
      {
         if (cellType == GridCellType.ColumnHeader)
            return typeof(GridColumnHeaderCell);
         return base.GetCellContentType(cellType, col);
      }

      protected internal override UIView CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
      {
         if (cellType == GridCellType.ColumnHeader)
         {
            return new GridColumnHeaderCell() { OutlineBorderWidth = Grid.GridLinesWidth };
         }
         return base.CreateCellContent(cellType, col, cellContentType);
      }

      protected internal override void BindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
      {
         if (cellType == GridCellType.ColumnHeader)
         {
            var cell = cellContent as GridColumnHeaderCell;
            // A null cell text becomes an empty title.
            cell.Title = Grid.GetCellText(cellType, this, col) ?? "";
            cell.TitlePadding = Grid.CellPadding;
            cell.TitleAlignment = col.HeaderHorizontalAlignment;
            cell.TitleFont = Grid.ColumnHeaderFont;
            cell.SortState = col.SortDirection;
            // Title and sort indicator use the header text color unless it is the default color,
            // in which case both fall back to the grid's general text color.
            cell.TitleColor = !Grid.ColumnHeaderTextColor.IsDefaultColor() ? Grid.ColumnHeaderTextColor : Grid.TextColor;
            cell.SortColor = !Grid.ColumnHeaderTextColor.IsDefaultColor() ? Grid.ColumnHeaderTextColor : Grid.TextColor;
            // One outline level more than the deepest group level is built, e.g. a maximum group
            // level of 1 gives two levels.
            if (col.Index == 0 && Grid.ShowOutlineBar)
               cell.BuildOutlines(Grid.MaxGroupLevel + 1, Grid.TextColor);
            else
               cell.RemoveOutlines();
            // Each bind attaches the handler and UnbindCellContent detaches it, so bind and unbind
            // must come in pairs for a reused view.
            cell.OutlineTapped += OnOutlineTapped;
         }

         base.BindCellContent(cellContent, cellType, col);
      }

      protected internal override void UnbindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
      {
         if (cellType == GridCellType.ColumnHeader)
         {
            var cell = cellContent as GridColumnHeaderCell;
            cell.OutlineTapped -= OnOutlineTapped;
         }

         base.UnbindCellContent(cellContent, cellType, col);
      }

      protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
      {
         // A null or empty header text falls back to the base row's value.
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
