/*
 * C1Border holds a control's border settings: a style, a width in pixels, which of the four edges
 * are present and a light and a dark color. It keeps a pen and a brush for each color and rebuilds
 * them whenever a color, the owner, the style or the width changes. CreatePens then calls
 * PropertyChanged, which makes the owner re-layout and refresh, and raises a toolbar event when
 * the owner is a C1ToolBar. Draw builds edge outlines from four segment helpers and either strokes
 * them as lines or fills them as polygons. InnerBounds and GetOuterSize let layout code take
 * border thickness away from a size or add it back.
 */
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;  
using C1.Win.CalviNix.Localization;
namespace C1.Win.CalviNix
{
	/// <summary>
	/// The <see cref="C1Border"/> object determines the border of a control.  
	/// </summary>
	[TypeConverter(typeof(BorderTypeConverter))]
	public class C1Border
	{
		#region ** constructor

		/// <summary>
		/// With no owner, PropertyChanged returns early, but the pens and brushes still exist so
		/// Draw can use them straight away.
		/// </summary>
		public C1Border()
		{
			_owner = null;
			CreatePens();
		}

		public C1Border(Control owner)
		{
			// CreatePens runs here, so an owner passed in is already laid out and refreshed once
			// while the border is being constructed.
			_owner = owner;
			CreatePens();
		}
		#endregion
		#region ** public's
		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		[DefaultValue(BorderStyleEnum.None),
		C1Description("C1Border.Style", "Gets or sets the border style.")]
		public BorderStyleEnum Style
		{
			get
			{
				return _style;
			}
			set
			{
				// A change goes through StylePropertyChanged, which can raise _width before the
				// pens are rebuilt; setting Ridge while the width is 1 leaves the width at 2.
				if (_style != value)
				{
					_style = value;
					StylePropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the border width in pixels.
		/// </summary>
		[DefaultValue(2),
		C1Description("C1Border.Width", "Gets or sets the border width in pixels.")]
		public int Width
		{
			get
			{
				return _width;
			}
			set
			{
				// The width is clamped by the current style, so Width = 0 under Inset becomes 1;
				// under None any value is kept, zero and negative included.
				if (_width != value)
				{
					_width = value;
					StylePropertyChanged();
				}
			}
		}
		/// <summary>
		/// Determines whether the border has a left edge.
		/// </summary>
		[DefaultValue(true),
		C1Description("C1Border.LeftEdge", "Determines whether the border has a left edge.")]
		public bool LeftEdge
		{
			get
			{
				return _leftEdge;
			}
			set
			{
				// Edge changes only re-layout the owner; the pens don't depend on edges, so they
				// are not rebuilt.
				if (_leftEdge != value)
				{
					_leftEdge = value;
					PropertyChanged();
				}
			}
		}
		/// <summary>
		/// Determines whether the border has a top edge.
		/// </summary>
		[DefaultValue(true),
		C1Description("C1Border.TopEdge", "Determines whether the border has a top edge.")]
		public bool TopEdge
		{
			get
			{
				return _topEdge;
			}
			set
			{
				if (_topEdge != value)
				{
					_topEdge = value;
					PropertyChanged();
				}
			}
		}
		/// <summary>
		/// Determines whether the border has a right edge.
		/// </summary>
		[DefaultValue(true),
		C1Description("C1Border.RightEdge", "Determines whether the border has a right edge.")]
		public bool RightEdge
		{
			get
			{
				return _rightEdge;
			}
			set
			{
				if (_rightEdge != value)
				{
					_rightEdge = value;
					PropertyChanged();
				}
			}
		}
		/// <summary>
		/// Determines whether the border has a bottom edge.
		/// </summary>
		[DefaultValue(true),
		C1Description("C1Border.BottomEdge", "Determines whether the border has a bottom edge.")]
		public bool BottomEdge
		{
			get
			{
				return _bottomEdge;
			}
			set
			{
				if (_bottomEdge != value)
				{
					_bottomEdge = value;
					PropertyChanged();
				}
			}
		}
		/// <summary> 
		/// Gets or sets the color of the border.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlLightLight"),
		C1Description("C1Border.LightColor", "Gets or sets the color of the border.")]
		public Color LightColor
		{
			get
			{
				// An empty stored color means "use the system color", so the getter substitutes
				// SystemColors.ControlLightLight.
				if (_colorLight == Color.Empty)
					return SystemColors.ControlLightLight;

				return _colorLight;
			}
			set
			{
				if (!_colorLight.Equals(value))
				{
					// Storing the system color as Empty keeps the field matching the default, so
					// IsEmpty stays true when the user picks the default color.
					if (value.IsEmpty || value.Equals(SystemColors.ControlLightLight))
						_colorLight = Color.Empty;
					else
						_colorLight = value;
					CreatePens();
				}
			}
		}
		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlDarkDark"),
		C1Description("C1Border.DarkColor", "Gets or sets the color of the border.")]
		public Color DarkColor
		{
			get
			{
				if (_colorDark == Color.Empty)
					return SystemColors.ControlDarkDark;

				return _colorDark;
			}
			set
			{
				if (_colorDark != value)
				{
					// Same handling as LightColor: the default dark system color is stored as
					// Empty.
					if (value.IsEmpty || value.Equals(SystemColors.ControlDarkDark))
						_colorDark = Color.Empty;
					else
						_colorDark = value;
					CreatePens();
				}
			}
		}
		#endregion
		#region ** public
		/// <summary> 
		/// Get inner bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Rectangle InnerBounds(Rectangle bounds)
		{
			// Each present edge takes _width off the rectangle; left and top edges also move its
			// origin. Example: (0,0,100,50) with width 2 and all edges gives (2,2,96,46); with
			// only the left edge it gives (2,0,98,50). The result can have a negative width or
			// height if the rectangle is thinner than the border.
			if (IsFrameOff())
				return bounds;
			int left = bounds.Left;
			int top = bounds.Top;
			int width = bounds.Width;
			int height = bounds.Height;
			if (_leftEdge)
			{
				width -= _width;
				left += _width;
			}
			if (_rightEdge)
			{
				width -= _width;
			}
			if (_topEdge)
			{
				height -= _width;
				top += _width;
			}
			if (_bottomEdge)
			{
				height -= _width;
			}
			return new Rectangle(left, top, width, height);
		}

		/// <summary> 
		/// Sets full border around toolbar or removes border.
		/// </summary>
		[C1Description("C1Border.FrameIt", "Sets full border around toolbar or removes border.")]
		public void FrameIt(bool framed)
		{
			// The fields are set directly, bypassing the edge setters. Framing with style None
			// switches to Ridge so the frame is visible; unframing keeps the current style.
			_leftEdge = _topEdge = _rightEdge = _bottomEdge = framed;
			if (framed && _style == BorderStyleEnum.None)
				_style = BorderStyleEnum.Ridge;
			StylePropertyChanged();
			if (_owner != null)
			{
				_owner.PerformLayout();
				_owner.Refresh();
			}
		}

		/// <summary> 
		/// Checks if border is full and visible.
		/// </summary>
		[C1Description("C1Border.IsFrameOn", "Checks if border is full and visible.")]
		public bool IsFrameOn()
		{
			// IsFrameOn and IsFrameOff are not opposites: a Ridge border with only a left edge
			// makes both return false.
			return (_leftEdge && _topEdge && _rightEdge && _bottomEdge
				&& _style != BorderStyleEnum.None);
		}

		/// <summary> 
		/// Checks if border is not visible.
		/// </summary>
		[C1Description("C1Border.IsFrameOff", "Checks if border is not visible.")]
		public bool IsFrameOff()
		{
			return (!_leftEdge && !_topEdge && !_rightEdge && !_bottomEdge)
				|| (_style == BorderStyleEnum.None);
		}
		#endregion
		#region ** internal
		/// <summary> 
		/// Add thickness to size.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Drawing.Size GetOuterSize(System.Drawing.Size size)
		{
			// Only the right and bottom edges are added. Example: 100x50 with width 2 and all
			// edges gives 102x52.
			if (IsFrameOff())
				return size;
			System.Drawing.Size thickness = size;
			if (_rightEdge)
				thickness.Width += _width;
			if (_bottomEdge)
				thickness.Height += _width;
			return thickness;
		}
		/// <summary>
		/// Puts the fields back to their initializer values, which are also the values IsEmpty
		/// checks for.
		/// </summary>
		internal void Reset()
		{
			_style = BorderStyleEnum.None;
			_width = 2;
			_leftEdge = _topEdge = _rightEdge = _bottomEdge = true;
			_colorLight = Color.Empty;
			_colorDark = Color.Empty;
			PropertyChanged();
		}
		internal bool IsEmpty()
		{
			return (_style == BorderStyleEnum.None && _width == 2
				&& _leftEdge && _topEdge && _rightEdge && _bottomEdge
				&& _colorLight.IsEmpty && _colorDark.IsEmpty);
		}
		#endregion
		#region ** property protected
		internal Control Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				// Rebuilding the pens makes the new owner invalidate, re-layout and refresh.
				_owner = value;
				CreatePens();
			}
		}
		#endregion
		#region ** protected's
		/// <summary> 
		///Render border.
		/// </summary>
		protected internal virtual void Draw(Rectangle r, Graphics g)
		{
			if (IsFrameOff())
				return;
			Point[] pts = null;
			// Groove and Ridge, and any style with width 1, are drawn as one-pixel polylines.
			// Every other case fills the edge bands as polygons.
			bool bigBorder = _style == BorderStyleEnum.Groove
				|| _style == BorderStyleEnum.Ridge || _width == 1;
			if (bigBorder)
			{
				pts = GetLeftHighlightSegment(r, bigBorder);
				if (pts != null)
				{
					if (_style == BorderStyleEnum.Groove
						|| _style == BorderStyleEnum.Inset || _style == BorderStyleEnum.Flat)
					{
						// Top-left outer line: dark for Groove, Inset and Flat; light for Outset
						// and Ridge.
						g.DrawLines(_pDark, pts);
					}
					else if (_style == BorderStyleEnum.Outset
						|| _style == BorderStyleEnum.Ridge)
					{
						g.DrawLines(_pLight, pts);
					}
				}

				// The inner lines are drawn only for Groove and Ridge, which reverse each other's
				// light and dark to look etched or raised.
				pts = GetLeftLowlightSegment(r, bigBorder);
				if (pts != null)
				{
					if (_style == BorderStyleEnum.Groove)
					{
						g.DrawLines(_pLight, pts);
					}
					else if (_style == BorderStyleEnum.Ridge)
					{
						g.DrawLines(_pDark, pts);
					}
				}
				pts = GetRightHighlightSegment(r, bigBorder);
				if (pts != null)
				{
					if (_style == BorderStyleEnum.Groove)
					{
						g.DrawLines(_pDark, pts);
					}
					else if (_style == BorderStyleEnum.Ridge)
					{
						g.DrawLines(_pLight, pts);
					}
				}

				pts = GetRightLowlightSegment(r, bigBorder);
				if (pts != null)
				{
					if (_style == BorderStyleEnum.Groove
						|| _style == BorderStyleEnum.Inset)
					{
						g.DrawLines(_pLight, pts);
					}
					else if (_style == BorderStyleEnum.Ridge
						|| _style == BorderStyleEnum.Outset || _style == BorderStyleEnum.Flat)
					{
						g.DrawLines(_pDark, pts);
					}
				}
			}
			else // thin border
			{
				// In polygon mode the outer outline and the inner outline are joined into one
				// closed band. Outset fills the top-left band light, Inset fills the bottom-right
				// band light, and all other bands are filled dark.
				Point[] pt1 = GetLeftHighlightSegment(r, bigBorder);
				if (pt1 != null)
				{
					// The lowlight helper tests the same edge conditions as the highlight helper,
					// so pt2 is non-null here.
					Point[] pt2 = GetLeftLowlightSegment(r, bigBorder);
					pts = new Point[pt1.Length + pt2.Length];
					for (int i = 0; i < pt1.Length; i++)
						pts[i] = pt1[i];
					for (int i = 0; i < pt2.Length; i++)
						pts[pt1.Length + i] = pt2[i];
					if (_style == BorderStyleEnum.Outset)
						g.FillPolygon(_bLight, pts);
					else
						g.FillPolygon(_bDark, pts);
				}
				pt1 = GetRightHighlightSegment(r, bigBorder);
				if (pt1 != null)
				{
					Point[] pt2 = GetRightLowlightSegment(r, bigBorder);
					pts = new Point[pt1.Length + pt2.Length];
					for (int i = 0; i < pt1.Length; i++)
						pts[i] = pt1[i];
					for (int i = 0; i < pt2.Length; i++)
						pts[pt1.Length + i] = pt2[i];
					if (_style == BorderStyleEnum.Inset)
						g.FillPolygon(_bLight, pts);
					else
						g.FillPolygon(_bDark, pts);
				}
			}
		}
		#endregion
		#region ** private's
		Point[] GetLeftHighlightSegment(Rectangle a, bool bigBorder)
		{
			Point[] pts = null;
			// Rectangle.Right and Bottom are one past the last pixel, so lines stop one pixel
			// short. Example: (0,0,100,50) with all edges gives (0,49),(0,0),(99,0); polygons use
			// adjust 0 and reach (0,50) and (100,0).
			int adjust = bigBorder ? 1 : 0;
			if (_leftEdge && _topEdge)
			{
				pts = new Point[3];
				pts[0].X = a.Left;
				pts[0].Y = a.Bottom - ((_bottomEdge) ? adjust : 0);
				pts[1].X = a.Left;
				pts[1].Y = a.Top;
				pts[2].X = a.Right - ((_rightEdge) ? adjust : 0);
				pts[2].Y = a.Top;
			}
			else if (_leftEdge)
			{
				pts = new Point[2];
				pts[0].X = a.Left;
				pts[0].Y = a.Bottom - ((_bottomEdge) ? adjust : 0);
				pts[1].X = a.Left;
				pts[1].Y = a.Top;
			}
			else if (_topEdge)
			{
				pts = new Point[2];
				pts[0].X = a.Left;
				pts[0].Y = a.Top;
				pts[1].X = a.Right - ((_rightEdge) ? adjust : 0);
				pts[1].Y = a.Top;
			}
			return pts;
		}
		Point[] GetLeftLowlightSegment(Rectangle a, bool bigBorder)
		{
			Point[] pts = null;
			// Lines sit on the band's last pixel (offset _width-1); polygons use the full width.
			// The points are stored right to left, so they continue the highlight outline. Example
			// with width 2 and a polygon on (0,0,100,50): (97,2),(2,2),(2,47).
			int width = _width;
			if (bigBorder) width--;
			int adjust = bigBorder ? _width : width;
			if (_leftEdge && _topEdge)
			{
				pts = new Point[3];
				pts[2].X = a.Left + width;
				pts[2].Y = a.Bottom - 1 - ((_bottomEdge) ? adjust : 0);
				pts[1].X = a.Left + width;
				pts[1].Y = a.Top + width;
				pts[0].X = a.Right - 1 - ((_rightEdge) ? adjust : 0);
				pts[0].Y = a.Top + width;
			}
			else if (_leftEdge)
			{
				pts = new Point[2];
				pts[1].X = a.Left + width;
				pts[1].Y = a.Bottom - 1 - ((_bottomEdge) ? adjust : 0);
				pts[0].X = a.Left + width;
				pts[0].Y = a.Top;
			}
			else if (_topEdge)
			{
				pts = new Point[2];
				pts[1].X = a.Left;
				pts[1].Y = a.Top + width;
				pts[0].X = a.Right - 1 - ((_rightEdge) ? adjust : 0);
				pts[0].Y = a.Top + width;
			}
			return pts;
		}
		Point[] GetRightHighlightSegment(Rectangle a, bool bigBorder)
		{
			Point[] pts = null;
			// Inner outline of the bottom and right band, always offset by _width whatever
			// bigBorder is. Example with width 2 on (0,0,100,50): (2,48),(98,48),(98,2).
			if (_bottomEdge && _rightEdge)
			{
				pts = new Point[3];
				pts[0].X = a.Left + ((_leftEdge) ? _width : 0);
				pts[0].Y = a.Bottom - _width;
				pts[1].X = a.Right - _width;
				pts[1].Y = a.Bottom - _width;
				pts[2].X = a.Right - _width;
				pts[2].Y = a.Top + ((_topEdge) ? _width : 0);
			}
			else if (_bottomEdge)
			{
				pts = new Point[2];
				pts[0].X = a.Left + ((_leftEdge) ? _width : 0);
				pts[0].Y = a.Bottom - _width;
				pts[1].X = a.Right - 1;
				pts[1].Y = a.Bottom - _width;
			}
			else if (_rightEdge)
			{
				pts = new Point[2];
				pts[0].X = a.Right - _width;
				pts[0].Y = a.Bottom - 1;
				pts[1].X = a.Right - _width;
				pts[1].Y = a.Top + ((_topEdge) ? _width : 0);
			}
			return pts;
		}
		Point[] GetRightLowlightSegment(Rectangle a, bool bigBorder)
		{
			Point[] pts = null;
			// Outer outline of the bottom and right band, in reverse order so it closes the
			// polygon. Example with polygons: (100,0),(100,50),(0,50); with lines:
			// (99,0),(99,49),(0,49).
			int adjust = bigBorder ? 1 : 0;
			if (_bottomEdge && _rightEdge)
			{
				pts = new Point[3];
				pts[2].X = a.Left;
				pts[2].Y = a.Bottom - adjust;
				pts[1].X = a.Right - adjust;
				pts[1].Y = a.Bottom - adjust;
				pts[0].X = a.Right - adjust;
				pts[0].Y = a.Top;
			}
			else if (_bottomEdge)
			{
				pts = new Point[2];
				pts[1].X = a.Left;
				pts[1].Y = a.Bottom - adjust;
				pts[0].X = a.Right - adjust;
				pts[0].Y = a.Bottom - adjust;
			}
			else if (_rightEdge)
			{
				pts = new Point[2];
				pts[1].X = a.Right - adjust;
				pts[1].Y = a.Bottom - adjust;
				pts[0].X = a.Right - adjust;
				pts[0].Y = a.Top;
			}
			return pts;
		}

		void CreatePens()
		{
			// The old pens and brushes are disposed before they are replaced. The first call, from
			// a constructor, finds them all null.
			if (_pLight != null)
				_pLight.Dispose();
			if (_pDark != null)
				_pDark.Dispose();
			if (_bLight != null)
				_bLight.Dispose();
			if (_bDark != null)
				_bDark.Dispose();
			_pLight = new Pen(LightColor);
			_pDark = new Pen(DarkColor);
			_bLight = new SolidBrush(LightColor);
			_bDark = new SolidBrush(DarkColor);
			PropertyChanged();
			if (_owner != null)
			{
				_owner.Invalidate();
			}
		}

		void StylePropertyChanged()
		{
			// Groove and Ridge need at least two pixels for their two lines; Inset, Outset and
			// Flat need at least one.
			if ((_style == BorderStyleEnum.Groove || _style == BorderStyleEnum.Ridge) && _width < 2)
				_width = 2;
			if ((_style == BorderStyleEnum.Inset || _style == BorderStyleEnum.Outset || _style == BorderStyleEnum.Flat) && _width < 1)
				_width = 1;
			CreatePens();
		}

		void PropertyChanged()
		{
			// Without an owner, changes are only stored. A C1ToolBar owner is also told that its
			// border changed.
			if (_owner == null)
				return;
			_owner.PerformLayout();
			_owner.Refresh();
			if (_owner is C1ToolBar)
				((C1ToolBar)_owner).RaiseBorderChanged();
		}
		#endregion
		#region ** fields
		// control that owns the border
		Control _owner;

		// border style and width
		BorderStyleEnum _style;
		/// <summary>
		/// These initial values match Reset and the properties' DefaultValue attributes.
		/// </summary>
		int _width = 2;

		// sides of the border
		bool _leftEdge = true;
		bool _topEdge = true;
		bool _rightEdge = true;
		bool _bottomEdge = true;

		// border colors
		private Color _colorLight = Color.Empty;
		private Color _colorDark = Color.Empty;

		// border pens and brushes
		Pen _pLight;		// pen used to draw light lines
		Pen _pDark;			// pen used to draw dark lines
		Brush _bLight;		// brush used to fill light areas
		Brush _bDark;		// brush used to fill dark areas
		#endregion
		#region ** BorderTypeConverter
		/// <summary>
		/// Provides a type converter to convert Border objects to and from other representations.
		/// </summary>
		public class BorderTypeConverter : ExpandableObjectConverter
		{
			#region ** methods
			protected string Text
			{
				get
				{
					// The display name comes from the localized string table.
					return Strings.C1BorderDisplayName;
				}
			}
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				// Converting to a string always gives the same display name, whatever the border's
				// settings; other target types go to the expandable base converter.
				if (type == typeof(System.String))
				{
					return Text;
				}
				return base.ConvertTo(context, culture, value, type);
			}
			#endregion
		}
		#endregion
	}
}
