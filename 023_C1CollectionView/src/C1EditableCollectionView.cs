using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#if !NETCORE
using System.Collections.ObjectModel;
#endif
using System.Threading.Tasks;
using System.Collections.Specialized;

namespace C1.CollectionView
{
    /// <summary>
    /// Provides a view on an <see cref="IEnumerable{T}"/> collection of items with support for 
    /// sorting, filtering, grouping, editing, navigating, and shaping, as well notifications 
    /// about collection and property value changes.
    /// Supports Add/Remove/Replace operations, and requires that source collection implements
    /// <see cref="INotifyCollectionChanged"/> interface.
    /// </summary>
    public class C1EditableCollectionView<T> : C1WrapCollectionView<T>
        where T : class
    {

        /// <summary>
        /// Initializes a new default instance of the <see cref="C1EditableCollectionView{T}"/> class.
        /// </summary>
        public C1EditableCollectionView()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1EditableCollectionView{T}"/> class.
        /// </summary>
        /// <param name="source">Underlying collection that this view wraps.</param>
        public C1EditableCollectionView(IEnumerable source)
            : base(source)
        { }

        //cached change who keeps state of view:
        //1) Add - not yet added to source, only to view
        //2) Remove - not yet removed from source, only from view
        //3) Replace - not yet replaced in source, only in view
        private class Change<T2>
        {
            public ChangeKind Kind
            {
                get;
                set;
            }
            public T2 Item
            {
                get;
                internal set;
            }
            public int Index
            {
                get;
                set;
            } = -1;

            //SourceIndex - can be != Index in case of Removed we can remove item that was added to view before, and this item was inserted into view 
            //for source: need to remove before (greater then) this inserted item, that's why need to save SourceIndex for Removed item.
            public int SourceIndex
            {
                get;
                set;
            } = -1;
        }
        private enum ChangeKind
        {
            Add,
            Remove,
            Replace
        }

        private int SourceOffset
        {
            get;
            set;
        } = 0;

        private List<Change<T>> Changes
        {
            get;
            set;
        } = new List<Change<T>>();

        #region CollectionViewBase
        #region BaseWrapView
        /// <summary>
        /// Gets the number of items on the current view.
        /// </summary>
        public override int Count => base.Count +
            Changes.Count(c => c.Kind == ChangeKind.Add) -
            Changes.Count(c => c.Kind == ChangeKind.Remove);


        /// <summary>
        /// Gets an item at the specified index.
        /// </summary>
        /// <param name="index">The index of element to get.</param>
        /// <returns>Element at the specified position.</returns>
        public override T this[int index]
        {
            get
            {
                foreach (var change in Changes)
                {
                    switch (change.Kind)
                    {
                        case ChangeKind.Add:
                            if (change.Index == index)
                                return change.Item;
                            else break;
                        case ChangeKind.Replace:
                            if (change.Index == index)
                                return change.Item;
                            else break;
                    }
                }
                return base[GetSourceIndex(index)];
            }
        }
        #endregion

        #region Collection operations
        #region CanInsert/InsertAsync
        /// <summary>
        /// Determines whether an item can be inserted at the specified index.
        /// </summary>
        /// <param name="index">The index where to insert an element.</param>
        /// <returns>Returns <b>true</b> if an element can be inserted, otherwise returns <b>false</b>.</returns>
        public override bool CanInsert(int index)
        {
            return true;
        }

        /// <summary>
        /// Asyncronously inserts the specified item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param>
        /// <param name="item">The object to be inserted.</param>
        /// <returns>Index in this view collection where the <paramref name="item"/> was actually inserted.</returns>
        public override async Task<int> InsertAsync(int index, object item)
        {
            foreach (var change in Changes.Where(c => c.Kind == ChangeKind.Add || c.Kind == ChangeKind.Replace))
            {
                if (change.Index >= index)
                {
                    change.Index++;
                }
            }
            if (index <= SourceOffset) SourceOffset++;

            Changes.Add(new Change<T>()
            {
                Kind = ChangeKind.Add,
                Index = index,
                Item = (T)item
            });

            var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, item, index);
            OnCollectionChanged(eventArgs.EventArgs);
            await eventArgs.WaitDeferralsAsync();

            return index;
        }
        #endregion CanInsert/InsertAsync

        #region CanRemove/RemoveAsync
        /// <summary>
        /// Determines whether an item can be removed at the specified index.
        /// </summary>
        /// <param name="index">The index whose element is to be removed.</param>
        /// <returns>Returns <b>true</b> if an element can be removed, otherwise returns <b>false</b>.</returns>
        public override bool CanRemove(int index)
        {
            return true;
        }

        /// <summary>
        /// Asyncronously removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index whose element is to be removed.</param>
        public override async Task RemoveAsync(int index)
        {
            T item = null;
            var changeFound = false;
            foreach (var change in Changes.Where(c => c.Kind == ChangeKind.Add || c.Kind == ChangeKind.Replace).ToList())
            {
                if (change.Index == index)
                {
                    item = change.Item;
                    Changes.Remove(change);
                    changeFound = change.Kind == ChangeKind.Add;
                    continue;
                }

                if (change.Index >= index)
                {
                    change.Index--;
                }
            }

            if (!changeFound)
            {
                var sourceIndex = GetSourceIndex(index);
                if (item == null) item = Source[sourceIndex];
                Changes.Add(new Change<T>()
                {
                    Kind = ChangeKind.Remove,
                    SourceIndex = sourceIndex
                });
            }

            if (index < SourceOffset) SourceOffset--;

            var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, item, index);
            OnCollectionChanged(eventArgs.EventArgs);
            await eventArgs.WaitDeferralsAsync();
        }
        #endregion CanRemove/RemoveAsync

        #region CanReplace/ReplaceAsync
        /// <summary>
        /// Determines whether an item can be replaced at the specified index.
        /// </summary>
        /// <param name="index">The index whose element is to be replaced.</param>
        /// <returns>Returns <b>true</b> if an element can be replaced, otherwise returns <b>false</b>.</returns>
        public override bool CanReplace(int index)
        {
            return true;
        }

        /// <summary>
        /// Asyncronously replaces the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to be replaced.</param>
        /// <param name="item">The new value for the item at the specified index.</param>
        public override async Task ReplaceAsync(int index, object item)
        {
            T oldItem = null;
            var changeFound = false;
            foreach (var change in Changes.Where(c => c.Kind == ChangeKind.Add || c.Kind == ChangeKind.Replace))
            {
                if (change.Index == index)
                {
                    oldItem = change.Item;
                    change.Item = item as T;
                    changeFound = true;
                }
            }

            if (!changeFound)
            {
                var sourceIndex = GetSourceIndex(index);
                Changes.Add(new Change<T>()
                {
                    Kind = ChangeKind.Replace,
                    Index = index,
                    SourceIndex = sourceIndex,
                    Item = item as T
                });

                oldItem = Source[sourceIndex];
            }

            var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, item, oldItem, index);
            OnCollectionChanged(eventArgs.EventArgs);
            await eventArgs.WaitDeferralsAsync();
        }
        #endregion CanReplace/Replace

        #region CanMove/MoveAsync
        /// <summary>
        /// Determines whether an item from the current view can be moved to the specified location.
        /// </summary>
        /// <param name="fromIndex">The zero-based index specifying the location of the item to be moved.</param>
        /// <param name="toIndex">The zero-based index specifying the new location of the item.</param>
        /// <returns>True if item can be moved, otherwise false.</returns>
        public override bool CanMove(int fromIndex, int toIndex)
        {
            var sourceFromIndex = GetSourceIndex(fromIndex);
            var sourceToIndex = GetSourceIndex(toIndex);
            return base.CanMove(sourceFromIndex, sourceToIndex);
        }

        /// <summary>
        /// Asyncronously moves an item from the current view to new location.
        /// </summary>
        /// <param name="fromIndex">The zero-based index specifying the location of the item to be moved.</param>
        /// <param name="toIndex">The zero-based index specifying the new location of the item.</param>
        public override Task MoveAsync(int fromIndex, int toIndex)
        {
            var sourceFromIndex = GetSourceIndex(fromIndex);
            var sourceToIndex = GetSourceIndex(toIndex);
            return base.MoveAsync(sourceFromIndex, sourceToIndex);
        }
        #endregion CanMove/MoveAsync
        #endregion Collection_operations

        /// <summary>
        /// Returns the collection of items which are loaded in memory by this view.
        /// </summary>
        public override IEnumerable<ILoadedItem<T>> GetLoadedItems()
        {
            //first return new loaded items
            foreach (var change in Changes.Where(c => c.Kind == ChangeKind.Add || c.Kind == ChangeKind.Replace))
            {
                yield return new LoadedItem<T>(change.Index, change.Item);
            }
            //then return source items that not was removed
            foreach (var sourceItem in base.GetLoadedItems())
            {
                if (!Changes.Any(c => (c.Kind == ChangeKind.Remove || c.Kind == ChangeKind.Replace) && c.SourceIndex == sourceItem.Index))
                    yield return new LoadedItem<T>(GetIndex(sourceItem.Index), sourceItem.Item);
            }
        }

        /// <summary>
        /// 'Index' is index in view (with defferent source offset), this method return index in source
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int GetSourceIndex(int index)
        {
            //GetIndex - transform "view coordinates" to "source coordinates" 
            //GetSourceIndex - and reverse

            var sourceIndex = index;

            //We can remove item (in view) that was added to view before, and this item was inserted into view 
            //for source we need to remove after this inserted item (insertion will increase index of removed item).
            foreach (var addedChange in Changes.Where(c => c.Kind == ChangeKind.Add))
            {
                //we need to get sourceIndex what we can have deal with
                //so we need to get the same sourceIndex as parameter of source.RemoveAsync(sourceIndex)
                if (addedChange.Index < index)
                    sourceIndex--;
            }

            //'Remove' state keeps singular sourceIndex correct (Index - not)
            //so can iterate removed source index
            //example (Remove at [1, 3, 4] view indexes)
            //1) GetSourceIndex(1) == 1
            //2) GetSourceIndex(3) == 4
            //3) GetSourceIndex(4) == 5
            foreach (var removedChange in Changes.Where(c => c.Kind == ChangeKind.Remove).OrderBy(c => c.SourceIndex))
            {
                if (removedChange.SourceIndex <= sourceIndex)
                    sourceIndex++;
            }
            return sourceIndex;
        }

        /// <summary>
        /// 'sourceIndex' is index in source, this method return index in view (with defferent source offset)
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <returns></returns>
        protected int GetIndex(int sourceIndex)
        {
            var index = sourceIndex;

            //GetIndex - transform "view coordinates" to "source coordinates" 
            //GetSourceIndex - and reverse
            //(see GetSourceIndex to understand logic)
            foreach (var removedChange in Changes.Where(c => c.Kind == ChangeKind.Remove).OrderBy(c => c.SourceIndex))
            {
                if (removedChange.SourceIndex < sourceIndex)
                    index--;
            }

            foreach (var addedChange in Changes.Where(c => c.Kind == ChangeKind.Add))
            {
                if (addedChange.Index <= index)
                    index++;
            }

            return index;
        }

        /// <summary>
        /// 'sourceIndex' is index in source, this method return index in view (with defferent source offset)
        /// (special case: need index item as it include added items whose not yet added in source)
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <returns></returns>
        private int GetInsertIndex(int sourceIndex)
        {
            var index = sourceIndex;

            //GetIndex - transform "view coordinates" to "source coordinates" 
            //GetSourceIndex - and reverse
            //(see GetSourceIndex to understand logic)
            foreach (var removedChange in Changes.Where(c => c.Kind == ChangeKind.Remove).OrderBy(c => c.SourceIndex))
            {
                if (removedChange.SourceIndex < sourceIndex)
                    index--;
            }

            foreach (var addedChange in Changes.Where(c => c.Kind == ChangeKind.Add))
            {
                if (addedChange.Index < index || addedChange.Index < SourceOffset)
                    index++;
            }

            return index;
        }

        /// <summary>
        /// Shifts by 'delta' the source index of each Remove/Replace change at or past source index 'from'.
        /// </summary>
        private void ShiftSourceIndexes(int from, int delta)
        {
            foreach (var change in Changes.Where(c => c.Kind == ChangeKind.Remove || c.Kind == ChangeKind.Replace))
            {
                if (change.SourceIndex >= from)
                    change.SourceIndex += delta;
            }
        }

        /// <summary>
        /// Handle source changes which are reflected in this view.
        /// </summary>
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    var deferral = e.GetDeferral();
                    try
                    {
                        var insertIndex = GetInsertIndex(e.NewStartingIndex); //Note: no Index++ by e.NewItems.Count because sending source index to view need to correct index diff
                        foreach (var change in Changes.Where(c => c.Kind == ChangeKind.Add || c.Kind == ChangeKind.Replace))
                        {
                            if (change.Index >= insertIndex)
                            {
                                change.Index += e.NewItems.Count;
                            }
                        };
                        ShiftSourceIndexes(e.NewStartingIndex, e.NewItems.Count);

                        var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, e.NewItems, insertIndex);
                        OnCollectionChanged(eventArgs.EventArgs);
                        await eventArgs.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                }

                case NotifyCollectionChangedAction.Remove:
                {
                    var deferral = e.GetDeferral();
                    try
                    {
                        //optimization - for collection with lot items 
                        var oldItemsOffset = 0;
                        var oldItemsCount = e.OldItems.Count;
                        while (oldItemsCount > 0)
                        {
                            Change<T> removedChange = null;
                            //removed items that were already removed from view
                            do
                            {
                                removedChange = Changes.FirstOrDefault(c => c.Kind == ChangeKind.Remove && c.SourceIndex == e.OldStartingIndex + oldItemsOffset);
                                if (removedChange != null)
                                {
                                    Changes.Remove(removedChange);
                                    oldItemsOffset++;
                                    oldItemsCount--;
                                }
                            } while (removedChange != null);
                            if (oldItemsCount == 0)
                                break;

                            var removeCount = 1;
                            while (removeCount < oldItemsCount)
                            {
                                removedChange = Changes.FirstOrDefault(c => c.Kind == ChangeKind.Remove && c.SourceIndex == e.OldStartingIndex + oldItemsOffset + removeCount);
                                if (removedChange != null)
                                    break;
                                removeCount++;
                            }
                            var removeIndex = GetIndex(e.OldStartingIndex + oldItemsOffset);
                            foreach (var change in Changes.Where(c => c.Kind == ChangeKind.Add || c.Kind == ChangeKind.Replace))
                            {
                                if (change.Index >= removeIndex)
                                {
                                    change.Index -= removeCount;
                                }
                            }

                            var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove,
                                new C1DelegateList<T>(removeCount, i => e.OldItems[i + oldItemsOffset] as T), removeIndex);
                            OnCollectionChanged(eventArgs.EventArgs);
                            await eventArgs.WaitDeferralsAsync();

                            oldItemsCount -= removeCount;
                            oldItemsOffset += removeCount;
                        };
                        ShiftSourceIndexes(e.OldStartingIndex + e.OldItems.Count, -e.OldItems.Count);
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                }

                case NotifyCollectionChangedAction.Replace:
                {
                    var deferral = e.GetDeferral();
                    try
                    {
                        var oldStartingIndex = GetIndex(e.OldStartingIndex);

                        if (Changes.Where(c => c.Kind == ChangeKind.Remove).All(c => c.SourceIndex < e.OldStartingIndex || !(c.SourceIndex < e.OldStartingIndex + e.OldItems.Count)))
                        {
                            if (Changes.Where(c => c.Kind == ChangeKind.Add || c.Kind == ChangeKind.Replace).All(c => c.Index < oldStartingIndex || !(c.Index < oldStartingIndex + e.OldItems.Count)))
                            {
                                if (e.OldItems.Count != e.NewItems.Count)
                                {
                                    foreach (var change in Changes.Where(c => c.Kind == ChangeKind.Add || c.Kind == ChangeKind.Replace))
                                    {
                                        if (change.Index >= oldStartingIndex)
                                        {
                                            change.Index += e.NewItems.Count - e.OldItems.Count;
                                        }
                                    }
                                }

                                var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, e.NewItems, e.OldItems, oldStartingIndex);
                                OnCollectionChanged(eventArgs.EventArgs);
                                await eventArgs.WaitDeferralsAsync();
                                break; //switch-break (so code below is not executed)
                            }
                        }
                        Changes.Clear();
                        var eventArgsReset = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                        OnCollectionChanged(eventArgsReset.EventArgs);
                        await eventArgsReset.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                }

                case NotifyCollectionChangedAction.Move:
                {
                    var deferral = e.GetDeferral();
                    try
                    {
                        var oldStartingIndex = GetIndex(e.OldStartingIndex);
                        var newStartingIndex = GetInsertIndex(e.NewStartingIndex); //Note: no Index++ by e.OldItems.Count because sending source index to view need to correct index diff
                        var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, e.OldItems, newStartingIndex, oldStartingIndex);
                        OnCollectionChanged(eventArgs.EventArgs);
                        await eventArgs.WaitDeferralsAsync();
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                    break;
                }

                case NotifyCollectionChangedAction.Reset:
                {
                    Changes.Clear();
                    var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                    OnCollectionChanged(eventArgs.EventArgs);
                    await eventArgs.WaitDeferralsAsync();
                    break;
                }

                default:
                    break;
            }
        }

        /// <summary>
        /// Commits all the changes made to this view.
        /// </summary>
        /// <returns>A task that represents the asynchronous commit operation.</returns>
        public async Task CommitChangesAsync()
        {
            // during commit the base collection should not reflect any changes. 
            using (SuppressSourceNotifications())
            {
                foreach (var change in Changes.ToArray())
                {
                    switch (change.Kind)
                    {
                        case ChangeKind.Add:
                            var sourceIndex = GetSourceIndex(change.Index); //need to Add item to source with "sourceIndex", not view "change.Index"
                            await base.InsertAsync(sourceIndex, change.Item);
                            Changes.Remove(change);

                            //insertAsync with "sourceIndex" so next Remove/Replace need adding for same indexes
                            ShiftSourceIndexes(sourceIndex, 1);
                            break;
                        case ChangeKind.Remove:
                            await base.RemoveAsync(change.SourceIndex);
                            Changes.Remove(change);
                            ShiftSourceIndexes(change.SourceIndex + 1, -1);
                            break;
                        case ChangeKind.Replace:
                            await base.ReplaceAsync(change.SourceIndex, change.Item);
                            Changes.Remove(change);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion CollectionViewBase
    }
}
