/*
 * Builds the in-memory rowset structure for a diagram session and fills it with data. The
 * constructor gathers the diagram's tables and relations. Load then creates table rowsets and data
 * relations, simple view rowsets, composite view rowsets built as trees of joined views, and
 * finally the links between views, each step looking up bindings that earlier steps stored on the
 * shared DiagramSession. FetchRowsets depends on those bindings: it builds one fetcher per
 * requested view, opens the connections involved, runs the fetchers in FetchIndex order inside
 * optional transactions and, when the session has a cache, reads from and writes back to it under
 * a lock.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Threading;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class DiagramLoader
    {
        /// <summary>
        /// Only collects the owner diagram's tables and relations into the two lists; no rowset
        /// exists until Load or LoadTablesAndRelations runs.
        /// </summary>
        internal DiagramLoader(DiagramSession session)
        {
            this.session = session;
            this.session.OwnerDiagram.CollectTablesAndRelations(this.tables, this.relations);
        }

        /// <summary>
        /// Order matters: views need the table rowsets and column bindings made first, and view
        /// relations come last because they look up the rowsets of both ends and the node bindings
        /// of composite views.
        /// </summary>
        internal void Load()
        {
            // true makes new data relations take constraint and cascade rules from the schema
            // instead of forcing Rule.None.
            this.LoadTablesAndRelations(true);
            Diagram diagram = this.session.OwnerDiagram;
            foreach (TableView tableView in diagram.TableViews)
            {
                this.CreateSimpleView(tableView);
            }
            foreach (TableView tableView2 in diagram.TableViews)
            {
                this.CreateCompositeView(tableView2);
            }
            foreach (ViewRelation viewRelation in diagram.ViewRelations)
            {
                this.CreateViewRelation(viewRelation);
            }
        }

        /// <summary>
        /// Creates one rowset per simple table, then the data relations in two passes so that every
        /// non-overridable relation is added before any overridable one; an overridable relation
        /// over the same columns then finds the existing DataRelation and copies its rules.
        /// Non-simple relations are skipped.
        /// </summary>
        internal void LoadTablesAndRelations(bool useSchemaRules)
        {
            foreach (Table table in this.tables)
            {
                this.CreateTableRowset(table);
            }
            for (int i = 0; i <= 1; i++)
            {
                foreach (Relation relation in this.relations)
                {
                    SimpleRelation simpleRelation = relation as SimpleRelation;
                    // Pass i=0 accepts only relations with Overridable false and pass i=1 only
                    // those with Overridable true; for example an overridable relation fails the
                    // first clause at i=0 and passes both clauses at i=1.
                    if (simpleRelation != null && (!simpleRelation.Overridable || i != 0) && (simpleRelation.Overridable || i != 1))
                    {
                        this.CreateSimpleRelation(simpleRelation, useSchemaRules);
                    }
                }
            }
        }

        /// <summary>
        /// tableViews may be null (every view of the diagram), an array of view names, or a list of
        /// TableView objects. A non-null fetchInfo limits the work to the one view whose name it
        /// carries and suppresses the reader events, the filter check and segment tracking.
        /// connectionOverrides replaces a table's connection by one of the same name.
        /// </summary>
        internal void FetchRowsets(FilterConditions conditions, VirtualFetchInfo fetchInfo, IList tableViews, ConnectionCollection connectionOverrides, bool useTransaction)
        {
            Diagram ownerDiagram = this.session.OwnerDiagram;
            if (tableViews == null)
            {
                tableViews = ownerDiagram.TableViews;
            }
            else if (tableViews is Array)
            {
                // A name array is resolved against the diagram: unknown names are skipped and
                // reading stops at the first non-string element; an array whose first element is
                // not a string is used unchanged.
                Array names = (Array)tableViews;
                if (names.Length > 0 && names.GetValue(0) is string)
                {
                    ArrayList views = new ArrayList();
                    int i = 0;
                    while (i < names.Length && names.GetValue(i) is string)
                    {
                        string name = (string)names.GetValue(i);
                        if (ownerDiagram.TableViews.Contains(name))
                        {
                            views.Add(ownerDiagram.TableViews[name]);
                        }
                        i++;
                    }
                    TableView[] viewArray = new TableView[views.Count];
                    views.CopyTo(viewArray, 0);
                    tableViews = viewArray;
                }
            }
            ListDictionary cachedData = null;
            ArrayList cachedViewNames = null;
            // The cache object itself is the monitor; it stays held for the whole fetch and is
            // released in the finally below, or right away when the data set is not cached.
            bool useCache = this.session.Cache != null;
            if (useCache)
            {
                Monitor.Enter(this.session.Cache);
            }
            try
            {
                if (useCache)
                {
                    if (this.session.Cache.IsCached(this.session.DataSet))
                    {
                        // Locks the cache state for this diagram, keyed by the hash of its name;
                        // UnlockState in the finally releases it.
                        this.session.Cache.LoadStateAndLock(ownerDiagram.Name.GetHashCode());
                        // Using the cache requires every table of the diagram to have at least one
                        // primary-key field; the first table without one raises a SchemaException.
                        foreach (Table table in this.tables)
                        {
                            bool hasPrimaryKey = false;
                            foreach (Field field in table.Fields)
                            {
                                if (field.PrimaryKey)
                                {
                                    hasPrimaryKey = true;
                                    break;
                                }
                            }
                            if (!hasPrimaryKey)
                            {
                                throw new SchemaException(ResourceStrings.CachedTablePrimaryKeyMessage, table.Name, table.GetType());
                            }
                        }
                        cachedData = new ListDictionary();
                        // One stamp is taken for the whole call and passed to every GetData
                        // lookup.
                        int uniqueStamp = this.session.Cache.GetUniqueStamp();
                        foreach (TableView tableView in tableViews)
                        {
                            if (tableView.DataAccessMode != DataAccessModeEnum.Standard)
                            {
                                throw new SchemaException(ResourceStrings.CachedViewAccessModeMessage, tableView.Name, tableView.GetType());
                            }
                            // Memory-resident views are never read from the cache. A view with an
                            // entry in cachedData is skipped by both fetcher loops below and later
                            // filled by SyncCachedRows.
                            if (!this.IsMemoryResident(tableView))
                            {
                                CachedDataSet data = this.session.Cache.GetData(ownerDiagram.Name, conditions, tableView.Name, uniqueStamp);
                                if (data != null)
                                {
                                    cachedData.Add(tableView, data);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Clearing useCache keeps the finally from exiting the monitor a second
                        // time.
                        useCache = false;
                        Monitor.Exit(this.session.Cache);
                    }
                }
                ListDictionary fetchers = new ListDictionary();
                ArrayList usedConnections = new ArrayList();
                foreach (TableView tableView2 in tableViews)
                {
                    // True for every view when fetchInfo is null, otherwise only for the view
                    // named by fetchInfo.
                    if (fetchInfo == null || !(fetchInfo.TableViewName != tableView2.Name))
                    {
                        SimpleTable simpleTable = tableView2.Table as SimpleTable;
                        if (simpleTable != null && (cachedData == null || !cachedData.Contains(tableView2)))
                        {
                            SimpleDiagramEntityRowset simpleDiagramEntityRowset = this.session.FindViewRowset(tableView2) as SimpleDiagramEntityRowset;
                            // A memory-resident view must be read-only along with all its linked
                            // targets, and once it holds rows it is not fetched again.
                            if (this.IsMemoryResident(tableView2))
                            {
                                this.CheckMemoryResident(simpleDiagramEntityRowset);
                                if (simpleDiagramEntityRowset.GetItems().Count != 0)
                                {
                                    continue;
                                }
                            }
                            Connection connection = null;
                            DbTable dbTable = simpleTable as DbTable;
                            if (dbTable != null)
                            {
                                connection = dbTable.Connection;
                            }
                            // The connection is swapped for an override with the same name, and
                            // each distinct connection is recorded once so it is opened and
                            // committed once.
                            if (connection != null)
                            {
                                if (connectionOverrides != null)
                                {
                                    Connection connection2 = connectionOverrides[connection.Name];
                                    if (connection2 != null)
                                    {
                                        connection = connection2;
                                    }
                                }
                                if (!usedConnections.Contains(connection))
                                {
                                    usedConnections.Add(connection);
                                }
                            }
                            VirtualFetcher fetcher = new ComplexTableFetcher(this.session, tableView2, simpleDiagramEntityRowset, connection, simpleDiagramEntityRowset.SimpleEntityRef);
                            // Fetchers are keyed by rowset; ListDictionary.Add throws if the same
                            // view's rowset is added twice.
                            fetchers.Add(simpleDiagramEntityRowset, fetcher);
                            // View names are collected only when a cache exists; they become the
                            // keys under which the fetched data is stored.
                            if (this.session.Cache != null)
                            {
                                if (cachedViewNames == null)
                                {
                                    cachedViewNames = new ArrayList();
                                }
                                cachedViewNames.Add(tableView2.Name);
                            }
                        }
                    }
                }
                StringCollection keyLinkNames = null;
                foreach (TableView tableView3 in tableViews)
                {
                    if (fetchInfo == null || !(fetchInfo.TableViewName != tableView3.Name))
                    {
                        CompositeTable compositeTable = tableView3.Table as CompositeTable;
                        if (compositeTable != null && (cachedData == null || !cachedData.Contains(tableView3)))
                        {
                            ComplexDiagramEntityRowset complexDiagramEntityRowset = this.session.FindViewRowset(tableView3) as ComplexDiagramEntityRowset;
                            if (this.IsMemoryResident(tableView3))
                            {
                                this.CheckMemoryResident(complexDiagramEntityRowset);
                                if (complexDiagramEntityRowset.GetItems().Count != 0)
                                {
                                    continue;
                                }
                            }
                            // A composite view is fetched through a chain of links, each covering
                            // a run of consecutive nodes that share one connection.
                            RelationChain chain = new RelationChain(this.session, tableView3, complexDiagramEntityRowset);
                            ViewNodeCollection nodes = this.session.FindViewBinding(tableView3);
                            Connection connection3 = null;
                            ChainLink link = null;
                            int j = 0;
                            int num = 0;
                            int num2 = 0;
                            // Example: nodes on connections A, A, B give link indexes 0, 0, 1. The
                            // first node always opens link 0; the second keeps index 0; the third
                            // opens link 1, which requires AllowMultipleConnections. A node with
                            // no connection always opens a new link.
                            while (j < nodes.Count)
                            {
                                ViewNode node = nodes.GetNode(j);
                                Connection connection4 = null;
                                DbTable dbTable2 = node.View.Table as DbTable;
                                if (dbTable2 != null)
                                {
                                    connection4 = dbTable2.Connection;
                                }
                                if (connection4 != null)
                                {
                                    if (connectionOverrides != null)
                                    {
                                        Connection connection5 = connectionOverrides[connection4.Name];
                                        if (connection5 != null)
                                        {
                                            connection4 = connection5;
                                        }
                                    }
                                    if (!usedConnections.Contains(connection4))
                                    {
                                        usedConnections.Add(connection4);
                                    }
                                }
                                if (link == null || connection4 == null || connection4 != connection3)
                                {
                                    // num counts links made so far and num2 is the index of the
                                    // link being created.
                                    num2 = num++;
                                    if (num2 > 0 && !compositeTable.AllowMultipleConnections)
                                    {
                                        throw new SchemaException(ResourceStrings.CompositeConnectionMismatchMessage, compositeTable.Name, typeof(CompositeTable));
                                    }
                                    // A second link or a link without a connection cannot be
                                    // combined with a nonzero virtual segment size.
                                    if (num2 > 0 || connection4 == null)
                                    {
                                        if (tableView3.EffectiveVirtualSegmentSize != 0)
                                        {
                                            throw new SchemaException(ResourceStrings.VirtualCompositeTablesMessage, compositeTable.Name, typeof(CompositeTable));
                                        }
                                    }
                                    link = new ChainLink(chain, num2, connection4);
                                    chain.AddLink(link);
                                    node.Index = num2;
                                    connection3 = connection4;
                                }
                                else
                                {
                                    node.Index = num2;
                                    // A node joining the current link must have its parent node
                                    // (Next, set when the tree is built) in that same link;
                                    // otherwise the join would span connections and a
                                    // SchemaException is raised.
                                    if (node.Next.Index != num2)
                                    {
                                        throw new SchemaException(ResourceStrings.MultiConnectionJoinMessage, node.View.Name, typeof(TableView));
                                    }
                                }
                                // The kind of binding stored on the node decides the join: a
                                // ParentRelationBinding gives an inner join, anything else is cast
                                // to ChildRelationBinding and gives an outer join.
                                if (node.Parent is ParentRelationBinding)
                                {
                                    link.AddInnerJoin(node.View, node.Relation, (node.Next == null) ? null : node.Next.View, (ParentRelationBinding)node.Parent);
                                }
                                else
                                {
                                    link.AddOuterJoin(node.View, node.Relation, (node.Next == null) ? null : node.Next.View, (ChildRelationBinding)node.Parent);
                                }
                                j++;
                            }
                            fetchers.Add(complexDiagramEntityRowset, chain);
                            if (this.session.Cache != null)
                            {
                                // When the composite's root binding is active, its label is kept
                                // and stored with the cached data set through CachedDataSetInfo.
                                ParentRelationBinding rootLink = complexDiagramEntityRowset.ComplexEntity.RootSimpleEntity;
                                if (rootLink != null && rootLink.IsActive())
                                {
                                    if (keyLinkNames == null)
                                    {
                                        keyLinkNames = new StringCollection();
                                    }
                                    keyLinkNames.Add(rootLink.Label());
                                }
                                if (cachedViewNames == null)
                                {
                                    cachedViewNames = new ArrayList();
                                }
                                cachedViewNames.Add(tableView3.Name);
                            }
                        }
                    }
                }
                // The before and after reader events fire only for a full fetch; the reader
                // produced by the first handler is handed to the second, which runs in a finally
                // even when the fetch fails.
                IDataReader dataReader = null;
                if (fetchInfo == null)
                {
                    this.session.SchemaDef.HandleBeforeReaderCreate(this.session, this.session.OwnerDiagram.Name, null, conditions, DataSetEventStatusEnum.Continue, null, "", ref dataReader);
                }
                try
                {
                    Exception failure = null;
                    ArrayList openedConnections = new ArrayList();
                    // Bit i belongs to usedConnections[i]: connections are opened in list order
                    // and the bit is set at openedConnections.Count before the connection is
                    // appended. A bit is set only for a transaction begun here.
                    BitArray inTransaction = new BitArray(usedConnections.Count, false);
                    try
                    {
                        foreach (object obj in usedConnections)
                        {
                            Connection connection6 = (Connection)obj;
                            connection6.Open();
                            if (useTransaction && !connection6.InTransaction)
                            {
                                connection6.BeginTransaction();
                                inTransaction[openedConnections.Count] = true;
                            }
                            openedConnections.Add(connection6);
                        }
                        try
                        {
                            ArrayList rowsets = new ArrayList();
                            ArrayList fetcherList = new ArrayList();
                            // Insertion sort by FetchIndex, ascending. A rowset goes before the
                            // first one with a strictly greater index, so equal indexes keep
                            // dictionary order; indexes 2, 1, 2 end up as 1, 2, 2.
                            foreach (DictionaryEntry dictionaryEntry in fetchers)
                            {
                                RowsetBase rowset = (RowsetBase)dictionaryEntry.Key;
                                bool inserted = false;
                                for (int k = 0; k < rowsets.Count; k++)
                                {
                                    RowsetBase other = (RowsetBase)rowsets[k];
                                    if (other.GetExtendedTable().FetchIndex > rowset.GetExtendedTable().FetchIndex)
                                    {
                                        rowsets.Insert(k, rowset);
                                        fetcherList.Insert(k, (VirtualFetcher)dictionaryEntry.Value);
                                        inserted = true;
                                        break;
                                    }
                                }
                                if (!inserted)
                                {
                                    rowsets.Add(rowset);
                                    fetcherList.Add(dictionaryEntry.Value);
                                }
                            }
                            // All fetchers share one start time.
                            DateTime now = DateTime.Now;
                            for (int l = 0; l < fetcherList.Count; l++)
                            {
                                this.FetchRowset((RowsetBase)rowsets[l], (VirtualFetcher)fetcherList[l], conditions, fetchInfo, now);
                            }
                        }
                        catch (Exception ex2)
                        {
                            // On a fetch failure, transactions begun here are rolled back,
                            // rollback errors are ignored, and the exception is rethrown after
                            // being recorded in failure so a later close error cannot replace it.
                            for (int m = 0; m < usedConnections.Count; m++)
                            {
                                if (inTransaction[m])
                                {
                                    try
                                    {
                                        ((Connection)usedConnections[m]).RollbackTransaction();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            failure = ex2;
                            throw ex2;
                        }
                        try
                        {
                            // Only transactions begun here are committed; a connection that was
                            // already in a transaction is left to whoever began it.
                            for (int n = 0; n < usedConnections.Count; n++)
                            {
                                if (inTransaction[n])
                                {
                                    ((Connection)usedConnections[n]).CommitTransaction();
                                }
                            }
                        }
                        catch (Exception ex3)
                        {
                            failure = ex3;
                            throw ex3;
                        }
                    }
                    finally
                    {
                        // Connections on which a transaction was begun here are not closed by this
                        // loop. The first close error is thrown only when fetching and committing
                        // succeeded.
                        Exception closeError = null;
                        for (int num3 = 0; num3 < usedConnections.Count; num3++)
                        {
                            if (!inTransaction[num3])
                            {
                                try
                                {
                                    ((Connection)usedConnections[num3]).Close();
                                }
                                catch (Exception ex5)
                                {
                                    if (closeError == null)
                                    {
                                        closeError = ex5;
                                    }
                                }
                            }
                        }
                        if (failure == null && closeError != null)
                        {
                            throw closeError;
                        }
                    }
                }
                finally
                {
                    if (fetchInfo == null)
                    {
                        this.session.SchemaDef.HandleReaderCreated(this.session, this.session.OwnerDiagram.Name, null, conditions, DataSetEventStatusEnum.Continue, null, "", dataReader);
                    }
                }
                if (fetchInfo == null)
                {
                    // After a full fetch, a non-custom condition on a view that is not
                    // memory-resident, not taken from the cache and not both loaded and dirty
                    // raises an ArgumentException when it targets a composite table or a DbTable
                    // that has a connection and a table name but no select command text.
                    foreach (FilterCondition filterCondition in conditions)
                    {
                        if (!filterCondition.IsCustom && filterCondition.TableView != null && !this.IsMemoryResident(filterCondition.TableView) && (!filterCondition.isLoaded || !filterCondition.isDirty) && (cachedData == null || !cachedData.Contains(filterCondition.TableView)))
                        {
                            DbTable dbTable3 = filterCondition.TableView.Table as DbTable;
                            if (filterCondition.TableView.Table is CompositeTable || (dbTable3 != null && dbTable3.Connection != null && dbTable3.DbTableName.Length != 0 && dbTable3.SelectCommandText.Length == 0))
                            {
                                throw new ArgumentException(ResourceStrings.FilterConditionsMessage);
                            }
                        }
                    }
                }
                // Stores a snapshot of the exposed and internal data sets under the diagram name,
                // the conditions and the fetched view names, then saves the cache state; this
                // happens only while the cache is in use and at least one view was fetched.
                if (useCache && cachedViewNames != null)
                {
                    CachedDataSet cachedDataSet = new CachedDataSet(new SerializableDataSet(this.session.ExposedDataSet, this.session.InternalDataSet), new CachedDataSetInfo(keyLinkNames));
                    this.session.Cache.Add(ownerDiagram.Name, conditions, (string[])cachedViewNames.ToArray(typeof(string)), cachedDataSet);
                    this.session.Cache.SaveState();
                }
            }
            finally
            {
                if (useCache)
                {
                    this.session.Cache.UnlockState();
                    Monitor.Exit(this.session.Cache);
                }
            }
            // Runs after the lock is released. Pending changes for the data set are taken from the
            // changes cache; rows read from the cache are synchronized first and the changes are
            // applied afterwards. The applier is created only when there is work for it.
            if (useCache)
            {
                DataSetChanges changes = this.session.ChangesCache.GetChanges(this.session.DataSet);
                DiagramChangeApplier applier = null;
                if (cachedData != null || changes != null)
                {
                    applier = new DiagramChangeApplier(this.session);
                }
                if (cachedData != null)
                {
                    applier.SyncCachedRows(cachedData, changes);
                }
                if (changes != null)
                {
                    applier.ApplyChanges(changes);
                }
            }
        }

        /// <summary>
        /// Non-simple tables get no rowset. A simple table gets a SimpleEntityRowset registered on
        /// the session, with one stored column per field that the query builder reports for the
        /// table, a column binding for each, and key columns taken from the primary-key fields in
        /// field order.
        /// </summary>
        private void CreateTableRowset(Table table)
        {
            SimpleTable simpleTable = table as SimpleTable;
            if (simpleTable == null)
            {
                return;
            }
            SimpleEntityRowset simpleEntityRowset = new SimpleEntityRowset(simpleTable.Name, simpleTable);
            this.session.AddEntity(simpleTable, simpleEntityRowset);
            SimpleTableFetcher fetcher = new SimpleTableFetcher(this.session, null, simpleTable, simpleEntityRowset, null);
            // The builder is used only to expand the table into its joined fields; Views[0] is the
            // source that AddView just added.
            QueryBuilderBase builder = new QueryBuilderBase(fetcher, null, null, null, 0, 0);
            builder.AddView(simpleTable);
            ArrayList keyColumns = new ArrayList();
            foreach (JoinField joinField in ((TableSource)builder.Views[0]).Fields)
            {
                StoredColumnField column = (StoredColumnField)simpleEntityRowset.AddColumn(joinField.Field);
                this.session.SetColumnBinding((SimpleTable)joinField.Field.Table, joinField.Field, column);
                if (joinField.Field.PrimaryKey)
                {
                    keyColumns.Add(column);
                }
            }
            // A table without primary-key fields is left without key columns.
            if (keyColumns.Count != 0)
            {
                simpleEntityRowset.SetKeyColumns((StoredColumnField[])keyColumns.ToArray(typeof(StoredColumnField)));
            }
            // Table rowsets are initialized against ExposedDataSet, while view rowsets use
            // InternalDataSet.
            simpleEntityRowset.Initialize(this.session.RowsetSession, this.session.ExposedDataSet);
        }

        /// <summary>
        /// Builds a key that ignores column order: each column becomes "Table.Column", the names
        /// are sorted and joined with no separator. Columns Orders.CustID and Orders.A give
        /// "Orders.AOrders.CustID" in either order, so two relations over the same column sets
        /// compare equal.
        /// </summary>
        private string GetColumnsKey(DataColumn[] columns)
        {
            ArrayList names = new ArrayList();
            for (int i = 0; i < columns.Length; i++)
            {
                DataColumn dataColumn = columns[i];
                names.Add(dataColumn.Table.TableName + "." + dataColumn.ColumnName);
            }
            names.Sort();
            string text = "";
            for (int j = 0; j < names.Count; j++)
            {
                text += names[j];
            }
            return text;
        }

        /// <summary>
        /// Turns a schema relation into a DataRelation on ExposedDataSet, reusing an existing one
        /// over the same columns, and then links the two table rowsets with a DirectRelation. Both
        /// ends must be simple tables whose rowsets and column bindings CreateTableRowset has
        /// already made.
        /// </summary>
        private void CreateSimpleRelation(SimpleRelation relation, bool useSchemaRules)
        {
            if (!(relation.Parent is SimpleTable) || !(relation.Child is SimpleTable))
            {
                throw new SchemaException(ResourceStrings.InvalidRelationParentChildMessage + relation.Name, relation.Name, typeof(SimpleRelation));
            }
            SimpleEntityRowset parentRowset = this.session.FindRowset((SimpleTable)relation.Parent) as SimpleEntityRowset;
            SimpleEntityRowset childRowset = this.session.FindRowset((SimpleTable)relation.Child) as SimpleEntityRowset;
            // A relation without join conditions is skipped in an Express schema and is an error
            // otherwise.
            if (relation.Joins.Count == 0)
            {
                if (relation.Schema.IsExpress)
                {
                    return;
                }
                throw new SchemaException(ResourceStrings.NoJoinConditionMessage + relation.Name, relation.Name, typeof(SimpleRelation));
            }
            else
            {
                DataColumn[] parentColumns = new DataColumn[relation.Joins.Count];
                DataColumn[] childColumns = new DataColumn[relation.Joins.Count];
                for (int i = 0; i < relation.Joins.Count; i++)
                {
                    JoinCondition joinCondition = relation.Joins[i];
                    StoredColumnField parentField = this.session.FindColumnBinding((SimpleTable)joinCondition.ParentField.Table, joinCondition.ParentField) as StoredColumnField;
                    StoredColumnField childField = this.session.FindColumnBinding((SimpleTable)joinCondition.ChildField.Table, joinCondition.ChildField) as StoredColumnField;
                    // Each join condition adds one column pair, found through the column bindings
                    // and the index of the stored column in the rowset's storage table.
                    parentColumns[i] = parentRowset.GetStorage().Columns[parentField.ColumnIndex()];
                    childColumns[i] = childRowset.GetStorage().Columns[childField.ColumnIndex()];
                }
                // For many-to-one relations the sides are swapped, so the DataRelation's parent
                // columns come from the relation's child table.
                if (relation.Cardinality == RelationCardinalityEnum.ManyToOne)
                {
                    DataColumn[] swap = childColumns;
                    childColumns = parentColumns;
                    parentColumns = swap;
                }
                SimpleDataRelation dataRelation = null;
                bool reversed = false;
                string parentKey = this.GetColumnsKey(parentColumns);
                string childKey = this.GetColumnsKey(childColumns);
                // Same columns in the same direction reuse the existing relation; same columns in
                // the opposite direction raise a cardinality conflict. The cast expects every
                // relation in the exposed data set to be a SimpleDataRelation, like the ones added
                // here.
                foreach (object obj in this.session.ExposedDataSet.Relations)
                {
                    SimpleDataRelation existing = (SimpleDataRelation)obj;
                    string existingParentKey = this.GetColumnsKey(existing.ParentColumns);
                    string existingChildKey = this.GetColumnsKey(existing.ChildColumns);
                    if (parentKey == existingParentKey && childKey == existingChildKey)
                    {
                        dataRelation = existing;
                        break;
                    }
                    if (parentKey == existingChildKey && childKey == existingParentKey)
                    {
                        reversed = true;
                        dataRelation = existing;
                        break;
                    }
                }
                if (dataRelation != null)
                {
                    SimpleRelation simpleRelation = dataRelation.SourceRelation();
                    if (reversed)
                    {
                        throw new SchemaException(string.Concat(new string[]
                        {
                            ResourceStrings.ConflictingCardinalityMessage,
                            relation.Name,
                            ", ",
                            simpleRelation.Name
                        }), "", typeof(SimpleRelation));
                    }
                    // An overridable relation takes all four rules from the existing one; a
                    // non-overridable relation must match all four, and the first difference
                    // raises a SchemaException naming both relations.
                    if (relation.Overridable)
                    {
                        relation.EnforceConstraints = simpleRelation.EnforceConstraints;
                        relation.DeleteCascadeRule = simpleRelation.DeleteCascadeRule;
                        relation.UpdateCascadeRule = simpleRelation.UpdateCascadeRule;
                        relation.UpdateCascadeServer = simpleRelation.UpdateCascadeServer;
                    }
                    else
                    {
                        if (relation.EnforceConstraints != simpleRelation.EnforceConstraints)
                        {
                            throw new SchemaException(ResourceStrings.ConflictingEnforceConstraintsMessage + relation.Name + ", " + simpleRelation.Name, "", typeof(SimpleRelation));
                        }
                        if (relation.DeleteCascadeRule != simpleRelation.DeleteCascadeRule)
                        {
                            throw new SchemaException(ResourceStrings.ConflictingDeleteCascadeMessage + relation.Name + ", " + simpleRelation.Name, "", typeof(SimpleRelation));
                        }
                        if (relation.UpdateCascadeRule != simpleRelation.UpdateCascadeRule)
                        {
                            throw new SchemaException(ResourceStrings.ConflictingUpdateCascadeMessage + relation.Name + ", " + simpleRelation.Name, "", typeof(SimpleRelation));
                        }
                        if (relation.UpdateCascadeServer != simpleRelation.UpdateCascadeServer)
                        {
                            throw new SchemaException(ResourceStrings.ConflictingUpdateCascadeServerMessage + relation.Name + ", " + simpleRelation.Name, "", typeof(SimpleRelation));
                        }
                    }
                }
                else
                {
                    reversed = false;
                    // Constraints are created when the relation enforces them or whenever schema
                    // rules are off; with rules off, both update and delete rules are set to
                    // Rule.None.
                    bool createConstraints = relation.EnforceConstraints || !useSchemaRules;
                    dataRelation = new SimpleDataRelation(relation, relation.Name, parentColumns, childColumns, createConstraints);
                    this.session.ExposedDataSet.Relations.Add(dataRelation);
                    if (createConstraints)
                    {
                        ForeignKeyConstraint foreignKeySchema = dataRelation.ChildKeyConstraint;
                        bool noRules = !useSchemaRules;
                        if (noRules)
                        {
                            foreignKeySchema.UpdateRule = Rule.None;
                            foreignKeySchema.DeleteRule = Rule.None;
                        }
                        else
                        {
                            // Maps the schema rules one to one onto ADO.NET rules; any other enum
                            // value leaves the constraint's current rule in place.
                            ReferentialIntegrityRuleEnum updateCascadeRule = relation.UpdateCascadeRule;
                            switch (updateCascadeRule)
                            {
                                case ReferentialIntegrityRuleEnum.Cascade:
                                    foreignKeySchema.UpdateRule = Rule.Cascade;
                                    break;
                                case ReferentialIntegrityRuleEnum.None:
                                    foreignKeySchema.UpdateRule = Rule.None;
                                    break;
                                case ReferentialIntegrityRuleEnum.SetDefault:
                                    foreignKeySchema.UpdateRule = Rule.SetDefault;
                                    break;
                                case ReferentialIntegrityRuleEnum.SetNull:
                                    foreignKeySchema.UpdateRule = Rule.SetNull;
                                    break;
                            }
                            switch (relation.DeleteCascadeRule)
                            {
                                case ReferentialIntegrityRuleEnum.Cascade:
                                    foreignKeySchema.DeleteRule = Rule.Cascade;
                                    break;
                                case ReferentialIntegrityRuleEnum.None:
                                    foreignKeySchema.DeleteRule = Rule.None;
                                    break;
                                case ReferentialIntegrityRuleEnum.SetDefault:
                                    foreignKeySchema.DeleteRule = Rule.SetDefault;
                                    break;
                                case ReferentialIntegrityRuleEnum.SetNull:
                                    foreignKeySchema.DeleteRule = Rule.SetNull;
                                    break;
                            }
                        }
                    }
                }
                // The many-to-one flag is stored with the relation binding and given to the
                // DirectRelation, which is registered on both rowsets before Prepare runs.
                bool manyToOne = relation.Cardinality == RelationCardinalityEnum.ManyToOne;
                if (reversed)
                {
                    manyToOne = !manyToOne;
                }
                this.session.AddRelation(relation, dataRelation, manyToOne);
                DirectRelation child = new DirectRelation(parentRowset, childRowset, relation.Name, dataRelation, manyToOne);
                parentRowset.RegisterColumn(child);
                childRowset.RegisterColumn(child);
                child.Prepare();
                return;
            }
        }

        /// <summary>
        /// Only views over simple tables are handled here. The view rowset wraps the table's
        /// SimpleEntityRowset, so CreateTableRowset must have run first.
        /// </summary>
        private void CreateSimpleView(TableView tableView)
        {
            SimpleTable simpleTable = tableView.Table as SimpleTable;
            if (simpleTable == null)
            {
                return;
            }
            SimpleEntityRowset simpleEntityRowset = this.session.FindRowset(simpleTable) as SimpleEntityRowset;
            SimpleDiagramEntityRowset simpleDiagramEntityRowset = new SimpleDiagramEntityRowset(simpleEntityRowset, tableView.Name, tableView);
            this.session.AddViewEntity(tableView, simpleDiagramEntityRowset);
            foreach (TableViewField tableViewField in tableView.Fields)
            {
                EntityItem rowsetField;
                // A view field tied to a table field reuses that field's stored column; a field
                // with no table field is added on its own. Both kinds get a view column binding.
                if (tableViewField.TableField != null)
                {
                    StoredColumnField field = this.session.FindColumnBinding(simpleTable, tableViewField.TableField) as StoredColumnField;
                    rowsetField = simpleDiagramEntityRowset.AddEntityColumn(tableViewField, field);
                }
                else
                {
                    rowsetField = simpleDiagramEntityRowset.AddField(tableViewField);
                }
                this.session.SetViewColumnBinding(tableView, tableViewField, rowsetField);
            }
            simpleDiagramEntityRowset.Initialize(this.session.RowsetSession, this.session.InternalDataSet);
        }

        /// <summary>
        /// Links two view rowsets. A get-rows-event relation needs no schema relation; otherwise
        /// the underlying simple relation's DataRelation is found and the key columns of both ends
        /// are chosen by the kinds of relation and view.
        /// </summary>
        private void CreateViewRelation(ViewRelation viewRelation)
        {
            TableView parent = viewRelation.Parent;
            TableView child = viewRelation.Child;
            RowsetBase parentRowset = this.session.FindViewRowset(parent);
            RowsetBase childRowset = this.session.FindViewRowset(child);
            // An event relation carries no DataRelation and no key columns (-1 on both sides) and
            // passes the view relation's OneWay flag.
            if (viewRelation.GetRowsEvent)
            {
                LookupRelation eventRelation = new LookupRelation(parentRowset, childRowset, viewRelation.Name, null, -1, -1, false, true, viewRelation.OneWay);
                parentRowset.RegisterColumn(eventRelation);
                childRowset.RegisterColumn(eventRelation);
                eventRelation.Prepare();
                return;
            }
            Relation relation = viewRelation.Relation;
            if (relation == null)
            {
                throw new SchemaException(ResourceStrings.InvalidViewRelationMessage + viewRelation.Name, viewRelation.Name, typeof(ViewRelation));
            }
            if (viewRelation.Parent == null || viewRelation.Child == null)
            {
                throw new SchemaException(ResourceStrings.InvalidRelationParentChildMessage + viewRelation.Name, viewRelation.Name, typeof(ViewRelation));
            }
            SimpleRelation simpleRelation = relation as SimpleRelation;
            CompositeRelation compositeRelation = relation as CompositeRelation;
            // A composite relation is looked up through its underlying simple relation, since only
            // simple relations have DataRelation bindings.
            Relation relation2 = (compositeRelation != null) ? compositeRelation.SimpleRelation : relation;
            bool reversed;
            // reversed comes back from the binding and is flipped below when the view's parent and
            // child run against the relation.
            DataRelation dataRelation = this.session.FindRelationBinding(relation2, out reversed);
            Table parentTable = parent.Table;
            Table childTable = child.Table;
            bool swapped = false;
            // Without a composite relation, the ends are swapped when the relation's parent table
            // is the view's child table. With one, they are swapped when a non-composite end does
            // not match the relation's side, or when both ends are composite and the composite
            // relation's child member view sits on the relation's parent table.
            if (compositeRelation == null)
            {
                swapped = relation2.Parent == childTable;
            }
            else if ((relation2.Parent != parentTable && !(parentTable is CompositeTable)) || (relation2.Child != childTable && !(childTable is CompositeTable)))
            {
                swapped = true;
            }
            else if (childTable is CompositeTable && parentTable is CompositeTable && compositeRelation.ChildTableView != null)
            {
                swapped = compositeRelation.ChildTableView.Table == relation2.Parent;
            }
            if (swapped)
            {
                reversed = !reversed;
            }
            // Both stay -1 when the relation is neither simple nor composite.
            int parentTableEntityRef = -1;
            int childTableEntityRef = -1;
            // A simple relation can only join two simple views; each end uses the key column of
            // its view's entity reference.
            if (simpleRelation != null)
            {
                SimpleDiagramEntityRowset simpleDiagramEntityRowset = parentRowset as SimpleDiagramEntityRowset;
                SimpleDiagramEntityRowset simpleDiagramEntityRowset2 = childRowset as SimpleDiagramEntityRowset;
                if (simpleDiagramEntityRowset == null || simpleDiagramEntityRowset2 == null)
                {
                    throw new SchemaException(ResourceStrings.InvalidRelationParentChildMessage + viewRelation.Name, viewRelation.Name, typeof(ViewRelation));
                }
                parentTableEntityRef = simpleDiagramEntityRowset.SimpleEntityRef.KeyColumn();
                childTableEntityRef = simpleDiagramEntityRowset2.SimpleEntityRef.KeyColumn();
            }
            else if (compositeRelation != null)
            {
                // For a composite relation, each side's member view (exchanged when swapped) is
                // found in that composite view's node tree and the node binding's key column is
                // used; a null member view means that side is a simple view.
                TableView tableView2 = swapped ? compositeRelation.ChildTableView : compositeRelation.ParentTableView;
                TableView tableView3 = swapped ? compositeRelation.ParentTableView : compositeRelation.ChildTableView;
                if (tableView2 != null)
                {
                    ViewNodeCollection parentNodes = this.session.FindViewBinding(parent);
                    ViewNode parentNode = parentNodes.FindNode(tableView2);
                    parentTableEntityRef = parentNode.Parent.KeyColumn();
                }
                else
                {
                    parentTableEntityRef = ((SimpleDiagramEntityRowset)parentRowset).SimpleEntityRef.KeyColumn();
                }
                if (tableView3 != null)
                {
                    ViewNodeCollection childNodes = this.session.FindViewBinding(child);
                    ViewNode childNode = childNodes.FindNode(tableView3);
                    childTableEntityRef = childNode.Parent.KeyColumn();
                }
                else
                {
                    childTableEntityRef = ((SimpleDiagramEntityRowset)childRowset).SimpleEntityRef.KeyColumn();
                }
            }
            LookupRelation viewLink = new LookupRelation(parentRowset, childRowset, viewRelation.Name, dataRelation, parentTableEntityRef, childTableEntityRef, reversed, false, false);
            parentRowset.RegisterColumn(viewLink);
            childRowset.RegisterColumn(viewLink);
            viewLink.Prepare();
            if (compositeRelation == null || viewRelation.GetRowsEvent)
            {
                return;
            }
            // A composite relation also links the underlying entity rowsets: the complex entity of
            // a composite view, or the table rowset of a simple one. Nothing more is done when
            // neither end is composite, and the simple side gets -1 for its key column.
            ComplexDiagramEntityRowset complexDiagramEntityRowset = parentRowset as ComplexDiagramEntityRowset;
            ComplexDiagramEntityRowset complexDiagramEntityRowset2 = childRowset as ComplexDiagramEntityRowset;
            RowsetBase parentEntity = (complexDiagramEntityRowset == null) ? this.session.FindRowset(parentTable) : complexDiagramEntityRowset.ComplexEntity;
            RowsetBase childEntity = (complexDiagramEntityRowset2 == null) ? this.session.FindRowset(childTable) : complexDiagramEntityRowset2.ComplexEntity;
            if (complexDiagramEntityRowset == null && complexDiagramEntityRowset2 == null)
            {
                return;
            }
            LookupRelation entityLink = new LookupRelation(parentEntity, childEntity, compositeRelation.Name, dataRelation, (complexDiagramEntityRowset != null) ? parentTableEntityRef : -1, (complexDiagramEntityRowset2 != null) ? childTableEntityRef : -1, reversed, false, false);
            parentEntity.RegisterColumn(entityLink);
            childEntity.RegisterColumn(entityLink);
            entityLink.Prepare();
        }

        /// <summary>
        /// Builds a composite view's rowset as a tree of ViewNodes over the composite table's own
        /// diagram. The tree starts at the root view, which has no parent, and each other view
        /// hangs under its single parent through a simple relation; the tree is stored as the
        /// view's binding for FetchRowsets and CreateViewRelation.
        /// </summary>
        private void CreateCompositeView(TableView tableView)
        {
            CompositeTable compositeTable = tableView.Table as CompositeTable;
            if (compositeTable == null)
            {
                return;
            }
            ComplexDiagramEntityRowset complexDiagramEntityRowset = new ComplexDiagramEntityRowset(tableView.Name, tableView);
            this.session.AddViewEntity(tableView, complexDiagramEntityRowset);
            ViewNodeCollection nodes = new ViewNodeCollection(tableView);
            this.session.SetViewBinding(tableView, nodes);
            Diagram compositeTableDef = compositeTable.CompositeTableDef;
            if (compositeTableDef.TableViews.Count == 0)
            {
                throw new SchemaException(ResourceStrings.NoTableViewsMessage + compositeTable.Name, compositeTable.Name, typeof(CompositeTable));
            }
            // Walks up first parents from the first table view to find the root. Returning to a
            // view already walked means a cycle, which the check below reports.
            TableView rootView = compositeTableDef.TableViews[0];
            ArrayList walkedViews = new ArrayList();
            while (rootView.Parents.Count != 0)
            {
                walkedViews.Add(rootView);
                rootView = rootView.Parents[0].Parent;
                if (walkedViews.Contains(rootView))
                {
                    break;
                }
            }
            // The root must have no parents. A walk that stopped on a repeated view ends on a view
            // that still has parents, so it raises the loop error.
            if (rootView.Parents.Count != 0)
            {
                throw new SchemaException(ResourceStrings.CompositeDiagramLoopMessage + compositeTable.Name, compositeTable.Name, typeof(CompositeTable));
            }
            foreach (TableView tableView2 in compositeTableDef.TableViews)
            {
                // Any view with two or more parents rejects the whole composite table.
                if (tableView2.Parents.Count > 1)
                {
                    throw new SchemaException(ResourceStrings.MultipleParentsMessage + compositeTable.Name, compositeTable.Name, typeof(CompositeTable));
                }
            }
            // Counter for entity reference names: the root uses 0 and each attached node takes the
            // next number.
            int num = 0;
            ViewNode rootNode = nodes.AddNode();
            rootNode.View = rootView;
            rootNode.Next = null;
            // Member views must be over simple tables whose rowsets already exist; the cast throws
            // otherwise.
            SimpleEntityRowset simpleEntityRowset = this.session.FindRowset((SimpleTable)rootView.Table) as SimpleEntityRowset;
            string text = ResourceStrings.ComplexRefName + num.ToString(CultureInfo.InvariantCulture) + tableView.Name;
            rootNode.Parent = complexDiagramEntityRowset.ComplexEntity.AddSimpleEntity(simpleEntityRowset, null, rootView, null, text);
            rootNode.Relation = null;
            bool flag = true;
            // Pass 0 attaches many-to-one views (composite entities) and pass 1 the others (simple
            // entities), as 025's DiagramLoader does. Each pass repeats until no node was added.
            while (flag)
            {
                for (int i = 0; i <= 1; i++)
                {
                    flag = true;
                    while (flag)
                    {
                        flag = false;
                        foreach (TableView tableView3 in compositeTableDef.TableViews)
                        {
                            if (nodes.FindNode(tableView3) == null)
                            {
                                // Every view not yet in the tree needs exactly one parent; the
                                // root is already in the tree, so it is never checked here.
                                if (tableView3.Parents.Count != 1)
                                {
                                    throw new SchemaException(ResourceStrings.SingleParentRequiredMessage + compositeTable.Name, compositeTable.Name, typeof(CompositeTable));
                                }
                                ViewRelation viewRelation = tableView3.Parents[0];
                                // The parent link must wrap a SimpleRelation, since only those
                                // have DataRelation bindings to join through.
                                if (viewRelation == null || viewRelation.Relation == null || !(viewRelation.Relation is SimpleRelation))
                                {
                                    throw new SchemaException(ResourceStrings.InvalidCompositeViewRelationMessage + tableView3.Name, tableView3.Name, typeof(TableView));
                                }
                                // Pass 0 accepts only many-to-one links and pass 1 only the other
                                // cardinalities.
                                if (i == 0 == (viewRelation.Cardinality == RelationCardinalityEnum.ManyToOne))
                                {
                                    TableView parent = viewRelation.Parent;
                                    ViewNode parentNode = nodes.FindNode(parent);
                                    // A view whose parent is not in the tree yet is skipped and
                                    // tried again on a later sweep.
                                    if (parentNode != null)
                                    {
                                        ViewNode node = nodes.AddNode();
                                        node.View = tableView3;
                                        node.Next = parentNode;
                                        node.Relation = viewRelation;
                                        SimpleEntityRowset tableEntityRowset = this.session.FindRowset((SimpleTable)tableView3.Table) as SimpleEntityRowset;
                                        // flag is used here only as the out parameter and is set
                                        // back to true below to request another sweep.
                                        DataRelation viewRelation2 = this.session.FindRelationBinding(viewRelation.Relation, out flag);
                                        num++;
                                        string viewName = ResourceStrings.ComplexRefName + num.ToString(CultureInfo.InvariantCulture) + tableView.Name;
                                        if (i == 0)
                                        {
                                            // Many-to-one children become composite entities and
                                            // the others simple entities, each bound under the
                                            // parent node's binding.
                                            node.Parent = complexDiagramEntityRowset.ComplexEntity.AddCompositeEntity(tableEntityRowset, parentNode.Parent, tableView3, viewRelation2, viewName);
                                        }
                                        else
                                        {
                                            node.Parent = complexDiagramEntityRowset.ComplexEntity.AddSimpleEntity(tableEntityRowset, parentNode.Parent, tableView3, viewRelation2, viewName);
                                        }
                                        flag = true;
                                    }
                                }
                            }
                        }
                        // Pass 1 runs a single sweep; the outer loop then repeats both passes if
                        // that sweep attached a node, so a chain that alternates cardinalities is
                        // still built.
                        if (i == 1)
                        {
                            break;
                        }
                    }
                }
            }
            // A view never reached from the root makes the composite table invalid.
            foreach (TableView tableView4 in compositeTableDef.TableViews)
            {
                if (nodes.FindNode(tableView4) == null)
                {
                    throw new SchemaException(ResourceStrings.UnrelatedViewsMessage + compositeTable.Name, compositeTable.Name, typeof(CompositeTable));
                }
            }
            // Every composite table field must be a CompositeTableField. One backed by a member
            // view's field is bound to that table column and to the binding of the node holding
            // the member view, which is null if the view is not in the tree.
            foreach (TableField field in compositeTable.Fields)
            {
                CompositeTableField compositeTableField = field as CompositeTableField;
                if (compositeTableField == null)
                {
                    throw new SchemaException(ResourceStrings.CompositeFieldTypeMessage, compositeTable.Name + "." + field.Name, typeof(TableField));
                }
                if (compositeTableField.TableViewField != null)
                {
                    EntityItem sourceField = this.session.FindColumnBinding((SimpleTable)compositeTableField.TableViewField.TableField.Table, compositeTableField.TableViewField.TableField);
                    ViewNode fieldNode = nodes.FindNode(compositeTableField.TableViewField.TableView);
                    RowBinding rowsetFieldRef = (fieldNode == null) ? null : fieldNode.Parent;
                    complexDiagramEntityRowset.ComplexEntity.AddEntityColumn(compositeTableField, sourceField, rowsetFieldRef);
                }
                else
                {
                    complexDiagramEntityRowset.ComplexEntity.AddField(compositeTableField);
                }
            }
            // View fields tied to a table field derive from the complex entity column whose schema
            // field matches; if none matches, null is passed on. Other fields are created on their
            // own.
            foreach (TableViewField tableViewField in tableView.Fields)
            {
                EntityItem viewField;
                if (tableViewField.TableField != null)
                {
                    EntityItem entityField = null;
                    foreach (EntityItem candidate in complexDiagramEntityRowset.ComplexEntity.GetColumnList())
                    {
                        if (candidate.SchemaField() == tableViewField.TableField)
                        {
                            entityField = candidate;
                            break;
                        }
                    }
                    viewField = complexDiagramEntityRowset.CreateDerivedField(tableViewField, entityField);
                }
                else
                {
                    viewField = complexDiagramEntityRowset.CreateField(tableViewField);
                }
                this.session.SetViewColumnBinding(tableView, tableViewField, viewField);
            }
            complexDiagramEntityRowset.Initialize(this.session.RowsetSession, this.session.InternalDataSet);
        }

        /// <summary>
        /// Fetches one rowset through its fetcher. Segments are updated only for a full fetch of a
        /// rowset that keeps segments; they then take the conditions and the fetch info and sort
        /// that FetchWindow returned through the ref parameter.
        /// </summary>
        private void FetchRowset(RowsetBase rowset, VirtualFetcher fetcher, FilterConditions conditions, VirtualFetchInfo fetchInfo, DateTime startTime)
        {
            VirtualFetchInfo virtualFetchInfo = fetchInfo;
            bool track = rowset.GetSegments() != null && fetchInfo == null;
            fetcher.FetchWindow(conditions, ref virtualFetchInfo, startTime);
            if (track)
            {
                rowset.GetSegments().ApplyFilter(conditions, virtualFetchInfo, virtualFetchInfo.Sort);
            }
        }

        /// <summary>
        /// False whenever the session has no DataSet.
        /// </summary>
        private bool IsMemoryResident(TableView tableView)
        {
            return this.session.DataSet != null && this.session.DataSet.IsMemoryResident(tableView);
        }

        /// <summary>
        /// A memory-resident view is accepted only when its rowset and the target of every link
        /// that CollectLinks reports are read-only; otherwise a SchemaException names the rowset's
        /// table.
        /// </summary>
        private void CheckMemoryResident(RowsetBase rowset)
        {
            if (!rowset.IsReadOnly())
            {
                throw new SchemaException(ResourceStrings.MemoryResidentViewMessage, rowset.GetTable().Name, rowset.GetTable().GetType());
            }
            ArrayList links = new ArrayList();
            rowset.CollectLinks(links, true);
            foreach (object obj in links)
            {
                RowBinding link = (RowBinding)obj;
                RowsetBase target = link.Target();
                if (!target.IsReadOnly())
                {
                    throw new SchemaException(ResourceStrings.MemoryResidentViewMessage, rowset.GetTable().Name, rowset.GetTable().GetType());
                }
            }
        }

        /// <summary>
        /// Shared session; every rowset, binding and relation made here is registered on it and
        /// found through it.
        /// </summary>
        private DiagramSession session;

        /// <summary>
        /// Tables of the owner diagram, filled by the constructor; LoadTablesAndRelations and the
        /// cache's primary-key check read it.
        /// </summary>
        private ArrayList tables = new ArrayList();

        /// <summary>
        /// Relations of the owner diagram, filled by the constructor; only the SimpleRelation
        /// entries produce data relations.
        /// </summary>
        private ArrayList relations = new ArrayList();
    }
}
