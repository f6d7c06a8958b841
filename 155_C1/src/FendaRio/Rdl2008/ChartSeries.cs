/*
 * Models one chart series as a named item: its data points, type and subtype, visibility, style,
 * labels, markers, legend and smart-label settings, custom properties, and the names of the
 * legend, chart area and axes it uses. The constructor builds every sub-object, so the Object
 * Model getters never return null. Each ShouldSerialize method compares one part against its
 * default so that only non-default parts are written, and ShouldSerialize combines them for the
 * containing object. Through IScriptHostOwner the series receives a ChartSeriesHostBase and lists
 * its sub-objects and data points as children; the runtime getters then evaluate Hidden, Type and
 * Subtype through RdlReportScriptEngine with that host.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Definition of a chart series
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartSeries : NamedCollectionItem, ICollectionOwner, IStyleOwner, IScriptHostOwner
    {
        #region Constants
        /// <summary>
        /// Defaults that the setters fall back to on null and that the ShouldSerialize checks
        /// compare against; a series whose Type is not set is treated as Column.
        /// </summary>
        private static readonly RdlBool c_DefHidden = RdlBool.False;
        private static readonly RdlEnum<ChartSeriesType> c_DefType = new RdlEnum<ChartSeriesType>(ChartSeriesType.Column);
        /// <summary>
        /// Subtype has no default of its own, so an unset subtype stays null; the Plain and Pie
        /// values below are used only to decide whether a subtype equals the one implied by the
        /// type.
        /// </summary>
        private static readonly RdlEnum<ChartSeriesSubtype> c_DefSubtype = null;
        private static readonly RdlEnum<ChartSeriesSubtype> c_ChartSubtypePlain = new RdlEnum<ChartSeriesSubtype>(ChartSeriesSubtype.Plain);
        private static readonly RdlEnum<ChartSeriesSubtype> c_ChartSubtypePie = new RdlEnum<ChartSeriesSubtype>(ChartSeriesSubtype.Pie);
        #endregion Constants

        #region Fields
        /// <summary>
        /// Fields marked Content hold sub-objects built in the constructor and are never
        /// reassigned, not even by AssignFrom, which fills them in place.
        /// </summary>
        [XmlElement("ChartDataPoints")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartDataPoints _dataPoints;

        [XmlElement("Hidden")]
        private RdlBool _hidden = c_DefHidden;

        [XmlElement("Type")]
        [TypeConverter(typeof(RdlEnum<ChartSeriesType>.TypeConverter))]
        private RdlEnum<ChartSeriesType> _type = c_DefType;

        [XmlElement("Subtype")]
        [TypeConverter(typeof(RdlEnum<ChartSeriesSubtype>.TypeConverter))]
        private RdlEnum<ChartSeriesSubtype> _subtype = c_DefSubtype;

        [XmlElement("ChartEmptyPoints")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartEmptyPoints _emptyPoints;

        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        [XmlElement("ChartDataLabel")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartDataLabel _dataLabel;

        [XmlElement("ChartMarker")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartMarker _marker;

        /// <summary>
        /// Serializes _customProperties indirectly: reading converts the collection to a
        /// CustomPropertiesData and writing loads one back, so _customProperties must already
        /// exist, which the constructor ensures.
        /// </summary>
        [XmlElement("CustomProperties")]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        private CustomPropertiesData SerializeCustomProperties
        {
            get { return _customProperties.GetSerializeData(); }
            set { _customProperties.SetSerializeData(value); }
        }
        /// <summary>
        /// Created in the constructor and never replaced; it reaches the XML only through
        /// SerializeCustomProperties.
        /// </summary>
        private ChartSeriesCustomProperties _customProperties;

        [XmlElement("ChartItemInLegend")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartItemInLegend _itemInLegend;

        [XmlElement("LegendName")]
        private string _legendName;

        [XmlElement("ChartAreaName")]
        private string _chartAreaName;

        [XmlElement("ValueAxisName")]
        private string _valueAxisName;

        [XmlElement("CategoryAxisName")]
        private string _categoryAxisName;

        [XmlElement("ChartSmartLabel")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartSmartLabel _smartLabel;
        #endregion Fields

        #region Ctor
        /// <summary>
        /// Builds an instance.
        /// </summary>
        public ChartSeries()
        {
            // Every sub-object is built here; the data points and the style receive this series as
            // their owner, which is why the class implements ICollectionOwner and IStyleOwner.
            _dataPoints = new ChartDataPoints(this);
            _emptyPoints = new ChartEmptyPoints();
            _style = new Style(this);
            _dataLabel = new ChartDataLabel();
            _marker = new ChartMarker();
            _customProperties = new ChartSeriesCustomProperties();
            _itemInLegend = new ChartItemInLegend();
            _smartLabel = new ChartSmartLabel();
        }
        #endregion Ctor

        #region ** ShouldSerialize methods
        /// <summary>
        /// True when any part differs from its default; the containing derived series uses it to
        /// decide whether its ChartSeries element is written. Null or empty name strings count as
        /// unset, and the series name itself is not checked here.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeHidden() ||
                ShouldSerializeChartDataPoints() ||
                ShouldSerializeType() ||
                ShouldSerializeSubtype() ||
                ShouldSerializeChartEmptyPoints() ||
                ShouldSerializeStyle() ||
                ShouldSerializeChartDataLabel() ||
                ShouldSerializeChartMarker() ||
                ShouldSerializeCustomProperties() ||
                ShouldSerializeChartItemInLegend() ||
                ShouldSerializeChartSmartLabels() ||
                !string.IsNullOrEmpty(_legendName) ||
                !string.IsNullOrEmpty(_chartAreaName) ||
                !string.IsNullOrEmpty(_valueAxisName) ||
                !string.IsNullOrEmpty(_categoryAxisName);
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCustomProperties()
        {
            return _customProperties.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeHidden()
        {
            // A Hidden reset to null through the setter equals c_DefHidden and is not written.
            return _hidden != c_DefHidden;
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartDataPoints()
        {
            return _dataPoints.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeType()
        {
            // A Type reset to null through the setter equals c_DefType and is not written.
            return _type != c_DefType;
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeSubtype()
        {
            // A null subtype is never written. When Type is an expression its runtime value is
            // unknown, so any subtype is kept. Otherwise the subtype is dropped only if it equals
            // the one the type implies: Type Shape with Subtype Pie gives false, Shape with Plain
            // gives true, and Column with Plain gives false.
            if (_subtype == null)
                return false;
            if (_type.IsExpression)
                return true;
            if (_type.Value == ChartSeriesType.Shape)
                return _subtype != c_ChartSubtypePie;
            return _subtype != c_ChartSubtypePlain;
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartEmptyPoints()
        {
            return _emptyPoints.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartDataLabel()
        {
            return _dataLabel.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartMarker()
        {
            return _marker.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartItemInLegend()
        {
            return _itemInLegend.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartSmartLabels()
        {
            return _smartLabel.ShouldSerialize();
        }
        #endregion ** ShouldSerialize methods

        #region ** RdlBase overrides

        /// <summary>
        /// Copies every setting of another series; sub-objects are filled through their own
        /// AssignFrom so this series keeps its own instances and owners, while the values and names
        /// are assigned directly. A source that is not a ChartSeries leaves this one unchanged, and
        /// the series name is not copied here.
        /// </summary>
        public override void AssignFrom(NamedCollectionItem source)
        {
            ChartSeries rpt = source as ChartSeries;
            if (rpt != null)
            {
                _hidden = rpt._hidden;
                _dataPoints.AssignFrom(rpt._dataPoints);
                _type = rpt._type;
                _subtype = rpt._subtype;
                _emptyPoints.AssignFrom(rpt._emptyPoints);
                _style.AssignFrom(rpt._style);
                _dataLabel.AssignFrom(rpt._dataLabel);
                _marker.AssignFrom(rpt._marker);
                _customProperties.AssignFrom(rpt._customProperties);
                _itemInLegend.AssignFrom(rpt._itemInLegend);
                _legendName = rpt._legendName;
                _chartAreaName = rpt._chartAreaName;
                _valueAxisName = rpt._valueAxisName;
                _categoryAxisName = rpt._categoryAxisName;
                _smartLabel.AssignFrom(rpt._smartLabel);
            }
        }
        #endregion ** RdlBase overrides

        #region Object Model
        /// <summary>
        /// Gets or sets a flag indicating whether this series is hidden.
        /// </summary>
        public RdlBool Hidden
        {
            get { return _hidden; }
            // A null value restores the default False, so Hidden never returns null and
            // ShouldSerializeHidden then reports it as unset.
            set { _hidden = value == null ? c_DefHidden : value; }
        }

        /// <summary>
        /// Gets the data points.
        /// </summary>
        public ChartDataPoints DataPoints
        {
            get { return _dataPoints; }
        }

        /// <summary>
        /// Gets or sets the chart series type.
        /// </summary>
        public RdlEnum<ChartSeriesType> Type
        {
            get { return _type; }
            // Null restores Column, the type used when none is given.
            set { _type = value == null ? c_DefType : value; }
        }

        /// <summary>
        /// Gets or sets the chart series subtype.
        /// </summary>
        public RdlEnum<ChartSeriesSubtype> Subtype
        {
            get { return _subtype; }
            // Because the default is null, assigning null clears the subtype, unlike Hidden and
            // Type.
            set { _subtype = value == null ? c_DefSubtype : value; }
        }

        /// <summary>
        /// Gets the options for displaying empty points.
        /// </summary>
        public ChartEmptyPoints EmptyPoints
        {
            get { return _emptyPoints; }
        }

        /// <summary>
        /// Gets the style of this series.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets the data label options.
        /// </summary>
        public ChartDataLabel DataLabel
        {
            get { return _dataLabel; }
        }

        /// <summary>
        /// Gets the marker options.
        /// </summary>
        public ChartMarker Marker
        {
            get { return _marker; }
        }

        /// <summary>
        /// Gets the custom properties.
        /// </summary>
        /// <remarks>For internal usage only.</remarks>
        public ChartSeriesCustomProperties CustomProperties
        {
            get { return _customProperties; }
        }

        /// <summary>
        /// Gets the legend options for this series.
        /// </summary>
        public ChartItemInLegend ItemInLegend
        {
            get { return _itemInLegend; }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="Legend"/> this series should be associated with.
        /// </summary>
        public string LegendName
        {
            // The name setters keep null or empty strings as given; both count as unset when
            // deciding whether to serialize.
            get { return _legendName; }
            set { _legendName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="ChartArea"/> this series should be associated with.
        /// </summary>
        public string ChartAreaName
        {
            get { return _chartAreaName; }
            set { _chartAreaName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="ChartAxis"/> this series should use.
        /// </summary>
        public string ValueAxisName
        {
            get { return _valueAxisName; }
            set { _valueAxisName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="ChartAxis"/> this series should use.
        /// </summary>
        public string CategoryAxisName
        {
            get { return _categoryAxisName; }
            set { _categoryAxisName = value; }
        }

        /// <summary>
        /// Gets options for the SmartLabel positioning algorithm.
        /// </summary>
        public ChartSmartLabel SmartLabel
        {
            get { return _smartLabel; }
        }
        #endregion Object Model

        #region ICollectionOwner
        /// <summary>
        /// Change notifications from the owned data points collection are accepted and ignored.
        /// </summary>
        void ICollectionOwner.OnClear(object sender)
        {
        }

        void ICollectionOwner.OnClearComplete(object sender)
        {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }

        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }
        #endregion ICollectionOwner

        #region IScriptHostOwner
        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartSeriesHostBase); }
        }

        ChartSeriesHostBase _host;
        /// <summary>
        /// The host must be a ChartSeriesHostBase, matching HostType; any other host type makes
        /// this cast throw InvalidCastException.
        /// </summary>
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            _host = (ChartSeriesHostBase)host;
        }

        /// <summary>
        /// Lists the sub-objects that take part in scripting, in a fixed order: empty points,
        /// style, data label, marker, legend item, smart label and custom properties, followed by
        /// each data point.
        /// </summary>
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            var list = new List<IScriptHostOwner>();
            list.Add(_emptyPoints);
            list.Add(_style);
            list.Add(_dataLabel);
            list.Add(_marker);
            list.Add(_itemInLegend);
            list.Add(_smartLabel);
            list.Add(_customProperties);
            // Data points are added one by one after the fixed sub-objects, so the length of the
            // list grows with the number of points.
            foreach (ChartDataPoint dp in _dataPoints)
                list.Add(dp);
            // After the custom properties object itself, its own script host owners are appended
            // as well.
            _customProperties.GetScriptHostOwners(list);
            return list;
        }
        #endregion IScriptHostOwner

        #region ** Runtime values

        /// <summary>
        /// Each runtime getter passes the stored value, the host set through SetHost, an index of
        /// its own (0 for Hidden, 1 for Type, 2 for Subtype) and the default to the script engine,
        /// which produces the value for the given context.
        /// </summary>
        internal bool GetHidden(IScriptContext context)
        {
            return RdlReportScriptEngine.GetBool(this, _hidden, context, _host, 0, c_DefHidden);
        }

        internal ChartSeriesType GetType(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<ChartSeriesType>(this, _type, context, _host, 1, c_DefType);
        }

        internal ChartSeriesSubtype GetSubtype(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<ChartSeriesSubtype>(this, _subtype, context, _host, 2, c_DefSubtype);
        }
        #endregion ** Runtime values

        #region IStyleOwner
        /// <summary>
        /// A series supplies no default colors of its own: every color default its style asks for
        /// is the empty predefined color.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor
        {
            get { return RdlColor.Predefined.Empty; }
        }

        RdlColor IStyleOwner.DefColor
        {
            get { return RdlColor.Predefined.Empty; }
        }

        RdlColor IStyleOwner.DefBackgroundColor
        {
            get { return RdlColor.Predefined.Empty; }
        }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor
        {
            get { return RdlColor.Predefined.Empty; }
        }
        #endregion IStyleOwner
    }
}
