/*
 * Holds stroke settings as a mutable object: color, width, caps, joins, miter limit, dash offset
 * and dash style or pattern. SamePens compares two pens by value. DashStyle and DashPattern keep
 * each other consistent: a non-custom style drops the pattern, and a non-null pattern forces the
 * custom style. A Color converts implicitly to a pen one unit wide.
 */
using System.Drawing;

namespace GrapeCity.Documents.Drawing
{
    internal class Pen
    {
        private float[] _dashPattern;
        private Color _color;
        private float _width;
        private DashStyle _dashStyle;
        private PenLineCap _lineCap;
        /// <summary>
        /// Defaults are a miter join and a miter limit of 10; the other fields start at zero
        /// values.
        /// </summary>
        private PenLineJoin _lineJoin = PenLineJoin.Miter;
        private float _dashOffset;
        private float _miterLimit = 10;

        public Pen(Color color)
        {
            _color = color;
            _width = 1;
        }

        public Pen(Color color, float width)
        {
            _color = color;
            _width = width;
        }

        /// <summary>
        /// The dash pattern array is shared with the source, not cloned, so changing its elements
        /// affects both pens.
        /// </summary>
        public Pen(Pen source)
        {
            _dashPattern = source._dashPattern;
            _color = source._color;
            _width = source._width;
            _dashStyle = source._dashStyle;
            _lineCap = source._lineCap;
            _lineJoin = source._lineJoin;
            _dashOffset = source._dashOffset;
            _miterLimit = source._miterLimit;
        }

        /// <summary>
        /// The color stays at default(Color), whose alpha is 0, so this pen is not Visible until a
        /// color is set.
        /// </summary>
        internal Pen(float width)
        {
            _width = width;
        }

        /// <summary>
        /// A pen draws nothing when fully transparent or when its width is zero or negative.
        /// </summary>
        public bool Visible => _color.A > 0 && _width > 0;

        public Color Color
        {
            get => _color;
            set => _color = value;
        }

        public float Width
        {
            get => _width;
            set => _width = value;
        }

        public PenLineCap LineCap
        {
            get => _lineCap;
            set => _lineCap = value;
        }

        public PenLineJoin LineJoin
        {
            get => _lineJoin;
            set => _lineJoin = value;
        }

        public float MiterLimit
        {
            get => _miterLimit;
            // Values below 1 are raised to 1; for example, 0.5 is stored as 1.
            set => _miterLimit = System.Math.Max(1, value);
        }

        public float DashOffset
        {
            get => _dashOffset;
            set => _dashOffset = value;
        }

        public DashStyle DashStyle
        {
            get { return _dashStyle; }
            set
            {
                _dashStyle = value;
                // Choosing any predefined style throws away a custom pattern; setting Custom keeps
                // it.
                if (_dashStyle != DashStyle.Custom)
                    _dashPattern = null;
            }
        }

        public float[] DashPattern
        {
            get { return _dashPattern; }
            set
            {
                _dashPattern = value;
                // Assigning null leaves the current style as it was.
                if (_dashPattern != null)
                    _dashStyle = DashStyle.Custom;
            }
        }

        public static implicit operator Pen(Color color)
        {
            return new Pen(color);
        }

        /// <summary>
        /// The same reference, including two nulls, gives true; exactly one null gives false.
        /// </summary>
        internal static bool SamePens(Pen pen1, Pen pen2)
        {
            if (ReferenceEquals(pen1, pen2))
                return true;
            if (pen1 == null|| pen2 == null)
                return false;
            // DashOffset is not part of the comparison.
            if (pen1._color != pen2._color || 
                pen1._width != pen2._width ||
                pen1._dashStyle != pen2._dashStyle)
                return false;
            // Patterns are compared element by element only for custom styles held in distinct
            // arrays; for other styles the pattern is ignored.
            if (pen1._dashStyle == DashStyle.Custom && pen1._dashPattern != pen2._dashPattern)
            {
                var p1 = pen1._dashPattern;
                var p2 = pen2._dashPattern;
                if (p1 == null || p2 == null || p1.Length != p2.Length)
                    return false;
                for (int i = 0; i < p1.Length; i++)
                    if (p1[i] != p2[i])
                        return false;
            }
            return pen1._lineCap == pen2._lineCap && pen1._lineJoin == pen2._lineJoin && 
                pen1._miterLimit == pen2._miterLimit;
        }
    }
}
