using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.DataCollection;
using Xunit;

namespace NetFx.Tests
{
    public class DataCollectionTests
    {
        public class P
        {
            public string Name { get; set; }
            public string City { get; set; }
            public int Age { get; set; }
            public int? Score { get; set; }
        }

        static ObservableCollection<P> People() => new ObservableCollection<P>
        {
            new P { Name = "Ann", City = "Oslo", Age = 31, Score = 5 },
            new P { Name = "Bob", City = "Rome", Age = 25 },
            new P { Name = "Cid", City = "Oslo", Age = 47, Score = 2 },
            new P { Name = "Dan", City = "Lima", Age = 19, Score = 9 },
        };

        static string Names(IEnumerable<object> items) => string.Join(",", items.Cast<P>().Select(p => p.Name));

        [Fact]
        public async Task FiltersSortsAndGroups()
        {
            var people = People();
            var collection = new C1DataCollection<P>(people);
            var events = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (s, e) => events.Add(e.Action);
            await collection.FilterAsync("Age", FilterOperation.GreaterThan, 20);
            Assert.Equal("Ann,Bob,Cid", Names(collection));
            await collection.SortAsync("Age", SortDirection.Descending);
            Assert.Equal("Cid,Ann,Bob", Names(collection));
            await collection.GroupAsync("City");
            var groups = collection.Cast<IDataCollectionGroup<object, object>>().ToList();
            Assert.Equal(new object[] { "Oslo", "Rome" }, groups.Select(g => g.Group));
            Assert.Equal("Cid,Ann", Names(groups[0]));
            // a change of the source regroups
            people.Add(new P { Name = "Eve", City = "Rome", Age = 60 });
            Assert.Equal("Eve,Bob", Names(collection.Cast<IDataCollectionGroup<object, object>>().First()));
            await collection.GroupAsync(new GroupDescription[0]);
            await collection.RemoveFilterAsync();
            Assert.Equal("Eve,Cid,Ann,Bob,Dan", Names(collection));
            Assert.Equal(NotifyCollectionChangedAction.Reset, events.Last());
        }

        [Fact]
        public async Task SortRemovedWhileTheFilterRemovalResortsStaysRemoved()
        {
            // the filter's Reset re-sorts the view in the background; the sort removed meanwhile must win
            var people = new ObservableCollection<P>(Enumerable.Range(0, 2000).Select(i => new P { Name = i.ToString("0000"), City = i % 2 == 0 ? "Oslo" : "Rome", Age = i }));
            for (int run = 0; run < 20; run++)
            {
                var collection = new C1DataCollection<P>(people);
                await collection.SortAsync("Age", SortDirection.Descending);
                await collection.FilterAsync("City", FilterOperation.Equal, "Oslo");
                await Task.WhenAll(collection.RemoveFilterAsync(), collection.SortAsync());
                Assert.Equal("0000", ((P)collection[0]).Name);
            }
        }

        [Fact]
        public async Task FilterRules()
        {
            var collection = new C1FilterDataCollection<P>(People());
            await collection.FilterAsync(new FilterOperationExpression("Name", FilterOperation.IsOneOf, new[] { "Bob", "Dan", "Zed" }));
            Assert.Equal("Bob,Dan", Names(collection));
            await collection.FilterAsync(new FilterOperationExpression("Age", FilterOperation.LessThanOrEqual, "31"));
            Assert.Equal("Ann,Bob,Dan", Names(collection));
            await collection.FilterAsync(new FilterOperationExpression("Score", FilterOperation.Equal, null));
            Assert.Equal("Bob", Names(collection));
            await collection.FilterAsync(FilterExpression.Combine(FilterCombination.Or,
                new FilterOperationExpression("City", FilterOperation.StartsWith, "Li"),
                new FilterNotExpression(new FilterOperationExpression("Age", FilterOperation.LessThan, 40))));
            Assert.Equal("Cid,Dan", Names(collection));
            await collection.FilterAsync("os an");
            Assert.Equal("Ann", Names(collection));
            await collection.FilterAsync(new FilterPredicateExpression((item, index) => index % 2 == 1));
            Assert.Equal("Bob,Dan", Names(collection));
            // a filtered collection follows its source: an addition shows when it matches at its source index
            people(collection).Add(new P { Name = "Eve" });
            people(collection).Add(new P { Name = "Fay" });
            Assert.Equal("Bob,Dan,Fay", Names(collection));
        }

        static ObservableCollection<P> people(C1FilterDataCollection<P> c) => (ObservableCollection<P>)c.GetSource();

        [Fact]
        public async Task ScopedFilters()
        {
            var byCity = new FilterOperationExpression("City", FilterOperation.Equal, "Oslo");
            var byAge = new FilterOperationExpression("Age", FilterOperation.GreaterThan, 40);
            var filter = byCity.ReplaceExpressionInScope("Age", byAge);
            Assert.Same(byAge, filter.GetExpresssionInScope("Age"));
            var replaced = filter.ReplaceExpressionInScope("Age", null);
            Assert.Same(byCity, replaced);
            var collection = new C1FilterDataCollection<P>(People());
            await collection.FilterAsync(filter);
            Assert.Equal("Cid", Names(collection));
        }

        [Fact]
        public async Task Pages()
        {
            var people = People();
            var paged = new C1PagedDataCollection<P>(people) { PageSize = 3 };
            int pageChanged = 0;
            paged.PageChanged += (s, e) => pageChanged++;
            Assert.Equal(2, paged.GetPagesCount());
            Assert.Equal("Ann,Bob,Cid", Names(paged));
            await paged.MoveToPageAsync(1, CancellationToken.None);
            Assert.Equal("Dan", Names(paged));
            Assert.Equal(1, pageChanged);
            people.Add(new P { Name = "Eve" });
            Assert.Equal("Dan,Eve", Names(paged));
            Assert.Equal(5, paged.TotalCount);
            // a replace inside the page reports only the replaced item
            var replaced = new List<int>();
            paged.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Replace) replaced.Add(e.NewItems.Count); };
            people[4] = new P { Name = "Fay" };
            Assert.Equal(new[] { 1 }, replaced);
            Assert.Equal("Dan,Fay", Names(paged));
        }

        [Fact]
        public async Task EditsSourceAndNotifiesOnce()
        {
            var people = People();
            var collection = new C1WrapDataCollection<P>(people);
            var events = new List<string>();
            collection.CollectionChanged += (s, e) => events.Add($"{e.Action}{e.NewStartingIndex}{e.OldStartingIndex}");
            Assert.Equal(1, await collection.InsertAsync(1, new P { Name = "Fay" }));
            await collection.ReplaceAsync(0, new P { Name = "Abe" });
            await collection.MoveAsync(0, 2);
            await collection.RemoveAsync(3);
            Assert.Equal("Fay,Bob,Abe,Dan", Names(people));
            Assert.Equal(new[] { "Add1-1", "Replace00", "Move20", "Remove-13" }, events);
        }

        [Fact]
        public async Task PendingInsertionsRemoveAndCommit()
        {
            var people = People();
            var editable = new C1EditableDataCollection<P>(people);
            await editable.InsertRangeAsync(1, new[] { new P { Name = "X" }, new P { Name = "Y" }, new P { Name = "Z" } });
            // removing one pending item keeps the rest of its list
            await editable.RemoveRangeAsync(2, 1);
            Assert.Equal("Ann,X,Z,Bob,Cid,Dan", Names(editable));
            await editable.CommitChangesAsync();
            Assert.Equal("Ann,X,Z,Bob,Cid,Dan", Names(people));
        }

        [Fact]
        public async Task PendingReplacementStaysAfterSourceReplace()
        {
            var people = People();
            var editable = new C1EditableDataCollection<P>(people);
            await editable.ReplaceAsync(2, new P { Name = "Zed" });
            // a same-size replace before the pending swap leaves it where it was
            people[0] = new P { Name = "Abe" };
            Assert.Equal("Abe,Bob,Zed,Dan", Names(editable));
        }

        [Fact]
        public async Task ChangeWaitsForHandlerDeferral()
        {
            var collection = new C1WrapDataCollection<P>(People());
            var release = new TaskCompletionSource<bool>();
            collection.CollectionChanged += async (s, e) =>
            {
                var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                await release.Task;
                deferral.Complete();
            };
            var insert = collection.InsertAsync(0, new P { Name = "Fay" });
            await Task.Delay(50);
            Assert.False(insert.IsCompleted);
            release.SetResult(true);
            Assert.Equal(0, await insert);
        }

        [Fact]
        public async Task ErrorPaths()
        {
            var grouped = new C1GroupDataCollection<P>(People());
            Assert.False(grouped.CanGroup(new GroupDescription("Missing")));
            await grouped.GroupAsync(new GroupDescription("City"));
            Assert.False(grouped.CanMove(0, 1));
            await Assert.ThrowsAsync<InvalidOperationException>(() => grouped.MoveAsync(0, 1, CancellationToken.None));
            // removing through a group edits the source, which regroups
            var oslo = (IDataCollectionGroup<object, object>)grouped[0];
            await oslo.RemoveAsync(1);
            Assert.Equal("Ann", Names((IDataCollectionGroup<object, object>)grouped[0]));
            // a plain wrap has no sorting of its own: the extensions refuse
            IDataCollection<P> plain = new C1WrapDataCollection<P>(People());
            Assert.False(plain.CanSort("Name"));
            await Assert.ThrowsAsync<NotSupportedException>(() => plain.SortAsync("Name"));
            var sorted = new C1SortDataCollection<P>(People());
            Assert.False(sorted.CanSort(new SortDescription("Missing")));
            Assert.ThrowsAny<Exception>(() => { sorted.SortAsync(new[] { new SortDescription("Missing") }).GetAwaiter().GetResult(); });
        }

        // a list with no source of its own, as the WPF list view's items are: it works on DataCollection's
        // collection, and SetSource puts it on another source, or back on a fresh default with null
        class Items : C1DataCollectionList<P>
        {
            public Items() : base(null) { }
            protected override IDataCollection<P> DataCollection => new ObservableCollection<P>().AsDataCollection();
            public void Set(IDataCollection<P> source) => SetSource(source);
        }

        [Fact]
        public void ListWithoutSourceAndSelectMany()
        {
            var items = new Items();
            var events = new List<NotifyCollectionChangedAction>();
            items.CollectionChanged += (s, e) => { Assert.Same(items, s); events.Add(e.Action); };
            items.Add(new P { Name = "Ann" });
            items.Add(new P { Name = "Bob" });
            Assert.Equal("Ann,Bob", Names(items));
            items.Set(null);
            Assert.Empty(items);
            // grouped rows as the list view flattens them: each group's key, then its members, by (index, item)
            var groups = new C1GroupDataCollection<P>(People());
            groups.GroupAsync(new GroupDescription("City")).GetAwaiter().GetResult();
            items.Set(new C1SelectManyDataCollection<object, P>(groups, (int index, object group) =>
                new[] { new P { Name = index + ":" + ((IDataCollectionGroup<object, object>)group).Group } }
                    .Concat(((IDataCollectionGroup<object, object>)group).Cast<P>()).ToList()));
            Assert.Equal("0:Oslo,Ann,Cid,1:Rome,Bob,2:Lima,Dan", Names(items));
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Reset, NotifyCollectionChangedAction.Reset }, events.ToArray());
        }
    }
}
