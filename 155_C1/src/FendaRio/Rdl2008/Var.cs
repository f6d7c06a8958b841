/*
 * Declares a serializable report variable that holds an RDL value, and a typed collection of such
 * variables. Variable receives its script host through IScriptHostOwner and has no child hosts.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel.Serialization;
using C1.FenleVel;
using System.Xml.Serialization;
using System.Xml.Schema;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
  #region Variable
  [C1ClassSerialization(true)]
  public class Variable : NamedCollectionItem, IScriptHostOwner
  {
    #region Implementation
    [XmlElement("Value")]
    private RdlObject _value;
    private VariableHostBase _host;
    #endregion

    /// <summary>
    /// Copies only the value, and only when the source is a Variable; other sources leave this item
    /// unchanged.
    /// </summary>
    public override void AssignFrom(NamedCollectionItem source)
    {
      Variable src = source as Variable;
      if (src != null)
      {
        _value = src._value;
      }
    }

    #region Object model
    public RdlObject Value
    {
      get { return _value; }
      set { _value = value; }
    }
    #endregion

    #region IScriptHostOwner
    Type IScriptHostOwner.HostType
    {
      get { return typeof(VariableHostBase); }
    }

    /// <summary>
    /// The cast throws if the host is not a VariableHostBase, the type HostType reports.
    /// </summary>
    void IScriptHostOwner.SetHost(ExpressionHostBase host)
    {
      _host = (VariableHostBase)host;
    }

    IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
    {
      // Null signals that there are no children.
      return null;
    }
    #endregion
  }
  #endregion


  #region Variables
  [C1ClassSerialization(true)]
  public class Variables : NamedCollection
  {
    public Variables(ICollectionOwner owner): base(owner)
    {
    }

    protected internal override Type GetItemType()
    {
      return typeof(Variable);
    }

    #region Object model

    /// <summary>
    /// Gives typed access over the base collection; the getter's cast relies on the items being
    /// Variable, as GetItemType reports.
    /// </summary>
    public Variable this[int index]
    {
      get { return (Variable)GetByIndex(index); }
      set { SetByIndex(index, value); }
    }
    #endregion
  }
  #endregion
}
