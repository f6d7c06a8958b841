using System.Collections.Generic;

namespace C1.Scaffolder.Models.GridFilter
{
    /// <summary>
    /// Used for configuring filters applied to columns.
    /// </summary>
    public class FlexGridFilter
    {
        /// <summary>
        /// Maps a column key to its filter type; created on first read so the getter never returns
        /// null.
        /// </summary>
        private IDictionary<string, FilterType> _columnFilterTypes;

        /// <summary>
        /// Gets or sets a value indicating whether filter icons appear at the left edge of column header cells.
        /// </summary>
        public bool ShowFilterIcons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether glyphs should be displayed in the column header
        /// for visual recognition of sorted data.
        /// </summary>
        public bool ShowSortButtons { get; set; }

        /// <summary>
        /// Gets or sets the behavior of drop-down filters. 
        /// </summary>
        public FilterType DefaultFilterType { get; set; }

        public IDictionary<string, FilterType> ColumnFilterTypes
        {
            get { return _columnFilterTypes ?? (_columnFilterTypes = new Dictionary<string, FilterType>()); }
        }

        public FlexGridFilter()
        {
            // Defaults show both condition and value filters, with filter icons and sort buttons
            // on.
            DefaultFilterType = FilterType.Both;
            ShowFilterIcons = true;
            ShowSortButtons = true;
        }
    }
}
