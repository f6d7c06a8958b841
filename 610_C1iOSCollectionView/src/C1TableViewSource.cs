/*
 * Adapts any enumerable into an iOS table data source, wrapping it in a collection view when it is
 * not one already and mapping its entries onto sections and rows. When group descriptions exist,
 * each top-level entry of the view is a group shown as a section; otherwise all items sit in
 * section 0, plus one trailing loading row while more items can be loaded. Setting ItemsSource
 * swaps event subscriptions, rebuilds the cached group list and reloads the table. Later change
 * notifications from the view and from each group become animated section or row edits, and a
 * refresh control and an empty-message label are driven from the same state.
 */
using C1.CollectionView;
using CoreGraphics;
using Foundation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using UIKit;

namespace C1.iOS.CollectionView
{
  public class C1TableViewSource<T> : UITableViewSource 
    where T : class
  {
    /// <summary>
    /// Shared by the dequeue and the creation in GetItemCell so default cells are recycled under
    /// one identifier.
    /// </summary>
    const string DefaultIdentifier = "Default";

    IEnumerable _itemsSource;
    UIRefreshControl _refreshControl;
    /// <summary>
    /// Snapshot of the view's top-level groups; a group's position here is the section number used
    /// when it reports a change, and these are the groups whose CollectionChanged handlers are
    /// attached.
    /// </summary>
    List<ICollectionViewGroup<object, object>> _groups;

    public C1TableViewSource(UITableView tableView)
    {
      // Starts empty so a detach before any source is set iterates nothing.
      _groups = new List<ICollectionViewGroup<object, object>>();
      if (tableView == null)
      {
        throw new ArgumentNullException("tableView");
      }

      TableView = tableView;

      EmptyMessageLabel = new UILabel();
      EmptyMessageLabel.TextColor = UIColor.Black;
      EmptyMessageLabel.TextAlignment = UITextAlignment.Center;
      // Zero lines lets the empty message wrap over as many lines as it needs.
      EmptyMessageLabel.Lines = 0;
    }

        public UITableView TableView {
            get;
            private set;
        }

    public IEnumerable ItemsSource
    {
      get
      {
        return _itemsSource;
      }
      set
      {
        // Handlers on the old view are removed first, while CollectionView still refers to it, so
        // a replaced source no longer drives this table.
        _itemsSource = value;
        if (CollectionView != null)
        {
          CollectionView.CollectionChanged -= OnCollectionChanged;
          if (CollectionView is ISupportGrouping supportGrouping)
          {
            supportGrouping.GroupChanged -= OnGroupChanged;
          }
          DettachFromGroupItemChanges();
        }
        if (value != null)
        {
          // A source that already is an ICollectionView<object> is used as is; any other
          // enumerable is wrapped.
          CollectionView = value as ICollectionView<object>;
          if (CollectionView == null)
          {
            CollectionView = new C1CollectionView<T>(value);
          }
          CollectionView.CollectionChanged += OnCollectionChanged;
          if (CollectionView is ISupportGrouping supportGrouping)
          {
            supportGrouping.GroupChanged += OnGroupChanged;
          }

          // Groups are read before attaching so the handlers go onto the current groups.
          UpdateGroups();
          AttachToGroupItemChanges();
        }
        else
        {
          CollectionView = null;
          _groups = new List<ICollectionViewGroup<object, object>>();
        }
        // Runs for a null source too, clearing the table and showing the empty label.
        Refresh();
      }
    }

    public ICollectionView<object> CollectionView
    {
      get; private set;
    }

    public UIRefreshControl RefreshControl
    {
      get
      {
        return _refreshControl;
      }
      set
      {
        // The old control is unsubscribed so only the current one triggers OnRefresh.
        if (_refreshControl != null)
        {
          _refreshControl.ValueChanged -= OnRefresh;
        }
        _refreshControl = value;
        if (_refreshControl != null)
        {
          _refreshControl.ValueChanged += OnRefresh;
        }
      }
    }

    public UILabel EmptyMessageLabel
    {
      get; private set;
    }

    /// <summary>
    /// Overridable cell factory; by default it writes the item's ToString into the text label of a
    /// recycled or newly made cell.
    /// </summary>
    public virtual UITableViewCell GetItemCell(UITableView tableView, NSIndexPath indexPath, T item)
    {
      var cell = tableView.DequeueReusableCell(DefaultIdentifier);
      if (cell == null)
      {
        cell = new UITableViewCell(UITableViewSellaRex.Subtitle, DefaultIdentifier);
      }

      cell.TextLabel.Text = item.ToString();

      return cell;
    }

    /// <summary>
    /// Overridable header text; by default the ToString of the group's Group value.
    /// </summary>
    public virtual string GetGroupTitle(UITableView tableView, ICollectionViewGroup<object, object> group)
    {
      return group.Group.ToString();
    }

    /// <summary>
    /// With exactly one group description, Section selects the group and Row the item inside it;
    /// otherwise Row indexes the view directly and Section is ignored. The cast yields null for an
    /// entry that is not a T.
    /// </summary>
    public T GetItem(NSIndexPath indexPath)
    {
      T item;
      if (CollectionView is ISupportGrouping supportGrouping && supportGrouping.GroupDescriptions.Count == 1)
      {
        item = (CollectionView[indexPath.Section] as ICollectionViewGroup<object, object>)[indexPath.Row] as T;
      }
      else
      {
        item = CollectionView[indexPath.Row] as T;
      }
      return item;
    }

    /// <summary>
    /// Reloads first so the table matches the new source, then awaits a first page load if the view
    /// can load more, and only then sets the empty message, once the count is known.
    /// </summary>
    private async void Refresh()
    {
      TableView.ReloadData();
      await LoadMoreItems();
      UpdateEmptyMessage();
    }

    private async void OnRefresh(object sender, EventArgs e)
    {
      // If the view cannot refresh, nothing is refreshed and the control is ended at once.
      try
      {
        if (CollectionView != null && CollectionView.CanRefresh())
        {
          RefreshControl.BeginRefreshing();
          await CollectionView.RefreshAsync();
        }
      }
      catch
      {
        // A failed refresh keeps the items already shown.
      }
      finally
      {
        // Null-conditional because RefreshControl can be replaced or cleared while the refresh is
        // awaited.
        RefreshControl?.EndRefreshing();
      }
    }

    /// <summary>
    /// No view gives no sections; with group descriptions every top-level entry is a group and gets
    /// its own section; otherwise one section.
    /// </summary>
    public sealed override nint NumberOfSections(UITableView tableView)
    {
      if (CollectionView == null)
      {
        return 0;
      }
      if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
      {
        return CollectionView.Count;
      }
      return 1;
    }

    public sealed override nint RowsInSection(UITableView tableview, nint section)
    {
      if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
      {
        return (CollectionView[(int)section] as ICollectionViewGroup<object, object>).Count;
      }
      // Ungrouped, one extra row is added while more items can be loaded, and its index equals
      // Count, which GetCell recognises; e.g. 20 items with more available gives 21 rows, row 20
      // being the indicator.
      return CollectionView.Count + (CollectionView.CanLoadMoreItems() ? 1 : 0);
    }

    public sealed override string TitleForHeader(UITableView tableView, nint section)
    {
      if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
      {
        var group = CollectionView[(int)section] as ICollectionViewGroup<object, object>;
        return GetGroupTitle(tableView, group);
      }
      // Ungrouped sections have an empty header title.
      return "";
    }

    public sealed override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
    {
      if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
      {
        var group = CollectionView[indexPath.Section] as ICollectionViewGroup<object, object>;
        return GetItemCell(tableView, indexPath, group[indexPath.Row] as T);
      }
      // A row at or beyond Count can only be the extra loading row added in RowsInSection.
      if (indexPath.Row >= CollectionView.Count)
      {
        //emit loading more indicator
        var cell = new UITableViewCell();

        // The spinner spans the table's width at the new cell's default height.
        var loadMoreIndicator = new UIActivityIndicatorView(new CGRect(0, 0, TableView.Frame.Width, cell.Frame.Height));
        loadMoreIndicator.ActivityIndicatorViewStyle = UIActivityIndicatorViewStyle.Gray;
        loadMoreIndicator.StartAnimating();
        cell.ContentView.AddSubview(loadMoreIndicator);
        // Started without awaiting so the cell returns at once; items that arrive come back
        // through OnCollectionChanged.
        LoadMoreItems();
        return cell;
      }
      return GetItemCell(tableView, indexPath, CollectionView[indexPath.Row] as T);
    }

    private void UpdateEmptyMessage()
    {
      // A missing view counts as zero items.
      if ((CollectionView?.Count ?? 0) > 0)
      {
        TableView.SeparatorStyle = UITableViewCellSeparatorStyle.SingleLine;
        TableView.BackgroundView = null;
      }
      else
      {
        // When empty, the label becomes the background and separators are hidden so blank rows
        // draw no lines.
        TableView.BackgroundView = EmptyMessageLabel;
        TableView.SeparatorStyle = UITableViewCellSeparatorStyle.None;
      }
    }

    private async Task LoadMoreItems()
    {
      if (CollectionView != null && CollectionView.CanLoadMoreItems())
      {
        try
        {
          // Loaded items reach the table through CollectionChanged, not through this method.
          await CollectionView.LoadMoreItemsAsync();
        }
        catch
        {
          // After a failed load the table re-reads its counts from the view.
          TableView.ReloadData();
        }
      }
    }

    /// <summary>
    /// With grouping, top-level entries are groups, so their changes map to sections; otherwise
    /// they are rows of section 0.
    /// </summary>
    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
      {
        UdpateSections(e);
      }
      else
      {
        UpdateRows(0, e);
      }
      UpdateEmptyMessage();

    }

    private void UdpateSections(NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          {
            // Adds NewItems.Count consecutive sections from NewStartingIndex; e.g. start 2 with 3
            // groups inserts sections 2, 3 and 4.
            var indexSet = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
            TableView.InsertSections(indexSet, UITableViewRowAnimation.Automatic);
            break;
          }

        case NotifyCollectionChangedAction.Remove:
          {
            var indexSet = NSIndexSet.FromNSRange(new NSRange(e.OldStartingIndex, e.OldItems.Count));
            TableView.DeleteSections(indexSet, UITableViewRowAnimation.Automatic);
            break;
          }

        case NotifyCollectionChangedAction.Replace:
          {
            var indexSet = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
            TableView.ReloadSections(indexSet, UITableViewRowAnimation.Automatic);
            break;
          }

        case NotifyCollectionChangedAction.Move:
          TableView.MoveSection(e.OldStartingIndex, e.NewStartingIndex);
          break;

        // Reset and any other action fall back to a full reload.
        default:
          TableView.ReloadData();
          break;
      }
      // After the section edits the group cache and its subscriptions are rebuilt so section
      // indexes match the new groups.
      RecreateGroups();
    }

    private void UpdateRows(int section, NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          {
            // Each index in the range becomes the path (section, i); e.g. NewStartingIndex 5 with
            // 2 items in section 1 gives (1,5) and (1,6).
            var indexPaths = Enumerable.Range(e.NewStartingIndex, e.NewItems.Count).Select<int, NSIndexPath>(i => NSIndexPath.Create(new int[] { section, i })).ToArray();
            TableView.InsertRows(indexPaths, UITableViewRowAnimation.Automatic);
            break;
          }

        case NotifyCollectionChangedAction.Remove:
          {
            var indexPaths = Enumerable.Range(e.OldStartingIndex, e.OldItems.Count).Select<int, NSIndexPath>(i => NSIndexPath.Create(new int[] { section, i })).ToArray();
            TableView.DeleteRows(indexPaths, UITableViewRowAnimation.Automatic);
            break;
          }

        case NotifyCollectionChangedAction.Replace:
          {
            var indexPaths = Enumerable.Range(e.NewStartingIndex, e.NewItems.Count).Select<int, NSIndexPath>(i => NSIndexPath.Create(new int[] { section, i })).ToArray();
            TableView.ReloadRows(indexPaths, UITableViewRowAnimation.Automatic);
            break;
          }

        case NotifyCollectionChangedAction.Move:
          TableView.MoveRow(NSIndexPath.Create(new int[] { section, e.OldStartingIndex }), NSIndexPath.Create(new int[] { section, e.NewStartingIndex }));
          break;

        default:
          TableView.ReloadData();
          break;
      }
    }

    /// <summary>
    /// A change of grouping rebuilds only the group cache and subscriptions; the table is updated
    /// through the collection change events.
    /// </summary>
    private void OnGroupChanged(object sender, EventArgs e)
    {
      RecreateGroups();
    }

    private void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // The section is the group's position in the cache; a group not found there (-1) is ignored.
      var index = _groups.IndexOf(sender as ICollectionViewGroup<object, object>);
      if (index >= 0)
      {
        UpdateRows(index, e);
      }
    }

    /// <summary>
    /// Detaching must come before the cache is replaced, or the old groups would keep their
    /// handlers; attaching then covers the new list.
    /// </summary>
    private void RecreateGroups()
    {
      DettachFromGroupItemChanges();
      UpdateGroups();
      AttachToGroupItemChanges();
    }

    private void UpdateGroups()
    {
      // Entries that are not groups are skipped.
      _groups = CollectionView.OfType<ICollectionViewGroup<object, object>>().ToList();
    }

    private void AttachToGroupItemChanges()
    {
      foreach (var group in _groups)
      {
        group.CollectionChanged += OnGroupItemsChanged;
      }
    }

    /// <summary>
    /// Unsubscribes from the same list that was subscribed, so it has to run while _groups still
    /// holds the old groups.
    /// </summary>
    private void DettachFromGroupItemChanges()
    {
      foreach (var group in _groups)
      {
        group.CollectionChanged -= OnGroupItemsChanged;
      }
    }
  }
}
