using System.Collections.Generic;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Per-column settings for the value filter editor; null nullable values leave the client
    /// defaults in place.
    /// </summary>
    [C1TagHelperName("c1-sheet-value-filter")]
    public class ValueFilterSetting
    {
        /// <summary>
        /// Backing field, filled only on first read of DataMap.
        /// </summary>
        DataMap _dataMap;

        private void Initialize()
        {
            // Starts true to match DefaultValue(true), so the default state is never written out.
            ExclusiveValueSearch = true;
        }

        /// <summary>
        /// Gets or sets the maximum number of unique values to show in the filter editor.
        /// If the list of values is too long, the filter editor may not be usable.
        /// </summary>
        [C1Ignore]
        public int? MaxValues { get; set; }

        /// <summary>
        /// Gets or sets the unique values to show in the filter editor per column.
        /// </summary>
        [C1Ignore]
        public IEnumerable<object> UniqueValues { get; set; }

        /// <summary>
        /// Gets or sets the flag whether allow sort values in the filter editor.
        /// </summary>
        [C1Ignore]
        public bool? SortValues { get; set; }

        /// <summary>
        /// Gets or sets the values to substitute the real values of particular cell.
        /// </summary>
        [C1Ignore]
        public DataMap DataMap
        {
            // There is no setter; callers change the map returned here, which is never null.
            get { return _GetDataMap(); }
        }

        /// <summary>
        /// Gets or sets the value of ExclusiveValueSearch property.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)] //to make razor not to create instance
        public bool ExclusiveValueSearch { get; set; }

        public ValueFilterSetting()
        {
            Initialize();
        }

        private DataMap _GetDataMap()
        {
            if (_dataMap == null)
            {
                _dataMap = new DataMap();
            }
            return _dataMap;
        }

    }

}
