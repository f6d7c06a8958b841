/*
 * Maps radar and polar chart data onto a circle. Layout fixes the center and radius from the space
 * left after the legend and axis labels. Convert then places each (x, y) point: y sets the
 * distance from the center between the y-axis minimum and maximum, and ConvertAngle turns x into
 * an angle. Layout must run before Convert, because Convert reads the stored center and radius.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorviRo;
using DorviRo.Plotters;
using C1.UWP.Core;

namespace C1.UWP.Chart
{
    internal class RadarRenderer : ChartRenderer
    {
        private _Point _center;
        private double _radius;
        private bool _isPolar;

        public RadarRenderer(IChart chart) : base(chart)
        {
        }

        public _Point Center
        {
            get
            {
                return this._center;
            }
        }

        public double Radius
        {
            get
            {
                return this._radius;
            }
        }

        public bool IsPolar
        {
            get
            {
                return this._isPolar;
            }
        }

        internal override void Layout(IRenderEngine engine, _Rect rect, _Size size)
        {
            var items = _chart.GetXItems();
            // Polar mode is chosen when the first x item is a double; x values are then angles in
            // degrees rather than category positions.
            _isPolar = items != null && items.Count > 0 && items[0] is double;

            if (_chart.Legend.Position != ChartPositionType.None)
            {
                rect = MeasureLegend(engine, _chart.Legend, rect);
            }
            this._center = new _Point(rect.Left + 0.5 * rect.Width, rect.Top + 0.5 * rect.Height);
            this._radius = 0.5 * Math.Min(rect.Width, rect.Height);
            var angleAxis = _chart.AxisY;
            var axisHeight = angleAxis.GetHeight(engine, _radius);
            _chart.AxisX.GetHeight(engine, _radius);
            // When the radius is large enough, it is reduced by the larger axis label height plus
            // 8, leaving room for labels around the circle.
            var axisMaxHeight = Math.Max(_chart.AxisX.AnnoSize.Height, _chart.AxisY.AnnoSize.Height) + 8;
            if (_radius > axisMaxHeight)
            {
                _radius -= axisMaxHeight;
            }
            // The y axis is laid out along the vertical radius from the center up to the top of
            // the circle.
            angleAxis.Layout(new _Rect(_center.X - axisHeight, _center.Y - _radius,
                _radius, axisHeight), new _Rect(_center.X, _center.Y - _radius, _radius, _radius));
        }

        internal override void RenderAxes(IRenderEngine engine, IList<IChartAxis> axes)
        {
            _chart.AxisX.RenderPolar(engine, (IRadarChart)_chart);
            _chart.AxisY.RenderPolar(engine, (IRadarChart)_chart);
        }

        public override _Point Convert(_Point pt, IChartAxis ax, IChartAxis ay)
        {
            var chart = RadarChart;
            // The distance is linear in y: the y-axis minimum maps to the center and its maximum
            // to Radius; for example, a range of 0 to 50 and y 25 give half the radius.
            double radius = Radius * (pt.Y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
            double angle = ConvertAngle(pt.X);
            return new _Point(Center.X + radius * Math.Cos(angle), Center.Y + radius * Math.Sin(angle));
        }

        public double ConvertAngle(double value)
        {
            var chart = RadarChart;
            IChartAxis angleAxis = chart.AxisX;
            // Category x values are spread over max - min + 1 steps so the last category does not
            // land on the first; for example, min 0, max 4 and value 1 give 2π/5.
            var angle = IsPolar ? value * MathUtils.DegreeToRadian : 2 * Math.PI *
                (value - angleAxis.GetMin()) / (angleAxis.GetMax() - angleAxis.GetMin() + 1);

            // Reversed runs the angles the other way. The shift that follows makes StartAngle 0
            // put position zero at -π/2, which is the top on a y-down screen.
            if (chart.Reversed)
            {
                angle = -angle;
            }
            //math::convert to clockwise
            angle -= 0.5 * Math.PI - chart.StartAngle * MathUtils.DegreeToRadian;

            return angle;
        }

        protected override IPlotter GetPlotter(IChartSeries series = null)
        {
            // A series' own chart type takes precedence over the chart's.
            var type = (series == null ? null : series.ChartType) ?? RadarChart.ChartType;
            return GetPlotter(type);
        }

        protected IRadarChart RadarChart
        {
            get
            {
                return _chart as IRadarChart;
            }
        }
    }
}
