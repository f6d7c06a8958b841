using System.Collections.Generic;
using System.Web;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines the settings of the filter of a sheet.
    /// </summary>
    [C1TagHelperName("c1-sheet-filter")]
    public class FilterSetting
    {

        /// <summary>
        /// Created on first read, so ColumnFilters never returns null.
        /// </summary>
        private IList<ColumnFilterSetting> _columnFilters;
        
        private void Initialize()
        {

        }

        /// <summary>
        /// Gets or sets the filter columns.
        /// The length of this array should be bigger than ColumnFilterSettings.
        /// </summary>
        [C1Ignore]
        public string[] FilterColumns { get; set; }

        /// <summary>
        /// Gets an <see cref="IList{ColumnFilterSetting}"/> that contains each column filter.
        /// </summary>
        [C1Ignore]
        [Json("ColumnFilterSettings")]
        public IList<ColumnFilterSetting> ColumnFilters
        {
            get
            {
                return _GetColumnFilters();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSetting"/> class.
        /// </summary>
        public FilterSetting()
        {
            Initialize();
        }

        private IList<ColumnFilterSetting> _GetColumnFilters()
        {
            if (_columnFilters == null)
                _columnFilters = new List<ColumnFilterSetting>();

            return _columnFilters;
        }
    }
}
