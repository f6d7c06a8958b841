using C1.JsonNet;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represent a base class for grid layouts.
    /// </summary>
    public abstract class GridLayout : LayoutBase
    {
        /// <summary>
        /// Mirrors the DefaultValue attributes below (100, 6, 10, 6, Horizontal). Any change here
        /// must be matched there.
        /// </summary>
        private void Initialize()
        {
            this.CellSize = 100;
            this.CellSpacing = 6;
            this.GroupSpacing = 10;
            this.MaxRowsOrColumns = 6;
            this.Orientation = LayoutOrientation.Horizontal;
        }

        /// <summary>
        /// Gets or sets the size of the individual tiles.
        /// </summary>
        [DefaultValue(100)]
        public int CellSize { get; set; }

        /// <summary>
        /// Gets or sets the space between individual tiles.
        /// </summary>
        [DefaultValue(6)]
        public int CellSpacing { get; set; }

        /// <summary>
        /// Gets or sets the space between groups.
        /// </summary>
        [DefaultValue(10)]
        public int GroupSpacing { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of rows or columns of tiles.
        /// </summary>
        [DefaultValue(6)]
        public int MaxRowsOrColumns { get; set; }

        /// <summary>
        /// Gets or sets the direction that the tiles should be rendered on.
        /// </summary>
        [DefaultValue(LayoutOrientation.Horizontal)]
        public LayoutOrientation Orientation { get; set; }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLayout"/> class on
        /// the given element.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        protected GridLayout(IHtmlHelper helper) : base(helper)
        {
            // The properties keep these defaults only until a caller sets them after construction.
            Initialize();
        }

        #endregion
    }
}
