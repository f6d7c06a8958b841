using C1.Xamarin.Forms.Core;
using System;
using System.Linq;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Implements a <see cref="FlexGrid"/> detail provider behavior.
    /// </summary>
    [ContentProperty(nameof(RowDetailTemplate))]
    public class FlexGridDetailProvider : Behavior<FlexGrid>, IDependencyObject
    {
        private FlexGrid Grid;

        /// <summary>
        /// Called when the behavior is attached to a view.
        /// </summary>
        /// <param name="grid">
        /// Object of the grid to attach.
        /// </param>
        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);

            // Save grid instance in usefull property and initialize it.
            Grid = grid;
            InitializeGrid();
        }

        /// <summary>
        /// Called when the behavior is detached from a view.
        /// </summary>
        /// <param name="grid">
        /// Object of the grid from which to detach.
        /// </param>
        protected override void OnDetachingFrom(FlexGrid grid)
        {
            // Orderly deinitialize the grid and clear links.
            FinalizeGrid();
            Grid = null;

            // Call base method.
            base.OnDetachingFrom(grid);
        }

        private void InitializeGrid()
        {
            // Custom cell factory provides the expand button in row headers.
            Grid.CellFactory = new FlexGridDetailCellFactory(this, Grid.CellFactory);
            Grid.SelectionChanged += OnSelectionChanged;
            Grid.Refresh();
        }

        private void FinalizeGrid()
        {
            Grid.SelectionChanged -= OnSelectionChanged;
            // Detail rows are removed on detach so the grid keeps only its own rows.
            RemoveAllDetails();
            Grid.Refresh();
            // The grid gets back the factory wrapped at attach time; detail rows are removed
            // before this so no row asks the restored factory for detail cells.
            Grid.CellFactory = Grid.CellFactory.InnerFactory as GridCellFactory;
        }

        /// <summary>
        /// Determine detail height that will be display within <see cref="FlexGrid"/> control.
        /// </summary>
        public GridLength Height
        {
            get { return (GridLength)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Height"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeightProperty = BindablePropertyEx.Register<FlexGridDetailProvider, GridLength>(
            nameof(Height), new GridLength(120));

        /// <summary>
        /// Determine how detail will be display within <see cref="FlexGrid"/> control.
        /// </summary>
        public GridDetailVisibilityMode DetailVisibilityMode
        {
            get { return (GridDetailVisibilityMode)GetValue(DetailVisibilityModeProperty); }
            set { SetValue(DetailVisibilityModeProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="DetailVisibilityMode"/> dependency property.
        /// </summary>
        public static readonly BindableProperty DetailVisibilityModeProperty = BindablePropertyEx.Register<FlexGridDetailProvider, GridDetailVisibilityMode>(
            nameof(DetailVisibilityMode), GridDetailVisibilityMode.ExpandMultiple);

        /// <summary>
        /// Determine DataTemplate for detail.
        /// </summary>
        public DataTemplate RowDetailTemplate
        {
            get { return (DataTemplate)GetValue(RowDetailTemplateProperty); }
            set { SetValue(RowDetailTemplateProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="RowDetailTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty RowDetailTemplateProperty = BindablePropertyEx.Register<FlexGridDetailProvider, DataTemplate>(
            nameof(RowDetailTemplate), null);

        /// <summary>
        /// Gets or sets a value indicating whether control should display the expand button in row header.
        /// </summary>
        /// <value>
        /// True if this object should show the expand button, false if not.
        /// </value>
        public bool ShowExpandButton
        {
            get { return (bool)GetValue(ShowExpandButtonProperty); }
            set { SetValue(ShowExpandButtonProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ShowExpandButton"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ShowExpandButtonProperty = BindablePropertyEx.Register<FlexGridDetailProvider, bool>(
            nameof(ShowExpandButton), true, (s, o, n) => s.UpdateDetailIcon(), null);

        /// <summary>
        /// Gets the detail expanded icon template.
        /// </summary>
        /// <value>
        /// The detail expanded icon template.
        /// </value>
        public C1IconTemplate DetailExpandedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(DetailExpandedIconTemplateProperty); }
            set { SetValue(DetailExpandedIconTemplateProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="DetailExpandedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty DetailExpandedIconTemplateProperty = BindablePropertyEx.Register<FlexGridDetailProvider, C1IconTemplate>(
            nameof(DetailExpandedIconTemplate), null, (s, o, n) => s.UpdateDetailIcon(), null);

        /// <summary>
        /// Gets the detail collapsed icon template.
        /// </summary>
        /// <value>
        /// The detail collapsed icon template.
        /// </value>
        public C1IconTemplate DetailCollapsedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(DetailCollapsedIconTemplateProperty); }
            set { SetValue(DetailCollapsedIconTemplateProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="DetailCollapsedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty DetailCollapsedIconTemplateProperty = BindablePropertyEx.Register<FlexGridDetailProvider, C1IconTemplate>(
            nameof(DetailCollapsedIconTemplate), null, (s, o, n) => s.UpdateDetailIcon(), null);

        /// <summary>
        /// Occurs when the grid is creating the detail content.
        /// </summary>
        public event EventHandler<GridDetailCellCreatingEventArgs> DetailCellCreating;

        /// <summary>
        /// Raises the <see cref="DetailCellCreating"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="GridDetailCellCreatingEventArgs"/> object that contains the event data.
        /// </param>
        protected void OnDetailCellCreating(GridDetailCellCreatingEventArgs e)
        {
            DetailCellCreating?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs before the grid row header button is loaded to let you customize the expand button, for example to set the icon.
        /// </summary>
        [Obsolete("Use DetailExpandedIconTemplate and DetailCollapsedIconTemplate instead to customize icons.")]
        public event EventHandler<GridRowHeaderLoadingEventArgs> RowHeaderLoading;

        /// <summary>
        /// Raises the <see cref="RowHeaderLoading"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="GridRowHeaderLoadingEventArgs"/> object that contains the event data.
        /// </param>
        protected internal void OnRowHeaderLoading(GridRowHeaderLoadingEventArgs e)
        {
            RowHeaderLoading?.Invoke(this, e);
        }

        // Create detail content from corresponding row and data template.
        internal View CreateDetails(GridRow row)
        {
            View content = null;

            // Create from DataTemplate
            var template = RowDetailTemplate;
            if (template != null)
            {
                // The template's content is bound to the data item of the data row, not of the
                // detail row.
                content = RowDetailTemplate.CreateContent() as View;
                content?.SetDataContext(row.DataItem);
            }

            // Create default content if template is null
            if (content == null)
            {
                // A plain label is the fallback when there is no template or the template yields
                // something that is not a View.
                content = new Label();
            }

            var e = new GridDetailCellCreatingEventArgs(row, content);

            // Raise custom event to allow use custom content
            OnDetailCellCreating(e);

            // Handlers may replace Content, so the value from the event args is returned, not the
            // local one.
            return e.Content;
        }

        /// <summary>
        /// Hides detail from specified row index.
        /// </summary>
        /// <param name="index">Row index where detail row are not visible.</param>
        public void HideDetail(int index)
        {
            // Hiding keeps the detail row in Grid.Rows so reopening reuses it instead of inserting
            // another.
            var row = GetOrCreateDetailRow(index);
            row.IsVisible = false;

            // Visual update
            Grid.Refresh(GridCellType.RowHeader);
        }

        /// <summary>
        /// Shows detail from specified row index.
        /// </summary>
        /// <param name="index">Row index where detail row will be visible.</param>
        public void ShowDetail(int index)
        {
            // In single mode opening one detail closes all others first, so at most one is
            // visible.
            if (DetailVisibilityMode.IsSingle())
            {
                HideAll();
            }

            var row = GetOrCreateDetailRow(index);
            row.IsVisible = true;

            // Visual update
            Grid.Refresh(GridCellType.RowHeader);
        }

        // Hide all details
        private void HideAll()
        {
            foreach (var row in Grid.Rows.Where(r => r is GridDetailRow).Cast<GridDetailRow>())
            {
                row.IsVisible = false;
            }
        }

        /// <summary>
        /// Indicate whether detail row from specified row index are visible.
        /// </summary>
        /// <param name="index">Row index.</param>
        /// <returns>True when row detail are visible, otherwise false.</returns>
        public bool IsDetailVisible(int index)
        {
            var row = Grid.Rows[index];
            while (row is GridDetailRow)
            {
                index--;
                row = Grid.Rows[index];
            }
            // The detail row, if any, always sits directly below its data row; a data row on the
            // last line or followed by another data row has no detail and reads as hidden.
            var detailRow = index + 1 < Grid.Rows.Count ? Grid.Rows[index + 1] as GridDetailRow : null;
            if (detailRow == null)
                return false;
            return detailRow.IsVisible;
        }

        // Find visible/invisible GridDetailRow or create new one.
        private GridDetailRow GetOrCreateDetailRow(int index)
        {
            var row = Grid.Rows[index];

            // Detail rows are only ever inserted after a data row, so this loop stops at that data
            // row.
            while (row is GridDetailRow)
            {
                index--;
                row = Grid.Rows[index];
            }

            var detailRow = index + 1 < Grid.Rows.Count ? Grid.Rows[index + 1] as GridDetailRow : null;
            if (detailRow == null)
            {
                detailRow = new GridDetailRow(this, row);
                // The height is copied once at creation; changing Height later leaves existing
                // detail rows as they are.
                detailRow.Height = Height;

                Grid.Rows.Insert(index + 1, detailRow);
            }
            return detailRow;
        }

        // Clear all visible/invisible GridDetailRows from grid.
        private void RemoveAllDetails()
        {
            // Changes to Grid.Rows should be done in reverse order.
            for (var r = Grid.Rows.Count - 1; r >= 0; r--)
            {
                var row = Grid.Rows[r] as GridDetailRow;
                if (row != null)
                {
                    Grid.Rows.RemoveAt(r);
                }
            }
        }

        // Handles FlexGrid.SelectionChanged to present GridDetailRow based on row selection.
        private void OnSelectionChanged(object sender, GridCellRangeEventArgs e)
        {
            // Use row selection only when the selection mode is set.
            if (DetailVisibilityMode.UseSelection())
            {
                // Avoid loop infinity when datarow is already selected and this method is called by FlexGrid internally.
                if (Grid.SelectedRows.Count() == 1 && Grid.SelectedRows.First() is GridDetailRow) return;

                // Hide all visible child grid detail.
                HideAll();

                // Take only GridDataRow for selection
                var selectedRows = Grid.SelectedRows.Where(r => !(r is GridDetailRow));

                // Take only one row when mode is set single horizontal detail,
                if (DetailVisibilityMode.IsSingle()) selectedRows = selectedRows.Take(1);

                // Create or display grid detail for each selected row
                foreach (var row in selectedRows.ToArray())
                {
                    // Rows are materialized above because inserting detail rows changes Grid.Rows
                    // while the query is being read.
                    var row1 = GetOrCreateDetailRow(row.Index);
                    row1.IsVisible = true;
                }

                Grid.Refresh(GridCellType.RowHeader);
            }
        }

        // Refreshes row headers so that the detail icons are updated.
        private void UpdateDetailIcon()
        {
            if (Grid != null)
            {
                // Visual update
                Grid.Refresh(GridCellType.RowHeader);
            }

        }
    }

    // Internal extension methods.
    internal static class GridDetailVisibilityModeEx
    {
        /// <summary>
        /// Any mode without the full ExpandMultiple flags counts as single.
        /// </summary>
        public static bool IsSingle(this GridDetailVisibilityMode mode)
        {
            return !mode.IsMultiple();
        }
        public static bool IsMultiple(this GridDetailVisibilityMode mode)
        {
            return (mode & GridDetailVisibilityMode.ExpandMultiple) == GridDetailVisibilityMode.ExpandMultiple;
        }
        public static bool UseSelection(this GridDetailVisibilityMode mode)
        {
            return (mode & GridDetailVisibilityMode.Selection) == GridDetailVisibilityMode.Selection;
        }
    }

    // Internal helper class that wraps the default cell factory and provides swap cells with <see cref="DetailProviderRowHeaderCell"/>.
    internal class FlexGridDetailCellFactory : GridCellFactory
    {
        private FlexGridDetailProvider _provider;

        public FlexGridDetailCellFactory(FlexGridDetailProvider provider, GridCellFactory innerFactory)
            : base(innerFactory)
        {
            _provider = provider;
        }

        public override object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.RowHeader && _provider.ShowExpandButton)
            {
                var row = Grid.Rows[range.Row];
                // Detail rows and group rows get the default header, so only data rows show an
                // expand button.
                if (!(row is GridDetailRow) && !(row is GridGroupRow))
                    return typeof(DetailProviderRowHeaderCell);
            }
            return base.GetCellContentType(cellType, range);
        }

        public override View CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            if (cellContentType == typeof(DetailProviderRowHeaderCell))
            {
                var cell = new DetailProviderRowHeaderCell();
                return cell;
            }

            return base.CreateCellContent(cellType, range, cellContentType);
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
        {
            var cell = cellContent as DetailProviderRowHeaderCell;
            if (cell != null)
            {
                // The cell remembers its row so the click handler can find which detail to toggle;
                // a recycled cell gets -1 on unbind.
                cell.RowIndex = range.Row;
                cell.ExpandedIconTemplate = _provider.DetailExpandedIconTemplate;
                cell.CollapsedIconTemplate = _provider.DetailCollapsedIconTemplate;
                cell.IsExpanded = _provider.IsDetailVisible(range.Row);
                // Each bind adds the handler and each unbind removes it, so a recycled cell fires
                // the handler once.
                cell.ExpandedChanged += OnDetailProviderButtonClicked;
            }
            base.BindCellContent(cellType, range, cellContent);
        }
        public override void UnbindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
        {
            var cell = cellContent as DetailProviderRowHeaderCell;
            if (cell != null)
            {
                cell.RowIndex = -1;
                cell.ExpandedChanged -= OnDetailProviderButtonClicked;
            }
            base.UnbindCellContent(cellType, range, cellContent);
        }

        private void OnDetailProviderButtonClicked(object sender, EventArgs e)
        {
            // The selection menu is closed before toggling so it does not stay over rows that
            // move.
            Grid.ShowGridSelectionMenu(false);

            // Visibility is read again at click time rather than trusting the button state, so the
            // toggle matches the actual detail row.
            var rowIndex = (sender as DetailProviderRowHeaderCell).RowIndex;
            var isDetailVisible = _provider.IsDetailVisible(rowIndex);
            if (isDetailVisible)
            {
                _provider.HideDetail(rowIndex);
            }
            else
            {
                _provider.ShowDetail(rowIndex);
            }
        }
    }

    /// <summary>
    /// Represents <see cref="FlexGrid.Rows"/> with unique behavior inside FlexGrid.
    /// </summary>
    public class GridDetailRow : GridBoundRow
    {

        // Keep reference to provider and work with them
        private FlexGridDetailProvider _provider;

        /// <summary>
        /// Reference to the corresponding data row.
        /// </summary>
        internal GridRow _row;

        /// <summary>
        /// Visual content for detail.
        /// </summary>
        private View _details;

        /// <summary>
        /// Initialize new instance of <see cref="GridDetailRow"/> from corresponding data row.
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="row"></param>
        public GridDetailRow(FlexGridDetailProvider provider, GridRow row) : base(row.DataItem)
        {
            _provider = provider;
            _row = row;
            // A detail row cannot be edited; its cells show the detail view only.
            IsReadOnly = true;
        }

        /// <summary>
        /// Returns an object to be used as a key to identify the type of cell content to be created for the cell at the
        /// specified type <paramref name="cellType">type</paramref> and <paramref name="col">column</paramref>.
        /// </summary>
        /// <returns>An identifier for the type of cell to be created at the given row and column.</returns>
        /// <param name="cellType">The <see cref="GridCellType"/> of the cell to be created.</param>
        /// <param name="col">The column of this row from which to generate the cell.</param>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // Don't provide any content for cell type.
            if (cellType == GridCellType.Cell)
                return null;

            return base.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates a visual element for cell that will be displayed using a renderer.
        /// </summary>
        /// <param name="cellType">Type defining the type of cell to create.</param>
        /// <param name="cellContentType">Id identifying the content type to be created.</param>
        /// <param name="col">Column from which to generate the cell content.</param>
        /// <returns>A renderer of some kind that represents the contents of the cell.</returns>
        protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            // Provide content for new GridDetailRow
            if (cellType == GridCellType.Cell)
            {
                // The detail view is created when the grid asks for the cell content, not when the
                // row is inserted.
                _details = _provider.CreateDetails(_row);
                return _details;
            }
            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds a <see cref="View"/> that represents a cell of the specified type.
        /// </summary>
        /// <param name="cellContent">The visual content element of the cell that is being bound.</param>
        /// <param name="cellType">Type defining the type of cell to create.</param>
        /// <param name="col">Column from which to generate the cell content.</param>
        /// <remarks>
        /// When overriding this method, call the base class version to apply alternating cell styles and to generate the text for cells in
        /// columns that don't define a <see cref="C1.Xamarin.Forms.Grid.GridColumn.Cell"/> template.
        /// </remarks>
        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            // Avoid calling the base implementation for Cell type, because GridDetailRow does not contain GridColumns.
            if (cellType != GridCellType.Cell)
                base.BindCellContent(cellContent, cellType, col);
        }

        /// <summary>
        /// Gets a <see cref="GridCellRange"/> representing the merging range for the specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell being merged.</param>
        /// <param name="range">The range being merged.</param>
        /// <returns>
        /// A <see cref="GridCellRange"/> representing the merged cell area.  This may be a larger (or smaller)
        /// area than the original range.
        /// </returns>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // Let the cells extend across the grid.
            if (cellType == GridCellType.Cell)
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);

            return range;
        }

        /// <summary>
        /// Gets the value to display in a specific cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="column">The column of this row from which to retrieve the value.</param>
        /// <returns>
        /// Always <c>null</c>, since a detail row displays no cell values.
        /// </returns>
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            // No value required for detail row
            return null;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="FlexGridDetailProvider.DetailCellCreating"/> event.
    /// </summary>
    public class GridDetailCellCreatingEventArgs : EventArgs
    {
        internal GridDetailCellCreatingEventArgs(GridRow row, View view)
        {
            Row = row;
            Content = view;
        }

        /// <summary>
        /// Gets the data row that this detail is for.
        /// </summary>
        public GridRow Row { get; private set; }

        /// <summary>
        /// Gets the detail view object prepared to display in detail row.
        /// </summary>
        public View Content { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="FlexGridDetailProvider.RowHeaderLoading"/> event.
    /// </summary>
    public class GridRowHeaderLoadingEventArgs : EventArgs
    {
        internal GridRowHeaderLoadingEventArgs(GridRow row, C1ToggleButton expandButton)
        {
            Row = row;
            ExpandButton = expandButton;
        }

        /// <summary>
        /// Gets the data row that this expand button is for.
        /// </summary>
        public GridRow Row { get; private set; }

        /// <summary>
        /// Gets the expand button object prepared to display in the row header.
        /// </summary>
        public C1ToggleButton ExpandButton { get; private set; }
    }
}
