using System;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Specifies whether arguments that can be canceled support modification
    /// of the <see cref="Cancel"/> property if the operation of the event is cancelled.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        /// <summary>
        /// A non-cancellable event always reports false.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelEventArgs"/> class.
        /// </summary>
        /// <param name="cancellable"><c>true</c> if the <see cref="EventArgs"/> should be
        /// initialized with the <see cref="Cancellable" /> property set to <c>true</c>,
        /// otherwise <c>false</c>.</param>
        public CancelEventArgs(bool cancellable)
        {
            Cancellable = cancellable;
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="CancelEventArgs"/> supports <see cref="Cancel"/> property set to <c>true</c>.
        /// </summary>
        /// <remarks>
        /// If the arguments are not cancellable, setting the <see cref="Cancel"/> property has no effect.
        /// </remarks>
        public bool Cancellable { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the event is to be cancelled.
        /// </summary>
        /// <remarks>If <see cref="Cancellable"/> is <c>false</c>, this property cannot be set to <c>true</c>.</remarks>
        public bool Cancel
        {
            get { return _cancel; }
            set
            {
                // Setting is ignored silently when the event cannot be cancelled.
                if (Cancellable)
                {
                    _cancel = value;
                }
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="FlexGrid.AutoGeneratingColumn"/> event.
    /// </summary>
    public class GridAutoGeneratingColumnEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridAutoGeneratingColumnEventArgs"/> class.
        /// </summary>
        /// <param name="property">The property that was used to generate the column.</param>
        /// <param name="column">The generated column.</param>
        public GridAutoGeneratingColumnEventArgs(System.Reflection.PropertyInfo property, GridColumn column)
            : base(true)
        {
            // Handlers may replace Column or cancel the event to skip the property.
            Property = property;
            Column = column;
        }

        /// <summary>
        /// Gets the property that was used to generate the column.
        /// </summary>
        public System.Reflection.PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets or sets the generated column.
        /// </summary>
        public GridColumn Column { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="FlexGrid.CellEditEnding"/> and <see cref="FlexGrid.CellEditEnded"/> events.
    /// </summary>
    public class GridCellEditEventArgs : GridCellRangeEventArgs
    {
        internal GridCellEditEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, UIKit.UIView editor = null, bool cancelEdits = false)
            : base(cancellable, cellType, range)
        {
            Editor = editor;
            CancelEdits = cancelEdits;
        }
        /// <summary>
        /// Gets a value indicating whether to cancel editing.
        /// </summary>
        public bool CancelEdits { get; private set; }

        /// <summary>
        /// Gets or sets the editor.
        /// </summary>
        public UIKit.UIView Editor { get; internal set; }
    }

    /// <summary>
    /// Provides data for the events related to cell.
    /// </summary>
    public class GridCellRangeEventArgs : CancelEventArgs
    {
        internal GridCellRangeEventArgs(bool cancellable, GridCellType cellType, GridCellRange range)
            : base(cancellable)
        {
            CellType = cellType;
            CellRange = range;
        }

        /// <summary>
        /// Gets the type of cell.
        /// </summary>
        public GridCellType CellType { get; private set; }

        /// <summary>
        /// Gets the affected range of cells.
        /// </summary>
        public GridCellRange CellRange { get; private set; }
    }

    /// <summary>
    /// Provides data for the <see cref="FlexGrid.OutlineNodeCollapsed"/> and 
    /// <see cref="FlexGrid.OutlineNodeExpanded"/> events.
    /// </summary>
    public class GridOutlineEventArgs : EventArgs
    {
        internal GridOutlineEventArgs(int level)
        {
            Level = level;
        }

        /// <summary>
        /// Gets the tree level of the node being expanded or collapsed.
        /// </summary>
        public int Level { get; private set; }
    }
}
