namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a row whose <see cref="Row.DataItem"/> is bound to a column.
    /// </summary>
    public class BoundRow : Row, IBoundRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoundRow"/> class.
        /// </summary>
        /// <param name="dataItem">Datasource object that this row is bound to.</param>
        public BoundRow(object dataItem)
        {
            DataItem = dataItem;
        }
    }

    /// <summary>
    /// Represents a row that contains details and whose <see cref="Row.DataItem"/>
    /// is bound to a column.
    /// </summary>
    public class RowWithDetails : BoundRow, IRowWithChildren
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RowWithDetails"/> class.
        /// </summary>
        /// <param name="dataItem">Datasource object that this row is bound to.</param>
        public RowWithDetails(object dataItem)
            : base(dataItem)
        {
            // Each row with details always owns exactly one detail row sharing its data item.
            DetailRow = new DetailRow(dataItem, this);
        }

        /// <summary>
        /// Gets the detail row associated with this <see cref="RowWithDetails"/>.
        /// </summary>
        public DetailRow DetailRow { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether the row has child rows. 
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether child rows are visually above the group's content.
        /// </summary>
        public bool IsAboveData
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this row is collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get { return GetFlag(RowColFlags.Collapsed); }
            set
            {
                // Only rows whose detail row exists can collapse.
                if (value != IsCollapsed && DetailRow != null)
                {
                    SetCollapsed(value);
                }
            }
        }

        internal void SetCollapsed(bool collapsed)
        {
            var panel = Rows;
            var grid = Rows.Grid;
            // When editing cannot finish, the flags stay as they are, but the collection is still
            // refreshed.
            if (grid.FinishEditing())
            {
                using (panel.DeferNotifications())
                {
                    SetFlag(RowColFlags.Collapsed, collapsed);
                    DetailRow.SetFlag(RowColFlags.ParentCollapsed, collapsed);
                }
            }
            panel.OnCollectionChanged();
        }

        /// <summary>
        /// Gets the range of the details of this row.
        /// </summary>
        /// <returns></returns>
        public CellRange GetCellRange()
        {

            var rows = Rows;
            var index = Index;
            var top = index;
            // The details range is always this row plus the next one, which assumes the detail row
            // directly follows its parent.
            var bottom = index + 1;
            return new CellRange(top, 0, bottom, Grid.Columns.Count - 1);
        }
    }

    /// <summary>
    /// Represents the row that displays details which belong
    /// to the row it is bound to, a <see cref="RowWithDetails"/>.
    /// </summary>
    public class DetailRow : BoundRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetailRow"/> class.
        /// </summary>
        /// <param name="dataItem">Datasource object that this row is bound to.</param>
        /// <param name="parent">Parent row object.</param>
        public DetailRow(object dataItem, RowWithDetails parent)
            : base(dataItem)
        {
            // Detail rows cannot be resized by the user.
            AllowResizing = false;
            Parent = parent;
        }

        /// <summary>
        /// Gets the parent <see cref="RowWithDetails"/> that owns this <see cref="DetailRow"/>.
        /// </summary>
        public RowWithDetails Parent { get; private set; }

        internal override bool IncludeInAggregate
        {
            get { return false; }
        }
        internal override bool IsFrozen
        {
            get {
                var grid = Grid;
                return grid != null && grid.ActualDetailsFrozen;
            }
        }

        internal override bool AllowMergeColumns
        {
            get { return false; }
        }
    }
}
