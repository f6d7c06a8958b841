/*
 * Holds the grid-line settings of a chart axis: a three-state Enabled flag, an interval and an
 * offset with their unit types, and an owned Style. Each setting starts at a static default and
 * returns to it when set to null, and ShouldSerialize reports whether any setting or the style
 * differs from those defaults. The Get methods resolve each setting through ExpressionResolver
 * using the script host that SetHost stores. The style is the only child handed on for host
 * assignment.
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
    /// Defines grid line properties for an axis.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartGridLines : IScriptHostOwner, IStyleOwner
    {
        #region fields

        /// <summary>
        /// Built in the constructor with this object as owner and never replaced;
        /// ShouldSerializeStyle and AssignFrom rely on it existing.
        /// </summary>
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        /// <summary>
        /// This is the same shared TriState default that the tick marks use for Enabled and the
        /// scale break uses for IncludeZero.
        /// </summary>
        private static readonly RdlEnum<TriState>
            _default_Enabled = ReportDefaults.TriStateDefaults.Default;

        [XmlElement("Enabled")]
        [TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        private RdlEnum<TriState> _enabled = _default_Enabled;

        /// <summary>
        /// Interval and IntervalOffset both start at zero.
        /// </summary>
        private static readonly RdlFloat
            _default_Interval = RdlFloat.Zero;

        [XmlElement("Interval")]
        private RdlFloat _interval = _default_Interval;

        /// <summary>
        /// Unit types start at ChartAxisIntervalType.Default here, while ChartStripLine starts its
        /// unit types at Auto.
        /// </summary>
        private static readonly RdlEnum<ChartAxisIntervalType>
            _default_IntervalType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Default);

        [XmlElement("IntervalType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalType = _default_IntervalType;

        private static readonly RdlFloat
            _default_IntervalOffset = RdlFloat.Zero;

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
        /// Each check compares a field with its shared default. A field reset by assigning null
        /// compares equal and is left out.
        /// </summary>
        private bool ShouldSerializeEnabled()
        {
            return _enabled != _default_Enabled;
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
        /// Returns true as soon as one check finds a non-default value. The style is consulted
        /// last, and only when every other setting is at its default.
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
        /// Slot numbers follow declaration order: 0 Enabled, 1 Interval, 2 IntervalType, 3
        /// IntervalOffset and 4 IntervalOffsetType. Each call also passes the current _host and the
        /// default's plain value.
        /// </summary>
        internal TriState GetEnabled(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum<TriState>(this, _enabled, context, _host, 0, (TriState)_default_Enabled);
        }
        internal double GetInterval(RenderContext context)
        {
            // The zero default converts to 0.0 as the plain default.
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
        /// Gets an initialized instance of a <see cref="ChartGridLines"/> class.
        /// </summary>
        public ChartGridLines()
        {
            // Passing this makes the IStyleOwner colors below the style's defaults.
            _style = new Style(this);
        }

        /// <summary>
        /// Copies the value from specified <see cref="ChartGridLines"/>.
        /// </summary>
        /// <param name="source"></param>
        public void AssignFrom(ChartGridLines source)
        {
            // Copies the five settings from source and merges the source style into the existing
            // Style, so Style still points at an instance owned by this object.
            _enabled = source._enabled;
            _interval = source._interval;
            _intervalType = source._intervalType;
            _intervalOffset = source._intervalOffset;
            _intervalOffsetType = source._intervalOffsetType;
            _style.AssignFrom(source._style);
        }

        /// <summary>
        /// Gets or sets whether major grid lines are enabled on an axis.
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
        /// Gets or sets the interval between grid lines. 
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
        /// Gets or sets the units of measurement for Interval.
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
        /// Gets or sets the offset of the first gridline.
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
        /// Gets or sets the units of measurement for IntervalOffset.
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
        /// <summary>
        /// Gets the style of the grid lines.
        /// </summary>
        public Style Style
        {
            get
            {
                // Read-only: the style can be changed in place but not swapped for another
                // instance.
                return _style;
            }
        }

        #endregion object model

        #region ** IScriptHostOwner

        Type IScriptHostOwner.HostType => typeof(ChartGridLinesHostBase);
        /// <summary>
        /// The host must be a ChartGridLinesHostBase or null. Any other ExpressionHostBase fails
        /// the cast with InvalidCastException.
        /// </summary>
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartGridLinesHostBase)host;
        private IEnumerable<IScriptHostOwner> GetChildren()
        {
            // Returns a fresh array on each call, holding only the style.
            return new IScriptHostOwner[] { _style };
        }
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren() => GetChildren();

        #endregion ** IScriptHostOwner

        #region ** IStyleOwner

        /// <summary>
        /// Grid lines default to a black border and text on a transparent background.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor => RdlColor.Predefined.Black;
        RdlColor IStyleOwner.DefColor => RdlColor.Predefined.Black;
        RdlColor IStyleOwner.DefBackgroundColor => RdlColor.Predefined.Transparent;
        RdlColor IStyleOwner.DefBackgroundGradientEndColor => RdlColor.Predefined.Transparent;

        #endregion ** IStyleOwner

        #region ** IExpressionHost

        /// <summary>
        /// Null until SetHost runs; each Get method passes it unchanged to ExpressionResolver.
        /// </summary>
        private ChartGridLinesHostBase _host = null;

        #endregion ** IExpressionHost
    }
}
