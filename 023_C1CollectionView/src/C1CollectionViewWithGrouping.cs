/*
 * Shows a source list either as is or grouped by one or more property paths. Grouped output is
 * either a tree of group items or, in plain mode, a flat list where each group header is followed
 * by its contents. GroupAsync compiles one key selector per description, rebuilds the grouped list
 * on a worker thread and then announces a reset. Later source changes are patched into the
 * existing groups, except a source reset, which rebuilds with the stored selectors. A one-count
 * semaphore makes rebuilds and the grouped edit paths run one at a time on the shared list and
 * selector fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using C1.Core;
using System.Threading;
using System.Threading.Tasks;

namespace C1.CollectionView
{
  internal class C1CollectionViewWithGrouping<T> : C1CollectionViewWithSource<T, object>, ISupportGrouping where T : class
  {

    /// <summary>
    /// RefreshAsync replaces the descriptions and their compiled selectors together; empty arrays,
    /// never null, mean ungrouped.
    /// </summary>
    private GroupDescription[] _groupDescriptions = new GroupDescription[0];
    private Func<T, IComparable>[] _groupSelectors = new Func<T, IComparable>[0];
    /// <summary>
    /// With a count of one this acts as an async mutex. It is not reentrant, so code that already
    /// holds it must not call GroupAsync.
    /// </summary>
    SemaphoreSlim _refreshSemaphore = new SemaphoreSlim(1, 1);

    public C1CollectionViewWithGrouping(IEnumerable<T> source, bool isPlain) : base(source)
    {
      IsPlain = isPlain;
    }

    /// <summary>
    /// When true, every grouping level runs through PLINQ, which without AsOrdered does not promise
    /// that groups keep source order.
    /// </summary>
    public bool UseCPUsInParallel { get; set; }

    /// <summary>
    /// Typed view of the base list. The as cast yields null unless the base list is a
    /// List&lt;object&gt;, which is what the grouped rebuild produces.
    /// </summary>
    protected new List<object> InternalList => base.InternalList as List<object>;

    /// <summary>
    /// True gives one flat list mixing group headers and items; false gives top-level group items
    /// that hold their subgroups.
    /// </summary>
    public bool IsPlain { get; private set; }

    public IReadOnlyList<GroupDescription> GroupDescriptions => _groupDescriptions;

    public async Task GroupAsync(GroupDescription[] groupDescriptions)
    {
      // Null is treated like an empty array, which removes grouping.
      groupDescriptions = groupDescriptions ?? new GroupDescription[0];
      // Selectors are built before the semaphore is taken, so an exception from an invalid path
      // cannot leave it held.
      var groupSelectors = BuildGroupSelectors(groupDescriptions);
      try
      {
        await _refreshSemaphore.WaitAsync();

        await RefreshAsync(groupDescriptions, groupSelectors);
      }
      finally
      {
        _refreshSemaphore.Release();
      }
    }

    public event EventHandler GroupChanged;

    /// <summary>
    /// Before any grouping, the view's list is the source itself.
    /// </summary>
    protected override IReadOnlyList<object> CreateInternalList(IReadOnlyList<T> source)
    {
      return source;
    }

    private async Task RefreshAsync(GroupDescription[] groupDescriptions, Func<T, IComparable>[] groupSelectors)
    {
      if (!IsNullOrEmpty(groupDescriptions))
      {
        // Snapshot so the background grouping reads a fixed copy rather than the live source.
        var items = Source.ToList();
        // ToList inside Task.Run makes the whole grouping run on the worker thread instead of
        // lazily on later access.
        var list = await Task.Run(() => Group(items, groupSelectors, IsPlain, UseCPUsInParallel).ToList());
        base.InternalList = list;
      }
      else
      {
        // Storing the source itself lets OnSourceCollectionChanged detect the ungrouped state by
        // reference and forward events unchanged.
        base.InternalList = Source;
      }
      _groupDescriptions = groupDescriptions;
      _groupSelectors = groupSelectors;
      // One Reset covers the whole replacement, since the list object itself changed.
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
      OnPropertyChanged(nameof(Count));
      OnGroupChanged(new EventArgs());
    }

    /// <summary>
    /// For each description, this compiles dataItem =&gt;
    /// (IComparable)((ItemType)dataItem).GroupPath, casting to the runtime item type from
    /// GetItemType. Value-type keys are boxed by the IComparable conversion. Casting the compiled
    /// Func&lt;object, IComparable&gt; to Func&lt;T, IComparable&gt; is legal because Func is
    /// contravariant in its input and T is a reference type.
    /// </summary>
    private Func<T, IComparable>[] BuildGroupSelectors(IReadOnlyList<GroupDescription> groupDescriptions)
    {
      var itemType = GetItemType();

      var dataItem = Expression.Parameter(typeof(object), "dataItem");
      var convertedItem = Expression.Convert(dataItem, itemType);
      var selectors = new List<Func<T, IComparable>>();

      foreach (var groupDescription in groupDescriptions)
      {
        var args = Expression.Convert(
          ExpressionEx.GetPropertyPathExpression(convertedItem, groupDescription.GroupPath),
          typeof(IComparable));
        var selector = Expression.Lambda<Func<object, IComparable>>(args, dataItem);
        selectors.Add((Func<T, IComparable>)selector.Compile());
      }

      return selectors.ToArray();
    }

    /// <summary>
    /// Groups recursively on the first selector and passes the remaining ones down; with none left,
    /// the items are returned as they are. For example, keys Country then City in plain mode give
    /// US, NY, NY items, LA, LA items, UK, and so on. Non-plain mode gives top-level US and UK
    /// group items, each holding its city groups.
    /// </summary>
    private static IEnumerable<object> Group<I>(IEnumerable<I> source, IEnumerable<Func<I, IComparable>> groupSelectors, bool isPlain, bool useParallelCPUS) where I : class
    {
      if (groupSelectors.Count() == 0)
      {
        return source;
      }

      var groupSelector = groupSelectors.First();
      // Materialized once so every recursive call gets a fixed list of remaining selectors.
      var rest = groupSelectors.Skip(1).ToList();

      // ToList runs the GroupBy once, rather than every time the result is enumerated.
      var grouping = useParallelCPUS ? source.AsParallel<I>().GroupBy(groupSelector).ToList() : source.GroupBy(groupSelector).ToList();

      if (isPlain)
      {
        return grouping.SelectMany(g =>
        {
          // The same subgroup sequence is both stored in the header and flattened right after it.
          var subgroup = Group(g, rest, isPlain, useParallelCPUS);
          return new[] { new GroupItem<object, object>(g.Key, subgroup) }
            .Concat(subgroup);
        });
      }

      return grouping.Select(g => new GroupItem<object, object>(g.Key, Group(g, rest, isPlain, useParallelCPUS)));
    }

    protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // In the ungrouped state the view's list is the source, so the event already describes it.
      if (base.InternalList == Source)
      {
        OnCollectionChanged(e);
        return;
      }

      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          await _refreshSemaphore.WaitAsync();
          try
          {
            for (int i = 0; i < e.NewItems.Count; i++)
            {
              var item = e.NewItems[i] as T;
              IList<object> last = InternalList;
              if (!IsNullOrEmpty(_groupSelectors))
              {
                foreach (var groupSelector in _groupSelectors)
                {
                  var groupKey = groupSelector(item);
                  // Keys are compared with object.Equals, so boxed value keys match by value, and
                  // a null key matches a group whose key is null.
                  var groupItem = last.OfType<GroupItem<object, object>>().FirstOrDefault(i2 => object.Equals(i2.Group, groupKey));
                  if (groupItem == null)
                  {
                    groupItem = new GroupItem<object, object>(groupKey);
                    // New groups are appended at the end of their level, not placed in key order.
                    last.Add(groupItem);
                    // Collection events are raised only for top-level changes; additions inside a
                    // group raise none here.
                    if (last == InternalList)
                    {
                      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, groupItem, last.Count - 1));
                      // nameof(InternalList.Count) evaluates to "Count", the same name as
                      // nameof(Count).
                      OnPropertyChanged(nameof(InternalList.Count));
                    }
                  }
                  last = groupItem;
                }
              }

              // The walk stays at the top level only when there are no selectors, so the item goes
              // in at its source index.
              if (last == InternalList)
              {
                last.Insert(e.NewStartingIndex, item);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, last.Count - 1));
                OnPropertyChanged(nameof(InternalList.Count));
              }
              else
                last.Add(item);
            }
          }
          finally
          {
            _refreshSemaphore.Release();
          }
          break;
        case NotifyCollectionChangedAction.Move:
          await _refreshSemaphore.WaitAsync();
          try
          {
            // Moves are mirrored only when ungrouped; in a grouped view a move changes nothing.
            if (IsNullOrEmpty(_groupDescriptions))
            {
              InternalList.RemoveAt(e.OldStartingIndex);
              InternalList.Insert(e.NewStartingIndex, e.NewItems[0]);
              OnCollectionChanged(e);
            }
          }
          finally
          {
            _refreshSemaphore.Release();
          }
          break;
        case NotifyCollectionChangedAction.Remove:
          await _refreshSemaphore.WaitAsync();
          try
          {
            for (int i = 0; i < e.OldItems.Count; i++)
            {
              var it = e.OldItems[i] as T;
              // ToArray fixes the chain of groups before Remove starts changing the lists that the
              // lazy walk reads.
              var groups = GetGroups(it).ToArray();
              object group = it;
              // Works from the innermost group outward, removing the item and then each group it
              // leaves empty. With the item in A then B, it is removed from B; if B is now empty,
              // B is removed from A; if A still has entries, the climb stops.
              foreach (var g in groups.Reverse())
              {
                g.Remove(group);
                if (g.Count > 0)
                {
                  group = null;
                  break;
                }
                group = g;
              }
              // Non-null here means the item had no enclosing group, or the outermost group became
              // empty, so it leaves the top-level list with an event.
              if (group != null)
              {
                var index = InternalList.IndexOf(group);
                if (index >= 0)
                {
                  InternalList.RemoveAt(index);
                  OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, group, index));
                  OnPropertyChanged(nameof(InternalList.Count));
                }
              }
            }
          }
          finally
          {
            _refreshSemaphore.Release();
          }
          break;
        case NotifyCollectionChangedAction.Replace:
          await _refreshSemaphore.WaitAsync();
          try
          {
            for (int i = 0; i < e.OldItems.Count; i++)
            {
              var oldItem = e.OldItems[i] as T;
              var newItem = e.NewItems[i] as T;
              var oldGroups = GetGroups(oldItem).ToArray();
              var newGroups = GetGroups(newItem).ToArray();
              // The same chain of group objects means the item stays in the same place, so it is
              // swapped in place.
              if (oldGroups.SequenceEqual(newGroups))
              {
                if (newGroups.Count() > 0)
                {
                  var group = newGroups.Last();
                  var index = group.IndexOf(oldItem);
                  // A replacement inside a group raises no collection event.
                  group[index] = newItem;
                }
                else
                {
                  var index = InternalList.IndexOf(oldItem);
                  InternalList[index] = newItem;
                  OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, index));
                }
              }
              else
              {
                // When the groups differ, the old item is removed exactly as in Remove and the new
                // one is added exactly as in Add.
                object group = oldItem;
                foreach (var g in oldGroups.Reverse())
                {
                  g.Remove(group);
                  if (g.Count > 0)
                  {
                    group = null;
                    break;
                  }
                  group = g;
                }
                if (group != null)
                {
                  var index = InternalList.IndexOf(group);
                  if (index >= 0)
                  {
                    InternalList.RemoveAt(index);
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, group, index));
                    OnPropertyChanged(nameof(InternalList.Count));
                  }
                }
                IList<object> last = InternalList;
                if (!IsNullOrEmpty(_groupSelectors))
                {
                  foreach (var groupSelector in _groupSelectors)
                  {
                    var groupKey = groupSelector(newItem);
                    var groupItem = last.OfType<GroupItem<object, object>>().FirstOrDefault(i2 => object.Equals(i2.Group, groupKey));
                    if (groupItem == null)
                    {
                      groupItem = new GroupItem<object, object>(groupKey);
                      last.Add(groupItem);
                      if (last == InternalList)
                      {
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, groupItem, last.Count - 1));
                        OnPropertyChanged(nameof(InternalList.Count));
                      }
                    }
                    last = groupItem;
                  }
                }

                if (last == InternalList)
                {
                  last.Insert(e.NewStartingIndex, newItem);
                  OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, last.Count - 1));
                  OnPropertyChanged(nameof(InternalList.Count));
                }
                else
                  last.Add(newItem);
              }
            }
          }
          finally
          {
            _refreshSemaphore.Release();
          }
          break;
        case NotifyCollectionChangedAction.Reset:
          await _refreshSemaphore.WaitAsync();
          try
          {
            // Rebuilds with the stored selectors. RefreshAsync is called directly because
            // GroupAsync would wait on the semaphore this path already holds.
            await RefreshAsync(_groupDescriptions, _groupSelectors);
          }
          finally
          {
            _refreshSemaphore.Release();
          }
          break;
      }
    }

    private bool IsNullOrEmpty(object[] array)
    {
      return array == null || array.Length == 0;
    }

    /// <summary>
    /// Lazily yields the existing groups along the item's key path, from top level to innermost. It
    /// stops at the first level with no matching group, so the chain can be shorter than the
    /// selector count.
    /// </summary>
    private IEnumerable<GroupItem<object, object>> GetGroups(T item)
    {
      IEnumerable<object> src = InternalList;

      if (!IsNullOrEmpty(_groupSelectors))
      {
        foreach (var groupSelector in _groupSelectors)
        {
          var groupKey = groupSelector(item);
          var group = src.OfType<GroupItem<object, object>>().FirstOrDefault(i => object.Equals(i.Group, groupKey));
          if (group != null)
          {
            yield return group;
            src = group;
          }
          else break;
        }
      }
    }

    /// <summary>
    /// Raised only at the end of a full rebuild, not after incremental edits.
    /// </summary>
    private void OnGroupChanged(EventArgs e)
    {
      if (GroupChanged != null)
      {
        GroupChanged(this, e);
      }
    }
  }
}
