using C1.Util.Localization;

namespace C1.Data.Express
{
	/// <summary>
	/// Localized user messages and fixed internal names used across the express components.
	/// </summary>
	internal class ExpressResources
	{
		public ExpressResources(){
		}
		internal static readonly string ProductTitle=C1Localizer.GetString("VelteNor DataExpress");
		internal static readonly string ProductCaption=C1Localizer.GetString("VelteNor DataExpress");
		internal static readonly string InvalidTableNameError=C1Localizer.GetString("Invalid table name");
		internal static readonly string TableNameNotUniqueError=C1Localizer.GetString("Table name is not unique");
		internal static readonly string FieldNameNotUniqueError=C1Localizer.GetString("Field name is not unique");
		internal static readonly string RelationNameNotUniqueError=C1Localizer.GetString("Relation name is not unique");
		internal static readonly string EmptyTableNameError=C1Localizer.GetString("Please specify non-empty table name");
		internal static readonly string EmptyFieldNameError=C1Localizer.GetString("Please specify non-empty field name");
		internal static readonly string InvalidFieldNameError=C1Localizer.GetString("Invalid field name");
		internal static readonly string InvalidDbTableNameError=C1Localizer.GetString("Invalid database table name");
		internal static readonly string UniqueTableNamePrompt=C1Localizer.GetString("Please enter a unique name for this table");
		internal static readonly string DbTableNameNotSpecifiedError=C1Localizer.GetString("DbTableName property not specified.");
		internal static readonly string TableBelongsToOtherConnectionError=C1Localizer.GetString("C1ExpressTable belongs to a different C1ExpressConnection.");
		internal static readonly string TableNotInCompositeError=C1Localizer.GetString("Table does not belong to the composite table.");
		internal static readonly string TableAlreadyInCompositeError=C1Localizer.GetString("Selected table already exists in this composite table.");
		internal static readonly string DeletePrimaryKeyError=C1Localizer.GetString("Deleting a PrimaryKey field is not allowed.");
		internal static readonly string EditTableTitle=C1Localizer.GetString("Edit table");
		internal static readonly string TableMissingFromSchemaError=C1Localizer.GetString("Internal error (normally, you should not see this message): Specified table does not exists in schema.");
		internal static readonly string RetrieveFieldsPrompt=C1Localizer.GetString("Do you want to retrieve fields (existing fields will be deleted)?");
		internal static readonly string RetrieveFieldsFailedError=C1Localizer.GetString("Could not retrieve fields. Check ConnectionString and DbTableName or SelectCommandText properties.");
		internal static readonly string DataAdapterTypeError=C1Localizer.GetString("C1ExpressTable.DataAdapter must inherit from System.Data.Common.DbDataAdapter.");
		internal static readonly string DataAdapterRequiresSelectError=C1Localizer.GetString("C1ExpressTable.DataAdapter property can be specified only if C1ExpressTable.SelectCommandText is not empty.");
		/// <summary>
		/// Kept verbatim; these values are not passed through the localizer.
		/// </summary>
		internal static readonly string EncodedTextOne="c1v01XsWtxJ/Di8SUw5tMw75xw6YmwpLDpMKE";
		internal static readonly string EncodedTextTwo="c1v01UsO6xrHDslDEoMKGacOFIsKbTcSI";
		/// <summary>
		/// The names from here on are identifiers, not display text, so they are not localized.
		/// </summary>
		internal static readonly string ExpressTableElementName="ExpressTable";
		internal static readonly string NewRelationName="NewRelation";
		internal static readonly string CompositeTableLabel="<Composite...>";
		/// <summary>
		/// Marker strings used as identifiers, so changing them breaks matching against values
		/// stored with the old text.
		/// </summary>
		internal static readonly string CompositeTableMarker="C1_DATAEXPRESS_COMPOSITE";
		internal static readonly string DefaultFieldName="ExpressField";
		internal static readonly string SqlTableMarker="C1_SQLTABLE";
		internal static readonly string NoneLabel="(none)";
	}
}
