// Written for the build from its callers: the data collection interface and the capability
// interfaces (ISupport*) that the data collections of this part implement and that IDataCollectionEx
// queries; their signatures follow the implementations in C1WrapDataCollection, C1VirtualDataCollection
// and C1HierarchicalDataCollection, and the older twins of 023_C1CollectionView (C1.CollectionView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Represents a read-only list of items that notifies its changes.
    /// </summary>
    public interface IDataCollection<out T> : IReadOnlyList<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// Gets the type of the items of this data collection.
        /// </summary>
        Type GetItemType();
    }

    /// <summary>
    /// Represents a group of items in a grouped data collection.
    /// </summary>
    public interface IDataCollectionGroup<out K, out T> : IDataCollection<T>
    {
        /// <summary>
        /// Gets the key of the group.
        /// </summary>
        K Group { get; }
    }

    /// <summary>
    /// An item that was loaded, with its index.
    /// </summary>
    public interface ILoadedItem<out T>
    {
        int Index { get; }

        T Item { get; }
    }

    /// <summary>
    /// Gives the list a data collection wraps.
    /// </summary>
    public interface ISupportSource
    {
        IEnumerable Source { get; }
    }

    public enum SortDirection
    {
        Ascending,
        Descending
    }

    public interface ISupportSorting
    {
        bool CanSort(params SortDescription[] sortDescriptions);

        IReadOnlyList<SortDescription> SortDescriptions { get; }

        Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default);

        event EventHandler SortChanged;
    }

    public interface ISupportFiltering
    {
        bool CanFilter(FilterExpression filterExpression);

        FilterExpression FilterExpression { get; }

        Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default);

        event EventHandler FilterChanged;
    }

    public interface ISupportGrouping
    {
        bool CanGroup(params GroupDescription[] groupDescriptions);

        IReadOnlyList<GroupDescription> GroupDescriptions { get; }

        Task GroupAsync(GroupDescription[] groupDescriptions, CancellationToken cancellationToken = default);

        bool IsPlain { get; }

        event EventHandler GroupChanged;
    }

    public interface ISupportPaging
    {
        int PageSize { get; set; }

        int CurrentPage { get; }

        int TotalCount { get; }

        Task MoveToPageAsync(int pageIndex, CancellationToken cancellationToken);

        event EventHandler PageChanged;
    }

    public interface ISupportRefreshing
    {
        bool CanRefresh();

        Task RefreshAsync(CancellationToken cancellationToken = default);
    }

    public interface ISupportIncrementalLoading
    {
        bool HasMoreItems { get; }

        Task LoadMoreItemsAsync(int? count = null, CancellationToken cancellationToken = default);
    }

    public interface ISupportAsyncLoading<out T>
    {
        Task LoadAsync(int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default);

        IEnumerable<ILoadedItem<T>> GetLoadedItems(int? fromIndex = null, int? toIndex = null);
    }

    public interface ISupportVirtualization
    {
        bool IsVirtualizing { get; }
    }

    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }

    public interface ISupportConnection
    {
        ConnectionState ConnectionState { get; }

        Task ConnectAsync(CancellationToken cancellationToken = default);

        Task DisconnectAsync(CancellationToken cancellationToken = default);
    }

    public enum VirtualDataCollectionMode
    {
        Automatic,

        Manual
    }

    public interface ISupportIndexing<in T>
    {
        int IndexOf(T item);
    }

    public interface ISupportCreateNewItem<out T>
    {
        T CreateNewItem();
    }

    public interface ISupportEditing<T>
    {
        bool CanInsert(int index, T item);

        bool CanRemove(int index);

        bool CanReplace(int index, T item);

        bool CanMove(int fromIndex, int toIndex);

        Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default);

        Task RemoveAsync(int index, CancellationToken cancellationToken);

        Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default);

        Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken);
    }

    public interface ISupportRangeEditing<T>
    {
        bool CanInsertRange(int startingIndex, IEnumerable<T> items);

        bool CanRemoveRange(int index, int count);

        bool CanReplaceRange(int startingIndex, IEnumerable<T> items);

        bool CanMoveRange(int fromIndex, int count, int toIndex);

        Task<int> InsertRangeAsync(int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default);

        Task RemoveRangeAsync(int startingIndex, int count, CancellationToken cancellationToken = default);

        Task ReplaceRangeAsync(int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default);

        Task MoveRangeAsync(int fromIndex, int count, int toIndex, CancellationToken cancellationToken = default);
    }
}
