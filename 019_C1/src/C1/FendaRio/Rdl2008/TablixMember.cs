using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.Drawing;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// <b>ChartMember</b> represents a member of a chart hierarchy.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartMember : IOwnedCollectionItem, ICollectionOwner, IDataObject, IScriptHostOwner
    {
        const DataElementOutput c_defDataElementOutput = DataElementOutput.Auto;

        [C1ParentReference]
        private ChartMembers _owner;

        [System.Xml.Serialization.XmlElement("Group")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Group _group;

        [System.Xml.Serialization.XmlElement("SortExpressions")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private SortExpressions _sortExpressions;

        [System.Xml.Serialization.XmlElement("ChartMembers")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartMembers _members;

        private RdlObject _label;

        private CustomProperties _customProperties;

        [System.Xml.Serialization.XmlElement("DataElementName")]
        private string _dataElementName;

        [System.Xml.Serialization.XmlElement("DataElementOutput")]
        [DefaultValue(c_defDataElementOutput)]
        private DataElementOutput _dataElementOutput;

        private ChartMemberHostBase _host;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartMember"/> class.
        /// </summary>
        public ChartMember()
        {
            _group = new Group();
            _sortExpressions = new SortExpressions(this);
            _members = new ChartMembers(this);
            _customProperties = new CustomProperties();
        }

        #region Serialization

        [System.Xml.Serialization.XmlElement("CustomProperties")]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        private CustomPropertiesData SerializeCustomProperties
        {
            get { return _customProperties.GetSerializeData(); }
            set { _customProperties.SetSerializeData(value); }
        }
        private bool ShouldSerializeCustomProperties() { return _customProperties.ShouldSerialize(); }

        private bool ShouldSerializeGroup() { return _group.ShouldSerialize(); }
        #endregion

        #region Serialization

        /// <summary>
        /// Gets or sets the text used to label the chart member.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Label")]
        private string SerializeLabel
        {
            // Writes an empty string when no label is set; ShouldSerializeLabel always returns
            // true, so the Label element is always written.
            get { return _label != null ? _label.ToString() : string.Empty; }
            // An empty or null string from the layout clears the label, so a saved empty Label
            // loads back as null and evaluates to an empty string.
            set { _label = string.IsNullOrEmpty(value) ? null : new RdlObject(value); }
        }
        private bool ShouldSerializeLabel() { return true; }

        #endregion

        internal string GetLabel(IScriptContext context)
        {
            // Null default: when the label is unset or evaluates to null, the result is an empty
            // string rather than null.
            var value = RdlReportScriptEngine.GetObject(this, _label, context, _host, _labelIndex, null);
            return value != null ? value.ToString() : string.Empty;
        }
        /// <summary>
        /// Expression slot index passed to the evaluator together with _host; it must match the
        /// slot the script host uses for the label.
        /// </summary>
        private const int _labelIndex = 0;

        #region Compose
        /// <summary>
        /// Copies the properties from specified instance.
        /// </summary>
        /// <param name="source">The instance to copy.</param>
        public void AssignFrom(ChartMember source)
        {
            // Group, sort expressions, nested members and custom properties are copied in place
            // into the existing objects; the label RdlObject is shared by reference with the
            // source.
            _group.AssignFrom(source._group);
            _sortExpressions.AssignFrom(source._sortExpressions);
            _members.AssignFrom(source._members);
            _label = source._label;
            _customProperties.AssignFrom(source._customProperties);
            _dataElementName = source._dataElementName;
            _dataElementOutput = source._dataElementOutput;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the owner <see cref="C1.FendaRio.Rdl2008.ChartMembers"/> collection.
        /// </summary>
        public ChartMembers Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the <see cref="FendaRioReport"/> with this <see cref="C1.FendaRio.Rdl2008.ChartMember"/>.
        /// </summary>
        public FendaRioReport Report
        {
            get { return _owner != null ? _owner.Report : null; }
        }

        /// <summary>
        /// Gets the chart hierarchy that contains this member.
        /// </summary>
        public ChartHierarchy Hierarchy
        {
            get { return _owner != null ? _owner.Hierarchy : null; }
        }

        /// <summary>
        /// Gets the <see cref="Chart"/> that contains this instance.
        /// </summary>
        public Chart Chart
        {
            get
            {
                // Walks member to hierarchy to chart; returns null when the member is not attached
                // to a hierarchy.
                var tablixMembers = Hierarchy;
                return tablixMembers != null ? tablixMembers.Owner : null;
            }
        }

        /// <summary>
        /// Gets a <see cref="C1.FendaRio.Rdl2008.Group"/> instance that contains information about the grouping for this member in the chart.
        /// </summary>
        public Group Group
        {
            get { return _group; }
        }

        /// <summary>
        /// Gets a <see cref="C1.FendaRio.Rdl2008.SortExpressions"/> instance that contains information about the sorting of this member in the chart.
        /// </summary>
        public SortExpressions SortExpressions
        {
            get { return _sortExpressions; }
        }

        /// <summary>
        /// Gets a <see cref="C1.FendaRio.Rdl2008.ChartMembers"/> instance that contains information about the nested members (sub-groups) in the chart.
        /// </summary>
        public ChartMembers Members
        {
            get { return _members; }
        }

        /// <summary>
        /// Gets a <see cref="CustomProperties"/> instance that contains a collection of <see cref="CustomProperty"/> instances.
        /// </summary>
        public CustomProperties CustomProperties
        {
            get { return _customProperties; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlObject"/> value that specifies the text used to label the chart member.
        /// </summary>
        public RdlObject Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="string"/> that specifies the name of the Data Item element containing the group scope (the group represented by this member).
        /// </summary>
        public string DataElementName
        {
            get { return _dataElementName; }
            set { _dataElementName = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="DataElementOutput"/> value that specifies whether the Data Item element defined by <see cref="DataElementName"/> should be output as part of the data XML.
        /// </summary>
        public DataElementOutput DataElementOutput
        {
            get { return _dataElementOutput; }
            set { _dataElementOutput = value; }
        }
        #endregion

        #region ICollectionOwner
        void ICollectionOwner.OnClear(object item) { }
        void ICollectionOwner.OnClearComplete(object item) { }
        void ICollectionOwner.OnInsert(object item, int index, object value) { }
        void ICollectionOwner.OnInsertComplete(object item, int index, object value) { }
        void ICollectionOwner.OnRemove(object item, int index, object value) { }
        void ICollectionOwner.OnRemoveComplete(object item, int index, object value) { }
        void ICollectionOwner.OnSet(object item, int index, object oldValue, object newValue) { }
        void ICollectionOwner.OnSetComplete(object item, int index, object oldValue, object newValue) { }
        #endregion

        #region IOwnedCollectionItem
        /// <summary>
        /// Set by the owning collection; the cast throws if the owner is anything other than a
        /// ChartMembers.
        /// </summary>
        object IOwnedCollectionItem.Owner { get => _owner; set => _owner = (ChartMembers)value; }
        #endregion

        #region INamedItem

        /// <summary>
        /// A member's name is its group's name, so two members with same-named groups report the
        /// same name.
        /// </summary>
        string IDataObject.ScopeName => _group?.Name;
        ScopeTypeEnum IDataObject.ScopeType => ScopeTypeEnum.Group;
        #endregion

        #region IScriptHostOwner

        Type IScriptHostOwner.HostType => typeof(ChartMemberHostBase);
        /// <summary>
        /// The host must be a ChartMemberHostBase; any other host type throws an
        /// InvalidCastException.
        /// </summary>
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartMemberHostBase)host;
        /// <summary>
        /// Order of script-host children: the group, then the sort expressions, then nested
        /// members; each nested member brings its own subtree.
        /// </summary>
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            List<IScriptHostOwner> children = new List<IScriptHostOwner>();
            children.Add(_group);
            foreach (SortExpression s in _sortExpressions) children.Add(s);
            foreach (ChartMember item in _members)
                children.Add(item);

            return children;
        }
        #endregion
    }

    /// <summary>
    /// Represents the collection of <see cref="ChartMember"/> objects.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartMembers : OwnedCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartMembers"/> class with the specified owner.
        /// </summary>
        /// <param name="owner">The <see cref="ICollectionOwner"/> which contains the collection.</param>
        public ChartMembers(ICollectionOwner owner)
          : base(owner)
        {
        }

        /// <summary>
        /// Used for serialization to indicate which type of items the collection contained.
        /// </summary>
        /// <returns>The type of items the collection contains.</returns>
        protected internal override Type GetItemType()
        {
            return typeof(ChartMember);
        }

        /// <summary>
        /// Adds only direct members; each member supplies its own nested members through
        /// GetChildren.
        /// </summary>
        internal void CollectScriptHosts(List<IScriptHostOwner> children)
        {
            foreach (ChartMember member in this)
                children.Add(member);
        }

        #region Properties
        /// <summary>
        /// Gets the <see cref="FendaRioReport"/> with this <see cref="ChartMembers"/> collection.
        /// </summary>
        public FendaRioReport Report
        {
            get { return Hierarchy != null ? Hierarchy.Report : null; }
        }

        /// <summary>
        /// Gets the chart hierarchy collection that contains this instance.
        /// </summary>
        public ChartHierarchy Hierarchy
        {
            // The owner is either the hierarchy (top-level members) or a parent member (nested
            // members), so lookup recurses up through parent members until it reaches the
            // hierarchy.
            get
            {
                if (Owner is ChartHierarchy)
                    return (ChartHierarchy)Owner;

                if (Owner is ChartMember)
                    return ((ChartMember)Owner).Hierarchy;

                // A detached collection, or one owned by anything else, has no hierarchy and
                // therefore no report.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="ChartMember"/> instance at the specified index in the collection.
        /// </summary>
        /// <param name="index">The zero-based index.</param>
        /// <returns>A <see cref="ChartMember"/> instance.</returns>
        public new ChartMember this[int index]
        {
            get { return (ChartMember)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
        #endregion
    }

    /// <summary>
    /// <b>ChartHierarchy</b> represents the hierarchy of members in a chart.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartHierarchy : ICollectionOwner
    {
        [C1ParentReference]
        private Chart _owner;

        [System.Xml.Serialization.XmlElement("ChartMembers")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartMembers _members;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartHierarchy"/> class.
        /// </summary>
        internal ChartHierarchy(Chart owner)
        {
            _owner = owner;
            _members = new ChartMembers(this);
        }

        /// <summary>
        /// An empty hierarchy is not written to the layout.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return _members.Count > 0;
        }

        #region Initialize
        internal void AddScriptHostOwners(List<IScriptHostOwner> children)
        {
            _members.CollectScriptHosts(children);
        }

        internal void SetContext(ChartContext context, object relative)
        {
        }

        internal void AttachReport(FendaRioReport report)
        {
        }

        internal void DetachReport(FendaRioReport report)
        {
        }
        #endregion

        #region Compose
        /// <summary>
        /// Copies the properties from specified instance.
        /// </summary>
        /// <param name="source">The instance to copy.</param>
        public void AssignFrom(ChartHierarchy source)
        {
            _members.AssignFrom(source._members);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the chart that contains this instance.
        /// </summary>
        public Chart Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the <see cref="FendaRioReport"/> with this <see cref="ChartHierarchy"/>.
        /// </summary>
        public FendaRioReport Report
        {
            get { return _owner != null ? _owner.Report : null; }
        }

        /// <summary>
        /// Gets a <see cref="ChartMembers"/> instance that is containing information about the nested members in the hierarchical structure.
        /// </summary>
        public ChartMembers Members
        {
            get { return _members; }
        }
        #endregion

        #region ICollectionOwner
        void ICollectionOwner.OnClear(object item) { }
        void ICollectionOwner.OnClearComplete(object item) { }
        void ICollectionOwner.OnInsert(object item, int index, object value) { }
        void ICollectionOwner.OnInsertComplete(object item, int index, object value) { }
        void ICollectionOwner.OnRemove(object item, int index, object value) { }
        void ICollectionOwner.OnRemoveComplete(object item, int index, object value) { }
        void ICollectionOwner.OnSet(object item, int index, object oldValue, object newValue) { }
        void ICollectionOwner.OnSetComplete(object item, int index, object oldValue, object newValue) { }
        #endregion
    }

#if !PRINT_CORE // ChartDataPointValues, ChartDataLabel, ChartMarker, ChartItemInLegend, ChartCustomProperties: 155's ChartDataPointValues.cs and ChartDataLabel.cs build them
    /// <summary>
    /// <b>ChartDataPointValues</b> represents the values of a chart data point.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartDataPointValues : IScriptHostOwner
    {
        [System.Xml.Serialization.XmlElement("X")]
        private RdlObject _x;

        [System.Xml.Serialization.XmlElement("Y")]
        private RdlFloat _y;

        [System.Xml.Serialization.XmlElement("Size")]
        private RdlFloat _size;

        [System.Xml.Serialization.XmlElement("High")]
        private RdlFloat _high;

        [System.Xml.Serialization.XmlElement("Low")]
        private RdlFloat _low;

        [System.Xml.Serialization.XmlElement("Start")]
        private RdlFloat _start;

        [System.Xml.Serialization.XmlElement("End")]
        private RdlFloat _end;

        [System.Xml.Serialization.XmlElement("Mean")]
        private RdlFloat _mean;

        [System.Xml.Serialization.XmlElement("Median")]
        private RdlFloat _median;

        private ChartDataPointValuesHostBase _host;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataPointValues"/> class.
        /// </summary>
        public ChartDataPointValues()
        { }
        #endregion

        #region Serialization

        internal bool ShouldSerialize()
        {
            // The element is written if any one value is set; an instance with all values null is
            // omitted.
            return _x != null || _y != null || _size != null || _high != null || _low != null || _start != null || _end != null || _mean != null || _median != null;
        }

        #endregion

        /// <summary>
        /// X is a general RdlObject, unlike the other values, but it is still evaluated as a
        /// double; an unset value yields 0.
        /// </summary>
        internal double EvaluateX(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _x, context, _host, _xIndex, default);
        }
        internal double EvaluateY(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _y, context, _host, _yIndex, default);
        }
        internal double EvaluateSize(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _size, context, _host, _sizeIndex, default);
        }
        internal double EvaluateHigh(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _high, context, _host, _highIndex, default);
        }
        internal double EvaluateLow(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _low, context, _host, _lowIndex, default);
        }
        internal double EvaluateStart(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _start, context, _host, _startIndex, default);
        }
        internal double EvaluateEnd(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _end, context, _host, _endIndex, default);
        }
        internal double EvaluateMean(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _mean, context, _host, _meanIndex, default);
        }
        internal double EvaluateMedian(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateDouble(this, _median, context, _host, _medianIndex, default);
        }

        /// <summary>
        /// Slot indexes passed to the evaluator with _host; they must stay in step with the slots
        /// the script host uses for these values.
        /// </summary>
        private const int _xIndex = 0;
        private const int _yIndex = 1;
        private const int _sizeIndex = 2;
        private const int _highIndex = 3;
        private const int _lowIndex = 4;
        private const int _startIndex = 5;
        private const int _endIndex = 6;
        private const int _meanIndex = 7;
        private const int _medianIndex = 8;

        #region Compose
        /// <summary>
        /// Copies the properties from specified instance.
        /// </summary>
        /// <param name="source">The instance to copy.</param>
        public void AssignFrom(ChartDataPointValues source)
        {
            // Values are shared by reference with the source rather than duplicated.
            _x = source._x;
            _y = source._y;
            _size = source._size;
            _high = source._high;
            _low = source._low;
            _start = source._start;
            _end = source._end;
            _mean = source._mean;
            _median = source._median;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets an <see cref="RdlObject"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlObject X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlFloat"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlFloat Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlFloat"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlFloat Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlFloat"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlFloat High
        {
            get { return _high; }
            set { _high = value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlFloat"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlFloat Low
        {
            get { return _low; }
            set { _low = value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlFloat"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlFloat Start
        {
            get { return _start; }
            set { _start = value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlFloat"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlFloat End
        {
            get { return _end; }
            set { _end = value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlFloat"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlFloat Mean
        {
            get { return _mean; }
            set { _mean = value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlFloat"/> value that specifies a nested value or expression that can be evaluated under the current runtime context.
        /// </summary>
        public RdlFloat Median
        {
            get { return _median; }
            set { _median = value; }
        }
        #endregion

        #region IScriptHostOwner

        Type IScriptHostOwner.HostType => typeof(ChartDataPointValuesHostBase);
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartDataPointValuesHostBase)host;
        /// <summary>
        /// Data point values have no child script hosts.
        /// </summary>
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren() => null;
        #endregion
    }

    /// <summary>
    /// Specifies the data label of a data point in a chart.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartDataLabel : IStyleOwner, IScriptHostOwner, IActionInfoOwner
    {
        /// <summary>
        /// Defaults are shared static instances; the ShouldSerialize checks compare against them
        /// with !=, so a value equal to a default but held in a different instance may still be
        /// written.
        /// </summary>
        private static readonly RdlBool _dUseValueAsLabel = RdlBool.False;
        private static readonly RdlObject _dLabel = null;
        private static readonly RdlBool _dVisible = RdlBool.False;
        private static readonly RdlEnum<ChartDataLabelPosition> _dPosition = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);
        private static readonly RdlInt _dRotation = RdlInt.Zero;
        private static readonly RdlString _dToolTip = RdlString.Empty;

        [System.Xml.Serialization.XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        [System.Xml.Serialization.XmlElement("UseValueAsLabel")]
        private RdlBool _useValueAsLabel = _dUseValueAsLabel;

        [System.Xml.Serialization.XmlElement("Label")]
        private RdlObject _label = _dLabel;

        [System.Xml.Serialization.XmlElement("Visible")]
        private RdlBool _visible = _dVisible;

        [System.Xml.Serialization.XmlElement("Position")]
        [TypeConverter(typeof(RdlEnum<ChartDataLabelPosition>.TypeConverter))]
        private RdlEnum<ChartDataLabelPosition> _position = _dPosition;

        [System.Xml.Serialization.XmlElement("ActionInfo")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ActionInfo _actionInfo;

        [System.Xml.Serialization.XmlElement("Rotation")]
        private RdlInt _rotation = _dRotation;

        [System.Xml.Serialization.XmlElement("ToolTip")]
        private RdlString _toolTip = _dToolTip;

        private ChartDataLabelHostBase _host;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartDataLabel"/> class.
        /// </summary>
        public ChartDataLabel()
        {
            _style = new Style(this);
            _actionInfo = new ActionInfo(this);
        }
        #endregion

        #region Serialization

        private bool ShouldSerializeStyle() { return _style.ShouldSerialize(); }
        private bool ShouldSerializeUseValueAsLabel() { return _useValueAsLabel != _dUseValueAsLabel; }
        private bool ShouldSerializeLabel() { return _label != _dLabel; }
        private bool ShouldSerializeVisible() { return _visible != _dVisible; }
        private bool ShouldSerializePosition() { return _position != _dPosition; }
        private bool ShouldSerializeRotation() { return _rotation != _dRotation; }
        private bool ShouldSerializeToolTip() { return _toolTip != _dToolTip; }
        internal bool ShouldSerialize() => ShouldSerializeStyle()
                                           || ShouldSerializeUseValueAsLabel()
                                           || ShouldSerializeLabel()
                                           || ShouldSerializeVisible()
                                           || ShouldSerializePosition()
                                           || ShouldSerializeRotation()
                                           || ShouldSerializeToolTip();

        #endregion

        #region Evaluation

        internal bool EvaluateUseValueAsLabel(RenderContext context)
        {
            // Falls back to the default (false) when the value cannot be evaluated.
            return ExpressionEvaluator.EvaluateBool(this, _useValueAsLabel, context, _host, _useValueAsLabelIndex, (bool)_dUseValueAsLabel);
        }
        internal string EvaluateLabel(RenderContext context, string defValue)
        {
            // The label default is null; StringHelper.GetDefault then substitutes defValue, which
            // lets the caller provide the text for an empty label.
            var value = ExpressionEvaluator.Evaluate(this, _label, context, _host, _labelIndex, _dLabel);
            return StringHelper.GetDefault(value, defValue);
        }
        internal bool EvaluateVisible(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateBool(this, _visible, context, _host, _visibleIndex, (bool)_dVisible);
        }
        internal ChartDataLabelPosition EvaluatePosition(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateEnum(this, _position, context, _host, _positionIndex, (ChartDataLabelPosition)_dPosition);
        }
        internal int EvaluateRotation(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateInt(this, _rotation, context, _host, _rotationIndex, (int)_dRotation);
        }
        internal string EvaluateToolTip(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateString(this, _toolTip, context, _host, _toolTipIndex, (string)_dToolTip);
        }

        /// <summary>
        /// Slot indexes for this label's expressions on _host; keep them in step with the script
        /// host.
        /// </summary>
        private const int _useValueAsLabelIndex = 0;
        private const int _labelIndex = 1;
        private const int _visibleIndex = 2;
        private const int _positionIndex = 3;
        private const int _rotationIndex = 4;
        private const int _toolTipIndex = 5;

        #endregion

        #region Compose
        /// <summary>
        /// Copies the properties from specified instance.
        /// </summary>
        /// <param name="source">The instance to copy.</param>
        public void AssignFrom(ChartDataLabel source)
        {
            // Style and action info are copied into the existing objects; the other values are
            // shared by reference with the source.
            _style.AssignFrom(source._style);
            _useValueAsLabel = source._useValueAsLabel;
            _label = source._label;
            _visible = source._visible;
            _position = source._position;
            _rotation = source._rotation;
            _toolTip = source._toolTip;
            _actionInfo.AssignFrom(source._actionInfo);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a <see cref="Style"/> instance that indicates the style for the data label.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlBool"/> value that indicates whether to use the data point values as the data label name.
        /// </summary>
        public RdlBool UseValueAsLabel
        {
            get { return _useValueAsLabel; }
            // Assigning null restores the shared default instance, so the field is never null and
            // the value is not written to the layout.
            set { _useValueAsLabel = (value == null) ? _dUseValueAsLabel : value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlObject"/> representing the display text for this data label.
        /// </summary>
        public RdlObject Label
        {
            get { return _label; }
            set { _label = (value == null) ? _dLabel : value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlBool"/> value that specifies whether the data label is visible in the chart.
        /// </summary>
        public RdlBool Visible
        {
            get { return _visible; }
            set { _visible = (value == null) ? _dVisible : value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlEnum{ChartDataLabelPosition}"/> value that indicates where a data label should display relative to the anchor point for a particular type of chart.
        /// </summary>
        public RdlEnum<ChartDataLabelPosition> Position
        {
            get { return _position; }
            set { _position = (value == null) ? _dPosition : value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlInt"/> value that represents the rotation of the label text in degrees.
        /// </summary>
        public RdlInt Rotation
        {
            get { return _rotation; }
            set { _rotation = (value == null) ? _dRotation : value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlString"/> value that represents the tooltip for the label.
        /// </summary>
        public RdlString ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = (value == null) ? _dToolTip : value; }
        }

        /// <summary>
        /// Gets an <see cref="ActionInfo"/> instance that defines the navigation actions for the label.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get { return _actionInfo; }
        }
        #endregion

        #region IScriptHostOwner

        Type IScriptHostOwner.HostType => typeof(ChartDataLabelHostBase);
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartDataLabelHostBase)host;
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // The style comes first, followed by each action in list order.
            var children = new IScriptHostOwner[1 + _actionInfo.Actions.Count];
            children[0] = _style;
            for (int i = 0; i < _actionInfo.Actions.Count; ++i)
                children[1 + i] = _actionInfo.Actions[i];

            return children;
        }

        #endregion

        #region IStyleOwner

        /// <summary>
        /// A data label's border and text default to black, with a transparent background.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor { get { return RdlColor.Predefined.Black; } }

        RdlColor IStyleOwner.DefColor { get { return RdlColor.Predefined.Black; } }

        RdlColor IStyleOwner.DefBackgroundColor { get { return RdlColor.Predefined.Transparent; } }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor { get { return RdlColor.Predefined.Transparent; } }

        #endregion
    }

    [C1ClassSerialization(true)]
    public class ChartMarker : IScriptHostOwner, IStyleOwner
    {
        private static readonly RdlEnum<ChartMarkerType> _dType = new RdlEnum<ChartMarkerType>(ChartMarkerType.None);
        /// <summary>
        /// Markers default to no type at a size of 3.75 points.
        /// </summary>
        private static readonly RdlSize _dSize = new RdlSize(ReportSizeType.Point, 3.75);

        [System.Xml.Serialization.XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        [System.Xml.Serialization.XmlElement("Type")]
        [TypeConverter(typeof(RdlEnum<ChartMarkerType>.TypeConverter))]
        private RdlEnum<ChartMarkerType> _type = _dType;

        [System.Xml.Serialization.XmlElement("Size")]
        private RdlSize _size = _dSize;

        private ChartMarkerHostBase _host;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartMarker"/> class.
        /// </summary>
        public ChartMarker()
        {
            _style = new Style(this);
        }
        #endregion

        #region Serialization

        private bool ShouldSerializeType() { return _type != _dType; }
        private bool ShouldSerializeSize() { return _size != _dSize; }
        private bool ShouldSerializeStyle() { return _style.ShouldSerialize(); }
        /// <summary>
        /// The marker element is written only if its type, size or style differs from the default.
        /// </summary>
        internal bool ShouldSerialize() => ShouldSerializeType() || ShouldSerializeSize() || ShouldSerializeStyle();
        #endregion

        internal ChartMarkerType EvaluateType(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateEnum(this, _type, context, _host, _typeIndex, (ChartMarkerType)_dType);
        }

        internal ReportSize EvaluateSize(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateReportSize(this, _size, context, _host, _sizeIndex, (ReportSize)_dSize);
        }
        /// <summary>
        /// Slot indexes on _host for the marker type and size expressions.
        /// </summary>
        private const int _typeIndex = 0;
        private const int _sizeIndex = 1;

        #region Compose
        /// <summary>
        /// Copies the properties from specified instance.
        /// </summary>
        /// <param name="source">The instance to copy.</param>
        public void AssignFrom(ChartMarker source)
        {
            _type = source._type;
            _size = source._size;
            _style.AssignFrom(source._style);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets an <see cref="RdlEnum{ChartMarkerType}"/> value that returns the data point marker type.
        /// </summary>
        public RdlEnum<ChartMarkerType> Type
        {
            get { return _type; }
            set { _type = (value == null) ? _dType : value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlSize"/> value that describes the data point marker size.
        /// </summary>
        public RdlSize Size
        {
            get { return _size; }
            set { _size = (value == null) ? _dSize : value; }
        }

        /// <summary>
        /// Gets a <see cref="Style"/> instance that defines the style (visual properties) to use for the data point marker.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }
        #endregion

        #region IScriptHostOwner

        Type IScriptHostOwner.HostType => typeof(ChartMarkerHostBase);
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartMarkerHostBase)host;
        /// <summary>
        /// The marker's only child script host is its style.
        /// </summary>
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren() => new IScriptHostOwner[]{ _style };

        #endregion

        #region IStyleOwner

        /// <summary>
        /// Marker colours default to Empty, unlike the black defaults of a data label.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor { get { return RdlColor.Predefined.Empty; } }

        RdlColor IStyleOwner.DefColor { get { return RdlColor.Predefined.Empty; } }

        RdlColor IStyleOwner.DefBackgroundColor { get { return RdlColor.Predefined.Transparent; } }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor { get { return RdlColor.Predefined.Transparent; } }

        #endregion
    }

    [C1ClassSerialization(true)]
    public class ChartItemInLegend : IScriptHostOwner, IActionInfoOwner
    {
        private static readonly RdlString _dLegendText = RdlString.Empty;
        private static readonly RdlString _dToolTip = RdlString.Empty;
        private static readonly RdlBool _dHidden = RdlBool.False;

        [System.Xml.Serialization.XmlElement("LegendText")]
        private RdlString _legendText = _dLegendText;

        [System.Xml.Serialization.XmlElement("ToolTip")]
        private RdlString _toolTip = _dToolTip;

        [System.Xml.Serialization.XmlElement("ActionInfo")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ActionInfo _actionInfo;

        [System.Xml.Serialization.XmlElement("Hidden")]
        private RdlBool _hidden = _dHidden;

        private ChartItemInLegendHostBase _host;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartItemInLegend"/> class.
        /// </summary>
        public ChartItemInLegend()
        {
            _actionInfo = new ActionInfo(this);
        }
        #endregion

        #region Serialization

        private bool ShouldSerializeLegendText() { return _legendText != _dLegendText; }
        private bool ShouldSerializeToolTip() { return _toolTip != _dToolTip; }
        private bool ShouldSerializeHidden() { return _hidden != _dHidden; }
        /// <summary>
        /// Unlike the data label, a legend item also writes itself when only its action info is
        /// set.
        /// </summary>
        private bool ShouldSerializeActionInfo() { return _actionInfo.ShouldSerialize(); }
        internal bool ShouldSerialize() => ShouldSerializeLegendText() 
                                            || ShouldSerializeToolTip() 
                                            || ShouldSerializeHidden()
                                            || ShouldSerializeActionInfo();
        #endregion

        internal string EvaluateLegendText(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateString(this, _legendText, context, _host, _legendTextIndex, (string)_dLegendText);
        }

        internal string EvaluateToolTip(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateString(this, _toolTip, context, _host, _toolTipIndex, (string)_dToolTip);
        }

        internal bool EvaluateHidden(RenderContext context)
        {
            return ExpressionEvaluator.EvaluateBool(this, _hidden, context, _host, _hiddenIndex, (bool)_dHidden);
        }
        /// <summary>
        /// Slot indexes on _host for the legend expressions.
        /// </summary>
        private const int _legendTextIndex = 0;
        private const int _toolTipIndex = 1;
        private const int _hiddenIndex = 2;

        #region Compose
        /// <summary>
        /// Copies the properties from specified instance.
        /// </summary>
        /// <param name="source">The instance to copy.</param>
        public void AssignFrom(ChartItemInLegend source)
        {
            _legendText = source._legendText;
            _toolTip = source._toolTip;
            _hidden = source._hidden;
            _actionInfo.AssignFrom(source._actionInfo);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets an <see cref="RdlString"/> value that returns the text used to fill the legend item for the specified chart element.
        /// </summary>
        public RdlString LegendText
        {
            get { return _legendText; }
            set { _legendText = (value == null) ? _dLegendText : value; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlString"/> value that returns the tooltip used to show additional information about legend items for the specified chart element.
        /// </summary>
        public RdlString ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = (value == null) ? _dToolTip : value; }
        }

        /// <summary>
        /// Gets an <see cref="ActionInfo"/> instance that simulates a hyperlink to another report, document, bookmark or website, when the user clicks on a chart element.
        /// </summary>
        public ActionInfo ActionInfo
        {
            get { return _actionInfo; }
        }

        /// <summary>
        /// Gets or sets an <see cref="RdlBool"/> value that returns whether to hide the item from the legend.
        /// </summary>
        public RdlBool Hidden
        {
            get { return _hidden; }
            set { _hidden = (value == null) ? _dHidden : value; }
        }
        #endregion

        #region IScriptHostOwner

        Type IScriptHostOwner.HostType => typeof(ChartItemInLegendHostBase);
        void IScriptHostOwner.SetHost(ExpressionHostBase host) => _host = (ChartItemInLegendHostBase)host;
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            var children = new List<IScriptHostOwner>();
            // Only the actions are children; a legend item has no style.
            _actionInfo._AddHosts(children);

            return children;
        }
        #endregion
    }

    #region ChartCustomProperties

    ///<summary>
    /// Contains Chart properties
    ///</summary>
    [C1ClassSerialization(true)]
    public abstract class ChartCustomProperties : CustomProperties
    {
        #region Abstract
        /// <summary>
        /// Host used when evaluating every property applied by ChartPropsBase; each derived class
        /// provides its own.
        /// </summary>
        internal abstract ExpressionHostBase ScriptHost { get; }
        #endregion

        #region ChartPropsBase
        /// <summary>
        /// Defines properties base
        /// </summary>
        public abstract class ChartPropsBase
        {
            private ChartCustomProperties _owner;

            #region Constructor/Destructor
            internal ChartPropsBase(ChartCustomProperties owner)
            {
                _owner = owner;
            }
            #endregion

            #region Internal
            internal string FormatValue(object value)
            {
                return StringHelper.ConvertToString(value);
            }

            /// <summary>
            /// The Apply helpers write a custom property to the series only when the item is set
            /// and its evaluation succeeds; otherwise the series keeps whatever value it already
            /// had for that name.
            /// </summary>
            internal void ApplyString(RenderContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties props, string name, RdlString item, int index)
            {
                if (item == null)
                    return;

                string res;
                if (!ExpressionEvaluator.EvaluateString(Owner, item, context, Owner.ScriptHost, index, out res))
                    return;

                // All values are stored as strings, because a DataPointCustomProperties entry is a
                // string keyed by name.
                props[name] = FormatValue(res);
            }

            internal void ApplyInt(RenderContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties props, string name, RdlInt item, int index)
            {
                if (item == null)
                    return;

                int res;
                if (!ExpressionEvaluator.EvaluateInt(Owner, item, context, Owner.ScriptHost, index, out res))
                    return;

                props[name] = FormatValue(res);
            }

            internal void ApplyEnum<T>(RenderContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties props, string name, RdlEnum<T> item, int index)
        where T : struct
            {
                if (item == null)
                    return;

                T res;
                if (!ExpressionEvaluator.EvaluateEnum(Owner, item, context, Owner.ScriptHost, index, out res))
                    return;

                props[name] = FormatValue(res);
            }

            internal void ApplyFloat(RenderContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties props, string name, RdlFloat item, int index)
            {
                if (item == null)
                    return;

                double res;
                if (!ExpressionEvaluator.EvaluateDouble(Owner, item, context, Owner.ScriptHost, index, out res))
                    return;

                props[name] = FormatValue(res);
            }

            internal void ApplyBool(RenderContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties props, string name, RdlBool item, int index)
            {
                if (item == null)
                    return;

                bool res;
                if (!ExpressionEvaluator.EvaluateBool(Owner, item, context, Owner.ScriptHost, index, out res))
                    return;

                props[name] = FormatValue(res);
            }

            internal void ApplyColor(RenderContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties props, string name, RdlColor item, int index)
            {
                if (item == null)
                    return;

                System.Drawing.Color res;
                if (!ExpressionEvaluator.EvaluateColor(Owner, item, context, Owner.ScriptHost, index, out res))
                    return;

                props[name] = FormatValue(res);
            }

            #endregion

            #region Overrides

            /// <summary>
            /// A user-defined property is skipped unless both its name and its value evaluate; a
            /// name already set by a typed property is overwritten.
            /// </summary>
            internal virtual void ApplyUserDefined(System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties props, RenderContext context)
            {
                foreach (UserDefinedProperty o in Owner.UserDefined)
                {
                    string name;
                    object value;
                    if(o.GetName(context, out name) && o.GetValue(context, out value))
                        props[name] = FormatValue(value);
                }
            }

            #endregion

            #region Properties
            /// <summary>
            /// Returns Chart owner
            /// </summary>
            public ChartCustomProperties Owner
            {
                get { return _owner; }
            }
            #endregion
        }
        #endregion
    }
    #endregion
#endif
}
