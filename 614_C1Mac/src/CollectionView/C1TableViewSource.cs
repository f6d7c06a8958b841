/*
 * Adapts any enumerable to an AppKit table view. The ItemsSource setter wraps the source in a
 * collection view when needed, subscribes to its change and group events, optionally builds one
 * column per public property of the item type, then reloads. The table pulls row counts, row kinds
 * and cell views through the NSTableViewSource overrides: collection entries that are groups
 * become group rows, and an extra trailing row with a spinner stands for items not yet loaded.
 * Each refresh, and scrolling near the bottom, asks the collection to load more, while change
 * events become row inserts, removals or full reloads.
 */
using AppKit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using C1.CollectionView;
using Foundation;
using System.Linq;
using ObjCRuntime;
using System.Threading.Tasks;
using C1.Mac.Core;

namespace C1.Mac.CollectionView
{
    public class C1TableViewSource : NSTableViewSource
    {
        /// <summary>
        /// Throws on a null table, and the table must already sit inside a scroll view, because its
        /// clip view is read right away.
        /// </summary>
        public C1TableViewSource(NSTableView tableView)
        {
            if (tableView == null)
            {
                throw new ArgumentNullException(nameof(tableView));
            }

            TableView = tableView;

            // Bounds changes of the clip view are routed to OnScrolled through a selector built
            // from its name, so the selector string and the Export attribute below must stay
            // identical.
            var p = TableView.EnclosingScrollView.ContentView;
            p.PostsBoundsChangedNotifications = true;
            NSNotificationCenter.DefaultCenter.AddObserver(
                Self, 
                new Selector(nameof(OnScrolled) + ":"), 
                NSView.BoundsChangedNotification,
                p);
        }

        /// <summary>
        /// Read only inside the ItemsSource setter, so changing it takes effect the next time a
        /// source is assigned.
        /// </summary>
        public bool AutoGenerateColumns { get; set; } = true;

        /// <summary>
        /// Used both to turn property values into cell text and to turn edited text back into
        /// property values.
        /// </summary>
        public IValueConverter Converter { get; set; } = new DefaultValueConverter();

        public NSTableView TableView { get; private set; }

        /// <summary>
        /// Reuse identifiers passed to MakeView, keeping item cells, group labels and the load-more
        /// row view in separate recycling pools.
        /// </summary>
        private const string CellIdentifier = "Cell";
        private const string GroupIdentifier = "Group";
        private const string OnDemandIdentifier = "OnDemand";

        private IEnumerable _itemsSource;

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Handlers are removed from the previous collection view first, so events from a
                // replaced source no longer reach this table.
                _itemsSource = value;

                if (CollectionView != null)
                {
                    CollectionView.CollectionChanged -= OnCollectionChanged;
                    if (CollectionView is ISupportGrouping csg)
                    {
                        csg.GroupChanged -= OnGroupChanged;
                    }
                    // At this point _groups still holds the previous collection's groups, which is
                    // what must be unsubscribed.
                    DettachFromGroupItemChanges();
                }
                
                if (value != null)
                {
                    // A source that already implements ICollectionView<object> is used directly,
                    // and anything else is wrapped in a new C1CollectionView.
                    CollectionView = value as ICollectionView<object>;

                    if (CollectionView == null)
                    {
                        var csi = new C1CollectionView<object>(value);
                        CollectionView = csi.AsPlain();
                    }

                    CollectionView.CollectionChanged += OnCollectionChanged;
                    if (CollectionView is ISupportGrouping sg)
                    {
                        sg.GroupChanged += OnGroupChanged;
                    }
                    // Groups are captured before attaching, so the subscriptions target the new
                    // collection's groups.
                    UpdateGroups();
                    AttachToGroupItemChanges();
                }
                else
                {
                    CollectionView = null;
                }
                
                // With a null source every column is removed and none are added.
                if (AutoGenerateColumns)
                {
                    GenerateColumns();
                }

                Refresh();
            }
        }

        /// <summary>
        /// Holds exactly the groups whose CollectionChanged is subscribed, so it must not be
        /// replaced without detaching first.
        /// </summary>
        private List<ICollectionViewGroup<object, object>> _groups = new List<ICollectionViewGroup<object, object>>();

        public ICollectionView<object> CollectionView { get; private set; }

        /// <summary>
        /// Fire-and-forget: reloads synchronously, then starts fetching the next page if the
        /// collection can load more.
        /// </summary>
        private async void Refresh()
        {
            TableView.ReloadData();
            await LoadMoreItems();
        }

        [Export(nameof(OnScrolled) + ":")]
        void OnScrolled(NSNotification obj)
        {
            var clipView = TableView.EnclosingScrollView.ContentView;
            var bounds = clipView.VisibleRect();
            // Triggers when the visible bottom comes within 100 points of the table's end, e.g. a
            // 1000-point table scrolled to a bottom of 920 passes 920 > 900. The returned task is
            // not awaited.
            if (bounds.Bottom > TableView.Bounds.Size.Height - 100)
            {
                LoadMoreItems();
            }
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            if (CollectionView == null)
            {
                return 0;
            }
            // Adds one row for loading when more items can load, e.g. 50 items give 51 rows, with
            // row 50 being the spinner row.
            return CollectionView.Count + (CollectionView.CanLoadMoreItems() ? 1 : 0);
        }

        public override bool IsGroupRow(NSTableView tableView, nint row)
        {
            // Rows at or past Count are the load-more row, which is never a group.
            if (row >= CollectionView.Count)
            {
                return false;
            }

            var item = CollectionView[(int)row];
            var group = item as ICollectionViewGroup<object, object>;
            return group != null;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            if (row < CollectionView.Count)
            {
                if (IsGroupRow(tableView, row))
                {
                    var group = CollectionView[(int)row] as ICollectionViewGroup<object, object>;
                    return GetGroupView(tableView, group);
                }
                else
                {
                    var item = CollectionView[(int)row];
                    return GetItemView(tableView, tableColumn, item);
                }
            }
            // The load-more row gets no cell view, so only its row view with the spinner is drawn.
            return null;
        }

        protected virtual NSView GetGroupView(NSTableView tableView, ICollectionViewGroup<object, object> group)
        {
            // Reuses a recycled label or creates a borderless, non-selectable one, then shows the
            // group's Group value as text.
            var view = tableView.MakeView(GroupIdentifier, this) as NSTextField;
            if (view == null)
            {
                view = new NSTextField();

                view.Identifier = GroupIdentifier;
                view.BackgroundColor = NSColor.Clear;
                view.Bordered = false;
                view.Selectable = false;
            }
            view.StringValue = group.Group.ToString();

            return view;
        }

        protected virtual NSView GetItemView(NSTableView tableView, NSTableColumn tableColumn, object item)
        {
            var view = tableView.MakeView(CellIdentifier, this) as NSTextField;
            // The edit handler is attached only when a field is first created, so recycled fields
            // keep a single subscription.
            if (view == null)
            {
                view = new NSTextField();

                view.Identifier = CellIdentifier;
                view.BackgroundColor = NSColor.Clear;
                view.Bordered = false;
                view.Selectable = false;
                view.EditingEnded += OnEditingEnded;
                view.Editable = true;
            }
            // The column identifier is used as a property name, which matches the columns built by
            // GenerateColumns.
            view.StringValue = item.GetPropertyValue<string>(tableColumn.Identifier, Converter);

            return view;
        }

        private void OnEditingEnded(object sender, EventArgs e)
        {
            // Locates the edited cell by its position in the table, maps the column to its
            // property name and writes the text back through the converter.
            var textField = ((sender as NSNotification).Object) as NSTextField;
            var row = TableView.RowForView(textField);
            var column = TableView.ColumnForView(textField);

            var tableColumn = TableView.TableColumns()[(int)column];
            var item = CollectionView[(int)row];

            try
            {
                item.SetPropertyValue(tableColumn.Identifier, textField.StringValue, Converter);
            }
            catch
            {
                // If writing fails, only that cell is reloaded, so it redisplays the value the
                // item actually holds.
                TableView.ReloadData(NSIndexSet.FromIndex(row), NSIndexSet.FromIndex(column));
            }
        }

        public override NSTableRowView GetRowView(NSTableView tableView, nint row)
        {
            // Only the trailing load-more row gets a custom row view, and returning null lets the
            // table use its default for the others.
            if(row >= CollectionView.Count)
            {
                var view = tableView.MakeView(OnDemandIdentifier, this) as OnDemandRowView;
                if (view == null)
                {
                    view = new OnDemandRowView();
                    view.Identifier = OnDemandIdentifier;
                }
                return view;
            }
            return null;
        }

        /// <summary>
        /// Row view whose spinning indicator animates from construction onward.
        /// </summary>
        private class OnDemandRowView : NSTableRowView
        {
            private NSProgressIndicator activityIndicator;

            public OnDemandRowView()
            {
                activityIndicator = new NSProgressIndicator();
                activityIndicator.Style = NSProgressIndicatorStyle.Spinning;
                activityIndicator.StartAnimation(this);
                this.AddSubview(activityIndicator);
            }

            public override CoreGraphics.CGRect Frame
            {
                get
                {
                    return base.Frame;
                }
                set
                {
                    base.Frame = value;
                    // The indicator is a square the height of the row, with its left edge at the
                    // horizontal middle, e.g. a 400×20 frame gives a 20×20 indicator at x = 200.
                    activityIndicator.SetFrameSize(new CoreGraphics.CGSize(value.Size.Height, value.Size.Height));
                    activityIndicator.SetFrameOrigin(new CoreGraphics.CGPoint(value.Size.Width / 2, 0));
                }
            }
        }

        public override nfloat GetRowHeight(NSTableView tableView, nint row)
        {
            // Group rows always use the table's default height, and every other row, including the
            // load-more row, goes through the overridable hook.
            if (IsGroupRow(tableView, row))
            {
                return tableView.RowHeight;
            }
            else
            {
                return GetItemRowHeight(tableView, row);
            }
        }

        /// <summary>
        /// Override point for item row heights, and the default matches group rows.
        /// </summary>
        protected virtual nfloat GetItemRowHeight(NSTableView tableView, nint row)
        {
            return tableView.RowHeight;
        }

        private async Task LoadMoreItems()
        {
            if (CollectionView != null && CollectionView.CanLoadMoreItems())
            {
                try
                {
                    await CollectionView.LoadMoreItemsAsync();
                }
                catch
                {
                    // A failed load is swallowed, and a full reload makes the table ask again for
                    // the row count and the load-more row.
                    TableView.ReloadData();
                }
            }
        }

        public async override void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors)
        {
            // Converts the table's current descriptors, set by clicking headers of columns that
            // received a prototype in GenerateColumns, into sort descriptions keyed by property
            // name, keeping their order.
            var sortDescriptors = tableView.SortDescriptors
                .Select(sd => new SortDescription(sd.Key, sd.Ascending ? SortDirection.Ascending : SortDirection.Descending))
                .ToArray();
            await CollectionView.SortAsync(sortDescriptors);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With grouping active, row positions include group entries, so the table is fully
            // reloaded and groups rebuilt, while ungrouped changes are applied row by row.
            if (CollectionView.CanGroup() && CollectionView.GetGroupDescriptions().Count > 0)
            {
                UdpateSections(e);
            }
            else
            {
                UpdateRows(0, e);
            }
        }

        private void UdpateSections(NotifyCollectionChangedEventArgs e)
        {
            TableView.ReloadData();
            // Rebuilt after the reload so subscriptions follow the group entries now present in
            // the collection.
            RecreateGroups();
        }

        private void UpdateRows(int section, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Maps the event's start index and item count to a row range, e.g. two
                        // items added at index 5 insert rows 5 and 6.
                        var indexSet = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
                        TableView.InsertRows(indexSet, NSTableViewAnimation.SlideDown);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        var indexSet = NSIndexSet.FromNSRange(new NSRange(e.OldStartingIndex, e.OldItems.Count));
                        TableView.RemoveRows(indexSet, NSTableViewAnimation.SlideUp);
                    }
                    break;

                // Replace, Move and Reset all fall back to a full reload.
                case NotifyCollectionChangedAction.Replace:
                    {
                        TableView.ReloadData();
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    {
                        TableView.ReloadData();
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    {
                        TableView.ReloadData();
                    }
                    break;
            }
        }

        private void OnGroupChanged(object sender, EventArgs e)
        {
            RecreateGroups();
        }

        private void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reloads only for groups currently tracked in _groups.
            int section = _groups.IndexOf(sender as ICollectionViewGroup<object, object>);
            if (section >= 0)
            {
                TableView.ReloadData();
            }
        }

        private void RecreateGroups()
        {
            // Order matters: detaching must use the old list before UpdateGroups replaces it, or
            // old groups keep their handlers.
            DettachFromGroupItemChanges();
            UpdateGroups();
            AttachToGroupItemChanges();
        }

        private void UpdateGroups()
        {
            // Enumerates the collection and keeps only entries that are groups.
            _groups = CollectionView.OfType<ICollectionViewGroup<object, object>>().ToList();
        }

        private void AttachToGroupItemChanges()
        {
            foreach (var g in _groups)
            {
                g.CollectionChanged += OnGroupItemsChanged;
            }
        }

        private void DettachFromGroupItemChanges()
        {
            foreach (var g in _groups)
            {
                g.CollectionChanged -= OnGroupItemsChanged;
            }
        }

        private void GenerateColumns()
        {
            // Every existing column is removed first, so generated columns fully replace any
            // designed ones.
            foreach (var col in TableView.TableColumns())
            {
                TableView.RemoveColumn(col);
            }

            if (CollectionView != null)
            {
                // Each public property becomes a column titled with its split name and identified
                // by its raw name, and gets an ascending sort prototype only when the collection
                // can sort by that property.
                foreach (var p in CollectionView.GetItemType().GetProperties())
                {
                    var column = new NSTableColumn();
                    column.Title = p.Name.SplitCamel();
                    column.Identifier = p.Name;
                    if (CollectionView.CanSort(p.Name))
                    {
                        column.SortDescriptorPrototype = new NSSortDescriptor(p.Name, true);
                    }

                    TableView.AddColumn(column);
                }
            }
        }
    }
}
