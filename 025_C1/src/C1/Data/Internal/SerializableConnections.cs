namespace C1.Data.InternalImpl
{
	using System;
	using System.IO;
	using C1.Data.SchemaObjects;
	using C1.Util.Xml.Serialization;

	public class SerializableConnections
	{
		public ConnectionCollection ConnectionCollection;

		public SerializableConnections(ConnectionCollection connections)
		{
			ConnectionCollection = connections;
		}

		// Parameterless constructor is required for XML serialization
		public SerializableConnections()
		{
			// during deserialization instance will be created but applicable field/properties will not be
			// filled so they will remain NULL until they will be updated by deserializer
			// Therefore we should instantiate required fields in the constructor!
			ConnectionCollection = new ConnectionCollection(null);
		}

		/// <summary>
		/// Returns an empty string when there is no collection, which the reading side treats as no
		/// connections.
		/// </summary>
		internal string mj()
		{
			if (ConnectionCollection == null)
			{
				return "";
			}

			MemoryStream stream = new MemoryStream();
			Serializer serializer = new Serializer();
			serializer.Serialize(stream, this, null);
			// GetBuffer returns the whole backing array, which can be longer than the written
			// data, so the read text may end in zero characters.
			MemoryStream stream2 = new MemoryStream(stream.GetBuffer());
			stream.Close();
			StreamReader reader = new StreamReader(stream2);
			// Trims the zero padding left by GetBuffer so only the serialized text is returned.
			string str = reader.ReadToEnd().TrimEnd("\0".ToCharArray());
			reader.Close();
			stream2.Close();
			return str;
		}

		/// <summary>
		/// Returns null for a null or empty string, matching what mj produces when there is no
		/// collection.
		/// </summary>
		internal static ConnectionCollection mk(string stringValue, Schema parentSchema)
		{
			// if param string is empty
			if (stringValue == null || stringValue.Length == 0)
			{
				return null;
			}

			MemoryStream stream = new MemoryStream();
			// fill stream 
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(stringValue);
			writer.Close();
			// Closing the writer flushes the text into the stream; its buffer is then reread from
			// the start by a second stream.
			MemoryStream stream2 = new MemoryStream(stream.GetBuffer());
			stream.Close();

			Serializer serializer = new Serializer();
			SerializableConnections deserializedInstance = (SerializableConnections)serializer.Deserialize(stream2, typeof(SerializableConnections));
			stream2.Close();

			if (deserializedInstance == null)
			{
				return null;
			}

			return deserializedInstance.ConnectionCollection;
		}
	}
}
