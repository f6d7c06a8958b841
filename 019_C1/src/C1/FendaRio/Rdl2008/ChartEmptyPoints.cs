using System;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel.Serialization;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Represents empty-point properties in a chart data region.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(true)]
    public class ChartEmptyPoints : IScriptHostOwner, ICollectionOwner, IStyleOwner, IActionInfoOwner
    {
        static readonly RdlString _toolTipDefault = RdlString.Empty;

        static readonly RdlObject _axisLabelDefault = null;

        // serialization support is quite involved
        [XmlElement("Style"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        [XmlElement("ChartMarker"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartMarker _marker;

        [XmlElement("ChartDataLabel"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartDataLabel _dataLabel;

        [XmlElement("AxisLabel")]
        private RdlObject _axisLabel = _axisLabelDefault;

        /// <summary>
        /// Stored as a plain string, unlike ChartDataPoint; the ToolTip property, the serialization
        /// test and the evaluator convert to and from RdlString.
        /// </summary>
        [XmlElement("ToolTip")]
        private string _toolTip = (string)_toolTipDefault;

        [XmlElement("ActionInfo"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ActionInfo _actionInfo;

        CustomProperties _customProperties;

        [XmlElement("CustomProperties"), C1TypeSerialization(C1TypeSerializationEnum.None)]
        private CustomPropertiesData SerializeCustomProperties
        {
            get { return _customProperties.Serialize(); }
            set { _customProperties.Deserialize(value); }
        }
 
        private bool ShouldSerializeCustomProperties()
        {
            return _customProperties.ShouldSerialize();
        }

        private bool ShouldSerializeStyle(){
            return _style.ShouldSerialize();
        }

        private bool ShouldSerializeChartMarker()
        {
            return _marker.ShouldSerialize();
        }

        private bool ShouldSerializeChartDataLabel(){
            return _dataLabel.ShouldSerialize();
        }

        private bool ShouldSerializeToolTip(){
            // The stored string is turned back into an RdlString before the comparison with the
            // default.
            return (RdlString)_toolTip != _toolTipDefault;
        }

        private bool ShouldSerializeActionInfo(){
            return _actionInfo.ShouldSerialize();
        }

        internal bool ShouldSerialize()
        {
            // The axis label is part of this check, so a container whose only changed setting
            // is AxisLabel still counts as changed when the whole object is considered for saving.
            return ShouldSerializeStyle() || ShouldSerializeChartMarker() || ShouldSerializeChartDataLabel() || _axisLabel != _axisLabelDefault || ShouldSerializeToolTip() || ShouldSerializeActionInfo() || ShouldSerializeCustomProperties(); // this policy is different from default
        }

        /// <summary>
        /// Model constructor.
        /// </summary>
        public ChartEmptyPoints()
        {
            this._style = new Style(this);
            this._marker = new ChartMarker();
            this._dataLabel = new ChartDataLabel();
            this._actionInfo = new ActionInfo(this);
            // Uses the general CustomProperties type rather than the data-point-specific one.
            this._customProperties = new CustomProperties();
        }

        internal string GetAxisLabel(RenderContext context)
        {
            // Evaluates with index 0; the tool tip uses index 1.
            object value = ExpressionEvaluator.InternalEvaluate(this,_axisLabel,context,_host, 0,_axisLabelDefault);
            if (value != null)
                return value.ToString();
            return string.Empty;
        }

        internal string GetToolTip(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlString(this, (RdlString)_toolTip, context, _host, 1, (string)_toolTipDefault);
        }

        /// <summary>
        /// Initializes this instance with data from the specified source.
        /// </summary>
        public void AssignFrom(ChartEmptyPoints source)
        {
            _style.AssignFrom(source._style);
            _marker.AssignFrom(source._marker);
            _dataLabel.AssignFrom(source._dataLabel);
            _axisLabel = source._axisLabel;
            // Assigning the string copies the reference, which is enough because .NET strings are
            // immutable.
            _toolTip = source._toolTip;
            _actionInfo.AssignFrom(source._actionInfo);
            _customProperties.AssignFrom(source._customProperties);
        }

        /// <summary>
        /// Gets style information for the footer cell.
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
        /// Gets the labels that contain data for each data point.
        /// </summary>
        public ChartDataLabel DataLabel
        {
            get { return _dataLabel; }
        }

        /// <summary>
        /// Gets or sets the label to be displayed for this data point on the axis.
        /// </summary>
        public RdlObject AxisLabel
        {
            get { return _axisLabel; }
            set { _axisLabel = value == null ? _axisLabelDefault : value; }
        }

        /// <summary>
        /// Gets or sets the tool tip for chart data point.
        /// </summary>
        public RdlString ToolTip
        {
            get { return (RdlString)_toolTip; }
            // A null value is stored as the default's string form.
            set { _toolTip = (string)(value == null ? _toolTipDefault : value); }
        }

        /// <summary>
        /// Gets action information used on this empty point.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get { return _actionInfo; }
        }

        /// <summary>
        /// Gets the custom properties collection.
        /// </summary>
        public CustomProperties CustomProperties
        {
            get { return _customProperties; }
        }

        void ICollectionOwner.OnClear(object sender) { }
        void ICollectionOwner.OnClearComplete(object sender) { }
        void ICollectionOwner.OnInsert(object sender, int index, object value) { }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object value) { }
        void ICollectionOwner.OnRemove(object sender, int index, object value) { }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object value) { }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue) { }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue) { }

        #region IScriptHostOwner Members
        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartEmptyPointsHostBase); }
        }

        ChartEmptyPointsHostBase _host;

        /// <summary>
        /// Called by the script host to let the model set its _host member.
        /// </summary>
        /// <param name="host"></param>
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            _host = (ChartEmptyPointsHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            var result = new List<IScriptHostOwner>();

            // AxisLabel and the tool tip are plain values, so they are not added here.
            result.Add(_style);
            result.Add(_marker);
            result.Add(_dataLabel);

            _actionInfo.AddTo(result);

            return result;
        }


        #endregion

        #region IStyleOwner Members
        RdlColor IStyleOwner.DefBorderColor
        {
            // Empty points default to black borders and text on a transparent background, unlike
            // data points, whose default colors are empty.
            get { return RdlColor.Predefined.Black; }
        }

        RdlColor IStyleOwner.DefColor
        {
            get { return RdlColor.Predefined.Black; }
        }

        RdlColor IStyleOwner.DefBackgroundColor
        {
            get { return RdlColor.Predefined.Transparent; }
        }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor
        {
            get { return RdlColor.Predefined.Transparent; }
        }
        #endregion
    }
}
