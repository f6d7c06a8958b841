using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using C1.WPF.Core;

namespace C1.WPF.Grid.Automation;

/// <summary>
/// Represents a <see cref="T:System.Windows.Automation.Peers.AutomationPeer" /> that exposes
/// a <see cref="FlexGrid"/> instance to UI Automation clients.
/// </summary>
public class FlexGridAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider, ITableProvider, IGridProvider, IDisposable
{
    private GridPanelPeer _cellsPanelPeer;
    private GridPanelPeer _columnHeaderPanelPeer;
    private GridPanelPeer _columnFooterPanelPeer;
    private GridPanelPeer _rowHeaderPanelPeer;
    private GridPanelPeer _topLeftHeaderPanelPeer;
    private GridPanelPeer _bottomLeftHeaderPanelPeer;

    /// <summary>
    /// Initializes a new instance of the <see cref="FlexGridAutomationPeer" /> class.
    /// </summary>
    /// <param name="owner">The owner.</param>
    public FlexGridAutomationPeer(FlexGrid owner) : base(owner)
    {
        _cellsPanelPeer = new GridPanelPeer(this, owner.Cells);
        _columnHeaderPanelPeer = new GridPanelPeer(this, owner.ColumnHeaders);
        _columnFooterPanelPeer = new GridPanelPeer(this, owner.ColumnFooters);
        _rowHeaderPanelPeer = new GridPanelPeer(this, owner.RowHeaders);
        _topLeftHeaderPanelPeer = new GridPanelPeer(this, owner.TopLeftCells);
        _bottomLeftHeaderPanelPeer = new GridPanelPeer(this, owner.BottomLeftCells);
        // Subscribing here ties this peer to the scroll viewer, so Dispose must remove the handler
        // or the viewer keeps the peer and its panel peers alive.
        Grid.ScrollViewer.ViewChanged += OnViewChanged;
    }

    /// <summary>
    /// Dispose the object and all children.
    /// </summary>
    public void Dispose()
    {
        // The handler is removed first, so no scroll notification can reach panel peers that are
        // already disposed.
        Grid.ScrollViewer.ViewChanged -= OnViewChanged;
        _cellsPanelPeer.Dispose();
        _columnHeaderPanelPeer.Dispose();
        _columnFooterPanelPeer.Dispose();
        _rowHeaderPanelPeer.Dispose();
        _topLeftHeaderPanelPeer.Dispose();
        _bottomLeftHeaderPanelPeer.Dispose();
    }

    /// <summary>
    /// Only the cells, column header, column footer and row header panels are told about scrolling.
    /// The two corner panels are never notified.
    /// </summary>
    private void OnViewChanged(object? sender, C1ScrollViewerViewChangedEventArgs e)
    {
        _cellsPanelPeer.OnScrollChanged();
        _columnHeaderPanelPeer.OnScrollChanged();
        _columnFooterPanelPeer.OnScrollChanged();
        _rowHeaderPanelPeer.OnScrollChanged();
    }

    /// <summary>
    /// Gets the grid control that owns this peer.
    /// </summary>
    public FlexGrid? Grid => Owner as FlexGrid;

    /// <summary>
    /// Gets the name of the class.
    /// </summary>
    /// <returns>
    /// The name of the class.
    /// </returns>
    protected override string GetClassNameCore()
    {
        return nameof(FlexGrid);
    }

    /// <summary>
    /// Gets the control name.
    /// </summary>
    /// <returns>
    /// The control name, which defaults to fully qualified type name.
    /// </returns>
    protected override string GetNameCore()
    {
        return nameof(FlexGrid);
    }

    /// <summary>
    /// Gets the system-wide control type for this kind of automation peer.
    /// </summary>
    /// <returns>
    /// A value of the <see cref="P:System.Windows.Automation.ControlType" /> enumeration.
    /// </returns>
    protected override AutomationControlType GetAutomationControlTypeCore()
    {
        return AutomationControlType.DataGrid;
    }

    /// <summary>
    /// Gets an object that supports the requested pattern.
    /// </summary>
    /// <param name="patternInterface">An enumeration value that specifies the pattern interface.</param>
    /// <returns>An object that supports the specified pattern or null if unsupported.</returns>
    public override object GetPattern(PatternInterface patternInterface)
    {
        // Selection, Table and Grid are served by this peer. Any other pattern gives null unless
        // Scroll can be delegated below.
        switch (patternInterface)
        {
            case PatternInterface.Selection:
            case PatternInterface.Table:
            case PatternInterface.Grid:
                return this;
            case PatternInterface.Scroll:
                // Scroll comes from the scroll viewer's own peer. It is null when the viewer has
                // no peer or that peer does not implement IScrollProvider.
                if (Grid.ScrollViewer is { } sv
                    && AutomationPeerEx.FromElement(sv) is { } peer
                    && peer is IScrollProvider provider)
                {
                    // Scroll events raised by the viewer's peer then come from the grid element,
                    // not from the inner viewer.
                    peer.EventsSource = this;
                    return provider;
                }
                break;
        }
        return null;
    }

    /// <summary>
    /// Gets the child automation peers as a list.
    /// </summary>
    /// <returns>The collection of child automation inbstances.</returns>
    protected override List<AutomationPeer> GetChildrenCore()
    {
        // Without a scroll viewer, the panel peers are not exposed and the base children are used.
        if (Grid.ScrollViewer is { } sv)
        {
            List<AutomationPeer> list = new List<AutomationPeer>();
            // Child order is cells, then visible column and row headers, bottom-left, top-left,
            // footers, and finally the viewer's scroll bars.
            list.Add(_cellsPanelPeer);

            if (Grid.HeadersVisibility.Has(GridHeadersVisibility.Column))
                list.Add(_columnHeaderPanelPeer);
            if (Grid.HeadersVisibility.Has(GridHeadersVisibility.Row))
                list.Add(_rowHeaderPanelPeer);

            list.Add(_bottomLeftHeaderPanelPeer);

            // The top-left corner is listed only when both row and column headers are shown. The
            // bottom-left corner and footers are always listed.
            if (Grid.HeadersVisibility == GridHeadersVisibility.All)
                list.Add(_topLeftHeaderPanelPeer);

            list.Add(_columnFooterPanelPeer);

            // scroll bars
            list.AddRange(UIElementAutomationPeer.CreatePeerForElement(sv).GetChildren().OfType<ScrollBarAutomationPeer>());

            return list;
        }
        else
            return base.GetChildrenCore();
    }

    #region ITableProvider
    /// <summary>
    /// Identifies whether data retrieved from
    /// <see cref="M:System.Windows.Automation.Provider.ITableProvider.GetRowHeaders" /> or
    /// <see cref="M:System.Windows.Automation.Provider.ITableProvider.GetColumnHeaders" />
    /// is ordered by row or by column. Must be set to the value of
    /// <see cref="F:System.Windows.Automation.RowOrColumnMajor.RowMajor" />
    /// or <see cref="F:System.Windows.Automation.RowOrColumnMajor.Indeterminate" />.
    /// </summary>
    public RowOrColumnMajor RowOrColumnMajor => RowOrColumnMajor.RowMajor;

    /// <summary>
    /// Gets the number of columns in the grid.
    /// </summary>
    public int ColumnCount => Grid.Columns.Count;

    /// <summary>
    /// Gets the number of rows in the grid.
    /// </summary>
    public int RowCount => Grid.Rows.Count;

    /// <summary>
    /// Returns UI Automation elements that represent all of the column headers in a table.
    /// </summary>
    /// <returns>
    /// An array of <see cref="C1.WPF.Grid.Automation.GridCellAutomationPeer"/> objects corresponding to column headers.
    /// </returns>
    public IRawElementProviderSimple[]? GetColumnHeaders()
    {
        // This gives null, not an empty array, when column headers are hidden.
        if (!Grid.HeadersVisibility.Has(GridHeadersVisibility.Column))
            return null;

        List<IRawElementProviderSimple> providers = new List<IRawElementProviderSimple>();

        // The result is row-major and covers only columns in the cells panel's current view range.
        // For example, 2 header rows and visible columns 3–7 give up to 10 items: row 0 columns
        // 3–7, then row 1.
        for (int r = 0; r < Grid.ColumnHeaderRows.Count; ++r)
        {
            foreach (int c in Grid.Cells.ViewRange.Columns)
            {
                var provider = ProviderFromPeer(_columnHeaderPanelPeer.GetCellPeer(r, c));
                // Cells without a provider are skipped, so the array can be shorter than rows
                // times visible columns.
                if (provider != null)
                    providers.Add(provider);
            }
        }

        return providers.ToArray();
    }

    /// <summary>
    /// Returns UI Automation elements that represent all of the row headers in a table.
    /// </summary>
    /// <returns>
    /// An array of <see cref="C1.WPF.Grid.Automation.GridCellAutomationPeer"/>
    /// elements corresponding to all of the row headers in a table.
    /// </returns>
    public IRawElementProviderSimple[]? GetRowHeaders()
    {
        // This gives null when there are no row header columns or they are hidden. Otherwise there
        // is one entry per grid row, taken from row header column 0 only, with nothing filtered
        // out.
        if (Grid.RowHeaderColumns.Count == 0 || !Grid.HeadersVisibility.Has(GridHeadersVisibility.Row))
            return null;
        return Grid.Rows
            .Select(r => ProviderFromPeer(_rowHeaderPanelPeer.GetCellPeer(r.Index, 0)))
            .ToArray();
    }

    /// <summary>
    /// Returns UI Automation peers that represent all of the column headers in a table.
    /// </summary>
    /// <returns>
    /// An array of <see cref="C1.WPF.Grid.Automation.GridCellAutomationPeer"/> objects corresponding to column headers.
    /// </returns>
    internal IEnumerable<AutomationPeer> GetColumnHeaderPeers(int column)
    {
        // This gives an empty sequence rather than null, because cell peers project it straight
        // into an array.
        if (!Grid.HeadersVisibility.Has(GridHeadersVisibility.Column))
            return Array.Empty<AutomationPeer>();
        // Header rows are enumerated highest index first.
        return Grid.ColumnHeaders.Rows.Reverse().Select(r => _columnHeaderPanelPeer!.GetCellPeer(r.Index, column));
    }

    /// <summary>
    /// Returns UI Automation peers that represent all of the row headers in a table.
    /// </summary>
    /// <returns>
    /// An array of <see cref="C1.WPF.Grid.Automation.GridCellAutomationPeer"/>
    /// elements corresponding to all of the row headers in a table.
    /// </returns>
    internal IEnumerable<AutomationPeer>? GetRowHeaderPeers(int row)
    {
        // This gives an empty sequence rather than null, for the same reason as the column header
        // peers.
        if (!Grid.HeadersVisibility.Has(GridHeadersVisibility.Row))
            return Array.Empty<AutomationPeer>();
        // Row header columns are enumerated highest index first.
        return Grid!.RowHeaders.Columns.Reverse().Select(c => _rowHeaderPanelPeer!.GetCellPeer(row, c.Index));
    }
    #endregion

    #region IGridProvider
    /// <summary>
    /// Returns the element at the specified row and column in the grid.
    /// </summary>
    /// <param name="row">The ordinal number of the row of interest.</param>
    /// <param name="column">The ordinal number of the column of interest.</param>
    /// <returns>An <see cref="C1.WPF.Grid.Automation.GridCellAutomationPeer"/>
    /// element for the specified <paramref name="row"/> and <paramref name="column"/> of interest.
    /// </returns>
    public IRawElementProviderSimple? GetItem(int row, int column)
    {
        // Row and column address the cells panel only. Header cells are not reachable through this
        // method.
        return ProviderFromPeer(_cellsPanelPeer.GetCellPeer(row, column));
    }
    #endregion

    #region ISelectionProvider
    /// <summary>
    /// Gets a value that indicates whether the grid allows more than one selected item.
    /// </summary>
    /// <value>
    /// <see langword="true" /> if multiple selection is allowed
    /// <para>
    ///   or <see langword="false" /> if only single selection is allowed.
    /// </para>
    /// </value>
    public bool CanSelectMultiple => Grid is { } g && g.SelectionMode.IsMultiple();

    /// <summary>
    /// Gets a value that indicates whether the grid requires one or more items to be selected at all times.
    /// </summary>
    public bool IsSelectionRequired => false;

    /// <summary>
    /// Returns a collection of selected items from an item container.
    /// Must return <see langword="null" /> if no elements are selected or <see cref="P:System.Windows.Automation.Provider.ISelectionProvider.CanSelectMultiple" />
    /// is <see langword="false" />.
    /// </summary>
    /// <returns>
    /// An array of <see cref="C1.WPF.Grid.Automation.GridCellAutomationPeer" /> objects that represent selected elements,
    /// or <see langword="null" />.
    /// </returns>
    public IRawElementProviderSimple[]? GetSelection()
    {
        // This gives null when there are no selected ranges or the mode is neither cell nor row
        // selection. Otherwise it gives an array, which may be empty.
        if (Grid.SelectedRanges != null)
        {
            if (Grid.SelectionMode.IsCellSelection())
            {
                // Overlapping ranges list each cell once. For example, (0,0)-(1,1) and (1,1)-(2,2)
                // give 7 cells, not 8.
                return Grid.SelectedRanges!.SelectMany(range => range.Cells)
                    .Distinct()
                    .ToArray()
                    .Select(range => ProviderFromPeer(_cellsPanelPeer.GetCellPeer(range.Row, range.Column)))
                    .ToArray();
            }
            else if (Grid.SelectionMode.IsRowSelection())
            {
                // In row selection, one row peer is reported for each distinct row index across
                // all ranges.
                return Grid.SelectedRanges!.SelectMany(range => range.Rows)
                    .Distinct()
                    .ToArray()
                    .Select(index => ProviderFromPeer(_cellsPanelPeer.GetRowPeer(index)))
                    .ToArray();
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// No event is raised unless a client listens for it.
    /// </summary>
    internal void RaiseSelectionChanged()
    {
        if (ListenerExists(AutomationEvents.SelectionPatternOnInvalidated))
            RaiseAutomationEvent(AutomationEvents.SelectionPatternOnInvalidated);
    }

    /// <summary>
    /// Task.Yield posts the rest to the dispatcher, so CursorRange is read after the caller's
    /// current work completes.
    /// </summary>
    internal async void RaiseFocusChanged()
    {
        if (ListenerExists(AutomationEvents.AutomationFocusChanged))
        {
            await Task.Yield();

            var range = Grid.CursorRange;
            if (range != null)
            {
                // The focus event is raised on the cursor cell's peer, not on the grid. It is
                // skipped if that cell has no peer.
                _cellsPanelPeer.GetCellPeer(range.Row, range.Column)?.RaiseAutomationEvent(AutomationEvents.AutomationFocusChanged);
            }
        }
    }

    #region Implementation
    private IRawElementProviderSimple? ProviderFromRowPeer(GridRow r)
    {
        return ProviderFromPeer(_rowHeaderPanelPeer!.GetCellPeer(r.Index, 0));
    }
    #endregion
}
