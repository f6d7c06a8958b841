using System;
using System.Collections.Generic;
using System.ComponentModel;
using CoreGraphics;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents any chart axis regardless the orientation and the type of the axis.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IChartAxis : IStyleProvider
	{
		/// <summary>
		/// Returns the converted value of the axis value.
		/// </summary>
		/// <param name="val">The value to convert.</param>
		/// <returns>The converted value to the axis.</returns>
		double Convert(double val);

		/// <summary>
		/// Returns the converted value of the axis value for inversely converting back to the original value.
		/// </summary>
		/// <param name="val">The value to convert.</param>
		/// <returns>The converted value to the axis.</returns>
		double ConvertBack(double val);

		/// <summary>
		/// Gets the <see cref="ChartPositionType"/> of the axis in the chart control.
		/// </summary>
		ChartPositionType Position { get; }

		/// <summary>
		/// Gets the <see cref="AxisType"/> of the axis.
		/// </summary>
		AxisType AxisType { get; }

		/// <summary>
		/// Gets the origin of the axis.
		/// </summary>
		double Origin { get; }

		/// <summary>
		/// Gets a value that indicates whether to reverse the plot order of axis values.
		/// </summary>
		bool Reversed { get; }

		/// <summary>
		/// Gets a value that indicates to show labels for the axis.
		/// </summary>
		bool Labels { get; }
		
		/// <summary>
		/// Tick style only; whether gridlines are drawn is set separately by MajorGrid.
		/// </summary>
		ChartTickMarkType MajorTickMarks { get; }

		/// <summary>
		/// Gets a value that indicates whether to show gridline for the axis.
		/// </summary>
		bool MajorGrid { get; }

		/// <summary>
		/// Gets the value interval between the major gridlines or tickmarks along the axis.
		/// </summary>
		double MajorUnit { get; }

		/// <summary>
		/// Tick style only; whether minor gridlines are drawn is set separately by MinorGrid.
		/// </summary>
		ChartTickMarkType MinorTickMarks { get; }

		/// <summary>
		/// Gets a value that indicates whether to show minor gridline for the axis.
		/// </summary>
		bool MinorGrid { get; }

		/// <summary>
		/// Gets the value interval between the minor gridlines or tickmarks along the axis.
		/// </summary>
		double MinorUnit { get; }

		/// <summary>
		/// Gets the base for the algorithm of axis log.
		/// </summary>
		double LogBase { get; }

		/// <summary>
		/// Gets a value that indicates whether to show axis line for the axis.
		/// </summary>
		bool AxisLine { get; }

		AxisLabelAlignment LabelAlignment { get; }

		double LabelAngle { get; }

		/// <summary>
		/// Gets the minimum value of the axis.
		/// </summary>
		double Min { get; }

		/// <summary>
		/// Gets the maximum value of the axis.
		/// </summary>
		double Max { get; }

		/// <summary>
		/// Returns the minimum value of the axis.
		/// </summary>
		double GetMin();

		/// <summary>
		/// Returns the maximum value of the axis.
		/// </summary>
		double GetMax();

		/// <summary>
		/// FormatValue uses this format to turn an axis value into label text.
		/// </summary>
		string Format{ get; }

		string Title { get; }

		/// <summary>
		/// Auto lets the axis choose which labels to show; Show keeps every label.
		/// </summary>
		ChartOverlappingLabels OverlappingLabels { get; }

		/// <summary>
		/// The chart that owns the axis.
		/// </summary>
		IChart Chart { get; set; }
		
		/// <summary>
		/// Format the double value to a string using the <b>Format</b>.
		/// </summary>
		string FormatValue(double value);

		double GetHeight(IRenderEngine engine, double maxWidth);

		_Size AnnoSize { get; set; }

		bool HasOrigin { get; set; }
		_Size DesiredSize { get; set; }

		///// <summary>
		///// Gets or sets a rectangle that was set to <b>IChartAxis</b>.
		///// </summary>
		_Rect Rect { get; }

		void Layout(_Rect axisRect, _Rect plotRect);

		void Render(IRenderEngine engine);

		void RenderPolar(IRenderEngine engine, IRadarChart radarChart);

        /// <summary>
        /// A null dataType leaves the kind unspecified. labels and values are optional and default
        /// to null.
        /// </summary>
        void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels = null, List<double> values = null);

		/// <summary>
		/// Each delegate takes three doubles and returns one. convertBack must undo convert, or
		/// ConvertBack(Convert(v)) will not give back v.
		/// </summary>
		void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack);

		/// <summary>
		/// Keys are axis values and values are the label text for them.
		/// </summary>
		Dictionary<double, string> CustomLabels { get; set; }

		List<double> GetValues();

	}
}
