/*
 * Describes one straight segment for a book: two end points, a weight, a color and the owning
 * book. LineCollection creates it and merges near-duplicate segments into it by raising the weight
 * or changing the color. NearsSegment and CrossesSegment test whether another segment runs along
 * this one within a tolerance.
 */
using System;
using System.Drawing;


namespace C1.ZenraFen
{
    internal class Line
    {
        /// <summary>
        /// Start and End read and write these two points; LineCollection stores them already
        /// shifted by the book's YOffset.
        /// </summary>
        private PointF _endpts;           // location in current coordinate system

        private PointF _endpts2;

        private float _w;

        private Color _color;

        internal BookRenderer book;

        /// <summary>
        /// Defaults to weight 1 and black; both points start at the origin.
        /// </summary>
        internal Line()
        {
            _w = 1.0f;
            _color = Color.Black;
        }

        public PointF Start
        {
            get
            {
                return _endpts;
            }
            set
            {
                _endpts = value;
            }
        }

        public PointF End
        {
            get
            {
                return _endpts2;
            }
            set
            {
                _endpts2 = value;
            }
        }

        public float Weight
        {
            get
            {
                return _w;
            }
            set
            {
                _w = value;
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        public bool IsHorizontal
        {
            get
            {
                // Exact float comparison, so a segment whose ends differ by 0.01 in y is not
                // horizontal.
                return _endpts.Y == _endpts2.Y;
            }
        }

        public bool IsVertical
        {
            get
            {
                return _endpts.X == _endpts2.X;
            }
        }

        public bool CrossesSegment(PointF pt, PointF pt2, float w)
        {
            return NearsSegment(pt.X, pt.Y, pt2.X, pt2.Y, w);
        }
        public bool NearsSegment(float lx, float ty, float rx, float by, float w)
        {
            // The slope is x over y; a horizontal line divides by zero and gives infinity, so
            // two horizontal lines are matched by both slopes being infinite.
            float slope = (_endpts.X - _endpts2.X) / (_endpts.Y - _endpts2.Y);
            float otherSlope = (rx - lx) / (by - ty);
            // The slopes (x over y) must agree within w/10. Then both ends of the other segment
            // must lie in this segment's bounding box, grown by w on each side. Example: this from
            // (0,0) to (0,10) and the other from (0.5,2) to (0.5,8) with w 1: both slopes are 0,
            // and the box is -1..1 by -1..11, so the result is true.
            if ((float.IsInfinity(slope) && float.IsInfinity(otherSlope)) || Math.Abs(slope - otherSlope) <= w / 10.0f)
            {
                // topmax and topmin bound x, and botmax and botmin bound y.
                float topmax = Math.Max(_endpts.X, _endpts2.X) + w;
                float topmin = Math.Min(_endpts.X, _endpts2.X) - w;
                float botmax = Math.Max(_endpts.Y, _endpts2.Y) + w;
                float botmin = Math.Min(_endpts.Y, _endpts2.Y) - w;
                if (topmax >= lx && topmax >= rx && lx >= topmin && rx >= topmin && 
                    botmax >= ty && botmax >= by && ty >= botmin && by >= botmin)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IntersectsRect(RectangleF _oneRect, float w)
        {
            return IntersectsRectCore(_oneRect.X, _oneRect.Y, _oneRect.Width, _oneRect.Height, w);
        }

        public bool IntersectsRectCore( float lx, float top, float w, float h, float e)
        {
            return false;
        }
        public override string ToString()
        {
            // Appends the end points after the base type name, formatted in the current culture.
            return base.ToString() +
            string.Format("XL line [{0},{1}] to [{2},{3}]", _endpts.X, _endpts.Y, _endpts2.X, _endpts2.Y);
        }
    }
}
