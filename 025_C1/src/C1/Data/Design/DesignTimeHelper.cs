/*
 * Exposes internal operations of schema objects, data sets and diagrams to component designers
 * through static methods, most of which forward a single call to a member of the object passed in.
 * A few hold logic of their own: building component names that are valid identifiers and not yet
 * used in a component collection, advancing the global schema-change stamp, and rebuilding a data
 * adapter's table and column mappings from a DbTable.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using C1.Data;
using C1.Data.SchemaObjects;

namespace C1.Data.Design
{
	/// <summary>
	/// Contains methods and properties that should be used by C1.Data's component designers.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class DesignTimeHelper
	{
		/// <summary>
		/// The private constructor means the class is used only through its static members.
		/// </summary>
		private DesignTimeHelper()
		{
		}

		#region C1SchemaDef implementation

		/// <summary>
		/// Gets the collection of components that have been added to the SchemaDef's components.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ICollection DefComponents(SchemaBase schemaBase)
		{
			return schemaBase.Components;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void ReportDefNotOpen(C1SchemaRef schemaRef)
		{
			schemaRef.ShowNotFoundMessage();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetName(BaseLogic baseLogic)
		{
			baseLogic.AssignStandardName();
		}

		/// <summary>
		/// Replaces every character that is not a letter or digit with an underscore and keeps the
		/// length, so "Order Details-2" becomes "Order_Details_2".
		/// </summary>
		private static string CheckName(string name)
		{
			StringBuilder sb = new StringBuilder(name.Length);
			for (int i = 0; i < name.Length; i++)
			{
				if (Char.IsLetterOrDigit(name[i]))
					sb.Append(name[i]);
				else sb.Append('_');
			}
			return sb.ToString();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetUniqueTableLogicName(string tableName, System.ComponentModel.ComponentCollection components)
		{
			// A null table name concatenates as empty, leaving only the sanitized prefix. Suffixes
			// are always appended to baseName, not to the previous candidate, so if baseName and
			// baseName1 are taken the loop tries baseName2 and returns it.
			string baseName = CheckName(ErrorMessages.XmlPrefixTableLogic + tableName);
			string name = baseName;
			int i = 0;
			while (components[name] != null)
			{
				name = baseName + (++i).ToString(CultureInfo.InvariantCulture);
			}
			return name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetUniqueDataSetLogicName(string diagramName, System.ComponentModel.ComponentCollection components)
		{
			// Same search as GetUniqueTableLogicName, using the data set prefix and the diagram
			// name.
			string baseName = CheckName(ErrorMessages.XmlPrefixDataSetLogic + diagramName);
			string name = baseName;
			int i = 0;
			while (components[name] != null)
			{
				name = baseName + (++i).ToString(CultureInfo.InvariantCulture);
			}
			return name;
		}

		/// <summary>
		/// Valid and SetValid read and write the logic object's IsSiteNaming flag.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool Valid(BaseLogic baseLogic)
		{
			return baseLogic.IsSiteNaming;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetValid(BaseLogic baseLogic, bool value)
		{
			baseLogic.IsSiteNaming = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetSchema(BaseLogic baseLogic, C1SchemaDef schemaDef)
		{
			baseLogic.SetSchema(schemaDef);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RefreshSchema(C1SchemaDef schemaDef)
		{
			schemaDef.RefreshSchema();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1SchemaDef FindSchemaDef(C1SchemaRef schemaRef, bool reportFailure)
		{
			return schemaRef.ResolveSchemaDef(reportFailure);
		}
		#endregion

		#region C1DataSet implementation

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RefreshSchemaDef(C1DataSet dataSet)
		{
			dataSet.ResetSchemaDef();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RefreshSchemaDef(C1DataSet dataSet, bool suppressException)
		{
			dataSet.ReloadSchemaDef(suppressException);
		}
		#endregion

		#region C1.Data.SchemaObjects.Diagram implementation

		/// <summary>
		/// The caller's lists are filled in place by Diagram.CollectOccurringEntities.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void GetOccuringEntities(C1.Data.SchemaObjects.Diagram diagram, ArrayList entities, ArrayList relationships)
		{
			diagram.CollectOccurringEntities(entities, relationships);
		}
		#endregion

		#region SchemaManager implementation

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void IncLastSchemaChangeTimestamp()
		{
			// Resets to 0 at long.MaxValue instead of incrementing, which would wrap to a negative
			// value in an unchecked context.
			if (C1DataSet.globalStamp >= long.MaxValue)
				C1DataSet.globalStamp = 0;
			else 
				C1DataSet.globalStamp++;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void UpdateAdapterTableMappings(C1SchemaDef schemaDef)
		{
			schemaDef.UpdateAdapterTableMappings();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void UpdateAdapterTableMappings(IDbDataAdapter dataAdapter, DbTable dbTable)
		{
			// Does nothing for adapters that are not DbDataAdapter or when no table is given,
			// since only DbDataAdapter exposes TableMappings.
			if (!(dataAdapter is DbDataAdapter) || dbTable==null)
				return;

			DataTableMappingCollection tableMappings = ((DbDataAdapter)dataAdapter).TableMappings;
			// Existing mappings are cleared, so afterwards the adapter maps only this table.
			tableMappings.Clear();
			// "Table" is the default source table name DbDataAdapter uses when filling, so results
			// land in a table named after dbTable.
			DataTableMapping tableMapping = tableMappings.Add("Table", dbTable.Name);
			DataColumnMappingCollection columnMappings = tableMapping.ColumnMappings;

			for (int i = 0; i < dbTable.Fields.Count; i++)
			{
				DbTableField tableField = dbTable.Fields[i] as DbTableField;
				// Fields that are not DbTableField or have an empty DbFieldName get no column
				// mapping.
				if (tableField != null && tableField.DbFieldName.Length > 0)
					columnMappings.Add(tableField.DbFieldName, tableField.Name);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1.Data.SchemaObjects.TableField CopyTableFieldTo(C1.Data.SchemaObjects.TableField tableField, C1.Data.SchemaObjects.Table table)
		{
			return tableField.CloneIntoTable(table);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetTableView(C1.Data.SchemaObjects.TableViewField tableViewField, C1.Data.SchemaObjects.TableView newParent)
		{
			tableViewField.AttachToTableView(newParent);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void AttachTableViewToTable(C1.Data.SchemaObjects.TableView tableView, C1.Data.SchemaObjects.Table table)
		{
			tableView.BindTable(table);
		}
		#endregion
	}
}
