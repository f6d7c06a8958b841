/*
 * Converts chart data to and from a flat, attribute-based form for designer and XML persistence,
 * and back again. A ChartDataSerializer built from a ChartData takes a snapshot of its hole value,
 * layout, default flag, trend lines, functions, point styles and highlight. It also wraps each
 * data series in a DataSeriesSerializer. SaveTo writes that snapshot back, rebuilding the series
 * list in stored order. Each series keeps its numeric arrays as semicolon-joined strings, and
 * keeps its five value types and five data field names as semicolon lists. When copied back, line,
 * symbol, fill and histogram objects are re-pointed at the series that now holds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;

using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Holds one chart's data settings in a serializable shape. It is filled either by the designer
    /// through the parameterless constructor and property setters, or from a live ChartData through
    /// the other constructor.
    /// </summary>
    internal class ChartDataSerializer
	{
		//---------------------------------------------------------------------
		#region ** fields
		internal TrendLinesCollection			TrendLines;

		/// <summary>
		/// Functions, TrendLines and PointStyles are taken as the same objects the ChartData holds,
		/// not wrapped, and are handed back as they are in SaveTo.
		/// </summary>
		internal FunctionsCollection			Functions;

		internal PointStylesCollection			PointStyles;

		internal DataHighlight					Highlight2;

		private Chart2DLayoutEnum m_layout = Chart2DLayoutEnum.ArrayLayout;
		/// <summary>
		/// This must stay equal to the DefaultValue on Hole, so an unchanged hole value is left out
		/// of the XML.
		/// </summary>
		private double m_hole = 3.4028234663852886E+38;
		private bool m_defaultSet = false;
		private DataSeriesCollectionSerializer m_dataSeriesCollection = null;

        public ChartDataSerializer()
        {
            // The collection properties below have getters only, so a deserializer can only fill
            // these instances; that is why they must be created non-null here.
            m_dataSeriesCollection = new DataSeriesCollectionSerializer();
            TrendLines = new TrendLinesCollection();
            Functions = new FunctionsCollection();
            PointStyles = new PointStylesCollection();
            Highlight2 = new DataHighlight();
        }

        /// <summary>
        /// A null chartData leaves every field at its initializer. The collections are then null,
        /// because the ChartData constructor does not chain to the parameterless one.
        /// </summary>
        private void InitData(ChartData chartData)
		{
			if (chartData == null) return;

			m_hole = chartData.holeValue;
            m_layout = chartData.layout;
			m_defaultSet = chartData.defaultSet;
			// Only the series are wrapped one by one; the remaining collections are assigned
			// directly.
			m_dataSeriesCollection = new DataSeriesCollectionSerializer(chartData.SeriesList);
            TrendLines = chartData.TrendsList;
            Functions = chartData.FunctionsList;
			PointStyles = chartData.PointStylesList;
            Highlight2 = chartData.HighLight;
		}

		// constructor
		public ChartDataSerializer(ChartData chartData)
		{
			this.InitData(chartData);
		}

		/// <summary>
		/// Pushes the snapshot into chartData; null is ignored. ApplyTo clears the target series
		/// list before rebuilding it, so the ChartData's old series objects are replaced rather
		/// than merged.
		/// </summary>
		internal void SaveTo(ChartData chartData)
		{
			if (chartData == null) return;

            chartData.holeValue = m_hole;
            chartData.layout = m_layout;
            chartData.defaultSet = m_defaultSet;
			m_dataSeriesCollection.ApplyTo(chartData.SeriesList);
            chartData.SetTrendLines(TrendLines);
            chartData.SetFunctions(Functions);
			chartData.SetPointStyles(PointStyles);
            chartData.SetHighlight(Highlight2);
        }
		#endregion
		
		//---------------------------------------------------------------------
		#region ** properties

		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(Chart2DLayoutEnum.ArrayLayout)]
        public Chart2DLayoutEnum Layout
        {
            get { return m_layout; }
            set { m_layout = value; }
        }

		/// <summary>
		/// XmlAttribute puts the value on the element itself; DefaultValue lets it be skipped when
		/// it equals the initial value.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(3.4028234663852886E+38)]
		public double Hole
		{
			get { return m_hole; }
			set { m_hole = value; }
		}

		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(false)]
		public bool DefaultSet
		{
			get { return m_defaultSet; }
			set { m_defaultSet = value; }
		}

		/// <summary>
		/// Content visibility makes the designer serialize the items inside this getter-only
		/// collection. CollectionElementType names the item type to create when reading them back.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		CollectionElementType(typeof(C1.Win.DorviRo.DataSeriesSerializer))]
		public DataSeriesCollectionSerializer DataSeriesCollection
		{
			get { return m_dataSeriesCollection; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		CollectionElementType(typeof(C1.Win.DorviRo.TrendLine))]
		public TrendLinesCollection TrendsList
		{
			get { return TrendLines; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FunctionsCollection FunctionsList
		{
			get { return Functions; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		CollectionElementType(typeof(C1.Win.DorviRo.PointStyle))]
		public PointStylesCollection PointStylesList
		{
			get { return PointStyles; }
		}

		/// <summary>
		/// Unlike the other collection-like members, the highlight can be replaced as a whole
		/// through this setter.
		/// </summary>
		public DataHighlight Highlight
		{
			get { return Highlight2; }
			set { Highlight2 = value; }
		}

		/// <summary>
		/// Reports whether the highlight differs from its defaults, judged by DataHighlight itself.
		/// </summary>
		public bool HasHighlight()
		{
			return Highlight2.HasNonDefaultSettings();
		}
		#endregion
	}

	//=========================================================================
	#region ** DataSeriesCollectionSerializer
	//-------------------------------------------------------------------------
	internal class DataSeriesCollectionSerializer : CollectionBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DataSeriesCollectionSerializer()
		{}

		/// <summary>
		/// Adds one DataSeriesSerializer per series, in enumeration order. ApplyTo later recreates
		/// the series in this same order. Adding through InnerList skips CollectionBase's OnInsert
		/// and OnValidate hooks.
		/// </summary>
		public DataSeriesCollectionSerializer(ChartDataSeriesCollection dataSeriesCollection)
		{
			DataSeriesSerializer dataSeriesSerializer;
			foreach (ChartDataSeries dataSeries in dataSeriesCollection)
			{
				dataSeriesSerializer = new DataSeriesSerializer(dataSeries);
				this.InnerList.Add(dataSeriesSerializer);
			}
		}

		/// <summary>
		/// Clears the target, then adds one new series per stored serializer and copies into it.
		/// Three stored entries always yield exactly three series; an empty serializer leaves the
		/// target empty.
		/// </summary>
		public void ApplyTo(ChartDataSeriesCollection dataSeriesCollection)
		{
			dataSeriesCollection.Clear();
			ChartDataSeries dataSeries;
			foreach (DataSeriesSerializer dataSeriesSerializer in this)
			{
				dataSeries = dataSeriesCollection.AddNewSeries();
                dataSeriesSerializer.CopyTo(dataSeries);
			}
		}

		/// <summary>
		/// Typed access over the untyped InnerList. The getter's cast throws if a
		/// non-DataSeriesSerializer object was ever stored there.
		/// </summary>
		public DataSeriesSerializer this[int index]
		{
			get { return (DataSeriesSerializer)this.InnerList[index]; }
			set { this.InnerList[index] = value; }
		}
	}
	#endregion

	//=========================================================================
    #region ** DataSeriesSerializer
    //-------------------------------------------------------------------------
    [TypeConverter(typeof(dorviRoTypeConverter))]
    internal class DataSeriesSerializer
    {
        /// <summary>
        /// Stripped from type names when saving and added back when loading a name that has no dot.
        /// </summary>
        const string c_strNamespaceSystem = "System.";

        #region ** fields

        private FitTypeEnum m_fitType = FitTypeEnum.Line;
        private ChartLineStyle m_lineStyle = null;
        private ChartSymbolStyle m_symbolStyle = null;
        private string m_label = null;
        private int m_offset = 0;
        private SeriesDisplayEnum m_display = SeriesDisplayEnum.Show;
        private bool m_legEntry = true;
        private bool m_bEnumerate = false;
        /// <summary>
        /// X and Y through Y3 hold the series arrays as strings of doubles separated by ';'.
        /// </summary>
        private string m_x = string.Empty;
        private string m_y = string.Empty;
        private string m_y1 = string.Empty;
        private string m_y2 = string.Empty;
        private string m_y3 = string.Empty;
        /// <summary>
        /// Five type names, one per value array, in X, Y, Y1, Y2, Y3 order.
        /// </summary>
        private string m_dataTypes = string.Empty;
        /// <summary>
        /// Five data field names joined by ';'. A series with no bound fields saves as ";;;;",
        /// which matches the DefaultValue on DataFields, so it is not written.
        /// </summary>
        private string m_dataFields = string.Empty;
        private string m_tag = string.Empty;
        private string m_tooltipText = string.Empty;
        private string m_tooltipTextLegend = string.Empty;
        private FillStyle m_fillStyle = null;
        /// <summary>
        /// Defaults here mirror the DefaultValue attributes on the matching properties; the two
        /// must change together.
        /// </summary>
        private int m_plotFilter = 1;
        private PlotFilterMethodEnum m_plotFilterMethod = PlotFilterMethodEnum.None;
        private ChartHistogram m_histogram = null;

        // Data Labels
        private bool m_bDLVisible = false;
        /// <summary>
        /// These seven fields are copied only when the series has a dataLabel object, in both
        /// directions.
        /// </summary>
        private string m_sDLText = "";
        private int m_iDLOffset = 0;
        private LabelCompassEnum m_DLCompass = LabelCompassEnum.East;
        private string m_sDLStyle = "";
        private int m_iDLFilter = 1;
        private bool m_bDLConnected = false;

        #endregion
		
        //---------------------------------------------------------------------
		#region ** properties

        // Data label visibility.
        [DefaultValue(false)]
		public bool DLVisible{
			get { return  m_bDLVisible; }
			set { m_bDLVisible = value;}
		}

		// Data label text.
        [DefaultValue("")]
		public string DLText{
			get { return  m_sDLText; }
			set { m_sDLText = value;}
		}

		// Data label offset.
        [DefaultValue(0)]
		public int DLOffset{
			get { return  m_iDLOffset; }
			set { m_iDLOffset = value;}
		}

		// Data label location.
        [DefaultValue(LabelCompassEnum.East)]
		public LabelCompassEnum DLCompass{
			get { return m_DLCompass; }
			set { m_DLCompass = value;}
		}

		// Data label style name.
        [DefaultValue("")]
        public string DLStyle
        {
			get { return m_sDLStyle; }
			set { m_sDLStyle = value;}
		}

		// Data label filter.
        [DefaultValue(1)]
		public int DLFilter{
			get { return m_iDLFilter; }
			set { m_iDLFilter = value;}
		}

		// Data label connect.
        [DefaultValue(false)]
		public bool DLConnected{
			get { return  m_bDLConnected; }
			set { m_bDLConnected = value;}
		}

		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(FitTypeEnum.Line)]
        public FitTypeEnum FitType
		{
			get {return m_fitType;}
			set {m_fitType = value;}
		}

        /// <summary>
        /// No DefaultValue is given, so null means no line style was captured.
        /// </summary>
        public ChartLineStyle LineStyle
		{
			get {return m_lineStyle;}
			set {m_lineStyle = value;}
		}
		
		public ChartSymbolStyle SymbolStyle
		{
			get {return m_symbolStyle;}
			set {m_symbolStyle = value;}
		}

        public string SeriesLabel
        {
            get { return m_label; }
            set { m_label = value; }
        }

		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(0)]
        public int Offset
        {
			get {return m_offset;}
			set {m_offset = value;}
		}
		
		[DefaultValue(SeriesDisplayEnum.Show)]
        public SeriesDisplayEnum Display
		{
			get {return m_display;}
			set {m_display = value;}
		}
		
		[DefaultValue(true)]
        public bool LegendEntry
		{
			get {return m_legEntry;}
			set {m_legEntry = value;}
		}

		[DefaultValue("")]
        public string X
		{
			get {return m_x;}
			set {m_x = value;}
		}
		
		[DefaultValue("")]
        public string Y
		{
			get {return m_y;}
			set {m_y = value;}
		}
		
		[DefaultValue("")]
        public string Y1
		{
			get {return m_y1;}
			set {m_y1 = value;}
		}

		[DefaultValue("")]
        public string Y2
		{
			get {return m_y2;}
			set {m_y2 = value;}
		}

		[DefaultValue("")]
        public string Y3
		{
			get {return m_y3;}
			set {m_y3 = value;}
		}

        /// <summary>
        /// No DefaultValue is given, so the type list is always written once captured.
        /// </summary>
        public string DataTypes
		{
			get {return m_dataTypes;}
			set {m_dataTypes = value;}
		}

		[DefaultValue(";;;;")]
        public string DataFields
		{
			get {return m_dataFields;}
			set {m_dataFields = value;}
		}
        
        [DefaultValue("")]
        public string Tag
        {
			get {return m_tag;}
			set {m_tag = value;}
        }
        
		[DefaultValue("")]
		public string TooltipText
        {
			get {return m_tooltipText;}
			set {m_tooltipText = value;}
		}
        
		[DefaultValue("")]
		public string TooltipTextLegend
        {
			get {return m_tooltipTextLegend;}
			set {m_tooltipTextLegend = value;}
		}

		public FillStyle FillStyle
		{
			get {return m_fillStyle;}
			set {m_fillStyle = value;}
		}

        /// <summary>
        /// True only when a fill style exists and is not at its default settings.
        /// </summary>
        public bool HasFillStyle()
        {
            return (m_fillStyle != null && !m_fillStyle.IsDefault);
        }
        
		public ChartHistogram Histogram
		{
			get {return m_histogram;}
			set {m_histogram = value;}
		}

        /// <summary>
        /// Same test as HasFillStyle, applied to the histogram.
        /// </summary>
        public bool HasHistogram()
        {
            return (m_histogram != null && !m_histogram.IsDefault);
        }

		[DefaultValue(1)]
        public int PlotFilter
		{
			get {return m_plotFilter;}
			set {m_plotFilter = value;}
		}

		[DefaultValue(PlotFilterMethodEnum.None)]
		public PlotFilterMethodEnum PlotFilterMethod
		{
			get {return m_plotFilterMethod;}
			set {m_plotFilterMethod = value;}
		}

		// autonumber x values
		[DefaultValue(false)]
		public bool AutoEnumerate
		{
			get {return m_bEnumerate;}
			set {m_bEnumerate = value;}
		}

		/// <summary>
		/// Each read re-parses m_x, and each write replaces it, so nothing is cached between the
		/// string and the array.
		/// </summary>
		internal double[] XValues
		{
			get 
			{
				return this.SplitDoubles(m_x);
			}
			set
			{
				m_x = this.ConcateDoubles(value);
			}
		}
		
		internal double[] YValues
		{
			get 
			{
				return this.SplitDoubles(m_y);
			}
			set
			{
				m_y = this.ConcateDoubles(value);
			}
		}

		internal double[] Y1Values
		{
			get 
			{
				return this.SplitDoubles(m_y1);
			}
			set
			{
				m_y1 = this.ConcateDoubles(value);
			}
		}

		internal double[] Y2Values
		{
			get 
			{
				return this.SplitDoubles(m_y2);
			}
			set
			{
				m_y2 = this.ConcateDoubles(value);
			}
		}

		internal double[] Y3Values
		{
			get 
			{
				return this.SplitDoubles(m_y3);
			}
			set
			{
				m_y3 = this.ConcateDoubles(value);
			}
		}
		#endregion

        //---------------------------------------------------------------------
		#region ** constructor

		public DataSeriesSerializer(){}
        /// <summary>
        /// Copies a live series into this object; null leaves all defaults. Y1, Y2 and Y3 come from
        /// the Z, W and V arrays. Arrays and value types are captured only when a seriesCalculator
        /// exists, but data fields are always captured.
        /// </summary>
        public DataSeriesSerializer(ChartDataSeries dataSeries)
		{
			if(dataSeries == null) return;

			m_label = dataSeries.label;
			m_fitType = dataSeries.fitType;
			m_lineStyle = dataSeries.lineStyleValue;
			m_symbolStyle = dataSeries.symbolStyleValue;
			m_offset = dataSeries.offset;
			m_legEntry = dataSeries.legendEntry;
			m_display = dataSeries.display;
			m_bEnumerate = dataSeries.autoEnumerate;

			ChartSeriesValues dataValues = dataSeries.seriesCalculator;
			if( dataValues != null)
			{
				XValues = dataValues.XArray;
				YValues = dataValues.YArray;
				Y1Values = dataValues.ZArray;
				Y2Values = dataValues.WArray;
				Y3Values = dataValues.VArray;
				// SaveDataType reads ValueTypes[0] through [4], so the series must expose at least
				// five value types.
				this.SaveDataType(dataValues);
			}

            this.SaveDataField(dataSeries);

			// Only a string tag is kept; a tag of any other type is dropped.
			if(dataSeries.tag is string)
				m_tag = (string)dataSeries.tag;

			m_tooltipText = dataSeries.tooltipTextValue;
			m_tooltipTextLegend = dataSeries.tooltipTextLegendValue;
			m_fillStyle = dataSeries.fillStyleValue;
			m_plotFilter = dataSeries.plotFilterValue;

			m_plotFilterMethod = dataSeries.plotFilterMethodValue;

			// Data labels
			if (dataSeries.dataLabel != null)
			{
				m_bDLVisible = dataSeries.dataLabel.Visible;
				m_sDLText = dataSeries.dataLabel.Text;
				m_iDLOffset = dataSeries.dataLabel.Offset;
				m_DLCompass = dataSeries.dataLabel.Compass;
				m_iDLFilter = dataSeries.dataLabel.Filter;
				m_bDLConnected = dataSeries.dataLabel.Connected;
				//Set style name
				if (dataSeries.dataLabel._style.IsNamed())
					m_sDLStyle = dataSeries.dataLabel.StyleName;
                else
                    m_sDLStyle = "";
			}

			m_histogram = dataSeries.histogramValue ;
		}

		/// <summary>
		/// Writes this object into dataSeries, which ApplyTo has just created. Null is ignored.
		/// Each step depends on the series already existing.
		/// </summary>
		public void CopyTo(ChartDataSeries dataSeries)
		{
			if(dataSeries == null)return;

			dataSeries.label = m_label;
			dataSeries.fitType = m_fitType;
			dataSeries.lineStyleValue = m_lineStyle;
			// The style objects come from this serializer, so their owner is reset to point at the
			// series that now holds them.
			if (dataSeries.lineStyleValue != null) dataSeries.lineStyleValue.owner = dataSeries;
			dataSeries.symbolStyleValue = m_symbolStyle;
			if (dataSeries.symbolStyleValue != null) dataSeries.symbolStyleValue.owner = dataSeries;
			dataSeries.offset = m_offset;
			dataSeries.display = m_display;
			dataSeries.legendEntry = m_legEntry;
			dataSeries.autoEnumerate = m_bEnumerate;

			ChartSeriesValues dataValues = dataSeries.seriesCalculator;
			if( dataValues != null)
            {
                dataValues.XArray = XValues;
                dataValues.YArray = YValues;
				dataValues.ZArray = Y1Values;
                dataValues.WArray = Y2Values;
				dataValues.VArray = Y3Values;
				// The value types are applied after the arrays are assigned, inside the same
				// seriesCalculator check used when saving.
				this.ApplyDataType(dataValues);
			}

            this.ApplyDataField(dataSeries);

			// An empty tag leaves whatever tag the new series already has.
			if(m_tag.Length != 0)
				dataSeries.tag = m_tag;

			dataSeries.tooltipTextValue = m_tooltipText;
			dataSeries.tooltipTextLegendValue = m_tooltipTextLegend;
			// A null fill style keeps the series' own fill style. Otherwise the stored one is
			// attached, and the series becomes its change notifier.
			if(m_fillStyle != null) 
			{
				dataSeries.fillStyleValue = m_fillStyle;
				dataSeries.fillStyleValue.changeNotifier = dataSeries;
			}
			dataSeries.plotFilterValue = m_plotFilter;

			dataSeries.plotFilterMethodValue = m_plotFilterMethod;

			// Data labels
			if (dataSeries.dataLabel != null)
			{
				// Visibility, offset and compass are written straight to the label's inner fields,
				// and text to textValue. ApplyLabelStyle then runs once, after every label value
				// is in place.
				dataSeries.dataLabel._label.m_visible = m_bDLVisible;
                dataSeries.dataLabel.textValue = m_sDLText;
				dataSeries.dataLabel._label.offsetValue = m_iDLOffset;
				dataSeries.dataLabel._label.compassValue = m_DLCompass;
				dataSeries.dataLabel.StyleName = m_sDLStyle;
				dataSeries.dataLabel.Filter = m_iDLFilter;
				dataSeries.dataLabel.Connected = m_bDLConnected;
                dataSeries.ApplyLabelStyle();
			}

			// A missing histogram is replaced by a fresh one, so after CopyTo histogramValue is
			// never null and always points back at this series.
			dataSeries.histogramValue = m_histogram == null ? new ChartHistogram() : m_histogram;
			dataSeries.histogramValue.DataSeries = dataSeries;
		}

		/// <summary>
		/// Shortens a type name for storage: "System.Double" becomes "Double"; a name without the
		/// prefix is kept whole.
		/// </summary>
		private string GetTypeString(Type type)
		{
			string f = type.ToString();
			if(f.StartsWith(c_strNamespaceSystem))
				f = f.Substring(c_strNamespaceSystem.Length);
			return f;
		}

		/// <summary>
		/// Applies the fields only when the string splits into exactly five parts. For example,
		/// "a;b;;;" sets X to "a", Y to "b" and the rest to empty. Any other part count leaves the
		/// fields untouched.
		/// </summary>
		private void ApplyDataField(ChartDataSeries cDspS)
        {
            if (this.m_dataFields != null && !this.m_dataFields.Equals(string.Empty))
            {
                string[] sArr_value = this.m_dataFields.Split(';');
                if (sArr_value.Length == 5)
                {
                    cDspS.X.dataField = sArr_value[0];
                    cDspS.Y.dataField = sArr_value[1];
                    cDspS.Y1.dataField = sArr_value[2];
                    cDspS.Y2.dataField = sArr_value[3];
                    cDspS.Y3.dataField = sArr_value[4];
                }
            }
        }

		/// <summary>
		/// Always writes five parts, even when every field is empty, so ApplyDataField accepts the
		/// result.
		/// </summary>
		private void SaveDataField(ChartDataSeries cDspS)
        {
            this.m_dataFields = cDspS.X.dataField + ";"
							  + cDspS.Y.dataField + ";"
							  + cDspS.Y1.dataField + ";"
							  + cDspS.Y2.dataField + ";"
							  + cDspS.Y3.dataField ;
        }

		/// <summary>
		/// Names with no dot get the prefix back, so "Double" loads as "System.Double". Names with
		/// a dot are passed to Type.GetType unchanged, and Type.GetType returns null when it cannot
		/// resolve one.
		/// </summary>
		private Type LoadType(string s)
		{
			string s1 = s;
			if(s1.IndexOf('.') < 0)
				s1 = c_strNamespaceSystem + s;
			Type type = Type.GetType(s1);
			return type;
		}

		/// <summary>
		/// Entries beyond the length of ValueTypes are ignored. If there are fewer entries, the
		/// remaining types keep their current values.
		/// </summary>
		private void ApplyDataType(ChartSeriesValues dataValues)
		{
			if(m_dataTypes != null && !m_dataTypes.Equals(string.Empty))
			{				
				string[] sArr_value = m_dataTypes.Split(';');
				for(int i = 0; i < sArr_value.Length; i++ )
				{
					if(i < dataValues.ValueTypes.Length)
						dataValues.ValueTypes[i] = this.LoadType(sArr_value[i]);
				}
			}        
		}

		/// <summary>
		/// Always emits five names, from indexes 0 to 4, matching the five-part layout
		/// ApplyDataType splits.
		/// </summary>
		private void SaveDataType(ChartSeriesValues dataValues)
		{
			Type[] tArr = dataValues.ValueTypes;

			this.m_dataTypes = this.GetTypeString(tArr[0])	+ ";"
                             + this.GetTypeString(tArr[1])	+ ";"
							 + this.GetTypeString(tArr[2])	+ ";"
							 + this.GetTypeString(tArr[3])	+ ";"
							 + this.GetTypeString(tArr[4]);
		}

		#endregion

		//---------------------------------------------------------------------
		#region ** helper methods

		// Helper method to concate an array of double
		private string ConcateDoubles(double[] doubleArray)
		{
			// Every value string in this class uses ';' as its separator, the same character
			// SplitDoubles splits on.
			return ChartPainter.ConcateDoubles(doubleArray, ';');
		}

		// Helper method to split a string into an array of double
		private double[] SplitDoubles(string strDouble)
		{
			return ChartPainter.SplitDoubles(strDouble, ';');
		}
		#endregion
    }
    #endregion

	//=========================================================================
    #region ** DorviRoDataConverterException
    //-------------------------------------------------------------------------
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DorviRoDataConverterException : Exception
    {
        /// <summary>
        /// The value stored by the constructor, so a handler can inspect it.
        /// </summary>
        public object ExceptionValue;

        public DorviRoDataConverterException(string msg, object val)
            : base(msg)
        {
            ExceptionValue = val;
        }
    }
    #endregion

}
