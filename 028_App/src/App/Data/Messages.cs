/*
 * Holds the data layer's user-facing message texts and a set of fixed identifier strings as static
 * read-only fields of one internal class, so callers build exceptions and captions by referring to
 * a field instead of repeating literals. Most message fields are filled by passing an English
 * sentence to ResourceLocalizer.GetStringOrSelf, once, when the type initializer runs on first use
 * of the class. The stored string then stays the same for the life of the application domain. Two
 * object tables in the Design region pair flag enum values with descriptive text in a shared
 * four-column layout. The Fields region holds literals that never go through the localizer, such
 * as name prefixes, provider names and session key formats.
 */
using System;
using C1.Util.Design;
using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// Strings used in C1DataObjects
	/// </summary>
	internal class Messages
	{
		/// <summary>
		/// All static field initializers in this class run in textual order inside one type
		/// initializer. If any GetStringOrSelf call throws, the first access to Messages raises
		/// TypeInitializationException, and no field here can be read after that. Because the
		/// fields are readonly and set only once, a later change of culture cannot alter text that
		/// is already stored.
		/// </summary>
		internal static readonly string RowLocateForUpdateError = ResourceLocalizer.GetStringOrSelf("Can't locate row for updating. It must have been changed by another user");
		/// <summary>
		/// Like the entry above, this is a complete sentence with no placeholder or trailing
		/// separator, so it is used as it stands rather than joined to a name.
		/// </summary>
		internal static readonly string RowLocateForRefreshError = ResourceLocalizer.GetStringOrSelf("Can't locate row for refreshing after update");
		internal static readonly string ActionCanceledMessage = ResourceLocalizer.GetStringOrSelf("Action canceled by event code.");
		/// <summary>
		/// The product name and the error caption go through the same lookup as the error texts,
		/// unlike the fixed identifiers in the Fields region, which are never passed to the
		/// localizer.
		/// </summary>
		internal static readonly string ProductName = ResourceLocalizer.GetStringOrSelf("C1 DataObjects");
		internal static readonly string ProductErrorTitle = ResourceLocalizer.GetStringOrSelf("C1 DataObjects Error");
		internal static readonly string NotSpecifiedText = ResourceLocalizer.GetStringOrSelf("Not specified");
		internal static readonly string UnnamedText = ResourceLocalizer.GetStringOrSelf("Unnamed");

		/// <summary>
		/// Fields that end in ": " or begin with a space are fragments that callers join to a name,
		/// so the colon and the space become part of the output. For example, InvalidVariablePrefix
		/// + "Qty" yields "Invalid variable: Qty". A resource that drops the trailing space would
		/// run the two parts together.
		/// </summary>
		internal static readonly string InvalidVariablePrefix = ResourceLocalizer.GetStringOrSelf("Invalid variable: ");
		internal static readonly string InvalidParentRowMessage = ResourceLocalizer.GetStringOrSelf("Invalid parent row");

		/// <summary>
		/// Each operator type error in this group ends with ": " so that the name of the offending
		/// type can be appended. For example, AdditionTypeError + "Boolean" gives "Type not
		/// supported in addition: Boolean". The wording differs only in the operation named.
		/// </summary>
		internal static readonly string ChildQualifierAggregateError = ResourceLocalizer.GetStringOrSelf("Child qualifier is not allowed in aggregation over all rows: ");
		internal static readonly string AggregationTypeError = ResourceLocalizer.GetStringOrSelf("Type not supported in aggregation: ");
		internal static readonly string AdditionTypeError = ResourceLocalizer.GetStringOrSelf("Type not supported in addition: ");
		internal static readonly string SubtractionTypeError = ResourceLocalizer.GetStringOrSelf("Type not supported in subtraction: ");
		internal static readonly string MultiplicationTypeError = ResourceLocalizer.GetStringOrSelf("Type not supported in multiplication: ");
		internal static readonly string DivisionTypeError = ResourceLocalizer.GetStringOrSelf("Type not supported in division: ");
		internal static readonly string ComparisonTypeError = ResourceLocalizer.GetStringOrSelf("Type not supported in comparison: ");
		internal static readonly string SquareRootTypeError = ResourceLocalizer.GetStringOrSelf("Type not supported in square root: ");

		/// <summary>
		/// These two are whole sentences that describe the object state under which an operation is
		/// refused: the object is closed or cannot be activated, or a transaction is in progress.
		/// </summary>
		internal static readonly string ClosedObjectOperationError = ResourceLocalizer.GetStringOrSelf("Operation is not allowed when the object is closed or cannot be activated due to incorrect property settings.");
		internal static readonly string TransactionInProgressError = ResourceLocalizer.GetStringOrSelf("Operation is not allowed when a transaction is in progress.");
		/// <summary>
		/// Begins with a space so that it can follow an activity name directly. For example,
		/// UpdateActivity + PropertySettingsNotAllowedSuffix gives "Update is not allowed with
		/// current property settings."
		/// </summary>
		internal static readonly string PropertySettingsNotAllowedSuffix = ResourceLocalizer.GetStringOrSelf(" is not allowed with current property settings.");
		/// <summary>
		/// The activity names below hold no punctuation and are meant to be joined with the suffix
		/// fields. For example, AddingRowActivity + NotAllowedSuffix + InInitializationSuffix reads
		/// "Adding a new row is not allowed in initialization".
		/// </summary>
		internal static readonly string AddingRowActivity = ResourceLocalizer.GetStringOrSelf("Adding a new row");
		internal static readonly string DeletingRowsActivity = ResourceLocalizer.GetStringOrSelf("Deleting rows");
		internal static readonly string ModifyingDataActivity = ResourceLocalizer.GetStringOrSelf("Modifying data");
		internal static readonly string UpdateActivity = ResourceLocalizer.GetStringOrSelf("Update");
		internal static readonly string FetchingDataActivity = ResourceLocalizer.GetStringOrSelf("Fetching data (Fill)");
		/// <summary>
		/// Both suffixes begin with a space and end without a full stop, so they can be chained
		/// after an activity name in either arrangement.
		/// </summary>
		internal static readonly string NotAllowedSuffix = ResourceLocalizer.GetStringOrSelf(" is not allowed");
		internal static readonly string InInitializationSuffix = ResourceLocalizer.GetStringOrSelf(" in initialization");
		internal static readonly string UpdateFailedMessage = ResourceLocalizer.GetStringOrSelf("Update failed.");
		/// <summary>
		/// The text quotes the ServiceClassName property and the RemoteDataService type by name.
		/// Nothing links these strings to the real members, so renaming either one leaves this
		/// message out of date until it is edited by hand.
		/// </summary>
		internal static readonly string ServiceClassNotFoundError = ResourceLocalizer.GetStringOrSelf("Type specified in the ServiceClassName property is either not found or is not derived from RemoteDataService.");
		internal static readonly string InvalidJoinFieldError = ResourceLocalizer.GetStringOrSelf("Invalid field in join condition: ");

		internal static readonly string ConnectFailedError = ResourceLocalizer.GetStringOrSelf("Failed to connect to the database.");
		/// <summary>
		/// Differs from the entry above only by the trailing "TableView: " label, after which the
		/// name of the view can be appended.
		/// </summary>
		internal static readonly string ConnectFailedTableViewError = ResourceLocalizer.GetStringOrSelf("Failed to connect to the database. TableView: ");
		/// <summary>
		/// The messages from here down to the next blank line report schema problems. Those ending
		/// in ": " expect the name of a table, relation or composite table to be appended, and the
		/// rest are complete sentences.
		/// </summary>
		internal static readonly string CircularExpressionError = ResourceLocalizer.GetStringOrSelf("Circular dependencies detected in calculation expressions.");
		internal static readonly string EmptyExpressionError = ResourceLocalizer.GetStringOrSelf("Empty expression.");
		internal static readonly string TableViewFieldOwnershipError = ResourceLocalizer.GetStringOrSelf("TableViewField must belong to the same CompositeTableDef.");
		internal static readonly string TableFieldOwnershipError = ResourceLocalizer.GetStringOrSelf("TableField must belong to the same Table.");
		internal static readonly string NoFieldsError = ResourceLocalizer.GetStringOrSelf("Object has no fields.");
		internal static readonly string IncorrectCompositeJoinsError = ResourceLocalizer.GetStringOrSelf("Incorrect joins in composite table: ");
		internal static readonly string TableNotFoundError = ResourceLocalizer.GetStringOrSelf("Table not found.");
		internal static readonly string MultiConnectionJoinError = ResourceLocalizer.GetStringOrSelf("Joins spanning multiple database connections are allowed only for the first table of each connection.");
		internal static readonly string UnmatchedFilterError = ResourceLocalizer.GetStringOrSelf("Some filter conditions do not apply to any TableView of this C1DataSet.");
		internal static readonly string InvalidRelationEndError = ResourceLocalizer.GetStringOrSelf("Invalid Parent or Child in the relation: ");
		internal static readonly string InvalidViewRelationError = ResourceLocalizer.GetStringOrSelf("Invalid view relation: ");
		internal static readonly string InvalidCompositeViewRelationError = ResourceLocalizer.GetStringOrSelf("Invalid view relation in composite table: ");
		internal static readonly string NoJoinConditionError = ResourceLocalizer.GetStringOrSelf("No join condition in relation: ");
		internal static readonly string NoTableViewsError = ResourceLocalizer.GetStringOrSelf("No TableView objects in CompositeTable: ");
		internal static readonly string CompositeDiagramLoopError = ResourceLocalizer.GetStringOrSelf("Composite table diagram contains loops: ");
		internal static readonly string MultipleParentsError = ResourceLocalizer.GetStringOrSelf("One of the TableView objects in a composite table diagram has multiple parents: ");
		internal static readonly string SingleParentRequirementError = ResourceLocalizer.GetStringOrSelf("All TableView objects in a composite table diagram except the first one must have exactly one parent.");
		internal static readonly string UnrelatedViewsError = ResourceLocalizer.GetStringOrSelf("Composite table diagram contains loops or unrelated TableView objects: ");
		internal static readonly string CompositeFieldTypeError = ResourceLocalizer.GetStringOrSelf("All fields of a composite table must be CompositeTableField objects.");
		/// <summary>
		/// This is the only message that carries a {0} placeholder, so it is formatted rather than
		/// joined. For example, string.Format(FieldNullOrEmptyError, "Name") gives "Field 'Name'
		/// cannot be null or empty." A translated resource must keep exactly {0}. A {1} would make
		/// a one-argument string.Format throw FormatException.
		/// </summary>
		internal static readonly string FieldNullOrEmptyError = ResourceLocalizer.GetStringOrSelf("Field '{0}' cannot be null or empty.");
		internal static readonly string NoTargetRowError = ResourceLocalizer.GetStringOrSelf("There is no target row for this operation.");
		internal static readonly string DataFieldOwnershipError = ResourceLocalizer.GetStringOrSelf("DataField does not belong to the same C1DataTable.");
		internal static readonly string TableRepresentationError = ResourceLocalizer.GetStringOrSelf("The C1DataTable must represent a Table.");

		/// <summary>
		/// The texts that end in "table " or "field " carry a trailing space so that a bare name
		/// can be appended. For example, EmptyDbTableNameError + "Orders" yields "DbTable property
		/// is empty in table Orders".
		/// </summary>
		internal static readonly string SchemaPathMissingError = ResourceLocalizer.GetStringOrSelf("Schema file path not specified.");
		internal static readonly string DuplicateTableLogicError = ResourceLocalizer.GetStringOrSelf("There already exists a C1TableLogic component for the table ");
		internal static readonly string DuplicateDataSetLogicError = ResourceLocalizer.GetStringOrSelf("There already exists a C1DataSetLogic component for the data set ");
		internal static readonly string EmptyDbFieldNameError = ResourceLocalizer.GetStringOrSelf("DbFieldName property is empty in field ");
		internal static readonly string EmptyDbTableNameError = ResourceLocalizer.GetStringOrSelf("DbTable property is empty in table ");
		internal static readonly string InvalidJoinFieldsRelationError = ResourceLocalizer.GetStringOrSelf("Invalid parent or child fields in a join condition in the relation: ");
		internal static readonly string EmptyViewNameAliasError = ResourceLocalizer.GetStringOrSelf("Both Name and alias are empty for TableView ");
		/// <summary>
		/// The four messages from here name the SQL statement (INSERT, DELETE, UPDATE) in upper
		/// case. They separate a missing value list from missing locator fields, which are needed
		/// to find the target record.
		/// </summary>
		internal static readonly string NoInsertFieldsError = ResourceLocalizer.GetStringOrSelf("There are no fields for database INSERT in table ");
		internal static readonly string NoDeleteLocatorFieldsError = ResourceLocalizer.GetStringOrSelf("There are no fields to locate the record for database DELETE in table ");
		internal static readonly string NoUpdateFieldsError = ResourceLocalizer.GetStringOrSelf("There are no fields for database UPDATE in table ");
		internal static readonly string NoUpdateLocatorFieldsError = ResourceLocalizer.GetStringOrSelf("There are no fields to locate the record for database UPDATE in table ");
		/// <summary>
		/// These three state the rules for RowStateFilter: ModifiedOriginal and ModifiedCurrent are
		/// not shown together, ModifiedOriginal is not shown for a child view, and ModifiedOriginal
		/// is shown only for a SimpleTable.
		/// </summary>
		internal static readonly string RowStateFilterConflictError = ResourceLocalizer.GetStringOrSelf("RowStateFilter can't show ModifiedOriginal and ModifiedCurrent at the same time.");
		internal static readonly string RowStateFilterChildError = ResourceLocalizer.GetStringOrSelf("RowStateFilter can't show ModifiedOriginal for a child view.");
		internal static readonly string RowStateFilterSimpleTableError = ResourceLocalizer.GetStringOrSelf("RowStateFilter can show ModifiedOriginal only for a SimpleTable.");
		internal static readonly string DefaultViewNameRequiredError = ResourceLocalizer.GetStringOrSelf("C1DataView.IsDefault=True requires non-empty C1DataView.TableViewName.");
		/// <summary>
		/// Refers to EndEdit by name: children cannot be added to a new parent row until its edit
		/// is ended.
		/// </summary>
		internal static readonly string NewRowChildrenError = ResourceLocalizer.GetStringOrSelf("Can't add children to a newly added parent row until EndEdit is called.");
		internal static readonly string RelationSchemaMismatchError = ResourceLocalizer.GetStringOrSelf("Parent and child of a relation belong to different schemas");
		internal static readonly string MultipleConnectionsCompositeError = ResourceLocalizer.GetStringOrSelf("Composite table with AllowMultipleConnections=false has tables belonging to different connections.");
		internal static readonly string DuplicatePrimaryKeyError = ResourceLocalizer.GetStringOrSelf("Adding this row would create a duplicate primary key row in the composite table.");
		/// <summary>
		/// The messages from here to the end of the block list the limits of virtual access mode.
		/// These cover a single connection, a valid primary key, valid sort fields, a unique
		/// FillSort, no views and no use as a child of a relation.
		/// </summary>
		internal static readonly string VirtualCompositeConnectionError = ResourceLocalizer.GetStringOrSelf("Composite table in virtual access mode can include only DBTables all belonging to a single Connection.");
		internal static readonly string VirtualPrimaryKeyError = ResourceLocalizer.GetStringOrSelf("Primary key not defined or invalid in virtual access mode.");
		internal static readonly string VirtualSortFieldsError = ResourceLocalizer.GetStringOrSelf("Invalid sort fields in virtual access mode.");
		/// <summary>
		/// The text itself tells the user how to resolve the problem, by appending the primary key
		/// to the end of FillSort so that the sort key becomes unique.
		/// </summary>
		internal static readonly string VirtualFillSortKeyError = ResourceLocalizer.GetStringOrSelf("FillSort does not define a unique key. It must be unique in virtual access mode. Add primary key to the end of FillSort to ensure uniqueness.");
		internal static readonly string VirtualViewsNotAllowedError = ResourceLocalizer.GetStringOrSelf("Views cannot be used with a table view in virtual mode (DataAccessMode = Virtual or VirtualUnlimited).");
		internal static readonly string VirtualChildRelationError = ResourceLocalizer.GetStringOrSelf("Virtual mode cannot be used in the child part of a parent-child relation (child must have TableView.DataAccessMode = Static).");

		/// <summary>
		/// These are short, general captions for a failed commit, with no name appended.
		/// </summary>
		internal static readonly string CommitRowError = ResourceLocalizer.GetStringOrSelf("Error when commiting the row to the database");
		internal static readonly string CommitFailedMessage = ResourceLocalizer.GetStringOrSelf("Commit failed");
		internal static readonly string ErrorsOccurredMessage = ResourceLocalizer.GetStringOrSelf("Errors occurred");

		/// <summary>
		/// The Conflicting… messages all end in ": " so that the names of the relations can be
		/// appended. Each names the property whose values disagree.
		/// </summary>
		internal static readonly string ConflictingCardinalityError = ResourceLocalizer.GetStringOrSelf("Conflicting cardinality in relations: ");
		internal static readonly string ConflictingEnforceConstraintsError = ResourceLocalizer.GetStringOrSelf("Conflicting EnforceConstraints property value in relations: ");
		internal static readonly string ConflictingDeleteCascadeError = ResourceLocalizer.GetStringOrSelf("Conflicting DeleteCascadeRule property value in relations: ");
		internal static readonly string ConflictingUpdateCascadeError = ResourceLocalizer.GetStringOrSelf("Conflicting UpdateCascadeRule property value in relations: ");
		internal static readonly string ConflictingUpdateServerError = ResourceLocalizer.GetStringOrSelf("Conflicting UpdateCascadeServer property value in relations: ");
		internal static readonly string PrimaryKeyFieldsMissingError = ResourceLocalizer.GetStringOrSelf("Not all table primary key fields included in TableView: ");
		/// <summary>
		/// Ends in a full sentence. Unlike the entry above it, it names no view, so it is used
		/// without anything appended.
		/// </summary>
		internal static readonly string PrimaryKeyRequiredError = ResourceLocalizer.GetStringOrSelf("Primary key not defined or invalid. Modifiable tables and table views must have primary keys.");

		/// <summary>
		/// These three texts each name the assembly that the user is asked to check. They differ
		/// only in the provider described and the file name given.
		/// </summary>
		internal static readonly string SqlServerCeConnectionError = ResourceLocalizer.GetStringOrSelf("Cannot create SqlServer Compact Data Provider connection object. Check that System.Data.SqlServerCe.dll is properly installed.");
		internal static readonly string OracleConnectionError = ResourceLocalizer.GetStringOrSelf("Cannot create Oracle Data Provider connection object. Check that Oracle.DataAccess.dll is properly installed.");
		internal static readonly string MicrosoftOracleConnectionError = ResourceLocalizer.GetStringOrSelf("Cannot create Microsoft Data Provider for Oracle connection object. Check that System.Data.OracleClient.dll is properly installed.");

		/// <summary>
		/// Mentions the PoolSize and PoolTimeout settings by name. It is a single sentence with
		/// nothing appended.
		/// </summary>
		internal static readonly string PoolTimeoutError = ResourceLocalizer.GetStringOrSelf("Server operation timed out. Not less than PoolSize objects are already created, and they have all been busy for PoolTimeout seconds (PoolTimeout is non-zero)");

		/// <summary>
		/// MemoryResident views carry a double requirement: the view itself must be ReadOnly, and
		/// so must every table it contains.
		/// </summary>
		internal static readonly string MemoryResidentReadOnlyError = ResourceLocalizer.GetStringOrSelf("MemoryResident table view must be ReadOnly and can contain only ReadOnly tables.");
        internal static readonly string UnsupportedSchemaVersionError = ResourceLocalizer.GetStringOrSelf("The schema is marked as a version not supported by the current version of C1DataObjects and cannot be loaded.");
        /// <summary>
        /// Unlike the entry above, this is a warning rather than an error. It says the schema can
        /// be loaded and will be written in the current format when saved.
        /// </summary>
        internal static readonly string LegacySchemaVersionWarning = ResourceLocalizer.GetStringOrSelf("The schema was saved with a previous version of C1DataObjects. When saved, it will be saved in the current version format.");

		/// <summary>
		/// The durations that appear in this text and the next are part of the literal wording.
		/// These fields are plain strings and are not read as numbers by anything in this class.
		/// </summary>
		internal static readonly string EvaluationModeDelayError = ResourceLocalizer.GetStringOrSelf("THIS EXCEPTION WILL NOT APPEAR IF YOU WAIT 10 SECONDS AND REFRESH THIS PAGE IN THE BROWSER. This web application was built with unlicensed version of C1DataObjects. It is functioning in evaluation mode. It requires a 10 sec pause before attempting to fill a data set after first request (also, it will only function for 30 minutes without restarting IIS).");
						   
		internal static readonly string EvaluationModeTimeLimitError = ResourceLocalizer.GetStringOrSelf("This web application was built with unlicensed version of C1DataObjects. It is functioning in evaluation mode. To continue using this application after 30 minutes, you must restart IIS.");

		/// <summary>
		/// Both cache rules use the condition CacheModeEnum != NotCached. One requires primary keys
		/// on tables and the other requires DataAccessMode = Static on table views.
		/// </summary>
		internal static readonly string CachedTableKeyError = ResourceLocalizer.GetStringOrSelf("Cached tables (CacheModeEnum != NotCached) must have primary keys.");
		internal static readonly string CachedTableViewAccessError = ResourceLocalizer.GetStringOrSelf("Cached table views (CacheModeEnum != NotCached) must have DataAccessMode = Static.");

		/// <summary>
		/// Each event in the GetRows, GetChildRows and GetParentRow group has its own pair of
		/// messages. One reports a row that belongs to the wrong view and the other reports an
		/// object that is not a valid row.
		/// </summary>
		internal static readonly string GetRowsForeignRowError = ResourceLocalizer.GetStringOrSelf("Row added to row list in GetRows event does not belong to the table view on which C1DataView is based.");
		internal static readonly string GetRowsInvalidRowError = ResourceLocalizer.GetStringOrSelf("Invalid row object added to row list in GetRows event.");
		internal static readonly string GetChildRowsForeignRowError = ResourceLocalizer.GetStringOrSelf("Row added to row list in GetChildRows event does not belong to the child table view.");
		internal static readonly string GetChildRowsInvalidRowError = ResourceLocalizer.GetStringOrSelf("Invalid row object added to row list in GetChildRows event.");
		/// <summary>
		/// Ends in ": " so that the relation name can be appended.
		/// </summary>
		internal static readonly string GetParentRowUnsupportedError = ResourceLocalizer.GetStringOrSelf("Relation does not support GetParentRow: ");
		internal static readonly string GetParentRowInvalidError = ResourceLocalizer.GetStringOrSelf("Invalid row object returned from GetParentRow event.");
		internal static readonly string GetParentRowForeignError = ResourceLocalizer.GetStringOrSelf("Row returned from GetParentRow event does not belong to the parent table view.");

		/// <summary>
		/// Ends in ": " so that the list of offending table names can follow it.
		/// </summary>
		internal static readonly string EnableConstraintsFailedError = ResourceLocalizer.GetStringOrSelf("Failed to enable constraints. One or more rows contain values violating non-null, unique, or foreign-key constraints in table(s): ");

		/// <summary>
		/// These two messages are about C1TableLogic.DataAdapter. It is allowed only when
		/// DbTable.DataMode = SqlBased, and it must derive from System.Data.Common.DbDataAdapter.
		/// </summary>
		internal static readonly string DataAdapterModeError = ResourceLocalizer.GetStringOrSelf("C1TableLogic.DataAdapter property can be specified only if DbTable.DataMode = SqlBased.");
		internal static readonly string DataAdapterBaseTypeError = ResourceLocalizer.GetStringOrSelf("C1TableLogic.DataAdapter must inherit from System.Data.Common.DbDataAdapter.");

		/// <summary>
		/// The messages up to the next blank line steer the user from per-table Update, GetChange,
		/// AcceptChanges and RejectChanges toward the whole-data-set calls whenever composite
		/// tables or 1-M relations are involved.
		/// </summary>
		internal static readonly string IndividualUpdateRelationError = ResourceLocalizer.GetStringOrSelf("Update or GetChange for individual tables used with 1-M relation in a composite table is not allowed. Use Update() to update the whole data set.");
		internal static readonly string IndividualCompositeUpdateError = ResourceLocalizer.GetStringOrSelf("Update or GetChange for individual composite tables is not allowed. Use Update() to update the whole data set.");

		internal static readonly string IndividualAcceptChangesError = ResourceLocalizer.GetStringOrSelf("AcceptChanges for individual tables used with 1-M relation in a composite table is not allowed. Use C1DataSet.AcceptChanges() to accept changes in the whole data set.");
		internal static readonly string IndividualRejectChangesError = ResourceLocalizer.GetStringOrSelf("RejectChanges for individual tables used with 1-M relation in a composite table is not allowed. Use C1DataSet.RejectChanges() to reject changes in the whole data set.");
		internal static readonly string AcceptChangesSimpleOnlyError = ResourceLocalizer.GetStringOrSelf("AcceptChanges is allowed only for data tables representing simple schema tables.");
		internal static readonly string RejectChangesSimpleOnlyError = ResourceLocalizer.GetStringOrSelf("RejectChanges is allowed only for data tables representing simple schema tables.");
		/// <summary>
		/// Ends in ": " so that the name of the simple table can be appended.
		/// </summary>
		internal static readonly string SimpleTableNotFoundError = ResourceLocalizer.GetStringOrSelf("Simple table not found or not used in the data set: ");

		/// <summary>
		/// The text lists the two ways a connection in DynamicConnections may be created.
		/// </summary>
		internal static readonly string DynamicConnectionCreationError = ResourceLocalizer.GetStringOrSelf("Connections added to DynamicConnections must be created with Connection.Clone or new *Connection(null).");

		/// <summary>
		/// The provider messages from here end in "=" with no space, so the configured value is
		/// joined directly. For example, ProviderAssemblyNotFoundError + "X.dll" gives "Data
		/// provider DLL not found. AssemblyName=X.dll".
		/// </summary>
		internal static readonly string ProviderAssemblyNameMissingError = ResourceLocalizer.GetStringOrSelf("Data provider DLL name (CustomProviderInfo.AssemblyName) not specified");
		internal static readonly string ProviderAssemblyNotFoundError = ResourceLocalizer.GetStringOrSelf("Data provider DLL not found. AssemblyName=");
		internal static readonly string ProviderConnectionTypeMissingError = ResourceLocalizer.GetStringOrSelf("Connection type not found in the data provider DLL. ConnectionTypeName=");
		internal static readonly string ProviderCommandTypeMissingError = ResourceLocalizer.GetStringOrSelf("Command type not found in the data provider DLL. CommandTypeName=");
		internal static readonly string ProviderParameterTypeMissingError = ResourceLocalizer.GetStringOrSelf("Parameter type not found in the data provider DLL. ParameterTypeName=");
		internal static readonly string CustomImportNotSupportedError = ResourceLocalizer.GetStringOrSelf("Database structure import is not supported for ConnectionType=Custom.");

		/// <summary>
		/// These four describe misuse of the call sequence StorageChangeBegin, StorageChangeEnd and
		/// StorageChanged. They cover calling one of them twice, and calling StorageChangeBegin too
		/// late or not at all.
		/// </summary>
		internal static readonly string StorageChangeBeginRepeatError = ResourceLocalizer.GetStringOrSelf("StorageChangeBegin has already been called.");
		internal static readonly string StorageChangeBeginMissingError = ResourceLocalizer.GetStringOrSelf("StorageChangeBegin has not been called.");
		internal static readonly string StorageChangeEndRepeatError = ResourceLocalizer.GetStringOrSelf("StorageChangeEnd has already been called.");
		internal static readonly string StorageChangedRepeatError = ResourceLocalizer.GetStringOrSelf("StorageChanged has already been called.");

		internal static readonly string GetDefaultRowsVirtualError = ResourceLocalizer.GetStringOrSelf("Table views in virtual mode are not allowed in GetDefaultTableViewRows method.");
		internal static readonly string SetTableViewRowsVirtualError = ResourceLocalizer.GetStringOrSelf("Table views in virtual mode are not allowed in SetTableViewRows method.");
		/// <summary>
		/// The three texts up to the next blank line describe what tableRows must look like for a
		/// composite table view. Each element must be a C1DataRow or a collection, and each
		/// collection must hold one row for each main constituent simple table.
		/// </summary>
		internal static readonly string CompositeTableRowsFormatError = ResourceLocalizer.GetStringOrSelf("For a composite table view, each element of tableRows must be an array of rows of constituent simple tables.");
		internal static readonly string TableRowElementTypeError = ResourceLocalizer.GetStringOrSelf("An element of tableRows is neither a C1DataRow and an ICollection.");
		internal static readonly string TableRowCountMismatchError = ResourceLocalizer.GetStringOrSelf("The number of elements (table rows) in a collection element of tableRows is not equal to the number of main constituent simple tables in the composite table view.");

		internal static readonly string InvalidSortVariableError = ResourceLocalizer.GetStringOrSelf("Invalid variable in Sort: ");

		/// <summary>
		/// The serialization messages up to the next blank line cover the properties that must
		/// match between data sets. These are DataLibrary, SchemaClassName, SchemaDef and
		/// DataSetDef.
		/// </summary>
		internal static readonly string SerializationRequirementsError = ResourceLocalizer.GetStringOrSelf("C1DataSet can be serialized only if it has non-empty DataLibrary property and empty SchemaDef property.");
		internal static readonly string InvalidDataLibraryError = ResourceLocalizer.GetStringOrSelf("C1DataSet.DataLibrary/SchemaClassName properties have invalid values or the class they represent does not contain a public C1SchemaDef component.");
		internal static readonly string EmptyDataSetDefError = ResourceLocalizer.GetStringOrSelf("C1DataSet cannot be serialized with empty DataSetDef property.");
		internal static readonly string DataLibraryMismatchError = ResourceLocalizer.GetStringOrSelf("C1DataSet has DataLibrary, SchemaClassName or DataSetDef different from this data set.");
		internal static readonly string SelfAssignmentError = ResourceLocalizer.GetStringOrSelf("Can't assign a data set to itself.");
		internal static readonly string MergeParameterRowsError = ResourceLocalizer.GetStringOrSelf("Parameter data set in Merge can contain only simple table rows. Table views and composite tables must be empty.");
		internal static readonly string UpdateWithoutParametersError = ResourceLocalizer.GetStringOrSelf("Only Update() without parameters can be called for a data set obtained from GetChanges().");
		internal static readonly string SerializedLibraryMismatchError = ResourceLocalizer.GetStringOrSelf("Serialized data set belongs to a different data library, according to its properties DataLibrary/SchemaClassName/DataSetDef.");

		/// <summary>
		/// The five messages from here express one required order. DbConnection is set first, then
		/// DbTransaction, neither may be set after Open created it, and the transaction's
		/// Connection must be the same DbConnection.
		/// </summary>
		internal static readonly string SetDbConnectionAfterOpenError = ResourceLocalizer.GetStringOrSelf("Can't set Connection.DbConnection after DbConnection was created automatically in Open.");
		internal static readonly string SetDbTransactionAfterOpenError = ResourceLocalizer.GetStringOrSelf("Can't set Connection.DbTransaction after DbTransaction was started automatically in Open.");
		internal static readonly string DbConnectionOrderError = ResourceLocalizer.GetStringOrSelf("Set Connection.DbConnection before setting Connection.DbTransaction.");
		internal static readonly string DbTransactionOrderError = ResourceLocalizer.GetStringOrSelf("Can't set Connection.DbTransaction for DbConnection opened automatically in Open. Set Connection.DbConnection before setting Connection.DbTransaction.");
		internal static readonly string TransactionConnectionMismatchError = ResourceLocalizer.GetStringOrSelf("IDbTransaction.Connection is not equal to Connection.DbConnection.");

		internal static readonly string DerivedSerializationError = ResourceLocalizer.GetStringOrSelf("Objects of a C1DataSet-derived class cannot be serialized. Only C1DataSet is serializable.");

		/// <summary>
		/// The text tells the user to check that the data provider and the calling assemblies use
		/// the same System.Data assembly version.
		/// </summary>
		internal static readonly string DatabaseOpenFailedError = ResourceLocalizer.GetStringOrSelf("Could not open database connection. Make sure that .NET data provider and calling assemblies use the same System.Data assembly version.");

		internal static readonly string DuplicateDefaultViewError = ResourceLocalizer.GetStringOrSelf("There is another default C1DataView for this view.");

		internal static readonly string InvalidRowTypeError = ResourceLocalizer.GetStringOrSelf("Invalid row type. Must be a descendant of the C1DataRow class.");

		#region Design
		/// <summary>
		/// This is a rectangular object array with five rows of four cells: flag value,
		/// ExpressionKind value, bool, and description text. Every cell is boxed, so a reader must
		/// cast each one back to its type, and GetLength(0) gives the row count. Each bool cell
		/// here is false. In a rectangular initializer every row must have the same number of
		/// cells, so a row with a different count fails to compile.
		/// </summary>
		internal static readonly object[,] ListChangedFlagsTable = new object[,]{
			{ListChangedFlags.None, ExpressionKind.First, false, ResourceLocalizer.GetStringOrSelf("Indicates that no flags are set (default), the method of sending notifications is optimized, but may not work with some non-C1 bound controls, because it's not ADO.NET-compatible.")},
			{ListChangedFlags.SuppressInEditMode, ExpressionKind.Second, false, ResourceLocalizer.GetStringOrSelf("Indicates that notifications are not sent while in edit mode.")},
			{ListChangedFlags.NotifyEndEdit, ExpressionKind.Second, false, ResourceLocalizer.GetStringOrSelf("Indicates that notifications are sent on exiting edit mode, in EndEdit.")},
			{ListChangedFlags.NotifyAddNewTwice, ExpressionKind.Second, false, ResourceLocalizer.GetStringOrSelf("Indicates that a second ListChangedType.ItemAdded notification is sent when an added row exits 'new' state (on EndAddNew).")},
			{ListChangedFlags.AdoNet, ExpressionKind.Third, false, ResourceLocalizer.GetStringOrSelf("Indicates that the method of sending notifications is ADO.NET-compatible.")}
		};
		/// <summary>
		/// Uses the same four-column layout as ListChangedFlagsTable but has four rows. It includes
		/// both the None and All values next to the two individual flags, and each bool cell is
		/// false.
		/// </summary>
		internal static readonly object[,] AssemblyFlagsTable = new object[,]{
			{DataObjectsAssemblyFlags.None, ExpressionKind.Third, false, ResourceLocalizer.GetStringOrSelf("Indicates that no flags are set.")},
			{DataObjectsAssemblyFlags.DataSetNamespaces, ExpressionKind.Second, false, ResourceLocalizer.GetStringOrSelf("Indicates that each data set has its own namespace.")},
			{DataObjectsAssemblyFlags.StaticNameFields, ExpressionKind.Second, false, ResourceLocalizer.GetStringOrSelf("Indicates that static fields for field, table, table view and relation names are to be generated.")},
			{DataObjectsAssemblyFlags.All, ExpressionKind.Third, false, ResourceLocalizer.GetStringOrSelf("Indicates that all flags are set.")}
		};
		#endregion

		#region Fields
		internal static readonly string ValidationToken = "YOUR_VALIDATION_KEY";
		/// <summary>
		/// Unlike the messages above, the literals in this region are assigned directly and never
		/// passed to ResourceLocalizer, so their values do not change with culture.
		/// </summary>
		internal static readonly string SchemaDefClassName = "C1SchemaDef";
		/// <summary>
		/// These prefixes are joined to a name. For example, TablePrefix + "Orders" gives
		/// "table_Orders", and DataSetPrefix + "Main" gives "dataset_Main".
		/// </summary>
		internal static readonly string TablePrefix = "table_";
		internal static readonly string DataSetPrefix = "dataset_";
		internal static readonly string DataSchemaName = "C1DataSchema";
		/// <summary>
		/// Stored in upper case as written. A comparison with a file name in a different case
		/// matches only if the caller compares without regard to case.
		/// </summary>
		internal static readonly string DllExtension = ".DLL";

		/// <summary>
		/// These short provider names are fixed identifiers, separate from the longer provider
		/// descriptions in the connection error messages above.
		/// </summary>
		internal static readonly string OleDbProviderName = "OLE DB";
		internal static readonly string SqlServerProviderName = "SqlServer";
		internal static readonly string SqlServerCeProviderName = "SqlServerCe";
		internal static readonly string OracleProviderName = "Oracle";
		internal static readonly string MicrosoftOracleProviderName = "MSOracle";
		internal static readonly string CustomProviderName = "Custom";

		/// <summary>
		/// These plain names are used as they stand. None of them has a separator or a placeholder.
		/// </summary>
		internal static readonly string SimpleRefName = "SimpleRef";
		internal static readonly string ComplexRefName = "ComplexRef";
		internal static readonly string ComplexDefRefName = "ComplexDefRef";
		internal static readonly string BaseRefName = "BaseRef";
		internal static readonly string DataSetTypeName = "C1DataSet";

		/// <summary>
		/// Takes two values through string.Format. For example,
		/// string.Format(SchemaSessionKeyFormat, "A", "B") gives "_C1Data_A:B:_SchemaKeyInSession".
		/// </summary>
		internal static readonly string SchemaSessionKeyFormat = "_C1Data_{0}:{1}:_SchemaKeyInSession";
		/// <summary>
		/// Has the same shape as the schema key but a different final segment, so for the same two
		/// arguments the schema key and the pool key are always distinct strings.
		/// </summary>
		internal static readonly string PoolSessionKeyFormat = "_C1Data_{0}:{1}:_PoolKeyInSession";

		/// <summary>
		/// The value ends in an escaped double-quote character, so the text that follows it starts
		/// a quoted value. The closing quote is not part of this prefix and has to be added after
		/// the value.
		/// </summary>
		internal static readonly string ExtendedPropertiesPrefix = "Extended Properties=\"";
		internal static readonly string VssSessionPrefix = "_EffVSS_";

		#endregion
	}
}
