namespace C1.Win.C1Sizer
{
	using System;
	using System.Resources;
	using System.Drawing;
	using System.Reflection;
	using System.ComponentModel;
	using System.Drawing.Drawing2D;
	using System.Text;
	using System.Globalization;
	using C1.Win.Localization;

	#region Strings
	public static class Strings
	{
		public static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				return s_ResourceManager;
			}
			set
			{
				s_ResourceManager = value;
			}
		}

		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				return System.Globalization.CultureInfo.CurrentUICulture;
			}
		}

		public static string DesignTimeMessage
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Add controls to the panel, then right-click the panel and select Auto Grid to create and activate the grid layout.");
			}
		}

		public static string ConfirmClearGrid
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Are you sure you want to clear the whole grid?");
			}
		}

		public static string CannotInsertBand
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Cannot insert Band at specified index.");
			}
		}

		public static string CannotRemoveBand
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Cannot remove Band at specified index.");
			}
		}

		public static string Column
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Column");
			}
		}

		public static string Row
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Row");
			}
		}

		public static class BlendErrors
		{
			public static string BadFormat
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Invalid Blend string: format is 'p1,f1;p2,f2;...' where p are positions and f are factors between 0 and 1.");
				}
			}

			public static string CannotParseFloats
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Invalid Blend string: can't parse float values.");
				}
			}

			public static string BadPosition
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Invalid Blend string: first position must be 0, last must be 1.");
				}
			}

			public static string BadPositionOrFactor
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Invalid Blend string: positions and factors must be between 0 and 1.");
				}
			}

			public static string NonAscendingPositions
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Invalid Blend string: positions are not strictly ascending.");
				}
			}
		}

		private static System.Resources.ResourceManager s_ResourceManager;
	}
	#endregion

	#region BackgroundBrushProvider
	class BackgroundBrushProvider
	{
		private Brush _brush;
		private GradientMode _mode;
		private bool _gamma = true;
		private Color _color1 = Color.Transparent;
		private Color _color2 = Color.Transparent;
		private Blend _blend;
		private Point _center = new Point(50, 50);
		private bool _ownsBrush;

		#region ** properties

		public GradientMode GradientMode
		{
			get { return _mode; }
			set
			{
				if (_mode != value)
				{
					_mode = value;
					ClearBrush();
				}
			}
		}

		public bool GammaCorrection
		{
			get { return _gamma; }
			set
			{
				if (_gamma != value)
				{
					_gamma = value;
					ClearBrush();
				}
			}
		}

		public Color BackColor
		{
			get { return _color1; }
			set
			{
				if (_color1 != value)
				{
					_color1 = value;
					ClearBrush();
				}
			}
		}
		public Color GradientColor
		{
			get { return _color2; }
			set
			{
				if (_color2 != value)
				{
					_color2 = value;
					ClearBrush();
				}
			}
		}

		public Blend Blend
		{
			get { return _blend; }
			set
			{
				_blend = value;
				ClearBrush();
			}
		}
		
		public Point Center
		{
			get { return _center; }
			set
			{
				if (_center != value)
				{
					_center = value;
					if (GradientMode == GradientMode.Radial)
						ClearBrush();
				}
			}
		}

		public Brush Brush
		{
			get { return _brush; }
			set
			{
				ClearBrush();
				if (value != null)
				{
					_brush = value;
					_ownsBrush = false;
					_mode = GradientMode.None;
					SolidBrush sb = value as SolidBrush;
					if (sb != null)
						this._color1 = sb.Color;
					else
						this._color1 = Color.Transparent;
					this._color2 = Color.Transparent;
				}
			}
		}

		#endregion

		#region ** public interface

		public Brush GetBrush(Rectangle rc)
		{
			if (rc.Width < 1 || rc.Height < 1)
				return null;
			
			rc.Inflate(1, 1);

			// if brush provided, return it
			if (_brush != null)
			{
				// brush created elsewhere
				if (_ownsBrush == false)
					return _brush;

				// re-use solid brushes, they don't panic if we change the rect
				if (_brush is SolidBrush)
					return _brush;

				// check if we can re-use linear gradients
				LinearGradientBrush lgb = _brush as LinearGradientBrush;
				if (lgb != null && lgb.Rectangle == rc)
					return _brush;

				// check if we can re-use radial gradients (path gradients)
				PathGradientBrush pgb = _brush as PathGradientBrush;
				if (pgb != null && pgb.Rectangle == rc)
					return _brush;

				// can't re-use them, clear and recreate
				ClearBrush();
			}

			// unspecified colors
			if (_color1 == Color.Transparent)
				if (_mode == GradientMode.None || _color2 == Color.Transparent)
					return null;
			
			// create solid brush
			if (_mode == GradientMode.None)
			{
				_brush = new SolidBrush(_color1);
				_ownsBrush = true;
				return _brush;
			}

			// create gradient brushes
			if (_mode == GradientMode.Radial)
			{
				GraphicsPath gp = new GraphicsPath();
				Rectangle rcEllipse = rc;
				rcEllipse.Inflate(rc.Width / 4, rc.Height / 4);
				gp.AddEllipse(rcEllipse);
				PathGradientBrush pgb = new PathGradientBrush(gp);
				gp.Dispose();
				pgb.CenterColor = _color2;
				pgb.SurroundColors = new Color[] { _color1 };
				pgb.CenterPoint = new Point(rc.Left + (int)(_center.X * rc.Width / 100f), rc.Top + (int)(_center.Y * rc.Height / 100f));
				if (_blend != null)
					pgb.Blend = _blend;
				_brush = pgb;
			}
			else
			{
				float angle = 0;
				switch (_mode)
				{
					case GradientMode.Horizontal: angle = 0; break;
					case GradientMode.DiagonalDown: angle = 45; break;
					case GradientMode.Vertical: angle = 90; break;
					case GradientMode.DiagonalUp: angle = -45; break;
				}
				LinearGradientBrush lgb = new LinearGradientBrush(rc, _color1, _color2, angle);
				lgb.GammaCorrection = _gamma;
				if (_blend != null)
					lgb.Blend = _blend;
				_brush = lgb;
			}
			_ownsBrush = true; // remember to clear and re-create if resizing
			return _brush;
		}

		public BackgroundBrushProvider Clone()
		{
			BackgroundBrushProvider clone = this.MemberwiseClone() as BackgroundBrushProvider;
			if (_ownsBrush)
			{
				clone._ownsBrush = false;
				clone._brush = null;
			}
			return clone;
		}

		#endregion

		#region ** private stuff

		private void ClearBrush()
		{
			if (_brush != null && _ownsBrush)
				_brush.Dispose();
			_brush = null;
			_ownsBrush = false;
		}

		#endregion
	}
	#endregion

	#region BlendConverter
	/// <summary>
	/// Converter for Blend properties.
	/// Accepts strings of the form "p1,f1;p2,f2;...",
	/// where p and f are positions/factor pairs.
	/// </summary>
	class BlendConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Blend blend = value as Blend;
			if (blend != null && destinationType == typeof(string))
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < blend.Factors.Length; i++)
				{
					sb.AppendFormat(CultureInfo.InvariantCulture,
						"{0}{1:0.##},{2:0.##}", 
						i == 0 ? string.Empty : ";", 
						blend.Positions[i], 
						blend.Factors[i]);
				}
				return sb.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			Blend blend = null;
			string s = value as string;
			if (s != null)
				s = s.Trim();
			if (!string.IsNullOrEmpty(s))
			{
				string[] s1 = s.Split(new char[] { ';' });
				int n = s1.Length;
				if (n > 0)
				{
					const NumberStyles ns = NumberStyles.Any;
					CultureInfo ci = CultureInfo.InvariantCulture;
					float[] pos = new float[n];
					float[] fac = new float[n];
					for (int i = 0; i < n; i++)
					{
						string[] s2 = s1[i].Split(new char[] { ',' });
						if (s2.Length != 2)
							throw new ArgumentException(Strings.BlendErrors.BadFormat);
						if (!float.TryParse(s2[0], ns, ci, out pos[i]) || !float.TryParse(s2[1], ns, ci, out fac[i]))
							throw new ArgumentException(Strings.BlendErrors.CannotParseFloats);
					}

					// check contents
					if (pos[0] != 0 || pos[n - 1] != 1)
						throw new ArgumentException(Strings.BlendErrors.BadPosition);
					for (int i = 0; i < n; i++)
					{
						if (fac[i] < 0 || fac[i] > 1 || pos[i] < 0 || pos[i] > 1)
							throw new ArgumentException(Strings.BlendErrors.BadPositionOrFactor);
						if (i > 0 && pos[i] < pos[i - 1])
							throw new ArgumentException(Strings.BlendErrors.NonAscendingPositions);
					}

					// build blend object
					blend = new Blend(n);
					blend.Positions = pos;
					blend.Factors = fac;
				}
			}
			return blend;
		}
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}
	#endregion

	#region Corners
	/// <summary>
	/// Specifies corners (radii of the 4 circles fitting the 4 corners of a rectangle).
	/// </summary>
	[TypeConverter(typeof(CornersConverter))]
	public struct Corners
	{
		private int _leftTop;
		private int _rightTop;
		private int _leftBottom;
		private int _rightBottom;
		private static readonly Corners _empty = new Corners();

		/// <summary>
		/// Initializes a new instance of the <see cref="Corners"/> class.
		/// </summary>
		/// <param name="leftTop">Width of the ellipse defining the top left corner.</param>
		/// <param name="rightTop">Width of the ellipse defining the top right corner.</param>
		/// <param name="leftBottom">Width of the ellipse defining the bottom left corner.</param>
		/// <param name="rightBottom">Width of the ellipse defining the bottom right corner.</param>
		public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
		{
			_leftTop = leftTop;
			_rightTop = rightTop;
			_leftBottom = leftBottom;
			_rightBottom = rightBottom;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Corners"/> class.
		/// </summary>
		/// <param name="radius">Width of the ellipse defining the corners.</param>
		public Corners(int radius)
			: this(radius, radius, radius, radius)
		{
		}

		/// <summary>
		/// Gets a <see cref="Corners"/> with all corners set to zero value.
		/// </summary>
		public static Corners Empty { get { return _empty; } }

		/// <summary>
		/// Gets or sets the width of the ellipse defining the top left corner.
		/// </summary>
		/// <value>The left top.</value>
		[DefaultValue(0)]
		public int LeftTop { get { return _leftTop; } set { _leftTop = value; } }

		/// <summary>
		/// Gets or sets the width of the ellipse defining the top right corner.
		/// </summary>
		/// <value>The right top.</value>
		[DefaultValue(0)]
		public int RightTop { get { return _rightTop; } set { _rightTop = value; } }

		/// <summary>
		/// Gets or sets the width of the ellipse defining the bottom left corner.
		/// </summary>
		/// <value>The left bottom.</value>
		[DefaultValue(0)]
		public int LeftBottom { get { return _leftBottom; } set { _leftBottom = value; } }

		/// <summary>
		/// Gets or sets the width of the ellipse defining the bottom right corner.
		/// </summary>
		/// <value>The right bottom.</value>
		[DefaultValue(0)]
		public int RightBottom { get { return _rightBottom; } set { _rightBottom = value; } }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Corners"/> is empty.
		/// </summary>
		/// <value><c>true</c> if empty; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool IsEmpty
		{
			get { return _leftTop <= 0 && _rightTop <= 0 && _leftBottom <= 0 && _rightBottom <= 0; }
		}

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.Int32"/> to <see cref="Corners"/>.
		/// </summary>
		/// <param name="radii">The radii.</param>
		/// <returns>The result of the conversion.</returns>
		public static implicit operator Corners(int radii)
		{
			return new Corners(radii);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			return _leftTop ^ (_rightTop << 13 | _rightTop >> 19) ^ (_leftBottom << 26 | _leftBottom >> 6) ^ (_rightBottom << 07 | _rightBottom >> 25);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"></see> is equal to the current <see cref="Corners"></see>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"></see> to compare with the current <see cref="Corners"></see>.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Object"></see> is equal to the current <see cref="Corners"></see>; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj is Corners)
			{
				Corners c = (Corners)obj;
				return c.LeftTop == _leftTop && c.RightTop == _rightTop && c.LeftBottom == _leftBottom && c.RightBottom == _rightBottom;
			}
			return false;
		}

		/// <summary>
		/// Indicates if two corners are equal.
		/// </summary>
		/// <param name="c1">The first set of corners being compared.</param>
		/// <param name="c2">The second set of corners being compared.</param>
		/// <returns><c>true</c> if the corners are equal; otherwise, <c>false</c>.</returns>
		public static bool operator ==(Corners c1, Corners c2)
		{
			return c1.Equals(c2);
		}

		/// <summary>
		/// Indicates if two corners are not equal.
		/// </summary>
		/// <param name="c1">The first set of corners being compared.</param>
		/// <param name="c2">The second set of corners being compared.</param>
		/// <returns><c>true</c> if the corners are different; otherwise, <c>false</c>.</returns>
		public static bool operator !=(Corners c1, Corners c2)
		{
			return !c1.Equals(c2);
		}
	}
	#endregion
}
