using System;
using System.Drawing;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Range"/> type.
	/// </summary>
	public class RangeBuilder : BaseBuilder<Range, RangeBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public RangeBuilder(Range obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="Range.Max"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public RangeBuilder Max(double value)
		{
			// Max and Min are set separately and never compared, so an inverted range is stored as
			// given.
			Object.Max = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Range.Min"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public RangeBuilder Min(double value)
		{
			Object.Min = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Range.Name"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public RangeBuilder Name(string value)
		{
			Object.Name = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Range.Thickness"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public RangeBuilder Thickness(double value)
		{
			// Thickness is not range checked, so zero or negative values pass through.
			Object.Thickness = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Range.OnClientPropertyChanged"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public RangeBuilder OnClientPropertyChanged(string value)
		{
			// The handler is kept as a string and not checked here.
			Object.OnClientPropertyChanged = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Range.Color"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public RangeBuilder Color(Color value)
		{
			// The System.Drawing Color is stored as given.
			Object.Color = value;
			return this;
		}
	}
}
