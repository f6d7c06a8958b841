/*
 * Holds the maximum input length for a string tag, defaulting to 32767, and plugs it into the base
 * class's serialization and copy steps in the same way as the other input-parameter classes.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
  [DoNotObfuscate]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
  internal class TagStringInputParams : TagInputParams
  {
    internal const int c_DefMaxLength = 32767;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal new const int c_pidFirst = 1001;
    private const int c_pidMaxLength = 1001;

    [XmlAttribute("MaxLength")]
    [DefaultValue(c_DefMaxLength)]
    private int _maxLength = c_DefMaxLength;

    public TagStringInputParams()
      : base()
    {
    }
    public TagStringInputParams(int maxLength)
      : this()
    {
      _maxLength = maxLength;
    }

    #region Serialization
    internal override void NS_Serialize(C1WriterBase writer)
    {
      base.NS_Serialize(writer);
      // Base properties are written first, then MaxLength under id 1001, which NS_DeserializeProp
      // matches when reading back.
      writer.WriteIntProp(c_pidMaxLength, _maxLength, c_DefMaxLength);
    }

    internal override void NS_DeserializeProp(C1ReaderBase reader)
    {
      switch (reader.PropId)
      {
        case c_pidMaxLength: _maxLength = reader.ReadInt(); break;
        default: base.NS_DeserializeProp(reader); break;
      }
    }
    #endregion

    public override void AssignFrom(TagInputParams source)
    {
      base.AssignFrom(source);
      // When the source is another TagInputParams type, only the base part is copied and MaxLength
      // keeps its value.
      TagStringInputParams obj = source as TagStringInputParams;
      if (obj != null)
      {
        _maxLength = obj._maxLength;
      }
    }

    public int MaxLength
    {
      get { return _maxLength; }
      set { _maxLength = value; }
    }
  }
}
