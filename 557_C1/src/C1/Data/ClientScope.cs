using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Data.ClientDb;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews.Relation;

namespace C1.Data
{
    /// <summary>
    /// Configures duration/lifetime of <see cref="ClientView{T}"/> and corresponding <see cref="ClientTable"/> alive in <see cref="ClientCache"/>.
    /// </summary>
    public class ClientScope :IDisposable, IItemFactoryProvider
    {
        public ClientCacheBase ClientCache { get; private set; }

        bool disposed;


        readonly EntityTracker entityTracker = new EntityTracker();

        internal EntityTracker EntityTracker
        {
            get
            {
                return entityTracker;
            }
        }

        /// <summary>
        /// Resolved once per instance so CreateViewLateBound can close the generic method over a
        /// runtime entity type.
        /// </summary>
        MethodInfo GetItemsLateBoundMethod = typeof(ClientScope).GetMethod("GetItemsLateBound", BindingFlags.NonPublic|BindingFlags.Instance);

        /// <summary>
        /// One view per query, so repeated requests for an equal query share the same view and
        /// table.
        /// </summary>
        readonly Dictionary<BaseQuery, object> clientViewCache = new Dictionary<BaseQuery, object>();

        /// <summary>
        /// Starts as an empty delegate so RaiseRefreshNeeded can invoke it without a null check.
        /// </summary>
        private Action RefreshNeeded = (Action)(() =>
        {
            return;
        });

        /// <exception cref="ObjectDisposedException"></exception>
        public ClientScope(ClientCacheBase clientCache)
        {
            // The scope registers with the cache at construction and unregisters on Dispose.
            Argument.NotNull(clientCache, "clientCache");
            ClientCache = clientCache;
            clientCache.AddScope(this);
        }

        public void Dispose()
        {
            // Set before unregistering so calls made from now on fail with
            // ObjectDisposedException; Dispose can run more than once.
            disposed = true;
            ClientCache.RemoveScope(this);
        }

        internal void ThrowIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }


        /// <summary>
        /// Add the supplied entity to scope.
        /// </summary>
        /// <param name="entity"></param>
        /// <remarks>
        /// In contrast to <see cref="AddRef(System.Type)"/> only the instance of the supplied entity will be kept alive (not others of the same type).
        /// </remarks>
        /// <exception cref="ObjectDisposedException">When this <see cref="ClientScope"/> has already been disposed</exception>
        public void AddRef(object entity)
        {
            ThrowIfDisposed();
            entityTracker.AddRef(entity);
        }

        /// <summary>
        /// Remove the supplied entity from scope.
        /// </summary>
        /// <param name="entity"></param>
        public bool Release(object entity)
        {
            return entityTracker.Release(entity);
        }
       

        /// <summary>
        /// Add all entities of the supplied type to scope.
        /// </summary>
        /// <param name="entityType"></param>
        /// <remarks>
        /// In contrast to <see cref="AddRef(object)"/> not only the instance of the supplied entity will be kept alive but all others instance of the supplied type.
        /// </remarks>
        public void AddRef(Type entityType)
        {
            ThrowIfDisposed();
            entityTracker.AddRefByType(entityType);
        }


        /// <summary>
        /// Remove all entities of the supplied type from scope.
        /// </summary>
        /// <param name="entityType"></param>
        public bool Release(Type entityType)
        {
            return entityTracker.ReleaseByType(entityType);
        }

        /// <summary>
        /// The default of five is passed to QueryResultCache as its item limit.
        /// </summary>
        virtual internal QueryResultCache CreateSession(int maxItemsCount = 5)
        {
            return new QueryResultCache(this, maxItemsCount);
        }

        internal ClientView<T> GetOrCreateView<T>(BaseQuery<T> baseQuery)
        {
            ThrowIfDisposed();
            object clientView;
            if (!clientViewCache.TryGetValue(baseQuery, out clientView))
            {
                // The table is shared through the cache database; the view is cached per scope.
                ClientTable<T> table = ClientCache.Database.GetTable<T>(baseQuery);
                BaseDataSetView<T> view = new BaseDataSetView<T>(table.Entities, false);
                // The updater is attached after the view exists because CreateSourceUpdater takes
                // the view itself.
                view._updater = table.CreateSourceUpdater(view);
                clientView = new ReadOnlyClientView<T>(this, table, view).TypedWrapper;
                clientViewCache[baseQuery] = clientView;
            }
            return (ClientView<T>)clientView;
        }

        /// <summary>
        /// Create an <see cref="ClientView{T}"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>A <see cref="ClientView{T}"/>.</returns>
        internal ClientView<T> GetItemsLateBound<T>(BaseQuery<T> baseQuery)
        {
            return GetOrCreateView<T>(baseQuery);
        }

        internal IClientView CreateViewLateBound(BaseQuery baseQuery)
        {
            // Reflection is used because the entity type is known only at runtime; exceptions from
            // the target arrive wrapped in TargetInvocationException.
            return (IClientView)GetItemsLateBoundMethod.MakeGenericMethod(baseQuery.EntityType).Invoke(this, new object[] { baseQuery });
        }

        C1.LiveLinq.ItemFactory<T> C1.LiveLinq.IItemFactoryProvider.Provide<T>()
        {
            return CreateItemFactory<T>();
        }

        /// <summary>
        /// Returns null here; derived scopes override it to supply their own item factory.
        /// </summary>
        internal virtual C1.LiveLinq.ItemFactory<T> CreateItemFactory<T>()
        {
            return null;
        }

        internal void RaiseRefreshNeeded()
        {
            this.RefreshNeeded();
        }

        /// <summary>
        /// Lock-free add and remove: the delegate is recombined and swapped with CompareExchange,
        /// retrying if another thread changed it in between.
        /// </summary>
        internal event Action RefreshRequested
        {
            add
            {
                Action prevHander;
                Action curHandler = this.RefreshNeeded;
                do
                {
                    prevHander = curHandler;
                    Action newHander = (Action)Delegate.Combine(prevHander, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref this.RefreshNeeded, newHander, prevHander);
                } while(curHandler != prevHander);
            }
            remove
            {
                Action prevHander;
                Action curHandler = this.RefreshNeeded;
                do
                {
                    prevHander = curHandler;
                    Action newHander = (Action)Delegate.Remove(prevHander, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref this.RefreshNeeded, newHander, prevHander);
                } while(curHandler != prevHander);
            }
        }
    }
}
