using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents any chart legend regardless of the chart's type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IChartLegend : IStyleProvider
	{
		/// <summary>
		/// Position may be Auto. GetPosition resolves the side actually used for a given w x h
		/// area.
		/// </summary>
		ChartPositionType Position { get; set; }
		
		ChartPositionType GetPosition(double w, double h);

		_Size GetDesiredSize(IRenderEngine engine, double w, double h);

		void Render(IRenderEngine engine, ChartPositionType pos, _Rect rect);

		/// <summary>
		/// Returns an index that corresponds to a specified coordinates.
		/// An index corresponds to <b>IChart.Series</b>.
		/// </summary>
		/// <param name="x">The x-coordinate of the value to find in the <see cref="IList"/>.</param>
		/// <param name="y">The y-coordinate of the value to find in the <see cref="IList"/>.</param>
		/// <returns>The index of the X and Y values, if specified the value exists in the list.</returns>
		int HitTest(double x, double y);

		String Title { get; }

		/// <summary>
		/// Auto, Horizontal or Vertical; Auto is the default value.
		/// </summary>
		Orientation Orientation { get; }
	}
}
