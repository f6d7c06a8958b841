using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using C1.CollectionView;
using Xunit;

namespace NetFx.Tests
{
    public class CollectionViewTests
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
            var view = new C1CollectionView<P>(People());
            var events = new List<NotifyCollectionChangedAction>();
            view.CollectionChanged += (s, e) => events.Add(e.Action);
            await view.FilterAsync("Age", FilterOperation.GreaterThan, 20);
            Assert.Equal("Ann,Bob,Cid", Names(view));
            await view.SortAsync("Age", SortDirection.Descending);
            Assert.Equal("Cid,Ann,Bob", Names(view));
            await view.GroupAsync("City");
            var groups = view.Cast<ICollectionViewGroup<object, object>>().ToList();
            Assert.Equal(new object[] { "Oslo", "Rome" }, groups.Select(g => g.Group));
            Assert.Equal("Cid,Ann", Names(groups[0]));
            await view.GroupAsync();
            await view.RemoveFilterAsync();
            Assert.Equal("Cid,Ann,Bob,Dan", Names(view));
            Assert.Equal(5, events.Count(a => a == NotifyCollectionChangedAction.Reset));
        }

        [Fact]
        public async Task FilterRules()
        {
            var view = new C1FilterCollectionView<P>(People());
            await view.FilterAsync(new FilterOperationExpression("Name", FilterOperation.IsOneOf, new[] { "Bob", "Dan", "Zed" }));
            Assert.Equal("Bob,Dan", Names(view));
            // a value of another type is converted to the property's type
            await view.FilterAsync(new FilterOperationExpression("Age", FilterOperation.LessThanOrEqual, "31"));
            Assert.Equal("Ann,Bob,Dan", Names(view));
            // text that is no number is compared as text instead of failing
            await view.FilterAsync(new FilterOperationExpression("Age", FilterOperation.Equal, "x25"));
            Assert.Equal("", Names(view));
            // null compares with a nullable property
            await view.FilterAsync(new FilterOperationExpression("Score", FilterOperation.Equal, null));
            Assert.Equal("Bob", Names(view));
            await view.FilterAsync(FilterExpression.Combine(FilterCombination.Or,
                new FilterOperationExpression("City", FilterOperation.StartsWith, "Li"),
                new FilterNotExpression(new FilterOperationExpression("Age", FilterOperation.LessThan, 40))));
            Assert.Equal("Cid,Dan", Names(view));
            // a text query: every term must match some text field, without regard to case
            await view.FilterAsync("os an");
            Assert.Equal("Ann", Names(view));
            await view.FilterAsync(p => ((P)p).Name.EndsWith("d"));
            Assert.Equal("Cid", Names(view));
        }

        [Fact]
        public async Task Pages()
        {
            var people = People();
            var paged = new C1PagedCollectionView<P>(people) { PageSize = 3 };
            int pageChanged = 0;
            paged.PageChanged += (s, e) => pageChanged++;
            Assert.Equal(2, paged.PagesCount);
            Assert.Equal("Ann,Bob,Cid", Names(paged));
            await paged.MoveToPageAsync(1);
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

        class Batch : ObservableCollection<P>
        {
            public Batch(IEnumerable<P> items) : base(items) { }
            public void RemoveRange(int index, int count)
            {
                var old = this.Skip(index).Take(count).ToList();
                for (int i = 0; i < count; i++) Items.RemoveAt(index);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old, index));
            }
        }

        [Fact]
        public async Task RemovingAcrossPageStartReportsOnlyPageItems()
        {
            var people = new Batch(Enumerable.Range(0, 7).Select(i => new P { Name = "N" + i }));
            var paged = new C1PagedCollectionView<P>(people) { PageSize = 3 };
            await paged.MoveToPageAsync(1);
            var removed = new List<int>();
            paged.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Remove) removed.Add(e.OldItems.Count); };
            // source items 2 and 3 go in one change; only item 3 was on the page
            people.RemoveRange(2, 2);
            Assert.Equal(new[] { 1 }, removed);
        }

        [Fact]
        public async Task CommitsTwoPendingRemovals()
        {
            var people = People();
            var view = new C1EditableCollectionView<P>(people);
            await view.RemoveAsync(0);
            await view.RemoveAsync(1);
            await view.CommitChangesAsync();
            Assert.Equal("Bob,Dan", Names(people));
        }

        [Fact]
        public async Task EditsSourceAndNotifiesOnce()
        {
            var people = People();
            var view = new C1WrapCollectionView<P>(people);
            var events = new List<string>();
            view.CollectionChanged += (s, e) => events.Add($"{e.Action}{e.NewStartingIndex}{e.OldStartingIndex}");
            Assert.Equal(1, await view.InsertAsync(1, new P { Name = "Fay" }));
            await view.ReplaceAsync(0, new P { Name = "Abe" });
            await view.MoveAsync(0, 2);
            await view.RemoveAsync(3);
            Assert.Equal("Fay,Bob,Abe,Dan", Names(people));
            Assert.Equal(new[] { "Add1-1", "Replace00", "Move20", "Remove-13" }, events);
        }

        [Fact]
        public async Task ChangeWaitsForHandlerDeferral()
        {
            var view = new C1WrapCollectionView<P>(People());
            var release = new TaskCompletionSource<bool>();
            view.CollectionChanged += async (s, e) =>
            {
                var deferral = e.GetDeferral();
                await release.Task;
                deferral.Complete();
            };
            var insert = view.InsertAsync(0, new P { Name = "Fay" });
            await Task.Delay(50);
            Assert.False(insert.IsCompleted);
            release.SetResult(true);
            Assert.Equal(0, await insert);
        }

        [Fact]
        public async Task ErrorPaths()
        {
            var grouped = new C1GroupCollectionView<P>(People(), false);
            await grouped.GroupAsync(new GroupDescription("City"));
            Assert.False(grouped.CanMove(0, 1));
            await Assert.ThrowsAsync<InvalidOperationException>(() => grouped.MoveAsync(0, 1));
            // a wrap view over a plain list has no sorting of its own: the extensions refuse
            ICollectionView<P> plain = new C1WrapCollectionView<P>(People());
            Assert.False(plain.CanSort("Name"));
            await Assert.ThrowsAsync<NotSupportedException>(() => plain.SortAsync("Name"));
            Assert.Throws<ArgumentOutOfRangeException>(() => new C1WrapCollectionView<P>(People()).MoveCurrentToPosition(4));
            var current = new C1WrapCollectionView<P>(People());
            current.CurrentChanging += (s, e) => e.Cancel = true;
            Assert.False(current.MoveCurrentToFirst());
            Assert.Equal(-1, current.CurrentPosition);
        }
    }
}
