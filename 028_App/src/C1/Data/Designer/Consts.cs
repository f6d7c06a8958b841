using System;
using System.Globalization;
using System.Reflection;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer
{
	/// <summary>
	/// The schema designer's texts (captions, prompts, status-bar messages, registry value names)
	/// and the indexes of its images in MainForm.tabImages, with the helpers that name schema
	/// objects in messages and that turn the schema verification's rows into text. Written from
	/// its callers in the designer; no part declares it.
	/// </summary>
	internal class Consts
	{
		#region Captions and messages
		internal const string AppTitle = "VelteNor DataObjects Schema Designer";
		internal const string strCaption = AppTitle;
		internal const string strMessageBoxCaption = AppTitle;
		internal const string messageBoxCaption = AppTitle;
		internal const string CAPTION_MSG_BOX = AppTitle;
		internal const string Messages = AppTitle;
		internal const string Warning = "Warning";
		internal const string Confirm = "Confirm";
		internal const string strNoChangeCaption = "Connection";
		internal const string AskRemoveRelationshipTitle = "Relationships";
		internal const string sprovideridentifierfailuretitle = "Provider";
		internal const string sprovideridentifierfailure = "The provider of this connection could not be identified.";
		internal const string AskRemoveRelation = "Delete the {0} '{1}'?";
		internal const string WarningDeletingRelationShip = "The relation '{0}' is used by a data set of a data source. Delete it anyway?";
		internal const string ConfirmSchemaItemDelete = "Delete the {0} '{1}'?";
		internal const string ConfirmTableIsPartOfSavedData = "The table '{0}' is part of saved data. Delete it anyway?";
		internal const string DeleteConfirmationSingular = "Delete the {0} '{1}'?";
		internal const string DeleteConfirmationPlural = "Delete the {0} selected items?";
		internal const string DeleteTableRelationWarning = "Relations use the table '{0}'. Delete them too?";
		internal const string DeleteFieldRelationWarning = "Relations use the field '{0}'. Delete them too?";
		internal const string MSG_DEL_FLD_R = "Relations use the field '{0}'. Delete it anyway?";
		internal const string C1MenuItems_mnuConnectionPopup_Delete_Message = "Delete the {0} '{1}'?";
		internal const string C1MenuItems_mnuConnectionPopup_Delete_Message_Connection = "Tables use the connection '{0}'. Delete it anyway?";
		internal const string C1MenuItems_lstConnections_AfterLabelEdit_Message = "A {0} named '{1}' already exists.";
		internal const string XWithThisNameAlreadyExist = "A {0} named '{1}' already exists.";
		internal const string ErrDuplicatedItemInSchemaSameName = "A {0} named '{1}' already exists in the schema.";
		internal const string ErrorRenamingCollectionItem = "The {0} '{1}' cannot be renamed: the name is used already.";
		internal const string ItemIsUsed = "The {0} '{1}' is used by other schema objects. Delete it anyway?";
		internal const string MsgTableFieldsCdFllw = "Fields of the table follow the database table. Retrieve them now?";
		internal const string MSG_DBCONN_NULL = "No connection is set for the table.";
		internal const string MSG_DBTBL_NOT_SET = "No database table is set for the table.";
		internal const string MSG_SELTXT_NOT_SET = "No select statement is set for the table.";
		internal const string unknownConnectionType = "Unknown connection type.";
		internal const string noDatabaseSelected = "Select a database table.";
		internal const string oneObjectCheckedOnly = "Check one object only.";
		internal const string strFolderNotFound = "The folder does not exist.";
		internal const string strAskReplaceViewFields = "The fields of the table view will be replaced. Continue?";
		internal const string strAskRetrieveFields = "The fields of the table will be replaced by the database table's columns. Continue?";
		internal const string strFieldsInUse = "Some fields are used by relations or table views. Retrieve the fields anyway?";
		internal const string strRetrieveFieldsFailed = "The fields could not be retrieved from the database.";
		internal const string strModified = "Modified";
		internal const string strAskClearAll = "Remove all objects from the schema?";
		internal const string strAskSchemaSave = "Save the changes to {0}?";
		internal const string strUSchemaFile = "The schema file cannot be read: {0}";
		internal const string strUable2FSfile = "The schema file cannot be saved: {0}";
		internal const string strEmptyFile = "Untitled";
		internal const string strEmptyMruList = "(empty)";
		internal const string strDOSchemaIsntValid = "The schema is not valid. Save it anyway?";
		internal const string strDOSchemaDesigner = "Schema Designer";
		internal const string strNeedConnection = "Select a connection with a connection type.";
		internal const string strNoChangeForExistConnection = "The type of an existing connection cannot be changed.";
		internal const string strCustomConnectionCantModify = "A custom connection cannot be changed here.";
		internal const string strSupportedProviders = "Supported providers: SQL Server, SQL Server CE, Oracle, OLE DB and custom ADO.NET providers.";
		internal const string strLicenseException = "The product license could not be validated.";
		internal const string strDiffWasCanceled = "The comparison was canceled.";
		internal const string strAddExistingConnection = "<Add existing connection>";
		internal const string MENU_LOAD_DESC_FROM_DB = "Load description from database";
		internal const string MENU_LOAD_PARAMS_FROM_DB = "Load parameters from database";
		internal const string TI_TBD_IMPORT_FIELDS_DESC = "Import fields from the database";
		internal const string ToolTipRelationsHere = "{0} relation(s) here.";
		internal const string ToolTipViewRelationsHere = "{0} view relation(s) here.";
		internal const string ToolTipSelectFromContextMenu = "Select one from the context menu.";
		internal const string ToolTipRelationPriority = "The first relation is used.";
		internal const string ParentAttributeTableString = "Parent: {0}";
		internal const string ParentAttributeOwnerString = "Parent: {0}";
		internal const string ChildAttributeTableString = "Child: {0}";
		internal const string ChildAttributeOwnerString = "Child: {0}";
		internal const string selectFieldsText = "Select the fields to import.";
		internal const string moveToRelDlgText = "Select the relations to import.";
		internal const string nextButtonLabel = "Next >";
		internal const string finishLabel = "Finish";
		internal const string resultSetLabel = " (result set)";
		internal const string NoneText = "(none)";
		internal const string C_SQLTable_Name = "SQL";
		#endregion

		#region Window, list and default object names
		internal const string sdDesignText = "Design";
		internal const string sdPreviewText = "Preview";
		internal const string strOutputCaption = "Output";
		internal const string strDatabaseTables = "Database Tables";
		internal const string strTables = "Tables";
		internal const string strCompositeTables = "Composite Tables";
		internal const string strRelations = "Relations";
		internal const string strConnections = "Connections";
		internal const string strConnection = "Connection";
		internal const string strDataSetDefs = "DataSets";
		internal const string EntitiesCaption = "Tables";
		internal const string RelationshipsList = "Relations";
		internal const string Connections = "Connections";
		internal const string ObjectDescription = "Information";
		internal const string Items = "Items";
		internal const string res_fields = "Fields";
		internal const string PropertiesStatusText = "Properties";
		internal const string res_constraints = "Constraints";
		internal const string CalculationCollectionEditorText = "Calculations";
		internal const string ConditionCollectionEditorText = "Conditions";
		internal const string DT_EDIT_ENTITY_FIELDS_TITLE = "Fields";
		internal const string Connection = "Connection";
		internal const string RelationText = "Relation";
		internal const string RelationPrefix = "Relation";
		internal const string ViewRelationPrefix = "ViewRelation";
		internal const string CompositeRelationPrefix = "CompositeRelation";
		internal const string TableViewPrefix = "TableView";
		internal const string TableBaseName = "Table";
		internal const string CompositeTableBaseName = "CompositeTable";
		internal const string DataSetDefBaseName = "DataSet";
		internal const string DEF_TABLEFIELD_NEWNAME = "Field";
		internal const string DEF_SVFIELD_NEWNAME = "Field";
		#endregion

		#region Status bar messages of the menu items
		internal const string strAddAbsentWin = "Adds the tables missing from the schema.";
		internal const string strClearSchemeWin = "Removes all objects from the schema.";
		internal const string strCloseAllPages = "Closes all pages.";
		internal const string strClosePage = "Closes the page.";
		internal const string strCompareWin = "Compares the schema with the database.";
		internal const string strConnectDlg = "Connects to a database.";
		internal const string strConnectionsWin = "Shows or hides the connections.";
		internal const string strCopyWin = "Copies the selection.";
		internal const string strCutWin = "Cuts the selection.";
		internal const string strDBTablesWin = "Shows or hides the database tables.";
		internal const string strDataSetsWin = "Shows or hides the data sets.";
		internal const string strDeleteWin = "Deletes the selection.";
		internal const string strExitWin = "Quits the designer.";
		internal const string strImportDbDlg = "Imports tables from a database.";
		internal const string strInformationWin = "Shows or hides the information window.";
		internal const string strLicenseWin = "Shows the license.";
		internal const string strOpenSchemeWin = "Opens a schema file.";
		internal const string strOptionsWin = "Sets the designer's options.";
		internal const string strOutputWin = "Shows or hides the output window.";
		internal const string strPasteWin = "Pastes the clipboard.";
		internal const string strRelationsWin = "Shows or hides the relations.";
		internal const string strReopenWin = "Opens a recent schema file.";
		internal const string strSaveAsSchemeWin = "Saves the schema in a new file.";
		internal const string strSaveSchemeWin = "Saves the schema.";
		internal const string strTablesWin = "Shows or hides the tables.";
		internal const string strVerifyWin = "Verifies the schema.";
		#endregion

		#region Registry value names
		internal const string strRegMissingTables = "ShowMissingTables";
		internal const string strRegMissingColumns = "ShowMissingColumns";
		internal const string strRegMissingRelations = "ShowMissingRelations";
		internal const string strRegWarningForEmptyCommandText = "WarningForEmptyCommandText";
		internal const string strRegCheckColumnProperties = "CheckColumnProperties";
		#endregion

		#region Image indexes in MainForm.tabImages
		// Each constant has its own index: the entity item editor takes them as its ItemType too,
		// so two names must not share a value.
		internal const int imgTable = 0;
		internal const int ImageTable = 1;
		internal const int ImageIndexTable = 2;
		internal const int ENTITY_IMAGEINDEX = 3;
		internal const int ENT_P_DB = 4;
		internal const int imgValueTable = 5;
		internal const int imgCompositeTable = 6;
		internal const int ImageComposite = 7;
		internal const int COMPLEX_ENTITY_IMAGEINDEX = 8;
		internal const int ENT_P_CT = 9;
		internal const int imgTableField = 10;
		internal const int I_TABLE_FIELD = 11;
		internal const int I_FIELD = 12;
		internal const int ImageIndexColumn = 13;
		internal const int imgValueField = 14;
		internal const int I_TABLE_FIELD_PK = 15;
		internal const int I_FIELD_PK = 16;
		internal const int ENT_F_PK = 17;
		internal const int I_TABLE_FIELD_BOUND = 18;
		internal const int ENT_F_FR = 19;
		internal const int ENT_F_PKFRE = 20;
		internal const int ENT_F_VW = 21;
		internal const int imgRelation = 22;
		internal const int ImageIndexRelation = 23;
		internal const int ENT_MIMG_REL = 24;
		internal const int ImageIndexRelations = 25;
		internal const int imgConnection = 26;
		internal const int iiConnection = 27;
		internal const int ImageIndex_Connection = 28;
		internal const int imgDataSetDef = 29;
		internal const int imgTableView = 30;
		internal const int imgDiagramEntity = 31;
		internal const int imgTableViewField = 32;
		internal const int imgDiagramField = 33;
		internal const int ENT_MIMG_NEW = 34;
		internal const int imgDependencies = 35;
		internal const int ImageEntitiesFolderIndex = 36;
		internal const int ImageSprocsFolderIndex = 37;
		internal const int ImageMethodsFolderIndex = 38;
		internal const int ImageMethods = 39;
		internal const int ImageIndexTableQuery = 40;
		internal const int TLBR_IMG_DBIMP = 41;
		internal const int iiCondition = 42;
		internal const int iiNewCondition = 43;
		internal const int iiFieldCalculation = 44;
		internal const int iiNewFieldCalculation = 45;
		internal const int C_NO_ERR_NODE_TYPE = 46;
		internal const int C_ERR_NODE_TYPE = 47;
		internal const int C_WRN_NODE_TYPE = 48;
		internal const int C_MSG_INF_NODE_TYPE = 49;
		internal const int C_CON_NODE_TYPE = 50;
		internal const int C_REL_NODE_TYPE = 51;
		internal const int C_REL_SRV_NODE_TYPE = 52;
		internal const int C_RES_NODE_TYPE = 53;
		internal const int comparingCance = 54;
		#endregion

		#region Item kinds of the entity item editor
		internal const int ENT_M_SEL = 100;
		internal const int FieldID = 101;
		internal const int DBFieldID = 102;
		internal const int DBPrimaryFieldID = 103;
		internal const int NewFieldID = 104;
		internal const int RelID = 105;
		internal const int NewRelID = 106;
		#endregion

		#region Object names in messages
		/// <summary>
		/// A message is returned as it is; a schema object gives the name of its kind.
		/// </summary>
		internal static string Cpt(object o)
		{
			if (o is string)
				return (string)o;
			return SchemaObjectTypeCaption(o);
		}

		internal static string ObjectName(object o)
		{
			return Cpt(o);
		}

		internal static string GetSchemaItemCaption(object o)
		{
			return SchemaObjectTypeCaption(o);
		}

		internal static string GetClassName(object o)
		{
			return SchemaObjectTypeCaption(o);
		}

		internal static string GetNameCannotBeEmpty(string kind)
		{
			return string.Format(CultureInfo.CurrentUICulture, "The {0} name cannot be empty.", kind);
		}

		/// <summary>
		/// The kind of a schema object as shown to the user.
		/// </summary>
		internal static string SchemaObjectTypeCaption(object o)
		{
			if (o is CompositeTable) return "Composite Table";
			if (o is Table) return "Table";
			if (o is TableViewField || o is TableField) return "Field";
			if (o is TableView) return "Table View";
			if (o is DataSetDef) return "DataSet";
			if (o is ViewRelation) return "View Relation";
			if (o is Relation) return "Relation";
			if (o is Connection) return "Connection";
			return o == null ? "" : o.GetType().Name;
		}

		/// <summary>
		/// The object's Name property, or its text when it has none.
		/// </summary>
		internal static string SchemaObjectNameCaption(object o)
		{
			if (o == null)
				return "";
			// the schema has no name of its own: it goes by its document's, as the window's caption does
			if (o is Schema)
				return C1.Data.Designer.Gui.MainForm.Instance.DocumentName;
			PropertyInfo name = o.GetType().GetProperty("Name", typeof(string));
			return name != null ? (string)name.GetValue(o, null) : o.ToString();
		}

		internal static string GetObjectName(object o)
		{
			return SchemaObjectNameCaption(o);
		}

		internal static string GetTableFieldText(object field)
		{
			return SchemaObjectNameCaption(field);
		}
		#endregion

		#region Schema verification rows
		/// <summary>
		/// Text of row i of a verification: the code's text with the row's object ({0}) and
		/// parameter ({1}, or the summary's counts {1} and {2}).
		/// </summary>
		internal static string GetText(SchemaChecker checker, int i)
		{
			int code = (int)checker.ErrorCodes[i];
			object param = checker.ErrorParams[i];
			object[] args;
			if (param is object[] && code == SchemaMessages.SchRes_SummaryReport)
				args = new object[] { null, ((object[])param)[0], ((object[])param)[1] };
			else if (param is object[])
				args = new object[] { SchemaObjectNameCaption(checker.ErrorObjects[i]), string.Join(", ", Array.ConvertAll((object[])param, new Converter<object, string>(SchemaObjectNameCaption))) };
			else
				args = new object[] { SchemaObjectNameCaption(checker.ErrorObjects[i]), param is string ? param : SchemaObjectNameCaption(param) };
			return string.Format(CultureInfo.CurrentUICulture, SchemaMessages.GetText(code), args);
		}

		internal static int GetImageIndex(int code)
		{
			if (code == SchemaMessages.SchRes_TableIssue) return imgTable;
			if (code == SchemaMessages.SchRes_DataSetIssue) return imgDataSetDef;
			if (code == SchemaMessages.SchRes_RelationIssue) return imgRelation;
			if (code == SchemaMessages.SchRes_ConnectionIssue) return imgConnection;
			if (code == SchemaMessages.SchRes_NoErrorsFound || code == SchemaMessages.SchRes_SummaryReport) return C_MSG_INF_NODE_TYPE;
			return code < SchemaMessages.SchRes_FirstWarning ? C_ERR_NODE_TYPE : C_WRN_NODE_TYPE;
		}
		#endregion
	}
}
