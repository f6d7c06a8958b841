using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
using System.Web;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Define a column filter.
    /// </summary>
    public class FlexSheetFilter
    {
        /// <summary>
        /// Internal, so only this library creates the filter; callers reach it through
        /// FlexSheet.Filter.
        /// </summary>
        internal FlexSheetFilter()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Must match the DefaultValue attributes below so that an untouched filter serializes
            // as unchanged.
            DefaultFilterType = FilterType.Both;
            ShowFilterIcons = true;
            ShowSortButtons = true;
        }

        /// <summary>
        /// Gets or sets the default filter type of the columns.
        /// </summary>
        [C1Ignore]
        [DefaultValue(FilterType.Both)]
        public FilterType DefaultFilterType { get; set; }

        /// <summary>
        /// the filtered event's client callback name.
        /// </summary>
        [C1Ignore]
        public string OnClientFilterApplied { get; set; }

        /// <summary>
        /// the filterChanged event's client callback name.
        /// </summary>
        [C1Ignore]
        public string OnClientFilterChanged { get; set; }

        /// <summary>
        /// the fileterChanging event's client callback name.
        /// </summary>
        [C1Ignore]
        public string OnClientFilterChanging { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether column header filter icons are visible in the grid control.
        /// </summary>
        [DefaultValue(true)]
        [C1Ignore]
        public bool ShowFilterIcons { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether sort buttons are shown.
        /// </summary>
        [DefaultValue(true)]
        [C1Ignore]
        public bool ShowSortButtons { get; set; }
    }
}
