/*
 * Presents a sorted view of a source list: with no sort descriptions InternalList is Source
 * itself, otherwise a separate List<T> ordered by compiled property-path selectors. SortAsync
 * compiles selectors, then, holding a one-slot semaphore, RefreshAsync replaces the list and
 * raises Reset and property notifications. While sorted, source change events are turned into
 * positioned Add, Remove, Replace and Move notifications on the sorted list, and edits by index
 * are mapped back to source positions; moves and range edits are refused.
 */
using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
  public class C1SortDataCollection<T> : C1WrapDataCollection<T> where T : class
  {
    public C1SortDataCollection(IEnumerable<T> source) : base(source)
    {
    }

    /// <summary>
    /// When true, each Sort pass runs as PLINQ, tagging items with their original position so ties
    /// can be ordered by it.
    /// </summary>
    public bool UseCPUsInParallel { get; set; }

    /// <summary>
    /// The cast holds once RefreshAsync has set a new List&lt;T&gt;; the members below reach it
    /// after checking IsSorted.
    /// </summary>
    protected new List<T> InternalList
    {
      get { return (List<T>)base.InternalList; }
    }

    public bool IsSorted
    {
      // Reference comparison: RefreshAsync assigns Source itself when no descriptions are given
      // and a new list otherwise, even an empty one for an empty source.
      get { return base.InternalList != Source; }
    }

    /// <summary>
    /// Sorted, the source position is found by searching Source for the item, so duplicates map to
    /// the first match at linear cost.
    /// </summary>
    protected int GetSourceIndex(int index)
    {
      if (!IsSorted)
        return index;

      var item = InternalList[index];
      return Source.IndexOf(item);
    }

    /// <summary>
    /// Builds the same path expression as BuildSortSelectors for each description; false if any
    /// value type, with Nullable unwrapped, lacks IComparable or building throws. An empty array is
    /// sortable.
    /// </summary>
    public override bool CanSort(params SortDescription[] sortDescriptions)
    {
      if (sortDescriptions.Length > 0)
      {
        try
        {
          var itemType = GetItemType();
          var dataItemParameter = Expression.Parameter(typeof(object), "dataItem");
          var dataItemExpression = Expression.Convert(dataItemParameter, itemType);

          foreach (var sortDescription in sortDescriptions)
          {
            var selectorExpression = dataItemExpression.GetPropertyPathExpression(sortDescription.SortPath, true);
            if (!selectorExpression.Type.GetNonNullableType().GetTypeInfo().ImplementedInterfaces.Contains(typeof(IComparable)))
              return false;
          }
        }
        catch
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// A count of one lets a single refresh, from SortAsync or a source Reset, run at a time.
    /// </summary>
    private readonly SemaphoreSlim _refreshSemaphore = new SemaphoreSlim(1);
    private SortDescription[] _sortDescriptions = new SortDescription[0];
    public override IReadOnlyList<SortDescription> SortDescriptions
    {
      get { return _sortDescriptions; }
    }

    public bool RunSynchronously { get; set; }

    /// <summary>
    /// When set, compiled selectors are reused by item type and sort path; it may be assigned to
    /// several collections of the same T.
    /// </summary>
    public SortCache Cache { get; set; }

    public class SortCache
    {
      /// <summary>
      /// The item type is part of the key because the compiled lambda casts its argument to that
      /// type.
      /// </summary>
      private Dictionary<Tuple<Type, string>, Func<T, object>> _cache = new Dictionary<Tuple<Type, string>, Func<T, object>>();

      internal bool TryGetValue(Tuple<Type, string> tuple, out Func<T, object> selector)
      {
        return _cache.TryGetValue(tuple, out selector);
      }

      internal void Add(Tuple<Type, string> tuple, Func<T, object> sortSelector)
      {
        _cache.Add(tuple, sortSelector);
      }
    }

    /// <summary>
    /// Selectors are compiled before waiting on the semaphore, so a path that is not IComparable
    /// throws before any state changes. A null array clears sorting and restores source order.
    /// </summary>
    public override async Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default(CancellationToken))
    {
      sortDescriptions = sortDescriptions ?? new SortDescription[0];
      var sortSelectors = BuildSortSelectors(sortDescriptions);

      await _refreshSemaphore.WaitAsync(cancellationToken);
      try
      {
        await RefreshAsync(sortDescriptions, sortSelectors, cancellationToken);
      }
      finally
      {
        _refreshSemaphore.Release();
      }
    }

    private Func<T, object>[] _sortSelectors = new Func<T, object>[0];
    /// <summary>
    /// Returns one selector per description in the same order, which Sort and CompareItems index in
    /// step with the descriptions.
    /// </summary>
    private Func<T, object>[] BuildSortSelectors(SortDescription[] sortDescriptions)
    {
      var itemType = GetItemType();
      var dataItemParameter = Expression.Parameter(typeof(object), "dataItem");
      var dataItemExpression = Expression.Convert(dataItemParameter, itemType);

      var subSelectors = new List<Func<T, object>>();
      foreach (var sortDescription in sortDescriptions)
      {
        Tuple<Type, string> tuple = new Tuple<Type, string>(itemType, sortDescription.SortPath);
        Func<T, object> sortSelector;
        // A missing Cache yields null, which is not true, so compilation is taken.
        if (Cache?.TryGetValue(tuple, out sortSelector) == true)
        {
          subSelectors.Add(sortSelector);
        }
        else
        {
          var selectorExpression = dataItemExpression.GetPropertyPathExpression(sortDescription.SortPath, true);
          if (!selectorExpression.Type.GetNonNullableType().GetTypeInfo().ImplementedInterfaces.Contains(typeof(IComparable)))
            throw new Exception(string.Format("The expression '{0}' is not IComparable", sortDescription.SortPath));

          // Any exception while reading the path becomes the default of its type, so for example
          // an int path yields 0 and such items sort together instead of failing the sort.
          var safeSelectorExpression = Expression.TryCatch(selectorExpression, Expression.Catch(typeof(Exception), Expression.Default(selectorExpression.Type)));
          // Boxing to IComparable lets Comparer<object>.Default and OrderBy compare the keys.
          sortSelector = Expression.Lambda<Func<T, object>>(Expression.Convert(safeSelectorExpression, typeof(IComparable)), dataItemParameter).Compile();
          subSelectors.Add(sortSelector);
          if (Cache != null)
            Cache.Add(tuple, sortSelector);
        }
      }

      return subSelectors.ToArray();
    }

    /// <summary>
    /// IsUpdating stays true for the whole refresh and is cleared even on failure or cancellation.
    /// </summary>
    private async Task RefreshAsync(SortDescription[] sortDescriptions, Func<T, object>[] sortSelectors, CancellationToken cancellationToken)
    {
      try
      {
        IsUpdating = true;
        object[] newSorting = sortDescriptions;
        if (!IsNullOrEmpty(newSorting))
        {
          // An empty source still gets a new list, so IsSorted reports true for a non-empty sort.
          if (Source.Count == 0)
            base.InternalList = new List<T>();
          else if (RunSynchronously)
            base.InternalList = Sort(sortDescriptions, sortSelectors, cancellationToken);
          else
            base.InternalList = await Task.Run(() => Sort(sortDescriptions, sortSelectors, cancellationToken));
        }
        else
        {
          base.InternalList = Source;
        }

        sortDescriptions = sortDescriptions ?? new SortDescription[0];
        // Compared element by element, so re-sorting with equal descriptions refreshes without
        // raising SortChanged.
        var sortDescriptionChanged = !_sortDescriptions.SequenceEqual(sortDescriptions);
        _sortDescriptions = sortDescriptions;
        _sortSelectors = sortSelectors;
        var defferals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
        OnCollectionChanged(this, defferals.EventArgs);
        // Count and IsSorted notifications wait until every Reset handler's deferral completes.
        await defferals.WaitDeferralsAsync();
        OnPropertyChanged(nameof(Count));
        OnPropertyChanged(nameof(IsSorted));
        if (sortDescriptionChanged)
          OnSortChanged();
      }
      finally
      {
        IsUpdating = false;
      }
    }

    /// <summary>
    /// Applies one ordering per description from last to first; each pass keeps equal keys in prior
    /// order, so the first description ends as primary key. Example: [Name ascending, Age
    /// descending] orders by Age descending, then by Name, leaving Age order among equal names.
    /// </summary>
    private List<T> Sort(SortDescription[] sortDescriptions, Func<T, object>[] sortSelectors, CancellationToken cancellationToken)
    {
      IEnumerable<T> list = Source;
      for (int i = sortDescriptions.Length - 1; i >= 0; i--)
      {
        var sortDescription = sortDescriptions[i];
        Func<T, object> sortSelector = sortSelectors[i];
        if (sortDescription.Direction == SortDirection.Ascending)
        {
          if (UseCPUsInParallel)
            list = list.Select((item, position) => new { item, position }).AsParallel().WithCancellation(cancellationToken).OrderBy(x => sortSelector(x.item)).ThenBy(x => x.position).Select(x => x.item).ToList();
          else
            list = list.WithCancellation(cancellationToken).OrderBy(sortSelector).ToList();
        }
        else
        {
          if (UseCPUsInParallel)
            list = list.Select((item, position) => new { item, position }).AsParallel().WithCancellation(cancellationToken).OrderByDescending(x => sortSelector(x.item)).ThenBy(x => x.position).Select(x => x.item).ToList();
          else
            list = list.WithCancellation(cancellationToken).OrderByDescending(sortSelector).ToList();
        }
      }

      return list.ToList();
    }

    /// <summary>
    /// Unsorted, view and source indices match, so events are forwarded as they are. Sorted, each
    /// case takes a deferral on the incoming event and completes it in finally, so the sender waits
    /// for all per-item notifications and their deferrals.
    /// </summary>
    protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (!IsSorted)
      {
        OnCollectionChanged(sender, e);
        return;
      }
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          {
            var deffered = e.GetDeferral();
            try
            {
              for (int itemIndex = 0; itemIndex < e.NewItems.Count; itemIndex++)
              {
                T addedItem = (T)e.NewItems[itemIndex];
                // Inserts before the first item that compares greater or equal, ahead of equal
                // items, or at the end if none. Example: keys [1,3,3,5], adding 3 gives index 1.
                int insertedIndex = InternalList.Count;
                for (int index = 0; index < InternalList.Count; index++)
                {
                  var checkedItem = InternalList[index];
                  if (CompareItems(checkedItem, addedItem) >= 0)
                  {
                    insertedIndex = index;
                    break;
                  }
                }

                InternalList.Insert(insertedIndex, addedItem);

                var defferals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, addedItem, insertedIndex, deffered.CancellationToken);
                OnCollectionChanged(sender, defferals.EventArgs);
                await defferals.WaitDeferralsAsync();
                OnPropertyChanged(nameof(Count));
              }
            }
            finally
            {
              deffered.Complete();
            }
          }
          break;
        case NotifyCollectionChangedAction.Remove:
          {
            var deffered = e.GetDeferral();
            try
            {
              for (int itemIndex = 0; itemIndex < e.OldItems.Count; itemIndex++)
              {
                T removedItem = (T)e.OldItems[itemIndex];
                // Found by item because source indices do not apply to the sorted list; items not
                // present are skipped without a notification.
                int removedIndex = InternalList.IndexOf(removedItem);
                if (removedIndex >= 0)
                {
                  InternalList.RemoveAt(removedIndex);
                  var defferals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, removedItem, removedIndex, deffered.CancellationToken);
                  OnCollectionChanged(sender, defferals.EventArgs);
                  await defferals.WaitDeferralsAsync();
                  OnPropertyChanged(nameof(Count));
                }
              }
            }
            finally
            {
              deffered.Complete();
            }
          }
          break;
        case NotifyCollectionChangedAction.Replace:
          {
            var deffered = e.GetDeferral();
            try
            {
              // Equal counts are handled pair by pair; otherwise the whole view is re-sorted.
              if (e.OldItems.Count == e.NewItems.Count)
              {
                for (int itemIndex = 0; itemIndex < e.OldItems.Count; itemIndex++)
                {
                  T replacedOldItem = (T)e.OldItems[itemIndex];
                  T replacedNewItem = (T)e.NewItems[itemIndex];
                  int replacedIndex = InternalList.IndexOf(replacedOldItem);
                  // Counts the other items that sort before the new one, stopping at a tie with an
                  // item found later in Source than OldStartingIndex. Example: keys [1,4,6],
                  // replacing 4 with 7 counts 1 and 6, giving 2.
                  int replacementIndex = 0;

                  for (int index = 0; index < InternalList.Count; index++)
                  {
                    if (index != replacedIndex)
                    {
                      var checkedItem = InternalList[index];
                      var compare = CompareItems(replacedNewItem, checkedItem);
                      if (compare < 0 || compare == 0 && Source.IndexOf(checkedItem) > e.OldStartingIndex)
                        break;
                      replacementIndex++;
                    }
                  }

                  if (replacedIndex >= 0)
                  {
                    // The item is first replaced at its old position, then moved if its key
                    // changed its place.
                    InternalList[replacedIndex] = replacedNewItem;
                    var defferals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, replacedNewItem, replacedOldItem, replacedIndex, deffered.CancellationToken);
                    OnCollectionChanged(sender, defferals.EventArgs);
                    await defferals.WaitDeferralsAsync();
                  }

                  if (replacedIndex >= 0 && replacementIndex >= 0 && replacedIndex != replacementIndex)
                  {
                    // replacementIndex was counted without the replaced item, so inserting at it
                    // after RemoveAt lands correctly; in the example 7 goes from index 1 to 2.
                    InternalList.RemoveAt(replacedIndex);
                    InternalList.Insert(replacementIndex, replacedNewItem);
                    var defferals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, replacedNewItem, replacementIndex, replacedIndex, deffered.CancellationToken);
                    OnCollectionChanged(sender, defferals.EventArgs);
                    await defferals.WaitDeferralsAsync();
                  }
                }
              }
              else
              {
                // Reuses the current descriptions and selectors, re-sorting the whole source.
                await RefreshAsync(this._sortDescriptions, this._sortSelectors, deffered.CancellationToken);
              }
            }
            finally
            {
              deffered.Complete();
            }
          }
          break;
        case NotifyCollectionChangedAction.Reset:
          {
            var deffered = e.GetDeferral();
            try
            {
              // Takes the refresh semaphore as SortAsync does, so a sort that ends meanwhile is not
              // overwritten by this refresh with the descriptions it read before.
              await _refreshSemaphore.WaitAsync(deffered.CancellationToken);
              try
              {
                // Re-sorts the new source contents with the current descriptions and selectors.
                await RefreshAsync(this._sortDescriptions, this._sortSelectors, deffered.CancellationToken);
              }
              finally
              {
                _refreshSemaphore.Release();
              }
            }
            finally
            {
              deffered.Complete();
            }
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Compares keys in description order with Comparer&lt;object&gt;.Default, negated for
    /// descending, returning the first nonzero result or 0 when all tie. Example: equal names, Age
    /// 30 against 25 descending gives 1, negated to -1, so item1 comes first.
    /// </summary>
    private int CompareItems(T item1, T item2)
    {
      for (int i = 0; i < _sortDescriptions.Length; i++)
      {
        Func<T, object> sortSelector = _sortSelectors[i];
        object sortSelector1 = sortSelector(item1);
        object sortSelector2 = sortSelector(item2);
        int comparision = Comparer<object>.Default.Compare(sortSelector1, sortSelector2);
        if (comparision != 0)
          return _sortDescriptions[i].Direction == SortDirection.Ascending ? comparision : -comparision;
      }

      return 0;
    }

    private bool IsNullOrEmpty(object[] array)
    {
      return array == null || array.Length == 0;
    }

    public override async Task<int> InsertAsync(int index, T addedItem, CancellationToken cancellationToken)
    {
      if (!IsSorted)
      {
        return await base.InsertAsync(index, addedItem, cancellationToken);
      }
      {
        // Returns the item's position in the sorted list as searched after the base call, which
        // can differ from index, or -1 if absent.
        await base.InsertAsync(index, addedItem, cancellationToken);
        return InternalList.IndexOf(addedItem);
      }
    }

    public override Task RemoveAsync(int index, CancellationToken cancellationToken)
    {
      if (!IsSorted)
      {
        return base.RemoveAsync(index, cancellationToken);
      }
      {
        // The view index is turned into a source index via the item, using its first match in
        // Source.
        var item = InternalList[index];
        var sourceIndex = Source.IndexOf(item);
        return base.RemoveAsync(sourceIndex, cancellationToken);
      }
    }

    public override async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken)
    {
      if (!IsSorted)
      {
        return await base.ReplaceAsync(index, item, cancellationToken);
      }
      {
        var oldItem = InternalList[index];
        var sourceIndex = Source.IndexOf(oldItem);
        // Returns the replacement's position in the sorted list after the base call, found by
        // searching for it.
        await base.ReplaceAsync(sourceIndex, item, cancellationToken);
        return InternalList.IndexOf(item);
      }
    }

    public override bool CanMove(int fromIndex, int toIndex)
    {
      // A position in sorted order is fixed by the keys, so moves are allowed only while unsorted.
      return !IsSorted && base.CanMove(fromIndex, toIndex);
    }

    public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
    {
      if (!IsSorted)
      {
        return base.MoveAsync(fromIndex, toIndex, cancellationToken);
      }
      {
        // MoveAsync throws rather than reorders whenever sort descriptions are active.
        throw new InvalidOperationException("The items in the collection can not be moved because it is sorted.");
      }
    }

    public override bool CanInsertRange(int startingIndex, IEnumerable<T> items)
    {
      // Range edits are likewise refused while sorted.
      return !IsSorted && base.CanInsertRange(startingIndex, items);
    }

    public override bool CanRemoveRange(int startingIndex, int count)
    {
      return !IsSorted && base.CanRemoveRange(startingIndex, count);
    }

    public override bool CanReplaceRange(int startingIndex, IEnumerable<T> items)
    {
      return !IsSorted && base.CanReplaceRange(startingIndex, items);
    }

    public override bool CanMoveRange(int fromIndex, int count, int toIndex)
    {
      return !IsSorted && base.CanMoveRange(fromIndex, count, toIndex);
    }
  }
}
