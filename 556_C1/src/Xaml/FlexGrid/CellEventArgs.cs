using System;
using System.ComponentModel;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Provides arguments for the <see cref="BrateTra.CellEditEnding"/>
    /// and  <see cref="BrateTra.CellEditEnded"/> events.
    /// </summary>
    public class CellEditEventArgs : CellRangeEventArgs
    {
        private FrameworkElement _editor;
        private bool _cancelEdits;

        /// <summary>
        /// True when the edit is ending by cancelling, not committing.
        /// </summary>
        public bool CancelEdits
        {
            get { return _cancelEdits; }
        }
        /// <summary>
        /// The setter is internal so that the grid can swap the editor element after the args are
        /// created.
        /// </summary>
        public FrameworkElement Editor
        {
            get { return _editor; }
            internal set { _editor = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellEditEventArgs"/> class.
        /// </summary>
        /// <param name="panel">Current <see cref="GridPanel"/>.</param>
        /// <param name="rng">Current <see cref="CellRange"/>.</param>
        /// <param name="editor">Editor in a cell element.</param>
        /// <param name="cancelEdits">Indicator of whether current edits are cancelling.</param>
        public CellEditEventArgs(GridPanel panel, CellRange rng, FrameworkElement editor, bool cancelEdits)
            :
            base(panel, rng)
        {
            _editor = editor;
            _cancelEdits = cancelEdits;
        }
    }

    /// <summary>
    /// Provides arguments for grid events that work with cell ranges.
    /// </summary>
    public class CellRangeEventArgs : CancelEventArgs
    {
        CellRange _range;
        GridPanel _panel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellRangeEventArgs"/> class.
        /// </summary>
        /// <param name="panel">The current <see cref="GridPanel"/>.</param>
        /// <param name="rng">The current <see cref="CellRange"/>.</param>
        public CellRangeEventArgs(GridPanel panel, CellRange rng)
        {
            _panel = panel;
            _range = rng;
        }

        /// <summary>
        /// Gets the current <see cref="GridPanel"/>.
        /// </summary>
        public GridPanel Panel
        {
            get { return _panel; }
        }

        /// <summary>
        /// Gets the current <see cref="CellType"/>.
        /// </summary>
        public CellType CellType
        {
            // Read from the panel each time; a null panel throws here.
            get { return _panel.CellType; }
        }
        
        /// <summary>
        /// Gets the current <see cref="CellRange"/>.
        /// </summary>
        public CellRange CellRange
        {
            get { return _range; }
        }

        /// <summary>
        /// Gets the current row.
        /// </summary>
        public int Row
        {
            // Row and Column come from the range's Row and Column members.
            get { return _range.Row; }
        }
        
        /// <summary>
        /// Gets the current column.
        /// </summary>
        public int Column
        {
            get { return _range.Column; }
        }
    }

    /// <summary>
    /// Provides arguments for the <see cref="BrateTra.CustomAggregate"/> event.
    /// </summary>
    public class CustomAggregateEventArgs : CellRangeEventArgs
    {
        public CustomAggregateEventArgs(GridPanel panel, CellRange rng)
            : base(panel, rng)
        {
        }
        /// <summary>
        /// Gets or sets the custom aggregate result value for the <see cref="BrateTra.CustomAggregate"/> event.
        /// </summary>
        public Decimal Result { get; set; }
    }
}
