/*
 * Holds the fixed strings of the express layer: user-facing messages, each passed once through
 * ResourceLocalizer.GetStringOrSelf, and plain literal names and markers. All are static readonly,
 * so every lookup happens when the class is first initialized, and later changes of language do
 * not alter the stored values.
 */
using C1.Util.Localization;

namespace C1.Data.Express
{
	internal class ExpressResources
	{
		/// <summary>
		/// Every member is static, so none of them needs this empty constructor.
		/// </summary>
		public ExpressResources(){
		}
		internal static readonly string ProductTitle=ResourceLocalizer.GetStringOrSelf("VelteNor DataExpress");
		internal static readonly string ProductCaption=ResourceLocalizer.GetStringOrSelf("VelteNor DataExpress");
		/// <summary>
		/// C1ExpressField throws these messages in plain Exception objects, for example when a
		/// field name is empty or duplicates another name in its table.
		/// </summary>
		internal static readonly string InvalidTableNameError=ResourceLocalizer.GetStringOrSelf("Invalid table name");
		internal static readonly string TableNameNotUniqueError=ResourceLocalizer.GetStringOrSelf("Table name is not unique");
		internal static readonly string FieldNameNotUniqueError=ResourceLocalizer.GetStringOrSelf("Field name is not unique");
		internal static readonly string RelationNameNotUniqueError=ResourceLocalizer.GetStringOrSelf("Relation name is not unique");
		internal static readonly string EmptyTableNameError=ResourceLocalizer.GetStringOrSelf("Please specify non-empty table name");
		internal static readonly string EmptyFieldNameError=ResourceLocalizer.GetStringOrSelf("Please specify non-empty field name");
		internal static readonly string InvalidFieldNameError=ResourceLocalizer.GetStringOrSelf("Invalid field name");
		internal static readonly string InvalidDbTableNameError=ResourceLocalizer.GetStringOrSelf("Invalid database table name");
		internal static readonly string UniqueTableNamePrompt=ResourceLocalizer.GetStringOrSelf("Please enter a unique name for this table");
		internal static readonly string DbTableNameNotSpecifiedError=ResourceLocalizer.GetStringOrSelf("DbTableName property not specified.");
		internal static readonly string TableBelongsToOtherConnectionError=ResourceLocalizer.GetStringOrSelf("C1ExpressTable belongs to a different C1ExpressConnection.");
		internal static readonly string TableNotInCompositeError=ResourceLocalizer.GetStringOrSelf("Table does not belong to the composite table.");
		internal static readonly string TableAlreadyInCompositeError=ResourceLocalizer.GetStringOrSelf("Selected table already exists in this composite table.");
		/// <summary>
		/// The collection's Remove and RemoveAt throw this when C1ExpressServices.IsTheOnlyPrimary
		/// reports the field as the only primary-key field.
		/// </summary>
		internal static readonly string DeletePrimaryKeyError=ResourceLocalizer.GetStringOrSelf("Deleting a PrimaryKey field is not allowed.");
		internal static readonly string EditTableTitle=ResourceLocalizer.GetStringOrSelf("Edit table");
		internal static readonly string TableMissingFromSchemaError=ResourceLocalizer.GetStringOrSelf("Internal error (normally, you should not see this message): Specified table does not exists in schema.");
		internal static readonly string RetrieveFieldsPrompt=ResourceLocalizer.GetStringOrSelf("Do you want to retrieve fields (existing fields will be deleted)?");
		internal static readonly string RetrieveFieldsFailedError=ResourceLocalizer.GetStringOrSelf("Could not retrieve fields. Check ConnectionString and DbTableName or SelectCommandText properties.");
		internal static readonly string DataAdapterTypeError=ResourceLocalizer.GetStringOrSelf("C1ExpressTable.DataAdapter must inherit from System.Data.Common.DbDataAdapter.");
		internal static readonly string DataAdapterRequiresSelectError=ResourceLocalizer.GetStringOrSelf("C1ExpressTable.DataAdapter property can be specified only if C1ExpressTable.SelectCommandText is not empty.");
		/// <summary>
		/// Unlike the messages above, these two values and the names below are stored as they
		/// stand, without the localizer.
		/// </summary>
		internal static readonly string EncodedTextOne="c1v01XsWtxJ/Di8SUw5tMw75xw6YmwpLDpMKE";
		internal static readonly string EncodedTextTwo="c1v01UsO6xrHDslDEoMKGacOFIsKbTcSI";
		internal static readonly string ExpressTableElementName="ExpressTable";
		internal static readonly string NewRelationName="NewRelation";
		internal static readonly string CompositeTableLabel="<Composite...>";
		internal static readonly string CompositeTableMarker="C1_DATAEXPRESS_COMPOSITE";
		/// <summary>
		/// This is the base for generated field names. A field added to a collection with an empty
		/// name, or a newly created reference field, gets a name built by Schema.GetUniqueName from
		/// this value and from this value followed by an underscore.
		/// </summary>
		internal static readonly string DefaultFieldName="ExpressField";
		internal static readonly string SqlTableMarker="C1_SQLTABLE";
		internal static readonly string NoneLabel="(none)";
	}
}
