using System;
using System.Collections.Generic;
using C1.Util.Licensing;
using DorviRo;
using System.ComponentModel;

namespace C1.Win.Chart
{
	/// <summary>
	/// C1ToolboxControl - FlexRadar Control
	/// </summary>
	[ToolboxItem(true)]
	[Designer("C1.Win.Chart.Design.FlexRadarDesigner, C1.Win.FlexChart.4.Design, Version=4.0.20181.296, Culture=neutral, PublicKeyToken=3aa2920c09e0aefd")]
	[System.Drawing.ToolboxBitmap(typeof(FlexRadar), "FlexChart.png")]
	[C1AboutName("C1.Win.Chart.FlexRadar")]
	[LicenseProvider]
	public class FlexRadar : FlexChart, IRadarChart
	{
		RadarRenderer _radarRenderer;

		bool _reversed;
		double _startAngle;
		RadarChartType _radarChartType;

		_Point IRadarChart.Center
		{
			get { return _radarRenderer.Center; }
		}

		double IRadarChart.Radius
		{
			get { return _radarRenderer.Radius; }
		}

		/// <summary>
		/// Maps the radar chart type onto the general chart type for shared rendering code. Unknown
		/// values fall back to Line, and the setter ignores assignments, so only
		/// FlexRadar.ChartType changes it.
		/// </summary>
		ChartType IChart.ChartType
		{
			get
			{
				switch (ChartType)
				{
					case RadarChartType.Area:
						return DorviRo.ChartType.Area;
					case RadarChartType.Line:
						return DorviRo.ChartType.Line;
					case RadarChartType.LineSymbols:
						return DorviRo.ChartType.LineSymbols;
					case RadarChartType.Scatter:
						return DorviRo.ChartType.Scatter;
					default:
						return DorviRo.ChartType.Line;
				}
			}
			set
			{ }
		}

		/// <summary>
		/// Keeps a typed reference to the renderer so the IRadarChart members can reach Center,
		/// Radius and the conversions. They are valid only after the base class has called this
		/// factory.
		/// </summary>
		internal override ChartRenderer CreateChartRenderer()
		{
			_radarRenderer = new RadarRenderer(this);
			return _radarRenderer;
		}

		_Point IRadarChart.Convert(_Point pt)
		{
			return _radarRenderer.Convert(pt,AxisX,AxisY);
		}

		double IRadarChart.ConvertAngle(double val)
		{
			return _radarRenderer.ConvertAngle(val);
		}

		bool IRadarChart.IsPolar 
		{
			get 
			{
				return _radarRenderer.IsPolar;
			}
		}

		/// <summary>
		/// Gets or sets the type of chart to create.
		/// </summary>
		public RadarChartType ChartType
		{
			get { return _radarChartType; }
			set
			{
				if (_radarChartType != value)
				{
					_radarChartType = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the angle (in degrees, zero being to the right, positive counter-clockwise) where the first data point is plotted.
		/// </summary>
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
		/// Gets or sets a value indicating whether to render the slices clockwise (when true) or counter-clockwise (when false)
		/// </summary>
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

		internal List<object> designTimeXItems;
		internal double[] designTimeYValues;

		List<object> IChart.GetXItems()
		{
			// In the designer, with no DataSource and no BindingX, placeholder X items are shown
			// so the control draws something at design time.
			if (isDesignTime() && this.DataSource == null && string.IsNullOrEmpty(BindingX))
			{
				return designTimeXItems;
			}
			else
			{
				return GetXItemsInternal();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexRadar"/> control.
		/// </summary>
		public FlexRadar()
		{

		}
	}
}
