using System;
using System.Collections.Generic;

namespace DorviRo
{
    /// <summary>
    /// A region drawn for a data point (a column, a symbol, a line, a pie slice) that hit testing finds again: does
    /// it contain a point, how far is a point from it; Tag holds the DataPoint (or the slice index) it stands for.
    /// Written from its callers (the plotters, the pie renderer, HitTester).
    /// </summary>
    // (a NaN coordinate of the tested point, a hit test along one axis only, does not count)
    internal class RectArea : IHitArea
    {
        private _Rect _rect;

        public RectArea(_Rect rect)
        {
            _rect = rect;
        }

        public _Rect Rect
        {
            get { return _rect; }
        }

        public double Left { get { return _rect.Left; } }

        public double Top { get { return _rect.Top; } }

        public double Width { get { return _rect.Width; } }

        public double Height { get { return _rect.Height; } }

        public object Tag { get; set; }

        public bool Contains(_Point pt)
        {
            return _rect.Contains(pt.X, pt.Y);
        }

        public double Distance(_Point pt)
        {
            double dx = pt.X < _rect.Left ? _rect.Left - pt.X : pt.X > _rect.Right ? pt.X - _rect.Right : 0;
            double dy = pt.Y < _rect.Top ? _rect.Top - pt.Y : pt.Y > _rect.Bottom ? pt.Y - _rect.Bottom : 0;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }

    internal class CircleArea : IHitArea
    {
        private readonly _Point _center;
        private readonly double _radius;

        public CircleArea(_Point center, double radius)
        {
            _center = center;
            _radius = radius;
        }

        public _Point Center { get { return _center; } }

        public double Radius { get { return _radius; } }

        public object Tag { get; set; }

        public bool Contains(_Point pt)
        {
            return Distance(pt) == 0;
        }

        // a NaN coordinate (a hit test along one axis only) does not count
        public double Distance(_Point pt)
        {
            double dx = double.IsNaN(pt.X) ? 0 : pt.X - _center.X, dy = double.IsNaN(pt.Y) ? 0 : pt.Y - _center.Y;
            return Math.Max(0, Math.Sqrt(dx * dx + dy * dy) - _radius);
        }
    }

    /// <summary>
    /// A polyline; no point is inside it, the distance is to its nearest segment.
    /// </summary>
    internal class LinesArea : IHitArea
    {
        private readonly double[] _xs, _ys;

        public LinesArea(double[] xs, double[] ys)
        {
            _xs = xs;
            _ys = ys;
        }

        public LinesArea(List<double> xs, List<double> ys)
            : this(xs.ToArray(), ys.ToArray())
        {
        }

        public object Tag { get; set; }

        public bool Contains(_Point pt)
        {
            return false;
        }

        public double Distance(_Point pt)
        {
            double min = double.NaN;
            int n = Math.Min(_xs.Length, _ys.Length);
            for (int i = 0; i < n; i++)
            {
                double d = double.IsNaN(pt.Y) ? Math.Abs(pt.X - _xs[i]) : double.IsNaN(pt.X) ? Math.Abs(pt.Y - _ys[i]) : i == 0
                    ? Math.Sqrt((pt.X - _xs[0]) * (pt.X - _xs[0]) + (pt.Y - _ys[0]) * (pt.Y - _ys[0]))
                    : MathUtils.DistanceToSegement(pt.X, pt.Y, _xs[i - 1], _ys[i - 1], _xs[i], _ys[i]);
                if (!double.IsNaN(d) && (double.IsNaN(min) || d < min))
                    min = d;
            }
            return min;
        }
    }

    /// <summary>
    /// A pie slice: made from its start angle and sweep in radians; Angle is its middle and Sweep its half
    /// opening, in degrees, so a point is in it when its angle lies within Sweep of Angle.
    /// </summary>
    internal class PieSegment : IHitArea
    {
        protected readonly _Point _center;
        protected readonly double _radius;
        protected readonly double _angle, _sweep;
        protected readonly bool _isFull;

        public PieSegment(_Point center, double radius, double angle, double sweep)
        {
            _center = center;
            _radius = radius;
            _isFull = sweep >= 2 * Math.PI;
            _sweep = .5 * sweep * 180 / Math.PI;
            _angle = MathUtils.ClampAngle(angle * 180 / Math.PI + _sweep);
        }

        public _Point Center { get { return _center; } }

        public double Radius { get { return _radius; } }

        public double Angle { get { return _angle; } }

        public double Sweep { get { return _sweep; } }

        public object Tag { get; set; }

        protected bool InAngle(_Point pt)
        {
            if (_isFull)
                return true;
            double pointAngle = Math.Atan2(pt.Y - _center.Y, pt.X - _center.X) * 180 / Math.PI;
            double d = Math.Abs(MathUtils.ClampAngle(_angle) - MathUtils.ClampAngle(pointAngle));
            return Math.Min(d, 360 - d) <= _sweep;
        }

        protected double Radial(_Point pt)
        {
            double dx = pt.X - _center.X, dy = pt.Y - _center.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public virtual bool Contains(_Point pt)
        {
            return Radial(pt) <= _radius && InAngle(pt);
        }

        /// <summary>
        /// 0 inside, the distance outside the rim within the slice's angle, NaN elsewhere.
        /// </summary>
        public virtual double Distance(_Point pt)
        {
            if (Contains(pt))
                return 0;
            return InAngle(pt) ? Radial(pt) - _radius : double.NaN;
        }
    }

    /// <summary>
    /// A slice of a donut: a pie slice less its inner circle.
    /// </summary>
    internal class DonutSegment : PieSegment
    {
        private readonly double _innerRadius;

        public DonutSegment(_Point center, double radius, double innerRadius, double angle, double sweep)
            : base(center, radius, angle, sweep)
        {
            _innerRadius = innerRadius;
        }

        public double InnerRadius { get { return _innerRadius; } }

        public override bool Contains(_Point pt)
        {
            double r = Radial(pt);
            return r <= _radius && r >= _innerRadius && InAngle(pt);
        }

        public override double Distance(_Point pt)
        {
            if (Contains(pt))
                return 0;
            if (!InAngle(pt))
                return double.NaN;
            double r = Radial(pt);
            return r > _radius ? r - _radius : _innerRadius - r;
        }
    }

    /// <summary>
    /// A funnel section: a trapezoid from its top width to its bottom width, over a rectangular neck (neckWidth
    /// wide, neckHeight high, centred) at its bottom; topLeft is the top left corner, height the whole height.
    /// </summary>
    internal class FunnelSegment : IHitArea
    {
        private readonly _Point _topLeft;
        private readonly double _width, _height, _neckWidth, _neckHeight;

        public FunnelSegment(_Point topLeft, double width, double height, double neckWidth, double neckHeight)
        {
            _topLeft = topLeft;
            _width = width;
            _height = height;
            _neckWidth = neckWidth;
            _neckHeight = neckHeight;
        }

        public object Tag { get; set; }

        // the half width of the section at a height y (NaN outside it)
        private double HalfWidth(double y)
        {
            double dy = y - _topLeft.Y;
            if (dy < 0 || dy > _height)
                return double.NaN;
            double cone = _height - _neckHeight;
            if (dy >= cone)
                return 0.5 * _neckWidth;
            return 0.5 * (_width + (_neckWidth - _width) * (cone > 0 ? dy / cone : 0));
        }

        public bool Contains(_Point pt)
        {
            double hw = HalfWidth(pt.Y);
            return !double.IsNaN(hw) && Math.Abs(pt.X - (_topLeft.X + 0.5 * _width)) <= hw;
        }

        public double Distance(_Point pt)
        {
            if (Contains(pt))
                return 0;
            double cx = _topLeft.X + 0.5 * _width;
            double y = Math.Max(_topLeft.Y, Math.Min(_topLeft.Y + _height, pt.Y));
            double hw = HalfWidth(y);
            double dx = Math.Max(0, Math.Abs(pt.X - cx) - hw), dy = pt.Y - y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }

    internal class HitResult
    {
        public IHitArea Area { get; set; }

        public double Distance { get; set; }
    }

    /// <summary>
    /// The hit areas of the last render by series index, and the search for the one nearest a point (the last
    /// drawn first; lines only when asked, so columns and symbols win over the lines through them).
    /// </summary>
    internal class HitTester
    {
        private readonly IChart _chart;
        private readonly Dictionary<int, List<IHitArea>> _map = new Dictionary<int, List<IHitArea>>();

        public HitTester(IChart chart)
        {
            _chart = chart;
        }

        public void Add(IHitArea area, int seriesIndex)
        {
            List<IHitArea> list;
            if (!_map.TryGetValue(seriesIndex, out list))
                _map[seriesIndex] = list = new List<IHitArea>();
            if (area.Tag == null)
                area.Tag = new DataPoint(seriesIndex, -1, double.NaN, double.NaN);
            list.Add(area);
        }

        public void Clear()
        {
            _map.Clear();
        }

        public List<IHitArea> GetArea(int seriesIndex)
        {
            List<IHitArea> list;
            return _map.TryGetValue(seriesIndex, out list) ? list : null;
        }

        public HitResult HitTest(_Point pt, bool testLines = false)
        {
            HitResult best = null;
            for (int i = _chart.Series.Count - 1; i >= 0; i--)
            {
                var r = HitTestSeries(pt, i, testLines);
                if (r != null && (best == null || r.Distance < best.Distance))
                    best = r;
                if (best != null && best.Distance == 0)
                    break;
            }
            return best;
        }

        public HitResult HitTestSeries(_Point pt, int seriesIndex, bool testLines = false)
        {
            List<IHitArea> list;
            if (!_map.TryGetValue(seriesIndex, out list))
                return null;
            IHitArea result = null;
            double min = double.MaxValue;
            for (int j = list.Count - 1; j >= 0; j--)
            {
                var area = list[j];
                if (area is LinesArea && !testLines)
                    continue;
                double d = area.Distance(pt);
                if (d < min)
                {
                    min = d;
                    result = area;
                    if (min == 0)
                        break;
                }
            }
            return result == null ? null : new HitResult { Area = result, Distance = min };
        }
    }
}
