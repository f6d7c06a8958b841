/*
 * Central store of message texts, flag description tables, and fixed name and key strings used
 * across the data library. Every member is a static readonly field set once in the static
 * constructor, which the runtime runs before the first access to the class. Message texts and
 * descriptions pass through ResourceLocalizer.GetStringOrSelf with the English text as the
 * argument. Identifiers, prefixes and key formats are assigned as literals and never go through
 * it. Several messages end in a separator, or begin with a space, so that callers can join them
 * with other text.
 */
namespace C1.Data {
	using System;
	using System.Data;
	using System.Collections;
	using System.Xml.Serialization;
	using System.ComponentModel;

	/// <summary>
	/// Holds only static members. The public instance constructor adds nothing, so the class is
	/// used through its fields rather than through instances.
	/// </summary>
	internal class ResourceStrings {
		/// <summary>
		/// Failures to locate a row during a database update and during the refresh after it, plus
		/// the text used when event code cancels an action.
		/// </summary>
		internal static readonly string ConcurrencyUpdateMessage;
		internal static readonly string RefreshRowNotFoundMessage;
		internal static readonly string ActionCanceledMessage;
		/// <summary>
		/// Caption texts: a product name and the title used when errors are shown. Both go through
		/// the localizer like the messages.
		/// </summary>
		internal static readonly string ProductName;
		internal static readonly string ProductErrorTitle;
		/// <summary>
		/// Fallback display words for objects or values that have no name or no setting.
		/// </summary>
		internal static readonly string NotSpecifiedText;
		internal static readonly string UnnamedText;
		/// <summary>
		/// Most messages from here through SquareRootTypeNotSupportedMessage end in ': ' so the
		/// item at fault can be appended; InvalidVariableMessage followed by X reads 'Invalid
		/// variable: X' in English. InvalidParentRowMessage is a complete phrase without the
		/// separator.
		/// </summary>
		internal static readonly string InvalidVariableMessage;
		internal static readonly string InvalidParentRowMessage;
		internal static readonly string ChildQualifierAggregateMessage;
		/// <summary>
		/// One message for each operation that rejects an operand type: aggregation, the four
		/// arithmetic operations, comparison and square root.
		/// </summary>
		internal static readonly string AggregationTypeNotSupportedMessage;
		internal static readonly string AdditionTypeNotSupportedMessage;
		internal static readonly string SubtractionTypeNotSupportedMessage;
		internal static readonly string MultiplicationTypeNotSupportedMessage;
		internal static readonly string DivisionTypeNotSupportedMessage;
		internal static readonly string ComparisonTypeNotSupportedMessage;
		internal static readonly string SquareRootTypeNotSupportedMessage;
		/// <summary>
		/// Two full-sentence state errors, one for a closed object and one for an open transaction.
		/// PropertySettingNotAllowedMessage instead starts with a space, so it reads correctly only
		/// after a subject such as a property name.
		/// </summary>
		internal static readonly string ObjectClosedMessage;
		internal static readonly string TransactionInProgressMessage;
		internal static readonly string PropertySettingNotAllowedMessage;
		/// <summary>
		/// Operation names meant to be combined with the suffixes below. Each suffix begins with a
		/// space, so 'Adding a new row' + ' is not allowed' + ' in initialization' gives 'Adding a
		/// new row is not allowed in initialization' in English.
		/// </summary>
		internal static readonly string AddingRowOperation;
		internal static readonly string DeletingRowsOperation;
		internal static readonly string ModifyingDataOperation;
		internal static readonly string UpdateOperation;
		internal static readonly string FetchingDataOperation;
		internal static readonly string NotAllowedSuffix;
		internal static readonly string InInitializationSuffix;
		/// <summary>
		/// Covers update failure, a service type that is missing or wrongly derived, an invalid
		/// join field, and two connection failures. The second connection message ends with
		/// 'TableView: ' so a view name can follow.
		/// </summary>
		internal static readonly string UpdateFailedMessage;
		internal static readonly string ServiceClassNotFoundMessage;
		internal static readonly string InvalidJoinFieldMessage;
		internal static readonly string ConnectFailedMessage;
		internal static readonly string ConnectFailedTableViewMessage;
		/// <summary>
		/// Calculation expression errors: circular references between expressions, and an empty
		/// expression.
		/// </summary>
		internal static readonly string CircularDependencyMessage;
		internal static readonly string EmptyExpressionMessage;
		/// <summary>
		/// Ownership rules: a TableViewField must belong to the same composite table definition,
		/// and a TableField to the same Table. Both are full sentences with nothing appended.
		/// </summary>
		internal static readonly string TableViewFieldOwnerMessage;
		internal static readonly string TableFieldOwnerMessage;
		/// <summary>
		/// General schema structure errors. IncorrectJoinsMessage ends in ': ' for the composite
		/// table name, and FilterConditionsMessage covers filter conditions that match no
		/// TableView.
		/// </summary>
		internal static readonly string NoFieldsMessage;
		internal static readonly string IncorrectJoinsMessage;
		internal static readonly string TableNotFoundMessage;
		internal static readonly string MultiConnectionJoinMessage;
		internal static readonly string FilterConditionsMessage;
		/// <summary>
		/// Relation and composite diagram errors. The diagram rules stated here are: no loops, no
		/// view with several parents, exactly one parent for every view except the first, and no
		/// unrelated views.
		/// </summary>
		internal static readonly string InvalidRelationParentChildMessage;
		internal static readonly string InvalidViewRelationMessage;
		internal static readonly string InvalidCompositeViewRelationMessage;
		internal static readonly string NoJoinConditionMessage;
		internal static readonly string NoTableViewsMessage;
		internal static readonly string CompositeDiagramLoopMessage;
		internal static readonly string MultipleParentsMessage;
		internal static readonly string SingleParentRequiredMessage;
		internal static readonly string UnrelatedViewsMessage;
		/// <summary>
		/// Composite table fields must be CompositeTableField objects. FieldNullOrEmptyMessage
		/// holds a {0} placeholder for String.Format, so with 'Name' as the argument it gives
		/// "Field 'Name' cannot be null or empty." in English. A translation that drops the
		/// placeholder also drops the name.
		/// </summary>
		internal static readonly string CompositeFieldTypeMessage;
		internal static readonly string FieldNullOrEmptyMessage;
		/// <summary>
		/// Missing target row, a DataField from another C1DataTable, and a C1DataTable that does
		/// not represent a Table.
		/// </summary>
		internal static readonly string NoTargetRowMessage;
		internal static readonly string DataFieldOwnerMessage;
		internal static readonly string DataTableRepresentsTableMessage;
		/// <summary>
		/// Missing schema file path, then two duplicate-component errors. The duplicate-component
		/// messages end in a space so the table or data set name can follow directly.
		/// </summary>
		internal static readonly string SchemaPathMissingMessage;
		internal static readonly string TableLogicExistsMessage;
		internal static readonly string DataSetLogicExistsMessage;
		/// <summary>
		/// Missing database names and statement-building errors. Each ends in a space after
		/// 'field', 'table' or 'TableView' so the object name can be appended. The four INSERT,
		/// DELETE and UPDATE messages report that no fields were found to write or to locate the
		/// record.
		/// </summary>
		internal static readonly string DbFieldNameEmptyMessage;
		internal static readonly string DbTableEmptyMessage;
		internal static readonly string InvalidJoinFieldsRelationMessage;
		internal static readonly string TableViewNameEmptyMessage;
		internal static readonly string NoInsertFieldsMessage;
		internal static readonly string NoDeleteLocateFieldsMessage;
		internal static readonly string NoUpdateFieldsMessage;
		internal static readonly string NoUpdateLocateFieldsMessage;
		/// <summary>
		/// RowStateFilter limits: ModifiedOriginal and ModifiedCurrent cannot be shown together,
		/// ModifiedOriginal is not allowed for a child view, and ModifiedOriginal is shown only for
		/// a SimpleTable.
		/// </summary>
		internal static readonly string RowStateFilterConflictMessage;
		internal static readonly string RowStateFilterChildMessage;
		internal static readonly string RowStateFilterSimpleTableMessage;
		/// <summary>
		/// A default C1DataView needs a non-empty TableViewName. DuplicateDefaultViewMessage
		/// further down rejects a second default view for the same view.
		/// </summary>
		internal static readonly string DefaultViewNameRequiredMessage;
		/// <summary>
		/// Rules for rows and relations: children of a newly added parent wait for EndEdit, both
		/// ends of a relation share one schema, and a composite table with AllowMultipleConnections
		/// off uses one connection. Adding a row may not create a duplicate composite primary key.
		/// </summary>
		internal static readonly string NewParentChildAddMessage;
		internal static readonly string RelationSchemaMismatchMessage;
		internal static readonly string CompositeConnectionMismatchMessage;
		internal static readonly string DuplicatePrimaryKeyMessage;
		/// <summary>
		/// Virtual access mode limits: composite tables may hold only database tables on a single
		/// connection, a valid primary key is required, sort fields must be valid, FillSort must be
		/// unique, views are not allowed, and the mode cannot be used on the child side of a
		/// relation.
		/// </summary>
		internal static readonly string VirtualCompositeTablesMessage;
		internal static readonly string VirtualPrimaryKeyMessage;
		internal static readonly string VirtualSortFieldsMessage;
		internal static readonly string FillSortUniqueKeyMessage;
		internal static readonly string VirtualViewsMessage;
		internal static readonly string VirtualChildRelationMessage;
		/// <summary>
		/// Commit errors and the generic errors text, followed by the conflicting-relation-setting
		/// messages. Each conflicting-setting message ends in ': ' for the relation list.
		/// </summary>
		internal static readonly string CommitRowErrorMessage;
		internal static readonly string CommitFailedMessage;
		internal static readonly string ErrorsOccurredMessage;
		internal static readonly string ConflictingCardinalityMessage;
		internal static readonly string ConflictingEnforceConstraintsMessage;
		internal static readonly string ConflictingDeleteCascadeMessage;
		internal static readonly string ConflictingUpdateCascadeMessage;
		internal static readonly string ConflictingUpdateCascadeServerMessage;
		/// <summary>
		/// Primary key requirements: every table key field must appear in the TableView named after
		/// the ': ', and modifiable tables and views must have a key.
		/// </summary>
		internal static readonly string PrimaryKeyFieldsMissingMessage;
		internal static readonly string PrimaryKeyRequiredMessage;
		/// <summary>
		/// Provider load failures. Each names the assembly that has to be installed before that
		/// provider's connection object can be created.
		/// </summary>
		internal static readonly string SqlServerCeLoadErrorMessage;
		internal static readonly string OracleLoadErrorMessage;
		internal static readonly string MsOracleLoadErrorMessage;
		/// <summary>
		/// Timeout raised when at least PoolSize objects exist, all of them stay busy for
		/// PoolTimeout seconds, and PoolTimeout is non-zero.
		/// </summary>
		internal static readonly string PoolTimeoutMessage;
		/// <summary>
		/// A MemoryResident view must be ReadOnly and may contain only ReadOnly tables.
		/// </summary>
		internal static readonly string MemoryResidentViewMessage;
		/// <summary>
		/// Schema version texts: one rejects a schema version that cannot be loaded, the other
		/// warns that an older schema will be saved in the current format.
		/// </summary>
		internal static readonly string UnsupportedSchemaVersionMessage;
		internal static readonly string LegacySchemaVersionMessage;
		/// <summary>
		/// Two evaluation-mode texts. Like the other messages, they are localized and contain no
		/// formatting placeholders.
		/// </summary>
		internal static readonly string EvaluationExceptionMessage;
		internal static readonly string EvaluationLimitMessage;
		/// <summary>
		/// Cache rules: tables with a CacheModeEnum other than NotCached need primary keys, and
		/// such table views need DataAccessMode = Static.
		/// </summary>
		internal static readonly string CachedTablePrimaryKeyMessage;
		internal static readonly string CachedViewAccessModeMessage;
		/// <summary>
		/// Checks on rows supplied by the GetRows, GetChildRows and GetParentRow events: each must
		/// be a valid row object and belong to the expected table view.
		/// GetParentRowUnsupportedMessage ends in ': ' for the relation.
		/// </summary>
		internal static readonly string GetRowsInvalidRowMessage;
		internal static readonly string GetRowsInvalidObjectMessage;
		internal static readonly string GetChildRowsNotChildViewMessage;
		internal static readonly string GetChildRowsInvalidObjectMessage;
		internal static readonly string GetParentRowUnsupportedMessage;
		internal static readonly string GetParentRowInvalidObjectMessage;
		internal static readonly string GetParentRowWrongViewMessage;
		/// <summary>
		/// Failure to enable constraints. The message ends in ': ' for the list of tables holding
		/// rows that break non-null, unique or foreign-key constraints.
		/// </summary>
		internal static readonly string EnableConstraintsFailedMessage;
		/// <summary>
		/// DataAdapter rules: it may be set only when DbTable.DataMode is SqlBased, and it must
		/// derive from System.Data.Common.DbDataAdapter.
		/// </summary>
		internal static readonly string DataAdapterRequiresSqlBasedMessage;
		internal static readonly string DataAdapterTypeMessage;
		/// <summary>
		/// Scope rules for Update, GetChanges, AcceptChanges and RejectChanges. Individual tables
		/// in a 1-M composite relation, and individual composite tables, must go through the whole
		/// data set, and accept or reject apply only to simple schema tables.
		/// </summary>
		internal static readonly string UpdateIndividualTableMessage;
		internal static readonly string UpdateIndividualCompositeMessage;
		internal static readonly string AcceptChangesIndividualTableMessage;
		internal static readonly string RejectChangesIndividualTableMessage;
		internal static readonly string AcceptChangesSimpleOnlyMessage;
		internal static readonly string RejectChangesSimpleOnlyMessage;
		/// <summary>
		/// Simple table lookup failure, ending in ': ' for the table name.
		/// </summary>
		internal static readonly string SimpleTableNotFoundMessage;
		/// <summary>
		/// How dynamic connections must be created, then custom provider loading. The
		/// assembly-not-found message and each of the three type-not-found messages end in '=' so
		/// the missing name can follow.
		/// </summary>
		internal static readonly string DynamicConnectionCloneMessage;
		internal static readonly string ProviderAssemblyNameMissingMessage;
		internal static readonly string ProviderAssemblyNotFoundMessage;
		internal static readonly string ProviderConnectionTypeNotFoundMessage;
		internal static readonly string ProviderCommandTypeNotFoundMessage;
		internal static readonly string ProviderParameterTypeNotFoundMessage;
		/// <summary>
		/// Structure import is not available for the Custom connection type.
		/// </summary>
		internal static readonly string CustomImportUnsupportedMessage;
		/// <summary>
		/// Call-order errors for storage change notifications: StorageChangeBegin must come first
		/// and only once, and StorageChangeEnd and StorageChanged may each be reported only once.
		/// </summary>
		internal static readonly string StorageChangeBeginRepeatMessage;
		internal static readonly string StorageChangeBeginMissingMessage;
		internal static readonly string StorageChangeEndRepeatMessage;
		internal static readonly string StorageChangedRepeatMessage;
		/// <summary>
		/// GetDefaultTableViewRows and SetTableViewRows reject views in virtual mode. The three
		/// messages after these describe the shape of tableRows: for a composite view, each element
		/// is a collection holding one row per main constituent simple table.
		/// </summary>
		internal static readonly string VirtualGetDefaultRowsMessage;
		internal static readonly string VirtualSetRowsMessage;
		internal static readonly string CompositeRowsArrayMessage;
		internal static readonly string InvalidRowsElementMessage;
		internal static readonly string RowsElementCountMessage;
		/// <summary>
		/// Sort expression variable error, ending in ': ' for the variable.
		/// </summary>
		internal static readonly string InvalidSortVariableMessage;
		/// <summary>
		/// Serialization preconditions for C1DataSet: a non-empty DataLibrary with an empty
		/// SchemaDef, a valid schema class, a non-empty DataSetDef, and matching library settings
		/// on both sides. Derived classes are not serializable.
		/// </summary>
		internal static readonly string SerializeRequiresLibraryMessage;
		internal static readonly string InvalidSchemaClassMessage;
		internal static readonly string SerializeRequiresDataSetDefMessage;
		internal static readonly string DataSetDefMismatchMessage;
		/// <summary>
		/// Data set assignment and merge rules: no self-assignment, Merge accepts only simple table
		/// rows, and a data set obtained from GetChanges accepts only a parameterless Update.
		/// </summary>
		internal static readonly string SelfAssignmentMessage;
		internal static readonly string MergeSimpleRowsOnlyMessage;
		internal static readonly string UpdateWithoutParametersMessage;
		internal static readonly string SerializedLibraryMismatchMessage;
		/// <summary>
		/// Setting order for connection and transaction: DbConnection is set before DbTransaction,
		/// neither may be set after Open created it automatically, and the transaction's Connection
		/// must equal DbConnection.
		/// </summary>
		internal static readonly string SetDbConnectionAfterOpenMessage;
		internal static readonly string SetDbTransactionAfterOpenMessage;
		internal static readonly string SetConnectionBeforeTransactionMessage;
		internal static readonly string SetTransactionAutoOpenedMessage;
		internal static readonly string TransactionConnectionMismatchMessage;
		internal static readonly string DerivedSerializationMessage;
		/// <summary>
		/// Open failure, a second default C1DataView, and a row type that does not derive from
		/// C1DataRow.
		/// </summary>
		internal static readonly string OpenConnectionFailedMessage;
		internal static readonly string DuplicateDefaultViewMessage;
		internal static readonly string InvalidRowTypeMessage;
		/// <summary>
		/// Two description tables, one per flags enum. The static constructor fills them, and their
		/// column layout is given there.
		/// </summary>
		internal static readonly object[,] ListChangedFlagsTable;
		internal static readonly object[,] DataObjectsAssemblyFlagsTable;
		/// <summary>
		/// Fixed names, prefixes, provider identifiers and key formats. They are assigned as
		/// literals and never localized.
		/// </summary>
		internal static readonly string ProtectionToken;
		internal static readonly string SchemaDefClassName;
		internal static readonly string TablePrefix;
		internal static readonly string DataSetPrefix;
		internal static readonly string DataSchemaName;
		internal static readonly string DllExtension;
		internal static readonly string OleDbProviderName;
		internal static readonly string SqlServerProviderName;
		internal static readonly string SqlServerCeProviderName;
		internal static readonly string OracleProviderName;
		internal static readonly string MsOracleProviderName;
		internal static readonly string CustomProviderName;
		internal static readonly string SimpleRefName;
		internal static readonly string ComplexRefName;
		internal static readonly string ComplexDefRefName;
		internal static readonly string BaseRefName;
		internal static readonly string DataSetTypeName;
		internal static readonly string SchemaSessionKeyFormat;
		internal static readonly string PoolSessionKeyFormat;
		internal static readonly string ExtendedPropertiesPrefix;
		internal static readonly string EffectiveStateKey;

		/// <summary>
		/// Instances carry no state. Constructing one still runs the static constructor first if it
		/// has not already run.
		/// </summary>
		public ResourceStrings() {
		}

		/// <summary>
		/// Runs once per application domain before any field is read. If any call here throws, the
		/// runtime raises TypeInitializationException, and every later access to the class fails
		/// the same way.
		/// </summary>
		static  ResourceStrings() {
			// Each localized value comes from one GetStringOrSelf call whose only argument is the
			// English text, so rewording a literal changes what the localizer receives.
			ConcurrencyUpdateMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Can't locate row for updating. It must have been changed by another user");
			RefreshRowNotFoundMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Can't locate row for refreshing after update");
			ActionCanceledMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Action canceled by event code.");
			ProductName = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1 DataObjects");
			ProductErrorTitle = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1 DataObjects Error");
			NotSpecifiedText = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Not specified");
			UnnamedText = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Unnamed");
			InvalidVariableMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid variable: ");
			InvalidParentRowMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid parent row");
			ChildQualifierAggregateMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Child qualifier is not allowed in aggregation over all rows: ");
			AggregationTypeNotSupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Type not supported in aggregation: ");
			AdditionTypeNotSupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Type not supported in addition: ");
			SubtractionTypeNotSupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Type not supported in subtraction: ");
			MultiplicationTypeNotSupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Type not supported in multiplication: ");
			DivisionTypeNotSupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Type not supported in division: ");
			ComparisonTypeNotSupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Type not supported in comparison: ");
			SquareRootTypeNotSupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Type not supported in square root: ");
			ObjectClosedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Operation is not allowed when the object is closed or cannot be activated due to incorrect property settings.");
			TransactionInProgressMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Operation is not allowed when a transaction is in progress.");
			PropertySettingNotAllowedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf(" is not allowed with current property settings.");
			AddingRowOperation = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Adding a new row");
			DeletingRowsOperation = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Deleting rows");
			ModifyingDataOperation = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Modifying data");
			UpdateOperation = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Update");
			FetchingDataOperation = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Fetching data (Fill)");
			NotAllowedSuffix = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf(" is not allowed");
			InInitializationSuffix = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf(" in initialization");
			UpdateFailedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Update failed.");
			ServiceClassNotFoundMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Type specified in the ServiceClassName property is either not found or is not derived from RemoteDataService.");
			InvalidJoinFieldMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid field in join condition: ");
			ConnectFailedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Failed to connect to the database.");
			ConnectFailedTableViewMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Failed to connect to the database. TableView: ");
			CircularDependencyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Circular dependencies detected in calculation expressions.");
			EmptyExpressionMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Empty expression.");
			TableViewFieldOwnerMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("TableViewField must belong to the same CompositeTableDef.");
			TableFieldOwnerMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("TableField must belong to the same Table.");
			NoFieldsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Object has no fields.");
			IncorrectJoinsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Incorrect joins in composite table: ");
			TableNotFoundMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Table not found.");
			MultiConnectionJoinMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Joins spanning multiple database connections are allowed only for the first table of each connection.");
			FilterConditionsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Some filter conditions do not apply to any TableView of this C1DataSet.");
			InvalidRelationParentChildMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid Parent or Child in the relation: ");
			InvalidViewRelationMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid view relation: ");
			InvalidCompositeViewRelationMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid view relation in composite table: ");
			NoJoinConditionMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("No join condition in relation: ");
			NoTableViewsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("No TableView objects in CompositeTable: ");
			CompositeDiagramLoopMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Composite table diagram contains loops: ");
			MultipleParentsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("One of the TableView objects in a composite table diagram has multiple parents: ");
			SingleParentRequiredMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("All TableView objects in a composite table diagram except the first one must have exactly one parent.");
			UnrelatedViewsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Composite table diagram contains loops or unrelated TableView objects: ");
			CompositeFieldTypeMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("All fields of a composite table must be CompositeTableField objects.");
			FieldNullOrEmptyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Field '{0}' cannot be null or empty.");
			NoTargetRowMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("There is no target row for this operation.");
			DataFieldOwnerMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("DataField does not belong to the same C1DataTable.");
			DataTableRepresentsTableMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("The C1DataTable must represent a Table.");
			SchemaPathMissingMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Schema file path not specified.");
			TableLogicExistsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("There already exists a C1TableLogic component for the table ");
			DataSetLogicExistsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("There already exists a C1DataSetLogic component for the data set ");
			DbFieldNameEmptyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("DbFieldName property is empty in field ");
			DbTableEmptyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("DbTable property is empty in table ");
			InvalidJoinFieldsRelationMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid parent or child fields in a join condition in the relation: ");
			TableViewNameEmptyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Both Name and alias are empty for TableView ");
			NoInsertFieldsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("There are no fields for database INSERT in table ");
			NoDeleteLocateFieldsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("There are no fields to locate the record for database DELETE in table ");
			NoUpdateFieldsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("There are no fields for database UPDATE in table ");
			NoUpdateLocateFieldsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("There are no fields to locate the record for database UPDATE in table ");
			RowStateFilterConflictMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("RowStateFilter can't show ModifiedOriginal and ModifiedCurrent at the same time.");
			RowStateFilterChildMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("RowStateFilter can't show ModifiedOriginal for a child view.");
			RowStateFilterSimpleTableMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("RowStateFilter can show ModifiedOriginal only for a SimpleTable.");
			DefaultViewNameRequiredMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1DataView.IsDefault=True requires non-empty C1DataView.TableViewName.");
			NewParentChildAddMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Can't add children to a newly added parent row until EndEdit is called.");
			RelationSchemaMismatchMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Parent and child of a relation belong to different schemas");
			CompositeConnectionMismatchMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Composite table with AllowMultipleConnections=false has tables belonging to different connections.");
			DuplicatePrimaryKeyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Adding this row would create a duplicate primary key row in the composite table.");
			VirtualCompositeTablesMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Composite table in virtual access mode can include only DBTables all belonging to a single Connection.");
			VirtualPrimaryKeyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Primary key not defined or invalid in virtual access mode.");
			VirtualSortFieldsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid sort fields in virtual access mode.");
			FillSortUniqueKeyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("FillSort does not define a unique key. It must be unique in virtual access mode. Add primary key to the end of FillSort to ensure uniqueness.");
			VirtualViewsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Views cannot be used with a table view in virtual mode (DataAccessMode = Virtual or VirtualUnlimited).");
			VirtualChildRelationMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Virtual mode cannot be used in the child part of a parent-child relation (child must have TableView.DataAccessMode = Static).");
			CommitRowErrorMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Error when commiting the row to the database");
			CommitFailedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Commit failed");
			ErrorsOccurredMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Errors occurred");
			ConflictingCardinalityMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Conflicting cardinality in relations: ");
			ConflictingEnforceConstraintsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Conflicting EnforceConstraints property value in relations: ");
			ConflictingDeleteCascadeMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Conflicting DeleteCascadeRule property value in relations: ");
			ConflictingUpdateCascadeMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Conflicting UpdateCascadeRule property value in relations: ");
			ConflictingUpdateCascadeServerMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Conflicting UpdateCascadeServer property value in relations: ");
			PrimaryKeyFieldsMissingMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Not all table primary key fields included in TableView: ");
			PrimaryKeyRequiredMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Primary key not defined or invalid. Modifiable tables and table views must have primary keys.");
			SqlServerCeLoadErrorMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Cannot create SqlServer Compact Data Provider connection object. Check that System.Data.SqlServerCe.dll is properly installed.");
			OracleLoadErrorMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Cannot create Oracle Data Provider connection object. Check that Oracle.DataAccess.dll is properly installed.");
			MsOracleLoadErrorMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Cannot create Microsoft Data Provider for Oracle connection object. Check that System.Data.OracleClient.dll is properly installed.");
			PoolTimeoutMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Server operation timed out. Not less than PoolSize objects are already created, and they have all been busy for PoolTimeout seconds (PoolTimeout is non-zero)");
			MemoryResidentViewMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("MemoryResident table view must be ReadOnly and can contain only ReadOnly tables.");
			UnsupportedSchemaVersionMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("The schema is marked as a version not supported by the current version of C1DataObjects and cannot be loaded.");
			LegacySchemaVersionMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("The schema was saved with a previous version of C1DataObjects. When saved, it will be saved in the current version format.");
			EvaluationExceptionMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("THIS EXCEPTION WILL NOT APPEAR IF YOU WAIT 10 SECONDS AND REFRESH THIS PAGE IN THE BROWSER. This web application was built with unlicensed version of C1DataObjects. It is functioning in evaluation mode. It requires a 10 sec pause before attempting to fill a data set after first request (also, it will only function for 30 minutes without restarting IIS).");
			EvaluationLimitMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("This web application was built with unlicensed version of C1DataObjects. It is functioning in evaluation mode. To continue using this application after 30 minutes, you must restart IIS.");
			CachedTablePrimaryKeyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Cached tables (CacheModeEnum != NotCached) must have primary keys.");
			CachedViewAccessModeMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Cached table views (CacheModeEnum != NotCached) must have DataAccessMode = Static.");
			GetRowsInvalidRowMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Row added to row list in GetRows event does not belong to the table view on which C1DataView is based.");
			GetRowsInvalidObjectMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid row object added to row list in GetRows event.");
			GetChildRowsNotChildViewMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Row added to row list in GetChildRows event does not belong to the child table view.");
			GetChildRowsInvalidObjectMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid row object added to row list in GetChildRows event.");
			GetParentRowUnsupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Relation does not support GetParentRow: ");
			GetParentRowInvalidObjectMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid row object returned from GetParentRow event.");
			GetParentRowWrongViewMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Row returned from GetParentRow event does not belong to the parent table view.");
			EnableConstraintsFailedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Failed to enable constraints. One or more rows contain values violating non-null, unique, or foreign-key constraints in table(s): ");
			DataAdapterRequiresSqlBasedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1TableLogic.DataAdapter property can be specified only if DbTable.DataMode = SqlBased.");
			DataAdapterTypeMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1TableLogic.DataAdapter must inherit from System.Data.Common.DbDataAdapter.");
			UpdateIndividualTableMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Update or GetChange for individual tables used with 1-M relation in a composite table is not allowed. Use Update() to update the whole data set.");
			UpdateIndividualCompositeMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Update or GetChange for individual composite tables is not allowed. Use Update() to update the whole data set.");
			AcceptChangesIndividualTableMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("AcceptChanges for individual tables used with 1-M relation in a composite table is not allowed. Use C1DataSet.AcceptChanges() to accept changes in the whole data set.");
			RejectChangesIndividualTableMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("RejectChanges for individual tables used with 1-M relation in a composite table is not allowed. Use C1DataSet.RejectChanges() to reject changes in the whole data set.");
			AcceptChangesSimpleOnlyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("AcceptChanges is allowed only for data tables representing simple schema tables.");
			RejectChangesSimpleOnlyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("RejectChanges is allowed only for data tables representing simple schema tables.");
			SimpleTableNotFoundMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Simple table not found or not used in the data set: ");
			DynamicConnectionCloneMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Connections added to DynamicConnections must be created with Connection.Clone or new *Connection(null).");
			ProviderAssemblyNameMissingMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Data provider DLL name (CustomProviderInfo.AssemblyName) not specified");
			ProviderAssemblyNotFoundMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Data provider DLL not found. AssemblyName=");
			ProviderConnectionTypeNotFoundMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Connection type not found in the data provider DLL. ConnectionTypeName=");
			ProviderCommandTypeNotFoundMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Command type not found in the data provider DLL. CommandTypeName=");
			ProviderParameterTypeNotFoundMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Parameter type not found in the data provider DLL. ParameterTypeName=");
			CustomImportUnsupportedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Database structure import is not supported for ConnectionType=Custom.");
			StorageChangeBeginRepeatMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("StorageChangeBegin has already been called.");
			StorageChangeBeginMissingMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("StorageChangeBegin has not been called.");
			StorageChangeEndRepeatMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("StorageChangeEnd has already been called.");
			StorageChangedRepeatMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("StorageChanged has already been called.");
			VirtualGetDefaultRowsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Table views in virtual mode are not allowed in GetDefaultTableViewRows method.");
			VirtualSetRowsMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Table views in virtual mode are not allowed in SetTableViewRows method.");
			CompositeRowsArrayMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("For a composite table view, each element of tableRows must be an array of rows of constituent simple tables.");
			InvalidRowsElementMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("An element of tableRows is neither a C1DataRow and an ICollection.");
			RowsElementCountMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("The number of elements (table rows) in a collection element of tableRows is not equal to the number of main constituent simple tables in the composite table view.");
			InvalidSortVariableMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid variable in Sort: ");
			SerializeRequiresLibraryMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1DataSet can be serialized only if it has non-empty DataLibrary property and empty SchemaDef property.");
			InvalidSchemaClassMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1DataSet.DataLibrary/SchemaClassName properties have invalid values or the class they represent does not contain a public C1SchemaDef component.");
			SerializeRequiresDataSetDefMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1DataSet cannot be serialized with empty DataSetDef property.");
			DataSetDefMismatchMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("C1DataSet has DataLibrary, SchemaClassName or DataSetDef different from this data set.");
			SelfAssignmentMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Can't assign a data set to itself.");
			MergeSimpleRowsOnlyMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Parameter data set in Merge can contain only simple table rows. Table views and composite tables must be empty.");
			UpdateWithoutParametersMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Only Update() without parameters can be called for a data set obtained from GetChanges().");
			SerializedLibraryMismatchMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Serialized data set belongs to a different data library, according to its properties DataLibrary/SchemaClassName/DataSetDef.");
			SetDbConnectionAfterOpenMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Can't set Connection.DbConnection after DbConnection was created automatically in Open.");
			SetDbTransactionAfterOpenMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Can't set Connection.DbTransaction after DbTransaction was started automatically in Open.");
			SetConnectionBeforeTransactionMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Set Connection.DbConnection before setting Connection.DbTransaction.");
			SetTransactionAutoOpenedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Can't set Connection.DbTransaction for DbConnection opened automatically in Open. Set Connection.DbConnection before setting Connection.DbTransaction.");
			TransactionConnectionMismatchMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("IDbTransaction.Connection is not equal to Connection.DbConnection.");
			DerivedSerializationMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Objects of a C1DataSet-derived class cannot be serialized. Only C1DataSet is serializable.");
			OpenConnectionFailedMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Could not open database connection. Make sure that .NET data provider and calling assemblies use the same System.Data assembly version.");
			DuplicateDefaultViewMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("There is another default C1DataView for this view.");
			InvalidRowTypeMessage = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Invalid row type. Must be a descendant of the C1DataRow class.");
			// Table of five rows and four columns, one row per ListChangedFlags value. Column 0 is
			// the flag, column 1 an ExpressionKind, column 2 a bool that is false in every row,
			// and column 3 a localized description. Adding a flag requires growing the first
			// dimension; otherwise the extra assignment throws during type initialization.
			object[,] text1 = new object[5,4];
			text1[0,0] = ListChangedFlags.None;
			// ExpressionKind.First appears only in the None row. AdoNet gets Third, and the other
			// three flags get Second.
			text1[0,1] = C1.Util.Design.ExpressionKind.First;
			text1[0,2] = false;
			text1[0,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that no flags are set (default), the method of sending notifications is optimized, but may not work with some non-C1 bound controls, because it's not ADO.NET-compatible.");
			text1[1,0] = ListChangedFlags.SuppressInEditMode;
			text1[1,1] = C1.Util.Design.ExpressionKind.Second;
			text1[1,2] = false;
			text1[1,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that notifications are not sent while in edit mode.");
			text1[2,0] = ListChangedFlags.NotifyEndEdit;
			text1[2,1] = C1.Util.Design.ExpressionKind.Second;
			text1[2,2] = false;
			text1[2,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that notifications are sent on exiting edit mode, in EndEdit.");
			text1[3,0] = ListChangedFlags.NotifyAddNewTwice;
			text1[3,1] = C1.Util.Design.ExpressionKind.Second;
			text1[3,2] = false;
			text1[3,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that a second ListChangedType.ItemAdded notification is sent when an added row exits 'new' state (on EndAddNew).");
			text1[4,0] = ListChangedFlags.AdoNet;
			text1[4,1] = C1.Util.Design.ExpressionKind.Third;
			text1[4,2] = false;
			text1[4,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that the method of sending notifications is ADO.NET-compatible.");
			// The field is set only after all twenty cells are filled.
			ListChangedFlagsTable = text1;
			// Same four-column layout, with one row for each of None, DataSetNamespaces,
			// StaticNameFields and All. None and All get ExpressionKind.Third, and the two single
			// flags get Second.
			object[,] text2 = new object[4,4];
			text2[0,0] = DataObjectsAssemblyFlags.None;
			text2[0,1] = C1.Util.Design.ExpressionKind.Third;
			text2[0,2] = false;
			text2[0,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that no flags are set.");
			text2[1,0] = DataObjectsAssemblyFlags.DataSetNamespaces;
			text2[1,1] = C1.Util.Design.ExpressionKind.Second;
			text2[1,2] = false;
			text2[1,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that each data set has its own namespace.");
			text2[2,0] = DataObjectsAssemblyFlags.StaticNameFields;
			text2[2,1] = C1.Util.Design.ExpressionKind.Second;
			text2[2,2] = false;
			text2[2,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that static fields for field, table, table view and relation names are to be generated.");
			text2[3,0] = DataObjectsAssemblyFlags.All;
			text2[3,1] = C1.Util.Design.ExpressionKind.Third;
			text2[3,2] = false;
			text2[3,3] = C1.Util.Localization.ResourceLocalizer.GetStringOrSelf("Indicates that all flags are set.");
			// Set only after all sixteen cells are filled.
			DataObjectsAssemblyFlagsTable = text2;
			ProtectionToken = "PROTECTION_TOKEN_PLACEHOLDER";
			SchemaDefClassName = "C1SchemaDef";
			// Both prefixes end in '_'. Placed before a name such as Orders, TablePrefix gives
			// 'table_Orders'.
			TablePrefix = "table_";
			DataSetPrefix = "dataset_";
			DataSchemaName = "C1DataSchema";
			// Upper-case extension including its leading dot.
			DllExtension = ".DLL";
			// Provider names, one for each connection type named in the messages above. Custom
			// matches the provider loaded from a named assembly.
			OleDbProviderName = "OLE DB";
			SqlServerProviderName = "SqlServer";
			SqlServerCeProviderName = "SqlServerCe";
			OracleProviderName = "Oracle";
			MsOracleProviderName = "MSOracle";
			CustomProviderName = "Custom";
			SimpleRefName = "SimpleRef";
			ComplexRefName = "ComplexRef";
			ComplexDefRefName = "ComplexDefRef";
			BaseRefName = "BaseRef";
			DataSetTypeName = "C1DataSet";
			// Both key formats take two String.Format arguments. With 'A' and 'B', the schema
			// format yields '_C1Data_A:B:_SchemaKeyInSession' and the pool format yields
			// '_C1Data_A:B:_PoolKeyInSession', so the two kinds of key differ for the same pair.
			SchemaSessionKeyFormat = "_C1Data_{0}:{1}:_SchemaKeyInSession";
			PoolSessionKeyFormat = "_C1Data_{0}:{1}:_PoolKeyInSession";
			// Includes the opening double quote, escaped as \" in the literal, so the value that
			// belongs inside the quotes can follow directly.
			ExtendedPropertiesPrefix = "Extended Properties=\"";
			EffectiveStateKey = "_EffVSS_";
		}
	}
}
