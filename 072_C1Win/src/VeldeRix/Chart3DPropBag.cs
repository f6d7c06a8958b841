/*
 * Saves a 3D chart's settings to XML and loads them back. NamedStyle turns a style's attributes
 * into "Key=value;" text and rebuilds a style from that text. NamedStyleCollection lists a style
 * context's styles and recreates them, with their parents, on load. ChartRectData, LegendData and
 * AreaData copy the placement settings of the header, footer, legend and chart area.
 * Chart3DPropBag built with an owner reads each property live from the chart when writing; built
 * without one, it keeps the loaded values in its fields, and initChart on the owner-bound bag then
 * pushes them into the chart inside a suspended update.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Text;

using C1.Util.Licensing;
using C1.Win.DorviRoBase;
using C1.Util;
using C1.Util.Styles;
using C1.Util.Styles.Borders;
using System.Xml.Serialization;
using System.IO;

namespace C1.Win.VeldeRix
{
	// named style
	internal class NamedStyle
	{	
		/// <summary>
		/// XmlSerializer requires a public parameterless constructor; an instance made this way has
		/// no live style, so Name, ParentName and StyleData just return the strings that were read
		/// in.
		/// </summary>
		public NamedStyle() 
		{ }

		/// <summary>
		/// While m_style is set, the three serialized properties read from the style itself, and
		/// the string fields are ignored.
		/// </summary>
		public NamedStyle(string name, C1.Util.Styles.Style style)
		{
			m_name = name;
			m_style = style;
		}

		#region serialization
		[XmlAttribute()]
		public string Name
		{
			get 
			{
				if (m_style != null)
				{
					// A wrapped style's own name wins over m_name.
					return m_style.GetName();
				}
				return m_name;
			}
			set { m_name = value; }
		}
	
		[XmlAttribute()]
		public string ParentName
		{
			get 
			{
				if (m_style != null)
				{
					// A style without a parent falls back to m_parentName, which stays empty
					// unless it was set, so ApplyStyles skips it in its parent pass.
					C1.Util.Styles.Style parent = m_style.GetParent();
					if (parent != null)
					{
						return parent.GetName();
					}
				}
				return m_parentName;
			}
			set { m_parentName = value; }
		}

		[XmlAttribute()]
		[DefaultValue("")]
		public string StyleData
		{
			get 
			{
				if (m_style != null)
				{
					// Rebuilt on every read, so the text always matches the style's current
					// attributes.
					return buildString(m_style);
				}
				return m_styleData;
			}

			set { m_styleData = value; }
		}
		#endregion

		// Helper build/create functions to build/create string from the style
		internal string buildBorder(object val)
		{
			// Null gives an empty string, and buildString then drops the Border pair. Any non-null
			// value that is not a Border throws InvalidCastException.
			C1.Util.Styles.Borders.Border b = (C1.Util.Styles.Borders.Border)val;
			StringBuilder sb = new StringBuilder();
			if (b != null)
			{
				sb.Append(this.toString(b.BorderStyle));
				sb.Append(',');
				sb.Append(this.toString(b.Color));
				sb.Append(',');
				// Output is "<style>,<color>,<thickness>". The color part may itself contain
				// commas, which createBorder allows for.
				sb.Append(b.Thickness);
			}

			return sb.ToString();
		}

		// Build the string from the style
		internal string buildString(C1.Util.Styles.Style style)
		{
			// Each attribute adds one "Key=value;" pair, for example
			// "AlignHorz=Center;Spacing=2;".
			string s = "";
			string rounding = string.Empty;
			// Enumerate all attributes defined in the style
			IDictionaryEnumerator et = style.Attributes.GetEnumerator();
			while (et.MoveNext())
			{
				string keyName = toString(et.Key);
                // Enum.Parse throws if a key's text is not a StyleAttributesEnum name.
                StyleAttributesEnum key = (StyleAttributesEnum)Enum.Parse(typeof(StyleAttributesEnum), keyName);

				object val = et.Value;

				// Handle a border...convert to string representation
				if (key == StyleAttributesEnum.Border)
				{
					if (val is C1.Util.Styles.Borders.Border)
					{
						C1.Util.Styles.Borders.Border brd = (C1.Util.Styles.Borders.Border)val;
						if (brd.IsRounded)
						{
							// The corner radii are not part of buildBorder's text, so they are
							// kept apart as four space-separated integers in the order
							// bottom-left, top-left, top-right, bottom-right. createRounding reads
							// them back in that same order.
							rounding = string.Format("{0} {1} {2} {3}", brd.BottomLeftRadius, brd.TopLeftRadius, brd.TopRightRadius, brd.BottomRightRadius);
                        }
					}
					val = buildBorder(val);
					// A null border produces no pair at all.
					if (((string)val).Length == 0)
						continue;
				}
				// Handle a brush...convert to it's smallest form (SolidBrush -> Color)
				else if (val.GetType().Equals(typeof(System.Drawing.SolidBrush)))
				{
					// Only an exact SolidBrush is reduced to its Color. populateStyle turns
					// BackColor and ForeColor back into a SolidBrush.
					SolidBrush br = (SolidBrush)val;
					val = br.Color;
				}
			
				// Convert the value to string
				string valName = toString(val);

				// No escaping is done, so the parser in populateStyle relies on each value holding
				// no '=' before its name's own '=' and no ';' before its terminator.
				s = s + keyName + "=" + valName + ";";
			}

			if (rounding.Length > 0)
			{
				// Rounding is written once, after all attributes, as a pseudo-attribute that is
				// not a StyleAttributesEnum name.
				s += "Rounding=" + rounding + ";";
			}

			return s;
		}

		// Helper create functions to create the object from string
		internal object createBorder(string str)
		{
			// The first item is the border style and the last is the thickness; everything between
			// them belongs to the color.
			string[] arr = str.Split(new char[] { ',' });
			
			// make sure we still understand the string...
			BorderStyleEnum bs = (BorderStyleEnum)fromString(arr[0], typeof(BorderStyleEnum));
			string colorName = arr[1];
			for (int i = 2; i < arr.Length - 1; i++)
			{
				// Example: "X,10, 20, 30,2" splits into five parts, so parts 1 to 3 are joined
				// back into "10, 20, 30" for the color, and 2 is taken as the thickness.
				colorName += "," + arr[i];
			}

			Color c = (Color)fromString(colorName, typeof(Color));
			int thinkness = (int)fromString(arr[arr.Length - 1], typeof(int));

			// The returned object is the concrete border type that AnyBorder picks for the style
			// value.
			object obj = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)bs, c, thinkness);
			return obj;
		}

		// Helper create functions to create the object from string
		internal void createRounding(C1.Util.Styles.Borders.Border brd, string s)
		{
            // A null separator array splits on whitespace. Any count other than four leaves the
            // radii unchanged.
            string[] arr = s.Split((char[])null);
			if (arr.Length == 4)
			{
				brd.BottomLeftRadius = int.Parse(arr[0]);
				brd.TopLeftRadius = int.Parse(arr[1]);
				brd.TopRightRadius = int.Parse(arr[2]);
				brd.BottomRightRadius = int.Parse(arr[3]);
			}
		}

		// Create a style from this object
		internal void populateStyle(C1.Util.Styles.Style style, FontResolver fontConverter)
		{
			// For a loaded instance this is the m_styleData text; for a wrapped one it is freshly
			// built from the style.
			string attList = StyleData;			
			C1.Util.Styles.Borders.Border border = null;
			string rounding = string.Empty;

			// attribute list
			while(attList.Length > 0)
			{
				// extract a name=value pair
				int index = attList.IndexOf('=');
				// Worked pair: in "AlignHorz=Center;Spacing=2;", '=' is at 9 and ';' at 16, so the
				// name is "AlignHorz", the value is Substring(10, 6) = "Center", and "Spacing=2;"
				// remains. A leftover with no '=' or ';' makes Substring throw.
				string name = attList.Substring(0, index);

				int iend = attList.IndexOf(';');
				string valName = attList.Substring(index + 1, iend - index - 1);

				// chop off the attribute list
				attList = attList.Substring(iend + 1);

				// match and convert
				if (name == "Rounding")
				{
					// Rounding is held until the loop ends, because it can only be applied to a
					// border object that exists.
					rounding = valName;
				}
				else
				{
					// An unknown name throws from the enum converter. Known keys that no case
					// handles leave val null and are skipped.
					StyleAttributesEnum key = (StyleAttributesEnum)fromString( name, typeof(StyleAttributesEnum));
					object val = null;
	
					switch(key)
					{
						// colors
						case StyleAttributesEnum.BackColor :
						case StyleAttributesEnum.ForeColor :
							// The reverse of buildString's SolidBrush-to-Color step. BackColor2
							// below stays a plain Color.
							val = new SolidBrush((Color)fromString(valName, typeof(Color)));
							break;

						case StyleAttributesEnum.Opaque :
                            val = fromString(valName, typeof(bool)); 
							break;

						// font
						case StyleAttributesEnum.Font :
							// ApplyStyles passes a resolver only on runtimes older than 2.0;
							// otherwise the Font TypeConverter parses the text.
							if (fontConverter != null)
								val = fontConverter(valName);
							else
								val = fromString(valName, typeof(Font)); ;
							break;

						// text
						case StyleAttributesEnum.Trimming :
							val = fromString(valName, typeof(StringTrimming)); ;
							break;
						case StyleAttributesEnum.Wrap :
                            val = fromString(valName, typeof(bool)); 
							break;

						// size info
						case StyleAttributesEnum.Margins :
							val = fromString(valName, typeof(Margins)); 
							break;
						case StyleAttributesEnum.Padding :
							val = fromString(valName, typeof(Margins)); 
							break;

						// border
						case StyleAttributesEnum.Border :
							// Kept so the rounding pair can be applied after the loop.
							border = (C1.Util.Styles.Borders.Border)createBorder(valName);
							val = border;
							break;

						// rect align
						case StyleAttributesEnum.AlignHorz :
							val = fromString(valName, typeof(C1.Util.Styles.AlignHorzEnum)); 
							break;
						case StyleAttributesEnum.AlignVert :
							val = fromString(valName, typeof(C1.Util.Styles.AlignVertEnum)); 
							break;
						case StyleAttributesEnum.AlignImage :
							val = fromString(valName, typeof(C1.Util.Styles.AlignImageEnum)); 
							break;

						// distance from item to text
						case StyleAttributesEnum.Spacing :
							val = fromString(valName, typeof(int)); ;
							break;

						case StyleAttributesEnum.BackColor2:
							val = fromString(valName, typeof(Color));
							break;
						case StyleAttributesEnum.GradientStyle:
							val = fromString(valName, typeof(C1.Util.Styles.GradientStyleEnum));
							break;
						case StyleAttributesEnum.HatchStyle:
							val = fromString(valName, typeof(C1.Util.Styles.HatchStyleEnum));
							break;
						case StyleAttributesEnum.Rotation:
							val = fromString(valName, typeof(C1.Util.Styles.RotationEnum));
							break;
					}
						
					// add attribute
					if (val != null)
					{
						// A null val, from an unhandled key or from fromString finding no
						// converter, leaves the attribute unset.
						style.SetAttribute(key, val);
					}
				}
			}

			if (border != null && rounding.Length > 0)
			{
				// Rounding without any border pair is ignored.
				createRounding(border, rounding);
			}
		}

		// Helper convert functions to convert between a string
		// and a type, using TypeConverters...
		internal string toString(object o) 
		{	
			// Uses the invariant culture, so the text reads back the same whatever the machine's
			// locale. Types with no string converter fall back to ToString, which fromString may
			// not be able to parse.
			TypeConverter tc = TypeDescriptor.GetConverter(o);
			if (tc != null && tc.CanConvertTo(null, typeof(string)))
			{
				return tc.ConvertToString(null, CultureInfo.InvariantCulture, o);
			}

			return o.ToString();
		}

		// given a type and a string, creates the first using the second.
		internal object fromString(string s, Type type) 
		{	
			TypeConverter tc = TypeDescriptor.GetConverter(type);
			if (tc != null && tc.CanConvertFrom(null, typeof(string)))
			{
				// Returns null when the type has no converter from string.
				return tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			}

			return null;
		}

		#region private data
		// public data
		private C1.Util.Styles.Style m_style;
		private string m_name = String.Empty;
		private string m_styleData = string.Empty;
		private string m_parentName = String.Empty;
		#endregion
	}

	#region NamedStyleCollection
	// NamedStyleCollection
	internal class NamedStyleCollection : CollectionBase
	{
		#region private
		/// <summary>
		/// Null when the collection was made for loading; Context then uses defaultContext.
		/// </summary>
		private VeldeRix owner;
		private baseStyleContext defaultContext;
		
		private baseStyleContext Context
		{
			get
			{
				// An owner-bound collection lists the chart's live style context. A loading
				// collection builds into its own context, which ApplyStyles returns.
				if (owner == null)
					return defaultContext;
				else
					return owner.StyleContext;
			}
		}
		#endregion private

		// Constructor
		public NamedStyleCollection()
		{
			// Only the loading constructor creates a context, and it makes the base style
			// center-aligned on all three alignment axes before any loaded styles are added.
			defaultContext = new baseStyleContext();

			// set the default alignment to centered
			C1.Util.Styles.Style s = defaultContext.GetBaseStyle();
            s.SetAttribute(StyleAttributesEnum.AlignVert, C1.Util.Styles.AlignVertEnum.Center);
			s.SetAttribute(StyleAttributesEnum.AlignHorz, C1.Util.Styles.AlignHorzEnum.Center);
			s.SetAttribute(StyleAttributesEnum.AlignImage, C1.Util.Styles.AlignImageEnum.Center);
		}

		// Constructor
		public NamedStyleCollection(VeldeRix owner)
		{
			// defaultContext stays null here, so ApplyStyles on this instance returns null.
			this.owner = owner;
		}

		public void Refresh()
		{
			// Rebuilds the list from scratch, wrapping each live style so that its properties read
			// straight from the style.
			Clear();
			foreach(C1.Util.Styles.Style s in Context.GetStyles())
			{
				List.Add(new NamedStyle(s.GetName(), s));
			}
		}

		public NamedStyle this[string name]
		{
			get
			{
				// Linear search that returns the first match by Name, or null when there is none.
				foreach(NamedStyle s in List)
				{
					if (s.Name == name)
					{
						return s;
					}
				}

				return null;
			}
		}

		public baseStyleContext ApplyStyles(FontResolver fontConverter)
		{
			// versions of .net != 1.1 do not need custom font converter
			if (Environment.Version.Major >= 2)
			{
				// Runs before any style is built, so populateStyle uses the standard Font
				// converter on these runtimes.
				fontConverter = null;
			}
			// Create the styles...
			foreach(NamedStyle ns in this)
			{
				if (ns != null && ns.Name != null && ns.Name.Length > 0)
				{
					// The first pass creates every named style, so the parent pass can find a
					// parent no matter where it sits in the list.
					C1.Util.Styles.Style s = Context.AddStyle(ns.Name);
					ns.populateStyle(s, fontConverter);
				}
			}
			
			// then set parents
			foreach(NamedStyle ns in this)
			{
				if (ns != null && ns.ParentName != null && ns.ParentName.Length > 0)
				{
					C1.Util.Styles.Style s = Context.GetStyle(ns.Name);
					C1.Util.Styles.Style parent = Context.GetStyle(ns.ParentName);

					// Parents are linked only after every style exists and has its attributes.
					s.SetParent(parent, false);
				}
			}

			// The loading context, which initChart installs as the chart's StyleContext.
			return defaultContext;
		}
	}
	#endregion NamedStyleCollection	

	// Data for chartrect
	internal class ChartRectData
	{
		public void fromRect(baseChartRect baseRect)
		{
			// Copies the chart rectangle's settings into the serializable fields. toRect copies
			// them back.
			m_text = baseRect.Text;

			m_visible = baseRect.Visible;
			// Compass is converted between two enum types by numeric value.
			m_compass = (CompassEnum)baseRect.Compass;
			m_locationDefault = baseRect.LocationDefault;
			m_sizeDefault = baseRect.SizeDefault;
		}

		public void toRect(baseChartRect baseRect)
		{
			baseRect.Text = m_text;

			baseRect.Visible = m_visible;
			baseRect.Compass = (C1.Win.DorviRoBase.CompassEnum)m_compass;
			baseRect.LocationDefault = m_locationDefault;
			baseRect.SizeDefault = m_sizeDefault;
		}

		#region serialization
		[XmlAttribute()]
		[DefaultValue("")]
		public string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		[XmlAttribute()]
		[DefaultValue(false)]
		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		[XmlAttribute()]
		public CompassEnum Compass
		{
			get
			{
				return m_compass;
			}
			set
			{
				m_compass = value;
			}
		}

		[XmlAttribute()]
		[DefaultValue(typeof(Point), "-1,-1")]
		public Point LocationDefault
		{
			get { return m_locationDefault; }
			set { m_locationDefault = value; }
		}

		[XmlAttribute()]
		[DefaultValue(typeof(Size), "-1,-1")]
		public Size SizeDefault
		{
			get { return m_sizeDefault; }
			set { m_sizeDefault = value; }
		}
		#endregion

		#region private data
		protected string m_text;
		protected Point m_location;
		/// <summary>
		/// A default is not written, so a loaded rect starts at this value.
		/// </summary>
		protected Point m_locationDefault = new Point(-1, -1); // the DefaultValue below: a default is not written, so a loaded rect starts here
		protected Size m_size;
		protected Size m_sizeDefault = new Size(-1, -1);
		internal bool m_visible;
		protected CompassEnum m_compass;
		#endregion
	}


    // Data for legend
    internal class LegendData : ChartRectData
    {
        public void fromRect(Chart3DLegend legend)
        {
            // Base fields first, then the legend-only settings.
            base.fromRect(legend);
            m_type = legend.Type;
            m_ori = legend.Orientation;
            m_visible = legend.Visible;
        }

        public void toRect(Chart3DLegend legend)
        {
            base.toRect(legend);
            legend.Type = m_type;
            legend.Orientation = m_ori;
            legend.Visible = m_visible;
        }

        #region serialization
        [XmlAttribute()]
        [DefaultValue(LegendTypeEnum.Continuous)]
        public LegendTypeEnum Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        [XmlAttribute()]
        [DefaultValue(LegendOrientationEnum.Auto)]
        public LegendOrientationEnum Orientation
        {
            get { return m_ori; }
            set { m_ori = value; }
        }
        #endregion

        #region private data
        /// <summary>
        /// These initial values match the DefaultValue attributes, so a property left at its
        /// default is not written and reads back the same.
        /// </summary>
        private LegendTypeEnum m_type = LegendTypeEnum.Continuous;
        private LegendOrientationEnum m_ori = LegendOrientationEnum.Auto;
        #endregion
    }

	// Data for chartarea
	internal class AreaData : ChartRectData
	{
		public AreaData()
		{
			// The chart area is visible by default, unlike the base rects. The hiding Visible
			// property below declares a matching DefaultValue of true.
			m_visible = true;
		}

		#region serialization
		[XmlAttribute()]
		[DefaultValue(true)]
		public new bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		// Hidden serialization overriden members
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new CompassEnum Compass
		{
			get
			{ 
				return m_compass; 
			}
			set
			{ 
				m_compass = value;
			}
		}
		#endregion

		#region methods
		public void fromRect(Chart3DArea baseRect)
		{
			m_text = baseRect.Text;

			m_visible = baseRect.Visible;
			m_locationDefault = baseRect.LocationDefault;
			m_sizeDefault = baseRect.SizeDefault;
		}

		public void toRect(Chart3DArea baseRect)
		{
			baseRect.Text = m_text;

			baseRect.Visible = m_visible;
			baseRect.LocationDefault = m_locationDefault;
			baseRect.SizeDefault = m_sizeDefault;
		}

		internal bool IsDefault()
		{
			// True only for a visible area with empty text and both defaults at (-1, -1). m_text
			// must not be null here; the AreaData getter calls fromRect before
			// ShouldSerializeAreaData checks this.
			return (m_visible && 
				(m_text.Length == 0) && 
				(m_locationDefault.X == -1) && 
				(m_locationDefault.Y == -1) && 
				(m_sizeDefault.Width == -1) &&
				(m_sizeDefault.Height == -1));
		}
		#endregion
	}


	// The chart property bag (bag)
	[Browsable(false)]
	internal class Chart3DPropBag : baseChartPropBag
	{
		public Chart3DPropBag(VeldeRix owner)
		{
			// The axis, view and collection fields stay null, because every getter reads from the
			// owner instead.
			m_owner = owner;
			m_namedStyles = new NamedStyleCollection(owner);
		}

		public Chart3DPropBag()
		{
			// A loading bag starts with empty parts; XML fills them, and anything that was omitted
			// keeps these fresh instances.
			m_axisX = new Chart3DAxis();
			m_axisY = new Chart3DAxis();
			m_axisZ = new Chart3DAxis();
			m_view = new Chart3DView();
			m_conStyles = new Chart3DContourStyles();
			m_groups = new Chart3DGroupsCollectionSerializer();
			m_labels = new Chart3DLabelsCollection();
			m_styles = new Chart3DStylesCollection();
			m_rowLabels = new Chart3DDataLabelsCollection();
			m_columnLabels = new Chart3DDataLabelsCollection();
			m_namedStyles = new NamedStyleCollection();
		}

        #region overrides
        public override void adjustSerializer(Serializer sz)
        {
            sz.TargetTypes = "C1.Win.DorviRo";
        }
        #endregion

		#region serialization persistency
        [XmlAttribute()]
        [DefaultValue("")]
        public string Version
        {
            get 
			{
				if (m_owner != null)
				{
					// The owner-bound bag writes the chart's file version; a loaded bag returns
					// what was read.
					return m_owner.GetFileVersion();
				}
				return m_version; 
			}
            set
			{
				m_version = value;
			}
        }

        // common props
        public Chart3DAxis AxisX
        {
            get 
			{
				if (m_owner != null)
				{
                    return m_owner.ChartArea.AxisX;
				}
				return m_axisX;
			}
            set { m_axisX = value; }
        }
        public bool ShouldSerializeAxisX()
        {
            // An axis equal to its defaults is not written. On load the bag then keeps the fresh
            // Chart3DAxis from its constructor.
            return (!AxisX.IsDefault());
        }


        public Chart3DAxis AxisY
        {
            get 
			{
				if (m_owner != null)
				{
                    return m_owner.ChartArea.AxisY;
				}
				return m_axisY;
			}
            set { m_axisY = value; }
        }
        public bool ShouldSerializeAxisY()
        {
            return (!AxisY.IsDefault());
        }

        public Chart3DAxis AxisZ
        {
            get 
			{
				if (m_owner != null)
				{
                    return m_owner.ChartArea.AxisZ;
				}
				return m_axisZ;
			}
            set { m_axisZ = value; }
        }
        public bool ShouldSerializeAxisZ()
        {
            return (!AxisZ.IsDefault());
        }

        public Chart3DView View
        {
            get 
			{ 
				if (m_owner != null)
				{
					return m_owner.ChartArea.View; 
				}
				return m_view;
			}
            set { m_view = value; }
        }
		[DefaultValue("")]
		public string ViewRect
		{
			get
			{
				// Written only when the view is shifted or scaled; the four floats use the invariant culture
				// and are separated by spaces.
				if (View.HasViewportShift())
				{
				// Example: ViewBounds of (0.5, 0, 2, 1.5) yields "0.5 0 2 1.5". An unshifted view
				// yields the empty default, so nothing is written.
				RectangleF world = View.ViewBounds;
                    string[] rectStr = new string[] {
                        world.X.ToString(CultureInfo.InvariantCulture),
                        world.Y.ToString(CultureInfo.InvariantCulture),
                        world.Width.ToString(CultureInfo.InvariantCulture),
                        world.Height.ToString(CultureInfo.InvariantCulture)};
					return string.Join(" ", rectStr);
				}
				return string.Empty;
			}
		}
		
		// ChartGroups collection
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(Chart3DGroup))]
		public Chart3DGroupsCollectionSerializer ChartGroupsCollection
		{
			get 
			{ 
				// the chart's groups are read-only; they are written and read through the list
				// that serializes them
				if (m_owner != null)
				{
					// A new list is built on every read, so it mirrors the chart's current groups.
					// On load, the setter or deserialization fills m_groups, which initChart
					// copies.
					m_groups = new Chart3DGroupsCollectionSerializer();
					m_groups.Parent = m_owner.ChartGroups;
					foreach (Chart3DGroup g in m_owner.ChartGroups.ChartGroupsCollection)
						m_groups.AddGroup(g);
				}
				return m_groups;
			}
			set { m_groups = value; }
		}

        // Chart Style collection
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [CollectionElementType(typeof(Chart3DStyle))]
        public Chart3DStylesCollection ChartStyles
        {
            get 
			{ 
				if (m_owner != null)
				{
					// Each of these getters returns the chart's live object, so writing always
					// reflects the chart's current state.
					return m_owner.ChartGroups.ChartStyles;
				}
				return m_styles;
			}
            set { m_styles = value; }
        }

        // Contour styles
        public Chart3DContourStyles ContourStyles
        {
            get 
			{ 
				if (m_owner != null)
				{
					return m_owner.ChartGroups.ContourStyles;
				}
				return m_conStyles;
			}
            set { m_conStyles = value; }
        }
        public bool ShouldSerializeContourStyles()
        {
            // Contour styles equal to the defaults are left out.
            return (!ContourStyles.EqualsDefault());
        }

		// Labels collection
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [CollectionElementType(typeof(Chart3DLabel))]
        public Chart3DLabelsCollection LabelsCollection
        {
            get 
			{ 
				if (m_owner != null)
				{
					return m_owner.ChartLabels.LabelsCollection; 
				}
				return m_labels;
			}
            set { m_labels = value; }
        }


		// DataLabelsX collection
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [CollectionElementType(typeof(Chart3DDataLabel))]
		public Chart3DDataLabelsCollection RowLabels
		{
			get 
			{ 
				if (m_owner != null)
				{
					return m_owner.ChartGroups.RowLabels;
				}
				return m_rowLabels; 
			}
			set { m_rowLabels = value; }
		}

		// DataLabelsY collection
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [CollectionElementType(typeof(Chart3DDataLabel))]
		public Chart3DDataLabelsCollection ColumnLabels
        {
			get 
			{ 
				if (m_owner != null)
				{
					return m_owner.ChartGroups.ColumnLabels;
				}
				return m_columnLabels; 
			}
			set { m_columnLabels = value; }
        }

		// StyleCollection collection
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [CollectionElementType(typeof(NamedStyle))]
		public NamedStyleCollection StyleCollection
		{
			get 
			{ 
				// Refresh runs on every read, so the returned list mirrors the current context's
				// styles, and any entries added since the previous read are discarded.
				m_namedStyles.Refresh();
				return m_namedStyles; 
			}
		}

        // Legend 
        public LegendData LegendData
        {
            get 
			{
				if (m_owner != null)
				{
					// Each read refreshes the cached data from the live legend; the footer, header
					// and area getters below do the same.
					m_legendData.fromRect(m_owner.Legend);
				}
				return m_legendData; 
			}
            set { m_legendData = value; }
        }

        // Footer
        public ChartRectData FooterData
        {
            get 
			{
				if (m_owner != null)
				{
					m_footerData.fromRect(m_owner.Footer.baseTitle);
				}
				return m_footerData; 
			}
            set { m_footerData = value; }
        }

        // Header
        public ChartRectData HeaderData
        {
            get 
			{
				if (m_owner != null)
				{
					m_headerData.fromRect(m_owner.Header.baseTitle);
				}
				return m_headerData; 
			}
            set { m_headerData = value; }
        }

        // Chartarea data
        public AreaData AreaData
        {
            get 
			{
				if (m_owner != null)
				{
					m_areaData.fromRect(m_owner.ChartArea);
				}
				return m_areaData; 
			}
            set { m_areaData = value; }
        }
        public bool ShouldSerializeAreaData()
        {
            // Calls the AreaData getter, which refreshes m_areaData from the chart before
            // IsDefault checks it.
            return (!AreaData.IsDefault());
        }

		[DefaultValue(false)]
		[XmlAttribute()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseAntiAliasedGraphics
		{
			get
			{
				if (m_owner != null)
				{
					return m_owner.UseAntiAliasedGraphics;
                }
				return m_useAntiAliasedGraphics;
			}
			set { m_useAntiAliasedGraphics = value; }
		}

		[DefaultValue(false)]
		[XmlAttribute()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseAntiAliasedText
		{
			get
			{
				if (m_owner != null)
				{
					return m_owner.UseAntiAliasedText;
				}
				return m_useAntiAliasedText;
			}
			set { m_useAntiAliasedText = value; }
		}

		#endregion serialization persistency


		/// <summary>
		/// Runs on the owner-bound bag, with bag as the freshly loaded one. The loaded bag's fields
		/// are read directly, and any other bag type is ignored.
		/// </summary>
		protected override void initChart(baseChartPropBag bag)
        {
            Chart3DPropBag c3dpropbag = null;
            if (bag is Chart3DPropBag)
                c3dpropbag = (Chart3DPropBag)bag;

            if (c3dpropbag == null)
                return;

            // Make sure we all see the updates properly.
            m_owner.SuspendUpdate();

						//Handle chart's own properties...
						m_owner.UseAntiAliasedText = c3dpropbag.m_useAntiAliasedText;
						// These come from the loaded fields, because the loaded bag has no owner.
						m_owner.UseAntiAliasedGraphics = c3dpropbag.m_useAntiAliasedGraphics;

            //Handle ChartStyles and ContourStyles.
            m_owner.ChartGroups.chartStyles = c3dpropbag.m_styles;
            // The loaded collection is given the chart's groups as its owner.
            m_owner.ChartGroups.chartStyles.Owner = m_owner.ChartGroups;

            m_owner.ChartGroups.contourStyles = c3dpropbag.m_conStyles;
            // An empty loaded contour style set is filled again with the default styles.
            if (m_owner.ChartGroups.ContourStyles.Styles.Count == 0)
            {
                // An empty loaded contour style set is refilled with the default styles.
                m_owner.ChartGroups.ContourStyles.Styles.ResetStyles();
            }

            //Handle ChartGroups.
            //group0
            m_owner.ChartGroups.ChartGroupsCollection.ClearGroups();
            // The loaded groups replace the chart's existing ones.
            foreach (Chart3DGroup g in c3dpropbag.m_groups)
                m_owner.ChartGroups.ChartGroupsCollection.Add(g);
            m_owner.ChartGroups.ChartGroupsCollection.Parent = m_owner.ChartGroups;
            if (m_owner.ChartGroups.ChartGroupsCollection.Count == 0)
            {
                // At least one group must exist, because group 0 is used below and again after the
                // styles are applied.
                m_owner.ChartGroups.groupsCollection.EnsureDefaultGroup();
            }
            m_owner.ChartGroups[0].RefreshChart();


            // handle view
            m_owner.ChartArea.AttachView(c3dpropbag.m_view);


            //Handle axis.
            c3dpropbag.m_axisX.AxisType = AxisTypeEnum.AxisX;
            // Each loaded axis is tagged with its role before the three are installed together.
            c3dpropbag.m_axisY.AxisType = AxisTypeEnum.AxisY;
            c3dpropbag.m_axisZ.AxisType = AxisTypeEnum.AxisZ;
            
            m_owner.ChartArea.Axes.SetAxes(c3dpropbag.m_axisX, c3dpropbag.m_axisY, c3dpropbag.m_axisZ);


            //Handle DataLabels.
            m_owner.ChartGroups.columnLabels = c3dpropbag.m_columnLabels;
            // Each loaded label collection gets the chart's groups as its owner.
            m_owner.ChartGroups.columnLabels.Owner = m_owner.ChartGroups;

            m_owner.ChartGroups.rowLabels = c3dpropbag.m_rowLabels;
            m_owner.ChartGroups.rowLabels.Owner = m_owner.ChartGroups;

            //Handle Annotations.
            m_owner.ChartLabels.labelItems = c3dpropbag.m_labels;

            //Handle StyleCollection
			m_owner.StyleContext = c3dpropbag.m_namedStyles.ApplyStyles(m_owner.CreateFontResolver());
            // Runs after the StyleContext assignment above, so the labels attach to a chart that
            // already has the loaded styles.
            m_owner.ChartLabels.AttachToChart(m_owner);
			m_owner.ChartGroups[0].Contour.NotifyChanges();

            //Handle ChartRect data.
            c3dpropbag.FooterData.toRect(m_owner.Footer.baseTitle);
            c3dpropbag.HeaderData.toRect(m_owner.Header.baseTitle);
            c3dpropbag.LegendData.toRect(m_owner.Legend);
            c3dpropbag.AreaData.toRect(m_owner.ChartArea);
            // The legend's visibility is set again from the loaded flag after toRect has run.
            if (c3dpropbag.LegendData.Visible)
                m_owner.Legend.Visible = true;
            else
                m_owner.Legend.Visible = false;

			// Some properties should be sync'd
			if (m_owner.BackColor != m_owner.Style.BackColor)
			{
				// Keeps the control's BackColor, ForeColor and Font in line with the loaded base
				// style; each is assigned only when it differs.
				m_owner.BackColor = m_owner.Style.BackColor;
			}
			if (m_owner.ForeColor != m_owner.Style.ForeColor)
			{
				m_owner.ForeColor = m_owner.Style.ForeColor;
			}
			if (m_owner.Font != m_owner.Style.Font)
			{
				m_owner.Font = m_owner.Style.Font;
			}

			// Pairs with SuspendUpdate at the start. An early return before the suspend leaves
			// updates untouched.
			m_owner.ResumeAndInvalidate();
        }


        protected override void endLoad()
        {
			if(m_owner!=null){
				// Sets the owner's update depth back to zero once loading ends.
				m_owner.updateDepth = 0;
			}
        }


		#region private data
        // public properties
        private string m_version = string.Empty;

        // common props
        private Chart3DAxis m_axisX;
        private Chart3DAxis m_axisY;
        private Chart3DAxis m_axisZ;
        private Chart3DView m_view;
        private Chart3DGroupsCollectionSerializer m_groups;
        private Chart3DStylesCollection m_styles;
        private Chart3DContourStyles m_conStyles;
        private Chart3DDataLabelsCollection m_rowLabels;
        private Chart3DDataLabelsCollection m_columnLabels;
        private Chart3DLabelsCollection m_labels;

        // other props
        private LegendData m_legendData = new LegendData();
        private ChartRectData m_headerData = new ChartRectData();
        private ChartRectData m_footerData = new ChartRectData();
        private AreaData m_areaData = new AreaData();
        private NamedStyleCollection m_namedStyles;
		/// <summary>
		/// Both start false, matching the DefaultValue of the properties that expose them.
		/// </summary>
		private bool m_useAntiAliasedText = false;
		private bool m_useAntiAliasedGraphics = false;
		/// <summary>
		/// Null in a loading bag; every property getter branches on it to choose between live chart
		/// values and loaded fields.
		/// </summary>
		private VeldeRix m_owner = null;
		#endregion
	}
}
