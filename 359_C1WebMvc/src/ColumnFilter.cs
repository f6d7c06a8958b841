using C1.Web.Mvc.Grid;
using C1.Web.Mvc.WebResources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
#region NamespaceImports
#endregion

namespace C1.Web.Mvc
{
    /// <summary>
    /// A per-column filter. A value passes only if both the value filter and the condition filter
    /// accept it.
    /// </summary>
    public class ColumnFilter
    {
        private ConditionFilter _conditionFilter;
        private ValueFilter _valueFilter;

        private readonly IHtmlHelper _helper;

        /// <summary>
        /// The sub-filters are created lazily, so calling this before any setup creates defaults
        /// rather than failing on null.
        /// </summary>
        internal bool Apply(object value, string format)
        {
            return ValueFilter.Apply(value, format) && ConditionFilter.Apply(value, format);
        }

        #region Backup
        /// <summary>
        /// Gets or sets the first filter condition for the column filter.
        /// </summary>
        /// <remarks>
        /// Usually a filter condition is a simple relational operator such as &lt; or &gt;=. 
        /// Like: Condition1.Operator = Operator.EQ, Condition1.Value = 300.
        /// </remarks>
        [Obsolete("Use ConditionFilter.Condition1 instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FilterCondition Condition1 { get => _GetCondition1(); }

        /// <summary>
        /// Gets or sets the second filter condition for the column filter.
        /// </summary>
        /// <remarks>
        /// Usually a filter condition is a simple relational operator such as &lt; or &gt;=. 
        /// Like: Condition1.Operator = Operator.LE, Condition2.Value = 1000.
        /// </remarks>
        [Obsolete("Use ConditionFilter.Condition2 instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FilterCondition Condition2 { get => _GetCondition2(); }

        /// <summary>
        /// Gets or sets the Boolean value that indicates whether two filter conditions of this column are combined by 
        /// 'AND' or 'OR'.
        /// </summary>
        [Obsolete("Use ConditionFilter.And instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool And { get => _GetAnd(); set => _SetAnd(value); }

        /// <summary>
        /// Gets or sets values which having checked mark in column filter's filtering list. If this property 
        /// is provided, 'select all', 'Add current selection to filter' and blank value are not allowed in filtering 
        /// list. The 'Edit Filter' button is usually hidden.
        /// </summary>
        [Obsolete("Use ValueFilter.ShowValues instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<object> ShowValues { get => _GetShowValues(); set => _SetShowValues(value); }

        private FilterCondition _GetCondition1()
        {
            return ConditionFilter.Condition1;
        }
        private FilterCondition _GetCondition2()
        {
            return ConditionFilter.Condition2;
        }
        private bool _GetAnd()
        {
            return ConditionFilter.And;
        }
        private void _SetAnd(bool value)
        {
            ConditionFilter.And = value;
        }

        private ConditionFilter _GetConditionFilter()
        {
            return _conditionFilter ?? (_conditionFilter = new ConditionFilter());
        }

        private List<object> _GetShowValues()
        {
            return ValueFilter.ShowValues;
        }
        private void _SetShowValues(List<object> value)
        {
            ValueFilter.ShowValues = value;
        }
        #endregion

        private ValueFilter _GetValueFilter()
        {
            // Created with the helper. With the public constructor, _helper is null and the
            // ValueFilter gets null.
            return _valueFilter ?? (_valueFilter = new ValueFilter(_helper));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilter"/> class.
        /// </summary>
        public ColumnFilter()
        {
            Initialize();
        }

        internal ColumnFilter(IHtmlHelper helper)
        {
            _helper = helper;
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the name of the column to which this filter applies.
        /// </summary>
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the filter type for this column.
        /// </summary>
        public FilterType? FilterType { get; set; }

        /// <summary>
        /// Explicitly specifies the list of allowed filter values.
        /// </summary>
        public ValueFilter ValueFilter { get => _GetValueFilter(); }

        /// <summary>
        /// Gets or sets the filter conditions for the column.
        /// </summary>
        /// <remarks>
        /// Usually a filter condition is a simple relational operator such as &gt;, or &lt;.
        /// </remarks>
        public ConditionFilter ConditionFilter { get => _GetConditionFilter(); }

        /// <summary>
        /// Formatting string that will be applied for filter. The format specification is any valid .NET 
        /// format. Set this property to empty string will clear the serialized value.
        /// </summary>
        public string Format { get; set; }
    }
}
