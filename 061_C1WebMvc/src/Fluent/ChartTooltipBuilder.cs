using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="ChartTooltip"/> type.
	/// </summary>
	public class ChartTooltipBuilder : TooltipBaseBuilder<ChartTooltip, ChartTooltipBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ChartTooltipBuilder(ChartTooltip obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="ChartTooltip.Content"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ChartTooltipBuilder Content(string value)
		{
			// The value is stored as given, with no check here; every setter in this builder
			// returns the same builder so calls can be chained.
			Object.Content = value;
			return this;
		}

		/// <summary>
		/// Sets the <see cref="ChartTooltip.Threshold"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ChartTooltipBuilder Threshold(int value)
		{
			// No range check is made here, so zero or negative values reach the tooltip unchanged.
			Object.Threshold = value;
			return this;
		}
	}
}
