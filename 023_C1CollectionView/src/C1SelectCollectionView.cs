/*
 * Presents a source list through a projection: each item is computed by calling Select with its
 * index and the source item each time the indexer is read, and Count is the source's count. Source
 * change notifications are forwarded action for action, their item lists projected through Select
 * using each item's source position, and the source's deferral is completed only after the
 * deferrals of this view's listeners are awaited. Load requests and the loaded-items query go to
 * the source when it supports async loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.CollectionView
{
    public class C1SelectCollectionView<S, T> : C1WrapCollectionView<S, T> where S : class where T : class
    {
        #region ** object model

        /// <summary>
        /// select is called again on every indexer read and for each forwarded notification item;
        /// this view keeps none of its results.
        /// </summary>
        public C1SelectCollectionView(IEnumerable source, Func<int, S, T> select) : base(source)
        {
            Select = select;
        }

        private Func<int, S, T> Select { get; set; }

        #endregion

        #region ** overrides

        protected override IReadOnlyList<T> CreateInternalList(IReadOnlyList<S> source) { return null; }

        public override int Count => Source.Count;

        /// <summary>
        /// With no Select every index yields null, and a Select that returns null also yields null.
        /// </summary>
        public override T this[int index] => Select?.Invoke(index, Source[index]) ?? default(T);

        /// <summary>
        /// Each action is forwarded at the source change's positions, with item lists whose entries
        /// come from Select applied to the changed source item and its source position; e.g. an Add
        /// of 2 items at 5 uses Select(5, NewItems[0]) and Select(6, NewItems[1]).
        /// </summary>
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AsyncEventArgsDeferral deferral;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        var args = NotifyCollectionChangedAsyncEventArgs.Create(
                            NotifyCollectionChangedAction.Add,
                            new C1DelegateList<T>(e.NewItems.Count, index => Select(e.NewStartingIndex + index, e.NewItems[index] as S)),
                            e.NewStartingIndex);

                        OnCollectionChanged(args.EventArgs);
                        await args.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                // Moved items are projected with their new positions, NewStartingIndex + index,
                // and the event carries both the new and the old starting index.
                case NotifyCollectionChangedAction.Move:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        var args = NotifyCollectionChangedAsyncEventArgs.Create(
                            NotifyCollectionChangedAction.Move,
                            new C1DelegateList<T>(e.NewItems.Count, index => Select(e.NewStartingIndex + index, e.NewItems[index] as S)), 
                            e.NewStartingIndex, 
                            e.OldStartingIndex);

                        OnCollectionChanged(args.EventArgs);
                        await args.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                // Removed items are projected from e.OldItems with their former positions, because
                // they are no longer in the source.
                case NotifyCollectionChangedAction.Remove:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        var args = NotifyCollectionChangedAsyncEventArgs.Create(
                            NotifyCollectionChangedAction.Remove,
                            new C1DelegateList<T>(e.OldItems.Count, index => Select(e.OldStartingIndex + index, e.OldItems[index] as S)),
                            e.OldStartingIndex);

                        OnCollectionChanged(args.EventArgs);
                        await args.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                // Old and new item lists are projected separately, each with its own starting
                // index, while the event is placed at NewStartingIndex.
                case NotifyCollectionChangedAction.Replace:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        var args = NotifyCollectionChangedAsyncEventArgs.Create(
                            NotifyCollectionChangedAction.Replace,
                            new C1DelegateList<T>(e.NewItems.Count, index => Select(e.NewStartingIndex + index, e.NewItems[index] as S)),
                            new C1DelegateList<T>(e.OldItems.Count, index => Select(e.OldStartingIndex + index, e.OldItems[index] as S)),
                            e.NewStartingIndex);

                        OnCollectionChanged(args.EventArgs);
                        await args.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        var args = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);

                        OnCollectionChanged(args.EventArgs);
                        await args.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
            }
        }

        /// <summary>
        /// Passes the same indexes and token to a source that supports async loading; with any
        /// other source it completes without doing anything.
        /// </summary>
        public async override Task LoadAsync(int? fromIndex = default(int?), int? toIndex = default(int?), CancellationToken cancellationToken = default)
        {
            if (Source is ISupportAsyncLoading<S>)
            {
                await (Source as ISupportAsyncLoading<S>)
                        .LoadAsync(fromIndex, toIndex, cancellationToken);
            }
        }

        /// <summary>
        /// Reads this view's indexer at each loaded entry's index, so Select runs again on whatever
        /// item is at that source position now; a source without async loading yields nothing.
        /// </summary>
        public override IEnumerable<ILoadedItem<T>> GetLoadedItems()
        {
            if (Source is ISupportAsyncLoading<S> async)
            {
                foreach (var item in async.GetLoadedItems())
                {
                    yield return new LoadedItem<T>(item.Index, this[item.Index]);
                }
            }
        }

        #endregion
    }
}
