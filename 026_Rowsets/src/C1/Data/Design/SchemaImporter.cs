/*
 * Reads table, column, key and foreign-key metadata from a database into a private DataSet, then
 * turns the tables a caller picks into schema tables, fields and relations. A SchemaImporter is
 * built for one connection type. Open creates a provider connection and dispatches to a
 * provider-specific routine. That routine fills _dataSet with one DataTable per database object,
 * stores column details in ExtendedProperties, and records foreign keys in _relationConstraints.
 * The caller then fills SelectedTables and calls Import, which builds DbTable objects through
 * ImportTableStructure and, when asked, SimpleRelation objects from the recorded keys. Static
 * helpers copy field properties between DbTableField, DataColumn and schema-table rows, and fetch
 * a command's schema table, including stored-procedure parameters.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;
using C1.Data.SchemaObjects;
using C1.Data;

namespace C1.Data.Design {
	/// <summary>
	/// A component for importing database-related schema information to an internal XML data store
	/// </summary>
	[ComVisible(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]     
	public class SchemaImporter {
		/// <summary>
		/// Held only for the ConnectionString property. The Open overloads take their connection
		/// string as an argument and do not read this field.
		/// </summary>
		private string _connectionStr = null;
		/// <summary>
		/// Open(ref string, int) appends it as User ID when the string lacks one. PerformOleDbOpen
		/// compares it with schema names to decide whether only the user's own schema is imported.
		/// </summary>
		private string _userID = null;
		/// <summary>
		/// Appended as Password by Open(ref string, int) when the connection string has none. The
		/// caller's copy of the string receives asterisks in its place.
		/// </summary>
		private string _password = null;
		/// <summary>
		/// Rebuilt from _dataSet each time Tables is read, so callers hold the same instance and
		/// see its contents refreshed on every read.
		/// </summary>
		private StringCollection _availableTables = null;
		/// <summary>
		/// Filled by callers between Open and Import. Each entry must be the name of a DataTable in
		/// _dataSet, because Import reads that table's ExtendedProperties directly.
		/// </summary>
		private StringCollection _selectedTables = null;
		/// <summary>
		/// Working store of the import. Each DataTable stands for a database table, view or
		/// synonym, and per-column metadata lives in each DataColumn's ExtendedProperties under
		/// keys such as MaxLength, Precision, Nullable, NativeDbType, RowIdentity and ReadOnly.
		/// </summary>
		private DataSet _dataSet;
		/// <summary>
		/// Given to every DbTable that Import creates. For Custom connections, CreateConnection
		/// clones it so that its provider details carry over.
		/// </summary>
		private SchemaObjects.Connection _connection = null;
		/// <summary>
		/// Target of Import: new tables and relations are created against this schema, and
		/// FormatTablePositions reads its Relations.
		/// </summary>
		private SchemaObjects.Schema _schemaObject;
		/// <summary>
		/// Maps a key to its RelationInfo. The OleDb path keys by foreign-key name, or "Parent -
		/// Child" when the key has no name. The sysobjects SQL Server path keys by constraint name.
		/// The INFORMATION_SCHEMA SQL Server, CE and Oracle paths key by loop index. The
		/// InternalDataSet setter keys by DataRelation name.
		/// </summary>
		private Hashtable _relationConstraints = new Hashtable();
		/// <summary>
		/// Reused list behind ImportedTablesInfo. It is cleared and refilled on every read.
		/// </summary>
		private ArrayList _importedTablesInfo = new ArrayList();
		
		/// <summary>
		/// Table types the user can tick. IsInfoSelected consults them while Open filters objects,
		/// and PerformSqlServerOpen reads entry 1 to choose the permission-based routine.
		/// </summary>
		private TableTypeCollection _availableTableTypes = new TableTypeCollection();
		/// <summary>
		/// DbTables created by the most recent Import, in SelectedTables order.
		/// FormatTablePositions walks this list to find its starting table.
		/// </summary>
		private ArrayList _importedTables = new ArrayList();
		/// <summary>
		/// Fixed at construction. It picks both the connection class in CreateConnection and the
		/// Perform...Open routine used by Open.
		/// </summary>
		private SchemaObjects.ConnectionTypeEnum _connectionTypeEnum;
		
		/// <summary>
		/// Provider-neutral record of one foreign key. The two column lists are kept pairwise by
		/// index, so parentColumnNames[i] joins childColumnNames[i]. Only the sysobjects SQL Server
		/// path sets constraintId, and it uses the value to match sysreferences rows.
		/// </summary>
		internal class RelationInfo {
			internal object constraintId;
			internal string relationName = "";
			internal string parentTableName = "";
			internal string childTableName = "";
			internal StringCollection parentColumnNames = new StringCollection();
			internal StringCollection childColumnNames = new StringCollection();

			internal RelationInfo(string relationName) {
				this.relationName = relationName;
			}
		}

		/// <summary>
		/// Pairs the DataTable name, which is the key for SelectedTables, with the text a list
		/// shows. ToString returns the display text, so list controls display it without extra
		/// formatting.
		/// </summary>
		internal class ImportedTableInfo {
			internal string tableName = "";
			internal string displayName = "";

			internal ImportedTableInfo (string displayName, string tableName) {
				this.tableName = tableName;
				this.displayName = displayName;
			}

			public override string ToString() {
				return displayName;
			}
		}

		/// <summary>
		/// One selectable table type. TableType is compared with provider type strings, Label is
		/// the text of the matching checked-list row, and IsChecked decides whether objects of that
		/// type are imported.
		/// </summary>
		internal class TableTypeEntry {
			private bool include = false;
			private string type = "";
			private string checkBoxText = "";

			internal TableTypeEntry (string type, string checkBoxText, bool include) {
				this.include = include;
				this.type = type;
				this.checkBoxText = checkBoxText;
			}

			internal bool IsChecked
			{
				get { return include;}
				set { include = value; }
			}

			internal string TableType
			{
				get { return type;}
				set { type = value; }
			}

			internal string Label
			{
				get { return checkBoxText;}
				set { checkBoxText = value; }
			}
		}

		/// <summary>
		/// A collection of table type entries
		/// </summary>
        internal class TableTypeCollection : CollectionBase {
			/// <summary>
			/// Entries keep insertion order. Their positions must match the rows FillCheckedListBox
			/// adds for the same connection type, because the sync methods map by index.
			/// </summary>
			internal void AddTableType(TableTypeEntry value)
			{
				// Add method of CollectionBase
				List.Add(value); 
			}

			/// <summary>
			/// Linear, case-sensitive search that returns the first entry with this type string, or
			/// -1. For SQL Server, both the owned and the accessed entries use "TABLE", so this
			/// always finds index 0 and IsInfoSelected sees the owned entry's check state.
			/// </summary>
			internal int IndexOfTableType(string type)
			{
				for (int i = 0; i < Count; i++) 
				{
					TableTypeEntry r1 = (TableTypeEntry)List[i];
					if (r1.TableType == type)
						return i;
				}
				return -1;
			}
		
			/// <summary>
			/// Rebuilds the entries for a connection type, with only the plain-table entry checked.
			/// Custom gets no entries, so IsInfoSelected then rejects every type except LINK. The
			/// count and order here must mirror FillCheckedListBox.
			/// </summary>
			internal void LoadTableTypes(SchemaObjects.ConnectionTypeEnum connectionType)
			{
				Clear();
				if (connectionType == SchemaObjects.ConnectionTypeEnum.SqlServer) 
				{
					AddTableType(new TableTypeEntry("TABLE", CommonConst.strTablesOwnedByUser, true));
					AddTableType(new TableTypeEntry("TABLE", CommonConst.strTablesAccessedByUser, false));
					AddTableType(new TableTypeEntry("VIEW", CommonConst.strViews, false));
				}
				else if (connectionType == SchemaObjects.ConnectionTypeEnum.SqlServerCe)
				{					
					AddTableType(new TableTypeEntry("TABLE", CommonConst.strTables, true));
				}
				else if (connectionType == SchemaObjects.ConnectionTypeEnum.OleDb) 
				{
					AddTableType(new TableTypeEntry("TABLE", CommonConst.strTables, true));
					AddTableType(new TableTypeEntry("VIEW", CommonConst.strViews, false));
					AddTableType(new TableTypeEntry("ALIAS", CommonConst.strAliases, false));
				}
				else if (connectionType == SchemaObjects.ConnectionTypeEnum.MSOracle || connectionType == SchemaObjects.ConnectionTypeEnum.Oracle) 
				{
					AddTableType(new TableTypeEntry("TABLE", CommonConst.strTables, true));
					AddTableType(new TableTypeEntry("VIEW", CommonConst.strViews, false));
					AddTableType(new TableTypeEntry("SYNONYM", CommonConst.strSynonyms, false));
				}
			}

			/// <summary>
			/// Copies check marks from the list box by position. When the counts differ, the box
			/// was filled for another connection type, and nothing changes instead of states being
			/// assigned to the wrong entries.
			/// </summary>
			internal void SyncCheckedState(CheckedListBox checkedListBox)
			{
				if (checkedListBox.Items.Count != Count)
					return;
				for (int i = 0; i < Count; i++) 
				{
					this[i].IsChecked = checkedListBox.CheckedIndices.IndexOf(i) > -1;
				}
			}

			/// <summary>
			/// Clears every entry, then checks each stored index, so the result equals the saved
			/// selection exactly. An index outside 0..Count-1 throws from the indexer; a duplicate
			/// index is harmless.
			/// </summary>
			internal void SetCheckedIndices(ArrayList checkedIndices)
			{
				for (int i = 0; i < Count; i++) 
				{
					this[i].IsChecked = false;
				}
				for (int i = 0; i < checkedIndices.Count; i++) 
				{
					this[(int)(checkedIndices[i])].IsChecked = true;					
				}			
			}

			/// <summary>
			/// Return a collection of selected indices
			/// </summary>
			/// <param name="checkedListBox"></param>
			/// <returns></returns>
			internal static ArrayList GetCheckedIndices(CheckedListBox checkedListBox)
			{
				// Copies CheckedIndices into a detached list of boxed ints. The selection then
				// outlives the control and can be replayed later with SetCheckedIndices.
				ArrayList checkedIndices = new ArrayList();
				for (int i = 0; i < checkedListBox.CheckedIndices.Count; i++) 
				{
					checkedIndices.Add(checkedListBox.CheckedIndices[i]);
				}
				return checkedIndices;
			}

			/// <summary>
			/// Static twin of LoadTableTypes that fills a UI list with the same labels, order and
			/// initial checks. The two methods must change together, or the positional sync methods
			/// will map checks to the wrong types.
			/// </summary>
			internal static void FillCheckedListBox(CheckedListBox cklb, SchemaObjects.ConnectionTypeEnum connectionType)
			{
				cklb.Items.Clear();
				if (connectionType == SchemaObjects.ConnectionTypeEnum.SqlServer) 
				{				
					cklb.Items.Add(CommonConst.strTablesOwnedByUser, true);
					cklb.Items.Add(CommonConst.strTablesAccessedByUser, false);
					cklb.Items.Add(CommonConst.strViews, false);
				}
				else if (connectionType == SchemaObjects.ConnectionTypeEnum.SqlServerCe)
				{					
					cklb.Items.Add(CommonConst.strTables, true);
				}
				else if (connectionType == SchemaObjects.ConnectionTypeEnum.OleDb) 
				{
					cklb.Items.Add(CommonConst.strTables, true);
					cklb.Items.Add(CommonConst.strViews, false);
					cklb.Items.Add(CommonConst.strAliases, false);
				}
				else if (connectionType == SchemaObjects.ConnectionTypeEnum.MSOracle || connectionType == SchemaObjects.ConnectionTypeEnum.Oracle) 
				{
					cklb.Items.Add(CommonConst.strTables, true);
					cklb.Items.Add(CommonConst.strViews, false);
					cklb.Items.Add(CommonConst.strSynonyms, false);
				}
			}

			/// <summary>
			/// Fixes the indexer's compiled name as Item. The int form casts the stored entry and
			/// throws for an index out of range.
			/// </summary>
			[System.Runtime.CompilerServices.IndexerName("Item")]
			internal TableTypeEntry this[int index] {
				get { return (TableTypeEntry)List[index];  }
			}
			/// <summary>
			/// Returns the first entry of the given type, or null for an unknown type, without
			/// throwing. For SQL Server, "TABLE" returns the owned-tables entry, never the accessed
			/// one.
			/// </summary>
			internal TableTypeEntry this[string type] {
				get {  
					int i = IndexOfTableType(type);
					if (i > -1) 
						return (TableTypeEntry)List[i];
					return null;
				}
			}
		}

		/// <summary>
		/// Creates and initializes a new instance of the SchemaImporter class
		/// </summary>
		/// <param name="schema">The C1.Data.SchemaObjects.Schema object to import to</param>
		/// <param name="connectionType">The type of the database connection</param>
		public SchemaImporter(SchemaObjects.Schema schema, SchemaObjects.ConnectionTypeEnum connectionType){
			// Table types are loaded at once, so IsInfoSelected and the SQL Server routine choice
			// already work before any UI sync. The DataSet is created empty with its locale set
			// before Open adds tables, and each table added later takes that locale.
			_connectionTypeEnum = connectionType;
			_schemaObject = schema;
			_availableTables = new StringCollection();
			_selectedTables = new StringCollection();
			_dataSet = new DataSet("internalUseOnly");
			_dataSet.Locale = CultureInfo.CurrentCulture;
			_availableTableTypes.LoadTableTypes(connectionType);
		}
	
		// connection string to database which we need to Open
		public string ConnectionString {			
			get {return _connectionStr; }
			set {_connectionStr = value; }
		}
		// user id
		public string UserId {
			get {return _userID; }
			set {_userID = value; }
		}	
		// dataset for internal use only
		public DataSet InternalDataSet {
			get {return _dataSet; }
			// Replacing the store rebuilds _relationConstraints from the new DataSet's
			// DataRelations, and any keys found by an earlier Open are discarded. A relation is
			// kept only when both tables exist and both column arrays have the same nonzero
			// length.
			set {
				_dataSet = value;
				_relationConstraints.Clear();
				for (int j = 0; j < _dataSet.Relations.Count; j++ ) {
					DataRelation dataRelation = _dataSet.Relations[j];
					if (dataRelation.ParentTable != null &&
						dataRelation.ChildTable != null &&
						dataRelation.ParentColumns.Length > 0 &&
						dataRelation.ChildColumns.Length == dataRelation.ParentColumns.Length ) {
						// Relation names are unique within a DataSet, so Add cannot hit a
						// duplicate key in the freshly cleared table.
						RelationInfo etTemp = new RelationInfo(dataRelation.RelationName );
						etTemp.parentTableName = dataRelation.ParentTable.TableName;
						etTemp.childTableName = dataRelation.ChildTable.TableName;
						// Column pairs in which either side is null are skipped. If none remain,
						// the relation is not recorded at all.
						for (int k=0;k<dataRelation.ParentColumns.Length;k++) 
						{
							if (dataRelation.ParentColumns[k] != null && dataRelation.ChildColumns[k] != null)
							{
								etTemp.parentColumnNames.Add(dataRelation.ParentColumns[k].ColumnName );
								etTemp.childColumnNames.Add(dataRelation.ChildColumns[k].ColumnName);
							}
						}
						// ignore empty relation
						if (etTemp.parentColumnNames.Count > 0)
							_relationConstraints.Add(dataRelation.RelationName, etTemp);
					}
				}
				
			}
		}		
		// password
		public string Password {
			get {return _password; }
			set {_password = value; }
		}


		/// <summary>
		/// Create a new C1.Data.SchemaObjects.Connection object from the specified connection string
		/// </summary>
		/// <param name="connStrText">Connection string</param>
		/// <returns>C1.Data.SchemaObjects.Connection object</returns>
		public SchemaObjects.Connection CreateConnection(string connStrText)
		{
			// Picks the connection class for the importer's type, with OleDb as the fallback for
			// any other value, then assigns the string and applies default SQL settings. The
			// returned connection is not opened.
			SchemaObjects.Connection conn;
			switch (_connectionTypeEnum) 
			{
				case SchemaObjects.ConnectionTypeEnum.SqlServer:
					conn = new SchemaObjects.C1SqlServerConnection();
					break;
				case SchemaObjects.ConnectionTypeEnum.SqlServerCe:
					conn = new SchemaObjects.C1SqlServerCeConnection();
					break;
				case SchemaObjects.ConnectionTypeEnum.Oracle:
					conn = new SchemaObjects.C1OracleConnection();
					break;
				case SchemaObjects.ConnectionTypeEnum.MSOracle:
					conn = new SchemaObjects.C1MSOracleConnection();
					break;
				case SchemaObjects.ConnectionTypeEnum.Custom:
					// The string alone does not name a custom provider: the connection handed to the
					// importer is copied with its provider info.
					conn = _connection != null ? (SchemaObjects.Connection)_connection.Clone() : new SchemaObjects.C1CustomConnection();
					break;
				default:
					conn = new SchemaObjects.C1OleDbConnection();
					break;
			}
			conn.ConnectionString = connStrText;
			conn.SetDefaultSqlSettings();
			return conn;
		}


		/// <summary>
		/// Open the connection to the specified database.
		/// </summary>
		/// <param name="connStrText">Database connection string</param>
		public void Open(string connStrText)
		{
			// Full import: with no table filter, every object of the checked types is read, along
			// with its columns, primary keys and foreign keys.
			Open(connStrText, false, null);
		}

		/// <summary>
		/// Open the connection to the specified database.
		/// </summary>
		/// <param name="connStrText">Database connection string</param>
		/// <param name="tableNamesOnly">Whether to retreive table names only</param>
		/// <param name="onlyTheseTables">Specify which tables to retreive</param>
		public void Open(string connStrText, bool tableNamesOnly, ArrayList onlyTheseTables)
		{	
			// Opens a private connection for this call. The finally block closes and disposes it
			// even when a provider routine throws. For Custom connections nothing is read, so
			// _dataSet is unchanged.
			SchemaObjects.Connection connection = CreateConnection(connStrText);
			connection.Open();
			try 
			{
				switch(_connectionTypeEnum) 
				{
					case SchemaObjects.ConnectionTypeEnum.SqlServer:
						PerformSqlServerOpen(connection, tableNamesOnly, onlyTheseTables);
						break;
					case SchemaObjects.ConnectionTypeEnum.SqlServerCe:
						PerformSqlServerCeOpen(connection, tableNamesOnly, onlyTheseTables);
						break;
					case SchemaObjects.ConnectionTypeEnum.Oracle:
					case SchemaObjects.ConnectionTypeEnum.MSOracle:
						PerformOracleOpen(connection, tableNamesOnly, onlyTheseTables);
						break;
					case SchemaObjects.ConnectionTypeEnum.Custom:
						break;
					default:
						PerformOleDbOpen(connection, tableNamesOnly, onlyTheseTables);
						break;
				}	
			}
			finally
			{
				// On success the provider routines close and dispose the inner DbConnection
				// themselves; this block also covers the path where they throw.
				connection.Close();
				((IDisposable)connection).Dispose();
			}
		}

		/// <summary>
		/// Builds two strings: the one opened holds the real password, while the caller's connStr
		/// gets the same additions with the password masked, so it can be displayed. Each key is
		/// added only when absent, checked against an upper-cased copy taken before any append.
		/// Example: "Data Source=x", user "sa", password "pw" and timeout 15 open "Data
		/// Source=x;User ID=sa;Password=pw;Connection Timeout=15", and connStr becomes "Data
		/// Source=x;User ID=sa;Password=**;Connection Timeout=15".
		/// </summary>
		public void Open(ref string connStr, int connTimeout)
		{
			string connUpper = connStr.ToUpper(CultureInfo.InvariantCulture);
			string connStrActuallyUsed = connStr;
			if (_userID != null && _userID.Length != 0 && connUpper.IndexOf("USER ID=") == -1) 
			{
				connStrActuallyUsed += ";User ID=" + _userID;
				connStr += ";User ID=" + _userID;
			}
			if (connUpper.IndexOf("PASSWORD=") == -1 && _password != null && _password.Length != 0) 
			{
				connStrActuallyUsed += ";Password=" + _password; 
				connStr += ";Password=";
				for (int i=0; i<_password.Length; i++)
					connStr += "*";
			}
			// A negative timeout leaves the provider default in place. Zero and positive values
			// are written in invariant-culture digits.
			if (connUpper.IndexOf("CONNECTION TIMEOUT=") == -1 &&
				connTimeout >= 0)
			{
				connStrActuallyUsed += ";Connection Timeout=" + connTimeout.ToString(CultureInfo.InvariantCulture);
				connStr += ";Connection Timeout=" + connTimeout.ToString(CultureInfo.InvariantCulture);
			}
			Open(connStrActuallyUsed);
		}

		// available tables
		public StringCollection Tables {
			// Built from the DataTables themselves, so the list includes every table Open added,
			// even unselected ones.
			get { 
				_availableTables.Clear();
				for (int i = 0; i < _dataSet.Tables.Count; i++ )
					_availableTables.Add(_dataSet.Tables[i].TableName);
				return _availableTables;}
		}

		// selected tables
		public StringCollection SelectedTables {
			// Returns the live collection. Callers add DataTable names here before calling Import.
			get { return _selectedTables; }
		}

		/// <summary>
		/// Get the collection of imported tables.
		/// </summary>
		public ArrayList ImportedTablesInfo {
			// The display name is PublishedName when an open routine set one, as in "sales.Orders"
			// or "Orders (sales)"; otherwise it is the DataTable name. tableName is always the
			// DataTable name, which Import expects in SelectedTables.
			get { 
				_importedTablesInfo.Clear();
				for (int i = 0; i < _dataSet.Tables.Count; i++) 
				{
					DataTable t = _dataSet.Tables[i];
					string displayName = t.TableName;
					if (t.ExtendedProperties.Contains("PublishedName"))
						displayName = (string)t.ExtendedProperties["PublishedName"];
					_importedTablesInfo.Add(new ImportedTableInfo(displayName, _dataSet.Tables[i].TableName));
				}
				return _importedTablesInfo;
			}
		}

		/// <summary>
		/// Decides whether an object type is imported. System tables and views and Access-internal
		/// tables are rejected. Known types follow their check state, LINK is accepted, and any
		/// other unknown type is rejected. Matching is exact and case-sensitive, so callers turn
		/// "BASE TABLE" into "TABLE" first.
		/// </summary>
		private bool IsInfoSelected(string tableType) {
			if (tableType == "SYSTEM TABLE" || tableType == "SYSTEM VIEW" || tableType == "ACCESS TABLE")
				return false;			
			int index = _availableTableTypes.IndexOfTableType(tableType);
			if (index == -1) 
			{	// Alias or Link
				if (tableType == "LINK")
					return true;
				return false;
			}
			return _availableTableTypes[index].IsChecked;
		}

		/// <summary>
		/// Set by callers before Import. Each imported DbTable gets this object, and
		/// CreateConnection clones it for Custom connections.
		/// </summary>
		public C1.Data.SchemaObjects.Connection Connection {
			get { return _connection; } 
			set { _connection = value; }
		}

		/// <summary>
		/// Formats the table positions in a specific manner.
		/// </summary>
		/// <param name="x">X position of the first table</param>
		/// <param name="y">Y position of the first table</param>
		public void FormatTablePositions(int x, int y) {
			// Walks the imported tables breadth-first over _schemaObject.Relations. Each pass
			// collects the tables linked to the previous layer, in either direction, that have not
			// been handled yet. startX grows by dx per layer and startY by dy per table found, and
			// the walk ends after a pass that finds nothing new.
			ArrayList handledTables = new ArrayList();
			ArrayList parentTables = new ArrayList();
			int dx = 190;
			int dy = 150;			

			for (int i = 0; i < _importedTables.Count; i++) {
				DbTable t = (DbTable)(_importedTables[i]);
				bool hasAncestor = false;

				for (int j = 0; j < _schemaObject.Relations.Count; j++) {
					if (_schemaObject.Relations[j].Child == t) {
						hasAncestor = true;
						break;
					}
				}

				if (!hasAncestor) {
					// Table has no parent relation
					parentTables.Add(t);
					handledTables.Add(t);
					// The break stops at the first root, so exactly one table seeds the walk. If
					// every imported table is some relation's child, parentTables stays empty and
					// the first pass finds nothing.
					break;
				}
			}

			int startX = x;
			int startY;

			ArrayList childTables;
			bool correctTest;

			SchemaObjects.Table childTable;
			SchemaObjects.Table parentTable;
			SchemaObjects.Table tbNew;			
			
			do {
				startX += dx;
				startY = y;
				correctTest = true;
				childTables = new ArrayList();

				// Each scan adds at most one table and then restarts from the first relation, so a
				// layer of n tables takes n+1 scans over Relations.
				while (correctTest) {
					correctTest = false;
					for (int i = 0; i < _schemaObject.Relations.Count; i++) {
						childTable = _schemaObject.Relations[i].Child;
						parentTable = _schemaObject.Relations[i].Parent;
						tbNew = null;
						if (parentTables.IndexOf(parentTable) > -1 && handledTables.IndexOf(childTable) == -1 && childTables.IndexOf(childTable) == -1)
							tbNew = childTable;
						if (parentTables.IndexOf(childTable) > -1 && handledTables.IndexOf(parentTable) == -1 && childTables.IndexOf(parentTable) == -1)
							tbNew = parentTable;
						if (tbNew != null) {
							childTables.Add(tbNew);
							startY += dy;
							correctTest = true;
							break;					
						}
					}
				}

				// The layer just found becomes the next frontier and is marked handled, so later
				// passes cannot revisit it. Because the table set is finite, the walk ends.
				parentTables.Clear();
				for (int i = 0; i < childTables.Count; i++) {
					parentTables.Add(childTables[i]);
					handledTables.Add(childTables[i]);
				}
			}
			while (childTables.Count != 0);

		}
		internal Hashtable ImportedRelations {
			get {return _relationConstraints; }
		}

		internal TableTypeCollection AvailableTableTypes {
			get { return _availableTableTypes; }
		}
		
		/// <summary>
		/// Import the selected tables to the schema object. Call this method after calling Open()
		/// </summary>
		/// <param name="createRelationships">true = create relationship objects. false = don't create</param>
		public void Import(bool createRelationships) {
			// Call after Open. Earlier entries of _importedTables are discarded. Every
			// SelectedTables entry is turned into a DbTable whose fields come from the matching
			// DataTable's columns.
			_importedTables.Clear();
			int count;
			C1.Data.SchemaObjects.DbTable table;
			// create table objects
			for (count = 0; count < _selectedTables.Count; count++) {
				// Name is made unique among the schema's tables by GetUniqueName, which receives
				// the table name and that name plus an underscore. DbTableName first holds the
				// DataTable name and is replaced below when the open routine stored a qualified
				// database name.
				table = new C1.Data.SchemaObjects.DbTable(_schemaObject, (C1DataRow)null);
				table.Name = SchemaObjects.Schema.GetUniqueName(_schemaObject.Tables, _selectedTables[count]+ "_", _selectedTables[count], null);
				table.DbTableName = _selectedTables[count];
				table.Connection = _connection;
				// Table-level ReadOnly and DbTableName extended properties are applied when
				// present. DbTableName carries owner- or schema-qualified names, such as
				// "sales.Orders", set by the open routines.
				if (_dataSet.Tables[_selectedTables[count]].ExtendedProperties.Contains("ReadOnly")) 
					table.ReadOnly = (bool)_dataSet.Tables[_selectedTables[count]].ExtendedProperties["ReadOnly"];
				if (_dataSet.Tables[_selectedTables[count]].ExtendedProperties.Contains("DbTableName")) 
					table.DbTableName = (string)_dataSet.Tables[_selectedTables[count]].ExtendedProperties["DbTableName"];
				// Fields are filled before the table is listed, so relation building below can
				// look up fields by column name.
				ImportTableStructure(table, _selectedTables[count]);				
				_importedTables.Add(table);
			}		
			// create relations
			if (createRelationships) {
				// Only relations whose parent and child both match imported tables are created.
				// Names are compared ignoring case after GetTableName drops everything up to the
				// first dot, so an imported "dbo.Orders" matches a recorded "Orders".
				foreach (RelationInfo eTemp in _relationConstraints.Values) {
					// ignore relations that link to 'out of range' tables
					bool foundParent = false;
					bool foundChild = false;
					foreach (DbTable tTemp in _importedTables) 
					{						
						string tableName = (string)GetTableName(tTemp.DbTableName);
						if (String.Compare(tableName, eTemp.parentTableName, true, CultureInfo.InvariantCulture) == 0) 
							foundParent = true;
						if (String.Compare(tableName, eTemp.childTableName, true, CultureInfo.InvariantCulture) == 0)
							foundChild = true;
						if (foundParent && foundChild) break;
					}
					if (foundParent && foundChild) {
						SimpleRelation relation = new SimpleRelation(_schemaObject);
						// Parent and child are then looked up among all non-composite schema
						// tables, not just the ones imported now. When several tables share a bare
						// name, the last one in Tables order wins.
						for (int i = 0; i < _schemaObject.Tables.Count; i++) {
							if (!(_schemaObject.Tables[i] is CompositeTable)) {
								DbTable dbTable = (DbTable) _schemaObject.Tables[i];
								if (String.Compare((string)GetTableName(dbTable.DbTableName), eTemp.parentTableName, true, CultureInfo.InvariantCulture) == 0)
									relation.Parent = dbTable;
								if (String.Compare((string)GetTableName(dbTable.DbTableName), eTemp.childTableName, true, CultureInfo.InvariantCulture) == 0)
									relation.Child = dbTable;
							}
						}

						// The name is "Parent - Child" when both ends are found, for example
						// "Customers - Orders", or the single name found. It is then made unique
						// among the schema's relations.
						String relationName = "";
						if (relation.Parent != null) relationName = relation.Parent.Name;
						if (relation.Child != null)
							if (relationName.Length != 0) relationName += " - " + relation.Child.Name;
						else
							relationName = relation.Child.Name;
						relation.Name = SchemaObjects.Schema.GetUniqueName(_schemaObject.Relations, relationName + "_", relationName);

						
						// Column pairs are taken in order, up to the shorter list. Each
						// JoinCondition is created on relation.Joins and given the parent and
						// child fields named by the recorded column names.
						for (int j = 0; j < eTemp.parentColumnNames.Count && j < eTemp.childColumnNames.Count; j++) {
							JoinCondition joinCondition = new JoinCondition(relation.Joins);
							String parentColumn = eTemp.parentColumnNames[j];
							String childColumn = eTemp.childColumnNames[j];
							joinCondition.ParentField = relation.Parent.Fields[parentColumn];
							joinCondition.ChildField = relation.Child.Fields[childColumn];				
							
						}
					}

				}			
			}
		}
		
		/// <summary>
		/// Keeps the text after the first dot: "dbo.Orders" gives "Orders" and "a.b.c" gives "b.c".
		/// A name without a dot is returned unchanged.
		/// </summary>
		private string GetTableName(string tableName) {
			int index = tableName.IndexOf('.');
			if (index < 0)
				return tableName;
			else
				return tableName.Substring(index + 1);
		}

		/// <summary>
		/// import a table to the Schema storage (XML for example).
		/// </summary>
		/// <param name="e">DbTable object</param>
		/// <param name="tblName">schema table name</param>
		public void ImportTableStructure(C1.Data.SchemaObjects.DbTable e,string tblName) {
			// Finds the first DataTable whose name or DbTableName property equals tblName,
			// ignoring case. It adds a DbTableField for each column not already present by
			// DbFieldName, then stops. Repeated calls therefore add only new columns, and an
			// unknown name adds nothing.
			for (int j = 0; j < _dataSet.Tables.Count; j++) {
				DataTable table = _dataSet.Tables[j];
				bool foundTable = String.Compare(table.TableName, tblName, true, CultureInfo.InvariantCulture) == 0;
				bool foundPublishTable = false;
				if (table.ExtendedProperties.Contains("DbTableName"))
					foundPublishTable = String.Compare((string)table.ExtendedProperties["DbTableName"], tblName, true, CultureInfo.InvariantCulture) == 0;
				if (foundTable || foundPublishTable) {
					for (int k = 0; k < table.Columns.Count; k++) {
						DataColumn column = table.Columns[k];
						bool foundColumn = false;
						for (int i = 0; i < e.Fields.Count; i++)
						{
							if (String.Compare(((DbTableField)e.Fields[i]).DbFieldName, column.ColumnName, true, CultureInfo.InvariantCulture) == 0)
							{
								foundColumn = true;
								break;
							}
						}

						if (!foundColumn) {
							DbTableField field;

							field = new DbTableField(e);

							AssignFieldProperties(field, column);

							// For SQL Server and CE, long text and image columns, NVarChar longer
							// than 4000 and VarChar or VarBinary longer than 8000 get UpdateLocate
							// turned off. For example, NVarChar(4001) qualifies and NVarChar(4000)
							// does not.
							if (_connectionTypeEnum == C1.Data.SchemaObjects.ConnectionTypeEnum.SqlServer || _connectionTypeEnum == C1.Data.SchemaObjects.ConnectionTypeEnum.SqlServerCe)
							{
								if (field.NativeDbType == (int)SqlDbType.NText || 
									field.NativeDbType == (int)SqlDbType.Text ||
									field.NativeDbType == (int)SqlDbType.Image ||
									field.NativeDbType == (int)SqlDbType.NVarChar && field.MaxLength>4000 ||
									field.NativeDbType == (int)SqlDbType.VarChar && field.MaxLength>8000 ||
									field.NativeDbType == (int)SqlDbType.VarBinary && field.MaxLength>8000 )
								{
									field.UpdateLocate = false;
								}
							}
							// The OleDb rule uses the native OleDb types: WChar longer than 4000,
							// and Char or Binary longer than 8000.
							if (_connectionTypeEnum == C1.Data.SchemaObjects.ConnectionTypeEnum.OleDb)
							{
								if (field.NativeDbType == (int)OleDbType.WChar && field.MaxLength>4000 ||
									field.NativeDbType == (int)OleDbType.Char && field.MaxLength>8000 ||
									field.NativeDbType == (int)OleDbType.Binary && field.MaxLength>8000 )
								{
									field.UpdateLocate = false;
								}
							}

							// Runs after AssignFieldProperties set Name from the column name, so a
							// clash with an existing field's Name is resolved here with the
							// "name_" base.
							field.Name = SchemaObjects.Schema.GetUniqueName(e.Fields, field.Name + "_", field.Name, field);

							// Unique is forced only for a single-column key. In a composite key,
							// no single column has to be unique on its own.
							if (field.PrimaryKey && table.PrimaryKey.Length == 1)
								field.Unique = true;
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Assigns a C1.Data.SchemaObjects.DbTableField object with properties from a DataColumn object
		/// </summary>
		/// <param name="f">The destination object</param>
		/// <param name="dataColumn">The source object</param>
		public static void AssignFieldProperties(C1.Data.SchemaObjects.DbTableField f, DataColumn dataColumn) {
			// Reads the metadata the open routines stored in the column's ExtendedProperties. Each
			// key is optional, and an absent key leaves the field's current value. ReadOnly or
			// RowIdentity makes the field read-only at the source and never written in updates;
			// RowIdentity also sets client-and-server auto-increment.
			f.Name = dataColumn.ColumnName;
			f.DbFieldName = dataColumn.ColumnName;
			f.Type = dataColumn.DataType;
			if (dataColumn.ExtendedProperties.ContainsKey("NativeDbType"))
				f.NativeDbType = (int)dataColumn.ExtendedProperties["NativeDbType"];

			// The column must belong to a table. It counts as a key when it appears anywhere in
			// that table's PrimaryKey array.
			int index = Array.IndexOf(dataColumn.Table.PrimaryKey, dataColumn);
			f.PrimaryKey = index > -1;
			
			if (dataColumn.ExtendedProperties.ContainsKey("ReadOnly") || 
				dataColumn.ExtendedProperties.ContainsKey("RowIdentity")) {
				f.DataSourceReadOnly = true;
				f.UpdateSet = SchemaObjects.FieldUpdateSetModeEnum.Never;
			}
			if (dataColumn.ExtendedProperties.ContainsKey("RowIdentity")) 
				f.AutoIncrement = AutoIncrementEnum.ClientAndServer;
			// The casts unbox, so Precision and Scale must be stored as byte, MaxLength as int and
			// Nullable as bool. The open routines store those exact types.
			if (dataColumn.ExtendedProperties.ContainsKey("Precision"))
				f.Precision = (byte)dataColumn.ExtendedProperties["Precision"];
			if (dataColumn.ExtendedProperties.ContainsKey("Scale"))
				f.Scale = (byte)dataColumn.ExtendedProperties["Scale"];
			if (dataColumn.ExtendedProperties.ContainsKey("MaxLength"))
				f.MaxLength = (int)dataColumn.ExtendedProperties["MaxLength"];
			if (dataColumn.ExtendedProperties.ContainsKey("Nullable"))
				f.AllowDbNull = (bool)dataColumn.ExtendedProperties["Nullable"];
			// A stored default is kept as text and marks the field as having a server-side
			// default.
			if (dataColumn.ExtendedProperties.ContainsKey("DefaultValue")) 
			{
				f.DefaultValueString = dataColumn.ExtendedProperties["DefaultValue"].ToString();
				f.HasDefaultValueOnServer = true;
			}
			if (dataColumn.ExtendedProperties.ContainsKey("Unique"))
				f.Unique = (bool)dataColumn.ExtendedProperties["Unique"];
		}

		/// <summary>
		/// Assigns a DataColumn object with properties from a C1.Data.SchemaObjects.DbTable object
		/// </summary>
		/// <param name="colDest">The destination object</param>
		/// <param name="fSource">The source object</param>
		/// <remarks>The primary key is lost if not specified in the field's information</remarks>
		public static void AssignFieldProperties(DataColumn colDest, C1.Data.SchemaObjects.DbTableField fSource) {
			// Writes field metadata into the column's ExtendedProperties with Add, which throws
			// when a key already exists, so colDest should be a fresh column. DataSourceReadOnly
			// and the default value are not written back; the field's ReadOnly sets the column's
			// own flag.
			colDest.ColumnName = fSource.DbFieldName;
			colDest.DataType = fSource.Type;
			// "NativeDbType" matches the key read elsewhere in case.
			// PropertyCollection is a case-sensitive Hashtable, so readers find this
			// entry.
			colDest.ExtendedProperties.Add("NativeDbType", fSource.NativeDbType);
			colDest.ExtendedProperties.Add("Precision", fSource.Precision);
			colDest.ExtendedProperties.Add("Scale", fSource.Scale);
			colDest.ExtendedProperties.Add("Unique", fSource.Unique);
			colDest.ReadOnly = fSource.ReadOnly;
			if (fSource.AutoIncrement == AutoIncrementEnum.ClientAndServer)
				colDest.ExtendedProperties.Add("RowIdentity", true);
			colDest.ExtendedProperties.Add("Nullable", fSource.AllowDbNull);
			colDest.ExtendedProperties.Add("MaxLength", fSource.MaxLength);
			// Key handling needs the column to be in a table already. Calling this for columns in
			// order appends each key field at the end, so a composite key keeps that order, for
			// example [Id] followed by Line gives [Id, Line].
			DataTable t = colDest.Table;
			if (t!=null)
			{
				if (fSource.PrimaryKey)
				{
					DataColumn[] keys = new DataColumn[t.PrimaryKey.Length + 1];
					t.PrimaryKey.CopyTo(keys, 0);
					keys[keys.Length - 1] = colDest;
					// PrimaryKey is reassigned as a whole array; assigning it constrains the table
					// with those key columns.
					t.PrimaryKey = keys;
				}
			}
		}


		/// <summary>
		/// Retrieves a property's value from a DataColumn object
		/// </summary>
		/// <param name="dataColumn">DataColumn object</param>
		/// <param name="memberName">Property Name</param>
		/// <returns>The property value</returns>
		public static object GetColumnProperty(DataColumn dataColumn, string memberName)
		{
			// Reads one field property by member name, case by case as
			// AssignFieldProperties(DbTableField, DataColumn) does. Returns null for an unknown
			// name or an absent extended property. PrimaryKey always returns a bool, and
			// DataSourceReadOnly returns true or null, never false.
			if (memberName == "DbFieldName")
				return dataColumn.ColumnName;
			else if (memberName == "Type")
				return dataColumn.DataType;
			else if (memberName == "NativeDbType")
			{
				if (dataColumn.ExtendedProperties.ContainsKey("NativeDbType"))
					return (int)dataColumn.ExtendedProperties["NativeDbType"];
			}
			else if (memberName == "PrimaryKey")
			{
				int index = Array.IndexOf(dataColumn.Table.PrimaryKey, dataColumn);
				return index > -1;
			}
			else if (memberName == "DataSourceReadOnly") 
			{
				if (dataColumn.ExtendedProperties.ContainsKey("ReadOnly") || 
					dataColumn.ExtendedProperties.ContainsKey("RowIdentity")) {
					return true;
				}
			}
			else if (memberName == "AutoIncrement") 
			{
				if (dataColumn.ExtendedProperties.ContainsKey("RowIdentity")) 
					return AutoIncrementEnum.ClientAndServer;
			}
			else if (memberName == "Precision") 
			{
				if (dataColumn.ExtendedProperties.ContainsKey("Precision"))
					return (byte)dataColumn.ExtendedProperties["Precision"];
			}
			else if (memberName == "Scale") 
			{
				if (dataColumn.ExtendedProperties.ContainsKey("Scale"))
					return (byte)dataColumn.ExtendedProperties["Scale"];
			}
			else if (memberName == "MaxLength") 
			{
				if (dataColumn.ExtendedProperties.ContainsKey("MaxLength"))
					return (int)dataColumn.ExtendedProperties["MaxLength"];
			}
			else if (memberName == "AllowDbNull") 
			{
				if (dataColumn.ExtendedProperties.ContainsKey("Nullable"))
					return (bool)dataColumn.ExtendedProperties["Nullable"];
			}
			else if (memberName == "DefaultValue") 
			{
				if (dataColumn.ExtendedProperties.ContainsKey("DefaultValue")) 					
					return dataColumn.ExtendedProperties["DefaultValue"].ToString();
			}
			else if (memberName == "Unique") 
			{
				if (dataColumn.ExtendedProperties.ContainsKey("Unique"))
					return (bool)dataColumn.ExtendedProperties["Unique"];
			}
			return null;
		}

		/// <summary>
		/// Assigns a C1.Data.SchemaObjects.DbTableField object with properties from a DataRow object (SchemaTable of a query)
		/// </summary>
		/// <param name="f">The destination object</param>
		/// <param name="row">The source object</param>
		public static void AssignFieldProperties(C1.Data.SchemaObjects.DbTableField f, DataRow row) {
			// Maps a GetSchemaTable row to field properties. ColumnName and DataType must be
			// present. Every other schema column is checked for existence and for a null or empty
			// value before use, so providers with a different schema-table layout leave defaults
			// instead of throwing.
			f.Name = (string)row["ColumnName"];
			f.DbFieldName = f.Name; 
			f.Type = (Type)row["DataType"];
			if (row.Table.Columns.IndexOf("ProviderType") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["ProviderType"])) 
				f.NativeDbType = Convert.ToInt32(row["ProviderType"], CultureInfo.InvariantCulture);

			// PrimaryKey is reset and then set when either IsKey or IsKeyColumn is true, so either
			// provider convention marks a key.
			f.PrimaryKey = false;
			if ((row.Table.Columns.IndexOf("IsKey") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["IsKey"]) && (bool)row["IsKey"])) 
				f.PrimaryKey = true;
			if ((row.Table.Columns.IndexOf("IsKeyColumn") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["IsKeyColumn"]) && (bool)row["IsKeyColumn"]))
				f.PrimaryKey = true;
			// IsAutoIncrement and IsRowVersion both yield ClientAndServer. This method sets
			// auto-increment but never clears it.
			if ((row.Table.Columns.IndexOf("IsAutoIncrement") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["IsAutoIncrement"]) && (bool)row["IsAutoIncrement"]))
				f.AutoIncrement = AutoIncrementEnum.ClientAndServer;
			bool readOnly = false;
			if (row.Table.Columns.IndexOf("IsReadOnly") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["IsReadOnly"])) 
				readOnly = (bool)row["IsReadOnly"];
			if (row.Table.Columns.IndexOf("IsRowVersion") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["IsRowVersion"]) && (bool)row["IsRowVersion"])
				f.AutoIncrement = AutoIncrementEnum.ClientAndServer;
			// An auto-increment or read-only column becomes read-only at the source and is never
			// included in update SET lists.
			if (readOnly || f.AutoIncrement == AutoIncrementEnum.ClientAndServer) {
				f.DataSourceReadOnly = true;
				f.UpdateSet = SchemaObjects.FieldUpdateSetModeEnum.Never;
			}
			if (row.Table.Columns.IndexOf("NumericPrecision") > -1) {
				object numpObj = row["NumericPrecision"];
				if (!DbValueHelper.IsNullOrEmptyValue(numpObj))
				{
					byte nump = Convert.ToByte(numpObj, CultureInfo.InvariantCulture);
					// A reported precision of 255 is stored as 0, so 255 gives 0 and 18 stays 18.
					// Convert.ToByte throws for a value above 255.
					f.Precision = nump == 255 ? (byte)0 /*zero,0xff*/ : nump;
				}
			}
			if (row.Table.Columns.IndexOf("NumericScale") > -1) 
			{
				object nums = row["NumericScale"];
				if (!DbValueHelper.IsNullOrEmptyValue(nums))
				{
					byte nump = Convert.ToByte(nums, CultureInfo.InvariantCulture);
					f.Scale = nump == 255 ? (byte)0 /*zero,0xff*/ : nump;
				}
			}
			if (row.Table.Columns.IndexOf("AllowDbNull") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["AllowDbNull"]))
				f.AllowDbNull = (bool)row["AllowDbNull"];
			// ColumnSize becomes MaxLength through Convert.ToInt32, which throws for a value
			// outside the int range.
			if (row.Table.Columns.IndexOf("ColumnSize") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["ColumnSize"]))
				f.MaxLength = Convert.ToInt32(row["ColumnSize"], CultureInfo.InvariantCulture);
			if (row.Table.Columns.IndexOf("IsUnique") > -1 && !DbValueHelper.IsNullOrEmptyValue(row["IsUnique"]))
				f.Unique = (bool)row["IsUnique"];
		}

		/// <summary>
		/// Retrieves a property's value from a DataRow object (SchemaTable of a query)
		/// </summary>
		/// <param name="dataRow">DataRow object (SchemaTable of a query)</param>
		/// <param name="memberName">Property name</param>
		/// <returns>Property's value</returns>
		internal static object GetRowSchemaValue(DataRow dataRow, string memberName) {
			// Per-member lookup on a schema-table row, parallel to
			// AssignFieldProperties(DbTableField, DataRow). Returns null when the backing column
			// is missing or its value is null or empty.
			if (memberName == "ColumnName") 
			{
				return (string)dataRow["ColumnName"];
			}
			else if (memberName == "Type") 
			{
				return (Type)dataRow["DataType"];
			}
			else if (memberName == "NativeDbType") 
			{
				if (dataRow.Table.Columns.IndexOf("ProviderType") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["ProviderType"])) 
					return Convert.ToInt32(dataRow["ProviderType"], CultureInfo.InvariantCulture);
			}
			else if (memberName == "PrimaryKey") 
			{
				// IsKey is read first, and when present even a false value is returned.
				// IsKeyColumn is consulted only when IsKey is absent or empty.
				if (dataRow.Table.Columns.IndexOf("IsKey") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["IsKey"]))
					return (bool)dataRow["IsKey"];
				if (dataRow.Table.Columns.IndexOf("IsKeyColumn") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["IsKeyColumn"]))
					return (bool)dataRow["IsKeyColumn"];
			}
			else if (memberName == "AutoIncrement") 
			{
				// Returns ClientAndServer or None from IsAutoIncrement, or null when that column
				// is absent or empty.
				if (dataRow.Table.Columns.IndexOf("IsAutoIncrement") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["IsAutoIncrement"])) {
					if ((bool)dataRow["IsAutoIncrement"])
						return AutoIncrementEnum.ClientAndServer;
					else
						return AutoIncrementEnum.None;
				}
			}
			else if(memberName == "AutoIncrement" || memberName == "DataSourceReadOnly") 
			{
				// For DataSourceReadOnly, returns the IsReadOnly value when present, whether true
				// or false. Otherwise it returns true when IsRowVersion is true, and null in every
				// other case.
				bool readOnly;
				AutoIncrementEnum ai = AutoIncrementEnum.None;
				if (dataRow.Table.Columns.IndexOf("IsReadOnly") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["IsReadOnly"]))
				{
					readOnly = (bool)dataRow["IsReadOnly"];
					if (memberName == "DataSourceReadOnly") 
						return readOnly;
				}
				if (dataRow.Table.Columns.IndexOf("IsRowVersion") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["IsRowVersion"]))
				{
					if ((bool)dataRow["IsRowVersion"])
						ai = AutoIncrementEnum.ClientAndServer;
					if (memberName == "AutoIncrement")
						return ai;
					if (ai == AutoIncrementEnum.ClientAndServer)
						return true;
				}
			}
			else if (memberName == "NumericPrecision") 
			{
				// Keyed by the schema-table column name here, not a field property name. Returns a
				// byte with 255 turned into 0, or 0 for an empty value; returns null only when the
				// column is missing.
				if (dataRow.Table.Columns.IndexOf("NumericPrecision") > -1) 
				{
					byte nump = 0;
					object numpObj = dataRow["NumericPrecision"];
					if (!DbValueHelper.IsNullOrEmptyValue(numpObj))
					{
						nump = Convert.ToByte(numpObj, CultureInfo.InvariantCulture);
						return nump == 255 ? (byte)0 /*zero,0xff*/ : nump;
					}
					return nump;
				}
			}
			else if (memberName == "NumericScale") 
			{
				if (dataRow.Table.Columns.IndexOf("NumericScale") > -1) 
				{
					byte nums = 0;
					object numsObj = dataRow["NumericScale"];
					if (!DbValueHelper.IsNullOrEmptyValue(numsObj))
					{
						nums = Convert.ToByte(numsObj, CultureInfo.InvariantCulture);
						return nums == 255 ? (byte)0 /*zero,0xff*/ : nums;
					}
					return nums;
				}
			}
			else if (memberName == "AllowDbNull") 
			{
				if (dataRow.Table.Columns.IndexOf("AllowDbNull") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["AllowDbNull"]))
					return (bool)dataRow["AllowDbNull"];
			}
			else if (memberName == "MaxLength") 
			{
				if (dataRow.Table.Columns.IndexOf("ColumnSize") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["ColumnSize"]))
					return Convert.ToInt32(dataRow["ColumnSize"], CultureInfo.InvariantCulture);
			}
			else if (memberName == "Unique") 
			{
				if (dataRow.Table.Columns.IndexOf("IsUnique") > -1 && !DbValueHelper.IsNullOrEmptyValue(dataRow["IsUnique"]))
					return (bool)dataRow["IsUnique"];
			}
			return null;
		}
		/// <summary>
		/// Fills the fields collection of the specified C1.Data.SchemaObjects.DbTable object with the correct fields' information
		/// </summary>
		/// <param name="t">The C1.Data.SchemaObjects.DbTable object to fill</param>
		public static void RetrieveSqlFields(C1.Data.SchemaObjects.DbTable t) {
			// Uses the table's own select command text and type, because GetCommandSchemaTable
			// falls back to them when no text is passed.
			RetrieveSqlFields(t, null, CommandTypeEnum.Text);
		}
		/// <summary>
		/// Retrieve the schematable of a DbTable object. Pass in a commandtext if you want this function to
		/// retrieve the schematable of a SQL command. If no commandtext is passed in, SelectCommandText will be used.
		/// </summary>
		/// <param name="t">C1.Data.SchemaObjects.DbTable object</param>
		/// <param name="commandText">SQL command</param>
		/// <param name="commandType">Command type</param>
		/// <returns>DataTable contains information of the retrieved SchemaTable</returns>
		internal static DataTable GetCommandSchemaTable(C1.Data.SchemaObjects.DbTable t, string commandText, CommandTypeEnum commandType) {
			// Without explicit text, the table's select command type overrides commandType, so the
			// argument matters only when text is given. Returns null without contacting the
			// database when the table, its connection or connection string is missing, or when no
			// command text is available.
			if (commandText == null)
				commandType = t.SelectCommandType;
			DataTable schemaTable = null;
			if (t == null || t.Connection == null || t.Connection.ConnectionString.Length == 0) 
				return null;
			if (t.SelectCommandText.Length == 0 && commandText == null)
				return null;

			IDataReader reader = null;
			t.Connection.Open();			
			try {
				IDbCommand cmd = t.Connection.CreateCommand(commandType, 
					(commandText != null) ? commandText : t.SelectCommandText, false);
				// For stored procedures, parameters are discovered from provider metadata and
				// added before the schema-only run. Any exception during discovery is swallowed,
				// leaving the command with whatever parameters were added by then.
				if (commandType == CommandTypeEnum.StoredProcedure) 
				{
					try 
					{
						ArrayList parameters = new ArrayList();
						ArrayList ordinals = new ArrayList();
						switch (t.Connection.ConnectionType) 
						{
							case SchemaObjects.ConnectionTypeEnum.OleDb:
								OleDbConnection oleConn = t.Connection.DbConnection as OleDbConnection;
								if (oleConn != null) 
								{
									// The restriction array is sized to the Procedure_Parameters
									// rowset. Only the catalog is set to the current database;
									// null slots leave the other restrictions open.
									object[] schRest = new object[C1OleDbConnection.GetOleDbSchemaTableColumnCount(OleDbSchemaGuid.Procedure_Parameters)];
									schRest[0] = oleConn.Database;
									DataTable spTable = oleConn.GetOleDbSchemaTable(OleDbSchemaGuid.Procedure_Parameters,schRest);
									if (spTable.Rows.Count == 0)
									{
										// no procedures found with ' PROCEDURE_CATALOG='Database' ,trying ' PROCEDURE_CATALOG is null'
										spTable = oleConn.GetOleDbSchemaTable(OleDbSchemaGuid.Procedures,new object[C1OleDbConnection.GetOleDbSchemaTableColumnCount(OleDbSchemaGuid.Procedures)]);
									}
									foreach(DataRow row in spTable.Rows) 
									{
										string ssp = row["PROCEDURE_NAME"].ToString();
										// Rows match only when the procedure name equals the
										// command text exactly, case included.
										if (ssp == cmd.CommandText) 
										{ 
											// if this is the SP we are looking for
											object otype = row["PARAMETER_TYPE"];
											if (otype != null && !Convert.IsDBNull(otype)) 
											{
												int itype = Convert.ToInt32(otype, CultureInfo.InvariantCulture);
												if (itype == 1 || itype == 2) 
												{
													// if Param is Input or InputOutput
													OleDbParameter p = new OleDbParameter();
														
													// get parameter name
													object name = row["PARAMETER_NAME"];
													if (name != null && !Convert.IsDBNull(name))
														p.ParameterName = name.ToString();
														
													// get parameter data type
													object odataType = row["DATA_TYPE"];
													if (odataType != null && !Convert.IsDBNull(odataType)) 
													{
														// DATA_TYPE is converted through UInt64 and then to
														// the OleDbType enum value with that number.
														ulong di = Convert.ToUInt64(odataType, CultureInfo.InvariantCulture);
														p.OleDbType = (OleDbType)Enum.ToObject(typeof(OleDbType), di);
													}

													// get character length
													object olength = row["CHARACTER_MAXIMUM_LENGTH"];
													if (olength != null && !Convert.IsDBNull(olength)) 
													{
														p.Size = Convert.ToInt32(olength, CultureInfo.InvariantCulture);
													}

													// get ordinal
													object oordinal = row["ORDINAL_POSITION"];
													// Each parameter records its ordinal position. A
													// parameter without one sets ordinals to null, which
													// later means parameters are added in discovery
													// order.
													if (oordinal != null && !Convert.IsDBNull(oordinal)) 
													{
														int iordinal = Convert.ToInt32(oordinal, CultureInfo.InvariantCulture);
														ordinals.Add(iordinal);
													}
													else
														ordinals = null;

													// add successfully collected parameter into collection
													parameters.Add(p);
												}
											}
										}
									}
									spTable.Dispose();
								}
								break;
							case SchemaObjects.ConnectionTypeEnum.SqlServer:
							case SchemaObjects.ConnectionTypeEnum.Oracle:
							case SchemaObjects.ConnectionTypeEnum.MSOracle:
								IDbConnection sqlConn = t.Connection.DbConnection;
								if (sqlConn != null) 
								{
									IDbCommand ocmd = sqlConn.CreateCommand();
									string cmdPar = "";
									// For SQL Server, INFORMATION_SCHEMA.PARAMETERS rows of the
									// current user's schema are matched by the upper-cased
									// procedure name, passed as a parameter.
									if (t.Connection.ConnectionType == SchemaObjects.ConnectionTypeEnum.SqlServer) 
									{
										cmdPar = "SELECT PARAMETER_MODE,PARAMETER_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH,ORDINAL_POSITION FROM INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_SCHEMA=USER_NAME() AND UPPER(SPECIFIC_NAME)=@ProcedureName";
										IDbDataParameter nameParam = ocmd.CreateParameter();
										nameParam.ParameterName = "@ProcedureName";
										nameParam.Value = cmd.CommandText.ToUpper(CultureInfo.InvariantCulture);
										ocmd.Parameters.Add(nameParam);
									} else {
										// For Oracle, USER_ARGUMENTS is queried. A dotted name
										// such as "pkg.proc" is split into package PKG and object
										// PROC, both upper-cased. An undotted name matches the
										// object name alone.
										cmdPar = "SELECT IN_OUT,ARGUMENT_NAME,DATA_TYPE,DATA_LENGTH,POSITION FROM USER_ARGUMENTS WHERE ";
										string[] ssp = cmd.CommandText.Split('.');
										if (ssp.Length > 1) {
											cmdPar += " UPPER(PACKAGE_NAME) = :p1 AND UPPER(OBJECT_NAME) = :p2";
											IDbDataParameter packageParam = ocmd.CreateParameter();
											packageParam.ParameterName = "p1";
											packageParam.Value = ssp[0].ToUpper(CultureInfo.InvariantCulture);
											ocmd.Parameters.Add(packageParam);
											IDbDataParameter objectParam = ocmd.CreateParameter();
											objectParam.ParameterName = "p2";
											objectParam.Value = ssp[1].ToUpper(CultureInfo.InvariantCulture);
											ocmd.Parameters.Add(objectParam);
										}
										else {
											cmdPar += " UPPER(OBJECT_NAME) = :p1";
											IDbDataParameter objectParam = ocmd.CreateParameter();
											objectParam.ParameterName = "p1";
											objectParam.Value = ssp[0].ToUpper(CultureInfo.InvariantCulture);
											ocmd.Parameters.Add(objectParam);
										}
									}
									ocmd.CommandText = cmdPar;
									IDataReader dr = ocmd.ExecuteReader();
									while (dr.Read()) 
									{
										object oiot = dr.GetValue(0);
										if (!DbValueHelper.IsNullOrEmptyValue(oiot)) 
										{
											// The mode text is upper-cased. Text containing OUT is
											// an output parameter, other text starting with IN is
											// input, and any other row is skipped. SQL Server
											// output parameters are left out; Oracle ones are
											// added with Output direction.
											bool isOut = oiot.ToString().ToUpper(CultureInfo.InvariantCulture).IndexOf("OUT") >= 0;
											if (isOut || oiot.ToString().ToUpper(CultureInfo.InvariantCulture).StartsWith("IN")) {
												// exclude output parameters for SQL Server
												if (!(isOut && t.Connection.ConnectionType == SchemaObjects.ConnectionTypeEnum.SqlServer)) {
													IDbDataParameter dp = t.Connection.CreateParameter();
													if(isOut)
														dp.Direction = ParameterDirection.Output;
													
													// get parameter name
													object name = dr.GetValue(1);
													if (!DbValueHelper.IsNullOrEmptyValue(name))
														dp.ParameterName = name.ToString();
													// get parameter data type
													object odataType = dr.GetValue(2);
													if (!DbValueHelper.IsNullOrEmptyValue(odataType)) 
													{
														try
														{
															// A type the connection cannot map returns -1 and
															// leaves the parameter's type unset. Mapping
															// exceptions are swallowed, so one odd type does not
															// stop discovery.
															int nativeType = t.Connection.GetNativeDBTypeFromInternalType(odataType.ToString());
															if (nativeType != -1)
																t.Connection.SetNativeDBType(dp, nativeType, typeof(object));
														}
														catch {}
													}
														
													// get character length
													object olength = dr.GetValue(3);
													if (!DbValueHelper.IsNullOrEmptyValue(olength)) 
													{
														dp.Size = Convert.ToInt32(olength, CultureInfo.InvariantCulture);
													}
													// An unset value becomes DBNull, so every added
													// parameter carries a value for the schema-only
													// execution.
													if (dp.Value == null)
														dp.Value = Convert.DBNull;
													// get ordinal
													object oordinal = dr.GetValue(4);
													if (DbValueHelper.IsNullOrEmptyValue(oordinal))
														ordinals = null;
													else 
													{
														int iordinal = Convert.ToInt32(oordinal, CultureInfo.InvariantCulture);
														ordinals.Add(iordinal);
													}
	        
													parameters.Add(dp);
												}
											}
										}
									}
									dr.Close();
									ocmd.Dispose();
								}
								break;
						}
						// sort parameters
						if (ordinals == null)
						{
							// Without ordinals, parameters go to the command in the order they
							// were discovered.
							foreach (object o in parameters)
							{
								cmd.Parameters.Add(o);
							}
						}
						else
						{
							// Selection sort: repeatedly move the parameter with the smallest
							// remaining ordinal, removing it and its ordinal at the same index to
							// keep both lists aligned. Ordinals [3,1,2] for parameters A, B, C add
							// B, then C, then A.
							while (ordinals.Count > 0)
							{
								int mi = -1, foi=-1;
								for (int i=0; i<ordinals.Count; i++) 
								{
									int fo = (int)ordinals[i];
									if (fo < mi || mi == -1) 
									{
										mi = fo;
										foi = i;
									}
								}
								// If the lists ever differ in length, this bounds check stops the
								// loop instead of indexing past the parameter list.
								if (foi >= 0 && foi < parameters.Count) 
								{
									cmd.Parameters.Add(parameters[foi]);
									parameters.RemoveAt(foi);
									ordinals.RemoveAt(foi);
								}
								else
									break;
							}
						}
					} catch {}
				}

				// SchemaOnly returns column metadata without reading rows. If the provider returns
				// no reader, the result stays null.
				reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly);
				if (reader != null) {
					schemaTable = reader.GetSchemaTable();
					reader.Close();
				}
				cmd.Dispose();
			}
			finally 
			{
				// The connection was opened in this method, so it is closed here on every path,
				// including when ExecuteReader throws.
				t.Connection.Close();
			}
			return schemaTable;
		}
        
        /// <summary>
		/// Retrieve the schematable of a DbTable object. Pass in a commandtext if you want this function to
		/// retrieve the schematable of a SQL command. Another function contains the logic of this implementation. 
		/// </summary>
		/// <param name="t">C1.Data.SchemaObjects.DbTable object</param>
		/// <param name="sql">SQL command</param>
		/// <param name="commandType">Command type</param>
		public static void RetrieveSqlFields(C1.Data.SchemaObjects.DbTable t, string sql, CommandTypeEnum commandType) {
			// Synchronises t.Fields with the command's columns. Existing fields are found by name
			// and updated in place, missing ones are created, and any field not matched in this
			// pass is removed, so the collection ends holding exactly the command's columns. If no
			// schema table is returned, fields are left untouched.
			if (t == null || t.Connection == null || t.Connection.ConnectionString.Length == 0)
				return;
			DataTable schemaTable = GetCommandSchemaTable(t, sql, commandType);
			if (schemaTable != null) {
				// populate or update fields
				ArrayList tempFields = new ArrayList();
				int ct = 0;
				for (ct=0;ct<schemaTable.Rows.Count; ct++)
				{
					string temp = (string)schemaTable.Rows[ct]["ColumnName"];
					C1.Data.SchemaObjects.DbTableField field = null;
					if (t.Fields.IndexOf(temp) == -1) {
						field = new C1.Data.SchemaObjects.DbTableField(t);
					}
					else {
						field = (C1.Data.SchemaObjects.DbTableField)t.Fields[temp];
					}
					AssignFieldProperties(field, schemaTable.Rows[ct]);
					// The name is made unique with the field itself passed in, after
					// AssignFieldProperties reset Name to the column name.
					field.Name = C1.Data.SchemaObjects.Schema.GetUniqueName(t.Fields, field.Name + "_", field.Name, field);
					tempFields.Add (field);
				}
				ct = 0;
				// The index advances only when nothing was removed, so two adjacent stale fields
				// are both removed.
				while (ct<t.Fields.Count)
				{
					if(tempFields.IndexOf(t.Fields[ct])==-1)
						t.Fields.RemoveAt(ct);
					else
						ct++;
				}
			}
		}
		/// <summary>
		/// Rebuilds a DataTable named after t.Name from t's select command and replaces any table
		/// of that name. Each schema row passes through a temporary DbTableField, so both
		/// AssignFieldProperties overloads shape the column's metadata. Returns null, leaving
		/// _dataSet unchanged, when no schema table is available.
		/// </summary>
		public DataTable RetrieveSqlFieldsToDataTable(C1.Data.SchemaObjects.DbTable t) {
			DataTable schemaTable = GetCommandSchemaTable(t, t.SelectCommandText, t.SelectCommandType);
			if (schemaTable != null) {
				if (_dataSet.Tables.IndexOf(t.Name)>-1)
					_dataSet.Tables.Remove(t.Name);
				DataTable almostNewDataTable = InternalDataSet.Tables.Add(t.Name);
				for (int ct=0;ct<schemaTable.Rows.Count; ct++)
				{
					DbTableField field = new DbTableField();
					AssignFieldProperties(field, schemaTable.Rows[ct]);
					// The column is added before its properties are set, so AssignFieldProperties
					// sees its Table and can append key columns to PrimaryKey.
					DataColumn col = almostNewDataTable.Columns.Add();
					AssignFieldProperties(col, field);
				}
				return almostNewDataTable;
			}
			return null;
		}
		
		/// <summary>
		/// Fills the fields collection of specified <see cref="C1.Data.SchemaObjects.DbTable" /> object with the correct fields' information
		/// </summary>
		/// <param name="t">The <see cref="C1.Data.SchemaObjects.DbTable" /> object to fill</param>
		/// <param name="recreateAll"> If 'true', all fields should be recreated; else, only new ones should be added... </param>
		/// <seealso cref="RetrieveSqlFields(C1.Data.SchemaObjects.DbTable)" />
		public static void RetrieveFields(C1.Data.SchemaObjects.DbTable t, bool recreateAll)
		{
			// Bound tables are read as database tables; other modes go through RetrieveSqlFields
			// using the table's SQL. Without recreateAll, existing fields stay and only new
			// columns are added or refreshed.
			if (t.Connection == null)
				return;

			if (recreateAll)
				t.Fields.Clear();

			if (t.DataMode == DataModeEnum.Bound) 
			{
				if (t.Connection.ConnectionType == SchemaObjects.ConnectionTypeEnum.Custom) 
				{
					string quotedTableName = t.DbTableName;
					// Custom connections have no metadata routine here, so columns come from a
					// schema-only SELECT * on the table name, quoted with the connection's own
					// marks when needed.
					IdentifierHelper.QuoteIfNeeded(ref quotedTableName, t.Connection.SqlInfo.LeftNameQuotationMark, t.Connection.SqlInfo.RightNameQuotationMark, t.Connection.SqlInfo.AlwaysEscapeNames);
					RetrieveSqlFields(t, "SELECT * FROM " + quotedTableName, CommandTypeEnum.Text);
				}
				else 
				{
					ArrayList actualAvailableTable = new ArrayList();
					actualAvailableTable.Add(t.DbTableName);

					SchemaImporter importer = new SchemaImporter(t.Schema, t.Connection.ConnectionType);
					// include every table type so that the table is found whatever its type
					for (int ct=0; ct<importer.AvailableTableTypes.Count; ct++)
						importer.AvailableTableTypes[ct].IsChecked = true;
					// Passing the table as the filter makes the open routine skip foreign keys.
					// SQL Server, CE and Oracle then query just that one name.
					// ImportTableStructure merges the columns into t by matching the name or the
					// stored DbTableName.
					importer.Open(t.Connection.ConnectionString, false, actualAvailableTable);
					importer.ImportTableStructure(t, t.DbTableName);
				}
			}
			else 
			{
				RetrieveSqlFields(t);
			}
		}
		

		/// <summary>
		/// Removes trailing null characters from the name.
		/// </summary>
		/// <param name="name">The name to trim</param>
		/// <returns>true if characters were removed</returns>
		private static bool TrimTrailingNulls(ref string name) {
			// Strips every trailing NUL character but keeps embedded ones, so "Orders\0\0" becomes
			// "Orders". An empty string is returned unchanged with false.
			if (name.Length != 0 && name[name.Length - 1] == 0) {
				name = name.TrimEnd(new char[] {(char)0});
				return true;
			}
			return false;
		}
		/// <summary>
		/// Finds the imported table with the given schema (owner) and table name.
		/// </summary>
		/// <param name="schemaName">The owner.</param>
		/// <param name="tableName">The table name.</param>
		/// <returns>the datatable.</returns>
		private DataTable FindTable(string schemaName, string tableName) {
			// Per DataTable, a non-empty schema is first tried as "schema.table" against the
			// DataTable name. Then a bare-name match is accepted when no schema is given or the
			// table records no SchemaName; otherwise its SchemaName must match. All comparisons
			// ignore case; the first table passing either test wins, and null means none did.
			for (int ct=0; ct<_dataSet.Tables.Count; ct++) {
				DataTable filter = _dataSet.Tables[ct];
				if (schemaName.Length > 0 && String.Compare(schemaName + "." + tableName, filter.TableName, true, CultureInfo.InvariantCulture) == 0)
					return filter;
				if (String.Compare(tableName, filter.TableName, true, CultureInfo.InvariantCulture) == 0) {
					if (filter.ExtendedProperties.Contains("SchemaName") && schemaName.Length>0) {
						string tableSchemaName = (string)filter.ExtendedProperties["SchemaName"];
						if (String.Compare(tableSchemaName, schemaName, true, CultureInfo.InvariantCulture)==0 )
							return filter;
					}
					else
						return filter;
				}
			}
			return null;
		}
		/// <summary>
		/// Check to see if table name match the list provided,
		/// assume a VERY loose definition of match to the tablename list provided. 
		/// </summary>
		/// <param name="tableNames">The list of names to match</param>
		/// <param name="tableName">The table name to match</param>
		/// <returns>match found, or not</returns>
		private static bool MatchesTableList(System.Collections.ArrayList tableNames, string tableName) {
			// True when an entry equals the name, ignoring case. An entry with a dot also matches
			// when the identifier read from the text after its first dot equals the name; the
			// schema part is not compared, so "sales.Orders" and "dbo.Orders" both match "Orders".
			for (int ct=0; ct<tableNames.Count; ct++) {
				string filter = tableNames[ct].ToString();
				if (String.Compare(filter, tableName, true, CultureInfo.InvariantCulture)==0)
					return true;
				int si = filter.IndexOf('.');
				if (si>-1) {
					string tOnly = filter.Substring(si+1);
					if (tOnly.Length>0) {
						int tOut = 0;
						tOnly = IdentifierHelper.ReadIdentifier(tOnly, ref tOut);
						if (String.Compare(tOnly, tableName, true, CultureInfo.InvariantCulture)==0)
							return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Open an OleDb connection. 
		/// </summary>
		/// <param name="connection">The connection to open</param>
		/// <param name="tableNameOnly">Only retrieve the tables' names, no fields</param>
		/// <param name="onlyTheseTables"></param>
		private void PerformOleDbOpen(C1.Data.SchemaObjects.Connection connection, bool tableNameOnly, System.Collections.ArrayList onlyTheseTables)
		{
			// Reads the unrestricted OLE DB Tables rowset and adds a DataTable for each selected,
			// matching, not-yet-present name. Unless only names are wanted, it reads each table's
			// columns, then primary keys, then, without a filter, foreign keys. A rowset lacking
			// TABLE_NAME or TABLE_TYPE ends the method with nothing added.
			OleDbConnection oleDbConnection = connection.DbConnection as OleDbConnection;
			if (oleDbConnection == null)
				return;
			DataTable schemaTablesTable = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[C1OleDbConnection.GetOleDbSchemaTableColumnCount(OleDbSchemaGuid.Tables)]);
			int tableNameIdx = schemaTablesTable.Columns.IndexOf("TABLE_NAME");
			if (tableNameIdx<0)
				return;
			int tableTypeIdx = schemaTablesTable.Columns.IndexOf("TABLE_TYPE");
			if (tableTypeIdx<0)
				return;
			bool hasCatalogColumns = true;
			bool hasSchemaColumns = true;
			bool should = false;
			bool did = false;
			int schemaColumnIdx = schemaTablesTable.Columns.IndexOf("TABLE_SCHEMA");
			if (schemaColumnIdx<0) 
				hasSchemaColumns = false;
			int catalogColumnIdx = schemaTablesTable.Columns.IndexOf("TABLE_CATALOG");
			if (catalogColumnIdx<0) 
				hasCatalogColumns = false;

			// One pass decides whether all non-empty schema names are equal (isSimpleSchema) and
			// whether any equals the user ID (storedSelf). With several schemas and one of them
			// the user's, tables, keys and foreign keys of other schemas are skipped. Example:
			// schemas dbo and sa with user "sa" keep only sa's tables.
			bool isSimpleSchema = true;
			bool storedSelf = false;
			string lastSchema = "";
			if (hasSchemaColumns) {
				for (int ct=0; ct<schemaTablesTable.Rows.Count; ct++) {
					object schemaObjValue = schemaTablesTable.Rows[ct][schemaColumnIdx];
					if( schemaObjValue != null && !Convert.IsDBNull(schemaObjValue) ){
						string schemaStr = schemaObjValue.ToString();
						if (schemaStr.Length>0) {
							if ( lastSchema.Length==0)
								lastSchema = schemaStr;
							else  {
								if (schemaStr!=lastSchema) 
									isSimpleSchema = false;
							}
							if (schemaStr==_userID)
								storedSelf = true;
						}
					}
				} 
			}
			// With a single schema there is nothing to choose between, so the user filter is
			// turned off and every row passes.
			if (isSimpleSchema) storedSelf = false;
			for (int ct=0; ct<schemaTablesTable.Rows.Count; ct++) {
				string tableNameStr = schemaTablesTable.Rows[ct][tableNameIdx].ToString();
				TrimTrailingNulls(ref tableNameStr);
				string tableTypeStr = schemaTablesTable.Rows[ct][tableTypeIdx].ToString();

				string schemaStr = "";
				if (hasSchemaColumns)
				{
					object z = schemaTablesTable.Rows[ct][schemaColumnIdx];
					// should and did record whether this row has a non-empty schema and catalog.
					// They become Columns restrictions, so a name shared across schemas or
					// catalogs yields only this table's columns.
					should = z!=null && !Convert.IsDBNull(z);
					if (should)
						schemaStr = z.ToString();
					if (schemaStr.Length==0) should = false;
				}

				string catalogStr = "";
				if (hasCatalogColumns) 
				{
					object z = schemaTablesTable.Rows[ct][catalogColumnIdx];
					did = z!=null &&!Convert.IsDBNull(z);
					if (did)
						catalogStr = z.ToString();
					if (catalogStr.Length==0) did = false;
				}

				// A row passes when no user filter applies, when the row has no schema, or when
				// its schema is the user's.
				if (storedSelf==false || _userID==null || _userID.Length==0 || schemaStr.Length==0 || schemaStr==_userID)
				{
					if ((IsInfoSelected(tableTypeStr) == true)) 
					{	
						int iindex;
						if (tableNameOnly == true || onlyTheseTables == null || (MatchesTableList(onlyTheseTables, tableNameStr) == true)) 
						{
							// The first row with a given name wins; a second object of the same
							// name in another schema does not add a table.
							if (_dataSet.Tables.Contains(tableNameStr) == false) 
							{
								DataTable t = _dataSet.Tables.Add(tableNameStr);								
								if (schemaStr.Length>0)
									t.ExtendedProperties.Add("SchemaName", schemaStr);
								// With several schemas, tables outside dbo get "schema.table" as
								// PublishedName and DbTableName. ImportedTablesInfo shows that
								// name and Import uses it as the database name.
								if (isSimpleSchema==false && schemaStr!="dbo") {
									t.ExtendedProperties.Add("PublishedName", schemaStr + "." + tableNameStr);
									t.ExtendedProperties.Add("DbTableName", schemaStr + "." + tableNameStr);
								}
								// if called by method to obtain the list of table names, it means there's no access
								// to the database. Run all the following only when it's called from ImportSchema method.
								if (tableNameOnly == false) {
									object[] Restrictions = new object[C1OleDbConnection.GetOleDbSchemaTableColumnCount(OleDbSchemaGuid.Columns)];
									// Restriction slots follow the Columns rowset order: slot 0 is
									// the catalog, slot 1 the schema and slot 2 the table, each
									// set only when known.
									Restrictions[2] = tableNameStr;
									if (did)
										Restrictions[0] = catalogStr;
									if (should)
										Restrictions[1] = schemaStr;
										// restricted by table
									DataTable columnSchemaTable = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, Restrictions);
									for (int y=0; y< columnSchemaTable.Rows.Count; y++) 
									{
										// The column name is taken from position 3 of each Columns
										// row and trimmed of trailing NULs before it becomes the
										// DataColumn name.
										object columnName = columnSchemaTable.Rows[y][3];
										string newColumnName = columnName.ToString();
										TrimTrailingNulls(ref newColumnName);
										DataColumn field = t.Columns.Add(newColumnName);
										OleDbType oleDBType = OleDbType.Empty;
										iindex = columnSchemaTable.Columns.IndexOf("DATA_TYPE");
										if (iindex > -1) 
										{
											oleDBType = (OleDbType) Convert.ToInt32(columnSchemaTable.Rows[y][iindex], CultureInfo.InvariantCulture);
											Type type = FieldTypes.OleDBTypeToStdType(oleDBType); 
											// Types the mapper reports as object are stored as
											// string, so every column gets a concrete DataType.
											if (type == typeof(object)) type = typeof(string);
											field.DataType = type;
											field.ExtendedProperties["NativeDbType"] = (int) oleDBType;
										}
										iindex = columnSchemaTable.Columns.IndexOf("COLUMN_FLAGS"); 
										if (iindex > -1)
										{
											// When neither bit 0x4 nor bit 0x8 is set, the column
											// is marked ReadOnly. When bit 0x100 or 0x200 is set,
											// it is marked RowIdentity, which
											// AssignFieldProperties turns into a read-only
											// auto-increment field.
											long flags = Convert.ToInt32(columnSchemaTable.Rows[y][iindex], CultureInfo.InvariantCulture);
											if ((flags & 0x4L) == 0 &&
												(flags & 0x8L) == 0 
												)
												field.ExtendedProperties["ReadOnly"] = true;
											if ((flags & 0x100L) != 0 ||
												(flags & 0x200L) != 0 )
												field.ExtendedProperties["RowIdentity"] = true;
										}
										// Precision and scale are read only for Decimal, Numeric,
										// DBTimeStamp and VarNumeric columns, and are stored as
										// byte.
										switch (oleDBType)
										{
											case OleDbType.Decimal:
											case OleDbType.Numeric:
											case OleDbType.DBTimeStamp:
											case OleDbType.VarNumeric:
												iindex = columnSchemaTable.Columns.IndexOf("NUMERIC_PRECISION");
												if (iindex > -1)
												{
													object pVal = columnSchemaTable.Rows[y][iindex];
													if (pVal != null && !pVal.Equals(Convert.DBNull))
														field.ExtendedProperties["Precision"] = Convert.ChangeType(pVal, typeof(byte), CultureInfo.InvariantCulture);
												}
												iindex = columnSchemaTable.Columns.IndexOf("NUMERIC_SCALE");
												if (iindex > -1)
												{
													object sVal = columnSchemaTable.Rows[y][iindex];
													if (sVal != null && !sVal.Equals(Convert.DBNull))
														field.ExtendedProperties["Scale"] = Convert.ChangeType(sVal, typeof(byte), CultureInfo.InvariantCulture);
												}
												break;
										}
										iindex = columnSchemaTable.Columns.IndexOf("CHARACTER_MAXIMUM_LENGTH");
										if (iindex > -1)
										{
											object lVal = columnSchemaTable.Rows[y][iindex];
											if (lVal != null && !lVal.Equals(Convert.DBNull))
											{
												// Any conversion failure, such as a length above
												// int.MaxValue, stores int.MaxValue, so the column
												// still gets a MaxLength entry.
												try {
													field.ExtendedProperties["MaxLength"] = Convert.ChangeType(lVal, typeof(int), CultureInfo.InvariantCulture);
												} catch {
													field.ExtendedProperties["MaxLength"] = int.MaxValue;
												}
											}
										}
										iindex = columnSchemaTable.Columns.IndexOf("IS_NULLABLE");
										if (iindex > -1)
										{
											object nVal = columnSchemaTable.Rows[y][iindex];
											if  (nVal != null && !nVal.Equals(Convert.DBNull))
												field.ExtendedProperties["Nullable"] = Convert.ChangeType(nVal, typeof(bool), CultureInfo.InvariantCulture);
										}
									}
								}
							}
						}
					}
				}
			}
			// A names-only listing ends here, before any key rowset is read.
			if (tableNameOnly == true) 
				return;
			schemaTablesTable.Clear();

			// A provider without a Primary_Keys rowset throws, and the catch keeps the cleared
			// Tables rowset. That rowset has no COLUMN_NAME column, so the key loop below is
			// skipped.
			try {
				schemaTablesTable = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys,new object[C1OleDbConnection.GetOleDbSchemaTableColumnCount(OleDbSchemaGuid.Primary_Keys)]);
			}
			catch { 
			}
			
			int tableIdx1 = schemaTablesTable.Columns.IndexOf("TABLE_NAME");
			int columnIdx1 = schemaTablesTable.Columns.IndexOf("COLUMN_NAME");
			int schemaIdx1 = schemaTablesTable.Columns.IndexOf("TABLE_SCHEMA");
			if (tableIdx1 > -1 && columnIdx1 > -1)
			{
				for (int ct=0; ct<schemaTablesTable.Rows.Count; ct++) 
				{
					string Schema1="";
					if (schemaIdx1>-1) 
					{
						object z = schemaTablesTable.Rows[ct][schemaIdx1];
						should = z!=null && !Convert.IsDBNull(z);
						if (should)
							Schema1 = z.ToString();
					}

					// The same user-schema filter as for tables applies. Rows for tables not
					// imported are dropped, because FindTable returns null for them.
					if (storedSelf==false || _userID==null || _userID.Length==0 || Schema1.Length==0 || Schema1==_userID)
					{
						string t1 = schemaTablesTable.Rows[ct][tableIdx1].ToString();
						TrimTrailingNulls(ref t1);
						DataTable newTable = FindTable(Schema1, t1);
                        if (newTable != null)
                        {
                            string col1 = schemaTablesTable.Rows[ct][columnIdx1].ToString();
                            TrimTrailingNulls(ref col1);
                            DataColumn field = newTable.Columns[col1];
                            if (field != null)
                            {
                                // Each key row appends its column to the table's PrimaryKey in
                                // rowset order, so a composite key keeps that order.
                                int primaryKeyCount = newTable.PrimaryKey.GetLength(0);
                                DataColumn[] keys = new DataColumn[primaryKeyCount + 1];
                                Array.Copy(newTable.PrimaryKey, 0, keys, 0, primaryKeyCount);
                                keys[primaryKeyCount] = field;
                                newTable.PrimaryKey = keys;
                            }
                        }
					}

				}
			}		
			if (onlyTheseTables!= null)
				return; // beyond phyiscal tablename, we don't need more.
			schemaTablesTable.Clear();
			// If this rowset is unavailable, the cleared Primary_Keys rowset remains. It has no
			// PK_TABLE_NAME column, so the method returns at the column check below.
			try {  
				schemaTablesTable = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys,new object[C1OleDbConnection.GetOleDbSchemaTableColumnCount(OleDbSchemaGuid.Foreign_Keys)]);
			}
			catch {
			}
			int pkTableIdx = schemaTablesTable.Columns.IndexOf("PK_TABLE_NAME");
			int pkColumnIdx = schemaTablesTable.Columns.IndexOf("PK_COLUMN_NAME");
			int fkTableIdx = schemaTablesTable.Columns.IndexOf("FK_TABLE_NAME");
			int fkColumnIdx = schemaTablesTable.Columns.IndexOf("FK_COLUMN_NAME");
			int fkNameIdx = schemaTablesTable.Columns.IndexOf("FK_NAME");
			int fkSchemaIdx = schemaTablesTable.Columns.IndexOf("FK_TABLE_SCHEMA");
			int pkSchemaIdx = schemaTablesTable.Columns.IndexOf("PK_TABLE_SCHEMA");
			if (pkTableIdx<0 || pkColumnIdx<0 || fkTableIdx<0 || fkColumnIdx<0)
				return;
			
			for (int ct=0; ct<schemaTablesTable.Rows.Count; ct++) 
			{
				string pkTName = schemaTablesTable.Rows[ct][pkTableIdx].ToString();
				TrimTrailingNulls(ref pkTName);
				string fkTName = schemaTablesTable.Rows[ct][fkTableIdx].ToString();
				TrimTrailingNulls(ref fkTName);
				string pkColName = schemaTablesTable.Rows[ct][pkColumnIdx].ToString();
				TrimTrailingNulls(ref pkColName);
				string fkColName = schemaTablesTable.Rows[ct][fkColumnIdx].ToString();
				TrimTrailingNulls(ref fkColName);

				string fkSchemaName = "";
				string pkSchemaName = "";
				if (pkSchemaIdx > -1 && fkSchemaIdx > -1)
				{
					// Under the user-schema filter, a foreign key is kept only when both ends are
					// in the user's schema. Otherwise the schema names stay empty, and FindTable
					// matches on bare names.
					if (storedSelf==true && _userID!=null && _userID.Length!=0)
					{
						object s1 = schemaTablesTable.Rows[ct][pkSchemaIdx];
						object s2 = schemaTablesTable.Rows[ct][fkSchemaIdx];
						if (s1!=null && !Convert.IsDBNull(s1))
							pkSchemaName = s1.ToString();
						if (s2!=null && !Convert.IsDBNull(s2)) 
							fkSchemaName = s2.ToString();
					    if (pkSchemaName!=fkSchemaName || _userID!=pkSchemaName || _userID!=fkSchemaName) continue;
					}
				}
				// MSS workaround
				DataTable fkTable = FindTable(fkSchemaName, fkTName);
				if (fkTable==null)
				{
					fkTable = FindTable(fkSchemaName, fkTName.Trim());
					if (fkTable!=null)
						fkTName = fkTName.Trim();
				}
				DataTable pkTable = FindTable(pkSchemaName, pkTName);
				if (pkTable==null)
				{
					pkTable = FindTable(pkSchemaName, pkTName.Trim());
					if (pkTable!=null)
						pkTName = pkTName.Trim();
				}

				if (fkTable!=null && pkTable!=null)
				{
					// Column names get the same fallback: exact name first, then trimmed.
					DataColumn pkColumn = pkTable.Columns[pkColName];
					if (pkColumn==null)
					{
						pkColumn = pkTable.Columns[pkColName.Trim()];
						if (pkColumn != null)
							pkColName = pkColName.Trim();
					}
					DataColumn fkColumn = fkTable.Columns[fkColName];
					if (fkColumn==null)
					{
						fkColumn = fkTable.Columns[fkColName.Trim()];
						if (fkColumn != null)
							fkColName = fkColName.Trim();
					}
					if (pkColumn!=null && fkColumn!=null)
					{
						// FK_NAME groups the rows of a multi-column key into one RelationInfo,
						// appending one column pair per row in rowset order. Without FK_NAME the
						// key becomes "Parent - Child", for example "Customers - Orders".
						string fname = "";
						object oFK = null;
						if (fkNameIdx >= 0)
							oFK = schemaTablesTable.Rows[ct][fkNameIdx];
						if (!DbValueHelper.IsNullOrEmptyValue(oFK))
							fname = oFK.ToString();
						else
							fname = pkTName + " - " + fkTName;
						RelationInfo cTemp = _relationConstraints[fname] as RelationInfo;
						if (cTemp == null)
						{
							cTemp = new RelationInfo(fname);
							cTemp.parentTableName = pkTable.TableName;
							cTemp.childTableName = fkTable.TableName;
							_relationConstraints.Add(fname, cTemp);
						}
						cTemp.parentColumnNames.Add(pkColumn.ColumnName);
						cTemp.childColumnNames.Add(fkColumn.ColumnName );
					}
				}
			}
		}
		/// <summary>
		/// Open a SqlConnection. It's different from PerformOleDbOpen. This time we have to deal with System.Decimal and System.Double
		/// </summary>
		/// <param name="connection">connection object</param>
		/// <param name="tableNameOnly">whether table name only is retreived</param>
		/// <param name="onlyTheseTables"></param>
		private void PerformSqlServerOpen(C1.Data.SchemaObjects.Connection connection, bool tableNameOnly, System.Collections.ArrayList onlyTheseTables)
		{			
			// When the "tables accessed by the user" entry (index 1 in SQL Server order) is
			// checked, the sysobjects-based routine replaces this one entirely.
			if (_availableTableTypes[1].IsChecked)
			{				
				// tables accessed by the user
				PerformSqlServerAccessibleOpen(connection, tableNameOnly, onlyTheseTables);
		    	return;
			}
			SqlConnection sqlConnection = connection.DbConnection as SqlConnection;
			if (sqlConnection == null)
				return;
			// The current database user decides naming. That user's tables get a bare bracketed
			// FormattedName; tables of other owners also get PublishedName and DbTableName
			// "owner.table". An empty user name treats every table as the user's own.
			SqlCommand cmd1 = sqlConnection.CreateCommand();
			cmd1.CommandText = "SELECT USER_NAME()";
			string itemp = cmd1.ExecuteScalar() as string;
			if (itemp == null) 
				itemp = "";
			cmd1.Dispose();
			
			SqlCommand cmd = sqlConnection.CreateCommand();
			// With exactly one filter entry, only that name is queried, through a parameter.
			// Longer filters list everything and rely on MatchesTableList.
			if (onlyTheseTables != null && onlyTheseTables.Count == 1) {
				cmd.CommandText = "SELECT TABLE_SCHEMA,TABLE_NAME,TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName ORDER BY TABLE_TYPE";
				cmd.Parameters.AddWithValue("@TableName", (string)onlyTheseTables[0]);
			}
			else {
				cmd.CommandText = "SELECT TABLE_SCHEMA,TABLE_NAME,TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES ORDER BY TABLE_TYPE,TABLE_NAME";
			}

			SqlDataReader reader = cmd.ExecuteReader();
			while (reader.Read()) 
			{
				string ownerStr = reader.GetString(0);
				string tableNameStr = reader.GetString(1);
				string tableTypeStr = reader.GetString(2);
				// INFORMATION_SCHEMA reports base tables as "BASE TABLE", which is mapped to
				// "TABLE" so IsInfoSelected can match it.
				if (tableTypeStr == "BASE TABLE") 
					tableTypeStr = "TABLE";
				if (IsInfoSelected(tableTypeStr) == true) 
				{
					if (tableNameOnly == true || onlyTheseTables == null || (MatchesTableList(onlyTheseTables, tableNameStr) == true)) 
					{						
						if (_dataSet.Tables.Contains(tableNameStr) == false) 
						{
							// A table named dtproperties is skipped.
							if (!(tableNameStr=="dtproperties" && tableTypeStr=="TABLE"))
							{
								DataTable table = _dataSet.Tables.Add(tableNameStr);				
								if ( itemp.Length==0 || itemp == ownerStr)
									table.ExtendedProperties.Add("FormattedName", "[" + tableNameStr + "]");
								else {
									table.ExtendedProperties.Add("PublishedName", ownerStr + "." + tableNameStr);
									table.ExtendedProperties.Add("FormattedName", ownerStr + ".[" +tableNameStr + "]");
									table.ExtendedProperties.Add("DbTableName", ownerStr + "." + tableNameStr);
								}
							}
						}
					}
				}
			}
			reader.Close();
			cmd.Dispose();

			if (tableNameOnly == false) 
			{
				cmd = sqlConnection.CreateCommand();
				foreach (DataTable ta in _dataSet.Tables) 
				{
					// Columns come from a schema-only SELECT * on FormattedName. For a table
					// Orders owned by sales, that is "SELECT * FROM sales.[Orders]".
					cmd.CommandText = "SELECT * FROM " + ta.ExtendedProperties["FormattedName"].ToString();
					reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly);
					DataTable schemaTable = reader.GetSchemaTable();
					reader.Close();
					foreach (DataRow rw in schemaTable.Rows) 
					{
						DataColumn c = ta.Columns.Add((string)rw["ColumnName"], (Type)rw["DataType"]);
						object o = rw["ColumnSize"];
						if (o != null && !o.Equals(Convert.DBNull)) 
						{
							try
							{
								c.ExtendedProperties["MaxLength"]= Convert.ChangeType(o,typeof(Int32), CultureInfo.InvariantCulture);
							}
							catch
							{
								// can be caused by out of bounds maxlength (uniqueidentifier)
								c.ExtendedProperties["MaxLength"]= Int32.MaxValue;
							}
						}
						// Precision and scale are kept only for Decimal, Single and Double
						// columns, with 255 stored as 0.
						if (c.DataType == typeof(Decimal) || c.DataType == typeof(Single) || c.DataType == typeof(Double)) 
						{
							o = rw["NumericPrecision"];
							if (o != null && !o.Equals(Convert.DBNull))
							{
								byte prec = (byte)Convert.ChangeType(o, typeof(byte), CultureInfo.InvariantCulture);
								c.ExtendedProperties["Precision"]= prec==255 ? (byte)0 : /* fixes Zero */ prec;
							}
							o = rw["NumericScale"];
							if (o != null && !o.Equals(Convert.DBNull))
							{
								byte sc = (byte)Convert.ChangeType(o, typeof(byte), CultureInfo.InvariantCulture);
								c.ExtendedProperties["Scale"]= sc==255 ? (byte)0 : /* fixes Zero */ sc;
							}
						}
						o = rw["IsUnique"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["Unique"]= Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture);
						o = rw["AllowDBNull"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["Nullable"]= Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture);
						o = rw["ProviderType"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["NativeDbType"]= Convert.ChangeType(o, typeof(int), CultureInfo.InvariantCulture);
						// Identity columns are marked RowIdentity, which AssignFieldProperties
						// turns into a read-only auto-increment field.
						o = rw["IsIdentity"];
						if (o != null && !o.Equals(Convert.DBNull) && (bool)Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture))
							c.ExtendedProperties["RowIdentity"] = true;
						o = rw["IsReadOnly"];
						if (o != null && !o.Equals(Convert.DBNull) && (bool)Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture))
							c.ExtendedProperties["ReadOnly"] = true;
					}

				}
				cmd.Dispose();

				// Primary keys take two queries per table: one finds the PRIMARY KEY constraint
				// name, the other lists KEY_COLUMN_USAGE rows, and columns of that constraint are
				// appended in the order returned. Both commands are prepared once and reused with
				// a new parameter value per table.
				SqlCommand cmd2 = sqlConnection.CreateCommand();
				cmd2.CommandText = "SELECT CONSTRAINT_NAME,CONSTRAINT_TYPE FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE TABLE_NAME = @TableName";
				SqlParameter sqlParam = new SqlParameter("@TableName",SqlDbType.NVarChar, 128);
				cmd2.Parameters.Add(sqlParam);
				SqlCommand cmd3 = sqlConnection.CreateCommand();
				cmd3.CommandText = "SELECT COLUMN_NAME,CONSTRAINT_NAME FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE TABLE_NAME = @TableName";
				SqlParameter sqlParam2 = new SqlParameter("@TableName",SqlDbType.NVarChar, 128);
				cmd3.Parameters.Add(sqlParam2);
				bool cmd2Prepared = false;
				bool cmd3Prepared = false;
				foreach(DataTable ta in _dataSet.Tables) {
					if (cmd2Prepared == false) {
						cmd2.Prepare();
						cmd2Prepared = true;
					}
					string primaryKey = "";
					sqlParam.Value = ta.TableName;
					reader = cmd2.ExecuteReader();
					while(reader.Read()) {
						string constraintName = reader.GetString(0);
						string constraintType = reader.GetString(1);
						if (constraintType == "PRIMARY KEY") {
							primaryKey = constraintName;
							break;
						}
					}
					reader.Close();

					if (cmd3Prepared == false) {
						cmd3.Prepare();
						cmd3Prepared = true;
					}
					sqlParam2.Value = ta.TableName;
					reader = cmd3.ExecuteReader();
					while(reader.Read()) {
						string columnName = reader.GetString(0);
						string constraintName = reader.GetString(1);
						if ( (constraintName == primaryKey) && 
							 (ta.Columns.Contains(columnName) == true) ) {
							DataColumn c = ta.Columns[columnName];
							int primaryKeyCount = ta.PrimaryKey.GetLength(0);
							DataColumn[] keys = new DataColumn[primaryKeyCount + 1];
							Array.Copy(ta.PrimaryKey, 0, keys, 0, primaryKeyCount);
							keys[primaryKeyCount] = c;
							ta.PrimaryKey = keys;
						}
					}
					reader.Close();
				}
				cmd3.Dispose();
				cmd2.Dispose();
				// Foreign keys are read only for a full import; a filtered open imports no
				// relations.
				if (onlyTheseTables == null) 
				{
					// handle relations
					SqlCommand cmd4 = sqlConnection.CreateCommand();
					// First collect each foreign key's name together with the unique or primary
					// key constraint it references.
					cmd4.CommandText = "SELECT T.CONSTRAINT_NAME,R.UNIQUE_CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS T JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS R ON (T.CONSTRAINT_NAME = R.CONSTRAINT_NAME) WHERE T.CONSTRAINT_TYPE = 'FOREIGN KEY'";
					reader = cmd4.ExecuteReader();
					ArrayList relationsTemp1 = new ArrayList();
					ArrayList relationsTemp2 = new ArrayList();
					while(reader.Read()) {
						relationsTemp1.Add(reader.GetString(0));
						relationsTemp2.Add(reader.GetString(1));
					}
					reader.Close();
					cmd4.Dispose();

					cmd4 = sqlConnection.CreateCommand();
					// Then gather the columns of both constraints with their ordinal positions
					// into four parallel lists: constraint, table, column and position. Rows with
					// a missing or non-integer position are skipped, so all four lists stay
					// aligned.
					cmd4.CommandText = "SELECT CONSTRAINT_NAME,TABLE_NAME,COLUMN_NAME,ORDINAL_POSITION FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE CONSTRAINT_NAME = @ForeignKey OR CONSTRAINT_NAME = @PrimaryKey";
					SqlParameter	sqlParam3 = new SqlParameter("@ForeignKey", SqlDbType.NVarChar, 256);
					SqlParameter	sqlParam4 = new SqlParameter("@PrimaryKey", SqlDbType.NVarChar, 256);
					cmd4.Parameters.Add(sqlParam3);
					cmd4.Parameters.Add(sqlParam4);
					

					bool cmd4Prepared = false;
					ArrayList temp0 = new ArrayList();
					ArrayList temp1 = new ArrayList();
					ArrayList temp2 = new ArrayList();
					ArrayList temp3 = new ArrayList();
					for (int i=0; i<relationsTemp1.Count; i++) {
						if (cmd4Prepared == false) {
							cmd4.Prepare();
							cmd4Prepared = true;
						}

						sqlParam3.Value = relationsTemp1[i];
						sqlParam4.Value = relationsTemp2[i];
						reader = cmd4.ExecuteReader();
						while(reader.Read()) {
							try {
								object oo = reader.GetValue(3);
								if (oo == null || Convert.IsDBNull(oo))
									continue;
								temp3.Add(Convert.ToInt32(oo, CultureInfo.InvariantCulture));
							} catch {
								continue;
							}
							temp0.Add(reader.GetString(0));
							temp1.Add(reader.GetString(1));
							temp2.Add(reader.GetString(2));
						}
						reader.Close();
					}
					cmd4.Dispose();
					
					for (int i=0; i<relationsTemp1.Count; i++) {
						RelationInfo cTemp;
						// Relations are keyed by their loop index, not by constraint name. The
						// keys are unique within one call. A second Open on the same importer
						// repeats "0", "1" and so on, and the later entry replaces the earlier one.
						cTemp = new RelationInfo(i.ToString(CultureInfo.InvariantCulture));
						string FKName = relationsTemp1[i].ToString();
						string PKName = relationsTemp2[i].ToString();
						// Columns are paired by position. For j = 1, 2, and so on, the key rows at
						// position j are found, and the pair is added if both tables and columns
						// were imported. The first miss ends the key; a two-column key gives pairs
						// at j=1 and j=2 and stops at j=3.
						int j=1;
						while(true) {
							int indexFK, indexPK;
							indexFK = indexPK = -1;
							for (int k = 0; indexFK == -1 && k < temp0.Count; k++) {
								if (temp0[k].Equals(FKName) && temp3[k].Equals(j)) 
									indexFK = k;							
							}
							if (indexFK != -1) {
								for (int k = 0; indexPK == -1 && k < temp0.Count; k++) {
									if (temp0[k].Equals(PKName) && temp3[k].Equals(j)) 
										indexPK = k;							
								}
							}
							if (indexFK == -1 || indexPK == -1)				
								break;
							string foreignTableName;
							
							foreignTableName = (string)temp1[indexFK];					
							cTemp.childTableName = foreignTableName;
							if (_dataSet.Tables.Contains(foreignTableName) == false)				
								break;
							DataTable foreignTable = _dataSet.Tables[foreignTableName];
							string foreignColumnName = (string)temp2[indexFK];
							if (foreignTable.Columns.Contains(foreignColumnName) == false)
								break;

							string primaryTableName;					
							primaryTableName = (string)temp1[indexPK];
							cTemp.parentTableName = primaryTableName;
							if (_dataSet.Tables.Contains(primaryTableName) == false) 
								break;
							DataTable primaryTable = _dataSet.Tables[primaryTableName];
							string primaryColumnName = (string)temp2[indexPK];
							if (primaryTable.Columns.Contains(primaryColumnName) == false)
								break;

							cTemp.childColumnNames.Add(foreignColumnName );
							cTemp.parentColumnNames.Add(primaryColumnName);
							j++;					
						}
						// A key is recorded only when at least one column pair was added.
						if (cTemp.childColumnNames.Count != 0)
							_relationConstraints[cTemp.relationName] = cTemp;
						
					}
				}
			}
			sqlConnection.Close();
			sqlConnection.Dispose();
		}

		/// <summary>
		/// Perform an SQL Server open that imports the tables the current user is allowed to select from
		/// </summary>
		private void PerformSqlServerAccessibleOpen(C1.Data.SchemaObjects.Connection connection, bool tableNameOnly, System.Collections.ArrayList onlyTheseTables) {
			// Lists the objects the current user may read, using the system tables. It resolves
			// the user's uid and groups, takes candidates from sysobjects, and consults
			// sysprotects for objects the user does not own. Each accepted table stores
			// owner-aware names and its object id under TableID, which the key and relation
			// queries use.
			SqlConnection sqlConnection = connection.DbConnection as SqlConnection;
			if (sqlConnection == null)
				return;
			SqlCommand cmd1 = sqlConnection.CreateCommand();
			SqlCommand cmdUsers = sqlConnection.CreateCommand();
			cmd1.CommandText = "SELECT USER_NAME()";
			string userName = cmd1.ExecuteScalar() as string;
			cmd1.Dispose();
			short userId = -1;
			short groupId = -1;
			ArrayList groupIds = new ArrayList();
			if (userName == null)
				userName = "";

			// Every uid's name is kept for owner lookup. The row whose name equals the current
			// user and whose uid differs from its gid sets userId and groupId.
			cmdUsers.CommandText = "SELECT uid, gid, name FROM sysusers";
			Hashtable userNames = new Hashtable();
			SqlDataReader reader = cmdUsers.ExecuteReader();
			while (reader.Read()) {
				short uid = reader.GetInt16(0);
				short gid = reader.GetInt16(1);
				string name = reader.GetString(2);
				userNames.Add(uid, name);
				if (uid != gid && name == userName) {
					userId = uid;
					groupId = gid;
				}
			}
			reader.Close();
			cmdUsers.Dispose();
			// The primary group comes first, and sysmembers adds further groups. If the user was
			// not found, userId stays -1.
			groupIds.Add(groupId);

			SqlCommand cmdMembers = sqlConnection.CreateCommand();
			cmdMembers.CommandText = "SELECT memberuid, groupuid FROM sysmembers WHERE memberuid = @MemberUid";
			cmdMembers.Parameters.Add("@MemberUid", SqlDbType.SmallInt).Value = userId;
			reader = cmdMembers.ExecuteReader();
			while (reader.Read()) {
				short memberGroupId = reader.GetInt16(1);
				groupIds.Add(memberGroupId);
			}
			reader.Close();
			cmdMembers.Dispose();

			SqlCommand cmdObjects = sqlConnection.CreateCommand();
			cmdObjects.CommandText = "SELECT name, type, uid, id FROM sysobjects";
			reader = cmdObjects.ExecuteReader();
			StringCollection objectNames = new StringCollection();
			ArrayList objectOwners = new ArrayList();
			ArrayList objectIds = new ArrayList();
			while (reader.Read()) {
				string objectName = reader.GetString(0).Trim();
				string objectType = reader.GetString(1).Trim();
				short ownerId = reader.GetInt16(2);
				int objectId = reader.GetInt32(3);
				// Type codes U and V become TABLE and VIEW. Tables are always candidates; other
				// types are kept only when IsInfoSelected accepts them.
				if (objectType == "U")
					objectType = "TABLE";
				if (objectType == "V")
					objectType = "VIEW";
				if (objectType == "TABLE" || IsInfoSelected(objectType)) {
					if (!(objectName == "dtproperties" && objectType == "TABLE")) {
						if (tableNameOnly || onlyTheseTables == null || MatchesTableList(onlyTheseTables, objectName)) {
							objectNames.Add(objectName);
							objectOwners.Add(ownerId);
							objectIds.Add(objectId);
						}
					}
				}
			}
			reader.Close();
			cmdObjects.Dispose();

			for (int ct = 0; ct < objectNames.Count; ct++) {
				string tableNameStr = objectNames[ct];
				short ownerId = (short)objectOwners[ct];
				int tableId = (int)objectIds[ct];
				// An owner uid missing from sysusers falls back to the current user's name.
				string ownerName = (string)userNames[ownerId];
				if (ownerName == null)
					ownerName = userName;
				bool accessible = true;
				// The user with uid 1, and the owner of an object, skip this check. Otherwise only
				// sysprotects rows granted by the owner with action 193 count: protect type 206
				// denies, 204 or 205 grants. Access follows from a group grant with no deny, or a
				// user grant with no user deny, so a group deny does not block a direct grant.
				if (userId != 1 && ownerId != userId) {
					accessible = false;
					SqlCommand cmdProtects = sqlConnection.CreateCommand();
					cmdProtects.CommandText = "SELECT id, uid, action, protecttype, grantor FROM sysprotects WHERE id = @ObjectId";
					cmdProtects.Parameters.Add("@ObjectId", SqlDbType.Int).Value = tableId;
					reader = cmdProtects.ExecuteReader();
					bool userGranted = false;
					bool userDenied = false;
					bool groupGranted = false;
					bool groupDenied = false;
					while (reader.Read()) {
						short granteeId = reader.GetInt16(1);
						byte action = reader.GetByte(2);
						byte protectType = reader.GetByte(3);
						short grantorId = reader.GetInt16(4);
						if (grantorId == ownerId) {
							bool isGroup = false;
							for (int k = 0; k < groupIds.Count; k++) {
								if ((short)groupIds[k] == granteeId)
									isGroup = true;
							}
							if (action == 193) {
								if (protectType == 206 && isGroup)
									groupDenied = true;
								if ((protectType == 204 || protectType == 205) && isGroup)
									groupGranted = true;
								if (protectType == 206 && granteeId == userId)
									userDenied = true;
								if ((protectType == 204 || protectType == 205) && granteeId == userId)
									userGranted = true;
							}
						}
					}
					reader.Close();
					cmdProtects.Dispose();
					if (groupGranted && !groupDenied && !userDenied)
						accessible = true;
					if (userGranted && !userDenied)
						accessible = true;
				}
				// Objects that fail the check, or whose name is already present, are not added.
				if (accessible && !_dataSet.Tables.Contains(tableNameStr)) {
					DataTable table = _dataSet.Tables.Add(tableNameStr);
					// A table owned by sales shows as "Orders (sales)" and is formatted as
					// "[sales].[Orders]". Its DbTableName is "[sales]." plus the name, quoted if
					// needed. The user's own tables keep the bare name.
					table.ExtendedProperties.Add("PublishedName", ownerName.Equals(userName) ? tableNameStr : tableNameStr + " (" + ownerName + ")");
					table.ExtendedProperties.Add("FormattedName", !ownerName.Equals(userName) ? "[" + ownerName + "].[" + tableNameStr + "]" : "[" + tableNameStr + "]");
					if (!ownerName.Equals(userName))
						IdentifierHelper.QuoteIfNeeded(ref tableNameStr, connection.SqlInfo.LeftNameQuotationMark, connection.SqlInfo.RightNameQuotationMark, false);
					table.ExtendedProperties.Add("DbTableName", ownerName.Equals(userName) ? tableNameStr : "[" + ownerName + "]." + tableNameStr);
					table.ExtendedProperties.Add("TableID", tableId);
				}
			}

			if (tableNameOnly == false) 
			{
				SqlCommand cmd = sqlConnection.CreateCommand();
				foreach (DataTable ta in _dataSet.Tables) 
				{
					cmd.CommandText = "SELECT * FROM " + ta.ExtendedProperties["FormattedName"].ToString();
					reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly);
					DataTable schemaTable = reader.GetSchemaTable();
					reader.Close();
					foreach (DataRow rw in schemaTable.Rows) 
					{
						DataColumn c = ta.Columns.Add((string)rw["ColumnName"], (Type)rw["DataType"]);
						object o = rw["ColumnSize"];
						if (o != null && !o.Equals(Convert.DBNull)) 
						{
							try
							{
								c.ExtendedProperties["MaxLength"]= Convert.ChangeType(o,typeof(Int32), CultureInfo.InvariantCulture);
							}
							catch
							{
								// can be caused by out of bounds maxlength (uniqueidentifier)
								c.ExtendedProperties["MaxLength"]= Int32.MaxValue;
							}
						}
						if (c.DataType == typeof(Decimal) || c.DataType == typeof(Single) || c.DataType == typeof(Double)) 
						{
							o = rw["NumericPrecision"];
							if (o != null && !o.Equals(Convert.DBNull))
							{
								byte prec = (byte)Convert.ChangeType(o, typeof(byte), CultureInfo.InvariantCulture);
								c.ExtendedProperties["Precision"]= prec==255 ? (byte)0 : /* fixes Zero */ prec;
							}
							o = rw["NumericScale"];
							if (o != null && !o.Equals(Convert.DBNull))
							{
								byte sc = (byte)Convert.ChangeType(o, typeof(byte), CultureInfo.InvariantCulture);
								c.ExtendedProperties["Scale"]= sc==255 ? (byte)0 : /* fixes Zero */ sc;
							}
						}
						o = rw["IsUnique"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["Unique"]= Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture);
						o = rw["AllowDBNull"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["Nullable"]= Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture);
						o = rw["ProviderType"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["NativeDbType"]= Convert.ChangeType(o, typeof(int), CultureInfo.InvariantCulture);
						o = rw["IsIdentity"];
						if (o != null && !o.Equals(Convert.DBNull) && (bool)Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture))
							c.ExtendedProperties["RowIdentity"] = true;
						o = rw["IsReadOnly"];
						if (o != null && !o.Equals(Convert.DBNull) && (bool)Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture))
							c.ExtendedProperties["ReadOnly"] = true;
					}

				}
				cmd.Dispose();

				SqlCommand cmdKeys = sqlConnection.CreateCommand();
				// For each table, key columns come from the index named like a key constraint
				// object of that table. Only PK rows are used, appended in colid order, and
				// columns already in the key are skipped.
				cmdKeys.CommandText = "SELECT syscolumns.name, sysobjects.xtype FROM sysobjects JOIN sysindexes ON (sysobjects.parent_obj = sysindexes.id) JOIN sysindexkeys ON (sysindexes.id = sysindexkeys.id AND sysindexkeys.indid = sysindexes.indid) JOIN syscolumns ON (syscolumns.colid = sysindexkeys.colid AND syscolumns.id = sysobjects.parent_obj) WHERE (sysobjects.parent_obj = @tableid AND sysobjects.name = sysindexes.name) ORDER BY sysindexkeys.colid ASC";
				SqlParameter tableIdParam = new SqlParameter("@tableid", SqlDbType.Int);
				cmdKeys.Parameters.Add(tableIdParam);
				cmdKeys.Prepare();
				foreach (DataTable table in _dataSet.Tables) {
					tableIdParam.Value = (int)table.ExtendedProperties["TableID"];
					reader = cmdKeys.ExecuteReader();
					while(reader.Read()) {
						if (reader.GetString(1) == "PK") {
							string columnName = reader.GetString(0);
							if (table.Columns.IndexOf(columnName) > -1) {
								bool alreadyAdded = false;
								for (int k=0; k<table.PrimaryKey.Length; k++) {
									if (table.PrimaryKey[k].ColumnName == columnName) {
										alreadyAdded = true;
										break;
									}
								}
								if (!alreadyAdded) {
									DataColumn[] columnsForPK = new DataColumn[table.PrimaryKey.Length+1];
									table.PrimaryKey.CopyTo(columnsForPK,0);
									columnsForPK[columnsForPK.Length-1] = table.Columns[columnName];
									table.PrimaryKey = columnsForPK;
								}
							}
						}
					}	
					reader.Close();
				}
				cmdKeys.Dispose();

				// Relations need a full import and at least two tables.
				if (onlyTheseTables == null && _dataSet.Tables.Count >= 2) {
					// handle relations
					Hashtable tableIDsToDBTableNames = new Hashtable();
					SqlCommand cmd5 = sqlConnection.CreateCommand();
					cmd5.CommandText = "SELECT sysobjects.id, sysobjects.name, sysobjects.type FROM sysobjects JOIN sysreferences ON (sysobjects.id = sysreferences.constid) WHERE (sysreferences.fkeyid IN @inlist) AND (sysreferences.rkeyid IN @inlist)";
			
					// Table ids are joined as text, for example "(101, 202)", and the result
					// replaces both @inlist markers. A foreign key is therefore found only when
					// both its tables were imported.
					string inList5 = "(";
					for (int i=0; i<_dataSet.Tables.Count; i++) {
						DataTable ta = _dataSet.Tables[i];
						if (i > 0)
							inList5 += ", ";
						int tableId = (int)ta.ExtendedProperties["TableID"];
						string dbTableName = ta.TableName;
						if (ta.ExtendedProperties.Contains("DbTableName"))
							dbTableName =	(string)ta.ExtendedProperties["DbTableName"];
						tableIDsToDBTableNames.Add( tableId, dbTableName);
						inList5 += tableId.ToString(CultureInfo.InvariantCulture);
					}
					inList5 += ")";
					cmd5.CommandText = cmd5.CommandText.Replace("@inlist", inList5);
					reader = cmd5.ExecuteReader();
					Hashtable temp = new Hashtable();
					Hashtable fkColumns = new Hashtable();
					Hashtable pkColumns = new Hashtable();
					// Each constraint object of type F becomes a RelationInfo keyed by its name,
					// and its id is kept in temp for matching sysreferences rows.
					while(reader.Read()) {
						switch (reader.GetString(2).Trim()) {
							case "F":
								RelationInfo t = new RelationInfo(reader.GetString(1));
								t.constraintId = reader.GetInt32(0);
								temp.Add(t.constraintId, t);
								_relationConstraints[t.relationName] = t;
								break;
						}
					}
					reader.Close();
					// Per constraint, sysreferences supplies keycnt, the column ids fkeyN and
					// rkeyN for N from 1 to keycnt, and the two table ids, which are mapped to
					// DbTableName values.
					cmd5.CommandText = "SELECT * from sysreferences WHERE constid IN @inlist";
					inList5 = "(";
					IDictionaryEnumerator ienum = temp.GetEnumerator();
					while(ienum.MoveNext()) {
						if (inList5.Length > 1)
							inList5 += ", ";
						inList5 += ((int)(ienum.Key)).ToString(CultureInfo.InvariantCulture);
					}
					// When no foreign-key constraint was found, the list is still just "(", and
					// the column phase is skipped.
					if (inList5.Length != 1) {
						inList5 += ")";
						cmd5.CommandText = cmd5.CommandText.Replace("@inlist", inList5);
				
						reader = cmd5.ExecuteReader();
						while(reader.Read()) {
							int index0 = reader.GetOrdinal("constid");
							int id = reader.GetInt32(index0);
							RelationInfo cTemp = (RelationInfo)temp[id];
							
							int index1 = reader.GetOrdinal("keycnt");
							int index2 = reader.GetOrdinal("fkeyid");
							int index3 = reader.GetOrdinal("rkeyid");		
							cTemp.parentTableName = (string)tableIDsToDBTableNames[reader.GetInt32(index3)];
							cTemp.childTableName = (string)tableIDsToDBTableNames[reader.GetInt32(index2)];

							ArrayList fkCols = new ArrayList();
							ArrayList rkCols = new ArrayList();
							
							Int16 count = reader.GetInt16(index1);
							for (int j=1; j<=count; j++) {
								string fkey = "fkey" + j.ToString(CultureInfo.InvariantCulture);
								string rkey = "rkey" + j.ToString(CultureInfo.InvariantCulture);
								int index4 = reader.GetOrdinal(fkey);
								int index5 = reader.GetOrdinal(rkey);		
								fkCols.Add(reader.GetInt16(index4));
								rkCols.Add(reader.GetInt16(index5));
							}
							pkColumns.Add(id, rkCols);
							fkColumns.Add(id, fkCols);
						}	
						reader.Close();
						cmd5.CommandText = "SELECT name FROM syscolumns WHERE id = @tableid AND colid = @columnid";
						cmd5.Parameters.Clear();
						cmd5.Parameters.Add("@tableid", SqlDbType.Int);
						cmd5.Parameters.Add("@columnid", SqlDbType.Int);
				
						// For each relation, the parent and child table ids are found by comparing
						// DbTableName. Each column id is then turned into a name with a scalar
						// query; fkeyN and rkeyN are resolved in the same order, so the name lists
						// stay paired.
						ienum = _relationConstraints.GetEnumerator();
						while(ienum.MoveNext()) {
							RelationInfo cTemp = ((RelationInfo)ienum.Value);
							int id = (int)cTemp.constraintId;
							ArrayList pkArr = (ArrayList)pkColumns[id];
							ArrayList fkArr = (ArrayList)fkColumns[id];
						
							int primaryKeyTableID = -1, foreignKeyTableID = -1;
							for (int i=0; i<_dataSet.Tables.Count; i++) {
								DataTable ta = _dataSet.Tables[i];
								if (ta.ExtendedProperties["DbTableName"].Equals(cTemp.parentTableName)) 
									primaryKeyTableID = (int)ta.ExtendedProperties["TableID"];
								if (ta.ExtendedProperties["DbTableName"].Equals(cTemp.childTableName)) 
									foreignKeyTableID = (int)ta.ExtendedProperties["TableID"];
							}
							cmd5.Parameters[0].Value = primaryKeyTableID.ToString(CultureInfo.InvariantCulture);
							for (int i = 0; i < pkArr.Count; i++) {
								cmd5.Parameters[1].Value = ((Int16)pkArr[i]).ToString(CultureInfo.InvariantCulture);
								object o = cmd5.ExecuteScalar();
								if (o != null)
									cTemp.parentColumnNames.Add(o.ToString());
							}

							cmd5.Parameters[0].Value = foreignKeyTableID.ToString(CultureInfo.InvariantCulture);
							for (int i = 0; i < fkArr.Count; i++) {
								cmd5.Parameters[1].Value = ((Int16)fkArr[i]).ToString(CultureInfo.InvariantCulture);
								object o = cmd5.ExecuteScalar();
								if (o != null)
									cTemp.childColumnNames.Add(o.ToString());
							}
						}
						cmd5.Dispose();
					}					
				}
			}
			sqlConnection.Close();
			sqlConnection.Dispose();
		} 

		/// <summary>
        /// Perform an SQL Compact Edition open 
		/// </summary>
		private void PerformSqlServerCeOpen(C1.Data.SchemaObjects.Connection connection, bool tableNameOnly, System.Collections.ArrayList onlyTheseTables) 
		{
			// Follows the INFORMATION_SCHEMA route of PerformSqlServerOpen without owners: each
			// table gets a bracketed FormattedName and no PublishedName. Parameter construction
			// and the ProviderType conversion go through SqlCeReflection.
			IDbConnection dbConnection = connection.DbConnection;
			if (dbConnection == null)
				return;
			IDbCommand cmd = dbConnection.CreateCommand();
		
			if (onlyTheseTables != null && onlyTheseTables.Count == 1) {
				cmd.CommandText = "SELECT TABLE_NAME,TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName ORDER BY TABLE_TYPE";
				IDbDataParameter tableParam = cmd.CreateParameter();
				tableParam.ParameterName = "@TableName";
				tableParam.Value = (string)onlyTheseTables[0];
				cmd.Parameters.Add(tableParam);
			}
			else {
				cmd.CommandText = "SELECT TABLE_NAME,TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES ORDER BY TABLE_TYPE,TABLE_NAME";
			}

			IDataReader reader = cmd.ExecuteReader();
			while (reader.Read()) 
			{
				string tableNameStr = reader.GetString(0);
				string tableTypeStr = reader.GetString(1);
				if (tableTypeStr == "BASE TABLE") 
					tableTypeStr = "TABLE";
				if (IsInfoSelected(tableTypeStr) == true) 
				{
					if (tableNameOnly == true || onlyTheseTables == null || (MatchesTableList(onlyTheseTables, tableNameStr) == true)) 
					{						
						if (_dataSet.Tables.Contains(tableNameStr) == false) 
						{
							DataTable table = _dataSet.Tables.Add(tableNameStr);
							table.ExtendedProperties.Add("FormattedName", "[" + tableNameStr + "]");
						}
					}
				}
			}
			reader.Close();
			cmd.Dispose();

			if (tableNameOnly == false) 
			{
				cmd = dbConnection.CreateCommand();
				foreach (DataTable ta in _dataSet.Tables) 
				{
					cmd.CommandText = "SELECT * FROM " + ta.ExtendedProperties["FormattedName"].ToString();
					reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly);
					DataTable schemaTable = reader.GetSchemaTable();
					reader.Close();
					foreach (DataRow rw in schemaTable.Rows) 
					{
						DataColumn c = ta.Columns.Add((string)rw["ColumnName"], (Type)rw["DataType"]);
						object o = rw["ColumnSize"];
						if (o != null && !o.Equals(Convert.DBNull)) 
						{
							try
							{
								c.ExtendedProperties["MaxLength"]= Convert.ChangeType(o,typeof(Int32), CultureInfo.InvariantCulture);
							}
							catch
							{
								// can be caused by out of bounds maxlength (uniqueidentifier)
								c.ExtendedProperties["MaxLength"]= Int32.MaxValue;
							}
						}
						if (c.DataType == typeof(Decimal) || c.DataType == typeof(Single) || c.DataType == typeof(Double)) 
						{
							o = rw["NumericPrecision"];
							if (o != null && !o.Equals(Convert.DBNull))
							{
								byte prec = (byte)Convert.ChangeType(o, typeof(byte), CultureInfo.InvariantCulture);
								c.ExtendedProperties["Precision"]= prec==255 ? (byte)0 : /* fixes Zero */ prec;
							}
							o = rw["NumericScale"];
							if (o != null && !o.Equals(Convert.DBNull))
							{
								byte sc = (byte)Convert.ChangeType(o, typeof(byte), CultureInfo.InvariantCulture);
								c.ExtendedProperties["Scale"]= sc==255 ? (byte)0 : /* fixes Zero */ sc;
							}
						}
						o = rw["IsUnique"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["Unique"]= Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture);
						o = rw["AllowDBNull"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["Nullable"]= Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture);
						o = rw["ProviderType"];
						if (o != null && !o.Equals(Convert.DBNull)) 
						{
							// ProviderType holds a provider type object; its SqlDbType is read by
							// reflection and stored as an int.
							SqlDbType sType = (SqlDbType)C1.Data.SchemaObjects.SqlCeReflection.GetSqlCeTypeSqlDbTypeProperty().GetValue(o, null);
							c.ExtendedProperties["NativeDbType"]= (int)sType;
						}
						o = rw["IsIdentity"];
						if (o != null && !o.Equals(Convert.DBNull) && (bool)Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture))
							c.ExtendedProperties["RowIdentity"] = true;
						o = rw["IsReadOnly"];
						if (o != null && !o.Equals(Convert.DBNull) && (bool)Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture))
							c.ExtendedProperties["ReadOnly"] = true;
					}

				}
				cmd.Dispose();

				IDbCommand cmd2 = dbConnection.CreateCommand();
				cmd2.CommandText = "SELECT CONSTRAINT_NAME,CONSTRAINT_TYPE FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE TABLE_NAME = @TableName";
				// Parameters are built through the reflected constructor with the name,
				// SqlDbType.NVarChar and a size, and then bound like those of the other providers.
				IDataParameter sqlParam = C1.Data.SchemaObjects.SqlCeReflection.GetSqlCeParameterFullConstructor().Invoke(new object[] {"@TableName", SqlDbType.NVarChar, 128}) as IDataParameter;
				cmd2.Parameters.Add(sqlParam);
				IDbCommand cmd3 = dbConnection.CreateCommand();
				cmd3.CommandText = "SELECT COLUMN_NAME,CONSTRAINT_NAME FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE TABLE_NAME = @TableName";
				IDataParameter sqlParam2 = C1.Data.SchemaObjects.SqlCeReflection.GetSqlCeParameterFullConstructor().Invoke(new object[] {"@TableName", SqlDbType.NVarChar, 128}) as IDataParameter;
				cmd3.Parameters.Add(sqlParam2);
				bool cmd2Prepared = false;
				bool cmd3Prepared = false;
				foreach(DataTable ta in _dataSet.Tables) {
					if (cmd2Prepared == false) {
						cmd2.Prepare();
						cmd2Prepared = true;
					}
					string primaryKey = "";
					sqlParam.Value = ta.TableName;
					reader = cmd2.ExecuteReader();
					while(reader.Read()) {
						string constraintName = reader.GetString(0);
						string constraintType = reader.GetString(1);
						if (constraintType == "PRIMARY KEY") {
							primaryKey = constraintName;
							break;
						}
					}
					reader.Close();

					if (cmd3Prepared == false) {
						cmd3.Prepare();
						cmd3Prepared = true;
					}
					sqlParam2.Value = ta.TableName;
					reader = cmd3.ExecuteReader();
					while(reader.Read()) {
						string columnName = reader.GetString(0);
						string constraintName = reader.GetString(1);
						if ( (constraintName == primaryKey) && 
							(ta.Columns.Contains(columnName) == true) ) {
							DataColumn c = ta.Columns[columnName];
							int primaryKeyCount = ta.PrimaryKey.GetLength(0);
							DataColumn[] keys = new DataColumn[primaryKeyCount + 1];
							Array.Copy(ta.PrimaryKey, 0, keys, 0, primaryKeyCount);
							keys[primaryKeyCount] = c;
							ta.PrimaryKey = keys;
						}
					}
					reader.Close();
				}
				cmd3.Dispose();
				cmd2.Dispose();
				
				if (onlyTheseTables == null) 
				{
					// handle relations
					IDbCommand cmd4 = dbConnection.CreateCommand();
					cmd4.CommandText = "SELECT T.CONSTRAINT_NAME,R.UNIQUE_CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS T JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS R ON (T.CONSTRAINT_NAME = R.CONSTRAINT_NAME) WHERE T.CONSTRAINT_TYPE = 'FOREIGN KEY'";
					reader = cmd4.ExecuteReader();
	                ArrayList relationsTemp1 = new ArrayList();
					ArrayList relationsTemp2 = new ArrayList();
					while(reader.Read()) {
						relationsTemp1.Add(reader.GetString(0));
						relationsTemp2.Add(reader.GetString(1));
					}
					reader.Close();
					cmd4.Dispose();

					cmd4 = dbConnection.CreateCommand();
					cmd4.CommandText = "SELECT CONSTRAINT_NAME,TABLE_NAME,COLUMN_NAME,ORDINAL_POSITION FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE CONSTRAINT_NAME = @ForeignKey OR CONSTRAINT_NAME = @PrimaryKey";
					IDataParameter sqlParam3 = C1.Data.SchemaObjects.SqlCeReflection.GetSqlCeParameterFullConstructor().Invoke(new object[] {"@ForeignKey", SqlDbType.NVarChar, 256}) as IDataParameter;
					IDataParameter sqlParam4 = C1.Data.SchemaObjects.SqlCeReflection.GetSqlCeParameterFullConstructor().Invoke(new object[] {"@PrimaryKey", SqlDbType.NVarChar, 256}) as IDataParameter;
					cmd4.Parameters.Add(sqlParam3);
					cmd4.Parameters.Add(sqlParam4);
					

					bool cmd4Prepared = false;
					ArrayList temp0 = new ArrayList();
					ArrayList temp1 = new ArrayList();
					ArrayList temp2 = new ArrayList();
					ArrayList temp3 = new ArrayList();
					for (int i=0; i<relationsTemp1.Count; i++) {
						if (cmd4Prepared == false) {
							cmd4.Prepare();
							cmd4Prepared = true;
						}

						sqlParam3.Value = relationsTemp1[i];
						sqlParam4.Value = relationsTemp2[i];
						reader = cmd4.ExecuteReader();
						while(reader.Read()) {
							try {
								object oo = reader.GetValue(3);
								if (oo == null || Convert.IsDBNull(oo))
									continue;
								temp3.Add(Convert.ToInt32(oo, CultureInfo.InvariantCulture));
							} catch {
								continue;
							}
							temp0.Add(reader.GetString(0));
							temp1.Add(reader.GetString(1));
							temp2.Add(reader.GetString(2));
						}
						reader.Close();
					}
					cmd4.Dispose();
					
					// Column pairs are matched by position exactly as in PerformSqlServerOpen, and
					// a key is recorded only when at least one pair survives.
					for (int i=0; i<relationsTemp1.Count; i++) {
						RelationInfo cTemp;
						cTemp = new RelationInfo(i.ToString(CultureInfo.InvariantCulture));
						string FKName = relationsTemp1[i].ToString();
						string PKName = relationsTemp2[i].ToString();
						int j=1;
						while(true) {
							int indexFK, indexPK;
							indexFK = indexPK = -1;
							for (int k = 0; indexFK == -1 && k < temp0.Count; k++) {
								if (temp0[k].Equals(FKName) && temp3[k].Equals(j)) 
									indexFK = k;							
							}
							if (indexFK != -1) {
								for (int k = 0; indexPK == -1 && k < temp0.Count; k++) {
									if (temp0[k].Equals(PKName) && temp3[k].Equals(j)) 
										indexPK = k;							
								}
							}
							if (indexFK == -1 || indexPK == -1)				
								break;
							string foreignTableName;
							
							foreignTableName = (string)temp1[indexFK];					
							cTemp.childTableName = foreignTableName;
							if (_dataSet.Tables.Contains(foreignTableName) == false)				
								break;
							DataTable foreignTable = _dataSet.Tables[foreignTableName];
							string foreignColumnName = (string)temp2[indexFK];
							if (foreignTable.Columns.Contains(foreignColumnName) == false)
								break;

							string primaryTableName;					
							primaryTableName = (string)temp1[indexPK];
							cTemp.parentTableName = primaryTableName;
							if (_dataSet.Tables.Contains(primaryTableName) == false) 
								break;
							DataTable primaryTable = _dataSet.Tables[primaryTableName];
							string primaryColumnName = (string)temp2[indexPK];
							if (primaryTable.Columns.Contains(primaryColumnName) == false)
								break;

							cTemp.childColumnNames.Add(foreignColumnName );
							cTemp.parentColumnNames.Add(primaryColumnName);
							j++;					
						}
						if (cTemp.childColumnNames.Count != 0)
							_relationConstraints[cTemp.relationName] = cTemp;
						
					}
				}
			}
			dbConnection.Close();
			dbConnection.Dispose();
		}

		/// <summary>
		/// Open an Oracle connection.
		/// </summary>
		private void PerformOracleOpen(C1.Data.SchemaObjects.Connection connection, bool tableNameOnly, System.Collections.ArrayList onlyTheseTables)
		{
			// Lists the user's tables, then views and synonyms when those types are checked.
			// Tables are listed whatever their check state. With a single-name filter, each query
			// binds that name as :p1. Synonyms come from ALL_SYNONYMS, and names are stored
			// without an owner.
			IDbConnection dbConnection = connection.DbConnection;
			if (dbConnection == null)
				return;
			IDbCommand cmd = dbConnection.CreateCommand();
			bool singleTable = onlyTheseTables != null && onlyTheseTables.Count == 1;
			if (singleTable) {
				IDataParameter nameParam = connection.CreateParameter();
				nameParam.ParameterName = "p1";
				nameParam.Value = (string)onlyTheseTables[0];
				cmd.Parameters.Add(nameParam);
				cmd.CommandText = "SELECT TABLE_NAME FROM USER_TABLES WHERE TABLE_NAME = :p1";
			}
			else {
				cmd.CommandText = "SELECT TABLE_NAME FROM USER_TABLES ORDER BY TABLE_NAME";
			}
			IDataReader reader = cmd.ExecuteReader();
			while (reader.Read()) {
				string tableNameStr = reader.GetString(0);
				if (tableNameOnly || onlyTheseTables == null || MatchesTableList(onlyTheseTables, tableNameStr)) {
					if (!_dataSet.Tables.Contains(tableNameStr))
						_dataSet.Tables.Add(tableNameStr);
				}
			}
			reader.Close();
			if (IsInfoSelected("VIEW")) {
				if (singleTable)
					cmd.CommandText = "SELECT VIEW_NAME FROM USER_VIEWS WHERE VIEW_NAME = :p1";
				else
					cmd.CommandText = "SELECT VIEW_NAME FROM USER_VIEWS ORDER BY VIEW_NAME";
				reader = cmd.ExecuteReader();
				while (reader.Read()) {
					string viewNameStr = reader.GetString(0);
					if (tableNameOnly || onlyTheseTables == null || MatchesTableList(onlyTheseTables, viewNameStr)) {
						if (!_dataSet.Tables.Contains(viewNameStr))
							_dataSet.Tables.Add(viewNameStr);
					}
				}
				reader.Close();
			}
			if (IsInfoSelected("SYNONYM")) {
				if (singleTable)
					cmd.CommandText = "SELECT SYNONYM_NAME FROM ALL_SYNONYMS WHERE SYNONYM_NAME = :p1";
				else
					cmd.CommandText = "SELECT SYNONYM_NAME FROM ALL_SYNONYMS ORDER BY SYNONYM_NAME";
				reader = cmd.ExecuteReader();
				while (reader.Read()) {
					string synonymNameStr = reader.GetString(0);
					if (tableNameOnly || onlyTheseTables == null || MatchesTableList(onlyTheseTables, synonymNameStr)) {
						if (!_dataSet.Tables.Contains(synonymNameStr))
							_dataSet.Tables.Add(synonymNameStr);
					}
				}
				reader.Close();
			}
			cmd.Dispose();

			if (tableNameOnly == false)
			{
				cmd = dbConnection.CreateCommand();
				foreach (DataTable ta in _dataSet.Tables)
				{
					// Double-quoting uses each name exactly as the dictionary stores it, case
					// included.
					cmd.CommandText = "SELECT * FROM \"" + ta.TableName + "\"";
					reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly);
					DataTable schemaTable = reader.GetSchemaTable();
					reader.Close();
					foreach (DataRow rw in schemaTable.Rows)
					{
						DataColumn c = ta.Columns.Add((string)rw["ColumnName"], (Type)rw["DataType"]);
						object o = rw["ColumnSize"];
						if (o != null && !o.Equals(Convert.DBNull))
						{
							try
							{
								c.ExtendedProperties["MaxLength"]= Convert.ChangeType(o,typeof(Int32), CultureInfo.InvariantCulture);
							}
							catch
							{
								c.ExtendedProperties["MaxLength"]= Int32.MaxValue;
							}
						}
						// Precision and scale are read for every column type here, with 255 stored
						// as 0.
						o = rw["NumericPrecision"];
						if (o != null && !o.Equals(Convert.DBNull))
						{
							byte prec = (byte)Convert.ChangeType(o, typeof(byte), CultureInfo.InvariantCulture);
							c.ExtendedProperties["Precision"]= prec==255 ? (byte)0 : prec;
						}
						o = rw["NumericScale"];
						if (o != null && !o.Equals(Convert.DBNull))
						{
							byte sc = (byte)Convert.ChangeType(o, typeof(byte), CultureInfo.InvariantCulture);
							c.ExtendedProperties["Scale"]= sc==255 ? (byte)0 : sc;
						}
						o = rw["AllowDBNull"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["Nullable"]= Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture);
						o = rw["ProviderType"];
						if (o != null && !o.Equals(Convert.DBNull))
							c.ExtendedProperties["NativeDbType"]= Convert.ChangeType(o, typeof(int), CultureInfo.InvariantCulture);
						// IsReadOnly is read only when the provider's schema table has that
						// column.
						if (schemaTable.Columns.Contains("IsReadOnly"))
						{
							o = rw["IsReadOnly"];
							if (o != null && !o.Equals(Convert.DBNull) && (bool)Convert.ChangeType(o, typeof(bool), CultureInfo.InvariantCulture))
								c.ExtendedProperties["ReadOnly"] = true;
						}
					}
				}
				cmd.Dispose();

				IDbCommand cmd2 = dbConnection.CreateCommand();
				// Only the first P constraint row is used as the table's key name.
				cmd2.CommandText = "SELECT CONSTRAINT_NAME FROM USER_CONSTRAINTS WHERE TABLE_NAME = :p1 AND CONSTRAINT_TYPE = 'P'";
				IDataParameter param = connection.CreateParameter();
				param.ParameterName = "p1";
				cmd2.Parameters.Add(param);
				IDbCommand cmd3 = dbConnection.CreateCommand();
				cmd3.CommandText = "SELECT COLUMN_NAME,CONSTRAINT_NAME FROM USER_CONS_COLUMNS WHERE TABLE_NAME = :p1";
				IDataParameter param2 = connection.CreateParameter();
				param2.ParameterName = "p1";
				cmd3.Parameters.Add(param2);
				bool cmd2Prepared = false;
				bool cmd3Prepared = false;
				foreach(DataTable ta in _dataSet.Tables) {
					if (cmd2Prepared == false) {
						cmd2.Prepare();
						cmd2Prepared = true;
					}
					string primaryKey = "";
					param.Value = ta.TableName;
					reader = cmd2.ExecuteReader();
					if (reader.Read())
						primaryKey = reader.GetString(0);
					reader.Close();

					if (cmd3Prepared == false) {
						cmd3.Prepare();
						cmd3Prepared = true;
					}
					param2.Value = ta.TableName;
					reader = cmd3.ExecuteReader();
					while(reader.Read()) {
						string columnName = reader.GetString(0);
						string constraintName = reader.GetString(1);
						if ( (constraintName == primaryKey) &&
							(ta.Columns.Contains(columnName) == true) ) {
							DataColumn c = ta.Columns[columnName];
							int primaryKeyCount = ta.PrimaryKey.GetLength(0);
							DataColumn[] keys = new DataColumn[primaryKeyCount + 1];
							Array.Copy(ta.PrimaryKey, 0, keys, 0, primaryKeyCount);
							keys[primaryKeyCount] = c;
							ta.PrimaryKey = keys;
						}
					}
					reader.Close();
				}
				cmd3.Dispose();
				cmd2.Dispose();

				if (onlyTheseTables == null)
				{
					// handle relations
					ArrayList relationsTemp1 = new ArrayList();
					ArrayList relationsTemp2 = new ArrayList();
					IDbCommand cmd4 = dbConnection.CreateCommand();
					// Only foreign keys whose referenced constraint has the same owner are read.
					cmd4.CommandText = "SELECT CONSTRAINT_NAME,R_CONSTRAINT_NAME FROM USER_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'R' AND OWNER = R_OWNER";
					reader = cmd4.ExecuteReader();
					while(reader.Read()) {
						relationsTemp1.Add(reader.GetString(0));
						relationsTemp2.Add(reader.GetString(1));
					}
					reader.Close();
					cmd4.Dispose();

					cmd4 = dbConnection.CreateCommand();
					cmd4.CommandText = "SELECT CONSTRAINT_NAME,TABLE_NAME,COLUMN_NAME,POSITION FROM USER_CONS_COLUMNS WHERE CONSTRAINT_NAME = :p1 OR CONSTRAINT_NAME = :p2";
					IDataParameter foreignKeyParam = connection.CreateParameter();
					IDataParameter primaryKeyParam = connection.CreateParameter();
					foreignKeyParam.ParameterName = "p1";
					primaryKeyParam.ParameterName = "p2";
					cmd4.Parameters.Add(foreignKeyParam);
					cmd4.Parameters.Add(primaryKeyParam);

					bool cmd4Prepared = false;
					ArrayList temp0 = new ArrayList();
					ArrayList temp1 = new ArrayList();
					ArrayList temp2 = new ArrayList();
					ArrayList temp3 = new ArrayList();
					for (int i=0; i<relationsTemp1.Count; i++) {
						if (cmd4Prepared == false) {
							cmd4.Prepare();
							cmd4Prepared = true;
						}

						foreignKeyParam.Value = relationsTemp1[i];
						primaryKeyParam.Value = relationsTemp2[i];
						reader = cmd4.ExecuteReader();
						while(reader.Read()) {
							temp0.Add(reader.GetString(0));
							temp1.Add(reader.GetString(1));
							temp2.Add(reader.GetString(2));
							// POSITION arrives as a decimal and is stored as a boxed int. The
							// lookup compares it with Equals against an int, which a boxed decimal
							// would never equal.
							temp3.Add(Convert.ChangeType(reader.GetDecimal(3),typeof(int),CultureInfo.InvariantCulture));
						}
						reader.Close();
					}
					cmd4.Dispose();

					for (int i=0; i<relationsTemp1.Count; i++) {
						RelationInfo cTemp = new RelationInfo(i.ToString(CultureInfo.InvariantCulture));
						string FKName = relationsTemp1[i].ToString();
						string PKName = relationsTemp2[i].ToString();
						int j=1;
						while(true) {
							int indexFK, indexPK;
							indexFK = indexPK = -1;
							for (int k = 0; indexFK == -1 && k < temp0.Count; k++) {
								if (temp0[k].Equals(FKName) && temp3[k].Equals(j))
									indexFK = k;
							}
							if (indexFK != -1) {
								for (int k = 0; indexPK == -1 && k < temp0.Count; k++) {
									if (temp0[k].Equals(PKName) && temp3[k].Equals(j))
										indexPK = k;
								}
							}
							if (indexFK == -1 || indexPK == -1)
								break;

							string foreignTableName = temp1[indexFK].ToString();
							cTemp.childTableName = foreignTableName;
							if (_dataSet.Tables.Contains(foreignTableName) == false)
								break;
							DataTable foreignTable = _dataSet.Tables[foreignTableName];
							string foreignColumnName = temp2[indexFK].ToString();
							if (foreignTable.Columns.Contains(foreignColumnName) == false)
								break;

							string primaryTableName = temp1[indexPK].ToString();
							cTemp.parentTableName = primaryTableName;
							if (_dataSet.Tables.Contains(primaryTableName) == false)
								break;
							DataTable primaryTable = _dataSet.Tables[primaryTableName];
							string primaryColumnName = temp2[indexPK].ToString();
							if (primaryTable.Columns.Contains(primaryColumnName) == false)
								break;

							cTemp.parentColumnNames.Add(primaryColumnName);
							cTemp.childColumnNames.Add(foreignColumnName);
							j++;
						}
						// Column pairs are matched by position, and a key is recorded only when at
						// least one pair was added.
						if (cTemp.parentColumnNames.Count != 0)
							_relationConstraints[cTemp.relationName] = cTemp;
					}
				}
			}
			dbConnection.Close();
			dbConnection.Dispose();
		}

		/// <summary>
		/// Retrieves the available stored procedures from database
		/// </summary>
		/// <param name="connectionType">Connection Type Enumeration shortcut</param>
		/// <param name="connectionStr">Database connection string</param>
		public static System.Collections.Specialized.StringCollection GetStoredProcedures(ConnectionTypeEnum connectionType, string connectionStr) {
			// Returns distinct procedure names for OleDb, SQL Server and Oracle. A null or empty
			// string, or a Custom or CE connection type, returns an empty list without connecting.
			// Any failure, including a failed connect, is swallowed, and the names gathered so far
			// are returned.
			StringCollection ssp = new StringCollection();
			if (DbValueHelper.IsNullOrEmptyValue(connectionStr) || connectionType == ConnectionTypeEnum.Custom || connectionType == ConnectionTypeEnum.SqlServerCe)
				return ssp;

			C1.Data.SchemaObjects.Connection conn;			
			try 
			{
				switch (connectionType) 
				{
				case ConnectionTypeEnum.SqlServer:
					conn = new C1.Data.SchemaObjects.C1SqlServerConnection();
					break;
				case ConnectionTypeEnum.Oracle:
					conn = new C1.Data.SchemaObjects.C1OracleConnection();
					break;
				case ConnectionTypeEnum.MSOracle:
					conn = new C1.Data.SchemaObjects.C1MSOracleConnection();
					break;
				default:
					conn = new C1.Data.SchemaObjects.C1OleDbConnection();
					break;
				}
				conn.ConnectionString = connectionStr;
				conn.Open();
				try {
					switch (connectionType) 
					{
						case ConnectionTypeEnum.OleDb:
							OleDbConnection oconn = conn.DbConnection as OleDbConnection;
							if (oconn != null) 
							{
								object[] sprr = new object[C1OleDbConnection.GetOleDbSchemaTableColumnCount(OleDbSchemaGuid.Procedures)];
								sprr[0] = oconn.Database ;
								DataTable spTable = oconn.GetOleDbSchemaTable(OleDbSchemaGuid.Procedures,sprr);
								// When nothing matches the current catalog, every catalog is
								// listed instead.
								if (spTable.Rows.Count == 0)
								{
									// no procedures found with ' PROCEDURE_CATALOG='Database' ,trying ' PROCEDURE_CATALOG is null'
									spTable = oconn.GetOleDbSchemaTable(OleDbSchemaGuid.Procedures,new object[C1OleDbConnection.GetOleDbSchemaTableColumnCount(OleDbSchemaGuid.Procedures)]);
								}
								foreach(DataRow rw in spTable.Rows) 
								{
									string s = rw["PROCEDURE_NAME"].ToString();
									if (!ssp.Contains(s))
										ssp.Add(s);
								}
								spTable.Dispose();
							}
							break;
						case ConnectionTypeEnum.SqlServer:
							IDbConnection ssConn = conn.DbConnection;
							if (ssConn != null) 
							{
								IDbCommand ocmd = ssConn.CreateCommand();
								// Lists routines of the user's own schema in name order, functions
								// included.
								ocmd.CommandText = "SELECT ROUTINE_NAME FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_SCHEMA=USER_NAME() ORDER BY ROUTINE_NAME";
								IDataReader dr = ocmd.ExecuteReader();
								while (dr.Read()) 
								{
									string name = dr.GetString(0);
									if (!ssp.Contains(name))
										ssp.Add(name);
								}
								dr.Close();
								ocmd.Dispose();
							}
							break;
						case ConnectionTypeEnum.Oracle:
						case ConnectionTypeEnum.MSOracle:
							IDbConnection sqlConn = conn.DbConnection;
							if (sqlConn != null) 
							{
								IDbCommand ocmd = sqlConn.CreateCommand();
								// Packaged routines are named "PKG.PROC", the form
								// GetCommandSchemaTable splits at the dot when reading parameters.
								ocmd.CommandText = "SELECT DISTINCT PACKAGE_NAME,OBJECT_NAME FROM USER_ARGUMENTS";
								IDataReader dr = ocmd.ExecuteReader();
								while(dr.Read()) {
									string packageName = "";
									object opackageName = dr.GetValue(0);
									if (!DbValueHelper.IsNullOrEmptyValue(opackageName))
										packageName = opackageName.ToString();
									object objectName = dr.GetValue(1);
									// An empty object name ends reading altogether instead of
									// skipping the row.
									if (DbValueHelper.IsNullOrEmptyValue(objectName)) break;
									string objectFullName = objectName.ToString();
									if (packageName.Length != 0)
										objectFullName = packageName + '.' + objectFullName;
									if (!ssp.Contains(objectFullName))
										ssp.Add(objectFullName);
								}
								dr.Close();
								ocmd.Dispose();
							}
							break;
					}
				}
				finally
				{
					conn.Close();
				}
			}
			catch 
			{
			}
			return ssp;
		}
	}
}
