using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a helper class that is used to declare bindings, events and options for the <see cref="FlexGridFilter{T}"/>.
    /// </summary>
    public class FlexGridFilter<T> : Extender
   {
        #region Fields

        /// <summary>
        /// This is created lazily, so a filter with no column settings never allocates a list. The
        /// obsolete properties and ColumnFilters all share this one list.
        /// </summary>
        private IList<ColumnFilter> _columnFilters;
    
        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridFilter&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="grid">The FlexGridBase to extend.</param>
        public FlexGridFilter(FlexGridBase<T> grid)
            : base(grid)
        {
            // A null grid is rejected only after the base constructor has already received it.
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }

            Initialize();
        }

        private void Initialize()
        {
            // These defaults must match the DefaultValue attributes on the properties, or a
            // default setting would look changed and be written out.
            ShowFilterIcons = true;
            DefaultFilterType = FilterType.Both;
            ShowSortButtons = true;
            ExclusiveValueSearch = true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether the filter sets icons on the column headers.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowFilterIcons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the default filter whether filter condition or value must be displayed.
        /// The filter will then allow the user to click the column header search icons to show 
        /// all, values only, or conditions only.
        /// </summary>
        [DefaultValue(FilterType.Both)]
        public FilterType DefaultFilterType { get; set; }

        ///<summary>
        /// Gets a dictionary of Filter Type objects used for filtering columns.
        /// </summary>
        [C1Ignore]
        [Obsolete("Use ColumnFilters instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDictionary<string, FilterType> ColumnFilterTypes
        {
            get
            {
                // This builds a new dictionary from ColumnFilters on each read, so editing the
                // returned dictionary does not change the filter. A duplicate column name makes
                // ToDictionary throw.
                return _GetColumnFilterTypes();
            }
            internal set
            {
                _SetColumnFilterTypes(value);
            }
        }

        ///<summary>
        /// Gets or sets the string array representing the collection of columns to show in filter type dialog.
        /// </summary>
        [C1Ignore]
        [Obsolete("Use ColumnFilters instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] FilterColumns
        {
            get
            {
                // This returns a new array of column names on each read, in the same order as
                // ColumnFilters.
                return _GetFilterColumns();
            }
            set
            {
                // Assigning this replaces every existing column filter, and any FilterType set
                // earlier is lost.
                _SetFilterColumns(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicatign whether show or hide the sort buttons.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSortButtons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name 
        /// that is called before the user changes the filter definition.
        /// </summary>
        public string OnClientFilterChanging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name 
        /// that is called after the user changes the filter definition.
        /// </summary>
        public string OnClientFilterChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name 
        /// that is called after a filter is applied.
        /// </summary>
        public string OnClientFilterApplied { get; set; }

        /// <summary>
        /// Gets a collection of Filter type objects used for filtering specific columns.
        /// </summary>
        [Json("filterColumns")]
        [C1TagHelperIsAttribute(false)]
        public IList<ColumnFilter> ColumnFilters
        {
            get
            {
                // The list is never replaced after it is created, so callers can keep a reference
                // and edit it directly.
                return _GetColumnFilters();
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether the value editor should attempt to match the full 
        /// list value that starts with the given input.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool ExclusiveValueSearch { get; set; }
        
    #endregion end of Properties.

        #region Private & internal methods

        private IList<ColumnFilter> _GetColumnFilters()
        {
            // The null-coalescing assignment creates the list once and returns the same instance
            // on every later call.
            return _columnFilters ?? (_columnFilters = new List<ColumnFilter>());
        }

        private string[] _GetFilterColumns()
        {
            return ColumnFilters.Select(cf => cf.Column).ToArray();
        }

        private void _SetFilterColumns(string[] value)
        {
            SetColumnFilters(value);
        }

        internal void SetColumnFilters(IDictionary<string, FilterType> value)
        {
            // The list is cleared first, so the dictionary fully replaces the old column filters
            // rather than merging with them. A null dictionary throws after the clear.
            ColumnFilters.Clear();
            foreach (var pair in value)
            {
                var filter = new ColumnFilter()
                {
                    Column = pair.Key,
                    FilterType = pair.Value
                };
                ColumnFilters.Add(filter);
            }
        }

        internal void SetColumnFilters(string[] columns)
        {
            ColumnFilters.Clear();
            // Each column gets the Condition filter type. A null array throws only after the old
            // filters have been cleared.
            foreach (string c in columns)
            {
                ColumnFilter colFilter = new ColumnFilter()
                {
                    Column = c,
                    FilterType = FilterType.Condition
                };
                ColumnFilters.Add(colFilter);
            }
        }

        private IDictionary<string, FilterType> _GetColumnFilterTypes()
        {
            // A column whose FilterType is null is reported as FilterType.None, so the dictionary
            // always has a value for it.
            return ColumnFilters.Select(cf => new KeyValuePair<string, FilterType>(cf.Column, cf.FilterType ?? FilterType.None)).ToDictionary(x => x.Key, x => x.Value);
        }

        private void _SetColumnFilterTypes(IDictionary<string, FilterType> value)
        {
            SetColumnFilters(value);
        }
        #endregion
    }
}
