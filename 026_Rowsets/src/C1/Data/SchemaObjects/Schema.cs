using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;
using C1.Util.Xml.Serialization;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Reflection;
using C1.Util.Localization;
using C1.Data;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Represents a schema.
	/// </summary>
	[TypeConverter(typeof(SchemaConverter))]
	[Serializable()]
	public class Schema : ISerializable
	{
		private DataSetDefCollection _dataSetDefs;
		private TableCollection _tables;
		private RelationCollection _relations;
		private ConnectionCollection _connections;
		private bool _isExpress;
		private bool _isModified;

		/// <summary>
		/// Initializes a new instance of the <see cref="Schema"/> class.
		/// </summary>
		public Schema()
		{
			_dataSetDefs = new DataSetDefCollection(this);
			_tables = new TableCollection(this);
			_relations = new RelationCollection(this);
			_connections = new ConnectionCollection(this);

			// A default manager is created on first use, so notices are always delivered once any
			// schema exists, unless a caller later sets the manager to null.
			if ( SchemaManager.Manager == null)
			{
				SchemaManager.Manager = new C1DataSchemaManager();
			}
		}

		#region ISerializable implementation

		/// <summary>
		/// Initializes a new instance of the <see cref="Schema"/> class.
		/// </summary>
		protected Schema(SerializationInfo si, StreamingContext context)
		{
			_dataSetDefs = new DataSetDefCollection(this);
			_tables = new TableCollection(this);
			_relations = new RelationCollection(this);
			_connections = new ConnectionCollection(this);

			if (SchemaManager.Manager == null)
			{
				SchemaManager.Manager = new C1DataSchemaManager();
			}
			// The serialized payload is the same text that Save writes, version prefix included,
			// so it is read back through the normal loader.
			MemoryStream ms = new MemoryStream();
			string str = (string)si.GetValue("Data", typeof(string));
			StreamWriter sw = new StreamWriter(ms);
			sw.Write(str);
			sw.Flush();
			ms.Position = 0;

			// The loader builds a separate schema; MergeInto then moves its items into this
			// instance because a deserialization constructor cannot return a different object.
			Schema temp = Schema.Load(ms);
			sw.Close();
			temp.MergeInto(this);
			// These flags are read after the merge because MergeInto moves only the collections.
			_isExpress = temp.IsExpress;
			_isModified = temp.IsModified;
		}

		void ISerializable.GetObjectData(SerializationInfo si, StreamingContext context)
		{	
			MemoryStream ms = new MemoryStream();
			// The whole schema, including the "VERSION<n>:" prefix, is stored as one string under
			// the key "Data".
			Save(ms);

			MemoryStream tmpSr = new MemoryStream((ms.ToArray()));
			ms.Close();
			StreamReader sr = new StreamReader(tmpSr);
			string v = sr.ReadToEnd();
			sr.Close();
			tmpSr.Close();
			
			si.AddValue("Data", v, typeof(string));
		}

		#endregion ISerializable implementation

		/// <summary>
		/// Saves the schema to a file.
		/// </summary>
		/// <param name="path">The path to which the schema will be saved.</param>
		[
		LocalizedDescription("Schema.Save", "Saves the schema to a file or stream."),
		LocalizedCategory("Schema")
		]
		public void Save(string path)
		{
			if (DbValueHelper.IsNullOrEmptyValue(path))
				throw new ArgumentException(ResourceStrings.SchemaPathMissingMessage);

			// FileMode.Create truncates an existing file, so a failure during serialization leaves
			// a partial file.
			Stream s = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
			Save(s);
			s.Close();
		}

		/// <summary>
		/// Saves the schema to a stream.
		/// </summary>
		/// <param name="stream">The stream to which the schema will be saved.</param>
		[
		LocalizedDescription("Schema.Save", "Saves the schema to a file or stream."),
		LocalizedCategory("Schema")
		]
		public void Save(Stream stream)
		{
			StreamWriter sw = new StreamWriter(stream);
			// The plain-text prefix, for example "VERSION117:", is written and flushed before the
			// XML so the loader can read the version and then skip past it.
			sw.Write("VERSION" + _fileFormatVersion + ":");
			sw.Flush();
			Serializer s = new Serializer();
			s.Formatting = Formatting.Indented;
			s.Indentation = 2;
			s.Serialize(stream, this, null);
		}

		/// <summary>
		/// Loads the schema from a file.
		/// </summary>
		/// <param name="path">The path of the schema file.</param>
		/// <returns>A <see cref="Schema"/> object.</returns>
		[
		LocalizedDescription("Schema.Load", "Loads the schema from a file or stream."),
		LocalizedCategory("Schema")
		]
		public static Schema Load(string path)
		{
			return LoadFile(path, false);
		}

		/// <summary>
		/// Loads the schema from a file.
		/// </summary>
		/// <param name="path">The path of the schema file.</param>
		/// <param name="showVersionWarning">true shows a message when the file has an older format version.</param>
		/// <returns>A <see cref="Schema"/> object.</returns>
		internal static Schema LoadFile(string path, bool showVersionWarning)
		{
			if (DbValueHelper.IsNullOrEmptyValue(path))
				throw new ArgumentException(ResourceStrings.SchemaPathMissingMessage);

			FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			
			Schema schema = ReadSchema(fs, showVersionWarning);
			
			fs.Close();
			return schema;
		}

		/// <summary>
		/// Loads the schema from a stream.
		/// </summary>
		/// <param name="stream">The stream from which to load the schema.</param>
		/// <returns>A <see cref="Schema"/> object.</returns>
		[
		LocalizedDescription("Schema.Load", "Loads the schema from a file or stream."),
		LocalizedCategory("Schema")
		]
		public static Schema Load(Stream stream)
		{
			return ReadSchema(stream, false);
		}

		/// <summary>
		/// Loads the schema from a stream.
		/// </summary>
		/// <param name="stream">The stream from which to load the schema.</param>
		/// <param name="showVersionWarning">true shows a message when the stream has an older format version.</param>
		/// <returns>A <see cref="Schema"/> object.</returns>
		internal static Schema ReadSchema(Stream stream, bool showVersionWarning)
		{
			// An empty schema file doesn't need to be deserialized
			if (stream.Length == 0)
				return new Schema();

			StreamReader sr = new StreamReader(stream);
			
			try
			{
				// The buffer holds as many characters as the "VERSIONxxxxxx:" template, which
				// covers a version of up to six digits followed by the colon.
				char[] temp = new char["VERSIONxxxxxx:".Length + 1];
				sr.Read(temp, 0, temp.Length - 1);
				string strTemp = new string(temp);
				int ver = 0;
				int indexOfColon = 0;
				string strVERSION = "VERSION";
				if (strTemp.StartsWith(strVERSION))
				{
					indexOfColon = strTemp.IndexOf(':');
					if (indexOfColon > 0)
					{
						// A header that starts with "VERSION" but has no number before the colon
						// makes int.Parse throw.
						ver = int.Parse(strTemp.Substring(strVERSION.Length, indexOfColon - strVERSION.Length),
							CultureInfo.InvariantCulture);
					}
				}
				if (indexOfColon > 0)
				{
					// Seeks by character index, which matches the byte offset only while the
					// header is single-byte text; a file with no header is read from the start as
					// version 0.
					stream.Position = indexOfColon + 1;
				}
				else
				{
					stream.Position = 0;
				}

				// Files newer than this build are rejected; older ones, including headerless
				// files, load, with an optional warning.
				if (ver > _fileFormatVersion)
					throw new SchemaException(ResourceStrings.UnsupportedSchemaVersionMessage, null, null);

				if (ver < _fileFormatVersion)
				{
					if (showVersionWarning)
					{
						MessageBox.Show(ResourceStrings.LegacySchemaVersionMessage, ResourceStrings.ProductName);
					}
				}
				Serializer s = new Serializer();
				Schema schema = (Schema)s.Deserialize(stream, typeof(Schema));
				// A null result from deserialization still yields an empty schema.
				if (schema == null)
					schema = new Schema();
				// Links between items are fixed up after loading: tables first, then relations,
				// connections and data set definitions, then simple relations are reordered.
				schema.NotifyDeserialized();
				return schema;
			}
			finally
			{
				// Closing the reader also closes the caller's stream.
				sr.Close();
			}
		}

		internal void NotifyDeserialized()
		{
			foreach (Table table in _tables)
			{
				table.AfterDeserialize(this);
			}
			foreach (Relation relation in _relations)
			{
				relation.AfterDeserialize(this);
			}
			foreach (Connection conn in _connections)
			{
				conn.AfterDeserialize(this);
			}
			foreach (DataSetDef dataSetDef in _dataSetDefs)
			{
				dataSetDef.AfterDeserialize(this);
			}
			FixSimpleRelation();
		}

		internal void InitializeConnections()
		{
			foreach (Connection conn in _connections)
			{
				conn.AcquireSession();
			}
		}

		internal void ResetConnections()
		{
			foreach (Connection conn in _connections)
			{
				conn.ReleaseSession();
			}
		}

		/// <summary>
		/// Gets the unique name for an item in the collection.
		/// </summary>
		/// <param name="collection">The collection in which the name must be unique.</param>
		/// <param name="indexBase">The base for the index.</param>
		/// <param name="defaultRetVal">The default name for the item.</param>
		/// <param name="skipThis">The including item.</param>
		/// <returns>A unique name for a collection item.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetUniqueName(CollectionBase collection, string indexBase, 
			string defaultRetVal, object skipThis)
		{
			// Tries the default name first, then indexBase followed by 1, 2 and so on until no
			// other item matches, ignoring case and the skipThis item; for example, with "Orders"
			// and "Orders_1" taken, it returns "Orders_2".
			bool match = true;
			int index = 0;
			IEnumerator i = null;
			while(match)
			{
				match = false;
				i = collection.GetEnumerator();
				i.Reset();
				for (int c = 0 ; c < collection.Count; c++)
				{
					i.MoveNext();
					string name = "";
					if (index == 0)
					{
						name = defaultRetVal;
					}
					else
					{
						name = indexBase + index.ToString(CultureInfo.InvariantCulture);
					}
					object o = i.Current;
					if (o != skipThis)
					{
						// Items are read through a public "Name" property found by reflection; an
						// item without one makes this throw.
						PropertyInfo prop = o.GetType().GetProperty("Name");
						object v = prop.GetValue(o, new object[] {});
						if (v != null && string.Compare(v.ToString(), name, true, CultureInfo.InvariantCulture) == 0)
						{
							match = true;
							index ++;
							break;
						}
					}
				}
				if (!match)
				{
					if (index == 0)
					{
						return defaultRetVal;
					}
					else
					{
						return indexBase + index.ToString(CultureInfo.InvariantCulture);
					}
				}
			}
			return defaultRetVal;
		}
		
		/// <summary>
		/// Gets the unique name for an item in the collection.
		/// </summary>
		/// <param name="collection">The collection in which the name must be unique.</param>
		/// <param name="indexBase">The base for the index.</param>
		/// <param name="defaultRetVal">The default name for the item.</param>
		/// <returns>A unique name for a collection item.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetUniqueName(CollectionBase collection, string indexBase, 
			string defaultRetVal)
		{
			return GetUniqueName(collection, indexBase, defaultRetVal, null);
		}

		private void FixSimpleRelation()
		{
			// When the joins of a simple relation cover exactly the primary key fields of the
			// foreign table but in another order, they are reordered to follow the primary key order.
			foreach(Relation relation in _relations)
			{
				SimpleRelation sr = relation as SimpleRelation;
				if (sr != null)
				{
					// A single join has only one possible order, so only relations with two or
					// more joins are checked.
					if (sr.Joins.Count >= 2)
					{
						bool isOTM = relation.Cardinality == RelationCardinalityEnum.OneToMany;
						// The key side is the parent for one-to-many relations and the child
						// otherwise.
						Table foreignTable =  isOTM ? relation.Parent : relation.Child;
						if (foreignTable != null)
						{
							bool isPrimaryKeyField;
							bool hasChangedOrder;
							int i;
							bool findField;
							int j;
							JoinCondition join;
							TableField joinField;
							ArrayList origJoins;
							int k;
							int m;
							JoinCondition newJoin;
							TableField newJoinField;

							// check first 
							isPrimaryKeyField = true;
							hasChangedOrder = false;
							i = 0;
							foreach(TableField field in foreignTable.Fields)
							{
								if (field.PrimaryKey)
								{
									findField = false;
									for (j = 0; !findField && j < sr.Joins.Count; j ++)
									{
										join = sr.Joins[j];
										joinField = isOTM ? join.ParentField : join.ChildField;
										if (joinField != null && field.Name == joinField.Name)
										{
											findField = true;
											if (j != i)
											{
												hasChangedOrder = true;
											}
										}
									}
									i ++;
									// Stops as soon as a key field has no join or there are more
									// key fields than joins.
									if (!findField || i > sr.Joins.Count)
									{
										isPrimaryKeyField = false;
										break;
									}
								}
							}
							// The joins must match the key fields one for one; any extra joins
							// cancel the reordering.
							if (i != sr.Joins.Count)
							{
								isPrimaryKeyField = false;
							}
							if (isPrimaryKeyField && hasChangedOrder)
							{
								// Reorders only when the joins cover the key exactly and at least
								// one is out of place.
								origJoins = new ArrayList();
								for (k = 0; k < sr.Joins.Count; k ++)
								{
									origJoins.Add(sr.Joins[k]);
								}
								sr.Joins.Clear();
								foreach(TableField field in foreignTable.Fields)
								{
									if (field.PrimaryKey)
									{
										for (m = 0; m < origJoins.Count; m ++)
										{
											newJoin = (JoinCondition)origJoins[m];
											newJoinField = isOTM ? newJoin.ParentField : newJoin.ChildField;
											if (newJoinField != null && field.Name == newJoinField.Name)
											{
												sr.Joins.Add(newJoin);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges two schemas.
		/// </summary>
		/// <param name="scm1">The schema to merge with the current schema.</param>
		/// <param name="conn">The connection to be used as a connection for
		/// all tables in the schema to merge.</param>
		/// <returns>A <see cref="Schema"/> that represents the merger of the two schemas.</returns>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public Schema MergeSchema(Schema scm1, Connection conn)
		{
			MemoryStream ms = new MemoryStream();
			scm1.Save(ms);
			// ToArray copies only the saved bytes, so Load reads the saved schema alone.
			MemoryStream ms1 = new MemoryStream(ms.ToArray());
			// The merged schema is a fresh copy made through save and load, so scm1 itself is
			// never moved or changed.
			Schema scm = Schema.Load(ms1);
			// When a connection is given, the incoming connections are not copied and every
			// incoming DbTable uses that connection instead.
			if (conn == null)
			{								
				for (int i = 0; i < scm.Connections.Count; i ++)
				{					
					Connection d = scm.Connections[i];
					// A clashing name gets "_" plus a counter appended, for example "Main" becomes
					// "Main_1".
					d.Name = Schema.GetUniqueName(Connections, d.Name + "_", d.Name);
				    Connections.Add(d);
				}
			}
			{
				for (int i = 0; i < scm.Tables.Count; i++)
				{
					Table t = scm.Tables[i];
					t.Name = Schema.GetUniqueName(Tables, t.Name + "_", t.Name);
					Tables.Add(t);
					if (conn != null && t is DbTable)
					{
						((DbTable)t).Connection = conn;
					}
				}
			}
			for (int i = 0; i < scm.Relations.Count; i ++)
			{
				Relation r = scm.Relations[i];
				r.Name = Schema.GetUniqueName(Relations, r.Name + "_", r.Name);
				Relations.Add(r);
			}
			for (int i = 0; i < scm.DataSetDefs.Count; i ++)
			{
				DataSetDef ds = scm.DataSetDefs[i];
				ds.Name = Schema.GetUniqueName(DataSetDefs, ds.Name + "_", ds.Name);
				DataSetDefs.Add(ds);
			}
			// The result is another save-and-load copy of this schema after the merge, so the
			// returned object is not this instance.
			ms = new MemoryStream();
			this.Save(ms);
			ms1 = new MemoryStream(ms.ToArray());
			scm = Schema.Load(ms1);
			return scm;
		}

		/// <summary>
		/// Moves every item into scm in the order connections, tables, relations, data set
		/// definitions, then clears this schema, so each item ends up owned only by scm.
		/// </summary>
		internal void MergeInto(Schema scm)
		{
			for (int i = 0; i < _connections.Count; i++)
			{
				scm.Connections.Add(_connections[i]);
			}
			for (int i = 0; i < _tables.Count; i ++)
			{
				scm.Tables.Add(_tables[i]);
			}
			for (int i = 0; i < _relations.Count; i ++)
			{
				scm.Relations.Add(_relations[i]);
			}
			for (int i = 0; i < _dataSetDefs.Count; i ++)
			{
				scm.DataSetDefs.Add(_dataSetDefs[i]);
			}
			// Links are rebuilt against scm only after all items have arrived, since relations and
			// data sets refer to tables and connections.
			scm.NotifyDeserialized();
			Tables.Clear();
			Connections.Clear();
			Relations.Clear();
			DataSetDefs.Clear();
		}

		/// <summary>
		/// The format version of the schema file.
		/// </summary>
		private static readonly int _fileFormatVersion = 117;
		
		/// <summary>
		/// Gets the collection of data sets.
		/// </summary>
		[
		LocalizedDescription("Schema.DataSetDefs", "Gets the data set definition collection."),
		LocalizedCategory("Schema")
		]
		public DataSetDefCollection DataSetDefs
		{
			get { return _dataSetDefs; }
		}

		/// <summary>
		/// Gets the collection of tables.
		/// </summary>
		[
		LocalizedDescription("Schema.Tables", "Gets the table collection."),
		LocalizedCategory("Schema")
		]
		public TableCollection Tables
		{
			get { return _tables; }
		}

		/// <summary>
		/// Gets the collection of <see cref="Relation"/> objects.
		/// </summary>
		[
		LocalizedDescription("Schema.Relations", "Gets the relation collection."),
		LocalizedCategory("Schema")
		]
		public RelationCollection Relations
		{
			get { return _relations; }
		}

		/// <summary>
		/// Gets the collection of <see cref="Connection"/> objects.
		/// </summary>
		[
		LocalizedDescription("Schema.Connections", "Gets the connection collection."),
		LocalizedCategory("Schema")
		]
		public ConnectionCollection Connections
		{
			get { return _connections; }
		}

		/// <summary>
		/// Gets or sets whether the schema is in express mode.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsExpress
		{
			get { return _isExpress; }
			set { _isExpress = value; }
		}

		internal ISchemaDesigner Designer
		{
			get { return _designer; }
			set { _designer = value; }
		}
		[NonSerialized]
		private ISchemaDesigner _designer;

		/// <summary>
		/// Gets or sets the bool value if the schema has been modified.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsModified
		{
			get { return _isModified; }
			set { _isModified = value; }
		}
	}
}
