using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using System.Web;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines the settings of column filter.
    /// </summary>
    [C1TagHelperName("c1-sheet-column-filter")]
    public class ColumnFilterSetting
    {
        /// <summary>
        /// The value, condition and data map settings are each created on first read, so their
        /// getters never return null.
        /// </summary>
        private ValueFilterSetting _valueFilter;

        private ConditionFilterSetting _conditionFilter;

        private DataMap _dataMap;
        
        private void Initialize()
        {

        }

        /// <summary>
        /// Gets or sets name of a filtered column.
        /// </summary>
        [C1Ignore]
        public string Column
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets filtered type of a filtered column.
        /// </summary>
        [C1Ignore]
        public FilterType? FilterType
        {
            // Nullable, so leaving it unset is distinct from choosing any filter type.
            get;set;
        }
        
        /// <summary>
        /// Gets the settings of value filter.
        /// </summary>
        [C1Ignore]
        [Json("ValueFilterSetting")]
        public ValueFilterSetting ValueFilter
        {
            get
            {
                return _GetValueFilter();
            }
        }

        /// <summary>
        /// Gets the settings of condition filter.
        /// </summary>
        [C1Ignore]
        [Json("ConditionFilterSetting")]
        public ConditionFilterSetting ConditionFilter
        {
            get
            {
                return _GetConditionFilter();
            }
        }

        /// <summary>
        /// Gets the data map of the filtered column.
        /// </summary>
        [C1Ignore]
        public DataMap DataMap
        {
            get
            {
                return _GetDataMap();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilterSetting"/> class.
        /// </summary>
        public ColumnFilterSetting()
        {
            Initialize();
        }

        private ValueFilterSetting _GetValueFilter()
        {
            if (_valueFilter == null)
                _valueFilter = new ValueFilterSetting();
                
            return _valueFilter;
        }

        private ConditionFilterSetting _GetConditionFilter()
        {
            if(_conditionFilter == null)
                _conditionFilter = new ConditionFilterSetting();

            return _conditionFilter;
        }

        private DataMap _GetDataMap()
        {
            if (_dataMap == null)
                _dataMap = new DataMap();

            return _dataMap;
        }
    }
}
