/*
 * Keeps client-side tables in step with an Entity Framework ObjectContext's tracked entities. The
 * database subscribes to the context's ObjectStateManagerChanged event and routes each change to
 * the table registered for the entry's entity set, or to every table of the type's group when no
 * state entry exists. Each table keeps current, added and deleted entity sets that are rebuilt in
 * bulk by Repair and patched one change at a time by ApplyChange. Table groups find their entity
 * sets by scanning the conceptual metadata and register every table by set name in a dictionary
 * shared with the database.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Linq;
using C1;
using C1.Data.ClientDb;
using C1.LiveLinq.Threading;

internal class EntityFrameworkDatabase : ClientDatabase
{
    private ObjectContext _context;
    /// <summary>
    /// Filled only by EntityTableGroup.AddTable; FindTable reads it to map an entity set name to
    /// its table.
    /// </summary>
    private Dictionary<string, ClientTable> _tablesBySetName;

    public ObjectContext Context
    {
        get
        {
            return _context;
        }
        private set
        {
            _context = value;
        }
    }

    public EntityFrameworkDatabase(ObjectContext context)
    {
        _tablesBySetName = new Dictionary<string, ClientTable>();
        this.Context = context;
        // The handler stays attached for the life of the database and is detached in Dispose.
        this.Context.ObjectStateManager.ObjectStateManagerChanged += this.OnObjectStateManagerChanged;
    }

    public override void Dispose()
    {
        // Unsubscribing before base.Dispose means the context no longer calls into a disposed
        // database.
        this.Context.ObjectStateManager.ObjectStateManagerChanged -= this.OnObjectStateManagerChanged;
        base.Dispose();
    }

    private void OnObjectStateManagerChanged(object sender, System.ComponentModel.CollectionChangeEventArgs args)
    {
        var e = args;
        // Changes are ignored while a repair is running or after disposal; Repair rebuilds the
        // whole state anyway.
        if(IsRepairing || IsDisposed)
            return;
        // Passing false gets the group for the element's type; when there is none the change is
        // not tracked.
        var tableGroup = base.GetOrCreateTableGroup(e.Element.GetType(), false);
        if(tableGroup == null)
            return;
        System.Collections.Generic.IEnumerable<ClientTable> tables;
        ObjectStateEntry entry;
        // With a state entry, only the table for that entry's entity set is updated; if no table
        // is registered for the set, no table changes but listening is still adjusted. Without an
        // entry, every table of the group is told, and the state passed on becomes Detached.
        if(this.Context.ObjectStateManager.TryGetObjectStateEntry(e.Element, out entry))
        {
            var found = this.FindTable(entry.EntitySet.Name);
            tables = found == null
                ? Enumerable.Empty<ClientTable>()
                : Enumerable.Repeat(found, 1);
        }
        else
            tables = tableGroup.Tables;
        Trampoline.Current.EnsureRunning(()=>
        {
            foreach(ITableRepairable table in tables)
                table.ApplyChange(e.Action, e.Element, entry != null ? entry.State : System.Data.Entity.EntityState.Detached);
            // After the tables are updated, the group starts listening to an added element and
            // stops listening to a removed one; Refresh and other actions change no listeners.
            switch(e.Action)
            {
                case System.ComponentModel.CollectionChangeAction.Add:
                    tableGroup.StartListening(e.Element);
                    break;
                case System.ComponentModel.CollectionChangeAction.Remove:
                    tableGroup.StopListening(e.Element);
                    break;
            }
        });
    }

    public override void Repair()
    {
        this.ThrowIfDisposed();

        // Entries without an entity object or entity set are skipped; the rest are grouped by set
        // name, and sets with no registered table are dropped.
        var dbq = from e in this.Context.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Unchanged | EntityState.Deleted | EntityState.Modified)
                  where e.Entity != null && e.EntitySet != null
                  group e by e.EntitySet.Name into entries
                  select new { entries, table = (ITableRepairable)FindTable(entries.Key) } into db
                  where db.table != null
                  select new { db.table, db.entries };
        // All listeners are cleared first so that only entities still tracked by the context are
        // listened to after the loop.
        foreach(var tableGroup in TableGroups)
            tableGroup.ClearListener();
        foreach(var dbw in dbq)
        {
            dbw.table.Repair(dbw.entries.ToList());
            foreach(var entry in dbw.entries)
                base.GetOrCreateTableGroup(entry.Entity.GetType(), false).StartListening(entry.Entity);
        }
    }

    private ClientTable FindTable(string entitySetName)
    {
        ClientTable table;
        _tablesBySetName.TryGetValue(entitySetName, out table);
        return table;
    }

    protected override Type StripProxyType(Type a)
    {
        // Maps a proxy type the context generated to its entity type, so proxies and plain
        // instances share one table group.
        return ObjectContext.GetObjectType(a);
    }

    public override bool IsValidEntityType(Type a)
    {
        a = StripProxyType(a);
        // A type counts as valid only if the context's metadata workspace knows its stripped type
        // as an entity type.
        return EntityMetadataHelper.IsEntityType(this.Context.MetadataWorkspace, a);
    }

    protected override ClientTable<T> CreateTable<T>(ClientTableGroup<T> a, BaseQuery<T> b)
    {
        // The casts assume the group and query were made by this database; other types throw
        // InvalidCastException.
        var query = (EntityQuery<T>)b;
        return new EntityTable<T>((EntityTableGroup<T>)a, query);
    }

    protected override ClientTableGroup<T> CreateTableGroupCore<T>()
    {
        var group = new EntityTableGroup<T>(this, new ObjectEntityType(this.Context, typeof(T), this));
        // Only Added and Modified entries already in the context are listened to when the group is
        // created; Unchanged entities are left out.
        foreach(var stateEntry in this.Context.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified))
        {
            if(stateEntry.Entity != null && stateEntry.Entity is T)
                group.StartListening(stateEntry.Entity);
        }

        return group;
    }

    public override void InvalidateQueriesFor(System.Collections.Generic.IList<object> a)
    {
        if(IsDisposed)
            return;
        // Each table decides for itself which of its queries the given objects affect.
        foreach(var table in Tables)
            table.InvalidateQueriesFor(a);
    }

    private class EntityTable<T> : ClientTable<T>, ITableRepairable
    {
        public ObjectContext IsDisposed
        {
            get
            {
                return ((EntityFrameworkDatabase)Database).Context;
            }
        }

        public string EntitySetName
        {
            get
            {
                return ((EntityQuery<T>)BaseQuery).EntityName;
            }
        }

        public EntityTable(EntityTableGroup<T> group, EntityQuery<T> query)
            : base(group, query)
        {
            // The constructor loads the table from the context at once, before the group adds it
            // to the set-name dictionary.
            Repair();
        }

        protected override void AddEntityCore(T entity)
        {
            Argument.NotNull(entity, "entity");
            ((EntityFrameworkDatabase)Database).Context.AddObject(this.EntitySetName, entity);
        }

        protected override void DeleteEntityCore(T entity)
        {
            ((EntityFrameworkDatabase)Database).Context.DeleteObject(entity);
        }

        protected override void ClearEntitiesCore()
        {
            // ToList copies the entities first because detaching them changes the context while
            // the loop runs.
            foreach(var entity in _currentEntities.ToList())
                ((EntityFrameworkDatabase)Database).Context.Detach(entity);
        }

        internal override EntityState GetEntityState2(T entity)
        {
            ObjectStateEntry stateEntry;
            if(((EntityFrameworkDatabase)Database).Context.ObjectStateManager.TryGetObjectStateEntry(entity, out stateEntry))
                return stateEntry.State;
            return EntityState.Detached;
        }

        /// <summary>
        /// Splits the entries by state: Added go to both current and added, Modified and Unchanged
        /// go to current only, and Deleted go to deleted only. For one Added, one Unchanged and one
        /// Deleted entry, current holds two entities, added one and deleted one, and each set is
        /// then synchronized to its list.
        /// </summary>
        public void Repair(List<ObjectStateEntry> stateEntries)
        {
            var allEntries = stateEntries;
            Trampoline.Current.EnsureRunning(()=>
            {
                var entries = new List<T>(allEntries.Count);
                var added = new List<T>(allEntries.Count);
                var deleted = new List<T>(allEntries.Count);
                foreach(var entry in allEntries)
                {
                    var addT = (T)entry.Entity;
                    switch(entry.State)
                    {
                        case EntityState.Added:
                            {
                                entries.Add(addT);
                                added.Add(addT);
                                break;
                            }
                        case EntityState.Modified:
                            {
                                entries.Add(addT);
                                break;
                            }
                        case EntityState.Deleted:
                            {
                                deleted.Add(addT);
                                break;
                            }
                        case EntityState.Unchanged:
                            {
                                entries.Add(addT);
                                break;
                            }
                    }
                }
                this._currentEntities.SyncOnce(entries);
                this._addedEntities.SyncOnce(added);
                this._deletedEntities.SyncOnce(deleted);
            });
        }

        public override void Repair()
        {
            CheckDisposed();
            var entitySetName = EntitySetName;
            // Only entries whose entity set name matches this table's are passed on, so the table
            // shows just its own set.
            Repair((from e in ((EntityFrameworkDatabase)Database).Context.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Unchanged | EntityState.Deleted | EntityState.Modified)
                   where e.Entity != null && e.EntitySet.Name == entitySetName
                   select e).ToList());
        }

        internal override void DetachAddedEntity2(T entity)
        {
            ((EntityFrameworkDatabase)Database).Context.AttachTo(this.EntitySetName, entity);
        }

        internal override void PurgeDeletedEntity2(T entity)
        {
            ((EntityFrameworkDatabase)Database).Context.Detach(entity);
        }

        /// <summary>
        /// Patches the three sets for a single change. On Add, an entity new to the current set
        /// goes into added if its state is Added, or else leaves deleted. On Remove, an entity that
        /// was in added, or whose state is Detached, is taken out of deleted; any other one, such
        /// as an Unchanged entity now in Deleted state, goes into deleted.
        /// </summary>
        public void ApplyChange(System.ComponentModel.CollectionChangeAction action, object element, EntityState state)
        {
            var entity = (T)element;
            switch(action)
            {
                case System.ComponentModel.CollectionChangeAction.Add:
                    // Add returns false for an entity already current, so a repeated Add
                    // notification leaves added and deleted alone.
                    if(_currentEntities.Add(entity))
                    {
                        if(state == EntityState.Added)
                            _addedEntities.Add(entity);
                        else
                            _deletedEntities.Remove(entity);
                    }
                    break;
                case System.ComponentModel.CollectionChangeAction.Remove:
                    _currentEntities.Remove(entity);
                    if(!_addedEntities.Remove(entity) && state != System.Data.Entity.EntityState.Detached)
                        _deletedEntities.Add(entity);
                    else
                        _deletedEntities.Remove(entity);
                    break;
            }
        }
    }

    private class EntityTableGroup<T> : ClientTableGroup<T>
    {
        public EntityTableGroup(EntityFrameworkDatabase database, ObjectEntityType objectType)
            : base(database, objectType)
        {
            // Every conceptual container is scanned, so an entity type used by several entity sets
            // gets one table per set.
            foreach(var container in database.Context.MetadataWorkspace.GetItems<EntityContainer>(DataSpace.CSpace))
            {
                foreach(var entitySet in container.BaseEntitySets)
                {
                    if(entitySet.ElementType == objectType.StorageType)
                    {
                        var baseQuery = new EntityQuery<T>(database, entitySet.Name);
                        var table = new EntityFrameworkDatabase.EntityTable<T>(this, baseQuery);
                        // The default table is the first matching set found in the context's
                        // default container; sets in other containers never become the default.
                        if(DefaultTable == null && container.Name == database.Context.DefaultContainerName)
                            DefaultTable = table;
                        AddTable(table);
                    }
                }
            }
        }

        /// <summary>
        /// True only when the default container is found in conceptual space and has an entity set
        /// whose name matches the table's query name exactly, ignoring no case differences.
        /// </summary>
        internal override bool b(ClientTable<T> table)
        {
            var baseQuery = (EntityQuery<T>)table.BaseQuery;
            var context = ((EntityFrameworkDatabase)Database).Context;
            EntityContainer entityContainer;
            EntitySet entitySet;
            return context.MetadataWorkspace.TryGetEntityContainer(context.DefaultContainerName, DataSpace.CSpace,out entityContainer) && entityContainer.TryGetEntitySetByName(baseQuery.EntityName,false, out entitySet);
        }

        protected override System.Collections.Generic.IEnumerable<T> EnumerateAll()
        {
            // Yields lazily, table by table in group order; an entity held by two tables is
            // yielded twice.
            foreach(ClientTable<T> table in Tables)
            {
                foreach(T entity in table.Entities)
                    yield return entity;
            }
        }

        public override void AddTable(ClientTable<T> table)
        {
            base.AddTable(table);
            var database = (EntityFrameworkDatabase)Database;
            var baseQuery = (EntityQuery<T>)table.BaseQuery;
            // Dictionary.Add throws ArgumentException when a second table with the same set name
            // is added.
            database._tablesBySetName.Add(baseQuery.EntityName,table);
        }
    }

    /// <summary>
    /// Lets the database repair tables and apply changes without knowing their entity type
    /// parameter.
    /// </summary>
    private interface ITableRepairable
    {
        void Repair(System.Collections.Generic.List<ObjectStateEntry> stateEntries);

        void ApplyChange(System.ComponentModel.CollectionChangeAction action, object element, EntityState state);
    }
}
