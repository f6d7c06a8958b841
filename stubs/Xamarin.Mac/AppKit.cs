// Stand-in for Xamarin.Mac's AppKit: views, text fields, the progress indicator and the table view with its columns,
// row views and data source. Nothing is drawn; the table view keeps the views its source makes for each row and column
// (reloading asks the source again, as does a new source), so that tests and examples can read what the table shows.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSColor : NSObject
    {
        public static NSColor Clear { get; } = new NSColor();
    }

    public class NSView : NSObject
    {
        public static readonly NSString BoundsChangedNotification = new NSString("NSViewBoundsDidChangeNotification");
        private readonly List<NSView> _subviews = new List<NSView>();

        public string Identifier { get; set; }
        public virtual CGRect Frame { get; set; }
        public CGRect Bounds => new CGRect(0, 0, Frame.Width, Frame.Height);
        public NSView Superview { get; private set; }
        public NSView[] Subviews => _subviews.ToArray();
        public bool PostsBoundsChangedNotifications { get; set; }

        public NSScrollView EnclosingScrollView
        {
            get
            {
                for (var v = Superview; v != null; v = v.Superview)
                    if (v is NSScrollView s)
                        return s;
                return null;
            }
        }

        public void AddSubview(NSView view)
        {
            view.Superview = this;
            _subviews.Add(view);
        }

        public void SetFrameSize(CGSize size) => Frame = new CGRect(Frame.X, Frame.Y, size.Width, size.Height);
        public void SetFrameOrigin(CGPoint origin) => Frame = new CGRect(origin.X, origin.Y, Frame.Width, Frame.Height);
        public virtual CGRect VisibleRect() => Bounds;
    }

    public class NSControl : NSView
    {
        public string StringValue { get; set; } = "";
    }

    /// <summary>A text field; <see cref="EndEditing"/> plays the user finishing an edit (AppKit raises EditingEnded with the notification as sender).</summary>
    public class NSTextField : NSControl
    {
        public NSColor BackgroundColor { get; set; }
        public bool Bordered { get; set; } = true;
        public bool Selectable { get; set; } = true;
        public bool Editable { get; set; }
        public event EventHandler EditingEnded;

        public void EndEditing(string text)
        {
            StringValue = text;
            EditingEnded?.Invoke(new NSNotification { Object = this }, EventArgs.Empty);
        }
    }

    public enum NSProgressIndicatorStyle { Bar, Spinning }

    public class NSProgressIndicator : NSView
    {
        public NSProgressIndicatorStyle Style { get; set; }
        public bool Animating { get; private set; }
        public void StartAnimation(NSObject sender) => Animating = true;
    }

    /// <summary>The clip view of a scroll view: its bounds are the visible part of the document.</summary>
    public class NSClipView : NSView
    {
        private CGPoint _origin;

        public override CGRect VisibleRect() => Superview is NSScrollView s ? new CGRect(_origin.X, _origin.Y, s.Frame.Width, s.Frame.Height) : Bounds;

        /// <summary>Scrolls the document to the point; the bounds' change is posted when the view posts it.</summary>
        public void ScrollToPoint(CGPoint point)
        {
            _origin = point;
            if (PostsBoundsChangedNotifications)
                NSNotificationCenter.DefaultCenter.PostNotificationName(BoundsChangedNotification, this);
        }
    }

    public class NSScrollView : NSView
    {
        public NSScrollView()
        {
            ContentView = new NSClipView();
            AddSubview(ContentView);
        }

        public NSClipView ContentView { get; }

        public NSView DocumentView
        {
            get { return ContentView.Subviews.FirstOrDefault(); }
            set { ContentView.AddSubview(value); }
        }
    }

    public class NSTableRowView : NSView
    {
    }

    public class NSTableColumn : NSObject
    {
        public string Title { get; set; }
        public string Identifier { get; set; }
        public NSSortDescriptor SortDescriptorPrototype { get; set; }
    }

    [Flags]
    public enum NSTableViewAnimation { None = 0, Fade = 1, Gap = 2, SlideUp = 0x10, SlideDown = 0x20, SlideLeft = 0x30, SlideRight = 0x40 }

    /// <summary>The table's data source and delegate in one, as Xamarin.Mac joins them.</summary>
    public class NSTableViewSource : NSObject
    {
        /// <summary>The object itself, as an observer is registered.</summary>
        public NSObject Self => this;
        public virtual nint GetRowCount(NSTableView tableView) => 0;
        public virtual bool IsGroupRow(NSTableView tableView, nint row) => false;
        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
        public virtual NSTableRowView GetRowView(NSTableView tableView, nint row) => null;
        public virtual nfloat GetRowHeight(NSTableView tableView, nint row) => tableView.RowHeight;
        public virtual void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors) { }
    }

    /// <summary>
    /// A table view: reloading asks the source for its rows, each row's view and height and, for each column (one
    /// view for a group row), the cell view; <see cref="Rows"/> keeps them. Setting the sort descriptors tells the source,
    /// as a click on a sortable column header does.
    /// </summary>
    public class NSTableView : NSControl
    {
        private readonly List<NSTableColumn> _columns = new List<NSTableColumn>();
        private NSSortDescriptor[] _sortDescriptors = new NSSortDescriptor[0];

        public class Row
        {
            public bool IsGroup { get; internal set; }
            public nfloat Height { get; internal set; }
            public NSTableRowView RowView { get; internal set; }
            public NSView[] Cells { get; internal set; }
        }

        public List<Row> Rows { get; } = new List<Row>();
        private NSTableViewSource _source;

        /// <summary>A new source fills the table, as AppKit asks a new data source for its rows.</summary>
        public NSTableViewSource Source
        {
            get { return _source; }
            set { _source = value; ReloadData(); }
        }
        public nfloat RowHeight { get; set; } = 17;

        public NSSortDescriptor[] SortDescriptors
        {
            get { return _sortDescriptors; }
            set
            {
                var old = _sortDescriptors;
                _sortDescriptors = value ?? new NSSortDescriptor[0];
                Source?.SortDescriptorsChanged(this, old);
            }
        }

        public NSTableColumn[] TableColumns() => _columns.ToArray();
        public void AddColumn(NSTableColumn column) => _columns.Add(column);
        public void RemoveColumn(NSTableColumn column) => _columns.Remove(column);

        /// <summary>No views are recycled here: the source makes a new one each time.</summary>
        public NSView MakeView(string identifier, NSObject owner) => null;

        public void ReloadData()
        {
            Rows.Clear();
            if (Source == null)
                return;
            var count = (long)Source.GetRowCount(this);
            for (long r = 0; r < count; r++)
                Rows.Add(MakeRow(r));
            UpdateHeight();
        }

        public void ReloadData(NSIndexSet rowIndexes, NSIndexSet columnIndexes)
        {
            foreach (var r in rowIndexes.ToArray())
            {
                var row = (int)(ulong)r;
                if (row < Rows.Count)
                    Rows[row] = MakeRow(row);
            }
        }

        public void InsertRows(NSIndexSet indexes, NSTableViewAnimation animation)
        {
            foreach (var r in indexes.ToArray().Select(i => (int)(ulong)i).OrderBy(i => i))
                Rows.Insert(Math.Min(r, Rows.Count), MakeRow(r));
            UpdateHeight();
        }

        public void RemoveRows(NSIndexSet indexes, NSTableViewAnimation animation)
        {
            foreach (var r in indexes.ToArray().Select(i => (int)(ulong)i).OrderByDescending(i => i))
                if (r < Rows.Count)
                    Rows.RemoveAt(r);
            UpdateHeight();
        }

        public nint RowForView(NSView view) => Rows.FindIndex(r => r.Cells.Contains(view));

        public nint ColumnForView(NSView view)
        {
            var row = Rows.FirstOrDefault(r => r.Cells.Contains(view));
            return row == null ? -1 : Array.IndexOf(row.Cells, view);
        }

        // the table is as tall as its rows
        private void UpdateHeight() => Frame = new CGRect(Frame.X, Frame.Y, Frame.Width, (nfloat)Rows.Sum(r => (double)r.Height));

        private Row MakeRow(long r)
        {
            var isGroup = Source.IsGroupRow(this, r);
            var cells = isGroup
                ? new[] { Source.GetViewForItem(this, null, r) }
                : _columns.Select(c => Source.GetViewForItem(this, c, r)).ToArray();
            return new Row { IsGroup = isGroup, Height = Source.GetRowHeight(this, r), RowView = Source.GetRowView(this, r), Cells = cells };
        }
    }
}

namespace Foundation
{
    public class NSSortDescriptor : NSObject
    {
        public NSSortDescriptor(string key, bool ascending) { Key = key; Ascending = ascending; }
        public string Key { get; }
        public bool Ascending { get; }
    }
}
