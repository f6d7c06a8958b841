using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="DataLabel"/> type.
	/// </summary>
	public class DataLabelBuilder : DataLabelBaseBuilder<DataLabel,DataLabelBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public DataLabelBuilder(DataLabel obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="DataLabel.Position"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public DataLabelBuilder Position(LabelPosition value)
		{
			// This Position takes LabelPosition, unlike the pie label builder, which takes
			// PieLabelPosition.
			Object.Position = value;
			return this;
		}
	}
}
