using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using C1.DataCollection;
using C1.DataCollection.BindingList;
using Xunit;

namespace NetFx.Tests
{
    public class DataCollectionBindingListTests
    {
        public class P
        {
            public string Name { get; set; }
            public string City { get; set; }
            public int Age { get; set; }
        }

        static ObservableCollection<P> People() => new ObservableCollection<P>
        {
            new P { Name = "Ann", City = "Oslo", Age = 31 },
            new P { Name = "Bob", City = "Rome", Age = 25 },
            new P { Name = "Cid", City = "Oslo", Age = 47 },
            new P { Name = "Dan", City = "Lima", Age = 19 },
        };

        static string Names(IEnumerable rows) => string.Join(",", rows.Cast<object>().Select(r => TypeDescriptor.GetProperties(r)["Name"].GetValue(r)));

        // the list's operations end asynchronously: waits until it shows the expected names, 5 s at most
        static async Task<string> Settled(IEnumerable list, string expected)
        {
            for (int i = 0; i < 100 && TryNames(list) != expected; i++)
                await Task.Delay(50);
            return Names(list);
        }

        // a read while the background operation rebuilds the view may see it half done, and is taken again
        static string TryNames(IEnumerable list)
        {
            try { return Names(list); }
            catch (ArgumentOutOfRangeException) { return null; }
            catch (IndexOutOfRangeException) { return null; }
        }

        [Fact]
        public async Task BindingListOverDataCollectionSortsFiltersAndEdits()
        {
            var people = People();
            var list = new C1DataCollectionBindingList(new C1DataCollection<P>(people));
            var changes = new System.Collections.Generic.List<ListChangedType>();
            list.ListChanged += (s, e) => changes.Add(e.ListChangedType);
            Assert.Equal(new[] { "Name", "City", "Age" }, list.GetItemProperties(null).Cast<PropertyDescriptor>().Select(p => p.Name));
            list.ApplySort(TypeDescriptor.GetProperties(typeof(P))["Age"], ListSortDirection.Descending);
            Assert.Equal("Cid,Ann,Bob,Dan", await Settled(list, "Cid,Ann,Bob,Dan"));
            // the collection shows its sorted rows before it keeps the sort; IsSorted holds from the sort's Reset on
            for (int i = 0; i < 100 && !changes.Contains(ListChangedType.Reset); i++)
                await Task.Delay(50);
            Assert.True(list.IsSorted);
            list.Filter = "City = 'Oslo' OR Age < 20";
            Assert.Equal("Cid,Ann,Dan", await Settled(list, "Cid,Ann,Dan"));
            // a filter text that does not parse leaves the filter as it was
            list.Filter = "City = ";
            Assert.Equal("Cid,Ann,Dan", await Settled(list, "Cid,Ann,Dan"));
            list.RemoveFilter();
            list.RemoveSort();
            Assert.Equal("Ann,Bob,Cid,Dan", await Settled(list, "Ann,Bob,Cid,Dan"));
            // edits, on a list that was never sorted: removing the sort is not awaited by the list
            list = new C1DataCollectionBindingList(new C1DataCollection<P>(people));
            list.ListChanged += (s, e) => changes.Add(e.ListChangedType);
            var row = list.AddNew();
            TypeDescriptor.GetProperties(row)["Name"].SetValue(row, "Eve");
            list.EndNew(list.Count - 1);
            await Settled(list, "Ann,Bob,Cid,Dan,Eve");
            list.Remove(list[0]);
            await Settled(list, "Bob,Cid,Dan,Eve");
            Assert.Equal("Bob,Cid,Dan,Eve", string.Join(",", people.Select(p => p.Name)));
            Assert.Contains(ListChangedType.ItemAdded, changes);
            Assert.Contains(ListChangedType.ItemDeleted, changes);
        }

        [Fact]
        public void ParsesFilterStrings()
        {
            var like = (FilterOperationExpression)C1DataCollectionBindingList.FromFilterString("Name LIKE 'A*'");
            Assert.Equal(FilterOperation.StartsWith, like.FilterOperation);
            Assert.Equal("A", like.Value);
            Assert.Equal(FilterOperation.Contains, ((FilterOperationExpression)C1DataCollectionBindingList.FromFilterString("[Name] like '*[*]b*'")).FilterOperation);
            var @in = (FilterOperationExpression)C1DataCollectionBindingList.FromFilterString("Age IN (1, 2.5, NULL)");
            Assert.Equal(FilterOperation.In, @in.FilterOperation);
            Assert.Equal(new object[] { 1, 2.5m, null }, (object[])@in.Value);
            var not = (FilterNotExpression)C1DataCollectionBindingList.FromFilterString("NOT (Age >= -5)");
            var ge = (FilterOperationExpression)not.NotExpression;
            Assert.Equal(FilterOperation.GreaterThanOrEqual, ge.FilterOperation);
            Assert.Equal(-5, ge.Value);
            // Convert takes a constant and a type name, not a quoted type
            Assert.Null(C1DataCollectionBindingList.FromFilterString("Age = Convert('7', 'System.Int32')"));
            Assert.Equal(7, ((FilterOperationExpression)C1DataCollectionBindingList.FromFilterString("Age = Convert('7', System.Int32)")).Value);
            var and = (FilterNaryExpression)C1DataCollectionBindingList.FromFilterString("City = 'Oslo' AND Age < 40");
            Assert.Equal(FilterCombination.And, and.FilterCombination);
            // a constant on the left is not translated; a syntax error throws
            Assert.Null(C1DataCollectionBindingList.FromFilterString("5 = Age"));
            Assert.Throws<FormatException>(() => C1DataCollectionBindingList.FromFilterString("Age = (3"));
        }

        [Fact]
        public void WritesFilterStrings()
        {
            var filter = new FilterBinaryExpression(FilterCombination.And,
                new FilterOperationExpression("City", FilterOperation.Equal, null),
                new FilterOperationExpression("Age", FilterOperation.In, new object[] { 1, null }));
            Assert.Equal("(`City` is Null AND (`Age` IN (1) OR `Age` is Null))", C1BindingListDataCollection.ToFilterString(filter));
            Assert.Equal("NOT(`Name` LIKE '%a[%]b%')", C1BindingListDataCollection.ToFilterString(new FilterNotExpression(new FilterOperationExpression("Name", FilterOperation.StringContains, "a%b"))));
            Assert.Throws<NotSupportedException>(() => C1BindingListDataCollection.ToFilterString(new FilterPredicateExpression(o => true)));
        }

        [Fact]
        public async Task DataTableAsDataCollectionSortsFiltersAndNotifies()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Age", typeof(int));
            foreach (var p in People())
                table.Rows.Add(p.Name, p.Age);
            var collection = table.AsDataCollection();
            int resets = 0;
            collection.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Reset) resets++; };
            Assert.Equal(typeof(int?), TypeDescriptor.GetProperties(collection[0])["Age"]?.PropertyType ?? collection[0].GetType().GetProperty("Age").PropertyType);
            await collection.SortAsync("Age");
            Assert.Equal("[Age]", table.DefaultView.Sort);
            await collection.FilterAsync("Age", FilterOperation.GreaterThan, 30);
            Assert.Equal("`Age` > 30", table.DefaultView.RowFilter);
            Assert.Equal(new[] { "Ann", "Cid" }, collection.Select(r => (string)r.GetType().GetProperty("Name").GetValue(r)));
            table.Rows.Add("Eve", 60);
            Assert.Equal(3, collection.Count);
            Assert.True(resets >= 2);
        }

        // a text filter on a date column compares the column as text instead of failing
        [Fact]
        public async Task DataTableFiltersADateColumnAsText()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Born", typeof(DateTime));
            table.Rows.Add("Ann", new DateTime(1990, 5, 1));
            table.Rows.Add("Bob", new DateTime(2001, 7, 2));
            var collection = table.AsDataCollection();
            await collection.FilterAsync("Born", FilterOperation.StringContains, "2001");
            Assert.Equal(new[] { "Bob" }, collection.Select(r => (string)r.GetType().GetProperty("Name").GetValue(r)));
        }

        // a list whose source is taken away shows no rows
        [Fact]
        public void BindingListWithoutSourceIsEmpty()
        {
            var list = new C1DataCollectionBindingList(new C1DataCollection<P>(People()));
            Assert.Equal(4, list.Count);
            list.DataCollection = null;
            // Count, not the enumerator: a list without source refuses to be enumerated
            int count = list.Count;
            Assert.Equal(0, count);
        }
    }
}
