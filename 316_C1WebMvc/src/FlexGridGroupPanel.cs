using System.ComponentModel;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a helper class that is used to declare bindings, events and options for the <see cref="FlexGridGroupPanel{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of the data items.</typeparam>
    public class FlexGridGroupPanel<T> : Extender
    {
        /// <summary>
        /// This keeps the grid so a filter can be created later on demand, and the filter is bound
        /// to this same grid.
        /// </summary>
        private FlexGridBase<T> grid;
        private FlexGridFilter<T> filter;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridGroupPanel{T}"/> class.
        /// </summary>
        /// <param name="grid">The grid to extend.</param>
        /// <param name="selector">The selector for the element hosting the group panel.</param>
        public FlexGridGroupPanel(FlexGridBase<T> grid, string selector = null)
            : base(grid)
        {
            // Initialize runs before the selector is assigned, so a selector passed in is not
            // overwritten by the defaults.
            Initialize();
            Selector = selector;
            this.grid = grid;
        }

        /// <summary>
        /// Initializes the default values of the options.
        /// </summary>
        private void Initialize()
        {
            // These values must match the DefaultValue attributes on MaxGroups and
            // HideGroupedColumns.
            MaxGroups = 6;
            HideGroupedColumns = true;
        }

        /// <summary>
        /// Gets or sets a value indicating the maximum number of columns that may be used for grouping.
        /// </summary>
        [DefaultValue(6)]
        public int MaxGroups { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the selector for the element hosting the group panel.
        /// </summary>
        public string Selector { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the grouped columns should be hidden in the <see cref="FlexGrid"/>.
        /// </summary>
        [DefaultValue(true)]
        public bool HideGroupedColumns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the text shown on the grab area when there are no groups defined.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the group panel is disabled.
        /// </summary>
        [C1Ignore]
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Gets a filter helper for the FlexGrid.
        /// </summary>
        [C1Ignore]
        public FlexGridFilter<T> Filter
        {
            get 
            {
                return _GetFilter();
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Filter"/> property has to be serialized.
        /// </summary>
        /// <returns>True if the filter has been created.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFilter()
        {
            // This returns true only after Filter has been read at least once. Just reading the
            // property makes the filter count for serialization.
            return _ShouldSerializeFilter();
        }

        /// <summary>
        /// Gets or sets a value indicating the function used to create group header descriptions.
        /// </summary>
        [C1Ignore]
        public virtual string GroupDescriptionCreator { get; set; }

        private FlexGridFilter<T> _GetFilter()
        {
            if (filter == null)
            {
                // The filter is created on first access and reused afterwards. It throws
                // ArgumentNullException if the stored grid is null.
                filter = new FlexGridFilter<T>(grid);
            }
            return filter;
        }

        private bool _ShouldSerializeFilter()
        {
            return filter != null;
        }
    }
}
