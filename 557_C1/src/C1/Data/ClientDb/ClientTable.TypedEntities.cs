/*
 * Keeps the local entities of one typed client table and caches remote query results against it,
 * so that repeated or narrower requests can be served from memory and stay live as entities
 * change. A request goes to the query cache manager. It either finds a cached entry whose filters
 * and included properties cover the request, or it picks a filter group, starts a plain or paged
 * loader, and stores the loader's result in the matching cache. Each filter group holds an unpaged
 * result cache. Once paging is used, it also holds a filter state with page groups keyed by page
 * size and order. Changes to the added and deleted entity collections, and property modifications
 * reported by the table, flow through the manager into every group. There they adjust cached
 * items, page contents and count corrections, or drop stale entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using C1.Data.ClientDb.Metadata;
using C1.Data.Util;
using C1.LiveLinq;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Threading;

namespace C1.Data.ClientDb
{
    /// <summary>
    /// Represents a typed table of a <see cref="ClientTableGroup"/>.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ClientTable<T> : ClientTable, IRepairable, IEnumerable<T>
    {
        #region Instanced Data

        /// <summary>
        /// Entities added locally. The cache manager subscribes to its CollectionChanged event, so
        /// every filter group sees each add, remove and clear.
        /// </summary>
        private protected readonly NewItemCollection _addedEntities;
        /// <summary>
        /// Backs Entities and enumeration; modification events are raised only for entities that
        /// are in this set.
        /// </summary>
        private protected readonly CurrentEntitySet _currentEntities;
        /// <summary>
        /// Entities deleted locally. The cache manager listens to its Changed event: an Add means
        /// the entity has left every result, and a Remove means it came back or was detached.
        /// </summary>
        private protected readonly ObservableSet<T> _deletedEntities;
        /// <summary>
        /// Created last in the constructor, because the manager's constructor subscribes to the
        /// added and deleted collections and so needs them to exist.
        /// </summary>
        private QueryCacheManager cacheManager;

        #endregion

        #region Object Model

        /// <summary>
        /// Used to skip deletes of detached or already deleted entities, and by the loaders to
        /// decide which fetched or local items are detached or unchanged.
        /// </summary>
        internal abstract EntityState GetEntityState2(T entity);

        protected abstract void AddEntityCore(T entity);

        protected abstract void DeleteEntityCore(T entity);

        protected abstract void ClearEntitiesCore();

        /// <summary>
        /// Called by the loaders for every fetched item whose state is reported as Detached.
        /// </summary>
        internal abstract void DetachAddedEntity2(T entity);

        /// <summary>
        /// Called by the unpaged loader for each unchanged local item that matches the query's
        /// filters but is missing from the server's answer.
        /// </summary>
        internal abstract void PurgeDeletedEntity2(T entity);

        /// <summary>
        /// Represents a typed base query of a <see cref="ClientTable{T}"/>.
        /// </summary>
        public new BaseQuery<T> BaseQuery
        {
            // The cast holds because the only constructor passes a BaseQuery<T> to the base class.
            get { return (BaseQuery<T>)base.BaseQuery; }
        }

        public ClientTable(ClientTableGroup<T> group, BaseQuery<T> baseQuery)
            : base(group, baseQuery)
        {
            _currentEntities = new CurrentEntitySet();
            _addedEntities = new NewItemCollection();
            _deletedEntities = new ObservableSet<T>(false) { c = false };
            cacheManager = new QueryCacheManager(this);
        }

        /// <summary>
        /// Gets an observable source representing all currently available entities.
        /// </summary>
        public IObservableSource<T> Entities
        {
            get { return _currentEntities; }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the current local entities. These exactly correspond to the items of <see cref="Entities"/>,
        /// without however providing any observability.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates the current entity set directly, so no change subscription is made.
            return ((IEnumerable<T>)Entities).GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the current local entities. These exactly correspond to the items of <see cref="Entities"/>,
        /// without however providing any observability.
        /// </summary>
        protected override System.Collections.IEnumerator GetEnumeratorCore()
        {
            return ((IEnumerable<T>)Entities).GetEnumerator();
        }

        /// <summary>
        /// Ignores entities that are not current. Otherwise it raises a Change event on the current
        /// set, then lets the cache manager tell affected filter groups to re-check the entity
        /// against their filters.
        /// </summary>
        internal void NotifyEntityModified(T entity, string[] memberNames)
        {
            if (!_currentEntities.Contains(entity))
                return;

            // The change event carries a property name only when exactly one member changed.
            // With several names, the change is raised without a property name.
            _currentEntities.RaiseModifiedChange(entity, memberNames.Length == 1 ? memberNames[0] : null);
            // An empty memberNames array makes the manager treat every filter group as affected.
            cacheManager.NotifyModified(entity, memberNames);
        }

        #endregion

        #region Query Execution

        /// <summary>
        /// Executes a specified request against this table. Please refer to the documentation of the <see cref="ClientTableRequest{T}"/>
        /// class for more details on the conditions under which a new query is actually executed on the remote table.
        /// </summary>
        /// <param name="request">A <see cref="ClientTableRequest{T}"/> to be executed.</param>
        /// <returns>A <see cref="ClientQueryResult{T}"/> representing the state of the query.</returns>
        public ClientQueryResult<T> Request(ClientTableRequest<T> request)
        {
            // The manager returns the shared view of a matching cached result, a wrapper that
            // filters or pages a broader cached result, or a freshly started cached result.
            return new ClientQueryResult<T>(cacheManager.ExecuteRequest(request));
        }

        internal override void InvalidateQueriesFor(IEnumerable<object> persistedEntities)
        {
            // OfType drops objects of other types, so only entities of this table can invalidate
            // its caches.
            HashSet<T> items = new HashSet<T>(persistedEntities.OfType<T>());
            // In every group, the unpaged active result and the pages that overlap these items are
            // invalidated; groups left empty are removed, except the unfiltered one.
            cacheManager.RemoveGroups(items, null);
        }

        internal override void InvalidateAllQueries()
        {
            // Passing null items invalidates every active result and every page in every group.
            cacheManager.RemoveGroups(null, null);
        }

        #endregion

        #region Entity Editing

        internal BaseDataView<T>.SourceUpdater CreateSourceUpdater(BaseDataView<T> view)
        {
            // Views bound to this table send their add, delete and clear operations through this
            // updater, which forwards them to the table.
            return new ClientViewUpdater(view, this);
        }

        public override void AddEntity(object entity)
        {
            // An object of the wrong type makes the cast throw InvalidCastException before any
            // state changes.
            AddEntity((T)entity);
        }

        internal virtual void AddEntity(T entity)
        {
            Argument.NotNull<T>(entity, "entity");
            // An entity that is already current is a no-op, so duplicates never reach
            // AddEntityCore.
            if (_currentEntities.Contains(entity))
                return;

            AddEntityCore(entity);
        }

        internal void DeleteEntity(T entity)
        {
            EntityState state = GetEntityState2(entity);
            // Deleting a detached or already deleted entity does nothing, so DeleteEntityCore only
            // sees entities that still exist locally.
            if (state == EntityState.Detached || state == EntityState.Deleted)
                return;

            DeleteEntityCore(entity);
        }

        internal void ClearEntities()
        {
            ClearEntitiesCore();
        }

        #endregion

        #region Entity Collections

        /// <summary>
        /// Adds a way to raise a Change event for an item whose properties changed while its
        /// membership stayed the same.
        /// </summary>
        protected class CurrentEntitySet : ObservableSet<T>
        {
            internal void RaiseModifiedChange(T entity, string propertyName)
            {
                OnChanged(entity, SourceChangeType.Change, (object)propertyName);
            }

            public CurrentEntitySet()
                : base(false)
            {
            }
        }

        /// <summary>
        /// Records its items before a clear, because the Reset event it raises carries no OldItems.
        /// The manager's handler reads BeforeClearing while base.ClearItems is raising that event.
        /// </summary>
        protected class NewItemCollection : ObservableCollection<T>
        {
            public T[] BeforeClearing;

            protected override void ClearItems()
            {
                // An empty collection raises no Reset event at all, so the handler never runs with
                // BeforeClearing left null.
                if (Count == 0)
                    return;

                BeforeClearing = Items.ToArray();
                base.ClearItems();
                // Cleared afterwards so the snapshot is not kept beyond the event.
                BeforeClearing = null;
            }
        }

        #endregion

        #region Source Updaters

        private class ClientViewUpdater : BaseDataView<T>.SourceUpdater
        {
            private ClientTable<T> table2;

            public ClientViewUpdater(BaseDataView<T> view, ClientTable<T> table)
                : base(view)
            {
                table2 = table;
            }

            public override bool CanAddNew
            {
                // Adding is possible only when the view's item factory can create items.
                get { return _owner.ItemFactory.CanCreate; }
            }
            public override void AddNew(C1.LiveLinq.LiveViews.ViewImpl.ItemAddingOutput output)
            {
                T item = _owner.ItemFactory.Create();
                // The new item goes through AddEntity, so it passes the same null and duplicate
                // checks as any other added entity.
                table2.AddEntity(item);
            }

            public override bool CanDelete
            {
                get { return true; }
            }
            public override void Delete(ViewRow item)
            {
                // The view row's value is cast to T and deleted; detached or already deleted
                // values are ignored by DeleteEntity.
                table2.DeleteEntity((T)item.Value);
            }

            public override bool CanClear
            {
                get { return true; }
            }
            public override void Clear()
            {
                table2.ClearEntities();
            }
        }

        #endregion

        #region Query Loaders

        /// <summary>
        /// Runs one remote fetch for an unpaged query and reconciles the table's current entities
        /// with it. Result is created pending and is completed only through callback.
        /// </summary>
        private class QueryLoader
        {
            protected readonly QueryCacheManager manager;
            protected readonly FilterGroup filterGroup;
            protected readonly ClientQuery<T> query;

            private IQueryResult<T> result3;
            private readonly QueryCallback<T> callback;
            private IQueryResult<T> innerResult;
            /// <summary>
            /// Makes Start idempotent, so a loader never fetches twice.
            /// </summary>
            private bool started;

            public IQueryResult<T> Result
            {
                get { return result3; }
                private set { result3 = value; }
            }

            /// <summary>
            /// Completes Result as a success with the given items, total count and validation
            /// errors.
            /// </summary>
            protected void InvokeCallback(IEnumerable<T> items, int totalItemCount, IEnumerable<ValidationResult> validationErrors)
            {
                callback(QueryResults.SuccessResult<T>(items, totalItemCount, validationErrors));
            }

            internal QueryLoader(ClientQuery<T> query, QueryCacheManager manager, FilterGroup filterGroup)
            {
                this.manager = manager;
                this.query = query;
                this.filterGroup = filterGroup;

                // Cancelling Result cancels the remote result if the fetch has begun; before that,
                // innerResult is null and nothing happens.
                Action onCancel = () => { if (innerResult != null) innerResult.Cancel(); };
                Result = QueryResults.CreateQueryResult<T>(onCancel, out callback);
            }

            protected virtual void ExecuteRemoteQuery(IRemoteQuery<T> remoteQuery, FetchCallback onSuccess, Action @finally = null)
            {
                innerResult = RemoteQueryExtensions.ExecuteQuery<T>(remoteQuery);
                innerResult.Finished += () =>
                {
                    // After the table is disposed, neither onSuccess nor the error callback runs,
                    // but @finally still does.
                    if (!((ClientTable)manager.table3).IsDisposed)
                    {
                        if (innerResult.State == QueryResultState.Success)
                        {
                            onSuccess(innerResult.Items, innerResult.TotalItemCount, innerResult.ValidationErrors);
                        }
                        else if (Result.State == QueryResultState.Pending)
                        {
                            callback(QueryResults.ErrorResult<T>(innerResult.Error, innerResult.ValidationErrors, innerResult.State == QueryResultState.Canceled));
                        }
                    }

                    if (@finally != null)
                        @finally();
                };
            }

            [Conditional("DEBUG")]
            protected virtual void CheckDebugState()
            {
            }

            /// <summary>
            /// Fetched items that the table reports as Detached are handed to DetachAddedEntity2.
            /// </summary>
            protected void DetachAddedEntities(IEnumerable<T> fetchedItems)
            {
                foreach (T item in fetchedItems)
                {
                    if (manager.table3.GetEntityState2(item) == EntityState.Detached)
                    {
                        manager.table3.DetachAddedEntity2(item);
                    }
                }
            }

            public void Start()
            {
                if (!started)
                {
                    started = true;
                    FetchAndSync();
                }
            }

            protected virtual void FetchAndSync()
            {
                ClientTable<T> table = manager.table3;

                IRemoteQuery<T> remoteQuery = query.Apply(table.BaseQuery.Query, true);

                ExecuteRemoteQuery(remoteQuery, (fetchedItems, _, validationErrors) =>
                {
                    DetachAddedEntities(fetchedItems);

                    // Determining the set of items that are defined by the current state of our cache, and comparing it to the fetch results
                    List<T> previousItems = ((IEnumerable<T>)table._currentEntities).Where(filterGroup.PassesFilter).ToList();
                    HashSet<T> ourItems = new HashSet<T>(fetchedItems);
                    // Walks backwards, so RemoveAt does not shift the indexes still to be visited.
                    for (int i = previousItems.Count - 1; i >= 0; i--)
                    {
                        T item = previousItems[i];
                        // Only unchanged local items missing from the fetch are purged. For
                        // example, with local items A (Unchanged), B (Modified) and C (Unchanged)
                        // and a fetch that returns only A, C is purged and B is kept.
                        if (manager.table3.GetEntityState2(item) == EntityState.Unchanged && !ourItems.Contains(item))
                        {
                            manager.table3.PurgeDeletedEntity2(item);
                            previousItems.RemoveAt(i);
                        }
                    }

                    // The result is the reconciled local list, not the fetched list, and its total
                    // count is reported as 0.
                    InvokeCallback(previousItems, 0, validationErrors);
                    // Resets the group's paging state while keeping the unpaged results.
                    filterGroup.ResetPages();
                }, null);
            }

            protected delegate void FetchCallback(IList<T> items, int totalItemCount, IEnumerable<ValidationResult> validationErrors);
        }

        /// <summary>
        /// Fetches one page on the server side. It skips items that are deleted locally or fail the
        /// filters, fetching more until the page is full or the server runs out. It also keeps the
        /// group's server total count in step.
        /// </summary>
        private class PagedQueryLoader : QueryLoader
        {
            private readonly FilterState filterState;
            private readonly PageGroup pageSet;
            private readonly PageEntry pageEntry;

            public PagedQueryLoader(ClientQuery<T> query, QueryCacheManager manager, FilterGroup filterGroup, PageGroup pageSet, PageEntry pageEntry)
                : base(query, manager, filterGroup)
            {
                // The filter state is captured once, so the loader keeps working on it even if the
                // group later drops it.
                filterState = filterGroup.filterState;
                this.pageSet = pageSet;
                this.pageEntry = pageEntry;
            }

            protected override void FetchAndSync()
            {
                PageDescriptor<T> page = query.Page;
                ClientTable<T> table = manager.table3;
                IRemoteQuery<T> baseQuery = RemoteQueryExtensions.ApplyOrderKeys<T>(query.Apply(table.BaseQuery.Query, false), page.Order);

                // Adds the items excluded on earlier cached pages to the server offset. For
                // example, page size 10, page index 2, and earlier entries that excluded 3 items
                // in total give a start of 23.
                int serverPageStart = page.PageSize * page.PageIndex + pageSet.CountItemsBefore(page.PageIndex);

                List<T> resultItems = new List<T>();
                List<ValidationResult> validationErrors = null;
                int excludedItemCount = 0;

                // The first fetch asks for the total when it is unknown and stores it, so
                // EffectiveTotalCount has a value whenever finalize runs after a successful fetch.
                Action finalize = () => InvokeCallback(resultItems, filterState.EffectiveTotalCount.Value, validationErrors);

                bool updateTotalItemCount = !filterState.ServerTotalCount.HasValue;

                Action fetchTheRest = null;
                fetchTheRest = () =>
                {
                    // Asks for this page's excluded count on top of the page size, so a page that
                    // lost items to filtering fetches extras. For example, 10 + 2 gives 12.
                    int fetchSize = page.PageSize + pageEntry.count;
                    IRemoteQuery<T> remoteQuery = baseQuery.Skip(serverPageStart).Take(fetchSize);
                    if (updateTotalItemCount)
                    {
                        remoteQuery.IncludeTotalCount = true;
                    }
                    FetchCallback onSuccess = (fetchedItems, totalItemCount, pageValidationErrors) =>
                    {
                        if (pageValidationErrors != null && pageValidationErrors.Any())
                        {
                            if (validationErrors == null)
                                validationErrors = new List<ValidationResult>();
                            validationErrors.AddRange(pageValidationErrors);
                        }

                        // A fetch that carried the total stores it directly. Otherwise the known
                        // total is checked against what came back.
                        if (remoteQuery.IncludeTotalCount)
                        {
                            filterState.SetServerTotalCount(totalItemCount);
                            updateTotalItemCount = false;
                        }
                        else if (!updateTotalItemCount)
                        {
                            // Overrun: start 40 plus 12 fetched items exceeds a known total of 50.
                            // Underrun: start 20 with a fetch size of 12 stays below 50, yet only
                            // 8 items arrived. Either case schedules a count refresh.
                            bool overrun = (serverPageStart + fetchedItems.Count) > filterState.ServerTotalCount;
                            bool underrun = (serverPageStart + fetchSize) < filterState.ServerTotalCount && (fetchedItems.Count < fetchSize);
                            if (overrun || underrun)
                                updateTotalItemCount = true;
                        }

                        DetachAddedEntities(fetchedItems);

                        foreach (T item in fetchedItems)
                        {
                            // Items deleted locally or failing the filters are counted as removed
                            // and raise this page's excluded count. Other items are no longer
                            // treated as locally added, and they fill the page up to its size.
                            if (table._deletedEntities.Contains(item) || !filterGroup.PassesFilter(item))
                            {
                                filterState.removedEntities.Add(item);
                                pageEntry.count = ++excludedItemCount;
                            }
                            else
                            {
                                filterState.RemoveAddedEntity(item);
                                if (resultItems.Count < page.PageSize)
                                    resultItems.Add(item);
                            }
                        }

                        // A short fetch marks the end of the server data, so the total is lowered
                        // to the observed end when it was larger.
                        if (fetchedItems.Count < fetchSize)
                        {
                            int totalcount = serverPageStart + fetchedItems.Count;
                            if (filterState.ServerTotalCount > totalcount)
                                filterState.SetServerTotalCount(totalcount);
                        }

                        // The page is complete, or the server is exhausted and the gap is filled
                        // from locally added items, or another window is fetched.
                        if (resultItems.Count == page.PageSize)
                        {
                            finalize();
                        }
                        else if (fetchedItems.Count < fetchSize)
                        {
                            // The position in the locally added list where this page's tail
                            // starts. For example, a start of 53 against a server total of 50
                            // skips 3 added items; a start at or below the total takes them from
                            // the first one.
                            int indexOfMissing = serverPageStart - filterState.ServerTotalCount.Value;
                            IEnumerable<T> missingItems = filterState.addedEntities.AsEnumerable();
                            if (indexOfMissing > 0)
                                missingItems = missingItems.Skip(indexOfMissing);
                            resultItems.AddRange(missingItems.Take(page.PageSize - resultItems.Count));

                            finalize();
                        }
                        else
                        {
                            // Moves past the window just fetched and repeats. The lambda calls
                            // itself through its variable, and fetchSize is recomputed from the
                            // updated excluded count.
                            serverPageStart += fetchedItems.Count;
                            fetchTheRest();
                        }
                    };

                    // Runs after every fetch, whatever its outcome. Other pages of this page group
                    // that overlap this page's items are invalidated (this page index is skipped).
                    // Any change there schedules a count refresh.
                    Action onFinished = () =>
                    {
                        HashSet<T> pageItems = new HashSet<T>(resultItems);
                        if (pageSet.InvalidatePagesFrom(pageItems, null, page.PageIndex))
                            updateTotalItemCount = true;

                        if (updateTotalItemCount)
                        {
                            // Take(0) with IncludeTotalCount asks the server only for the total,
                            // with no items.
                            IRemoteQuery<T> countQuery = baseQuery.Take(0);
                            countQuery.IncludeTotalCount = true;
                            RemoteQueryExtensions.ExecuteWithCallback<T>(countQuery, res =>
                            {
                                // Only a successful, uncancelled count query updates the total.
                                // Otherwise the refresh stays scheduled for the next fetch.
                                if (res.Error == null && res.State != QueryResultState.Canceled)
                                {
                                    filterState.SetServerTotalCount(res.TotalItemCount);
                                    updateTotalItemCount = false;
                                }
                            });
                        }
                    };

                    ExecuteRemoteQuery(remoteQuery, onSuccess, onFinished);
                };

                fetchTheRest();
            }

            protected override void CheckDebugState()
            {
            }
        }

        #endregion

        #region Filter Groups

        /// <summary>
        /// Groups the cached results of all queries with the same filter expressions. It holds the
        /// unpaged result cache and, once paging is used, a filter state with the page caches.
        /// </summary>
        private class FilterGroup
        {
            internal readonly QueryCacheManager manager;
            public readonly ReadOnlyCollection<IItemFilter<T>> filters;
            private ClientEntityProperty[][] dependencyPaths;
            private HashSet<string> propertyNames;
            private List<IDisposable> dependencySubscriptions;
            internal FilterState filterState;
            public readonly ResultCache resultCache = new ResultCache();

            /// <summary>
            /// An empty filter list passes every item, which is how the unfiltered group matches
            /// everything.
            /// </summary>
            public bool PassesFilter(T item)
            {
                foreach (IItemFilter<T> filter in filters)
                {
                    if (!filter.PassesFilter(item))
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Maps a reflected property path to client entity properties. It returns null as soon
            /// as one step has no known entity type or no such property, and such paths are
            /// dropped.
            /// </summary>
            private ClientEntityProperty[] ResolveProperties(PropertyInfo[] path)
            {
                ClientEntityProperty[] result = new ClientEntityProperty[path.Length];
                for (int i = 0; i < path.Length; i++)
                {
                    PropertyInfo property = path[i];
                    ClientEntityType entityType = manager.table3.Database.GetEntityType(property.DeclaringType);
                    if (entityType == null)
                        return null;
                    result[i] = entityType.Properties[property.Name];
                    if (result[i] == null)
                        return null;
                }
                return result;
            }

            /// <summary>
            /// Computed once on first use from the property dependencies found in the filters'
            /// lambda expressions.
            /// </summary>
            public ClientEntityProperty[][] DependencyPaths
            {
                get
                {
                    if (dependencyPaths == null)
                    {
                        dependencyPaths = filters.SelectMany(f =>
                            C1.LiveLinq.Expressions.ExpressionExtensions.FindPropertyDependencies((LambdaExpression)f.Expression)
                                .Select(path => new { path, clientPath = ResolveProperties(path) })
                                .Where(p => p.clientPath != null)
                                .Select(p => p.clientPath)).ToArray();
                    }
                    return dependencyPaths;
                }
            }

            /// <summary>
            /// Names of the one-step dependencies. NotifyModified matches changed member names
            /// against this set.
            /// </summary>
            public HashSet<string> PropertyNames
            {
                get
                {
                    if (propertyNames == null)
                        propertyNames = new HashSet<string>(DependencyPaths.Where(ps => ps.Length == 1).Select(ps => ps[0].Name));
                    return propertyNames;
                }
            }

            /// <summary>
            /// Only paths of two or more steps are registered with the database, because one-step
            /// changes already arrive through NotifyModified. The callback re-checks the dependent
            /// entity as a T.
            /// </summary>
            public void SubscribeDependencies()
            {
                dependencySubscriptions = dependencySubscriptions ?? new List<IDisposable>();
                foreach (ClientEntityProperty[] path in DependencyPaths)
                {
                    if (path.Length >= 2)
                        dependencySubscriptions.Add(manager.table3.Database.RegisterDependent(path, x => OnEntityModified((T)x), 0));
                }
            }

            /// <summary>
            /// dependencySubscriptions is null until SubscribeDependencies has run. The manager
            /// subscribes every group it creates through GetOrCreateGroup and never removes the
            /// unfiltered group.
            /// </summary>
            public void UnsubscribeDependencies()
            {
                foreach (IDisposable subscription in dependencySubscriptions)
                    subscription.Dispose();
                dependencySubscriptions.Clear();
            }

            /// <summary>
            /// A group can be dropped once it has no active or pending unpaged result and no paging
            /// state.
            /// </summary>
            public bool CanBeRemoved
            {
                get { return resultCache.IsEmpty && filterState == null; }
            }

            /// <summary>
            /// With create set to false, a group without paging state returns null and creates
            /// nothing.
            /// </summary>
            public PageGroup GetOrCreatePageSet(int pageSize, ReadOnlyCollection<IRemoteQueryOrderKey<T>> order, bool create = true)
            {
                if (filterState == null)
                {
                    if (create)
                        filterState = new FilterState(this);
                    else
                        return null;
                }
                return filterState.GetPageSet(pageSize, order, create);
            }

            /// <summary>
            /// Unless keepResults is set, the active unpaged result is dropped when it overlaps the
            /// items (any active result when items is null). Matching pages are invalidated, and
            /// the filter state is released once no page group remains.
            /// </summary>
            internal void InvalidateEntries(HashSet<T> items = null, bool keepResults = false)
            {
                if (!keepResults)
                    resultCache.InvalidateOverlapping(items);

                if (filterState != null)
                {
                    filterState.RemovePageSets(items, null);
                    if (filterState.IsEmpty)
                        filterState = null;
                }
            }

            internal void ResetPages()
            {
                // Keeps the unpaged results and invalidates only the page caches.
                InvalidateEntries(null, true);
            }

            public FilterGroup(QueryCacheManager manager, IEnumerable<IItemFilter<T>> filters)
            {
                this.manager = manager;
                this.filters = filters.ToList().AsReadOnly();
            }

            /// <summary>
            /// Only the paging state reacts here; the active unpaged result is not re-filtered.
            /// </summary>
            internal void OnEntityModified(T entity)
            {
                if (filterState != null)
                    filterState.UpdateEntity(entity);
            }

            /// <summary>
            /// Called when an entity enters the table's deleted set: it leaves the active unpaged
            /// result and is marked removed for paging.
            /// </summary>
            internal void OnEntityRemoved(T entity)
            {
                resultCache.RemoveEntity(entity);
                if (filterState != null)
                    filterState.MarkEntityDeleted(entity);
            }

            /// <summary>
            /// Called when an entity leaves the deleted set. If it passes the filters, it returns
            /// to the unpaged result and is put back into the pages. When no page group can take
            /// it, all paging state is reset.
            /// </summary>
            internal void OnEntityAdded(T entity)
            {
                if (!PassesFilter(entity))
                    return;
                resultCache.AddEntity2(entity);
                if (filterState != null && !filterState.RemoveEntityFromPages(entity))
                    ResetPages();
            }

            /// <summary>
            /// Filters the new entities once. Only those that pass reach the unpaged result and the
            /// paging state, and an empty result set means no work.
            /// </summary>
            internal void OnEntitiesAdded(IEnumerable<T> entities)
            {
                T[] passing = entities.Where(PassesFilter).ToArray();
                if (!passing.Any())
                    return;

                foreach (T entity in passing)
                    resultCache.AddEntity2(entity);

                if (filterState != null)
                    filterState.AddEntities(passing);
            }

            /// <summary>
            /// Removed added entities leave the unpaged result. The paging state forgets them as
            /// added and takes them off any page that holds them.
            /// </summary>
            internal void OnEntitiesRemoved(IEnumerable<T> entities)
            {
                foreach (T entity in entities)
                    resultCache.RemoveEntity(entity);

                if (filterState != null)
                {
                    foreach (T entity in entities)
                        filterState.RemoveAddedEntity(entity);
                }
            }
        }

        #endregion

        #region Result Caches

        /// <summary>
        /// Pending results wait in entries. activeEntry is the latest successful result, and it is
        /// the one edited to follow local changes.
        /// </summary>
        private class ResultCache
        {
            public CacheEntry activeEntry;

            public bool IsEmpty
            {
                get { return activeEntry == null && entries.Count == 0; }
            }

            internal IClientQueryResult<T> AddResult(CachedQueryResult result)
            {
                // AddFirst puts the newest pending result first, so cache lookups prefer it.
                LinkedListNode<CacheEntry> node = entries.AddFirst(new CacheEntry(result.Query.IncludedProperties, result));
                // Removes the node only once. The List check makes a second call from Released or
                // Finished harmless.
                Action free = () =>
                {
                    if (node.List != null)
                        node.List.Remove(node);
                };
                node.Value.view.Released += free;
                result.Finished += () =>
                {
                    free();
                    // Failed or canceled results never become the active entry.
                    if (result.State != QueryResultState.Success)
                        return;

                    CacheEntry entry = node.Value;
                    if (activeEntry == null)
                    {
                        activeEntry = entry;
                        return;
                    }
                    // A later success replaces the active result but merges the included
                    // properties. For example, {A} followed by {B} gives an entry over the second
                    // result that covers {A, B}.
                    activeEntry = new CacheEntry(activeEntry.includedProperties.Union(entry.includedProperties), result);
                };
                return node.Value.view.a();
            }

            internal bool InvalidateOverlapping(HashSet<T> items)
            {
                // Returns whether an active result was invalidated. A null items set invalidates
                // any active result; otherwise an overlap with its items is needed.
                if (activeEntry == null)
                    return false;

                CachedQueryResult result = activeEntry.result2;
                if (items != null && !items.Overlaps(result.Items))
                    return false;

                activeEntry = null;
                result.Invalidate();
                return true;
            }

            internal bool RemoveEntity(T entity)
            {
                // Local edits go straight into the active result's item list, so every live view
                // over it updates.
                return activeEntry != null && activeEntry.result2.itemList.Remove(entity);
            }

            internal void AddEntity2(T entity)
            {
                if (activeEntry != null)
                    activeEntry.result2.itemList.Add(entity);
            }

            public readonly LinkedList<CacheEntry> entries = new LinkedList<CacheEntry>();
        }

        /// <summary>
        /// A cached result that owns its item list, so caches can edit items after loading. Its
        /// events are posted through synced rather than raised inline.
        /// </summary>
        private class CachedQueryResult : QueryResults.DelegatingQueryResult<T>, IClientQueryResult<T>, IQueryResult<T>
        {
            private ReadOnlyCollection<T> items;
            private int totalCount;

            public override ReadOnlyCollection<T> Items
            {
                // Wraps itemList once; the read-only wrapper follows later edits to the list.
                get { return items ?? (items = new ReadOnlyCollection<T>(itemList)); }
            }
            public event NotifyCollectionChangedEventHandler ItemsChanged;

            public bool IsValid { get; private set; }
            public event Action Invalidated;
            /// <summary>
            /// Takes effect only once. Later calls neither change state nor raise Invalidated
            /// again.
            /// </summary>
            public void Invalidate()
            {
                if (!IsValid)
                    return;
                IsValid = false;

                Action localInvalidated = Invalidated;
                if (localInvalidated != null)
                    synced.Post(localInvalidated, false);
            }

            public override int TotalItemCount
            {
                get { return totalCount; }
            }
            public event Action TotalItemCountChanged;
            /// <summary>
            /// Only a real change updates the count and posts TotalItemCountChanged.
            /// </summary>
            public void SetTotalItemCount(int value)
            {
                if (totalCount == value)
                    return;

                totalCount = value;

                Action localChanged = TotalItemCountChanged;
                if (localChanged != null)
                    synced.Post(localChanged, false);
            }

            public ClientQuery<T> Query { get; private set; }

            private Synced synced = new Synced();

            public readonly ObservableCollection<T> itemList = new ObservableCollection<T>();

            public CachedQueryResult(ClientQuery<T> query, IQueryResult<T> inner)
                : base(inner)
            {
                IsValid = true;
                Query = query;
                // Every edit to itemList, whether from loading or from cache updates, is forwarded
                // as a posted ItemsChanged event.
                itemList.CollectionChanged += (s, e) =>
                {
                    NotifyCollectionChangedEventHandler handler = ItemsChanged;
                    if (handler != null)
                        synced.Post(new Action(() => handler(this, e)), false);
                };
            }

            /// <summary>
            /// Items are copied in before the base completes the result, so finish handlers already
            /// see them.
            /// </summary>
            protected override void OnInnerFinished()
            {
                if (State == QueryResultState.Success)
                {
                    foreach (T item in Inner.Items)
                        itemList.Add(item);
                    SetTotalItemCount(Inner.TotalItemCount);
                }

                base.OnInnerFinished();
            }
        }

        #endregion

        #region Page Caches

        /// <summary>
        /// Paging bookkeeping for one filter group. It tracks local entities that pass the filters
        /// and are added or removed, plus the server total. Their difference corrects the counts
        /// that pages report.
        /// </summary>
        private class FilterState
        {
            public readonly FilterGroup group;
            public int? serverTotalCount;
            private int countDelta;
            public readonly ObservableSet<T> removedEntities;
            public readonly ObservableCollection<T> addedEntities;

            private bool PassesFilter(T item)
            {
                return group.PassesFilter(item);
            }

            private ClientTable<T> Table
            {
                get { return group.manager.table3; }
            }

            private readonly Dictionary<PageKey, PageGroup> pageSets = new Dictionary<PageKey, PageGroup>();

            /// <summary>
            /// Seeds from the table's current added and deleted entities that pass the filters, so
            /// a new paging state starts in step with local edits.
            /// </summary>
            public FilterState(FilterGroup group)
            {
                this.group = group;
                addedEntities = new ObservableCollection<T>();
                foreach (T item in Table._addedEntities)
                {
                    if (PassesFilter(item))
                        addedEntities.Add(item);
                }

                removedEntities = new ObservableSet<T>(false);
                removedEntities.UnionWith(((IEnumerable<T>)Table._deletedEntities).Where(PassesFilter));

                // Any change to either collection recomputes the delta, which updates page counts.
                addedEntities.CollectionChanged += (s, e) => RecalculateCountDelta();
                removedEntities.Changed += (s, e) => RecalculateCountDelta();

                RecalculateCountDelta();
            }

            public bool IsEmpty
            {
                get { return pageSets.Count == 0; }
            }

            public PageGroup GetPageSet(int pageSize, ReadOnlyCollection<IRemoteQueryOrderKey<T>> order, bool create = true)
            {
                PageGroup pageSet;
                PageKey key = new PageKey() { pageSize = pageSize, order = order };
                // Keys compare by page size and the order-key sequence. With create set to false,
                // a missing key returns null.
                if (!pageSets.TryGetValue(key, out pageSet) && create)
                    pageSets[key] = pageSet = new PageGroup(pageSize, order);

                return pageSet;
            }

            internal void RemovePageSets(HashSet<T> items = null, Func<PageGroup, bool> condition = null)
            {
                // Iterates over a snapshot, so page groups can be removed during the loop.
                foreach (KeyValuePair<PageKey, PageGroup> pair in pageSets.ToList())
                {
                    if (condition == null || condition(pair.Value))
                    {
                        pair.Value.InvalidatePages(items);
                        if (pair.Value.IsEmpty)
                            pageSets.Remove(pair.Key);
                    }
                }
            }

            public int? ServerTotalCount
            {
                get { return serverTotalCount; }
            }

            /// <summary>
            /// Trims the pages past the smaller of the old and new page counts in every page group,
            /// then pushes the new effective total to their results.
            /// </summary>
            public void SetServerTotalCount(int count)
            {
                int? previousCount = serverTotalCount;
                if (previousCount == count)
                    return;
                serverTotalCount = count;

                foreach (PageGroup pageSet in pageSets.Values)
                {
                    pageSet.TrimPages(previousCount, count);
                    pageSet.UpdateTotalCount(EffectiveTotalCount.Value);
                }
            }

            public int CountDelta
            {
                get { return countDelta; }
                // A changed delta reaches the page results only while the server total is known.
                private set
                {
                    if (countDelta == value)
                        return;
                    countDelta = value;

                    if (EffectiveTotalCount.HasValue)
                    {
                        foreach (PageGroup pageSet in pageSets.Values)
                            pageSet.UpdateTotalCount(EffectiveTotalCount.Value);
                    }
                }
            }

            /// <summary>
            /// Server total plus local delta. For example, a server total of 50 with 2 added and 1
            /// removed entities gives 51; an unknown server total gives null.
            /// </summary>
            public int? EffectiveTotalCount
            {
                get
                {
                    int? total = ServerTotalCount;
                    int delta = CountDelta;
                    if (!total.HasValue)
                        return null;
                    return total.Value + delta;
                }
            }

            private void RecalculateCountDelta()
            {
                CountDelta = addedEntities.Count - removedEntities.Count;
            }

            /// <summary>
            /// Scans the active result of every page entry in every page group.
            /// </summary>
            private bool Contains(T entity)
            {
                foreach (PageGroup pageSet in pageSets.Values)
                {
                    foreach (PageEntry entry in pageSet.GetEntries())
                    {
                        if (entry.activeEntry != null && entry.activeEntry.result2.Items.Contains(entity))
                            return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// If the entity passes the filters now, it is restored when it had been marked
            /// removed, or appended as new when no page shows it. If it fails, it is dropped from
            /// the added list, or marked removed when it was not there.
            /// </summary>
            internal void UpdateEntity(T entity)
            {
                if (PassesFilter(entity))
                {
                    if (!UnmarkEntityDeleted(entity) && !Contains(entity))
                        AddEntities(new T[] { entity });
                }
                else if (!RemoveAddedEntity(entity))
                {
                    MarkEntityDeleted(entity);
                }
            }

            internal void ReapplyEntity(T entity)
            {
                if (Contains(entity) || PassesFilter(entity))
                    MarkEntityDeleted(entity);
            }

            /// <summary>
            /// Takes the entity off every page group, then records it as removed; returns false
            /// when it was already recorded.
            /// </summary>
            internal bool MarkEntityDeleted(T entity)
            {
                foreach (PageGroup pageSet in pageSets.Values)
                    pageSet.RemoveEntityFromPage(entity);
                return removedEntities.Add(entity);
            }

            /// <summary>
            /// Only entities recorded as removed are put back into the page groups in sort order.
            /// </summary>
            internal bool UnmarkEntityDeleted(T entity)
            {
                if (!removedEntities.Remove(entity))
                    return false;

                foreach (PageGroup pageSet in pageSets.Values)
                    pageSet.InsertEntity(entity);
                return true;
            }

            /// <summary>
            /// Tries to insert the entity into each page group. Groups that cannot place it are
            /// invalidated and dropped when empty. The return value tells whether any page group
            /// remains.
            /// </summary>
            internal bool RemoveEntityFromPages(T entity)
            {
                RemovePageSets(null, p => !p.InsertEntity(entity));
                return !IsEmpty;
            }

            internal void AddEntities(T[] entities)
            {
                // The total is read before adding, because each add raises the delta. The last
                // page is therefore located by the count before these entities.
                int? totalCount = EffectiveTotalCount;
                foreach (T entity in entities)
                    addedEntities.Add(entity);

                foreach (PageGroup pageSet in pageSets.Values)
                    pageSet.AppendEntities(entities, totalCount);
            }

            /// <summary>
            /// Returns false when the entity was not a locally added one, leaving the pages
            /// untouched.
            /// </summary>
            internal bool RemoveAddedEntity(T entity)
            {
                if (!addedEntities.Remove(entity))
                    return false;

                foreach (PageGroup pageSet in pageSets.Values)
                    pageSet.RemoveEntityFromPage(entity);
                return true;
            }

            /// <summary>
            /// Page groups are keyed by page size and the order-key sequence, compared element by
            /// element.
            /// </summary>
            private struct PageKey : IEquatable<PageKey>
            {
                public int pageSize;
                public ReadOnlyCollection<IRemoteQueryOrderKey<T>> order;

                public bool Equals(PageKey other)
                {
                    return pageSize == other.pageSize && order.SequenceEqual(other.order);
                }
                public override bool Equals(object obj)
                {
                    return obj is PageKey && Equals((PageKey)obj);
                }
                public override int GetHashCode()
                {
                    return pageSize ^ Sequence.GetSequenceHashCode<IRemoteQueryOrderKey<T>>(order);
                }
            }
        }

        /// <summary>
        /// Cached pages for one page size and order. pageEntries stays sorted by pageIndex2, and
        /// pages may have gaps between them.
        /// </summary>
        private class PageGroup
        {
            public readonly int pageSize;
            public readonly ReadOnlyCollection<IRemoteQueryOrderKey<T>> orderKeys;

            public bool IsEmpty
            {
                get { return pageEntries.Count == 0; }
            }

            private readonly List<PageEntry> pageEntries = new List<PageEntry>();

            public PageGroup(int pageSize, ReadOnlyCollection<IRemoteQueryOrderKey<T>> orderKeys)
            {
                this.pageSize = pageSize;
                this.orderKeys = orderKeys;
            }

            internal PageEntry GetEntry(int pageIndex, bool create = true)
            {
                // The binary search relies on that sort order, and the complement of a miss is the
                // insertion point that keeps it.
                int index = Algorithms.BinarySearch<PageEntry, int>(pageEntries, pageIndex, p => p.pageIndex2);
                if (index < 0)
                {
                    if (!create)
                        return null;
                    index = ~index;
                    pageEntries.Insert(index, new PageEntry(pageIndex));
                }
                return pageEntries[index];
            }

            internal IEnumerable<PageEntry> GetEntries()
            {
                return pageEntries;
            }

            internal void InvalidatePages(HashSet<T> items = null)
            {
                InvalidatePagesFrom(items, null, null);
            }

            /// <summary>
            /// Sums the excluded counts of earlier cached pages. For example, entries for pages 0
            /// and 1 with counts 2 and 1 give 3 for page 2.
            /// </summary>
            internal int CountItemsBefore(int pageIndex)
            {
                return pageEntries.TakeWhile(p => p.pageIndex2 < pageIndex).Sum(p => p.count);
            }

            internal void TrimPages(int? previousCount, int newCount)
            {
                // Nothing is trimmed before a first total is known.
                if (!previousCount.HasValue)
                    return;

                int previousPageCount = Misc.CalcPageCount(previousCount.Value, pageSize);
                int newPageCount = Misc.CalcPageCount(newCount, pageSize);
                // Starts one below the smaller page count. For example, old and new page counts of
                // 5 and 4 invalidate entries from 3 upward, including the last page both counts
                // share.
                int firstPage = Math.Min(previousPageCount, newPageCount) - 1;
                InvalidatePagesFrom(null, firstPage, null);
            }

            internal void UpdateTotalCount(int totalCount)
            {
                foreach (PageEntry entry in pageEntries)
                {
                    if (entry.activeEntry != null)
                        entry.activeEntry.result2.SetTotalItemCount(totalCount);
                }
            }

            internal bool InsertEntity(T entity)
            {
                // Compares entities by the group's order keys, using the current culture.
                ComparerExtensions.CompositeComparer<T> comparer = new ComparerExtensions.CompositeComparer<T>(
                    orderKeys.Select(o => o.CreateComparer(CultureInfo.CurrentCulture)).ToArray());

                // Only pages with a non-empty active result are searched; index keeps each one's
                // position in pageEntries.
                var filledPages = pageEntries
                    .Select((entry, index) => new { entry, index })
                    .Where(t => t.entry.activeEntry != null && t.entry.activeEntry.result2.Items.Any())
                    .ToArray();

                int targetIndex = -1, left = 0, right = filledPages.Length - 1;
                while (left <= right)
                {
                    int mid = (left + right) / 2;
                    ReadOnlyCollection<T> existing = filledPages[mid].entry.activeEntry.result2.Items;

                    int compareForFirst = comparer.Compare(entity, existing.First());
                    int compareForLast = comparer.Compare(entity, existing.Last());
                    // The target page is the one whose first item is not after the entity and
                    // whose last item is after it. A tie with the last item also counts while the
                    // page has room.
                    if (compareForFirst >= 0 && (compareForLast < 0 || (compareForLast == 0 && existing.Count < pageSize)))
                    {
                        targetIndex = filledPages[mid].index;
                        break;
                    }

                    // A search narrowed to one page that does not fit ends with no target.
                    if (left == right)
                        break;

                    if (compareForFirst < 0)
                    {
                        // An entity before the first searched page goes to entry 0.
                        if (left == 0)
                        {
                            targetIndex = 0;
                            break;
                        }
                        right = mid;
                    }
                    else
                        left = mid + 1;
                }

                if (targetIndex == -1)
                    return false;

                // The receiving page has one fewer excluded item, which balances the increment
                // made in RemoveEntityFromPage.
                pageEntries[targetIndex].count--;
                bool hasNextPage;
                do
                {
                    ObservableCollection<T> pageItems = pageEntries[targetIndex].activeEntry.result2.itemList;
                    int insertIndex = Algorithms.BinarySearchForInsert<T>(pageItems, comparer, entity);
                    pageItems.Insert(insertIndex, entity);
                    targetIndex++;

                    // The page still fits, so the cascade stops here.
                    if (pageItems.Count <= pageSize)
                        break;

                    // An overflowing page pushes its last item on. The push continues only into
                    // the next entry, and only when it holds a result for the immediately
                    // following page index.
                    entity = pageItems[pageItems.Count - 1];
                    pageItems.RemoveAt(pageItems.Count - 1);
                    hasNextPage = targetIndex < pageEntries.Count
                        && pageEntries[targetIndex].activeEntry != null
                        && pageEntries[targetIndex].pageIndex2 == pageEntries[targetIndex - 1].pageIndex2 + 1;
                } while (hasNextPage);

                // The entries after the last page touched are invalidated, because their contents
                // may now be shifted.
                InvalidatePagesFrom(null, targetIndex, null);
                return true;
            }

            /// <summary>
            /// Takes the entity off the first page that holds it and pulls the next page's first
            /// item up to fill the gap. The following iteration removes that item from its old
            /// page, so items shift along consecutive cached pages.
            /// </summary>
            internal bool RemoveEntityFromPage(T entity)
            {
                bool removed = false;
                for (int index = 0; index < pageEntries.Count; index++)
                {
                    PageEntry entry = pageEntries[index];
                    if (!entry.RemoveEntity(entity))
                        continue;

                    if (!removed)
                    {
                        // Only the first page that loses the entity gains an excluded item; pages
                        // that merely shift do not.
                        entry.count++;
                        removed = true;
                    }

                    int firstInvalidPage = index;
                    if (index + 1 < pageEntries.Count)
                    {
                        PageEntry next = pageEntries[index + 1];
                        if (next.pageIndex2 == entry.pageIndex2 + 1 && next.activeEntry != null && next.activeEntry.result2.Items.Any())
                        {
                            entity = next.activeEntry.result2.Items.First();
                            entry.activeEntry.result2.itemList.Add(entity);
                            // With entity reassigned, the next iteration removes the pulled item
                            // from the following page.
                            continue;
                        }
                    }
                    else if (entry.activeEntry.result2.itemList.Count < pageSize - 1)
                    {
                        firstInvalidPage++;
                    }

                    InvalidatePagesFrom(null, firstInvalidPage, null);
                    break;
                }
                return removed;
            }

            internal void AppendEntities(T[] entities, int? totalCount)
            {
                // Appending needs a known total to locate the last page.
                if (!totalCount.HasValue)
                    return;

                // For example, a total of 41 with page size 10 points at the page index one less
                // than the page count that Misc.CalcPageCount returns.
                int lastPageIndex = Misc.CalcPageCount(totalCount.Value, pageSize) - 1;
                PageEntry lastPage = null;
                // Scans from the end and stops at the first entry at or before the last page
                // index. Only an entry exactly on that index is used.
                for (int index = pageEntries.Count - 1; index >= 0; index--)
                {
                    PageEntry entry = pageEntries[index];
                    if (entry.pageIndex2 <= lastPageIndex)
                    {
                        if (entry.pageIndex2 == lastPageIndex)
                            lastPage = entry;
                        break;
                    }
                }

                if (lastPage == null || lastPage.activeEntry == null)
                    return;

                ObservableCollection<T> pageItems = lastPage.activeEntry.result2.itemList;
                // Fills the last page only up to the page size; further entities are left for
                // pages not yet cached.
                for (int i = 0; pageItems.Count < pageSize && i < entities.Length; i++)
                    pageItems.Add(entities[i]);
            }

            /// <summary>
            /// Walks backwards, so RemoveAt is safe and the loop can stop at the first entry below
            /// minPageIndex. It returns whether any active result was invalidated.
            /// </summary>
            internal bool InvalidatePagesFrom(HashSet<T> items = null, int? minPageIndex = null, int? excludedPageIndex = null)
            {
                bool changed = false;
                for (int index = pageEntries.Count - 1; index >= 0; index--)
                {
                    PageEntry entry = pageEntries[index];
                    // A null minPageIndex makes this lifted comparison false, so every entry is
                    // visited.
                    if (entry.pageIndex2 < minPageIndex)
                        break;

                    // A null excludedPageIndex never equals an index, so no entry is skipped.
                    if (entry.pageIndex2 != excludedPageIndex)
                    {
                        changed |= entry.InvalidateOverlapping(items);
                        if (entry.IsEmpty)
                            pageEntries.RemoveAt(index);
                    }
                }
                return changed;
            }
        }

        /// <summary>
        /// A page's result cache. count holds the server items excluded from this page, and later
        /// fetches add it to their size and offsets.
        /// </summary>
        private class PageEntry : ResultCache
        {
            public readonly int pageIndex2;
            public int count;

            public PageEntry(int pageIndex)
            {
                pageIndex2 = pageIndex;
            }
        }

        /// <summary>
        /// Pairs a cached result with a view over it and the set of properties its query included.
        /// </summary>
        private class CacheEntry
        {
            public readonly CachedQueryResult result2;
            public readonly QueryResultAdapter.ky<T> view;
            public readonly HashSet<string> includedProperties;

            public CacheEntry(IEnumerable<string> includedProperties, CachedQueryResult result)
            {
                result2 = result;
                view = new QueryResultAdapter.ky<T>(result2);
                this.includedProperties = new HashSet<string>(includedProperties);
            }

            public bool IncludesProperties(IEnumerable<string> memberNames)
            {
                // Covers a request when every requested property is included; an empty request is
                // covered by any entry.
                return includedProperties.IsSupersetOf(memberNames);
            }
        }

        #endregion

        #region Queries

        private class QueryCacheManager
        {
            public readonly ClientTable<T> table3;
            public readonly FilterGroup unfilteredGroup;
            /// <summary>
            /// New filter groups are added at the front, so the unfiltered group added at
            /// construction stays last.
            /// </summary>
            private LinkedList<FilterGroup> groups = new LinkedList<FilterGroup>();

            public QueryCacheManager(ClientTable<T> table)
            {
                table3 = table;
                // The unfiltered group is never given dependency subscriptions and is never
                // removed.
                unfilteredGroup = CreateGroup(Enumerable.Empty<IItemFilter<T>>());
                groups.AddLast(unfilteredGroup);

                table3._addedEntities.CollectionChanged += OnAddedEntitiesChanged;
                table3._deletedEntities.Changed += OnSourceChanged;
            }

            public IClientQueryResult<T> ExecuteRequest(ClientTableRequest<T> request)
            {
                ClientQuery<T> query = request.Query;

                // A request without a query is treated as ClientQuery<T>.Empty.
                if (query == null)
                    query = ClientQuery<T>.Empty;

                IClientQueryResult<T> result = null;
                // Setting IgnoreCache always starts a new load, but its result is still stored in
                // the cache.
                if (!request.IgnoreCache)
                    result = TryGetCachedResult(query);

                if (result == null)
                    result = CreateResult(query);

                return result;
            }

            private IClientQueryResult<T> TryGetCachedResult(ClientQuery<T> query)
            {
                PageDescriptor<T> page = query.Page;

                // A request with no filters and no page looks only at the unfiltered group.
                // Unpaged requests accept groups found by AllFiltersCovered, and paged requests
                // need the same filter expressions.
                IEnumerable<FilterGroup> candidates = !query.Filters.Any() && page == null
                    ? Sequence.Once(unfilteredGroup)
                    : groups.Where(f => page == null
                        ? FilterExpressions.AllFiltersCovered<T>(f.filters, query.Filters)
                        : FilterExpressions.HaveSameExpressions<T>(f.filters, query.Filters));

                // Two slots per group: the page entry, only if it already exists, and the group's
                // unpaged result cache. Empty slots are dropped.
                List<ResultCache> caches = candidates.SelectMany(f =>
                    {
                        ResultCache[] result = new ResultCache[2];
                        if (page != null && page.PageSize > 0)
                        {
                            PageGroup pageSet = f.GetOrCreatePageSet(page.PageSize, page.Order, false);
                            if (pageSet != null)
                                result[0] = pageSet.GetEntry(page.PageIndex, false);
                        }
                        result[1] = f.resultCache;
                        return result;
                    }).Where(p => p != null).ToList();

                // Active results are tried before pending ones. The first entry that includes all
                // requested properties wins.
                CacheEntry foundEntry = caches.Select(p => p.activeEntry).Where(p => p != null)
                    .Union(caches.SelectMany(p => p.entries))
                    .FirstOrDefault(p => p.IncludesProperties(query.IncludedProperties));

                if (foundEntry == null)
                    return null;

                return ReuseOrWrap(foundEntry, query);
            }

            private IClientQueryResult<T> CreateResult(ClientQuery<T> query)
            {
                // Uses the group for these filters, creating and subscribing it when none exists.
                FilterGroup group = GetOrCreateGroup(query.Filters, true);

                ResultCache cache;
                PageDescriptor<T> page = query.Page;
                QueryLoader loader;
                if (page == null)
                {
                    loader = new QueryLoader(query, this, group);
                    cache = group.resultCache;
                }
                else
                {
                    PageGroup pageSet = group.GetOrCreatePageSet(page.PageSize, page.Order, true);
                    PageEntry entry = pageSet.GetEntry(page.PageIndex, true);
                    loader = new PagedQueryLoader(query, this, group, pageSet, entry);
                    cache = entry;
                }
                // The loader starts before its result is stored. A paged request stores it in its
                // page entry, an unpaged one in the group's result cache.
                loader.Start();

                return cache.AddResult(new CachedQueryResult(query, loader.Result));
            }

            private IClientQueryResult<T> ReuseOrWrap(CacheEntry entry, ClientQuery<T> requestedQuery)
            {
                ClientQuery<T> cachedQuery = entry.result2.Query;

                // An exact match on filters and page shares the cached view. Anything else is
                // filtered and paged live on top of the cached result.
                if (cachedQuery.FiltersEqualTo(requestedQuery.Filters) && object.Equals(cachedQuery.Page, requestedQuery.Page))
                    return entry.view.a();
                return new RetryQueryResult(requestedQuery, entry.result2, this);
            }

            internal void NotifyModified(T entity, string[] memberNames)
            {
                foreach (FilterGroup group in groups)
                {
                    // Only groups whose direct filter properties include a changed member react
                    // here. Multi-step property paths are tracked through the dependency
                    // subscriptions instead.
                    if (memberNames.Length == 0 || group.PropertyNames.Overlaps(memberNames))
                        group.OnEntityModified(entity);
                }
            }

            private void OnSourceChanged(object sender, SourceChangeEventArgs<T> e)
            {
                // An entity entering the deleted set leaves every group's results.
                if (e.ChangeType == SourceChangeType.Add)
                {
                    foreach (FilterGroup group in groups)
                        group.OnEntityRemoved(e.Item);
                }
                else if (e.ChangeType == SourceChangeType.Remove)
                {
                    // An entity leaving the deleted set as Detached changes server-side counts, so
                    // page caches with local corrections are dropped instead of updated.
                    if (table3.GetEntityState2(e.Item) == EntityState.Detached)
                    {
                        InvalidatePageCaches();
                        return;
                    }
                    foreach (FilterGroup group in groups)
                        group.OnEntityAdded(e.Item);
                }
            }

            private void OnAddedEntitiesChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    IEnumerable<T> items = e.NewItems.Cast<T>();
                    foreach (FilterGroup group in groups)
                        group.OnEntitiesAdded(items);
                }
                else
                {
                    // Remove actions carry OldItems. Any other action here reads the snapshot
                    // taken just before the clear.
                    IEnumerable<T> items = e.Action == NotifyCollectionChangedAction.Remove
                        ? e.OldItems.Cast<T>()
                        : table3._addedEntities.BeforeClearing;

                    // An added entity that now reports Unchanged has been persisted, so page
                    // caches with local corrections are dropped.
                    if (items.Any(x => table3.GetEntityState2(x) == EntityState.Unchanged))
                    {
                        InvalidatePageCaches();
                        return;
                    }
                    foreach (FilterGroup group in groups)
                        group.OnEntitiesRemoved(items);
                }
            }

            internal void InvalidatePageCaches()
            {
                RemoveGroups(null, f =>
                {
                    // Groups with local adds or removes lose their paging state; the condition
                    // then lets only groups left without results be removed.
                    if (f.filterState != null && (f.filterState.addedEntities.Any() || f.filterState.removedEntities.Any()))
                        f.filterState = null;
                    return f.CanBeRemoved;
                });
            }

            /// <summary>
            /// Invalidates matching groups' entries and removes those left empty. The next node is
            /// read first, so removing the current one does not end the walk.
            /// </summary>
            internal void RemoveGroups(HashSet<T> items = null, Func<FilterGroup, bool> condition = null)
            {
                LinkedListNode<FilterGroup> node = groups.First;
                while (node != null)
                {
                    LinkedListNode<FilterGroup> next = node.Next;
                    if (condition == null || condition(node.Value))
                    {
                        node.Value.InvalidateEntries(items, false);
                        if (node.Value.CanBeRemoved && node.Value != unfilteredGroup)
                        {
                            groups.Remove(node);
                            node.Value.UnsubscribeDependencies();
                        }
                    }
                    node = next;
                }
            }

            private FilterGroup CreateGroup(IEnumerable<IItemFilter<T>> filters)
            {
                return new FilterGroup(this, filters);
            }

            internal FilterGroup GetOrCreateGroup(IEnumerable<IItemFilter<T>> filters, bool create = true)
            {
                // Requests with no filters always share the unfiltered group.
                if (!filters.Any())
                    return unfilteredGroup;

                // Groups are matched by filter expressions, so different filter instances with the
                // same expressions share a group.
                FilterGroup group = groups.FirstOrDefault(f => FilterExpressions.HaveSameExpressions<T>(filters, f.filters));
                if (group == null && create)
                {
                    group = CreateGroup(filters);
                    groups.AddFirst(group);
                    group.SubscribeDependencies();
                }
                return group;
            }
        }

        /// <summary>
        /// Serves a request from a broader cached result through a live filtered and paged view. If
        /// the cached result ends canceled without this wrapper cancelling, the request is sent to
        /// the manager again.
        /// </summary>
        private class RetryQueryResult : QueryResultAdapter.kx<T>
        {
            private QueryCacheManager manager;
            private bool cancelling;

            public RetryQueryResult(ClientQuery<T> query, IClientQueryResult<T> inner, QueryCacheManager manager)
                : base(new LiveQueryResult(query, inner))
            {
                this.manager = manager;
            }

            protected override void OnInnerFinished()
            {
                if (Inner.State == QueryResultState.Canceled && !cancelling)
                {
                    // The reissued result replaces Inner, so callers keep the same result object.
                    Inner = manager.ExecuteRequest((ClientTableRequest<T>)Query);
                    return;
                }
                base.OnInnerFinished();
            }

            public override void Cancel()
            {
                // The flag marks the cancel as this wrapper's own, so the resulting Canceled
                // finish is not retried; finally clears it even on an exception.
                cancelling = true;
                try
                {
                    base.Cancel();
                }
                finally
                {
                    cancelling = false;
                }
            }

            /// <summary>
            /// A live view over the inner result's items. It adds the requested filters when they
            /// differ from the cached ones and a page window when one is requested.
            /// </summary>
            private class LiveQueryResult : QueryResultAdapter.kx<T>
            {
                private int totalCount;
                private ReadOnlyObservableCollection<T> items;
                private ClientQuery<T> query;

                public override int TotalItemCount
                {
                    get { return totalCount; }
                }

                public override ReadOnlyCollection<T> Items
                {
                    get { return items; }
                }

                public override event NotifyCollectionChangedEventHandler ItemsChanged
                {
                    add { ((INotifyCollectionChanged)items).CollectionChanged += value; }
                    remove { ((INotifyCollectionChanged)items).CollectionChanged -= value; }
                }

                public override ClientQuery<T> Query
                {
                    get { return query; }
                }

                public LiveQueryResult(ClientQuery<T> query, IClientQueryResult<T> inner)
                    : base(inner)
                {
                    this.query = query;
                    INotifyCollectionChanged source = QueryResultAdapter.d<T>(inner);
                    if (!query.FiltersEqualTo(inner.Query.Filters))
                        source = CollectionExtensions.LiveWhere<T>(source, query.PassesFilter);
                    if (query.Page != null)
                        source = CollectionExtensions.LivePage<T>(source, query.Page.PageSize, query.Page.PageIndex);
                    items = (ReadOnlyObservableCollection<T>)source;

                    // An inner result that already finished sends no later notification, so the
                    // count is computed here.
                    if (State != QueryResultState.Pending)
                        OnInnerFinished();
                }

                protected override void OnInnerFinished()
                {
                    // Returns while items is still unassigned. The constructor calls this method
                    // itself once items is set and the inner result is no longer pending.
                    if (items == null)
                        return;

                    if (State == QueryResultState.Success)
                        totalCount = Query.Apply((IEnumerable<T>)Inner.Items, false).Count();

                    base.OnInnerFinished();
                }

                public override void Cancel()
                {
                    // Cancel acts only while the result is pending; otherwise it does nothing.
                    if (State != QueryResultState.Pending)
                        return;

                    Inner = QueryResultAdapter.c<T>(Query);
                }
            }
        }

        #endregion
    }
}
