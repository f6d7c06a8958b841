/*
 * Turns a chart's settings into serializable text and objects, loads them back into a chart, and
 * interpolates data points. NamedStyle writes a style's attribute dictionary as "Key=value;" text
 * and parses such text back onto a style. NamedStyleCollection gathers those entries from a style
 * context when saving. When loading, it first rebuilds every style and then links parents.
 * Chart2DPropBag either reads live values from a bound chart or holds values filled in by the
 * serializer, and CopyFrom pushes a loaded bag into a bound chart between BeginInit and EndInit.
 * SplineInterpolator sorts points by X and evaluates them linearly or with a natural cubic spline,
 * using a cursor that only moves forward through the segments.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;
using C1.Util.Licensing;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.DorviRo
{
    #region NamedStyle class
    /// <summary>
    /// Serializable form of one style. When built around a live style, its properties read from
    /// that style. When filled by the serializer, they return the stored strings, which
    /// ApplyStyleData later applies to a newly created style.
    /// </summary>
    internal class NamedStyle
    {
        public NamedStyle() { }
        public NamedStyle(string name, C1.Util.Styles.Style style)
        {
            _name = name;
            _style = style;
        }
        private string _name = string.Empty;
        private string _parentName = string.Empty;
        private C1.Util.Styles.Style _style = null;
        private string _styleData = string.Empty;

        [XmlAttribute()]
        public string Name
        {
            // The live style's name wins over the field, so the setter has no visible effect on a
            // wrapped instance.
            get 
            {
                if ( _style != null )
                    return _style.GetName();
                else
                    return _name; 
            }
            set { _name = value; }
        }

        [XmlAttribute()]
        public string ParentName
        {
            get 
            {
                // Falls back to the stored field both when no style is wrapped and when the
                // wrapped style has no parent.
                if ( (_style != null) && (_style.GetParent() != null) )
                    return _style.GetParent().GetName();
                else
                    return _parentName; 
            }
            set { _parentName = value; }
        }

        [DefaultValue("")]
        [XmlAttribute()]
        public string StyleData
        {
            // For a wrapped style the text is rebuilt on every read, so it reflects the style's
            // attributes at the moment of serialization.
            get 
            {
                if ( _style != null )
                    return BuildStyleData( _style);
                else
                    return _styleData; 
            }
            set { _styleData = value; }
        }

        /// <summary>
        /// Writes "Border=&lt;style&gt;,&lt;color&gt;,&lt;thickness&gt;;" and writes nothing for
        /// any value that is not a Border. The color text may itself contain commas, which is why
        /// ParseBorder treats the last item, not the third, as the thickness.
        /// </summary>
        internal void AppendBorder( StringBuilder sb, object attr)
        {
            C1.Util.Styles.Borders.Border border = null;
            if ( attr is C1.Util.Styles.Borders.Border ) border = (C1.Util.Styles.Borders.Border)attr;
            if ( border != null )
            {
                //appending a border:
                sb.Append("Border=");
                sb.Append( ConvertToText(border.BorderStyle));
                sb.Append(',');
                sb.Append( ConvertToText(border.Color));
                sb.Append(',');
                sb.Append(border.Thickness);
                sb.Append(';');
            }
        }
        /// <summary>
        /// Produces text such as "Wrap=True;Spacing=4;". Dictionary order decides the order of the
        /// entries, and ApplyStyleData does not depend on that order.
        /// </summary>
        internal string BuildStyleData(C1.Util.Styles.Style style)
        {
            StringBuilder sb = new StringBuilder();
            IDictionaryEnumerator de = style.Attributes.GetEnumerator();
            string rounding = string.Empty;
            // Styles whose name starts with "Axis" leave out their Border, Opaque and BackColor
            // entries entirely.
            bool bIsAxisStyle = style.GetName().StartsWith("Axis");
            while (de.MoveNext())
            {
                string key = ConvertToText( de.Key);
                object attr = de.Value;
                // Enum.Parse throws if a key's text is not a StyleAttributesEnum member name, so
                // every key in the attribute dictionary must convert to such a name.
                StyleAttributesEnum styleKey = (StyleAttributesEnum) Enum.Parse(typeof(StyleAttributesEnum), key);
                if ( ( bIsAxisStyle == false) || ((styleKey != StyleAttributesEnum.Border) && 
                    (styleKey != StyleAttributesEnum.Opaque) &&
                    ((int)styleKey != (int)StyleAttributesEnum.BackColor) 
                    ) )
                {
                    if ( styleKey == StyleAttributesEnum.Border)
                    {
                        if ( attr is C1.Util.Styles.Borders.Border)
                        {
                            C1.Util.Styles.Borders.Border b = (C1.Util.Styles.Borders.Border)attr;
                            // Radii are written bottom-left, top-left, top-right, bottom-right,
                            // the same order ParseRounding reads them back.
                            if (b.IsRounded)
                                rounding = string.Format("{0} {1} {2} {3};", b.radiusBottomLeft,b.radiusTopLeft,b.radiusTopRight,b.radiusBottomRight);
                        }
                        AppendBorder( sb, attr);
                    }
                    else
                    {
                        // Only an object of exactly type SolidBrush is replaced by its Color, so
                        // the text holds a color. ApplyStyleData wraps BackColor and ForeColor
                        // back into a SolidBrush.
                        if ( attr.GetType().Equals( typeof(SolidBrush)))
                        {
                            SolidBrush sbrush = (SolidBrush)attr;
                            attr = sbrush.Color;
                        }
                        string value = ConvertToText( attr);
                        sb.Append(key);
                        sb.Append('=');
                        sb.Append(value);
                        sb.Append(';');
                    }
                }
            }
            // Rounding is written after every attribute and is not an enum key, so ApplyStyleData
            // checks for it by name before any enum conversion.
            if (rounding.Length > 0)
            {
                sb.Append("Rounding=");
                sb.Append(rounding);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits on commas and rebuilds the color from every item between the first and the last.
        /// For items [style, 10, 20, 30, 2] the color text becomes "10,20,30" (with any spaces kept
        /// as written) and the thickness is 2. A single-item string throws on the index into item
        /// 1.
        /// </summary>
        internal object ParseBorder(string attr)
        {
            string[] attrItems = attr.Split(new char[]{','});
            BorderStyleEnum bs = (BorderStyleEnum)this.ConvertFromText(attrItems[0], typeof(BorderStyleEnum));
            string colorName = attrItems[1];
            if (attrItems.Length > 3)
            {
                for (int i = 2; i < attrItems.Length-1; i++)
                {
                    colorName += ","+attrItems[i];
                }
            }
            Color color = (Color)this.ConvertFromText(colorName, typeof(Color));
            // The last item is always read as the thickness, whatever number of commas the color
            // contributed.
            int thickness = (int)this.ConvertFromText(attrItems[attrItems.Length-1], typeof(int));
            C1.Util.Styles.Borders.Border b = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)bs, color, thickness );
            return b;
        }

        internal void ParseRounding(C1.Util.Styles.Borders.Border b, string rounding)
        {
            // A null separator array splits on whitespace, so "2 3 3 2" sets the four radii. Any
            // other number of parts, including empty parts from doubled spaces, leaves the radii
            // unchanged.
            string[] roundings = rounding.Split((char[])null);
            if (roundings.Length == 4)
            {
                b.radiusBottomLeft = int.Parse(roundings[0]);
                b.radiusTopLeft = int.Parse(roundings[1]);
                b.radiusTopRight = int.Parse(roundings[2]);
                b.radiusBottomRight = int.Parse(roundings[3]);
            }    
        }

        /// <summary>
        /// Consumes one "key=value;" entry per pass. For "Wrap=True;Spacing=4;", the first pass
        /// takes key "Wrap" and value "True" and leaves "Spacing=4;". Every entry must end with ';'
        /// and contain '=' before it. Otherwise IndexOf returns -1 and Substring throws.
        /// </summary>
        internal void ApplyStyleData( string styleInfo, C1.Util.Styles.Style style, FontResolver fontDelegate)
        {
            C1.Util.Styles.Borders.Border border = null;
            string rounding = string.Empty;
            while (styleInfo.Length > 0)
            {                
                int equalsIndex = styleInfo.IndexOf('=');
                string key = styleInfo.Substring(0, equalsIndex);
                int semiColonIndex = styleInfo.IndexOf(';');
                string attr = styleInfo.Substring(equalsIndex+1, semiColonIndex - equalsIndex - 1);
                styleInfo = styleInfo.Substring(semiColonIndex+1);
                if( key == "Rounding")
                {
                    rounding = attr;
                }
                else
                {                    
                    // A key that is not an enum member name makes the enum converter throw.
                    // Members missing from the switch leave attribute null and are skipped by the
                    // check below.
                    StyleAttributesEnum sa = (StyleAttributesEnum) ConvertFromText(key, typeof(StyleAttributesEnum));
                    object attribute = null;
                    switch( sa)
                    {
                        case StyleAttributesEnum.BackColor:
                            // BackColor and ForeColor are stored as SolidBrush, while BackColor2
                            // below stays a plain Color.
                            attribute = new SolidBrush( (Color) ConvertFromText( attr, typeof(Color)));
                            break;
                        case StyleAttributesEnum.ForeColor:
                            attribute = new SolidBrush( (Color) ConvertFromText( attr, typeof(Color)));
                            break;
                        case StyleAttributesEnum.Opaque:
                            attribute = ConvertFromText( attr, typeof(bool));
                            break;
                        case StyleAttributesEnum.Font:
                            // The resolver receives the raw font text. ApplyStyles passes null on
                            // runtime version 2 or later, so the TypeConverter is used there.
                            if (fontDelegate != null)
                                attribute = fontDelegate( attr);
                            else 
                                attribute = ConvertFromText( attr, typeof(Font));
                            break;
                        case StyleAttributesEnum.Trimming:
                            attribute = ConvertFromText( attr, typeof(StringTrimming));
                            break;
                        case StyleAttributesEnum.Wrap:
                            attribute = ConvertFromText( attr, typeof(bool));
                            break;
                        case StyleAttributesEnum.Margins:
                            attribute = ConvertFromText( attr, typeof(Margins));
                            break;
                        case StyleAttributesEnum.Padding:
                            attribute = ConvertFromText( attr, typeof(Margins));
                            break;
                        case StyleAttributesEnum.Border:
                            // The border is remembered so rounding can be applied after the loop
                            // whichever order Border and Rounding appear in. With several Border
                            // entries, the last one gets the rounding.
                            border = ( C1.Util.Styles.Borders.Border) ParseBorder( attr);
                            attribute = border;
                            break;
                        case StyleAttributesEnum.AlignHorz:
                            attribute = ConvertFromText( attr, typeof(C1.Util.Styles.AlignHorzEnum));
                            break;
                        case StyleAttributesEnum.AlignVert:
                            attribute = ConvertFromText( attr, typeof(C1.Util.Styles.AlignVertEnum));
                            break;
                        case StyleAttributesEnum.AlignImage:
                            attribute = ConvertFromText( attr, typeof(C1.Util.Styles.AlignImageEnum));
                            break;
                        case StyleAttributesEnum.Spacing:
                            attribute = ConvertFromText( attr, typeof(int));
                            break;
                        case StyleAttributesEnum.Rotation:
                            attribute = ConvertFromText( attr, typeof(C1.Util.Styles.RotationEnum));
                            break;
                        case StyleAttributesEnum.BackColor2:
                            attribute = ConvertFromText( attr, typeof(Color));
                            break;
                        case StyleAttributesEnum.GradientStyle:
                            attribute = ConvertFromText( attr, typeof(C1.Util.Styles.GradientStyleEnum));
                            break;
                        case StyleAttributesEnum.HatchStyle:
                            attribute = ConvertFromText( attr, typeof(C1.Util.Styles.HatchStyleEnum));
                            break;
                    }
                    if ( attribute != null)
                    {                
                        style.SetAttribute( sa, attribute);
                    }
                }
            }
            // Rounding text with no Border entry in the same data is dropped.
            if  ((border != null) && (rounding.Length > 0)) 
            {
                ParseRounding(border, rounding);
            }
        }
        /// <summary>
        /// Uses the invariant culture so numbers and colors read back the same on machines with
        /// different regional settings. Falls back to ToString when no converter can produce a
        /// string.
        /// </summary>
        internal string ConvertToText(object attr)
        {
            //If there is a type converter for the object type we will serialize through the converter - otherwise just ToString
            System.ComponentModel.TypeConverter tc = TypeDescriptor.GetConverter( attr);
            if ( tc != null && tc.CanConvertTo( typeof(String)))
            {
                return tc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, attr);
            }
            return attr.ToString();
        }
        /// <summary>
        /// Returns null when the type has no converter from string. ApplyStyleData skips a null
        /// attribute instead of setting it.
        /// </summary>
        internal object ConvertFromText(string data, Type resultType)
        {
            TypeConverter tc = TypeDescriptor.GetConverter(resultType);
            if (tc != null && tc.CanConvertFrom( typeof(String)))
            {
                return tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, data);
            }
            return null;
        }
    }
    #endregion

    #region Style Collection
    /// <summary>
    /// A list of NamedStyle entries that works in one of two modes. Bound to a chart, it uses the
    /// chart's style context. Standalone, it owns a context whose base style is centered in all
    /// three alignments.
    /// </summary>
    internal class NamedStyleCollection : CollectionBase
    {
        private DorviRo _chart = null;
        private baseStyleContext _styleContext = null;

        /// <summary>
        /// Detaches from any chart and gives a fresh context, without the centered alignments the
        /// parameterless constructor sets.
        /// </summary>
        internal void ResetContext ()
        {
            _chart = null;
            _styleContext = new baseStyleContext();
        }

        public baseStyleContext GetStyleContext()
        {
            if(_chart==null)
                return _styleContext;
            else
                return _chart.StyleContext;
        }
        public NamedStyleCollection() : base()
        {
            _styleContext = new baseStyleContext();
            // Standalone collections start with vertical, horizontal and image alignment all
            // centered on the base style.
            C1.Util.Styles.Style baseStyle = _styleContext.GetBaseStyle();
            baseStyle.SetAttribute(StyleAttributesEnum.AlignVert, C1.Util.Styles.AlignVertEnum.Center);
            baseStyle.SetAttribute(StyleAttributesEnum.AlignHorz, C1.Util.Styles.AlignHorzEnum.Center);
            baseStyle.SetAttribute(StyleAttributesEnum.AlignImage, C1.Util.Styles.AlignImageEnum.Center);
        }

        /// <summary>
        /// In this mode _styleContext stays null and GetStyleContext reads the chart's context
        /// instead.
        /// </summary>
        public NamedStyleCollection( DorviRo chart) : base()
        {
            _chart = chart;
        }

        /// <summary>
        /// Rebuilds the list from the current context, wrapping each live style. A style with no
        /// attributes whose name starts with "Style" is left out, while an empty style under any
        /// other name is kept.
        /// </summary>
        public void RefreshFromStyles()
        {
            this.Clear();
            ICollection styles = GetStyleContext().GetStyles();
            foreach (C1.Util.Styles.Style style in styles)
            {
                if (style.HasAttributes() > 0 || style.GetName().StartsWith("Style") == false)
                {
                    this.List.Add(new NamedStyle(style.GetName(), style));
                }
            }
        }

        /// <summary>
        /// Linear search returning the first entry with a matching Name, or null. For wrapped
        /// entries, Name is the live style's name.
        /// </summary>
        public NamedStyle this[string name]
		{
			get
			{
				int count = this.Count;
				for( int i=0; i<count; i++)
					if ( ((NamedStyle)this.List[i]).Name == name)
						return ((NamedStyle)this.List[i]);

				return null;		// null if no Style is found
			}
		}

        /// <summary>
        /// Runs two passes so that parent links can refer to any style in the list. The first pass
        /// creates and fills every named style; the second connects each style to its parent.
        /// </summary>
        public baseStyleContext ApplyStyles( FontResolver fontDelegate)
        {
            if (System.Environment.Version.Major >= 2)
                fontDelegate = null;
            int count = this.Count;
            for( int i=0; i<count; i++)
            {
                NamedStyle ns = (NamedStyle) this.List[i];
                if ((ns!= null) && (ns.Name != null) && (ns.Name.Length > 0))
                {
                    C1.Util.Styles.Style style = this.GetStyleContext().AddStyle( ns.Name);
                    ns.ApplyStyleData( ns.StyleData, style, fontDelegate);
                }
            }
            // Runs only after all styles exist, so a parent may appear later in the list than its
            // child.
            for( int i=0; i<count; i++)
            {
                NamedStyle ns = (NamedStyle) this.List[i];
                if ((ns!= null) && (ns.ParentName != null) && (ns.ParentName.Length > 0))
                {
                    C1.Util.Styles.Style style = this.GetStyleContext().GetStyle( ns.Name);
                    C1.Util.Styles.Style styleParent = this.GetStyleContext().GetStyle( ns.ParentName);
                    style.SetParent( styleParent, false);
                }
            }
            // Returns the field rather than GetStyleContext(). For the parameterless-constructed
            // collection filled during loading, that field is the context the styles were just
            // added to, and CopyFrom hands it to the chart.
            return _styleContext;
        }
    }
    #endregion

    #region Serialization class
    /// <summary>
    /// Property bag for saving and loading a chart. Bound to a chart, its getters read the chart's
    /// live settings. Unbound, its fields hold what the serializer filled in. Setters only write
    /// fields, and CopyFrom moves an unbound bag's fields into the bound chart.
    /// </summary>
    [Browsable(false)]
    internal class Chart2DPropBag : C1PropBag
    {
        private string _versionNumber;
        private DorviRo _dorviRo = null;
        private string _visualEffectsData;
        private bool _useAntiAliasedText;
        private bool _useAntiAliasedGraphics;
        private Title _header;
        private Title _footer;
        private Legend _legend;
        private AreaSerializer _area;
        private AlarmZonesCollection _alarmZones;
        private AxesCollectionForSerialization _axisCollection;
        private ChartGroupsCollectionForSerialization _cgCollection;
        private LabelsCollection _labelsCollection;
        private NamedStyleCollection _styleCollection;
        private AutoLabelArrangement _autoLabelArrangement = null;

        // bound to a chart: the getters read the chart's settings, CopyFrom writes a loaded bag into it
        public Chart2DPropBag(DorviRo owner)
        {
            _dorviRo = owner;
            _styleCollection = new NamedStyleCollection(owner);
        }

        // unbound: the fields hold what the serializer reads
        public Chart2DPropBag()
        {
            _header = new Title();
            _footer = new Title();
            _legend = new Legend();
            _area = new AreaSerializer();
            _alarmZones = new AlarmZonesCollection();
            _axisCollection = new AxesCollectionForSerialization();
            _cgCollection = new ChartGroupsCollectionForSerialization();
            _labelsCollection = new LabelsCollection();
            _styleCollection = new NamedStyleCollection();
            _autoLabelArrangement = new AutoLabelArrangement();
        }

        public override void ConfigureSerializer(Serializer s)
        {
            s.NonPublic = true;
            s.TargetTypes = "C1.Win.DorviRo";
        }

        #region Public props
        [XmlAttribute()]
        [DefaultValue("")]
        public string Version
        { 
            // A bound bag reports the chart's version, while a loaded value is kept in the field.
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.VersionNumber;
                else
                    return _versionNumber; 
            }
            set {_versionNumber = value;}
        }

        [CollectionElementType(typeof(NamedStyle))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NamedStyleCollection StyleCollection
        {
            // The list is rebuilt on every read, so saving captures the current styles. Because
            // that rebuild clears the list, CopyFrom reads the source's field instead of this
            // property.
            get 
            {
                _styleCollection.RefreshFromStyles();
                return _styleCollection;
            }
        }

        [CollectionElementType(typeof(ChartGroup))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartGroupsCollectionForSerialization ChartGroupsCollection
        {
            get 
            {
                // A bound bag returns the chart's groups converted to their serialization form; an
                // unbound bag returns the field the serializer filled.
                if( _dorviRo!=null)
                    return _dorviRo.ChartGroups.ChartGroupsCollection.ToSerializationForm();
                else
                    return _cgCollection;    
            }
            set
            {
                _cgCollection = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Title Header
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.Header;
                else
                    return _header;    
            }
            set{_header = value;}
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Title Footer
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.Footer;
                else
                    return _footer;    
            }
            set{_footer = value;}
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Legend Legend
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.Legend;
                else
                    return _legend;    
            }
            set{_legend = value;}
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public AreaSerializer ChartArea
        {
            get 
            {
                // A bound bag returns a serializer obtained from the chart's native area. The
                // setter only stores the field that CopyFrom later loads from.
                if( _dorviRo!=null)
                    return _dorviRo.ChartArea.NativeArea.CreateSerializer();
                else
                    return _area;    
            }
            set{_area = value;}
        }

        [CollectionElementType(typeof(Axis))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxesCollectionForSerialization Axes
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.ChartArea.Axes.ToSerializationList();
                else
                    return _axisCollection;    
            }
            set
            {
                Axis yAxis = _axisCollection[0];
                Axis xAxis = _axisCollection[1];
                Axis y2Axis = _axisCollection[2];
                _axisCollection = value;
            }
        }

        [CollectionElementType( typeof(AlarmZone))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AlarmZonesCollection AlarmZones
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.ChartArea.NativeArea.GetPlotArea().GetAlarmZones();
                else
                    return _alarmZones;    
            }
            set
            {
                _alarmZones = value;
            }
        }

        [CollectionElementType(typeof(Label))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LabelsCollection LabelsCollection
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.ChartLabels.LabelsCollection;
                else
                    return _labelsCollection;
            }
            set{_labelsCollection = value;}
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public AutoLabelArrangement AutoLabelArrangement
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.ChartLabels.AutoArrangement;
                else
                    return _autoLabelArrangement;    
            }
            set{_autoLabelArrangement = value;}
        }
        /// <summary>
        /// True only when an arrangement exists and differs from its default.
        /// </summary>
        public bool IsAutoArrangementEnabled()
        {
            AutoLabelArrangement ala = this.AutoLabelArrangement;
            if(ala != null)
              if(ala.IsDefault() == false)
                return true;
            return false;
        }

        [XmlAttribute()]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseAntiAliasedGraphics
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.UseAntiAliasedGraphics;
                else
                    return _useAntiAliasedGraphics;
            }
            set{_useAntiAliasedGraphics = value;}
        }

        [XmlAttribute()]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseAntiAliasedText
        {
            get
            {
                if(_dorviRo != null)
                    return _dorviRo.UseAntiAliasedText;
                else
                    return _useAntiAliasedText;
            }
            set{_useAntiAliasedText = value;}
        }

        // joined from 261's copy of the bag
        private ColorGeneration _colorGeneration = ColorGeneration.Custom;
        [XmlAttribute()]
        [DefaultValue(ColorGeneration.Custom)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ColorGeneration ColorGeneration
        {
            get
            {
                if (_dorviRo != null)
                    return _dorviRo.ColorGeneration;
                else
                    return _colorGeneration;
            }
            set { _colorGeneration = value; }
        }

        [DefaultValue("")]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string VisualEffectsData
        {
            get 
            {
                if( _dorviRo!=null)
                    return _dorviRo.VisualEffectsData;
                else
                    return _visualEffectsData;
            }
            set{_visualEffectsData = value;}
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Loads a deserialized bag into the bound chart. This bag must be bound, since every step
        /// writes through _dorviRo. A source of any other type is ignored without error.
        /// </summary>
        protected override void CopyFrom(XmlSerializableObject source)
        {
            Chart2DPropBag bag = null;
            if (source is Chart2DPropBag)
                bag = (Chart2DPropBag)source;
            else
                return;

            // Brackets every change between BeginInit and EndInit so the chart applies the loaded
            // settings as one batch.
            _dorviRo.BeginInit();

            // Reads the source's private fields directly. For an unbound source its getters would
            // return the same fields, apart from StyleCollection, whose getter rebuilds the list.
            _dorviRo.UseAntiAliasedText = bag._useAntiAliasedText;
            _dorviRo.UseAntiAliasedGraphics = bag._useAntiAliasedGraphics;
            _dorviRo.VisualEffectsData = bag.VisualEffectsData;
            _dorviRo.ColorGeneration = bag.ColorGeneration;
            _dorviRo.Header.baseTitle.CopyFrom( bag._header.baseTitle);
            _dorviRo.Footer.baseTitle.CopyFrom( bag._footer.baseTitle);
            _dorviRo.Legend.baseLegend.CopyFrom( bag._legend.baseLegend);
            // On an unbound source this getter returns the loaded _area field.
            _dorviRo.ChartArea.NativeArea.LoadFromSerializer( bag.ChartArea);
            _dorviRo.ChartArea.NativeArea.GetPlotArea().GetAlarmZones().CopyFrom( bag._alarmZones);
            // Axes are matched by position: 0 is X, 1 is Y, 2 is Y2 (the order of the chart's Axes); missing entries leave the
            // axis unchanged.
            if (bag._axisCollection.Count >= 1)
                _dorviRo.ChartArea.NativeArea.GetAxisX().CopyFrom(bag._axisCollection[0]._axis);
            if (bag._axisCollection.Count >= 2)
                _dorviRo.ChartArea.NativeArea.GetAxisY().CopyFrom(bag._axisCollection[1]._axis);
            if (bag._axisCollection.Count >= 3)
                _dorviRo.ChartArea.NativeArea.GetAxisY2().CopyFrom(bag._axisCollection[2]._axis);
            // Styles are replaced only when the loaded list is non-empty; otherwise the chart
            // keeps its current context. This runs after the axes are copied.
            if (bag._styleCollection.Count > 0)
                _dorviRo.StyleContext = bag._styleCollection.ApplyStyles( _dorviRo._GetValueFromFont);
            
            // Runs after both the axes and the styles are loaded, so every axis border ends up
            // None whatever the saved data held.
            _dorviRo.ChartArea.NativeArea.GetAxisY().m_ChartStyle.Border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.None;
            _dorviRo.ChartArea.NativeArea.GetAxisX().m_ChartStyle.Border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.None;
            _dorviRo.ChartArea.NativeArea.GetAxisY2().m_ChartStyle.Border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.None;

            // Only the first two chart groups are copied; any further saved groups are ignored.
            if (bag._cgCollection.Count >= 1)
                _dorviRo.ChartGroups.Groups[0].CopyFrom( bag._cgCollection[0]);
            if (bag._cgCollection.Count >= 2)
                _dorviRo.ChartGroups.Groups[1].CopyFrom( bag._cgCollection[1]);

            // Clearing first makes the loaded labels replace the existing ones instead of being
            // added to them.
            _dorviRo.ChartLabels.LabelsCollection.Clear();
            _dorviRo.ChartLabels.LabelsCollection.CopyLabelsFrom( bag._labelsCollection);
            _dorviRo.ChartLabels.AutoArrangement.CopyFrom( bag._autoLabelArrangement);
            
            // Runs after the labels are copied, so "LabelN" image targets can find their labels.
            _RecontainerImages();

            //Hardset the fore color and background color so base and chart are in sync
            if (((Control)_dorviRo).BackColor != _dorviRo.Style.BackColor)
                ((Control)_dorviRo).BackColor = _dorviRo.Style.BackColor;
            if (((Control)_dorviRo).ForeColor != _dorviRo.Style.ForeColor)
                ((Control)_dorviRo).ForeColor = _dorviRo.Style.ForeColor;
            if ( ((Control)_dorviRo).Font != _dorviRo.Style.Font)
                ((Control)_dorviRo).Font = _dorviRo.Style.Font;
            
            _dorviRo.EndInit();
        }

        /// <summary>
        /// Matches the parallel arrays m_images and m_ImageParents by index. "Header" and "Footer"
        /// go to the titles, and a name like "Label3" goes to ChartLabels[3]. Other names are
        /// ignored.
        /// </summary>
        private void _RecontainerImages()
        {
            //Reassign images
            Image[] images = _dorviRo.m_images;
            string[] imageNames = _dorviRo.m_ImageParents;
            // With missing arrays or a length mismatch, nothing is assigned, but both arrays are
            // still cleared below.
            if ( images != null && imageNames != null && images.Length == imageNames.Length)
            {
                for ( int i=0; i<images.Length; i++)
                {
                    switch ( imageNames[i])
                    {
                        case "Header":
                            _dorviRo.Header.Image = images[i];
                            break;
                        case "Footer":
                            _dorviRo.Footer.Image = images[i];
                            break;
                        default:
                            // Remove(0,5) strips the five-letter "Label" prefix. A non-numeric
                            // suffix or an index with no matching label is swallowed, and that
                            // image is dropped.
                            if (imageNames[i].StartsWith("Label"))
                            {
                                try
                                {
                                    string idxStr = imageNames[i].Remove(0,5);
                                    int idx = int.Parse(idxStr);
                                    _dorviRo.ChartLabels[idx].Image = images[i];
                                }
                                catch
                                {}
                            }
                            break;
                    }
                }
            }
            // Clearing both arrays means each set of pending images is attached only once.
            _dorviRo.m_images = null;
            _dorviRo.m_ImageParents = null;
        }

        /// <summary>
        /// Clears the initializing flag through the baseChart cast; an unbound bag does nothing.
        /// </summary>
        protected override void ResetChart()
        {
            if( _dorviRo != null) 
                ((baseChart)_dorviRo).initializing = false;
        }
        #endregion
    }
    #endregion
}
namespace C1.Win.DorviRo
{	   
    /// <summary>
    /// <para>Provides interpolation algorithm.</para>
    /// </summary>
    /// <remarks>
    /// <para>Spline interpolation is used when it is requested and the X values of the
    /// points are monotonic; otherwise linear interpolation is used.</para>
    /// </remarks>
    internal class SplineInterpolator
    {
        /// <summary>
        /// Sort key for a point: X first. Equal X values fall back to the priority, or to Y when
        /// the priorities are equal.
        /// </summary>
        internal class SplinePoint: IComparable
        {
            public double X = 0;
            public double Y = 0;
            /// <summary>
            /// Original input index, used to keep equal-X points in input order. It is 0 when
            /// constructed without a priority.
            /// </summary>
            private int XPrior = 0;
            public SplinePoint(double x, double y) { X = x; Y = y; }
            public SplinePoint(double x, double y, int xPriority) { this.X = x; this.Y = y; XPrior = xPriority; }
            public SplinePoint(DataPoint p) { this.X = p.X; this.Y = p.Y; }
            public SplinePoint(DataPoint p, int xPriority) { this.X = p.X; this.Y = p.Y; XPrior = xPriority; }
            /// <summary>
            /// (2,5) with priority 0 sorts before (2,1) with priority 1, whatever their Y values.
            /// With both priorities 0, Y decides, so (2,1) comes first.
            /// </summary>
            public int CompareTo(object o)
            {
                int ret = 0;
                SplinePoint o2 = (SplinePoint)o;
                if (this.X < o2.X) ret = -1;
                else if (this.X > o2.X) ret = 1;
                else if (this.XPrior == o2.XPrior)
                {
                    if (this.Y < o2.Y) ret = -1;
                    else if (this.Y > o2.Y) ret = 1;
                }
                else
                {
                    if (this.XPrior < o2.XPrior) ret = -1;
                    else if (this.XPrior > o2.XPrior) ret = 1;
                }

                return ret;
            }
            public DataPoint ToPoint() { return new DataPoint(X, Y); }
        };

        /// <summary>
        /// sortedPoints is always ascending by X after LoadPoints. secondDerivatives is a lazily
        /// built cache, one entry per sorted point.
        /// </summary>
        internal SplinePoint[] sortedPoints = null;
		/// <summary>
		/// Selects spline evaluation in Evaluate. LoadPoints forces it to false when the X values
		/// are not strictly monotonic.
		/// </summary>
		internal bool	preserveOrder = false;
		internal bool	isNonMonotonic = false;
        internal bool extrapolate = false;
        internal double[] secondDerivatives = null;
        /// <summary>
        /// A forward-only segment cursor shared by CalcLinear and CalcSpline. It is -1 until the
        /// first evaluation after a reset.
        /// </summary>
        private int m_ind = -1; // last used index

        /// <summary>
        /// <para>Construct <see cref="SplineInterpolator"/> object with specified points.</para>
        /// </summary>
        /// <param name="points">Array of points to be interpolated.</param>
        internal SplineInterpolator(DataPoint[] points)
        {
            LoadPoints(points);
        }
        /// <summary>
        /// <para>Construct <see cref="SplineInterpolator"/> object with specified points
        /// depending on continuity condition.</para>
        /// </summary>
        /// <param name="points">Array of points to be interpolated.</param>
        /// <param name="isContinuity">Continuity condition.</param>
        internal SplineInterpolator(DataPoint[] points, bool isContinuity)
        {
            preserveOrder = isContinuity;
            LoadPoints(points);
        }
        /// <summary>
        /// <para>Construct <see cref="SplineInterpolator"/> object with specified points
        /// depending on continuity condition and extrapolation condition.</para>
        /// </summary>
        /// <param name="points">Array of points to be interpolated.</param>
        /// <param name="isContinuity">Continuity condition.</param>
        /// <param name="allowExtrapolation">Values outside the X range of the points are extrapolated.</param>
        internal SplineInterpolator(DataPoint[] points, bool isContinuity, bool allowExtrapolation)
        {
            preserveOrder = isContinuity;
            LoadPoints(points);
            // LoadPoints does not read extrapolate, so setting it afterwards changes nothing about
            // the sort.
            extrapolate = allowExtrapolation;
        }

        /// <summary>
        /// <para>The method sorts the points by X values.</para>
        /// </summary>
        /// <param name="points">Array of points to be interpolated.</param>
        internal void LoadPoints(DataPoint[] points)
        {
            // Checks whether the X values are strictly increasing or strictly decreasing, then
            // sorts copies ascending by X. Neither the cursor nor the cached derivatives are
            // cleared here, so reloading points needs ResetCache as well.
            int count = points.Length;
            int idx = 0;
            sortedPoints = new SplinePoint[count];

            // Zero or one point, or equal first two X values, counts as non-monotonic. The
            // short-circuit avoids reading points[1] when there is at most one point.
            isNonMonotonic = (count <= 1) || (points[0].X == points[1].X);

            if (isNonMonotonic == false)
            {
                if (points[0].X < points[1].X)
                {
                    idx = 2;
                    for (; idx < count; idx++)
                    {
                        if (points[idx - 1].X >= points[idx].X) 
                            break;
                    }
                }
                else
                {
                    idx = 2;
                    for (; idx < count; idx++)
                    {
                        if (points[idx - 1].X <= points[idx].X) 
                            break;
                    }
                }
                // idx reaches count only if every step kept the same strict direction. For X
                // values 1, 3, 2, the loop breaks at idx 2, so the points are non-monotonic.
                isNonMonotonic = (idx != count);
            }
            
            // Spline evaluation is dropped for non-monotonic data, so Evaluate falls back to
            // linear.
            if (preserveOrder && isNonMonotonic) preserveOrder = false;

            // No priority is needed here because strictly monotonic X values have no ties. A
            // descending input is simply reversed by the sort.
            if (preserveOrder)
            {
                idx = 0;
                for (; idx < count; idx++)
                    sortedPoints[idx] = new SplinePoint(points[idx]);
            }
            else
            {
                // The input index becomes the priority, so points sharing an X stay in their input
                // order after sorting.
                idx = 0;
                for (; idx < count; idx++)
                    sortedPoints[idx] = new SplinePoint(points[idx], idx);
            }
            // The sort runs in both branches, so the point list is ascending by X either way.
            Array.Sort(sortedPoints);
        }

        internal bool IsPreserveOrder()
        {
            return preserveOrder;
        }

        internal bool IsNonMonotonic()
        {
            return isNonMonotonic;
        }
		
		/// <summary>
		/// Return sorted X values
		/// </summary>
		internal double[] GetXValues()
		{
			// Returns a new array of the sorted X values, ascending.
			int cnt = sortedPoints.Length;
			double[] xy = new double[cnt];
			for (int i=0; i<cnt; i++)
				xy[i] = sortedPoints[i].X;
			return xy;
		}
		
        /// <summary>
        /// Return sorted pair of points
        /// </summary>
        internal DataPoint[] GetPoints()
        {
            int count = sortedPoints.Length;
            DataPoint[] p = new DataPoint[count];
            for (int i = 0; i < count; i++)
            {
                p[i] = this.sortedPoints[i].ToPoint();
            }
            return p;
        }

        /// <summary>
        /// Needed before evaluating at an X smaller than the previous one, because the cursor only
        /// moves forward. The cached derivatives are kept.
        /// </summary>
        internal void ResetCursor()
        {
            m_ind = -1;
        }

        /// <summary>
        /// Also discards the second derivatives, which must be rebuilt after the points change.
        /// </summary>
        internal void ResetCache()
        {
            m_ind = -1;
            secondDerivatives = null;
        }

        private void GetLine(SplinePoint p0, SplinePoint p1, out double k, out double b)
        {
            // Slope and intercept of the line through two points. Equal X values divide by zero in
            // double arithmetic and give infinity or NaN instead of an exception.
            k = (p1.Y - p0.Y) / (p1.X - p0.X);
            b = p0.Y - k * p0.X;
        }

        /// <summary>
        /// The method calculates interpolated value using linear method.
        /// </summary>
        /// <param name="x">X value</param>
        /// <returns>Interpolated value</returns>
        private double CalcLinear(double x)
        {
            // With points (0,0), (2,4), (4,0) and a fresh cursor, x = 3 moves the cursor to 1, the
            // last segment start. The line through (2,4) and (4,0) has k = -2 and b = 8, giving 2.
            // No points gives 0; a single point gives its Y only at its exact X, and 0 elsewhere.
            if (sortedPoints.Length > 0)
            {
                int count = sortedPoints.Length;

                if (count == 1 && x == sortedPoints[0].X)
                    return sortedPoints[0].Y;
                if (count < 2)
                    return 0;

                double k = 1;
                double b = 0;

                // First evaluation after a reset. Left of the first point, the cursor stays -1, so
                // the next call starts over.
                if (m_ind == -1)
                {
                    if (x <= sortedPoints[0].X)
                    {
                        if (x == sortedPoints[0].X)
                        {
                            m_ind = 0;
                            return sortedPoints[0].Y;
                        }
                        if (extrapolate == false)
                            return 0;
                        // Extrapolates left of the range along the line through the first two
                        // sorted points.
                        GetLine(sortedPoints[0], sortedPoints[1], out k, out b);
                    }
                    else
                        m_ind = 0;
                }

                if (m_ind >= 0)
                {
                    // The cursor stops at count - 2, the start of the last segment, and returns a
                    // point's Y exactly when x lands on it.
                    while (m_ind < count - 2 && sortedPoints[m_ind + 1].X <= x)
                    {
                        if ((x == sortedPoints[m_ind + 1].X) && (m_ind < count - 3) &&
                            (x == sortedPoints[m_ind + 1].X))
                        {
                            m_ind++;
                            return sortedPoints[m_ind].Y;
                        }
                        m_ind++;
                    }
                    if (x == sortedPoints[m_ind].X)
                        return sortedPoints[m_ind].Y;

                    int ind = m_ind;
                    // Only reached when the cursor arrived at count - 1, as CalcSpline can leave
                    // it. It then returns 0 without extrapolation, or uses the last segment with
                    // it.
                    if (ind >= count - 1)
                    {
                        if (extrapolate == false)
                            return 0;
                        else
                            ind = count - 2;
                    }
                    GetLine(sortedPoints[ind], sortedPoints[ind + 1], out k, out b);
                }
                return k * x + b;
            }
            return 0;
        }

        /// <summary>
        /// The method calculates interpolated value using spline method.
        /// </summary>
        /// <param name="x">X value</param>
        /// <returns>Interpolated value</returns>
        private double CalcSpline(double x)
        {
            // Builds the second derivatives once and caches them, then evaluates the cubic on the
            // segment holding x.
            int i = 0;
            int j = 0;
            // firstly calculate second derivatives if necessary
            if (secondDerivatives == null && sortedPoints.Length > 0)
            {
                int n = sortedPoints.Length;

                // With three or fewer points, every call goes to CalcLinear and no derivatives are
                // cached.
                if (n <= 3) return CalcLinear(x);

                // following algoriths are used here: spline interpolation for array
                // with different intervals from Numerical Recipes: FORTRAN, 2 Edition, pp. 109

                double[] u = new double[n - 1];
                double[] mc = new double[n];

                SplinePoint[] dp = sortedPoints;

                /* applying the boundary conditions of natural splines */
                u[0] = 0;
                mc[0] = 0;
                mc[n - 1] = 0;

                i = 1;
                // Forward sweep of the tridiagonal system. mc[i] holds the elimination factor for
                // now, and u[i] holds the reduced right-hand side built from the change in slope
                // between neighbouring segments.
                for (; i < n - 1; i++)
                {
                    double p1 = dp[i].X - dp[i - 1].X;
                    double q1 = dp[i].Y - dp[i - 1].Y;
                    double p2 = dp[i + 1].X - dp[i].X;
                    double q2 = dp[i + 1].Y - dp[i].Y;
                    double p = p2 + p1;

                    double sig = p1 / p; // (xi-xi-1)/(xi+1-xi-1)
                    double c = sig * mc[i - 1] + 2;

                    mc[i] = (sig - 1) / c;

                    u[i] = (6.0 * (q2 / p2 - q1 / p1) / p - sig * u[i - 1]) / c;
                }

                j = n - 2;
                // Back substitution from mc[n-1] = 0 turns mc into the second derivatives, leaving
                // both ends at zero.
                for (; j >= 0; j--)
                    mc[j] = mc[j] * mc[j + 1] + u[j];

                secondDerivatives = mc;
                dp = null;
                mc = null;
            }

            if (secondDerivatives != null)
            {
                int n = sortedPoints.Length;

                // the most case speed is performed because x value is increasing yet
                if (m_ind == -1)
                {
                    // Delegates to CalcLinear, which returns 0 or extrapolates left of the range.
                    if (x < sortedPoints[0].X)
                        return CalcLinear(x); // x < minimal x

                    m_ind = 0;
                }

                while (m_ind < n - 1 && sortedPoints[m_ind + 1].X <= x) m_ind++;
                // At or past the last point the spline falls back to linear.
                if (m_ind >= n - 1) return CalcLinear(x); // x > maximal x

                // With A = tmp_k and B = tmp_kk, the result is A·y_lo + B·y_hi plus a curvature
                // term. At the midpoint, A = B = 0.5, so the result is the mean of the two Ys
                // minus (M_lo + M_hi)·h²/16.
                int klo = m_ind;
                int khi = m_ind + 1;

                double h = sortedPoints[khi].X - sortedPoints[klo].X;

                double tmp_k = (sortedPoints[khi].X - x) / h;
                double tmp_kk = (x - sortedPoints[klo].X) / h;

                double yy = tmp_k * sortedPoints[klo].Y + tmp_kk * sortedPoints[khi].Y +
                    ((tmp_k * tmp_k * tmp_k - tmp_k) * secondDerivatives[klo] + (tmp_kk * tmp_kk * tmp_kk - tmp_kk) * secondDerivatives[khi]) * (h * h) / 6;

                return yy;
            }
            return 0;
        }

        /// <summary>Return interpolated value.</summary>
        /// <param name="x">X value</param>
        /// <returns>Interpolated y value</returns>
        public double Evaluate(double x)
        {
            double ret;
            // Uses the spline only when continuity was requested and the points passed the
            // monotonic check. Successive x values must not decrease unless ResetCursor is called
            // between them.
            if (preserveOrder)
                ret = CalcSpline(x);
            else
                ret = CalcLinear(x);
            return ret;
        }
    }
}
