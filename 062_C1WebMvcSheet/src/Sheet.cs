using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Mvc;
using JsonAttribute = C1.JsonNet.JsonAttribute;
using JsonIgnoreAttribute = C1.JsonNet.IgnoreAttribute;
using C1.JsonNet;
using C1.JsonNet.Serialization;
using C1.JsonNet.Converters;
using SmartAssembly.Attributes;

using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents a sheet which is a part of <see cref="Workbook"/>.
    /// </summary>
    public abstract class Sheet
    {
        /// <summary>
        /// Kept so that lazily created filter settings use the same helper as the sheet.
        /// </summary>
        readonly HtmlHelper _helper;
        IList<CellRange> _selectionRanges;
        IList<Table> _tables;
        FilterSetting _filter;

        /// <summary>
        /// Sheets are visible by default, matching the [DefaultValue(true)] on Visible.
        /// </summary>
        void Initialize()
        {
            this.Visible = true;
        }

        /// <summary>
        /// A list of <see cref="CellRange"/> instances which define 
        /// the selection ranges in current <see cref="Sheet"/> instance.
        /// </summary>
        public IList<CellRange> SelectionRanges
        {
            get { return this._GetSelectionRanges(); }
        }

        ///<summary>
        ///A function called before the <see cref="Sheet"/>'s instance's name changed.
        ///</summary>
        public string OnClientNameChanged{get; set;}

        /// <summary>
        /// The name of <see cref="Sheet"/> instance.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        ///<summary>
        /// Indicates whether the <see cref="Sheet"/> instance can be displayed in 
        /// <see cref="FlexSheet"/>control.
        ///</summary>
        [DefaultValue(true)]
        public bool Visible
        {
            get;
            set;
        }

        ///<summary>
        ///A function called before the <see cref="Sheet"/>'s visibility changed.
        ///</summary>
        public string OnClientVisibleChanged{get; set;}

        /// <summary>
        /// The list which contains the <see cref="Table"/> instances.
        /// </summary>        
        public IList<Table> Tables
        {
            get { return this._GetTables(); }
        }

        ///<summary>
        /// The filter definition created by user dynamically.
        ///</summary>
        [Json("FilterSetting")]
        public FilterSetting Filter
        {
            get { return this._GetFilter(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sheet"/> class.
        /// </summary>
        protected Sheet() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sheet"/> class.
        /// </summary>
        /// <param name="helper">The HTML helper instance.</param>
        protected Sheet(HtmlHelper helper)
        {
            _helper = helper;
            this.Initialize();
        }

        [DoNotObfuscate]
        internal HtmlHelper Helper
        {
            get { return this._helper; }
        }

        IList<CellRange> _GetSelectionRanges()
        {
            return _selectionRanges ?? (_selectionRanges = new List<CellRange>());
        }

        IList<Table> _GetTables()
        {
            return _tables ?? (_tables = new List<Table>());
        }

        /// <summary>
        /// Created lazily with this sheet's helper, so the filter and everything it creates later
        /// share that helper.
        /// </summary>
        FilterSetting _GetFilter()
        {
            if (_filter == null)
            {
                _filter = new FilterSetting(Helper);
            }

            return _filter;
        }

        /// <summary>
        /// Gets the type of the sheet.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string Type
        {
            // Reports the runtime class name, for example "UnboundSheet", so it identifies the
            // concrete subclass and changes if that class is renamed.
            get
            {
                return this.GetType().Name;
            }
        }
    }
}
