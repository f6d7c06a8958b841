using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Views;
using C1.Android.Grid;
using C1.CollectionView;
using Xunit;

namespace Core.Tests
{
    public class C1AndroidGridTests
    {
        readonly Activity activity = new Activity();

        public C1AndroidGridTests()
        {
            Application.Context = activity;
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

        // The grid as an activity's content, measured and laid out twice: the first pass sizes the scroll viewer,
        // whose size change sets the panels' viewports; the second lays the cells out (a device lays out again
        // after the RequestLayout this makes).
        FlexGrid Shown(FlexGrid grid, int width = 600, int height = 200)
        {
            if (!grid.IsAttachedToWindow)
                activity.SetContentView(grid);
            for (int pass = 0; pass < 2; pass++)
            {
                grid.Measure(View.MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
                grid.Layout(0, 0, width, height);
            }
            return grid;
        }

        static string DrawnTexts(View view)
        {
            var canvas = new Canvas();
            view.Draw(canvas);
            return "|" + string.Join("|", canvas.Calls.Where(c => c.Method == "DrawText").Select(c => c.Text)) + "|";
        }

        static string FirstColumn(FlexGrid grid) =>
            string.Join(",", Enumerable.Range(0, grid.Rows.Count).Select(r => grid.GetCellText(GridCellType.Cell, new GridCellRange(r, 0))));

        [Fact]
        public void BoundToAListTheGridGeneratesColumnsAndDrawsACellForEachValue()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() });

            Assert.Equal(new[] { "Name", "Age", "Active", "Initial" }, grid.Columns.Select(c => c.ColumnName));
            Assert.Equal(new[] { 0, 1, 2, 3 }, grid.Columns.Select(c => c.Index));
            Assert.Equal(3, grid.Rows.Count);
            // a number column is right-aligned with thousands; a get-only property makes a read-only column
            Assert.Equal("n0", grid.Columns["Age"].Format);
            Assert.True(grid.Columns["Initial"].IsReadOnly);
            // the cells (a check box for the bool column) and the column headers
            Assert.Contains("|Carla|41||C|Ana|29||A|Bruno|35||B|", DrawnTexts(grid));
            Assert.Contains("|Name|Age|Active|Initial|", DrawnTexts(grid));
        }

        [Fact]
        public void ANewItemsSourceOfAnotherTypeReplacesOnlyTheGeneratedColumns()
        {
            var grid = new FlexGrid(Application.Context) { ItemsSource = People() };
            grid.Columns.Add(new GridColumn { Binding = "Name", ColumnName = "Own" });

            grid.ItemsSource = new[] { new KeyValuePair<string, int>("a", 1) }.ToList();

            Assert.Equal(new[] { "Own", "Key", "Value" }, grid.Columns.Select(c => c.ColumnName));
            Assert.Equal(new[] { 0, 1, 2 }, grid.Columns.Select(c => c.Index));
        }

        [Fact]
        public void MovingAColumnKeepsEachColumnsIndexAtItsPosition()
        {
            var grid = new FlexGrid(Application.Context) { ItemsSource = People() };
            var changes = new List<string>();
            grid.Columns.CollectionChanged += (s, e) => changes.Add($"{e.Action} {e.OldStartingIndex}->{e.NewStartingIndex}");

            grid.Columns.Move(2, 0);

            Assert.Equal(new[] { "Active", "Name", "Age", "Initial" }, grid.Columns.Select(c => c.ColumnName));
            Assert.Equal(new[] { 0, 1, 2, 3 }, grid.Columns.Select(c => c.Index));
            Assert.Equal(new[] { "Move 2->0" }, changes);
            Assert.Equal("Carla", grid.GetCellText(GridCellType.Cell, new GridCellRange(0, 1)));
        }

        [Fact]
        public async Task SortingTheViewReordersTheRowsAndMarksTheColumn()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() });

            await grid.CollectionView.SortAsync("Age", SortDirection.Descending);

            Assert.Equal("Carla,Bruno,Ana", FirstColumn(grid));
            Assert.Equal(SortDirection.Descending, grid.Columns["Age"].SortDirection);
            Assert.Null(grid.Columns["Name"].SortDirection);
        }

        // A tap: down and up at a point; a pause first, so that two taps are not taken for a double tap.
        static void Tap(View view, float x, float y)
        {
            System.Threading.Thread.Sleep(450);
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, x, y));
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, x, y));
        }

                // The header tap sorts asynchronously: waits (up to two seconds) for the sort to land, the column's direction
        // and then the rows (they are reordered after the direction is set).
        static async Task<SortDirection?> SortAfter(FlexGrid grid, string column, SortDirection? expected, string rows)
        {
            for (int i = 0; i < 200 && (grid.Columns[column].SortDirection != expected || FirstColumn(grid) != rows); i++)
                await Task.Delay(10);
            return grid.Columns[column].SortDirection;
        }

        [Fact]
        public async Task TappingAColumnHeaderSortsByItAscendingThenDescendingThenNot()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() });

            // the Age header: the second column (260 to 460) of the header row (0 to 94)
            Tap(grid, 300, 40);
            Assert.Equal(SortDirection.Ascending, await SortAfter(grid, "Age", SortDirection.Ascending, "Ana,Bruno,Carla"));
            Assert.Equal("Ana,Bruno,Carla", FirstColumn(grid));

            Tap(grid, 300, 40);
            Assert.Equal(SortDirection.Descending, await SortAfter(grid, "Age", SortDirection.Descending, "Carla,Bruno,Ana"));
            Assert.Equal("Carla,Bruno,Ana", FirstColumn(grid));

            Tap(grid, 300, 40);
            Assert.Null(await SortAfter(grid, "Age", null, "Carla,Ana,Bruno"));
            Assert.Equal("Carla,Ana,Bruno", FirstColumn(grid));
        }

        [Fact]
        public void TappingACellMovesTheCursorAndSelectsItsRow()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() }, 600, 400);
            GridCellRange tapped = null;
            grid.CellTapped += (s, e) => tapped = e.CellRange;

            // the second row (188 to 282), first column (0 to 260)
            Tap(grid, 100, 200);

            Assert.Equal(new GridCellRange(1, 0), tapped);
            Assert.Equal(new GridCellRange(1, 0, 1, 3), grid.Selection);
        }

        [Fact]
        public async Task FilteringKeepsOnlyTheMatchingRows()
        {
            var grid = new FlexGrid(Application.Context) { ItemsSource = People() };

            await grid.CollectionView.FilterAsync(new FilterOperationExpression("Age", FilterOperation.GreaterThan, 30));

            Assert.Equal("Carla,Bruno", FirstColumn(grid));
        }

        [Fact]
        public async Task TypingInTheFullTextFilterEntryFiltersTheRowsWhileTyping()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() });
            var entry = new Android.Widget.EditText(Application.Context);
            new FullTextFilterBehavior { FilterEntry = entry }.Attach(grid);

            entry.Text = "an";

            // the filter runs once the typing has paused (300 ms)
            for (int i = 0; i < 100 && grid.Rows.Count == 3; i++)
                await Task.Delay(20);
            Assert.Equal("Ana", FirstColumn(grid));

            entry.Text = "";
            for (int i = 0; i < 100 && grid.Rows.Count == 1; i++)
                await Task.Delay(20);
            Assert.Equal(3, grid.Rows.Count);
        }

        public class Dish
        {
            public string Name { get; set; }
            public string Note { get; set; }
        }

        static IEnumerable<Android.Widget.TextView> TextViews(View view)
        {
            if (view is Android.Widget.TextView text)
                yield return text;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var found in TextViews(group.GetChildAt(i)))
                        yield return found;
        }

        [Fact]
        public async Task TheFullTextFilterHighlightsTheFilterTextInTheCells()
        {
            var grid = Shown(new FlexGrid(Application.Context)
            {
                ItemsSource = new List<Dish>
                {
                    new Dish { Name = "Apple pie", Note = "baked" },
                    new Dish { Name = "Banana", Note = "pie topping" },
                    new Dish { Name = "Cherry", Note = "fresh" },
                }
            });
            var entry = new Android.Widget.EditText(Application.Context);
            new FullTextFilterBehavior { FilterEntry = entry, HighlightColor = Color.Red }.Attach(grid);

            entry.Text = "pie";
            for (int i = 0; i < 100 && grid.Rows.Count == 3; i++)
                await Task.Delay(20);
            Assert.Equal("Apple pie,Banana", FirstColumn(grid));

            // each cell's text with its spans in the highlight colour in brackets
            var cells = TextViews(Shown(grid)).Where(t => t.Text != "").ToDictionary(t => t.Text, t =>
                (t.TextFormatted?.Spans ?? new List<Tuple<int, int, object>>()).Where(s => s.Item3 is Android.Text.Style.ForegroundColorSpan c && c.ForegroundColor == Color.Red)
                    .Reverse().Aggregate(t.Text, (text, s) => text.Insert(s.Item2, "]").Insert(s.Item1, "[")));
            Assert.Equal("Apple [pie]", cells["Apple pie"]);
            Assert.Equal("[pie] topping", cells["pie topping"]);
            Assert.Equal("Banana", cells["Banana"]);
        }

        [Fact]
        public async Task GroupingAddsAGroupRowAboveEachGroupsRows()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() }, 600, 800);
            GridCellRange collapsed = null;
            grid.GroupCollapsedChanged += (s, e) => collapsed = e.CellRange;

            await grid.CollectionView.GroupAsync("Active");

            Assert.Equal(new[] { "GridGroupRow", "GridBoundRow", "GridBoundRow", "GridGroupRow", "GridBoundRow" },
                grid.Rows.Select(r => r.GetType().Name));
            Assert.Equal(",Carla,Bruno,,Ana", string.Join(",", grid.Rows.Select(r => (r.DataItem as Person)?.Name)));
            Assert.Contains("|True (2 items)|", DrawnTexts(Shown(grid, 600, 800)));

            grid.Rows.OfType<GridGroupRow>().Last().IsCollapsed = true;

            // the collapsed group's row takes no height; the other group's rows keep theirs
            Assert.Equal(3, collapsed.Row);
            Assert.Equal(0, grid.Rows[4].ActualHeight);
            Assert.True(grid.Rows[2].ActualHeight > 0);
            // the collapse animation (half a second, after the next layout) takes its cells away
            var texts = "";
            for (int i = 0; i < 40 && (texts = DrawnTexts(Shown(grid, 600, 800))).Contains("|Ana|"); i++)
                await Task.Delay(50);
            Assert.DoesNotContain("|Ana|", texts);
            Assert.Contains("|Bruno|", texts);
        }

        [Fact]
        public async Task WithoutAnimationsACollapsedGroupsCellsGoAtTheNextLayout()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People(), IsAnimated = false }, 600, 800);
            await grid.CollectionView.GroupAsync("Active");
            Assert.Contains("|Ana|", DrawnTexts(Shown(grid, 600, 800)));

            grid.Rows.OfType<GridGroupRow>().Last().IsCollapsed = true;

            Assert.DoesNotContain("|Ana|", DrawnTexts(Shown(grid, 600, 800)));
        }

        [Fact]
        public void SelectingARangeSelectsItsCellsOrItsRowsByMode()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() });
            var changed = 0;
            grid.SelectionChanged += (s, e) => changed++;

            grid.SelectionMode = GridSelectionMode.CellRange;
            grid.Select(new GridCellRange(1, 0, 2, 1), false);

            Assert.Equal(new GridCellRange(1, 0, 2, 1), grid.Selection);
            Assert.Equal(GridSelectedState.Selected, grid.GetSelectedState(2, 1));
            Assert.Equal(GridSelectedState.None, grid.GetSelectedState(2, 2));
            Assert.Equal(1, changed);

            // in row mode the selection is the cursor's whole row
            grid.SelectionMode = GridSelectionMode.Row;
            grid.Select(new GridCellRange(0, 1, 2, 1), false);

            Assert.Equal(new GridCellRange(0, 0, 0, 3), grid.Selection);
        }

        [Fact]
        public void SettingACellWritesTheItemUnlessTheColumnIsReadOnly()
        {
            var people = People();
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = people });

            grid.SetCellValue(GridCellType.Cell, 1, 1, 30);
            grid.SetCellValue(GridCellType.Cell, 1, 3, "Z");

            Assert.Equal(30, people[1].Age);
            Assert.Equal("30", grid.GetCellText(GridCellType.Cell, new GridCellRange(1, 1)));
            Assert.Equal("A", grid.GetCellText(GridCellType.Cell, new GridCellRange(1, 3)));
        }

        static Android.Widget.EditText Editor(View view) => TextViews(view).OfType<Android.Widget.EditText>().FirstOrDefault();

        [Fact]
        public void EditingACellCommitsTheEditorsTextToTheItem()
        {
            var people = People();
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = people });

            Assert.True(grid.StartEditing(1, 0));
            var editor = Editor(Shown(grid));
            Assert.Equal("Ana", editor.Text);
            editor.Text = "Anabel";

            Assert.True(grid.FinishEditing());
            Assert.Equal("Anabel", people[1].Name);
            Assert.Null(Editor(Shown(grid)));
        }

        // Ana's typed age (29 -> 38) moves her below Bruno when the edit started on Bruno's row commits it; the editor
        // then opens on Bruno, not on the row that took his place.
        [Fact]
        public async Task AnEditStartedAfterAnEditThatMovesASortedRowOpensOnTheTappedRow()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() });
            await grid.CollectionView.SortAsync("Age", SortDirection.Ascending);
            Assert.True(grid.StartEditing(0, 1));
            Editor(Shown(grid)).Text = "38";

            Assert.True(await grid.StartEditingAsync(1, 0));

            Assert.Equal("Bruno,Ana,Carla", FirstColumn(grid));
            Assert.Equal("Bruno", Editor(Shown(grid)).Text);
        }

        [Fact]
        public void AnEditIsRefusedOnAReadOnlyColumnAndDroppedWhenCancelled()
        {
            var people = People();
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = people });

            Assert.False(grid.StartEditing(1, 3));

            Assert.True(grid.StartEditing(1, 0));
            Editor(Shown(grid)).Text = "Anabel";
            Assert.True(grid.FinishEditing(cancelEdits: true));

            Assert.Equal("Ana", people[1].Name);
        }

        [Fact]
        public void ScrollingARowIntoViewMovesTheOffsetAndShowsItsCells()
        {
            var many = Enumerable.Range(0, 200).Select(i => new Person { Name = "P" + i, Age = i }).ToList();
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = many });
            Assert.Contains("|P0|", DrawnTexts(grid));

            grid.ScrollIntoView(150, 0);
            Shown(grid);

            Assert.True(grid.ScrollPosition.Y > 0);
            var texts = DrawnTexts(grid);
            Assert.Contains("|P150|", texts);
            Assert.DoesNotContain("|P0|", texts);
        }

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

        [Fact]
        public void LayingOutWithoutALicenceKeyShowsTheRefusal()
        {
            var shown = AlertDialog.Shown.Count;

            Shown(new FlexGrid(Application.Context) { ItemsSource = People() });

            Assert.True(AlertDialog.Shown.Count > shown);
            Assert.Contains("invalid or missing", AlertDialog.Shown.Last().Message);
        }

        // A commit that moves a row of a sorted view up or down shifts the rows it passes over; an edit of one of them
        // then writes back its own item, not the one now standing at its old place.
        [Fact]
        public async Task EditsThatMoveSortedRowsUpOrDownKeepEveryItem()
        {
            var people = People();
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = people });
            await grid.CollectionView.SortAsync("Age", SortDirection.Ascending);
            async Task Edit(int row, int column, string text)
            {
                Assert.True(grid.StartEditing(row, column));
                Editor(Shown(grid)).Text = text;
                Assert.True(await grid.FinishRowEditing());
            }

            // Carla (41) becomes 30 and moves above Bruno; then Bruno, now the third row, is renamed
            await Edit(2, 1, "30");
            await Edit(2, 0, "Bruna");
            Assert.Equal("Carla,Ana,Bruna", string.Join(",", people.Select(p => p.Name)));

            // Ana (29) becomes 38 and moves below Carla and Bruna; then Bruna, now the second row, is renamed
            await Edit(0, 1, "38");
            await Edit(1, 0, "Bruno");
            Assert.Equal("Carla,Ana,Bruno", string.Join(",", people.Select(p => p.Name)));
            Assert.Equal("Carla,Bruno,Ana", FirstColumn(grid));
        }

        // Star columns share the width left in proportion to their stars: two of two stars each get half of it.
        [Fact]
        public void StarColumnsOfTwoStarsEachShareTheWidthEqually()
        {
            var grid = new FlexGrid(Application.Context) { ItemsSource = People(), AutoGenerateColumns = false, HeadersVisibility = GridHeadersVisibility.None };
            grid.Columns.Add(new GridColumn { Binding = "Name", Width = new GridLength(2, GridUnitType.Star) });
            grid.Columns.Add(new GridColumn { Binding = "Age", Width = new GridLength(2, GridUnitType.Star) });

            Shown(grid);

            // the factory's columns: the hidden row header's, then the grid's two
            Assert.Equal(300, grid.CellFactory.GetColumnOffset(1, 2));
            Assert.Equal(300, grid.CellFactory.GetColumnOffset(2, 3));
        }

        class Score
        {
            public string Team { get; set; }
            public int? Points { get; set; }
        }

        // A group's minimum is its least value, whatever the rows without a value before it.
        [Fact]
        public async Task AGroupsMinimumSkipsRowsWithoutAValue()
        {
            var scores = new List<Score> { new Score { Team = "A" }, new Score { Team = "A", Points = 7 }, new Score { Team = "A", Points = 5 } };
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = scores });
            grid.Columns["Points"].Aggregate = GridAggregate.Minimum;

            await grid.CollectionView.GroupAsync("Team");

            Assert.Equal("5", grid.GetCellText(GridCellType.Cell, new GridCellRange(0, 1)));
        }

        // Under two grouping levels, group rows placed below the data go below it at every level, also those of rows
        // the grid has not shown yet.
        [Fact]
        public async Task GroupRowsBelowTheDataGoBelowItAtEveryLevel()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() }, 600, 300);
            await grid.CollectionView.GroupAsync("Active", "Age");
            Shown(grid, 600, 300);

            grid.GroupRowPosition = GridGroupRowPosition.BelowData;

            Assert.Equal(new[] { "GridBoundRow", "GridGroupRow", "GridBoundRow", "GridGroupRow", "GridGroupRow", "GridBoundRow", "GridGroupRow", "GridGroupRow" },
                grid.Rows.Select(r => r.GetType().Name));
        }

        // An exception thrown by an async void handler goes to the thread's context, where an app would stop; this one
        // keeps it.
        class KeepingContext : System.Threading.SynchronizationContext
        {
            public Exception Thrown;
            public override void Post(System.Threading.SendOrPostCallback d, object state)
            {
                try { d(state); } catch (Exception e) { Thrown = e; }
            }
        }

        static Exception ThrownByHandlers(Action action)
        {
            var old = System.Threading.SynchronizationContext.Current;
            var context = new KeepingContext();
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            try { action(); } finally { System.Threading.SynchronizationContext.SetSynchronizationContext(old); }
            return context.Thrown;
        }

        // Filter text typed before the behaviour meets a grid throws nothing; once attached, typing filters.
        [Fact]
        public async Task AFilterEntryWithTextMayBeGivenBeforeTheGrid()
        {
            var grid = Shown(new FlexGrid(Application.Context) { ItemsSource = People() });
            var entry = new Android.Widget.EditText(Application.Context) { Text = "an" };
            FullTextFilterBehavior behavior = null;

            Assert.Null(ThrownByHandlers(() => behavior = new FullTextFilterBehavior { FilterEntry = entry }));

            behavior.Attach(grid);
            entry.Text = "bru";
            for (int i = 0; i < 100 && grid.Rows.Count == 3; i++)
                await Task.Delay(20);
            Assert.Equal("Bruno", FirstColumn(grid));
        }

        // F2 on a grid without items, where no cell has the cursor, opens no editor and throws nothing.
        [Fact]
        public void F2OnAGridWithoutItemsOpensNoEditor()
        {
            var grid = new FlexGrid(Application.Context) { AutoGenerateColumns = false };
            grid.Columns.Add(new GridColumn { Binding = "Name" });
            Shown(grid);

            Assert.False(grid.OnKeyDown(Keycode.F2, new KeyEvent(KeyEventActions.Down, Keycode.F2)));
        }
    }
}
