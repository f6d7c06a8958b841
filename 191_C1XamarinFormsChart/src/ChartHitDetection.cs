/*
 * Geometric hit areas for chart elements (rectangles, circles, polylines, pie slices and donut
 * slices) that say whether a point lies inside and how far away it is. Distance is zero for points
 * on or inside an area. For the rectangle and circle, a NaN coordinate in the query point drops
 * that axis, so a caller can measure along one direction only. Polylines never contain a point and
 * are found only by distance. Pie slices give NaN outside their angular span, donut slices give
 * NaN whenever the point is not inside, and HitResult pairs an area with its measured distance.
 */
using C1.Xamarin.Forms.Core;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Axis-aligned rectangle; Contains counts points lying on the edges as inside.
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
            get { return _rect; }
        }

        public object Tag
        {
            get;
            set;
        }

        public bool Contains(_Point pt)
        {
            _Rect rc = _rect;
            return (pt.X >= rc.Left && pt.X <= rc.Right && pt.Y >= rc.Top && pt.Y <= rc.Bottom);
        }

        /// <summary>
        /// Straight-line distance, or only the horizontal or vertical gap for the single-axis
        /// options; Distance uses it for the gap to a corner.
        /// </summary>
        double PointDistance(_Point pt1, _Point pt2, MeasureOption option)
        {
            var dx = pt2.X - pt1.X;
            var dy = pt2.Y - pt1.Y;
            if (option == MeasureOption.X)
            {
                return Math.Abs(dx);
            }
            if (option == MeasureOption.Y)
            {
                return Math.Abs(dy);
            }
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Distance from the point to the nearest edge or corner, 0 on or inside. A NaN X makes
        /// every X comparison false, so control falls to the middle section and only the vertical
        /// gap counts; a NaN Y likewise leaves only the horizontal gap. The corner cases are
        /// reached only when both coordinates are numbers. Example: a rectangle from (0,0) to
        /// (10,10) and point (-3,-4) take the top-left corner and give 5.
        /// </summary>
        public double Distance(_Point pt)
        {
            MeasureOption option = MeasureOption.XY;
            if (double.IsNaN(pt.X))
            {
                option = MeasureOption.Y;
            }
            else if (double.IsNaN(pt.Y))
            {
                option = MeasureOption.X;
            }

            _Rect rc = _rect;
            if (pt.X < rc.Left)
            {
                if (pt.Y < rc.Top)
                {
                    return PointDistance(pt, new _Point(rc.Left, rc.Top), option);
                }
                if (pt.Y > rc.Bottom)
                {
                    return PointDistance(pt, new _Point(rc.Left, rc.Bottom), option);
                }
                if (option == MeasureOption.Y) return 0;
                // The point is level with the rectangle on its left, so only the horizontal gap
                // counts; for example, X = -2 against Left = 0 gives 2.
                return (rc.Left - pt.X);
            }
            if (pt.X > rc.Right)
            {
                if (pt.Y < rc.Top)
                {
                    return PointDistance(pt, new _Point(rc.Right, rc.Top), option);
                }
                if (pt.Y > rc.Bottom)
                {
                    return PointDistance(pt, new _Point(rc.Right, rc.Bottom), option);
                }
                if (option == MeasureOption.Y) return 0;
                return (pt.X - rc.Right);
            }

            if (option == MeasureOption.X)
            {
                return 0;
            }
            if (pt.Y < rc.Top)
            {
                return rc.Top - pt.Y;
            }
            if (pt.Y > rc.Bottom)
            {
                return pt.Y - rc.Bottom;
            }
            return 0;
        }
    }

    /// <summary>
    /// Disc hit area; the squared radius is kept so the containment test needs no square root.
    /// </summary>
    internal class CircleArea : IHitArea
    {
        _Point _center;
        double _rad;
        double _rad2;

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

        _Point Center
        {
            get { return _center; }
        }

        public bool Contains(_Point pt)
        {
            var dx = _center.X - pt.X;
            var dy = _center.Y - pt.Y;

            return (dx * dx + dy * dy <= _rad2);
        }

        /// <summary>
        /// Distance from the rim, 0 on or inside; a NaN coordinate adds no offset on its axis.
        /// Example: centre (0,0), radius 2 and point (3,4) give 5 - 2 = 3.
        /// </summary>
        public double Distance(_Point pt)
        {
            var dx = !double.IsNaN(pt.X) ? (_center.X - pt.X) : 0.0;
            var dy = !double.IsNaN(pt.Y) ? (_center.Y - pt.Y) : 0.0;
            var d2 = dx * dx + dy * dy;
            if (d2 <= _rad2)
            {
                return 0.0;
            }
            return (Math.Sqrt(d2) - _rad);
        }
    }

    /// <summary>
    /// Polyline through the points (x[i], y[i]); the lists are held by reference, so later changes
    /// to them change the hit area, and _y needs at least as many entries as _x.
    /// </summary>
    internal class LinesArea : IHitArea
    {
        List<double> _x;
        List<double> _y;

        public LinesArea(List<double> x, List<double> y)
        {
            _x = x;
            _y = y;
        }

        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Lines have no interior, so they are only ever hit through Distance.
        /// </summary>
        public bool Contains(_Point pt)
        {
            return false;
        }

        /// <summary>
        /// Smallest distance from the point to any segment between consecutive points; it stays NaN
        /// with fewer than two points because the loop does not run.
        /// </summary>
        public double Distance(_Point pt)
        {
            var dist = double.NaN;
            var x = pt.X;
            var y = pt.Y;
            var count = _x.Count - 1;
            for (int i = 0; i < count; i++)
            {
                var d = MathUtils.DistanceToSegement(x, y, _x[i], _y[i], _x[i + 1], _y[i + 1]);
                if (double.IsNaN(dist) || d < dist)
                {
                    dist = d;
                }
            }
            return dist;
        }
    }

    /// <summary>
    /// Pie slice. Angles arrive in radians and are kept in degrees: _sweep holds half the sweep and
    /// _angle the clamped mid-angle, so hit tests compare the point's angle with the middle of the
    /// slice.
    /// </summary>
    internal class PieSegment : IHitArea
    {
        protected _Point _center;
        protected double _angle;
        protected double _sweep;

        protected double _radius;
        protected double _radius2;
        protected bool _isFull;
        protected double _originalAngle;
        protected double _originalSweep;
        protected _Style _style;
        protected double _maxRadius;
        protected int _level = 1;

        protected PieSegment()
        {
        }

        public PieSegment(_Point center, double radius, double angle, double sweep, _Style style, int level = 1)
        {
            _center = center;
            _radius = radius;
            // A sweep of a full turn or more marks the slice as full, which skips the angle test.
            if (sweep >= 2 * Math.PI)
            {
                _isFull = true;
            }
            _originalSweep = sweep;
            // Example: angle 0 and sweep PI/2 give _sweep = 45 and _angle = ClampAngle(45).
            _sweep = 0.5 * sweep * 180.0 / Math.PI;
            _originalAngle = angle;
            _angle = MathUtils.ClampAngle(angle * 180.0 / Math.PI + _sweep);
            _radius2 = radius * radius;
            _style = style;
            _level = level;
            _maxRadius = radius;
        }

        public virtual bool Contains(_Point pt)
        {
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            var d2 = dx * dx + dy * dy;
            if (d2 <= _radius2)
            {
                // The point hits when its angle differs from the mid-angle by at most the
                // half-sweep, the difference clamped as in the donut test.
                var a = Math.Atan2(dy, dx) * 180.0 / Math.PI;
                var da = MathUtils.ClampAngle(_angle - a);
                if (_isFull || Math.Abs(da) <= _sweep)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 inside; within the angular span it returns the gap beyond the outer radius;
        /// otherwise it returns NaN, so a point beside the slice gets no distance.
        /// </summary>
        public virtual double Distance(_Point pt)
        {
            if (Contains(pt))
            {
                return 0.0;
            }
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            var d2 = dx * dx + dy * dy;
            var a = Math.Atan2(dy, dx) * 180.0 / Math.PI;
            var da = MathUtils.ClampAngle(_angle - a);
            if (_isFull || Math.Abs(da) <= _sweep)
            {
                return Math.Sqrt(d2) - _radius;
            }
            return double.NaN;
        }

        public _Point Center
        {
            get { return _center; }
            set { _center = value; }
        }

        public double Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        public double OriginalAngle
        {
            get { return _originalAngle; }
            set { _originalAngle = value; }
        }

        public double Angle
        {
            get { return _angle; }
        }

        public double OriginalSweep
        {
            get { return _originalSweep; }
            set { _originalSweep = value; }
        }

        public double Sweep
        {
            get { return _sweep; }
        }

        public object Tag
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
            get { return _level; }
            set { _level = value; }
        }

        public double MaxRadius
        {
            get { return _maxRadius; }
            set { _maxRadius = value; }
        }

        /// <summary>
        /// Builds the copy through the parameterless constructor; CloneProperties writes the degree
        /// values and the squared radius directly, since they have no setters.
        /// </summary>
        internal PieSegment Clone()
        {
            PieSegment seg = new PieSegment();
            CloneProperties(seg);
            return seg;
        }

        protected void CloneProperties(PieSegment newSegment)
        {
            newSegment.OriginalAngle = OriginalAngle;
            newSegment.OriginalSweep = OriginalSweep;
            newSegment.Radius = Radius;
            newSegment.Style = Style;
            newSegment.Center = Center.Clone();
            newSegment._angle = _angle;
            newSegment._sweep = _sweep;
            newSegment._radius2 = _radius2;
            newSegment._isFull = _isFull;
            newSegment.Tag = Tag;
            newSegment.Level = Level;
            newSegment.MaxRadius = MaxRadius;
        }
    }

    /// <summary>
    /// Ring slice between the inner and outer radius, both bounds inclusive, with the same angle
    /// test as PieSegment.
    /// </summary>
    internal class DonutSegment : PieSegment
    {
        private double _iradius;
        private double _iradius2;
        private DonutSegment() { }

        public DonutSegment(_Point center, double radius, double innerRadius, double angle, double sweep, _Style style, int level = 1)
            : base(center, radius, angle, sweep, style, level)
        {
            _iradius = innerRadius;
            _iradius2 = innerRadius * innerRadius;
        }

        public override bool Contains(_Point pt)
        {
            var dx = pt.X - _center.X;
            var dy = pt.Y - _center.Y;
            var d2 = dx * dx + dy * dy;
            if (d2 >= _iradius2 && d2 <= _radius2)
            {
                var a = Math.Atan2(dy, dx) * 180.0 / Math.PI;
                var da = MathUtils.ClampAngle(_angle - a);
                if (_isFull || Math.Abs(da) <= _sweep)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns only 0 or NaN: unlike a pie slice, a point outside the ring gets no distance.
        /// </summary>
        public override double Distance(_Point pt)
        {
            if (Contains(pt))
            {
                return 0.0;
            }
            return double.NaN;
        }

        public double InnerRadius
        {
            get { return _iradius; }
            set { _iradius = value; }
        }

        /// <summary>
        /// Hides the base Clone so the copy stays a DonutSegment and also carries the inner radius
        /// and its square.
        /// </summary>
        new internal DonutSegment Clone()
        {
            DonutSegment seg = new DonutSegment();
            CloneProperties(seg);
            seg.InnerRadius = InnerRadius;
            seg._iradius2 = _iradius2;
            return seg;
        }
    }

    /// <summary>
    /// Pairs a hit area with the distance measured to it.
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
