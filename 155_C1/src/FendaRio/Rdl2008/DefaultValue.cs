/*
 * Groups a parameter's default value source: a DataSetReference and a Values collection. Both are
 * created in the constructor and never replaced, so the properties return the same instances for
 * the object's whole life. AssignFrom copies into those instances instead of swapping them.
 * DefaultValue owns the Values collection but ignores every change notification it raises.
 */
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
  [C1ClassSerialization(true)]
  public class DefaultValue : ICollectionOwner
  {
    [XmlElement("DataSetReference")]
    private DataSetReference _dataSetReference;
    [XmlElement("Values")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    [C1CollectionSerialization("Value", typeof(Value))]
    private Values _values;

    #region Construction

    public DefaultValue()
    {
      _dataSetReference = new DataSetReference();
      _values = new Values(this);
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Follows the ShouldSerialize&lt;Member&gt; naming pattern; returns false when the reference's
    /// name, value field and label field are all null or empty, so the DataSetReference element can
    /// be left out.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
#pragma warning disable CS3004
    private bool ShouldSerializeDataSetReference()
#pragma warning restore CS3004
    {
      return _dataSetReference.ShouldSerialize();
    }

    public void AssignFrom(DefaultValue source)
    {
      _dataSetReference.AssignFrom(source._dataSetReference);
      _values.AssignFrom(source._values);
    }

    #endregion

    #region Public Properties

    public DataSetReference DataSetReference
    {
      get { return _dataSetReference; }
    }
    public Values Values
    {
      get { return _values; }
    }

    #endregion

    #region ICollectionOwner interface

    /// <summary>
    /// Every notification from Values is an empty method, so adding, removing, setting or clearing
    /// values has no effect on this object.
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

    #endregion
  }
}
