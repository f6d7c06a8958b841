using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using C1.Data.ClientDb;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Utils;
namespace C1.Data.Entities
{
    /// <summary>Represents client cache of LiveLinq provider for Entity Framework.</summary>
    public class EntityClientCache : ClientCacheBase
    {
        private DbContext _dbContext;

        static EntityClientCache()
        {
            // The property descriptor factory is registered once per application domain, before
            // any instance is created.
            DescriptorSetup.RegisterPropertyDescriptorFactory();
        }

        /// <summary>
        /// Gets the underlying <see cref="ObjectContext"/> for the <see cref="EntityClientCache"/>. The <see cref="ObjectContext"/>
        /// and <see cref="DbContext"/> are linked together in a <see cref="EntityClientCache"/> instance.
        /// </summary>
        public System.Data.Entity.Core.Objects.ObjectContext ObjectContext { get; private set; }

        internal override object InternalContext
        {
            get { return this.ObjectContext; }
        }

        /// <summary>
        /// Gets or sets the underlying <see cref="DbContext"/>. The <see cref="ObjectContext"/>
        /// and <see cref="DbContext"/> are linked together in a <see cref="EntityClientCache"/> instance.
        /// </summary>
        public DbContext DbContext
        {
            get { return this._dbContext; }
            private set
            {
                // Reassigning the same context is a no-op, so the linked object context is not
                // looked up again.
                if (this._dbContext == value) return;
                this._dbContext = value;
                // The object context always comes from the given context, keeping the two in step;
                // this cast throws when the value is null.
                var adapter = ((IObjectContextAdapter)value);
                this.ObjectContext = adapter.ObjectContext;
            }
        }

        private C1.LiveLinq.DataStructures.Dictionary<string, Type, EntitySetBase> _esByNameAndClrTypeCache = new C1.LiveLinq.DataStructures.Dictionary<string, Type, EntitySetBase>();
        /// <summary>
        /// Initializes the <see cref="EntityClientCache"/> with the given <see cref="DbContext"/>.
        /// </summary>
        /// <param name="baseContext">The base context for this <see cref="EntityClientCache"/>.</param>
        public EntityClientCache(DbContext baseContext)
        {
            Argument.NotNull(baseContext, "dbContext");
            this.DbContext = baseContext;
        }

        /// <summary>
        /// Initializes the <see cref="EntityClientCache"/> with the given <see cref="System.Data.Entity.Core.Objects.ObjectContext"/>.
        /// </summary>
        /// <param name="baseContext">The base context for this <see cref="EntityClientCache"/>.</param>
        public EntityClientCache(System.Data.Entity.Core.Objects.ObjectContext baseContext)
        {
            Argument.NotNull(baseContext, "objectContext");
            // Built this way, the cache has an object context but no database context, so the
            // database context property stays null.
            this.ObjectContext = baseContext;
        }

        internal EntityFrameworkDatabase ContextDatabase
        {
            get { return (EntityFrameworkDatabase)this.Database; }
        }

        internal override ClientDatabase CreateClientDatabase()
        {
            return new EntityFrameworkDatabase(this.ObjectContext);
        }

        internal override ClientScope CreateScopeCore()
        {
            return new EntityClientScope(this);
        }

        /// <summary>
        /// Creates a new instance of <see cref="EntityClientScope"/>
        /// </summary>
        /// <returns>Scope in which to execute queries with current instance of <see cref="EntityClientCache"/>.</returns>
        public EntityClientScope CreateScope()
        {
            return (EntityClientScope)base.CreateScope();
        }

        /// <summary>
        /// Returns registered default cache for the given context type. This method can be used when only the EF Context type is known,
        /// not it's instance (e.g. because EF Context type is external). To register cache with EF Context, use <see cref="RegisterContext(System.Data.Entity.Core.Objects.ObjectContext, System.Type)"/>.
        /// </summary>
        /// <param name="contextType">Type of the EF context that is assotiated with the <see cref="EntityClientCache"/>.</param>
        /// <returns>The <see cref="EntityClientCache"/> that is associated with the given context type.</returns>
        public static EntityClientCache GetDefault(Type contextType)
        {
            return C1EntityDataSourceScope.GetDefault(contextType);
        }

        /// <summary>
        /// Registers the given EF <see cref="System.Data.Entity.Core.Objects.ObjectContext"/> instance as default context for the given context type.
        /// </summary>
        /// <param name="context">The instance of the EF context.</param>
        /// <param name="contextType">Type of the EF context. This value must be a base type of the <paramref name="context"/>.</param>
        /// <returns>Disposable registration for the context in the <see cref="EntityClientCache"/>.</returns>
        public static IDisposable RegisterContext(System.Data.Entity.Core.Objects.ObjectContext context, Type contextType)
        {
            Argument.NotNull(context, "context");
            Argument.NotNull(contextType, "contextType");
            // The registration key must be the context's own type or one of its base types; an
            // unrelated type is rejected with an argument exception.
            if (!contextType.IsAssignableFrom(context.GetType()))
                throw new ArgumentException(EMData.ClientCache_ContextTypeIsNotAssignableFromSpecified.InvariantFormat(contextType, context.GetType()), "context");
            return C1EntityDataSourceScope.RegisterContext(context, contextType);
        }

        /// <summary>
        /// Registers the given EF <see cref="System.Data.Entity.Core.Objects.ObjectContext"/> instance as default context for the given context type.
        /// Context type is determined by calling .GetType() on EF context instance.
        /// </summary>
        /// <param name="context">The instance of the EF context.</param>
        /// <returns>Disposable registration for the context in the <see cref="EntityClientCache"/>.</returns>
        public static IDisposable RegisterContext(ObjectContext context)
        {
            Argument.NotNull(context, "context");
            return RegisterContext(context, context.GetType());
        }

        /// <summary>
        /// Registers the given EF <see cref="DbContext"/> instance as default context for the given context type.
        /// </summary>
        /// <param name="context">The instance of the EF dbcontext.</param>
        /// <param name="contextType">Type of the EF dbcontext. This value must be a base type of the <paramref name="context"/>.</param>
        /// <returns>Disposable registration for the context in the <see cref="EntityClientCache"/>.</returns>
        public static IDisposable RegisterContext(DbContext context, Type contextType)
        {
            Argument.NotNull(context, "context");
            Argument.NotNull(contextType, "contextType");
            // Same rule as for the object context overload: the given type must be assignable from
            // the context's runtime type.
            if (!contextType.IsAssignableFrom(context.GetType()))
                throw new ArgumentException(EMData.ClientCache_ContextTypeIsNotAssignableFromSpecified.InvariantFormat(contextType, context.GetType()), "context");
            return C1EntityDataSourceScope.RegisterContext(context, contextType);
        }

        /// <summary>
        /// Registers the given EF <see cref="DbContext"/> instance as default context for the given context type.
        /// Context type is determined by calling .GetType() on EF context instance.
        /// </summary>
        /// <param name="context">The instance of the EF dbcontext.</param>
        /// <returns>Disposable registration for the context in the <see cref="EntityClientCache"/>.</returns>
        public static IDisposable RegisterContext(DbContext context)
        {
            Argument.NotNull(context, "context");
            return RegisterContext(context, context.GetType());
        }

        internal override CacheEntityPruner CreateCacheSweeper()
        {
            return new EntityCache(this);
        }

        internal override IObservableList CreateTransactionSource()
        {
            return new ObjectStateCollection(this.ObjectContext);
        }

        internal override IDisposable SaveChangesCore(Action<Exception> onError = null)
        {
#pragma warning disable CC0022 // Should dispose object
            // Saving runs inside one bulk-change block so that observers see a single batch of
            // updates rather than one per entity.
            using (this.BeginBulkChanges())
#pragma warning restore CC0022 // Should dispose object
            {
                this.ObjectContext.SaveChanges();
            }
            // The callback is invoked with null only when the save did not throw, which signals
            // success; an exception from the save propagates instead and the callback is not
            // called.
            if (onError != null)
                onError(null);
            // The save is synchronous, so there is nothing for the caller to cancel or release.
            return Disposable.Empty;
        }

        internal override void RejectChangesCore()
        {
#pragma warning disable CC0022 // Should dispose object
            // Rejection touches many entries; grouping it keeps live views from reacting to every
            // single state change.
            using (this.BeginBulkChanges())
#pragma warning restore CC0022 // Should dispose object
            {
                var modifiedEntries = new List<ObjectStateEntry>();
                // Only added, deleted and modified entries are visited, so unchanged entities are
                // never refreshed from the store.
                foreach (var entry in this.ObjectContext.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Deleted | EntityState.Modified))
                    switch (entry.State)
                    {
                        case EntityState.Added:
                            // An added entity has no stored values to return to, so deleting its
                            // entry detaches it and it is not queued for a refresh.
                            entry.Delete();
                            continue;
                        case EntityState.Deleted:
                            // A deleted entry is first made unchanged so that the store refresh
                            // below can restore its values like any modified entry.
                            entry.ChangeState(EntityState.Unchanged);
                            modifiedEntries.Add(entry);
                            break;
                        case EntityState.Modified:
                            modifiedEntries.Add(entry);
                            break;
                        default:
                            continue;
                    }
                
                // Refreshing entity property values does not change the dbcontext.Entry.State - it is still "Modified", so we must explicity call ChangeState to "Unchanged" for these.
                if (modifiedEntries.Any())
                {
                    // A single refresh call reloads all collected entities from the database, so
                    // the store values overwrite every local edit.
                    this.ObjectContext.Refresh(RefreshMode.StoreWins, modifiedEntries.Select(e => e.Entity));
                    foreach (var i in modifiedEntries)
                        i.ChangeState(EntityState.Unchanged);
                }
            }
        }

        /// <summary>
        /// Applies accepted changes to the underlying <see cref="ObjectContext"/>.
        /// </summary>
        /// <remarks>
        /// This method calls <see cref="ObjectContext.AcceptAllChanges()"/> on the underlying <see cref="ObjectContext"/>.
        /// </remarks>
        public void AcceptChanges()
        {
#pragma warning disable CC0022 // Should dispose object
            // Accepting changes flips every entry to unchanged at once, so it is wrapped in one
            // bulk-change block as well.
            using (this.BeginBulkChanges())
#pragma warning restore CC0022 // Should dispose object
            {
                this.ObjectContext.AcceptAllChanges();
            }
        }

        internal EntitySetBase GetEntitySet(string entitySetName, Type entityClrType)
        {
            EntitySetBase entitySet;
            // Entity set lookups are cached per pair of set name and CLR type, so the metadata
            // workspace is searched only once for each pair.
            if (!this._esByNameAndClrTypeCache.TryGetValue(entitySetName, entityClrType, out entitySet))
                this._esByNameAndClrTypeCache[entitySetName, entityClrType] = entitySet = EntityMetadataHelper.GetEntitySet(ObjectContext.MetadataWorkspace, entitySetName, entityClrType);
            return entitySet;
        }

        internal EntitySetBase FindEntitySet(string entitySetName, bool throwNotFound = true)
        {
            // Every entity container in the conceptual model is searched and the first set with a
            // matching name wins; names are compared case-sensitively.
            var entitySet = (from c in this.ObjectContext.MetadataWorkspace.GetItems<EntityContainer>(DataSpace.CSpace)
                             from es in c.BaseEntitySets
                             where es.Name == entitySetName
                             select es)
                            .FirstOrDefault<EntitySetBase>();

            // With throwNotFound false, a missing set gives null instead of an exception.
            if (entitySet == null && throwNotFound)
                throw new InvalidOperationException(EMData.EF_EntitySetNotFoundByName.InvariantFormat(entitySetName));

            return entitySet;
        }

        internal Type GetEntityType(string entitySetName)
        {
            // This always throws for an unknown set name, because the lookup is made with
            // throwNotFound left true.
            return EntityMetadataHelper.GetClrType2(this.ObjectContext, this.FindEntitySet(entitySetName).ElementType);
        }
    }
}
