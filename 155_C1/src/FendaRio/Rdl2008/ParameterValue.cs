/*
 * Represents one parameter value as an RDL value object plus an RDL label string, each of which
 * may be an expression. GetValue and GetLabel evaluate them through RdlReportScriptEngine, passing
 * this item, the script context and the host that the script system assigns through SetHost; until
 * SetHost runs, _host stays null. The owning ParameterValues collection is stored through the
 * IOwnedCollectionItem Owner setter.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
  [C1ClassSerialization(true)]
  public class ParameterValue : IOwnedCollectionItem, IScriptHostOwner
  {
    [C1ParentReference]
    private ParameterValues _owner;
    [XmlElement("Value")]
    private RdlObject _value;
    [XmlElement("Label")]
    private RdlString _label;

    private ParameterValueHostBase _host;

    #region Construction

    public ParameterValue()
    {
    }

    public ParameterValue(RdlObject value, RdlString label)
    {
      _value = value;
      _label = label;
    }

    #endregion

    #region Public Methods

    internal bool GetValue(IScriptContext context, out object v)
    {
      return RdlReportScriptEngine.GetObject(this, _value, context, _host, 0, out v);
    }

    internal bool GetLabel(IScriptContext context, out string v)
    {
      return RdlReportScriptEngine.GetString(this, _label, context, _host, 1, out v);
    }

    #endregion

    #region Serialization

    public void AssignFrom(ParameterValue source)
    {
      _value = source._value;
      _label = source._label;
    }

    #endregion

    #region Public Properties

    public RdlObject Value
    {
      get { return _value; }
      set { _value = value; }
    }
    public RdlString Label
    {
      get { return _label; }
      set { _label = value; }
    }

    #endregion

    #region IOwnedCollectionItem interface

    object IOwnedCollectionItem.Owner
    {
      get { return _owner; }
      // The cast throws InvalidCastException if the owner being set is not a ParameterValues.
      set { _owner = (ParameterValues)value; }
    }

    #endregion

    #region IScriptHostOwner interface

    System.Type IScriptHostOwner.HostType
    {
      get { return typeof(ParameterValueHostBase); }
    }

    void IScriptHostOwner.SetHost(ExpressionHostBase host)
    {
      _host = (ParameterValueHostBase)host;
    }

    /// <summary>
    /// Returns null, not an empty sequence, to report that a parameter value has no child hosts.
    /// </summary>
    IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
    {
      return null;
    }

    #endregion
  }
}
