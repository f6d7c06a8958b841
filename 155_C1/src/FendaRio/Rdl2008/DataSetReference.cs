/*
 * Stores a reference to a dataset as three XML-serialized strings: dataset name, value field and
 * label field. ShouldSerialize is true when any of them is non-empty, while Defined needs both the
 * dataset name and the value field, so a reference holding only a label is written out but is not
 * Defined.
 */
using System.Xml.Serialization;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
      [C1ClassSerialization(true)]
  public class DataSetReference 
  {
    [XmlElement("DataSetName")]
    private string _dataSetName;
    [XmlElement("ValueField")]
    private string _valueField;
    [XmlElement("LabelField")]
    private string _labelField;

    #region Serialization

    internal bool ShouldSerialize()
    {
      return !(string.IsNullOrEmpty(_dataSetName) && string.IsNullOrEmpty(_valueField) && string.IsNullOrEmpty(_labelField));
    }

    /// <summary>
    /// Copies the three fields from source; a null source throws NullReferenceException.
    /// </summary>
    public virtual void AssignFrom(DataSetReference source)
    {
      _dataSetName = source._dataSetName;
      _valueField = source._valueField;
      _labelField = source._labelField;
    }

    #endregion

    #region Public Properties

    public bool Defined
    {
      get { return !string.IsNullOrEmpty(_dataSetName) && !string.IsNullOrEmpty(_valueField); }
    }

    public string DataSetName
    {
      get { return _dataSetName; }
      set { _dataSetName = value; }
    }
    public string ValueField
    {
      get { return _valueField; }
      set { _valueField = value; }
    }
    public string LabelField
    {
      get { return _labelField; }
      set { _labelField = value; }
    }

    #endregion
  }
}
