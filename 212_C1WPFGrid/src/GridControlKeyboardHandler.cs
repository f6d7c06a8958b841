using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace C1.WPF.Grid
{
  /// <summary>
  /// The keyboard handler used by <see cref="C1GridControl"/>.
  /// </summary>
  public class GridControlKeyboardHandler
  {
    private bool _isEnteringText;

    /// <summary>
    /// Gets or sets the related <see cref="C1GridControl"/>.
    /// </summary>
    public C1GridControl Grid { get; internal set; }

    /// <summary>
    /// Handles the text input.
    /// </summary>
    /// <param name="e">The event data associated with the text composition event.</param>
    protected internal virtual void HandleInput(TextCompositionEventArgs e)
    {
      // Whitespace or empty text composition never starts an edit, so stray spaces from IME or
      // dead keys leave the grid untouched.
      if (string.IsNullOrWhiteSpace(e.Text)) return;

      // Only starts an edit when none is active; otherwise the keystroke belongs to the editor
      // already shown.
      if (Grid.EditorRange == null)
        StartEditingByKeystroke(e);
    }

    /// <summary>
    /// Handles the keystrokes before they reach <see cref="HandleKeyDown"/>.
    /// </summary>
    /// <param name="e">A <see cref="KeyEventArgs" /> that contains the event data.</param>
    /// <returns><c>true</c> if the keystroke was actually handled; <c>false</c> otherwise.</returns>
    protected internal virtual bool HandlePreviewKeyDown(KeyEventArgs e)
    {
      var key = KeyboardEx.GetKey(e);

      // An IME keystroke arrives as ImeProcessed before any text, so the editor must be opened
      // here or the composed text is lost.
      if (key == Key.ImeProcessed && Grid.EditorRange == null && Grid.CursorRange != null)
      {
          if (Grid.StartEditing(Grid.CursorRange, fullEdit: true, focus: true))
          {
              // Pumps the dispatcher down to Background priority so the editor created by
              // StartEditing is in place before the IME composition reaches it.
              Grid.Dispatcher.Invoke(() => { }, DispatcherPriority.Background);

              return true;
          }
      }

      return false;
    }

    /// <summary>
    /// Handles the keydown keystrokes.
    /// </summary>
    /// <param name="e">A <see cref="KeyEventArgs" /> that contains the event data.</param>
    /// <returns><c>true</c> if the keystroke was actually handled; <c>false</c> otherwise.</returns>
    protected internal virtual bool HandleKeyDown(KeyEventArgs e)
    {
      var alt = KeyboardEx.IsAltPressed(e);
      var command = KeyboardEx.IsCommandPressed(e);
      var ctrl = KeyboardEx.IsCtrlPressed(e);
      var shift = KeyboardEx.IsShiftPressed(e);
      var key = KeyboardEx.GetKey(e);
      var ltr = !Grid.IsRTL();

      // Tab cycling is skipped while a keystroke edit is being opened, so a Tab typed in that
      // window is not treated as navigation.
      if (key == Key.Tab && Grid.KeyActionTab == GridTabAction.Cycle && !_isEnteringText)
      {
        var navigableRange = GetVisibleNavigableRange();

        if (Grid.CursorRange != null)
        {
          // don't cycle past first/last cell
          if ((shift && Grid.CursorRange.Row == 0 && Grid.CursorRange.Column == 0) ||
            (!shift && Grid.CursorRange.Row2 == navigableRange.Row2 && Grid.CursorRange.Column2 == navigableRange.Column2))
            return false;
        }

        // Navigation only happens when the current edit commits; if FinishEditing refuses, the key
        // is still reported handled so focus stays on the cell.
        if (Grid.FinishEditing(false, true))
        {
          if (shift)
            Navigate(navigableRange, -1, 0, shift: false, ctrl: false, cycle: true);
          else
            Navigate(navigableRange, 1, 0, shift: false, ctrl: false, cycle: true);
        }

        return true;
      }

      if (key == Key.Left)
      {
        // In full edit mode the arrow keys belong to the editor's caret, so the grid does not
        // handle them.
        if (Grid.EditorRange == null || !Grid.FullEdit)
        {
          if (Grid.FinishEditing(false, true))
            Navigate(GetVisibleNavigableRange(), ltr ? -1 : 1, 0, shift, ctrl);
          return true;
        }
      }
      else if (key == Key.Right)
      {
        if (Grid.EditorRange == null || !Grid.FullEdit)
        {
          if (Grid.FinishEditing(false, true))
            Navigate(GetVisibleNavigableRange(), ltr ? 1 : -1, 0, shift, ctrl);
          return true;
        }
      }
      else if (key == Key.Up)
      {
        if (Grid.EditorRange == null || !Grid.FullEdit)
        {
          if (Grid.FinishEditing(false, true))
            Navigate(GetVisibleNavigableRange(), 0, -1, shift, ctrl);
          return true;
        }
      }
      else if (key == Key.Down)
      {
        if (Grid.EditorRange == null || !Grid.FullEdit)
        {
          if (Grid.FinishEditing(false, true))
            Navigate(GetVisibleNavigableRange(), 0, 1, shift, ctrl);
          return true;
        }
      }
      else if (key == Key.PageUp)
      {
        if (Grid.EditorRange == null || !Grid.FullEdit)
        {
          if (Grid.FinishEditing(false, true))
            NavigatePageUpDown(GetVisibleNavigableRange(), -1, shift);
          return true;
        }
      }
      else if (key == Key.PageDown)
      {
        if (Grid.EditorRange == null || !Grid.FullEdit)
        {
          if (Grid.FinishEditing(false, true))
            NavigatePageUpDown(GetVisibleNavigableRange(), 1, shift);
          return true;
        }
      }
      else if (key == Key.Home)
      {
        if (Grid.FinishEditing(false, true))
          Navigate(GetVisibleNavigableRange(), -1, ctrl ? -1 : 0, shift, ctrl: true, cycle: false);
        return true;
      }
      else if (key == Key.End)
      {
        if (Grid.FinishEditing(false, true))
          Navigate(GetVisibleNavigableRange(), 1, ctrl ? 1 : 0, shift, ctrl: true, cycle: false);
        return true;
      }
      else if (key == Key.F2 ||
              alt && key == Key.Enter) // start editing
      {
        if (Grid.EditorRange == null &&
            Grid.CursorRange != null)
          return Grid.StartEditing(Grid.CursorRange, fullEdit: true, focus: true);
      }
      else if (key == Key.Enter)
      {
        var handled = false;

        if (Grid.EditorRange != null)
        {
          // Committing the edit may fail and leave the editor open, so EditorRange is checked
          // again below before moving the cursor.
          Grid.FinishEditing(false);
          handled = true;
        }

        if (Grid.EditorRange == null)
        {
          if (Grid.KeyActionEnter == GridEnterAction.MoveDown)
          {
            if (Grid.CursorRange != null &&
              Grid.CursorRange.Row < GetVisibleNavigableRange().Row2)
            {
              if (Grid.SetCursor(Grid.CursorRange.Row + 1, Grid.CursorRange.Column))
                Grid.Select(Grid.CursorRange, true, false);
              handled = true;
            }
          }
        }

        return handled;
      }
      else if (key == Key.Escape)
      {
        if (Grid.EditorRange != null)
          return Grid.FinishEditing(true);
      }
      else if (key == Key.A && (ctrl || command)) // select all
      {
        Grid.SelectAll();

        return true;
      }

      return false;
    }

    /// <summary>
    /// Eters the editing mode by key press, if possible.
    /// </summary>
    /// <param name="e">A <see cref="TextCompositionEventArgs" /> that contains the event data.</param>
    /// <returns></returns>
    private async Task StartEditingByKeystroke(TextCompositionEventArgs e)
    {
      try
      {
        _isEnteringText = true;
        if (Grid.CursorRange != null && Grid.StartEditing(Grid.CursorRange, fullEdit: false, focus: true))
        {
          var textBox = Grid.ActiveEditor?.GetChildren(true, true).OfType<TextBox>().FirstOrDefault();
          if (textBox != null)
          {
            // The typed character replaces the editor's contents and the caret goes after it, so
            // further typing appends.
            textBox.Text = e.Text;
            textBox.Focus();
            textBox.SelectionStart = textBox.Text.Length;
          }
        }
      }
      finally
      {
        _isEnteringText = false;
      }
    }

    /// <summary>
    /// Performs a navigation by using arrow keys.
    /// </summary>
    /// <param name="navigableRange">The range returned by <see cref="P:GridControlAdapter.NavigableRange" />.</param>
    /// <param name="deltaX">The horizontal delta.</param>
    /// <param name="deltaY">The vertical delta.</param>
    /// <param name="shift">true when shift pressed; false otherwise.</param>
    /// <param name="ctrl">true when ctrl pressed; false otherwise.</param>
    /// <param name="cycle">true when CycleTabward as active; false otherwise.</param>
    private void Navigate(GridControlRange navigableRange, int deltaX, int deltaY, bool shift, bool ctrl, bool cycle = false)
    {
      var cursor = Grid.CursorRange;
      if (cursor == null)
      {
        // With no cursor, navigation starts from cell (0, 0) unless nothing is navigable.
        if (navigableRange.IsEmpty)
          return;

        cursor = new GridControlRange(0, 0);
      }

      var selection = Grid.Selection;
      if (shift && selection != null && Grid.SelectionMode.IsMultiple())
      {
        // All ranges but the last are kept; only the last (active) selection range is reshaped,
        // and the others are re-added only in MultiRange mode.
        var prefixRanges = Grid.SelectedRanges.SkipLast(1).ToList();

        var currentRange = selection;
        var nextCell = cursor;

        GridControlRange newSelection = null;
        GridControlRange movingCell = null;

        if (ctrl)
        {
          newSelection = currentRange;
          movingCell = nextCell;

          if (deltaY != 0)
          {
            // expand to the edge
            newSelection = new GridControlRange(
              deltaY > 0 ? nextCell.Row : navigableRange.Row, newSelection.Column,
              deltaY > 0 ? Grid.Adapter.RowsCount - nextCell.Row : nextCell.Row + nextCell.RowsCount - navigableRange.Row, newSelection.ColumnsCount);
            movingCell = new GridControlRange(
              deltaY > 0 ? Grid.Adapter.RowsCount - 1 : navigableRange.Row, movingCell.Column);
          }

          if (deltaX != 0)
          {
            // expand to the edge
            newSelection = new GridControlRange(
              newSelection.Row, deltaX > 0 ? nextCell.Column : navigableRange.Column,
              newSelection.RowsCount, deltaX > 0 ? Grid.Adapter.ColumnsCount - nextCell.Column : nextCell.Column + nextCell.ColumnsCount - navigableRange.Column);
            movingCell = new GridControlRange(
              movingCell.Row, deltaX > 0 ? Grid.Adapter.ColumnsCount - 1 : navigableRange.Column);
          }

          // Growing to the edge may cut through merged cells, so the range is widened to cover
          // every merge it touches.
          newSelection = Grid.ExpandToMergedRanges(newSelection);
        }
        else
        {
          if (deltaY != 0)
          {
            // Shift+arrow first tries to shrink the far side away from the cursor; only when that
            // side touches the cursor does the selection grow.
            if (!ReduceSelectionVertically(currentRange, nextCell, deltaY, out newSelection, out movingCell))
              AugmentSelectionVertically(navigableRange, currentRange, nextCell, deltaY, out newSelection, out movingCell);
          }

          if (deltaX != 0)
          {
            if (!ReduceSelectionHorizontally(currentRange, nextCell, deltaX, out newSelection, out movingCell))
              AugmentSelectionHorizontally(navigableRange, currentRange, nextCell, deltaX, out newSelection, out movingCell);
          }
        }

        // Nothing is selected or scrolled when the selection cannot change, e.g. already at the
        // grid edge.
        if (newSelection != null && newSelection != currentRange)
        {
          var newSelectedRanges = new List<GridControlRange>();
          if (Grid.SelectionMode.HasFlag(GridSelectionMode.MultiRange))
            newSelectedRanges.AddRange(prefixRanges);

          newSelectedRanges.Add(newSelection);

          Grid.Select(newSelectedRanges, scrollIntoView: false);
          Grid.ScrollIntoView(movingCell);
        }
      }
      else
      {
        GridControlRange newCursor = null;

        if (cycle)
        {
          newCursor = GetNextRange(navigableRange, cursor, deltaX, deltaY);
        }
        else if (ctrl)
        {
          // expand to the edge
          newCursor = new GridControlRange(
            deltaY == 0 ? cursor.Row : deltaY < 0 ? navigableRange.Row : navigableRange.Row2,
            deltaX == 0 ? cursor.Column : deltaX < 0 ? navigableRange.Column : navigableRange.Column2);
        }
        else
        {
          var row = SumRows(navigableRange, cursor.Row, cursor.Column, deltaY);
          var column = SumColumns(navigableRange, cursor.Row, cursor.Column, deltaX);

          // The result is clamped because SumColumns may return a column just outside the
          // navigable range.
          newCursor = new GridControlRange(
            row: MathEx.Between(navigableRange.Row, navigableRange.Row2, row),
            column: MathEx.Between(navigableRange.Column, navigableRange.Column2, column));
        }

        if (Grid.SetCursor(newCursor.Row, newCursor.Column))
        {
          if (Grid.CursorRange != null)
          {
            // The cursor may land inside a merged cell, so the whole merged range is scrolled to
            // and selected.
            var mergedRange = Grid.Adapter.GetMergedRange(Grid.CursorRange);
            Grid.ScrollIntoView(mergedRange);
            if (Grid.SelectionMode != GridSelectionMode.None)
              Grid.Select(mergedRange, scrollIntoView: false);
          }
        }
      }
    }

    /// <summary>
    /// Performs a page up / page down navigation.
    /// </summary>
    /// <param name="navigableRange">The range returned by <see cref="P:GridControlAdapter.NavigableRange" />.</param>
    /// <param name="pageDeltaY">1 for page down, -1 for page up.</param>
    /// <param name="shift">true when shift pressed; false otherwise.</param>
    private void NavigatePageUpDown(GridControlRange navigableRange, int pageDeltaY, bool shift)
    {
      var cursor = Grid.CursorRange;
      if (cursor == null)
        return;

      var selection = Grid.Selection;
      var grid = Grid;
      var adapter = grid.Adapter;

      // A page is the number of rows in the current view, signed by direction.
      int deltaY = grid.ViewRange.RowsCount * pageDeltaY;

      if (pageDeltaY > 0)
      {
        if (cursor.Row < adapter.GetFrozenRows())
        {
          // When the cursor is in the frozen rows, paging down also adds the frozen rows still
          // below it, so the move reaches the scrolling area.
          deltaY += Math.Max(0, adapter.GetFrozenRows() - cursor.Row);
        }
      }
      else if (pageDeltaY < 0)
      {
        if (Grid.ScrollPosition.Y == 0)
        {
          // At the top scroll position paging up also covers the frozen rows above the navigable
          // start.
          deltaY -= Math.Max(0, adapter.GetFrozenRows() - adapter.NavigableRange.Row);
        }
      }

      if (shift && selection != null && grid.SelectionMode.IsMultiple())
      {
        var currentRange = selection;
        var nextCell = cursor;

        GridControlRange newSelection = null;
        GridControlRange movingCell = null;

        bool collapsing = false;

        if (deltaY != 0)
        {
          int rows = adapter.RowsCount;
          // Growth downward stops at the grid's last row; upward a change is possible while the
          // selection is below the navigable top or spans more than one but not all rows.
          if (deltaY > 0 && currentRange.Row + currentRange.RowsCount < rows ||
              deltaY < 0 && (currentRange.Row > navigableRange.Row || currentRange.RowsCount > 1 && currentRange.RowsCount < rows))
          {
            int row, rowCount;

            if (deltaY > 0)
            {
              row = currentRange.Row;

              // Cursor below the selection's top means the top edge is the moving side, so paging
              // down shrinks from the top; past the cursor it flips to start at the cursor.
              if (nextCell.Row > row)
              {
                row += deltaY;
                rowCount = currentRange.RowsCount - deltaY;

                if (rowCount < 0)
                {
                  row = nextCell.Row;
                  rowCount = deltaY;

                  if (row + rowCount > rows)
                    rowCount = rows - row;
                }
                else if (rowCount == 0)
                {
                  row = nextCell.Row;
                  rowCount = 1;
                }

                collapsing = true;
              }
              else
              {
                row = nextCell.Row;
                rowCount = currentRange.RowsCount + deltaY;

                // Clamped so the selection never runs past the grid's last row.
                if (row + rowCount > rows)
                  rowCount = rows - row;
              }
            }
            else if (adapter.GetRowAtPosition(grid.ContentPanel.DisplayRange, grid.ContentPanel.Viewport.Top, floor: false) > 1)
            {
              // not the first partially visible row

              row = currentRange.Row;

              if (nextCell.Row > row)
              {
                row += deltaY;
                if (row < navigableRange.Row)
                  row = navigableRange.Row;
                rowCount = currentRange.RowsCount - deltaY;
                collapsing = true;
              }
              else
              {
                rowCount = currentRange.RowsCount + deltaY;

                // Paging up past the anchored top flips the selection to run from the new top down
                // to the old top; example: row 10, 3 rows, delta -5 gives row 5 with 6 rows.
                if (rowCount < 0)
                {
                  row += deltaY;
                  rowCount = -deltaY + 1;

                  // Clamping to the navigable top keeps the range ending at the cursor row.
                  if (row < navigableRange.Row)
                  {
                    row = navigableRange.Row;
                    rowCount = nextCell.Row - row + 1;
                  }

                  collapsing = true;
                }
                else if (rowCount == 0)
                {
                  rowCount = 1;
                }
              }
            }
            else
            {
              // Reached when the first fully visible row is at most 1, i.e. the view is at the
              // top: the selection is pulled back to end at the cursor.
              row = Math.Max(navigableRange.Row, currentRange.Row + deltaY);
              rowCount = currentRange.Row + currentRange.RowsCount - deltaY;

              if (row + rowCount > nextCell.Row)
                rowCount = nextCell.Row - row + 1;

              collapsing = true;
            }

            var rangeToBe = new GridControlRange(row, currentRange.Column, rowCount, currentRange.ColumnsCount);

            newSelection = grid.ExpandToMergedRanges(rangeToBe);
            movingCell = new GridControlRange(
              collapsing ? newSelection.Row : newSelection.Row + Math.Max(0, newSelection.RowsCount - 1), -1);
          }
        }

        if (newSelection != null && newSelection != currentRange)
        {
          // A target in the frozen rows cannot be reached by ScrollIntoView, so the view is reset
          // to offset 0 instead.
          if (movingCell.Row < adapter.GetFrozenRows())
            grid.ChangeView(null, verticalOffset: 0);
          else
            grid.ScrollIntoView(movingCell);

          grid.Select(newSelection, scrollIntoView: false);
        }
      }
      else
      {
        var newCursor = new GridControlRange(
            row: MathEx.Between(navigableRange.Row, navigableRange.Row2, SumRows(navigableRange, cursor.Row, cursor.Column, deltaY)),
            column: MathEx.Between(navigableRange.Column, navigableRange.Column2, SumColumns(navigableRange, cursor.Row, cursor.Column, 0)));

        if (grid.SetCursor(newCursor.Row, newCursor.Column))
        {
          if (Grid.CursorRange != null)
          {
            var mergedRange = grid.Adapter.GetMergedRange(Grid.CursorRange);

            if (mergedRange.Row < adapter.GetFrozenRows())
              grid.ChangeView(null, verticalOffset: 0);
            else
              grid.ScrollIntoView(mergedRange);

            if (grid.SelectionMode != GridSelectionMode.None)
              grid.Select(mergedRange, scrollIntoView: false);
          }
        }
      }
    }

    /// <summary>
    /// Gets the range where a navigation can be allowed.
    /// </summary>
    /// <returns>The range of cells that is navigable and unobstructed by (partially) hidden rows and columns.</returns>
    /// <remarks>
    /// This method excludes hidden and partially hidden columns, and rows.
    /// </remarks>
    private GridControlRange GetVisibleNavigableRange()
    {
      var navigableRange = Grid.Adapter.NavigableRange;

      var top = navigableRange.Row;
      // Hidden rows and columns at each edge are trimmed; if all are hidden, the size clamps to 0
      // and the range is empty.
      for (; top <= navigableRange.Row2 && !Grid.Adapter.GetRowInfo(top).IsVisible; top++) ;

      var bottom = navigableRange.Row2;
      for (; bottom >= navigableRange.Row && !Grid.Adapter.GetRowInfo(bottom).IsVisible; bottom--) ;

      var left = navigableRange.Column;
      for (; left <= navigableRange.Column2 && !Grid.Adapter.GetColumnInfo(left).IsVisible; left++) ;

      var right = navigableRange.Column2;
      for (; right >= navigableRange.Column && !Grid.Adapter.GetColumnInfo(right).IsVisible; right--) ;

      return new GridControlRange(top, left, Math.Max(0, bottom - top + 1), Math.Max(0, right - left + 1));
    }

    /// <summary>
    /// Computes the next cell in the cycling sequence.
    /// </summary>
    /// <param name="navigableRange">The range returned by <see cref="P:GridControlAdapter.NavigableRange" />.</param>
    /// <param name="current">The current cell.</param>
    /// <param name="deltaX">The horizontal delta.</param>
    /// <param name="deltaY">The vertical delta.</param>
    /// <returns>The next cell within the cycling sequence depending on the iterations offset.</returns>
    /// <remarks>
    /// The sequence is order by columns within the first row, then by columns within the second row, etc.
    /// </remarks>
    private GridControlRange GetNextRange(GridControlRange navigableRange, GridControlRange current, int deltaX, int deltaY)
    {
      bool found = false;

      int targetRow = SumRows(navigableRange, current.Row, current.Column, deltaY);
      int targetColumn = SumColumns(navigableRange, current.Row, current.Column, deltaX);

      // Wraps at the row edges to row 0 or the last row, skipping cells covered by a merge
      // starting on an earlier row so Tab stops once per merged cell.
      while (targetRow <= navigableRange.Row2 && !found)
      {
        while (targetColumn <= navigableRange.Column2 + 1 && !found)
        {
          if (targetColumn > navigableRange.Column2)
          {
            targetColumn = navigableRange.Column;
            targetRow = targetRow + 1 > navigableRange.Row2 ? 0 : targetRow + 1;
          }
          else if (targetColumn < navigableRange.Column)
          {
            targetColumn = navigableRange.Column2;
            targetRow = targetRow - 1 < 0 ? navigableRange.Row2 : targetRow - 1;
          }

          var mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(targetRow, targetColumn));

          // A merge starting on an earlier row was already visited, so the search jumps past it in
          // the travel direction.
          if (mergedRange.Row < targetRow)
          {
            // move on to previous/next range
            targetColumn = Math.Sign(deltaX) > 0 ? mergedRange.Column2 + 1 : mergedRange.Column - 1;
          }
          else
          {
            found = true;
          }
        }
      }

      return new GridControlRange(targetRow, targetColumn);
    }

    /// <summary>
    /// Handles the selection reduction along the vertical axis.
    /// </summary>
    /// <param name="selection">The <see cref="C1GridControl.Selection"/>.</param>
    /// <param name="cursor">The <see cref="C1GridControl.CursorRange"/>.</param>
    /// <param name="deltaY">The vertical delta.</param>
    /// <param name="newSelection">The new selection to be equal <paramref name="selection"/> minus a row.</param>
    /// <param name="movingCell">The cell to be scrolled into view: the previous or the next cell.</param>
    /// <returns><c>true</c> if successfully reduced the selection; <c>false</c> otherwise.</returns>
    private bool ReduceSelectionVertically(GridControlRange selection, GridControlRange cursor, int deltaY, out GridControlRange newSelection, out GridControlRange movingCell)
    {
      // The outer edge opposite to the movement is the row that can be dropped, widened to whole
      // merged cells.
      var lookupRange = new GridControlRange(
        deltaY > 0 ? selection.Row : selection.Row + selection.RowsCount - 1, selection.Column,
        1, selection.ColumnsCount);

      lookupRange = Grid.ExpandToMergedRanges(lookupRange);

      // The edge is removed only if it does not contain the cursor, so the anchor cell always
      // stays selected.
      if (!lookupRange.Intersects(cursor))
      {
        newSelection = selection.SubstractRows(lookupRange);
        movingCell = new GridControlRange(
          deltaY > 0 ? newSelection.Row : newSelection.Row + newSelection.RowsCount - 1, -1);
        return true;
      }

      newSelection = null;
      movingCell = null;
      return false;
    }


    /// <summary>
    /// Handles the selection extension along the vertical axis.
    /// </summary>
    /// <param name="navigableRange">The range returned by <see cref="P:GridControlAdapter.NavigableRange" />.</param>
    /// <param name="selection">The <see cref="C1GridControl.Selection"/>.</param>
    /// <param name="deltaY">The vertical delta.</param>
    /// <param name="newSelection">The new selection to be equal <paramref name="selection"/> plus a row.</param>
    /// <param name="movingCell">The cell to be scrolled into view: the previous or the next cell.</param>
    /// <returns><c>true</c> if successfully extended the selection; <c>false</c> otherwise.</returns>
    private bool AugmentSelectionVertically(GridControlRange navigableRange, GridControlRange selection, GridControlRange cursor, int deltaY, out GridControlRange newSelection, out GridControlRange movingCell)
    {
        // Growth is bounded by the grid's last row downward and by the navigable top upward.
        if (deltaY > 0 && selection.Row + selection.RowsCount < Grid.Adapter.RowsCount ||
        deltaY < 0 && selection.Row > navigableRange.Row)
      {
        // must cross the previous/next merged range
        var potentialSelection = new GridControlRange(
          deltaY > 0 ? selection.Row : selection.Row - 1, selection.Column, selection.RowsCount + 1, selection.ColumnsCount);

        newSelection = Grid.ExpandToMergedRanges(potentialSelection);
        movingCell = new GridControlRange(
          deltaY > 0 ? newSelection.Row + Math.Max(0, newSelection.RowsCount - 1) : newSelection.Row, -1);

        return true;
      }

      newSelection = null;
      movingCell = null;
      return false;
    }

    /// <summary>
    /// Handles the selection reduction along the horizontal axis.
    /// </summary>
    /// <param name="selection">The <see cref="C1GridControl.Selection"/>.</param>
    /// <param name="cursor">The <see cref="C1GridControl.CursorRange"/>.</param>
    /// <param name="deltaX">The horizontal delta.</param>
    /// <param name="newSelection">The new selection to be equal <paramref name="selection"/> minus a column.</param>
    /// <param name="movingCell">The cell to be scrolled into view: the previous or the next cell.</param>
    /// <returns><c>true</c> if successfully reduced the selection; <c>false</c> otherwise.</returns>
    private bool ReduceSelectionHorizontally(GridControlRange selection, GridControlRange cursor, int deltaX, out GridControlRange newSelection, out GridControlRange movingCell)
    {
      // The column on the side opposite to the movement is the one that can be dropped.
      var potentialColumn = deltaX > 0 ? selection.Column : selection.Column + selection.ColumnsCount - 1;
      var lookupRange = new GridControlRange(selection.Row, potentialColumn, selection.RowsCount, 1);
      lookupRange = Grid.ExpandToMergedRanges(lookupRange);

      if (!lookupRange.Intersects(cursor))
      {
        newSelection = selection.SubstractColumns(lookupRange);
        movingCell = new GridControlRange(-1,
          deltaX > 0 ? newSelection.Column : newSelection.Column + newSelection.ColumnsCount - 1);
        return true;
      }

      newSelection = null;
      movingCell = null;
      return false;
    }

    /// <summary>
    /// Handles the selection extension along the horizontal axis.
    /// </summary>
    /// <param name="navigableRange">The range returned by <see cref="P:GridControlAdapter.NavigableRange" />.</param>
    /// <param name="selection">The <see cref="C1GridControl.Selection"/>.</param>
    /// <param name="deltaX">The horizontal delta.</param>
    /// <param name="newSelection">The new selection to be equal <paramref name="selection"/> plus a column.</param>
    /// <param name="movingCell">The cell to be scrolled into view: the previous or the next cell.</param>
    /// <returns><c>true</c> if successfully extended the selection; <c>false</c> otherwise.</returns>
    private bool AugmentSelectionHorizontally(GridControlRange navigableRange, GridControlRange selection, GridControlRange cursor, int deltaX, out GridControlRange newSelection, out GridControlRange movingCell)
    {
      // Growth is bounded by the grid's last column rightward and the navigable left edge
      // leftward.
      if (deltaX > 0 && selection.Column + selection.ColumnsCount < Grid.Adapter.ColumnsCount ||
        deltaX < 0 && selection.Column > navigableRange.Column)
      {
        // must cross the previous/next merged range
        var potentialColumn = deltaX > 0 ? selection.Column : selection.Column - 1;
        var potentialSelection = new GridControlRange(selection.Row, potentialColumn, selection.RowsCount, selection.ColumnsCount + 1);

        newSelection = Grid.ExpandToMergedRanges(potentialSelection);
        movingCell = new GridControlRange(-1,
          deltaX > 0 ? newSelection.Column + Math.Max(0, newSelection.ColumnsCount - 1) : newSelection.Column);
        return true;
      }

      newSelection = null;
      movingCell = null;
      return false;
    }

    /// <summary>
    /// Computes the row taking hidden rows into account.
    /// </summary>
    /// <param name="navigableRange">The range returned by <see cref="P:GridControlAdapter.NavigableRange" />.</param>
    /// <param name="row">The seed row thereby assumed to be visible.</param>
    /// <param name="column">The seed column.</param>
    /// <param name="delta">The vertical offset in multiple visible rows.</param>
    /// <returns>The row index after offset taking hidden rows into account.</returns>
    private int SumRows(GridControlRange navigableRange, int row, int column, int delta)
    {
      // Each step jumps over the whole merged range and counts only visible rows; at the grid edge
      // the last visible row reached is kept.
      int currentRow = row, newRow = row;
      while (Math.Abs(delta) > 0)
      {
        var mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(currentRow, column));
        currentRow = Math.Sign(delta) > 0 ? mergedRange.Row2 + 1 : mergedRange.Row - 1;
        // Stops at row 0 or the navigable bottom, leaving newRow at the last counted row.
        if (currentRow < 0 || currentRow > navigableRange.Row2) break;

        if (Grid.Adapter.GetRowInfo(currentRow).IsVisible)
        {
          delta -= Math.Sign(delta);
          newRow = currentRow;
        }
      }

      return newRow;
    }

    /// <summary>
    /// Computes the column taking hidden columns into account.
    /// </summary>
    /// <param name="navigableRange">The range returned by <see cref="P:GridControlAdapter.NavigableRange" />.</param>
    /// <param name="row">The seed row.</param>
    /// <param name="column">The seed column thereby assumed to be visible.</param>
    /// <param name="delta">The horizontal offset in multiple visible columns.</param>
    /// <returns>The column index after offset taking hidden columns into account.</returns>
    private int SumColumns(GridControlRange navigableRange, int row, int column, int delta)
    {
      int currentColumn = column, newColumn = column;
      while (Math.Abs(delta) > 0)
      {
        var mergedRange = Grid.Adapter.GetMergedRange(new GridControlRange(row, currentColumn));
        currentColumn = Math.Sign(delta) > 0 ? mergedRange.Column2 + 1 : mergedRange.Column - 1;
        // Unlike SumRows, an out-of-range column is returned as is and callers clamp it.
        if (currentColumn < 0 || currentColumn > navigableRange.Column2)
        {
          newColumn = currentColumn;
          break;
        }

        if (Grid.Adapter.GetColumnInfo(currentColumn).IsVisible)
        {
          delta -= Math.Sign(delta);
          newColumn = currentColumn;
        }
      }

      return newColumn;
    }
  }
}
