using System;
using System.Collections.Generic;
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
  /// Rdl2008.Chart/EmptyPoints element.
  /// </summary>
  [C1ClassSerialization(true)]
  public class ChartEmptyPoints : IStyleOwner, IScriptHostOwner, ICollectionOwner, IActionInfoOwner
  {
    #region default values
    /// <summary>
    /// Shared default instance. The ToolTip setter stores it for null, so assigning null causes
    /// ShouldSerializeToolTip to return false.
    /// </summary>
    private static readonly RdlString c_DefToolTip = RdlString.Empty;
    private static readonly RdlObject c_DefAxisLabel = null;
    #endregion
    
    [XmlElement("Style")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    Style _style;

    [XmlElement("ChartMarker")] 
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    ChartMarker _marker;

    [XmlElement("ChartDataLabel")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    ChartDataLabel _dataLabel;

    [XmlElement("AxisLabel")]
    RdlObject _axisLabel = c_DefAxisLabel;

    [XmlElement("ToolTip")]
    RdlString _toolTip = c_DefToolTip;

    [XmlElement("ActionInfo")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)] 
    ActionInfo _actionInfo; 

    // Custom properties
    [XmlElement("CustomProperties")]
    [C1TypeSerialization(C1TypeSerializationEnum.None)]
    private CustomPropertiesData SerializeCustomProperties 
    { get { return _customProperties.GetSerializeData(); } set { _customProperties.SetSerializeData(value); } }
    /// <summary>
    /// The serializer finds this method by name, so it must keep matching the CustomProperties
    /// element name. The attributes keep the name intact in the built assembly.
    /// </summary>
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeCustomProperties() { return _customProperties.ShouldSerialize(); }
    CustomProperties _customProperties;

    // Script
    ChartEmptyPointsHostBase _host; // initialized by report script hosts

    /// <summary>
    /// Creates an instance of ChartEmptyPoints.
    /// </summary>
    public ChartEmptyPoints()
    {
      // All children are created up front, so the serialization checks and AssignFrom never meet
      // null.
      _style = new Style(this);
      _marker = new ChartMarker();
      _dataLabel = new ChartDataLabel();
      _actionInfo = new ActionInfo(this);
      // Custom properties
      _customProperties = new CustomProperties();
    }

    /// <summary>
    /// These methods are looked up by name against the element names, such as ChartMarker and
    /// ChartDataLabel, rather than the field names.
    /// </summary>
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeStyle() { return _style.ShouldSerialize(); }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeChartMarker() { return _marker.ShouldSerialize(); }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeChartDataLabel() { return _dataLabel.ShouldSerialize(); }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeToolTip() { return _toolTip != c_DefToolTip; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeActionInfo() { return _actionInfo.ShouldSerialize(); }

    /// <summary>
    /// The whole EmptyPoints element is written only if some child or value differs from its
    /// default. Any new serialized member must also be added to this check.
    /// </summary>
    internal bool ShouldSerialize()
    {
      return ShouldSerializeStyle() || ShouldSerializeChartMarker() ||
        ShouldSerializeChartDataLabel() || _axisLabel != c_DefAxisLabel || ShouldSerializeToolTip() ||
        ShouldSerializeActionInfo() || 
        ShouldSerializeCustomProperties(); // Custom properties
    }

    /// <summary>
    /// Index 0 is the AxisLabel expression slot on the host. A null result yields an empty string.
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
    /// Index 1 is the ToolTip expression slot on the host. It must stay different from the
    /// AxisLabel index.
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
    public void AssignFrom(ChartEmptyPoints source)
    {
      // Children are filled in place, so each one keeps its owner link to this object. Scalar
      // values are copied as references.
      _style.AssignFrom(source._style);
      _marker.AssignFrom(source._marker);
      _dataLabel.AssignFrom(source._dataLabel);
      _axisLabel = source._axisLabel;
      _toolTip = source._toolTip;
      _actionInfo.AssignFrom(source._actionInfo);
      // Custom properties
      _customProperties.AssignFrom(source._customProperties);
    }
    
    //------------------------------------------------------------
    #region ** public properties

    /// <summary>
    /// Gets an instance of Style for the
    /// Rdl2008.Chart/EmptyPoints/Style element.
    /// </summary>
    public Style Style
    {
      get { return _style; }
    }

    /// <summary>
    /// Gets an instance of ChartMarker for the
    /// Rdl2008.Chart/EmptyPoints/ChartMarker element.
    /// </summary>
    public ChartMarker Marker
    {
      get { return _marker; }
    }

    /// <summary>
    /// Gets an instance of ChartDataLabel for the
    /// Rdl2008.Chart/EmptyPoints/ChartDataLabel element.
    /// </summary>
    public ChartDataLabel DataLabel
    {
      get { return _dataLabel; }
    }

    /// <summary>
    /// Gets or sets the label value by the
    /// Rdl2008.Chart/EmptyPoints/AxisLabel element.
    /// </summary>
    public RdlObject AxisLabel
    {
      get { return _axisLabel; }
      // Null maps to the shared default, so assigning null clears the label.
      set { _axisLabel = value == null ? c_DefAxisLabel : value; }
    }

    /// <summary>
    /// Gets or sets the an expression that when evaluated at run time will contain
    /// the tooltip value by the
    /// Rdl2008.Chart/EmptyPoints/ToolTip element.
    /// </summary>
    public RdlString ToolTip
    {
      get { return _toolTip; }
      // Null maps to the shared empty default, so the getter never returns null.
      set { _toolTip = value == null ? c_DefToolTip : value; }
    }

    /// <summary>
    /// Gets an instance of ActionInfo for the
    /// Rdl2008.Chart/EmptyPoints/ActionInfo element.
    /// </summary>
    public ActionInfo ActionInfo
    {
      get { return _actionInfo; }
    }

    /// <summary>
    /// Gets an instance of CustomProperties that contains 
    /// zero or more Rdl2008.Chart/EmptyPoints/CustomProperties 
    /// elements.
    /// </summary>
    public CustomProperties CustomProperties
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
    #region ** IScriptHostOwner
    Type IScriptHostOwner.HostType { get { return typeof(ChartEmptyPointsHostBase); } }

    void IScriptHostOwner.SetHost(ExpressionHostBase host)
    {
      // This is set by the report script host. Until then the Get methods pass a null host.
      _host = (ChartEmptyPointsHostBase)host;
    }

    IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
    {
      List<IScriptHostOwner> list = new List<IScriptHostOwner>();

      // These children receive their own script hosts. ActionInfo adds its owners into this list
      // itself.
      list.Add(_style);
      list.Add(_marker);
      list.Add(_dataLabel);
      _actionInfo.GetScriptHostOwners(list);

      return list;
    }
    #endregion

    //------------------------------------------------------------
    #region ** IStyleOwner
    RdlColor IStyleOwner.DefBorderColor { get { return RdlColor.Predefined.Black; } }
    /// <summary>
    /// Empty points default to black lines and text on a transparent background. Style falls back
    /// to these values when no color is set.
    /// </summary>
    RdlColor IStyleOwner.DefColor { get { return RdlColor.Predefined.Black; } }
    RdlColor IStyleOwner.DefBackgroundColor { get { return RdlColor.Predefined.Transparent; } }
    RdlColor IStyleOwner.DefBackgroundGradientEndColor { get { return RdlColor.Predefined.Transparent; } }
    #endregion
  }
}
