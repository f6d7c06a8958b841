/*
 * Adds row-level commands on top of the base keyboard handling for a FlexGrid. The base handler
 * runs first, and only the keys it leaves unhandled reach the Enter, Escape, Delete and F5
 * branches here. Enter commits the row edit and Escape cancels it. Delete removes the selected
 * range and then puts the cursor and selection back inside whatever cells remain. F5 resets the
 * view before starting a refresh of the collection view.
 */
using System;
using System.Linq;

using C1.Android.Core;
using C1.CollectionView;

using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.OS;
using Android.Opengl;
using Android.Support.V4.View;

using Rect = Android.Graphics.Rect;
using RectF = Android.Graphics.RectF;
using Point = Android.Graphics.Point;
using PointF = Android.Graphics.PointF;
using Math = System.Math;

namespace C1.Android.Grid
{
    class GridKeyboardHandler : GridKeyboardHandlerBase
    {
        /// <summary>
        /// Casts the base Grid to FlexGrid. The cast yields null if some other GridBase was
        /// assigned, and every member below dereferences the result.
        /// </summary>
        new public FlexGrid Grid
        {
            get { return base.Grid as FlexGrid; }
        }

        protected internal override bool HandleKeyDown(global::Android.Views.View.KeyEventArgs e)
        {
            // Base handling runs first, so Enter or Escape with a cell editor open finish that
            // cell edit there. Only keys the base leaves unhandled reach the row-level branches
            // below.
            bool handled = base.HandleKeyDown(e);
            if (!handled)
            {
                if (KeyboardEx.GetKey(e) == Keycode.Enter)
                {
                    // The task is not awaited: the empty continuation is attached and the key is
                    // reported handled immediately, whatever the outcome.
                    this.Grid.FinishRowEditing(false).ContinueWith((t) => { });
                    return true;
                }
                else if (KeyboardEx.GetKey(e) == Keycode.Escape)
                {
                    this.Grid.FinishRowEditing(true).ContinueWith((t) => { });
                    return true;
                }
                else if (KeyboardEx.GetKey(e) == Keycode.Del)
                {
                    Delete();
                    return true;
                }
                else if (KeyboardEx.GetKey(e) == Keycode.F5 &&
                    Grid.CollectionView.CanRefresh())
                {
                    // ChangeView is called with 0, 0 before the refresh starts. RefreshAsync is
                    // not awaited, so the key returns handled while the refresh is still running.
                    Grid.ChangeView(0, 0, null, false);
                    Grid.CollectionView.RefreshAsync();
                    return true;
                }
            }
            return handled;
        }

        /// <summary>
        /// Being async void, callers cannot await it. The finally block runs after the deletion
        /// task completes or throws.
        /// </summary>
        private async void Delete()
        {
            if (!Grid.CanDelete(Grid.Selection))
                return;

            GridCellRange previousCursor = null;
            GridCellRange previousSelection = null;
            try
            {
                // Both ranges are captured before the delete, because the finally block needs them
                // if the grid has cleared its own after the rows are removed.
                previousSelection = Grid.Selection;
                previousCursor = Grid.CursorRange;
                await Grid.Delete(previousSelection);
            }
            finally
            {
                // If the deletion left no cursor, the old one is clamped into the remaining cell
                // area. For example, a cursor on row 9 with 5 rows left moves to row 4. The step
                // is skipped when no rows or columns remain, because the clamp would produce -1.
                if (Grid.CursorRange == null && previousCursor != null && Grid.CellFactory.CellsRowsCount > 0 && Grid.CellFactory.CellsColumnsCount > 0)
                {
                    Grid.SetCursor(
                        new GridCellRange(
                            Math.Min(previousCursor.Row, Grid.CellFactory.CellsRowsCount - 1),
                            Math.Min(previousCursor.Column, Grid.CellFactory.CellsColumnsCount - 1),
                            Math.Min(previousCursor.Row2, Grid.CellFactory.CellsRowsCount - 1),
                            Math.Min(previousCursor.Column2, Grid.CellFactory.CellsColumnsCount - 1)),
                        false);
                }

                // A cleared selection is rebuilt the same way, with each stored index capped at
                // the last remaining row or column.
                if (Grid.Selection == null && previousSelection != null && Grid.CellFactory.CellsRowsCount > 0 && Grid.CellFactory.CellsColumnsCount > 0)
                {
                    Grid.Selection = new GridCellRange(
                            Math.Min(previousSelection.Row, Grid.CellFactory.CellsRowsCount - 1),
                            Math.Min(previousSelection.Column, Grid.CellFactory.CellsColumnsCount - 1),
                            Math.Min(previousSelection.Row, Grid.CellFactory.CellsRowsCount - 1),
                            Math.Min(previousSelection.Column2, Grid.CellFactory.CellsColumnsCount - 1));
                }
            }
        }
    }
}
