using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Implements a behavior that adds a CheckBox column to <see cref="FlexGrid"/> for datasource item check marks.
    /// Checked items are kept in datasource bound to the grid thus available and persistent.
    /// </summary>
    public class CheckListBehavior : Behavior<FlexGrid>, IDependencyObject
    {
        private FlexGrid Grid;
        private GridCheckBoxColumn CheckBoxColumn;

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
            Grid.AutoGeneratingColumn += OnAutoGeneratingColumn;

            // Remove all columns bound to selection property.
            RemoveColsWithBinding(SelectionBinding);

            // Insert predefined selection column.
            double width = 80;
            CheckBoxColumn = new GridCheckBoxColumn
            {
                Binding = SelectionBinding,
                Width = new GridLength(width),
                AllowResizing = false,
                AllowDragging = false,
                AllowSorting = false,
            };
            CheckBoxColumn.CellChecked += OnCellChecked;

            // Disable default selection of grid cells.
            Grid.SelectionMode = GridSelectionMode.None;
            Grid.ShowMarquee = true;

            // Initialize cell factory wrapper for custom cell representation.
            Grid.CellFactory = new CheckListCellFactory(this, Grid.CellFactory);

            // Insert selection column in grid columns.
            Grid.Columns.Insert(0, CheckBoxColumn);
        }

        private void FinalizeGrid()
        {
            Grid.AutoGeneratingColumn -= OnAutoGeneratingColumn;
            CheckBoxColumn.CellChecked -= OnCellChecked;
        }

        /// <summary>
        /// SelectionBinding is property to get or set datasource item property name bound to CheckBox clicks.
        /// </summary>
        public string SelectionBinding
        {
            get { return (string)GetValue(SelectionBindingProperty); }
            set { SetValue(SelectionBindingProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SelectionBinding"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SelectionBindingProperty = BindablePropertyEx.Register<CheckListBehavior, string>(
            nameof(SelectionBinding), null,
            (s, o, n) => s.OnSelectionBindingChanged(o, n));

        // Don't allow generating column for property already bound to selection.
        private void OnAutoGeneratingColumn(object sender, GridAutoGeneratingColumnEventArgs e)
        {
            // Columns generated later for the selection property are cancelled so the checkbox
            // column stays the only one bound to it.
            if (e.Property.Name == SelectionBinding) e.Cancel = true;
        }

        // When <see cref="SelectionBinding"/> is changed, remove any column for old property and asign new property to custom selection column.
        private void OnSelectionBindingChanged(string o, string n)
        {
            // Before attach there is no grid or column yet; the new name is used when
            // InitializeGrid runs.
            if (Grid != null)
            {
                RemoveColsWithBinding(n);
                CheckBoxColumn.Binding = n;
            }
        }

        // Remove all columns with specified property name binding
        private void RemoveColsWithBinding(string binding)
        {
            foreach (var c in Grid.Columns.Where(c => c.Binding == binding).ToArray())
                Grid.Columns.Remove(c);
        }

        /// <summary>
        /// Handles the <see cref="GridCheckBoxColumn.CellChecked"/> event.
        /// </summary>
        private void OnCellChecked(object sender, GridCellCheckedEventArgs e)
        {
            if (e.CellType == GridCellType.Cell)
            {
                // The checked value is written straight to the data item and the grid's own toggle
                // is cancelled, so the item stays the single source of truth.
                var row = Grid.Rows[e.CellRange.Row];
                CheckBoxColumn.SetCellValue(row.DataItem, e.IsChecked);
                // Refresh repaints the whole row so its background follows the new checked value.
                Grid.Refresh();
                e.Cancel = true;
            }
        }
    }

    // Internal helper class that wraps the default cell factory and use FlexGrid.SelectionBackgroundColor when grid cell is selected.
    internal class CheckListCellFactory : GridCellFactory
    {
        private CheckListBehavior _behavior;

        public CheckListCellFactory(CheckListBehavior behavior, GridCellFactory innerFactory)
            : base(innerFactory)
        {
            _behavior = behavior;
        }

        public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            base.PrepareCell(cellType, range, cell);

            if (cellType == GridCellType.Cell)
            {
                var row = Grid.Rows[range.Row];
                // The selection column's value is cast to bool, so the bound property must be bool
                // and the column must exist under that name.
                var selected = (bool)Grid.Columns[_behavior.SelectionBinding].GetCellValue(GridCellType.Cell, row);
                if (selected)
                    cell.SetBackground(Grid.SelectionBackgroundColor);
            }
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
        {
            base.BindCellContent(cellType, range, cellContent);

            if (cellType == GridCellType.Cell && cellContent is Label cl)
            {
                var row = Grid.Rows[range.Row];
                var selected = (bool)Grid.Columns[_behavior.SelectionBinding].GetCellValue(GridCellType.Cell, row);
                if (selected)
                    cl.SetForeground(Grid.SelectionTextColor);
            }
        }
    }
}
