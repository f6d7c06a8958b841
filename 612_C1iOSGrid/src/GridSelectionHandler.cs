/*
 * Keeps the grid's current selection and applies changes to it. A requested range is first fitted
 * to the selection mode, then announced through a cancelable SelectionChanging event. The range in
 * the event arguments is stored, the old and new ranges are rebound along with their header cells,
 * and the selection layer is invalidated before SelectionChanged is raised. GetSelectedState
 * answers for data cells and for headers.
 */
namespace C1.iOS.Grid
{
   internal class GridSelectionHandler
   {
      private GridBase Grid { get; set; }

      public GridSelectionHandler(GridBase grid)
      {
         Grid = grid;
      }

      public GridCellRange Selection { get; private set; }

      public GridSelectionMode SelectionMode
      {
         get { return Grid.SelectionMode; }
      }

      internal void Select(GridCellRange range)
      {
         var newRange = AdjustSelection(range);

         // If the adjusted range equals the current selection, no events are raised and nothing is
         // repainted.
         if (Selection == newRange)
            return;

         var e = new GridCellRangeEventArgs(true, GridCellType.Cell, newRange);

         Grid.OnSelectionChanging(e);

         if (e.Cancel)
            return;

         var oldRange = Selection;
         // The range is taken from the event arguments, so a SelectionChanging handler may
         // substitute its own; it is not adjusted again.
         Selection = e.CellRange;

         if (oldRange != null)
            RepaintSelection(oldRange);
         if (Selection != null)
            RepaintSelection(Selection);

         Grid.InvalidateSelectionLayer();
         Grid.OnSelectionChanged(e);
      }

      void RepaintSelection(GridCellRange range)
      {
         Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.Cell, range));
         // Column headers are highlighted only in Cell and CellRange modes, and row headers in
         // every mode except None, matching GetSelectedState.
         if (SelectionMode == GridSelectionMode.Cell || SelectionMode == GridSelectionMode.CellRange)
         {
            for (int r = 0; r < Grid.CellFactory.ColumnHeaderRowsCount; r++)
            {
               for (int c = range.Column; c <= range.Column2; c++)
               {
                  Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.ColumnHeader, new GridCellRange(r, c)));
               }
            }
         }
         if (SelectionMode != GridSelectionMode.None)
         {
            for (int c = 0; c < Grid.CellFactory.RowHeaderColumnsCount; c++)
            {
               for (int r = range.Row; r <= range.Row2; r++)
               {
                  Grid.Rebind(Grid.CellFactory.ConvertToGlobalRange(GridCellType.RowHeader, new GridCellRange(r, c)));
               }
            }
         }
      }

      public GridSelectedState GetSelectedState(GridCellRange range)
      {
         if (Selection == null)
            return GridSelectedState.None;

         // A negative row asks about a column header and a negative column about a row header.
         // E.g. in Cell mode with columns 2 to 4 selected, (-1, 3) is Selected.
         if (range.Row < 0)
         {
            if (((SelectionMode == GridSelectionMode.Cell || SelectionMode == GridSelectionMode.CellRange)) &&
                 Selection.ContainsColumn(range.Column))
               return GridSelectedState.Selected;
         }
         if (range.Column < 0)
         {
            if (SelectionMode != GridSelectionMode.None && Selection.ContainsRow(range.Row))
               return GridSelectedState.Selected;
         }
         if (range != null && Selection.Intersects(range))
            return GridSelectedState.Selected;

         return GridSelectedState.None;
      }

      internal GridCellRange AdjustSelection(GridCellRange rng)
      {
         if (rng == null)
            return null;
         // Row modes stretch the range across all data columns: with 10 columns, (5,2)-(7,4)
         // becomes (5,0)-(5,9) in Row mode and (5,0)-(7,9) in RowRange mode. None yields null,
         // which clears the selection, Cell keeps the top-left cell, and CellRange keeps the range
         // as given.
         switch (SelectionMode)
         {
            case GridSelectionMode.None:
               return null;
            case GridSelectionMode.Cell:
               return new GridCellRange(rng.Row, rng.Column);
            case GridSelectionMode.Row:
               return new GridCellRange(rng.Row, 0, rng.Row, Grid.CellFactory.CellsColumnsCount - 1);
            case GridSelectionMode.RowRange:
               return new GridCellRange(rng.Row, 0, rng.Row2, Grid.CellFactory.CellsColumnsCount - 1);
         }
         return rng;
      }
   }
}
