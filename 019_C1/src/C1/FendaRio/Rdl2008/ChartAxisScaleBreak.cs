/*
 * Holds the scale-break settings of a chart axis as report-definition values, each paired with a
 * static default that a null assignment restores. The ShouldSerialize methods compare each value
 * with its default, so only changed settings or a style with content of its own count as something
 * to write. At render time the Get methods pass each stored value to ExpressionResolver, together
 * with the script host stored by IScriptHostOwner.SetHost, a fixed slot number and the plain
 * default, and return the typed result. The owned Style is created in the constructor with this
 * object as owner, and the IStyleOwner members supply the colors it starts from.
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
    /// Defines scale break properties for an axis.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartAxisScaleBreak : IStyleOwner, IScriptHostOwner
    {
        #region fields

        /// <summary>
        /// Static defaults are shared by every instance. Each field below starts out referencing
        /// its default, and the property setters put that default back on null, so the setters
        /// never store null.
        /// </summary>
        private static readonly RdlBool
            _default_Enabled = RdlBool.False;

        [XmlElement("Enabled")]
        private RdlBool _enabled = _default_Enabled;

        /// <summary>
        /// Ragged is the break line type until another one is set.
        /// </summary>
        private static readonly RdlEnum<ChartBreakLineType>
            _default_BreakLineType = new RdlEnum<ChartBreakLineType>(ChartBreakLineType.Ragged);

        [XmlElement("BreakLineType")]
        [TypeConverter(typeof(RdlEnum<ChartBreakLineType>.TypeConverter))]
        private RdlEnum<ChartBreakLineType> _breakLineType = _default_BreakLineType;

        /// <summary>
        /// Defaults for the numeric settings are a collapsible-space threshold of 25, at most 2
        /// breaks and a spacing of 1.5.
        /// </summary>
        private static readonly RdlInt
            _default_CollapsibleSpaceThreshold = new RdlInt(25);

        [XmlElement("CollapsibleSpaceThreshold")]
        private RdlInt _collapsibleSpaceThreshold = _default_CollapsibleSpaceThreshold;

        private static readonly RdlInt
            _default_MaxNumberOfBreaks = new RdlInt(2);

        [XmlElement("MaxNumberOfBreaks")]
        private RdlInt _maxNumberOfBreaks = _default_MaxNumberOfBreaks;

        private static readonly RdlFloat
            _default_Spacing = new RdlFloat(1.5);

        [XmlElement("Spacing")]
        private RdlFloat _spacing = _default_Spacing;

        /// <summary>
        /// IncludeZero starts from the shared TriState default in ReportDefaults, the same default
        /// the grid-line and tick-mark Enabled fields use.
        /// </summary>
        private static readonly RdlEnum<TriState>
            _default_IncludeZero = ReportDefaults.TriStateDefaults.Default;

        [XmlElement("IncludeZero")]
        [TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        private RdlEnum<TriState> _includeZero = _default_IncludeZero;

        /// <summary>
        /// Created in the constructor and never replaced, because Style has no setter.
        /// ShouldSerializeStyle and AssignFrom depend on it being non-null.
        /// </summary>
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        #endregion fields

        #region ** obj methods for serialize

        /// <summary>
        /// True when at least one setting differs from its default or the style reports content of
        /// its own. The || chain stops at the first true result, so the style is asked only when
        /// every simple setting is still at its default. A false result means the instance holds
        /// nothing but defaults.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeEnabled()
                || ShouldSerializeBreakLineType()
                || ShouldSerializeCollapsibleSpaceThreshold()
                || ShouldSerializeMaxNumberOfBreaks()
                || ShouldSerializeSpacing()
                || ShouldSerializeIncludeZero()
                || ShouldSerializeStyle();
        }

        private bool ShouldSerializeEnabled()
        {
            // Compares the field with the shared default instance. After Enabled = null the field
            // is that instance again, so this returns false.
            return _enabled != _default_Enabled;
        }
        private bool ShouldSerializeBreakLineType()
        {
            return _breakLineType != _default_BreakLineType;
        }
        private bool ShouldSerializeCollapsibleSpaceThreshold()
        {
            return _collapsibleSpaceThreshold != _default_CollapsibleSpaceThreshold;
        }
        private bool ShouldSerializeMaxNumberOfBreaks()
        {
            return _maxNumberOfBreaks != _default_MaxNumberOfBreaks;
        }
        private bool ShouldSerializeSpacing()
        {
            return _spacing != _default_Spacing;
        }
        private bool ShouldSerializeIncludeZero()
        {
            return _includeZero != _default_IncludeZero;
        }
        private bool ShouldSerializeStyle()
        {
            // The style decides for itself whether it has anything worth writing.
            return _style.ShouldSerialize();
        }

        #endregion ** obj methods for serialize

        #region ** expression evaluators

        /// <summary>
        /// Each Get method passes ExpressionResolver this object, the stored value, the render
        /// context and the current _host. It also passes a fixed slot number, from 0 for Enabled up
        /// to 5 for IncludeZero in declaration order, and the default converted to its plain type.
        /// _host stays null until SetHost runs.
        /// </summary>
        internal bool GetEnabled(RenderContext context)
        {
            return ExpressionResolver.EvaluateBool(this, _enabled, context, _host, 0, (bool)_default_Enabled);
        }
        internal ChartBreakLineType GetBreakLineType(RenderContext context)
        {
            // Slot 1; the default converts to ChartBreakLineType.Ragged.
            return ExpressionResolver.EvaluateEnum<ChartBreakLineType>(this, _breakLineType, context, _host, 1, (ChartBreakLineType)_default_BreakLineType);
        }
        internal int GetCollapsibleSpaceThreshold(RenderContext context)
        {
            // Slots 2 and 3 hold the two integer settings, with plain defaults of 25 and 2.
            return ExpressionResolver.EvaluateInt(this, _collapsibleSpaceThreshold, context, _host, 2, (int)_default_CollapsibleSpaceThreshold);
        }
        internal int GetMaxNumberOfBreaks(RenderContext context)
        {
            return ExpressionResolver.EvaluateInt(this, _maxNumberOfBreaks, context, _host, 3, (int)_default_MaxNumberOfBreaks);
        }
        internal double GetSpacing(RenderContext context)
        {
            // Slot 4; the RdlFloat default becomes the double 1.5.
            return ExpressionResolver.EvaluateDouble(this, _spacing, context, _host, 4, (double)_default_Spacing);
        }
        internal TriState GetIncludeZero(RenderContext context)
        {
            // Slot 5 is the last of the six slots this class uses.
            return ExpressionResolver.EvaluateEnum<TriState>(this, _includeZero, context, _host, 5, (TriState)_default_IncludeZero);
        }

        #endregion ** expression evaluators

        #region object model

        /// <summary>
        /// Gets an initialized instance of a <see cref="ChartAxisScaleBreak"/> class.
        /// </summary>
        public ChartAxisScaleBreak()
        {
            // The style gets this object as its owner, so its starting colors come from the
            // IStyleOwner members below.
            _style = new Style(this);
        }

        /// <summary>
        /// Copies the value from specified <see cref="ChartAxisScaleBreak"/>.
        /// </summary>
        /// <param name="source"></param>
        public void AssignFrom(ChartAxisScaleBreak source)
        {
            // Settings are taken over from source field by field. The style is copied into the
            // existing Style instead of being replaced, so this object's Style keeps its owner. A
            // null source throws NullReferenceException at the first assignment.
            _enabled = source._enabled;
            _breakLineType = source._breakLineType;
            _collapsibleSpaceThreshold = source._collapsibleSpaceThreshold;
            _maxNumberOfBreaks = source._maxNumberOfBreaks;
            _spacing = source._spacing;
            _includeZero = source._includeZero;
            _style.AssignFrom(source._style);
        }

        /// <summary>
        /// Gets or sets whether scale breaks are enabled for the axis.
        /// </summary>
        public RdlBool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Null resets the field to its default, which keeps it non-null for
                // ShouldSerialize and the Get methods. Every other setter follows the same rule.
                _enabled = value == null ? _default_Enabled : value;
            }
        }
        /// <summary>
        /// Gets or sets the type of line that separates the break areas.
        /// </summary>
        public RdlEnum<ChartBreakLineType> BreakLineType
        {
            get
            {
                return _breakLineType;
            }
            set
            {
                _breakLineType = value == null ? _default_BreakLineType : value;
            }
        }
        /// <summary>
        /// Gets or sets the minimum empty space at which the first scale break may occur.
        /// </summary>
        public RdlInt CollapsibleSpaceThreshold
        {
            get
            {
                return _collapsibleSpaceThreshold;
            }
            set
            {
                _collapsibleSpaceThreshold = value == null ? _default_CollapsibleSpaceThreshold : value;
            }
        }
        /// <summary>
        /// Gets or sets the maximum number of scale breaks that can be displayed.
        /// </summary>
        public RdlInt MaxNumberOfBreaks
        {
            get
            {
                return _maxNumberOfBreaks;
            }
            set
            {
                _maxNumberOfBreaks = value == null ? _default_MaxNumberOfBreaks : value;
            }
        }
        /// <summary>
        /// Gets or sets the amount of scaling to apply to each additional scale break. 
        /// </summary>
        public RdlFloat Spacing
        {
            get
            {
                return _spacing;
            }
            set
            {
                _spacing = value == null ? _default_Spacing : value;
            }
        }
        /// <summary>
        /// Gets or sets whether the value zero is always included in a scale break.
        /// </summary>
        public RdlEnum<TriState> IncludeZero
        {
            get
            {
                return _includeZero;
            }
            set
            {
                _includeZero = value == null ? _default_IncludeZero : value;
            }
        }
        /// <summary>
        /// Gets the style.
        /// </summary>
        public Style Style
        {
            get
            {
                // There is no setter, so the style is changed through its own members or through
                // AssignFrom.
                return _style;
            }
        }

        #endregion object model

        #region ** IScriptHostOwner

        /// <summary>
        /// HostType names the host class this object expects. SetHost casts the host it is given to
        /// that class, so a host of another type throws InvalidCastException, while null clears
        /// _host.
        /// </summary>
        Type IScriptHostOwner.HostType => typeof(ChartAxisScaleBreakHostBase);
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartAxisScaleBreakHostBase)host;
        private IEnumerable<IScriptHostOwner> GetChildren()
        {
            // Only the style is passed on as a nested script host owner.
            return new IScriptHostOwner[] { _style };
        }
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren() => GetChildren();

        #endregion ** IScriptHostOwner

        #region ** IStyleOwner

        /// <summary>
        /// These are the defaults handed to the owned Style: black border and text, and a
        /// transparent background and gradient end.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor => RdlColor.Predefined.Black;
        RdlColor IStyleOwner.DefColor => RdlColor.Predefined.Black;
        RdlColor IStyleOwner.DefBackgroundColor => RdlColor.Predefined.Transparent;
        RdlColor IStyleOwner.DefBackgroundGradientEndColor => RdlColor.Predefined.Transparent;

        #endregion ** IStyleOwner

        #region ** IExpressionHost

        /// <summary>
        /// Script host used for expression evaluation. It is set only through
        /// IScriptHostOwner.SetHost and read by every Get method.
        /// </summary>
        private ChartAxisScaleBreakHostBase _host = null;

        #endregion ** IExpressionHost
    }
}
