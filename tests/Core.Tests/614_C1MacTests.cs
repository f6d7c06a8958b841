using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using C1.CollectionView;
using C1.Mac.CollectionView;
using Foundation;
using Xunit;

namespace Core.Tests
{
    public class C1MacTests
    {
        // the cells' texts follow the current culture
        public C1MacTests() => System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

        public class Product
        {
            public string Name { get; set; }
            public string Category { get; set; }
            public double UnitPrice { get; set; }
        }

        static List<Product> Products() => new List<Product>
        {
            new Product { Name = "Tea", Category = "Drinks", UnitPrice = 4.5 },
            new Product { Name = "Bread", Category = "Bakery", UnitPrice = 2 },
            new Product { Name = "Coffee", Category = "Drinks", UnitPrice = 7.25 },
        };

        static NSTableView TableInScrollView()
        {
            var table = new NSTableView();
            new NSScrollView().DocumentView = table;
            return table;
        }

        static string[] Column(NSTableView table, int column) =>
            table.Rows.Select(r => ((NSTextField)r.Cells[r.IsGroup ? 0 : column]).StringValue).ToArray();

        [Fact]
        public void TheTableSourceGeneratesColumnsShowsTheItemsAndSortsByTheTableSortDescriptors()
        {
            var table = TableInScrollView();
            table.SetItemsSource(Products());

            var columns = table.TableColumns();
            Assert.Equal(new[] { "Name", "Category", "Unit Price" }, columns.Select(c => c.Title));
            Assert.Equal("UnitPrice", columns[2].SortDescriptorPrototype.Key);
            Assert.Equal(new[] { "Tea", "Bread", "Coffee" }, Column(table, 0));
            Assert.Equal("7.25", Column(table, 2)[2]);

            // a click on the price header: the table's sort descriptors, handed to the collection view, which sorts
            // on a task and tells the table (the source listens first)
            var sorted = new System.Threading.ManualResetEventSlim();
            ((C1TableViewSource)table.Source).CollectionView.CollectionChanged += (s, e) => sorted.Set();
            table.SortDescriptors = new[] { new NSSortDescriptor("UnitPrice", false) };
            Assert.True(sorted.Wait(5000));
            Assert.Equal(new[] { "Coffee", "Tea", "Bread" }, Column(table, 0));
        }

        [Fact]
        public void AnEditedCellIsWrittenToItsItemAndTextThatDoesNotParseIsShownAgain()
        {
            var products = Products();
            var table = TableInScrollView();
            table.SetItemsSource(products);

            ((NSTextField)table.Rows[1].Cells[2]).EndEditing("3.5");
            Assert.Equal(3.5, products[1].UnitPrice);

            var cell = (NSTextField)table.Rows[1].Cells[2];
            cell.EndEditing("cheap");
            Assert.Equal(3.5, products[1].UnitPrice);
            Assert.Equal("3.5", ((NSTextField)table.Rows[1].Cells[2]).StringValue);
        }

        [Fact]
        public void AGroupedViewShowsAGroupRowBeforeEachGroupsItems()
        {
            var table = TableInScrollView();
            table.SetItemsSource(Products());
            // the source wraps the list in a plain view, where a group's header row comes before its items
            var view = ((C1TableViewSource)table.Source).CollectionView;
            view.GroupAsync("Category").Wait();

            Assert.Equal(new[] { true, false, false, true, false }, table.Rows.Select(r => r.IsGroup));
            Assert.Equal(new[] { "Drinks", "Tea", "Coffee", "Bakery", "Bread" }, Column(table, 0));
        }

        // pages of two products, three pages, the page token being the next page's number
        class PagedProducts : C1CursorCollectionView<Product>
        {
            protected override Task<Tuple<string, IReadOnlyList<Product>>> GetPageAsync(int startingIndex, string pageToken, int? count = null,
                IReadOnlyList<SortDescription> sortDescriptions = null, FilterExpression filterExpression = null, CancellationToken cancellationToken = default)
            {
                var page = pageToken == null ? 0 : int.Parse(pageToken);
                IReadOnlyList<Product> items = Enumerable.Range(page * 2, 2).Select(n => new Product { Name = "P" + n }).ToList();
                return Task.FromResult(Tuple.Create(page < 2 ? (page + 1).ToString() : null, items));
            }
        }

        [Fact]
        public void TheTableLoadsTheFirstPageAndMoreWhenScrolledNearItsEnd()
        {
            var view = new PagedProducts();
            var table = TableInScrollView();
            table.EnclosingScrollView.Frame = new CoreGraphics.CGRect(0, 0, 300, 40);
            table.SetItemsSource(view);

            Assert.Equal(new[] { "P0", "P1" }, view.Select(p => p.Name));
            // the loading row after the items while more can load
            Assert.Equal(3, table.Rows.Count);
            Assert.NotNull(table.Rows[2].RowView);

            // the visible part's bottom comes within 100 points of the table's end
            table.EnclosingScrollView.ContentView.ScrollToPoint(new CoreGraphics.CGPoint(0, 20));
            Assert.Equal(new[] { "P0", "P1", "P2", "P3" }, view.Select(p => p.Name));
            Assert.Equal(new[] { "P0", "P1", "P2", "P3" }, table.Rows.Take(4).Select(r => ((NSTextField)r.Cells[0]).StringValue));
        }
    }
}
