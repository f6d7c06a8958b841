using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Holds gradient settings and lazily builds a GDI+ brush from them. A brush it built itself is
	/// owned and disposed on reset; a brush assigned from outside is never disposed here.
	/// </summary>
	internal class BrushEx
	{
		private bool _gammaCorrection = true;
		private Color _baseColor = Color.Transparent;
		private Color _centerColor = Color.Transparent;
		/// <summary>
		/// Center point is in percent of the fill rectangle, so (50, 50) is the middle.
		/// </summary>
		private Point _centerPoint = new Point(50, 50);
		

		private GradientMode _gradientMode;		
		private Brush _brush;		
		private Blend _blend;
		private bool _ownsBrush;

		public GradientMode GradientMode
		{
			get
			{
				return _gradientMode;
			}
			set
			{
				if (_gradientMode != value)
				{
					_gradientMode = value;
					ResetBrush();
				}
			}
		}

		public bool GammaCorrection
		{
			get
			{
				return _gammaCorrection;
			}
			set
			{
				if (_gammaCorrection != value)
				{
					_gammaCorrection = value;
					ResetBrush();
				}
			}
		}

		public Color BaseColor
		{
			get
			{
				return _baseColor;
			}
			set
			{
				if (_baseColor != value)
				{
					_baseColor = value;
					ResetBrush();
				}
			}
		}

		public Color CenterColor
		{
			get
			{
				return _centerColor;
			}
			set
			{
				if (_centerColor != value)
				{
					_centerColor = value;
					ResetBrush();
				}
			}
		}

		public Blend Blend
		{
			get
			{
				return _blend;
			}
			set
			{
				// Set without an equality check, so assigning the same Blend instance still drops
				// the cached brush.
				_blend = value;
				ResetBrush();
			}
		}

		public Point CenterPoint
		{
			get
			{
				return _centerPoint;
			}
			set
			{
				if (_centerPoint != value)
				{
					_centerPoint = value;
					// Only the radial brush depends on the center point, so linear and solid
					// brushes stay cached.
					if (GradientMode == GradientMode.Radial)
					{
						// only the radial brush depends on the center point
						ResetBrush();
					}
				}
			}
		}

		public Brush Brush
		{
			get
			{
				return _brush;
			}
			set
			{
				// release private resources and restore default values
				ResetBrush();

				if (value != null)
				{
					_brush = value;
					// The caller keeps ownership, so ResetBrush will not dispose this brush.
					_ownsBrush = false;
					_gradientMode = GradientMode.None;

					SolidBrush sb = value as SolidBrush;
					// Only a solid brush yields a usable base color; any other external brush
					// leaves it transparent.
					_baseColor = (sb != null) ? sb.Color : Color.Transparent;
					_centerColor = Color.Transparent;
				}
			}
		}

		public Brush GetBrush(Rectangle rect)
		{
			// Background is often filled with zero-area rectangle
			// for some reason on right-to-left cultures
			if (rect.Width < 1 || rect.Height < 1)
			{
				return null;
			}

			/* By the same reasons, some gradient brush can have a certain
			 * shortage in it's size. For example, on creating vertical gradient
			 * from (0,0)-(10,0), the brush will be sized (0,0)-(10,1), which
			 * is wrong. Therefore, gradient area is inflated in size.
			 */
			rect.Inflate(1, 1);

			if (_brush != null)
			{
				// External brushes are returned without any check against the rectangle.
				if (!_ownsBrush)
				{
					// _brush is not managed resource, so it is returned as is
					return _brush;
				}
				
				// _brush is managed resource, will it fit?
				if (_brush is SolidBrush)
				{
					// should fit
					return _brush;
				}

				LinearGradientBrush lgb = _brush as LinearGradientBrush;
				// Gradient brushes are bound to the rectangle they were built for, so a size
				// change forces a rebuild.
				if ((lgb != null) && (lgb.Rectangle == rect))
				{
					// fits to specified rectangle
					return _brush;
				}

				PathGradientBrush pgb = _brush as PathGradientBrush;
				if ((pgb != null) && (pgb.Rectangle == rect))
				{
					// radial brush calculated over rectangle
					return _brush;
				}

				// if _brush does not fit, release it's resources and then reallocate them
				ResetBrush();
			}

			// Returned brush shoud depend on currently set gradient and it's parameters

			// no gradient (plain fill)
			if (_baseColor == Color.Transparent && (_gradientMode == GradientMode.None || CenterColor == Color.Transparent))
			{
				// it means that we should not fill background area with anything
				return null;
			}

			if (_gradientMode == GradientMode.None)
			{
				_brush = new SolidBrush(_baseColor);
				_ownsBrush = true;
				return _brush;
			}

			// radial gradient
			if (_gradientMode == GradientMode.Radial)
			{
				GraphicsPath path = new GraphicsPath();

				// make noticeable embossing source
				Rectangle r = rect;
				// The ellipse grows by a quarter of each side; for a 100x40 rect, r grows 25 and
				// 10 on each side, to 150x60.
				r.Inflate(rect.Width / 4, rect.Height / 4);

				path.AddEllipse(r);

				PathGradientBrush pgb = new PathGradientBrush(path);
				// The brush has already taken the path's points, so the path can be freed here.
				path.Dispose();

				pgb.CenterColor = CenterColor;
				pgb.SurroundColors = new Color[] { BaseColor };
				// Percent to pixels: X = 50 on a width of 200 starting at Left = 10 gives 10 + 100
				// = 110.
				pgb.CenterPoint = new Point(rect.Left + (int)(_centerPoint.X * rect.Width / 100.0f),
					rect.Top + (int)(_centerPoint.Y * rect.Height / 100.0f));

				if (_blend != null)
				{
					pgb.Blend = _blend;
				}

				_brush = pgb;
			}
			else
			{
				// GradientMode.None and Radial were handled above, so the angle is one of these
				// four.
				float angle = 0;
				switch (_gradientMode)
				{
					case GradientMode.Horizontal:  angle = 0; break;
					case GradientMode.DiagonalDown: angle = 45; break;
					case GradientMode.Vertical:  angle = 90; break;
					case GradientMode.DiagonalUp:  angle = -45; break;
				}

				LinearGradientBrush lgb = new LinearGradientBrush(rect, BaseColor, CenterColor, angle);
				lgb.GammaCorrection = GammaCorrection;

				if (_blend != null)
				{
					lgb.Blend = _blend;
				}

				_brush = lgb;
			}

			_ownsBrush = true;
			return _brush;
		}

		public BrushEx Clone()
		{
			// The shallow copy would share an owned brush; the clone drops it so each instance
			// disposes only its own.
			BrushEx clone = (BrushEx)MemberwiseClone();
			if (_ownsBrush)
			{
				clone._ownsBrush = false;
				clone._brush = null;
			}
			return clone;
		}

		private void ResetBrush()
		{
			if (_brush != null && _ownsBrush)
			{
				_brush.Dispose();
			}
			_brush = null;
			_ownsBrush = false;
		}
	}
}
