/*
 * Holds the major tick-mark settings of a chart axis: a three-state Enabled flag, the mark type
 * and length, an interval and an offset with their unit types, and an owned Style. Each setting
 * begins at a static default that a null assignment restores, and ShouldSerialize reports whether
 * any setting or the style differs from the defaults. The Get methods resolve settings through
 * ExpressionResolver with the host stored by SetHost, using slot numbers that do not follow field
 * order. The style is the only child handed on for host assignment.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Defines the characteristics of major tick marks on an axis.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartTickMarks : IScriptHostOwner, IStyleOwner
    {
        #region fields

        /// <summary>
        /// This shared TriState default from ReportDefaults is the same one ChartGridLines uses for
        /// its Enabled.
        /// </summary>
        private static readonly RdlEnum<TriState>
            _default_Enabled = ReportDefaults.TriStateDefaults.Default;

        [XmlElement("Enabled")]
        [TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        private RdlEnum<TriState> _enabled = _default_Enabled;

        /// <summary>
        /// Marks are drawn Outside until another type is set.
        /// </summary>
        private static readonly RdlEnum<ChartTickMarksType>
            _default_Type = new RdlEnum<ChartTickMarksType>(ChartTickMarksType.Outside);

        [XmlElement("Type")]
        [TypeConverter(typeof(RdlEnum<ChartTickMarksType>.TypeConverter))]
        private RdlEnum<ChartTickMarksType> _type = _default_Type;

        /// <summary>
        /// Created in the constructor and never replaced; ShouldSerializeStyle and AssignFrom rely
        /// on it being present.
        /// </summary>
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        /// <summary>
        /// Length starts at 1.
        /// </summary>
        private static readonly RdlFloat
            _default_Length = new RdlFloat(1d);

        [XmlElement("Length")]
        private RdlFloat _length = _default_Length;

        /// <summary>
        /// Interval and IntervalOffset default to 0, and their unit types default to
        /// ChartAxisIntervalType.Default.
        /// </summary>
        private static readonly RdlFloat
            _default_Interval = new RdlFloat(0d);

        [XmlElement("Interval")]
        private RdlFloat _interval = _default_Interval;

        private static readonly RdlEnum<ChartAxisIntervalType>
            _default_IntervalType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);

        [XmlElement("IntervalType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalType = _default_IntervalType;

        private static readonly RdlFloat
            _default_IntervalOffset = new RdlFloat(0d);

        [XmlElement("IntervalOffset")]
        private RdlFloat _intervalOffset = _default_IntervalOffset;

        private static readonly RdlEnum<ChartAxisIntervalType>
            _default_IntervalOffsetType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);

        [XmlElement("IntervalOffsetType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalOffsetType = _default_IntervalOffsetType;

        #endregion fields

        #region ** obj methods for serialize

        /// <summary>
        /// Each check compares a field with its shared default. After a null assignment the field
        /// is that default again, so it is not written.
        /// </summary>
        private bool ShouldSerializeEnabled()
        {
            return _enabled != _default_Enabled;
        }
        private bool ShouldSerializeType()
        {
            return _type != _default_Type;
        }
        private bool ShouldSerializeLength()
        {
            return _length != _default_Length;
        }
        private bool ShouldSerializeInterval()
        {
            return _interval != _default_Interval;
        }
        private bool ShouldSerializeIntervalType()
        {
            return _intervalType != _default_IntervalType;
        }
        private bool ShouldSerializeIntervalOffset()
        {
            return _intervalOffset != _default_IntervalOffset;
        }
        private bool ShouldSerializeIntervalOffsetType()
        {
            return _intervalOffsetType != _default_IntervalOffsetType;
        }
        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        /// <summary>
        /// Returns true at the first non-default setting. The style is asked last, and only when
        /// all seven simple settings are still at their defaults.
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
        /// Slots are 0 Enabled, 1 Interval, 2 IntervalType, 3 IntervalOffset, 4 IntervalOffsetType,
        /// 5 Type and 6 Length. Type and Length take the two highest numbers even though their
        /// fields are declared before Interval, so match getters to slots by this list, not by
        /// field order.
        /// </summary>
        internal TriState GetEnabled(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum<TriState>(this, _enabled, context, _host, 0, (TriState)_default_Enabled);
        }
        internal ChartTickMarksType GetTickType(RenderContext context)
        {
            // This getter serves the Type property and passes Outside as the plain default.
            return ExpressionResolver.EvaluateEnum<ChartTickMarksType>(this, _type, context, _host, 5, (ChartTickMarksType)_default_Type);
        }
        internal double GetLength(RenderContext context)
        {
            // Slot 6; the default converts to 1.0.
            return ExpressionResolver.EvaluateDouble(this, _length, context, _host, 6, (double)_default_Length);
        }
        internal double GetInterval(RenderContext context)
        {
            return ExpressionResolver.EvaluateDouble(this, _interval, context, _host, 1, (double)_default_Interval);
        }
        internal ChartAxisIntervalType GetIntervalType(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum<ChartAxisIntervalType>(this, _intervalType, context, _host, 2, (ChartAxisIntervalType)_default_IntervalType);
        }
        internal double GetIntervalOffset(RenderContext context)
        {
            return ExpressionResolver.EvaluateDouble(this, _intervalOffset, context, _host, 3, (double)_default_IntervalOffset);
        }
        internal ChartAxisIntervalType GetIntervalOffsetType(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum<ChartAxisIntervalType>(this, _intervalOffsetType, context, _host, 4, (ChartAxisIntervalType)_default_IntervalOffsetType);
        }

        #endregion ** obj methods for serialize

        #region object model

        /// <summary>
        /// Gets an initialized instance of a <see cref="ChartTickMarks"/> class.
        /// </summary>
        public ChartTickMarks()
        {
            // Passing this makes the IStyleOwner colors below the style's defaults.
            _style = new Style(this);
        }

        /// <summary>
        /// Copies the value from specified <see cref="ChartTickMarks"/>.
        /// </summary>
        /// <param name="source"></param>
        public void AssignFrom(ChartTickMarks source)
        {
            // Copies the seven settings and merges the source style into the existing Style
            // instead of replacing it, so the style keeps this object as owner.
            _enabled = source._enabled;
            _type = source._type;
            _length = source._length;
            _interval = source._interval;
            _intervalType = source._intervalType;
            _intervalOffset = source._intervalOffset;
            _intervalOffsetType = source._intervalOffsetType;
            _style.AssignFrom(source._style);
        }
        
        /// <summary>
        /// Gets or sets whether major tick marks are enabled for the axis.
        /// </summary>
        public RdlEnum<TriState> Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Null restores the default. Every setter below does the same, so the setters
                // never store null.
                _enabled = value == null ? _default_Enabled : value;
            }
        }

        /// <summary>
        /// Gets or sets the type of tick mark to be drawn.
        /// </summary>
        public RdlEnum<ChartTickMarksType> Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value == null ? _default_Type : value;
            }
        }
        /// <summary>
        /// Gets the style of the tick marks.
        /// </summary>
        public Style Style
        {
            get
            {
                // Read-only: edit the style in place or through AssignFrom.
                return _style;
            }
        }
        /// <summary>
        /// Gets or sets the size of tick marks as a percentage of the row height or column width of the axis.
        /// </summary>
        public RdlFloat Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value == null ? _default_Length : value;
            }
        }
        /// <summary>
        /// Gets or sets the interval between tick marks.
        /// </summary>
        public RdlFloat Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value == null ? _default_Interval : value;
            }
        }
        /// <summary>
        /// Gets or sets the interpretation of Interval. 
        /// </summary>
        public RdlEnum<ChartAxisIntervalType> IntervalType
        {
            get
            {
                return _intervalType;
            }
            set
            {
                _intervalType = value == null ? _default_IntervalType : value;
            }
        }
        /// <summary>
        /// Gets or sets the offset of the first value that has an interval mark for the given interval.
        /// </summary>
        public RdlFloat IntervalOffset
        {
            get
            {
                return _intervalOffset;
            }
            set
            {
                _intervalOffset = value == null ? _default_IntervalOffset : value;
            }
        }
        /// <summary>
        /// Gets or sets the interpretation of IntervalOffset.
        /// </summary>
        public RdlEnum<ChartAxisIntervalType> IntervalOffsetType
        {
            get
            {
                return _intervalOffsetType;
            }
            set
            {
                _intervalOffsetType = value == null ? _default_IntervalOffsetType : value;
            }
        }

        #endregion object model

        #region ** IScriptHostOwner

        Type IScriptHostOwner.HostType => typeof(ChartTickMarksHostBase);
        /// <summary>
        /// The host must be a ChartTickMarksHostBase or null; any other type fails the cast with
        /// InvalidCastException.
        /// </summary>
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartTickMarksHostBase)host;
        private IEnumerable<IScriptHostOwner> GetChildren()
        {
            // Only the style is passed on as a nested host owner, in a new array on each call.
            return new IScriptHostOwner[] { _style };
        }
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren() => GetChildren();

        #endregion ** IScriptHostOwner

        #region ** IStyleOwner

        /// <summary>
        /// Tick marks default to a black border and text on a transparent background.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor => RdlColor.Predefined.Black;
        RdlColor IStyleOwner.DefColor => RdlColor.Predefined.Black;
        RdlColor IStyleOwner.DefBackgroundColor => RdlColor.Predefined.Transparent;
        RdlColor IStyleOwner.DefBackgroundGradientEndColor => RdlColor.Predefined.Transparent;

        #endregion ** IStyleOwner

        #region ** IExpressionHost

        /// <summary>
        /// Null until SetHost runs; every Get method passes it on unchanged.
        /// </summary>
        private ChartTickMarksHostBase _host = null;

        #endregion ** IExpressionHost
    }
}
