using System.Xml.Serialization;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Represents a filter set applied to a BrateTra column.
	/// </summary>
    public class ColumnFilter : IC1ColumnFilter
	{
        /// <summary>
        /// Both filters always exist and are never replaced, so the editors can bind to them
        /// directly.
        /// </summary>
        private ValueFilter _valueFilter = new ValueFilter();
        private ConditionFilter _conditionFilter = new ConditionFilter();

		/// <summary>
		/// Gets the collection filter for this column filter set.
		/// </summary>
		public ValueFilter ValueFilter
		{
			get
			{
				return _valueFilter;
			}
		}
        /// <summary>
        /// Gets the condition filter for this column filter set.
        /// </summary>
        public ConditionFilter ConditionFilter
		{
			get
			{
				return _conditionFilter;
			}
		}
		/// <summary>
		/// Gets a value indicating whether this column filter set contains atleast one criteria.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return _valueFilter.IsActive || _conditionFilter.IsActive;
			}
		}

		/// <summary>
		/// Removes all filter details from the column filter set.
		/// </summary>
		public void Reset()
		{
            _valueFilter.Reset();
            _conditionFilter.Reset();
		}
        /// <summary>
        /// Accepts or Rejects the given value based on this filter.
        /// </summary>
        /// <returns>
        /// <c>True</c> if the <paramref name="value"/> satisfies the filter criteria; 
        /// otherwise, <c>False</c>.
        /// </returns>
        public bool Apply(object value)
        {
            // A value must pass both filters; an inactive filter is expected to accept every
            // value.
            return _valueFilter.Apply(value) && _conditionFilter.Apply(value);
        }

        public IC1ColumnFilterEditor GetEditor()
        {
            return new ColumnFilterEditor();
        }
    }
}
