using System.Drawing.Drawing2D;
using System.Drawing;

namespace C1.Framework
{
	/// <summary>
	/// Builds a background brush on demand and caches it; a brush created here is owned and
	/// disposed on change, a brush assigned from outside is never disposed.
	/// </summary>
	internal class BackgroundBrushProvider
	{
		#region Fields

		Brush _brush;
		GradientMode _mode;
		Blend _blend;
		bool _gamma = true;
		bool _ownsBrush;
		Color _color1 = Color.Transparent, _color2 = Color.Transparent;
		Point _center = new Point(50, 50);

		#endregion

		#region Gradient properties

		/// <summary>
		/// Gets or sets the gradient mode of the background area.
		/// </summary>
		public GradientMode GradientMode
		{
			get
			{
				return _mode;
			}
			set
			{
				if (_mode != value)
				{
					_mode = value;
					ClearBrush();
				}
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether the gradient mode uses gamma correction.
		/// </summary>
		public bool GammaCorrection
		{
			get
			{
				return _gamma;
			}
			set
			{
				if (_gamma != value)
				{
					_gamma = value;
					ClearBrush();
				}
			}
		}

		/// <summary>
		/// Gets or sets a color used to paint the background of the area.
		/// </summary>
		public Color BackColor 
		{
			get
			{
				return _color1;
			}
			set
			{
				if (_color1 != value)
				{
					_color1 = value;
					ClearBrush();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to paint the gradient part of the area background.
		/// </summary>
		public Color GradientColor 
		{
			get
			{
				return _color2;
			}
			set
			{
				if (_color2 != value)
				{
					_color2 = value;
					ClearBrush();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Drawing.Drawing2D.Blend"/> object that specifies positions and factors for multi-color gradient.
		/// </summary>
		public Blend Blend 
		{
			get
			{
				return _blend;
			}
			set
			{
				if (_blend != value)
				{
					_blend = value;
					ClearBrush();
				}
			}
		}

		/// <summary>
		/// Gets or sets the point specifying the position of the gradient center.
		/// </summary>
		/// <remarks>
		/// The coordinates are specified
		/// in the percent values from the client area width and height.
		/// The left top corner is at point (0, 0 ).
		/// </remarks>
		public Point Center 
		{
			get
			{
				return _center;
			}
			set
			{
				if (_center != value)
				{
					_center = value;
					// Only a radial brush uses the center, so other modes keep their cached brush.
					if (GradientMode == GradientMode.Radial)
						ClearBrush();
				}
			}
		}

		/// <summary>
		/// Gets or sets a brush used to paint the area background.
		/// </summary>
		public Brush Brush 
		{
			get
			{
				return _brush;
			}
			set
			{
				// Assigning null just clears the cache and leaves the colours and mode as they
				// were.
				ClearBrush();
				if (value != null)
				{
					_brush = value;
					_ownsBrush = false;
					// An assigned brush replaces the gradient settings; only a SolidBrush keeps
					// its colour as BackColor.
					_mode = GradientMode.None;
					SolidBrush sb = value as SolidBrush;
					_color1 = (sb != null) ? sb.Color : Color.Transparent;
					_color2 = Color.Transparent;
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the background brush.
		/// </summary>
		/// <param name="rc">Rectangle where the gradient will be placed.</param>
		/// <returns>A background brush.</returns>
		public Brush GetBrush(Rectangle rc)
		{
			// Returns null for an empty or inverted area, so callers must handle a null brush.
			if (rc.Width < 1 || rc.Height < 1)
				return null;

			// because a gradient brush doesn't
			// cover the edges of the rectangle,
			// we give it some extra space
			rc.Inflate(1, 1);

			if (_brush != null)
			{
				// An assigned or solid brush does not depend on the area and is returned as is.
				if (!_ownsBrush)
					return _brush;
				if (_brush is SolidBrush)
					return _brush;
				LinearGradientBrush lb = _brush as LinearGradientBrush;
				// A cached gradient is reused only for the same inflated rectangle; any other size
				// rebuilds it.
				if (lb != null && lb.Rectangle == rc)
					return _brush;
				PathGradientBrush pb = _brush as PathGradientBrush;
				if (pb != null && pb.Rectangle == rc)
					return _brush;
				ClearBrush();
			}

			// Nothing to paint when both colours are transparent, or when a solid fill would be
			// transparent.
			if (_color1 == Color.Transparent)
				if (_mode == GradientMode.None || _color2 == Color.Transparent)
					return null;

			if (_mode == GradientMode.None)
			{
				_brush = new SolidBrush(_color1);
				_ownsBrush = true;
				return _brush;
			}

			if (_mode == GradientMode.Radial)
			{
				GraphicsPath gp = new GraphicsPath();

				Rectangle grc = rc;
				// The ellipse is enlarged by a quarter each way so its fade still covers the
				// corners; a 100x40 area gives a 150x60 ellipse.
				grc.Inflate(rc.Width / 4, rc.Height / 4);
				gp.AddEllipse(grc);

				PathGradientBrush gb = new PathGradientBrush(gp);
				gp.Dispose();

				gb.CenterColor = _color2;
				gb.SurroundColors = new Color[] { _color1 };
				// Center is in percent of the area: (50, 50) on a 100x40 area at (0, 0) gives (50,
				// 20).
				gb.CenterPoint = new Point(
					rc.Left + (int)(_center.X * rc.Width / 100f),
					rc.Top + (int)(_center.Y * rc.Height / 100f));

				if (_blend != null)
					gb.Blend = _blend;

				_brush = gb;
			}
			else
			{
				float angle = 0;
				switch (_mode)
				{
					case GradientMode.Horizontal: angle = 0; break;
					case GradientMode.Vertical: angle = 90; break;
					case GradientMode.DiagonalUp: angle = 135; break;
					case GradientMode.DiagonalDown: angle = 45; break;
				}

				LinearGradientBrush gb = new LinearGradientBrush(rc, _color1, _color2, angle);
				gb.GammaCorrection = _gamma;
				if (_blend != null)
					gb.Blend = _blend;

				_brush = gb;
			}

			_ownsBrush = true;

			return _brush;
		}

		/// <summary>
		/// Gets a deep copy of this object.
		/// </summary>
		/// <returns>A deep copy.</returns>
		public BackgroundBrushProvider Clone()
		{
			// A copy shares an assigned brush but drops an owned one, so the two objects never
			// dispose the same brush.
			BackgroundBrushProvider b = (BackgroundBrushProvider)MemberwiseClone();
			if (_ownsBrush)
			{
				b._ownsBrush = false;
				b._brush = null;
			}
			return b;
		}

		#endregion

		#region Implementation

		void ClearBrush()
		{
			if (_brush !=null && _ownsBrush)
				_brush.Dispose();
			_brush = null;
			_ownsBrush = false;
		}
		#endregion
	}
}
