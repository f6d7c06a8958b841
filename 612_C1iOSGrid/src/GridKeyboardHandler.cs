/*
 * Extends the shared keyboard handling for FlexGrid. Keys the base handler leaves unhandled are
 * mapped so Enter commits row editing, Escape cancels it, and Delete acts on the current
 * selection.
 */
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Grid
{
   internal class GridKeyboardHandler : GridKeyboardHandlerBase
   {
      public FlexGrid Grid { get { return base.Grid as FlexGrid; } }

      protected internal override bool HandleKeyDown(UIKeyCommand e)
      {
         bool result = base.HandleKeyDown(e);
         if (!result)
         {
            if (KeyboardEx.GetKey(e) == KeyboardEx.Enter)
            {
               Grid.FinishRowEditing(false);
               return true;
            }
            if (KeyboardEx.GetKey(e) == KeyboardEx.Escape)
            {
               Grid.FinishRowEditing(true);
               return true;
            }
            // delete
            if (KeyboardEx.GetKey(e) == KeyboardEx.Delete && Grid.Selection != null)
            {
               // Cell and CellRange modes clear cell contents, Row deletes the selected row and
               // RowRange deletes rows Row through Row2. Any other mode falls through and returns
               // the base result, false.
               if (Grid.SelectionMode == GridSelectionMode.Cell || Grid.SelectionMode == GridSelectionMode.CellRange)
               {
                  Grid.DeleteContent(Grid.Selection);
                  return true;
               }
               if (Grid.SelectionMode == GridSelectionMode.Row)
               {
                  Grid.DeleteRow(Grid.Selection.Row);
                  return true;
               }
               if (Grid.SelectionMode == GridSelectionMode.RowRange)
               {
                  Grid.DeleteRows(Grid.Selection.Row, Grid.Selection.Row2);
                  return true;
               }
            }
         }
         return result;
      }
   }
}
