using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="PieDataLabel"/> type.
	/// </summary>
	public class PieDataLabelBuilder : DataLabelBaseBuilder<PieDataLabel,PieDataLabelBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public PieDataLabelBuilder(PieDataLabel obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="PieDataLabel.Position"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public PieDataLabelBuilder Position(PieLabelPosition value)
		{
			// This Position takes PieLabelPosition rather than the LabelPosition used by
			// DataLabelBuilder.
			Object.Position = value;
			return this;
		}
	}
}
