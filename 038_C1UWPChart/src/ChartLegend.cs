/*
 * Holds the legend's position (Right by default), title and orientation, and asks the owning chart
 * to redraw only when one of them actually changes. Layout, drawing and hit testing are passed to
 * a renderer that the chart creates for this legend. Style lookups merge the chart's legend styles
 * over the chart's own default style.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using C1.UWP.LineRenderers;
using C1.UWP.Core;

namespace C1.UWP.Chart
{
	internal class ChartLegend:
		IChartLegend, IStyleProvider
	{
		private LegendRenderer _renderer;
		private ChartBase _chart;
		private string _title;
		private Orientation _orientation;
		ChartPositionType _position = ChartPositionType.Right;


		internal ChartLegend(ChartBase chart)
		{
			_chart = chart;
			// The methods that measure, draw and hit-test the legend all go through this renderer,
			// so they need this constructor rather than the parameterless one.
			_renderer = chart.CreateLegendRenderer(this);
		}

		public ChartLegend()
		{
		}


		/// <summary>
		/// Gets or sets the <see cref="ChartPositionType"/> of the <see cref="ChartLegend"/>.
		/// </summary>
		/// <value>
		/// The <see cref="ChartPositionType"/> of the <see cref="ChartLegend"/>.
		/// </value>
		public ChartPositionType Position
		{
			get
			{
				return _position;
			}
			set
			{
				if (_position != value)
				{
					_position = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the title of the legend.
		/// </summary>
		/// <value>
		/// The title of the legend.
		/// </value>
		public string Title
		{
			get { return _title; }
			set
			{
				if (_title != value)
				{
					_title = value;
					Invalidate();
				}
			}
		}

		public Orientation Orientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				if (_orientation != value)
				{
					_orientation = value;
					Invalidate();
				}
			}
		}

		public ChartPositionType GetPosition(double w, double h)
		{
			return _renderer.GetPosition(w, h);
		}

		public _Size GetDesiredSize(IRenderEngine engine, double w, double h)
		{
			return _renderer.GetDesiredSize(engine, w, h);
		}

		public void Render(IRenderEngine engine, ChartPositionType pos, _Rect rect)
		{
			_renderer.Render(engine, pos, rect);
		}

		public int HitTest(double x, double y)
		{
			return _renderer.HitTest(new _Point(x, y));
		}

		public _Style GetStyle(string name = null)
		{
			// Title uses LegendTitleStyle if set, otherwise LegendStyle, otherwise the chart
			// default. Item uses LegendItemStyle or the default. Both are combined with the chart
			// default; any other name returns LegendStyle without combining.
			_Style detaultStyle = ((IStyleProvider)_chart).GetStyle(null);
			if (name == "Title")
			{
				_Style style = null;
				ChartStyle titleStyle = _chart.LegendTitleStyle;
				ChartStyle legendStyle = _chart.LegendStyle;

				if (titleStyle == null)
				{
					style = legendStyle != null ? legendStyle.ToStyle().Combine(detaultStyle) : detaultStyle;
				}
				else
				{
					style = titleStyle.ToStyle().Combine(detaultStyle);
				}
				return style;
			}
			else if (name == "Item")
			{
				return _chart.LegendItemStyle != null ? _chart.LegendItemStyle.ToStyle().Combine(detaultStyle) : detaultStyle;
			}
			else
			{
				return _chart.LegendStyle != null ? _chart.LegendStyle.ToStyle() : detaultStyle;
			}
		}

		void IStyleProvider.SetStyle(_Style style, string name)
		{
			// A null style clears the chart property. Any name other than "Title", "Item"
			// included, writes LegendStyle.
			ChartStyle obj = style != null ? new ChartStyle(style) : null;

			if (name == "Title")
				_chart.LegendTitleStyle = obj;
			else
				_chart.LegendStyle = obj;
		}

		private void Invalidate()
		{
			// A legend built without a chart changes its fields without triggering any redraw.
			if (_chart != null)
				_chart.Invalidate();
		}
	}
}
