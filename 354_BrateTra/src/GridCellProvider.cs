/*
 * Exposes one cell of a BrateTraBase grid to UI Automation, identified only by its row and column
 * indices and reaching the grid through the owning GridProvider. Every query reads the live grid
 * on demand, so the provider holds no cell state beyond its coordinates and falls back to defaults
 * such as false, null or an empty rectangle once the grid is gone. Neighbour and header cells are
 * fetched through the GridCellsProvider held by the grid provider, and tree glyph cells expose a
 * CellGlyphProvider as their only child. Invoke, value, grid item and selection members translate
 * into grid sorting, editing and selection calls.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.Accessibility;
using C1.Win.BrateTra;

/// <summary>
/// Acts both as a fragment under the grid provider and as a fragment root for its own glyph child,
/// so it answers FragmentRoot queries upward and hit tests downward.
/// </summary>
internal class GridCellProvider :
IRawElementProviderFragmentRoot, IRawElementProviderFragment,
IRawElementProviderSimple, ITableItemProvider, IGridItemProvider,
IInvokeProvider, IValueProvider, ISelectionItemProvider
{
  private GridProvider _gridProvider;
  /// <summary>
  /// Absolute grid indices that include fixed rows and columns; the constructor does not check
  /// them, and only Name, AccessibleRole and AccessibleState test their bounds.
  /// </summary>
  private int _row;
  private int _col;

  internal GridCellProvider(GridProvider grid, int row, int col)
  {
    _gridProvider = grid;
    _row = row;
    _col = col;
  }

  internal int Row
  {
    get { return _row; }
  }

  internal int Column
  {
    get { return _col; }
  }

  public bool IsSelected
  {
    get
    {
      var grid = Grid;
      if (grid == null)
        return false;
      return grid.IsCellSelected(Row, Column);
    }
  }

  public IRawElementProviderSimple SelectionContainer
  {
    get { return CellsWrapper; }
  }

  #region IRawElementProviderSimple Interface

  object IRawElementProviderSimple.GetPatternProvider(int patternId)
  {
    // Only these four pattern ids get this object back; any other id gets null.
    if (patternId == GridItemPatternIdentifiers.Pattern.Id)
      return this;
    else if (patternId == TableItemPatternIdentifiers.Pattern.Id)
      return this;
    else if (patternId == InvokePatternIdentifiers.Pattern.Id)
      return this;
    else if (patternId == ValuePatternIdentifiers.Pattern.Id)
      return this;

    return null;
  }

  object IRawElementProviderSimple.GetPropertyValue(int propertyId)
  {
    if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
      return Name;
    if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
      return ControlType.DataItem.Id;
    if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
    {
      var grid = Grid;
      if (grid == null)
        return false;
      return grid.Enabled;
    }
    if (propertyId == AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
    {
      // Focus flags come from AccessibleState, which sets Focusable and Focused only for non-fixed
      // rows, so header cells report neither.
      return ((AccessibleState & AccessibleStates.Focused) == AccessibleStates.Focused);
    }
    if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
    {
      return ((AccessibleState & AccessibleStates.Focusable) == AccessibleStates.Focusable);
    }
    if (propertyId == AutomationElementIdentifiers.IsGridItemPatternAvailableProperty.Id)
      return true;
    if (propertyId == AutomationElementIdentifiers.IsTableItemPatternAvailableProperty.Id)
      return true;
    if (propertyId == AutomationElementIdentifiers.IsInvokePatternAvailableProperty.Id)
      return true;
    if (propertyId == AutomationElementIdentifiers.IsValuePatternAvailableProperty.Id)
      return true;
    return null;
  }

  ProviderOptions IRawElementProviderSimple.ProviderOptions
  {
    get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
  }

  IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
  {
    // No host provider is returned because the cell has no window of its own; it lives inside the
    // grid's provider tree.
    get { return null; }
  }

  #endregion IRawElementProviderSimple Interface

  #region IRawElementProviderFragment Interface

  IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
  {
    // Siblings are the left and right neighbours in the same row; both child directions yield the
    // single glyph child, or null when the cell has none.
    switch (direction)
    {
      case NavigateDirection.Parent:
        return _gridProvider;
      case NavigateDirection.PreviousSibling:
        return PreviousCell();
      case NavigateDirection.NextSibling:
        return NextCell();
      case NavigateDirection.FirstChild:
      case NavigateDirection.LastChild:
        return GetChild();
      default:
        return null;
    }
  }

  int[] IRawElementProviderFragment.GetRuntimeId()
  {
    // The id is built from the cell position, so two providers for the same cell compare equal;
    // row 2, column 5 gives {3, 2, 5}.
    return new int[] { 3, _row, _col };
  }

  IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
  {
    return null;
  }

  void IRawElementProviderFragment.SetFocus()
  {
    var grid = Grid;
    if (grid == null)
      return;
    // The grid is focused first, and the cursor row and column are assigned only when they differ
    // from this cell, row before column.
    grid.Focus();
    if (grid.Row != _row)
      grid.Row = _row;
    if (grid.Col != _col)
      grid.Col = _col;
  }

  Rect IRawElementProviderFragment.BoundingRectangle
  {
    get
    {
      var grid = Grid;
      if (grid == null)
        return System.Windows.Rect.Empty;
      // The display rectangle is in grid client coordinates and is converted to screen
      // coordinates, which UI Automation expects.
      var rectangle = grid.GetCellRectDisplay(_row, _col);
      var screenRect = grid.RectangleToScreen(rectangle);
      return new System.Windows.Rect(screenRect.X, screenRect.Y, screenRect.Width, screenRect.Height);
    }
  }
  

  IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
  {
    get { return _gridProvider; }
  }

  #endregion IRawElementProviderFragment Interface

  #region IRawElementProviderFragmentRoot

  IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
  {
    // Only the glyph child can be hit here; a point outside it, or a cell with no glyph, yields
    // null.
    IRawElementProviderFragment fc = GetChild();
    if (fc != null)
    {
      var rect = fc.BoundingRectangle;
      if (rect.Contains(x, y))
        return fc;
    }
    return null;
  }

  IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
  {
    // Returns this cell only when the grid has focus and its cursor sits on this cell.
    return FocusedCell();
  }

  #endregion IRawElementProviderFragmentRoot

  #region IGridItemProvider

  int IGridItemProvider.Row
  {
    // Row and column report the top-left of the merged range, so every cell of a merged block
    // reports the block's origin.
    get { return Range.TopRow; }
  }

  int IGridItemProvider.Column
  {
    get { return Range.LeftCol; }
  }

  int IGridItemProvider.RowSpan
  {
    // Spans are inclusive; a merged range over rows 2 to 4 gives 4 - 2 + 1 = 3.
    get { return (Range.BottomRow - Range.TopRow + 1); }
  }

  int IGridItemProvider.ColumnSpan
  {
    get { return (Range.RightCol - Range.LeftCol + 1); }
  }

  IRawElementProviderSimple IGridItemProvider.ContainingGrid
  {
    get { return CellsWrapper; }
  }

  #endregion IGridItemProvider

  #region ITableItemProvider

  /// <summary>
  /// Row headers are the fixed columns of this row, one provider each; with Cols.Fixed = 1 the
  /// array holds only cell (_row, 0), and with no fixed columns the result is null.
  /// </summary>
  IRawElementProviderSimple[] ITableItemProvider.GetRowHeaderItems()
  {
    var grid = Grid;
    var cols = grid?.Cols;
    if (cols == null)
      return null;
    var colSize = cols.Fixed;
    if (colSize == 0)
      return null;
    IRawElementProviderSimple[] rowHeaders = new IRawElementProviderSimple[colSize];
    for (int i = 0; i < colSize; i++)
    {
      rowHeaders[i] = GetCell(_row, i);
    }
    return rowHeaders;
  }

  /// <summary>
  /// Column headers are the fixed rows of this column, built the same way as the row headers.
  /// </summary>
  IRawElementProviderSimple[] ITableItemProvider.GetColumnHeaderItems()
  {
    var grid = Grid;
    var rows = grid?.Rows;
    if (rows == null)
      return null;
    var rowSize = rows.Fixed;
    if (rowSize == 0)
      return null;
    IRawElementProviderSimple[] colHeaders = new IRawElementProviderSimple[rowSize];
    for (int i = 0; i < rowSize; i++)
    {
      colHeaders[i] = GetCell(i, _col);
    }
    return colHeaders;
  }
  #endregion

  #region IInvokeProvider

  void IInvokeProvider.Invoke()
  {
    var role = AccessibleRole;
    switch (role)
    {
      case AccessibleRole.ColumnHeader:
        {
          var grid = Grid;
          if (grid == null)
            return;
          var cols = grid.Cols;
          if (cols == null)
            return;
          var col = cols[_col];
          if (col == null)
            return;
          // A header invoke sorts when both the grid and the column allow sorting; otherwise it
          // selects the whole column, but only in the selection modes listed below, and does
          // nothing in the others.
          if (grid.AllowSorting != AllowSortingEnum.None && col.AllowSorting)
          {
            grid.SortColumn(_col);
          }
          else
          {
            switch (grid.SelectionMode)
            {
              case SelectionModeEnum.Default:
              case SelectionModeEnum.Column:
              case SelectionModeEnum.ColumnRange:
                col.Selected = true;
                break;

            }
          }
        }
        break;

      case AccessibleRole.RowHeader:
        {
          var grid = Grid;
          if (grid == null)
            return;
          var rows = grid.Rows;
          if (rows == null)
            return;
          var row = rows[_row];
          if (row == null)
            return;
          switch (grid.SelectionMode)
            {
              case SelectionModeEnum.Default:
              case SelectionModeEnum.Row:
              case SelectionModeEnum.RowRange:
              case SelectionModeEnum.ListBox:
                row.Selected = true;
                break;
            }
        }
        break;

      case AccessibleRole.Cell:
        {
          var grid = Grid;
          if (grid == null)
            return;
          // Invoking a data cell opens the editor only when the grid reports the cell editable.
          if (grid.IsEditable(_row, _col))
          {
            grid.StartEditing(_row, _col);
          }
        }
        break;

      default:
        break;
    }
  }

  #endregion IInvokeProvider

  #region IValueProvider

  bool IValueProvider.IsReadOnly
  {
    get
    {
      var grid = Grid;
      if (grid == null)
        return true;
      return !grid.IsEditable(_row, _col);
    }
  }

  void IValueProvider.SetValue(string value)
  {
    var grid = Grid;
    if (grid == null || !grid.IsEditable(_row, _col))
      return;
    // The string is written through SetData; the call is silently ignored when the grid is gone or
    // the cell is not editable.
    grid.SetData(_row, _col, value, true);
  }

  string IValueProvider.Value
  {
    get
    {
      var grid = Grid;
      if (grid == null)
        return null;
      // Returns the formatted display text, not the raw stored value.
      return grid.GetDataDisplay(_row, _col);
    }
  }

  #endregion IValueProvider

  private CellRange Range
  {
    get
    {
      var grid = Grid;
      // Only BrateTra is asked for merged ranges; other grid bases report single-cell ranges.
      var grid3 = grid as C1.Win.BrateTra.BrateTra;
      if (grid3 != null)
        return grid3.GetMergedRange(_row, _col);
      // When Grid is null the range is CellRange.Empty.
      return grid?.GetCellRange(_row, _col) ?? CellRange.Empty;
    }
  }

  private bool HasGlyph
  {
    get
    {
      var tree = Grid?.Tree;
      if (tree == null)
        return false;
      return tree.IsGlyphCell(_row, _col);
    }
  }

  internal C1.Win.BrateTra.BrateTraBase Grid
  {
    get { return _gridProvider?.Grid; }
  }
  private GridCellsProvider CellsWrapper
  {
    get { return _gridProvider?.Cells; }
  }

  private string Name
  {
    get
    {
      // Column 3 named "Price" at row 5 yields "Price Row 5"; an unnamed or out-of-range column
      // keeps "Column 3 Row 5".
      string name = string.Format("Column {0} Row {1}", Column, Row);
      var cols = Grid?.Cols;
      if (cols == null)
        return name;
      if (Column < 0 || cols.Count <= Column)
        return name;
      var colName = cols[Column].Name;
      if (!string.IsNullOrEmpty(colName))
        name = string.Format("{0} Row {1}", colName, Row);
      return name;
    }
  }

  private AccessibleRole AccessibleRole
  {
    get
    {
      var rows = Grid?.Rows;
      if (rows == null)
        return AccessibleRole.Default;
      // Rows out of range give Default; rows below the fixed count are column headers, and all
      // other rows are data cells.
      if (_row < 0 || rows.Count <= _row)
        return AccessibleRole.Default;
      if (_row < rows.Fixed)
        return AccessibleRole.ColumnHeader;
      return AccessibleRole.Cell;
    }
  }

  private AccessibleStates AccessibleState
  {
    get
    {
      AccessibleStates state = AccessibleStates.Default;
      var grid = Grid;
      if (grid == null)
        return state;
      var rows = grid.Rows;
      if (rows == null)
        return state;
      if (_row < 0 || rows.Count <= _row)
        return state;
      var cols = grid.Cols;
      if (cols == null)
        return state;
      if (_col < 0 || cols.Count <= _col)
        return state;
      // Only data cells get Focusable, Selectable, Focused and Selected; header cells can get only
      // Invisible.
      if (AccessibleRole == AccessibleRole.Cell)
      {
        state |= AccessibleStates.Focusable | AccessibleStates.Selectable;
        if (grid.Focused && _row == grid.Row && _col == grid.Col)
          state |= AccessibleStates.Focused;
        // A cell counts as selected if its whole row or column is selected or it lies inside the
        // current selection range.
        if (rows[_row].Selected || cols[_col].Selected || grid.Selection.Contains(_row, _col))
          state |= AccessibleStates.Selected;
      }
      // Hiding either the row or the column makes the cell invisible.
      if (!rows[_row].Visible || !cols[_col].Visible)
        state |= AccessibleStates.Invisible;
      return state;
    }
  }

  private GridCellProvider GetCell(int row, int col)
  {
    if (CellsWrapper == null)
      return null;
    return CellsWrapper.GetCell(row, col);
  }

  private GridCellProvider PreviousCell()
  {
    return GetCell(_row, _col - 1);
  }

  private GridCellProvider NextCell()
  {
    return GetCell(_row, _col + 1);
  }

  private GridCellProvider PreviousRow()
  {
    return GetCell(_row - 1, _col);
  }

  private GridCellProvider NextRow()
  {
    return GetCell(_row + 1, _col);
  }

  private GridCellProvider CurrentCell()
  {
    var grid = Grid;
    if (grid == null)
      return null;
    // Only the cell under the grid cursor is current; any other cell yields null.
    if (grid.Row != _row || grid.Col != _col)
      return null;
    return this;
  }

  private GridCellProvider FocusedCell()
  {
    var grid = Grid;
    if (grid == null)
      return null;
    if (!grid.Focused)
      return null;
    return CurrentCell();
  }

  internal CellGlyphProvider GetChild()
  {
    // Creates a new glyph provider on every call instead of reusing one.
    if (HasGlyph)
      return new CellGlyphProvider(this, _row, _col);
    return null;
  }

  internal void RaiseAutomationEvent(AutomationEvent eventId)
  {
    // Raises the requested event, then an IsSelected change whose old value is taken as the
    // opposite of the current one.
    UiAutomationExt.RaiseUiaEvent(this, eventId, null);
    UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(SelectionItemPatternIdentifiers.IsSelectedProperty, !IsSelected, IsSelected));
  }

  #region ISelectionItemProvider
  /// <summary>
  /// Selects the grid item.
  /// </summary>
  public void Select()
  {
    var grid = Grid;
    if (grid == null)
      return;
    // Replaces the whole selection with this single cell.
    grid.Select(Row, Column);
  }

  /// <summary>
  /// Adds the grid item to the selection.
  /// </summary>
  public void AddToSelection()
  {
    var grid = Grid;
    if (grid == null || IsSelected)
      return;
    // Moving the far selection corner here stretches the range from the cursor cell to this cell;
    // an already selected cell is left alone.
    grid.RowSel = Row;
    grid.ColSel = Column;
  }

  /// <summary>
  /// Removes the grid item from the selection.
  /// </summary>
  public void RemoveFromSelection()
  {
    var grid = Grid;
    if (grid == null || IsSelected == false)
      return;
    if ((grid.SelectionMode != SelectionModeEnum.MultiRange) || grid.Selection.Contains(Row, Column))
    {
      // Outside MultiRange, or when the cell lies in the current range, the far corner moves one
      // row up and one column left; with the cursor at (1,1) and the corner at (4,4), removing
      // (4,4) sets RowSel 3 and ColSel 3.
      grid.RowSel = Row - 1;
      grid.ColSel = Column - 1;
      return;
    }
    // Otherwise the selection is reset to a list holding only the current Selection range.
    grid.Select(new List<CellRange>() { grid.Selection });
  }
  #endregion
}
