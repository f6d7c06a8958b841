using System;
using System.Collections.Generic;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a filter associated with an individual column.
    /// </summary>
    public class ColumnFilter
    {
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilter"/> class.
        /// </summary>
        public ColumnFilter()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilter"/> class with the specified helper.
        /// </summary>
        /// <param name="helper">The HtmlHelper used by the value filter.</param>
        internal ColumnFilter(System.Web.Mvc.HtmlHelper helper)
        {
            // Kept only so ValueFilter can receive the helper when it is created. The public
            // constructor leaves this null.
            _helper = helper;
            Initialize();
        }

        void Initialize()
        {
        }
        #endregion Ctor

        #region Fields
        private ConditionFilter _conditionFilter;
        private ValueFilter _valueFilter;
        private readonly System.Web.Mvc.HtmlHelper _helper;
        #endregion Fields

        #region Public Properties
        
        /// <summary>
        /// Gets or sets a conditional filter used to filter a value range, such as "greater than 100".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use ConditionFilter.Condition1 instead.")]
        public FilterCondition Condition1 { get { return _GetCondition1(); } }

        /// <summary>
        /// Gets or sets a second conditional filter used to filter a value range, such as "less than 1000".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use ConditionFilter.Condition2 instead.")]
        public FilterCondition Condition2 { get { return _GetCondition2(); } }

        /// <summary>
        /// Gets or sets a value indicating whether to combine both conditionals (And=true) or either one (And=false).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use ConditionFilter.And instead.")]
        public bool And { get { return _GetAnd(); } set { _SetAnd(value); } }

        /// <summary>
        /// Gets or sets the values used for filtering.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use ValueFilter.ShowValues instead.")]
        public List<object> ShowValues { get { return _GetShowValues(); } set { _SetShowValues(value); } }

        /// <summary>
        /// Gets or sets the column to which this <see cref="ColumnFilter"/> applies.
        /// </summary>
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets the filtering applied to the column.
        /// Setting this property determines whether the column uses <see cref="C1.Web.Mvc.ValueFilter"/> or 
        /// <see cref="ConditionFilter"/> semantics.  Users may override your settings by using the UI.
        /// </summary>
        public FilterType? FilterType { get; set; }

        /// <summary>
        /// Gets or sets the set of filtering conditions applied to a column.
        /// </summary>
        public ValueFilter ValueFilter { get { return _GetValueFilter(); } }

        /// <summary>
        /// Gets or sets the value based on which the filtering is applied.
        /// </summary>
        public ConditionFilter ConditionFilter { get { return _GetConditionFilter(); } }

        /// <summary>
        /// Serializes CollectionView.Filter Predicate(Despriction will be stored in Column.Filter.Format) on the server.
        /// </summary>
        public string Format { get; set; }

        #endregion Public Properties

        #region Implementation

        private FilterCondition _GetCondition1()
        {
            // The obsolete members forward to ConditionFilter and ValueFilter, so reading them
            // creates those sub-filters.
            return this.ConditionFilter.Condition1;
        }

        private FilterCondition _GetCondition2()
        {
            return this.ConditionFilter.Condition2;
        }

        private bool _GetAnd()
        {
            return this.ConditionFilter.And;
        }

        void _SetAnd(bool value)
        {
            this.ConditionFilter.And = value;
        }

        ConditionFilter _GetConditionFilter()
        {
            // Created on first access; every later access returns the same instance.
            return _conditionFilter ?? (_conditionFilter = new ConditionFilter());
        }

        List<object> _GetShowValues()
        {
            return this.ValueFilter.ShowValues;
        }

        void _SetShowValues(List<object> value)
        {
            this.ValueFilter.ShowValues = value;
        }


        ValueFilter _GetValueFilter()
        {
            // Created lazily with the stored helper, which is null when the public constructor was
            // used.
            return _valueFilter ?? (_valueFilter = new ValueFilter(_helper));
        }

        internal bool Apply(object value, string format)
        {
            // A value passes only if both filters accept it. The && stops early, so
            // ConditionFilter is not called once ValueFilter rejects; reaching ConditionFilter
            // creates it if it does not yet exist.
            return this.ValueFilter.Apply(value, format) && this.ConditionFilter.Apply(value, format);
        }

        #endregion Implementation
    }
}
