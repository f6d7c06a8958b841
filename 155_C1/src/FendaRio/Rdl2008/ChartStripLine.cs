/*
 * Holds the settings of one chart strip line as RDL values and resolves them through the report
 * script engine when asked. The public properties store the raw values and replace null with a
 * shared static default. The ShouldSerialize methods compare against those defaults, so only
 * changed settings are written. The Get methods pass each stored value, the caller's script
 * context and the host attached through SetHost to RdlReportScriptEngine. Style and ActionInfo are
 * child objects created once in the constructor and reported as script-host children. The item
 * belongs to a ChartStripLines collection through IOwnedCollectionItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class ChartStripLine : IOwnedCollectionItem, IStyleOwner, IScriptHostOwner, IActionInfoOwner
    {
        #region fields

        /// <summary>
        /// Back-reference to the containing collection, written only by the explicit
        /// IOwnedCollectionItem.Owner setter; the public Owner property only reads it.
        /// </summary>
        [C1ParentReference]
        private ChartStripLines _owner;

        /// <summary>
        /// Each value field starts as its shared c_Def instance, so a new strip line reports
        /// nothing to serialize except what Style and ActionInfo report.
        /// </summary>
        [XmlElement("Title")]
        private RdlString _title = c_DefTitle;

        [XmlElement("TextOrientation")]
        [TypeConverter(typeof(RdlEnum<ChartTextOrientation>.TypeConverter))]
        private RdlEnum<ChartTextOrientation> _textOrientation = c_DefTextOrientation;

        /// <summary>
        /// Created in the constructor and never reassigned, so Style and ActionInfo never return
        /// null; AssignFrom copies into this instance instead of replacing it.
        /// </summary>
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        [XmlElement("ToolTip")]
        private RdlString _toolTip = c_DefToolTip;

        [XmlElement("Interval")]
        private RdlFloat _interval = c_DefInterval;

        [XmlElement("IntervalType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalType = c_DefIntervalType;

        [XmlElement("IntervalOffset")]
        private RdlFloat _intervalOffset = c_DefIntervalOffset;

        [XmlElement("IntervalOffsetType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _intervalOffsetType = c_DefIntervalOffsetType;

        [XmlElement("StripWidth")]
        private RdlFloat _stripWidth = c_DefStripWidth;

        [XmlElement("StripWidthType")]
        [TypeConverter(typeof(RdlEnum<ChartAxisIntervalType>.TypeConverter))]
        private RdlEnum<ChartAxisIntervalType> _stripWidthType = c_DefStripWidthType;

        [XmlElement("ActionInfo")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ActionInfo _actionInfo;

        /// <summary>
        /// Expression host supplied by SetHost; it stays null until that call and is handed to
        /// every Get method.
        /// </summary>
        private ChartStripLineHostBase _host;

        #endregion

        #region ctor

        public ChartStripLine()
        {
            // The style and action info receive this strip line as their owner.
            _style = new Style(this);
            _actionInfo = new ActionInfo(this);
        }

        #endregion

        #region serialization & assignment

        /// <summary>
        /// These private ShouldSerialize&lt;Property&gt; methods follow the component-model
        /// convention of being found by name, so each name must keep matching its property. Each
        /// returns true only when the field differs from its default; a null given to a setter
        /// stores the default itself, so it reads as unchanged.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeTitle()
        {
            return _title != c_DefTitle;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeTextOrientation()
        {
            return _textOrientation != c_DefTextOrientation;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            // Delegates to the style, which decides from its own settings whether it needs
            // writing.
            return _style.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeToolTip()
        {
            return _toolTip != c_DefToolTip;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeInterval()
        {
            return _interval != c_DefInterval;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeIntervalType()
        {
            return _intervalType != c_DefIntervalType;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeIntervalOffset()
        {
            return _intervalOffset != c_DefIntervalOffset;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeIntervalOffsetType()
        {
            return _intervalOffsetType != c_DefIntervalOffsetType;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeStripWidth()
        {
            return _stripWidth != c_DefStripWidth;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeStripWidthType()
        {
            return _stripWidthType != c_DefStripWidthType;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeActionInfo()
        {
            return _actionInfo.ShouldSerialize();
        }

        /// <summary>
        /// True when at least one setting, including the nested style or action info, differs from
        /// its default; the || chain stops at the first true result.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeTitle() || ShouldSerializeTextOrientation() || ShouldSerializeStyle() || ShouldSerializeToolTip() || ShouldSerializeInterval() || ShouldSerializeIntervalType() || ShouldSerializeIntervalOffset()
                || ShouldSerializeIntervalOffsetType() || ShouldSerializeStripWidth() || ShouldSerializeStripWidthType() || ShouldSerializeActionInfo();
        }

        #endregion

        #region methods

        /// <summary>
        /// Each getter passes the stored value, the caller's context, the attached host, a constant
        /// of its own (0 to 8 across the nine getters) and the property's default to
        /// RdlReportScriptEngine; keep each constant paired with its getter when adding or
        /// reordering properties.
        /// </summary>
        internal string GetTitle(IScriptContext context)
        {
            return RdlReportScriptEngine.GetString(this, _title, context, _host, 0, c_DefTitle);
        }

        internal ChartTextOrientation GetTextOrientation(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<ChartTextOrientation>(this, _textOrientation, context, _host, 1, c_DefTextOrientation);
        }

        internal string GetToolTip(IScriptContext context)
        {
            return RdlReportScriptEngine.GetString(this, _toolTip, context, _host, 2, c_DefToolTip);
        }

        internal double GetInterval(IScriptContext context)
        {
            return RdlReportScriptEngine.GetFloat(this, _interval, context, _host, 3, c_DefInterval);
        }

        internal ChartAxisIntervalType GetIntervalType(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<ChartAxisIntervalType>(this, _intervalType, context, _host, 4, c_DefIntervalType);
        }

        internal double GetIntervalOffset(IScriptContext context)
        {
            return RdlReportScriptEngine.GetFloat(this, _intervalOffset, context, _host, 5, c_DefIntervalOffset);
        }

        internal ChartAxisIntervalType GetIntervalOffsetType(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<ChartAxisIntervalType>(this, _intervalOffsetType, context, _host, 6, c_DefIntervalOffsetType);
        }

        internal double GetStripWidth(IScriptContext context)
        {
            return RdlReportScriptEngine.GetFloat(this, _stripWidth, context, _host, 7, c_DefStripWidth);
        }

        internal ChartAxisIntervalType GetStripWidthType(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<ChartAxisIntervalType>(this, _stripWidthType, context, _host, 8, c_DefStripWidthType);
        }

        #endregion

        #region public
        /// <summary>
        /// Copies every setting from source except the owner and the host, so this item stays in
        /// its own collection and keeps its own host. Style and ActionInfo are filled through their
        /// own AssignFrom, keeping this object's instances and their owner link, while the other
        /// fields take over source's value objects. A null source throws NullReferenceException at
        /// the first field read.
        /// </summary>
        public void AssignFrom(ChartStripLine source)
        {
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
        /// Read-only here; the collection sets it through IOwnedCollectionItem.Owner, so it is null
        /// until that setter runs.
        /// </summary>
        public ChartStripLines Owner
        {
            get
            {
                return _owner;
            }
        }

        public RdlString Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Null stores the shared default instead, so the getter never returns null and
                // ShouldSerializeTitle treats it as unchanged; every setter below follows the same
                // rule.
                _title = value == null ? c_DefTitle : value;
            }
        }

        public RdlEnum<ChartTextOrientation> TextOrientation
        {
            get
            {
                return _textOrientation;
            }
            set
            {
                _textOrientation = value == null ? c_DefTextOrientation : value;
            }
        }

        /// <summary>
        /// No setter: the style object is fixed for the life of the strip line, so change its
        /// contents or use AssignFrom.
        /// </summary>
        public Style Style
        {
            get
            {
                return _style;
            }
        }

        public ActionInfo ActionInfo
        {
            get
            {
                return _actionInfo;
            }
        }

        public RdlString ToolTip
        {
            get
            {
                return _toolTip;
            }
            set
            {
                _toolTip = value == null ? c_DefToolTip : value;
            }
        }

        public RdlFloat Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value == null ? c_DefInterval : value;
            }
        }

        public RdlEnum<ChartAxisIntervalType> IntervalType
        {
            get
            {
                return _intervalType;
            }
            set
            {
                _intervalType = value == null ? c_DefIntervalType : value;
            }
        }

        public RdlFloat IntervalOffset
        {
            get
            {
                return _intervalOffset;
            }
            set
            {
                _intervalOffset = value == null ? c_DefIntervalOffset : value;
            }
        }

        public RdlEnum<ChartAxisIntervalType> IntervalOffsetType
        {
            get
            {
                return _intervalOffsetType;
            }
            set
            {
                _intervalOffsetType = value == null ? c_DefIntervalOffsetType : value;
            }
        }

        public RdlFloat StripWidth
        {
            get
            {
                return _stripWidth;
            }
            set
            {
                _stripWidth = value == null ? c_DefStripWidth : value;
            }
        }

        public RdlEnum<ChartAxisIntervalType> StripWidthType
        {
            get
            {
                return _stripWidthType;
            }
            set
            {
                _stripWidthType = value == null ? c_DefStripWidthType : value;
            }
        }

        #endregion

        #region IOwnedCollectionItem

        object IOwnedCollectionItem.Owner
        {
            get
            {
                return _owner;
            }

            // Casts to ChartStripLines, so a non-null owner of any other type throws
            // InvalidCastException; null is accepted and clears the link.
            set
            {
                _owner = (ChartStripLines)value;
            }
        }

        #endregion

        #region IScriptHostOwner Members

        /// <summary>
        /// Tells the script setup which host type this item expects; SetHost casts to the same
        /// type.
        /// </summary>
        Type IScriptHostOwner.HostType
        {
            get
            {
                return typeof(ChartStripLineHostBase);
            }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // A host of another type throws InvalidCastException; null clears the host.
            _host = (ChartStripLineHostBase)host;
        }

        /// <summary>
        /// Returns the style plus whatever script host owners the action info appends, so nested
        /// objects can receive hosts too; a new list is built on each call.
        /// </summary>
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            List<IScriptHostOwner> list = new List<IScriptHostOwner>();
            list.Add(_style);
            _actionInfo.GetScriptHostOwners(list);
            return list;
        }

        #endregion

        #region IStyleOwner Members

        /// <summary>
        /// Colors this owner reports to its style: black for border and text, white for background
        /// and gradient end.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor
        {
            get { return RdlColor.Predefined.Black; }
        }

        RdlColor IStyleOwner.DefColor
        {
            get { return RdlColor.Predefined.Black; }
        }

        RdlColor IStyleOwner.DefBackgroundColor
        {
            get { return RdlColor.Predefined.White; }
        }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor
        {
            get { return RdlColor.Predefined.White; }
        }
        #endregion

        #region def value

        /// <summary>
        /// Shared static defaults: setters store these exact instances on null, and the
        /// ShouldSerialize methods compare against them. Text values default to empty, numbers to
        /// zero and enums to Auto.
        /// </summary>
        private static readonly RdlString c_DefTitle = RdlString.Empty;
        private static readonly RdlEnum<ChartTextOrientation> c_DefTextOrientation = new RdlEnum<ChartTextOrientation>(ChartTextOrientation.Auto);
        private static readonly RdlString c_DefToolTip = RdlString.Empty;
        private static readonly RdlFloat c_DefInterval = RdlFloat.Zero;
        private static readonly RdlEnum<ChartAxisIntervalType> c_DefIntervalType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);
        private static readonly RdlFloat c_DefIntervalOffset = RdlFloat.Zero;
        private static readonly RdlEnum<ChartAxisIntervalType> c_DefIntervalOffsetType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);
        private static readonly RdlFloat c_DefStripWidth = RdlFloat.Zero;
        private static readonly RdlEnum<ChartAxisIntervalType> c_DefStripWidthType = new RdlEnum<ChartAxisIntervalType>(ChartAxisIntervalType.Auto);

        #endregion
    }
}
