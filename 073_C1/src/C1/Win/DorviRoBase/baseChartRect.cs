using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Util.Styles;
using System.Xml.Serialization;

namespace C1.Win.DorviRoBase
{

	/// <exclude/>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class baseChartRect : iChartRect
	{
		/// <summary>
		/// While set, NotifyChanges and OnRectChanged do nothing, so no auto-positioning,
		/// RectChanged event or owner invalidation happens.
		/// </summary>
		protected internal bool m_ignoreChanges = false;


		// Members

		protected internal bool m_visible;	// whether object is displayed on the chart
		protected internal baseChartStyle m_ChartStyle;	// chart style for formatting a baseChartRect object 
		protected internal iChartRect m_owner;	// object that contains this element
		protected internal CompassEnum m_compass;	// side of the containing rect the element is attached to
		internal int RegionCode;	// region code reported when a point hits the element
		protected internal string m_text = "";		// main text of baseChartRect
        // For upper level objects - store boundaries
		protected internal Point m_location = new Point(-1, -1);	// 2nd corner of the containing rect
		/// <summary>
		/// Values below zero mean "not set": GetContentPosition then computes that coordinate from
		/// the compass and the containing rect.
		/// </summary>
		protected internal Point m_locationDefault = new Point(-1, -1);	// 2nd corner of the containing rect
		protected internal Size m_size = new Size(-1, -1); // the size of the rectangle
		/// <summary>
		/// A negative width or height here makes GetContentSize measure that dimension from the
		/// style and text.
		/// </summary>
		protected internal Size m_sizeDefault = new Size(-1, -1); // the size of the rectangle
		// Margins
		protected internal int m_rectMargin = 25;	// minimal margin of the inner rectangle from containing rect, pixels, is overriden by auto-margins if set
		/// <summary>
		/// Applied to the smaller of the owner's width and height, then integer-divided by 100.
		/// </summary>
		protected internal int m_rectMarginPercent = 5;	// minimal margin of the inner rectangle from containing rect in percents (0-100)
		protected internal bool m_sizeWithBorders = true;	// whether the SizeDefault includes the borders

		internal Margin MarginInsets = new Margin(); // object to represent margin (top, right, etc. margins)

		internal string TooltipValue = "";	// tooltip text of the element
		internal int m_zOrder;	// drawing order the chart gives its header and footer
		internal int m_hAlign;	// horizontal alignment code the legend starts with

		// right edge of the chart control that holds this element (no limit while it has none)
		internal int ChartRight
		{
			get
			{
				iChartRect cr = m_owner;
				while (cr is baseChartRect)
					cr = ((baseChartRect)cr).m_owner;
				baseChart chart = cr as baseChart;
				return chart != null ? chart.ClientSize.Width : int.MaxValue;
			}
		}

		[DefaultValue("")]
		public string TooltipText
		{
			get
			{
				return TooltipValue;
			}
			set
			{
				TooltipValue = value;
			}
		}

		/// <summary>
		/// Copies only text, defaults, visibility, compass, margins and tooltip; the style, owner
		/// and current location and size stay as they are.
		/// </summary>
		internal void CopyFrom(baseChartRect source)
		{
			if (source == null)
				return;

			m_text = source.Text;
			m_locationDefault = source.m_locationDefault;
			m_sizeDefault = source.m_sizeDefault;
			m_visible = source.m_visible;
			m_compass = source.m_compass;
			MarginInsets.CopyFrom(source.MarginInsets);
			TooltipValue = source.TooltipValue;
		}

		/// <summary>
		/// constructor
		/// </summary>
		internal baseChartRect()
		{
			MarginInsets.SetOwner(this);
		}

		/// <summary>
		/// constructor
		/// </summary>
		internal baseChartRect(iChartRect owner)
		{
			MarginInsets.SetOwner(this);

			m_owner = owner;
		}

		internal void SetOwner(iChartRect owner)
		{
			m_owner = owner;
		}

		internal int CombineValues(int value1, int value2)
		{
			return ChartDrawing.c(value1, value2);
		}

		internal int ToPixel(int value)
		{
			return ChartDrawing.adjustHeight(value);
		}

		internal int ToInt(float value)
		{
			return ChartDrawing.c(value);
		}

		internal int ToInt(double value)
		{
			return ChartDrawing.c(value);
		}

		internal RectangleF ToRectangleF(Rectangle r)
		{
			return new RectangleF(r.X, r.Y, r.Width, r.Height);
		}

		internal PointF ToPointF(Point p)
		{
			return new PointF(p.X, p.Y);
		}

		#region Contructors and initialization
		/// <summary>
		/// Initializes a new instance of the baseChartRect class.
		/// </summary>
		public baseChartRect(baseChartStyle c1Style, iChartRect owner)
		{
			//010428: forced owner to be last arg to avoid heisenbugs when contructor non-deterministically called other constructors and triggered owner.Invalidate() while owner was still null
			m_owner = owner;

			// Set chart style
			m_ChartStyle = c1Style;
			if (m_ChartStyle != null)
				m_ChartStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);

			MarginInsets.SetOwner(this);
		}

		/// <summary>
		/// Unhooks the old style's StyleChanged before hooking the new one, so a replaced style no
		/// longer triggers NotifyChanges. c1Style must not be null, because the handler is attached
		/// without a check.
		/// </summary>
		internal virtual void setStyle(baseChartStyle c1Style)
		{
			if (m_ChartStyle != null)
			{
				m_ChartStyle.StyleChanged -= new baseChartStyleEventHandler(this.OnStyleChanged);
				m_ChartStyle = null;
			}
			m_ChartStyle = c1Style;
			m_ChartStyle.StyleChanged += new baseChartStyleEventHandler(this.OnStyleChanged);
		}

		internal virtual void replaceContext(baseChartStyle styleInNewContext)
		{
			// replace context also needs to transfer values since the two objects may be sitting in different style contexts (e.g. client contexts)
			m_ChartStyle.RebindStyle( styleInNewContext.utilStyle() );
		}
		#endregion

		#region Events
		public event baseChartRectEventHandler RectChanged;	// event

		/// <summary>
		/// Fires the <see cref="RectChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="baseChartRectEventArgs"/> that contains the event data.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
		public virtual void OnRectChanged(baseChartRectEventArgs e)
		{
			// The RectChanged event fires before the owner is marked dirty and invalidated, so
			// handlers see the change before the repaint is queued.
			if (!m_ignoreChanges)
			{
				if (RectChanged != null)
					RectChanged(this, e);

				if (m_owner!= null)
				{
					// added check: in debugging mode, having control invalidate itself would cause spurious rendering exceptions since WM_PAINT loops interfered within other cycles
					//040520: added workaround for VS bug - baseChart_Resize() never fires when container hosts tabs, and chart is removed from tab if it's the only control in it
					baseChart c = (baseChart)(m_owner as baseChart);
					if (c != null) c.Dirty = true;
					m_owner.Invalidate();
				}
			}
		}
		
		[Browsable(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// AutoPosition runs before OnRectChanged, so listeners get the already repositioned
			// rectangle.
			if(!m_ignoreChanges)
			{
				AutoPosition();

				baseChartRectEventArgs e = new baseChartRectEventArgs(this);
				OnRectChanged(e);
			}
		}
		#endregion

		/// <summary>
		/// returns region code assigned to 
		/// </summary>
		internal virtual int getRegionCode(int XCoord, int YCoord)
		{
			// Zero means no hit, so hidden elements and points outside the rectangle both report
			// zero.
			int nRegionCode = 0;
			if (m_visible)
			{
				if (_rect.Contains(XCoord, YCoord))
					nRegionCode = RegionCode;
			}
			return nRegionCode;
		}
		#region internal properties

		internal int _left
		{
			get
			{
				return m_location.X;
			}
			// Moves the left edge while the right edge stays fixed. Example: X=10, Width=50,
			// setting 20 gives X=20, Width=40.
			set
			{
				int width = value - m_location.X;
				m_location.X += width;
				m_size.Width -= width;
			}
		}

		internal int _right
		{
			get
			{
				return m_location.X + m_size.Width;
			}
			// Only the width changes; the left edge stays where it is.
			set
			{
				int width = value - (m_location.X + m_size.Width);
				m_size.Width += width;
			}
		}

		internal int _top
		{
			get
			{
				return m_location.Y;
			}
			// Moves the top edge while the bottom edge stays fixed, in the same way as _left.
			set
			{
				int height = value - m_location.Y;
				m_location.Y += height;
				m_size.Height -= height;
			}
		}

		internal int _bottom
		{
			get
			{
				return m_location.Y + m_size.Height;
			}
			set
			{
				int height = value - (m_location.Y + m_size.Height);
				m_size.Height += height;
			}
		}

		internal int _x
		{
			get
			{
				return m_location.X;
			}
			set
			{
				m_location.X = value;
			}
		}

		internal int _y
		{
			get
			{
				return m_location.Y;
			}
			set
			{
				m_location.Y = value;
			}
		}

		internal int _width
		{
			get
			{
				return m_size.Width;
			}
			set
			{
				m_size.Width = value;
			}
		}

		internal int _height
		{
			get
			{
				return m_size.Height;
			}
			set
			{
				m_size.Height = value;
			}
		}

		internal int _centerX
		{
			get
			{
				// The half width is rounded down by the shift; width 5 gives an offset of 2.
				return m_location.X + (m_size.Width >> 1);
			}
		}

		internal int _centerY
		{
			get
			{
				return m_location.Y + (m_size.Height >> 1);
			}
		}

		internal Rectangle _rect
		{
			get
			{
				return new Rectangle(m_location, m_size);
			}
		}

		internal Rectangle _innerRect
		{
			get
			{
				return m_ChartStyle.GetInnermostRect(_rect);
			}
		}

		/// <summary>
		/// Example: at the default 5 percent, an owner of 400x300 gives 5*300/100 = 15, and an
		/// owner of 1000x800 gives 40, which is then capped at m_rectMargin (25).
		/// </summary>
		internal virtual int _calculateRectMargin(int width, int height)
		{
			int imgtxtmargin = m_rectMarginPercent;
			if (width > height)
				imgtxtmargin *= height;
			else
				imgtxtmargin *= width;
			imgtxtmargin /= 100;
			if (imgtxtmargin > m_rectMargin) imgtxtmargin = m_rectMargin;
			return imgtxtmargin;
		}
		#endregion

		#region methods to operate element position and size
		[Browsable(false), XmlAttribute, EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public CompassEnum Compass
		{
			get
			{
				return m_compass;
			}
			set
			{
				m_compass = value;
				NotifyChanges();
			}
		}


		/// <summary>
		/// Walks up the m_owner chain to the baseChart. An owner that is neither a baseChartRect
		/// nor a baseChart leaves cr unchanged, so the loop never ends.
		/// </summary>
		void AutoPosition()
		{
			// get the baseChart object; cannot use interface because baseChart is defined after this call causing
			// a definition loop in the compiler
			iChartRect cr = m_owner;
			while (cr != null && !(cr is baseChart))
			{
				baseChartRect ccr = cr as baseChartRect;
				if (ccr != null)
					cr = ccr.m_owner;
			}

			if (cr != null)
			{
				baseChart owner = (baseChart)cr;
				// Repositions only for non-web charts whose control is sited. Any
				// exception is swallowed, and the Graphics object is always disposed.
				if (!owner.m_isWeb && owner.Site != null) 
					// perform method ONLY in DESIGNER mode (return without doing anything)
				{
					// force the other properties to auto-position
					Graphics g = null;

					try
					{
						g = owner.CreateGraphics();

						if (g != null)
						{
							this.AutoPosition(g, new Rectangle(owner.Location, owner.Size));
						}
					}
					catch
					{
					}
					finally
					{
						if (g != null)
						{
							g.Dispose();
						}
					}
				}
			}
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedDescription("Gets or sets the location of the element in chart control client coordinates.")]
		public Point Location
		{
			get
			{
				return m_location;
			}
			set
			{
				// Only a changed coordinate becomes the new default. Setting the current location
				// stores nothing, and m_location itself is only written by AutoPosition.
				if (value.X != m_location.X)
					m_locationDefault.X = value.X;
				if (value.Y != m_location.Y)
					m_locationDefault.Y = value.Y;
				NotifyChanges();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedDescription("Gets or sets the size of the element in chart control client coordinates.")]
		public Size Size
		{
			get
			{
				return m_size;
			}
			set
			{
				// Same rule as Location: only a differing dimension is copied into SizeDefault.
				if (value.Width != m_size.Width)
					m_sizeDefault.Width = value.Width;
				if (value.Height != m_size.Height)
					m_sizeDefault.Height = value.Height;
				NotifyChanges();
			}
		}

		[DefaultValue(typeof(Point), "-1,-1"), LocalizedDescription("Gets or sets the default location of the element in chart control client coordinates."), XmlAttribute]
		public Point LocationDefault
		{
			get
			{
				return m_locationDefault;
			}
			set
			{
				m_locationDefault = value;
				NotifyChanges();
			}
		}

		[DefaultValue(typeof(Size), "-1,-1"), LocalizedDescription("Gets or sets the default size of the element."), XmlAttribute]
		public Size SizeDefault
		{
			get
			{
				return m_sizeDefault;
			}
			set
			{
				m_sizeDefault = value;
				NotifyChanges();
			}
		}

		[DefaultValue(""), LocalizedDescription("Gets or sets the element text."), XmlAttribute]
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				if (m_text != value)
				{
					m_text = value;
					NotifyChanges();
				}
			}
		}

		public baseChartStyle Style
		{
			get
			{
				return m_ChartStyle;
			}
		}

		[DefaultValue(false), LocalizedDescription("Gets or sets the element visibility."), XmlAttribute]
		public bool Visible
		{
			get
			{
				// An element without a style always reports false, whatever m_visible holds.
				return m_visible && m_ChartStyle != null;
			}
			set
			{
				if (m_visible != value)
				{
					m_visible = value;
					NotifyChanges();
				}
			}
		}

		internal Margin Margins
		{
			get
			{
				return MarginInsets;
			}
			set
			{
				MarginInsets = value;
				NotifyChanges();
			}
		}


		/// <summary>
		/// Retrieves the compass position for the text given the current style of the object
		/// </summary>
		protected virtual CompassEnum GetTextCompass()
		{
			CompassEnum retval = CompassEnum.North;

			// estimate the compass value
			AlignHorzEnum ha = m_ChartStyle.HorizontalAlignment;
			AlignVertEnum va = m_ChartStyle.VerticalAlignment;
			RotationEnum rt = m_ChartStyle.Rotation;

			// General alignment is resolved from the text before it is mapped to a side.
			if (ha == AlignHorzEnum.General)
				ha = m_ChartStyle.GetGeneralAlignment(Text);

			// Rotated text at a corner attaches to the west or east side instead of north or
			// south.
			bool isVertText = rt == RotationEnum.Rotate90 || rt == RotationEnum.Rotate270;

			switch (ha)
			{
				case AlignHorzEnum.Near	:	// alignment left

					switch (va)
					{
						case AlignVertEnum.Top:// alignment left-top
							if (isVertText)
								retval = CompassEnum.West;
							else
								retval = CompassEnum.North;
							break;
						case AlignVertEnum.Center:// alignment left-center
							retval = CompassEnum.West;
							break;
						case AlignVertEnum.Bottom:// alignment left-bottom
							if (isVertText)
								retval = CompassEnum.West;
							else
								retval = CompassEnum.South;
							break;
					}
					break;

				case AlignHorzEnum.Center	:	// alignment center

					switch (va)
					{
						case AlignVertEnum.Top:// alignment center-top
							retval = CompassEnum.North;
							break;
						case AlignVertEnum.Center:// alignment center-center, no sense!
							// center-center means the text is centered all the time, hence no position occurs
							throw new Exception(LocalizationManager.GetString("Cannot return CompassEnum value for Center-Center"));
						case AlignVertEnum.Bottom:// alignment center-bottom
							retval = CompassEnum.South;
							break;
					}
					break;

				case AlignHorzEnum.Far		:	// alignment right

					switch (va)
					{
						case AlignVertEnum.Top:// alignment right-top
							if (isVertText)
								retval = CompassEnum.East;
							else
								retval = CompassEnum.North;
							break;
						case AlignVertEnum.Center:// alignment right-center
							retval = CompassEnum.East;
							break;
						case AlignVertEnum.Bottom:// alignment right-bottom
							if (isVertText)
								retval = CompassEnum.East;
							else
								retval = CompassEnum.South;
							break;
					}
					break;
			}
			return retval;
		}

		#endregion

		#region chart style event handlers
		protected virtual void OnStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			// this event can inform us of other style changes, but we just need to OnRectChanged
			NotifyChanges();
		}
		#endregion

		#region size, layout and drawing methods
		protected virtual Size GetContentSize(Graphics g, Size sz)
		{
			return GetContentSize(g, sz, Text);
		}

		protected virtual Size GetContentSize(Graphics g, Size rsz, string txt)
		{
			Size retval = SizeDefault;
			// A positive SizeDefault is returned unchanged; otherwise the available size, minus
			// the owner-based margin, is passed to the style for measuring.
			if (retval.Width <= 0 || retval.Height <= 0)
			{
				int imgtxtmargin = _calculateRectMargin(m_owner.Size.Width, m_owner.Size.Height);

				if (retval.Height <= 0)
					retval.Height = rsz.Height - imgtxtmargin;
				if (retval.Width <= 0)
					retval.Width = rsz.Width - imgtxtmargin;
				// m_sizeWithBorders chooses whether the measured size includes the style's
				// borders.
				if (m_sizeWithBorders)
					retval = m_ChartStyle.GetSize(g, retval, txt, m_ChartStyle.Image);
				else
					retval = m_ChartStyle.GetContentSize(g, retval, txt, m_ChartStyle.Image);
			}
			return retval;
		}

		protected virtual int GetContentWidth(Graphics g, int height)
		{
			return GetContentWidth(g, height, Text);
		}

		protected virtual int GetContentWidth(Graphics g, int height, string txt)
		{
			Size rsz = new Size(0, height);
			rsz = GetContentSize(g, rsz, txt);
			return rsz.Width;
		}

		protected virtual int GetContentHeight(Graphics g, int width)
		{
			return GetContentHeight(g, width, Text);
		}

		protected virtual int GetContentHeight(Graphics g, int width, string txt)
		{
			Size rsz = new Size(width, 0);
			rsz = GetContentSize(g, rsz, txt);
			return rsz.Height;
		}

		protected virtual Rectangle GetContentPosition(Graphics g, Rectangle r)
		{
			int l, t, w, h;
			l = SizeDefault.Width;
			t = SizeDefault.Height;
			int xPos = LocationDefault.X;
			int yPos = LocationDefault.Y;

			// order of operation:
			// 1. Determine Width, Height
			// 2. Determine X, Y
			// 3. Determine position of set directions (auto-fit if doesn't fit rect)

			if (l < 0 || t < 0)
			{
				Size sz = GetContentSize(g, r.Size);
				if (l < 0)
					l = sz.Width;
				if (t < 0)
					t = sz.Height;
			}

			int delta = _calculateRectMargin(m_owner.Size.Width, m_owner.Size.Height);

			if (xPos < 0 || yPos < 0)	// don't have location; probably caused by the Width or Height being set by the user
			{
				// North and South: the element is centered horizontally and placed delta pixels
				// from the top or bottom edge. If South would go above r.Top, it is pinned to
				// r.Top and its height is clamped to the rect.
				if (m_compass == CompassEnum.North || m_compass == CompassEnum.South)
				{
					// calculate X and Y
					if (xPos < 0)
					{
						if (l > r.Width)
							xPos = r.Left;
						else
							xPos = r.Left + ToPixel(r.Width - l);
					}
                    if (yPos < 0)
					{
						yPos = delta;
						if (m_compass == CompassEnum.South)
						{
							yPos = r.Bottom - yPos - t;
							if (yPos < r.Top)
							{
								yPos = r.Top;
								if (t > r.Height) t = r.Height;
							}
						}
						else yPos += r.Top;
					}
				}
				else
				{
					// West and East: an element wider than r starts at r.Left; otherwise it is
					// placed delta pixels from the left or right edge.
					if (xPos < 0)
					{
						if (l > r.Width)
							xPos = r.Left;
						else
						{
							xPos = delta;
							if (m_compass == CompassEnum.East)
							{
								xPos = r.Right - xPos - l;
								if (xPos < r.Left)
								{
									xPos = r.Left;
									if (l > r.Width) l = r.Width;
								}
							}
							else xPos += r.Left;
						}
					}
					if (yPos < 0)
					{
						// Vertically centered within r, and never placed above r.Top.
						yPos = ToPixel(r.Top + r.Bottom - t);
						if (yPos < r.Top) yPos = r.Top;
					}
				}
			}

			Rectangle retval = new Rectangle(xPos, yPos, l, t);
			return retval;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
		public virtual void AutoPosition(Graphics g, Rectangle r)
		{
			/* Steps:
			 * 1. Determine size of the rectangle, i.e. width and height. This is done by either
			 *    using the existing defaults, or calculating from style constraints
			 * 2. Determine location (x,y of upper-left corner) of the rectangle. This is done by
			 *    either using the existing defaults, or calculating from style constraints
			 * 3. Update location and sizes accordingly
			 */

			/* 1. For overlay layouts, this method determines a positioning and adjusts it with respect to the overlaid container */
			r = GetContentPosition(g, r);
			// Overwrites the live location and size; the defaults stay untouched, so a later pass
			// can compute them again.
			m_location.X = r.X;
			m_location.Y = r.Y;
			m_size.Width = r.Width;
			m_size.Height = r.Height;
		}

		public virtual void Invalidate(Rectangle r)
		{	// overrides master method 
			if (m_owner != null)
			{
				baseChart c = (baseChart)(m_owner as baseChart);
				if (c != null) c.Dirty = true;

				m_owner.Invalidate(r);
			}
		}

		public virtual void Invalidate() // overrides master method 
		{
			Rectangle r = new Rectangle(m_location, m_size);
			Invalidate(r);
		}

		internal virtual void ApplyMargins(ref Rectangle r, int rectMargin)
		{
			int hm = rectMargin;
			int vm = rectMargin;
			// A margin larger than half of the rect would invert it, so it is reduced using
			// ToPixel of that dimension.
			if (r.Width < 2 * hm) 
				hm = ToPixel(r.Width);
			if (r.Height < 2 * vm)
				vm = ToPixel(r.Height);
			Margin m = new Margin(vm, hm, vm, hm);
			// Explicit MarginInsets override the computed uniform margin.
			m.MergeFrom(MarginInsets); //set explicit margin overrides if any
			r.X += m.Left;
			// The -1 widens the result by one pixel, compared with subtracting both margins.
			r.Width -= m.Left + m.Right - 1;
			r.Y += m.Top;
			r.Height -= (m.Top + m.Bottom - 1);
		}

		protected virtual void ApplyMargins(ref Rectangle r)
		{
			ApplyMargins(ref r, _calculateRectMargin(_width, _height));
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
		public virtual void AdjustContainingRect(ref Rectangle cr, Point location, Size size)
		{
			int xdiff = 0;
			// Shrinks cr so it no longer covers this element: North and West move the near edge
			// past the element, while South and East cut the far edge at the element's location.
			switch (m_compass)
			{
				case CompassEnum.North:
					// if overlay then any previous rects (must already be adjusted) are underneath and cr is adjusted below
					xdiff = location.Y + size.Height - cr.Y;
					cr.Y += xdiff;
					cr.Height -= xdiff;
					break;
				case CompassEnum.South:
					// A zero height means the element takes no space, so cr is left unchanged.
					if (size.Height > 0) cr.Height = location.Y - cr.Y;
					break;
				case CompassEnum.West:
					xdiff = location.X + size.Width - cr.X;
					cr.X += xdiff;
					cr.Width -= xdiff;
					break;
				case CompassEnum.East:
					if (size.Width > 0) cr.Width = location.X - cr.X;
					break;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
		public virtual void AdjustContainingRect(ref Rectangle cr)
		{
			AdjustContainingRect(ref cr, m_location, m_size);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
		public virtual void Draw(Graphics g, Rectangle r)
		{
			if (m_visible && m_ChartStyle != null)
			{
				Rectangle reg = new Rectangle(m_location, m_size);
				// Do not call style.Draw if rectangles don't intersect;
				// filtering performance critical calls generally saves lots of work
				if (reg.IntersectsWith(r))
					m_ChartStyle.Draw(g, reg, m_text, m_ChartStyle.Image);
			}
		}

		internal void DrawContentArea(Graphics g, Rectangle r)
		{
			if (m_visible && m_ChartStyle != null)
			{
				Rectangle reg = new Rectangle(m_location, m_size);
				// Do not call style.Draw if rectangles don't intersect;
				// filtering performance critical calls generally saves lots of work
				if (reg.IntersectsWith(r))
					m_ChartStyle.DrawContent(g, reg, m_text, m_ChartStyle.Image);
			}
		}
		#endregion
	}
}
