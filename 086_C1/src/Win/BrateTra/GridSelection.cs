/*
 * Keeps the grid's current cell range and selection mode, and sends each change through GridCore
 * notifications so the grid can veto it, repaint and scroll. SelectRange and SelectCell share one
 * order: store PreviousSelection and PendingSelection, send BeforeSelChange, stop if
 * IsSelectionLocked is set (unless forced), then commit, update row flags and repaint. In ListBox
 * mode each row's Selected flag holds the selection alongside the stored range. SetSelection
 * records the row and column objects at the range's corners. ValidateSelection later feeds them to
 * ClampIndex, so the range follows those objects when indices shift, or is pulled back inside the
 * grid.
 */
using System;
namespace C1.Win.BrateTra {
 using System.Drawing;
 using System.Drawing.Drawing2D;
 using System.Drawing.Design;
 using System.ComponentModel.Design;
 using System.Windows.Forms; using System.Windows.Forms.VisualStyles;

 internal partial class GridSelection {
  internal GridSelection( GridCore grid ) {
   Grid = grid;
   SelectionMode = SelectionModeEnum.Default;
   // A row and column of -2 marks no selection. IsOutOfBounds accepts -2 and -1 as markers but
   // nothing lower.
   Selection = new CellRange( Grid, -2, -2 );
  }
  internal GridCore Grid = null;
  internal SelectionModeEnum SelectionMode = SelectionModeEnum.Default;
  internal CellRange Selection;
  internal CellRange PreviousSelection;
  internal CellRange PendingSelection;
  /// <summary>
  /// Row and column objects at the selection corners, recorded by SetSelection; ValidateSelection
  /// uses them to find the same rows and columns after indices shift.
  /// </summary>
  internal RowCol RowStart;
  internal RowCol RowEnd;
  internal RowCol ColStart;
  internal RowCol ColEnd;
  /// <summary>
  /// Can be set during BeforeSelChange to veto a change; SelectRange ignores it when force is true.
  /// </summary>
  internal bool IsSelectionLocked = false;
  /// <summary>
  /// True only while SelectQuietly runs, so code reached through the notifications can tell a quiet
  /// move from other calls.
  /// </summary>
  internal bool SelectingInternally = false;
  [System.Runtime.CompilerServices.SpecialName]
  internal SelectionModeEnum GetSelectionMode()
  {
   return SelectionMode ;
 }
  [System.Runtime.CompilerServices.SpecialName]
  internal void SetSelectionMode(SelectionModeEnum mode) {
   // Leaving ListBox mode clears every row's Selected flag. IsCellSelected also reads those flags,
   // so leftover flags would keep rows drawn as selected in the new mode.
   if ( SelectionMode == mode ) return;
   if ( SelectionMode == SelectionModeEnum.ListBox ) {
    RowCollection rows = Grid.Rows;
    for( int index = 0; index < Grid.Rows.Count; index++ )
     rows[ index ].SetFlag( RowFlags.Selected, false );
   }
   SelectionMode = mode;

   Grid.NotifyChangedType( GridChangedTypeEnum.RepaintGrid );
  }
  internal void SelectQuietly( BrateTraBase owner, CellRange range, bool showCell, bool force ) {
   SelectingInternally = true;
   this.SelectRange( owner, range, showCell, force );
   SelectingInternally = false;
 }
  internal void SelectRange( BrateTraBase owner, CellRange range, bool showCell, bool force ) {
   // An equal range is ignored except in ListBox mode, where it still runs and rewrites the row
   // flags.
   if ( ( range.Equals( Selection ) && SelectionMode != SelectionModeEnum.ListBox ) )
    return;
   if( IsOutOfBounds( range ) )
    throw new System.IndexOutOfRangeException( RuntimeStrings.Errors.InvalidSelectParam );
   // A pending cell edit must commit first; if FinishEditing refuses, the selection stays as it
   // is.
   if ( owner != null && !owner.FinishEditing() )
    return;
   if ( IsOutOfBounds( range ) )
    range = new CellRange( Grid, -1, -1 );
   if ( SelectionMode == SelectionModeEnum.ListBox )
    Grid.Rows.isBuilt = true;
   PreviousSelection = Selection;
   PendingSelection = range;
   // BeforeSelChange handlers can read PendingSelection and set IsSelectionLocked, so the lock
   // check must follow this notification.
   Grid.NotifyChangedType( GridChangedTypeEnum.BeforeSelChange);
   if( this.IsSelectionLocked && ! force )
    return;
   {
    // Sets each row's Selected flag to match the range and counts the rows whose flag changed. One
    // or two changes are notified row by row, so rows 3 and 9 give two single-row notices rather
    // than one spanning 3..9. Otherwise one notice covers firstChanged..lastChanged, which is
    // -1..-1 when nothing changed.
    if ( SelectionMode == SelectionModeEnum.ListBox && !force ) {
     int firstChanged = -1, lastChanged = -1, changedCount = 0;
     RowCollection rows = Grid.Rows;
     for ( int row = 0; row < rows.Count; row++ ) {
      bool selected = range.ContainsRow( row );
      if( rows[ row ].SetFlag( RowFlags.Selected, selected ) ) {
       if( firstChanged < 0 ) firstChanged = row;
       lastChanged = row;
       changedCount++;
      }
     }
     if ( changedCount > 0 && changedCount <= 2 ) {
      Grid.NotifyChanged( GridChangedTypeEnum.RowSelected, firstChanged, -1, firstChanged, -1 );
      if( lastChanged != firstChanged )
       Grid.NotifyChanged( GridChangedTypeEnum.RowSelected, lastChanged, -1, lastChanged, -1 );
     } else {
      Grid.NotifyChanged( GridChangedTypeEnum.RowSelected, firstChanged, -1, lastChanged, -1 );
     }
    }
    // oldRange and newRange are only the areas to repaint; the stored selection is range itself.
    CellRange oldRange = Selection;
    CellRange newRange = range;
    switch ( SelectionMode ) {
      case SelectionModeEnum.ListBox :
     // ListBox repaints just the old and new focus cells.
     oldRange = new CellRange( Grid, (int) Selection.r1, (int) Selection.c1 );
     newRange = new CellRange( Grid, (int) range.r1, (int) range.c1 );
     break;
      case SelectionModeEnum.Row :
      case SelectionModeEnum.RowRange :
     // Row modes repaint whole rows across the scrollable columns; with Fixed 1 and Count 6 that
     // is columns 1..5.
     int firstCol = Grid.Columns.Fixed;
     int lastCol = Grid.Columns.Count - 1;
     oldRange = new CellRange( Grid, (int) Selection.r1, firstCol, (int) Selection.r2, lastCol );
     newRange = new CellRange( Grid, (int) range.r1, firstCol, (int) range.r2, lastCol );
     break;
      case SelectionModeEnum.Column :
      case SelectionModeEnum.ColumnRange :
     // Column modes likewise repaint whole columns across the scrollable rows.
     int firstRow = Grid.Rows.Fixed;
     int lastRow = Grid.Rows.Count - 1;
     oldRange = new CellRange( Grid, firstRow, Selection.c1, lastRow, Selection.c2 );
     newRange = new CellRange( Grid, firstRow, range.c1, lastRow, range.c2 );
     break;
      default :
     // Other modes repaint the bounding union of old and new when it is valid, so both repaint
     // calls below cover the same area.
     CellRange combined = Selection.Union( range );
     if( combined.IsValid )
      oldRange = newRange = combined;
     break;
    }
    this.SetSelection( range );
    // In row modes newRange.c1 is the first scrollable column, not the column of the passed range.
    Grid.Merger.HandleRowEnter( newRange.r1, newRange.c1 );
    Grid.NotifyChangedType( GridChangedTypeEnum.AfterSelChange );
    // The old area is repainted before ShowCell may scroll, and the new area after it.
    Grid.NotifyChangedRange( GridChangedTypeEnum.RepaintRange, oldRange );
    // ShowCell scrolls to the r2/c2 corner, not the r1/c1 focus corner.
    if( showCell && owner != null ) {
     Grid.NotifyChangedType( GridChangedTypeEnum.Update );
     owner.ShowCell( Selection.r2, Selection.c2 );
    }
    Grid.NotifyChangedRange( GridChangedTypeEnum.RepaintRange, newRange );
   }
 }
  /// <summary>
  /// With previousRows null, the selection moves to a single row and that row's flag becomes
  /// select. Otherwise the range runs from the anchor r1 to row. Rows that drop out get back the
  /// state they had in previousRows, and every row in the new range gets select.
  /// </summary>
  internal void SelectCell( BrateTraBase owner, int row, int col, bool select, RowCollection previousRows ) {
   GridCore grid = Grid;
   RowCollection rows = grid.Rows;
   if( !owner.FinishEditing() ) return;

   rows.isBuilt = true;

   if( previousRows == null ) {

    PreviousSelection = PendingSelection = Selection;
    PendingSelection.r1 = PendingSelection.r2 = row;

    grid.NotifyChangedType( GridChangedTypeEnum.BeforeSelChange);
    if( IsSelectionLocked )
     return;
    // The old range is repainted before the fields move, so the previous row redraws with its old
    // position.
    grid.NotifyChangedRange( GridChangedTypeEnum.RepaintRange, Selection );
    Selection.r1 = Selection.r2 = row;
    // A col in the fixed area leaves the selected columns unchanged.
    if ( col >= grid.Columns.Fixed )
     Selection.c1 = Selection.c2 = col;
    rows[ row ].SetFlag( RowFlags.Selected, select );
    grid.NotifyChangedRange( GridChangedTypeEnum.RowSelected, Selection );
    grid.NotifyChangedCell( GridChangedTypeEnum.AfterSelChange, row, -1 );
    return;
   }
   int firstChanged = -1;
   int lastChanged = -1;
   PreviousSelection = PendingSelection = Selection;
   PendingSelection.r2 = row;

   grid.NotifyChangedType( GridChangedTypeEnum.BeforeSelChange);
   // A lock returns here too, as in the single-row path, after turning off the row flags.
   if( IsSelectionLocked ) {
    rows.isBuilt = false;
    return;
   }
   // Example: Selection rows 2..6 and row 4 give Pending 2..4; rows 5 and 6 are restored from
   // previousRows, then rows 2..4 are set to select.
   for( int index = Selection.TopRow; index <= Selection.BottomRow; index++ ) {
    if( !PendingSelection.ContainsRow( index ) ) {
     bool wasSelected = previousRows.Contains( rows[ index ] );
     if( rows[ index ].SetFlag( RowFlags.Selected, wasSelected ) ) {
      if( firstChanged < 0 )
       firstChanged = index;
      lastChanged = index;
     }
    }
   }

   Selection = PendingSelection;
   for( int index = Selection.TopRow; index <= Selection.BottomRow; index++ ) {
    if( rows[ index ].SetFlag( RowFlags.Selected, select ) ) {
     if( firstChanged < 0 )
      firstChanged = index;
     lastChanged = index;
    }
   }

   // Both notices span only the rows whose flag changed, or -1..-1 if none did.
   grid.NotifyChanged( GridChangedTypeEnum.RowSelected, firstChanged, -1, lastChanged, -1 );
   grid.NotifyChanged( GridChangedTypeEnum.AfterSelChange, firstChanged, -1, lastChanged, -1 );

   owner.ShowCell( row, col );
 }
  internal bool IsCellSelected( int row, int col ) {
   // Fixed cells never count as selected. Cell and Row test only r1 or c1, while the range modes
   // test the whole span. When the mode test fails, or in ListBox mode, which has no case, a set
   // Selected flag on the row or column still marks the cell.
   if( Grid.IsFixedCell( row, col ) ) return false;
   switch( SelectionMode ) {
    case SelectionModeEnum.Cell :
     if ( row == Selection.r1 && col == Selection.c1 ) {
      return true;
     }
     break;
    case SelectionModeEnum.CellRange:
     if ( Selection.Contains( row, col ) ) {
      return true;
     }
     break;
    case SelectionModeEnum.Default :
     if ( Selection.Contains( row, col ) ) {
      return true;
     }
     break;
    case SelectionModeEnum.Row :
     if ( row == Selection.r1 ) {
      return true;
     }
     break;
    case SelectionModeEnum.RowRange:
     if ( Selection.ContainsRow( row ) ) {
      return true;
     }
     break;
    case SelectionModeEnum.Column :
     if ( col == Selection.c1 ) {
      return true;
     }
     break;
    case SelectionModeEnum.ColumnRange:
     if ( Selection.ContainsCol( col ) ) {
      return true;
     }
     break;
   }

   GridCore grid = Grid;
   // Guards the flag lookup against indices past the end of either collection.
   if( row < grid.Rows.Count && col < grid.Columns.Count ) {
    if( grid.Rows[ row ].Selected || grid.Columns[ col ].Selected ) {
     return true;
    }
   }
   return false;
 }
  internal bool AllowsRangeSelection() {
    switch( SelectionMode ) {
      case SelectionModeEnum.Cell :
      case SelectionModeEnum.Row :
      case SelectionModeEnum.Column :
     return false;
    default :
     return true;
   }
 }
  internal bool IsFocusCell( int row, int col ) {
   // The focus cell is the r1/c1 corner of the selection.
   return row == Selection.r1 && col == Selection.c1;
 }
  internal bool IsCurrentCellSelectable() {
   return !Grid.IsCellOutOfRange( Selection.r1, Selection.c1 );
 }
  internal CellRange GetSelection() {
   return Selection;
 }
  /// <summary>
  /// Row, column and ListBox modes widen the result to the full scrollable span in the other
  /// direction; Cell, CellRange and Default return the selection as stored.
  /// </summary>
  internal CellRange GetExpandedSelection() {
   CellRange range = this.GetSelection();
   switch( SelectionMode ) {
    case SelectionModeEnum.Column :
    case SelectionModeEnum.ColumnRange:
     range.r1 = Grid.Rows.Fixed;
     range.r2 = Grid.Rows.Count - 1;
     break;
    case SelectionModeEnum.Row :
    case SelectionModeEnum.RowRange:
    case SelectionModeEnum.ListBox :
     range.c1 = Grid.Columns.Fixed;
     range.c2 = Grid.Columns.Count - 1;
     break;
   }
   return range;
 }
  internal System.Drawing.Point GetFocusPoint() {
   // X is the column and Y the row.
   return new System.Drawing.Point( Selection.c1, Selection.r1 );
 }
  internal bool IsOutOfBounds( CellRange range ) {
   {
    // Any value below -2, or any index past the last row or column, fails. With 10 rows, r2 = 10
    // is out of bounds.
    if ( range.r1 < -2 || range.c1 < -2 || range.r2 < -2 || range.c2 < -2 ) return true;
    GridCore grid = Grid;
    int last = grid.Rows.Count - 1;
    if ( range.r1 > last || range.r2 > last ) return true;
    last = grid.Columns.Count - 1;
    if ( range.c1 > last || range.c2 > last ) return true;
   }
   return false;
 }
  internal void ValidateSelection( GridChangedTypeEnum changeType ) {
   // Runs after rows or columns change. Each corner is clamped against the object recorded for it,
   // and only if a corner moved is the new range applied, forced so a lock cannot block it.
   PendingSelection = PreviousSelection = Selection;
   GridCore grid = Grid;
   this.ClampIndex( grid.Rows, ref PendingSelection.r1, ref RowStart );
   this.ClampIndex( grid.Rows, ref PendingSelection.r2, ref RowEnd );
   this.ClampIndex( grid.Columns, ref PendingSelection.c1, ref ColStart );
   this.ClampIndex( grid.Columns, ref PendingSelection.c2, ref ColEnd );
   if( !PendingSelection.Equals( PreviousSelection ) ) {
    this.SelectQuietly( null, PendingSelection, false, true );
    Selection = PendingSelection;
   }
 }
  /// <summary>
  /// Maps a stored index back onto the collection. -1 stays and clears item. An index inside the
  /// fixed area moves to the first scrollable entry. An index that still holds item is kept;
  /// otherwise item's new scrollable position is used. Failing that, an index past the end is
  /// pulled to the last entry. Example with Fixed 1, Count 5: index 0 becomes 1, and index 7 with
  /// item gone becomes 4.
  /// </summary>
  internal void ClampIndex( RowColCollection collection, ref int index, ref RowCol item ) {
   if ( index == -1 ) {
    item = null;
    return;
   }
   if ( index < collection.Fixed && collection.Count > collection.Fixed ) {
    index = collection.Fixed;
    item = collection[index];
    return;
   }
   if ( index >= 0 && index < collection.Count && collection[index] == item ) {
    return;
   }
   if ( item != null && collection.Count >= collection.Fixed ) {
    int found = collection.items.IndexOf( item );
    if( found > -1 && found >= collection.Fixed ) {
     index = found;
     return;
    }
   }
   if( index >= collection.Count ) {
    index = collection.Count - 1;
    // With Fixed 1 and Count 1, index 7 becomes 0 and then -2, since only fixed entries remain;
    // item becomes null.
    if( index < collection.Fixed ) index = -2;
   }
   item = index > -1 ? collection[index] : null;
 }
  /// <summary>
  /// With the row anchors dropped, ClampIndex skips the search by object and falls back to plain
  /// index clamping for rows.
  /// </summary>
  internal void ClearRowBounds() {
   RowStart = RowEnd = null;
 }
  /// <summary>
  /// Sends no notification and does not repaint; callers do that. A corner that is out of range
  /// records null.
  /// </summary>
  internal void SetSelection( CellRange range ) {
   GridCore grid = Grid;
   Selection = range;
   RowStart = grid.IsRowOutOfRange( range.r1 ) ? null : grid.Rows[range.r1];
   RowEnd = grid.IsRowOutOfRange( range.r2 ) ? null : grid.Rows[range.r2];
   ColStart = grid.IsColumnOutOfRange( range.c1 ) ? null : grid.Columns[range.c1];
   ColEnd = grid.IsColumnOutOfRange( range.c2 ) ? null : grid.Columns[range.c2];
 }
 }
}
