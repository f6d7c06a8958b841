/*
 * Adapts a plain enumerable or an existing collection view to a UIKit collection view, serving as
 * its data source and delegate. Setting ItemsSource wraps the data, subscribes to its change
 * events and to each group's own changes, then reloads. Later change events become section
 * operations when grouping is active and row operations in section 0 otherwise. With group
 * descriptions, each top-level entry is a group shown as one section with a header. A
 * pull-to-refresh control triggers RefreshAsync, scrolling near the bottom asks for more items
 * while the flow layout shows a spinner, and an empty label becomes the background when there are
 * no top-level entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.CollectionView;

namespace C1.iOS.CollectionView
{
    /// <summary>
    /// Subclasses override GetItemCell to supply item cells; T is the item type handed to them, and
    /// entries of another type arrive as null because of the "as T" casts.
    /// </summary>
    public class C1CollectionViewSource<T> : UICollectionViewSource where T : class
    {
        private const string DefaultIdentifier = "Default";
        private const string HeaderIdentifier = "Header";
        private IEnumerable _itemsSource;
        private UIRefreshControl _refreshControl;
        /// <summary>
        /// Snapshot of the current groups in section order; the source listens to each one's
        /// CollectionChanged, and OnGroupItemsChanged uses the index in this list as the section
        /// number.
        /// </summary>
        private List<ICollectionViewGroup<object, object>> _groups;

        public C1CollectionViewSource(UICollectionView collectionView)
        {
            _groups = new List<ICollectionViewGroup<object, object>>();

            if (collectionView == null)
            {
                throw new ArgumentNullException(nameof(collectionView));
            }

            UICollectionView = collectionView;
            // Reuses the view's layout if it is already a C1CollectionViewFlowLayout and otherwise
            // assigns a new one, since the activity indicator and header sizing work only through
            // that layout type.
            CollectionViewLayout = collectionView.CollectionViewLayout as C1CollectionViewFlowLayout ?? new C1CollectionViewFlowLayout();

            // Assigning through the property adds the control as a subview and hooks its
            // ValueChanged to OnRefresh.
            RefreshControl = new UIRefreshControl();
            EmptyMessageLabel = new UILabel();
            EmptyMessageLabel.TextColor = UIColor.White;
            EmptyMessageLabel.TextAlignment = UITextAlignment.Center;
            EmptyMessageLabel.Lines = 0;

            // Only the header class is registered here; the "Default" identifier used by
            // GetItemCell has to be registered on the collection view by the caller or a subclass
            // before cells are dequeued.
            UICollectionView.RegisterClassForSupplementaryView(typeof(C1CollectionViewSourceHeaderCell), UICollectionElementKindSection.Header, HeaderIdentifier);
        }

        public UICollectionView UICollectionView { get; private set; }
        public C1CollectionViewFlowLayout CollectionViewLayout
        {
            // Returns null if the view's layout has been replaced with another type;
            // UpdateHeaderSize and UpdateActivityIndicatorVisibility check for null before using
            // it.
            get { return UICollectionView.CollectionViewLayout as C1CollectionViewFlowLayout; }
            set { UICollectionView.CollectionViewLayout = value; }
        }

        /// <summary>
        /// The wrapped view over ItemsSource; null while no source is set.
        /// </summary>
        public ICollectionView<object> CollectionView { get; private set; }

        public IEnumerable ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                // Reference comparison, so assigning the same instance again does nothing, not
                // even a reload.
                if (_itemsSource != value)
                {
                    _itemsSource = value;

                    // Unsubscribes from the previous view and its groups first; _groups still
                    // holds the old groups here, so detaching has to happen before UpdateGroups
                    // replaces the list.
                    if (CollectionView != null)
                    {
                        ((INotifyCollectionChanged)CollectionView).CollectionChanged -= OnCollectionChanged;

                        if (CollectionView is ISupportGrouping supportGrouping)
                        {
                            supportGrouping.GroupChanged -= OnGroupChanged;
                        }

                        DettachFromGroupItemChanges();
                    }                        

                    if (value != null)
                    {
                        // A value that already implements ICollectionView<object> is used as is;
                        // any other enumerable is wrapped in a new C1CollectionView<T>.
                        CollectionView = value as ICollectionView<object> ?? new C1CollectionView<T>(value);
                        ((INotifyCollectionChanged)CollectionView).CollectionChanged += OnCollectionChanged;

                        if (CollectionView is ISupportGrouping supportGrouping)
                        {
                            supportGrouping.GroupChanged += OnGroupChanged;
                        }

                        // UpdateGroups has to run before AttachToGroupItemChanges, which iterates
                        // the new _groups list.
                        UpdateGroups();
                        AttachToGroupItemChanges();
                        UpdateHeaderSize();
                    }
                    else
                    {
                        CollectionView = null;
                        _groups = new List<ICollectionViewGroup<object, object>>();
                    }

                    // Also runs when the source is set to null; CollectionView is cleared in that
                    // case.
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Setting null removes pull-to-refresh; replacing a control detaches the old one's handler
        /// and removes it from the view before the new one is added.
        /// </summary>
        public UIRefreshControl RefreshControl
        {
            get
            {
                return _refreshControl;
            }

            set
            {
                if (_refreshControl != null)
                {
                    _refreshControl.ValueChanged -= OnRefresh;
                    _refreshControl.RemoveFromSuperview();
                }

                _refreshControl = value;

                if (_refreshControl != null)
                {
                    _refreshControl.ValueChanged += OnRefresh;
                    UICollectionView.AddSubview(_refreshControl);
                }
            }
        }

        public UILabel EmptyMessageLabel { get; private set; }

        /// <summary>
        /// The base version dequeues a cell registered under "Default" and falls back to a plain
        /// empty cell when the dequeued view is not a UICollectionViewCell; item may be null.
        /// </summary>
        public virtual UICollectionViewCell GetItemCell(UICollectionView collectionView, NSIndexPath indexPath, T item)
        {
            return collectionView.DequeueReusableCell(DefaultIdentifier, indexPath) as UICollectionViewCell ?? new UICollectionViewCell();
        }

        /// <summary>
        /// The header text is the group's key as text, and the header takes the collection view's
        /// background color.
        /// </summary>
        protected virtual UICollectionReusableView GetGroupCell(UICollectionView collectionView, NSIndexPath indexPath, ICollectionViewGroup<object, object> group)
        {
            var cell = collectionView.DequeueReusableSupplementaryView(UICollectionElementKindSection.Header, HeaderIdentifier, indexPath) as C1CollectionViewSourceHeaderCell;
            cell.Title.Text = group.Group.ToString();
            cell.BackgroundColor = UICollectionView.BackgroundColor;
            return cell;
        }

        /// <summary>
        /// Maps an index path back to its item: with exactly one group description the section
        /// picks the group and the row picks the item inside it; otherwise the row indexes the
        /// top-level list. Example: section 1, row 3 gives the fourth item of the second group.
        /// </summary>
        public T GetItem(NSIndexPath indexPath)
        {
            if (CollectionView is ISupportGrouping supportGrouping && supportGrouping.GroupDescriptions.Count == 1)
            {
                return ((IReadOnlyList<object>)(((IReadOnlyList<object>)CollectionView)[indexPath.Section] as ICollectionViewGroup<object, object>))[indexPath.Row] as T;
            }
            return ((IReadOnlyList<object>)CollectionView)[indexPath.Row] as T;
        }        

        /// <summary>
        /// Being async void, the reload and empty-message update run synchronously and only the
        /// load-more step is awaited; that step also lets an incremental source fetch its first
        /// items right after being set.
        /// </summary>
        private async void Refresh()
        {
            UICollectionView.ReloadData();
            UpdateEmptyMessage();
            await LoadMoreItemsAsync();
        }

        private async void OnRefresh(object sender, EventArgs e)
        {
            // The finally stops the spinner in every case, including when no source is set, when
            // the view cannot refresh, or when RefreshAsync throws.
            try
            {
                if (CollectionView != null && CollectionView.CanRefresh())
                {
                    RefreshControl.BeginRefreshing();
                    await CollectionView.RefreshAsync();
                }
            }
            finally
            {
                RefreshControl.EndRefreshing();
            }
        }

        public sealed override nint NumberOfSections(UICollectionView collectionView)
        {
            if (CollectionView == null)
            {
                return 0;
            }

            // In grouped mode each top-level entry is a group, so three groups give three
            // sections; without group descriptions everything sits in one section.
            if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
            {
                return ((IReadOnlyCollection<object>)CollectionView).Count;
            }

            return 1;
        }

        public override nint GetItemsCount(UICollectionView collectionView, nint section)
        {
            // Grouped: the count of items inside the group at this section index; otherwise the
            // total count of top-level items.
            if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
            {
                return ((IReadOnlyCollection<object>)(((IReadOnlyList<object>)CollectionView)[(int)section] as ICollectionViewGroup<object, object>)).Count;
            }
            return ((IReadOnlyCollection<object>)CollectionView).Count;
        }

        /// <summary>
        /// Sealed; subclasses customize cells through GetItemCell, which receives the item resolved
        /// here with the same section and row rules as GetItemsCount.
        /// </summary>
        public sealed override UICollectionViewCell GetCell(UICollectionView collectionView, NSIndexPath indexPath)
        {
            if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
            {
                var group = ((IReadOnlyList<object>)CollectionView)[indexPath.Section] as ICollectionViewGroup<object, object>;
                return GetItemCell(collectionView, indexPath, ((IReadOnlyList<object>)group)[indexPath.Row] as T);
            }

            return GetItemCell(collectionView, indexPath, ((IReadOnlyList<object>)CollectionView)[indexPath.Row] as T);
        }

        private void UpdateEmptyMessage()
        {
            // The null-conditional makes a missing CollectionView compare as false, so the empty
            // label is shown; in grouped mode the count is the number of groups.
            if (((IReadOnlyCollection<object>)CollectionView)?.Count > 0)
            {
                UICollectionView.BackgroundView = null;
            }
            else
            {
                UICollectionView.BackgroundView = EmptyMessageLabel;
            }
        }

        private async Task LoadMoreItemsAsync()
        {
            // Scrolled calls this on every scroll event past its threshold, so this check decides
            // whether a load starts at all.
            if (CollectionView != null && CollectionView.CanLoadMoreItems())
            {
                try
                {
                    await CollectionView.LoadMoreItemsAsync();
                }
                catch
                {
                    UICollectionView.ReloadData();
                }
            }
            // Runs whether or not a load happened, so the spinner hides once CanLoadMoreItems
            // turns false.
            UpdateActivityIndicatorVisibility();
        }

        private void UpdateActivityIndicatorVisibility()
        {
            if (CollectionViewLayout != null)
            {
                // The spinner is shown exactly while more items can be loaded; turning it on also
                // adds its height to the content size.
                CollectionViewLayout.ShowActivityIndicator = CollectionView != null && CollectionView.CanLoadMoreItems();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Top-level changes are group insertions or removals when grouping is on, and item
            // changes in the single section 0 otherwise; changes inside a group arrive through
            // OnGroupItemsChanged instead.
            if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
            {
                UdpateSections(e);
            }
            else
            {
                UpdateRows(0, e);
            }

            UpdateEmptyMessage();
            UpdateActivityIndicatorVisibility();
        }

        /// <summary>
        /// Translates each action into the matching section call, one section per changed group.
        /// Example: an Add at NewStartingIndex 2 with 3 new groups inserts sections 2, 3 and 4.
        /// </summary>
        private void UdpateSections(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var insertIndexSet = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
                    UICollectionView.InsertSections(insertIndexSet);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    var deleteIndexSet = NSIndexSet.FromNSRange(new NSRange(e.OldStartingIndex, e.OldItems.Count));
                    UICollectionView.DeleteSections(deleteIndexSet);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    var reloadIndexSet = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
                    UICollectionView.ReloadSections(reloadIndexSet);
                    break;

                case NotifyCollectionChangedAction.Move:
                    UICollectionView.MoveSection(e.OldStartingIndex, e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    UICollectionView.ReloadData();
                    break;
            }

            // The set of groups has changed, so subscriptions are rebuilt to match the new section
            // order.
            RecreateGroups();
        }

        /// <summary>
        /// The same translation for rows inside one section. Example: a Remove at OldStartingIndex
        /// 5 with 2 old items in section 0 deletes rows 5 and 6; a Reset reloads only that section.
        /// </summary>
        private void UpdateRows(int section, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var insertIndexPaths = Enumerable.Range(e.NewStartingIndex, e.NewItems.Count).Select(i => NSIndexPath.Create(section, i)).ToArray();
                    UICollectionView.InsertItems(insertIndexPaths);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    var deleteIndexPaths = Enumerable.Range(e.OldStartingIndex, e.OldItems.Count).Select(i => NSIndexPath.Create(section, i)).ToArray();
                    UICollectionView.DeleteItems(deleteIndexPaths);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    var reloadIndexPaths = Enumerable.Range(e.NewStartingIndex, e.NewItems.Count).Select(i => NSIndexPath.Create(section, i)).ToArray();
                    UICollectionView.ReloadItems(reloadIndexPaths);
                    break;

                case NotifyCollectionChangedAction.Move:
                    UICollectionView.MoveItem(NSIndexPath.Create(section, e.OldStartingIndex), NSIndexPath.Create(section, e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    UICollectionView.ReloadSections(NSIndexSet.FromIndex(section));
                    break;
            }
        }

        /// <summary>
        /// Group descriptions changed: rebuilds group subscriptions and switches section headers on
        /// or off.
        /// </summary>
        private void OnGroupChanged(object sender, EventArgs e)
        {
            RecreateGroups();
            UpdateHeaderSize();
        }

        /// <summary>
        /// A zero reference size makes the flow layout omit headers; 50 by 50 reserves header space
        /// when grouping is active.
        /// </summary>
        private void UpdateHeaderSize()
        {
            if (CollectionViewLayout != null)
            {
                if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
                {
                    CollectionViewLayout.HeaderReferenceSize = new CGSize(50, 50);
                }
                else
                {
                    CollectionViewLayout.HeaderReferenceSize = new CGSize(0, 0);
                }
            }
        }

        private void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The sender's position in _groups is its section number; a group no longer in the
            // list gives -1 and its change is ignored.
            var index = _groups.IndexOf(sender as ICollectionViewGroup<object, object>);
            if (index >= 0)
            {
                UpdateRows(index, e);
            }
        }

        /// <summary>
        /// Detach, rebuild, attach must run in this order: detaching after UpdateGroups would miss
        /// the old groups and leave their handlers attached.
        /// </summary>
        private void RecreateGroups()
        {
            DettachFromGroupItemChanges();
            UpdateGroups();
            AttachToGroupItemChanges();
        }

        private void UpdateGroups()
        {
            // Enumerates the top-level entries and keeps only those that are groups, preserving
            // their order.
            _groups = CollectionView.OfType<ICollectionViewGroup<object, object>>().ToList();
        }

        private void AttachToGroupItemChanges()
        {
            foreach (var group in _groups)
            {
                ((INotifyCollectionChanged)group).CollectionChanged += OnGroupItemsChanged;
            }
        }

        private void DettachFromGroupItemChanges()
        {
            foreach (var group in _groups)
            {
                ((INotifyCollectionChanged)group).CollectionChanged -= OnGroupItemsChanged;
            }
        }

        /// <summary>
        /// Only section headers in grouped mode get a view, built by GetGroupCell from the group at
        /// that section; other kinds return null.
        /// </summary>
        public override UICollectionReusableView GetViewForSupplementaryElement(UICollectionView collectionView, NSString elementKind, NSIndexPath indexPath)
        {
            if (elementKind == UICollectionElementKindSectionKey.Header && CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
            {
                return GetGroupCell(collectionView, indexPath, ((IReadOnlyList<object>)CollectionView)[indexPath.Section] as ICollectionViewGroup<object, object>);
            }
            return null;
        }

        public override async void Scrolled(UIScrollView scrollView)
        {
            // Loads more when the visible bottom edge comes within 50 points of the content end.
            // Example: content height 1000, frame height 600 and offset 360 give 960 > 950, so a
            // load is requested; the content height includes the 50-point spinner area while it is
            // shown.
            if (UICollectionView.ContentOffset.Y + UICollectionView.Frame.Height > UICollectionView.ContentSize.Height - 50)
            {
                await LoadMoreItemsAsync();
            }
        }
    }
}
