using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
    #region ChartAxisScaleBreak

    /// <summary>
    /// Specifies scale breaks on category,series, or value axis.
    /// </summary>
    /// <remarks>
    /// This element is not supported in embedded charts.
    /// </remarks>
    [C1.FenleVel.Serialization.C1ClassSerialization(true)]
    public class ChartAxisScaleBreak : C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner, IStyleOwner
    {
        #region Declaration Section
        [System.Xml.Serialization.XmlElement("Style")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        private Style _style;

        /// <summary>The Enabled element specifies if the axis has scale breaks. False indicates no scale breaks are present. True indicates scale breaks are present. For charts on RdlReport, Enabled is false by default.</summary>
        [System.Xml.Serialization.XmlElement("Enabled")]
        private RdlBool _enabled = c_DefEnabled;

        /// <summary>The BreakLineType element determines how a break line is drawn.</summary>
        [System.Xml.Serialization.XmlElement("BreakLineType")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartBreakLineType>.TypeConverter))]
        private RdlEnum<ChartBreakLineType> _breakLineType = c_DefBreakLineType;

        /// <summary>The CollapsibleSpaceThreshold element determines where collapsible space is drawn on the chart. This value is provided as a percentage. If the collapsible space is larger than this percentage of value axis, a scale break will be put on this space.</summary>
        [System.Xml.Serialization.XmlElement("CollapsibleSpaceThreshold")]
        private RdlInt _collapsibleSpaceThreshold = c_DefCollapsibleSpaceThreshold;

        /// <summary>The MaxNumberOfBreaks element specifies the desired maximum number of scale breaks for this axis.</summary>
        [System.Xml.Serialization.XmlElement("MaxNumberOfBreaks")]
        private RdlInt _maxNumberOfBreaks = c_DefMaxNumberOfBreaks;

        /// <summary>The Spacing element specifies the minimal amount of space (in chart units) to show between the scale break and the next data element on either side of the scale break.</summary>
        [System.Xml.Serialization.XmlElement("Spacing")]
        private RdlFloat _spacing = c_DefSpacing;

        /// <summary>The IncludeZero element specifies whether zero should be included on the axis with a scale break. True indicates zero should be included on the axis. False indicates zero should not be included on the chart. For charts on RdlReport, False is used by default.</summary>
        [System.Xml.Serialization.XmlElement("IncludeZero")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        private RdlEnum<TriState> _includeZero = c_DefIncludeZero;

        // host
        private C1.FendaRio.Rdl2008.Scripting.ChartAxisScaleBreakHostBase _host;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of ChartAxisScaleBreak.
        /// </summary>
        public ChartAxisScaleBreak()
        {
            // The style is created with this object as its owner, so its default colors come from
            // the IStyleOwner members below. It is made once here and is never replaced;
            // AssignFrom copies into it instead.
            _style = new Style(this);
        }

        #endregion

        internal bool ShouldSerialize()
        {
            // True as soon as any one setting differs from its default, including anything set on
            // the style. When all of them are false the whole scale break element can be left out
            // of the saved report.
            return ShouldSerializeEnabled()
                || ShouldSerializeBreakLineType()
                || ShouldSerializeCollapsibleSpaceThreshold()
                || ShouldSerializeMaxNumberOfBreaks()
                || ShouldSerializeSpacing()
                || ShouldSerializeIncludeZero()
                || ShouldSerializeStyle()
                || ShouldSerializeEnabled()
                || ShouldSerializeBreakLineType()
                || ShouldSerializeCollapsibleSpaceThreshold()
                || ShouldSerializeMaxNumberOfBreaks()
                || ShouldSerializeSpacing()
                || ShouldSerializeIncludeZero()
                || ShouldSerializeStyle();
        }

        /// <summary>
        /// The method name must stay exactly as it is, because it is matched to the Enabled member
        /// by name. Each ShouldSerialize method below follows the same rule for its own member.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeEnabled()
        {
            // The setter turns null into the default, so this field is never null. This check is
            // therefore false both for a value that was never set and for one that was cleared.
            return _enabled != c_DefEnabled;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBreakLineType()
        {
            return _breakLineType != c_DefBreakLineType;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCollapsibleSpaceThreshold()
        {
            return _collapsibleSpaceThreshold != c_DefCollapsibleSpaceThreshold;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeMaxNumberOfBreaks()
        {
            return _maxNumberOfBreaks != c_DefMaxNumberOfBreaks;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeSpacing()
        {
            return _spacing != c_DefSpacing;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeIncludeZero()
        {
            return _includeZero != c_DefIncludeZero;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            // The style decides for itself whether it holds anything other than its defaults.
            return _style.ShouldSerialize();
        }

        /// <summary>
        /// Each getter passes the stored value, the context, the expression host, a slot number and
        /// the default to the script engine. The slot number identifies this setting within the
        /// host, so it has to stay in step with the numbering the host uses. The default is passed
        /// again so it can be used when no other value comes out.
        /// </summary>
        internal bool GetEnabled(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // Slot 0 of the scale break host.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetBool(this, _enabled, context, _host, 0, c_DefEnabled);
        }

        internal ChartBreakLineType GetBreakLineType(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // Slot 1 of the scale break host.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _breakLineType, context, _host, 1, c_DefBreakLineType);
        }

        internal int GetCollapsibleSpaceThreshold(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // Slot 2. The threshold is given as a percentage of the value axis. With the default
            // of 25, an empty stretch larger than a quarter of the value axis is where a break is
            // put.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetInt(this, _collapsibleSpaceThreshold, context, _host, 2, c_DefCollapsibleSpaceThreshold);
        }

        internal int GetMaxNumberOfBreaks(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // Slot 3. The default of 2 is the largest number of breaks asked for on this axis.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetInt(this, _maxNumberOfBreaks, context, _host, 3, c_DefMaxNumberOfBreaks);
        }

        internal double GetSpacing(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // Slot 4. Spacing is a float in chart units and is widened to double here. With the
            // default of 1.5, there are 1.5 chart units between the break and the data on each
            // side of it.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetFloat(this, _spacing, context, _host, 4, c_DefSpacing);
        }

        internal TriState GetIncludeZero(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _includeZero, context, _host, 5, c_DefIncludeZero);
        }

        /// <summary>
        /// Assigns properties values from the specified source.
        /// </summary>
        /// <param name="source">An object to assign properties from.</param>
        public void AssignFrom(ChartAxisScaleBreak source)
        {
            // The source must not be null, because its fields are read without a check. The scalar
            // settings take the source's values directly.
            _enabled = source._enabled;
            _breakLineType = source._breakLineType;
            _collapsibleSpaceThreshold = source._collapsibleSpaceThreshold;
            _maxNumberOfBreaks = source._maxNumberOfBreaks;
            _spacing = source._spacing;
            _includeZero = source._includeZero;

            // The style is copied into the existing instance rather than swapped for the source's
            // style. This keeps the style owned by this object, so its owner-based defaults still
            // apply.
            _style.AssignFrom(source._style);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the <b>Enabled</b> property value.
        /// </summary>
        /// <value>Default value is <b>false</b>, <see>RdlReport<TalleRenReference Id="embeddedchartnotes"/></see>.</value>
        /// <remarks>
        /// The Enabled element specifies if the axis has scale breaks. 
        /// False indicates no scale breaks are present. True indicates scale breaks are present. 
        /// For charts on RdlReport, Enabled is false by default. 
        /// </remarks>
        public RdlBool Enabled
        {
            get { return _enabled; }
            // Assigning null resets the value to its default, so the field is never null. Every
            // setter in these classes follows the same rule.
            set { _enabled = value == null ? c_DefEnabled : value; }
        }

        /// <summary>
        /// Gets or sets the <b>BreakLineType</b> property value.
        /// </summary>
        /// <value>Default value is <b>Ragged</b>.</value>
        /// <remarks>
        /// The BreakLineType element determines how a break line is drawn.
        /// </remarks>
        public RdlEnum<ChartBreakLineType> BreakLineType
        {
            get { return _breakLineType; }
            set { _breakLineType = value == null ? c_DefBreakLineType : value; }
        }

        /// <summary>
        /// Gets or sets the <b>CollapsibleSpaceThreshold</b> property value.
        /// </summary>
        /// <value>Default value is <b>25</b>.</value>
        /// <remarks>
        /// The CollapsibleSpaceThreshold element determines where collapsible space is drawn on the chart.
        /// This value is provided as a percentage. If the collapsible space is larger than this percentage of value axis,
        /// a scale break will be put on this space.
        /// </remarks>
        public RdlInt CollapsibleSpaceThreshold
        {
            get { return _collapsibleSpaceThreshold; }
            set { _collapsibleSpaceThreshold = value == null ? c_DefCollapsibleSpaceThreshold : value; }
        }

        /// <summary>
        /// Gets or sets the <b>MaxNumberOfBreaks</b> property value.
        /// </summary>
        /// <value>Default value is <b>2</b>.</value>
        /// <remarks>
        /// The MaxNumberOfBreaks element specifies the desired maximum number of scale breaks for this axis.
        /// </remarks>
        public RdlInt MaxNumberOfBreaks
        {
            get { return _maxNumberOfBreaks; }
            set { _maxNumberOfBreaks = value == null ? c_DefMaxNumberOfBreaks : value; }
        }

        /// <summary>
        /// Gets or sets the <b>Spacing</b> property value.
        /// </summary>
        /// <value>Default value is <b>1.5</b>.</value>
        /// <remarks>
        /// The Spacing element specifies the minimal amount of space (in chart units) to show between the scale break and
        /// the next data element on either side of the scale break.
        /// </remarks>
        public RdlFloat Spacing
        {
            get { return _spacing; }
            set { _spacing = value == null ? c_DefSpacing : value; }
        }

        /// <summary>
        /// Gets or sets the <b>IncludeZero</b> property value.
        /// </summary>
        /// <value>Default value is <b>null(auto)</b>.</value>
        /// <remarks>
        /// The IncludeZero element specifies whether zero should be included on the axis with a scale break.
        /// True indicates zero should be included on the axis. False indicates zero should not be included on the chart. 
        /// For charts on RdlReport, False is used by default. 
        /// </remarks>
        public RdlEnum<TriState> IncludeZero
        {
            get { return _includeZero; }
            // The default is TriState.Auto, not false. Auto is left to the chart to resolve.
            set { _includeZero = value == null ? c_DefIncludeZero : value; }
        }

        /// <summary>
        /// Gets the <b>Style</b> property value.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        #endregion

        #region IScriptHostOwner

        /// <summary>
        /// The script engine uses this type to create the expression host for this object.
        /// </summary>
        Type C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.HostType
        {
            get { return typeof(C1.FendaRio.Rdl2008.Scripting.ChartAxisScaleBreakHostBase); }
        }

        /// <summary>
        /// The host passed in must be a ChartAxisScaleBreakHostBase; any other ExpressionHostBase
        /// makes this cast throw an InvalidCastException. Until this is called, _host is null.
        /// </summary>
        void C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.SetHost(C1.FendaRio.Rdl2008.Scripting.ExpressionHostBase host)
        {
            _host = (C1.FendaRio.Rdl2008.Scripting.ChartAxisScaleBreakHostBase)host;
        }

        IEnumerable<C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner> C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.GetChildren()
        {
            // The style is the only child, so expressions inside it get their own host.
            return new C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner[] { _style };
        }

        #endregion IScriptHostOwner

        #region IStyleOwner

        /// <summary>
        /// These defaults apply to any style setting that is not given on this element.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor => RdlColor.Predefined.Black;

        RdlColor IStyleOwner.DefColor => RdlColor.Predefined.Black;

        RdlColor IStyleOwner.DefBackgroundColor => RdlColor.Predefined.Transparent;

        RdlColor IStyleOwner.DefBackgroundGradientEndColor => RdlColor.Predefined.Transparent;

        #endregion IStyleOwner
        #region Constant

        // DefaultValue
        private static readonly RdlBool c_DefEnabled = RdlBool.False;
        /// <summary>
        /// These shared default instances are what the ShouldSerialize checks compare against.
        /// Changing one changes both what gets saved and what is reported as the default.
        /// </summary>
        private static readonly RdlEnum<ChartBreakLineType> c_DefBreakLineType = new RdlEnum<ChartBreakLineType>(ChartBreakLineType.Ragged);
        private static readonly RdlInt c_DefCollapsibleSpaceThreshold = new RdlInt(25);
        private static readonly RdlInt c_DefMaxNumberOfBreaks = new RdlInt(2);
        private static readonly RdlFloat c_DefSpacing = new RdlFloat(1.5f);
        private static readonly RdlEnum<TriState> c_DefIncludeZero = TriState.Auto;

        #endregion
    }

    #endregion

    #region ChartGridLines

    /// <summary>
    /// Specifies major or minor tick marks for an axis. If this is not present, no gridlines are present for this axis.
    /// </summary>
    [C1.FenleVel.Serialization.C1ClassSerialization(true)]
    public class ChartGridLines : C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner, IStyleOwner
    {
        #region Declaration Section
        /// <summary>
        /// The style owned by this object. It is created in the constructor and is never
        /// reassigned.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Style")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        private Style _style;

        /// <summary>The Enabled element specifies whether grid lines are shown on the category and/or value axis. True indicates grid lines are shown. False indicates grid lines are not shown. If Enabled is not present (null), gridlines will be shown when the gridline interval is greater than 0.</summary>
        [System.Xml.Serialization.XmlElement("Enabled")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        private RdlEnum<TriState> _enabled = c_DefEnabled;

        /// <summary>The Interval element specifies the numeric value between one data element and the next. Data elements may be categories or values. If not present, the interval is the same as the tick mark interval. If the interval is 0 (zero), no gridlines are displayed.</summary>
        [System.Xml.Serialization.XmlElement("Interval")]
        private RdlFloat _interval = c_DefInterval;

        /// <summary>The IntervalType element specifies the type (number, percentage, date, or time) of the IntervalType element.</summary>
        [System.Xml.Serialization.XmlElement("IntervalType")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalType = c_DefIntervalType;

        /// <summary>The IntervalOffset element specifies the first gridline on the category or value axis. The first gridline would be offset by IntervalOffset from the IntervalOffsetType start of the axis. If IntervalOffset is not present, the first gridline is located by default at the start of the axis. If the information, the first gridline would be one IntervalOffsetType tick mark at the bottom of the axis.</summary>
        [System.Xml.Serialization.XmlElement("IntervalOffset")]
        private RdlFloat _intervalOffset = c_DefIntervalOffset;

        /// <summary>The IntervalOffsetType element specifies the type (number, text, date, or time) of the IntervalOffset element.</summary>
        [System.Xml.Serialization.XmlElement("IntervalOffsetType")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalOffsetType = c_DefIntervalOffsetType;

        // host
        private C1.FendaRio.Rdl2008.Scripting.ChartGridLinesHostBase _host;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of ChartGridLines.
        /// </summary>
        public ChartGridLines()
        {
            // The style takes this object as its owner, so it falls back to the colors given
            // below.
            _style = new Style(this);
        }

        #endregion

        /// <summary>
        /// The method name must stay unchanged, because it is paired with its member by name.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeEnabled()
        {
            // Auto is the default. Under Auto, grid lines are shown only when the interval is
            // greater than 0.
            return _enabled != c_DefEnabled;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeInterval()
        {
            return _interval != c_DefInterval;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeIntervalType()
        {
            return _intervalType != c_DefIntervalType;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeIntervalOffset()
        {
            return _intervalOffset != c_DefIntervalOffset;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeIntervalOffsetType()
        {
            return _intervalOffsetType != c_DefIntervalOffsetType;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        /// <summary>
        /// True if any setting or the style differs from its default. When this is false, the grid
        /// lines element can be left out of the saved report.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeEnabled()
                || ShouldSerializeInterval()
                || ShouldSerializeIntervalType()
                || ShouldSerializeIntervalOffset()
                || ShouldSerializeIntervalOffsetType()
                || ShouldSerializeStyle();
        }

        /// <summary>
        /// Slots 0 to 4 of the grid lines host follow the order in which the fields are declared.
        /// </summary>
        internal TriState GetEnabled(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _enabled, context, _host, 0, c_DefEnabled);
        }

        internal double GetInterval(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // The default interval is 0. An interval of 0 means no grid lines are drawn, and it
            // also keeps Auto from turning them on.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetFloat(this, _interval, context, _host, 1, c_DefInterval);
        }

        internal ChartAxisIntervalType GetIntervalType(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _intervalType, context, _host, 2, c_DefIntervalType);
        }

        internal double GetIntervalOffset(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // The offset counts from the start of the axis, and the default of 0 puts the first
            // grid line at the start.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetFloat(this, _intervalOffset, context, _host, 3, c_DefIntervalOffset);
        }

        internal ChartAxisIntervalType GetIntervalOffsetType(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _intervalOffsetType, context, _host, 4, c_DefIntervalOffsetType);
        }

        /// <summary>
        /// Assigns properties values from the specified source.
        /// </summary>
        /// <param name="source">An object to assign properties from.</param>
        public void AssignFrom(ChartGridLines source)
        {
            // The source must not be null. The scalar settings are taken over from the source as
            // they are.
            _enabled = source._enabled;
            _interval = source._interval;
            _intervalType = source._intervalType;
            _intervalOffset = source._intervalOffset;
            _intervalOffsetType = source._intervalOffsetType;

            // The style is filled in place, so it keeps this object as its owner.
            _style.AssignFrom(source._style);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the <b>Enabled</b> property value.
        /// </summary>
        /// <value>Default value is <b>null(auto)</b>.</value>
        /// <remarks>
        /// The Enabled element specifies whether grid lines are shown on the category and/or value axis. True indicates
        /// grid lines are shown. False indicates grid lines are not shown. If Enabled is not present (null), gridlines
        /// will be shown when the gridline interval is greater than 0. 
        /// </remarks>
        public RdlEnum<TriState> Enabled
        {
            get { return _enabled; }
            // Assigning null restores Auto rather than storing null.
            set { _enabled = value == null ? c_DefEnabled : value; }
        }

        /// <summary>
        /// Gets or sets the <b>Interval</b> property value.
        /// </summary>
        /// <value>Default value is <b>0</b>.</value>
        /// <remarks>
        /// The Interval element specifies the numeric value between one data element and the next.
        /// Data elements may be categories or values. If not present, the interval is the same as the tick mark interval.
        /// If the interval is 0 (zero), no gridlines are displayed. 
        /// </remarks>
        public RdlFloat Interval
        {
            get { return _interval; }
            // Assigning null restores 0, which means no grid lines.
            set { _interval = value == null ? c_DefInterval : value; }
        }

        /// <summary>
        /// Gets or sets the <b>IntervalType</b> property value.
        /// </summary>
        /// <value>Default value is <b>Default</b>.</value>
        /// <remarks>
        /// The IntervalType element specifies the type (number, percentage, date, or time) of the IntervalType element. 
        /// </remarks>
        public RdlEnum<ChartAxisIntervalType> IntervalType
        {
            get { return _intervalType; }
            set { _intervalType = value == null ? c_DefIntervalType : value; }
        }

        /// <summary>
        /// Gets or sets the <b>IntervalOffset</b> property value.
        /// </summary>
        /// <value>Default value is <b>0</b>.</value>
        /// <remarks>
        /// The IntervalOffset element specifies the first gridline on the category or value axis. 
        /// The first gridline would be offset by IntervalOffset from the IntervalOffsetType start of the axis. 
        /// If IntervalOffset is not present, the first gridline is located by default at the start of the axis. 
        /// If the information, the first gridline would be one IntervalOffsetType tick mark at the bottom of the axis.
        /// </remarks>
        public RdlFloat IntervalOffset
        {
            get { return _intervalOffset; }
            set { _intervalOffset = value == null ? c_DefIntervalOffset : value; }
        }

        /// <summary>
        /// Gets or sets the <b>IntervalOffsetType</b> property value.
        /// </summary>
        /// <value>Default value is <b>Default</b>.</value>
        /// <remarks>
        /// The IntervalOffsetType element specifies the type (number, text, date, or time) of the IntervalOffset element. 
        /// </remarks>
        public RdlEnum<ChartAxisIntervalType> IntervalOffsetType
        {
            get { return _intervalOffsetType; }
            set { _intervalOffsetType = value == null ? c_DefIntervalOffsetType : value; }
        }

        /// <summary>
        /// Gets the <b>Style</b> property value.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        #endregion

        #region IScriptHostOwner

        Type C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.HostType
        {
            get { return typeof(C1.FendaRio.Rdl2008.Scripting.ChartGridLinesHostBase); }
        }

        void C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.SetHost(C1.FendaRio.Rdl2008.Scripting.ExpressionHostBase host)
        {
            // The cast throws an InvalidCastException for any host that is not a
            // ChartGridLinesHostBase.
            _host = (C1.FendaRio.Rdl2008.Scripting.ChartGridLinesHostBase)host;
        }

        IEnumerable<C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner> C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.GetChildren()
        {
            // Only the style carries its own expressions beneath this object.
            return new C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner[] { _style };
        }

        #endregion IScriptHostOwner

        #region IStyleOwner

        RdlColor IStyleOwner.DefBorderColor => RdlColor.Predefined.Black;

        RdlColor IStyleOwner.DefColor => RdlColor.Predefined.Black;

        RdlColor IStyleOwner.DefBackgroundColor => RdlColor.Predefined.Transparent;

        RdlColor IStyleOwner.DefBackgroundGradientEndColor => RdlColor.Predefined.Transparent;

        #endregion IStyleOwner
        #region Constant

        // DefaultValue
        private static readonly RdlEnum<TriState> c_DefEnabled = TriState.Auto;
        /// <summary>
        /// These defaults are used both when evaluating the settings and when deciding what to
        /// save.
        /// </summary>
        private static readonly RdlFloat c_DefInterval = RdlFloat.Zero;
        private static readonly RdlEnum<ChartAxisIntervalType> c_DefIntervalType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);
        private static readonly RdlFloat c_DefIntervalOffset = RdlFloat.Zero;
        private static readonly RdlEnum<ChartAxisIntervalType> c_DefIntervalOffsetType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);

        #endregion
    }

    #endregion

    #region ChartTickMarks

    /// <summary>
    /// Specifies major or minor tick marks for an axis. 
    /// If this element is not present, major tick marks are present and minor tick marks are not.
    /// </summary>
    [C1.FenleVel.Serialization.C1ClassSerialization(true)]
    public class ChartTickMarks : C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner, IStyleOwner
    {
        #region Declaration Section
        /// <summary>
        /// The style owned by these tick marks. It is created once and is never reassigned.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Style")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        private Style _style;

        /// <summary>The Enabled element specifies whether there are major or minor tick marks on the chart axis. True indicates there are tick marks. False indicates there are no tick marks on the chart axis. If Enabled is not present (null), then tick marks will be shown when the tick mark interval is greater than 0 for the category or value axis.</summary>
        [System.Xml.Serialization.XmlElement("Enabled")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        private RdlEnum<TriState> _enabled = c_DefEnabled;

        /// <summary>The Type element specifies whether the tick marks are drawn inside the chart area, outside, or crossing the axis line.</summary>
        [System.Xml.Serialization.XmlElement("Type")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartTickMarksType>.TypeConverter))]
        private RdlEnum<ChartTickMarksType> _type = c_DefType;

        /// <summary>The Length element specifies the lengths of the tick marks.</summary>
        [System.Xml.Serialization.XmlElement("Length")]
        private RdlFloat _length = c_DefLength;

        /// <summary>The tick mark Interval element specifies the numeric number between one tick mark and the next.
        /// Tick marks may appear on the chart in place of gridlines. See GridLines. If tick mark interval is .25 and axis length is 5 th em, there would be 20 tick marks on the axis. A tick mark interval of 0 means no tick marks will be displayed.
        /// </summary>

        [System.Xml.Serialization.XmlElement("Interval")]
        private RdlFloat _interval = c_DefInterval;

        /// <summary>The IntervalType element specifies the type (number, percentage, date, or time) of the Interval element.</summary>
        [System.Xml.Serialization.XmlElement("IntervalType")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalType = c_DefIntervalType;

        /// <summary>The IntervalOffset element specifies the first tick mark on the category or value axis. The first tick mark would be offset by IntervalOffset from the IntervalOffsetType start of the axis. If IntervalOffset is not present, the first tick mark is located by default at the start of the axis. If the interval is horizontal axis, and the thousand information, the first tick mark would be one IntervalOffsetType tick mark at the bottom of the axis.</summary>
        [System.Xml.Serialization.XmlElement("IntervalOffset")]
        private RdlFloat _intervalOffset = c_DefIntervalOffset;

        /// <summary>The IntervalOffsetType element specifies the type (number, text, date, or time) of the IntervalOffset element.</summary>
        [System.Xml.Serialization.XmlElement("IntervalOffsetType")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalOffsetType = c_DefIntervalOffsetType;

        // host
        private C1.FendaRio.Rdl2008.Scripting.ChartTickMarksHostBase _host;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of ChartTickMarks.
        /// </summary>
        public ChartTickMarks()
        {
            // The style's default colors come from this object through IStyleOwner.
            _style = new Style(this);
        }

        #endregion

        /// <summary>
        /// The method name must stay unchanged, because it is paired with its member by name.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeEnabled()
        {
            // Auto is the default. Under Auto, tick marks are shown only when the interval is
            // greater than 0.
            return _enabled != c_DefEnabled;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeType()
        {
            return _type != c_DefType;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeLength()
        {
            return _length != c_DefLength;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeInterval()
        {
            return _interval != c_DefInterval;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeIntervalType()
        {
            return _intervalType != c_DefIntervalType;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeIntervalOffset()
        {
            return _intervalOffset != c_DefIntervalOffset;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeIntervalOffsetType()
        {
            return _intervalOffsetType != c_DefIntervalOffsetType;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        /// <summary>
        /// True if any of the seven settings or the style differs from its default.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeEnabled()
                || ShouldSerializeType()
                || ShouldSerializeLength()
                || ShouldSerializeInterval()
                || ShouldSerializeIntervalType()
                || ShouldSerializeIntervalOffset()
                || ShouldSerializeIntervalOffsetType()
                || ShouldSerializeStyle();
        }

        /// <summary>
        /// The slot numbers here do not follow the order in which the fields are declared. Enabled
        /// and the interval settings use 0 to 4, while Type and Length use 5 and 6. Each number has
        /// to match the host's numbering for that setting.
        /// </summary>
        internal TriState GetEnabled(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _enabled, context, _host, 0, c_DefEnabled);
        }

        internal ChartTickMarksType GetType(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // Slot 5. This member takes a context argument, so it is an overload and does not
            // replace object.GetType().
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _type, context, _host, 5, c_DefType);
        }

        internal double GetLength(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // Slot 6. The default length is 1.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetFloat(this, _length, context, _host, 6, c_DefLength);
        }

        internal double GetInterval(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            // Slot 1. For example, an interval of 0.25 on an axis 5 units long gives 5 / 0.25 = 20
            // tick marks. An interval of 0 gives none.
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetFloat(this, _interval, context, _host, 1, c_DefInterval);
        }

        internal ChartAxisIntervalType GetIntervalType(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _intervalType, context, _host, 2, c_DefIntervalType);
        }

        internal double GetIntervalOffset(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetFloat(this, _intervalOffset, context, _host, 3, c_DefIntervalOffset);
        }

        internal ChartAxisIntervalType GetIntervalOffsetType(C1.FendaRio.Rdl2008.Scripting.IScriptContext context)
        {
            return C1.FendaRio.Rdl2008.Scripting.RdlReportScriptEngine.GetEnum(this, _intervalOffsetType, context, _host, 4, c_DefIntervalOffsetType);
        }

        /// <summary>
        /// Assigns properties values from the specified source.
        /// </summary>
        /// <param name="source">An object to assign properties from.</param>
        public void AssignFrom(ChartTickMarks source)
        {
            // The source must not be null. All seven settings are taken over from it as they are.
            _enabled = source._enabled;
            _type = source._type;
            _length = source._length;
            _interval = source._interval;
            _intervalType = source._intervalType;
            _intervalOffset = source._intervalOffset;
            _intervalOffsetType = source._intervalOffsetType;

            // The style is copied into the existing instance so that it keeps its owner.
            _style.AssignFrom(source._style);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the <b>Enabled</b> property value.
        /// </summary>
        /// <value>Default value is <b>null(auto)</b>.</value>
        /// <remarks>
        /// The Enabled element specifies whether there are major or minor tick marks on the chart axis.
        /// True indicates there are tick marks. False indicates there are no tick marks on the chart axis.
        /// If Enabled is not present (null), then tick marks will be shown when the tick mark interval is greater than 0 for the category or value axis.
        /// </remarks>
        public RdlEnum<TriState> Enabled
        {
            get { return _enabled; }
            // Assigning null restores Auto.
            set { _enabled = value == null ? c_DefEnabled : value; }
        }

        /// <summary>
        /// Gets or sets the <b>Type</b> property value.
        /// </summary>
        /// <value>Default value is <b>Outside</b>.</value>
        /// <remarks>
        /// The Type element specifies whether the tick marks are drawn inside the chart area, outside, or crossing the axis line.
        /// </remarks>
        public RdlEnum<ChartTickMarksType> Type
        {
            get { return _type; }
            // Assigning null restores Outside.
            set { _type = value == null ? c_DefType : value; }
        }

        /// <summary>
        /// Gets the <b>Style</b> property value.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets or sets the <b>Length</b> property value.
        /// </summary>
        /// <value>Default value is <b>1</b>.</value>
        /// <remarks>
        /// The Length element specifies the lengths of the tick marks. 
        /// </remarks>
        public RdlFloat Length
        {
            get { return _length; }
            set { _length = value == null ? c_DefLength : value; }
        }

        /// <summary>
        /// Gets or sets the <b>Interval</b> property value.
        /// </summary>
        /// <value>Default value is <b>0</b>.</value>
        /// <remarks>
        /// The tick mark Interval element specifies the numeric number between one tick mark and the next. 
        /// Tick marks may appear on the chart in place of gridlines. See GridLines. 
        /// If tick mark interval is .25 and axis length is 5 elements, there would be 20 tick marks on the axis. 
        /// A tick mark interval of 0 means no tick marks will be displayed.
        /// </remarks>
        public RdlFloat Interval
        {
            get { return _interval; }
            // Assigning null restores 0, which means no tick marks.
            set { _interval = value == null ? c_DefInterval : value; }
        }

        /// <summary>
        /// Gets or sets the <b>IntervalType</b> property value.
        /// </summary>
        /// <value>Default value is <b>Default</b>.</value>
        /// <remarks>
        /// The IntervalType element specifies the type (number, percentage, date, or time) of the Interval element. 
        /// </remarks>
        public RdlEnum<ChartAxisIntervalType> IntervalType
        {
            get { return _intervalType; }
            set { _intervalType = value == null ? c_DefIntervalType : value; }
        }

        /// <summary>
        /// Gets or sets the <b>IntervalOffset</b> property value.
        /// </summary>
        /// <value>Default value is <b>0</b>.</value>
        /// <remarks>
        /// The IntervalOffset element specifies the first tick mark on the category or value axis.
        /// The first tick mark would be offset by IntervalOffset from the IntervalOffsetType start of the axis.
        /// If IntervalOffset is not present, the first tick mark is located by default at the start of the axis. 
        /// If the interval is horizontal axis, and the thousand information, the first tick mark would be one IntervalOffsetType tick mark at the bottom of the axis. 
        /// </remarks>
        public RdlFloat IntervalOffset
        {
            get { return _intervalOffset; }
            set { _intervalOffset = value == null ? c_DefIntervalOffset : value; }
        }

        /// <summary>
        /// Gets or sets the <b>IntervalOffsetType</b> property value.
        /// </summary>
        /// <value>Default value is <b>Default</b>.</value>
        /// <remarks>
        /// The IntervalOffsetType element specifies the type (number, text, date, or time) of the IntervalOffset element. 
        /// </remarks>
        public RdlEnum<ChartAxisIntervalType> IntervalOffsetType
        {
            get { return _intervalOffsetType; }
            set { _intervalOffsetType = value == null ? c_DefIntervalOffsetType : value; }
        }

        #endregion

        #region IScriptHostOwner

        Type C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.HostType
        {
            get { return typeof(C1.FendaRio.Rdl2008.Scripting.ChartTickMarksHostBase); }
        }

        void C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.SetHost(C1.FendaRio.Rdl2008.Scripting.ExpressionHostBase host)
        {
            // The cast throws an InvalidCastException for any host that is not a
            // ChartTickMarksHostBase.
            _host = (C1.FendaRio.Rdl2008.Scripting.ChartTickMarksHostBase)host;
        }

        IEnumerable<C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner> C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner.GetChildren()
        {
            return new C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner[] { _style };
        }

        #endregion IScriptHostOwner

        #region IStyleOwner

        RdlColor IStyleOwner.DefBorderColor => RdlColor.Predefined.Black;

        RdlColor IStyleOwner.DefColor => RdlColor.Predefined.Black;

        RdlColor IStyleOwner.DefBackgroundColor => RdlColor.Predefined.Transparent;

        RdlColor IStyleOwner.DefBackgroundGradientEndColor => RdlColor.Predefined.Transparent;

        #endregion IStyleOwner
        #region Constant

        // DefaultValue
        private static readonly RdlEnum<TriState> c_DefEnabled = TriState.Auto;
        /// <summary>
        /// The defaults are Outside placement, a length of 1, an interval of 0 and an offset of 0.
        /// </summary>
        private static readonly RdlEnum<ChartTickMarksType> c_DefType = new RdlEnum<ChartTickMarksType>(ChartTickMarksType.Outside);
        private static readonly RdlFloat c_DefLength = new RdlFloat(1);
        private static readonly RdlFloat c_DefInterval = new RdlFloat(0);
        private static readonly RdlEnum<ChartAxisIntervalType> c_DefIntervalType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);
        private static readonly RdlFloat c_DefIntervalOffset = new RdlFloat(0);
        private static readonly RdlEnum<ChartAxisIntervalType> c_DefIntervalOffsetType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);

        #endregion
    }

    #endregion
}
