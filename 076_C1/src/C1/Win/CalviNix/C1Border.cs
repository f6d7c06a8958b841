using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.Util.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a border drawn around a control.
	/// </summary>
	[TypeConverter(typeof(C1Border.BorderTypeConverter))]
	public class C1Border
	{
		private BorderStyleEnum	borderStyle = BorderStyleEnum.None;
		private int width = 2;
		private bool leftEdge = true;
		private bool topEdge = true;
		private bool rightEdge = true;
		private bool bottomEdge = true;
		private Control owner = null;

		private Color lightColor = Color.Empty;
		private Color darkColor = Color.Empty;

		private Pen lightPen = null;
		private Pen darkPen = null;
		private Brush lightBrush = null;
		private Brush darkBrush = null;
		
		#region class BorderTypeConverter

		/// <summary>
		/// Provides a type converter to convert <see cref="C1Border"/> objects 
		/// to and from other representations.
		/// </summary>
		public class BorderTypeConverter : ExpandableObjectConverter
		{
			/// <summary>
			/// Text shown instead of string representation in design-time mode
			/// </summary>
			protected string Text
			{
				get
				{
					// The designer shows this localized label instead of a value string. The
					// properties stay editable through the expandable entry.
					return UiStrings.BorderStyleTypeLabel;
				}
			}

			/// <summary>
			/// Gets a value indicating whether this converter can provide a list of properties. 
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
			/// <returns>This method always returns true.</returns>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Gets a value specifying a string describing the border (instead actual value).
			/// </summary>
			/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
			/// <param name="culture">An optional CultureInfo object used to control that action of a converter.</param>
			/// <param name="value">The Object that should be converted, or a null reference (Nothing in Visual Basic).</param>
			/// <param name="type">The Type to which the conversion should be performed.</param>
			/// <returns>A string object describing the border.</returns>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
				object value, Type type)
			{
				// Only conversion to string is replaced. Other target types go to the base
				// converter.
				if (type == typeof(string))
				{
					return Text;
				}

				// pass it further
				return base.ConvertTo(context, culture, value, type);
			}
		}

		#endregion // BorderTypeConverter

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Border"/> class.
		/// </summary>
		public C1Border()
		{
			// initialize border object
			this.owner = null;
			// The pens are created now so that Draw never meets null pens.
			ReCreatePens();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Border"/> class.
		/// </summary>
		/// <param name="c">Owner Control.</param>
		public C1Border(Control c)
		{
			// initialize border object
			this.owner = c;
			ReCreatePens();
		}

		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		[DefaultValue(BorderStyleEnum.None)]
		[C1Description("C1Border.Style", "Gets or sets the border style.")]
		public BorderStyleEnum Style
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				if (this.borderStyle != value)
				{
					this.borderStyle = value;
					ValidateBorderStyle();
				}
			}
		}

		/// <summary>
		/// Gets or sets the border width.
		/// </summary>
		[DefaultValue(2)]
		[C1Description("C1Border.Width", "Gets or sets the border width in pixels.")]
		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				if (this.width != value)
				{
					this.width = value;
					ValidateBorderStyle();
				}
			}
		}

		/// <summary>
		/// Determines whether the border has a left edge.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1Border.LeftEdge", "Determines whether the border has a left edge.")]
		public bool LeftEdge
		{
			get
			{
				return this.leftEdge;
			}
			set
			{
				if (this.leftEdge != value)
				{
					this.leftEdge = value;
					ValidateBorderStyle(true);
				}
			}
		}

		/// <summary>
		/// Determines whether the border has a top edge.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1Border.TopEdge", "Determines whether the border has a top edge.")]
		public bool TopEdge
		{
			get
			{
				return this.topEdge;
			}
			set
			{
				if (this.topEdge != value)
				{
					this.topEdge = value;
					ValidateBorderStyle(true);
				}
			}
		}

		/// <summary>
		/// Determines whether the border has a right edge.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1Border.RightEdge", "Determines whether the border has a right edge.")]
		public bool RightEdge
		{
			get
			{
				return this.rightEdge;
			}
			set
			{
				if (this.rightEdge != value)
				{
					this.rightEdge = value;
					ValidateBorderStyle(true);
				}
			}
		}

		/// <summary>
		/// Determines whether the border has a bottom edge.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1Border.BottomEdge", "Determines whether the border has a bottom edge.")]
		public bool BottomEdge
		{
			get
			{
				return this.bottomEdge;
			}
			set
			{
				if (this.bottomEdge != value)
				{
					this.bottomEdge = value;
					ValidateBorderStyle(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlLightLight")]
		[C1Description("C1Border.LightColor", "Gets or sets the color of the border.")]
		public Color LightColor
		{
			get
			{
				if (this.lightColor == Color.Empty)
				{
					return SystemColors.ControlLightLight;
				}

				return this.lightColor;
			}
			set
			{
				if (this.lightColor.Equals(value) == false)
				{
					// The system colour is stored as Empty so that the getter keeps following the
					// current system colour and IsDefault still reports the default.
					if (value.IsEmpty || value.Equals(SystemColors.ControlLightLight))
					{
						this.lightColor = Color.Empty;
					}
					else
					{
						this.lightColor = value;
					}

					ReCreatePens();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		[DefaultValue(typeof(Color), "ControlDarkDark")]
		[C1Description("C1Border.DarkColor", "Gets or sets the color of the border.")]
		public Color DarkColor
		{
			get
			{
				if (this.darkColor == Color.Empty)
				{
					return SystemColors.ControlDarkDark;
				}

				return this.darkColor;
			}
			set
			{
				if (this.darkColor != value)
				{
					// As in LightColor, the system colour is kept as Empty so the getter tracks it
					// and IsDefault stays true.
					if (value.IsEmpty || value.Equals(SystemColors.ControlDarkDark))
					{
						this.darkColor = Color.Empty;
					}
					else
					{
						this.darkColor = value;
					}

					ReCreatePens();
				}
			}
		}

		/// <summary>
		/// Retrieves calculated region.
		/// </summary>
		/// <param name="bounds">Bounds to which the border will be applied.</param>
		/// <returns>Region calculated according to the border parameter.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public Rectangle InnerBounds(Rectangle bounds)
		{
			// A border with no edges or with style None takes no room, so the bounds come back
			// unchanged.
			if (IsFrameOff())
				return bounds;		// nothing to do

			int		left	= bounds.Left;
			int		top		= bounds.Top;
			int		width	= bounds.Width;
			int		height	= bounds.Height;

			// Each enabled edge takes Width pixels off its side, and left and top also move the
			// origin. For example, bounds (0,0,100,30) with Width 2 and all four edges give
			// (2,2,96,26).
			if (this.leftEdge)
			{
				width -= this.width;
				left += this.width;
			}
			if (this.rightEdge)
			{
				width -=  this.width;
			}
			if (this.topEdge)
			{
				height -=  this.width;
				top += this.width;
			}
			if (this.bottomEdge)
			{
				height -=  this.width;
			}

			return new System.Drawing.Rectangle(left, top, width, height); 
		}

		/// <summary>
		/// Adds additional size to the client size if borders are wider then 1 px.
		/// </summary>
		/// <param name="clientsize">Original control client size.</param>
		/// <returns>Adjusted size.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public Size OffsetSize(Size clientsize)
		{
			// Only the right and bottom edges add size here. Left and top are not counted in this
			// adjustment. For example, a client size of 100x30 with Width 2 and all edges becomes
			// 102x32.
			if (IsFrameOff())
				return clientsize;		// nothing to do

			Size		rv = clientsize;

			if (this.rightEdge)
				rv.Width += this.width;

			if (this.bottomEdge)
				rv.Height += this.width;

			return rv;
		}

		/// <summary>
		/// A method to quick hadle frame.
		/// </summary>
		[C1Description("C1Border.FrameIt", "Sets full border around toolbar or removes border.")]
		public void FrameIt(bool framed)
		{
			// The fields are set directly, so the property setters do not trigger one relayout for
			// each edge.
			this.leftEdge = framed;
			this.topEdge = framed;
			this.rightEdge = framed;
			this.bottomEdge = framed;

			// Framing with no style would still show nothing, so Ridge is chosen as a visible
			// style.
			if (framed && this.borderStyle == BorderStyleEnum.None)
			{
				this.borderStyle = BorderStyleEnum.Ridge;
			}

			ValidateBorderStyle();
	
			// The owner must be laid out again because InnerBounds changes with the edges.
			if (this.owner != null)
			{
				this.owner.PerformLayout();
				this.owner.Refresh();
			}
		}

		/// <summary>
		/// A method to check if border is set to visible.
		/// </summary>
		/// <returns>True if border is set to visible.</returns>
		[C1Description("C1Border.IsFrameOn", "Checks if border is full and visible.")]
		public bool IsFrameOn()
		{
			// Full frame means all four edges and a visible style. A partial border makes both
			// IsFrameOn and IsFrameOff false.
			bool		rv = (this.leftEdge && this.topEdge && this.rightEdge && this.bottomEdge);

			return (rv && this.borderStyle != BorderStyleEnum.None);
		}

		/// <summary>
		/// A method to check if border is set to not visible.
		/// </summary>
		/// <returns>True if border is set to not visible.</returns>
		[C1Description("C1Border.IsFrameOff", "Checks if border is not visible.")]
		public bool IsFrameOff()
		{
			// Nothing is drawn or reserved when no edge is set or the style is None.
			bool		rv = !(this.leftEdge || this.topEdge || this.rightEdge || this.bottomEdge);

			return (rv || this.borderStyle == BorderStyleEnum.None);
		}

		internal void ResetToDefaults()
		{
			// set all attributes
			this.borderStyle = BorderStyleEnum.None;
			this.width = 2;
			this.leftEdge = true;
			this.topEdge = true;
			this.rightEdge = true;
			this.bottomEdge = true;
			this.lightColor = Color.Empty;
			this.darkColor = Color.Empty;

			// Raised here only to relayout and repaint the owner with the restored values.
			ValidateBorderStyle(true);
		}

		internal bool IsDefault()
		{
			bool rv = (this.borderStyle == BorderStyleEnum.None);

			rv = rv && (this.width == 2);
			rv = rv && this.leftEdge && this.topEdge && this.rightEdge && this.bottomEdge;
			// Empty colours mean the system colours are in use, and that is the default state.
			rv = rv && this.lightColor.IsEmpty && this.darkColor.IsEmpty;

			return rv;
		}

		internal Control HostControl
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
				// The pens are rebuilt here so that the new owner is invalidated and laid out
				// again.
				ReCreatePens();
			}
		}

		/// <summary>
		/// Draw the borders according to the set style and edges in original controls bounderies.
		/// </summary>
		/// <param name="r">Controls bounderies.</param>
		/// <param name="g">Graphics object.</param>
		protected internal virtual void Draw(Rectangle r, Graphics g)
		{
			if (IsFrameOff())
				return;		// nothing to do

			// Groove and Ridge, and any style at width 1, are drawn as one-pixel polylines. Inset,
			// Outset and Flat wider than 1 are drawn as filled bands.
			bool		lines = (this.borderStyle == BorderStyleEnum.Groove || 
				this.borderStyle == BorderStyleEnum.Ridge || this.width == 1);
			Point[]		points = null;

			if (lines)
			{
				points = CreateLeftTopPoints(r, lines);
				if (points != null)
				{
					// The outer top-left line is dark for Groove, Inset and Flat and light for
					// Outset and Ridge. Groove and Ridge then draw the opposite colour one pixel
					// inside, which gives the carved or raised look.
					if (this.borderStyle == BorderStyleEnum.Groove || 
						this.borderStyle == BorderStyleEnum.Inset || this.borderStyle == BorderStyleEnum.Flat)
						g.DrawLines(this.darkPen, points);
					else if (this.borderStyle == BorderStyleEnum.Outset || this.borderStyle == BorderStyleEnum.Ridge)
						g.DrawLines(this.lightPen, points);
				}
				points = CreateRightPoints(r, lines);
				if (points != null)
				{
					if (this.borderStyle == BorderStyleEnum.Groove)
						g.DrawLines(this.lightPen, points);
					else if (this.borderStyle == BorderStyleEnum.Ridge)
						g.DrawLines(this.darkPen, points);
				}
				points = CreateLeftBottomPoints(r, lines);
				if (points != null)
				{
					if (this.borderStyle == BorderStyleEnum.Groove)
						g.DrawLines(this.darkPen, points);
					else if (this.borderStyle == BorderStyleEnum.Ridge)
						g.DrawLines(this.lightPen, points);
				}
				// The outer bottom-right line uses the colours opposite to the top-left line, so
				// Inset looks pressed in and Outset looks raised.
				points = CreateRightBottomPoints(r, lines);
				if (points != null)
				{
					if (this.borderStyle == BorderStyleEnum.Groove || this.borderStyle == BorderStyleEnum.Inset)
						g.DrawLines(this.lightPen, points);
					else if (this.borderStyle == BorderStyleEnum.Ridge || 
						this.borderStyle == BorderStyleEnum.Outset || this.borderStyle == BorderStyleEnum.Flat)
						g.DrawLines(this.darkPen, points);
				}
			}
			else
			{
				// two poligons
				Point[]		leftTopPoints = CreateLeftTopPoints(r, lines);
				if (leftTopPoints != null)
				{
					// The outer and inner point lists are joined into one polygon, so the fill
					// covers the band between them.
					Point[]		innerTopPoints = CreateRightPoints(r, lines);
					points = new Point[leftTopPoints.Length + innerTopPoints.Length];
					for (int i = 0; i < leftTopPoints.Length; i++) 
						points[i] = leftTopPoints[i];
					for (int i = 0; i < innerTopPoints.Length; i++) 
						points[leftTopPoints.Length + i] = innerTopPoints[i];

					// Only Outset fills its top-left band light. Inset and Flat fill it dark.
					if (this.borderStyle == BorderStyleEnum.Outset)
						g.FillPolygon(this.lightBrush, points);
					else
						g.FillPolygon(this.darkBrush, points);
				}

				// two poligons
				Point[]		innerBottomPoints = CreateLeftBottomPoints(r, lines);
				if (innerBottomPoints != null)
				{
					Point[]		rightBottomPointes = CreateRightBottomPoints(r, lines);

					points = new Point[innerBottomPoints.Length + rightBottomPointes.Length];
					for (int i = 0; i < innerBottomPoints.Length; i++) 
						points[i] = innerBottomPoints[i];
					for (int i = 0; i < rightBottomPointes.Length; i++) 
						points[innerBottomPoints.Length + i] = rightBottomPointes[i];

					// Only Inset fills its bottom-right band light.
					if (this.borderStyle == BorderStyleEnum.Inset)
                        g.FillPolygon(this.lightBrush, points);
 					else
 						g.FillPolygon(this.darkBrush, points);
				}
			}
		}

		/// <summary>
		/// Format the points for drawing left and top borders according current settings.
		/// </summary>
		/// <param name="b">Control boundaries.</param>
		/// <param name="c"></param>
		/// <returns>Array of points to draw or null if no borders specified.</returns>
		private Point[] CreateLeftTopPoints(Rectangle b, bool c)
		{
			Point[]		rv = null;
			// In line mode a pen at Right or Bottom would land one pixel outside the bounds, so
			// the end points are pulled back by 1. For example, with bounds 0..100 the line ends
			// at x = 99.
			int			shift = c ? 1 : 0;

			if (this.leftEdge && this.topEdge)
			{
				// make two lines from three points
				rv = new Point[3];
				rv[0].X = b.Left;
				rv[0].Y = b.Bottom - (this.bottomEdge ? shift : 0);
				rv[1].X = b.Left;
				rv[1].Y = b.Top;
				rv[2].X = b.Right - (this.rightEdge ? shift : 0);
				rv[2].Y = b.Top;
			}
			else if (this.leftEdge)
			{
				// make one vertical line from two points
				rv = new Point[2];
				rv[0].X = b.Left;
				rv[0].Y = b.Bottom - (this.bottomEdge ? shift : 0);
				rv[1].X = b.Left;
				rv[1].Y = b.Top;
			}
			else if (this.topEdge)
			{
				// make one horizontal line from two points
				rv = new Point[2];
				rv[0].X = b.Left;
				rv[0].Y = b.Top;
				rv[1].X = b.Right - (this.rightEdge ? shift : 0);
				rv[1].Y = b.Top;
			}
			
			return rv;
		}

		/// <summary>
		/// Format the points for drawing inner left and top borders according current settings.
		/// </summary>
		/// <param name="b">Control boundaries.</param>
		/// <param name="c"></param>
		/// <returns>Array of points to draw or null if no borders specified.</returns>
		private Point[] CreateRightPoints(Rectangle b, bool c)
		{
			Point[]		rv = null;
			int			width = this.width;
			int			shiftInner;
			int			shiftOuter;

			// In line mode the inner line sits one pixel inside the outer one. At Width 2 it lands
			// at Left + 1.
			if (c) 
				width--;

 			// In line mode the inner top line stops Width pixels short of the right side, so it
 			// does not overdraw the right edge.
 			shiftInner = c ? this.width : width;
 			shiftOuter = c ? 0 : 1;
				
			// determine edges for the border
			if (this.leftEdge && this.topEdge)
			{
				// make two lines from three points
				rv = new Point[3];
 					rv[2].X = b.Left + width;
 					rv[2].Y = b.Bottom - 1 - (this.bottomEdge ? shiftOuter : 0);
 					rv[1].X = b.Left + width;
 					rv[1].Y = b.Top + width;
					rv[0].X = b.Right - 1 - (this.rightEdge ? shiftInner : 0);
					rv[0].Y = b.Top + width;
			}
			else if (this.leftEdge)
			{
				// make one vertical line from two points
				rv = new Point[2];
					rv[1].X = b.Left + width;
					rv[1].Y = b.Bottom - 1 - (this.bottomEdge ? shiftOuter : 0);
					rv[0].X = b.Left + width;
					rv[0].Y = b.Top;
			}
			else if (this.topEdge)
			{
				// make one horizontal line from two points
				rv = new Point[2];
					rv[1].X = b.Left;
					rv[1].Y = b.Top + width;
 					rv[0].X = b.Right - 1 - (this.rightEdge ? shiftInner : 0);
 					rv[0].Y = b.Top + width;
			}
			
			return rv;
		}

		/// <summary>
		/// Format the points for drawing inner right and bottom borders according current settings.
		/// </summary>
		/// <param name="b">Control boundaries.</param>
		/// <param name="c"></param>
		/// <returns>Array of points to draw or null if no borders specified.</returns>
		private Point[] CreateLeftBottomPoints(Rectangle b, bool c)
		{
			Point[]		rv = null;

			if (this.bottomEdge && this.rightEdge)
			{
				// make two lines from three points
				rv = new Point[3];
				// The inner bottom and right lines start after the left and top bands only where
				// those edges exist.
				rv[0].X = b.Left + (this.leftEdge ? this.width : 0);
				rv[0].Y = b.Bottom - this.width;
				rv[1].X = b.Right - this.width;
				rv[1].Y = b.Bottom - this.width;
				rv[2].X = b.Right - this.width;
				rv[2].Y = b.Top + (this.topEdge ? this.width : 0);
			}
			else if (this.bottomEdge)
			{
				// make one horizontal line from two points
				rv = new Point[2];
				rv[0].X = b.Left + (this.leftEdge ? this.width : 0);
				rv[0].Y = b.Bottom - this.width;
				rv[1].X = b.Right - 1;
				rv[1].Y = b.Bottom - this.width;
			}
			else if (this.rightEdge)
			{
				// make one vertical line from two points
				rv = new Point[2];
				rv[0].X = b.Right - this.width;
				rv[0].Y = b.Bottom - 1;
				rv[1].X = b.Right - this.width;
				rv[1].Y = b.Top + (this.topEdge ? this.width : 0);
			}
			
			return rv;
		}

		/// <summary>
		/// Format the points for drawing right and bottom borders according current settings.
		/// </summary>
		/// <param name="b">Control boundaries.</param>
		/// <param name="c"></param>
		/// <returns>Array of points to draw or null if no borders specified.</returns>
		private Point[] CreateRightBottomPoints(Rectangle b, bool c)
		{
			Point[]		rv = null;
			int			shift = c ? 1 : 0;

			if (this.bottomEdge && this.rightEdge)
			{
				// make two lines from three points
				rv = new Point[3];
				rv[2].X = b.Left;
				rv[2].Y = b.Bottom - shift;
				rv[1].X = b.Right - shift;
				rv[1].Y = b.Bottom - shift;
				rv[0].X = b.Right - shift;
				rv[0].Y = b.Top;
			}
			else if (this.bottomEdge)
			{
				// make one horizontal line from two points
				rv = new Point[2];
				rv[1].X = b.Left;
				rv[1].Y = b.Bottom - shift;
				rv[0].X = b.Right - shift;
				rv[0].Y = b.Bottom - shift;
			}
			else if (this.rightEdge)
			{
				// make one vertical line from two points
				rv = new Point[2];
				rv[1].X = b.Right - shift;
				rv[1].Y = b.Bottom - shift;
				rv[0].X = b.Right - shift;
				rv[0].Y = b.Top;
			}
			
			return rv;
		}

		/// <summary>
		/// Construct the pens and brushes according to the current color settings.
		/// </summary>
		private void ReCreatePens()
		{
			// The old pens and brushes are disposed before they are replaced, so their GDI+
			// resources are released rather than left for the finalizer.
			if (this.lightPen != null)
				this.lightPen.Dispose();
			if (this.darkPen != null)
				this.darkPen.Dispose();
			if (this.lightBrush != null)
				this.lightBrush.Dispose();
			if (this.darkBrush != null)
				this.darkBrush.Dispose();
			
			// The colour properties are read rather than the fields, so Empty resolves to the
			// current system colour.
			this.lightPen = new Pen(this.LightColor);
			this.darkPen = new Pen(this.DarkColor);
			this.lightBrush = new SolidBrush(this.LightColor);
			this.darkBrush = new SolidBrush(this.DarkColor);

			ValidateBorderStyle(true);

			if (this.owner != null)
				this.owner.Invalidate();
		}

		/// <summary>
		/// Method to validate width and border style settings.
		/// </summary>
		private void ValidateBorderStyle()
		{
			// validate width and style
			if (this.borderStyle == BorderStyleEnum.Groove || 
				this.borderStyle == BorderStyleEnum.Ridge)
			{
				// Groove and Ridge each need two one-pixel lines, so the width is raised to at
				// least 2.
				if (this.width < 2)
					this.width = 2;
			}
			if (this.borderStyle == BorderStyleEnum.Inset || 
				this.borderStyle == BorderStyleEnum.Outset ||
				this.borderStyle == BorderStyleEnum.Flat)
			{
				// Band styles need at least one pixel. Style None leaves the width untouched.
				if (this.width < 1)
					this.width = 1;
			}

			// The pens are rebuilt after the width is corrected. This also relayouts and repaints
			// the owner.
			ReCreatePens();
		}

		/// <summary>
		/// Method to validate edges settings.
		/// </summary>
		private void ValidateBorderStyle(bool e)
		{
			if (this.owner != null)
			{
				// Layout runs before Refresh so that the repaint uses the new inner bounds.
				this.owner.PerformLayout();
				this.owner.Refresh();
				// Only a C1ToolBar owner is told that the border changed.
				if (this.owner is C1ToolBar)
					((C1ToolBar)this.owner).RaiseBorderChanged();
			}
		}
	}
}
