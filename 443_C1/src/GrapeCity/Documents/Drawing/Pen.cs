using System.Drawing;

namespace GrapeCity.Documents.Drawing
{
	/// <summary>
	/// Only the alpha channel is tested here. Pen.Visible also requires a positive width.
	/// </summary>
	internal static class CommonExtensions
	{
		public static bool IsVisible(this Color color)
		{
			return color.A != 0;
		}
	}

	/// <summary>
	/// Mutable stroke settings. The line join defaults to Miter and the miter limit to 10. The cap,
	/// dash style and dash offset start at their default values.
	/// </summary>
	internal class Pen
	{
		private float[] _dashPattern;
		private Color _color;
		private float _width;
		private DashStyle _dashStyle;
		private PenLineCap _lineCap;
		private PenLineJoin _lineJoin = PenLineJoin.Miter;
		private float _miterLimit = 10;
		private float _dashOffset;

		/// <summary>
		///  Initializes a new instance of the <see cref="Pen"/> class with the specified color.
		/// </summary>
		/// <param name="color">The color of the new pen.</param>
		public Pen(Color color)
		{
			_color = color;
			_width = 1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Pen"/> class with the specified color and width.
		/// </summary>
		/// <param name="color">The color of the new pen.</param>
		/// <param name="width">The width of the new pen.</param>
		public Pen(Color color, float width)
		{
			_color = color;
			_width = width;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Pen"/> class.
		/// </summary>
		/// <param name="source">The pen to copy.</param>
		public Pen(Pen source)
		{
			// The dash array reference is shared with the source pen, not duplicated, so editing
			// its elements affects both pens.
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
		/// Internal. Initializes a pen with the specified width and an empty color.
		/// </summary>
		internal Pen(float width)
		{
			// The color stays default(Color), whose alpha is 0, so Visible is false until a color
			// is assigned.
			_width = width;
		}

		/// <summary>
		/// Gets a value indicating whether this pen is visible,
		/// i.e. its color is not fully transparent and its width is greater than zero.
		/// </summary>
		public bool Visible => _color.A > 0 && _width > 0;

		/// <summary>
		/// Gets or sets the color of the line.
		/// </summary>
		public Color Color
		{
			get => _color;
			set => _color = value;
		}

		/// <summary>
		/// Gets or sets the width of the line, in logical units.
		/// </summary>
		public float Width
		{
			get => _width;
			set => _width = value;
		}


		/// <summary>
		/// Gets or sets a value indicating the cap style to use at the end of lines drawn with this <see cref="Pen"/>.
		/// </summary>
		public PenLineCap LineCap
		{
			get => _lineCap;
			set => _lineCap = value;
		}

		/// <summary>
		/// Gets or sets a <see cref="PenLineJoin"/> that represents the join style for the ends of 
		/// two consecutive lines drawn with this pen color.
		/// </summary>
		public PenLineJoin LineJoin
		{
			get => _lineJoin;
			set => _lineJoin = value;
		}

		/// <summary>
		/// Limit of thickness of the join on a mitered corner.
		/// Values less than 1 are set to 1.
		/// </summary>
		public float MiterLimit
		{
			get => _miterLimit;
			set => _miterLimit = System.Math.Max(1, value);
		}

		/// <summary>
		/// Gets or sets the distance from the start of the dash pattern to the start of the line.
		/// </summary>
		public float DashOffset
		{
			get => _dashOffset;
			set => _dashOffset = value;
		}

		/// <summary>
		/// Gets or sets the dash style of the line.
		/// </summary>
		public DashStyle DashStyle
		{
			get => _dashStyle;
			set
			{
				_dashStyle = value;
				// Choosing any non-custom style discards the custom pattern, so a stored pattern
				// always implies DashStyle.Custom.
				if (_dashStyle != DashStyle.Custom)
					_dashPattern = null;
			}
		}

		public float[] DashPattern
		{
			get => _dashPattern;
			set
			{
				// A non-null pattern switches the style to Custom. Assigning null leaves the
				// current style unchanged.
				_dashPattern = value;
				if (_dashPattern != null)
					_dashStyle = DashStyle.Custom;
			}
		}

		/// <summary>
		/// Pens made by this conversion have width 1.
		/// </summary>
		public static implicit operator Pen(Color color) => new Pen(color);

		#region Equality

		/// <summary>
		/// Structural comparison of two pens. Dash patterns are compared only under
		/// DashStyle.Custom. DashOffset is not compared.
		/// </summary>
		internal static bool SamePens(Pen pen1, Pen pen2)
		{
			if (ReferenceEquals(pen1, pen2)) return true;
			if (pen1 == null || pen2 == null) return false;
			if (pen1._color != pen2._color ||
				pen1._width != pen2._width ||
				pen1._dashStyle != pen2._dashStyle)
				return false;

			// The same array reference on both pens, including both null, skips the
			// element-by-element comparison.
			if (pen1._dashStyle == DashStyle.Custom && pen1._dashPattern != pen2._dashPattern)
			{
				float[] d1 = pen1._dashPattern;
				float[] d2 = pen2._dashPattern;
				if (d1 == null || d2 == null || d1.Length != d2.Length)
					return false;
				for (int i = 0; i < d1.Length; i++)
				{
					if (d1[i] != d2[i]) return false;
				}
			}
			return pen1._lineCap == pen2._lineCap &&
				   pen1._lineJoin == pen2._lineJoin &&
				   pen1._miterLimit == pen2._miterLimit;
		}

		#endregion
	}
}
