using System;
using System.Linq;
using System.Linq.Expressions;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents a service for displaying details of grid rows.
    /// </summary>
    public class FlexGridDetailProvider : C1Behavior<FlexGrid>, IDependencyObject
    {
        #region Fields
        /// <summary>
        /// Set only while attached; InitializeGrid and FinalizeGrid assume it is not null.
        /// </summary>
        private FlexGrid Grid;
        #endregion

        #region Dependency Properties
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Gets or sets the height of detail rows.
        /// </summary>
        /// <remarks>
        ///  The height of each new detail row is set to the Height value at creation time.
        /// </remarks>
        public GridLength Height
        {
            get { return (GridLength)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// Identifies Height dependency property.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyPropertyEx.Register<FlexGridDetailProvider, GridLength>(p => p.Height, new GridLength(120), null,
                null);

        /// <summary>
        /// Gets or sets a value indicating which detail rows are visible.
        /// </summary>
        public GridDetailVisibilityMode DetailVisibilityMode
        {
            get { return (GridDetailVisibilityMode)GetValue(DetailVisibilityModeProperty); }
            set { SetValue(DetailVisibilityModeProperty, value); }
        }

        /// <summary>
        /// Identifies DetailVisibilityMode dependency property.
        /// </summary>
        public static readonly DependencyProperty DetailVisibilityModeProperty =
            DependencyPropertyEx.Register<FlexGridDetailProvider, GridDetailVisibilityMode>(
                p => p.DetailVisibilityMode, GridDetailVisibilityMode.ExpandMultiple, null, null);

        /// <summary>
        /// Gets or sets a value that determines whether to display the expand/collapse toggle button in the row headers.
        /// </summary>
        public bool ShowExpandButton
        {
            get { return (bool)GetValue(ShowExpandButtonProperty); }
            set { SetValue(ShowExpandButtonProperty, value); }
        }

        /// <summary>
        /// Identifies ShowExpandButton dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowExpandButtonProperty =
            DependencyPropertyEx.Register<FlexGridDetailProvider, bool>(p => p.ShowExpandButton, true, null,
                (s, o, n) => s.OnShowExpandButtonChanged());
        #endregion

        #region C1Behavior
        /// <inheritdoc />
        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            Grid = grid;
            InitializeGrid();
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            Grid = null;
            base.OnDetachingFrom(grid);
        }
        #endregion

        #region Private
        private void InitializeGrid()
        {
            // Wraps the current factory; FinalizeGrid restores it through InnerFactory, so this
            // order must stay paired.
            Grid.CellFactory = new FlexGridDetailCellFactory(this, Grid.CellFactory);
            Grid.SelectionChanged += OnSelectionChanged;
            Grid.Refresh();
        }

        private void FinalizeGrid()
        {
            Grid.SelectionChanged -= OnSelectionChanged;
            // Detail rows are removed before the factory is unwrapped, while the grid can still
            // lay them out with the detail factory.
            RemoveAllDetails();
            Grid.Refresh();
            Grid.CellFactory = Grid.CellFactory.InnerFactory as GridCellFactory;
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when a detail cell is being created to allow the detail content to be customized.
        /// </summary>
        public event EventHandler<GridDetailCellCreatingEventArgs> DetailCellCreating;
        /// <summary>
        /// Raises the <see cref="DetailCellCreating"/> event.
        /// </summary>
        /// <param name="e">
        /// The <see cref="GridDetailCellCreatingEventArgs"/> which has all information about the detail cell being created.
        /// </param>
        protected void OnDetailCellCreating(GridDetailCellCreatingEventArgs e)
        {
            DetailCellCreating?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after a row header is loaded to allow the row header to be customized.
        /// </summary>
        public event EventHandler<GridRowHeaderLoadingEventArgs> RowHeaderLoading;
        /// <summary>
        /// Raises the <see cref="RowHeaderLoading"/> event.
        /// </summary>
        /// <param name="e">
        /// The <see cref="GridRowHeaderLoadingEventArgs"/> which has all information about the row header being loaded.
        /// </param>
        protected internal void OnRowHeaderLoading(GridRowHeaderLoadingEventArgs e)
        {
            RowHeaderLoading?.Invoke(this, e);
        }

        #endregion

        #region Details methods

        internal UIView CreateDetails(GridRow row)
        {
            // Always null here, so the default content is always a new UILabel that
            // DetailCellCreating handlers may replace.
            UIView defaultContent = null;
            if (defaultContent == null)
            {
                defaultContent = new UILabel();
            }

            var detailLoadingArgs = new GridDetailCellCreatingEventArgs(row, defaultContent);
            OnDetailCellCreating(detailLoadingArgs);
            // Returns whatever a handler put in Content, which may be null.
            return detailLoadingArgs.Content;
        }

        /// <summary>
        /// Hides a detail for a specified grid row.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the row where detail should be hidden (can also be a detail row).
        /// </param>
        public void HideDetail(int index)
        {
            // Creates a hidden detail row if none exists, so hiding still inserts a row after the
            // parent.
            GetOrCreateDetailRow(index).IsVisible = false;
            Grid.Refresh(GridCellType.RowHeader);
        }

        /// <summary>
        /// Shows a detail for a specified grid row.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the row where detail should be shown (can also be a detail row).
        /// </param>
        public void ShowDetail(int index)
        {
            // In single mode every other detail is hidden first, so at most one stays visible.
            if (DetailVisibilityMode.IsSingle())
            {
                HideAll();
            }
            GetOrCreateDetailRow(index).IsVisible = true;
            Grid.Refresh(GridCellType.RowHeader);
        }

        void HideAll()
        {
            // Hides every detail row, visible or not; rows stay in the grid.
            var visibleDetails = Grid.Rows.Where(r => r is GridDetailRow);
            foreach (GridDetailRow detail in visibleDetails)
            {
                detail.IsVisible = false;
            }
        }

        /// <summary>
        /// Determines whether the detail for a specified grid row is visible
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the grid row (may also refer to a detail row).
        /// </param>
        public bool IsDetailVisible(int index)
        {
            // A detail row always sits directly under its parent, so stepping up past detail rows
            // reaches the parent row. Index must be in range.
            GridRow row = Grid.Rows[index];
            while (row is GridDetailRow)
            {
                index--;
                row = Grid.Rows[index];
            }

            // The bounds check keeps the last row from reading past the end; no following detail
            // row means not visible.
            GridDetailRow detail = index + 1 < Grid.Rows.Count ? Grid.Rows[index + 1] as GridDetailRow : null;
            if (detail == null)
            {
                return false;
            }
            else
            {
                return detail.IsVisible;
            }
        }

        /// <summary>
        /// Resolves index to the parent row and returns its detail row, inserting one at index + 1
        /// when missing. For index 3 pointing at a detail row, the parent is 2.
        /// </summary>
        private GridDetailRow GetOrCreateDetailRow(int index)
        {
            var row = Grid.Rows[index];
            while (row is GridDetailRow)
            {
                index--;
                row = Grid.Rows[index];
            }
            GridDetailRow detailRow = index + 1 < Grid.Rows.Count ? Grid.Rows[index + 1] as GridDetailRow : null;
            if (detailRow == null)
            {
                detailRow = new GridDetailRow(this, row);
                // Height is copied once here; later Height changes do not affect existing detail
                // rows.
                detailRow.Height = Height;
                Grid.Rows.Insert(index + 1, detailRow);
            }
            return detailRow;
        }

        private void RemoveAllDetails()
        {
            // Walks backwards so RemoveAt does not shift rows not yet visited.
            for (int i = Grid.Rows.Count - 1; i >= 0; i--)
            {
                if (Grid.Rows[i] is GridDetailRow)
                {
                    Grid.Rows.RemoveAt(i);
                }
            }
        }
        #endregion

        #region Event Handlers
        void OnSelectionChanged(object sender, GridCellRangeEventArgs e)
        {
            if (DetailVisibilityMode.UseSelection())
            {
                // Selecting just a detail row leaves the details as they are, so clicking inside a
                // detail does not collapse it.
                if (Grid.SelectedRows.Count() == 1 && Grid.SelectedRows.First() is GridDetailRow)
                {
                    return;
                }

                HideAll();
                // Detail rows in a mixed selection are ignored; only parent rows get details.
                var rowsSelected = Grid.SelectedRows.Where(r => !(r is GridDetailRow));
                if (DetailVisibilityMode.IsSingle())
                {
                    rowsSelected = rowsSelected.Take(1);
                }

                // ToArray snapshots the selection because inserting detail rows changes the row
                // list.
                foreach (var row in rowsSelected.ToArray())
                {
                    GetOrCreateDetailRow(row.Index).IsVisible = true;
                }
                Grid.Refresh(GridCellType.RowHeader);
            }
        }

        void OnShowExpandButtonChanged()
        {
            if (Grid != null)
            {
                Grid.Refresh(GridCellType.RowHeader);
            }
        }
        #endregion
    }

    internal static class GridDetailVisibilityModeEx
    {
        public static bool IsSingle(this GridDetailVisibilityMode mode)
        {
            // Any mode without the ExpandMultiple flag counts as single.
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

    
    /// <summary>
    /// Adds the expand/collapse toggle to row headers and hands every other cell to the wrapped
    /// factory.
    /// </summary>
    internal class FlexGridDetailCellFactory : GridCellFactory
    {
        private FlexGridDetailProvider _provider;

        public FlexGridDetailCellFactory(
            FlexGridDetailProvider provider,
            GridCellFactory innerFactory)
            : base(innerFactory)
        {
            _provider = provider;
        }

        public override object /* Type */ GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.RowHeader && _provider.ShowExpandButton)
            {
                var row = Grid.Rows[range.Row];
                // Detail and group rows never get a toggle button.
                if (!(row is GridDetailRow) && !(row is GridGroupRow))
                {
                    return typeof(DetailProviderButton);
                }
            }
            return base.GetCellContentType(cellType, range);
        }

        public override UIView CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            if (cellContentType == typeof(DetailProviderButton))
            {
                var control = new DetailProviderButton
                {
                    Provider = _provider,
                    CheckedText = "-",
                    UncheckedText = "+",
                };
                control.SetBackgroundColor(ColorEx.Transparent);
                control.BorderWidth = 0;
                return control;
            }
            return base.CreateCellContent(cellType, range, cellContentType);
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, UIView cellContent)
        {
            var button = cellContent as DetailProviderButton;
            if (button != null)
            {
                button.Range = range;
                // IsChecked is set before Checked is subscribed, so the initial state does not
                // count as a click.
                button.IsChecked = _provider.IsDetailVisible(range.Row);
                var loading = new GridRowHeaderLoadingEventArgs(Grid.Rows[range.Row], button);
                _provider.OnRowHeaderLoading(loading);
                // Each bind subscribes and UnbindCellContent unsubscribes; the two must stay
                // paired when buttons are reused.
                button.Checked += OnDetailProviderButtonClicked;
            }
            base.BindCellContent(cellType, range, cellContent);
        }

        public override void UnbindCellContent(GridCellType cellType, GridCellRange range, UIView cellContent)
        {
            var button = cellContent as DetailProviderButton;
            if (button != null)
            {
                button.Checked -= OnDetailProviderButtonClicked;
            }
            base.UnbindCellContent(cellType, range, cellContent);
        }

        void OnDetailProviderButtonClicked(object sender, EventArgs e)
        {
            (sender as DetailProviderButton).OnClick();
        }
    }


    internal class DetailProviderButton : C1ToggleButton
    {
        internal FlexGridDetailProvider Provider { get; set; }

        internal GridCellRange Range { get; set; }

        /// <summary>
        /// Toggles from the current visibility rather than the button state, so both stay in step
        /// with ShowDetail and HideDetail.
        /// </summary>
        internal void OnClick()
        {
            if (Provider.IsDetailVisible(Range.Row))
            {
                Provider.HideDetail(Range.Row);
            }
            else
            {
                Provider.ShowDetail(Range.Row);
            }
        }
    }

    /// <summary>
    /// Represents a grid row that hosts the detail content of another row.
    /// </summary>
    public class GridDetailRow : GridBoundRow
    {
        FlexGridDetailProvider _provider;
        internal GridRow _row;
        private UIView _details;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDetailRow"/> class.
        /// </summary>
        public GridDetailRow(FlexGridDetailProvider provider, GridRow row) : base(row.DataItem)
        {
            _provider = provider;
            _row = row;
            // Shares the parent's data item but cannot be edited.
            IsReadOnly = true;
        }

        /// <inheritdoc />
        protected internal override object /* Type */ GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.Cell)
            {
                // A null content type makes CreateCellContent run for the detail cell, which asks
                // the provider for the detail view.
                return null;
            }
            return base.GetCellContentType(cellType, col);
        }

        /// <inheritdoc />
        protected internal override UIView CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellType == GridCellType.Cell)
            {
                _details = _provider.CreateDetails(_row);
                return _details;
            }
            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <inheritdoc />
        protected internal override void BindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
        {
            // Detail content is left unbound; only non-cell types go to the base.
            if (cellType != GridCellType.Cell)
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        /// <inheritdoc />
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.Cell)
            {
                // The detail cell spans every column of its row.
                return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
            }
            return range;
        }

        /// <inheritdoc />
        protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
        {
            return null;
        }
    }
}
