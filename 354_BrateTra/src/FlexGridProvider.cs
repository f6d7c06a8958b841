/*
 * Exposes a grid control to UI Automation as a table. This root object answers property and
 * pattern queries, builds row providers on demand from row indices, and reaches cells through
 * those rows. Focus and selection are held as snapshots in focusedCell and selectedCells.
 * SetFocusedCell and UpdateSelection compare the grid's new state with these snapshots, raise the
 * matching automation events, and then replace the snapshot. Hit testing, child navigation and the
 * header queries all go through GetRow, which yields null for an index outside the row collection.
 */
using C1.Win.BrateTra;
using C1.Win.Accessibility;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One object implements the fragment root, the fragment and all three control patterns, so
/// GetPatternProvider can simply return itself.
/// </summary>
class FlexGridProvider : IRawElementProviderFragmentRoot, IRawElementProviderFragment, IRawElementProviderSimple, ITableProvider, IGridProvider, ISelectionProvider {
    private BrateTraBase Fg;
    /// <summary>
    /// Holds the row in X and the column in Y, so a focus change is detected by comparing X with
    /// the row and Y with the column.
    /// </summary>
    internal Point focusedCell;
    /// <summary>
    /// Snapshot of the previous selection, used by UpdateSelection to work out which cells were
    /// added or removed.
    /// </summary>
    List<GridCellProvider> selectedCells = new List<GridCellProvider>();

    public FlexGridProvider(BrateTraBase fg) {
        Fg = fg;
        // Captures the selection at creation, so the first UpdateSelection reports only changes
        // made after that point.
        selectedCells = Sel();
        focusedCell = new Point(fg.Row, fg.Col);
    }
    #region IRawElementProviderSimple

    object IRawElementProviderSimple.GetPatternProvider(int patternId) {
      if (patternId == GridPatternIdentifiers.Pattern.Id || patternId == TablePatternIdentifiers.Pattern.Id || patternId == SelectionPatternIdentifiers.Pattern.Id) {
        return this;
      }
      return null;
    }

    object IRawElementProviderSimple.GetPropertyValue(int propertyId) {
        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            return Name;

        if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
            return Fg == null ? string.Empty : Fg.GetType().ToString();

        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.Table.Id;

        if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            return true;

        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            return Fg == null ? false : Fg.Enabled;

        // The root never claims keyboard focus itself; focus is reported as a cell through
        // GetFocus.
        if (propertyId == AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
            return false;

        if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            return Fg == null ? false : Fg.CanFocus;

        if (propertyId == AutomationElementIdentifiers.IsGridPatternAvailableProperty.Id ||
            propertyId == AutomationElementIdentifiers.IsTablePatternAvailableProperty.Id ||
            propertyId == AutomationElementIdentifiers.IsSelectionPatternAvailableProperty.Id)
            return true;

        if (propertyId == SelectionPatternIdentifiers.IsSelectionRequiredProperty.Id)
            return IsSelectionRequired;
        if (propertyId == SelectionPatternIdentifiers.CanSelectMultipleProperty.Id)
            return CanSelectMultiple;

        return null;
    }

    ProviderOptions IRawElementProviderSimple.ProviderOptions {
      get {
        // Marks this as a server-side provider whose calls follow COM threading rules.
        return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
      }
    }

    IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider {
      get {
        if (Fg == null)
          return null;
        // Gives UI Automation the provider of the control's native window, whose properties are
        // combined with the ones returned here.
        return AutomationInteropProvider.HostProviderFromHandle(Fg.Handle);
      }
    }
    #endregion

    #region IRawElementProviderFragment

    IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction) {
        // Rows are reachable only as first and last child; every other direction yields null.
        switch (direction) {
            case NavigateDirection.FirstChild:
                return First();
            case NavigateDirection.LastChild:
                return Last();
        }
        return null;
    }

    int[] IRawElementProviderFragment.GetRuntimeId() {
      return null;
    }

    IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots() {
        if (Fg == null || Fg.Rows == null)
            return null;

        // Has one entry per row, fixed rows included, and each entry is a newly built RowProvider.
        IRawElementProviderSimple[] retVal = new IRawElementProviderSimple[Fg.Rows.Count];

        for (int i = 0; i < Fg.Rows.Count; i++) {
            retVal[i] = GetRow(i);
        }

        return retVal;
    }

    void IRawElementProviderFragment.SetFocus() {
      if (Fg != null)
        Fg.Focus();
    }

    Rect IRawElementProviderFragment.BoundingRectangle {
        get {
            BrateTraBase fg = Fg;

            if (fg == null)
                return Rect.Empty;

            System.Windows.Forms.Control parent = fg.Parent;

            if (parent == null)
                return Rect.Empty;

            // Bounds are relative to the parent's client area, so they are converted through the
            // parent to the screen coordinates UI Automation works in.
            System.Drawing.Rectangle r = parent.RectangleToScreen(fg.Bounds);
            return new Rect(r.X, r.Y, r.Width, r.Height);
        }
    }

    IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot {
      get { return this; }
    }
    #endregion

    #region IRawElementProviderFragmentRoot

    IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y) {
        if (Fg == null || Fg.Rows == null)
            return null;

        // Scans rows from the top and stops at the first row whose rectangle holds the point. That
        // row is asked for a cell, and the row itself is returned when no cell is found.
        for (int i = 0; i < Fg.Rows.Count; i++) {
            IRawElementProviderFragmentRoot r = GetRow(i);
            if (r != null && r.BoundingRectangle.Contains(x, y)) {
                IRawElementProviderFragment f = r.ElementProviderFromPoint(x, y);
                return f == null ? r : f;
            }
        }

        return null;
    }

    IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus() {
        return Focus();
    }
    #endregion

    #region IGridProvider

    int IGridProvider.RowCount {
        get {
            // Counts include fixed rows, so GetItem takes raw grid indices and a header cell is
            // item (0, 0).
            return Rows();
        }
    }

    int IGridProvider.ColumnCount {
        get {
            return Cols();
        }
    }

    IRawElementProviderSimple IGridProvider.GetItem(int row, int column) {
        return GetCell(row, column);
    }
    #endregion

    #region ITableProvider

    IRawElementProviderSimple[] ITableProvider.GetRowHeaders() {
        int r = Rows();
        if (r == 0)
            return null;

        ColumnCollection cols = Fg == null ? null : Fg.Cols;
        if (cols == null)
            return null;

        // Row headers are the cells of the fixed columns in every row, stored row by row at index
        // i*c+j. With two fixed columns, row 1 column 1 lands at index 1*2+1=3.
        int c = cols.Fixed;
        if (c == 0)
            return null;

        IRawElementProviderSimple[] retVal = new IRawElementProviderSimple[r * c];

        for (int i = 0; i < r; i++) {
            for (int j = 0; j < c; j++) {
                retVal[i * c + j] = GetCell(i, j);
            }
        }

        return retVal;
    }

    IRawElementProviderSimple[] ITableProvider.GetColumnHeaders() {
        int c = Cols();
        if (c == 0)
            return null;

        RowCollection rows = Fg == null ? null : Fg.Rows;
        if (rows == null)
            return null;

        // Column headers are the cells of the fixed rows in every column, grouped by column at
        // index i*r+j. With two fixed rows, column 3 fills indices 6 and 7.
        int r = rows.Fixed;
        if (r == 0)
            return null;

        IRawElementProviderSimple[] retVal = new IRawElementProviderSimple[c * r];

        for (int i = 0; i < c; i++) {
            for (int j = 0; j < r; j++) {
                retVal[i * r + j] = GetCell(j, i);
            }
        }

        return retVal;
    }

    RowOrColumnMajor ITableProvider.RowOrColumnMajor {
        get { return RowOrColumnMajor.RowMajor; }
    }
    #endregion

    internal BrateTraBase Grid {
        get {
            return Fg;
        }
    }

    string Name {
        get {
            // Falls back to "FlexGrid" when there is no grid or its accessible name is null or
            // empty.
            BrateTraBase c1fg = Fg;
            if (c1fg == null)
                return "FlexGrid";
            string name = c1fg.AccessibleName;
            if (string.IsNullOrEmpty(name))
                return "FlexGrid";
            return name;
        }
    }

    public bool CanSelectMultiple {
      get { return true; }
    }

    public bool IsSelectionRequired {
      get { return false; }
    }

    int Cols() {
        var cols = Fg == null ? null : Fg.Cols;
        return cols == null ? 0 : cols.Count;
    }

    int Rows() {
        var rows = Fg == null ? null : Fg.Rows;
        return rows == null ? 0 : rows.Count;
    }

    internal RowProvider GetRow(int row) {
        var rows = Fg == null ? null : Fg.Rows;
        if (rows == null)
            return null;

        if ((row < 0) || (rows.Count <= row))
            return null;

        return new RowProvider(this, row);
    }

    RowProvider First() {
        return GetRow(0);
    }

    RowProvider Last() {
        // With no rows, Rows()-1 is -1, GetRow returns null, and LastChild is therefore null.
        return GetRow(Rows() - 1);
    }

    internal GridCellProvider GetCell(int row, int col) {
        // An invalid row gives a null row, so Cell is not called and the result is null.
        return GetRow(row)?.Cell(col);
    }

    internal void SetFocusedCell(int row, int col) {
        // The event is raised only for a non-negative position that differs from the stored one.
        // The new position is stored in every case, negative values included.
        if (row >= 0 && col >= 0) {
            if (focusedCell.X != row || focusedCell.Y != col) {
                UiAutomationExt.RaiseUiaEvent(this.GetCell(row, col), AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
            }
        }
        focusedCell = new Point(row, col);
    }

    internal void UpdateSelection() {
        List<GridCellProvider> sel = Sel();

        // A selection of exactly one cell raises ElementSelected on that cell, whatever the
        // snapshot held. Any other count is compared with the snapshot in both directions. For
        // example, old {(1,1),(1,2)} and new {(1,2),(1,3)} report (1,3) as added and (1,1) as
        // removed.
        if (sel.Count == 1) {
            sel[0].RaiseAutomationEvent(SelectionItemPatternIdentifiers.ElementSelectedEvent);
        } else {
            NotifySelEvent(sel, selectedCells, SelectionItemPatternIdentifiers.ElementAddedToSelectionEvent);
            NotifySelEvent(selectedCells, sel, SelectionItemPatternIdentifiers.ElementRemovedFromSelectionEvent);
        }
        selectedCells = sel;
    }

    void NotifySelEvent(List<GridCellProvider> newSel, List<GridCellProvider> oldSel, AutomationEvent eventId) {
        foreach (GridCellProvider selItem in newSel) {
            // Cells are matched by Row and Column rather than by reference, because each Sel()
            // call builds fresh row providers.
            if (oldSel.Count(x => x.Row == selItem.Row && x.Column == selItem.Column) == 0) {
                selItem.RaiseAutomationEvent(eventId);
            }
        }
    }

    GridCellProvider FocusedCell() {
		if (Fg == null)
			return null;

		return GetCell(Fg.Row, Fg.Col);
    }

    GridCellProvider Focus() {
      var fg = Fg;
      if (fg == null)
        return null;

      // A focused cell is reported only while the control itself has input focus; otherwise there
      // is none.
      if (!fg.Focused)
          return null;

      return FocusedCell();
    }

    public IRawElementProviderSimple[] GetSelection() {
      if (Fg == null)
          return null;

      // A disabled grid makes the query throw instead of returning the current selection.
      if (!this.Fg.Enabled)
          throw new ElementNotEnabledException();

      IRawElementProviderSimple[] retVal = Sel().ToArray();
      return retVal;
	}
    List<GridCellProvider> Sel() {
        if (Fg == null)
          return null;

        List<GridCellProvider> selected = new List<GridCellProvider>();

        // Each valid range is expanded inclusively over r1..r2 and c1..c2. Rows 2–3 with columns
        // 1–2 add four cells, and a cell covered by two ranges is added once per range.
        foreach (CellRange cr in Fg.Sel()) {
            if (!cr.IsValid)
                continue;

            for (int i = cr.r1; i <= cr.r2; i++) {
                for (int j = cr.c1; j <= cr.c2; j++) {
                    selected.Add(GetCell(i, j));
                }
            }
        }

        return selected;
    }
}
