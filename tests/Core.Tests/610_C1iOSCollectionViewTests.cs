using System.Linq;
using System.Threading.Tasks;
using C1.CollectionView;
using C1.iOS.CollectionView;
using CoreGraphics;
using UIKit;
using Xunit;

namespace Core.Tests
{
    public class C1iOSCollectionViewTests
    {
        public class City
        {
            public string Name { get; set; }
            public string Country { get; set; }
            public override string ToString() => Name;
        }

        private static City[] Cities() => new[]
        {
            new City { Name = "Porto", Country = "Portugal" },
            new City { Name = "Lyon", Country = "France" },
            new City { Name = "Braga", Country = "Portugal" },
            new City { Name = "Nice", Country = "France" },
        };

        private static string[] Rows(UITableView table, int section = 0) => table.Cells[section].Select(c => c.TextLabel.Text).ToArray();

        [Fact]
        public async Task TableViewSourceShowsItsItemsAndFollowsSortingAndFiltering()
        {
            var table = new UITableView(new CGRect(0, 0, 320, 480));
            var view = new C1CollectionView<City>(Cities());
            var source = new C1TableViewSource<City>(table) { ItemsSource = view };
            table.Source = source;

            Assert.Equal(new[] { "Porto", "Lyon", "Braga", "Nice" }, Rows(table));
            await view.SortAsync(new SortDescription("Name", SortDirection.Ascending));
            Assert.Equal(new[] { "Braga", "Lyon", "Nice", "Porto" }, Rows(table));
            await view.FilterAsync(new FilterOperationExpression("Country", FilterOperation.Equal, "France"));
            Assert.Equal(new[] { "Lyon", "Nice" }, Rows(table));
            Assert.Null(table.BackgroundView);
        }

        [Fact]
        public async Task GroupingMakesASectionWithATitleForEachGroup()
        {
            var table = new UITableView(new CGRect(0, 0, 320, 480));
            var view = new C1CollectionView<City>(Cities());
            table.Source = new C1TableViewSource<City>(table) { ItemsSource = view };

            await view.GroupAsync(new GroupDescription("Country"));

            Assert.Equal(new[] { "Portugal", "France" }, table.HeaderTitles);
            Assert.Equal(new[] { "Porto", "Braga" }, Rows(table, 0));
            Assert.Equal(new[] { "Lyon", "Nice" }, Rows(table, 1));
            Assert.Equal("Nice", ((C1TableViewSource<City>)table.Source).GetItem(Foundation.NSIndexPath.FromRowSection(1, 1)).Name);
        }

        [Fact]
        public async Task CollectionViewSourceGivesAHeaderCellForEachGroupAndShowsTheEmptyMessageWhenNothingIsLeft()
        {
            var collection = new UICollectionView(new CGRect(0, 0, 320, 480), new C1CollectionViewFlowLayout());
            var view = new C1CollectionView<City>(Cities());
            var source = new C1CollectionViewSource<City>(collection) { ItemsSource = view };
            collection.Source = source;

            await view.GroupAsync(new GroupDescription("Country"));
            Assert.Equal(new[] { 2, 2 }, collection.Cells.Select(c => c.Count));
            Assert.Equal(new[] { "Portugal", "France" }, collection.SupplementaryViews.Select(v => v.Subviews.OfType<UILabel>().Single().Text));

            await view.FilterAsync(new FilterOperationExpression("Country", FilterOperation.Equal, "Spain"));
            Assert.Same(source.EmptyMessageLabel, collection.BackgroundView);
        }
    }
}
