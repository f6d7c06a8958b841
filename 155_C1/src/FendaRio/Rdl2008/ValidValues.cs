/*
 * Describes a parameter's valid values, which can come from a dataset reference or from a list of
 * ParameterValue entries. Both are created in the constructor and kept for the object's whole
 * life. AssignFrom copies into those instances, and the collection's change notifications are all
 * ignored.
 */
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
  [C1ClassSerialization(true)]
  public class ValidValues : ICollectionOwner
  {
    [XmlElement("DataSetReference")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private DataSetReference _dataSetReference;
    [XmlElement("ParameterValues")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ParameterValues _parameterValues;

    #region Construction

    public ValidValues()
    {
      _dataSetReference = new DataSetReference();
      _parameterValues = new ParameterValues(this);
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Follows the ShouldSerialize&lt;Member&gt; naming pattern and returns false when all three
    /// fields of the dataset reference are null or empty, so the element can be left out.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
#pragma warning disable CS3004
    private bool ShouldSerializeDataSetReference()
#pragma warning restore CS3004
    {
      return _dataSetReference.ShouldSerialize();
    }

    public void AssignFrom(ValidValues source)
    {
      _dataSetReference.AssignFrom(source._dataSetReference);
      _parameterValues.AssignFrom(source._parameterValues);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// True when either source is usable: for example a reference with a dataset name but no value
    /// field and an empty list gives false, while adding one ParameterValue makes it true.
    /// </summary>
    public bool Defined
    {
      get { return _dataSetReference.Defined || _parameterValues.Count > 0; }
    }
    public DataSetReference DataSetReference
    {
      get { return _dataSetReference; }
    }
    public ParameterValues ParameterValues
    {
      get { return _parameterValues; }
    }

    #endregion

    #region ICollectionOwner interface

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
