/*
 * Exposes internal operations of the schema, data-set and logic classes to design-time code
 * through static pass-through methods, and adds a few helpers of its own. The name helpers build a
 * component name from a resource prefix plus a table or diagram name. They turn every character
 * that is not a letter or digit into an underscore, then append 1, 2, 3... until no component in
 * the designer's collection has that name. The adapter helper rewrites an ADO.NET adapter's table
 * and column mappings from a schema table's fields. The class holds no state of its own; the only
 * shared value it touches is the C1DataSet change stamp.
 */
namespace C1.Data.Design
{
	using System;
    using System.Collections;
	using System.ComponentModel;
	using C1.Util.Localization;
	using C1.Data;

	/// <summary>
	/// Not for public use.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class DesignTimeHelper
	{
        #region SchemaBase

		/// <summary>
		/// Private so the class cannot be instantiated; every member is static.
		/// </summary>
		private DesignTimeHelper()
		{
		}


		/// <summary>
		/// Not for public use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ICollection DefComponents(SchemaBase schemaBase)
		{
			return schemaBase.DefComponents;
		}

        #endregion

		#region WBaseLogic

        #region C1SchemaRef

		/// <summary>
		/// Not for public use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public static void ReportDefNotOpen(C1SchemaRef schemaRef)
        {
            schemaRef.ReportMissingSchemaDef();
        }


        #endregion

		/// <summary>
		/// Not for public use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetName(BaseLogic baseLogic)
		{
			baseLogic.ApplySiteName();
		}

        /// <summary>
        /// Builds a same-length copy in which each character that is not a Unicode letter or digit
        /// becomes '_', so "Order Details-2" becomes "Order_Details_2"; letters from any script are
        /// kept.
        /// </summary>
        private static string FilterWord(string word)
        {
            char[] chars = word.ToCharArray();
            System.Text.StringBuilder sb = new System.Text.StringBuilder(chars.Length);

            for (int i = 0; i < chars.Length; i++)
            {
                char ch = chars[i];
                if (! Char.IsLetterOrDigit(ch)) sb.Append('_');
                else sb.Append(ch);
            }
            return sb.ToString();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetUniqueTableLogicName(string tableName, ComponentCollection components)
		{
            
			// The prefix is filtered together with the name, so any space or punctuation in the
			// prefix also becomes an underscore.
			string n_name = FilterWord(ResourceStrings.TablePrefix + tableName);
			string cur_name = n_name;
			int cnt = 0;

			// ComponentCollection's string indexer returns null when no component has that name,
			// so the loop ends on the first free name.
			while(components[n_name] != null) 
			{
				// Suffixes are appended to the filtered base, not to the previous candidate: if
				// "X" and "X1" are taken, the tries are "X1", then "X2", giving "X2".
				n_name = cur_name + (++cnt).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return n_name;            
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetUniqueDataSetLogicName(string diagramName, ComponentCollection components)
		{
			// Same scheme as the table name, with the data-set prefix and the diagram name.
			string n_name = FilterWord(ResourceStrings.DataSetPrefix + diagramName);
			string cur_name = n_name;
			int cnt = 0;

			while(components[n_name] != null) 
			{
				n_name = cur_name + (++cnt).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return n_name;            
		}
		#endregion

		#region BaseLogic

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool Valid(BaseLogic baseLogic)
		{
			return baseLogic.Valid;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetValid(BaseLogic baseLogic, bool value)
		{
			baseLogic.Valid = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetSchema(BaseLogic baseLogic, C1SchemaDef schemaDef)
		{
			baseLogic.AttachSchema(schemaDef);
		}
		#endregion

		#region C1DataSet

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RefreshSchema(C1SchemaDef schemaDef)
		{
			schemaDef.ResetSchema();
		}
        #endregion

        #region Camel
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1SchemaDef FindSchemaDef(C1SchemaRef schemaRef, bool reportFailure)
        {
            return schemaRef.FindSchemaDef(reportFailure);
        }
        #endregion

        #region C1DataSet
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RefreshSchemaDef(C1DataSet dataSet)
        {
            dataSet.ResetSchemaDef();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RefreshSchemaDef(C1DataSet dataSet, bool suppressException)
        {
            dataSet.ResetAndLoadSchema(suppressException);
        }

        #endregion

        #region CR
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void GetOccuringEntities(C1.Data.SchemaObjects.Diagram diagram, ArrayList entities, ArrayList relationships)
        {
            diagram.CollectTablesAndRelations(entities, relationships);
        }
        #endregion

		#region C1DataSet statics

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void IncLastSchemaChangeTimestamp()
		{
			// Advances the stamp shared by all C1DataSet instances; at Int64.MaxValue it restarts
			// at zero instead of wrapping to a negative value, so the stamp never goes negative.
			if (C1DataSet.changeStamp != Int64.MaxValue)
				C1DataSet.changeStamp++;
			else
				C1DataSet.changeStamp = 0;
		}

        #endregion

        #region DataAdapter

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void UpdateAdapterTableMappings(C1SchemaDef schemaDef)
        {
            schemaDef.BindTableLogic();
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void UpdateAdapterTableMappings(System.Data.IDbDataAdapter dataAdapter, C1.Data.SchemaObjects.DbTable dbTable)
        {
            // Only adapters derived from DbDataAdapter expose TableMappings; any other
            // IDbDataAdapter, or a null table, leaves the adapter untouched.
            System.Data.Common.DbDataAdapter dbDataAdapter = dataAdapter as System.Data.Common.DbDataAdapter;
            if (dbDataAdapter == null || dbTable == null) return;

            System.Data.Common.DataTableMappingCollection tableMappings = dbDataAdapter.TableMappings;
            // Existing mappings are discarded, so the adapter ends up with exactly one table
            // mapping.
            tableMappings.Clear();

            // "Table" is the default source table name DbDataAdapter uses when filling without an
            // explicit mapping, so the result of a single select lands in a DataTable named after
            // the schema table.
            System.Data.Common.DataTableMapping tableMapping = tableMappings.Add("Table", dbTable.Name);
            System.Data.Common.DataColumnMappingCollection columnMappings = tableMapping.ColumnMappings;

            for (int j = 0; j < dbTable.Fields.Count; j++)
            {
                C1.Data.SchemaObjects.DbTableField dbField = dbTable.Fields[j] as C1.Data.SchemaObjects.DbTableField;
                // Fields that are not DbTableField or have no database column name get no column
                // mapping; each remaining field maps its database column name to its schema field
                // name.
                if (dbField == null || dbField.DbFieldName.Length == 0) continue;
                columnMappings.Add(dbField.DbFieldName, dbField.Name);
            }
        }
        #endregion

        #region SchemaObjects


        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.TableField CopyTableFieldTo(C1.Data.SchemaObjects.TableField tableField, C1.Data.SchemaObjects.Table table)
        {
            return tableField.CloneToTable(table);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void SetTableView(C1.Data.SchemaObjects.TableViewField tableViewField, C1.Data.SchemaObjects.TableView newParent)
        {
            tableViewField.AttachTo(newParent);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void AttachTableViewToTable(C1.Data.SchemaObjects.TableView tableView, C1.Data.SchemaObjects.Table table)
        {
            tableView.SetTable(table);
        }
        #endregion

    }
}
