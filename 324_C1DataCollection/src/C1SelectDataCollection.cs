/*
 * Presents a wrapped collection of S items as a list of T items computed on demand. Count and the
 * indexer read straight from Source through the Select function, so no projected items are stored.
 * Source change notifications are re-raised as the same action carrying lazily projected items,
 * and the incoming deferral completes only after listeners have finished. When SelectBack is
 * given, lookups and edits turn T items back into S and forward them to the base collection;
 * without it, the Can* checks return false.
 */
using System;
using C1.Core;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Represents a transformation of the wrapped collection.
    /// </summary>
    /// <typeparam name="S">The type of the items in the wrapped collection</typeparam>
    /// <typeparam name="T">The type of the items in this collection</typeparam>
    public class C1SelectDataCollection<S, T> : C1WrapDataCollection<S, T>, ISupportRangeEditing<T>
        where S : class
        where T : class
    {
        /// <summary>
        /// Creates a new instance of the <see cref="C1SelectDataCollection{S, T}"/> class.
        /// </summary>
        /// <param name="source">The source enumerable collection.</param>
        /// <param name="select">The transformation function.</param>
        public C1SelectDataCollection(IEnumerable source, Func<int, S, T> select) : this(source, (c, index) => select(index, c[index]), null)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1SelectDataCollection{S, T}"/> class.
        /// </summary>
        /// <param name="source">The source enumerable collection.</param>
        /// <param name="select">The transformation function.</param>
        /// <param name="selectBack">The function that converts an item back to the original shape.</param>
        public C1SelectDataCollection(IEnumerable source, Func<IReadOnlyList<S>, int, T> select, Func<T, S> selectBack = null) : base(source)
        {
            // SelectBack may be null; then every Can* check is false and IndexOf uses the base
            // lookup.
            Select = select;
            SelectBack = selectBack;
        }

        /// <inheritdoc/>
        protected C1SelectDataCollection(IEnumerable source) : base(source)
        {
            // Every index projects to null until a derived class assigns Select.
            Select = (index, item) => default;
        }


        /// <inheritdoc/>
        protected Func<IReadOnlyList<S>, int, T> Select { get; set; }

        /// <inheritdoc/>
        protected Func<T, S> SelectBack { get; set; }


        /// <inheritdoc/>
        protected override IReadOnlyList<T> CreateInternalList(IReadOnlyList<S> source)
        {
            // No projected copy is built; Count and the indexer project from Source on each
            // access, so the internal list stays empty.
            return new T[0];
        }


        /// <inheritdoc/>
        public override int Count
        {
            get
            {
                // There is one projected item per source item, so the count is the source's.
                return Source.Count;
            }
        }

        /// <inheritdoc/>
        public override T this[int index]
        {
            // Select runs on every read, so two reads of the same index call it twice and may
            // return different instances; a null Select yields null.
            get { return Select?.Invoke(Source, index); }
        }

        /// <inheritdoc/>
        protected async override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // The incoming deferral is taken first so the sender waits until listeners
                        // have handled the re-raised event.
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // New items are projected lazily from Source at their new positions:
                            // with NewStartingIndex 4 and two new items, the list yields
                            // Select(Source, 4) and Select(Source, 5).
                            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, new C1DelegateList<T>(e.NewItems.Count, index => Select(Source, e.NewStartingIndex + index)), e.NewStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, deferrals.EventArgs);
                            await deferrals.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // Removed items are no longer in Source, so they are projected from
                            // the OldItems snapshot by their 0-based position within it.
                            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, new C1DelegateList<T>(e.OldItems.Count, index => Select(new C1DelegateList<S>(e.OldItems), index) ?? default), e.OldStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, deferrals.EventArgs);
                            await deferrals.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // Replacement items are read from Source at their positions, while the
                            // replaced items are projected from the OldItems snapshot, as for
                            // Remove.
                            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, new C1DelegateList<T>(e.NewItems.Count, index => Select(Source, e.NewStartingIndex + index)), new C1DelegateList<T>(e.OldItems.Count, index => Select(new C1DelegateList<S>(e.OldItems), index)), e.NewStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, deferrals.EventArgs);
                            await deferrals.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // Moved items are read from Source at their new index, because the
                            // move has already happened there.
                            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, new C1DelegateList<T>(e.NewItems.Count, index => Select(Source, e.NewStartingIndex + index)), e.NewStartingIndex, e.OldStartingIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, deferrals.EventArgs);
                            await deferrals.WaitDeferralsAsync();
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // A reset carries no items; listeners must read Count and the indexer
                            // again.
                            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, deferral.CancellationToken);
                            OnCollectionChanged(sender, deferrals.EventArgs);
                            await deferrals.WaitDeferralsAsync();

                        }
                        catch (Exception ex)
                        {
                            deferral.Complete(ex);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
            }
        }

        /// <inheritdoc/>
        public override int IndexOf(T item)
        {
            // With SelectBack, the item is turned into S and looked up through the most specific
            // index interface Source offers; otherwise the base lookup is used.
            if (SelectBack != null)
            {
                var sitem = SelectBack(item);
                if (Source is ISupportIndexing<S> supportIndexing)
                {
                    return supportIndexing.IndexOf(sitem);
                }
                else if (Source is IDataCollection<object> dataCollection)
                {
                    return dataCollection.IndexOf(sitem);
                }
                else
                {
                    return Source.IndexOf(sitem);
                }
            }

            return base.IndexOf(item);
        }


        /// <inheritdoc/>
        public bool CanInsert(int index, T item)
        {
            // Edits are allowed only when items can be mapped back; the base check then sees the S
            // item.
            return SelectBack != null && base.CanInsert(index, SelectBack(item));
        }

        /// <inheritdoc/>
        public bool CanReplace(int index, T item)
        {
            return SelectBack != null && base.CanReplace(index, SelectBack(item));
        }

        /// <inheritdoc/>
        public bool CanInsertRange(int startingIndex, IEnumerable<T> items)
        {
            // The mapping is lazy, so SelectBack runs only as the base enumerates the sequence.
            return SelectBack != null && base.CanInsertRange(startingIndex, items.Select(item => SelectBack(item)));
        }

        /// <inheritdoc/>
        public bool CanReplaceRange(int startingIndex, IEnumerable<T> items)
        {
            return SelectBack != null && base.CanReplaceRange(startingIndex, items.Select(item => SelectBack(item)));
        }


        /// <inheritdoc/>
        public Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default)
        {
            // SelectBack must be set, which CanInsert reports; the base inserts the converted S
            // item.
            return base.InsertAsync(index, SelectBack(item), cancellationToken);
        }

        /// <inheritdoc/>
        public Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default)
        {
            return base.ReplaceAsync(index, SelectBack(item), cancellationToken);
        }

        /// <inheritdoc/>
        public Task<int> InsertRangeAsync(int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default)
        {
            // Items are converted only as the base enumerates the sequence.
            return base.InsertRangeAsync(startingIndex, items.Select(item => SelectBack(item)), cancellationToken);
        }

        /// <inheritdoc/>
        public Task ReplaceRangeAsync(int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default)
        {
            return base.ReplaceRangeAsync(startingIndex, items.Select(item => SelectBack(item)), cancellationToken);
        }
    }
}
