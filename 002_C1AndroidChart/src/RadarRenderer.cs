/*
 * Lays out and maps points for radar and polar charts. Layout fixes a center and radius inside the
 * area left after the legend. Convert then turns an (x, y) data point into screen coordinates,
 * using y as the distance from the center and x as an angle.
 */
using System;
using System.Collections.Generic;

namespace C1.Android.Chart
{
  class RadarRenderer : ChartRenderer
  {
    private _Point _center;
    private double _radius;
    private bool _isPolar; //axisX.ItemsSource has doubles
    
    public RadarRenderer(IChart chart) : base(chart) { }

    public _Point Center { get { return _center; } }
    public double Radius { get { return _radius; } }
    public bool IsPolar { get { return _isPolar; } }

    internal override void Layout(C1.Android.Core.IRenderEngine engine, _Rect rect, _Size size)
    {
      var values = _chart.GetXItems();
      // The chart is polar when the first x item is a double; such x values are then read as
      // angles in degrees.
      _isPolar = values != null && values.Count > 0 && values[0] is double;

      if (_chart.Legend.Position != ChartPositionType.None)
        rect = MeasureLegend(engine, _chart.Legend, rect);

      _center = new _Point(rect.Left + 0.5 * rect.Width, rect.Top + 0.5 * rect.Height);
      _radius = 0.5 * Math.Min(rect.Width, rect.Height);

      var w = _chart.AxisY.GetHeight(engine, _radius);
      var h = _chart.AxisX.GetHeight(engine, _radius);
      // The radius is reduced by the taller axis annotation plus 8 so the labels fit outside the
      // plot, but only when the radius is larger than that margin.
      var m = Math.Max(_chart.AxisX.AnnoSize.Height, _chart.AxisY.AnnoSize.Height) + 8;

      if (_radius > m)
        _radius -= m;

      _chart.AxisY.Layout(new _Rect(_center.X - w, _center.Y - _radius, _radius, w), new _Rect(_center.X, _center.Y - _radius, _radius, _radius));
    }

    internal override void RenderAxes(C1.Android.Core.IRenderEngine engine, IList<IChartAxis> axes)
    {
      _chart.AxisX.RenderPolar(engine, (IRadarChart)_chart);
      _chart.AxisY.RenderPolar(engine, (IRadarChart)_chart);
    }

    public override _Point Convert(_Point pt, IChartAxis ax, IChartAxis ay)
    {
      // Distance from the center is linear in y over the axis range. With an axis of 0..100 and
      // Radius 200, y = 50 lands 100 from the center.
      var r = Radius * (pt.Y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
      var a = ConvertAngle(pt.X);
      return new _Point(Center.X + r * Math.Cos(a), Center.Y + r * Math.Sin(a));
    }

    public double ConvertAngle(double value)
    {
      var chart = this.RadarChart;
      var ax = chart.AxisX;

      // Category x values split the circle into max - min + 1 equal steps. An axis of 0..3 gives
      // four steps of π/2, so value 1 maps to π/2.
      var a = IsPolar ? value * (Math.PI / 180.0) : 2 * Math.PI * (value - ax.GetMin()) / (ax.GetMax() - ax.GetMin() + 1);

      if (chart.Reversed)
        a = -a;
      // Subtracting π/2 minus the start angle puts angle 0 straight up when StartAngle is 0,
      // because screen y grows downward.
      a -= (Math.PI / 2.0 - chart.StartAngle * (Math.PI / 180.0));

      return a;
    }

    protected override DorviRo.Plotters.IPlotter GetPlotter(IChartSeries series = null)
    {
      // A series' own chart type wins; with no series the chart-level type is used.
      return GetPlotter(series?.ChartType ?? RadarChart.ChartType);
    }

    protected IRadarChart RadarChart { get { return _chart as IRadarChart; } }
  }
}
