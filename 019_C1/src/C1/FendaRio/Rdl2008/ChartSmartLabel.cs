/*
 * Holds a chart's smart-label settings as RDL values, each paired with a static default, and
 * reports whether any of them differ from that default so the object needs writing. Setters turn
 * null into the field's default. At render time each Resolve method passes its raw value, the
 * script host m, a fixed index and its default (cast to the plain result type) to an
 * ExpressionResolver method chosen by that result type. The host reaches m through
 * IScriptHostOwner.SetHost. GetChildren hands out the nested no-move-directions object so that it
 * is given a host of its own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class ChartSmartLabel : IScriptHostOwner
    {
        /// <summary>
        /// Each field starts at its matching DefaultValueN static. The XmlElement name is the
        /// element it is stored under.
        /// </summary>
        [XmlElement("Disabled")]
        private RdlBool _disabled = DefaultValue;
        [XmlElement("AllowOutSidePlotArea")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartLabelOutsidePlotAreaStyle>.TypeConverter))]
        private RdlEnum<ChartLabelOutsidePlotAreaStyle> _allowOutSidePlotArea = DefaultValue2;
        [XmlElement("CalloutBackColor")]
        private RdlColor _calloutBackColor = DefaultValue3;
        [XmlElement("CalloutLineAnchor")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartLineAnchor>.TypeConverter))]
        private RdlEnum<ChartLineAnchor> _calloutLineAnchor = DefaultValue4;
        [XmlElement("CalloutLineColor")]
        private RdlColor _calloutLineColor = DefaultValue5;
        [XmlElement("CalloutLineStyle")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<BorderStyle>.TypeConverter))]
        private RdlEnum<BorderStyle> _calloutLineStyle = DefaultValue6;
        [XmlElement("CalloutLineWidth")]
        private RdlSize _calloutLineWidth = DefaultValue7;
        [XmlElement("CalloutStyle")]
        [System.ComponentModel.TypeConverter(typeof(RdlEnum<ChartCalloutStyle>.TypeConverter))]
        private RdlEnum<ChartCalloutStyle> _calloutStyle = DefaultValue8;
        [XmlElement("ShowOverlapped")]
        private RdlBool _showOverlapped = DefaultValue9;
        [XmlElement("MarkerOverlapping")]
        private RdlBool _markerOverlapping = DefaultValue10;
        [XmlElement("MaxMovingDistance")]
        private RdlSize _maxMovingDistance = DefaultValue11;
        [XmlElement("MinMovingDistance")]
        private RdlSize _minMovingDistance = DefaultValue12;
        /// <summary>
        /// This nested object is created once and never replaced: there is no setter, and
        /// AssignFrom updates it in place. A reference taken from NoMoveDirections therefore stays
        /// attached to this label.
        /// </summary>
        [XmlElement("ChartNoMoveDirections")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartNoMoveDirections _noMoveDirections = new ChartNoMoveDirections();

        /// <summary>
        /// Returns true as soon as one setting differs from its default. The || chain
        /// short-circuits, so later checks are skipped after the first hit. Example: if only
        /// MaxMovingDistance is changed from 23pt to 30pt, every other check is false, that one is
        /// true, and the whole label is serialized.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeDisabled() || ShouldSerializeAllowOutSidePlotArea() || ShouldSerializeCalloutBackColor() || ShouldSerializeCalloutLineAnchor() || ShouldSerializeCalloutLineColor() || ShouldSerializeCalloutLineStyle() || ShouldSerializeCalloutLineWidth() || ShouldSerializeCalloutStyle() || ShouldSerializeShowOverlapped() || ShouldSerializeMarkerOverlapping() || ShouldSerializeMaxMovingDistance() || ShouldSerializeMinMovingDistance() || ShouldSerializeChartNoMoveDirections();
        }
        /// <summary>
        /// Each check compares its field with != against the same static that initialised it and
        /// that its setter uses for null. A value reset through the setter therefore counts as
        /// unchanged.
        /// </summary>
        private bool ShouldSerializeDisabled() { return _disabled != DefaultValue; }
        private bool ShouldSerializeAllowOutSidePlotArea() { return _allowOutSidePlotArea != DefaultValue2; }
        private bool ShouldSerializeCalloutBackColor() { return _calloutBackColor != DefaultValue3; }
        private bool ShouldSerializeCalloutLineAnchor() { return _calloutLineAnchor != DefaultValue4; }
        private bool ShouldSerializeCalloutLineColor() { return _calloutLineColor != DefaultValue5; }
        private bool ShouldSerializeCalloutLineStyle() { return _calloutLineStyle != DefaultValue6; }
        private bool ShouldSerializeCalloutLineWidth() { return _calloutLineWidth != DefaultValue7; }
        private bool ShouldSerializeCalloutStyle() { return _calloutStyle != DefaultValue8; }
        private bool ShouldSerializeShowOverlapped() { return _showOverlapped != DefaultValue9; }
        private bool ShouldSerializeMarkerOverlapping() { return _markerOverlapping != DefaultValue10; }
        private bool ShouldSerializeMaxMovingDistance() { return _maxMovingDistance != DefaultValue11; }
        private bool ShouldSerializeMinMovingDistance() { return _minMovingDistance != DefaultValue12; }
        /// <summary>
        /// The nested directions object answers for itself, so a change made only there still makes
        /// this label serializable.
        /// </summary>
        private bool ShouldSerializeChartNoMoveDirections() { return _noMoveDirections.ShouldSerialize(); }

        /// <summary>
        /// Indices 0 to 11 follow the field order and are distinct per property. The cast turns the
        /// RdlBool default into the bool passed along with it.
        /// </summary>
        internal bool ResolveDisabled(RenderContext context)
        {
            return ExpressionResolver.r(this, _disabled, context, m, 0, (bool)DefaultValue);
        }
        internal ChartLabelOutsidePlotAreaStyle ResolveAllowOutSidePlotArea(RenderContext context)
        {
            return ExpressionResolver.x<ChartLabelOutsidePlotAreaStyle>(this, _allowOutSidePlotArea, context, m, 1, (ChartLabelOutsidePlotAreaStyle)DefaultValue2);
        }
        internal System.Drawing.Color ResolveCalloutBackColor(RenderContext context)
        {
            return ExpressionResolver.p(this, _calloutBackColor, context, m, 2, (System.Drawing.Color)DefaultValue3);
        }
        internal ChartLineAnchor ResolveCalloutLineAnchor(RenderContext context)
        {
            return ExpressionResolver.x<ChartLineAnchor>(this, _calloutLineAnchor, context, m, 3, (ChartLineAnchor)DefaultValue4);
        }
        internal System.Drawing.Color ResolveCalloutLineColor(RenderContext context)
        {
            return ExpressionResolver.p(this, _calloutLineColor, context, m, 4, (System.Drawing.Color)DefaultValue5);
        }
        internal BorderStyle ResolveCalloutLineStyle(RenderContext context)
        {
            return ExpressionResolver.x<BorderStyle>(this, _calloutLineStyle, context, m, 5, (BorderStyle)DefaultValue6);
        }
        /// <summary>
        /// Size-valued settings resolve to ReportSize with the RdlSize default cast to match.
        /// Example: an unchanged CalloutLineWidth passes 0.75pt as that value.
        /// </summary>
        internal ReportSize ResolveCalloutLineWidth(RenderContext context)
        {
            return ExpressionResolver.z(this, _calloutLineWidth, context, m, 6, (ReportSize)DefaultValue7);
        }
        internal ChartCalloutStyle ResolveCalloutStyle(RenderContext context)
        {
            return ExpressionResolver.x<ChartCalloutStyle>(this, _calloutStyle, context, m, 7, (ChartCalloutStyle)DefaultValue8);
        }
        internal bool ResolveShowOverlapped(RenderContext context)
        {
            return ExpressionResolver.r(this, _showOverlapped, context, m, 8, (bool)DefaultValue9);
        }
        internal bool ResolveMarkerOverlapping(RenderContext context)
        {
            return ExpressionResolver.r(this, _markerOverlapping, context, m, 9, (bool)DefaultValue10);
        }
        internal ReportSize ResolveMaxMovingDistance(RenderContext context)
        {
            return ExpressionResolver.z(this, _maxMovingDistance, context, m, 10, (ReportSize)DefaultValue11);
        }
        internal ReportSize ResolveMinMovingDistance(RenderContext context)
        {
            // No Resolve method exists here for the no-move directions. That object is a separate
            // script host owner, reached through GetChildren.
            return ExpressionResolver.z(this, _minMovingDistance, context, m, 11, (ReportSize)DefaultValue12);
        }
        /// <summary>
        /// These statics are declared after the instance fields that use them. Static
        /// initialisation finishes before any instance is constructed, so the field initialisers
        /// above never see null.
        /// </summary>
        private static readonly RdlBool DefaultValue = RdlBool.False;
        /// <summary>
        /// Labels may by default fall partly outside the plot area.
        /// </summary>
        private static readonly RdlEnum<ChartLabelOutsidePlotAreaStyle> DefaultValue2 = new RdlEnum<ChartLabelOutsidePlotAreaStyle>(ChartLabelOutsidePlotAreaStyle.Partial);
        private static readonly RdlColor DefaultValue3 = RdlColor.Predefined.Transparent;
        private static readonly RdlEnum<ChartLineAnchor> DefaultValue4 = new RdlEnum<ChartLineAnchor>(ChartLineAnchor.Arrow);
        private static readonly RdlColor DefaultValue5 = RdlColor.Predefined.Black;
        private static readonly RdlEnum<BorderStyle> DefaultValue6 = new RdlEnum<BorderStyle>(BorderStyle.Solid);
        /// <summary>
        /// The default callout line width is 0.75 point.
        /// </summary>
        private static readonly RdlSize DefaultValue7 = new RdlSize(ReportSizeType.Point, 0.75);
        private static readonly RdlEnum<ChartCalloutStyle> DefaultValue8 = new RdlEnum<ChartCalloutStyle>(ChartCalloutStyle.Underline);
        private static readonly RdlBool DefaultValue9 = RdlBool.False;
        private static readonly RdlBool DefaultValue10 = RdlBool.False;
        /// <summary>
        /// The default moving range runs from 0 points (DefaultValue12) up to 23 points.
        /// </summary>
        private static readonly RdlSize DefaultValue11 = new RdlSize(ReportSizeType.Point, 23d);
        private static readonly RdlSize DefaultValue12 = new RdlSize(ReportSizeType.Point, 0d);

        /// <summary>
        /// Copies all twelve value fields by plain assignment and delegates the directions object
        /// to its own AssignFrom. Because the source's fields are read directly, a null source
        /// throws NullReferenceException before anything is copied. The script host m is not copied
        /// and keeps whatever SetHost gave this instance.
        /// </summary>
        public void AssignFrom(ChartSmartLabel source)
        {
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
            _noMoveDirections.AssignFrom(source._noMoveDirections);
        }

        /// <summary>
        /// As with every property below, assigning null stores the default instead. Null therefore
        /// clears the setting, and ShouldSerializeDisabled then returns false.
        /// </summary>
        public RdlBool Disabled
        {
            get
            {
                return _disabled;
            }
            set
            {
                _disabled = ((value == null) ? DefaultValue : value);
            }
        }
        /// <summary>
        /// Null restores Partial.
        /// </summary>
        public RdlEnum<ChartLabelOutsidePlotAreaStyle> AllowOutSidePlotArea
        {
            get
            {
                return _allowOutSidePlotArea;
            }
            set
            {
                _allowOutSidePlotArea = ((value == null) ? DefaultValue2 : value);
            }
        }
        /// <summary>
        /// Null restores Transparent.
        /// </summary>
        public RdlColor CalloutBackColor
        {
            get
            {
                return _calloutBackColor;
            }
            set
            {
                _calloutBackColor = ((value == null) ? DefaultValue3 : value);
            }
        }
        /// <summary>
        /// Null restores Arrow.
        /// </summary>
        public RdlEnum<ChartLineAnchor> CalloutLineAnchor
        {
            get
            {
                return _calloutLineAnchor;
            }
            set
            {
                _calloutLineAnchor = ((value == null) ? DefaultValue4 : value);
            }
        }
        /// <summary>
        /// Null restores Black.
        /// </summary>
        public RdlColor CalloutLineColor
        {
            get
            {
                return _calloutLineColor;
            }
            set
            {
                _calloutLineColor = ((value == null) ? DefaultValue5 : value);
            }
        }
        /// <summary>
        /// Null restores Solid.
        /// </summary>
        public RdlEnum<BorderStyle> CalloutLineStyle
        {
            get
            {
                return _calloutLineStyle;
            }
            set
            {
                _calloutLineStyle = ((value == null) ? DefaultValue6 : value);
            }
        }
        /// <summary>
        /// Null restores 0.75pt.
        /// </summary>
        public RdlSize CalloutLineWidth
        {
            get
            {
                return _calloutLineWidth;
            }
            set
            {
                _calloutLineWidth = ((value == null) ? DefaultValue7 : value);
            }
        }
        /// <summary>
        /// Null restores Underline.
        /// </summary>
        public RdlEnum<ChartCalloutStyle> CalloutStyle
        {
            get
            {
                return _calloutStyle;
            }
            set
            {
                _calloutStyle = ((value == null) ? DefaultValue8 : value);
            }
        }
        /// <summary>
        /// Null restores False.
        /// </summary>
        public RdlBool ShowOverlapped
        {
            get
            {
                return _showOverlapped;
            }
            set
            {
                _showOverlapped = ((value == null) ? DefaultValue9 : value);
            }
        }
        /// <summary>
        /// Null restores False.
        /// </summary>
        public RdlBool MarkerOverlapping
        {
            get
            {
                return _markerOverlapping;
            }
            set
            {
                _markerOverlapping = ((value == null) ? DefaultValue10 : value);
            }
        }
        /// <summary>
        /// Null restores 23pt. Nothing here checks it against MinMovingDistance.
        /// </summary>
        public RdlSize MaxMovingDistance
        {
            get
            {
                return _maxMovingDistance;
            }
            set
            {
                _maxMovingDistance = ((value == null) ? DefaultValue11 : value);
            }
        }
        /// <summary>
        /// Null restores 0pt.
        /// </summary>
        public RdlSize MinMovingDistance
        {
            get
            {
                return _minMovingDistance;
            }
            set
            {
                _minMovingDistance = ((value == null) ? DefaultValue12 : value);
            }
        }
        /// <summary>
        /// Read-only: callers change the directions through the returned object rather than by
        /// replacing it.
        /// </summary>
        public ChartNoMoveDirections NoMoveDirections
        {
            get
            {
                return _noMoveDirections;
            }
        }

        /// <summary>
        /// Reports ChartSmartLabelHostBase as the host type belonging to this owner.
        /// </summary>
        System.Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartSmartLabelHostBase); }
        }
        /// <summary>
        /// The cast throws InvalidCastException for a host of any other type. Until this runs, m is
        /// null and every Resolve method passes null on.
        /// </summary>
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            m = (ChartSmartLabelHostBase)host;
        }
        /// <summary>
        /// Only the nested directions object is returned as a child.
        /// </summary>
        System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            return new IScriptHostOwner[]
            {
                _noMoveDirections
            };
        }
        /// <summary>
        /// Set only through SetHost and read only by the Resolve methods, which pass it on together
        /// with their property index.
        /// </summary>
        private ChartSmartLabelHostBase m;
    }
}
