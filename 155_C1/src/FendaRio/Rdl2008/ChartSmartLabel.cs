/*
 * Stores the settings of a chart smart label and serializes only the settings that differ from
 * their defaults. It also resolves each setting through the report script engine when asked. The
 * settings cover callout appearance, overlap rules, moving-distance limits and blocked move
 * directions, each held as an RDL value. Each field starts as a shared static default, and each
 * setter falls back to that default on null, so no field is ever null. The ShouldSerialize methods
 * compare fields against those defaults, and the Get methods pass each field, the default and the
 * expression host (assigned through SetHost) to RdlReportScriptEngine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Represents the <b>ChartSmartLabel</b> definition element.
    /// </summary>
	[C1ClassSerialization(true)]
    public class ChartSmartLabel : IScriptHostOwner
    {
        /// <summary>
        /// Default instances shared by every ChartSmartLabel: each field is initialized to one of
        /// these objects, each ShouldSerialize method compares against it, and each setter restores
        /// it when given null.
        /// </summary>
        private static readonly RdlBool c_DefDisabled = RdlBool.False;
        private static readonly RdlEnum<ChartLabelOutsidePlotAreaStyle> c_DefAllowOutSidePlotArea = new RdlEnum<ChartLabelOutsidePlotAreaStyle>(ChartLabelOutsidePlotAreaStyle.Partial);
        private static readonly RdlColor c_DefCalloutBackColor = RdlColor.Predefined.Transparent;
        private static readonly RdlEnum<ChartLineAnchor> c_DefCalloutLineAnchor = new RdlEnum<ChartLineAnchor>(ChartLineAnchor.Arrow);
        private static readonly RdlColor c_DefCalloutLineColor = RdlColor.Predefined.Black;
        private static readonly RdlEnum<BorderStyle> c_DefCalloutLineStyle = new RdlEnum<BorderStyle>(BorderStyle.Solid);
        /// <summary>
        /// Callout lines default to 0.75 points wide.
        /// </summary>
        private static readonly RdlSize c_DefCalloutLineWidth = new RdlSize(ReportSizeType.Point, .75);
        private static readonly RdlEnum<ChartCalloutStyle> c_DefCalloutStyle = new RdlEnum<ChartCalloutStyle>(ChartCalloutStyle.Underline);
        private static readonly RdlBool c_DefShowOverlapped = RdlBool.False;
        private static readonly RdlBool c_DefMarkerOverlapping = RdlBool.False;
        /// <summary>
        /// Labels may move at most 23 points from their data point unless this is changed; the
        /// minimum below defaults to 0 points.
        /// </summary>
        private static readonly RdlSize c_DefMaxMovingDistance = new RdlSize(ReportSizeType.Point, 23);
        private static readonly RdlSize c_DefMinMovingDistance = new RdlSize(ReportSizeType.Point, 0);

        /// <summary>
        /// Nested element written as content rather than as a simple value; it is created once in
        /// the constructor and never reassigned, so the reference returned by NoMoveDirections
        /// stays the same for the life of this object.
        /// </summary>
        [XmlElement("ChartNoMoveDirections"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartNoMoveDirections _noMoveDirections;

        [XmlElement("Disabled")]
        private RdlBool _disabled = c_DefDisabled;

        [XmlElement("AllowOutSidePlotArea")]
        [TypeConverter(typeof(RdlEnum<ChartLabelOutsidePlotAreaStyle>.TypeConverter))]
        private RdlEnum<ChartLabelOutsidePlotAreaStyle> _allowOutSidePlotArea = c_DefAllowOutSidePlotArea;

        [XmlElement("CalloutBackColor")]
        private RdlColor _calloutBackColor = c_DefCalloutBackColor;

        [XmlElement("CalloutLineAnchor")]
        [TypeConverter(typeof(RdlEnum<ChartLineAnchor>.TypeConverter))]
        private RdlEnum<ChartLineAnchor> _calloutLineAnchor = c_DefCalloutLineAnchor;

        [XmlElement("CalloutLineColor")]
        private RdlColor _calloutLineColor = c_DefCalloutLineColor;

        [XmlElement("CalloutLineStyle")]
        [TypeConverter(typeof(RdlEnum<BorderStyle>.TypeConverter))]
        private RdlEnum<BorderStyle> _calloutLineStyle = c_DefCalloutLineStyle;

        [XmlElement("CalloutLineWidth")]
        private RdlSize _calloutLineWidth = c_DefCalloutLineWidth;

        [XmlElement("CalloutStyle")]
        [TypeConverter(typeof(RdlEnum<ChartCalloutStyle>.TypeConverter))]
        private RdlEnum<ChartCalloutStyle> _calloutStyle = c_DefCalloutStyle;

        [XmlElement("ShowOverlapped")]
        private RdlBool _showOverlapped = c_DefShowOverlapped;

        [XmlElement("MarkerOverlapping")]
        private RdlBool _markerOverlapping = c_DefMarkerOverlapping;

        [XmlElement("MaxMovingDistance")]
        private RdlSize _maxMovingDistance = c_DefMaxMovingDistance;

        [XmlElement("MinMovingDistance")]
        private RdlSize _minMovingDistance = c_DefMinMovingDistance;

        /// <summary>
        /// Expression host used by every Get method; it is null until IScriptHostOwner.SetHost
        /// assigns it, and AssignFrom does not copy it.
        /// </summary>
        private ChartSmartLabelHostBase _host;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSmartLabel"/> class.
        /// </summary>
        public ChartSmartLabel()
        {
            // AssignFrom copies into this object rather than replacing it, so this is the only
            // instance this label ever holds.
            _noMoveDirections = new ChartNoMoveDirections();
        }

        /// <summary>
        /// True when at least one setting differs from its default or the nested directions need
        /// writing, letting the owner omit an all-default element. The chain stops at the first
        /// true result: if only MaxMovingDistance was set to 30pt, the first ten checks return
        /// false and the eleventh returns true without calling the rest.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeDisabled() ||
                   ShouldSerializeAllowOutSidePlotArea() ||
                   ShouldSerializeCalloutBackColor() ||
                   ShouldSerializeCalloutLineAnchor() ||
                   ShouldSerializeCalloutLineColor() ||
                   ShouldSerializeCalloutLineStyle() ||
                   ShouldSerializeCalloutLineWidth() ||
                   ShouldSerializeCalloutStyle() ||
                   ShouldSerializeShowOverlapped() ||
                   ShouldSerializeMarkerOverlapping() ||
                   ShouldSerializeMaxMovingDistance() ||
                   ShouldSerializeMinMovingDistance() ||
                   ShouldSerializeChartNoMoveDirections();
        }

		// XmlSerializer Serialization
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeDisabled()
        {
            // Right after construction the field holds the very default object it is compared
            // with, so this returns false until a different value is assigned.
            return _disabled != c_DefDisabled;
        }
        /// <summary>
        /// XmlSerializer locates these methods by name, as ShouldSerialize followed by the member
        /// name, so each one must keep that exact name even though it is private and otherwise
        /// unreferenced.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeAllowOutSidePlotArea()
        {
            return _allowOutSidePlotArea != c_DefAllowOutSidePlotArea;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCalloutBackColor()
        {
            return _calloutBackColor != c_DefCalloutBackColor;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCalloutLineAnchor()
        {
            return _calloutLineAnchor != c_DefCalloutLineAnchor;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCalloutLineColor()
        {
            return _calloutLineColor != c_DefCalloutLineColor;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCalloutLineStyle()
        {
            return _calloutLineStyle != c_DefCalloutLineStyle;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCalloutLineWidth()
        {
            return _calloutLineWidth != c_DefCalloutLineWidth;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCalloutStyle()
        {
            return _calloutStyle != c_DefCalloutStyle;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeShowOverlapped()
        {
            return _showOverlapped != c_DefShowOverlapped;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeMarkerOverlapping()
        {
            return _markerOverlapping != c_DefMarkerOverlapping;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeMaxMovingDistance()
        {
            return _maxMovingDistance != c_DefMaxMovingDistance;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeMinMovingDistance()
        {
            return _minMovingDistance != c_DefMinMovingDistance;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeChartNoMoveDirections()
        {
            // Defers to the nested object's own check instead of comparing with a default here.
            return _noMoveDirections.ShouldSerialize();
        }

        internal bool GetDisabled(IScriptContext context)
        {
            // Passes the stored value, the context, the host, the host's c_Disabled key and the
            // default to RdlReportScriptEngine, which yields the final bool; every Get method
            // below follows this pattern with its own key and default.
            return RdlReportScriptEngine.GetBool(this, _disabled, context, _host, ChartSmartLabelHostBase.c_Disabled, c_DefDisabled);
        }
        internal ChartLabelOutsidePlotAreaStyle GetAllowOutSidePlotArea(IScriptContext context)
        {
            // GetEnum takes its fallback as a plain enum value, so the RdlEnum default is cast
            // explicitly to ChartLabelOutsidePlotAreaStyle.
            return RdlReportScriptEngine.GetEnum(this, _allowOutSidePlotArea, context, _host, ChartSmartLabelHostBase.c_AllowOutSidePlotArea, (ChartLabelOutsidePlotAreaStyle)c_DefAllowOutSidePlotArea);
        }
        internal Color GetCalloutBackColor(IScriptContext context)
        {
            // Colors come back as System.Drawing.Color rather than RdlColor.
            return RdlReportScriptEngine.GetColor(this, _calloutBackColor, context, _host, ChartSmartLabelHostBase.c_CalloutBackColor, c_DefCalloutBackColor);
        }
        internal ChartLineAnchor GetCalloutLineAnchor(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum(this, _calloutLineAnchor, context, _host, ChartSmartLabelHostBase.c_CalloutLineAnchor, (ChartLineAnchor)c_DefCalloutLineAnchor);
        }
        internal Color GetCalloutLineColor(IScriptContext context)
        {
            return RdlReportScriptEngine.GetColor(this, _calloutLineColor, context, _host, ChartSmartLabelHostBase.c_CalloutLineColor, c_DefCalloutLineColor);
        }
        internal BorderStyle GetCalloutLineStyle(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum(this, _calloutLineStyle, context, _host, ChartSmartLabelHostBase.c_CalloutLineStyle, (BorderStyle)c_DefCalloutLineStyle);
        }
        internal ReportSize GetCalloutLineWidth(IScriptContext context)
        {
            // Takes the stored RdlSize but returns a ReportSize; the 0.75-point default is
            // supplied as the fallback.
            return RdlReportScriptEngine.GetReportSize(this, _calloutLineWidth, context, _host, ChartSmartLabelHostBase.c_CalloutLineWidth, c_DefCalloutLineWidth);
        }
        internal ChartCalloutStyle GetCalloutStyle(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum(this, _calloutStyle, context, _host, ChartSmartLabelHostBase.c_CalloutStyle, (ChartCalloutStyle)c_DefCalloutStyle);
        }
        internal bool GetShowOverlapped(IScriptContext context)
        {
            return RdlReportScriptEngine.GetBool(this, _showOverlapped, context, _host, ChartSmartLabelHostBase.c_ShowOverlapped, c_DefShowOverlapped);
        }
        internal bool GetMarkerOverlapping(IScriptContext context)
        {
            return RdlReportScriptEngine.GetBool(this, _markerOverlapping, context, _host, ChartSmartLabelHostBase.c_MarkerOverlapping, c_DefMarkerOverlapping);
        }
        internal ReportSize GetMaxMovingDistance(IScriptContext context)
        {
            // Resolved the same way as the callout width, with the 23-point default as the
            // fallback.
            return RdlReportScriptEngine.GetReportSize(this, _maxMovingDistance, context, _host, ChartSmartLabelHostBase.c_MaxMovingDistance, c_DefMaxMovingDistance);
        }
        internal ReportSize GetMinMovingDistance(IScriptContext context)
        {
            // Same as the maximum, with 0 points as the fallback.
            return RdlReportScriptEngine.GetReportSize(this, _minMovingDistance, context, _host, ChartSmartLabelHostBase.c_MinMovingDistance, c_DefMinMovingDistance);
        }

        /// <summary>
        /// Copy all property values from the source to this <see cref="ChartSmartLabel"/>.
        /// </summary>
        /// <param name="source">source value.</param>
        public void AssignFrom(ChartSmartLabel source)
        {
            // Field assignments run in declaration order; a null source throws
            // NullReferenceException here before anything is changed.
            _disabled = source._disabled;
            _allowOutSidePlotArea = source._allowOutSidePlotArea;
            _calloutBackColor = source._calloutBackColor;
            _calloutLineAnchor = source._calloutLineAnchor;
            _calloutLineColor = source._calloutLineColor;
            _calloutLineStyle = source._calloutLineStyle;
            _calloutLineWidth = source._calloutLineWidth;
            _calloutStyle = source._calloutStyle;
            _showOverlapped = source._showOverlapped;
            _markerOverlapping = source._markerOverlapping;
            _maxMovingDistance = source._maxMovingDistance;
            _minMovingDistance = source._minMovingDistance;
            // The nested directions are updated in place through their own AssignFrom, keeping
            // this object's existing instance.
            _noMoveDirections.AssignFrom(source._noMoveDirections);
        }

        /// <summary>
        /// Gets or sets whether the <see cref="ChartSmartLabel"/> is disabled.
        /// </summary>
        public RdlBool Disabled
        {
            get
            {
                return _disabled;
            }
            set
            {
                // Assigning null resets the field to the shared default, so it is never null and
                // ShouldSerializeDisabled reports false afterwards.
                _disabled = value != null ? value : c_DefDisabled;
            }
        }

        /// <summary>
        /// Gets or sets whether to allow the <see cref="ChartSmartLabel"/> to be placed outside the plot area.
        /// </summary>
        public RdlEnum<ChartLabelOutsidePlotAreaStyle> AllowOutSidePlotArea
        {
            get
            {
                return _allowOutSidePlotArea;
            }
            set
            {
                // Null resets the field to Partial, the shared default.
                _allowOutSidePlotArea = value != null ? value : c_DefAllowOutSidePlotArea;
            }
        }

        /// <summary>
        /// Gets or sets the back color of the callout.
        /// </summary>
        public RdlColor CalloutBackColor
        {
            get
            {
                return _calloutBackColor;
            }
            set
            {
                // Null resets the field to the transparent default color.
                _calloutBackColor = value != null ? value : c_DefCalloutBackColor;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartLineAnchor"/> of the callout line.
        /// </summary>
        public RdlEnum<ChartLineAnchor> CalloutLineAnchor
        {
            get
            {
                return _calloutLineAnchor;
            }
            set
            {
                // Null resets the field to the Arrow anchor default.
                _calloutLineAnchor = value != null ? value : c_DefCalloutLineAnchor;
            }
        }

        /// <summary>
        /// Gets or sets the color of the callout line.
        /// </summary>
        public RdlColor CalloutLineColor
        {
            get
            {
                return _calloutLineColor;
            }
            set
            {
                // Null resets the field to the black default color.
                _calloutLineColor = value != null ? value : c_DefCalloutLineColor;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="BorderStyle"/> of the callout line.
        /// </summary>
        public RdlEnum<BorderStyle> CalloutLineStyle
        {
            get
            {
                return _calloutLineStyle;
            }
            set
            {
                // Null resets the field to the Solid style default.
                _calloutLineStyle = value != null ? value : c_DefCalloutLineStyle;
            }
        }

        /// <summary>
        /// Gets or sets the width of the callout line.
        /// </summary>
        public RdlSize CalloutLineWidth
        {
            get
            {
                return _calloutLineWidth;
            }
            set
            {
                // Null resets the field to the 0.75-point default.
                _calloutLineWidth = value != null ? value : c_DefCalloutLineWidth;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartCalloutStyle"/> of the callout.
        /// </summary>
        public RdlEnum<ChartCalloutStyle> CalloutStyle
        {
            get
            {
                return _calloutStyle;
            }
            set
            {
                // Null resets the field to the Underline style default.
                _calloutStyle = value != null ? value : c_DefCalloutStyle;
            }
        }

        /// <summary>
        /// Gets or sets whether to show the overlapped smart label.
        /// </summary>
        public RdlBool ShowOverlapped
        {
            get
            {
                return _showOverlapped;
            }
            set
            {
                // Null resets the field to the false default.
                _showOverlapped = value != null ? value : c_DefShowOverlapped;
            }
        }

        /// <summary>
        /// Gets or sets whether to allow the <see cref="ChartSmartLabel"/> to overlap the marker.
        /// </summary>
        public RdlBool MarkerOverlapping
        {
            get
            {
                return _markerOverlapping;
            }
            set
            {
                // Null resets the field to the false default.
                _markerOverlapping = value != null ? value : c_DefMarkerOverlapping;
            }
        }

        /// <summary>
        /// Gets or sets the maximum distance between the <see cref="ChartSmartLabel"/> and the data point.
        /// </summary>
        public RdlSize MaxMovingDistance
        {
            get
            {
                return _maxMovingDistance;
            }
            set
            {
                // Null resets the field to the 23-point default; the value is stored without
                // comparing it to MinMovingDistance.
                _maxMovingDistance = value != null ? value : c_DefMaxMovingDistance;
            }
        }

        /// <summary>
        /// Gets or sets the minimum distance between the <see cref="ChartSmartLabel"/> and the data point.
        /// </summary>
        public RdlSize MinMovingDistance
        {
            get
            {
                return _minMovingDistance;
            }
            set
            {
                // Null resets the field to the 0-point default; the value is stored without
                // comparing it to MaxMovingDistance.
                _minMovingDistance = value != null ? value : c_DefMinMovingDistance;
            }
        }

        /// <summary>
        /// Gets the <see cref="ChartNoMoveDirections"/> that specifies the directions in which a <see cref="ChartSmartLabel"/> can not move.
        /// </summary>
        public ChartNoMoveDirections NoMoveDirections
        {
            get
            {
                // Read-only: callers change the directions through the returned object, since the
                // reference itself cannot be replaced.
                return _noMoveDirections;
            }
        }

        #region IScriptHostOwner
        Type IScriptHostOwner.HostType
        {
            // Tells the scripting layer which host type belongs to this element; SetHost later
            // receives a host of this kind.
            get { return typeof(ChartSmartLabelHostBase); }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // The cast throws InvalidCastException if the host passed in is not a
            // ChartSmartLabelHostBase.
            _host = (ChartSmartLabelHostBase) host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // The nested directions are the only child, so host assignment that walks GetChildren
            // reaches them as well.
            return new IScriptHostOwner[] { _noMoveDirections };
        }
        #endregion
    }
}
