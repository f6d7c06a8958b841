/*
 * Stores a Version as its ToString text and rebuilds it with the Version(string) constructor,
 * which throws on malformed text. The new object is registered under the reference id that was
 * read.
 */
using System;

namespace C1.FenleVelClient.NativeSerialization
{
	internal class VersionSerializer : ObjectSerializerBase
	{
		[SmartAssembly.Attributes.DoNotObfuscate]
		public static readonly VersionSerializer Instance = new VersionSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			Version v = (Version)o;
			writer.WriteString(o.ToString());
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			string value = reader.ReadString();
			o = new Version(value);
			reader.Serializer.AddRef(refId, o);
		}
	}
}
