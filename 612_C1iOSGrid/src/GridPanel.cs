/*
 * Views one region of the grid (data cells, column headers, row headers or the top-left corner) as
 * a cell type with its own row and column collections. Its indexers and GetCellText forward to the
 * grid with this panel's cell type, so the same row and column numbers address different cells in
 * different panels. The merge code reads its ranges, frozen counts and cell text.
 */
using System;

namespace C1.iOS.Grid
{
   public class GridPanel
   {
      internal GridPanel(FlexGrid grid, GridCellType cellType, GridRowCollection rows, GridColumnCollection columns)
      {
         Grid = grid;
         CellType = cellType;
         Rows = rows;
         Columns = columns;
      }

      public FlexGrid Grid { get; private set; }

      public GridCellType CellType { get; private set; }

      public GridRowCollection Rows { get; private set; }

      public GridColumnCollection Columns { get; private set; }

      public object this[GridRow row, GridColumn col]
      {
         get { return Grid.GetCellValue(CellType, row, col); }
         set { Grid.SetCellValue(CellType, row, col, value);}
      }

      public object this[int row, int col]
      {
         get { return Grid.GetCellValue(CellType, new GridCellRange(row, col)); }
         set { Grid.SetCellValue(CellType, new GridCellRange(row, col), value); }
      }

      public String GetCellText(GridCellRange range)
      {
         return Grid.GetCellText(CellType, range);
      }

      public GridCellRange ViewRange
      {
         get
         {
            // Header panels span all of their own rows or columns and follow the grid's view range
            // on the other axis. E.g. with 2 header rows and view columns 5 to 12, the column
            // header range is rows 0 to 1, columns 5 to 12.
            switch (CellType)
            {
               case GridCellType.ColumnHeader:
                  return new GridCellRange(0, Grid.ViewRange.Column, Rows.Count - 1, Grid.ViewRange.Column2);
               case GridCellType.RowHeader:
                  return new GridCellRange(Grid.ViewRange.Row, 0, Grid.ViewRange.Row2, Columns.Count - 1);
               case GridCellType.TopLeft:
                  return new GridCellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
               default:
                  return Grid.ViewRange;
            }
         }
      }

      internal GridCellRange DisplayRange
      {
         get
         {
            // Always starts at (0,0) and spans the cell factory's row and column counts for this
            // region; the merge manager uses it as the extent a merge may reach.
            switch (CellType)
            {
               case GridCellType.ColumnHeader:
                  return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
               case GridCellType.RowHeader:
                  return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);
               case GridCellType.TopLeft:
                  return new GridCellRange(0, 0, Grid.CellFactory.ColumnHeaderRowsCount - 1, Grid.CellFactory.RowHeaderColumnsCount - 1);
               default:
                  return new GridCellRange(0, 0, Grid.CellFactory.CellsRowsCount - 1, Grid.CellFactory.CellsColumnsCount - 1);
            }
         }
      }

      public Int32 FrozenColumns
      {
         get
         {
            // Only the data cell panel has frozen rows and columns; headers report 0, so merge
            // runs in them never meet a frozen boundary.
            return CellType != GridCellType.Cell ? 0 : Grid.ActualFrozenColumns;
         }
      }

      public Int32 FrozenRows
      {
         get
         {
            return CellType != GridCellType.Cell ? 0 : Grid.ActualFrozenRows;
         }
      }
   }
}
