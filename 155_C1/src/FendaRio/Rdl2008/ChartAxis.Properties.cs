namespace C1.FendaRio.Rdl2008
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Reflection;
	using System.Xml.Serialization;

	using C1.FenleVel;
	using C1.FenleVel.Serialization;
	using C1.FendaRio.Rdl2008.Scripting;

	[C1ClassSerialization(true)]
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
	public class ChartAxis : NamedCollectionItem, IScriptHostOwner, IStyleOwner, ICollectionOwner
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartAxis"/> class.
		/// </summary>
		public ChartAxis()
		{
			// The style gets this axis as its owner, so its fallback colors come from the
			// IStyleOwner members at the end of this class.
			_style = new Style(this);

			_title = new ChartAxisTitle();

			_majorGridLines = new ChartGridLines();
			_minorGridLines = new ChartGridLines();
			_majorTickMarks = new ChartTickMarks();
			_minorTickMarks = new ChartTickMarks();
			// Strip lines get this axis as owner; their change notifications arrive in the
			// ICollectionOwner methods below, which ignore them.
			_stripLines = new ChartStripLines(this);

			_scaleBreak = new ChartAxisScaleBreak();

			// Every owned child is created here and never replaced, so the getters never return
			// null and AssignFrom copies into these instances rather than swapping them.
			_customProperties = new CustomProperties();
		}

		#endregion constructors

		/// <summary>
		/// CustomProperties is written through this surrogate, which converts to and from a plain
		/// data object; the property is private and exists only for serialization.
		/// </summary>
		[XmlElement("CustomProperties")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private CustomPropertiesData SerializeCustomProperties
		{
			get { return _customProperties.GetSerializeData(); }
			set { _customProperties.SetSerializeData(value); }
		}

		/// <summary>
		/// Methods named ShouldSerialize plus an element name are located by name when writing XML,
		/// so they are kept out of renaming; renaming one by hand makes its element always written.
		/// </summary>
		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeCustomProperties()
		{
			// An empty custom property collection is left out of the output.
			return _customProperties.ShouldSerialize();
		}

		/// <summary>
		/// Each setting below follows one pattern: the stored value starts at its default, a null
		/// assignment restores the default, and a value equal to the default is not written.
		/// </summary>
		[XmlElement("Visible")]
		[TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
		private RdlEnum<TriState> _visible = c_DefVisible;
		/// <summary>
		/// The static defaults are initialized before any instance exists, so instance field
		/// initializers above them can use them despite the textual order.
		/// </summary>
		private static readonly RdlEnum<TriState> c_DefVisible = TriState.Auto;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeVisible()
		{
			// Visible is omitted from the output while it is Auto.
			return _visible != c_DefVisible;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the axis is visible.
		/// </summary>
		/// <remarks>
		/// If true, the axis line and associated labels, tickmarks, 
		/// gridlines, stripline, axis title and logarithmic base are displayed. 
		/// If false these objects are hidden.
		/// </remarks>
		public RdlEnum<TriState> Visible
		{
			get { return _visible; }
			// Assigning null resets Visible to Auto instead of storing null, so the getter and the
			// evaluator never see null.
			set { _visible = value ?? c_DefVisible; }
		}

		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Style _style;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeStyle()
		{
			// The style decides for itself whether any of its values differ from defaults.
			return _style.ShouldSerialize();
		}

		/// <summary>
		/// Gets the style information applied to the axis.
		/// </summary>
		public Style Style
		{
			get { return _style; }
		}

		[XmlElement("ChartAxisTitle")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ChartAxisTitle _title;

		/// <summary>
		/// The method name matches the element name ChartAxisTitle, not the property name Title;
		/// both must change together.
		/// </summary>
		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeChartAxisTitle()
		{
			return _title.ShouldSerialize();
		}

		/// <summary>
		/// Gets the text to use as the axis title. 
		/// </summary>
		/// <remarks>
		/// If the Title is not explicitly specified, the name of the axis is used.
		/// </remarks>
		public ChartAxisTitle Title
		{
			get { return _title; }
		}

		[XmlElement("Margin")]
		[TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
		private RdlEnum<TriState> _margin = c_DefMargin;
		private static readonly RdlEnum<TriState> c_DefMargin = TriState.Auto;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeMargin()
		{
			return _margin != c_DefMargin;
		}

		/// <summary>
		/// Gets or sets container margins at minimum and maximum data values.
		/// </summary>
		/// <remarks>
		/// Specify true to allow for areas between the outer most increment
		/// and the minimum or maximum value. Specify false to have no space 
		/// allocated for the areas outside the outermost interval.
		/// </remarks>
		public RdlEnum<TriState> Margin
		{
			get { return _margin; }
			set { _margin = value ?? c_DefMargin; }
		}

		[XmlElement("Interval")]
		private RdlFloat _interval = c_DefInterval;
		/// <summary>
		/// Zero is the default and means the interval is computed automatically.
		/// </summary>
		private static readonly RdlFloat c_DefInterval = RdlFloat.Zero;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeInterval()
		{
			return _interval != c_DefInterval;
		}

		/// <summary>
		/// Gets or sets the lengths of the scale increments used 
		/// for the axis when IntervalType is not specified.
		/// </summary>
		/// <remarks>
		/// You must specify either a positive integer number with a millimeter 
		/// (Min) suffix for the size of the increment or specify 0 to have 
		/// the Interval computed automatically. If not specified, 
		/// the Interval is computed automatically.
		/// </remarks>
		public RdlFloat Interval
		{
			get { return _interval; }
			set { _interval = value ?? c_DefInterval; }
		}

		[XmlElement("IntervalType")]
		[TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
		private RdlEnum<ChartAxisIntervalType> _intervalType = c_DefIntervalType;
		/// <summary>
		/// IntervalType defaults to Auto, while the label interval types below default to Default;
		/// the two defaults are different values.
		/// </summary>
		private static readonly RdlEnum<ChartAxisIntervalType> c_DefIntervalType =
			new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeIntervalType()
		{
			return _intervalType != c_DefIntervalType;
		}

		/// <summary>
		/// Gets or sets the unit of time or units of the axis Interval.
		/// </summary>
		/// <remarks>
		/// If IntervalType is Years, Months, Weeks, Days, Hours, Minutes, 
		/// or Seconds define an axis of type DateTime. If IntervalType is 
		/// Auto (default), Number, or Percent, the axis is assumed to 
		/// contain numeric values of type Y or Y2.
		/// </remarks>
		public RdlEnum<ChartAxisIntervalType> IntervalType
		{
			get { return _intervalType; }
			set { _intervalType = value ?? c_DefIntervalType; }
		}

		[XmlElement("IntervalOffset")]
		private RdlFloat _intervalOffset = c_DefIntervalOffset;
		private static readonly RdlFloat c_DefIntervalOffset = RdlFloat.Zero;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeIntervalOffset()
		{
			return _intervalOffset != c_DefIntervalOffset;
		}

		/// <summary>
		/// Gets or sets the scale increment boundary or unit of time from the 
		/// minimum measurement scale value.
		/// </summary>
		/// <remarks>
		/// You must specify either a positive integer number with a millimeter 
		/// (Min) suffix for the size of the offset or specify 0 for no offset.
		/// </remarks>
		public RdlFloat IntervalOffset
		{
			get { return _intervalOffset; }
			set { _intervalOffset = value ?? c_DefIntervalOffset; }
		}

		[XmlElement("IntervalOffsetType")]
		[TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
		private RdlEnum<ChartAxisIntervalType> _intervalOffsetType = c_DefIntervalOffsetType;
		private static readonly RdlEnum<ChartAxisIntervalType> c_DefIntervalOffsetType =
			new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeIntervalOffsetType()
		{
			return _intervalOffsetType != c_DefIntervalOffsetType;
		}

		/// <summary>
		/// Gets or sets the unit of time or units of the axis IntervalOffset.
		/// Only used when scalar is true
		/// </summary>
		/// <remarks>
		/// If IntervalOffsetType is Years, Months, Weeks, Days, Hours, Minutes, 
		/// or Seconds define an axis of type DateTime. If IntervalOffsetType is 
		/// Auto (default), Number, or Percent, the axis is assumed to 
		/// contain numeric values of type Y or Y2.
		/// </remarks>
		public RdlEnum<ChartAxisIntervalType> IntervalOffsetType
		{
			get { return _intervalOffsetType; }
			set { _intervalOffsetType = value ?? c_DefIntervalOffsetType; }
		}

		[XmlElement("VariableAutoInterval")]
		private RdlBool _variableAutoInterval = c_DefVariableAutoInterval;
		private static readonly RdlBool c_DefVariableAutoInterval = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeVariableAutoInterval()
		{
			return _variableAutoInterval != c_DefVariableAutoInterval;
		}

		/// <summary>
		/// Gets or sets the automatic incremental calculation of Interval 
		/// and IntervalOffset increment values. 
		/// </summary>
		/// <remarks>
		/// This element is only used when the value for Interval 
		/// is 0 or unspecified and customize increments is True.
		/// </remarks>
		public RdlBool VariableAutoInterval
		{
			get { return _variableAutoInterval; }
			set { _variableAutoInterval = value ?? c_DefVariableAutoInterval; }
		}

		[XmlElement("LabelInterval")]
		private RdlFloat _labelInterval = c_DefLabelInterval;
		private static readonly RdlFloat c_DefLabelInterval = RdlFloat.Zero;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeLabelInterval()
		{
			return _labelInterval != c_DefLabelInterval;
		}

		/// <summary>
		/// Gets or sets how often a label is displayed along the axis.
		/// </summary>
		/// <remarks>
		/// Specify 0 to show all labels or specify a positive integer number 
		/// with a millimeter (Min) suffix for the size of the gap between 
		/// labels along the axis.
		/// </remarks>
		public RdlFloat LabelInterval
		{
			get { return _labelInterval; }
			set { _labelInterval = value ?? c_DefLabelInterval; }
		}

		[XmlElement("LabelIntervalType")]
		[TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
		private RdlEnum<ChartAxisIntervalType> _labelIntervalType = c_DefLabelIntervalType;
		/// <summary>
		/// Label interval types default to Default, not Auto as the axis interval types do.
		/// </summary>
		private static readonly RdlEnum<ChartAxisIntervalType> c_DefLabelIntervalType =
			new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeLabelIntervalType()
		{
			return _labelIntervalType != c_DefLabelIntervalType;
		}

		/// <summary>
		/// Gets or sets the unit of time or units of the label LabelInterval.
		/// </summary>
		public RdlEnum<ChartAxisIntervalType> LabelIntervalType
		{
			get { return _labelIntervalType; }
			set { _labelIntervalType = value ?? c_DefLabelIntervalType; }
		}

		[XmlElement("LabelIntervalOffset")]
		private RdlFloat _labelIntervalOffset = c_DefLabelIntervalOffset;
		private static readonly RdlFloat c_DefLabelIntervalOffset = RdlFloat.Zero;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeLabelIntervalOffset()
		{
			return _labelIntervalOffset != c_DefLabelIntervalOffset;
		}

		/// <summary>
		/// Gets or sets the offset of the label, its placement 
		/// in relation to the axis interval boundary or unit of time from 
		/// the minimum scale value.
		/// </summary>
		public RdlFloat LabelIntervalOffset
		{
			get { return _labelIntervalOffset; }
			set { _labelIntervalOffset = value ?? c_DefLabelIntervalOffset; }
		}

		[XmlElement("LabelIntervalOffsetType")]
		[TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
		private RdlEnum<ChartAxisIntervalType> _labelIntervalOffsetType = c_DefLabelIntervalOffsetType;
		private static readonly RdlEnum<ChartAxisIntervalType> c_DefLabelIntervalOffsetType =
			new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeLabelIntervalOffsetType()
		{
			return _labelIntervalOffsetType != c_DefLabelIntervalOffsetType;
		}

		/// <summary>
		/// Gets or sets the unit of time or units of the label LabelIntervalOffset.
		/// </summary>
		public RdlEnum<ChartAxisIntervalType> LabelIntervalOffsetType
		{
			get { return _labelIntervalOffsetType; }
			set { _labelIntervalOffsetType = value ?? c_DefLabelIntervalOffsetType; }
		}

		[XmlElement("ChartMajorGridLines")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ChartGridLines _majorGridLines;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeChartMajorGridLines()
		{
			return _majorGridLines.ShouldSerialize();
		}

		/// <summary>
		/// Gets the major gridlines that extend from the axis along the plot area.
		/// </summary>
		public ChartGridLines MajorGridLines
		{
			get { return _majorGridLines; }
		}

		[XmlElement("ChartMinorGridLines")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ChartGridLines _minorGridLines;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeChartMinorGridLines()
		{
			return _minorGridLines.ShouldSerialize();
		}

		/// <summary>
		/// Gets the minor gridlines that extend from the axis along the plot area.
		/// </summary>
		public ChartGridLines MinorGridLines
		{
			get { return _minorGridLines; }
		}

		[XmlElement("ChartMajorTickMarks")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ChartTickMarks _majorTickMarks;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeChartMajorTickMarks()
		{
			return _majorTickMarks.ShouldSerialize();
		}

		/// <summary>
		/// Gets the major tickmarks that created along the axis line.
		/// </summary>
		public ChartTickMarks MajorTickMarks
		{
			get { return _majorTickMarks; }
		}

		[XmlElement("ChartMinorTickMarks")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ChartTickMarks _minorTickMarks;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeChartMinorTickMarks()
		{
			return _minorTickMarks.ShouldSerialize();
		}

		/// <summary>
		/// Gets the minor tickmarks that created along the axis line.
		/// </summary>
		public ChartTickMarks MinorTickMarks
		{
			get { return _minorTickMarks; }
		}

		[XmlElement("MarksAlwaysAtPlotEdge")]
		private RdlBool _marksAlwaysAtPlotEdge = c_DefMarksAlwaysAtPlotEdge;
		private static readonly RdlBool c_DefMarksAlwaysAtPlotEdge = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeMarksAlwaysAtPlotEdge()
		{
			return _marksAlwaysAtPlotEdge != c_DefMarksAlwaysAtPlotEdge;
		}

		/// <summary>
		/// Gets or sets a value indicating whether tickmarks are always rendered on both plot edges.
		/// </summary>
		public RdlBool MarksAlwaysAtPlotEdge
		{
			get { return _marksAlwaysAtPlotEdge; }
			set { _marksAlwaysAtPlotEdge = value ?? c_DefMarksAlwaysAtPlotEdge; }
		}

		[XmlElement("Reverse")]
		private RdlBool _reverse = c_DefReverse;
		private static readonly RdlBool c_DefReverse = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeReverse()
		{
			return _reverse != c_DefReverse;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the axis is displayed in reverse order.
		/// </summary>
		public RdlBool Reverse
		{
			get { return _reverse; }
			set { _reverse = value ?? c_DefReverse; }
		}

		[XmlElement("CrossAt")]
		private RdlObject _crossAt = c_DefCrossAt;
		/// <summary>
		/// NaN marks CrossAt as not set; the evaluator receives 0 as its fallback, not this NaN.
		/// </summary>
		private static readonly RdlObject c_DefCrossAt = new RdlObject(double.NaN);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeCrossAt()
		{
			return _crossAt != c_DefCrossAt;
		}

		/// <summary>
		/// Gets or sets the value on the other axis where this axis 
		/// should be placed. 
		/// </summary>
		/// <remarks>
		/// NaN causes this axis to be placed at the minimum value of the other axis.
		/// </remarks>
		public RdlObject CrossAt
		{
			get { return _crossAt; }
			set { _crossAt = value ?? c_DefCrossAt; }
		}

		[XmlElement("Location")]
		[TypeConverter(typeof(RdlEnum<ChartAxisLocation>.TypeConverter))]
		private RdlEnum<ChartAxisLocation> _location = c_DefLocation;
		private static readonly RdlEnum<ChartAxisLocation> c_DefLocation =
			new RdlEnum<ChartAxisLocation>(ChartAxisLocation.Default);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeLocation()
		{
			return _location != c_DefLocation;
		}

		/// <summary>
		/// Gets or sets where this axis should be displayed.
		/// </summary>
		/// <remarks>
		/// If not specified the location of the category or value axis is defined 
		/// by the optimal axis placement based on the chart series data type.
		/// </remarks>
		public RdlEnum<ChartAxisLocation> Location
		{
			get { return _location; }
			set { _location = value ?? c_DefLocation; }
		}

		[XmlElement("Interlaced")]
		private RdlBool _interlaced = c_DefInterlaced;
		private static readonly RdlBool c_DefInterlaced = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeInterlaced()
		{
			return _interlaced != c_DefInterlaced;
		}

		/// <summary>
		/// Gets or sets a value indicating whether a background color is 
		/// applied to alternate axis intervals when the InterlacedColor property is set.
		/// </summary>
		public RdlBool Interlaced
		{
			get { return _interlaced; }
			set { _interlaced = value ?? c_DefInterlaced; }
		}

		[XmlElement("InterlacedColor")]
		private RdlColor _interlacedColor = c_DefInterlacedColor;
		/// <summary>
		/// The empty color is the default, so no interlaced color is written unless one is
		/// assigned.
		/// </summary>
		private static readonly RdlColor c_DefInterlacedColor = RdlColor.Predefined.Empty;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeInterlacedColor()
		{
			return _interlacedColor != c_DefInterlacedColor;
		}

		/// <summary>
		/// Gets or sets the background color applied to alternate intervals along an axis.
		/// </summary>
		public RdlColor InterlacedColor
		{
			get { return _interlacedColor; }
			set { _interlacedColor = value ?? c_DefInterlacedColor; }
		}

		[XmlElement("ChartStripLines")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ChartStripLines _stripLines;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeChartStripLines()
		{
			return _stripLines.ShouldSerialize();
		}

		/// <summary>
		/// Gets the collection that contains definitions of strips drawn behind the data.
		/// </summary>
		public ChartStripLines StripLines
		{
			get { return _stripLines; }
		}

		[XmlElement("Arrows")]
		[TypeConverter(typeof(RdlEnum<ChartAxisArrows>.TypeConverter))]
		private RdlEnum<ChartAxisArrows> _arrows = c_DefArrows;
		private static readonly RdlEnum<ChartAxisArrows> c_DefArrows =
			new RdlEnum<ChartAxisArrows>(ChartAxisArrows.None);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeArrows()
		{
			return _arrows != c_DefArrows;
		}

		/// <summary>
		/// Gets or sets a value indicating whether arrows are drawn with the axis.
		/// </summary>
		public RdlEnum<ChartAxisArrows> Arrows
		{
			get { return _arrows; }
			set { _arrows = value ?? c_DefArrows; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the chart axis is scalar.
		/// </summary>
		/// <remarks>
		/// If true, the axis labels are always positioned at the value of the data 
		/// point even when the values are not associated with a category beginning or end.
		/// </remarks>
		[DefaultValue(c_DefScalar)]
		[XmlElement("Scalar")]
		private bool _scalar = c_DefScalar;
		private const bool c_DefScalar = false;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeScalar()
		{
			return _scalar != c_DefScalar;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the chart axis is scalar.
		/// </summary>
		/// <remarks>
		/// If true, the axis labels are always positioned at the value of the data 
		/// point even when the values are not associated with a category beginning or end.
		/// </remarks>
		public bool Scalar
		{
			get { return _scalar; }
			// No null handling is needed because a bool cannot be null.
			set { _scalar = value; }
		}

		[XmlElement("Minimum")]
		private RdlObject _minimum = c_DefMinimum;
		/// <summary>
		/// NaN marks Minimum as not set; GetMinimum passes 0 as its fallback, not this NaN.
		/// </summary>
		private static readonly RdlObject c_DefMinimum = new RdlObject(double.NaN);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeMinimum()
		{
			return _minimum != c_DefMinimum;
		}

		/// <summary>
		/// Gets or sets the minimum or starting value of the chart axis scale.
		/// </summary>
		/// <remarks>
		/// If not specified, then the minimum value is automatically calculated.
		/// </remarks>
		public RdlObject Minimum
		{
			get { return _minimum; }
			set { _minimum = value ?? c_DefMinimum; }
		}

		[XmlElement("Maximum")]
		private RdlObject _maximum = c_DefMaximum;
		/// <summary>
		/// NaN marks Maximum as not set; GetMaximum passes 0 as its fallback, not this NaN.
		/// </summary>
		private static readonly RdlObject c_DefMaximum = new RdlObject(double.NaN);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeMaximum()
		{
			return _maximum != c_DefMaximum;
		}

		/// <summary>
		/// Gets or sets the maximum or end value of the chart axis scale.
		/// </summary>
		/// <remarks>
		/// If not specified, then the maximum value is automatically calculated.
		/// </remarks>
		public RdlObject Maximum
		{
			get { return _maximum; }
			set { _maximum = value ?? c_DefMaximum; }
		}

		[XmlElement("LogScale")]
		private RdlBool _logScale = c_DefLogScale;
		private static readonly RdlBool c_DefLogScale = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeLogScale()
		{
			return _logScale != c_DefLogScale;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the axis is logarithmic.
		/// </summary>
		public RdlBool LogScale
		{
			get { return _logScale; }
			set { _logScale = value ?? c_DefLogScale; }
		}

		[XmlElement("LogBase")]
		private RdlFloat _logBase = c_DefLogBase;
		/// <summary>
		/// The default base is 10, so base 10 is never written to the output.
		/// </summary>
		private static readonly RdlFloat c_DefLogBase = new RdlFloat(10);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeLogBase()
		{
			return _logBase != c_DefLogBase;
		}

		/// <summary>
		/// Gets or sets the base of the logarithmic scale.
		/// </summary>
		public RdlFloat LogBase
		{
			get { return _logBase; }
			set { _logBase = value ?? c_DefLogBase; }
		}

		[XmlElement("HideLabels")]
		private RdlBool _hideLabels = c_DefHideLabels;
		private static readonly RdlBool c_DefHideLabels = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeHideLabels()
		{
			return _hideLabels != c_DefHideLabels;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show axis labels.
		/// </summary>
		public RdlBool HideLabels
		{
			get { return _hideLabels; }
			set { _hideLabels = value ?? c_DefHideLabels; }
		}

		[XmlElement("Angle")]
		private RdlFloat _angle = c_DefAngle;
		private static readonly RdlFloat c_DefAngle = RdlFloat.Zero;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeAngle()
		{
			return _angle != c_DefAngle;
		}

		/// <summary>
		/// Gets or sets an angle in degrees by which the axis labels are rotated.
		/// </summary>
		/// <remarks>
		/// Positive values specify clockwise rotation, while negative values
		/// specify counter-clockwise rotation.
		/// </remarks>
		public RdlFloat Angle
		{
			get { return _angle; }
			set { _angle = value ?? c_DefAngle; }
		}

		[XmlElement("PreventFontShrink")]
		private RdlBool _preventFontShrink = c_DefPreventFontShrink;
		private static readonly RdlBool c_DefPreventFontShrink = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializePreventFontShrink()
		{
			return _preventFontShrink != c_DefPreventFontShrink;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the size of the axis labels can change.
		/// </summary>
		/// <remarks>
		/// If true, then axis labels do not change size.
		/// </remarks>
		public RdlBool PreventFontShrink
		{
			get { return _preventFontShrink; }
			set { _preventFontShrink = value ?? c_DefPreventFontShrink; }
		}

		[XmlElement("PreventFontGrow")]
		private RdlBool _preventFontGrow = c_DefPreventFontGrow;
		private static readonly RdlBool c_DefPreventFontGrow = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializePreventFontGrow()
		{
			return _preventFontGrow != c_DefPreventFontGrow;
		}

		/// <summary>
		/// Gets or sets a value indicating whether larger font were used instead of 
		/// reducing the number of labels.
		/// </summary>
		/// <remarks>
		/// If true, MinFontSize is not used.
		/// </remarks>
		public RdlBool PreventFontGrow
		{
			get { return _preventFontGrow; }
			set { _preventFontGrow = value ?? c_DefPreventFontGrow; }
		}

		[XmlElement("PreventLabelOffset")]
		private RdlBool _preventLabelOffset = c_DefPreventLabelOffset;
		private static readonly RdlBool c_DefPreventLabelOffset = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializePreventLabelOffset()
		{
			return _preventLabelOffset != c_DefPreventLabelOffset;
		}

		/// <summary>
		/// Gets or sets a value indicating whether overlapping labels on the axis can be adjusted.
		/// </summary>
		/// <remarks>
		/// If AllowLabelRotation is Rotate90, then true prevents automatic 90 degree 
		/// rotation of the axis labels. If AllowLabelRotation is StaggerLabels, then true prevents automatic staggering of the axis labels.
		/// </remarks>
		public RdlBool PreventLabelOffset
		{
			get { return _preventLabelOffset; }
			set { _preventLabelOffset = value ?? c_DefPreventLabelOffset; }
		}

		[XmlElement("PreventWordWrap")]
		private RdlBool _preventWordWrap = c_DefPreventWordWrap;
		private static readonly RdlBool c_DefPreventWordWrap = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializePreventWordWrap()
		{
			return _preventWordWrap != c_DefPreventWordWrap;
		}

		/// <summary>
		/// Gets or sets a value indicating whether axis labels are allowed to wrap 
		/// rather than shift when they are too wide.
		/// </summary>
		/// <remarks>
		/// Label shifting is used when 
		/// the distance from the center edge of a label to the edge of the plot 
		/// area is wider than allowed. The cutoff value is based upon the width of one 
		/// category for axes of type String, and the width of the full range for axes of 
		/// type Double or DateTime.
		/// </remarks>
		public RdlBool PreventWordWrap
		{
			get { return _preventWordWrap; }
			set { _preventWordWrap = value ?? c_DefPreventWordWrap; }
		}

		[XmlElement("AllowLabelRotation")]
		[TypeConverter(typeof(RdlEnum<ChartAllowLabelRotation>.TypeConverter))]
		private RdlEnum<ChartAllowLabelRotation> _allowLabelRotation = c_DefAllowLabelRotation;
		private static readonly RdlEnum<ChartAllowLabelRotation> c_DefAllowLabelRotation =
			new RdlEnum<ChartAllowLabelRotation>(ChartAllowLabelRotation.Rotate90);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeAllowLabelRotation()
		{
			return _allowLabelRotation != c_DefAllowLabelRotation;
		}

		/// <summary>
		/// Gets or sets how the axis labels should be rotated, or 
		/// whether they are staggered when axis labels are too wide.
		/// </summary>
		/// <remarks>
		/// If not specified, axis label rotation defaults to Rotate90.
		/// If LabelsAutoFitDisabled is true, this element is ignored.
		/// Axis label staggering can fail if any single axis label is still too 
		/// wide to fit within the width of the chart plot area when given its own row.
		/// </remarks>
		public RdlEnum<ChartAllowLabelRotation> AllowLabelRotation
		{
			get { return _allowLabelRotation; }
			set { _allowLabelRotation = value ?? c_DefAllowLabelRotation; }
		}

		[XmlElement("IncludeZero")]
		private RdlBool _includeZero = c_DefIncludeZero;
		/// <summary>
		/// IncludeZero defaults to true, so only an explicit false is written.
		/// </summary>
		private static readonly RdlBool c_DefIncludeZero = RdlBool.True;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeIncludeZero()
		{
			return _includeZero != c_DefIncludeZero;
		}

		/// <summary>
		/// Gets or sets a value indicating whether zero is included in the initial axis minimum 
		/// and maximum range when the auto-range calculations are not explicitly defined.
		/// </summary>
		public RdlBool IncludeZero
		{
			get { return _includeZero; }
			set { _includeZero = value ?? c_DefIncludeZero; }
		}

		[XmlElement("LabelsAutoFitDisabled")]
		private RdlBool _labelsAutoFitDisabled = c_DefLabelsAutoFitDisabled;
		private static readonly RdlBool c_DefLabelsAutoFitDisabled = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeLabelsAutoFitDisabled()
		{
			return _labelsAutoFitDisabled != c_DefLabelsAutoFitDisabled;
		}

		/// <summary>
		/// Gets or sets a value indicating whether setting font size and space are used 
		/// for axis labels, and that automatic label placement is disabled.
		/// </summary>
		/// <remarks>
		/// If true, all calculations based on text size and the scale are disabled for the axis.
		/// In this case you must explicitly specify the axis label positioning for readable 
		/// axis labels.
		/// </remarks>
		public RdlBool LabelsAutoFitDisabled
		{
			get { return _labelsAutoFitDisabled; }
			set { _labelsAutoFitDisabled = value ?? c_DefLabelsAutoFitDisabled; }
		}

		[XmlElement("MinFontSize")]
		private RdlSize _minFontSize = c_DefMinFontSize;
		/// <summary>
		/// The default minimum label font size is 6 points; only other sizes are written.
		/// </summary>
		private static readonly RdlSize c_DefMinFontSize = new RdlSize(ReportSizeType.Point, 6);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeMinFontSize()
		{
			return _minFontSize != c_DefMinFontSize;
		}

		/// <summary>
		/// Gets or sets the minimum axis label font size.
		/// </summary>
		public RdlSize MinFontSize
		{
			get { return _minFontSize; }
			set { _minFontSize = value ?? c_DefMinFontSize; }
		}

		[XmlElement("MaxFontSize")]
		private RdlSize _maxFontSize = c_DefMaxFontSize;
		/// <summary>
		/// The default maximum label font size is 10 points; only other sizes are written.
		/// </summary>
		private static readonly RdlSize c_DefMaxFontSize = new RdlSize(ReportSizeType.Point, 10);

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeMaxFontSize()
		{
			return _maxFontSize != c_DefMaxFontSize;
		}

		/// <summary>
		/// Gets or sets the maximum axis label font size.
		/// </summary>
		public RdlSize MaxFontSize
		{
			get { return _maxFontSize; }
			set { _maxFontSize = value ?? c_DefMaxFontSize; }
		}

		[XmlElement("OffsetLabels")]
		private RdlBool _offsetLabels = c_DefOffsetLabels;
		private static readonly RdlBool c_DefOffsetLabels = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeOffsetLabels()
		{
			return _offsetLabels != c_DefOffsetLabels;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the axis labels are positioned 
		/// between ticks (tickmarks).
		/// </summary>
		public RdlBool OffsetLabels
		{
			get { return _offsetLabels; }
			set { _offsetLabels = value ?? c_DefOffsetLabels; }
		}

		[XmlElement("HideEndLabels")]
		private RdlBool _hideEndLabels = c_DefHideEndLabels;
		private static readonly RdlBool c_DefHideEndLabels = RdlBool.False;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeHideEndLabels()
		{
			return _hideEndLabels != c_DefHideEndLabels;
		}

		/// <summary>
		/// Gets or sets a value indicating whether axis labels at both ends of 
		/// the axis are hidden when the PreventFontShrink element is True and 
		/// the labels will appear cluttered.
		/// </summary>
		public RdlBool HideEndLabels
		{
			get { return _hideEndLabels; }
			set { _hideEndLabels = value ?? c_DefHideEndLabels; }
		}

		[XmlElement("ChartAxisScaleBreak")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ChartAxisScaleBreak _scaleBreak;

		[Obfuscation(Exclude = true, ApplyToMembers = false)]
		private bool ShouldSerializeChartAxisScaleBreak()
		{
			return _scaleBreak.ShouldSerialize();
		}

		/// <summary>
		/// Gets the axis scale break options. 
		/// </summary>
		/// <remarks>
		/// C1ScaleBreak is supported only for axes that measure value.
		/// </remarks>
		public ChartAxisScaleBreak ScaleBreak
		{
			get { return _scaleBreak; }
		}

		/// <summary>
		/// Created in the constructor and never replaced; AssignFrom copies into it.
		/// </summary>
		private CustomProperties _customProperties;

		/// <summary>
		/// Gets a collection of custom properties.
		/// </summary>
		/// <remarks>
		/// Custom properties are values that are shared across all report pages 
		/// and code and expression modules.
		/// </remarks>
		public CustomProperties CustomProperties
		{
			get { return _customProperties; }
		}

		//----------------------------------------------------------------
		// script evaluation:
		private ChartAxisHostBase _host;

		/// <summary>
		/// Each evaluator passes the stored value, the current context, the script host, a number
		/// unique to the property and the default. The numbers run from 0 to 34 in declaration
		/// order; keep each one unchanged and unique so a property is not matched with another
		/// property's expression.
		/// </summary>
		internal TriState GetVisible(IScriptContext context)
		{
			// _host stays null until SetHost is called, and it is passed to the engine either way.
			return RdlReportScriptEngine.GetEnum<TriState>(this,
				_visible, context, _host, 0, c_DefVisible);
		}

		internal TriState GetMargin(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<TriState>(this,
				_margin, context, _host, 1, c_DefMargin);
		}

		internal double GetInterval(IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this,
				_interval, context, _host, 2, c_DefInterval);
		}

		internal ChartAxisIntervalType GetIntervalType(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<ChartAxisIntervalType>(this,
				_intervalType, context, _host, 3, c_DefIntervalType);
		}

		internal double GetIntervalOffset(IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this,
				_intervalOffset, context, _host, 4, c_DefIntervalOffset);
		}

		internal ChartAxisIntervalType GetIntervalOffsetType(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<ChartAxisIntervalType>(this,
				_intervalOffsetType, context, _host, 5, c_DefIntervalOffsetType);
		}

		internal bool GetVariableAutoInterval(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_variableAutoInterval, context, _host, 6, c_DefVariableAutoInterval);
		}

		internal double GetLabelInterval(IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this,
				_labelInterval, context, _host, 7, c_DefLabelInterval);
		}

		internal ChartAxisIntervalType GetLabelIntervalType(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<ChartAxisIntervalType>(this,
				_labelIntervalType, context, _host, 8, c_DefLabelIntervalType);
		}

		internal double GetLabelIntervalOffset(IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this,
				_labelIntervalOffset, context, _host, 9, c_DefLabelIntervalOffset);
		}

		internal ChartAxisIntervalType GetLabelIntervalOffsetType(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<ChartAxisIntervalType>(this,
				_labelIntervalOffsetType, context, _host, 10, c_DefLabelIntervalOffsetType);
		}

		internal bool GetMarksAlwaysAtPlotEdge(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_marksAlwaysAtPlotEdge, context, _host, 11, c_DefMarksAlwaysAtPlotEdge);
		}

		internal bool GetReverse(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_reverse, context, _host, 12, c_DefReverse);
		}

		/// <summary>
		/// The fallback is 0, not the NaN stored as the default; the value may be a date or a
		/// number and is returned as a double.
		/// </summary>
		internal double GetCrossAt(IScriptContext context)
		{
			// Slot 13 belongs to CrossAt.
			return RdlReportScriptEngine.GetDateTimeOrDouble(this,
				_crossAt, context, _host, 13, 0);
		}

		internal ChartAxisLocation GetLocation(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<ChartAxisLocation>(this,
				_location, context, _host, 14, c_DefLocation);
		}

		internal bool GetInterlaced(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_interlaced, context, _host, 15, c_DefInterlaced);
		}

		internal Color GetInterlacedColor(IScriptContext context)
		{
			return RdlReportScriptEngine.GetColor(this,
				_interlacedColor, context, _host, 16, c_DefInterlacedColor);
		}

		internal ChartAxisArrows GetArrows(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<ChartAxisArrows>(this,
				_arrows, context, _host, 17, c_DefArrows);
		}

		internal double GetMinimum(IScriptContext context)
		{
			// The fallback is 0, not the NaN default used to decide whether Minimum is written.
			return RdlReportScriptEngine.GetDateTimeOrDouble(this,
				_minimum, context, _host, 18, 0);
		}

		internal double GetMaximum(IScriptContext context)
		{
			// The fallback is 0, not the NaN default used to decide whether Maximum is written.
			return RdlReportScriptEngine.GetDateTimeOrDouble(this,
				_maximum, context, _host, 19, 0);
		}

		internal bool GetLogScale(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_logScale, context, _host, 20, c_DefLogScale);
		}

		internal double GetLogBase(IScriptContext context)
		{
			// The fallback is the base 10 default.
			return RdlReportScriptEngine.GetFloat(this,
				_logBase, context, _host, 21, c_DefLogBase);
		}

		internal bool GetHideLabels(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_hideLabels, context, _host, 22, c_DefHideLabels);
		}

		internal double GetAngle(IScriptContext context)
		{
			return RdlReportScriptEngine.GetFloat(this,
				_angle, context, _host, 23, c_DefAngle);
		}

		internal bool GetPreventFontShrink(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_preventFontShrink, context, _host, 24, c_DefPreventFontShrink);
		}

		internal bool GetPreventFontGrow(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_preventFontGrow, context, _host, 25, c_DefPreventFontGrow);
		}

		internal bool GetPreventLabelOffset(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_preventLabelOffset, context, _host, 26, c_DefPreventLabelOffset);
		}

		internal bool GetPreventWordWrap(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_preventWordWrap, context, _host, 27, c_DefPreventWordWrap);
		}

		internal ChartAllowLabelRotation GetAllowLabelRotation(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<ChartAllowLabelRotation>(this,
				_allowLabelRotation, context, _host, 28, c_DefAllowLabelRotation);
		}

		internal bool GetIncludeZero(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_includeZero, context, _host, 29, c_DefIncludeZero);
		}

		internal bool GetLabelsAutoFitDisabled(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_labelsAutoFitDisabled, context, _host, 30, c_DefLabelsAutoFitDisabled);
		}

		internal ReportSize GetMinFontSize(IScriptContext context)
		{
			// Sizes are returned as ReportSize, converted from the stored RdlSize.
			return RdlReportScriptEngine.GetReportSize(this,
				_minFontSize, context, _host, 31, c_DefMinFontSize);
		}

		internal ReportSize GetMaxFontSize(IScriptContext context)
		{
			return RdlReportScriptEngine.GetReportSize(this,
				_maxFontSize, context, _host, 32, c_DefMaxFontSize);
		}

		internal bool GetOffsetLabels(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_offsetLabels, context, _host, 33, c_DefOffsetLabels);
		}

		internal bool GetHideEndLabels(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this,
				_hideEndLabels, context, _host, 34, c_DefHideEndLabels);
		}
		//----------------------------------------------------------------

		/// <summary>
		/// Assigns to specified <see cref="ChartAxis"/>
		/// </summary>
		/// <param name="source">Source <see cref="ChartAxis"/> to make assign from</param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			// A source that is not a ChartAxis is ignored without an error, leaving this axis
			// unchanged.
			ChartAxis src = source as ChartAxis;
			if (src != null)
			{
				// Simple settings are copied by reference; owned children are copied with
				// AssignFrom so this axis keeps its own instances and their owner links.
				_visible = src._visible;

				// The style keeps this axis as owner, so copying into it rather than sharing the
				// source style keeps the fallback colors tied to this axis.
				_style.AssignFrom(src._style);

				_title.AssignFrom(src._title);

				_margin = src._margin;

				_interval = src._interval;

				_intervalType = src._intervalType;

				_intervalOffset = src._intervalOffset;

				_intervalOffsetType = src._intervalOffsetType;

				_variableAutoInterval = src._variableAutoInterval;

				_labelInterval = src._labelInterval;

				_labelIntervalType = src._labelIntervalType;

				_labelIntervalOffset = src._labelIntervalOffset;

				_labelIntervalOffsetType = src._labelIntervalOffsetType;

				_majorGridLines.AssignFrom(src._majorGridLines);

				_minorGridLines.AssignFrom(src._minorGridLines);

				_majorTickMarks.AssignFrom(src._majorTickMarks);

				_minorTickMarks.AssignFrom(src._minorTickMarks);

				_marksAlwaysAtPlotEdge = src._marksAlwaysAtPlotEdge;

				_reverse = src._reverse;

				_crossAt = src._crossAt;

				_location = src._location;

				_interlaced = src._interlaced;

				_interlacedColor = src._interlacedColor;

				// Strip lines are copied into the existing collection, which keeps this axis as
				// owner.
				_stripLines.AssignFrom(src._stripLines);

				_arrows = src._arrows;

				// Scalar is a plain bool and is copied by value.
				_scalar = src._scalar;

				_minimum = src._minimum;

				_maximum = src._maximum;

				_logScale = src._logScale;

				_logBase = src._logBase;

				_hideLabels = src._hideLabels;

				_angle = src._angle;

				_preventFontShrink = src._preventFontShrink;

				_preventFontGrow = src._preventFontGrow;

				_preventLabelOffset = src._preventLabelOffset;

				_preventWordWrap = src._preventWordWrap;

				_allowLabelRotation = src._allowLabelRotation;

				_includeZero = src._includeZero;

				_labelsAutoFitDisabled = src._labelsAutoFitDisabled;

				_minFontSize = src._minFontSize;

				_maxFontSize = src._maxFontSize;

				_offsetLabels = src._offsetLabels;

				_hideEndLabels = src._hideEndLabels;

				_scaleBreak.AssignFrom(src._scaleBreak);

				// The script host is not copied; this axis keeps the host set through SetHost.
				_customProperties.AssignFrom(src._customProperties);
			}
		}

		/// <summary>
		/// Proccess events when collection are cleared
		/// </summary>
		/// <param name="sender">Object sender</param>
		void ICollectionOwner.OnClear(object sender)
		{
			// do nothing
		}

		/// <summary>
		/// Collection changes on strip lines need no reaction from the axis.
		/// </summary>
		void ICollectionOwner.OnClearComplete(object sender)
		{
			// do nothing
		}

		/// <summary>
		/// Proccess events when collection are inserting
		/// </summary>
		/// <param name="sender">Object sender</param>
		/// <param name="index">Index where item is inserting</param>
		/// <param name="item">Item to insert</param>
		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
			// do nothing
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
			// do nothing
		}

		/// <summary>
		/// Proccess events when collection are removing
		/// </summary>
		/// <param name="sender">Object sender</param>
		/// <param name="index">Index where item is removing</param>
		/// <param name="item">Item to remove</param>
		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
			// do nothing
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
			// do nothing
		}

		/// <summary>
		/// Proccess events when collection are changing
		/// </summary>
		/// <param name="sender">Object sender</param>
		/// <param name="index">Index where item is changing</param>
		/// <param name="oldValue">Old item</param>
		/// <param name="newValue">New item</param>
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
			// do nothing
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
			// do nothing
		}

		System.Type IScriptHostOwner.HostType
		{
			// The host handed to SetHost must be of this type.
			get { return typeof(ChartAxisHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			// A host of any other type throws InvalidCastException here.
			_host = (ChartAxisHostBase)host;
		}

		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// Children listed here receive their own script hosts; the order is style, title,
			// gridlines, tick marks, scale break, then custom properties.
			List<IScriptHostOwner> l = new List<IScriptHostOwner>();
			l.Add(_style);
			l.Add(_title);
			l.Add(_majorGridLines);
			l.Add(_minorGridLines);
			l.Add(_majorTickMarks);
			l.Add(_minorTickMarks);
			l.Add(_scaleBreak);
			// Custom properties add their own host owners to the same list.
			_customProperties.GetScriptHostOwners(l);
			return l;
		}

		RdlColor IStyleOwner.DefBorderColor
		{
			// Axis borders default to black when the style gives no border color.
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefColor
		{
			// Axis text defaults to black when the style gives no color.
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefBackgroundColor
		{
			// The axis background defaults to transparent, so nothing is painted behind it unless
			// a color is set.
			get { return RdlColor.Predefined.Transparent; }
		}

		RdlColor IStyleOwner.DefBackgroundGradientEndColor
		{
			// The gradient end also defaults to transparent, matching the background default.
			get { return RdlColor.Predefined.Transparent; }
		}
	}
}
