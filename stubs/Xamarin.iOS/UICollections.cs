// Stand-in for Xamarin.iOS's table and collection views: ReloadData (and every insert, delete, move or reload,
// which reload all here) asks the source for its sections, rows and cells and keeps them (Cells, HeaderTitles,
// SupplementaryViews), so tests can check what would be shown. The flow layout stacks items in one column.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace Foundation
{
    public class NSIndexPath : NSObject
    {
        private readonly int[] _indexes;
        private NSIndexPath(int[] indexes) { _indexes = indexes; }
        public static NSIndexPath Create(params int[] indexes) => new NSIndexPath(indexes);
        public static NSIndexPath FromRowSection(nint row, nint section) => new NSIndexPath(new[] { (int)section, (int)row });
        public static NSIndexPath FromItemSection(nint item, nint section) => FromRowSection(item, section);
        public int Section => _indexes.Length > 0 ? _indexes[0] : 0;
        public int Row => _indexes.Length > 1 ? _indexes[1] : 0;
        public int Item => Row;
        public nint Length => _indexes.Length;
        public override bool Equals(object o) => o is NSIndexPath p && p._indexes.SequenceEqual(_indexes);
        public override int GetHashCode() => _indexes.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "[" + string.Join(",", _indexes) + "]";
    }

    public class NSIndexSet : NSObject
    {
        private readonly List<nuint> _indexes;
        private NSIndexSet(IEnumerable<nuint> indexes) { _indexes = indexes.ToList(); }
        public static NSIndexSet FromIndex(nint index) => new NSIndexSet(new[] { (nuint)(int)index });
        public static NSIndexSet FromNSRange(NSRange range) => new NSIndexSet(Enumerable.Range((int)range.Location, (int)range.Length).Select(i => (nuint)i));
        public nuint Count => (nuint)_indexes.Count;
        public nuint[] ToArray() => _indexes.ToArray();
    }
}

namespace UIKit
{
    public enum UITableViewSellaRex { Default, Value1, Value2, Subtitle }
    public enum UITableViewCellSeparatorStyle { None, SingleLine, SingleLineEtched }
    public enum UITableViewRowAnimation { Fade, Right, Left, Top, Bottom, None, Middle, Automatic = 100 }
    public enum UIActivityIndicatorViewStyle { WhiteLarge, White, Gray, Medium = 100, Large = 101 }
    public enum UICollectionElementKindSection { Header, Footer }

    public static class UICollectionElementKindSectionKey
    {
        public static readonly NSString Header = new NSString("UICollectionElementKindSectionHeader");
        public static readonly NSString Footer = new NSString("UICollectionElementKindSectionFooter");
    }

    public class UIActivityIndicatorView : UIView
    {
        public UIActivityIndicatorView() { }
        public UIActivityIndicatorView(CGRect frame) : base(frame) { }
        public UIActivityIndicatorViewStyle ActivityIndicatorViewStyle { get; set; }
        public bool IsAnimating { get; private set; }
        public void StartAnimating() => IsAnimating = true;
        public void StopAnimating() => IsAnimating = false;
    }

    public class UITableViewCell : UIView
    {
        public UITableViewCell() : this(UITableViewSellaRex.Default, (string)null) { }
        public UITableViewCell(UITableViewSellaRex style, string reuseIdentifier)
        {
            Frame = new CGRect(0, 0, 320, 44);
            ReuseIdentifier = reuseIdentifier;
            AddSubview(ContentView);
            ContentView.AddSubview(TextLabel);
            if (style != UITableViewSellaRex.Default) ContentView.AddSubview(DetailTextLabel);
        }
        public string ReuseIdentifier { get; }
        public UIView ContentView { get; } = new UIView();
        public UILabel TextLabel { get; } = new UILabel();
        public UILabel DetailTextLabel { get; } = new UILabel();
        public UIImageView ImageView { get; } = new UIImageView();
        public UIView SelectedBackgroundView { get; set; }
        public UIEdgeInsets SeparatorInset { get; set; }
        public bool PreservesSuperviewLayoutMargins { get; set; }
    }

    public abstract class UITableViewSource : NSObject
    {
        public virtual nint NumberOfSections(UITableView tableView) => 1;
        public abstract nint RowsInSection(UITableView tableview, nint section);
        public abstract UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath);
        public virtual string TitleForHeader(UITableView tableView, nint section) => null;
        public virtual void RowSelected(UITableView tableView, NSIndexPath indexPath) { }
        public virtual void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath) { }
        public virtual void Scrolled(UIScrollView scrollView) { }
    }

    public class UITableView : UIScrollView
    {
        public UITableView() { }
        public UITableView(CGRect frame) : base(frame) { }
        private UITableViewSource _source;
        public UITableViewSource Source { get => _source; set { _source = value; ReloadData(); } }
        public UITableViewCellSeparatorStyle SeparatorStyle { get; set; } = UITableViewCellSeparatorStyle.SingleLine;
        public UIView BackgroundView { get; set; }
        public nfloat RowHeight { get; set; } = 44;
        /// <summary>The cells of the last reload, by section.</summary>
        public List<List<UITableViewCell>> Cells { get; } = new List<List<UITableViewCell>>();
        public List<string> HeaderTitles { get; } = new List<string>();
        public int Reloads { get; private set; }
        public UITableViewCell DequeueReusableCell(string identifier) => null;
        public bool Editing { get; set; }
        public NSIndexPath IndexPathForSelectedRow { get; private set; }
        public void SelectRow(NSIndexPath indexPath, bool animated, UITableViewScrollPosition scrollPosition) => IndexPathForSelectedRow = indexPath;
        public void DeselectRow(NSIndexPath indexPath, bool animated) { if (Equals(IndexPathForSelectedRow, indexPath)) IndexPathForSelectedRow = null; }
        public UITableViewCell DequeueReusableCell(NSString identifier) => null;
        public void ReloadData()
        {
            Reloads++;
            Cells.Clear();
            HeaderTitles.Clear();
            if (_source == null) return;
            var sections = (int)_source.NumberOfSections(this);
            for (int s = 0; s < sections; s++)
            {
                HeaderTitles.Add(_source.TitleForHeader(this, s));
                var rows = (int)_source.RowsInSection(this, s);
                var cells = new List<UITableViewCell>();
                Cells.Add(cells);
                for (int r = 0; r < rows; r++)
                    cells.Add(_source.GetCell(this, NSIndexPath.FromRowSection(r, s)));
            }
        }
        public void InsertSections(NSIndexSet sections, UITableViewRowAnimation animation) => ReloadData();
        public void DeleteSections(NSIndexSet sections, UITableViewRowAnimation animation) => ReloadData();
        public void ReloadSections(NSIndexSet sections, UITableViewRowAnimation animation) => ReloadData();
        public void MoveSection(nint fromSection, nint toSection) => ReloadData();
        public void InsertRows(NSIndexPath[] atIndexPaths, UITableViewRowAnimation animation) => ReloadData();
        public void DeleteRows(NSIndexPath[] atIndexPaths, UITableViewRowAnimation animation) => ReloadData();
        public void ReloadRows(NSIndexPath[] atIndexPaths, UITableViewRowAnimation animation) => ReloadData();
        public void MoveRow(NSIndexPath fromIndexPath, NSIndexPath toIndexPath) => ReloadData();
    }

    public class UICollectionReusableView : UIView
    {
        public UICollectionReusableView() { }
        public UICollectionReusableView(CGRect frame) : base(frame) { }
        public virtual void ApplyLayoutAttributes(UICollectionViewLayoutAttributes layoutAttributes) => Frame = layoutAttributes.Frame;
    }

    public class UICollectionViewCell : UICollectionReusableView
    {
        public UICollectionViewCell() { AddSubview(ContentView); }
        public UICollectionViewCell(CGRect frame) : base(frame) { AddSubview(ContentView); }
        public UIView ContentView { get; } = new UIView();
    }

    public class UICollectionViewLayoutAttributes : NSObject
    {
        public CGRect Frame { get; set; }
        public CGSize Size { get => Frame.Size; set => Frame = new CGRect(Frame.Location, value); }
        public NSIndexPath IndexPath { get; set; }
        public string RepresentedElementKind { get; set; }
        public static T CreateForDecorationView<T>(NSString kind, NSIndexPath indexPath) where T : UICollectionViewLayoutAttributes, new()
            => new T { RepresentedElementKind = kind, IndexPath = indexPath };
    }

    public class UICollectionViewLayout : NSObject
    {
        public UICollectionView CollectionView { get; internal set; }
        private readonly Dictionary<string, Type> _decorations = new Dictionary<string, Type>();
        public void RegisterClassForDecorationView(Type type, NSString kind) => _decorations[kind] = type;
        public virtual void PrepareLayout() { }
        public virtual void InvalidateLayout() { }
        public virtual CGSize CollectionViewContentSize => CGSize.Empty;
        public virtual UICollectionViewLayoutAttributes[] LayoutAttributesForElementsInRect(CGRect rect) => new UICollectionViewLayoutAttributes[0];
        public virtual UICollectionViewLayoutAttributes LayoutAttributesForDecorationView(NSString kind, NSIndexPath indexPath) => null;
    }

    /// <summary>One column: each section's header, then its items, one below the other.</summary>
    public class UICollectionViewFlowLayout : UICollectionViewLayout
    {
        public CGSize ItemSize { get; set; } = new CGSize(50, 50);
        public CGSize HeaderReferenceSize { get; set; }
        public CGSize EstimatedItemSize { get; set; }
        public nfloat MinimumLineSpacing { get; set; } = 10;
        public nfloat MinimumInteritemSpacing { get; set; } = 10;
        public UIEdgeInsets SectionInset { get; set; }
        public override CGSize CollectionViewContentSize
        {
            get
            {
                var cv = CollectionView;
                if (cv?.Source == null) return CGSize.Empty;
                nfloat h = 0;
                var sections = (int)cv.Source.NumberOfSections(cv);
                for (int s = 0; s < sections; s++)
                {
                    var items = (int)cv.Source.GetItemsCount(cv, s);
                    h += HeaderReferenceSize.Height + SectionInset.Top + SectionInset.Bottom + items * ItemSize.Height + Math.Max(0, items - 1) * MinimumLineSpacing;
                }
                return new CGSize(cv.Bounds.Width, h);
            }
        }
    }

    public abstract class UICollectionViewSource : UIScrollViewDelegate
    {
        public virtual nint NumberOfSections(UICollectionView collectionView) => 1;
        public abstract nint GetItemsCount(UICollectionView collectionView, nint section);
        public abstract UICollectionViewCell GetCell(UICollectionView collectionView, NSIndexPath indexPath);
        public virtual UICollectionReusableView GetViewForSupplementaryElement(UICollectionView collectionView, NSString elementKind, NSIndexPath indexPath) => null;
        public virtual void ItemSelected(UICollectionView collectionView, NSIndexPath indexPath) { }
    }

    public class UIScrollViewDelegate : NSObject
    {
        public virtual void Scrolled(UIScrollView scrollView) { }
    }

    public class UICollectionView : UIScrollView
    {
        private readonly Dictionary<string, Type> _cellClasses = new Dictionary<string, Type>();
        private readonly Dictionary<string, Type> _supplementaryClasses = new Dictionary<string, Type>();
        private UICollectionViewLayout _layout;
        private UICollectionViewSource _source;
        public UICollectionView(CGRect frame, UICollectionViewLayout layout) : base(frame) { CollectionViewLayout = layout; }
        public UICollectionViewLayout CollectionViewLayout { get => _layout; set { _layout = value; if (value != null) value.CollectionView = this; } }
        public UICollectionViewSource Source { get => _source; set { _source = value; ReloadData(); } }
        public UIView BackgroundView { get; set; }
        /// <summary>The cells of the last reload, by section, and the section headers.</summary>
        public List<List<UICollectionViewCell>> Cells { get; } = new List<List<UICollectionViewCell>>();
        public List<UICollectionReusableView> SupplementaryViews { get; } = new List<UICollectionReusableView>();
        public void RegisterClassForCell(Type cellType, string reuseIdentifier) => _cellClasses[reuseIdentifier] = cellType;
        public void RegisterClassForSupplementaryView(Type type, UICollectionElementKindSection kind, string identifier) => _supplementaryClasses[kind + identifier] = type;
        private static object Make(Type t, CGRect frame) => t.GetConstructor(new[] { typeof(CGRect) }) != null ? Activator.CreateInstance(t, frame) : Activator.CreateInstance(t);
        public UICollectionReusableView DequeueReusableCell(string reuseIdentifier, NSIndexPath indexPath)
            => _cellClasses.TryGetValue(reuseIdentifier, out var t) ? (UICollectionReusableView)Make(t, new CGRect(CGPoint.Empty, (_layout as UICollectionViewFlowLayout)?.ItemSize ?? CGSize.Empty)) : null;
        public UICollectionReusableView DequeueReusableSupplementaryView(UICollectionElementKindSection kind, string identifier, NSIndexPath indexPath)
            => _supplementaryClasses.TryGetValue(kind + identifier, out var t) ? (UICollectionReusableView)Make(t, new CGRect(0, 0, Bounds.Width, Math.Max(30, (double)((_layout as UICollectionViewFlowLayout)?.HeaderReferenceSize.Height ?? 0)))) : null;
        public void ReloadData()
        {
            Cells.Clear();
            SupplementaryViews.Clear();
            if (_source == null) return;
            _layout?.PrepareLayout();
            var sections = (int)_source.NumberOfSections(this);
            for (int s = 0; s < sections; s++)
            {
                var header = _source.GetViewForSupplementaryElement(this, UICollectionElementKindSectionKey.Header, NSIndexPath.FromItemSection(0, s));
                if (header != null) SupplementaryViews.Add(header);
                var items = (int)_source.GetItemsCount(this, s);
                var cells = new List<UICollectionViewCell>();
                Cells.Add(cells);
                for (int i = 0; i < items; i++)
                    cells.Add(_source.GetCell(this, NSIndexPath.FromItemSection(i, s)));
            }
            ContentSize = _layout?.CollectionViewContentSize ?? CGSize.Empty;
        }
        public void InsertSections(NSIndexSet sections) => ReloadData();
        public void DeleteSections(NSIndexSet sections) => ReloadData();
        public void ReloadSections(NSIndexSet sections) => ReloadData();
        public void MoveSection(nint section, nint newSection) => ReloadData();
        public void InsertItems(NSIndexPath[] indexPaths) => ReloadData();
        public void DeleteItems(NSIndexPath[] indexPaths) => ReloadData();
        public void ReloadItems(NSIndexPath[] indexPaths) => ReloadData();
        public void MoveItem(NSIndexPath indexPath, NSIndexPath newIndexPath) => ReloadData();
    }
}
