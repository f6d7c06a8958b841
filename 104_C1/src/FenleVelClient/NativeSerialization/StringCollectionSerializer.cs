/*
 * Writes a StringCollection as an int count followed by each string. It reads them back into the
 * supplied collection or a new one, then registers the result under its reference id.
 */
using System;
using System.Collections.Specialized;

namespace C1.FenleVelClient.NativeSerialization
{
	internal class StringCollectionSerializer : ObjectSerializerBase
	{
		[SmartAssembly.Attributes.DoNotObfuscate]
		public static readonly StringCollectionSerializer Instance = new StringCollectionSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			StringCollection col = (StringCollection)o;
			writer.WriteInt(col.Count);
			for (int i = 0; i < col.Count; i++)
				writer.WriteString(col[i]);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			if (o == null)
				o = new StringCollection();

			StringCollection col = (StringCollection)o;
			int count = reader.ReadInt();
			// Clearing first makes a reused collection hold exactly the stored strings and no
			// leftovers.
			col.Clear();
			for (int i = 0; i < count; i++)
				col.Add(reader.ReadString());
			reader.Serializer.AddRef(refId, o);
		}
	}
}
