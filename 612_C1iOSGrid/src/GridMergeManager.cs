/*
 * Works out which neighbouring grid cells are shown as one merged cell: a run of visible cells
 * with the same non-empty text becomes a single range. The base class turns a grid-wide range into
 * a panel-local one, asks the virtual per-panel merge (which by default returns the range
 * unchanged), and converts the result back. GridMergeManager first lets the row adjust the range,
 * then, for a single cell, applies the grid's merge setting for that panel. A run never crosses
 * the frozen boundary and stops at a cell covered by the editor, while hidden rows and columns are
 * skipped without ending it.
 */
using System;
using System.Linq;
using C1.iOS.Core;
using CoreGraphics;
using UIKit;

namespace C1.iOS.Grid
{
   public class GridMergeManagerBase
   {
      public GridBase Grid { get; internal set; }

      internal GridCellsPanelRange GetMergedRange(GridCellsPanelRange range)
      {
         var tuple = Grid.CellFactory.ConvertToPanelRange(range);
         // Item1 holds the panel's cell type and Item2 the range in that panel's own coordinates.
         return Grid.CellFactory.ConvertToGlobalRange(tuple.Item1.Value, GetMergedRange(tuple.Item1.Value, tuple.Item2));
      }

      public virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
      {
         return range;
      }
   }

   public class GridMergeManager : GridMergeManagerBase
   {
      public FlexGrid Grid
      {
         get { return base.Grid as FlexGrid; }
      }

      public GridAllowMerging AllowMerging
      {
         get { return Grid.ActualAllowMerging; }
      }

      public override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
      {
         // The row may replace the range first; only a range that is still a single cell is merged
         // further.
         range = Grid.GetRow(cellType, range.Row).GetMergedRange(cellType, range);

         if (range.IsSingleCell)
         {
            switch (cellType)
            {
               case GridCellType.Cell:
                  // While an editor is open, any cell inside its range reports the whole editor
                  // range, so the edited area is drawn as one cell.
                  if (Grid.ActiveEditor != null && Grid.EditorRange != null && Grid.EditorRange.Contains(range))
                     return Grid.EditorRange;

                  if (AllowMerging.MergeCells())
                     return GridMergeManager.GetMergedRange(Grid.Cells, Grid.Cells.DisplayRange, range, true, true);
                  break;

               case GridCellType.ColumnHeader:
                  if (AllowMerging.MergeColumnHeaders())
                     return GridMergeManager.GetMergedRange(Grid.ColumnHeaders, Grid.ColumnHeaders.DisplayRange, range, false, true);
                  break;

               case GridCellType.RowHeader:
                  if (AllowMerging.MergeRowHeaders())
                     return GridMergeManager.GetMergedRange(Grid.RowHeaders, Grid.RowHeaders.DisplayRange, range, true, true);
                  break;

               case GridCellType.TopLeft:
                  if (AllowMerging.MergeTopLeftCells())
                     return GridMergeManager.GetMergedRange(Grid.TopLeftCells, Grid.TopLeftCells.DisplayRange, range, true, true);
                  break;
            }
         }

         return range;
      }

      /// <summary>
      /// With expand set, the first-direction merge is widened in the other direction. A neighbour
      /// is taken in only when it shows the same text, allows merging and has exactly the same span
      /// in the first direction. For example, if cell (2,3) with text A merges rows 1 to 4, and
      /// column 4 also shows A at row 1 and merges rows 1 to 4, Column2 becomes 4. If column 4
      /// merged only rows 1 to 3, widening would stop.
      /// </summary>
      protected static GridCellRange GetMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range, bool vertical = true, bool expand = false)
      {
         if (!expand)
         {
            if (vertical)
               return GridMergeManager.GetVerticallyMergedRange(panel, extentRange, range);
            return GridMergeManager.GetHorizontallyMergedRange(panel, extentRange, range);
         }

         if (vertical)
         {
            var result = GridMergeManager.GetVerticallyMergedRange(panel, extentRange, range);
            var newExtentRange = extentRange;
            // Inside the frozen area the extent is clamped to the frozen columns.
            bool frozen = result.Column < panel.FrozenColumns;
            if (frozen)
            {
               newExtentRange.Column = 0;
               newExtentRange.Column2 = panel.FrozenColumns - 1;
            }
            var text = panel.GetCellText(result);
            // Null or empty text never merges, so blank cells stay separate.
            if (text != null && !object.Equals(text, string.Empty))
            {
               // The condition parses as (i < FrozenColumns) == frozen, which keeps i on the same
               // side of the frozen boundary as the start. With 2 frozen columns and a start at
               // column 3, the leftward walk stops before column 1.
               for (int i = result.Column - 1; i >= newExtentRange.Column && i < panel.FrozenColumns == frozen; i--)
               {
                  var column = panel.Columns[i];
                  if (column.IsVisible)
                  {
                     // A column that disallows merging or touches the editor ends the run, while
                     // hidden columns are skipped and the run continues past them.
                     if (!column.AllowMerging || GridMergeManager.IntersectsEditing(panel, result.Row, i))
                        break;
                     var txt = panel.GetCellText(new GridCellRange(result.Row, i));
                     if (!object.Equals(text, txt))
                        break;
                     var newRange = GridMergeManager.GetVerticallyMergedRange(panel, extentRange, new GridCellRange(result.Row, i));
                     if (newRange.Row != result.Row || newRange.Row2 != result.Row2)
                        break;
                     result.Column = i;
                  }
               }
               for (int i = result.Column + 1; i <= newExtentRange.Column2 && i < panel.FrozenColumns == frozen; i++)
               {
                  var column = panel.Columns[i];
                  if (column.IsVisible)
                  {
                     if (!column.AllowMerging || GridMergeManager.IntersectsEditing(panel, result.Row, i))
                        break;
                     var txt = panel.GetCellText(new GridCellRange(result.Row, i));
                     if (!object.Equals(text, txt))
                        break;
                     var newRange = GridMergeManager.GetVerticallyMergedRange(panel, extentRange, new GridCellRange(result.Row, i));
                     if (newRange.Row != result.Row || newRange.Row2 != result.Row2)
                        break;
                     result.Column2 = i;
                  }
               }
            }
            return result;
         }
         else
         {
            var result = GridMergeManager.GetHorizontallyMergedRange(panel, extentRange, range);
            var newExtentRange = extentRange;
            bool frozen = result.Row < panel.FrozenRows;
            if (frozen)
            {
               newExtentRange.Row = 0;
               newExtentRange.Row2 = panel.FrozenRows - 1;
            }
            var text = panel.GetCellText(result);
            if (text != null && !object.Equals(text, string.Empty))
            {
               for (int i = result.Row - 1; i >= newExtentRange.Row && i < panel.FrozenRows == frozen; i--)
               {
                  var row = panel.Rows[i];
                  if (row.IsVisible)
                  {
                     // Group rows end the run here as well.
                     if (!row.AllowMerging || row is GridGroupRow || GridMergeManager.IntersectsEditing(panel, i, result.Column))
                        break;
                     var txt = panel.GetCellText(new GridCellRange(i, result.Column));
                     if (!object.Equals(text, txt))
                        break;
                     var newRange = GridMergeManager.GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(i, result.Column));
                     if (newRange.Column != result.Column || newRange.Column2 != result.Column2)
                        break;
                     result.Row = i;
                  }
               }
               for (int i = result.Row + 1; i <= newExtentRange.Row2 && i < panel.FrozenRows == frozen; i++)
               {
                  var row = panel.Rows[i];
                  if (row.IsVisible)
                  {
                     if (!row.AllowMerging || row is GridGroupRow || GridMergeManager.IntersectsEditing(panel, i, result.Column))
                        break;
                     var txt = panel.GetCellText(new GridCellRange(i, result.Column));
                     if (!object.Equals(text, txt))
                        break;
                     var newRange = GridMergeManager.GetHorizontallyMergedRange(panel, extentRange, new GridCellRange(i, result.Column));
                     if (newRange.Column != result.Column || newRange.Column2 != result.Column2)
                        break;
                     result.Row2 = i;
                  }
               }
            }
            return result;
         }
      }

      /// <summary>
      /// Widens a single cell left and right over visible columns with identical text. Only the
      /// row's AllowMerging decides whether it runs at all, and a range of several cells comes back
      /// as an unchanged copy.
      /// </summary>
      private static GridCellRange GetHorizontallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range)
      {
         var result = new GridCellRange(range);
         var newExtentRange = extentRange;
         bool frozen = result.Column < panel.FrozenColumns;
         if (frozen)
         {
            newExtentRange.Column = 0;
            newExtentRange.Column2 = panel.FrozenColumns - 1;
         }

         if (result.IsSingleCell && panel.Rows[result.Row].AllowMerging)
         {
            var text = panel.GetCellText(result);
            if (text != null && !object.Equals(text, string.Empty))
            {
               for (int c = result.Column - 1; c >= newExtentRange.Column && c < panel.FrozenColumns == frozen; c--)
               {
                  if (panel.Columns[c].IsVisible)
                  {
                     if (GridMergeManager.IntersectsEditing(panel, result.Row, c))
                        break;
                     var txt = panel.GetCellText(new GridCellRange(result.Row, c));
                     if (!object.Equals(text, txt))
                        break;
                     result.Column = c;
                  }
               }
               for (int c = result.Column + 1; c <= newExtentRange.Column2 && c < panel.FrozenColumns == frozen; c++)
               {
                  if (panel.Columns[c].IsVisible)
                  {
                     if (GridMergeManager.IntersectsEditing(panel, result.Row, c))
                        break;
                     var txt = panel.GetCellText(new GridCellRange(result.Row, c));
                     if (!object.Equals(text, txt))
                        break;
                     result.Column2 = c;
                  }
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Counterpart of the horizontal merge, running down a column. It is gated by the column's
      /// AllowMerging, stops at group rows and at the editor, and treats whitespace-only text like
      /// empty text, so such cells never merge.
      /// </summary>
      private static GridCellRange GetVerticallyMergedRange(GridPanel panel, GridCellRange extentRange, GridCellRange range)
      {
         var result = new GridCellRange(range);
         var newExtentRange = extentRange;
         bool frozen = result.Row < panel.FrozenRows;
         if (frozen)
         {
            newExtentRange.Row = 0;
            newExtentRange.Row2 = panel.FrozenRows - 1;
         }

         if (panel.Columns[result.Column].AllowMerging)
         {
            var text = panel.GetCellText(result);
            if (!string.IsNullOrWhiteSpace(text))
            {
               // E.g. if rows 0 to 5 of column 2 read X, X, Y, Y, Y, Z and the walk starts at row
               // 3, the upward walk stops at row 1, giving Row 2, and the downward walk stops at
               // row 5, giving Row2 4.
               for (int r = result.Row - 1; r >= newExtentRange.Row && r < panel.FrozenRows == frozen; r--)
               {
                  var row = panel.Rows[r];
                  if (row.IsVisible)
                  {
                     if (row is GridGroupRow || GridMergeManager.IntersectsEditing(panel, r, result.Column))
                        break;
                     var txt = panel.GetCellText(new GridCellRange(r, result.Column));
                     if (!object.Equals(text, txt))
                        break;
                     result.Row = r;
                  }
               }
               for (int r = result.Row + 1; r <= newExtentRange.Row2 && r < panel.FrozenRows == frozen; r++)
               {
                  var row = panel.Rows[r];
                  if (row.IsVisible)
                  {
                     if (row is GridGroupRow || GridMergeManager.IntersectsEditing(panel, r, result.Column))
                        break;
                     var txt = panel.GetCellText(new GridCellRange(r, result.Column));
                     if (!object.Equals(text, txt))
                        break;
                     result.Row2 = r;
                  }
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Only the data cell panel can hold an editor, so header panels never report an
      /// intersection, and neither does any panel when there is no editor range.
      /// </summary>
      private static bool IntersectsEditing(GridPanel panel, int row, int col)
      {
         if (panel.CellType == GridCellType.Cell)
         {
            var editorRange = panel.Grid.EditorRange;
            if (editorRange != null)
            {
               var range = new GridCellRange(row, col);
               return range.Intersects(editorRange);
            }
         }
         return false;
      }
   }
}
