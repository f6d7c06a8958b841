using System.Collections.Generic;
using System.Threading.Tasks;
using C1.CollectionView;
using System.Linq;
using C1.iOS.Grid;
using CoreGraphics;
using UIKit;
using Xunit;

namespace Core.Tests
{
    public class C1iOSGridTests
    {
        class Entry : GridRowCol { }

        public class City
        {
            public string Name { get; set; }
            public string Country { get; set; }
            public int Population { get; set; }
        }

        static List<City> Cities() => new List<City>
        {
            new City { Name = "Lyon", Country = "France", Population = 520 },
            new City { Name = "Porto", Country = "Portugal", Population = 230 },
            new City { Name = "Paris", Country = "France", Population = 2100 },
            new City { Name = "Lisbon", Country = "Portugal", Population = 545 },
        };

        static (FlexGrid grid, UIViewController root) Show(IEnumerable<City> items)
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var grid = new FlexGrid { Frame = new CGRect(0, 0, 320, 480) };
            grid.ItemsSource = items;
            root.View.AddSubview(grid);
            return (grid, root);
        }

        [Fact]
        public void GridBindsToAListAndGeneratesItsColumns()
        {
            var (grid, _) = Show(Cities());
            Assert.Equal(new[] { "Name", "Country", "Population" }, grid.Columns.Select(c => c.Binding));
            Assert.Equal(4, grid.Rows.Count);
            Assert.Equal("Porto", grid[1, 0]);
        }

        static string[] Names(FlexGrid grid) =>
            grid.Rows.OfType<GridBoundRow>().Select(r => ((City)r.DataItem).Name).ToArray();

        [Fact]
        public async Task GridFollowsItsCollectionViewWhenSortedFilteredAndGrouped()
        {
            var (grid, _) = Show(Cities());

            await grid.CollectionView.SortAsync("Population", SortDirection.Descending);
            Assert.Equal(new[] { "Paris", "Lisbon", "Lyon", "Porto" }, Names(grid));

            await grid.CollectionView.FilterAsync("Country", FilterOperation.Equal, "France");
            Assert.Equal(new[] { "Paris", "Lyon" }, Names(grid));

            await grid.CollectionView.FilterAsync((FilterExpression)null);
            await grid.CollectionView.GroupAsync("Country");
            var groups = grid.Rows.OfType<GridGroupRow>().ToList();
            Assert.Equal(2, groups.Count);
            Assert.Equal(6, grid.Rows.Count);
            Assert.IsType<GridGroupRow>(grid.Rows[0]);
        }

        [Fact]
        public void GridSelectsAndEditsCellsThroughItsCursor()
        {
            var items = Cities();
            var (grid, _) = Show(items);
            grid.SelectionMode = GridSelectionMode.CellRange;
            grid.LayoutSubviews();

            grid.Select(new GridCellRange(1, 0, 2, 1));
            Assert.Equal(new GridCellRange(1, 0, 2, 1), grid.Selection);

            Assert.True(grid.StartEditing(0, 2));
            ((UITextField)grid.ActiveEditor).Text = "900";
            Assert.True(grid.FinishEditing());
            Assert.Equal(900, items[0].Population);
        }

        // A tap on a column header sorts by that column, ascending first, then descending.
        [Fact]
        public async Task TappingAColumnHeaderSortsByItsColumn()
        {
            var (grid, _) = Show(Cities());
            grid.LayoutSubviews();
            Drawn(grid);
            var panels = grid.Subviews[0].Subviews[0].Subviews[0].Subviews;
            var topHeader = panels[2];
            var tap = topHeader.GestureRecognizers.OfType<UITapGestureRecognizer>().First(r => (ulong)r.NumberOfTapsRequired == 1);
            var population = new CGPoint(270, 10);

            tap.Fire(UIGestureRecognizerState.Ended, population);
            await SortedAs(grid, "Porto");
            Assert.Equal(new[] { "Porto", "Lyon", "Lisbon", "Paris" }, Names(grid));

            Drawn(grid);
            tap.Fire(UIGestureRecognizerState.Ended, population);
            await SortedAs(grid, "Paris");
            Assert.Equal(new[] { "Paris", "Lisbon", "Lyon", "Porto" }, Names(grid));
        }

        // the header tap sorts asynchronously: waits (up to five seconds) until the expected name comes first (a read
        // while the sort rebuilds the view may see it half done, and is taken again)
        static async Task SortedAs(FlexGrid grid, string first)
        {
            for (int i = 0; i < 100 && FirstName(grid) != first; i++)
                await Task.Delay(50);
        }

        static string FirstName(FlexGrid grid)
        {
            try { return Names(grid).FirstOrDefault(); }
            catch (System.Exception) { return null; }
        }

        static string[] Drawn(FlexGrid grid)
        {
            var ctx = new CGContext();
            grid.Render(ctx);
            return ctx.Find("DrawText").Select(o => (string)o.Args[0]).ToArray();
        }

        // An edit that moves its row under the sort (Porto 230 -> 530, past Lyon) is committed when the next edit
        // starts on another row; that start completes at once, with its editor.
        [Fact]
        public async Task AnEditThatMovesASortedRowLeavesTheGridEditable()
        {
            var items = Cities();
            var (grid, _) = Show(items);
            grid.LayoutSubviews();
            await grid.CollectionView.SortAsync("Population", SortDirection.Ascending);

            Assert.True(grid.StartEditing(0, 2));
            ((UITextField)grid.ActiveEditor).Text = "530";
            Assert.True(grid.FinishEditing());

            Assert.True(grid.StartEditing(1, 1));
            Assert.Equal(new[] { "Lyon", "Porto", "Lisbon", "Paris" }, Names(grid));
            Assert.NotNull(grid.ActiveEditor);
        }

        // Porto's typed population (230 -> 600) moves it below Lyon and Lisbon when a double tap on Lyon's row
        // commits it; the editor then opens on Lyon, not on the row that took Lyon's place.
        [Fact]
        public async Task ADoubleTapAfterAnEditThatMovesASortedRowEditsTheTappedRow()
        {
            var (grid, _) = Show(Cities());
            grid.LayoutSubviews();
            await grid.CollectionView.SortAsync("Population", SortDirection.Ascending);
            Assert.True(grid.StartEditing(0, 2));
            ((UITextField)grid.ActiveEditor).Text = "600";
            Drawn(grid);

            var cells = grid.Subviews[0].Subviews[0].Subviews[0].Subviews[0];
            var doubleTap = cells.GestureRecognizers.OfType<UITapGestureRecognizer>().First(r => (ulong)r.NumberOfTapsRequired == 2);
            doubleTap.Fire(UIGestureRecognizerState.Ended, new CGPoint(170, 38 + 19));

            Assert.Equal(new[] { "Lyon", "Lisbon", "Porto", "Paris" }, Names(grid));
            Assert.Equal("France", ((UITextField)grid.ActiveEditor).Text);
        }

        [Fact]
        public void GridLaysOutAndDrawsItsHeadersAndCells()
        {
            var (grid, _) = Show(Cities());
            grid.LayoutSubviews();

            var texts = Drawn(grid);
            Assert.Equal(new[] { "Name", "Country", "Population" }, texts.Where(t => t == "Name" || t == "Country" || t == "Population").Distinct());
            Assert.Contains("Lisbon", texts);
            Assert.Contains("2,100", texts);
        }

        // Only the rows in and near the viewport get cells: scrolling far down draws those rows and no longer the first.
        [Fact]
        public void GridScrollsItsContentAndDrawsOnlyTheRowsInView()
        {
            var (grid, _) = Show(Enumerable.Range(0, 200).Select(i => new City { Name = "C" + i, Country = "X", Population = i }).ToList());
            grid.LayoutSubviews();
            Assert.Contains("C0", Drawn(grid));
            Assert.DoesNotContain("C150", Drawn(grid));

            grid.ScrollPosition = new CGPoint(0, 150 * 38);
            Assert.Equal(150 * 38, (double)grid.ScrollPosition.Y, 0);
            var texts = Drawn(grid);
            Assert.Contains("C150", texts);
            Assert.DoesNotContain("C0", texts);
            Assert.Contains("Name", texts);
        }

        // The grid's rows and columns find their position through Index: it must follow every insert, move,
        // removal and replacement, and be -1 for an entry that left the list.
        [Fact]
        public void RowColCollectionKeepsEachIndexAtItsPosition()
        {
            var list = new GridRowColCollection<Entry>();
            for (var i = 0; i < 6; i++)
                list.Add(new Entry());
            var inserted = new Entry();
            list.Insert(1, inserted);
            list.Move(2, 5);
            list.Move(5, 2);
            var removed = list[3];
            list.RemoveAt(3);
            var replaced = list[0];
            list[0] = new Entry();

            Assert.Equal(Enumerable.Range(0, list.Count), list.Select(e => e.Index));
            Assert.Equal(1, inserted.Index);
            Assert.Equal(-1, removed.Index);
            Assert.Equal(-1, replaced.Index);

            var first = list[0];
            list.Clear();
            Assert.Equal(-1, first.Index);
        }

        // A grid with no rows or columns yet sizes nothing, and does not throw.
        [Fact]
        public void AutoSizeOnAnEmptyGridDoesNothing()
        {
            var grid = new FlexGrid();
            Assert.Null(Record.Exception(() => grid.AutoSizeRows(0, 3)));
            Assert.Null(Record.Exception(() => grid.AutoSizeColumn(0)));
        }

        // A group header format may give a placeholder a format with a dot, as "{count:0.0}".
        [Fact]
        public async Task GroupHeadersTakeAFormatWithADot()
        {
            var (grid, _) = Show(Cities());
            grid.GroupHeaderFormat = "{value}: {count:0.0}";
            await grid.CollectionView.GroupAsync("Country");
            grid.LayoutSubviews();
            Assert.Contains("France: 2.0", Drawn(grid));
        }

        // Items whose key is null are passed over when a key is looked up.
        [Fact]
        public void DataMapPassesOverAnItemWithANullKey()
        {
            var cities = Cities();
            cities[0].Country = null;
            var map = new GridDataMap { ItemsSource = cities, SelectedValuePath = "Country", DisplayMemberPath = "Name" };
            Assert.Equal("Porto", map.GetDisplayValue("Portugal"));
        }

        // A second column header row added to a grid with a selection leaves the selected cells as they are.
        [Fact]
        public void AColumnHeaderRowAddedLeavesTheSelectionAlone()
        {
            var (grid, _) = Show(Cities());
            grid.SelectionMode = GridSelectionMode.CellRange;
            grid.LayoutSubviews();
            grid.Select(new GridCellRange(1, 0, 2, 1));

            grid.ColumnHeaders.Rows.Add(new GridRow());

            Assert.Equal(new GridCellRange(1, 0, 2, 1), grid.Selection);
        }
    }
}
