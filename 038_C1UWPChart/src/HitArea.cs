using System;
using System.Collections.Generic;
using Windows.UI.Core;


namespace C1.UWP.Chart
{
#region kinds of hit region
    /// <summary>
    /// rectangle region
    /// </summary>
    internal class RectArea : IHitArea
    {
        private _Rect _rect;
        public RectArea(_Rect rect)
        {
            _rect = rect;
        }

        public _Rect Rect
        {
            get
            {
                return _rect;
            }
        }

        public object Tag
        {
            get;
            set;
        }

        public bool Contains(_Point pt)
        {
            var r = _rect;
            return pt.X >= r.Left && pt.X <= r.Right && pt.Y >= r.Top && pt.Y <= r.Bottom;
        }

        private double PointDistance(_Point pt1, _Point pt2, MeasureOption option)
        {
            double dx = pt2.X - pt1.X;
            double dy = pt2.Y - pt1.Y;
            if (option == MeasureOption.X)
                return Math.Abs(dx);
            else if (option == MeasureOption.Y)
                return Math.Abs(dy);
            return Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// A NaN coordinate in the point limits the check to the other axis; inside the rectangle,
        /// or within its span on the measured axis, the result is 0.
        /// </summary>
        public double Distance(_Point pt)
        {
            var option = MeasureOption.XY;
            if (double.IsNaN(pt.X))
                option = MeasureOption.Y;
            else if (double.IsNaN(pt.Y))
                option = MeasureOption.X;
            var r = _rect;
            // Left or right of the rectangle and beyond a corner, the distance is measured to that
            // corner.
            if (pt.X < r.Left)
            {
                if (pt.Y < r.Top)
                    return PointDistance(pt, new _Point(r.Left, r.Top), option);
                else if (pt.Y > r.Bottom)
                    return PointDistance(pt, new _Point(r.Left, r.Bottom), option);
                else if (option == MeasureOption.Y)
                    return 0;
                else
                    return r.Left - pt.X;

            }
            else if (pt.X > r.Right)
            {
                if (pt.Y < r.Top)
                    return PointDistance(pt, new _Point(r.Right, r.Top), option);
                else if (pt.Y > r.Bottom)
                    return PointDistance(pt, new _Point(r.Right, r.Bottom), option);
                else if (option == MeasureOption.Y)
                    return 0;
                else
                    return pt.X - r.Right;
            }
            else if (option == MeasureOption.X)
                return 0;
            else if (pt.Y < r.Top)
                return r.Top - pt.Y;
            else if (pt.Y > r.Bottom)
                return pt.Y - r.Bottom;
            return 0;
        }
    }
    /// <summary>
    /// circle region
    /// </summary>
    internal class CircleArea : IHitArea
    {
        private _Point _center;
        /// <summary>
        /// radius
        /// </summary>
        private double _rad;
        /// <summary>
        /// squared radius
        /// </summary>
        private double _rad2;

        /// <summary>
        /// Ctor circle
        /// </summary>
        /// <param name="center">Circle center.</param>
        /// <param name="radius">Circle radius.</param>
        public CircleArea(_Point center, double radius)
        {
            _center = center;
            _rad = radius;
            _rad2 = radius * radius;
        }

        public object Tag
        {
            get;
            set;
        }

        private _Point Center
        {
            get
            {
                return _center;
            }
        }

        public bool Contains(_Point pt)
        {
            double xx = _center.X - pt.X;
            double yy = _center.Y - pt.Y;
            return xx * xx + yy * yy <= _rad2;
        }

        /// <summary>
        /// A NaN coordinate counts as 0 offset on that axis; points inside the circle give 0,
        /// others their distance from the edge.
        /// </summary>
        public double Distance(_Point pt)
        {
            double dx = !double.IsNaN(pt.X) ? (_center.X - pt.X) : 0;
            double dy = !double.IsNaN(pt.Y) ? (_center.Y - pt.Y) : 0;
            var d = dx * dx + dy * dy;
            if (d <= _rad2)
                return 0;
            else
                return Math.Sqrt(d) - _rad;
        }
    }
    /// <summary>
    /// line area 
    /// </summary>
    internal class LinesArea : IHitArea
    {
        private List<double> _x;
        private List<double> _y;
        public LinesArea(List<double> x, List<double> y)
        {
            _x = x;
            _y = y;
        }
        public object Tag { get; set; }

        /// <summary>
        /// Lines can never hold the pointer, only be near it, so hit tests reach them by Distance.
        /// </summary>
        public bool Contains(_Point pt)
        {
            return false;
        }

        /// <summary>
        /// The result is the smallest distance to any segment between neighbouring points; fewer
        /// than two points give NaN.
        /// </summary>
        public double Distance(_Point pt)
        {
            var min = double.NaN;
            for (int i = _x.Count - 1, k = 0; k < i; k++)
            {
                var dist = MathUtils.DistanceToSegement(pt.X, pt.Y, _x[k], _y[k], _x[k + 1], _y[k + 1]);
                if (double.IsNaN(min) || dist < min)
                    min = dist;
            }
            return min;
        }
    }
    /// <summary>
    /// 부채꼴 Area
    /// </summary>
    internal class PieSegment : IHitArea
    {
        /// <summary>
        /// Center position of the circle.
        /// </summary>
        protected _Point _center;
        /// <summary>
        /// Starting angle of the arc.
        /// </summary>
        protected double _angle;
        /// <summary>
        /// We may specify arcs longer than zero and less than 360 degrees.
        /// Setting this to 0 would cause the segment not to be rendered at all,
        /// and specifying 360 or more would result in the entire circle being rendered.
        /// </summary>
        protected double _sweep;
        /// <summary>
        /// radius
        /// </summary>
        protected double _radius;
        /// <summary>
        /// squared radius
        /// </summary>
        protected double _radius2;
        /// <summary>
        /// entire circle
        /// </summary>
        protected bool _isFull;
        /// <summary>
        /// original angle set by user
        /// </summary>
        protected double _originalAngle;
        /// <summary>
        /// original sweep angle set by user
        /// </summary>
        protected double _originalSweep;
        /// <summary>
        /// Style value
        /// </summary>
        protected _Style _style;
        /// <summary>
        /// max radius
        /// </summary>
        protected double _maxRadius;
        /// <summary>
        /// Level(의미상 layer와 유사.)
        /// </summary>
        protected int _level = 1;
        protected PieSegment() { }
        /// <summary>
        /// Pie segment
        /// </summary>
        /// <param name="center">Center position of the circle.</param>
        /// <param name="radius">radius of the circle</param>
        /// <param name="angle">Starting angle of the arc.</param>
        /// <param name="sweep">We may specify arcs longer than zero and less than 360 degrees</param>
        /// <param name="level">Level of the segment</param>
        public PieSegment(_Point center, double radius, double angle, double sweep, _Style style, int level = 1)
        {
            this._center = center;
            this._radius = radius;

            // A sweep of a full turn or more is a whole circle, so the angle test is skipped.
            if (sweep >= Math.PI * 2)
            {
                this._isFull = true;
            }

            _originalSweep = sweep;
            // _sweep holds half the sweep in degrees and _angle the mid angle of the arc, so a
            // point hits when it is within _sweep of _angle. For a start of 0 and a sweep of pi/2,
            // _sweep is 45 and _angle is 45.
            _sweep = .5 * sweep * 180 / Math.PI;

            _originalAngle = angle;
            _angle = MathUtils.ClampAngle(angle * 180 / Math.PI + _sweep);

            this._radius2 = radius * radius;
            this._style = style;
            this._level = level;
            _maxRadius = radius;
        }
        /// <summary>
        /// Check whether a point is inside the segment.
        /// </summary>
        /// <param name="pt">point to check.</param>
        /// <returns>Boolean value for whether inside the segment. 
        /// </returns>
        public virtual bool Contains(_Point pt)
        {
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            if (dx * dx + dy * dy <= _radius2)
            {
                var pointAngle = Math.Atan2(dy, dx) * 180d / Math.PI;
                // The difference is clamped after subtracting, as in the donut test.
                var pa = MathUtils.ClampAngle(_angle - pointAngle);
                return _isFull || Math.Abs(pa) <= _sweep;
            }
            return false;
        }
        /// <summary>
        /// return relative distance of specified point and segment
        /// </summary>
        /// <param name="pt">The point value to calc relational distance</param>
        /// <returns>positive value, if specified point is outside of segment.
        /// 0, if specified point is inside of segment.
        /// NaN, if specified point is out of angle bound.
        /// </returns>
        public virtual double Distance(_Point pt)
        {
            if (Contains(pt)) return 0;
            double dx = pt.X - _center.X;
            double dy = pt.Y - _center.Y;
            double sqd = dx * dx + dy * dy;
            var pointAngle = Math.Atan2(dy, dx) * 180d / Math.PI;
            var pa = MathUtils.ClampAngle(_angle - pointAngle);
            if (_isFull || Math.Abs(pa) <= _sweep)
                return Math.Sqrt(sqd) - _radius;
            return double.NaN;
        }
        /// <summary>
        /// Center position of the circle.
        /// </summary>
        public _Point Center
        {
            get
            {
                return _center;
            }
            set
            {
                _center = value;
            }
        }
        /// <summary>
        /// radius of the circle
        /// </summary>
        public double Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                _radius = value;
            }
        }
        /// <summary>
        /// Starting angle of the arc.
        /// </summary>
        public double OriginalAngle
        {
            get
            {
                return _originalAngle;
            }
            set
            {
                _originalAngle = value;
            }
        }
        /// <summary>
        /// Starting angle of the arc.
        /// </summary>
        public double Angle
        {
            get
            {
                return _angle;
            }
        }
        /// <summary>
        /// original sweep angle set by user
        /// </summary>
        public double OriginalSweep
        {
            get
            {
                return _originalSweep;
            }
            set
            {
                _originalSweep = value;
            }
        }
        /// <summary>
        /// We may specify arcs longer than zero and less than 360 degrees.
        /// Setting this to 0 would cause the segment not to be rendered at all,
        /// and specifying 360 or more would result in the entire circle being rendered.
        /// </summary>
        public double Sweep
        {
            get
            {
                return _sweep;
            }
        }

        /// <summary>
        /// Id를 설정, 가져옵니다.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        ///  Style value
        /// </summary>
        public _Style Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }
        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
            }
        }
        public double MaxRadius
        {
            get
            {
                return _maxRadius;
            }
            set
            {
                _maxRadius = value;
            }
        }
        /// <summary>
        /// The constructor is skipped, so the derived fields are copied as they are and not
        /// recomputed.
        /// </summary>
        internal PieSegment Clone()
        {
            var c = new PieSegment();
            CloneProperties(c);
            return c;
        }
        /// <summary>
        /// Clone this object
        /// </summary>
        protected void CloneProperties(PieSegment newSegment)
        {
            newSegment.OriginalAngle = this.OriginalAngle;
            newSegment.OriginalSweep = this.OriginalSweep;
            newSegment.Radius = this.Radius;
            newSegment.Style = this.Style;
            // The center is cloned so moving the copy leaves the original's center unchanged.
            newSegment.Center = this.Center.Clone();
            newSegment._angle = this._angle;
            newSegment._sweep = this._sweep;
            newSegment._radius2 = this._radius2;
            newSegment._isFull = this._isFull;
            newSegment.Tag = this.Tag;
            newSegment.Level = this.Level;
            newSegment.MaxRadius = this.MaxRadius;
        }
    }
    internal class DonutSegment : PieSegment
    {
        private double _iradius;
        private double _iradius2;

        private DonutSegment() { }
        public DonutSegment(_Point center, double radius, double innerRadius, double angle, double sweep, _Style style, int level = 1)
            : base(center, radius, angle, sweep, style, level)
        {
            this._iradius = innerRadius;
            this._iradius2 = innerRadius * innerRadius;
        }
        /// <summary>
        /// Check whether a point is inside the segment.
        /// </summary>
        /// <param name="pt">point to check.</param>
        /// <returns>Boolean value for whether inside the segment. 
        /// </returns>
        public override bool Contains(_Point pt)
        {
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            var sqd = dx * dx + dy * dy;
            // A hit must lie in the ring between the inner and outer radius.
            if (sqd >= _iradius2 && sqd <= _radius2)
            {
                var pointAngle = Math.Atan2(dy, dx) * 180d / Math.PI;
                // This clamps the difference of the angles, unlike the pie segment, which clamps
                // each angle first.
                var pa = MathUtils.ClampAngle(_angle - pointAngle);
                return _isFull || Math.Abs(pa) <= _sweep;
            }
            return false;
        }
        /// <summary>
        /// A donut slice reports only direct hits: 0 inside, otherwise NaN, so it never wins as the
        /// nearest area.
        /// </summary>
        public override double Distance(_Point pt)
        {
            if (Contains(pt)) return 0;
            else return double.NaN;
        }
        /// <summary>
        /// inner radius of the circle
        /// </summary>
        public double InnerRadius
        {
            get
            {
                return _iradius;
            }
            set
            {
                _iradius = value;
            }
        }
        internal DonutSegment Clone()
        {
            var c = new DonutSegment();
            CloneProperties(c);
            c.InnerRadius = InnerRadius;
            c._iradius2 = this._iradius2;
            return c;
        }
    }
#endregion

#region hit test
    internal class HitResult
    {
        public IHitArea Area { get; set; }
        public double Distance { get; set; }
    }

    internal class HitTester
    {
        IChart _chart;
        Dictionary<int, List<IHitArea>> _map = new Dictionary<int, List<IHitArea>>();
        public HitTester(IChart chart)
        {
            _chart = chart;
        }
        /// <summary>
        /// Areas are grouped by series index; an area without a tag gets a data point with index -1
        /// and NaN values.
        /// </summary>
        public void Add(IHitArea area, int seriesIndex)
        {
            List<IHitArea> areaList;
            if (!_map.TryGetValue(seriesIndex, out areaList))
                areaList = _map[seriesIndex] = new List<IHitArea>();

            if (area.Tag == null)
                area.Tag = new ChartDataPoint(seriesIndex, -1, double.NaN, double.NaN);
            areaList.Add(area);
        }

        public void Clear()
        {
            _map.Clear();
        }
        /// <summary>
        /// Return the area nearest to the given point
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public HitResult HitTest(_Point pt, bool testLines = false)
        {
            IHitArea result = null;
            double minDistance = double.MaxValue;
            for (int i = _chart.Series.Count - 1; i >= 0; i--)
            {
                List<IHitArea> areaList;
                if (_map.TryGetValue(i, out areaList))
                {
                    for (int j = areaList.Count - 1; j >= 0; j--)
                    {
                        IHitArea area = areaList[j];
                        // Line areas are skipped unless testLines is set, so bars and markers are
                        // preferred to line paths.
                        if (area is LinesArea && !testLines) continue;
                        var distance = area.Distance(pt);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            result = area;
                            if (minDistance == 0)
                                break;
                        }
                    }
                    if (minDistance == 0)
                        break;
                }
            }

            if (result != null)
                return new HitResult() { Area = result, Distance = minDistance };

            return null;

        }

        /// <summary>
        /// The same nearest-area search, limited to one series.
        /// </summary>
        public HitResult HitTestSeries(_Point pt, int seriesIndex, bool testLines = false)
        {
            IHitArea result = null;
            double minDistance = double.MaxValue;
            List<IHitArea> areaList;

            if (_map.TryGetValue(seriesIndex, out areaList))
            {
                for (int j = areaList.Count - 1; j >= 0; j--)
                {
                    var area = areaList[j];
                    if (area is LinesArea && !testLines) continue;
                    var distance = area.Distance(pt);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        result = area;
                        if (minDistance == 0)
                            break;
                    }
                }
            }

            if (result != null)
                return new HitResult() { Area = result, Distance = minDistance };

            return null;
        }
        /// <summary>
        /// Get hit test region(각 series별 분포됨)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public List<IHitArea> GetArea(int i)
        {
            if (_map == null || !_map.ContainsKey(i))
                return null;
            return _map[i];
        }
    }
#endregion
}
