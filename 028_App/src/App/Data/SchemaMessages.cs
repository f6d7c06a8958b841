using System;

namespace C1.Data
{
	/// <summary>
	/// Codes and texts of the schema verification (SchemaChecker) and the designer's name
	/// messages. Codes below SchRes_FirstWarning are errors, the others warnings; the issue
	/// headers, the no-errors placeholder and the summary are parent codes. Written from the
	/// callers (SchemaChecker, Consts.GetText and the designer's list windows); no part declares
	/// it.
	/// </summary>
	internal class SchemaMessages
	{
		// Parent codes: headers, placeholder, summary.
		internal const int SchRes_NoErrorsFound = 0;
		internal const int SchRes_SummaryReport = 1;
		internal const int SchRes_TableIssue = 2;
		internal const int SchRes_DataSetIssue = 3;
		internal const int SchRes_RelationIssue = 4;
		internal const int SchRes_ConnectionIssue = 5;
		// Errors.
		internal const int SchRes_NoTableName = 10;
		internal const int SchRes_NonUniqueTable = 11;
		internal const int SchRes_NoDbTableOrConnectionForBound = 12;
		internal const int SchRes_NoDbTableOrNoConnectionForSqlBased = 13;
		internal const int SchRes_NoConstraintExpression = 14;
		internal const int SchRes_NoTableViewNameInCompTable = 15;
		internal const int SchRes_NonUniqueTableViewInCompositeTable = 16;
		internal const int SchRes_NoTableInTableViewOfCompTable = 17;
		internal const int SchRes_NoRelationInTableView = 18;
		internal const int SchRes_DbTableBoundModeOnly = 19;
		internal const int SchRes_NoPrimaryKeyInDbTableTableView = 20;
		internal const int SchRes_MultipleConnectionsForCompTable = 21;
		internal const int SchRes_NoDataSetName = 22;
		internal const int SchRes_NonUniqueDataSet = 23;
		internal const int SchRes_NoTableViewNameInDataSet = 24;
		internal const int SchRes_NonUniqueTableViewInDataSet = 25;
		internal const int SchRes_NoTableViewInDataSet = 26;
		internal const int SchRes_NoConstraintExpressionInDataSet = 27;
		internal const int SchRes_NoViewRelationNameInDataSet = 28;
		internal const int SchRes_NonUniqueViewRelationInDataSet = 29;
		internal const int SchRes_NoRelationName = 30;
		internal const int SchRes_NonUniqueRelation = 31;
		internal const int SchRes_NoParentInRelation = 32;
		internal const int SchRes_NoChildInRelation = 33;
		internal const int SchRes_NoParentViewInRelation = 34;
		internal const int SchRes_NoChildViewInRelation = 35;
		internal const int SchRes_NoFieldsInRelation = 36;
		internal const int SchRes_NoParentFieldInFieldPair = 37;
		internal const int SchRes_NoChildFieldInFieldPair = 38;
		internal const int SchRes_NoConnectionName = 39;
		internal const int SchRes_NonUniqueConnectionName = 40;
		internal const int SchRes_NoConnectivityInCompositeView = 41;
		internal const int SchRes_DisjoinedFragment = 42;
		internal const int SchRes_NondeterministicFlow = 43;
		internal const int SchRes_CompositeTableModeAsMemoryResident = 44;
		internal const int SchRes_CompositeTableIsNotReadonly = 45;
		// Warnings.
		internal const int SchRes_FirstWarning = 100;
		internal const int SchRes_DbTableOrConnectionForUnbound = 100;
		internal const int SchRes_SqlSelectForNonSqlBased = 101;
		internal const int SchRes_NoPrimaryKeyInTable = 102;
		internal const int SchRes_NoFieldInTable = 103;
		internal const int SchRes_NoPrimaryKeysInTableViewOfDataSet = 104;
		internal const int SchRes_DataSetModeAsMemoryResident = 105;
		internal const int SchRes_CacheModeAsDataAccessMode = 106;
		internal const int SchRes_CacheWithDBTableWithoutKey = 107;
		internal const int SchRes_EmptyDataSet = 108;
		internal const int SchRes_DifferentFieldTypes = 109;
		internal const int SchRes_NonUniqueRelationInSchema = 110;
		internal const int SchRes_NoConnectionString = 111;

		internal const string SO_NameNotEmpty = "The name cannot be empty.";
		internal const string EmptyName = "The name cannot be empty.";
		internal const string Query = "Table";

		/// <summary>
		/// Returns the text of a code: {0} is the object the issue belongs to, {1} the detail.
		/// </summary>
		internal static string GetText(int code)
		{
			switch (code)
			{
				case SchRes_NoErrorsFound: return "No errors found.";
				case SchRes_SummaryReport: return "Verification finished: {1} error(s), {2} warning(s).";
				case SchRes_TableIssue: return "Table '{0}'";
				case SchRes_DataSetIssue: return "Data set '{0}'";
				case SchRes_RelationIssue: return "Relation '{0}'";
				case SchRes_ConnectionIssue: return "Connection '{0}'";
				case SchRes_NoTableName: return "Error: the table has no name.";
				case SchRes_NonUniqueTable: return "Error: another table has the name '{0}'.";
				case SchRes_NoDbTableOrConnectionForBound: return "Error: a bound table needs a database table and a connection.";
				case SchRes_NoDbTableOrNoConnectionForSqlBased: return "Error: a SQL-based table needs a database table and a connection.";
				case SchRes_NoConstraintExpression: return "Error: empty expression in {1}.";
				case SchRes_NoTableViewNameInCompTable: return "Error: a table view of the composite table has no name.";
				case SchRes_NonUniqueTableViewInCompositeTable: return "Error: the composite table has two table views named '{1}'.";
				case SchRes_NoTableInTableViewOfCompTable: return "Error: table view '{1}' has no table.";
				case SchRes_NoRelationInTableView: return "Error: view relation '{1}' has no relation.";
				case SchRes_DbTableBoundModeOnly: return "Error: table '{1}' of a composite table must be bound.";
				case SchRes_NoPrimaryKeyInDbTableTableView: return "Error: table '{1}' of a composite table has no primary key.";
				case SchRes_MultipleConnectionsForCompTable: return "Error: the composite table uses several connections.";
				case SchRes_NoDataSetName: return "Error: the data set has no name.";
				case SchRes_NonUniqueDataSet: return "Error: another data set has the name '{0}'.";
				case SchRes_NoTableViewNameInDataSet: return "Error: a table view has no name.";
				case SchRes_NonUniqueTableViewInDataSet: return "Error: two table views are named '{1}'.";
				case SchRes_NoTableViewInDataSet: return "Error: table view '{1}' has no table.";
				case SchRes_NoConstraintExpressionInDataSet: return "Error: empty expression in {1}.";
				case SchRes_NoViewRelationNameInDataSet: return "Error: a view relation has no name.";
				case SchRes_NonUniqueViewRelationInDataSet: return "Error: two view relations are named '{1}'.";
				case SchRes_NoRelationName: return "Error: the relation has no name.";
				case SchRes_NonUniqueRelation: return "Error: another relation has the name '{0}'.";
				case SchRes_NoParentInRelation: return "Error: the relation has no parent table.";
				case SchRes_NoChildInRelation: return "Error: the relation has no child table.";
				case SchRes_NoParentViewInRelation: return "Error: the relation has no parent table view.";
				case SchRes_NoChildViewInRelation: return "Error: the relation has no child table view.";
				case SchRes_NoFieldsInRelation: return "Error: the relation joins no fields.";
				case SchRes_NoParentFieldInFieldPair: return "Error: join '{1}' has no parent field.";
				case SchRes_NoChildFieldInFieldPair: return "Error: join '{1}' has no child field.";
				case SchRes_NoConnectionName: return "Error: the connection has no name.";
				case SchRes_NonUniqueConnectionName: return "Error: another connection has the name '{0}'.";
				case SchRes_NoConnectivityInCompositeView: return "Error: the table views of the composite table are not all joined by relations.";
				case SchRes_DisjoinedFragment: return "Error: the composite table falls into parts not joined to each other.";
				case SchRes_NondeterministicFlow: return "Error: the composite table can be walked in more than one way ({1}).";
				case SchRes_CompositeTableModeAsMemoryResident: return "Error: table view '{1}' must be read-only like its table.";
				case SchRes_CompositeTableIsNotReadonly: return "Error: relation '{1}' makes the composite table updatable; it must be read-only.";
				case SchRes_DbTableOrConnectionForUnbound: return "Warning: an unbound table does not use its database table or connection.";
				case SchRes_SqlSelectForNonSqlBased: return "Warning: the SQL select statement is used by SQL-based tables only.";
				case SchRes_NoPrimaryKeyInTable: return "Warning: the updatable table has no primary key.";
				case SchRes_NoFieldInTable: return "Warning: the table has no fields.";
				case SchRes_NoPrimaryKeysInTableViewOfDataSet: return "Warning: table view '{1}' has no primary key.";
				case SchRes_DataSetModeAsMemoryResident: return "Warning: table view '{1}' should be read-only like its table.";
				case SchRes_CacheModeAsDataAccessMode: return "Warning: the cache mode of table view '{1}' does not fit its data access mode.";
				case SchRes_CacheWithDBTableWithoutKey: return "Warning: cached table view '{1}' has no primary key.";
				case SchRes_EmptyDataSet: return "Warning: the data set has no table views.";
				case SchRes_DifferentFieldTypes: return "Warning: the fields of join '{1}' have different types.";
				case SchRes_NonUniqueRelationInSchema: return "Warning: relation '{1}' joins the same fields.";
				case SchRes_NoConnectionString: return "Warning: the connection string is empty.";
			}
			return String.Empty;
		}
	}
}
