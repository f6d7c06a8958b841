/*
 * Describes a schema table backed by one database table or, depending on DataMode, by a select
 * command, along with the connection used to reach it. Setting any of the database-facing
 * properties notifies the schema manager that the schema changed, except DataAdapter, which is a
 * plain field. When the table is loaded from XML, the connection is known only by name until
 * AfterDeserialize finds it among the owner schema's connections and resolves it to a Connection
 * object.
 */
namespace C1.Data.SchemaObjects {
	using System;
	using System.Data;
	using System.Xml;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using C1.Data.Tools;
	using C1.Util.Localization;
	using C1.Util.Xml;
	using C1.Data.Design;
	using global::C1.Data;

	public class DbTable: SimpleTable {
		private Connection connection = null;
		private string dbTableName = "";
		/// <summary>
		/// Holds the name read from XML, and only AfterDeserialize reads it. The ConnectionName
		/// getter reports the resolved connection instead of this value.
		/// </summary>
		private string connectionName = "";
		private DataModeEnum dataMode = DataModeEnum.Bound;
		private string selectCommandText = "";
		private CommandTypeEnum selectCommandType = CommandTypeEnum.Text;

		private IDbDataAdapter dataAdapter;

		#region Constructors

		public DbTable(Schema schema, C1DataRow userObjPrototype): base(schema, userObjPrototype) {
		}
		
		public DbTable(Schema schema): base(schema) {
		}

		public DbTable() {
		}

		#endregion

		#region Object model

		/// <summary>
		/// The base call comes first because Table.AfterDeserialize sets OwnerSchema, which the
		/// lookup below needs. A name the schema does not contain leaves connection unchanged,
		/// which means null on a freshly loaded table.
		/// </summary>
		protected internal override void AfterDeserialize(Schema schema) {
			base.AfterDeserialize(schema);

			if (this.OwnerSchema != null && this.OwnerSchema.Connections.IndexOf(connectionName) != -1) {
				this.connection = this.OwnerSchema.Connections[connectionName];
			}
		}

		/// <include file="CodeComments/Table.xml" path="Table/RetrieveFields/*" />
		public void RetrieveFields() {
			// Without a connection there is nothing to query, so the call returns without
			// importing fields.
			if (this.Connection == null) {
				return;
			}

			C1.Data.Design.SchemaImporter.RetrieveFields(this, true);
		}

		/// <include file='CodeComments/DbTable.xml' path='DbTable/Connection/*'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizableDescription("DbTable.Connection", "Gets or sets the Connection object used for the table.")]
		[LocalizableCategory("Data")]
		public Connection Connection {
			get { return connection; }
			set {
				connection = value;
				// Assigning null is accepted; the change is still reported to the schema manager
				// for the owner schema.
				SchemaManager.NotifySchemaChanged(this.Schema);
			}
		}

		/// <include file='CodeComments/DbTable.xml' path='DbTable/Connection2/*'/>
		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ConnectionName {
			// Returns the resolved connection's name, not the value last set. For example, after
			// "Main" is set with no resolved connection, the getter still returns an empty string
			// until AfterDeserialize finds "Main" in the schema.
			get {
				if (connection != null) {
					return connection.Name;
				}
				return "";
			}
			set {
				connectionName = value;
			}
		}

		/// <include file='CodeComments/DbTable.xml' path='DbTable/DbTableName/*'/>
		[XmlAttribute]
		[LocalizableDescription("DbTable.DbTableName", "Gets or sets the name of a database table on which the table is based.")]
		[LocalizableCategory("Data")]
		public string DbTableName {
			get { return dbTableName; }
			set {
				dbTableName = value;
				SchemaManager.NotifySchemaChanged(this.Schema);
			}
		}

		/// <include file='CodeComments/DbTable.xml' path='DbTable/DataMode/*'/>
		[XmlAttribute, DefaultValue(DataModeEnum.Bound)]
		[LocalizableDescription("DbTable.DataMode", "Gets or sets the table data mode.")]
		[LocalizableCategory("Data")]
		public DataModeEnum DataMode {
			get { return dataMode; }
			set {
				dataMode = value;
				SchemaManager.NotifySchemaChanged(this.Schema);
			}
		}

		/// <include file='CodeComments/DbTable.xml' path='DbTable/SelectCommandText/*'/>
		[XmlAttribute, DefaultValue("")]
		[LocalizableDescription("DbTable.SelectCommandText", "Gets or sets the command text for fetching data used in DataMode = SqlBased.")]
		[LocalizableCategory("Data")]
		public string SelectCommandText {
			get { return selectCommandText; }
			set {
				selectCommandText = value;
				SchemaManager.NotifySchemaChanged(this.Schema);
			}
		}

		/// <include file='CodeComments/DbTable.xml' path='DbTable/SelectCommandType/*'/>
		[XmlAttribute, DefaultValue(CommandTypeEnum.Text)]
		[LocalizableDescription("DbTable.SelectCommandType", "How to interpret SelectCommandText in DataMode = SqlBased.")]
		[LocalizableCategory("Data")]
		public CommandTypeEnum SelectCommandType {
			get { return selectCommandType; }
			set {
				selectCommandType = value;
				SchemaManager.NotifySchemaChanged(this.Schema);
			}
		}

		/// <include file='CodeComments/DbTable.xml' path='DbTable/DataAdapter/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDbDataAdapter DataAdapter {
			get { return dataAdapter; }
			set { dataAdapter = value; }
		}

		#endregion
	}
}
