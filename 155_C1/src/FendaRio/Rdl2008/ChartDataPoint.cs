using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
  /// <summary>
  /// This class represents the
  /// Rdl2008.Chart/DataPoint element.
  /// </summary>
  [C1ClassSerialization(true)]
  public class ChartDataPoint : IOwnedCollectionItem, IActionInfoOwner, IStyleOwner, 
    ICollectionOwner, IScriptHostOwner
  {
    #region default values
    /// <summary>
    /// Null is the default, so a point with no axis label writes no AxisLabel element. The
    /// AxisLabel setter maps null back to this value.
    /// </summary>
    private static readonly RdlObject c_DefAxisLabel = null;
    /// <summary>
    /// ToolTip and ShouldSerializeToolTip both rely on this one shared instance. The setter stores
    /// it for null, so assigning null makes the element omitted again.
    /// </summary>
    private static readonly RdlString c_DefToolTip = RdlString.Empty;
    /// <summary>
    /// This value is also named in the DefaultValue attribute on the field. The two must stay
    /// equal, or ContentsOnly would be written even when left unchanged.
    /// </summary>
    private const DataElementOutput 
      c_DefDataElementOutput = DataElementOutput.ContentsOnly;
    #endregion

    /// <summary>
    /// This is set only through IOwnedCollectionItem.Owner, when the point is placed in a
    /// ChartDataPoints collection. AssignFrom never copies it, so a copied point keeps its own
    /// owner.
    /// </summary>
    [C1ParentReference] ChartDataPoints _owner;

    [XmlElement("ChartDataPointValues")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    ChartDataPointValues _values;

    [XmlElement("ChartDataLabel")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    ChartDataLabel _label;

    [XmlElement("AxisLabel")] 
    RdlObject _axisLabel = c_DefAxisLabel;

    [XmlElement("ToolTip")] 
    RdlString _toolTip = c_DefToolTip;

    [XmlElement("ActionInfo")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    ActionInfo _actionInfo;

    [XmlElement("Style")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    Style _style;

    [XmlElement("ChartMarker")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    ChartMarker _marker;

    [XmlElement("DataElementName")] 
    string _dataElementName;

    [XmlElement("DataElementOutput")]
    [DefaultValue(c_DefDataElementOutput)] 
    DataElementOutput _dataElementOutput = c_DefDataElementOutput;

    [XmlElement("ChartItemInLegend")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    ChartItemInLegend _itemInLegend;

    // --- CustomProperties ----------------------
    [XmlElement("CustomProperties")]
    [C1TypeSerialization(C1TypeSerializationEnum.None)]
    private CustomPropertiesData SerializeCustomProperties 
    { get { return _customProperties.GetSerializeData(); } set { _customProperties.SetSerializeData(value); } }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeCustomProperties() { return _customProperties.ShouldSerialize(); }
    // ------------------------------

    // Custom properties
    ChartDataPointCustomProperties _customProperties;

    // Script
    ChartDataPointHostBase _host; // initialized by report script hosts

    /// <summary>
    /// Creates an instance of ChartDataPoint.
    /// </summary>
    public ChartDataPoint()
    {
      // Every child object is created here, so none of them is ever null. The ShouldSerialize
      // methods, AssignFrom and GetChildren all call into them without checks.
      _values = new ChartDataPointValues();
      _label = new ChartDataLabel();
      // ActionInfo and Style take this point as their owner. Style reads its default colors back
      // through IStyleOwner.
      _actionInfo = new ActionInfo(this);
      _style = new Style(this);
      _marker = new ChartMarker();
      _itemInLegend = new ChartItemInLegend();

      // Custom properties
      _customProperties = new ChartDataPointCustomProperties();
    }

    /// <summary>
    /// The serializer finds these ShouldSerialize methods by name, and each name must match the
    /// element it guards. Renaming one makes that element always written. The attributes keep the
    /// name intact in the built assembly.
    /// </summary>
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeChartDataPointValues() { return _values.ShouldSerialize(); }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeChartDataLabel() { return _label.ShouldSerialize(); }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeAxisLabel() { return _axisLabel != c_DefAxisLabel; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeToolTip() { return _toolTip != c_DefToolTip; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeActionInfo() { return _actionInfo.ShouldSerialize(); }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeStyle() { return _style.ShouldSerialize(); }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeChartMarker() { return _marker.ShouldSerialize(); }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeChartItemInLegend() { return _itemInLegend.ShouldSerialize(); }

    /// <summary>
    /// The expression index 0 names AxisLabel among this point's expressions on the host, and
    /// ToolTip uses 1. The same numbers must be used wherever the host's expressions are built. A
    /// null result becomes an empty string, so callers never get null.
    /// </summary>
    internal string GetAxisLabel(IScriptContext context)
    {
      object value = RdlReportScriptEngine.GetObject(this, _axisLabel, context, _host, 0, 
        c_DefAxisLabel);
      if (value != null)
      {
        return value.ToString();
      }
      return string.Empty;
    }

    /// <summary>
    /// Expression index 1 is the ToolTip slot on this point's host. It must differ from the
    /// AxisLabel index 0.
    /// </summary>
    internal string GetToolTip(IScriptContext context)
    {
      return RdlReportScriptEngine.GetString(this, _toolTip, context, _host, 1, 
        c_DefToolTip);
    }

    /// <summary>
    /// Assigns all properties from source to this object.
    /// </summary>
    /// <remarks>
    /// This method does a deep copy of all the properties of this class and its 
    /// child objects, and does NOT copy the owner relationships between the source object and 
    /// its child objects to this object or its children.
    /// </remarks>
    /// <param name="source">
    /// Source object whose properties are assigned to this object.
    /// </param>
    public void AssignFrom(ChartDataPoint source)
    {
      // Child objects are copied into the existing instances with their own AssignFrom, so their
      // owner links stay with this point. AxisLabel and ToolTip are copied as references instead.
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

      // Custom properties
      _customProperties.AssignFrom(source._customProperties);
    }

    //------------------------------------------------------------
    #region ** public properties

    /// <summary>
    /// Gets the ChartDataPoints instance that this ChartDataPoint instance belongs to.
    /// </summary>
    public ChartDataPoints Owner
    {
      get { return _owner; }
    }

    /// <summary>
    /// Gets an instance of ChartDataPointValues for the
    /// Rdl2008.Chart/DataPoint/ChartDataPointValues element.
    /// </summary>
    public ChartDataPointValues Values
    {
      get { return _values; }
    }

    /// <summary>
    /// Gets an instance of ChartDataLabel for the
    /// Rdl2008.Chart/DataPoint/ChartDataLabel element.
    /// </summary>
    public ChartDataLabel Label
    {
      get { return _label; }
    }

    /// <summary>
    /// Gets or sets the label value by the
    /// Rdl2008.Chart/DataPoint/AxisLabel element.
    /// </summary>
    public RdlObject AxisLabel
    {
      get { return _axisLabel; }
      // Storing the shared default for null keeps ShouldSerializeAxisLabel false, so the element
      // is omitted.
      set { _axisLabel = value == null ? c_DefAxisLabel : value; }
    }

    /// <summary>
    /// Gets or sets the an expression that when evaluated at run time will contain
    /// the tooltip value by the
    /// Rdl2008.Chart/DataPoint/ToolTip element.
    /// </summary>
    public RdlString ToolTip
    {
      get { return _toolTip; }
      // Null is replaced by the shared empty default, so the getter never returns null and the
      // element is omitted on save.
      set { _toolTip = value == null ? c_DefToolTip : value; }
    }

    /// <summary>
    /// Gets an instance of ActionInfo for the
    /// Rdl2008.Chart/DataPoint/ActionInfo element.
    /// </summary>
    public ActionInfo ActionInfo
    {
      get { return _actionInfo; }
    }

    /// <summary>
    /// Gets an instance of Style for the
    /// Rdl2008.Chart/DataPoint/Style element.
    /// </summary>
    public Style Style
    {
      get { return _style; }
    }

    /// <summary>
    /// Gets an instance of ChartMarker for the
    /// Rdl2008.Chart/DataPoint/ChartMarker element.
    /// </summary>
    public ChartMarker Marker
    {
      get { return _marker; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/DataPoint/DataElementName element.
    /// </summary>
    public string DataElementName
    {
      get { return _dataElementName; }
      set { _dataElementName = value; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/DataPoint/DataElementOutput element.
    /// </summary>
    public DataElementOutput DataElementOutput
    {
      get { return _dataElementOutput; }
      set { _dataElementOutput = value; }
    }
    
    /// <summary>
    /// Gets an instance of ChartItemInLegend for the
    /// Rdl2008.Chart/DataPoint/ChartItemInLegend element.
    /// </summary>
    public ChartItemInLegend ItemInLegend
    {
      get { return _itemInLegend; }
    }

    /// <summary>
    /// Gets an instance of ChartDataPointCustomProperties that contains 
    /// zero or more Rdl2008.Chart/DataPoint/CustomProperties 
    /// elements.
    /// </summary>
    public ChartDataPointCustomProperties CustomProperties
    {
      get { return _customProperties; }
    }
    #endregion

    //------------------------------------------------------------
    #region ** ICollectionOwner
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
    #endregion

    //------------------------------------------------------------
    #region ** IOwnedCollectionItem
    object IOwnedCollectionItem.Owner
    {
      get { return _owner; }
      // The cast throws if the owner is not a ChartDataPoints instance. Only that collection type
      // is expected to own a point.
      set { _owner = (ChartDataPoints)value; }
    }
    #endregion

    //------------------------------------------------------------
    #region ** IScriptHostOwner
    Type IScriptHostOwner.HostType { get { return typeof(ChartDataPointHostBase); } }

    void IScriptHostOwner.SetHost(ExpressionHostBase host)
    {
      // The report script host hands over the host for this point's expressions. Until that
      // happens _host stays null, and the Get methods receive null.
      _host = (ChartDataPointHostBase)host;
    }

    IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
    {
      // These children receive their own hosts after this point. DataElementName,
      // DataElementOutput and CustomProperties hold no host expressions here, so they are left
      // out.
      List<IScriptHostOwner> list = new List<IScriptHostOwner>();

      list.Add(_values);
      list.Add(_label);
      list.Add(_style);
      list.Add(_marker);
      list.Add(_itemInLegend);
      // ActionInfo adds its script host owners straight into the list rather than adding itself.
      _actionInfo.GetScriptHostOwners(list);

      return list;
    }
    #endregion

    //------------------------------------------------------------
    #region ** IStyleOwner
    RdlColor IStyleOwner.DefBorderColor { get { return RdlColor.Predefined.Empty; } }
    /// <summary>
    /// Every default color is Empty for data points, unlike ChartEmptyPoints, which uses black and
    /// transparent defaults.
    /// </summary>
    RdlColor IStyleOwner.DefColor { get { return RdlColor.Predefined.Empty; } }
    RdlColor IStyleOwner.DefBackgroundColor { get { return RdlColor.Predefined.Empty; } }
    RdlColor IStyleOwner.DefBackgroundGradientEndColor { get { return RdlColor.Predefined.Empty; } }
    #endregion
  }
}
