using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="ErrorTooltip"/> type.
	/// </summary>
	public class ErrorTooltipBuilder : TooltipBaseBuilder<ErrorTooltip, ErrorTooltipBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ErrorTooltipBuilder(ErrorTooltip obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="ErrorTooltip.IsContentHtml"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ErrorTooltipBuilder IsContentHtml(bool value)
		{
			// Only a flag is stored; the content itself is set elsewhere.
			Object.IsContentHtml = value;
			return this;
		}
	}
}
