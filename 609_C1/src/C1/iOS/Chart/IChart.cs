/*
 * Extends the base chart contract with Cartesian features: chart type and stacking, X and Y axes,
 * the data label, the series list and selected series, plot rectangle, margin and rotation, plus
 * hooks for rendering data and creating series.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using CoreGraphics;
using UIKit;
using Foundation;
using C1.iOS.Core;
using System.Linq.Expressions;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents any chart regardless of the chart's type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IChart : IChartBase, IStyleProvider, IPalette, IBrushConverter
	{
		ChartType ChartType { get; set; }
		
		ChartStackingType Stacking { get; set; }

		IChartAxis AxisX { get; }

		IChartAxis AxisY { get; }

		IChartDataLabel DataLabel { get; }
		
		List<IChartAxis> GetAxes();

		IList<IChartSeries> Series { get; set; }

		IChartSeries SelectedSeries { get; }

		/// <summary>
		/// GetPlotRect returns the plot rectangle and GetPlotMargin the margin around it.
		/// </summary>
		_Rect GetPlotRect();

		_Margin GetPlotMargin();

		bool IsRotated();

		List<object> GetXItems();


		object GetOption(string name);

		void OnRenderingData(IRenderEngine engine);

		IChartSeries CreateSeries();
	}
}
