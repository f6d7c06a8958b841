using System;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="ColumnFilter"/> type.
	/// </summary>
	public class ColumnFilterBuilder : BaseBuilder<ColumnFilter, ColumnFilterBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ColumnFilterBuilder(ColumnFilter obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="ColumnFilter.Column"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ColumnFilterBuilder Column(string value)
		{
			// The column is named by string, so a misspelt or unknown name is not caught here.
			Object.Column = value;
			return this;
		}

		/// <summary>
		/// Sets the <see cref="ColumnFilter.FilterType"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ColumnFilterBuilder FilterType(FilterType? value)
		{
			// The type is nullable, so passing null clears any filter type set before.
			Object.FilterType = value;
			return this;
		}

		/// <summary>
		/// Configures the <see cref="ColumnFilter.ValueFilter"></see> property.
		/// </summary>
		/// <param name="build"></param>
		public ColumnFilterBuilder ValueFilter(Action<ValueFilterBuilder> build)
		{
			// The callback edits the existing ValueFilter object in place rather than replacing
			// it, so a null ValueFilter would reach the callback as is.
			build(new ValueFilterBuilder(Object.ValueFilter));
			return this;
		}
	}
}
