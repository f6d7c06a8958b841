using System.Web;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines the settings of condition filter.
    /// </summary>
    [C1TagHelperName("c1-sheet-condition-filter")]
    public class ConditionFilterSetting
    {
        /// <summary>
        /// Created on first read, so DataMap never returns null.
        /// </summary>
        private DataMap _dataMap;
        
        private void Initialize()
        {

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
        /// Initializes a new instance of the <see cref="ConditionFilterSetting"/> class.
        /// </summary>
        public ConditionFilterSetting()
        {
            Initialize();
        }

        private DataMap _GetDataMap()
        {
            if (_dataMap == null)
                _dataMap = new DataMap();

            return _dataMap;
        }

    }
}
