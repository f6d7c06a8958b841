using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using C1.WPF.Grid.Resources;
using C1.WPF.Core;

namespace C1.WPF.Grid.Automation;

/// <summary>
/// Represents a UI Automation peer that exposes the <see cref="GridCellView"/> to UI Automation clients.
/// </summary>
public class GridCellAutomationPeer : GridVirtualAutomationPeer,
    IGridItemProvider, ITableItemProvider,
    IInvokeProvider, IValueProvider
{
    /// <summary>
    /// Row, Column and the spans report the merged range containing this cell, not these indexes.
    /// For example, cell (5,3) in a merge of rows 4–6, column 3 gives Row 4, RowSpan 3, Column 3,
    /// ColumnSpan 1.
    /// </summary>
    private GridRow _row;
    private GridColumn _column;

    #region Implementation of UIAutomation interfaces

    /// <summary>
    /// Initializes a new instance of the <see cref="GridCellAutomationPeer"/> class.
    /// </summary>
    /// <param name="rowPeer">The row provider.</param>
    /// <param name="cellType">The type of the cell.</param>
    /// <param name="row">The row.</param>
    /// <param name="column">The column.</param>
    public GridCellAutomationPeer(
        GridRowAutomationPeer rowPeer,
        GridCellType cellType, GridRow row, GridColumn column)
    {
        RowPeer = rowPeer;
        CellType = cellType;
        _row = row;
        _column = column;
    }

    /// <summary>
    /// Gets row peer reference.
    /// </summary>
    public GridRowAutomationPeer RowPeer { get; }

    /// <summary>
    /// Gets the grid peer.
    /// </summary>
    public FlexGridAutomationPeer GridPeer => RowPeer.GridPeer;

    /// <summary>
    /// Gets the grid object.
    /// </summary>
    public FlexGrid Grid => _row.Grid;

    /// <summary>
    /// Indicates whether this cell is of a header kind.
    /// </summary>
    public bool IsHeader => CellType != GridCellType.Cell;

    /// <summary>
    /// Gets an object that supports the requested pattern.
    /// </summary>
    /// <param name="patternInterface">An enumeration value that specifies the pattern interface.</param>
    /// <returns>An object that supports the specified pattern or null if unsupported.</returns>
    public override object GetPattern(PatternInterface patternInterface)
    {
        // Header cells support GridItem, TableItem and Invoke, but only data cells expose Value.
        switch (patternInterface)
        {
            case PatternInterface.GridItem:
            case PatternInterface.TableItem:
            case PatternInterface.Invoke:
                return this;
            case PatternInterface.Value:
                if (!IsHeader)
                {
                    return this;
                }
                break;
        }
        return null;
    }

    /// <summary>
    /// Gets the UI Automation provider that implements the <see cref="T:System.Windows.Automation.Provider.IGridProvider"></see> interface and
    /// is associated with this element.
    /// </summary>
    /// <value>The containing grid provider.</value>
    public IRawElementProviderSimple? ContainingGrid => ProviderFromPeer(GridPeer);

    /// <summary>
    /// Gets the ordinal number of the column that contains the cell or item.
    /// </summary>
    /// <value>The grid column.</value>
    public int Column => Range.Column;

    /// <summary>
    /// Gets the number of columns that are spanned by a cell or item.
    /// </summary>
    /// <value>The number of columns in the merged range of the cell.</value>
    public int ColumnSpan => Range.Column2 - Range.Column + 1;

    /// <summary>
    /// Gets the ordinal number of the row that contains the cell or item.
    /// </summary>
    /// <value>The grid row.</value>
    public int Row => Range.Row;

    /// <summary>
    /// Gets the number of rows spanned by a cell or item.
    /// </summary>
    /// <value>The number of rows in the merged range of the cell.</value>
    public int RowSpan => Range.Row2 - Range.Row + 1;
    #endregion

    #region Implementation of ITableItem
    /// <summary>
    /// Returns the column header items associated with a grid or table item.
    /// </summary>
    /// <returns>
    /// The column header items of the cell's column, or an empty array if column headers are hidden.
    /// </returns>
    public IRawElementProviderSimple[] GetColumnHeaderItems()
    {
        // Headers are looked up by this peer's own column index, not the merged range's first
        // column. The result is empty when column headers are hidden.
        return GridPeer.GetColumnHeaderPeers(_column.Index)!.Select(p => ProviderFromPeer(p)!).ToArray();
    }

    /// <summary>
    /// Returns the row header items associated with a grid or table item.
    /// </summary>
    public IRawElementProviderSimple[] GetRowHeaderItems()
    {
        // Headers are looked up by this peer's own row index. The result is empty when row headers
        // are hidden.
        return GridPeer.GetRowHeaderPeers(_row.Index)!.Select(p => ProviderFromPeer(p)!).ToArray();
    }

    /// <summary>
    /// Gets a range of cells from the cell factory.
    /// </summary>
    public GridCellRange Range => Grid.MergeManager.GetMergedRange(CellType, new GridCellRange(_row.Index, _column.Index));

    /// <summary>
    /// Gets the type of the cell.
    /// </summary>
    public GridCellType CellType { get; }

    /// <summary>
    /// Determines whether the cell can be edited.
    /// </summary>
    public bool IsReadOnly => CellType != GridCellType.Cell || !Grid.CellFactory.AllowEditing(Range);

    /// <summary>
    /// Gets the value of the cell.
    /// </summary>
    public string Value => Grid.GetCellText(CellType, Range);
    #endregion

    #region Implementation

    protected override AutomationControlType GetAutomationControlTypeCore()
    {
        // Data cells report Custom, and header cells report HeaderItem.
        return IsHeader ? AutomationControlType.HeaderItem : AutomationControlType.Custom;
    }

    protected override string GetLocalizedControlTypeCore()
    {
        return Resources.Resources.Cell;
    }

    protected override bool IsContentElementCore()
    {
        // Header cells are left out of the content view.
        return !IsHeader;
    }

    protected override List<AutomationPeer>? GetChildrenCore()
    {
        // Children come from the realized cell view. There are none while the cell is not
        // materialized.
        var cell = GetCell();
        if (cell == null)
            return null;
        return AutomationPeerEx.FromElement(cell).GetChildren();
    }

    private GridCellView? GetCell()
    {
        // Range is local to the panel given by CellType. It is converted to a global range and
        // merged again before looking up the view.
        var gr = Grid!.CellFactory.ConvertToGlobalRange(CellType, Range)!;
        return Grid.GetCellView(Grid.Adapter.GetMergedRange(gr)) as GridCellView;
    }

    protected override string GetClassNameCore()
    {
        return "";
    }

    protected override string? GetNameCore()
    {
        // A text cell gives its text. Otherwise the non-blank child names are joined; for example,
        // children "Red", "" and "Large" give "Red, Large". An unrealized cell gives null.
        var cell = GetCell();
        if (cell != null)
        {
            if (cell is GridTextCellView tcv)
                return tcv.Text;
            var children = AutomationPeerEx.FromElement(cell)?.GetChildren();
            if (children != null)
                return string.Join(", ", children
                    .Select(c => c?.GetName())
                    .Where(s => !string.IsNullOrWhiteSpace(s)));
        }

        return null;
    }

    protected override AutomationOrientation GetOrientationCore()
    {
        return AutomationOrientation.Horizontal;
    }

    protected override bool IsKeyboardFocusableCore()
    {
        return !IsHeader;
    }

    protected override bool HasKeyboardFocusCore()
    {
        // All cells of a merge share one Range, so every peer inside a merged range containing the
        // cursor reports focus.
        return !IsHeader && Grid.CursorRange != null && Range.Contains(Grid.CursorRange);
    }

    protected override bool IsOffscreenCore()
    {
        // A cell with no realized view is reported as off-screen.
        return GetCell() == null;
    }

    /// <summary>
    /// The cell's offset inside the grid is added to the grid peer's rectangle. For example, grid
    /// at (100,200) and cell at (30,40) sized 80×20 give (130,240,80,20).
    /// </summary>
    protected override Rect GetBoundingRectangleCore()
    {
        var rect = GridPeer.GetBoundingRectangle();
        var cell = GetCell();
        // Unrealized cells have an empty rectangle.
        if (cell == null)
            return Rect.Empty;
        var cellRect = cell.TransformToVisual(Grid).TransformBounds(new Rect(0, 0, cell.ActualWidth, cell.ActualHeight));
        return new Rect(rect.Left + cellRect.Left,
            rect.Top + cellRect.Top, cellRect.Width, cellRect.Height);

    }

    #endregion

    #region Implementation of IInvokeProvider
    /// <summary>
    /// Triggers Edit for editable cells.
    /// </summary>
    public void Invoke()
    {
        // Editing starts at the top-left cell of the merged range.
        Grid.StartEditing(Range.Row, Range.Column, true, true, false);
    }
    #endregion

    #region Implementation of IValueProvider
    public void SetValue(string value)
    {
        // The value is written through the cell type and merged range, not this peer's own row and
        // column.
        Grid.SetCellValue(CellType, Range, value);
    }
    #endregion
}
