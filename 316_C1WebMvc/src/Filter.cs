using C1.Web.Mvc.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the filter for one column of C1Grid based control.
    /// </summary>
    [C1TagHelperName("bratetra-column-filter")]
    public class ColumnFilter
    {
        #region Nested Types
        /// <summary>
        /// Created lazily through ConditionFilter, so the obsolete members and the new ones share
        /// the same instance.
        /// </summary>
        private ConditionFilter _conditionFilter;
        #endregion

        #region Only For Client Side Using

        private FilterCondition _GetCondition1()
        {
            // The obsolete accessors forward to ConditionFilter and ValueFilter, so old and new
            // property paths always read and write the same state.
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
            // The ConditionFilter constructor is internal, so outside code cannot create one, and
            // each column owns exactly one.
            return _conditionFilter ?? (_conditionFilter = new ConditionFilter());
        }

        private List<object> _GetShowValues()
        {
            return ValueFilter.ShowValues;
        }

        private void _SetShowValues(List<object> value)
        {
            // Assigning null here clears ShowValues on the shared ValueFilter.
            ValueFilter.ShowValues = value;
        }

        private ValueFilter _valueFilter;

        private ValueFilter _GetValueFilter()
        {
            // Created on first access. The ValueFilter constructor is internal, so the column is
            // its only source.
            return _valueFilter ?? (_valueFilter = new ValueFilter());
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilter"/> class.
        /// </summary>
        public ColumnFilter()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the first filter condition.
        /// </summary>
        [C1Ignore]
        [Obsolete("Use ConditionFilter.Condition1 instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public FilterCondition Condition1
        {
            get
            {
                return _GetCondition1();
            }
        }

        /// <summary>
        /// Gets the second filter condition.
        /// </summary>
        [C1Ignore]
        [Obsolete("Use ConditionFilter.Condition2 instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public FilterCondition Condition2
        {
            get
            {
                return _GetCondition2();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter should use "And" or "Or" to combine the two conditions.
        /// </summary>
        [C1Ignore]
        [Obsolete("Use ConditionFilter.And instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public bool And
        {
            get
            {
                return _GetAnd();
            }
            set
            {
                _SetAnd(value);
            }
        }

        /// <summary>
        /// Gets or sets the specific cell values to show.
        /// </summary>
        [C1Ignore]
        [Obsolete("Use ValueFilter.ShowValues instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public List<object> ShowValues
        {
            get
            {
                return _GetShowValues();
            }
            set
            {
                _SetShowValues(value);
            }
        }

        #region New
        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which filter control to show.
        /// </summary>
        [C1TagHelperConverter(typeof(NullableEnumConverter))]
        public FilterType? FilterType { get; set; }

        /// <summary>
        /// Gets the <see cref="ValueFilter"/> of this column.
        /// </summary>
        [C1Ignore]
        public ValueFilter ValueFilter
        {
            get { return _GetValueFilter(); }
        }

        /// <summary>
        /// Gets the <see cref="ConditionFilter"/> of this column.
        /// </summary>
        [C1Ignore]
        public ConditionFilter ConditionFilter
        {
            get { return _GetConditionFilter(); }
        }
        #endregion

        /// <summary>
        /// Gets or sets the format to apply to cell values before comparing them to the user-specified filter value.
        /// For example, if the column contains dates, you may need to set the Format property to "d" 
        /// before comparing the cell values to a specific date.
        /// </summary>
        [C1Ignore]
        public string Format { get; set; }
    }

    /// <summary>
    /// Represents the filter on the conditions of this column filter.
    /// </summary>
    public class ConditionFilter
    {
        #region Nested Types
        private FilterCondition _condition1;
        private FilterCondition _condition2;
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the filter should use "And" or "Or" to combine the two conditions.
        /// </summary>
        public bool And { get; set; }

        private FilterCondition _GetCondition1()
        {
            // Created lazily, so Condition1 and Condition2 are never null and return stable
            // instances.
            return _condition1 ?? (_condition1 = new FilterCondition());
        }

        private FilterCondition _GetCondition2()
        {
            return _condition2 ?? (_condition2 = new FilterCondition());
        }

        internal ConditionFilter()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the first filter condition.
        /// </summary>
        [C1Ignore]
        public FilterCondition Condition1
        {
            get
            {
                return _GetCondition1();
            }
        }

        /// <summary>
        /// Gets the second filter condition.
        /// </summary>
        [C1Ignore]
        public FilterCondition Condition2
        {
            get
            {
                return _GetCondition2();
            }
        }
    }

    /// <summary>
    /// Represents the filter for one column. Replaced by <see cref="ColumnFilter"/>.
    /// </summary>
    [Obsolete("It is obsoleted now. Please use ColumnFilter instead. ")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter : ColumnFilter
    {
        private ColumnFilter _GetColumnFilter()
        {
            // A Filter is a ColumnFilter, so the legacy property returns the same object, not a
            // copy.
            return this;
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets this filter as a <see cref="ColumnFilter"/>.
        /// </summary>
        [C1Ignore]
        [Obsolete("It extends ColumnFilter now. Use this instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public ColumnFilter ColumnFilter
        {
            get
            {
                return _GetColumnFilter();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Filter"/> class.
        /// </summary>
        public Filter()
        {
        }
    }

    /// <summary>
    /// Represents the filter on the value of this column filter.
    /// </summary>
    [C1TagHelperName("bratetra-value-filter")]
    public class ValueFilter
    {
        #region Nested Types
        private DataMap _dataMap;
        #endregion

        #region New

        /// <summary>
        /// Gets or sets the specific cell values to show.
        /// </summary>
        public List<object> ShowValues { get; set; }

        private DataMap _GetDataMap()
        {
            // Created on first read, so DataMap is never null. Reading it, including in the
            // serialization check, allocates the map.
            if (_dataMap == null)
            {
                _dataMap = new DataMap();
            }
            return _dataMap;
        }

        private bool _ShouldSerializeDataMap()
        {
            // The map is serialized only when it has an items source and both the display and
            // value paths are non-empty. A partly configured map is left out.
            return DataMap.ShouldSerializeItemsSource() && !string.IsNullOrEmpty(DataMap.DisplayMemberPath)
                && !string.IsNullOrEmpty(DataMap.SelectedValuePath);
        }
        #endregion

        internal ValueFilter()
        {
            Initialize();
        }

        private void Initialize()
        {
            // The three defaults must match their DefaultValue attributes: at most 250 unique
            // values, sorted, with exact-word search.
            MaxValues = 250;
            SortValues = true;
            ExclusiveValueSearch = true;
        }

        /// <summary>
        /// Gets or sets the filter text.
        /// </summary>
        [C1Ignore]
        public string FilterText { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of unique cell values that should be 
        /// shown on the value filter interface.
        /// </summary>
        [C1Ignore]
        [DefaultValue(250)]
        public int MaxValues { get; set; }

        /// <summary>
        /// Gets or sets the unique values available for filtering.
        /// </summary>
        [C1Ignore]
        public IEnumerable<object> UniqueValues { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the filter should sort the list of values alphabetically.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool SortValues { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the filter should use "exact word" search 
        /// (as opposed to "contains").
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool ExclusiveValueSearch { get; set; }

        /// <summary>
        /// Gets the mapping source of the filter's display and value. Default key-value map if null.
        /// </summary>
        [C1HtmlHelperConverter(typeof(Serialization.DataMapConverter))]
        [C1TagHelperIsAttribute(false)]
        [C1TagHelperConverter(typeof(DataMapConverter))]
        [C1Description("ValueFilter_DataMap")]
        public DataMap DataMap { get { return _GetDataMap(); } }

        /// <summary>
        /// Whether to serialize <see cref="DataMap"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDataMap()
        {
            return _ShouldSerializeDataMap();
        }
    }
}
