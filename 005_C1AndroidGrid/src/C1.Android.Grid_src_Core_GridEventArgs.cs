using System;
using System.Reflection;
using Android.Views;

namespace C1.Android.Grid
{
    /// <summary>
    /// Provides data for a Cancel.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        /// <summary>
        /// Only written through the Cancel setter, so it stays false while the event is not
        /// cancellable.
        /// </summary>
        bool _cancel;

        /// <summary>
        /// Gets value indicating whether the operation can be canceled.
        /// </summary>
        public bool Cancellable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return _cancel;
            }

            set
            {
                // Setting Cancel on a non-cancellable event is silently ignored instead of
                // throwing, so handlers can set it without checking Cancellable first.
                if (Cancellable)
                {
                    _cancel = value;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Grid.CancelEventArgs"/> class with the specified value.
        /// </summary>
        /// <param name="cancellable">If set to <c>true</c> cancellable.</param>
        public CancelEventArgs(bool cancellable)
        {
            // Fixed at construction; the private setter keeps handlers from turning a
            // non-cancellable event into a cancellable one.
            Cancellable = cancellable;
        }
    }

    /// <summary>
    /// Provides data for the AutoGeneratingColumn event.
    /// </summary>
    public class GridAutoGeneratingColumnEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets the bound property that resulted in the AutoGeneratingColumn event being raised.
        /// </summary>
        public PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets or sets the column that will hold the binding of the value of the Property stated in the PropertyName property.
        /// </summary>
        public GridColumn Column { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Grid.GridAutoGeneratingColumnEventArgs"/> with the specified values.
        /// </summary>
        /// <param name="property">Property.</param>
        /// <param name="column">Column.</param>
        public GridAutoGeneratingColumnEventArgs(PropertyInfo property, GridColumn column) : base(true)
        {
            // Property is read-only to handlers, while Column may be replaced to supply a
            // different column for this property.
            Property = property;
            // Always constructed as cancellable, so a handler can set Cancel to skip generating
            // this column.
            Column = column;
        }
    }

    /// <summary>
    /// Provides data for cell editing events.
    /// </summary>
    public class GridCellEditEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Gets or sets the View that contents the editing cell. Only valid for CellEditEnding event.
        /// </summary>
        public View Editor { get; internal set; }

        /// <summary>
        /// Gets whether command cancel the edits happened.
        /// </summary>
        public bool CancelEdits
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Grid.GridCellEditEventArgs"/> class.
        /// </summary>
        /// <param name="cancellable">Whether the event is cancellable.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">Range.</param>
        internal GridCellEditEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, View editor = null, bool cancelEdits = false) : base(cancellable, cellType, range)
        {
            // Editor defaults to null; it has a value only when the raiser passes one.
            Editor = editor;
            // CancelEdits reports how the edit ended and is separate from Cancel, which asks to
            // stop the operation itself.
            CancelEdits = cancelEdits;
        }
    }
    
    /// <summary>
    /// Provides data for the events that occur in regard to cell ranges.
    /// </summary>
    public class GridCellRangeEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets the cell type.
        /// </summary>
        public GridCellType CellType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the grid cell range.
        /// </summary>
        public GridCellRange CellRange
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Grid.GridCellRangeEventArgs"/> class.
        /// </summary>
        /// <param name="cancellable">Whether the event is cancellable.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">Range.</param>
        internal GridCellRangeEventArgs(bool cancellable, GridCellType cellType, GridCellRange range) : base(cancellable)
        {
            // Both values are fixed at construction so every handler of one event sees the same
            // cell type and range.
            CellType = cellType;
            CellRange = range;
        }
    }

    /// <summary>
    /// Provides data for outline row events.
    /// </summary>
    public class GridOutlineEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the level of the current outlined row.
        /// </summary>
        public int Level
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Grid.GridOutlineEventArgs"/> class with values.
        /// </summary>
        /// <param name="level">Level.</param>
        internal GridOutlineEventArgs(int level)
        {
            // The level is stored exactly as given; no range check is made here.
            Level = level;
        }
    }
}
