using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="FlexRadarSeries{T}"/> type.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class FlexRadarSeriesBuilder<T> : ChartSeriesBaseBuilder<T, FlexRadarSeries<T>, FlexRadarSeriesBuilder<T>>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public FlexRadarSeriesBuilder(FlexRadarSeries<T> obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="FlexRadarSeries{T}.ChartType"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public FlexRadarSeriesBuilder<T> ChartType(RadarChartType value)
		{
			// Only the radar chart type is set here; every other series setting comes from the
			// base builder.
			Object.ChartType = value;
			return this;
		}
	}
}
