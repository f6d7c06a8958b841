using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.WPF.DataCollection;
using C1.WPF.Grid;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.Grid on Mono: its grid control, panels and cell views need PresentationFramework, which Mono lacks. The
    // cell range that the grid selects, scrolls into view and finds its cells to refresh with (each panel takes the
    // part of a range that it displays) is plain logic and runs without it.
    public class C1WPFGridTests
    {
        [Fact]
        public void RangesMeetOnHalfOpenBoundsAndGiveThePartEachPanelShows()
        {
            var range = new GridControlRange(2, 0, 5, 3);           // rows 2..6, columns 0..2
            var displayed = new GridControlRange(4, 1, 6, 10);      // rows 4..9, columns 1..10

            var shown = range.Intersection(displayed);
            Assert.Equal(new GridControlRange(4, 1, 3, 2), shown);
            Assert.Equal(new[] { 4, 5, 6 }, shown.Rows.ToArray());

            // the row after the last one is outside: nothing to refresh there
            Assert.Null(range.Intersection(new GridControlRange(7, 0, 3, 3)));
            Assert.False(GridControlRange.Empty.Intersects(GridControlRange.Empty));
        }

        [Fact]
        public void CellsAreListedRowByRowAndSubtractionKeepsTheSideOutsideTheRemovedRange()
        {
            var range = new GridControlRange(0, 0, 2, 2);
            Assert.Equal(new[] { "(0,0)", "(0,1)", "(1,0)", "(1,1)" },
                range.Cells.Select(c => "(" + c.Row + "," + c.Column + ")").ToArray());

            var columns = new GridControlRange(0, 0, 1, 10);
            Assert.Equal(new GridControlRange(0, 0, 1, 4), columns.SubstractColumns(new GridControlRange(0, 4, 1, 2)));
            Assert.Equal(new GridControlRange(0, 3, 1, 7), columns.SubstractColumns(new GridControlRange(0, 0, 1, 3)));
            Assert.Equal(new GridControlRange(0, 0, 6, 10), columns.Union(new GridControlRange(5, 2, 1, 1)));
        }

        [Fact]
        public void CellKindsSplitIntoRowAndColumnKindsAndMergeByTheirOwnSetting()
        {
            // every cell kind is found again from its row and column kinds
            foreach (GridCellType type in System.Enum.GetValues(typeof(GridCellType)))
                Assert.Equal(type, GridCellTypeEx.Create(type.GetRowType(), type.GetColumnType()));

            Assert.True(GridAllowMerging.All.CanMergeCellType(GridCellType.TopLeft));
            Assert.False(GridAllowMerging.ColumnHeaders.CanMergeCellType(GridCellType.TopLeft));
            Assert.True(GridAllowMerging.All.CanMergeCellType(GridCellType.ColumnFooter));
            Assert.True(GridAllowMerging.ColumnFooters.CanMergeCellType(GridCellType.ColumnFooter));
            Assert.False(GridAllowMerging.AllHeaders.CanMergeCellType(GridCellType.Cell));

            Assert.True((GridDetailVisibilityMode.ExpandMultiple | GridDetailVisibilityMode.Selection).UseSelection());
            Assert.True(GridDetailVisibilityMode.Selection.IsSingle());
            Assert.False(GridHeadersVisibility.Column.Has(GridHeadersVisibility.All));
        }

        // The FlexGrid's cell range (the UWP core's, joined): corners given in any order, the inclusive bounds its
        // merging and selection test cells against, its cells listed row by row.
        [Fact]
        public void FlexGridCellRangesTakeTheirCornersInAnyOrderAndIncludeBothBounds()
        {
            var range = new GridCellRange(3, 2, 1, 0);              // rows 1..3, columns 0..2
            Assert.Equal(new GridCellRange(1, 0, 3, 2), range);
            Assert.Equal("(1,0)->(3,2)", range.ToString());
            Assert.True(range.Contains(3, 2));
            Assert.False(range.Contains(4, 2));
            Assert.True(range.Contains(new GridCellRange(2, 1, 3, 2)));
            Assert.True(range.Intersects(new GridCellRange(0, 2, 1, 5)));
            Assert.False(range.Intersects(new GridCellRange(0, 3, 5, 5)));
            Assert.Equal(new[] { "(1,0)", "(1,1)", "(1,2)" }, range.Cells.Take(3).Select(c => c.ToString()).ToArray());
        }

        // the FlexGrid shows a plain list through the list's WPF view, which is no list
        // (FlexGrid.cs: C1CollectionViewDataCollection over CollectionViewSource.GetDefaultView). Its rows read that data
        // collection by index (GridBoundRow) and are made again on its changes: a row added to the list and a header
        // sort in the view must show there. The view is a stand-in (WPF's ListCollectionView needs PresentationFramework).
        [Fact]
        public void TheGridsDataCollectionFollowsTheListsViewThroughAddsAndSorts()
        {
            var list = new ObservableCollection<string> { "b", "c", "a" };
            var view = new ListView(list);
            C1.DataCollection.IDataCollection<object> rows = new C1CollectionViewDataCollection(view);
            var changes = 0;
            rows.CollectionChanged += (s, e) => changes++;

            list.Add("d");                                          // program 462's Search adds to its bound list
            Assert.Equal(4, rows.Count);
            Assert.Equal("d", rows[3]);

            using (view.DeferRefresh())                              // the header tap's sort, as FlexGrid.Wpf.cs sets it
                view.SortDescriptions.Add(new SortDescription("", ListSortDirection.Descending));
            Assert.Equal(new object[] { "d", "c", "b", "a" }, Enumerable.Range(0, rows.Count).Select(i => rows[i]).ToArray());
            Assert.Equal(2, changes);
        }

        // WPF's view of a list as far as the grid uses it: the list's items in the order of the first sort description
        // (by the item itself), each change of the list passed on, a reset when its sort is refreshed.
        sealed class ListView : ICollectionView
        {
            readonly ObservableCollection<string> _list;
            public ListView(ObservableCollection<string> list) { _list = list; list.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e); }
            public event NotifyCollectionChangedEventHandler CollectionChanged;
            public SortDescriptionCollection SortDescriptions { get; } = new SortDescriptionCollection();
            public IEnumerator GetEnumerator() => (SortDescriptions.Count == 0 ? (System.Collections.Generic.IEnumerable<string>)_list : SortDescriptions[0].Direction == ListSortDirection.Ascending
                ? _list.OrderBy(s => s, StringComparer.Ordinal) : _list.OrderByDescending(s => s, StringComparer.Ordinal)).GetEnumerator();
            public void Refresh() => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            public IDisposable DeferRefresh() => new Deferral(this);
            sealed class Deferral : IDisposable { readonly ListView _v; public Deferral(ListView v) { _v = v; } public void Dispose() => _v.Refresh(); }
            public IEnumerable SourceCollection => _list;
            public bool CanFilter => false;
            public bool CanGroup => false;
            public bool CanSort => true;
            public CultureInfo Culture { get; set; }
            public object CurrentItem => null;
            public int CurrentPosition => -1;
            public Predicate<object> Filter { get; set; }
            public ObservableCollection<GroupDescription> GroupDescriptions { get; } = new ObservableCollection<GroupDescription>();
            public ReadOnlyObservableCollection<object> Groups => null;
            public bool IsCurrentAfterLast => false;
            public bool IsCurrentBeforeFirst => true;
            public bool IsEmpty => _list.Count == 0;
            public event EventHandler CurrentChanged { add { } remove { } }
            public event CurrentChangingEventHandler CurrentChanging { add { } remove { } }
            public bool Contains(object item) => _list.Contains(item);
            public bool MoveCurrentTo(object item) => false;
            public bool MoveCurrentToFirst() => false;
            public bool MoveCurrentToLast() => false;
            public bool MoveCurrentToNext() => false;
            public bool MoveCurrentToPosition(int position) => false;
            public bool MoveCurrentToPrevious() => false;
        }
    }
}
