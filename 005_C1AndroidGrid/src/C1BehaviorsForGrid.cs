using C1.Android.Core;
using System.Collections.Generic;
using System.Linq;

namespace C1.Android.Grid
{
    /// <summary>
    /// The <see cref="CheckListBehavior"/> allows users to automatically select rows of the FlexGrid by 
    /// selecting the checkboxes added to the grid. Users can specify the underlying data source property
    /// that stores whether a row has been checked with the <see cref="SelectionBinding"/> property.
    /// </summary>
    public class CheckListBehavior : C1Behavior<FlexGrid>, IDependencyObject
    {
        /// <summary>
        /// Identifies the <see cref="SelectionBinding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBindingProperty = DependencyPropertyEx.Register<CheckListBehavior, string>(
            nameof(SelectionBinding), 
            null,
            null,
            (s, o, n) => s.OnSelectionBindingChanged(o, n));
                
        private FlexGrid Grid;
        private GridCheckBoxColumn CheckBoxColumn;

        /// <inheritdoc />
        protected override void OnAttachedTo(FlexGrid grid)
        {
            // The base attach runs before the grid reference is stored and the column is built, so
            // the behavior's state only exists once the base has attached.
            base.OnAttachedTo(grid);

            Grid = grid;

            // Setup runs here and only here, which is why a SelectionBinding change before attach
            // is picked up by InitializeGrid rather than by OnSelectionBindingChanged.
            InitializeGrid();
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(FlexGrid grid)
        {
            // Unsubscribing needs Grid, so it must run before the field is cleared; the inserted
            // column, cell factory and selection mode stay on the grid.
            FinalizeGrid();

            Grid = null;

            base.OnDetachingFrom(grid);
        }

        private void InitializeGrid()
        {
            // Listen to FlexGrid.AutoGeneratingColumn to remove a column bound to the selection binding.
            Grid.AutoGeneratingColumn += OnAutoGeneratingColumn;

            // Remove a column whose binding is equal to the selection binding.
            RemoveColsWithBinding(SelectionBinding);

            // Create and insert a checkbox column.
            double width = 80;
            // 80 is in device-independent pixels; on a density-2.0 screen this becomes 160
            // physical pixels.
            width = ((global::Android.Views.View)Grid).Context.ConvertDipsToPixels(width);

            CheckBoxColumn = new GridCheckBoxColumn()
            {
                Binding = SelectionBinding,
                Width = new GridLength(width),
                AllowResizing = false,
                AllowDragging = false,
                AllowSorting = false
            };
            // The behavior takes over the cell checkbox: its handler writes the value itself and
            // cancels the column's default editing path.
            CheckBoxColumn.CellChecked += OnCellChecked;

            // Suppress selection.
            Grid.SelectionMode = GridSelectionMode.None;

            // Display marquee.
            Grid.ShowMarquee = true;

            // Change CellFactory to display checked cells differently.
            Grid.CellFactory = new CheckListCellFactory(this, Grid.CellFactory);

            // Insert CheckBoxColumn.
            Grid.Columns.Insert(0, CheckBoxColumn);
        }

        private void FinalizeGrid()
        {
            // Mirrors InitializeGrid; assumes attach ran, since CheckBoxColumn is dereferenced
            // without a null check.
            Grid.AutoGeneratingColumn -= OnAutoGeneratingColumn;
            CheckBoxColumn.CellChecked -= OnCellChecked;
        }

        /// <summary>
        /// Gets or sets the name of the source property that stores whether a row has been checked.
        /// </summary>
        public string SelectionBinding
        {
            get { return (string)GetValue(SelectionBindingProperty); }
            set { SetValue(SelectionBindingProperty, value); }
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void OnAutoGeneratingColumn(object sender, GridAutoGeneratingColumnEventArgs e)
        {
            if (e.Property.Name == SelectionBinding)
            {
                e.Cancel = true;
            }
        }

        private void OnSelectionBindingChanged(string o, string n)
        {
            // Before attach there is no grid or checkbox column yet; the new value is applied
            // later by InitializeGrid.
            if (Grid != null)
            {
                // Remove a column whose binding is equal to the selection binding.
                RemoveColsWithBinding(n);

                // Runs after the removal, so the checkbox column itself is not taken out by a
                // binding that now matches it.
                CheckBoxColumn.Binding = n;
            }
        }

        private void RemoveColsWithBinding(string binding)
        {
            // ToArray takes a snapshot first, because removing from Grid.Columns while enumerating
            // the live query would change the collection under the loop.
            foreach (var col in Grid.Columns.Where(c => c.Binding == binding).ToArray())
            {
                Grid.Columns.Remove(col);
            }
        }

        private void OnCellChecked(object sender, GridCellCheckedEventArgs e)
        {
            // Only data cells are handled here; header checks are left to the column, which sets
            // every item at once.
            if(e.CellType == GridCellType.Cell)
            {
                GridRow row = Grid.Rows[e.CellRange.Row];
                CheckBoxColumn.SetCellValue(row.DataItem, e.IsChecked);
                Grid.Refresh();

                // Cancelling stops the column from starting an edit, since the value was already
                // written and the grid refreshed.
                e.Cancel = true;
            }
        }
    }

    class CheckListCellFactory : GridCellFactory
    {
        private CheckListBehavior _behavior;

        public CheckListCellFactory(CheckListBehavior behavior, GridCellFactory innerFactory) : base(innerFactory)
        {
            _behavior = behavior;
        }

        public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            base.PrepareCell(cellType, range, cell);

            if (cellType == GridCellType.Cell)
            {
                GridRow row = Grid.Rows[range.Row];
                // The column is found by the SelectionBinding name, and the cast assumes that
                // property holds a non-null bool for every data row.
                if ((bool)Grid.Columns[_behavior.SelectionBinding].GetCellValue(GridCellType.Cell, row))
                {
                    // A checked row takes the selection colour in every cell, because grid
                    // selection itself is turned off.
                    cell.SetBackground(Grid.SelectionBackgroundColor);
                }
            }
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, global::Android.Views.View cellContent)
        {
            base.BindCellContent(cellType, range, cellContent);

            if (cellType == GridCellType.Cell)
            {
                global::Android.Widget.TextView textView = cellContent as global::Android.Widget.TextView;
                // Only text cells are recoloured; other content such as the checkbox keeps its own
                // look.
                if (textView != null)
                {
                    GridRow row = Grid.Rows[range.Row];
                    if ((bool)Grid.Columns[_behavior.SelectionBinding].GetCellValue(GridCellType.Cell, row))
                    {
                        textView.SetForeground(Grid.SelectionTextColor);
                    }
                }
            }
        }
    }
}
