/*
 * Holds the user-facing texts of the design-time code and a set of fixed names. Each static
 * readonly field passes its English text to Localizer.GetString once, when the class is
 * initialized. A language change after that point does not reach these values. The const fields
 * are never localized, and as constants they are compiled into every place that uses them.
 */
namespace C1.Data.Design
{
	/// <summary>
	/// Every member is static or const, so no instance holds any state.
	/// </summary>
	internal class DesignStrings
	{
		internal static readonly string ProductName = C1.Util.Localization.Localizer.GetString("C1 DataObjects");

		internal static readonly string DataAdapterExistsMessage = C1.Util.Localization.Localizer.GetString("DataAdapter for this table already exists. Do you want to create a new one?");

		/// <summary>
		/// Begins with ' - ' because BusinessLogicForm.SetData appends it straight to the component
		/// name. In English, 'schema1' becomes 'schema1 - Business Logic Events'.
		/// </summary>
		internal static readonly string TitleSuffix	= C1.Util.Localization.Localizer.GetString(" - Business Logic Events");
		/// <summary>
		/// Text of the designer verb that SchemaComponentDesigner.Verbs adds to open the business
		/// logic form.
		/// </summary>
		internal static readonly string BusinessLogicEventsTitle		= C1.Util.Localization.Localizer.GetString("Business Logic Events") ;

		internal static readonly string SchemaDesignerTitle	= C1.Util.Localization.Localizer.GetString("Schema Designer") ;
		internal static readonly string CreateBusinessLogicComponentsVerb = C1.Util.Localization.Localizer.GetString("Create Business Logic Components") ;
		internal static readonly string CreateDataAdapterVerb		= C1.Util.Localization.Localizer.GetString("Create DataAdapter") ;

		internal static readonly string SchemaDesignerRunningMessage = C1.Util.Localization.Localizer.GetString("Schema Designer is already running");
		/// <summary>
		/// Ends with a line break so error text appended to it starts on its own line.
		/// </summary>
		internal static readonly string SchemaDesignerStartFailedMessage = C1.Util.Localization.Localizer.GetString("Could not start Schema Designer. Error: \r\n");

		/// <summary>
		/// Ends with a space so a connection type name can be appended directly.
		/// </summary>
		internal static readonly string DataAdapterTypeNotFoundMessage = C1.Util.Localization.Localizer.GetString("Data adapter type not found for connection type ");
		/// <summary>
		/// The text itself says the edit is refused while the Schema Designer is open.
		/// </summary>
		internal static readonly string PropertyLockedMessage = C1.Util.Localization.Localizer.GetString("This property cannot be changed while Schema Designer is open.");

		/// <summary>
		/// Each of these two messages states the condition under which its DataAdapter property may
		/// be set.
		/// </summary>
		internal static readonly string TableLogicDataAdapterMessage = C1.Util.Localization.Localizer.GetString("C1TableLogic.DataAdapter property can be specified only if DbTable.DataMode = SqlBased.");
		internal static readonly string ExpressTableDataAdapterMessage = C1.Util.Localization.Localizer.GetString("C1ExpressTable.DataAdapter property can be specified only if C1ExpressTable.SelectCommandText is not empty.");

		/// <summary>
		/// Composite format with three placeholders: {0} file, {1} directory and {2} error.
		/// string.Format needs at least three arguments here or it throws FormatException.
		/// </summary>
		internal static readonly string AssemblyCreateFailedMessage = C1.Util.Localization.Localizer.GetString("Can't create data objects assembly. File: {0} Directory: {1} Error: {2}");

		internal static readonly string SchemaNotSavedMessage = C1.Util.Localization.Localizer.GetString("Error. Schema was not saved in the component.");

		// menu items
		internal static readonly string SaveExportXmlSchemaMenuText =  C1.Util.Localization.Localizer.GetString("Save Export XML Schema...");
		/// <summary>
		/// Unlike the menu texts around it, this one has no trailing ellipsis.
		/// </summary>
		internal static readonly string SaveSchemaToFileText = C1.Util.Localization.Localizer.GetString("Save schema to a file");

		/// <summary>
		/// Starts with a space, so appending it to a name gives, for example, 'Table1 Properties'.
		/// </summary>
		internal static readonly string PropertiesSuffix = C1.Util.Localization.Localizer.GetString(" Properties");
		/// <summary>
		/// {0} is filled in through string.Format with the name to show.
		/// </summary>
		internal static readonly string AboutMenuText =  C1.Util.Localization.Localizer.GetString("About {0}...");
		internal static readonly string ConversionWizardMenuText = C1.Util.Localization.Localizer.GetString("Conversion Wizard...");

		#region Conversion Wizard-related resources

		/// <summary>
		/// Each of these three prompts asks the user to pick the source to import from.
		/// </summary>
		internal static readonly string SelectDataSetComponentMessage = C1.Util.Localization.Localizer.GetString("Please select an ADO.NET DataSet component to import from.");
		internal static readonly string SelectXsdFileMessage = C1.Util.Localization.Localizer.GetString("Please select an ADO.NET schema (.XSD) file to import from.");
		internal static readonly string SelectExpressComponentMessage = C1.Util.Localization.Localizer.GetString("Please select a C1DataExpress component to import from.");

		internal static readonly string ConnectionTypeLabel = C1.Util.Localization.Localizer.GetString("Connection type:");
		internal static readonly string AdoConnectionLabel = C1.Util.Localization.Localizer.GetString("ADO.NET Connection:");

		internal static readonly string SchemaConnectionLabel = C1.Util.Localization.Localizer.GetString("Schema Connection:"); 
		internal static readonly string ExistingSchemaConnectionText = C1.Util.Localization.Localizer.GetString("Existing schema connection");
		internal static readonly string SpecifyConnectionMessage = C1.Util.Localization.Localizer.GetString("Please specify Connection.");
		/// <summary>
		/// Only a warning: the text states that the connection can still be supplied later in the
		/// Schema Designer.
		/// </summary>
		internal static readonly string EmptyConnectionStringWarning = C1.Util.Localization.Localizer.GetString("Warning: Connection String is empty. If you decide to continue, you can specify connection properties later in the Schema Designer.");

		internal static readonly string ClearExistingSchemaWarning = C1.Util.Localization.Localizer.GetString("Do you really want to clear all existing schema objects before import? Press OK to continue or press Cancel and uncheck the 'Clear existing schema' checkbox to add new tables and relations to the existing schema.");
		internal static readonly string SelectSchemaConnectionMessage = C1.Util.Localization.Localizer.GetString("Please select a schema connection.");

		internal static readonly string SelectDataSetTableMessage = C1.Util.Localization.Localizer.GetString("Please select at least one table in the new dataset.");
		internal static readonly string ExpressComponentNoTablesMessage = C1.Util.Localization.Localizer.GetString("C1DataExpress component does not contain any tables.");

		#endregion

		internal static readonly string EditRelationsMenuText = C1.Util.Localization.Localizer.GetString("Edit Relations...");
		internal static readonly string SaveSchemaMenuText = C1.Util.Localization.Localizer.GetString("Save schema...");
		internal static readonly string DataExpressProductName = C1.Util.Localization.Localizer.GetString("VelteNor DataExpress");
		/// <summary>
		/// These three messages take the relation name as {0}.
		/// </summary>
		internal static readonly string SpecifyParentChildTablesMessage = C1.Util.Localization.Localizer.GetString("Please specify Parent and Child tables for relation {0}.");
		internal static readonly string SpecifyUsingFieldsMessage = C1.Util.Localization.Localizer.GetString("Please specify \"using fields of\" for composite table in relation {0}.");
		internal static readonly string SpecifyJoinsMessage = C1.Util.Localization.Localizer.GetString("Please specify joins for relation {0}.");

		internal static readonly string CompositeTableEditorMenuText = C1.Util.Localization.Localizer.GetString("Composite Table Editor...");
		internal static readonly string EditFieldsMenuText = C1.Util.Localization.Localizer.GetString("Edit Fields...");

		internal static readonly string RetrieveFieldsText = C1.Util.Localization.Localizer.GetString("Retrieve Fields");
		/// <summary>
		/// DeleteFieldsWarning, ReplaceFieldsWarning and ReplaceFieldsConfirmation pass identical
		/// English text to GetString.
		/// </summary>
		internal static readonly string DeleteFieldsWarning = C1.Util.Localization.Localizer.GetString("Warning: All existing fields will be deleted. Proceed?");
		internal static readonly string InvalidTableNameMessage = C1.Util.Localization.Localizer.GetString("Invalid database table name");
		/// <summary>
		/// {0} is a table name, as in the parent-join and join-condition messages below.
		/// </summary>
		internal static readonly string TableNameNotSpecifiedMessage = C1.Util.Localization.Localizer.GetString("Database table name is not specified for table {0}.");

		/// <summary>
		/// The text itself marks this as an internal error that ordinary use is not expected to
		/// show.
		/// </summary>
		internal static readonly string NoUnderlyingRelationMessage = C1.Util.Localization.Localizer.GetString("Internal error (normally, you should not see this message): No underlying relation for one or more view relations.");
		internal static readonly string MissingParentJoinMessage = C1.Util.Localization.Localizer.GetString("Table {0} does not have joins connecting it to its parent.");
		internal static readonly string InvalidJoinConditionMessage = C1.Util.Localization.Localizer.GetString("Invalid join condition for table {0}.");
		internal static readonly string AddJoinFailedMessage = C1.Util.Localization.Localizer.GetString("Could not add join. Check that table names are specified for this node and its parent.");
		internal static readonly string EditJoinText = C1.Util.Localization.Localizer.GetString("Edit join");
		internal static readonly string SelectTableFromListMessage = C1.Util.Localization.Localizer.GetString("Please select a table from the list.");

		internal static readonly string ReplaceFieldsWarning = C1.Util.Localization.Localizer.GetString("Warning: All existing fields will be deleted. Proceed?");
		internal static readonly string ReplaceFieldsConfirmation = C1.Util.Localization.Localizer.GetString("Warning: All existing fields will be deleted. Proceed?");
		internal static readonly string RetrieveFieldsFailedMessage = C1.Util.Localization.Localizer.GetString("Could not retrieve fields. Make sure that ConnectionString or ConnectionComponent is specified.");
		internal static readonly string SqlFieldsText = C1.Util.Localization.Localizer.GetString("SQL fields");
		internal static readonly string DataLinkDialogRunningMessage = C1.Util.Localization.Localizer.GetString("Data Link Properties dialog already running.");
		/// <summary>
		/// EditConnectionItemText and NoneItemText are localized item texts, unlike the const
		/// CompositeItemText below.
		/// </summary>
		internal static readonly string EditConnectionItemText = C1.Util.Localization.Localizer.GetString("<Edit connection...>");
		/// <summary>
		/// {0} takes the connection error text.
		/// </summary>
		internal static readonly string DatabaseConnectFailedMessage = C1.Util.Localization.Localizer.GetString("Could not connect to the database to retrieve tables and fields. Error: {0}");
		internal static readonly string NoneItemText = C1.Util.Localization.Localizer.GetString("(none)");
		/// <summary>
		/// The two prompts differ only in naming a connection or a table.
		/// </summary>
		internal static readonly string RetrieveFieldsForConnectionPrompt = C1.Util.Localization.Localizer.GetString("Do you want to retrieve fields for all Express Tables connected to this express connection?");
		internal static readonly string RetrieveFieldsForTablePrompt = C1.Util.Localization.Localizer.GetString("Do you want to retrieve fields for all Express Tables connected to this express table?");

		/// <summary>
		/// From here on the values are const and never pass through the localizer, so they read the
		/// same in every language.
		/// </summary>
		internal const string DataObjectsSuffix = ".DataObjects";
		internal const string AssemblyManagerName = "C1DataObjectsAssemblyManager";
		internal const string DllExtension		= ".DLL" ;
		internal const string TableSuffix = "_table" ;

		internal const string TableViewSuffix = "_tableView" ;

		/// <summary>
		/// ClrServices.FindDesignerInstallFolder appends this name to each registered folder path
		/// and compares the file's assembly version. The config name is this name plus '.config'.
		/// </summary>
		internal const string DesignerExeName = "C1.Data.Designer.2.exe" ;
		internal const string DesignerExeConfigName = "C1.Data.Designer.2.exe.config" ;
		internal const string CompositeTableMarker = "C1_DATAEXPRESS_COMPOSITE";
		internal const string CompositeItemText = "<Composite...>";
		internal const string ConnectionStringProperty = "ConnectionString";

		internal const string NewRelationName = "NewRelation"; 
		internal const string NewViewRelationName = "NewViewRelation";
		internal const string ExpressFieldName = "ExpressField";

		/// <summary>
		/// Plain int constants, declared out of numeric order. Their meaning comes only from the
		/// code that compares against them.
		/// </summary>
		internal const int TextCommandValue = 1;
		internal const int NoneCommandValue = 0;
		internal const int ThirdModeValue = 3;
		internal const int SecondModeValue = 2;
	}
}
