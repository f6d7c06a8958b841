using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorviRo;
using C1.Util.Licensing;
using C1.Win.Chart.Localization;
using System.Collections.Generic;
using C1.Win.Chart.Design;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents a charting control that renders radar chart and polar chart.
	/// </summary>
	[C1AboutName("C1.Win.Chart.FlexRadar"), LicenseProvider]
	[Designer(typeof(C1.Win.Chart.Design.FlexRadarDesigner))]
	[ToolboxItem(true), ToolboxBitmap(typeof(FlexRadar), "FlexChart.png")]
	[C1Description("FlexRadar", "Represents a charting control that renders radar chart and polar chart.")]
	public class FlexRadar : FlexChart, IRadarChart
	{
		private bool _reversed;
		private double _startAngle;
		private RadarChartType _chartType;
		private RadarRenderer _rer;
		private List<object> _defaultXLabels;

		_Point IRadarChart.Center
		{
			get { return _rer.Center; }
		}

		double IRadarChart.Radius
		{
			get { return _rer.Radius; }
		}

		/// <summary>
		/// The radar type is mapped onto the base chart type, and anything unmapped falls back to
		/// Scatter. The setter ignores assignments, so ChartType is changed through the
		/// RadarChartType property.
		/// </summary>
		ChartType IChart.ChartType
		{
			get
			{
				switch (this.ChartType)
				{
					case RadarChartType.Area: return ChartType.Area;
					case RadarChartType.Scatter: return ChartType.Scatter;
					case RadarChartType.LineSymbols: return ChartType.LineSymbols;
					case RadarChartType.Line: return ChartType.Line;
					case RadarChartType.Column: return ChartType.Column;
				}
				return ChartType.Scatter;
			}
			set
			{
			}
		}

		/// <inheritdoc/>
		public override ChartRenderer CreateChartRenderer()
		{
			// The renderer is also kept in _rer, because Center, Radius, Convert and IsPolar all
			// read from it. They depend on this factory having run.
			_rer = new RadarRenderer(this);
			return _rer;

		}

		/// <summary>
		/// Calculates the radar point with respect to the specified point.
		/// </summary>
		/// <param name="pt">The point to be converted.</param>
		/// <returns>A <see cref="DorviRo._Point"/> which is radar point.</returns>
		_Point IRadarChart.Convert(_Point pt)
		{
			return _rer.Convert(pt, AxisX, AxisY);
		}

		/// <summary>
		/// Converts canvas angle to internal chart angle.
		/// </summary>
		/// <param name="angle">Angle in range [0, 360), 0 matching to top.</param>
		/// <returns>Internal angle matching to specified angle.</returns>
		double IRadarChart.ConvertAngle(double angle)
		{
			return _rer.ConvertAngle(angle);
		}

		/// <summary>
		/// Gets a value indicating whether the type of the chart is polar.
		/// </summary>
		bool IRadarChart.IsPolar
		{
			get { return _rer.IsPolar; }
		}

		/// <summary>
		/// Gets or sets chart type.
		/// </summary>
		[C1Description("FlexRadar.ChartType", "Gets or sets chart type.")]
		public RadarChartType ChartType
		{
			get { return _chartType; }
			set
			{
				if (_chartType != value)
				{
					_chartType = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or set the starting angle.
		/// </summary>
		[C1Description("FlexRadar.StartAngle", "Gets or set the starting angle.")]
		public double StartAngle
		{
			get { return _startAngle; }
			set
			{
				if (_startAngle != value)
				{
					_startAngle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating direction of plotting.
		/// </summary>
		[C1Description("FlexRadar.Reversed", "Gets or sets a value indicating direction of plotting.")]
		public bool Reversed
		{
			get { return _reversed; }
			set
			{
				if (_reversed != value)
				{
					_reversed = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Six placeholder categories are created on first use and then reused.
		/// </summary>
		private List<object> _DefaultXLabels
		{
			get
			{
				if (_defaultXLabels == null)
				{
					_defaultXLabels = new List<object>() { "Item0", "Item1", "Item2", "Item3", "Item4", "Item5" };
				}
				return _defaultXLabels;
			}
		}
		
		List<object> IChart.GetXItems()
		{
			// The placeholder categories are used only in an indexed view with no data source and
			// no BindingX, so an empty radar still draws its spokes.
			if (this.HasIndexedView && DataSource == null && String.IsNullOrEmpty(BindingX))
			{
				return _DefaultXLabels;
			}
			return _GetXLabels();
		}
	}
}
