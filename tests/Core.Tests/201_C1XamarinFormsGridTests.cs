using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using C1.CollectionView;
using C1.Xamarin.Forms.Grid;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class C1XamarinFormsGridTests
    {
        public C1XamarinFormsGridTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
        }

        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
            public bool Active { get; set; }
            public string Initial => Name?.Substring(0, 1);
        }

        static List<Person> People() => new List<Person>
        {
            new Person { Name = "Carla", Age = 41, Active = true },
            new Person { Name = "Ana", Age = 29 },
            new Person { Name = "Bruno", Age = 35, Active = true },
        };

        static string FirstColumn(FlexGrid grid) =>
            string.Join(",", Enumerable.Range(0, grid.Rows.Count).Select(r => grid.GetCellText(GridCellType.Cell, new GridCellRange(r, 0))));

        [Fact]
        public void BoundToAListOnAPageTheGridGeneratesColumnsAndRows()
        {
            var grid = new FlexGrid { ItemsSource = People() };
            var page = new ContentPage { Content = grid };
            XamarinFormsPlatform.PlatformServices.Show(page);

            Assert.Equal(new[] { "Name", "Age", "Active", "Initial" }, grid.Columns.Select(c => c.ColumnName));
            Assert.Equal(new[] { 0, 1, 2, 3 }, grid.Columns.Select(c => c.Index));
            Assert.Equal(3, grid.Rows.Count);
            Assert.Equal("Carla,Ana,Bruno", FirstColumn(grid));
            Assert.True(grid.Columns["Initial"].IsReadOnly);
        }

        [Fact]
        public void ANewItemsSourceOfAnotherTypeReplacesOnlyTheGeneratedColumns()
        {
            var grid = new FlexGrid { ItemsSource = People() };
            grid.Columns.Add(new GridColumn { Binding = "Name", ColumnName = "Own" });

            grid.ItemsSource = new[] { new KeyValuePair<string, int>("a", 1) }.ToList();

            Assert.Equal(new[] { "Own", "Key", "Value" }, grid.Columns.Select(c => c.ColumnName));
            Assert.Equal(new[] { 0, 1, 2 }, grid.Columns.Select(c => c.Index));
            Assert.Same(grid.Columns[2], grid.Columns["value"]);
        }

        [Fact]
        public async Task SortingTheViewReordersTheRowsAndMarksTheColumn()
        {
            var grid = new FlexGrid { ItemsSource = People() };

            await grid.CollectionView.SortAsync("Age", SortDirection.Descending);

            Assert.Equal("Carla,Bruno,Ana", FirstColumn(grid));
            Assert.Equal(SortDirection.Descending, grid.Columns["Age"].SortDirection);
            Assert.Null(grid.Columns["Name"].SortDirection);
        }

        [Fact]
        public async Task FilteringKeepsOnlyTheMatchingRows()
        {
            var grid = new FlexGrid { ItemsSource = People() };

            await grid.CollectionView.FilterAsync(new FilterOperationExpression("Age", FilterOperation.GreaterThan, 30));

            Assert.Equal("Carla,Bruno", FirstColumn(grid));
        }

        [Fact]
        public async Task GroupingAddsAGroupRowAboveEachGroupsRows()
        {
            var grid = new FlexGrid { ItemsSource = People() };

            await grid.CollectionView.GroupAsync("Active");

            Assert.Equal(new[] { "GridGroupRow", "GridBoundRow", "GridBoundRow", "GridGroupRow", "GridBoundRow" },
                grid.Rows.Select(r => r.GetType().Name));
            Assert.Equal(",Carla,Bruno,,Ana", string.Join(",", grid.Rows.Select(r => (r.DataItem as Person)?.Name)));
            Assert.Equal(1, grid.MaxGroupLevel + 1);
        }

        [Fact]
        public void SettingACellWritesTheItemUnlessTheColumnIsReadOnly()
        {
            var people = People();
            var grid = new FlexGrid { ItemsSource = people };

            grid.SetCellValue(GridCellType.Cell, 1, 1, 30);
            grid.SetCellValue(GridCellType.Cell, 1, 3, "Z");

            Assert.Equal(30, people[1].Age);
            Assert.Equal("30", grid.GetCellText(GridCellType.Cell, new GridCellRange(1, 1)));
            Assert.Equal("A", grid.GetCellText(GridCellType.Cell, new GridCellRange(1, 3)));
        }

        [Fact]
        public async Task TypingInTheFullTextFilterEntryFiltersTheRowsWhileTyping()
        {
            var grid = new FlexGrid { ItemsSource = People() };
            var entry = new Entry();
            grid.Behaviors.Add(new FullTextFilterBehavior { FilterEntry = entry });

            entry.Text = "an";

            for (int i = 0; i < 200 && grid.Rows.Count == 3; i++)
                await Task.Delay(10);
            Assert.Equal("Ana", FirstColumn(grid));
        }

        [Fact]
        public void SavingAsCsvWritesTheHeadersAndTheCellTexts()
        {
            var grid = new FlexGrid { ItemsSource = People() };
            var stream = new System.IO.MemoryStream();

            grid.Save(stream, GridFileFormat.Csv);

            var text = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            var lines = text.TrimStart('\uFEFF').Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("\"Name\",\"Age\",\"Active\",\"Initial\"", lines[0].TrimEnd('\r'));
            Assert.Equal(4, lines.Length);
            Assert.Equal("\"Carla\"", lines[1].Split(',')[0]);
            Assert.Contains("41", lines[1]);
        }

        [Fact]
        public void SavingAsTextKeepsTheColumnsOfARowWhoseFirstCellIsEmpty()
        {
            var grid = new FlexGrid { ItemsSource = new List<Person> { new Person { Age = 7 } } };
            var stream = new System.IO.MemoryStream();

            grid.Save(stream, GridFileFormat.Text);

            var text = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            var lines = text.TrimStart('\uFEFF').Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "", "7", "False", "" }, lines[1].TrimEnd('\r').Split('\t'));
        }

        [Fact]
        public void TheCheckListBehaviourPutsOneCheckBoxColumnFirstWhoseHeaderShowsWhetherAllAreChecked()
        {
            var people = People();
            var grid = new FlexGrid { ItemsSource = people };

            grid.Behaviors.Add(new CheckListBehavior { SelectionBinding = "Active" });

            Assert.Equal(new[] { "Active", "Name", "Age", "Initial" }, grid.Columns.Select(c => c.Binding));
            Assert.Equal(GridSelectionMode.None, grid.SelectionMode);
            var check = grid.Columns[0];
            var header = grid.ColumnHeaders.Rows[0];
            Assert.Null(check.GetCellValue(GridCellType.ColumnHeader, header));
            people[1].Active = true;
            Assert.Equal(true, check.GetCellValue(GridCellType.ColumnHeader, header));
            people.ForEach(p => p.Active = false);
            Assert.Equal(false, check.GetCellValue(GridCellType.ColumnHeader, header));
        }

        // Under two grouping levels, group rows placed below the data go below it at every level, and groups made
        // afterwards by a data change take the same place.
        [Fact]
        public async Task GroupRowsBelowTheDataGoBelowItAtEveryLevel()
        {
            var people = new System.Collections.ObjectModel.ObservableCollection<Person>(People());
            var grid = new FlexGrid { ItemsSource = people };
            await grid.CollectionView.GroupAsync("Active", "Age");

            grid.GroupRowPosition = GridGroupRowPosition.BelowData;

            Assert.Equal(new[] { "GridBoundRow", "GridGroupRow", "GridBoundRow", "GridGroupRow", "GridGroupRow", "GridBoundRow", "GridGroupRow", "GridGroupRow" },
                grid.Rows.Select(r => r.GetType().Name));
            people.Add(new Person { Name = "Dora", Age = 50 });
            Assert.Equal("Ana,,Dora,,", string.Join(",", grid.Rows.Skip(5).Select(r => (r.DataItem as Person)?.Name)));
        }

        // An item moved in the source toward its start or its end shows at its new place, and the rows it passed over
        // keep showing their own items, also where the grid had made them but not yet read their items.
        [Theory]
        [InlineData(3, 1, "Carla,Dora,Ana,Bruno")]
        [InlineData(0, 2, "Ana,Bruno,Carla,Dora")]
        public void AnItemMovedInTheSourceShowsAtItsNewPlace(int from, int to, string shown)
        {
            var people = new System.Collections.ObjectModel.ObservableCollection<Person>(People());
            people.Add(new Person { Name = "Dora", Age = 50 });
            var grid = new FlexGrid { ItemsSource = people };
            Assert.Equal(4, grid.Rows.ToList().Count);

            people.Move(from, to);

            Assert.Equal(shown, FirstColumn(grid));
        }
    }
}
