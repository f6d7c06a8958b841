namespace C1.Data.InternalImpl
{
	using System.Data.Common;
	using System.IO;
	using System.ComponentModel;
	using System.Xml;
	using System.Xml.Serialization;

	using C1.Util.Xml.Serialization;
	using C1.Data.SchemaObjects;

	/// <summary>
	/// Represents the database connections used by a schema or dataset definition.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SerializableConnections
	{
		ConnectionCollection _connections;

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializableConnections"/> with the
		/// given connection collection.
		/// </summary>
		/// <param name="connections">The connection collection to contain.</param>
		public SerializableConnections(ConnectionCollection connections)
		{
			_connections = connections;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializableConnections"/> with an
		/// empty connection collection.
		/// </summary>
		public SerializableConnections()
		{
			_connections = new ConnectionCollection(null);
		}

		internal string ToXml()
		{
			// A null collection becomes an empty string, and FromXml turns an empty string back
			// into null.
			if (_connections == null)
				return "";
			MemoryStream mstm = new MemoryStream();
			Serializer s = new Serializer();
			s.Formatting = System.Xml.Formatting.Indented;
			s.Indentation = 2;
			s.Serialize(mstm, this, (XmlSerializerNamespaces)null);
			// The written bytes are copied to a new stream so reading starts at position 0.
			MemoryStream mstm2 = new MemoryStream(mstm.ToArray());
			mstm.Close();
			StreamReader sr = new StreamReader(mstm2);
			string xml = sr.ReadToEnd();
			sr.Close();
			mstm2.Close();
			return xml;
		}

		internal static ConnectionCollection FromXml(string xml, Schema owner)
		{
			// Null or empty input gives null, not an empty collection. The owner parameter is not
			// used here.
			if (xml == null || xml.Length == 0)
				return null;
			MemoryStream mstm = new MemoryStream();
			StreamWriter sw = new StreamWriter(mstm);
			sw.Write(xml);
			sw.Close();
			// GetBuffer can include unused zero bytes after the written text.
			MemoryStream mstm2 = new MemoryStream(mstm.GetBuffer());
			mstm.Close();
			Serializer s = new Serializer();
			SerializableConnections newConnections = (SerializableConnections)s.Deserialize(mstm2, typeof(SerializableConnections));
			mstm2.Close();
			if (newConnections == null)
				return null;
			return newConnections.ConnectionCollection;
		}

		/// <summary>
		/// Gets the <see cref="ConnectionCollection"/> encapsulated by this instance.
		/// </summary>
		public ConnectionCollection ConnectionCollection { get { return _connections; } }
	}
}

namespace C1.Data.InternalImpl
{
	using System.IO;
	using System.ComponentModel;
	using System.Xml.Serialization;

	using C1.Util.Xml.Serialization;
	using C1.Data.SchemaObjects;

	/// <summary>
	/// Carries the filter conditions of a fill to the remote data service and back, as XML;
	/// written from its callers (DiagramSession, RemoteDataService) after SerializableConnections.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SerializableFilterConditions
	{
		FilterConditions _conditions;

		public SerializableFilterConditions(FilterConditions conditions)
		{
			_conditions = conditions;
		}

		public SerializableFilterConditions()
		{
			_conditions = new FilterConditions();
		}

		internal string ToXml()
		{
			if (_conditions == null)
				return "";
			MemoryStream mstm = new MemoryStream();
			Serializer s = new Serializer();
			s.Serialize(mstm, this, (XmlSerializerNamespaces)null);
			string xml = System.Text.Encoding.UTF8.GetString(mstm.ToArray());
			mstm.Close();
			return xml;
		}

		/// <summary>
		/// The conditions read from XML, their table views found again in the diagram.
		/// </summary>
		internal static FilterConditions FromXml(string xml, Diagram diagram)
		{
			if (xml == null || xml.Length == 0)
				return null;
			MemoryStream mstm = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
			Serializer s = new Serializer();
			SerializableFilterConditions read = (SerializableFilterConditions)s.Deserialize(mstm, typeof(SerializableFilterConditions));
			mstm.Close();
			if (read == null || read._conditions == null)
				return null;
			foreach (FilterCondition condition in read._conditions)
				condition.ResolveTableView(diagram);
			return read._conditions;
		}

		/// <summary>
		/// Gets the <see cref="FilterConditions"/> encapsulated by this instance.
		/// </summary>
		public FilterConditions FilterConditions { get { return _conditions; } }
	}
}
