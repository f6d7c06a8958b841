using System.Collections.Generic;
using System.Web.Mvc;
using C1.JsonNet;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The FilterSetting
    /// </summary>
    public class FilterSetting
    {
        readonly HtmlHelper _helper;
        IList<ColumnFilterSetting> _columnFilters;

        void Initialize()
        {
        }

        /// <summary>
        /// Names of the columns the filter applies to.
        /// </summary>
        public string[] FilterColumns
        {
            get;
            set;
        }

        /// <summary>
        /// The filter settings for columns.
        /// </summary>
        [Json("ColumnFilterSettings")]
        public IList<ColumnFilterSetting> ColumnFilters
        {
            get { return this._GetColumnFilters(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSetting"/> class.
        /// </summary>
        public FilterSetting() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSetting"/> class.
        /// </summary>
        /// <param name="helper">The HTML helper instance.</param>
        public FilterSetting(HtmlHelper helper)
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
        /// Created lazily, so the getter never returns null and RegisterStartupScript can iterate
        /// over it safely.
        /// </summary>
        IList<ColumnFilterSetting> _GetColumnFilters()
        {
            return _columnFilters ?? (_columnFilters = new List<ColumnFilterSetting>());
        }
    }
}
