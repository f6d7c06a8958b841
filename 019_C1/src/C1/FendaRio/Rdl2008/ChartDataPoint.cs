using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel.Serialization;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Information about a single data point that will be charted.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(true)]
    public class ChartDataPoint : IOwnedCollectionItem, IActionInfoOwner, IScriptHostOwner, IStyleOwner, ICollectionOwner
    {
        /// <summary>
        /// Set through IOwnedCollectionItem.Owner when the point is placed in a collection; it
        /// stays null for a point that belongs to no collection.
        /// </summary>
        [C1ParentReference]
        private ChartDataPoints _owner;

        /// <summary>
        /// Used both as the field initializer and as the DefaultValue attribute, so a point left at
        /// ContentsOnly writes no DataElementOutput element.
        /// </summary>
        const DataElementOutput _dataElementOutputDefault = DataElementOutput.ContentsOnly;

        static readonly RdlObject _axisLabelDefault = null;

        /// <summary>
        /// The ToolTip setter falls back to this shared instance, and ShouldSerializeToolTip
        /// compares against it with !=, so a tool tip left at its default is not written.
        /// </summary>
        static readonly RdlString _toolTipDefault = RdlString.Empty;

        // serialization support is quite involved
        [XmlElement("ChartDataPointValues"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartDataPointValues _values;

        [XmlElement("ChartDataLabel"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartDataLabel _label;

        /// <summary>
        /// Null means no axis label expression; GetAxisLabel then yields an empty string rather
        /// than null.
        /// </summary>
        [XmlElement("AxisLabel")]
        private RdlObject _axisLabel = _axisLabelDefault;

        [XmlElement("ToolTip")]
        private RdlString _toolTip = _toolTipDefault;

        [XmlElement("ActionInfo"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ActionInfo _actionInfo;

        [XmlElement("Style"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        [XmlElement("ChartMarker"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartMarker _marker;

        [XmlElement("DataElementName")]
        private string _dataElementName;

        [XmlElement("DataElementOutput"), DefaultValue(_dataElementOutputDefault)]
        private DataElementOutput _dataElementOutput = _dataElementOutputDefault;

        [XmlElement("ChartItemInLegend"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartItemInLegend _itemInLegend;

        /// <summary>
        /// Not marked for XML itself; it is saved and loaded only through SerializeCustomProperties
        /// below.
        /// </summary>
        ChartDataPointCustomProperties _customProperties;

        [XmlElement("CustomProperties"), C1TypeSerialization(C1TypeSerializationEnum.None)]
        private CustomPropertiesData SerializeCustomProperties
        {
            // The constructor always creates _customProperties, so this property is only valid
            // once the object is constructed, which the serializer guarantees.
            get { return _customProperties.Serialize(); }
            set { _customProperties.Deserialize(value); }
        }

        private bool ShouldSerializeCustomProperties()
        {
            return _customProperties.ShouldSerialize();
        }


        /// <summary>
        /// Each ShouldSerializeX method is matched to its element by name, so a child object that
        /// holds only defaults is left out of the report definition.
        /// </summary>
        private bool ShouldSerializeChartDataPointValues()
        {
            return this._values.ShouldSerialize();
        }

        private bool ShouldSerializeChartDataLabel()
        {
            return this._label.ShouldSerialize();
        }

        private bool ShouldSerializeAxisLabel()
        {
            // Compares with != against null, so any expression object that has been set is
            // written, even one that evaluates to nothing.
            return _axisLabel != _axisLabelDefault;
        }

        private bool ShouldSerializeToolTip()
        {
            return _toolTip != _toolTipDefault;
        }

        private bool ShouldSerializeActionInfo()
        {
            return _actionInfo.ShouldSerialize();
        }

        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        private bool ShouldSerializeChartMarker()
        {
            return _marker.ShouldSerialize();
        }

        private bool ShouldSerializeChartItemInLegend()
        {
            return this._itemInLegend.ShouldSerialize();
        }

        /// <summary>
        /// Model constructor.
        /// </summary>
        public ChartDataPoint()
        {
            // Every child object is created here and never replaced, so the getters never return
            // null and AssignFrom can copy into the existing instances.
            this._values = new ChartDataPointValues();
            this._label = new ChartDataLabel();
            // ActionInfo and Style take this point as their owner; Style reads its default colors
            // from the IStyleOwner members below.
            this._actionInfo = new ActionInfo(this);
            this._style = new Style(this);
            this._marker = new ChartMarker();
            this._itemInLegend = new ChartItemInLegend();
            _customProperties = new ChartDataPointCustomProperties();
        }

        internal string GetAxisLabel(RenderContext context)
        {
            // The index 0 and the index 1 in GetToolTip select this object's expressions on the
            // script host, so they must stay distinct and stable.
            object value = ExpressionEvaluator.InternalEvaluate(this, _axisLabel, context, _host, 0, _axisLabelDefault);
            if (value != null)
                return value.ToString();
            // A missing or null result is shown as an empty label rather than null.
            return string.Empty;
        }

        internal string GetToolTip(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlString(this, _toolTip, context, _host, 1, (string)_toolTipDefault);
        }

        /// <summary>
        /// Initializes this instance with data from the specified source.
        /// </summary>
        public void AssignFrom(ChartDataPoint source)
        {
            // Child objects are copied into the existing instances, which keeps their links to
            // this owner. RdlObject and RdlString values are assigned by reference. _owner and
            // _host are not copied, so the copy keeps its own owner and host.
            _values.AssignFrom(source._values);
            _label.AssignFrom(source._label);
            _axisLabel = source._axisLabel;
            _toolTip = source._toolTip;
            _actionInfo.AssignFrom(source._actionInfo);
            _style.AssignFrom(source._style);
            _marker.AssignFrom(source._marker);
            _dataElementName = source._dataElementName;
            _dataElementOutput = source._dataElementOutput;
            _itemInLegend.AssignFrom(source._itemInLegend);
            _customProperties.AssignFrom(source._customProperties);
        }

        /// <summary>
        /// Gets a reference to owner data-point collection.
        /// </summary>
        public ChartDataPoints Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets collection of values for x- and y-axes, and optionally a value to use as size of a data marker if this series type supports it.
        /// </summary>
        public ChartDataPointValues Values
        {
            get { return _values; }
        }

        /// <summary>
        /// Gets the label for a data point in a chart.
        /// </summary>
        public ChartDataLabel Label
        {
            get { return _label; }
        }

        /// <summary>
        /// Gets or sets the label to be displayed for this data point on the axis.
        /// </summary>
        /// <remarks>
        /// Otherwise, the first label in the category scope that contains this data point will be used.
        /// </remarks>
        public RdlObject AxisLabel
        {
            get { return _axisLabel; }
            // Assigning null restores the default, so the field never holds a null other than the
            // default.
            set { _axisLabel = value == null ? _axisLabelDefault : value; }
        }

        /// <summary>
        /// Gets or sets text label that appears as a tool tip when a report is rendered.
        /// </summary>
        public RdlString ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value == null ? _toolTipDefault : value; }
        }

        /// <summary>
        /// Gets type of navigation action and information corresponding to the action that will be associated with the content of the chart data point.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get { return _actionInfo; }
        }

        /// <summary>
        /// Gets style information for the chart data point.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets a symbol appearing at each data point on the chart.
        /// </summary>
        public ChartMarker Marker
        {
            get { return _marker; }
        }

        /// <summary>
        /// Gets or sets the name to use for each point in the chart when addressing this report from another data region that uses this chart.
        /// </summary>
        public string DataElementName
        {
            get { return _dataElementName; }
            set { _dataElementName = value; }
        }

        /// <summary>
        /// Gets or sets whether the data element name will show up in the output.
        /// </summary>
        public DataElementOutput DataElementOutput
        {
            get { return _dataElementOutput; }
            set { _dataElementOutput = value; }
        }

        /// <summary>
        /// Gets ChartItemInLegend object.
        /// </summary>
        public ChartItemInLegend ItemInLegend
        {
            get { return _itemInLegend; }
        }

        /// <summary>
        /// Gets the custom properties collection.
        /// </summary>
        public ChartDataPointCustomProperties CustomProperties
        {
            get { return _customProperties; }
        }

        /// <summary>
        /// The point reacts to no changes in its child collections, so all these handlers do
        /// nothing.
        /// </summary>
        void ICollectionOwner.OnClear(object sender) { }
        void ICollectionOwner.OnClearComplete(object sender) { }
        void ICollectionOwner.OnInsert(object sender, int index, object value) { }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object value) { }
        void ICollectionOwner.OnRemove(object sender, int index, object value) { }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object value) { }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue) { }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue) { }

        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            // An owner of any type other than ChartDataPoints throws InvalidCastException on this
            // cast.
            set { _owner = (ChartDataPoints)value; }
        }

        #region IScriptHostOwner Members
        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartDataPointHostBase); }
        }

        ChartDataPointHostBase _host;

        /// <summary>
        /// Called by the script host to let the model set its _host member.
        /// </summary>
        /// <param name="host"></param>
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // Called by the script host; until then _host is null, which the evaluator receives as
            // is.
            _host = (ChartDataPointHostBase)host;
        }

        /// <summary>
        /// Lists the child objects that need their own script hosts. ActionInfo adds its own
        /// entries through AddTo instead of being added directly.
        /// </summary>
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            var result = new List<IScriptHostOwner>();

            result.Add(_values);
            result.Add(_label);
            result.Add(_style);
            result.Add(_marker);
            result.Add(_itemInLegend);

            _actionInfo.AddTo(result);

            return result;
        }


        #endregion

        #region IStyleOwner Members
        RdlColor IStyleOwner.DefBorderColor
        {
            // An empty default color for every style property of a data point.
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
        #endregion
    }

    /// <summary>
    /// Collection class for ChartDataPoint.A collection of all data points in the series.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(true)]
    public class ChartDataPoints : OwnedCollection
    {
        /// <summary>
        /// Model constructor.
        /// </summary>
        public ChartDataPoints(ICollectionOwner owner) : base(owner) { }

        internal bool ShouldSerialize()
        {
            // An empty collection writes no DataPoints element.
            return Count > 0;
        }

        /// <summary>
        /// Indicates the type of items in the collection.
        /// </summary>
        /// <returns>Item type.</returns>
        protected internal override Type GetItemType()
        {
            return typeof(ChartDataPoint);
        }

        /// <summary>
        /// Gets the owner object.
        /// </summary>
        public ChartSeries Owner
        {
            // Throws InvalidCastException if the collection is owned by anything other than a
            // ChartSeries.
            get { return (ChartSeries)base.Owner; }
        }

        /// <summary>
        /// Gets and sets the value of indexed item.
        /// </summary>
        /// <param name="index">0-based index of item to get or set.</param>
        /// <returns>Value with specified index.</returns>
        public ChartDataPoint this[int index]
        {
            get { return (ChartDataPoint)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
    }
}
