using System;

using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using C1.Win.C1TrueDBGrid;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.Util
{
	/// <summary>
	/// Summary description for GridLinesTypeConverter.
	/// </summary>
	public class GridLinesTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}			
			return base.CanConvertFrom (context, sourceType);

		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// First, determine if we have the conversion capability
			if (destinationType == typeof(string))
			{
				return true;
			}			
			return base.CanConvertTo (context, destinationType);
		}
		/// <summary>
		/// Conversion uses the invariant culture so the designer string parses the same on every
		/// machine.
		/// </summary>
		private object fromString(string s , Type type)
		{
			
			TypeConverter c = TypeDescriptor.GetConverter(type);
			if(c != null && c.CanConvertFrom(null,typeof(string)))
			{
				return c.ConvertFromString(null, CultureInfo.InvariantCulture,s);
			}
			return null;
		}
		private string toString(object o)
		{
			TypeConverter c = TypeDescriptor.GetConverter(o);
			if(c != null && c.CanConvertTo(null,typeof(string)))
			{
				return c.ConvertToString(null, CultureInfo.InvariantCulture,o);
			}
			return o.ToString();
		}
		/// <summary>
		/// An InstanceDescriptor for the parameterless constructor makes designer code create a
		/// default GridLines, leaving property values to be written separately.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null) 
			{
				throw new ArgumentNullException(C1Localizer.GetString("destinationtype"));
			}
			if (destinationType == typeof(InstanceDescriptor))
			{
				ConstructorInfo c = typeof(GridLines).GetConstructor(new Type[0] );
				
				return new InstanceDescriptor(c, null,false);
			}
			
			if(destinationType == typeof(string))
			{
				string s = String.Empty;
				
				// Any failure reading Color or Style yields an empty string rather than an
				// exception.
				try
				{
					// get the properties
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value);

					object color = props["Color"].GetValue(value);
					object style = props["Style"].GetValue(value);
					s = toString(color) + "," + toString(style);
				}
				catch{}
				return s;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		public void fromStr(string str)
		{
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if(value is string)
			{
				// create an instance of GridLines in the context of a property.
				Object o = null;
				if(context != null)
				{
					// With a context, the instance comes from the context's service lookup; when it
					// supplies none, a new instance is used instead.
					o = context.GetService(typeof(GridLines));
					if(o == null)
						o = new GridLines();
				}else{
					o = new GridLines();
				}
				string s = value as string;
				// if there is a value then attempt to parse the color and style
				if(s.Length > 0)
				{
					// Splits at the last comma, because a colour written as "R, G, B" has commas
					// of its own. For "64, 64, 64,Double", style is "Double" and colour is "64,
					// 64, 64". With no comma, l is -1 and Substring(0,-1) throws.
					int l = s.LastIndexOf(",");
					string st = s.Substring(l+1);
					string sc = s.Substring(0,l);
					
					// set color
					o.GetType().GetProperty("Color").SetValue(o, fromString(sc, typeof(Color)), null);
					// set style
					PropertyInfo p = o.GetType().GetProperty("Style");
					object v = p.GetValue(o, null);
					v = Enum.Parse(v.GetType(), st);
					
					p.SetValue(o, v, null);
				}
				return o;
			}

			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Summary description for GridLines.
	/// </summary>
	[TypeConverter(typeof(GridLinesTypeConverter))]
	[Localizable(true)]
	public class GridLines
	{
		internal event LineStyleEventHandler LineChanged;

		internal delegate void LineStyleEventHandler(object sender, EventArgs e);

		private void OnChanged()
		{
			if(LineChanged != null)
			{
				LineChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Defaults give a one-pixel dark gray line, consistent with m_width = 1.
		/// </summary>
		private LineStyleEnum m_style = LineStyleEnum.Single;
		private Color m_color = Color.DarkGray;
		private int m_width = 1;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridLines"/> class.
		/// </summary>
		public GridLines()
		{
		}
		
		internal GridLines(GridLines other)
		{
			this.m_color = other.m_color;
			this.m_style = other.m_style;
			this.m_width = other.m_width;
		}

		internal int Width
		{
			get
			{
				return m_width;
			}
		}

	
		/// <summary>
		/// Gets or sets the color of the lines.
		/// </summary>
		/// <value>A <see cref="Color"/> object that represents the color of the lines in the <see cref="C1TrueDBGrid"/>.</value>
		[Localizable(true)]
		[C1Description("Sets or retrieves the color of the line.")]
		public Color Color
		{
			get
			{
				return m_color;
			}
			set		
			{
				m_color = value;
				OnChanged();
			}
		}

	
		/// <summary>
		/// Gets or sets the line-type of the lines.
		/// </summary>
		/// <value>A <see cref="LineStyleEnum"/> representing the line type style that will be applied.</value>
		/// <remarks>Setting <c>Style</c> to be LineStyleEnum.None to hide the lines, setting it to LineStyleEnum.Single to show a single pixel line and setting it to LineStyleEnum.Double to show two bothers.</remarks>
		[Localizable(true)]
		[C1Description("Sets or retrieves the style of the line.")]
		public LineStyleEnum Style
		{
			get
			{
				return m_style;
			}
			set
			{
				m_style = value;

				// Width is the pixel space the style draws: Double needs 3 (lines at x and x-2),
				// Raised and Inset need 2.
				switch (m_style)
				{
					case LineStyleEnum.None:
						m_width = 0;
						break;
					case LineStyleEnum.Single:
						m_width = 1;
						break;
					case LineStyleEnum.Double:
						m_width = 3;
						break;
					case LineStyleEnum.Raised:
						m_width = 2;
						break;
					case LineStyleEnum.Inset:
						m_width = 2;
						break;
				}
				OnChanged();
			}
		}

		/// <summary>
		/// The second pen brightens each non-zero channel by 0x80, capped at 0xff, while zero
		/// channels stay zero. For (100,0,200) it gives (228,0,255). Pure black therefore gets no
		/// contrast.
		/// </summary>
		private void GetPens(Color c , out Pen penLight, out Pen penDark)
		{
			int r = c.R;
			int g = c.G;
			int b = c.B;

			if (r != 0)
			{
				if ((r += 0x80) > 0xff)
				{
					r = 0xff;
				}
			}
			if (g != 0)
			{
				if ((g += 0x80) > 0xff)
				{
					g = 0xff;
				}
			}
			if (b != 0)
			{
				if ((b += 0x80) > 0xff)
				{
					b = 0xff;
				}
			}
			penLight = new Pen(c,1);
			penDark = new Pen(Color.FromArgb(r,g,b),1);
		}

		// draw vertical line
		internal void DrawVerticalLine(Graphics g, Rectangle r, bool rightToLeft)
		{
			if(m_style != LineStyleEnum.None)
			{
				if((r.Height > 0) && (r.Width > 0))
				{
					// In right-to-left layout the line sits on the left edge, and the second line
					// of Double, Raised and Inset steps further left, beyond that edge.
					int x = rightToLeft ? r.Left : r.Right;

					switch(Style)
					{
						case LineStyleEnum.Single:
		  					using(Pen p = new Pen(this.Color,1))
							{
								g.DrawLine(p,x,r.Top,x,r.Bottom);
							}
							break;
						case LineStyleEnum.Double:
		  					using(Pen p = new Pen(Color,1))
							{
								g.DrawLine(p,x,r.Top,x,r.Bottom);
								x -= 2;
								g.DrawLine(p,x,r.Top,x,r.Bottom);
							}
							break;
						case LineStyleEnum.Raised:
						{
							Pen lightpen;
							Pen darkpen;
							// The out arguments are swapped here, so darkpen gets the unmodified
							// colour and lightpen the brightened one. The horizontal methods pass
							// them in the opposite order.
							GetPens(g.GetNearestColor(Color),out darkpen, out lightpen);
							g.DrawLine(lightpen, x, r.Top ,x,r.Bottom);
							x--;
							g.DrawLine(darkpen, x, r.Top ,x,r.Bottom);
							darkpen.Dispose();
							lightpen.Dispose();
							break;
						}
						case LineStyleEnum.Inset:
						{
							Pen lightpen;
							Pen darkpen;
							GetPens(g.GetNearestColor(Color),out darkpen, out lightpen);
							g.DrawLine(darkpen, x, r.Top ,x,r.Bottom);
							x--;
							g.DrawLine(lightpen, x, r.Top ,x,r.Bottom);
							darkpen.Dispose();
							lightpen.Dispose();
							break;
						}
					}
				}
			}
		}
		
		// draw horizontal line
		internal void DrawHorizontalLine(Graphics g, Rectangle r)
		{
			if(m_style != LineStyleEnum.None)
			{
				if((r.Height > 0) && (r.Width > 0))
				{
					switch(Style)
					{
						case LineStyleEnum.Single:
						{
							Pen p = new Pen(Color ,1);
							g.DrawLine(p,r.Left,r.Bottom,r.Right,r.Bottom);
							p.Dispose();
							break;
						}
						case LineStyleEnum.Double:
						{
							Pen p = new Pen(Color ,1);
							g.DrawLine(p,r.Left, r.Bottom ,r.Right,r.Bottom);
							// Shortening the copy of r moves Bottom up, drawing the second line 2
							// pixels above the first. The caller's rectangle is not affected.
							r.Height -= 2;
							g.DrawLine(p,r.Left, r.Bottom ,r.Right,r.Bottom);
							p.Dispose();
							break;
						}
						case LineStyleEnum.Raised:
						{
							Pen lightpen;
							Pen darkpen;
							GetPens(g.GetNearestColor(Color) ,out lightpen, out darkpen);
							g.DrawLine(darkpen, r.Left, r.Bottom ,r.Right,r.Bottom);
							r.Height--;
							g.DrawLine(lightpen, r.Left, r.Bottom ,r.Right, r.Bottom);
							darkpen.Dispose();
							lightpen.Dispose();
							break;
						}
						case LineStyleEnum.Inset:
						{
							Pen lightpen;
							Pen darkpen;
							GetPens(g.GetNearestColor(Color) ,out lightpen, out darkpen);
							g.DrawLine(lightpen, r.Left, r.Bottom ,r.Right,r.Bottom);
							r.Height--;
							g.DrawLine(darkpen, r.Left, r.Bottom ,r.Right, r.Bottom);
							darkpen.Dispose();
							lightpen.Dispose();
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Represents the horizontal and vertical positions in a <see cref="C1TrueDBGrid"/>.
	/// Use <see cref="C1TrueDBGrid.Splits"/> to access instances of this class.
	/// </summary>
	[ TypeConverter(typeof(ExpandableObjectConverter)) ]
    public class SplitDivider
    {
		internal event SplitDividerEventHandler SplitDividerChanged;

		internal delegate void SplitDividerEventHandler(object sender, SplitDividerChangedEventArgs e);

		internal class SplitDividerChangedEventArgs : EventArgs
		{
			internal SplitChangeTypeEnum _changeType;
			internal SplitDividerChangedEventArgs(SplitChangeTypeEnum changeType)
			{
				this._changeType = changeType;
			}

			public SplitChangeTypeEnum ChangeType
			{
				get
				{
					return this._changeType;
				}
			}
		}

		/// <summary>
		/// A single args object is reused and its change type overwritten, so handlers must not
		/// keep it after returning.
		/// </summary>
		internal void OnChanged(SplitChangeTypeEnum changeType)
		{
			if(SplitDividerChanged != null)
			{
				this._dividerChangeEventArgs._changeType = changeType;
				this.SplitDividerChanged(this, _dividerChangeEventArgs);
			}
		}

		#region SplitterOptionEnum
		internal enum SplitChangeTypeEnum
		{
			Width,
			Border3DStyle
		}
		#endregion

		#region ctor

		/// <summary>
		/// Creates a new instance of the SplitDivider class.
		/// </summary>
		public SplitDivider()
		{
			this._dividerChangeEventArgs = new SplitDividerChangedEventArgs(SplitChangeTypeEnum.Width);
		}

		#endregion

		#region Private/internal variables and properties

		private int _width = 5;
		private System.Windows.Forms.Border3DStyle _border3DStyle = System.Windows.Forms.Border3DStyle.Sunken;
		private SplitDividerChangedEventArgs _dividerChangeEventArgs;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets the width of the splitter. The default value is 5 (pixels).
		/// </summary>
		[DefaultValue(5)]
		public int Width
		{
			get
			{
				return this._width;
			}
			set
			{
				// Equal values raise no event.
				if(this._width != value)
				{
					this._width = value;
					this.OnChanged(SplitChangeTypeEnum.Width);
				}
			}
		}

		/// <summary>
		/// Gets or sets the 3D border style of the splitter. The default value is Sunken.
		/// </summary>
		[DefaultValue(System.Windows.Forms.Border3DStyle.Sunken)]
		public System.Windows.Forms.Border3DStyle Border3DStyle
		{
			get
			{
				return this._border3DStyle;
			}
			set
			{
				if(this._border3DStyle != value)
				{
					this._border3DStyle = value;
					this.OnChanged(SplitChangeTypeEnum.Border3DStyle);
				}
			}
		}
		#endregion
	}
}
