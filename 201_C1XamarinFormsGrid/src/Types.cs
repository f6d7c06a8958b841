namespace C1.Xamarin.Forms.Grid
{
    using System;

    using global::Xamarin.Forms;

    /// <summary>
    /// Provides information about an event that supports cancelation.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        /// <summary>
        /// Stays false whenever Cancellable is false.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelEventArgs"/> class.
        /// </summary>
        /// <param name="cancellable">A boolean value that indicates whether to allow cancelling an operation.</param>
        public CancelEventArgs(bool cancellable)
        {
            // Fixed at construction, because Cancellable has no public setter.
            Cancellable = cancellable;
        }

        /// <summary>
        /// Gets a value determines if operation could be cancelled.
        /// </summary>
        public bool Cancellable { get; private set; }

        /// <summary>
        /// Gets or sets a value specified if operation should be cancelled.
        /// </summary>
        public bool Cancel
        {
            get => _cancel;
            set
            {
                // Writes are ignored when the event is not cancellable, so handlers cannot stop
                // such an operation by setting Cancel.
                if (Cancellable)
                {
                    _cancel = value;
                }
            }
        }
    }

    /// <summary>
    /// Represents information about the event raised while a column is auto-generated.
    /// </summary>
    public class GridAutoGeneratingColumnEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridAutoGeneratingColumnEventArgs"/> class.
        /// </summary>
        /// <param name="property">The underlying property of the column.</param>
        /// <param name="column">The generated column.</param>
        public GridAutoGeneratingColumnEventArgs(System.Reflection.PropertyInfo property, GridColumn column) : base(true)
        {
            // These arguments are always cancellable, and a handler may also replace Column with a
            // different column.
            Property = property;
            Column = column;
        }

        /// <summary>
        /// Gets the underlying property of the column to be generated.
        /// </summary>
        public System.Reflection.PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets or sets value is the column that was generated.
        /// </summary>
        public GridColumn Column { get; set; }
    }

    /// <summary>
    /// Provides information about cell editing events.
    /// </summary>
    public class GridCellEditEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// When not supplied, Editor defaults to null and CancelEdits defaults to false.
        /// </summary>
        internal GridCellEditEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, View editor = null, bool cancelEdits = false)
            : base(cancellable, cellType, range)
        {
            Editor = editor;
            CancelEdits = cancelEdits;
        }

        /// <summary>
        /// Gets a value specified if inline editing modifications should be discarded.
        /// </summary>
        public bool CancelEdits { get; private set; }

        /// <summary>
        /// Gets the editor currently editing the cell.
        /// </summary>
        public View Editor { get; internal set; }
    }

    /// <summary>
    /// Represents the method that handles cancellable events related to the <see cref="GridCellRange"/>. Passed as
    /// argument into event handlers it provides information about the range of cells which are going to be affected.
    /// </summary>
    public class GridCellRangeEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancellability is passed to the base class, which gates every later write to Cancel.
        /// </summary>
        internal GridCellRangeEventArgs(bool cancellable, GridCellType cellType, GridCellRange range) : base(cancellable)
        {
            CellType = cellType;
            CellRange = range;
        }

        /// <summary>
        /// Gets the type of part of the Grid (f.e. column, row).
        /// </summary>
        public GridCellType CellType { get; private set; }

        /// <summary>
        /// Gets range of cells the event is related to.
        /// </summary>
        public GridCellRange CellRange { get; private set; }
    }

    /// <summary>
    /// Provides information about user input events.
    /// </summary>
    public class GridInputEventArgs : GridCellRangeEventArgs
    {
        internal GridInputEventArgs(bool cancelable, GridCellType cellType, GridCellRange range, C1.Xamarin.Forms.Core.C1TappedEventArgs e) : base(cancelable, cellType, range)
        {
            // Holds the tap gesture that raised the input event.
            Event = e;
        }

        /// <summary>
        /// Gets information about last tap user gesture.
        /// </summary>
        public C1.Xamarin.Forms.Core.C1TappedEventArgs Event { get; private set; }
    }

    /// <summary>
    /// Provides information about outline-related events.
    /// </summary>
    public class GridOutlineEventArgs : EventArgs
    {
        internal GridOutlineEventArgs(int level)
        {
            Level = level;
        }

        /// <summary>
        /// Gets the outline tree level.
        /// </summary>
        public int Level { get; private set; }
    }

    /// <summary>
    /// Provides information about refresh-related events.
    /// </summary>
    public class GridRefreshEventArgs : C1.Xamarin.Forms.Core.AsyncEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRefreshEventArgs"/> class.
        /// </summary>
        public GridRefreshEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be
        /// canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Represents information about the selection menu event.
    /// </summary>
    public class GridSelectionMenuEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridSelectionMenuEventArgs"/> class.
        /// </summary>
        /// <param name="menu">The menu.</param>
        /// <param name="cellType">The cell type.</param>
        /// <param name="range">The cell range.</param>
        public GridSelectionMenuEventArgs(GridSelectionMenu menu, GridCellType cellType, GridCellRange range) : base(false, cellType, range)
        {
            // Created with cancellable false, so Cancel always reads false for selection menu
            // events.
            Menu = menu;
        }

        /// <summary>
        /// Gets the menu.
        /// </summary>
        public GridSelectionMenu Menu { get; private set; }
    }
}
