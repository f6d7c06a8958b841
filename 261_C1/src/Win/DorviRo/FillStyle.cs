/*
 * Stores how a chart region is filled (two colors, fill type, gradient or hatch style, image,
 * alpha, outline) and hands out GDI+ brushes built from those values, caching one brush of each
 * kind. Setters that change a value drop the cached brushes that used it and call NotifyChanged so
 * the parent iNotifyChanges owner can refresh; gradient, hatch and image setters notify only when
 * the current FillType uses them. When the parent is a ChartDataSeries or PointStyle, Color1 reads
 * and writes the parent's LineStyle.Color. CreateFillBrush picks a brush by FillType and falls
 * back to GetSolidBrush; Dispose releases the brushes and the image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
    [TypeConverter(typeof(FillStyleConverter))]
    [Editor(typeof(FillStyleEditor), typeof(UITypeEditor))]
    public class FillStyle : IDisposable
    {
        #region Fields

		private Color _color1 = Color.Empty;
		private Color _color2 = Color.White;
		private FillTypeEnum _fillType;
		private GradientStyleEnum _gradientStyle = GradientStyleEnum.Horizontal;
		private HatchStyleEnum _hatchStyle;
		private Image _image;
		/// <summary>
		/// Owner told of changes; its type also decides where Color1 is read from and whether
		/// Color1 is serialized.
		/// </summary>
		internal iNotifyChanges parent;
		/// <summary>
		/// 255 is opaque; applied only to colors that are themselves opaque (see AlphaColor1).
		/// </summary>
		private byte _alpha = 255;
		private Color _outlineColor = Color.Empty;
		private int _outlineThickness = 1;

		// Private resources
		private SolidBrush _solidFill;
		/// <summary>
		/// Cached brushes, created lazily by GetSolidBrush and CreateFillBrush. Because they are
		/// cached, callers must not dispose a returned brush.
		/// </summary>
		private TextureBrush _imageFill;
		private HatchBrush _hatchFill;
		/// <summary>
		/// Rebuilt on every gradient request, because it depends on the rectangle passed in.
		/// </summary>
		private Brush _gradientFill;

		#endregion

		#region Public methods

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FillStyle()
		{
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FillStyle(iNotifyChanges parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Also disposes the Image, which CopyFrom shares by reference with the instance it copied
		/// from.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Dispose()
		{
			if (_solidFill != null)
			{
				_solidFill.Dispose();
				_solidFill = null;
			}
			if (_imageFill != null)
			{
				_imageFill.Dispose();
				_imageFill = null;
			}
			if (_hatchFill != null)
			{
				_hatchFill.Dispose();
				_hatchFill = null;
			}
			if (_gradientFill != null)
			{
				_gradientFill.Dispose();
				_gradientFill = null;
			}
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}

		/// <summary>
		/// Leaves _solidFill alone because GetSolidBrush re-syncs its color on each call; the other
		/// brushes are rebuilt on next use.
		/// </summary>
		private void ResetBrushes()
		{
			if (_imageFill != null)
			{
				_imageFill.Dispose();
				_imageFill = null;
			}
			if (_hatchFill != null)
			{
				_hatchFill.Dispose();
				_hatchFill = null;
			}
			if (_gradientFill != null)
			{
				_gradientFill.Dispose();
				_gradientFill = null;
			}
		}

		/// <summary>
		/// Does nothing when there is no parent, as after the parameterless constructor.
		/// </summary>
		internal void NotifyChanged()
		{
			if (parent != null)
				parent.NotifyChanges();
		}

		/// <summary>
		/// Copies values, not brushes or parent, and raises no change notification. Color1 comes
		/// from the source's field, so a source whose parent supplies LineStyle.Color passes its
		/// stored field value, not that color.
		/// </summary>
		internal void CopyFrom(FillStyle fillStyle)
		{
			_alpha = fillStyle._alpha;
			_color1 = fillStyle._color1;
			_color2 = fillStyle._color2;
			_fillType = fillStyle._fillType;
			_gradientStyle = fillStyle._gradientStyle;
			_hatchStyle = fillStyle._hatchStyle;
			_image = fillStyle._image;
			_outlineColor = fillStyle._outlineColor;
			_outlineThickness = fillStyle._outlineThickness;
			ResetBrushes();
		}

		#endregion

		#region FillStyle Properties

        [XmlAttribute]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
		[C1Description("Gets or sets the fill color")]
		public Color Color1
		{
			// For series and point styles the fill color follows the line color, and _color1 is
			// ignored on read.
			get
			{
				if (parent is ChartDataSeries)
					return ((ChartDataSeries)parent).LineStyle.Color;
				else if (parent is PointStyle)
					return ((PointStyle)parent).LineStyle.Color;
				return _color1;
			}
			set
			{
				// The change test uses the local field; the new value is also pushed into the
				// parent's LineStyle so a later read returns it.
				if (_color1 != value)
				{
					_color1 = value;
					if (parent is ChartDataSeries)
						((ChartDataSeries)parent).LineStyle.Color = value;
					else if (parent is PointStyle)
						((PointStyle) parent).LineStyle.Color = value;
					ResetBrushes();
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// Color1 is written only for a plain parent; with no parent, or a series or point parent
		/// whose getter returns LineStyle.Color, it is skipped. IsDefault also relies on this.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColor1()
		{
			if (parent == null)
				return false;
			if (parent is ChartDataSeries)
				return false;	// Hide by default
			else if (parent is PointStyle)
				return false;	// Hide by default
			return true;
		}

        [XmlAttribute]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
		[C1Description("Gets or sets the second fill color")]
		public Color Color2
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
					ResetBrushes();
					NotifyChanged();
				}
			}
		}
		
		/// <summary>
		/// True only when Color2 differs from the White field default.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColor2()
		{
			return this._color2 != Color.White;
		}

        /// <summary>
        /// No brush reset: no cached brush uses the outline color.
        /// </summary>
        [XmlAttribute]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
        [C1Description("Gets or sets the color filled region outlines.")]
        [DefaultValue(typeof(Color), "")]
		public Color OutlineColor
		{
			get
			{
				return _outlineColor;
			}
			set
			{
				if (_outlineColor != value)
				{
					_outlineColor = value;
					NotifyChanged();
				}
			}
		}
		/// <summary>
		/// Restores the Empty default without raising NotifyChanged, unlike the setter.
		/// </summary>
		public void ResetOutlineColor()
		{
			_outlineColor = Color.Empty;
		}

        /// <summary>
        /// No range check; any int is stored.
        /// </summary>
        [XmlAttribute]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
        [C1Description("Gets or sets the thickness of filled region outlines.")]
        [DefaultValue(1)]
		public int OutlineThickness
		{
			get
			{
				return _outlineThickness;
			}
			set
			{
				if (_outlineThickness != value)
				{
					_outlineThickness = value;
					NotifyChanged();
				}
			}
		}

        /// <summary>
        /// No brush reset is needed: each kind of brush is cached separately and CreateFillBrush
        /// picks among them by this value.
        /// </summary>
        [XmlAttribute]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
		[C1Description("Gets or sets the fill type")]
        [DefaultValue(typeof(FillTypeEnum), "SolidColor")]
		public FillTypeEnum FillType
		{
			get
			{
				return _fillType;
			}
			set
			{
				if (_fillType != value)
				{
					_fillType = value;
					NotifyChanged();
				}
			}
		}

        /// <summary>
        /// Only the gradient brush depends on this value, and a notification is raised only while
        /// the fill is a gradient.
        /// </summary>
        [XmlAttribute]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
		[C1Description("Gets or sets the fill gradient style")]
        [DefaultValue(typeof(GradientStyleEnum), "Horizontal")]
		public GradientStyleEnum GradientStyle
		{
			get
			{
				return _gradientStyle;
			}
			set
			{
				if (_gradientStyle != value)
				{
					_gradientStyle = value;
					if (_gradientFill != null)
					{
						_gradientFill.Dispose();
						_gradientFill = null;
					}
					if (_fillType == FillTypeEnum.Gradient)
						NotifyChanged();
				}
			}
		}

        /// <summary>
        /// Only the hatch brush depends on this value, and a notification is raised only while the
        /// fill is a hatch.
        /// </summary>
        [XmlAttribute]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
		[C1Description("Gets or sets the fill hatch style")]
        [DefaultValue(typeof(HatchStyleEnum), "Horizontal")]
		public HatchStyleEnum HatchStyle
		{
			get
			{
				return _hatchStyle;
			}
			set
			{
				if (_hatchStyle != value)
				{
					_hatchStyle = value;
					if (_hatchFill != null)
					{
						_hatchFill.Dispose();
						_hatchFill = null;
					}
					if (_fillType == FillTypeEnum.Hatch)
						NotifyChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter disposes the texture brush built from the old image but not the old Image
		/// itself.
		/// </summary>
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[C1Description("Gets or sets the fill image")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				if (_image != value)
				{
					if (_imageFill != null)
					{
						_imageFill.Dispose();
						_imageFill = null;
					}
					_image = value;
					if (_fillType == FillTypeEnum.Texture)
						NotifyChanged();
				}
			}
		}


        /// <summary>
        /// Every brush color passes through AlphaColor1/AlphaColor2, so all cached brushes are
        /// dropped.
        /// </summary>
        [XmlAttribute]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
		[C1Description("Gets or sets the fill alpha value (transparency)")]
        [DefaultValue((byte)255)]
		public byte Alpha
		{
			get
			{
				return _alpha;
			}
			set
			{
				if (_alpha != value)
				{
					_alpha = value;
					ResetBrushes();
					NotifyChanged();
				}
			}
		}
		
		#endregion

		#region FillStyle Internal methods

        /// <summary>
        /// True when every setting except Color1 equals its field initializer or default.
        /// </summary>
        internal bool IsDefaultExcludingColor1
        {
            get
            {
                return _fillType == FillTypeEnum.SolidColor &&
                    _hatchStyle == HatchStyleEnum.Horizontal &&
                    _gradientStyle == GradientStyleEnum.Horizontal &&
                    _image == null &&
                    _alpha == 255 &&
                    _outlineColor.IsEmpty &&
                    _outlineThickness == 1 &&
                    !ShouldSerializeColor2();
            }
        }
        /// <summary>
        /// With no parent, or a series or point parent, ShouldSerializeColor1 is false, so Color1
        /// never affects this result.
        /// </summary>
        internal bool IsDefault
        {
            get
            {
                return IsDefaultExcludingColor1 && !ShouldSerializeColor1();
            }
        }

		/// <summary>
		/// Alpha replaces only a fully opaque color's alpha: opaque red with _alpha 128 gives ARGB
		/// (128,255,0,0); a color with A=100 is returned unchanged, and Color.Empty (A=0) stays
		/// Empty.
		/// </summary>
		internal Color AlphaColor1
		{
			get
			{
				if (Color1.A != 255 || _alpha == 255)
					return Color1;
				return Color.FromArgb(_alpha, Color1);
			}
		}

		internal Color AlphaColor2
		{
			get
			{
				if (Color2.A != 255 || _alpha == 255)
					return Color2;
				return Color.FromArgb(_alpha, Color2);
			}
		}
		
		/// <summary>
		/// One brush is reused and its color updated in place, so a change of Color1 or Alpha is
		/// picked up without creating a new brush.
		/// </summary>
		internal Brush GetSolidBrush()
		{
			System.Drawing.Color c = AlphaColor1;
			if (_solidFill != null)
			{
				if (_solidFill.Color != c)
					_solidFill.Color = c;
			}
			else
				_solidFill = new SolidBrush(c);
			return _solidFill;			
		}
		
		// Returns an instance of Brush to be used in conjunction with a rectangle
		internal Brush CreateFillBrush(RectangleF rect)
		{
			// Both colors already carry the Alpha setting; Color1 is the start or center color,
			// Color2 the end or surround color.
			Color cLeft = AlphaColor1;
			Color cRight = AlphaColor2;
			switch (_fillType)
			{
				case FillTypeEnum.Gradient:
					// A zero-sized rectangle returns null rather than a solid brush.
					// CreateGradientBrush can also return null, which is then stored and returned.
					// Disposing the old brush invalidates the one handed out by the previous call.
					if (_gradientStyle != GradientStyleEnum.None)
					{
						if (rect.Width == 0 || rect.Height == 0)
							return null;
						if (_gradientFill != null)
							_gradientFill.Dispose();
						_gradientFill = CreateGradientBrush(cLeft, cRight, rect, _gradientStyle);
						return _gradientFill;
					}
					break;
				case FillTypeEnum.Hatch:
					// Hatch lines use Color2 on a Color1 background; the cast maps HatchStyleEnum
					// to the GDI+ HatchStyle by numeric value.
					if (_hatchStyle != HatchStyleEnum.None)
					{
						if (_hatchFill == null)
							_hatchFill = new HatchBrush((System.Drawing.Drawing2D.HatchStyle)_hatchStyle, cRight, cLeft);
						return _hatchFill;
					}
					break;
				case FillTypeEnum.Texture:
					if (_image != null)
					{
						if (_imageFill == null)
						{
                            // If the TextureBrush cannot be built, control falls through to the
                            // solid brush and the build is tried again on the next call.
                            try
                            {
							    _imageFill = new TextureBrush(_image, System.Drawing.Drawing2D.WrapMode.Tile);
                                return _imageFill;
                            }
                            catch
                            {
                                _imageFill = null;
                            }
						}
						else
							return _imageFill;
					}
					break;
			}
            // Reached for the solid fill type, for a None gradient or hatch style, and for a
            // texture fill without a usable image.
            return GetSolidBrush();
		}

		/// <summary>
		/// Returns a new brush the caller owns, or null when either color is Empty or the rectangle
		/// is 1 pixel or less in either dimension. Linear styles only set two endpoints and reach
		/// the LinearGradientBrush at the end; path styles return directly.
		/// </summary>
		internal static Brush CreateGradientBrush(Color cLeft, Color cRight, RectangleF rect, GradientStyleEnum gradientStyle)
		{
			PointF pLeft = PointF.Empty;
			PointF pRight = PointF.Empty;
			float x;
			float y;
			PathGradientBrush pBrush = null;

			if (cLeft.IsEmpty || cRight.IsEmpty || rect.Width <= 1 || rect.Height <= 1)
				return null;

			switch (gradientStyle)
			{
				case GradientStyleEnum.Horizontal:
					pLeft.X = rect.Left;		pLeft.Y = rect.Top;
					pRight.X = rect.Right;		pRight.Y = rect.Top;
					break;
				case GradientStyleEnum.Vertical:
					pLeft.X = rect.Left;		pLeft.Y = rect.Top;
					pRight.X = rect.Left;		pRight.Y = rect.Bottom;
					break;
				case GradientStyleEnum.Diagonal:
					// Runs from bottom-left to top-right; DiagonalBack runs from top-left to
					// bottom-right.
					pLeft.X = rect.Left;		pLeft.Y = rect.Bottom;
					pRight.X = rect.Right;		pRight.Y = rect.Top;
					break;
				case GradientStyleEnum.DiagonalBack:
					pLeft.X = rect.Left;		pLeft.Y = rect.Top;
					pRight.X = rect.Right;		pRight.Y = rect.Bottom;
					break;
				case GradientStyleEnum.Radial:
					{
						x = (rect.Left + rect.Right) * 0.5f;
						y = (rect.Top + rect.Bottom) * 0.5f;
						GraphicsPath p = new GraphicsPath();
						// The ellipse is scaled so the rectangle's corners lie on it. For a 100x50
						// rectangle: ratio 4, max 2500+4*625=5000, rw=70+1=71,
						// rh=sqrt(625+625)=35+1=36, giving a 142x72 ellipse centered on the
						// rectangle.
						double ratio = (double)rect.Width / (double)rect.Height;
						ratio = ratio * ratio;
						double realWidth = rect.Width * 0.5;
						double xSqr = realWidth * realWidth;
						double realHeight = rect.Height * 0.5;
						double ySqr = realHeight * realHeight;
						double max = xSqr + ratio * ySqr;
						int rw = (int)Math.Sqrt(max) + 1;
						int rh = (int)Math.Sqrt(xSqr / ratio + ySqr) + 1;
						p.AddEllipse(x - rw, y - rh, (float)(rw * 2), (float)(rh * 2));
						pBrush = new PathGradientBrush(p);
						pBrush.CenterPoint = new PointF(x, y);
						pBrush.CenterColor = cLeft;
						pBrush.SurroundColors = new Color[]{cRight};
						return pBrush;
					}
				case GradientStyleEnum.FromCenter:
					// Color1 at the center, fading to Color2 at all four corners.
					pBrush = new PathGradientBrush(new PointF[]{
																   new PointF(rect.Left, rect.Top),
																   new PointF(rect.Left, rect.Bottom),
																   new PointF(rect.Right, rect.Bottom),
																   new PointF(rect.Right, rect.Top)});
					pBrush.CenterPoint = new PointF((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
					pBrush.CenterColor = cLeft;
					pBrush.SurroundColors = new Color[]{cRight,cRight,cRight,cRight};
					return pBrush;
				case GradientStyleEnum.VerticalCenter:
					y = (rect.Top + rect.Bottom) * 0.5f;
					// Color1 at the left and right midpoints and at the path's default center, so
					// a horizontal Color1 band crosses the middle and fades to Color2 at the top
					// and bottom.
					pBrush = new PathGradientBrush(new PointF[]{
																   new PointF(rect.Left, rect.Top),
																   new PointF(rect.Left, y),
																   new PointF(rect.Left, rect.Bottom),
																   new PointF(rect.Right, rect.Bottom),
																   new PointF(rect.Right, y),
																   new PointF(rect.Right, rect.Top)});
					pBrush.CenterColor = cLeft;
					pBrush.SurroundColors = new Color[]{cRight, cLeft, cRight, cRight, cLeft, cRight};
					return pBrush;
				case GradientStyleEnum.HorizontalCenter:
					x = (rect.Left + rect.Right) * 0.5f;
                    // Color1 at the top and bottom midpoints, so a vertical Color1 band fades to
                    // Color2 at the left and right edges.
                    pBrush = new PathGradientBrush(new PointF[]{
                                                                   new PointF(rect.Left, rect.Top),
                                                                   new PointF(rect.Left, rect.Bottom),
                                                                   new PointF(x, rect.Bottom),
                                                                   new PointF(rect.Right, rect.Bottom),
                                                                   new PointF(rect.Right, rect.Top),
                                                                   new PointF(x, rect.Top),
                                                               });
					pBrush.CenterColor = cLeft;
					pBrush.SurroundColors = new Color[]{cRight, cRight, cLeft, cRight, cRight, cLeft};
					return pBrush;
				case GradientStyleEnum.DiagonalCenter:
					pBrush = new PathGradientBrush(new PointF[]{
																   new PointF(rect.Left, rect.Top),
																   new PointF(rect.Left, rect.Bottom),
																   new PointF(rect.Right, rect.Bottom),
																   new PointF(rect.Right, rect.Top),
															   });
					pBrush.CenterColor = cLeft;
					// Color1 at the top-left and bottom-right corners, and Color2 at the other
					// two.
					pBrush.SurroundColors = new Color[]{cLeft, cRight, cLeft, cRight};
					return pBrush;
				case GradientStyleEnum.DiagonalBackCenter:
					pBrush = new PathGradientBrush(new PointF[]{
																   new PointF(rect.Left, rect.Top),
																   new PointF(rect.Left, rect.Bottom),
																   new PointF(rect.Right, rect.Bottom),
																   new PointF(rect.Right, rect.Top),
															   });
					pBrush.CenterColor = cLeft;
					// Color1 at the bottom-left and top-right corners, and Color2 at the other
					// two.
					pBrush.SurroundColors = new Color[]{cRight, cLeft, cRight, cLeft};
					return pBrush;
				case GradientStyleEnum.None:
				default:
					return null;
			}
			// Only the four linear styles reach this line.
			return new LinearGradientBrush(pLeft, pRight, cLeft, cRight);
		}
		
		#endregion
		}
}
