using System;
using System.Collections.Specialized;
using C1.TalleRen.NativeSerialization;

namespace C1.FenleVelClient.NativeSerialization
{
  /// <summary>
  /// Serializer for StringCollection object.
  /// </summary>
  internal class StringCollectionSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly StringCollectionSerializer Instance = new StringCollectionSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      StringCollection sc = (StringCollection)o;
      writer.WriteInt(sc.Count);
      for (int i = 0; i < sc.Count; i++)
        writer.WriteString(sc[i]);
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
      // An existing collection passed in is reused and emptied rather than replaced, so the
      // caller's instance ends up holding the loaded strings.
      if (o == null)
        o = new StringCollection();
      StringCollection sc = (StringCollection)o;
      // The count precedes the strings in the stream, matching Serialize, so it must be read
      // before any item.
      int count = reader.ReadInt();
      sc.Clear();
      for (int i = 0; i < count; i++)
        sc.Add(reader.ReadString());
      // Registered only after the collection is filled.
      reader.Serializer.AddRef(refId, o);
    }
  }
}
