using C1.Web.Mvc.Serialization;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a tile layout that places child tiles in a grid with a preferred number of columns or rows.
    /// </summary>
    public abstract class GridLayout : LayoutBase
    {
        private void Initialize()
        {
            // These values must match the DefaultValue attributes, in pixels where those
            // attributes say so, so that the defaults are not serialized.
            CellSize = 100;
            CellSpacing = 6;
            GroupSpacing = 10;
            MaxRowsOrColumns = 6;
            Orientation = LayoutOrientation.Horizontal;
        }

        /// <summary>
        /// Gets or sets the size of each cell in the grid, in pixels.
        /// </summary>
        [DefaultValue(100)]
        public int CellSize { get; set; }

        /// <summary>
        /// Gets or sets the amount of space between cells in the grid, in pixels.
        /// </summary>
        [DefaultValue(6)]
        public int CellSpacing { get; set; }

        /// <summary>
        /// Gets or sets the amount of space between groups in the grid.
        /// </summary>
        [DefaultValue(10)]
        public int GroupSpacing { get; set; }

        /// <summary>
        /// Gets or sets the number of rows/columns in the layout.
        /// </summary>
        [DefaultValue(6)]
        public int MaxRowsOrColumns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the direction the tiles should fill a row.
        /// </summary>
        [DefaultValue(LayoutOrientation.Horizontal)]
        public LayoutOrientation Orientation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mvc.GridLayout"/> class.
        /// </summary>
        protected GridLayout()
        {
            // Subclasses get these defaults before their own constructor bodies run.
            Initialize();
        }
    }
}
