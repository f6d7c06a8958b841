/*
 * Lays out radar charts and maps their data points to screen coordinates. Layout must run first:
 * it decides whether x values are polar degrees, reserves room for the legend, and stores the
 * center and radius that Convert and ConvertAngle read later. Convert scales y along the radius
 * and turns x into an angle. RenderAxes and GetPlotter hand the drawing to the chart's axes and
 * plotters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorviRo.Plotters;

namespace DorviRo
{

    // handles all radar charts
    internal class RadarRenderer : ChartRenderer
    {
        private _Point _center;
        private double _radius;
        private bool _isPolar = false;

        public RadarRenderer(IChart chart)
            : base(chart)
        {
        }

        public _Point Center { get { return _center; } }
        public double Radius { get { return _radius; } }
        public bool IsPolar { get { return _isPolar; } }

        #region ** Layout
        internal override void Layout(IRenderEngine engine, _Rect rect, _Size size)
        {
            // Polar mode holds only when the x items are a non-empty List<object> whose first
            // entry is a double; x values are then read as degrees instead of positions between
            // the x axis min and max.
            _isPolar = _chart.GetXItems() is List<object> z && z.Count > 0 && z[0] is double;

            if (_chart.Legend.Position != Position.None)
            {
                // determine space required for legend
                rect = MeasureLegend(engine, _chart.Legend, rect);
            }

            // radar center and radius
            _center = new _Point(
                rect.Left + .5 * rect.Width,
                rect.Top + .5 * rect.Height);
            // Half the smaller side keeps the circle inside the rect left after the legend; e.g.
            // 400x300 gives 150.
            _radius = .5 * Math.Min(rect.Width, rect.Height);

            // determine space required for axes
            var height = _chart.AxisY.GetHeight(engine, _radius);
            var width = _chart.AxisX.GetHeight(engine, _radius);
            var annosz = Math.Max(_chart.AxisX.AnnoSize.Height, _chart.AxisY.AnnoSize.Height);
            // tweak, will look better :)
            var padmax = annosz + 8;
            // Label padding comes off only when the radius is larger than it, so the radius never
            // turns negative; e.g. labels 12 high give padmax 20, and radius 150 becomes 130.
            if (_radius > padmax)
            {
                _radius -= padmax;
            }
            // The y axis is laid out along the radius that runs up from the center.
            _chart.AxisY.Layout(
                new _Rect(_center.X - height, _center.Y - _radius, _radius, height),
                new _Rect(_center.X, _center.Y - _radius, _radius, _radius));
        }
        #endregion

        #region ** rendering
        /// <summary>
        /// Both casts need the chart to implement IRadarChart and throw InvalidCastException
        /// otherwise.
        /// </summary>
        internal override void RenderAxes(IRenderEngine engine, IList<IAxis> axes)
        {
            _chart.AxisX.RenderPolar(engine, (IRadarChart)_chart);
            _chart.AxisY.RenderPolar(engine, (IRadarChart)_chart);
        }
        #endregion

        #region ** utilities

        // convert point to screen coordinates
        // in radar charts, value.X is the angle (0-360 or Min-Max), value.Y is length (Min-Max)
        public override _Point Convert(_Point pt, IAxis ax, IAxis ay)
        {
            var chart = RadarChart;
            // The y value is scaled linearly from the y axis range onto 0..Radius; e.g. radius
            // 100, range 0..10 and y 5 put the point 50 from the center.
            var value = Radius * (pt.Y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
            var angle = ConvertAngle(pt.X);
            return new _Point(Center.X + value * Math.Cos(angle), Center.Y + value * Math.Sin(angle));
        }

        // helper to get true angle from a point, scaled to the x axis - in radians
        public double ConvertAngle(double value)
        {
            var chart = RadarChart;
            var ax = chart.AxisX;
            // Outside polar mode the x range is split into max - min + 1 equal steps, so the last
            // category does not land on the first; e.g. min 0 and max 4 give five steps of 2π/5
            // (72 degrees).
            var angle = IsPolar ? (value * (Math.PI / 180)) : ((2 * Math.PI) * (value - ax.GetMin()) / (ax.GetMax() - ax.GetMin() + 1));
            if (chart.Reversed)
            {
                angle = -angle;
            }
            // Subtracting π/2 puts angle 0 straight above the center when screen y grows downward,
            // and StartAngle, in degrees, turns that origin; e.g. StartAngle 0 with x at min gives
            // -π/2.
            angle -= (Math.PI / 2) - (chart.StartAngle * (Math.PI / 180));
            return angle;
        }

        // get the correct plotter fronm a series
        protected override Plotters.IPlotter GetPlotter(ISeries series = null)
        {
            // A series' own chart type wins; with no series, or a null type on the series, the
            // chart's type is used.
            var chartType = series?.ChartType ?? RadarChart.ChartType;
            return GetPlotter(chartType);
        }
        #endregion  

        protected IRadarChart RadarChart { get { return _chart as IRadarChart; } }
    }
}
