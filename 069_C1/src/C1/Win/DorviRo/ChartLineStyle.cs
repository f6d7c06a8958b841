using System;
using System.Drawing;
using System.Drawing.Design;

using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using C1.Win.DorviRoBase;
using C1.Win.DorviRo;


namespace C1.Win.DorviRo
{
	/// <summary>
	/// Used for specifying line style for axis, grid, chart data
	/// </summary>
	[TypeConverter(typeof(DorviRoBase.dorviRoTypeConverter))]
	public class ChartLineStyle : System.ICloneable
	{
		/// <summary>
		/// colorSet records that Color was assigned explicitly, even to the same value.
		/// </summary>
		internal LinePatternEnum		linePattern = LinePatternEnum.Solid;
		internal Color				lineColor = Color.Empty;
		internal	iNotifyChanges	changeListener = null;
		internal bool		colorSet = false;
		internal int					lineThickness = 1;
		/// <summary>
		/// The clone has no change listener. Its new owner must attach one with SetChangeListener
		/// for edits to be reported.
		/// </summary>
		object ICloneable.Clone()
		{
			ChartLineStyle	style = (ChartLineStyle)MemberwiseClone();
			style.changeListener = null;
			return style;
		}
		/// <summary>
		/// Creates a instance of ChartLineStyle
		/// </summary>
		public ChartLineStyle()
		{
		}
		internal ChartLineStyle(iNotifyChanges parent)
		{
			changeListener = parent;
		}

		internal	void	SetChangeListener(iNotifyChanges parent)
		{
			changeListener = parent;
		}

		internal virtual void NotifyChanges()
		{
			if(changeListener != null)
			{
				changeListener.NotifyChanges();
			}
		}

		/// <summary>
		/// CopyFrom copies neither colorSet nor the listener, and it raises no notification.
		/// </summary>
		internal void	CopyFrom(ChartLineStyle src)
		{
			lineColor = src.lineColor;
			linePattern = src.linePattern;
			lineThickness = src.lineThickness;
		}
		/// <summary>
		/// Linewidth in pixel, specifies the line thickness
		/// </summary>
		[Summary("Gets or sets the thickness of the line")]
		[DefaultValue(1)]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public	int	Thickness
		{
			get{	return lineThickness;}
			set
			{
				// Values outside 0..1000 are ignored silently. 0 is accepted.
				if(value < 0 || value > 1000)
					return;
				lineThickness = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the color of a chart item collection
		/// </summary>
		[Summary("Gets or sets the color of the line")]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual Color Color
		{
			get
			{
				return lineColor;
			}
			set
			{ 
				lineColor = value;
				colorSet = true;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Chart line pattern.
		/// </summary>
		[Summary("Gets or sets the pattern of the line")]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(LinePatternEnum.Solid)]
		public virtual LinePatternEnum	Pattern
		{
			get{return linePattern;}
			set
			{
				linePattern = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// create a new pen instance based on current attribute settings
		/// </summary>
		internal virtual Pen _createPen(bool transIfNull)
		{
			Pen pen = null;
			// With pattern None the result is null unless transIfNull is set, in which case it is
			// a transparent pen. Callers must handle null.
			if(linePattern.Equals(LinePatternEnum.None))
			{
				if(transIfNull)
					pen = new Pen(Color.Transparent);
			}
			else
			{
				pen = new Pen(lineColor, lineThickness);
				// This cast relies on the LinePatternEnum values lining up with DashStyle values.
				pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)linePattern;
			}
			return pen;
		}

		// create a new pen instance based on current attribute settings
		internal virtual Pen _createPen()
		{
			return _createPen(false);
		}

		/// <summary>
		/// Returns a string representation of this chart line style
		/// </summary>
		/// <returns>The string representation</returns>
		public override string ToString()
		{
			return linePattern.ToString() + ", " + lineColor.ToString() + ", " + lineThickness + " pixel";
		}

	}

	/// <summary>
	/// Used for specifying line style for greid
	/// </summary>
	[TypeConverter(typeof(DorviRoBase.dorviRoTypeConverter))]
	public class ChartGridStyle : ChartLineStyle
	{
		internal	bool				visibleFlag = false;
		internal bool		autoSpaceEnabled = true;
		internal	Double				spacingValue = 0f;

		void _init()
		{
			// Grid lines default to a light gray dash of width 1, which ShouldSerializeColor and
			// the Pattern default assume.
			linePattern = LinePatternEnum.Dash;
			lineColor = Color.LightGray;
			lineThickness = 1;
		}
		/// <summary>
		/// Creates a new object.
		/// </summary>
		internal ChartGridStyle() : base()
		{
			_init();
		}
		internal ChartGridStyle(iNotifyChanges parent) : base(parent)
		{
			_init();
		}

		/// <summary>
		/// if Visible is true, we will draw gridlines that visually correspond to axis ticks
		/// </summary>
		[XmlAttribute()]
		[Summary("Gets or sets the gridline visibility.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public	bool Visible
		{
			get{ return visibleFlag;}
			set
			{
				visibleFlag = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// space between two grid lines, in data values
		/// </summary>
		[Summary("Gets or sets gridline spacing in data coordinate units.")]
		[DefaultValue(0.0)]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public	Double Spacing
		{
			get{ return spacingValue;}
			set
			{
				if(value != spacingValue)
				{
					spacingValue = value;
					if(changeListener != null)
					{
						// Setting Spacing turns AutoSpace off only on a style attached to a
						// listener. An unattached style keeps its AutoSpace setting.
						autoSpaceEnabled = false;
					}
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies whether the grid lines are automatically
		/// spaced or has a custom spacing
		/// </summary>
		[Summary("Gets or sets automatic gridline spacing calculation.")]
		[DefaultValue(true)]
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoSpace
		{
			get { return autoSpaceEnabled;}
			set
			{ 
				autoSpaceEnabled = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the color of a chart item collection
		/// </summary>
		public override Color Color
		{
			get{return base.Color;}
			set{ base.Color = value;}
		}

		/// <summary>
		/// need to implement this method to check whether color should be serialized
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeColor()
		{
			// Color is written only when it differs from the LightGray set in _init.
			return lineColor != Color.LightGray;
		}

		/// <summary>
		/// specify the line pattern for gridlines
		/// </summary>
		[DefaultValue(LinePatternEnum.Dash)]
		public override LinePatternEnum Pattern
		{
			get
			{
				return base.Pattern;
			}
			set
			{
				base.Pattern = value;
			}
		}

		// create Pen for gridline with specified line pattern and line color
		internal override System.Drawing.Pen _createPen()
		{
			// A hidden grid yields no pen, so callers must skip drawing when this returns null.
			if(visibleFlag)
				return base._createPen();
			return null;
		}

		/// <summary>
		/// Returns a string representation of this grid line style
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			string s = string.Empty;
			if(autoSpaceEnabled)
				s = "AutoSpace";
			else
				s = "ManualSpacing";
			s += ","+base.ToString()+",Spacing="+spacingValue.ToString()+",";
			if(!visibleFlag)
				s += " Not ";
			s+="Visible";
			return s;
		}

		/// <summary>
		/// Summary description for ChartGridStyle type converter
		/// </summary>
		public class TypeConverter : dorviRoToStringTypeConverter
		{

			/// <summary>
			/// Creates objects based on string representation
			/// </summary>
			/// <param name="obj"></param>
			/// <param name="str">string, the string rep. for the object</param>
			/// <returns>object, the resulting object</returns>
			protected override object	ObjFromString(object obj, string str)
			{
				// The grid-style instance comes from the context before the base class parses the
				// string into it.
				object	inst = CreateContextObject(obj, typeof(ChartGridStyle));
				return base.ObjFromString(inst, str);
			}

		}
	}
}
