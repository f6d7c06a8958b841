using System;
using C1.TalleRen.NativeSerialization;
using System.Reflection;

namespace C1.FenleVelClient.NativeSerialization
{
  /// <summary>
  /// Serializer for Version object.
  /// </summary>
  internal class VersionSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly VersionSerializer Instance = new VersionSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      Version v = (Version)o;
      writer.WriteString(o.ToString());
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
      string s = reader.ReadString();
      // Any object passed in through o is always replaced, never reused; a malformed string makes
      // the constructor throw.
      o = new Version(s);
      reader.Serializer.AddRef(refId, o);
    }
  }
}
