/*
 * Holds a data schema made of connections, tables, relations and data set definitions, and
 * persists it as a "VERSION<n>:" text header followed by indented XML. Loading parses that header,
 * refuses schemas newer than the current format number, deserializes the XML and then runs
 * FinishDeserialize so each object links back to its schema and simple relation joins follow
 * primary key order. Binary serialization and MergeSchema reuse the same Save and Load text round
 * trip. MoveContentsTo moves a loaded schema's objects into another instance, and GetUniqueName
 * supplies names free of collisions during merges.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;

using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Runtime.Serialization;

using C1.Util.Xml.Serialization;
using C1.Util.Localization;
using C1.Data;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Schema
	/// </summary>
	[
	Serializable(),
	TypeConverter(typeof(C1.Data.SchemaObjects.SchemaConverter))
	]
	public class Schema: ISerializable
	{
		#region fields
		private DataSetDefCollection _dataSetDefs;
		private TableCollection      _tables;
		private RelationCollection   _relations;
		private ConnectionCollection _connections;
		private bool _isExpress;
		private bool _isModified = false;
		/// <summary>
		/// Format number written into the header by Save; Load rejects higher numbers and treats
		/// lower ones, including a missing header, as older formats.
		/// </summary>
		private static readonly int _version = 117;
		#endregion

		#region ctor
		/// <summary>
		/// Initializes a new instance of a Shcema object.
		/// </summary>
		public Schema()
		{
			// create internal collections
			_dataSetDefs= new DataSetDefCollection(this);
			_tables     = new TableCollection(this);
			_relations  = new RelationCollection(this);
			_connections= new ConnectionCollection(this);
			
			// The first schema created installs a default C1DataSchemaManager; later ones keep
			// whatever manager is already set.
			if ( SchemaManager.Manager == null)
				SchemaManager.Manager = new C1DataSchemaManager();
        }

		/// <summary>
		/// Binary deserialization: the "Data" string holds the text Save writes; it is loaded into
		/// a temporary schema whose objects, and then its two flags, are moved into this instance.
		/// </summary>
		protected Schema(SerializationInfo si, StreamingContext context)
		{
			// create internal collections
			_dataSetDefs= new DataSetDefCollection(this);
			_tables     = new TableCollection(this);
			_relations  = new RelationCollection(this);
			_connections= new ConnectionCollection(this);
			
			if ( SchemaManager.Manager == null)
				SchemaManager.Manager = new C1DataSchemaManager();

			// deserialize from a string

			MemoryStream ms = new MemoryStream();
			string str = (string) si.GetValue("Data", typeof(string));

			StreamWriter sw = new StreamWriter(ms);
			sw.Write(str);
			sw.Flush();

			// Rewinds so Load reads the written text from its start, header included.
			ms.Position = 0;
			Schema schema = Schema.Load(ms);
			sw.Close();

			
			schema.MoveContentsTo(this);
			this._isExpress = schema.IsExpress;
			this._isModified= schema.IsModified;
		}

		/// <summary>
		/// Stores the whole schema as one string under the key "Data", which the protected
		/// constructor reads back.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// serialize the schema to a string
			MemoryStream ms = new MemoryStream();
			Save(ms);

			// ToArray copies the written bytes into a new stream at position zero, so the reader
			// sees the whole text.
			MemoryStream cmmsm = new MemoryStream(ms.ToArray());
			ms.Close();

			StreamReader sr = new StreamReader(cmmsm);
			string res = sr.ReadToEnd();
			sr.Close();
			cmmsm.Close();

			// serialize
			info.AddValue("Data", res, typeof(string));
		}

		#endregion

		#region save/load

		[C1Description("Schema.Save", "Saves the schema to a file or stream.")]
		[C1Category("Schema")]
		public void Save(string path)
		{
			if (TextHelper.IsNullOrEmptyString(path))
				throw new ArgumentException(ErrorMessages.NullPath);

			// FileMode.Create replaces any existing file content.
			Stream strm = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
			Save(strm);
			strm.Close();
		}
		
		[C1Description("Schema.Save", "Saves the schema to a file or stream.")]
		[C1Category("Schema")]
		public void Save(Stream stream)
		{
			// The writer is flushed but not closed, so the header lands before the XML and the
			// caller's stream stays open.
			StreamWriter sw = new StreamWriter(stream);
			sw.Write("VERSION" + _version + ":");
			sw.Flush();
			
			Serializer s = new Serializer();
			s.Formatting = Formatting.Indented;
			s.Indentation = 2;
			s.Serialize(stream, this, null);
		}

		[C1Description("Schema.Load", "Loads the schema from a file or stream.")]
		[C1Category("Schema")]
		public static Schema Load(string path)
		{
			return LoadFromPath(path, false);
		}

		/// <summary>
		/// expCheck selects whether loading an older format shows a message box warning that the
		/// original format will be overwritten.
		/// </summary>
		internal static Schema LoadFromPath(string path, bool expCheck)
		{
			if( TextHelper.IsNullOrEmptyString( path ) )
				throw new ArgumentException(ErrorMessages.NullPath);

			Stream strm = new FileStream(path, FileMode.Open, FileAccess.Read);
			Schema schema = LoadFromStream(strm, expCheck);
			strm.Close();

			return schema;
		}
		
		[C1Description("Schema.Load", "Loads the schema from a file or stream.")]
		[C1Category("Schema")]
		public static Schema Load(System.IO.Stream stream)
		{
			return LoadFromStream(stream, false);
		}

		internal static Schema LoadFromStream(System.IO.Stream stream, bool expCheck)
		{
			// An empty stream yields a new empty schema.
			if (stream.Length == 0)
				return new Schema();
			
			StreamReader sr = new StreamReader(stream);
			try
			{
				// Reads at most 14 characters, the length of "VERSIONxxxxxx:", so the header fits
				// a number of up to six digits.
				char[] cc = new char[("VERSIONxxxxxx:".Length + 1)];
				sr.Read(cc, 0, cc.Length - 1);
				string buf =  new string(cc);

				int sourceVersion = 0;

				int index=0;

				string wtStr = "VERSION";
				// Example: "VERSION117:" gives a colon index of 10, parses "117" from characters 7
				// to 9, and restarts the stream at position 11, just past the colon; without the
				// header the version stays 0 and reading restarts at 0.
				if (buf.StartsWith(wtStr))
				{
					index = buf.IndexOf(':');
					if (index > 0)
					{
						sourceVersion = int.Parse(buf.Substring(wtStr.Length, index - wtStr.Length), CultureInfo.InvariantCulture);
					}
				}
				
				if (index > 0)
					stream.Position = index + 1;
				else 
					stream.Position = 0;

				if (sourceVersion > _version)
					throw new SchemaException(ErrorMessages.CannotReadLatestSchema, null, null);

				if (sourceVersion < _version)
				{
					if (expCheck)
						MessageBox.Show(ErrorMessages.OriginalFormatWillBeOverwritten, ErrorMessages.C1Schema);
				}

				Serializer s = new Serializer();
				Schema shm = (Schema)s.Deserialize(stream, typeof(Schema));
				// A null result from the serializer is replaced by an empty schema.
				if (shm == null)
					shm = new Schema();

				shm.FinishDeserialize();
				return shm;
			}
			finally
			{
				// Closing the reader also closes the stream that was passed in.
				sr.Close();
			}
		}
		#endregion
		
		/// <summary>
		/// Back links are set in the order tables, relations, connections, data set definitions;
		/// join reordering runs only after every object has been linked to this schema.
		/// </summary>
		internal void FinishDeserialize()
		{
			// fix table back links
			foreach (Table table in this._tables)
				table.AfterDeserialize(this);
			
			// fix relation back links
			foreach (Relation relation in this._relations)
				relation.AfterDeserialize(this);
			
			// fix connection back links
			foreach (Connection connection in this._connections)
				connection.AfterDeserialize(this);
			
			// fix dataset definitions back links
			foreach (DataSetDef dataSetDef in this._dataSetDefs)
				dataSetDef.AfterDeserialize(this);
			
			FixSimpleRelationsJoins();
		}
		
		/// <summary>
		/// Calls OnBeforeSerialize on each connection; ReleaseConnections makes the matching
		/// OnAfterSerialize calls.
		/// </summary>
		internal void PrepareConnections()
		{
			foreach (Connection connection in this._connections)
				connection.OnBeforeSerialize();
		}

		internal void ReleaseConnections()
		{
			foreach (Connection connection in this._connections)
                connection.OnAfterSerialize();
        }

        /// <summary>
        /// Tries defaultRetVal first, then indexBase followed by 1, 2 and so on, comparing each
        /// candidate case-insensitively with every item's Name read by reflection. Example: with
        /// "Orders" and "Orders_1" present, base "Orders_" and default "Orders", it returns
        /// "Orders_2". An empty collection returns the default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetUniqueName(CollectionBase collection, string indexBase, string defaultRetVal, object skipThis)
		{
			bool found = true;
			int index = 0;
			IEnumerator enumerator = null;
			while (found)
			{
				found = false;
				enumerator = collection.GetEnumerator();
				enumerator.Reset();
				// Each pass scans the whole collection; on the first collision the candidate
				// number goes up and the scan starts over.
				for (int i = 0; i < collection.Count; i++)
				{
					enumerator.MoveNext();

					string tmp = "";
					if (index == 0)
						tmp = defaultRetVal;
					else
						tmp = indexBase + index.ToString(CultureInfo.InvariantCulture);

					object currColObj = enumerator.Current;
					// skipThis lets an item being renamed keep its own name.
					if (currColObj != skipThis)
					{
                        PropertyInfo pi = currColObj.GetType().GetProperty("Name");
						object objName = pi.GetValue(currColObj, new Object[0]);
						if (objName != null && 0 == string.Compare(objName.ToString(), tmp, true, CultureInfo.InvariantCulture))
						{
							found = true;
							index ++;
							break;
						}
					}
				}
				if (!found)
				{
					if (index == 0)
						return defaultRetVal;
					else
						return indexBase + index.ToString(CultureInfo.InvariantCulture);
				}
			} // end of while
			return defaultRetVal;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetUniqueName(CollectionBase collection, string indexBase, string defaultRetVal)
		{
			return GetUniqueName(collection, indexBase, defaultRetVal, null);
		}
		
		
		// versions 2.2.4 and 2.2.5 - infinite number if joins perimitted 
		// when calculating field list that forms a primary key,
		// it didn't matter very much because umber of joins was exacly two
		// for 2.2.6 procedure was completely rewritted so i need a procedure to fix
		// old schemas that have wrong order in join conditions collection
		private void FixSimpleRelationsJoins()
		{
			// For each simple relation with two or more joins, the key side is the parent for
			// one-to-many and the child otherwise. If every primary key field of that table has a
			// join on the same field name and the counts match, but the joins are out of key field
			// order, they are rebuilt in that order. Example: key fields A, B with joins [B, A]
			// become [A, B]; a key field with no join leaves the joins untouched.
			foreach (Relation rel in this._relations)
			{
				SimpleRelation rtr = rel as SimpleRelation;
				if (rtr != null && rtr.Joins.Count >= 2)
				{
					bool isOne2Many = rel.Cardinality == RelationCardinalityEnum.OneToMany;
					Table uTable = isOne2Many ? rel.Parent : rel.Child;
					if (uTable != null)
					{
						bool isTotallyOK = true;
						bool isOK = true;
						int cnt = 0;
						foreach (TableField field in uTable.Fields)
						{
							if (field.PrimaryKey)
							{
								bool bFound = false;
								for (int j = 0; !bFound && j < rtr.Joins.Count; j++)
								{
									JoinCondition join = rtr.Joins[j];
									TableField jfield  = isOne2Many ? join.ParentField : join.ChildField;
									if (jfield != null && field.Name == jfield.Name)
									{
										bFound = true;
										// j is where this field's join sits and cnt is the field's
										// rank among the key fields; any difference means
										// reordering is needed.
										if (j != cnt) // testing position in join condition collection
											isOK = false;
									}
								}
								cnt ++;
								
								// cnt passing Joins.Count means the table has more key fields than
								// joins.
								if (!bFound || cnt > rtr.Joins.Count) // no associated join condition found
								{
									isTotallyOK = false;
									break;
								}
							}
						}
						// This also catches fewer key fields than joins.
						if (cnt != rtr.Joins.Count) //number of joins not matching number of fields that form primary key
							isTotallyOK = false;

						if (isTotallyOK && !isOK)
						{
							//setting proper order of join conditions
							ArrayList aux = new ArrayList();
							for (int j = 0; j < rtr.Joins.Count; j++)
								aux.Add(rtr.Joins[j]);
							rtr.Joins.Clear();
							foreach (TableField field in uTable.Fields)
							{
								if (field.PrimaryKey)
								{
									for (int i = 0; i < aux.Count; i++)
									{
										JoinCondition join = (JoinCondition)aux[i];
										TableField jfield  = isOne2Many ? join.ParentField : join.ChildField;
										if (jfield != null && field.Name == jfield.Name)
										{
											rtr.Joins.Add(join);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		
		#region public methods and members

		/// <summary>
		/// Copies scm1 through Save and Load so scm1 itself is not changed, then adds the copy's
		/// objects to this schema under unique names, such as "Customers_1" when "Customers"
		/// exists. Without conn, the copied connections are added; with conn, they are skipped and
		/// copied DbTables are pointed at conn.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Schema MergeSchema(Schema scm1, Connection conn)
		{
			MemoryStream ms = new MemoryStream();
			scm1.Save(ms);
			MemoryStream ms1 = new MemoryStream(ms.ToArray());

			Schema schm1 = Schema.Load(ms1);

			if (conn == null)
			{
				for (int i = 0; i < schm1.Connections.Count; i++)
				{
					Connection cn = schm1.Connections[i];
					cn.Name = GetUniqueName(this.Connections, cn.Name + "_", cn.Name);
					this.Connections.Add(cn);
				}
			}

			for (int i = 0; i < schm1.Tables.Count; i++)
			{
				Table tb = schm1.Tables[i];
				tb.Name = GetUniqueName(this.Tables, tb.Name + "_", tb.Name);
				this.Tables.Add(tb);
				if (conn != null && tb is DbTable)
					((DbTable) tb).Connection = conn;
			}
			for (int i = 0; i < schm1.Relations.Count; i++)
			{
				Relation rt = schm1.Relations[i];
				rt.Name = GetUniqueName(this.Relations, rt.Name + "_", rt.Name);
				this.Relations.Add(rt);
			}
			for (int i = 0; i < schm1.DataSetDefs.Count; i++)
			{
				DataSetDef dr = schm1.DataSetDefs[i];
				dr.Name = GetUniqueName(this.DataSetDefs, dr.Name + "_", dr.Name);
				this.DataSetDefs.Add(dr);
			}


			// The result is a separate copy reloaded from this schema's text; this schema also
			// keeps the added objects.
			ms = new MemoryStream();
			this.Save(ms);
			ms1 = new MemoryStream(ms.ToArray());
			return Schema.Load(ms1);
		}

		/// <summary>
		/// Adds every object to the target in the order connections, tables, relations, data set
		/// definitions, so its collection hooks run, then relinks them to the target before
		/// clearing this schema's collections.
		/// </summary>
		internal void MoveContentsTo(Schema schm)
		{
			for (int i = 0; i < _connections.Count; i++)
				schm.Connections.Add(_connections[i]);
			for (int i = 0; i < _tables.Count; i++)
				schm.Tables.Add(_tables[i]);
			for (int i = 0; i < _relations.Count; i++)
				schm.Relations.Add(_relations[i]);
			for (int i = 0; i < _dataSetDefs.Count; i++)
				schm.DataSetDefs.Add(_dataSetDefs[i]);
			schm.FinishDeserialize();

			_tables.Clear();
			_connections.Clear();
			_relations.Clear();
			_dataSetDefs.Clear();
		}
        #endregion

		#region properties		
		
		/// <summary>
		/// Gets the data set definition collection.
		/// </summary>
		[C1Category("Schema")]
		[C1Description("Schema.DataSetDefs", "Gets the data set definition collection.")]
		public DataSetDefCollection DataSetDefs
		{
			get
			{
				return _dataSetDefs;
			}
		}
		
		/// <summary>
		/// Gets the table collection.
		/// </summary>
		[C1Category("Schema")]
		[C1Description("Schema.Tables", "Gets the table collection.")]
		public TableCollection Tables
		{
			get
			{
				return _tables;
			}
		}

		/// <summary>
		/// Gets the relation collection.
		/// </summary>
		[C1Category("Schema")]
		[C1Description("Schema.Relations", "Gets the relation collection.")]
		public RelationCollection Relations
		{
			get
			{
				return _relations;
			}
		}
		
		/// <summary>
		/// Gets the connection collection.
		/// </summary>
		[C1Category("Schema")]
		[C1Description("Schema.Connections", "Gets the connection collection.")]
		public ConnectionCollection	Connections
		{
			get
			{
				return _connections;
			}
		}

		#endregion

		#region accessibility members
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsExpress
		{
			get
			{
				return _isExpress;
			}
			set
			{
				_isExpress = value;
			}
		}

		/// <summary>
		/// Always null.
		/// </summary>
		internal ReservedValue ReservedValue
		{
			get
			{
				return null;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsModified
		{
			get { return _isModified; }
			set { _isModified = value; }
		}
		#endregion
	}
}
