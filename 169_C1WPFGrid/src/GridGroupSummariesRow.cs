/*
 * A summary-only row belonging to a group row: it aggregates over that group row's BoundRows and
 * treats every column as summarised. It refreshes its cells whenever the group row reports a
 * DataItem change, and it is not a data row.
 */
using C1.DataCollection;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.WPF.Grid
{
    internal class GridGroupSummariesRow : GridSummaryRow
    {
        private GridRowCollection _rows;

        public GridGroupSummariesRow(GridRowCollection rows, GridGroupRow groupRow)
        {
            _rows = rows;
            Parent = groupRow;
        }

        protected override void OnAttached()
        {
            // The handler is added on attach and removed on detach, so a detached row gets no
            // group updates.
            Parent.PropertyChanged += OnGroupRowPropertyChanged;
        }

        protected override void OnDetached()
        {
            Parent.PropertyChanged -= OnGroupRowPropertyChanged;
        }

        private void OnGroupRowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DataItem))
            {
                Refresh(GridRowColType.Cell);
            }
        }

        protected internal override IEnumerable<GridRow> BoundRows
        {
            get { return Parent.BoundRows; }
        }

        protected override bool HasSummary(GridColumn col)
        {
            // Unlike a group row, every column counts as summarised here.
            return true;
        }

        internal override bool IsDataRow()
        {
            return false;
        }
    }
}
