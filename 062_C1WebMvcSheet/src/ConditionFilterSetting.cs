using System.Web.Mvc;
using C1.JsonNet;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The ConditionFilterSetting
    /// </summary>
    public class ConditionFilterSetting
    {
        /// <summary>
        /// Passed to the lazily created DataMap.
        /// </summary>
        readonly HtmlHelper _helper;
        DataMap _dataMap;
        void Initialize()
        {
        }

        /// <summary>
        /// The data map which can be used to be bound to ItemsSource.
        /// </summary>
        public DataMap DataMap
        {
            get { return this._GetDataMap(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionFilterSetting"/> class.
        /// </summary>
        public ConditionFilterSetting() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionFilterSetting"/> class.
        /// </summary>
        /// <param name="helper">The HTML helper instance.</param>
        public ConditionFilterSetting(HtmlHelper helper)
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
        /// Created lazily, so the getter never returns null.
        /// </summary>
        DataMap _GetDataMap()
        {
            return _dataMap ?? (_dataMap = new DataMap(Helper));
        }
    }
}
