using System;
using C1.Util;

namespace C1.FenleVelClient.NativeSerialization
{
  //==================================================
  // C1.Util.CodeRange serializer
  internal class CodeRangeSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly CodeRangeSerializer Instance = new CodeRangeSerializer();

    #endregion
 
    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      CodeRange cr = (CodeRange)o;
      // Both bounds are written as unsigned 16-bit values, first then last, and read back in that
      // order.
      writer.WriteUint16(cr.FirstCode);
      writer.WriteUint16(cr.LastCode);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      // An existing CodeRange passed in is filled in place; anything else causes a new one to be
      // created and returned through o.
      CodeRange cr = o as CodeRange;
      if (cr == null)
      {
        cr = new CodeRange();
        o = cr;
      }
      cr.FirstCode = reader.ReadUint16();
      cr.LastCode = reader.ReadUint16();
    }
  }
}
