/*
 * Keeps a schema-object model of tables, fields, relations and table views in step with the
 * express tables of a connection and with a schema importer's internal DataSet. The
 * RefreshSimpleTable overloads find or create DbTable and DbTableField entries, fill field
 * properties from matching DataColumns through SchemaImporter.AssignFieldProperties, and drop
 * fields that no longer have a column. RefreshSqlTable does similar work for SQL-based tables. The
 * cleanup methods remove tables, then relations, then diagram table views that no express table
 * still references. The copy methods clone tables, relations, table views and view fields into a
 * destination schema, resolving references there by name, so referenced tables must already exist
 * before relations are copied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using C1.Data;
using C1.Data.Express;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Util.Xml.Serialization;
using System.Xml;
using System.ComponentModel;

namespace C1.Data.Express.InternalImpl
{
    /// <summary>
    /// The C1ExpressServices class contains internal data manipulation
    /// methods which are not supposed to be invoked from user code.
    /// </summary>
    public sealed class C1ExpressServices
    {
        /// <summary>
        /// Returns null when either name is null or empty. Otherwise it looks the table up by name
        /// and, if it is absent, creates a DbTable whose Name and DbTableName both equal tableName.
        /// It then does the same for the field, which gets the field name as both Name and
        /// DbFieldName. Existing table and field objects are returned unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.DbTableField RefreshSimpleTable(C1.Data.SchemaObjects.Schema schema,
            string tableName,
            string fieldName)
        {
            if (tableName == null || tableName.Length == 0 
                || fieldName == null || fieldName.Length == 0)
            {
                return null;
            }
            
            DbTable dt = schema.Tables[tableName] as DbTable;
            if (dt == null)
            {
                dt = new DbTable(schema);
                dt.Name = tableName;
                dt.DbTableName = tableName;
            }
            DbTableField dtf = dt.Fields[fieldName] as DbTableField;
            if (dtf == null)
            {
                dtf = new DbTableField(dt);
                dtf.Name = fieldName;
                dtf.DbFieldName = fieldName;
                // A newly created field defaults to string; the importer-based overloads below
                // overwrite this when a matching DataColumn exists.
                dtf.Type = typeof(string);
            }
            return dtf;
        }

        /// <summary>
        /// Finds or creates the field through the overload above, then copies column properties
        /// from the importer's DataSet, but only when it holds a table of exactly this name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.DbTableField RefreshSimpleTable(C1.Data.SchemaObjects.Schema schema,
            SchemaImporter importer,
            string tableName,
            string fieldName)
        {
            DbTableField dtf = RefreshSimpleTable(schema, tableName, fieldName);
            // IndexOf returns -1 when no such DataTable exists, and the field then keeps whatever
            // properties it already had, such as the string default.
            if (importer.InternalDataSet.Tables.IndexOf(tableName) > -1)
            {
                SchemaImporter.AssignFieldProperties(dtf, importer.InternalDataSet.Tables[tableName].Columns[fieldName]);
            }
            return dtf;
        }

        /// <summary>
        /// Resolves the schema table by the column's owning DataTable name, so the column must
        /// belong to a table and the schema is expected to already hold a DbTable of that name.
        /// Properties are reassigned whether the field was found or newly created.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.DbTableField RefreshSimpleTable(C1.Data.SchemaObjects.Schema schema,
            SchemaImporter importer,
            DataColumn col)
        {
            DataTable displaySchemaTable = col.Table;
            
            DbTable dt = schema.Tables[displaySchemaTable.TableName] as DbTable;
            DbTableField dtf = dt.Fields[col.ColumnName] as DbTableField;
            if (dtf == null)
                dtf = new DbTableField(dt);
            SchemaImporter.AssignFieldProperties(dtf, col);
          
            return dtf;
        }

        /// <summary>
        /// Refreshes a DbTable against the importer's data table, adding or updating only the
        /// fields used by the given table view, then pruning fields that have no column. Returns
        /// null when no data table can be resolved.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.DbTable RefreshSimpleTable(C1.Data.SchemaObjects.Schema schema, 
            SchemaImporter importer,
            string tableName,
            C1.Data.SchemaObjects.TableView fields)
        {
            DataTable dataSchemaTable = importer.InternalDataSet.Tables[tableName];
            if (dataSchemaTable == null)
            {
                // Fallback lookup: compare the DbTableName extended property with tableName,
                // ignoring case under the invariant culture, so "ORDERS" matches "Orders"; the
                // first match wins.
                for (int i = 0; i < importer.Tables.Count; i++)
                {
                    DataTable table = importer.InternalDataSet.Tables[i];
                    if (table.ExtendedProperties.Contains("DbTableName")
                        && string.Compare((string)table.ExtendedProperties["DbTableName"], tableName, true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        dataSchemaTable = table;
                        break;
                    }
                }
            }
            
            if (dataSchemaTable == null)
            {
                return null;
            }

            // The explicit cast throws if a table of this name exists but is not a DbTable; a
            // missing table yields null and is created below.
            DbTable dt = (DbTable)schema.Tables[tableName];
            if (dt == null)
            {
                dt = new DbTable(schema);
                dt.Name = tableName;
                dt.DbTableName = tableName;
            }
            // Binds the table to the schema's first connection, so the schema needs at least one
            // connection.
            dt.Connection = schema.Connections[0];

            #region Add all missing fields
            
            // For each view field, work out the underlying database column name: directly from a
            // DbTableField, or through the inner view field for a CompositeTableField.
            for (int i = 0; i < fields.Fields.Count; i++)
            {
                string fieldName = "";
                TableField tableField = fields.Fields[i].TableField;
                if (tableField is DbTableField)
                {
                    fieldName = (tableField as DbTableField).DbFieldName;
                }
                else if (tableField is CompositeTableField)
                {
                    fieldName = ((tableField as CompositeTableField).TableViewField.TableField as DbTableField).DbFieldName;
                }
                DataColumn dataSchemaColumn = dataSchemaTable.Columns[fieldName];
                if (dataSchemaColumn != null)
                {
                    DbTableField dtf = (DbTableField)dt.Fields[dataSchemaColumn.ColumnName];
                    if (dtf == null)
                        dtf = new DbTableField(dt);
                    SchemaImporter.AssignFieldProperties(dtf, dataSchemaColumn);
                }
                else
                {
                    // A view field whose column has disappeared is kept in the view but loses its
                    // TableField link.
                    fields.Fields[i].TableField = null;
                }
            }
            #endregion

            // Pruning pass: the index advances only when a field is kept, because RemoveAt shifts
            // later fields down. Example: fields [A, B, C] against columns [A, C]: A is kept
            // (i=1), B is removed and C moves to index 1, C is kept (i=2), and the loop ends. The
            // field's Name is compared case-sensitively with ColumnName.
            for (int i = 0; i < dt.Fields.Count; )
            {
                bool bFound = false;
                string fieldName = dt.Fields[i].Name;
                for (int j = 0; j < dataSchemaTable.Columns.Count; j++)
                {                    
                    DataColumn dataSchemaField = dataSchemaTable.Columns[j];
                    if (dataSchemaField.ColumnName == fieldName)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    dt.Fields.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            return dt;
        }

        /// <summary>
        /// Shorthand that refreshes every column, not only the key columns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.DbTable RefreshSimpleTable(C1.Data.SchemaObjects.Schema schema,
            SchemaImporter importer,
            string tableName)
        {
            return RefreshSimpleTable(schema, importer, tableName, false);
        }        

        /// <summary>
        /// Resolves the data table and the DbTable the same way as the view-based overload, but
        /// adds or updates fields from the data table's columns, or only its primary-key columns,
        /// instead of from a view's fields. Returns null when no data table matches.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.DbTable RefreshSimpleTable(C1.Data.SchemaObjects.Schema schema,
            SchemaImporter importer,
            string tableName,
            bool primaryKeyFieldsOnly)
        {
            DataTable dataSchemaTable = importer.InternalDataSet.Tables[tableName];
            if (dataSchemaTable == null)
            {
                for (int i = 0; i < importer.Tables.Count; i++)
                {
                    DataTable table = importer.InternalDataSet.Tables[i];
                    if (table.ExtendedProperties.Contains("DbTableName")
                        && string.Compare((string)table.ExtendedProperties["DbTableName"], tableName, true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        dataSchemaTable = table;
                        break;
                    }
                }
            }
            if (dataSchemaTable == null)
            {
                return null;
            }

            DbTable dt = (DbTable)schema.Tables[tableName];
            if (dt == null)
            {
                dt = new DbTable(schema);
                dt.Name = tableName;
                dt.DbTableName = tableName;
            }
            dt.Connection = schema.Connections[0];

            #region Add all missing fields
            // With primaryKeyFieldsOnly only the key columns are refreshed, on the table resolved above.
            System.Collections.IEnumerable columns = primaryKeyFieldsOnly
                ? (System.Collections.IEnumerable)dataSchemaTable.PrimaryKey
                : dataSchemaTable.Columns;
            // Columns without a field get a new DbTableField; every visited field has its
            // properties reassigned from the column.
            foreach (DataColumn dataSchemaColumn in columns)
            {
                DbTableField dtf = (DbTableField)dt.Fields[dataSchemaColumn.ColumnName];
                if (dtf == null)
                    dtf = new DbTableField(dt);
                SchemaImporter.AssignFieldProperties(dtf, dataSchemaColumn);
            }
            #endregion

            #region remove those fields not contained in updated schema
            // Fields are checked against all columns, not just the key columns, so with
            // primaryKeyFieldsOnly set, non-key fields already present are kept. The index
            // advances only on keep because RemoveAt shifts the list.
            for (int i = 0; i < dt.Fields.Count; )
            {
                bool bFound = false;
                string fieldName = dt.Fields[i].Name;
                for (int j = 0; j < dataSchemaTable.Columns.Count; j++)
                {                    
                    DataColumn dataSchemaField = dataSchemaTable.Columns[j];
                    if (dataSchemaField.ColumnName == fieldName)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    dt.Fields.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            #endregion

            return dt;
        }

        /// <summary>
        /// Reuses the table view's DbTable only if it is already SqlBased; otherwise it creates a
        /// new SqlBased DbTable bound to the first connection. Either way it records the table's
        /// name on the express table, copies its SelectCommandType and returns the table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.DbTable RefreshSqlTable(C1ExpressTable t,
            string sql,
            bool retrieveFields)
        {            
            TableView tv = t.TableView;
            DbTable schemaTable = null;

            if (tv != null)
            {
                schemaTable = tv.Table as DbTable;
            }
            
            if ((schemaTable != null && schemaTable.DataMode != DataModeEnum.SqlBased) || (schemaTable == null))
            {                
                string baseName = ExpressResources.SqlTableMarker;
                schemaTable = new DbTable(t.Schema);
                // The new name is made unique among the schema's tables, starting from the SQL
                // table marker resource.
                schemaTable.Name = Schema.GetUniqueName(t.Schema.Tables, baseName + "_", baseName, schemaTable);
                schemaTable.DataMode = DataModeEnum.SqlBased;
                schemaTable.Connection = t.Schema.Connections[0];
            }

            // Assigned on every call, so the express table points at whichever table was reused or
            // created.
            t.SchemaTableName = schemaTable.Name;            

            schemaTable.SelectCommandType = t.SelectCommandType;

            if (retrieveFields)
            {
                // The sql argument is used only here; with retrieveFields false it is ignored and
                // the table's fields are left as they are.
                SchemaImporter.RetrieveSqlFields(schemaTable, sql, t.SelectCommandType);
            }
            
            return schemaTable;
        }

        /// <summary>
        /// Does nothing for a null connection. The first pass drops connection relations whose
        /// simple relation has lost its parent or child table. The second pass removes each schema
        /// relation that is used neither by a composite table's view relations nor by a remaining
        /// connection relation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RemoveUnusedRelations(C1ExpressConnection conn)
        {
            if (conn == null)
            {
                return ;
            }
            C1.Data.SchemaObjects.Schema schema = conn.Schema;
            
            // remove stale relation information in connection
            for (int i = 0; i < conn.Relations.Count; )
            {
                C1.Data.Express.C1ExpressRelation r = conn.Relations[i];
                C1.Data.SchemaObjects.Relation sr = r.GetSimpleRelation();
                // GetSimpleRelation's result is dereferenced here, so each connection relation is
                // expected to yield one.
                if (sr.Parent == null || sr.Child == null)
                {
                    conn.Relations.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            // Runs after the first pass, so stale connection relations that were just removed no
            // longer keep schema relations alive. The index advances only when a relation is kept.
            for (int i = 0; i < schema.Relations.Count; )
            {
                bool bFound = false;
                C1.Data.SchemaObjects.Relation r = schema.Relations[i];
                for (int j = 0; j < schema.Tables.Count; j++)
                {
                    // Any table that is not a DbTable is cast to CompositeTable, which throws for
                    // other table kinds.
                    if (!(schema.Tables[j] is DbTable))
                    {
                        CompositeTable ct = (CompositeTable)schema.Tables[j];
                        for (int k = 0; k < ct.CompositeTableDef.ViewRelations.Count; k++)
                        {
                            if (ct.CompositeTableDef.ViewRelations[k].Relation == r)
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (bFound)
                        {
                            break;
                        }
                    }
                }
                for (int j = 0; j < conn.Relations.Count; j++)
                {
                    // A connection relation keeps a schema relation when it matches by stored name
                    // or by the very same simple-relation object.
                    if (conn.Relations[j].SchemaRelationName == r.Name)
                    {
                        bFound = true;
                        break;
                    }
                    else if (conn.Relations[j].GetSimpleRelation() == r)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    schema.Relations.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Prunes in three steps: tables, then relations, then diagram table views. A composite
        /// table is kept when some express table's SchemaTableName equals its name. A DbTable is
        /// kept when a non-composite express table has the same DbTableName, a SQL-based express
        /// table's view uses this exact object, or a composite express table's definition has a
        /// view over a DbTable with the same DbTableName.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RemoveUnusedSchemaElements(C1ExpressConnection conn)
        {
            // remove unused tables
            int i = 0;
            // The index advances only when a table is kept, since RemoveAt shifts the remaining
            // tables down.
            for (; i < conn.Schema.Tables.Count; )
            {
                if (conn.Schema.Tables[i] is CompositeTable)
                {
                    bool bFound = false;
                    for (int j = 0; j < conn.ExpressTablesArray.Count; j++)
                    {
                        C1ExpressTable et = conn.ExpressTablesArray[j] as C1ExpressTable;
                        if (et.SchemaTableName == conn.Schema.Tables[i].Name)
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        conn.Schema.Tables.RemoveAt(i);
                    }
                    else i++;
                }
                else
                {
                    DbTable dbt = conn.Schema.Tables[i] as DbTable;
                    bool bFound = false;
                    for (int j = 0; j < conn.ExpressTablesArray.Count; j++)
                    {
                        C1ExpressTable et = conn.ExpressTablesArray[j] as C1ExpressTable;
                        // The match is by DbTableName, so if any express table uses a name, every
                        // DbTable sharing that name survives.
                        if (!et.IsComposite && et.DbTableName == dbt.DbTableName)
                        {
                            bFound = true;
                            break;
                        }
                        if (et.IsSqlBased)
                        {
                            // For a SQL-based express table, continue skips the composite check
                            // and moves to the next express table.
                            if (et.TableView.Table != dbt)
                                continue;
                            bFound = true;
                            break;
                        }
                        if (et.IsComposite)
                        {
                            // Looks up by the express table's SchemaTableName; the composite
                            // branch above never removes a composite table that an express table
                            // names.
                            CompositeTable ct = conn.Schema.Tables[et.SchemaTableName] as CompositeTable;
                            for (int k = 0; k < ct.CompositeTableDef.TableViews.Count; k++)
                            {
                                // Every view in the composite definition is expected to sit on a
                                // DbTable, because the as-cast result is dereferenced.
                                DbTable dt = ct.CompositeTableDef.TableViews[k].Table as DbTable;
                                if (dt.DbTableName == dbt.DbTableName)
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                            if (bFound)
                            {
                                break;
                            }
                        }
                    }

                    if (!bFound)
                    {
                        conn.Schema.Tables.RemoveAt(i);
                    }
                    else i++;
                }
            }

            // remove unused relations
            RemoveUnusedRelations(conn);

            // remove unused table views
            i = 0;
            // Runs after table and relation pruning. Only the first data-set definition is
            // examined, and it is cast to Diagram. A table view is kept only if some express table
            // holds that exact TableView object.
            if (conn.Schema.DataSetDefs.Count > 0)
            {
                while (i < ((Diagram)conn.Schema.DataSetDefs[0]).TableViews.Count)
                {
                    if (GetExpressTableByTableView(conn, ((Diagram)conn.Schema.DataSetDefs[0]).TableViews[i]) == null)
                    {
                        ((Diagram)conn.Schema.DataSetDefs[0]).TableViews.RemoveAt(i);
                    }
                    else i++;
                }
            }
        }

        /// <summary>
        /// Copies within the table's own schema; the copy gets a fresh unique name so it can sit
        /// beside the source.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.Table CopyTable(C1.Data.SchemaObjects.Table t)
        {
            return CopyTable(t, t.Schema);
        }

        /// <summary>
        /// Composite tables are rebuilt under a unique name: views first, copying a view's table
        /// into destSchema only when no table of that name exists there, then view relations, then
        /// fields re-pointed to the new views. A DbTable copy keeps its database name, data mode,
        /// command and fields. Other table kinds give null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.Table CopyTable(C1.Data.SchemaObjects.Table t, C1.Data.SchemaObjects.Schema destSchema)
        {
            if (t is CompositeTable)
            {
                CompositeTable ct = t as CompositeTable;
                CompositeTable result = new CompositeTable(destSchema);
                result.Name = C1.Data.SchemaObjects.Schema.GetUniqueName(destSchema.Tables, ExpressResources.CompositeTableMarker + "_", ExpressResources.CompositeTableMarker);
                // add all table views
                for (int i = 0; i < ct.CompositeTableDef.TableViews.Count; i++)
                {
                    TableView tvSrc = ct.CompositeTableDef.TableViews[i];
                    TableView tv = new CompositeDefView(result.CompositeTableDef, null);
                    // View names carry over unchanged because the view relations and fields below
                    // locate the new views by these names.
                    tv.Name = tvSrc.Name;

                    // Reuses a same-named table in destSchema; when copying within the source
                    // schema, the view's table is normally found by name and shared rather than
                    // copied.
                    C1.Data.SchemaObjects.Table tblView = destSchema.Tables[tvSrc.Table.Name];
                    if (tblView == null)
                    {
                        tblView = CopyTable(tvSrc.Table, destSchema);
                    }

                    CopyTableView(tvSrc, tv, tblView);
                }

                // add view relations
                for (int i = 0; i < ct.CompositeTableDef.ViewRelations.Count; i++)
                {
                    ViewRelation vrSrc = ct.CompositeTableDef.ViewRelations[i];
                    // Parent and child are resolved by view name in the new definition, which is
                    // why all views are copied before any relation.
                    ViewRelation vr = new CompositeDefRelation(result.CompositeTableDef, null);
                    if (vrSrc.Parent != null)
                    {
                        vr.Parent = result.CompositeTableDef.TableViews[vrSrc.Parent.Name];
                    }
                    if (vrSrc.Child != null)
                    {
                        vr.Child = result.CompositeTableDef.TableViews[vrSrc.Child.Name];
                    }
                    // The underlying relation is duplicated in destSchema under a fresh name
                    // rather than shared with the source.
                    vr.Relation = CopyRelation(vrSrc.Relation, destSchema);
                    vr.Name = ct.CompositeTableDef.ViewRelations[i].Name;                    
                }

                // The field list is rebuilt from the source, so the copy mirrors the source's
                // fields in order.
                result.Fields.Clear();
                for (int i = 0; i < ct.Fields.Count; i++)
                {
                    CompositeTableField f = new CompositeTableField(result);
                    CompositeTableField cf = (CompositeTableField)ct.Fields[i];
                    f.Name = cf.Name;
                    string tableViewName = cf.TableViewField.TableView.Name;
                    string fieldName = cf.TableViewField.Name;
                    // Each copied field points at the same-named field of the same-named view in
                    // the new definition.
                    f.TableViewField = result.CompositeTableDef.TableViews[tableViewName].Fields[fieldName];
                }

                return result;
            }
            else if (t is DbTable)
            {
                DbTable dbt = t as DbTable;
                DbTable result = new DbTable(destSchema);
                result.DbTableName = dbt.DbTableName;
                // For a DbTableName of "Orders", Name becomes a schema-unique name derived from
                // "Orders", while DbTableName stays "Orders".
                result.Name = C1.Data.SchemaObjects.Schema.GetUniqueName(destSchema.Tables, result.DbTableName + "_", result.DbTableName);
                result.DataMode = dbt.DataMode;
                result.SelectCommandText = dbt.SelectCommandText;
                result.SelectCommandType = dbt.SelectCommandType;
                // Unlike the refresh methods, this tolerates a destination schema that has no
                // connections.
                if (destSchema.Connections.Count > 0)
                {
                    result.Connection = destSchema.Connections[0];
                }

                for (int i = 0; i < dbt.Fields.Count; i++)
                {
                    DesignTimeHelper.CopyTableFieldTo(dbt.Fields[i], result);
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// A null relation gives null. A SimpleRelation copy resolves its parent and child by name
        /// in destSchema, which gives null when they are absent, copies its rules and gets a fresh
        /// unique name. A CompositeRelation copy shares the source's tables and views and copies
        /// its inner simple relation recursively. Other relation kinds give null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1.Data.SchemaObjects.Relation CopyRelation(C1.Data.SchemaObjects.Relation r, C1.Data.SchemaObjects.Schema destSchema)
        {
            if (r == null)
            {
                return null;
            }
            if (r is SimpleRelation)
            {
                SimpleRelation result = new SimpleRelation(destSchema);
                SimpleRelation src = r as SimpleRelation;
                if (src.Parent != null)
                {
                    result.Parent = destSchema.Tables[src.Parent.Name];
                }
                if (src.Child != null)
                {
                    result.Child = destSchema.Tables[src.Child.Name];
                }
                result.Cardinality = src.Cardinality;
                result.EnforceConstraints = src.EnforceConstraints;
                result.UpdateCascadeRule = src.UpdateCascadeRule;
                result.DeleteCascadeRule = src.DeleteCascadeRule;
                result.UpdateCascadeServer = src.UpdateCascadeServer;
                result.Overridable = src.Overridable;
                result.Name = Schema.GetUniqueName(destSchema.Relations, ExpressResources.NewRelationName + "_", ExpressResources.NewRelationName);
                for (int i = 0; i < src.Joins.Count; i++)
                {
                    // A join is recreated only when both endpoint tables and both fields resolve
                    // by name in destSchema; otherwise it is dropped silently.
                    if (result.Parent != null &&
                        result.Child != null &&
                        src.Joins[i].ParentField != null &&
                        src.Joins[i].ChildField != null)
                    {
                        TableField ptf = result.Parent.Fields[src.Joins[i].ParentField.Name];
                        TableField ctf = result.Child.Fields[src.Joins[i].ChildField.Name];

                        if (ptf != null && ctf != null)
                        {
                            JoinCondition j = new JoinCondition(result.Joins);
                            j.ParentField = ptf;
                            j.ChildField = ctf;
                        }
                    }
                }
                return result;
            }

            else if (r is CompositeRelation)
            {
                CompositeRelation cr = r as CompositeRelation;
                CompositeRelation result = new CompositeRelation(destSchema);
                // Parent, child and their table views are reused as objects, not remapped into
                // destSchema.
                result.Parent = cr.Parent;
                result.Child = cr.Child;
                if (result.Parent is CompositeTable)
                {
                    result.ParentTableView = cr.ParentTableView;
                }
                if (result.Child is CompositeTable)
                {
                    result.ChildTableView = cr.ChildTableView;
                }
                
                result.Name = Schema.GetUniqueName(destSchema.Relations, ExpressResources.NewRelationName + "_", ExpressResources.NewRelationName);
                if (cr.SimpleRelation != null)
                {
                    SimpleRelation src = CopyRelation(cr.SimpleRelation, destSchema) as SimpleRelation;
                    result.SimpleRelation = src;
                }

                return result;
            }
            return null;
            
        }

        /// <summary>
        /// Points the destination view at refTable, copies ReadOnly, and replaces its fields with
        /// clones bound by name to refTable's fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void CopyTableView(TableView tvSrc, TableView tvDest, C1.Data.SchemaObjects.Table refTable)
        {
            tvDest.Table = refTable;
            tvDest.ReadOnly = tvSrc.ReadOnly;
            tvDest.Fields.Clear();
            for (int i = 0; i < tvSrc.Fields.Count; i++)
            {
                CopyTableViewField(tvSrc.Fields[i], tvDest, refTable);
            }
        }

        /// <summary>
        /// Copies the view while keeping the source's own table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void CopyTableView(TableView tvSrc, TableView tvDest)
        {
            CopyTableView(tvSrc, tvDest, tvSrc.Table);
        }

        /// <summary>
        /// Clones a view field by round-tripping it through the XML Serializer in memory and
        /// deserializing it as the same runtime type. The clone is then attached to the new parent
        /// view and its TableField is rebound to refTable's field of the same name, which is null
        /// if refTable lacks it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static TableViewField CopyTableViewField(TableViewField src, TableView newParent, C1.Data.SchemaObjects.Table refTable)
        {
            MemoryStream stream = new MemoryStream();
            XmlTextWriter wrt = null;
            Serializer s = new Serializer();
            s.Serialize(stream, src, null, out wrt);
            Type t = src.GetType();
            // The stream is rewound so deserialization reads from the start of what was just
            // written.
            stream.Position = 0;
            object obj = s.Deserialize(stream, t);
            wrt.Close();

            TableViewField result = obj as TableViewField;
            DesignTimeHelper.SetTableView(result, newParent);
            if (src.TableField != null)
            {
                result.TableField = refTable.Fields[src.TableField.Name];
            }
            return result;
        }

        /// <summary>
        /// Linear scan of the connection's express tables that compares table views by reference
        /// and skips null entries. Returns null when nothing matches.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1ExpressTable GetExpressTableByTableView(C1ExpressConnection conn, TableView tv)
        {
            for (int i = 0; i < conn.ExpressTables.Count; i++)
            {
                C1ExpressTable etbl = (C1ExpressTable)conn.ExpressTables[i];
                if (etbl != null)
                {
                    if (etbl.TableView == tv)
                    {
                        return etbl;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True only when the field is a primary key and no other field of its express table maps
        /// to the same TableField. The count includes the field itself: if two express fields both
        /// map to ID, num is 2 and the result is false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsTheOnlyPrimary(C1ExpressField field)
        {
            if (field == null)
                return false;

            if (field.PrimaryKey)
            {
                TableField myTableField = field.RefField.TableField;
                int num = 0;
                for (int i = 0; i < field.Table.Fields.Count; i++)
                {
                    if (field.Table.Fields[i].RefField.TableField == myTableField)
                    {
                        num++;
                    }
                }
                if (num == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the relation from its schema and, for a CompositeRelation, also its inner simple
        /// relation. Null input does nothing, and relations not found in the collection are
        /// skipped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RemoveRelation(C1.Data.SchemaObjects.Relation r)
        {
            int index = -1;
            C1.Data.SchemaObjects.Relation relToRemove = null;
            if (r is CompositeRelation)
            {
                // The inner relation is captured before the composite relation is removed.
                relToRemove = (r as CompositeRelation).SimpleRelation;
            }
            if (r != null)
            {
                index = r.Schema.Relations.IndexOf(r);
                if (index > -1)
                {
                    r.Schema.Relations.RemoveAt(index);
                }
            }

            if (relToRemove != null)
            {
                index = r.Schema.Relations.IndexOf(relToRemove);
                if (index > -1)
                {
                    r.Schema.Relations.RemoveAt(index);
                }
            }
        }
        
        /// <summary>
        /// When the express table has no view, this creates one on the first data-set definition,
        /// cast to Diagram, with a name made unique from TableViewName. A non-null table is then
        /// attached to the view.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RefreshTableView(C1ExpressTable t, C1.Data.SchemaObjects.Table table)
        {
            TableView tv = t.TableView;
            // if there is no table view existed
            if (tv == null)
            {
                // create new table view
                tv = new TableView((Diagram)t.Schema.DataSetDefs[0], null);
                tv.Name = C1.Data.SchemaObjects.Schema.GetUniqueName(((Diagram)t.Schema.DataSetDefs[0]).TableViews, t.TableViewName + "_", t.TableViewName);                
            }

            // specify the table here
            if (table != null)
            {
                DesignTimeHelper.AttachTableViewToTable(tv, table);                
            }
        }

        /// <summary>
        /// Makes sure a view exists, then clears its fields before retrieving, so retrieval
        /// replaces the current field list rather than appending to it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RetrieveFields(C1ExpressTable t)
        {
            if (t.TableView == null)
            {
                RefreshTableView(t, null);
            }
            t.TableView.Fields.Clear();
            t.TableView.RetrieveFields(); 
        }

        /// <summary>
        /// Removes the view field from its view, then removes its TableField from the owning table
        /// when C1DataSchemaManager.IsFieldInUse reports it unused. The view field is taken out
        /// first, so the usage checks run on the schema without it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RemoveField(C1.Data.SchemaObjects.TableViewField field)
        {
            C1.Data.SchemaObjects.TableView tv = field.TableView;
            C1.Data.SchemaObjects.TableField tf = field.TableField;            
            
                int index = tv.Fields.IndexOf(field);
                if (index > -1)
                {
                    tv.Fields.RemoveAt(index);
                }
                if (tf != null && !C1.Data.SchemaObjects.C1DataSchemaManager.IsFieldInUse(tf))
                {
                    tf.Table.Fields.Remove(tf);
                }
                // For a composite field, the inner field it wraps is checked and removed on its
                // own, even when the composite field itself was kept.
                if (tf is CompositeTableField)
                {
                    C1.Data.SchemaObjects.TableField tf2 = (tf as CompositeTableField).TableViewField.TableField;
                    if (!C1.Data.SchemaObjects.C1DataSchemaManager.IsFieldInUse(tf2))
                    {
                        tf2.Table.Fields.Remove(tf2);
                    }
                }
            
        }
    }

}
