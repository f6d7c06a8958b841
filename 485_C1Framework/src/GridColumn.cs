namespace C1.Framework
{
    /// <summary>
    /// Fixed-sized element that is used to create columns in the <see cref="GridPanel"/>.
    /// </summary>
    public class GridColumn : ValueElement
    {
        /// <summary>
        /// Gets or sets width of column taking in account min.width
        /// </summary>
        public int Width
        {
            // The width is never below the minimum. The minimum starts at -1, so by default the
            // base width is used unchanged.
            get { return System.Math.Max(_minWidth, base.Width); }
            set { base.Width = value; }
        }

        /// <summary>
        /// Gets or sets the minimum width of the column.
        /// </summary>
        internal int MinWidth
        {
            get { return _minWidth; }
            set
            {
                if (_minWidth != value)
                {
                    // Only the stored value changes; nothing is marked dirty, so the next layout
                    // picks up the new minimum.
                    _minWidth = value;
                }
            }
        }

        private int _minWidth = -1;
    }

    /// <summary>
    /// Collection of <see cref="GridColumn"/> items.
    /// Requires <see cref="ElementList.Owner"/> to be of a <see cref="GridPanel"/> type, or its derivatives.
    /// </summary>
    public class GridColumnCollection : ElementList
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnCollection"/> class within specified grid.
        /// </summary>
        /// <param name="grid">The grid within which the column collection is created.</param>
        public GridColumnCollection(GridPanel grid)
            : base(grid)
        {
        }

        /// <summary>
        /// Gets the owner of the column collection.
        /// </summary>
        public GridPanel Grid
        {
            // The cast fails if the owner is not a GridPanel, as the type requires.
            get { return (GridPanel)Owner; }
        }

        /// <summary>
        /// Gets or sets an item at the specified index.
        /// </summary>
        public new GridColumn this[int index]
        {
            get { return (GridColumn)base[index]; }
            // Assignment goes through the base indexer, so the column gets its parent and the grid
            // is marked dirty.
            set { base[index] = value; }
        }

        /// <summary>
        /// Appends the grid column to the end of the column collection.
        /// </summary>
        /// <param name="value">The grid column to add to the collection.</param>
        /// <returns>The index of the added element.</returns>
        public int Add(GridColumn value)
        {
            return base.Add(value);
        }

        /// <summary>
        /// Appends new grid column to the end of the column collection.
        /// </summary>
        /// <returns>The index of the added element.</returns>
        public int Add()
        {
            // Each call adds a new column with default width and no minimum.
            return Add(new GridColumn());
        }
    }
}
