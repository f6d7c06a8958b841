/*
 * Defines the shapes a chart uses for hit testing: rectangles, circles, polylines, pie slices and
 * donut slices. Each implements Contains for a direct hit and Distance for nearest-element
 * searches, where a NaN coordinate in the query point means that axis is ignored. Every area
 * carries a Tag for the caller's own data, and HitResult pairs an area with a measured distance.
 * Pie and donut slices convert their angles from radians to degrees once, at construction, then
 * test points against a mid-angle and a half-sweep.
 */
using System;
using System.Collections.Generic;

namespace C1.Android.Chart
{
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

        public Object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Edges count as inside, so a point exactly on Right or Bottom is a hit.
        /// </summary>
        public bool Contains(_Point pt)
        {
            var rect = _rect;
            return pt.X >= rect.Left && pt.X <= rect.Right && pt.Y >= rect.Top && pt.Y <= rect.Bottom;
        }

        /// <summary>
        /// MeasureOption.X or Y reduces the distance to the gap along one axis; XY gives the
        /// straight-line distance.
        /// </summary>
        double PointDistance(_Point pt1, _Point pt2, MeasureOption option)
        {
            double dx = pt2.X - pt1.X, dy = pt2.Y - pt1.Y;
            if (option == MeasureOption.X)
                return Math.Abs(dx);
            if (option == MeasureOption.Y)
                return Math.Abs(dy);
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public double Distance(_Point pt)
        {
            // A NaN coordinate turns the measurement into a one-axis gap. Comparisons with NaN are
            // false, so that coordinate never selects a corner or side branch below.
            MeasureOption option = MeasureOption.XY;
            if (double.IsNaN(pt.X))
                option = MeasureOption.Y;
            else if (double.IsNaN(pt.Y))
                option = MeasureOption.X;

            var rect = _rect;

            // Left of the rectangle, the nearest point is a corner when the query point is above
            // or below it, and the gap is horizontal when it is beside it. For rect 10..20 by
            // 10..20 and point (4, 2), the corner (10, 10) is 6 and 8 away, giving 10.
            if (pt.X < rect.Left)
            {
                if (pt.Y < rect.Top)
                {
                    return PointDistance(pt, new _Point(rect.Left, rect.Top), option);
                }
                if (pt.Y > rect.Bottom)
                {
                    return PointDistance(pt, new _Point(rect.Left, rect.Bottom), option);
                }
                if (option == MeasureOption.Y)
                    return 0;
                else
                    return rect.Left - pt.X;
            }
            if (pt.X > rect.Right)
            {
                if (pt.Y < rect.Top)
                {
                    return PointDistance(pt, new _Point(rect.Right, rect.Top), option);
                }
                if (pt.Y > rect.Bottom)
                {
                    return PointDistance(pt, new _Point(rect.Right, rect.Bottom), option);
                }
                if (option == MeasureOption.Y)
                    return 0;
                else
                    return pt.X - rect.Right;
            }
            // Here x lies within the rectangle's span, so a horizontal-only measure is 0 and the
            // result is the vertical gap, or 0 inside.
            if (option == MeasureOption.X)
                return 0;

            if (pt.Y < rect.Top)
            {
                return rect.Top - pt.Y;
            }
            if (pt.Y > rect.Bottom)
            {
                return pt.Y - rect.Bottom;
            }
            return 0;
        }
    }

    internal class CircleArea : IHitArea
    {
        private _Point _center;
        /// <summary>
        /// The squared radius is stored so Contains can compare squared distances without a square
        /// root.
        /// </summary>
        private double _rad, _rad2;

        public CircleArea(_Point center, double radius)
        {
            _center = center;
            _rad = radius;
            _rad2 = radius * radius;
        }

        public Object Tag
        {
            get;
            set;
        }

        private _Point Center {
            get {
                return _center;
            }
        }

        public bool Contains(_Point pt)
        {
            var dx = _center.X - pt.X;
            var dy = _center.Y - pt.Y;
            return dx * dx + dy * dy <= _rad2;
        }

        /// <summary>
        /// Returns 0 inside the circle, else the distance from the edge: centre (0, 0), radius 5
        /// and point (6, 8) give 10 - 5 = 5. A NaN coordinate counts as aligned with the centre.
        /// </summary>
        public double Distance(_Point pt)
        {
            var dx = !double.IsNaN(pt.X) ? _center.X - pt.X : 0;
            var dy = !double.IsNaN(pt.Y) ? _center.Y - pt.Y : 0;
            var dist2 = dx * dx + dy * dy;
            if (dist2 <= _rad2)
            {
                return 0;
            }

            return Math.Sqrt(dist2) - _rad;
        }
    }

    internal class LinesArea : IHitArea
    {
        private List<double> _x, _y;

        public LinesArea(List<double> x, List<double> y)
        {
            _x = x;
            _y = y;
        }

        public Object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Polylines are never hit directly; they are matched only through Distance.
        /// </summary>
        public bool Contains(_Point pt)
        {
            return false;
        }

        /// <summary>
        /// Shortest distance to any segment between consecutive points; with fewer than two points
        /// the loop does not run and NaN is returned. Both lists are read at the same indexes, so y
        /// needs at least as many entries as x.
        /// </summary>
        public double Distance(_Point pt)
        {
            var dist = double.NaN;
            int len = _x.Count - 1;
            for (int i = 0; i < len; i++)
            {
                var d = MathUtils.DistanceToSegement(pt.X, pt.Y, _x[i], _y[i], _x[i + 1], _y[i + 1]);
                if (double.IsNaN(dist) || d < dist)
                {
                    dist = d;
                }
            }
            return dist;
        }
    }

    internal class PieSegment : IHitArea
    {
        protected _Point _center;
        protected double _angle, _sweep, _radius, _radius2;
        protected bool _isFull;
        protected double _originalAngle;
        protected double _originalSweep;
        protected _Style _style;
        protected double _maxRadius;
        protected int _level = 1;

        protected PieSegment()
        {
        }

        /// <summary>
        /// angle and sweep are in radians. _sweep stores half the sweep in degrees and _angle the
        /// clamped mid-angle, so angle 0 with sweep π/2 gives _sweep 45 and _angle 45. A sweep of
        /// 2π or more marks the slice as full.
        /// </summary>
        public PieSegment(_Point center, double radius, double angle, double sweep, _Style style, int level = 1)
        {
            _center = center;
            _radius = radius;
            if (sweep >= Math.PI * 2)
                _isFull = true;
            _originalSweep = sweep;
            _sweep = 0.5 * sweep * 180 / Math.PI;
            _originalAngle = angle;
            _angle = MathUtils.ClampAngle(angle * 180 / Math.PI + _sweep);
            _radius2 = radius * radius;
            _style = style;
            _level = level;
            _maxRadius = radius;
        }

        public virtual bool Contains(_Point pt)
        {
            var x = pt.X - _center.X;
            var y = pt.Y - _center.Y;
            var dist2 = x * x + y * y;
            if (dist2 <= _radius2)
            {
                var angle = Math.Atan2(y, x) * 180 / Math.PI;
                // The difference is clamped after subtracting, as in the donut test.
                var angle2 = MathUtils.ClampAngle(_angle - angle);
                // A point at 30° with _angle 45 differs by 15°, within the 45° half-sweep, so it
                // is inside.
                if (_isFull || Math.Abs(angle2) <= _sweep)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Outside the slice but within its angular span, the result is how far the point lies
        /// beyond the outer radius. Outside the span it is NaN, which leaves such points
        /// unmeasured.
        /// </summary>
        public virtual double Distance(_Point pt)
        {
            if (Contains(pt))
                return 0;

            var x = pt.X - _center.X;
            var y = pt.Y - _center.Y;
            var dist2 = x * x + y * y;
            var angle = Math.Atan2(y, x) * 180 / Math.PI;
            var angle2 = MathUtils.ClampAngle(_angle - angle);
            if (_isFull || Math.Abs(angle2) <= _sweep)
            {
                return Math.Sqrt(dist2) - _radius;
            }
            return double.NaN;
        }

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

        public double Angle
        {
            get
            {
                return _angle;
            }
        }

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

        public double Sweep
        {
            get
            {
                return _sweep;
            }
        }

        public Object Tag
        {
            get;
            set;
        }

        public _Style Style
        {
            get { return _style; }
            set { _style = value; }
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
        /// Copies every field into a fresh instance, with the centre copied through _Point.Clone.
        /// </summary>
        internal PieSegment Clone()
        {
            PieSegment newSegment = new PieSegment();
            CloneProperties(newSegment);
            return newSegment;
        }
        protected void CloneProperties(PieSegment newSegment)
        {
            newSegment.OriginalAngle = this.OriginalAngle;
            newSegment.OriginalSweep = this.OriginalSweep;
            newSegment.Radius = this.Radius;
            newSegment.Style = this.Style;
            newSegment.Center = this.Center.Clone();
            newSegment._angle = _angle;
            newSegment._sweep = _sweep;
            newSegment._radius2 = _radius2;
            newSegment._isFull = _isFull;
            newSegment.Tag = this.Tag;
            newSegment.Level = this.Level;
            newSegment.MaxRadius = this.MaxRadius;
        }
    }

    internal class DonutSegment : PieSegment
    {
        /// <summary>
        /// Inner radius and its square; a point counts as inside only between the inner and outer
        /// circles.
        /// </summary>
        double _iradius, _iradius2;

        private DonutSegment()
        {
        }

        public DonutSegment(_Point center, double radius, double innerRadius, double angle, double sweep, _Style style, int level = 1)
            : base(center, radius, angle, sweep, style, level)
        {
            _iradius = innerRadius;
            _iradius2 = innerRadius * innerRadius;
        }

        public override bool Contains(_Point pt)
        {
            var x = pt.X - _center.X;
            var y = pt.Y - _center.Y;
            var dist2 = x * x + y * y;
            if (dist2 >= _iradius2 && dist2 <= _radius2)
            {
                var angle = Math.Atan2(y, x) * 180 / Math.PI;
                var angle2 = MathUtils.ClampAngle(_angle - angle);
                if (_isFull || Math.Abs(angle2) <= _sweep)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Donut slices report only direct hits: 0 inside and NaN anywhere else, so near misses are
        /// never matched.
        /// </summary>
        public override double Distance(_Point pt)
        {
            if (Contains(pt))
                return 0;
            return double.NaN;
        }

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

        /// <summary>
        /// Declared without override, this hides PieSegment.Clone and runs only when called through
        /// a DonutSegment reference. It adds the inner radii to the base fields already copied.
        /// </summary>
        internal DonutSegment Clone()
        {
            DonutSegment newSegment = new DonutSegment();
            CloneProperties(newSegment);
            newSegment.InnerRadius = InnerRadius;
            newSegment._iradius2 = _iradius2;

            return newSegment;
        }
    }

    /// <summary>
    /// Pairs a hit area with its measured distance from the query point.
    /// </summary>
    internal class HitResult
    {
        public IHitArea Area
        {
            get;
            set;
        }

        public double Distance
        {
            get;
            set;
        }
    }
}
