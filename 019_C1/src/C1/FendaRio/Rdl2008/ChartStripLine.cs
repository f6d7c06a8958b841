/*
 * Describes one strip line on a chart axis. It holds title and tooltip text, the text orientation,
 * and a start interval, offset and strip width with their unit types, plus an owned Style and
 * ActionInfo. The strip line belongs to a ChartStripLines collection, which records itself as
 * owner through IOwnedCollectionItem.Owner. Each setting starts at a static default that a null
 * assignment puts back, and ShouldSerialize checks every setting, the style and the action info
 * for non-default content. At render time the Get methods resolve settings through
 * ExpressionResolver with the host stored by SetHost, and GetChildren exposes the style and the
 * action info's host owners.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Defines a single strip line.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartStripLine : IOwnedCollectionItem, IStyleOwner, IScriptHostOwner, IActionInfoOwner
    {
        #region fields

        /// <summary>
        /// The collection that holds this strip line. It is null until the collection sets it, and
        /// it can be changed only through IOwnedCollectionItem.Owner because the public Owner
        /// property has no setter.
        /// </summary>
        [C1ParentReference]
        private ChartStripLines _owner = null;

        /// <summary>
        /// Title and ToolTip both start as RdlString.Empty.
        /// </summary>
        private static readonly RdlString
            _default_Title = RdlString.Empty;

        [XmlElement("Title")]
        private RdlString _title = _default_Title;

        /// <summary>
        /// Text orientation defaults to Auto.
        /// </summary>
        private static readonly RdlEnum<ChartTextOrientation>
            _default_TextOrientation = new RdlEnum<ChartTextOrientation>(ChartTextOrientation.Auto);

        [XmlElement("TextOrientation")]
        [TypeConverter(typeof(RdlEnum<ChartTextOrientation>.TypeConverter))]
        private RdlEnum<ChartTextOrientation> _textOrientation = _default_TextOrientation;

        /// <summary>
        /// Style and ActionInfo are created in the constructor with this object as owner and are
        /// never replaced. The serialize checks, AssignFrom and GetChildren therefore use them
        /// without null checks.
        /// </summary>
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        [XmlElement("ActionInfo")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ActionInfo _actionInfo;

        private static readonly RdlString
            _default_ToolTip = RdlString.Empty;

        [XmlElement("ToolTip")]
        private RdlString _toolTip = _default_ToolTip;

        /// <summary>
        /// Interval, IntervalOffset and StripWidth all default to zero.
        /// </summary>
        private static readonly RdlFloat
            _default_Interval = RdlFloat.Zero;

        [XmlElement("Interval")]
        private RdlFloat _interval = _default_Interval;

        /// <summary>
        /// All three unit types default to ChartAxisIntervalType.Auto, while the grid lines and
        /// tick marks use Default.
        /// </summary>
        private static readonly RdlEnum<ChartAxisIntervalType>
            _default_IntervalType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);

        [XmlElement("IntervalType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalType = _default_IntervalType;

        private static readonly RdlFloat
            _default_IntervalOffset = RdlFloat.Zero;

        [XmlElement("IntervalOffset")]
        private RdlFloat _intervalOffset = _default_IntervalOffset;

        private static readonly RdlEnum<ChartAxisIntervalType>
            _default_IntervalOffsetType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);

        [XmlElement("IntervalOffsetType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalOffsetType = _default_IntervalOffsetType;

        private static readonly RdlFloat
            _default_StripWidth = RdlFloat.Zero;

        [XmlElement("StripWidth")]
        private RdlFloat _stripWidth = _default_StripWidth;

        private static readonly RdlEnum<ChartAxisIntervalType>
            _default_StripWidthType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);

        [XmlElement("StripWidthType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _stripWidthType = _default_StripWidthType;

        #endregion fields

        #region obj methods for serialize

        /// <summary>
        /// Each simple check compares a field with its shared default instance. A property that was
        /// set to null holds that instance again and is skipped.
        /// </summary>
        private bool ShouldSerializeTitle()
        {
            return _title != _default_Title;
        }
        private bool ShouldSerializeTextOrientation()
        {
            return _textOrientation != _default_TextOrientation;
        }
        private bool ShouldSerializeStyle()
        {
            // Nested objects judge their own content instead of being compared with a default.
            return _style.ShouldSerialize();
        }
        private bool ShouldSerializeToolTip()
        {
            return _toolTip != _default_ToolTip;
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
        private bool ShouldSerializeStripWidth()
        {
            return _stripWidth != _default_StripWidth;
        }
        private bool ShouldSerializeStripWidthType()
        {
            return _stripWidthType != _default_StripWidthType;
        }
        private bool ShouldSerializeActionInfo()
        {
            return _actionInfo.ShouldSerialize();
        }

        /// <summary>
        /// True when any of the eleven checks finds content. The checks run in this order: title,
        /// orientation, style, tooltip, the six interval and width settings, and action info last.
        /// Because of ||, no check runs after the first one that returns true.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeTitle()
                || ShouldSerializeTextOrientation()
                || ShouldSerializeStyle()
                || ShouldSerializeToolTip()
                || ShouldSerializeInterval()
                || ShouldSerializeIntervalType()
                || ShouldSerializeIntervalOffset()
                || ShouldSerializeIntervalOffsetType()
                || ShouldSerializeStripWidth()
                || ShouldSerializeStripWidthType()
                || ShouldSerializeActionInfo();
        }

        /// <summary>
        /// Slots are 0 Title, 1 TextOrientation, 2 ToolTip, 3 Interval, 4 IntervalType, 5
        /// IntervalOffset, 6 IntervalOffsetType, 7 StripWidth and 8 StripWidthType. Style and
        /// ActionInfo have no slot here. Each call passes the stored value, the current _host and
        /// the default's plain value.
        /// </summary>
        internal string GetTitle(RenderContext context)
        {
            return ExpressionResolver.EvaluateString(this, _title, context, _host, 0, (string)_default_Title);
        }
        internal ChartTextOrientation GetTextOrientation(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum<ChartTextOrientation>(this, _textOrientation, context, _host, 1, (ChartTextOrientation)_default_TextOrientation);
        }
        internal string GetToolTip(RenderContext context)
        {
            return ExpressionResolver.EvaluateString(this, _toolTip, context, _host, 2, (string)_default_ToolTip);
        }
        internal double GetInterval(RenderContext context)
        {
            // The zero defaults convert to 0.0 for the interval, offset and width getters.
            return ExpressionResolver.EvaluateDouble(this, _interval, context, _host, 3, (double)_default_Interval);
        }
        internal ChartAxisIntervalType GetIntervalType(RenderContext context)
        {
            // The unit-type getters pass ChartAxisIntervalType.Auto as the plain default.
            return ExpressionResolver.EvaluateEnum<ChartAxisIntervalType>(this, _intervalType, context, _host, 4, (ChartAxisIntervalType)_default_IntervalType);
        }
        internal double GetIntervalOffset(RenderContext context)
        {
            return ExpressionResolver.EvaluateDouble(this, _intervalOffset, context, _host, 5, (double)_default_IntervalOffset);
        }
        internal ChartAxisIntervalType GetIntervalOffsetType(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum<ChartAxisIntervalType>(this, _intervalOffsetType, context, _host, 6, (ChartAxisIntervalType)_default_IntervalOffsetType);
        }
        internal double GetStripWidth(RenderContext context)
        {
            return ExpressionResolver.EvaluateDouble(this, _stripWidth, context, _host, 7, (double)_default_StripWidth);
        }
        internal ChartAxisIntervalType GetStripWidthType(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum<ChartAxisIntervalType>(this, _stripWidthType, context, _host, 8, (ChartAxisIntervalType)_default_StripWidthType);
        }

        #endregion obj methods for serialize

        #region object model

        /// <summary>
        /// Gets an initialized instance of a <see cref="ChartStripLine"/> class.
        /// </summary>
        public ChartStripLine()
        {
            // Both nested objects receive this object: the style as its IStyleOwner, and the
            // action info as an owner that implements IActionInfoOwner.
            _style = new Style(this);
            _actionInfo = new ActionInfo(this);
        }

        /// <summary>
        /// Copies the value from specified <see cref="ChartStripLine"/>.
        /// </summary>
        /// <param name="source"></param>
        public void AssignFrom(ChartStripLine source)
        {
            // Settings are taken from source, and Style and ActionInfo copy into the existing
            // instances, so both stay owned by this strip line. _owner is not copied, so the
            // target stays in whatever collection it already belongs to.
            _title = source._title;
            _textOrientation = source._textOrientation;
            _style.AssignFrom(source._style);
            _actionInfo.AssignFrom(source._actionInfo);
            _toolTip = source._toolTip;
            _interval = source._interval;
            _intervalType = source._intervalType;
            _intervalOffset = source._intervalOffset;
            _intervalOffsetType = source._intervalOffsetType;
            _stripWidth = source._stripWidth;
            _stripWidthType = source._stripWidthType;
        }

        /// <summary>
        /// Gets the ChartStripLines collection that contains this ChartStripLine object.
        /// </summary>
        public ChartStripLines Owner
        {
            get
            {
                // Null until a collection sets it through IOwnedCollectionItem.Owner.
                return _owner;
            }
        }

        /// <summary>
        /// Gets or sets the title to use for the line when strip line is displayed and title
        /// is enabled.
        /// </summary>
        public RdlString Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Null resets the title to RdlString.Empty, and every setter here restores its own
                // default in the same way, so the setters never store null.
                _title = value == null ? _default_Title : value;
            }
        }
        /// <summary>
        /// Gets or sets the orientation of the text in the strip line.
        /// </summary>
        public RdlEnum<ChartTextOrientation> TextOrientation
        {
            get
            {
                return _textOrientation;
            }
            set
            {
                _textOrientation = value == null ? _default_TextOrientation : value;
            }
        }
        /// <summary>
        /// Gets the style.
        /// </summary>
        public Style Style
        {
            get
            {
                return _style;
            }
        }
        /// <summary>
        /// Gets the action of the strip line.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get
            {
                // Read-only like Style: the action info is edited in place and never swapped.
                return _actionInfo;
            }
        }
        /// <summary>
        /// Gets or sets the tooltip text for the strip line.
        /// </summary>
        public RdlString ToolTip
        {
            get
            {
                return _toolTip;
            }
            set
            {
                _toolTip = value == null ? _default_ToolTip : value;
            }
        }

        /// <summary>
        /// Gets or sets the start value for strip line.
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
        /// Gets or sets how to interpret Interval when setting the start position for the strip line.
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
        /// Gets or sets the offset to the start value given by the Interval property.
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
        /// Gets or sets how to interpret IntervalOffset when setting the start position for the strip line.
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
        /// Gets or sets the width of the strip.
        /// </summary>
        public RdlFloat StripWidth
        {
            get
            {
                return _stripWidth;
            }
            set
            {
                _stripWidth = value == null ? _default_StripWidth : value;
            }
        }
        /// <summary>
        /// Gets or sets how to interpret StripWidth when displaying the strip line.
        /// </summary>
        public RdlEnum<ChartAxisIntervalType> StripWidthType
        {
            get
            {
                return _stripWidthType;
            }
            set
            {
                _stripWidthType = value == null ? _default_StripWidthType : value;
            }
        }

        #endregion object model

        #region ** IOwnedCollectionItem

        // collection sets owner when added.
        object IOwnedCollectionItem.Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                // The value is cast to ChartStripLines, so setting any other type throws
                // InvalidCastException, while null clears the owner.
                _owner = (ChartStripLines)value;
            }
        }

        #endregion ** IOwnedCollectionItem

        #region ** IScriptHostOwner

        Type IScriptHostOwner.HostType => typeof(ChartStripLineHostBase);
        /// <summary>
        /// SetHost requires a ChartStripLineHostBase or null; any other host type fails the cast.
        /// </summary>
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartStripLineHostBase)host;
        private IEnumerable<IScriptHostOwner> GetChildren()
        {
            // The children are gathered into a list: the style first, then whatever host owners
            // ActionInfo.GetChildren appends to the same list.
            List<IScriptHostOwner> ret = new List<IScriptHostOwner>();
            ret.Add(_style);
            _actionInfo.GetChildren(ret);
            return ret;
        }
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren() => GetChildren();

        #endregion ** IScriptHostOwner

        #region ** IStyleOwner

        /// <summary>
        /// Strip lines default to a black border and text with a white background and gradient end,
        /// where grid lines and tick marks use transparent.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor => RdlColor.Predefined.Black;
        RdlColor IStyleOwner.DefColor => RdlColor.Predefined.Black;
        RdlColor IStyleOwner.DefBackgroundColor => RdlColor.Predefined.White;
        RdlColor IStyleOwner.DefBackgroundGradientEndColor => RdlColor.Predefined.White;

        #endregion ** IStyleOwner

        #region ** IExpressionHost

        /// <summary>
        /// Null until SetHost runs; read by every Get method.
        /// </summary>
        private ChartStripLineHostBase _host = null;

        #endregion ** IExpressionHost
    }
}
