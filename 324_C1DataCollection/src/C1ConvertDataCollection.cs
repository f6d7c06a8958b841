using System.Collections.Generic;
using System.Collections.Specialized;

namespace C1.DataCollection
{
    /// <summary>
    /// Generic <see cref="System.Collections.IList"/> based collection that provides converted values,
    /// supports combine of index-based conversion and lazy-loading.
    /// </summary>
    public class C1ConvertDataCollection<S, T> : C1WrapDataCollection<T>
        where S : class
        where T : class
    {
        /// <summary>
        /// The pipeline is source, then this select layer doing the index-based conversion, then
        /// the cache on top, which is what base.Source exposes.
        /// </summary>
        private SelectDataCollection _select;
        private C1CacheDataCollection<T> _cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ConvertDataCollection{S, T}"/> class.
        /// </summary>
        protected C1ConvertDataCollection(System.Collections.IEnumerable source)
            : this(source, (IReadOnlyList<S> c, int index) => default(T), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ConvertDataCollection{S, T}"/> class.
        /// </summary>
        public C1ConvertDataCollection(System.Collections.IEnumerable source, System.Func<IReadOnlyList<S>, int, T> convert, System.Func<T, S> convertBack = null)
        {
            // The select layer must exist before Convert and ConvertBack are assigned, because
            // both properties forward to it.
            _select = new SelectDataCollection(source);
            // The cache wraps the select layer, so converted items are produced on demand and then
            // kept until cleared or unloaded.
            _cache = new C1CacheDataCollection<T>(_select);
            // Binding consumers see the cache rather than the select layer, so reads go through
            // caching first.
            base.Source = _cache;
            Convert = convert;
            ConvertBack = convertBack;
            // The cache's changing notification is re-raised from this collection so subscribers
            // hear of a change before Convert runs for it.
            _cache.CollectionChanging += OnCollectionChanging;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, while _select and _cache are still set.
            base.Dispose(disposing);
            if (disposing)
            {
                // Only the select layer is disposed here; the cache field is only dropped.
                _select?.Dispose();
                _select = null;
                _cache = null;
            }
        }

        /// <summary>
        /// Gets the data collection that requires to bind to.
        /// </summary>
        protected IReadOnlyList<S> Source
        {
            // This reads the select layer, so it must not be used after Dispose has set _select to
            // null.
            get { return _select.Source; }
        }

        /// <summary>
        /// Gets or set a callback function to provide value that converted from source and index.
        /// </summary>
        protected System.Func<IReadOnlyList<S>, int, T> Convert
        {
            // Assigning null is passed straight through to the select layer; the protected
            // constructor instead supplies a callback that always returns default(T).
            get { return _select.Select; }
            set { _select.Select = value; }
        }

        /// <summary>
        /// Gets or set a callback function to convert the converted value back to the source.
        /// </summary>
        protected System.Func<T, S> ConvertBack
        {
            get { return _select.SelectBack; }
            set { _select.SelectBack = value; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether the item from source 'Reset' notification should be raised as 'Replace' notification instead.
        /// </summary>
        /// <remarks>Default value is 'false'.</remarks>
        public bool NotifySourceResetAsReplace
        {
            // This forwards to the cache, so it must not be used after Dispose.
            get { return _cache.NotifySourceResetAsReplace; }
            set { _cache.NotifySourceResetAsReplace = value; }
        }

        /// <summary>
        /// Gets an ordered, readonly collection of cached items that have been loaded alone with their index in the source collection.
        /// </summary>
        /// <param name="fromIndex">The start index of cached items to get, inclusive. If null , the cache item collection starts from its first one.</param>
        /// <param name="toIndex">The end index of cached items to get, exclusive. if null, the cache item collection ends in its last one.</param>
        /// <returns>An ordered, readonly collection of cached items that have been loaded alone with their index in the source collection.</returns>
        public System.Collections.Generic.IEnumerable<ILoadedItem<T>> GetCachedItems(int? fromIndex = null, int? toIndex = null)
        {
            // A null bound means that end of the range is open, so passing both as null returns
            // every cached item.
            return _cache.GetCachedItems(fromIndex, toIndex);
        }

        /// <summary>
        /// Removes items from the cache.
        /// </summary>
        /// <param name="fromIndex">The start index of cached items to remove, inclusive. If null, the removal starts from the first item in cache ignoring index.</param>
        /// <param name="toIndex">The end index of cached items to remove, exclusive. if null, the removal ends at the last item in cache ignoring index.</param>
        public void ClearCache(int? fromIndex = null, int? toIndex = null)
        {
            // Only cached converted values are removed; the source collection is left unchanged.
            _cache.ClearCache(fromIndex, toIndex);
        }

        /// <summary>
        /// Occurs when the collection changing before <see cref="Convert"/> callback is involved.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanging;

        /// <summary>
        /// Occurs when an item is loaded.
        /// </summary>
        public event System.EventHandler<CacheDataCollectionItemEventArgs<T>> ItemLoaded
        {
            // Handlers are attached to the cache directly, so the sender they receive is the
            // cache, not this collection.
            add { _cache.ItemLoaded += value; }
            remove { _cache.ItemLoaded -= value; }
        }

        /// <summary>
        /// Occurs when an item is unloaded.
        /// </summary>
        public event System.EventHandler<CacheDataCollectionItemEventArgs<T>> ItemUnloaded
        {
            add { _cache.ItemUnloaded += value; }
            remove { _cache.ItemUnloaded -= value; }
        }

        /// <summary>
        /// Implements CollectionChanging event.
        /// </summary>
        protected virtual void OnCollectionChanging(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The original sender is passed on unchanged, so handlers receive the cache rather
            // than this collection.
            CollectionChanging?.Invoke(sender, e);
        }

        #region Inner

        class SelectDataCollection : C1SelectDataCollection<S, T>
        {
            internal SelectDataCollection(System.Collections.IEnumerable source)
                : base(source)
            {
            }

            /// <summary>
            /// These 'new' members widen access to the base members to internal so the outer class
            /// can reach them; they add no behaviour of their own.
            /// </summary>
            new internal System.Func<IReadOnlyList<S>, int, T> Select { get { return base.Select; } set { base.Select = value; } }
            new internal System.Func<T, S> SelectBack { get { return base.SelectBack; } set { base.SelectBack = value; } }
            new internal IReadOnlyList<S> Source { get { return base.Source; } }
        }

        #endregion
    }
}
