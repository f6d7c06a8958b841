/*
 * Holds the localized message patterns used while comparing a schema with a database. They cover
 * connection and progress notes and the errors and warnings for tables, fields and relations. Each
 * pattern passes through ResourceLocalizer.GetStringOrSelf once, when the static fields are
 * initialized. Callers must fill the numbered placeholders in the order each pattern expects.
 */
using System;
using C1.Util.Localization;

namespace C1.Data.Designer
{
	/// <summary>
	/// Messages reported while comparing the schema with the database.
	/// </summary>
	internal class SchemaComparisonMessages
	{
		/// <summary>
		/// All members are static, so an instance holds no state.
		/// </summary>
		public SchemaComparisonMessages()
		{
		}

		#region message constants
		/// <summary>
		/// Takes the connection target as {0} and the error text as {1}.
		/// </summary>
		internal static readonly string ConnectionErrorMessage = ResourceLocalizer.GetStringOrSelf("Connection error: Could not connect to {0}. Error message: {1}");
		internal static readonly string ErrorMessage = ResourceLocalizer.GetStringOrSelf("Error: {0}");
		internal static readonly string FieldRetrievalErrorMessage = ResourceLocalizer.GetStringOrSelf("Error: Could not retrieve fields for SQL-based table {0}. Error message: {1}");
		internal static readonly string ComparingObjectsMessage = ResourceLocalizer.GetStringOrSelf("Comparing objects from {0}...");
		/// <summary>
		/// Takes the error count first and the warning count second.
		/// </summary>
		internal static readonly string ComparisonFinishedMessage = ResourceLocalizer.GetStringOrSelf("Comparison finished. Total {0} error(s), {1} warning(s).");
		/// <summary>
		/// {0} is the table name and {1} the schema table name, in the same order as
		/// TableOkMessage.
		/// </summary>
		internal static readonly string TableIssuesHeader = ResourceLocalizer.GetStringOrSelf("Table {0} (Schema table name: {1}) errors/warnings");
		internal static readonly string TableOkMessage = ResourceLocalizer.GetStringOrSelf("Table {0} (Schema table name: {1}): OK.");
		internal static readonly string TableMissingFromSchemaWarning = ResourceLocalizer.GetStringOrSelf("Warning: Table {0} does not exist in the schema.");
		/// <summary>
		/// {0} is the schema table and {1} the database table name it expects.
		/// </summary>
		internal static readonly string BoundTableMissingInDatabaseError = ResourceLocalizer.GetStringOrSelf("Error: Bound schema table {0} has no corresponding database table '{1}'.");
		internal static readonly string EmptySelectCommandWarning = ResourceLocalizer.GetStringOrSelf("Warning: SelectCommandText property is empty.");

		internal static readonly string FieldMissingFromSchemaWarning = ResourceLocalizer.GetStringOrSelf("Warning: Field {0}.{1} does not exist in the schema table.");
		internal static readonly string BoundFieldInvalidDbNameError = ResourceLocalizer.GetStringOrSelf("Error: Bound schema field {0} has incorrect DbFieldName property (does not exist in the database).");
		internal static readonly string SqlFieldInvalidDbNameError = ResourceLocalizer.GetStringOrSelf("Error: SQL-based schema field {0} has incorrect DbFieldName property.");
		/// <summary>
		/// Takes three arguments: the field, the property name and the recommended value.
		/// </summary>
		internal static readonly string FieldPropertyInconsistentWarning = ResourceLocalizer.GetStringOrSelf("Warning: Schema field {0} has {1} property value inconsistent with the database field property value. Recommended value: {2}");

		/// <summary>
		/// Unlike RelationOkMessage, {1} comes first in the text: pass the schema relation name as
		/// {0} and the relation name as {1}.
		/// </summary>
		internal static readonly string RelationIssuesHeader = ResourceLocalizer.GetStringOrSelf("Relation {1} (Schema relation name: {0}) errors/warnings");
		internal static readonly string RelationOkMessage = ResourceLocalizer.GetStringOrSelf("Relation {0} (Schema relation name: {1}): OK.");
		/// <summary>
		/// Ends with a colon, so the relationship's conditions are meant to follow it in the
		/// report.
		/// </summary>
		internal static readonly string DbRelationWithoutSchemaWarning = ResourceLocalizer.GetStringOrSelf("Warning: Database relationship {0} has no corresponding schema relation. Relationship condition(s):");
		internal static readonly string RelationConditionMissingWarning = ResourceLocalizer.GetStringOrSelf("Warning: Database relationship condition {1} does not exist in the schema relation {0}.");
		internal static readonly string SchemaRelationWithoutDbWarning = ResourceLocalizer.GetStringOrSelf("Warning: Schema relation {0} has no corresponding database relationship.");
		internal static readonly string JoinConditionMissingWarning = ResourceLocalizer.GetStringOrSelf("Warning: Schema join condition {0} does not exist in the database relationship.");
		/// <summary>
		/// Has no placeholders, so it is used as it stands.
		/// </summary>
		internal static readonly string CardinalityMismatchError = ResourceLocalizer.GetStringOrSelf("Error: Schema relation Cardinality is inconsistent with database relationship cardinality (set to RelationCardinalityEnum.OneToMany).");

		/// <summary>
		/// The two tables come first as {0} and {1}, and the relationship name third as {2}.
		/// </summary>
		internal static readonly string DbRelationWithoutSchemaBetweenTablesWarning = ResourceLocalizer.GetStringOrSelf("Warning: Database relationship {2} has no corresponding schema relation between tables {0} and {1}. Relationship condition(s):");
		/// <summary>
		/// These two cover relations that cannot be compared: tables on different connections, or a
		/// missing parent or child table.
		/// </summary>
		internal static readonly string RelationDifferentConnectionsWarning = ResourceLocalizer.GetStringOrSelf("Warning: Could not process schema relation {0}. Its parent and child tables use different connections.");
		internal static readonly string RelationMissingTableWarning = ResourceLocalizer.GetStringOrSelf("Warning: Could not process schema relation {0}. Parent or child table not specified.");
		/// <summary>
		/// Progress messages with no placeholders.
		/// </summary>
		internal static readonly string ConnectingToDatabaseMessage = ResourceLocalizer.GetStringOrSelf("Connecting to the database...");
		internal static readonly string ComparingTablesMessage = ResourceLocalizer.GetStringOrSelf("Comparing tables...");
		internal static readonly string ComparingRelationsMessage = ResourceLocalizer.GetStringOrSelf("Comparing relations...");
		#endregion
	}
}
