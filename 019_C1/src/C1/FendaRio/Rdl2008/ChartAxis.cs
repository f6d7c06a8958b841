namespace C1.FendaRio.Rdl2008
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Scripting;

    /// <summary>
    /// Defines a chart axis.
    /// </summary>
    [C1.FenleVel.Serialization.C1ClassSerialization(true)]
    public class ChartAxis : C1.FenleVel.NamedCollectionItem, IScriptHostOwner, IStyleOwner, C1.FenleVel.ICollectionOwner
    {
        /// <summary>
        /// Each DEF_ value is both the value a field starts with, the value a setter falls back to
        /// when given null, and the value its ShouldSerialize method compares against, so a field
        /// holding its default is left out of the saved XML.
        /// </summary>
        static readonly RdlEnum<TriState> DEF_VISIBLE = ReportDefaults.TriStateDefaults.Default;
        static readonly RdlEnum<TriState> DEF_MARGIN = ReportDefaults.TriStateDefaults.Default;
        static readonly RdlFloat DEF_INTERVAL = RdlFloat.Zero;
        static readonly RdlEnum<ChartAxisIntervalType> DEF_INTERVALTYPE = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);
        static readonly RdlFloat DEF_INTERVALOFFSET = RdlFloat.Zero;
        static readonly RdlEnum<ChartAxisIntervalType> DEF_INTERVALOFFSETTYPE = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);
        static readonly RdlBool DEF_VARIABLEAUTOINTERVAL = RdlBool.False;
        static readonly RdlFloat DEF_LABELINTERVAL = RdlFloat.Zero;
        static readonly RdlEnum<ChartAxisIntervalType> DEF_LABELINTERVALTYPE = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);
        static readonly RdlFloat DEF_LABELINTERVALOFFSET = RdlFloat.Zero;
        static readonly RdlEnum<ChartAxisIntervalType> DEF_LABELINTERVALOFFSETTYPE = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);
        static readonly RdlBool DEF_MARKSALWAYSATPLOTEDGE = RdlBool.False;
        static readonly RdlBool DEF_REVERSE = RdlBool.False;
        /// <summary>
        /// CrossAt, Minimum and Maximum default to NaN so that "not specified" can be told apart
        /// from a real value such as 0 when saving.
        /// </summary>
        static readonly RdlObject DEF_CROSSAT = new RdlObject(double.NaN);
        static readonly RdlEnum<ChartAxisLocation> DEF_LOCATION = new RdlEnum<ChartAxisLocation>(ChartAxisLocation.Default);
        static readonly RdlBool DEF_INTERLACED = RdlBool.False;
        static readonly RdlColor DEF_INTERLACEDCOLOR = RdlColor.Predefined.Empty;
        static readonly RdlEnum<ChartAxisArrows> DEF_ARROWS = new RdlEnum<ChartAxisArrows>(ChartAxisArrows.None);
        static readonly RdlObject DEF_MIN = new RdlObject(double.NaN);
        static readonly RdlObject DEF_MAX = new RdlObject(double.NaN);
        static readonly RdlBool DEF_LOGSCALE = RdlBool.False;
        /// <summary>
        /// The default logarithm base is 10.
        /// </summary>
        static readonly RdlFloat DEF_LOGBASE = new RdlFloat(10.0);
        static readonly RdlBool DEF_HIDELABELS = RdlBool.False;
        static readonly RdlFloat DEF_ANGLE = RdlFloat.Zero;
        static readonly RdlBool DEF_PREVENTFONTSHRINK = RdlBool.False;
        static readonly RdlBool DEF_PREVENTFONTGROW = RdlBool.False;
        static readonly RdlBool DEF_PREVENTLABELOFFSET = RdlBool.False;
        static readonly RdlBool DEF_PREVENTWORDWRAP = RdlBool.False;
        static readonly RdlEnum<ChartAllowLabelRotation> DEF_ALLOWLABELROTAION = new RdlEnum<ChartAllowLabelRotation>(ChartAllowLabelRotation.Rotate90);
        /// <summary>
        /// IncludeZero is the one flag here that defaults to true, so it is written out only when
        /// set to false.
        /// </summary>
        static readonly RdlBool DEF_INCLUDEZERO = RdlBool.True;
        static readonly RdlBool DEF_LABELSAUTOFITDISABLED = RdlBool.False;
        /// <summary>
        /// Label font sizes default to a range of 6 to 10 points.
        /// </summary>
        static readonly RdlSize DEF_MINFONTSIZE = new RdlSize(ReportSizeType.Point, 6.0);
        static readonly RdlSize DEF_MAXFONTSIZE = new RdlSize(ReportSizeType.Point, 10.0);
        static readonly RdlBool DEF_OFFSETLABELS = RdlBool.False;
        static readonly RdlBool DEF_HIDEENDLABLES = RdlBool.False;

        [XmlElement("Visible")]
        [TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        RdlEnum<TriState> _visible = DEF_VISIBLE;
        [XmlElement("Style")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        Style _style;
        [XmlElement("ChartAxisTitle")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        ChartAxisTitle _title;
        [XmlElement("Margin")]
        [TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        RdlEnum<TriState> _margin = DEF_MARGIN;
        [XmlElement("Interval")]
        RdlFloat _interval = DEF_INTERVAL;
        [XmlElement("IntervalType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        RdlEnum<ChartAxisIntervalType> _intervalType = DEF_INTERVALTYPE;
        [XmlElement("IntervalOffset")]
        RdlFloat _intervalOffset = DEF_INTERVALOFFSET;
        [XmlElement("IntervalOffsetType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        RdlEnum<ChartAxisIntervalType> _intervalOffsetType = DEF_INTERVALOFFSETTYPE;
        [XmlElement("VariableAutoInterval")]
        RdlBool _variableAutoInterval = DEF_VARIABLEAUTOINTERVAL;
        [XmlElement("LabelInterval")]
        RdlFloat _labelInterval = DEF_LABELINTERVAL;
        [XmlElement("LabelIntervalType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        RdlEnum<ChartAxisIntervalType> _labelIntervalType = DEF_LABELINTERVALTYPE;
        [XmlElement("LabelIntervalOffset")]
        RdlFloat _labelIntervalOffset = DEF_LABELINTERVALOFFSET;
        [XmlElement("LabelIntervalOffsetType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        RdlEnum<ChartAxisIntervalType> _labelIntervalOffsetType = DEF_LABELINTERVALOFFSETTYPE;
        [XmlElement("ChartMajorGridLines")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        ChartGridLines _majorGridLines;
        [XmlElement("ChartMinorGridLines")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        ChartGridLines _minorGridLines;
        [XmlElement("ChartMajorTickMarks")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        ChartTickMarks _majorTickMarks;
        [XmlElement("ChartMinorTickMarks")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        ChartTickMarks _minorTickMarks;
        [XmlElement("MarksAlwaysAtPlotEdge")]
        RdlBool _marksAlwaysAtPlotEdge = DEF_MARKSALWAYSATPLOTEDGE;
        [XmlElement("Reverse")]
        RdlBool _reverse = DEF_REVERSE;
        [XmlElement("CrossAt")]
        RdlObject _crossAt = DEF_CROSSAT;
        [XmlElement("Location")]
        [TypeConverter(typeof(RdlEnum<ChartAxisLocation>.TypeConverter))]
        RdlEnum<ChartAxisLocation> _location = DEF_LOCATION;
        [XmlElement("Interlaced")]
        RdlBool _interlaced = DEF_INTERLACED;
        [XmlElement("InterlacedColor")]
        RdlColor _interlacedColor = DEF_INTERLACEDCOLOR;
        [XmlElement("ChartStripLines")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        ChartStripLines _stripLines;
        [XmlElement("Arrows")]
        [TypeConverter(typeof(RdlEnum<ChartAxisArrows>.TypeConverter))]
        RdlEnum<ChartAxisArrows> _arrows = DEF_ARROWS;
        [XmlElement("Scalar")]
        [DefaultValue(false)]
        bool _scalar;
        [XmlElement("Minimum")]
        RdlObject _minimum = DEF_MIN;
        [XmlElement("Maximum")]
        RdlObject _maximum = DEF_MAX;
        [XmlElement("LogScale")]
        RdlBool _logScale = DEF_LOGSCALE;
        [XmlElement("LogBase")]
        RdlFloat _logBase = DEF_LOGBASE;
        [XmlElement("HideLabels")]
        RdlBool _hideLabels = DEF_HIDELABELS;
        [XmlElement("Angle")]
        RdlFloat _angle = DEF_ANGLE;
        [XmlElement("PreventFontShrink")]
        RdlBool _preventFontShrink = DEF_PREVENTFONTSHRINK;
        [XmlElement("PreventFontGrow")]
        RdlBool _preventFontGrow = DEF_PREVENTFONTGROW;
        [XmlElement("PreventLabelOffset")]
        RdlBool _preventLabelOffset = DEF_PREVENTLABELOFFSET;
        [XmlElement("PreventWordWrap")]
        RdlBool _preventWordWrap = DEF_PREVENTWORDWRAP;
        [XmlElement("AllowLabelRotation")]
        [TypeConverter(typeof(RdlEnum<ChartAllowLabelRotation>.TypeConverter))]
        RdlEnum<ChartAllowLabelRotation> _allowLabelRotation = DEF_ALLOWLABELROTAION;
        [XmlElement("IncludeZero")]
        RdlBool _includeZero = DEF_INCLUDEZERO;
        [XmlElement("LabelsAutoFitDisabled")]
        RdlBool _labelsAutoFitDisabled = DEF_LABELSAUTOFITDISABLED;
        [XmlElement("MinFontSize")]
        RdlSize _minFontSize = DEF_MINFONTSIZE;
        [XmlElement("MaxFontSize")]
        RdlSize _maxFontSize = DEF_MAXFONTSIZE;
        [XmlElement("OffsetLabels")]
        RdlBool _offsetLabels = DEF_OFFSETLABELS;
        [XmlElement("HideEndLabels")]
        RdlBool _hideEndLabels = DEF_HIDEENDLABLES;
        [XmlElement("ChartAxisScaleBreak")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        ChartAxisScaleBreak _scaleBreak;
        [XmlElement("CustomProperties")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
        private CustomPropertiesData SerializeCustomProperties
        {
            // XML serialization goes through this private property so the CustomProperties
            // collection itself stays read-only; the getter builds a fresh data object and the
            // setter loads into the existing collection rather than replacing it.
            get { return _customProperties.Serialize(); }
            set { _customProperties.Deserialize(value); }
        }

        CustomProperties _customProperties;
        ChartAxisHostBase _hostObj;

        /// <summary>
        /// Create a new instance of the <see cref="ChartAxis"/> class.
        /// </summary>
        public ChartAxis()
        {
            // Every child object is created here and never replaced later, so the read-only
            // properties and AssignFrom can rely on them being non-null; Style and ChartStripLines
            // are given this axis as owner.
            _style = new Style(this);
            _title = new ChartAxisTitle();
            _majorGridLines = new ChartGridLines();
            _minorGridLines = new ChartGridLines();
            _majorTickMarks = new ChartTickMarks();
            _minorTickMarks = new ChartTickMarks();
            _stripLines = new ChartStripLines(this);
            _scaleBreak = new ChartAxisScaleBreak();
            _customProperties = new CustomProperties();
        }

        private bool ShouldSerializeCustomProperties()
        {
            return _customProperties.ShouldSerialize();
        }
        private bool ShouldSerializeVisible()
        {
            // The comparison uses the Rdl types' inequality operator; if that operator compares by
            // reference rather than value, an equal but separate instance would still be saved.
            return _visible != DEF_VISIBLE;
        }
        private bool ShouldSerializeStyle()
        {
            // Child objects decide for themselves whether they hold anything worth saving.
            return _style.ShouldSerialize();
        }
        private bool ShouldSerializeChartAxisTitle()
        {
            return _title.ShouldSerialize();
        }
        private bool ShouldSerializeMargin()
        {
            return _margin != DEF_MARGIN;
        }
        private bool ShouldSerializeInterval()
        {
            return _interval != DEF_INTERVAL;
        }
        private bool ShouldSerializeIntervalType()
        {
            return _intervalType != DEF_INTERVALTYPE;
        }
        private bool ShouldSerializeIntervalOffset()
        {
            return _intervalOffset != DEF_INTERVALOFFSET;
        }
        private bool ShouldSerializeIntervalOffsetType()
        {
            return _intervalOffsetType != DEF_INTERVALOFFSETTYPE;
        }
        private bool ShouldSerializeVariableAutoInterval()
        {
            return _variableAutoInterval != DEF_VARIABLEAUTOINTERVAL;
        }
        private bool ShouldSerializeLabelInterval()
        {
            return _labelInterval != DEF_LABELINTERVAL;
        }
        private bool ShouldSerializeLabelIntervalType()
        {
            return _labelIntervalType != DEF_LABELINTERVALTYPE;
        }
        private bool ShouldSerializeLabelIntervalOffset()
        {
            return _labelIntervalOffset != DEF_LABELINTERVALOFFSET;
        }
        private bool ShouldSerializeLabelIntervalOffsetType()
        {
            return _labelIntervalOffsetType != DEF_LABELINTERVALOFFSETTYPE;
        }
        private bool ShouldSerializeChartMajorGridLines()
        {
            return _majorGridLines.ShouldSerialize();
        }
        private bool ShouldSerializeChartMinorGridLines()
        {
            return _minorGridLines.ShouldSerialize();
        }
        private bool ShouldSerializeChartMajorTickMarks()
        {
            return _majorTickMarks.ShouldSerialize();
        }
        private bool ShouldSerializeChartMinorTickMarks()
        {
            return _minorTickMarks.ShouldSerialize();
        }
        private bool ShouldSerializeMarksAlwaysAtPlotEdge()
        {
            return _marksAlwaysAtPlotEdge != DEF_MARKSALWAYSATPLOTEDGE;
        }
        private bool ShouldSerializeReverse()
        {
            return _reverse != DEF_REVERSE;
        }
        private bool ShouldSerializeCrossAt()
        {
            return _crossAt != DEF_CROSSAT;
        }
        private bool ShouldSerializeLocation()
        {
            return _location != DEF_LOCATION;
        }
        private bool ShouldSerializeInterlaced()
        {
            return _interlaced != DEF_INTERLACED;
        }
        private bool ShouldSerializeInterlacedColor()
        {
            return _interlacedColor != DEF_INTERLACEDCOLOR;
        }
        private bool ShouldSerializeChartStripLines()
        {
            return _stripLines.ShouldSerialize();
        }
        private bool ShouldSerializeArrows()
        {
            return _arrows != DEF_ARROWS;
        }
        private bool ShouldSerializeMinimum()
        {
            return _minimum != DEF_MIN;
        }
        private bool ShouldSerializeMaximum()
        {
            return _maximum != DEF_MAX;
        }
        private bool ShouldSerializeLogScale()
        {
            return _logScale != DEF_LOGSCALE;
        }
        private bool ShouldSerializeLogBase()
        {
            return _logBase != DEF_LOGBASE;
        }
        private bool ShouldSerializeHideLabels()
        {
            return _hideLabels != DEF_HIDELABELS;
        }
        private bool ShouldSerializeAngle()
        {
            return _angle != DEF_ANGLE;
        }
        private bool ShouldSerializePreventFontShrink()
        {
            return _preventFontShrink != DEF_PREVENTFONTSHRINK;
        }
        private bool ShouldSerializePreventFontGrow()
        {
            return _preventFontGrow != DEF_PREVENTFONTGROW;
        }
        private bool ShouldSerializePreventLabelOffset()
        {
            return _preventLabelOffset != DEF_PREVENTLABELOFFSET;
        }
        private bool ShouldSerializePreventWordWrap()
        {
            return _preventWordWrap != DEF_PREVENTWORDWRAP;
        }
        private bool ShouldSerializeAllowLabelRotation()
        {
            return _allowLabelRotation != DEF_ALLOWLABELROTAION;
        }
        private bool ShouldSerializeIncludeZero()
        {
            return _includeZero != DEF_INCLUDEZERO;
        }
        private bool ShouldSerializeLabelsAutoFitDisabled()
        {
            return _labelsAutoFitDisabled != DEF_LABELSAUTOFITDISABLED;
        }
        private bool ShouldSerializeMinFontSize()
        {
            return _minFontSize != DEF_MINFONTSIZE;
        }
        private bool ShouldSerializeMaxFontSize()
        {
            return _maxFontSize != DEF_MAXFONTSIZE;
        }
        private bool ShouldSerializeOffsetLabels()
        {
            return _offsetLabels != DEF_OFFSETLABELS;
        }
        private bool ShouldSerializeHideEndLabels()
        {
            return _hideEndLabels != DEF_HIDEENDLABLES;
        }
        private bool ShouldSerializeChartAxisScaleBreak()
        {
            return _scaleBreak.ShouldSerialize();
        }

        internal TriState GetVisible(RenderContext a)
        {
            // The integer passed to each evaluator is a per-property slot number on the host
            // object; these numbers run 0 to 34 in declaration order and must stay unique and in
            // step with ChartAxisHostBase, or an expression would be read from another property's
            // slot.
            return ExpressionEvaluator.EvaluateEnum<TriState>(this, _visible, a, _hostObj, 0, (TriState)DEF_VISIBLE);
        }
        internal TriState GetMargin(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateEnum<TriState>(this, _margin, a, _hostObj, 1, (TriState)DEF_MARGIN);
        }
        internal double GetInterval(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateFloat(this, _interval, a, _hostObj, 2, (double)DEF_INTERVAL);
        }
        internal ChartAxisIntervalType GetIntervalType(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateEnum<ChartAxisIntervalType>(this, _intervalType, a, _hostObj, 3, (ChartAxisIntervalType)DEF_INTERVALTYPE);
        }
        internal double GetIntervalOffset(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateFloat(this, _intervalOffset, a, _hostObj, 4, (double)DEF_INTERVALOFFSET);
        }
        internal ChartAxisIntervalType GetIntervalOffsetType(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateEnum<ChartAxisIntervalType>(this, _intervalOffsetType, a, _hostObj, 5, (ChartAxisIntervalType)DEF_INTERVALOFFSETTYPE);
        }
        internal bool GetVariableAutoInterval(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _variableAutoInterval, a, _hostObj, 6, (bool)DEF_VARIABLEAUTOINTERVAL);
        }
        internal double GetLabelInterval(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateFloat(this, _labelInterval, a, _hostObj, 7, (double)DEF_LABELINTERVAL);
        }
        internal ChartAxisIntervalType GetLabelIntervalType(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateEnum<ChartAxisIntervalType>(this, _labelIntervalType, a, _hostObj, 8, (ChartAxisIntervalType)DEF_LABELINTERVALTYPE);
        }
        internal double GetLabelIntervalOffset(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateFloat(this, _labelIntervalOffset, a, _hostObj, 9, (double)DEF_LABELINTERVALOFFSET);
        }
        internal ChartAxisIntervalType GetLabelIntervalOffsetType(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateEnum<ChartAxisIntervalType>(this, _labelIntervalOffsetType, a, _hostObj, 10, (ChartAxisIntervalType)DEF_LABELINTERVALOFFSETTYPE);
        }
        internal bool GetMarksAlwaysAtPlotEdge(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _marksAlwaysAtPlotEdge, a, _hostObj, 11, (bool)DEF_MARKSALWAYSATPLOTEDGE);
        }
        internal bool GetReverse(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _reverse, a, _hostObj, 12, (bool)DEF_REVERSE);
        }
        internal double GetCrossAt(RenderContext a)
        {
            // CrossAt defaults to NaN for saving, yet the evaluation fallback is 0, so an unset
            // CrossAt is written nowhere in the XML but reads back here as 0 rather than NaN when
            // the expression gives no value.
            return ExpressionEvaluator.EvaluateObjectAsDouble(this, _crossAt, a, _hostObj, 13, 0d);
        }
        internal ChartAxisLocation GetLocation(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateEnum<ChartAxisLocation>(this, _location, a, _hostObj, 14, (ChartAxisLocation)DEF_LOCATION);
        }
        internal bool GetInterlaced(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _interlaced, a, _hostObj, 15, (bool)DEF_INTERLACED);
        }
        internal System.Drawing.Color GetInterlacedColor(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateColor(this, _interlacedColor, a, _hostObj, 16, (System.Drawing.Color)DEF_INTERLACEDCOLOR);
        }
        internal ChartAxisArrows GetArrows(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateEnum<ChartAxisArrows>(this, _arrows, a, _hostObj, 17, (ChartAxisArrows)DEF_ARROWS);
        }
        internal double GetMinimum(RenderContext a)
        {
            // The same split as CrossAt applies: DEF_MIN is NaN for saving, while the fallback
            // passed here is 0, so callers cannot tell an unset minimum from an explicit 0 through
            // this getter alone.
            return ExpressionEvaluator.EvaluateObjectAsDouble(this, _minimum, a, _hostObj, 18, 0d);
        }
        internal double GetMaximum(RenderContext a)
        {
            // As with Minimum, the saved default is NaN but the evaluation fallback is 0.
            return ExpressionEvaluator.EvaluateObjectAsDouble(this, _maximum, a, _hostObj, 19, 0d);
        }
        internal bool GetLogScale(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _logScale, a, _hostObj, 20, (bool)DEF_LOGSCALE);
        }
        internal double GetLogBase(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateFloat(this, _logBase, a, _hostObj, 21, (double)DEF_LOGBASE);
        }
        internal bool GetHideLabels(RenderContext a)
        {
            // The fallback passed here is DEF_HIDEENDLABLES, not DEF_HIDELABELS; both hold
            // RdlBool.False, so the result is the same today, but changing either default alone
            // would make this getter and ShouldSerializeHideLabels disagree about what "unset"
            // means.
            return ExpressionEvaluator.EvaluateBool(this, _hideLabels, a, _hostObj, 22, (bool)DEF_HIDEENDLABLES);
        }
        internal double GetAngle(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateFloat(this, _angle, a, _hostObj, 23, (double)DEF_ANGLE);
        }
        internal bool GetPreventFontShrink(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _preventFontShrink, a, _hostObj, 24, (bool)DEF_PREVENTFONTSHRINK);
        }
        internal bool GetPreventFontGrow(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _preventFontGrow, a, _hostObj, 25, (bool)DEF_PREVENTFONTGROW);
        }
        internal bool GetPreventLabelOffset(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _preventLabelOffset, a, _hostObj, 26, (bool)DEF_PREVENTLABELOFFSET);
        }
        internal bool GetPreventWordWrap(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _preventWordWrap, a, _hostObj, 27, (bool)DEF_PREVENTWORDWRAP);
        }
        internal ChartAllowLabelRotation GetAllowLabelRotation(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateEnum<ChartAllowLabelRotation>(this, _allowLabelRotation, a, _hostObj, 28, (ChartAllowLabelRotation)DEF_ALLOWLABELROTAION);
        }
        internal bool GetIncludeZero(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _includeZero, a, _hostObj, 29, (bool)DEF_INCLUDEZERO);
        }
        internal bool GetLabelsAutoFitDisabled(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _labelsAutoFitDisabled, a, _hostObj, 30, (bool)DEF_LABELSAUTOFITDISABLED);
        }
        internal ReportSize GetMinFontSize(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateSize(this, _minFontSize, a, _hostObj, 31, (ReportSize)DEF_MINFONTSIZE);
        }
        internal ReportSize GetMaxFontSize(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateSize(this, _maxFontSize, a, _hostObj, 32, (ReportSize)DEF_MAXFONTSIZE);
        }
        internal bool GetOffsetLabels(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _offsetLabels, a, _hostObj, 33, (bool)DEF_OFFSETLABELS);
        }
        internal bool GetHideEndLabels(RenderContext a)
        {
            return ExpressionEvaluator.EvaluateBool(this, _hideEndLabels, a, _hostObj, 34, (bool)DEF_HIDEENDLABLES);
        }

        /// <inheritdoc />
        public override void AssignFrom(C1.FenleVel.NamedCollectionItem source)
        {
            // Any source that is not a ChartAxis, including null, is ignored and leaves this axis
            // unchanged.
            if (source is ChartAxis axis)
            {
                // Value-type settings are copied by reference to the same Rdl objects, while child
                // objects are filled in place through their own AssignFrom, so references other
                // code holds to this axis's Style, Title and so on stay valid after a copy.
                _visible = axis._visible;
                _style.AssignFrom(axis._style);
                _title.AssignFrom(axis._title);
                _margin = axis._margin;
                _interval = axis._interval;
                _intervalType = axis._intervalType;
                _intervalOffset = axis._intervalOffset;
                _intervalOffsetType = axis._intervalOffsetType;
                _variableAutoInterval = axis._variableAutoInterval;
                _labelInterval = axis._labelInterval;
                _labelIntervalType = axis._labelIntervalType;
                _labelIntervalOffset = axis._labelIntervalOffset;
                _labelIntervalOffsetType = axis._labelIntervalOffsetType;
                _majorGridLines.AssignFrom(axis._majorGridLines);
                _minorGridLines.AssignFrom(axis._minorGridLines);
                _majorTickMarks.AssignFrom(axis._majorTickMarks);
                _minorTickMarks.AssignFrom(axis._minorTickMarks);
                _marksAlwaysAtPlotEdge = axis._marksAlwaysAtPlotEdge;
                _reverse = axis._reverse;
                _crossAt = axis._crossAt;
                _location = axis._location;
                _interlaced = axis._interlaced;
                _interlacedColor = axis._interlacedColor;
                _stripLines.AssignFrom(axis._stripLines);
                _arrows = axis._arrows;
                // Scalar is a plain bool with no expression support, so it is copied directly and
                // has no evaluating getter.
                _scalar = axis._scalar;
                _minimum = axis._minimum;
                _maximum = axis._maximum;
                _logScale = axis._logScale;
                _logBase = axis._logBase;
                _hideLabels = axis._hideLabels;
                _angle = axis._angle;
                _preventFontShrink = axis._preventFontShrink;
                _preventFontGrow = axis._preventFontGrow;
                _preventLabelOffset = axis._preventLabelOffset;
                _preventWordWrap = axis._preventWordWrap;
                _allowLabelRotation = axis._allowLabelRotation;
                _includeZero = axis._includeZero;
                _labelsAutoFitDisabled = axis._labelsAutoFitDisabled;
                _minFontSize = axis._minFontSize;
                _maxFontSize = axis._maxFontSize;
                _offsetLabels = axis._offsetLabels;
                _hideEndLabels = axis._hideEndLabels;
                _scaleBreak.AssignFrom(axis._scaleBreak);
                // Custom properties are copied last; the CustomProperties name is not serialized
                // by the C1 serializer, only through the XML wrapper property above.
                _customProperties.AssignFrom(axis._customProperties);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the axis is visible.
        /// </summary>
        public RdlEnum<TriState> Visible
        {
            get { return _visible; }
            // Assigning null resets the property to its default instead of storing null, so the
            // fields are never null and the getters and ShouldSerialize methods need no null
            // checks.
            set { _visible = value != null ? value : DEF_VISIBLE; }
        }

        /// <summary>
        /// Gets or sets the style information for the axis.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets or sets the title for the axis.
        /// </summary>
        public ChartAxisTitle Title
        {
            get { return _title; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if a margin is automatically added to
        /// an axis when there are no explicit minimum or maximum values.
        /// The exact value of the margin depends on the chart type for the chart series.
        /// </summary>
        public RdlEnum<TriState> Margin
        {
            get { return _margin; }
            set { _margin = value != null ? value : DEF_MARGIN; }
        }

        /// <summary>
        /// Gets or sets the value or expression that indicates the distance between major scale
        /// intervals. If not specified, the renderer will choose an interval appropriate to
        /// the size of the chart and size of the data.
        /// </summary>
        public RdlFloat Interval
        {
            get { return _interval; }
            set { _interval = value != null ? value : DEF_INTERVAL; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates the base interval unit, unless
        /// DataPoint is specified, when it is ignored. If not specified and DataPoint is
        /// not specified, a default is chosen for according to the type of the axis.
        /// </summary>
        public RdlEnum<ChartAxisIntervalType> IntervalType
        {
            get { return _intervalType; }
            set { _intervalType = value != null ? value : DEF_INTERVALTYPE; }
        }

        /// <summary>
        /// Gets or sets the value or expression that indicates the offset for drawing the axis
        /// labels and major grid lines. If not specified, the renderer will choose an offset thatwill ensure
        /// a minimum distance between labels.
        /// </summary>
        public RdlFloat IntervalOffset
        {
            get { return _intervalOffset; }
            set { _intervalOffset = value != null ? value : DEF_INTERVALOFFSET; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates the units used in the IntervalOffset element,
        /// unless the DataPoint element is specified, in which case this element is ignored.
        /// </summary>
        public RdlEnum<ChartAxisIntervalType> IntervalOffsetType
        {
            get { return _intervalOffsetType; }
            set { _intervalOffsetType = value != null ? value : DEF_INTERVALOFFSETTYPE; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the IntervalOffset is enabled.
        /// </summary>
        public RdlBool VariableAutoInterval
        {
            get { return _variableAutoInterval; }
            set { _variableAutoInterval = value != null ? value : DEF_VARIABLEAUTOINTERVAL; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates the distance between major axis labels.
        /// If not specified, renderers must choose an appropriate interval for the size of the chart and data.
        /// If specified with DataPoint, the value is min (Intervald, datapoint).
        /// </summary>
        public RdlFloat LabelInterval
        {
            get { return _labelInterval; }
            set { _labelInterval = value != null ? value : DEF_LABELINTERVAL; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates the units used in the LabelInterval element,
        /// unless the DataPoint element is specified, in which case this element is ignored.
        /// </summary>
        public RdlEnum<ChartAxisIntervalType> LabelIntervalType
        {
            get { return _labelIntervalType; }
            set { _labelIntervalType = value != null ? value : DEF_LABELINTERVALTYPE; }
        }

        /// <summary>
        /// Gets or sets the value or expression that indicates the distance between major axis labels.
        /// If not specified, renderers must choose an appropriate interval for the size of the chart and data.
        /// </summary>
        public RdlFloat LabelIntervalOffset
        {
            get { return _labelIntervalOffset; }
            set { _labelIntervalOffset = value != null ? value : DEF_LABELINTERVALOFFSET; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates the units used in the LabelIntervalOffset element,
        /// unless the DataPoint element is specified, in which case this element is ignored.
        /// </summary>
        public RdlEnum<ChartAxisIntervalType> LabelIntervalOffsetType
        {
            get { return _labelIntervalOffsetType; }
            set { _labelIntervalOffsetType = value != null ? value : DEF_LABELINTERVALOFFSETTYPE; }
        }

        /// <summary>
        /// Gets or sets the settings that control how major gridlines are shown.
        /// </summary>
        public ChartGridLines MajorGridLines
        {
            get { return _majorGridLines; }
        }

        /// <summary>
        /// Gets or sets the settings that control how minor gridlines are shown.
        /// </summary>
        public ChartGridLines MinorGridLines
        {
            get { return _minorGridLines; }
        }

        /// <summary>
        /// Gets the setting that control how major tick marks are shown.
        /// </summary>
        public ChartTickMarks MajorTickMarks
        {
            get { return _majorTickMarks; }
        }

        /// <summary>
        /// Gets the setting that control how minor tick marks are shown.
        /// </summary>
        public ChartTickMarks MinorTickMarks
        {
            get { return _minorTickMarks; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if major and minor tickmarks should
        /// be shown at the edge of the plot area on a category axis when the plot area is empty.
        /// </summary>
        public RdlBool MarksAlwaysAtPlotEdge
        {
            get { return _marksAlwaysAtPlotEdge; }
            set { _marksAlwaysAtPlotEdge = value != null ? value : DEF_MARKSALWAYSATPLOTEDGE; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates what order to display the points of
        /// the axis are reversed. If a chart has multiple axes, this element is ignored.
        /// </summary>
        public RdlBool Reverse
        {
            get { return _reverse; }
            set { _reverse = value != null ? value : DEF_REVERSE; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates what axis value is the point of origin for the
        /// perpendicular axis. If a chart has multiple axes, this property is ignored.
        /// </summary>
        public RdlObject CrossAt
        {
            get { return _crossAt; }
            set { _crossAt = value != null ? value : DEF_CROSSAT; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates how the perpendicular axis intersects the other axis.
        /// </summary>
        public RdlEnum<ChartAxisLocation> Location
        {
            get { return _location; }
            set { _location = value != null ? value : DEF_LOCATION; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the alternate striping will occur between major
        /// interval of an axis.
        /// </summary>
        public RdlBool Interlaced
        {
            get { return _interlaced; }
            set { _interlaced = value != null ? value : DEF_INTERLACED; }
        }

        /// <summary>
        /// Gets or sets a color that is used for alternating striping between major inverval of an axis.
        /// </summary>
        public RdlColor InterlacedColor
        {
            get { return _interlacedColor; }
            set { _interlacedColor = value != null ? value : DEF_INTERLACEDCOLOR; }
        }

        /// <summary>
        /// Gets or sets the features and settings for horizontal striping in the plotting area between major
        /// intervals on the axis.
        /// </summary>
        public ChartStripLines StripLines
        {
            get { return _stripLines; }
        }

        /// <summary>
        /// Gets or sets an enumeration value or expression that indicates what types of arrowheads, if any, should be
        /// displayed on either end of the axis.
        /// </summary>
        public RdlEnum<ChartAxisArrows> Arrows
        {
            get { return _arrows; }
            set { _arrows = value != null ? value : DEF_ARROWS; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates the axis is a scalar axis.
        /// </summary>
        public bool Scalar
        {
            get { return _scalar; }
            // Unlike the other settings, Scalar takes a plain bool and cannot be an expression.
            set { _scalar = value; }
        }

        /// <summary>
        /// Gets or sets the value or expression that indicates the minimum value for the axis.
        /// If not specified, the renderer will use the maximum value from the data as the min value for the axis.
        /// </summary>
        public RdlObject Minimum
        {
            get { return _minimum; }
            set { _minimum = value != null ? value : DEF_MIN; }
        }

        /// <summary>
        /// Gets or sets the value or expression that indicates the maximum value for the axis.
        /// If not specified, the renderer will use the maximum value from the data as the max value for the axis.
        /// </summary>
        public RdlObject Maximum
        {
            get { return _maximum; }
            set { _maximum = value != null ? value : DEF_MAX; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if a logarithmic scale is used for
        /// the axis's values.
        /// </summary>
        public RdlBool LogScale
        {
            get { return _logScale; }
            set { _logScale = value != null ? value : DEF_LOGSCALE; }
        }
        /// <summary>
        /// Gets or sets a value or expression that indicates the logarithmic scaling factor, if logarithm
        /// scaling is enabled.
        /// </summary>
        public RdlFloat LogBase
        {
            get { return _logBase; }
            set { _logBase = value != null ? value : DEF_LOGBASE; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the axis labels should not be drawn.
        /// </summary>
        public RdlBool HideLabels
        {
            get { return _hideLabels; }
            set { _hideLabels = value != null ? value : DEF_HIDELABELS; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates the angle of the axis labels, in degrees.
        /// </summary>
        public RdlFloat Angle
        {
            get { return _angle; }
            set { _angle = value != null ? value : DEF_ANGLE; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the axis labels should
        /// be prevented from shrinking below the specified minimum font size.
        /// </summary>
        public RdlBool PreventFontShrink
        {
            get { return _preventFontShrink; }
            set { _preventFontShrink = value != null ? value : DEF_PREVENTFONTSHRINK; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the axis labels
        ///  should be prevented from growing beyond the specified minimum font size.
        /// </summary>
        public RdlBool PreventFontGrow
        {
            get { return _preventFontGrow; }
            set { _preventFontGrow = value != null ? value : DEF_PREVENTFONTGROW; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the labels should be prevented
        /// from being offset from the axis.
        /// </summary>
        public RdlBool PreventLabelOffset
        {
            get { return _preventLabelOffset; }
            set { _preventLabelOffset = value != null ? value : DEF_PREVENTLABELOFFSET; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the labels text should be
        /// prevented from wrapping.
        /// </summary>
        public RdlBool PreventWordWrap
        {
            get { return _preventWordWrap; }
            set { _preventWordWrap = value != null ? value : DEF_PREVENTWORDWRAP; }
        }

        /// <summary>
        /// Gets or sets an enumeration value or expression that indicates what rotation, if any, is to be
        /// applied to the axis labels when they overlap.
        /// </summary>
        public RdlEnum<ChartAllowLabelRotation> AllowLabelRotation
        {
            get { return _allowLabelRotation; }
            set { _allowLabelRotation = value != null ? value : DEF_ALLOWLABELROTAION; }
        }

        /// <summary>
        /// Gets or sets a value or expression that indicates if zero should be included in
        /// the axis scale.
        /// </summary>
        public RdlBool IncludeZero
        {
            get { return _includeZero; }
            set { _includeZero = value != null ? value : DEF_INCLUDEZERO; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the axis labels
        /// are automatically skipped to fit in the available space.
        /// </summary>
        public RdlBool LabelsAutoFitDisabled
        {
            get { return _labelsAutoFitDisabled; }
            set { _labelsAutoFitDisabled = value != null ? value : DEF_LABELSAUTOFITDISABLED; }
        }

        /// <summary>
        /// Gets or sets the minimum label font size for this axis. Exact behavior is renderer dependent.
        /// </summary>
        public RdlSize MinFontSize
        {
            get { return _minFontSize; }
            set { _minFontSize = value != null ? value : DEF_MINFONTSIZE; }
        }

        /// <summary>
        /// Gets or sets the maximum label font size for this axis. Exact behavior is renderer dependent.
        /// </summary>
        public RdlSize MaxFontSize
        {
            get { return _maxFontSize; }
            set { _maxFontSize = value != null ? value : DEF_MAXFONTSIZE; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the labels should be offset to make
        /// it easier to distinguish axis values.
        /// </summary>
        public RdlBool OffsetLabels
        {
            get { return _offsetLabels; }
            set { _offsetLabels = value != null ? value : DEF_OFFSETLABELS; }
        }

        /// <summary>
        /// Gets or sets a boolean value or expression that indicates if the minimum and maximum labels should
        /// be shown on the axis.
        /// </summary>
        public RdlBool HideEndLabels
        {
            get { return _hideEndLabels; }
            set { _hideEndLabels = value != null ? value : DEF_HIDEENDLABLES; }
        }

        /// <summary>
        /// Gets or sets the features of scale breaks, as well as settings for how to render the scale breaks when
        /// they occur.
        /// </summary>
        public ChartAxisScaleBreak ScaleBreak
        {
            get { return _scaleBreak; }
        }

        /// <summary>
        /// Gets the user defined properties.
        /// </summary>
        /// <remarks>
        /// Use user defined properties with caution because they are not supported by all renderers.
        /// </remarks>
        public CustomProperties CustomProperties
        {
            get { return _customProperties; }
        }

        #region ** ICollectionOwner

        /// <summary>
        /// The axis accepts collection change notifications but does nothing with them.
        /// </summary>
        void C1.FenleVel.ICollectionOwner.OnClear(object a)
        {
        }

        void C1.FenleVel.ICollectionOwner.OnClearComplete(object a)
        {
        }

        void C1.FenleVel.ICollectionOwner.OnInsert(object a, int b, object c)
        {
        }

        void C1.FenleVel.ICollectionOwner.OnInsertComplete(object a, int b, object c)
        {
        }

        void C1.FenleVel.ICollectionOwner.OnRemove(object a, int b, object c)
        {
        }

        void C1.FenleVel.ICollectionOwner.OnRemoveComplete(object a, int b, object c)
        {
        }

        void C1.FenleVel.ICollectionOwner.OnSet(object a, int b, object c, object d)
        {
        }

        void C1.FenleVel.ICollectionOwner.OnSetComplete(object a, int b, object c, object d)
        {
        }

        #endregion

        #region IScriptHostOwner

        System.Type IScriptHostOwner.HostType
        {
            get
            {
                return typeof(ChartAxisHostBase);
            }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // The cast throws InvalidCastException if a host of another type is passed; HostType
            // above declares the expected type, so the two must be changed together.
            _hostObj = (ChartAxisHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // Style, title, grid lines, tick marks and scale break are returned so their
            // expressions get hosts too; the strip lines are not added here, so any host set-up
            // they need has to come through another path.
            var list = new List<IScriptHostOwner>();
            list.Add(_style);
            list.Add(_title);
            list.Add(_majorGridLines);
            list.Add(_minorGridLines);
            list.Add(_majorTickMarks);
            list.Add(_minorTickMarks);
            list.Add(_scaleBreak);
            // Custom properties add their own hosts to the same list, after the fixed children.
            _customProperties.FillHosts(list);
            return list;
        }

        #endregion

        /// <summary>
        /// Default border and text colors for the axis style are black.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor
        {
            get
            {
                return RdlColor.Predefined.Black;
            }
        }

        RdlColor IStyleOwner.DefColor
        {
            get
            {
                return RdlColor.Predefined.Black;
            }
        }

        /// <summary>
        /// Default background colors, including the gradient end, are transparent, so an unstyled
        /// axis paints no background.
        /// </summary>
        RdlColor IStyleOwner.DefBackgroundColor
        {
            get
            {
                return RdlColor.Predefined.Transparent;
            }
        }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor
        {
            get
            {
                return RdlColor.Predefined.Transparent;
            }
        }
    }
}
