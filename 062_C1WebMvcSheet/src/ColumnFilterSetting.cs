using System.Web.Mvc;
using C1.JsonNet;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The ColumnFilterSetting
    /// </summary>
    public class ColumnFilterSetting
    {
        readonly HtmlHelper _helper;
        ValueFilterSetting _valueFilter;
        ConditionFilterSetting _conditionFilter;
        DataMap _dataMap;
        /// <summary>
        /// Empty; the nested settings are created lazily instead.
        /// </summary>
        void Initialize()
        {
        }

        /// <summary>
        /// Identifies the column this filter setting applies to.
        /// </summary>
        public string Column
        {
            get;
            set;
        }

        /// <summary>
        /// Null leaves the type to FlexSheetFilter.DefaultFilterType, which this value overrides
        /// for one column.
        /// </summary>
        public FilterType? FilterType
        {
            get;
            set;
        }

        /// <summary>
        /// The sets of value filter setting
        /// </summary>
        [Json("ValueFilterSetting")]
        public ValueFilterSetting ValueFilter
        {
            get { return this._GetValueFilter(); }
        }

        /// <summary>
        /// The sets of condition filter setting
        /// </summary>
        [Json("ConditionFilterSetting")]
        public ConditionFilterSetting ConditionFilter
        {
            get { return this._GetConditionFilter(); }
        }

        /// <summary>
        /// The data map which can be used to be bound to ItemsSource.
        /// </summary>
        public DataMap DataMap
        {
            get { return this._GetDataMap(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilterSetting"/> class.
        /// </summary>
        public ColumnFilterSetting() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilterSetting"/> class.
        /// </summary>
        /// <param name="helper">The HTML helper instance.</param>
        public ColumnFilterSetting(HtmlHelper helper)
        {
            _helper = helper;
            this.Initialize();
        }

        [DoNotObfuscate]
        internal HtmlHelper Helper
        {
            get { return this._helper; }
        }

        /// <summary>
        /// Nested settings receive this instance's helper, so a parameterless construction passes a
        /// null helper on down the chain.
        /// </summary>
        ValueFilterSetting _GetValueFilter()
        {
            if (_valueFilter == null)
            {
                _valueFilter = new ValueFilterSetting(Helper);
            }

            return _valueFilter;
        }

        ConditionFilterSetting _GetConditionFilter()
        {
            if (_conditionFilter == null)
            {
                _conditionFilter = new ConditionFilterSetting(Helper);
            }

            return _conditionFilter;
        }

        /// <summary>
        /// Created lazily and never null. RegisterStartupScript reads this map even when no filter
        /// uses one, which forces it to be created.
        /// </summary>
        DataMap _GetDataMap()
        {
            return _dataMap ?? (_dataMap = new DataMap(Helper));
        }
    }
}
