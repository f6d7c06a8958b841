using System.Linq;
using C1.Android.Grid;
using Xunit;

namespace Core.Tests
{
    public class C1AndroidGridTests
    {
        [Fact]
        public void CellRangeIsNormalizedAndListsItsCellsRowByRow()
        {
            var range = new GridCellRange(3, 2, 2, 1);

            Assert.Equal(new GridCellRange(2, 1, 3, 2), range);
            Assert.Equal(new[] { "(2,1)", "(2,2)", "(3,1)", "(3,2)" }, range.Cells.Select(c => c.ToString()));
            Assert.True(range.Contains(3, 1));
            Assert.False(range.Contains(4, 1));
            Assert.True(range.Contains(new GridCellRange(2, 2)));
            Assert.False(range.IsSingleCell);
        }

        [Fact]
        public void CellRangesIntersectWhenTheyOverlapOnBothAxes()
        {
            var range = new GridCellRange(2, 2, 4, 4);

            Assert.True(range.Intersects(new GridCellRange(0, 0, 2, 2)));
            Assert.True(range.Intersects(new GridCellRange(0, 3, 9, 3)));
            Assert.False(range.Intersects(new GridCellRange(0, 0, 1, 9)));
            Assert.False(range.Intersects(new GridCellRange(5, 2, 6, 4)));
            Assert.False(range.Intersects(null));
            Assert.True(new GridCellRange(1, 1) != new GridCellRange(1, 2));
        }

        class Country
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void DataMapShowsTheNameOfAKeyAndTurnsTypedNamesBackIntoKeys()
        {
            var map = new GridDataMap
            {
                ItemsSource = new[] { new Country { Id = 1, Name = "Japan" }, new Country { Id = 2, Name = "Peru" } },
                SelectedValuePath = "Id",
                DisplayMemberPath = "Name"
            };

            Assert.Equal("Peru", map.GetDisplayValue(2));
            Assert.Equal(1, map.GetKeyValue("Japan"));
            // an unknown key shows nothing; unknown text passes through as the key
            Assert.Null(map.GetDisplayValue(3));
            Assert.Equal("Chile", map.GetKeyValue("Chile"));
        }
    }
}
