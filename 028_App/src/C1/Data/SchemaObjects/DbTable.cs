/*
 * Describes a table backed by one database table, or by a select command, reached through a named
 * Connection. Most setters mark the owning schema dirty through SchemaManager so that edits are
 * noticed. The connection object itself is not stored in XML, only its name. AfterDeserialize
 * resolves that name against the schema's Connections after the base has set OwnerSchema. The data
 * adapter is kept only at run time.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Data;
using C1.Data.Design;
using C1.Data.Designer;
using System.Data;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects {
  public class DbTable : SimpleTable {

    /// <summary>
    /// Holds the name read from XML until AfterDeserialize looks it up. It is not updated when
    /// Connection changes.
    /// </summary>
    private string connectionName = "";
    private Connection connection;
    private string dbTableName = "";
    private DataModeEnum dataMode;
		private CommandTypeEnum selectCommandType;
    private string selectCommandText = "";
		/// <summary>
		/// Excluded from both binary and XML serialization, so it is null after loading until
		/// assigned again.
		/// </summary>
		[NonSerialized]private System.Data.IDbDataAdapter dataAdapter;


    public DbTable( Schema schema, C1DataRow userObjPrototype ) : base( schema, userObjPrototype ) {
    }

    public DbTable( Schema schema ) : base( schema ) {
    }

    public DbTable() {
    }

    protected internal override void AfterDeserialize( Schema schema ) {
      base.AfterDeserialize( schema );
      // An unknown or empty name leaves connection untouched instead of throwing.
      if ( OwnerSchema != null && OwnerSchema.Connections.IndexOf( connectionName ) != -1 )
        this.connection = OwnerSchema.Connections[ connectionName ];
    }
	
	public void RetrieveFields()
	{
		// Without a connection there is nothing to read the field list from, so the call does
		// nothing.
		if ( this.Connection == null ) return;
		C1.Data.Design.SchemaImporter.RetrieveFields( this, true);
	}

	/// <summary>
	/// Gets or sets the Connection object used for the table.
	/// </summary>
    [Editor(typeof(C1.Data.Designer.ConnectionEditor), typeof(UITypeEditor)), LocalizedDescription("DbTable.Connection", "Gets or sets the Connection object used for the table."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [LocalizedCategory("Data")]
	public Connection Connection {
	  get { return this.connection; }
	  set { this.connection = value; SchemaManager.NotifyDirty( this.Schema );}
	}


	/// <summary>
	/// name of a connection
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), XmlAttribute]
	public string ConnectionName {
	  // Reports the name of the current Connection object, or an empty string when there is none.
	  // What gets written to XML therefore always reflects Connection rather than the stored
	  // connectionName.
	  get {
           if (( this.connection != null ) )
            return this.connection.Name;
	      return "";
	    }
          set { this.connectionName = value; }
	}


	[LocalizedDescription("DbTable.DbTableName", "Gets or sets the name of a database table on which the table is based."), Editor(typeof(C1.Data.Designer.DBTableNameEditor), typeof(UITypeEditor)), XmlAttribute]
    [LocalizedCategory("Data")]
	public string DbTableName {
	  get { return this.dbTableName; }
	  set { this.dbTableName = value; SchemaManager.NotifyDirty( this.Schema );}
	}

	/// <summary>
	/// Gets or sets the table data mode.
	/// </summary>
    [XmlAttribute, DefaultValue(DataModeEnum.Bound)]
	[LocalizedDescription("DbTable.DataMode", "Gets or sets the table data mode.")]
    [LocalizedCategory("Data")]
	public DataModeEnum DataMode {
	  get { return this.dataMode; }
	  set { this.dataMode = value; SchemaManager.NotifyDirty( this.Schema );}
	}

	/// <summary>
	/// Gets or sets the select command text.
	/// </summary>
	[Editor(typeof(C1.Data.Design.SelectSqlEditor), typeof(UITypeEditor)), LocalizedDescription("DbTable.SelectCommandText", "Gets or sets the command text for fetching data used in DataMode = SqlBased."), XmlAttribute, DefaultValue("")]
    [LocalizedCategory("Data")]
	public string SelectCommandText {
	  get { return this.selectCommandText; }
	  set { this.selectCommandText = value; SchemaManager.NotifyDirty( this.Schema );}
	}

		[XmlAttribute, DefaultValue(CommandTypeEnum.Text)]
		[LocalizedCategory("Data")]
		[LocalizedDescription("DbTable.SelectCommandType", "How to interpret SelectCommandText in DataMode = SqlBased.")]
		public CommandTypeEnum SelectCommandType {
			get { return this.selectCommandType; }
			set { this.selectCommandType = value; SchemaManager.NotifyDirty( this.Schema );}
		}

		[EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), XmlIgnore]
    public System.Data.IDbDataAdapter DataAdapter {
      get { return this.dataAdapter; }
      set { this.dataAdapter = value; }
    }
  }
}
