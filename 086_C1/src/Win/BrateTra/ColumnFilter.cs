using System.Windows.Forms;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Implements the default column filter type.
	/// </summary>
	/// <remarks>
	/// This filter allows user to specify one filter by value and one filter by condition per column.
	/// </remarks>
	public class ColumnFilter : IC1ColumnFilter
	{
		private ValueFilter _valueFilter = new ValueFilter();
		private ConditionFilter _conditionFilter = new ConditionFilter();

		/// <summary>
		/// Gets a <see cref="ValueFilter"/> object that represents filter by value.
		/// </summary>
		public ValueFilter ValueFilter
		{
			get { return _valueFilter; }
			internal set { _valueFilter = value; }
		}

		/// <summary>
		/// Gets a <see cref="ConditionFilter"/> object that represents filter by condition.
		/// </summary>
		public ConditionFilter ConditionFilter
		{
			get { return _conditionFilter; }
			internal set { _conditionFilter = value; }
		}

		/// <summary>
		/// Returns true if filter is active.
		/// </summary>
		public bool IsActive
		{
			get
			{
				// Active when either part is active; an inactive part is expected to accept every
				// value.
				return _valueFilter.IsActive || _conditionFilter.IsActive;
			}
		}

		/// <summary>
		/// Resets filter to initial state where it returns true for any applied value.
		/// </summary>
		public void Reset()
		{
			_valueFilter.Reset();
			_conditionFilter.Reset();
		}

		/// <summary>
		/// Checks if value is filtered out by this filter.
		/// </summary>
		/// <param name="value">Value to apply filter for.</param>
		/// <returns>True if value matches filter; false otherwise.</returns>
		public bool Apply(object value)
		{
			// Both parts must accept the value; a value the first part rejects is never passed to
			// the condition filter.
			return _valueFilter.Apply(value) && _conditionFilter.Apply(value);
		}

		/// <summary>
		/// Returns an editor to be used in the drop-down dialog to set the filter up.
		/// </summary>
		/// <returns>An editor to be used in the drop-down dialog to set the filter up.</returns>
		public IC1ColumnFilterEditor GetEditor()
		{
			// A new editor is created on every call, so no editor state is kept between
			// drop-downs.
			return new ColumnFilterEditor();
		}
	}
}
