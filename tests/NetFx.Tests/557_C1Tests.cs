using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.Data;
using Xunit;

namespace NetFx.Tests
{
    public class ClientDataFilterTests
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        static bool Covers(Expression<Func<Person, bool>> loaded, Expression<Func<Person, bool>> wanted)
        {
            return FilterExpressions.AreEquivalent(loaded, wanted);
        }

        static IItemFilter<Person> Filter(Expression<Func<Person, bool>> e)
        {
            return ItemFilters.CreateFilterFromExpression(e);
        }

        // the cache's job: rows loaded for one filter serve a narrower one, never a wider one
        [Fact]
        public void LoadedRowsServeOnlyNarrowerFilters()
        {
            Assert.True(Covers(x => x.Age > 5, y => y.Age > 10));
            Assert.False(Covers(x => x.Age > 10, y => y.Age > 5));
            Assert.True(Covers(x => x.Age > 5, y => 10 < y.Age));
            Assert.True(Covers(x => x.Name == "Ann", y => y.Name == "Ann"));
            Assert.False(Covers(x => x.Name == "Ann", y => y.Name == "Bob"));
            Assert.False(Covers(x => x.Age > 5, y => y.Name == "Ann"));
        }

        [Fact]
        public void BoundsAreStrictWhereTheOperatorsSayAndOnlyLowerBoundsImply()
        {
            Assert.False(Covers(x => x.Age > 5, y => y.Age >= 5));
            Assert.False(Covers(x => x.Age > 5, y => y.Age == 5));
            Assert.True(Covers(x => x.Age >= 5, y => y.Age > 5));
            Assert.True(Covers(x => x.Age >= 5, y => y.Age == 5));
            Assert.False(Covers(x => x.Age < 10, y => y.Age < 5));
            Assert.Throws<ArgumentException>(() => FilterExpressions.AreEquivalent((Expression<Func<int, int, bool>>)((a, b) => a > b), (Expression<Func<int, bool>>)(a => a > 1)));
        }

        [Fact]
        public void FilterSetsCompareIgnoringOrderAndNullCheckSide()
        {
            var loaded = new[] { Filter(x => x.Name == null), Filter(x => x.Age > 1) };
            var same = new[] { Filter(p => p.Age > 1), Filter(p => null == p.Name), Filter(p => p.Age > 1) };
            Assert.True(FilterExpressions.HaveSameExpressions(loaded, same));
            Assert.False(FilterExpressions.HaveSameExpressions(loaded, new[] { Filter(p => p.Age > 2), Filter(p => p.Name == null) }));

            Assert.True(FilterExpressions.AllFiltersCovered(new IItemFilter<Person>[0], loaded));
            Assert.False(FilterExpressions.AllFiltersCovered(loaded, new IItemFilter<Person>[0]));
            Assert.True(FilterExpressions.AllFiltersCovered(new[] { Filter(x => x.Age > 0) }, loaded));
        }

        // a view's filters joined into one predicate select the rows every filter passes
        [Fact]
        public void CombinedFilterSelectsRowsPassingEveryFilter()
        {
            var people = new[] { new Person { Name = "Ann", Age = 30 }, new Person { Name = "Bob", Age = 17 }, new Person { Name = "Al", Age = 12 } };
            var filters = new[] { Filter(x => x.Name.StartsWith("A")), Filter(x => x.Age > 15) };
            Assert.Equal(new[] { true, false, false }, people.Select(p => filters.All(f => f.PassesFilter(p))).ToArray());
            var combined = ItemFilters.BuildCombinedFilter(filters);
            Assert.Equal(new[] { "Ann" }, people.AsQueryable().Where(combined).Select(p => p.Name).ToArray());
            Assert.ThrowsAny<ArgumentException>(() => ItemFilters.BuildCombinedFilter(new IItemFilter<Person>[0]));
        }

        // a filtered view's in-memory check: a list value holds an item (Contains), an item lies in a value list (IsContainedIn)
        [Fact]
        public void InMemoryListFiltersFindTheItem()
        {
            var list = new[] { 5, 7 };
            Assert.True(FilterExpressionBuilder.EvaluateFilter(C1.Data.DataSource.FilterOperator.Contains, false, list, 7));
            Assert.True(FilterExpressionBuilder.EvaluateFilter(C1.Data.DataSource.FilterOperator.IsContainedIn, false, 5, list));
            Assert.False(FilterExpressionBuilder.EvaluateFilter(C1.Data.DataSource.FilterOperator.IsContainedIn, false, 6, list));
            var fruits = new[] { "Apple", "Pear" };
            Assert.True(FilterExpressionBuilder.EvaluateFilter(C1.Data.DataSource.FilterOperator.Contains, false, fruits, "Apple"));
            Assert.True(FilterExpressionBuilder.EvaluateFilter(C1.Data.DataSource.FilterOperator.IsContainedIn, false, "PEAR", fruits));
        }
    }

    public class ClientDataQueryTests
    {
        public class City
        {
            public string Name { get; set; }
        }

        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
            public City Home { get; set; }
        }

        // a test-side remote query over a list: each operator returns a new query, Execute answers through the callback
        class ListQuery<T> : IRemoteQuery<T>
        {
            readonly IQueryable<T> _items;
            public ListQuery(IQueryable<T> items) { _items = items; }
            public bool IncludeTotalCount { get; set; }
            public void Execute(QueryCallback<T> callback, out Action cancel)
            {
                cancel = () => { };
                var items = _items.ToList();
                callback(QueryResults.SuccessResult(items, items.Count, null));
            }
            public IRemoteQuery<T> Where(Expression<Func<T, bool>> predicate) { return new ListQuery<T>(_items.Where(predicate)); }
            public IRemoteQuery<T> Include(string relationName) { return this; }
            public IRemoteQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector, bool ascending, bool useThenBy)
            {
                var ordered = _items as IOrderedQueryable<T>;
                if (useThenBy)
                    return new ListQuery<T>(ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector));
                return new ListQuery<T>(ascending ? _items.OrderBy(keySelector) : _items.OrderByDescending(keySelector));
            }
            public IRemoteQuery<T> Skip(int count) { return new ListQuery<T>(_items.Skip(count)); }
            public IRemoteQuery<T> Take(int count) { return new ListQuery<T>(_items.Take(count)); }
        }

        static readonly Person[] People =
        {
            new Person { Name = "Eve", Age = 30, Home = new City { Name = "Oslo" } },
            new Person { Name = "Bob", Age = 25, Home = new City { Name = "Bern" } },
            new Person { Name = "Ann", Age = 30, Home = new City { Name = "Rome" } },
            new Person { Name = "Cid", Age = 41, Home = new City { Name = "Lima" } },
            new Person { Name = "Dan", Age = 25, Home = new City { Name = "Kiev" } },
        };

        static IRemoteQueryOrderKey<Person> Key<TKey>(Expression<Func<Person, TKey>> selector, bool ascending)
        {
            return RemoteQueryExtensions.CreateOrderKey<Person>(selector, ascending);
        }

        // a page of a sorted view: the order keys, then skip and take, run as one remote query
        [Fact]
        public void PageOfSortedQueryIsLoaded()
        {
            var keys = new[] { Key(p => p.Age, false), Key(p => p.Name, true) };
            var result = new ListQuery<Person>(People.AsQueryable()).Where(p => p.Age > 20).ApplyPage(keys, 1, 2).ExecuteQuery();
            Assert.Equal(QueryResultState.Success, result.State);
            Assert.Equal(new[] { "Eve", "Bob" }, result.Items.Select(p => p.Name).ToArray());
            var first = new ListQuery<Person>(People.AsQueryable()).ApplyPage(keys, 0, 2).ExecuteQuery();
            Assert.Equal(new[] { "Cid", "Ann" }, first.Items.Select(p => p.Name).ToArray());
        }

        // rows already loaded are sorted in memory by the same keys' comparers
        [Fact]
        public void OrderKeyComparerSortsLoadedRowsInItsDirection()
        {
            var byAge = Key(p => p.Age, false).CreateComparer(System.Globalization.CultureInfo.InvariantCulture);
            var byName = Key(p => p.Name, true).CreateComparer(System.Globalization.CultureInfo.InvariantCulture);
            var sorted = People.OrderBy(p => p, byAge).ThenBy(p => p, byName).Select(p => p.Name).ToArray();
            Assert.Equal(new[] { "Cid", "Ann", "Eve", "Bob", "Dan" }, sorted);
        }

        // a key of a type the database can't sort is replaced by its display property, in the same direction
        [Fact]
        public void KeyOfNonComparableTypeSortsByItsDisplayProperty()
        {
            var key = RemoteQueryExtensions.EnsureComparable(Key(p => p.Home, false));
            Assert.Equal(C1.LiveLinq.Order.Descending, key.Order);
            Assert.Equal(typeof(string), key.KeySelector.Body.Type);
            var names = new ListQuery<Person>(People.AsQueryable()).ApplyOrderKeys(new[] { key }).ExecuteQuery().Items.Select(p => p.Home.Name);
            Assert.Equal(new[] { "Rome", "Oslo", "Lima", "Kiev", "Bern" }, names.ToArray());
            var comparable = Key(p => p.Age, true);
            Assert.Same(comparable, RemoteQueryExtensions.EnsureComparable(comparable));
        }

        static C1.Data.ClientDb.ClientQuery<Person> Query(Expression<Func<Person, bool>> filter, int pageIndex, params string[] includes)
        {
            var page = new C1.Data.ClientDb.PageDescriptor<Person>(new[] { Key(p => p.Age, true), Key(p => p.Name, true) }, pageIndex, 2);
            return new C1.Data.ClientDb.ClientQuery<Person>(new[] { ItemFilters.CreateFilterFromExpression(filter) }, includes, page);
        }

        // the client query: rows cached for one query serve another it includes; in memory and remotely it selects the same page
        [Fact]
        public void ClientQueryServesTheQueriesItIncludesAndPagesAlike()
        {
            var loaded = Query(p => p.Age > 20, 0, "Home");
            Assert.True(loaded.Includes(Query(p => p.Age >= 30, 0)));
            Assert.True(loaded.Includes((C1.Data.ClientDb.ClientQuery)Query(p => p.Age > 20, 0, "Home")));
            Assert.False(loaded.Includes(Query(p => p.Age > 10, 0)));
            Assert.False(loaded.Includes(Query(p => p.Age > 30, 0, "Home", "Friends")));
            Assert.False(loaded.Includes(Query(p => p.Age > 30, 1)));
            Assert.True(loaded.FiltersEqualTo(Query(x => x.Age > 20, 1).Filters));

            var second = Query(p => p.Age < 40, 1);
            Assert.Equal(new[] { "Ann", "Eve" }, second.Apply(People).Select(p => p.Name).ToArray());
            Assert.Equal(new[] { "Ann", "Eve" }, second.Apply(new ListQuery<Person>(People.AsQueryable())).ExecuteQuery().Items.Select(p => p.Name).ToArray());
            Assert.Equal(new[] { "Bob", "Dan" }, second.WithPaging(0).Apply(People).Select(p => p.Name).ToArray());
        }

        [Fact]
        public void QueryResultFinishesOnceAndLateHandlersRunAtOnce()
        {
            QueryCallback<int> set;
            int canceled = 0, finished = 0;
            var result = QueryResults.CreateQueryResult<int>(() => canceled++, out set);
            result.Finished += () => finished++;
            Assert.Equal(QueryResultState.Pending, result.State);
            set(QueryResults.SuccessResult(new[] { 1, 2 }, 7, null));
            Assert.Equal(1, finished);
            Assert.Equal(7, result.TotalItemCount);
            result.Finished += () => finished++;
            Assert.Equal(2, finished);
            result.Cancel();
            Assert.Equal(0, canceled);

            var pending = QueryResults.CreateQueryResult<int>(() => canceled++, out set);
            pending.Cancel();
            pending.Cancel();
            Assert.Equal(1, canceled);
            Assert.Equal(QueryResultState.Failed, QueryResults.ErrorResult<int>(new InvalidOperationException(), null).State);
        }
    }

    public class ClientDataChangeTrackingTests
    {
        public class Note : System.ComponentModel.INotifyPropertyChanged
        {
            string _text;
            public int Id { get; set; }
            public string Text
            {
                get { return _text; }
                set { _text = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Text")); }
            }
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }

        // an Entity Framework object context over a code-first model; nothing here opens the connection
        static System.Data.Entity.Core.Objects.ObjectContext Context()
        {
            EntityData.EffortConfiguration.Ensure();
            var builder = new System.Data.Entity.DbModelBuilder();
            builder.Entity<Note>();
            var model = builder.Build(new System.Data.Entity.Infrastructure.DbProviderInfo("System.Data.SqlClient", "2008"));
            return model.Compile().CreateObjectContext<System.Data.Entity.Core.Objects.ObjectContext>(new System.Data.SqlClient.SqlConnection());
        }

        // the context's pending changes as a list: new entities come and go, a changed one is put back as it was loaded
        [Fact]
        public void ChangesAreListedAndRevertedThroughTheContext()
        {
            var context = Context();
            var notes = context.CreateObjectSet<Note>();
            var loaded = new Note { Id = 1, Text = "loaded" };
            notes.Attach(loaded);
            var changes = new ObjectStateCollection(context);
            var item = changes.Single();
            Assert.True(changes.Contains(item));

            loaded.Text = "edited";
            context.DetectChanges();
            Assert.False(changes.Contains(item));
            Assert.Equal(new object[] { 1, "edited" }, (object[])changes.Resolve(item));
            changes.Add(item);
            Assert.Equal("loaded", loaded.Text);
            Assert.True(changes.Contains(item));

            int events = 0;
            changes.CollectionChanged += (s, e) => events++;
            notes.AddObject(new Note { Id = 2, Text = "new" });
            Assert.Equal(2, changes.Count());
            changes.Add(changes.Last());
            Assert.Same(item, Assert.Single(changes));
            Assert.Equal(2, events);
        }
    }

    // LiveLinq's property change listeners (592), as its views take them: PropertyChangeListener<T>.CreateDefault().
    public class LiveLinqListenerTests
    {
        public class Product : System.ComponentModel.INotifyPropertyChanged
        {
            string _name;
            public string Name
            {
                get { return _name; }
                set { _name = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Name")); }
            }
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }

        public class Gauge
        {
            int _level;
            public int Level
            {
                get { return _level; }
                set { _level = value; LevelChanged?.Invoke(this, EventArgs.Empty); }
            }
            public event EventHandler LevelChanged;
        }

        [Fact]
        public void DefaultListenerReportsItemChangesUntilStopped()
        {
            var listener = C1.LiveLinq.Listeners.PropertyChangeListener<Product>.CreateDefault();
            var changes = new List<string>();
            listener.PropertyChanged += (s, e) => changes.Add(((Product)s).Name + ":" + e.PropertyName);
            var a = new Product();
            var b = new Product();
            listener.StartListening(a);
            a.Name = "apples";
            b.Name = "pears";
            listener.StopListening(a);
            a.Name = "plums";
            Assert.Equal(new[] { "apples:Name" }, changes);
            Assert.Contains("Name", listener.GetListeningProperties());
        }

        [Fact]
        public void NamedChangedEventsAreListenedToForPlainItems()
        {
            var listener = C1.LiveLinq.Listeners.PropertyChangeListener<Gauge>.CreateDefault();
            var changed = new List<string>();
            listener.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var g = new Gauge();
            listener.StartListening(g);
            g.Level = 3;
            listener.Clear();
            g.Level = 4;
            Assert.Equal(new[] { "Level" }, changed);
            Assert.Equal(new[] { "Level" }, listener.GetListeningProperties());
        }

        [Fact]
        public void ListenerOfObjectsFollowsEachItemByItsOwnType()
        {
            var listener = C1.LiveLinq.Listeners.PropertyChangeListener<object>.CreateDefault();
            var changed = new List<string>();
            listener.PropertyChanged += (s, e) => changed.Add(s.GetType().Name + "." + e.PropertyName);
            var product = new Product();
            var gauge = new Gauge();
            listener.StartListening(product);
            listener.StartListening(gauge);
            listener.StartListening(new object());
            product.Name = "tea";
            gauge.Level = 1;
            listener.StopListening(gauge);
            gauge.Level = 2;
            Assert.Equal(new[] { "Product.Name", "Gauge.Level" }, changed);
        }

        [Fact]
        public void DataRowListenerReportsOnlyListenedRowsAndRefusesARowTwice()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Qty", typeof(int));
            var listened = table.Rows.Add(1);
            var other = table.Rows.Add(2);
            var listener = C1.LiveLinq.Listeners.PropertyChangeListener<System.Data.DataRow>.CreateDefault();
            var changed = new List<object>();
            listener.PropertyChanged += (s, e) => changed.Add(s + "/" + e.PropertyName);
            listener.StartListening(listened);
            other["Qty"] = 5;
            listened["Qty"] = 7;
            Assert.Equal(new object[] { listened + "/Qty" }, changed);
            Assert.Throws<InvalidOperationException>(() => listener.StartListening(listened));
        }
    }
}

namespace NetFx.Tests
{
    // LiveLinq's IList over a collection view (CollectionViewList): reads follow the view's order, writes go to
    // the view's source list, a view position is mapped to the item's place in the source.
    public class CollectionViewListTests
    {
        // a view that shows its source's numbers largest first (what a sorted view of a grid does)
        class DescendingView : System.ComponentModel.ICollectionView
        {
            readonly System.Collections.IEnumerable _source;
            public DescendingView(System.Collections.IEnumerable source) { _source = source; }
            public System.Collections.IEnumerator GetEnumerator() { return _source.Cast<int>().OrderByDescending(x => x).GetEnumerator(); }
            public System.Collections.IEnumerable SourceCollection { get { return _source; } }
            public bool Contains(object item) { return _source.Cast<object>().Contains(item); }
            public System.Globalization.CultureInfo Culture { get; set; }
            public Predicate<object> Filter { get; set; }
            public bool CanFilter { get { return false; } }
            public bool CanSort { get { return false; } }
            public bool CanGroup { get { return false; } }
            public System.ComponentModel.SortDescriptionCollection SortDescriptions { get { return null; } }
            public System.Collections.ObjectModel.ObservableCollection<System.ComponentModel.GroupDescription> GroupDescriptions { get { return null; } }
            public System.Collections.ObjectModel.ReadOnlyObservableCollection<object> Groups { get { return null; } }
            public bool IsEmpty { get { return !GetEnumerator().MoveNext(); } }
            public void Refresh() { }
            public IDisposable DeferRefresh() { throw new NotSupportedException(); }
            public object CurrentItem { get { return null; } }
            public int CurrentPosition { get { return -1; } }
            public bool IsCurrentAfterLast { get { return false; } }
            public bool IsCurrentBeforeFirst { get { return true; } }
            public bool MoveCurrentToFirst() { return false; }
            public bool MoveCurrentToLast() { return false; }
            public bool MoveCurrentToNext() { return false; }
            public bool MoveCurrentToPrevious() { return false; }
            public bool MoveCurrentTo(object item) { return false; }
            public bool MoveCurrentToPosition(int position) { return false; }
            public event System.ComponentModel.CurrentChangingEventHandler CurrentChanging { add { } remove { } }
            public event EventHandler CurrentChanged { add { } remove { } }
            public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged { add { } remove { } }
        }

        [Fact]
        public void WritesGoToTheSourceAndViewPositionsAreMappedToIt()
        {
            var source = new List<int> { 3, 9, 5 };
            var list = new C1.LiveLinq.Utils.DataBinding.CollectionViewList(new DescendingView(source));
            Assert.Equal(new object[] { 9, 5, 3 }, list.Cast<object>());
            Assert.Equal(1, list.IndexOf(5));

            list.RemoveAt(0);                       // the view's first item, 9, stands second in the source
            Assert.Equal(new[] { 3, 5 }, source);
            Assert.Equal(0, list.Add(7));           // added to the source, found first in the view
            Assert.Equal(new[] { 3, 5, 7 }, source);
            var copy = new object[4];
            list.CopyTo(copy, 1);
            Assert.Equal(new object[] { null, 7, 5, 3 }, copy);

            // a view over a sequence that is no list can be read but not written
            var readOnly = new C1.LiveLinq.Utils.DataBinding.CollectionViewList(new DescendingView(source.Select(x => x)));
            Assert.True(readOnly.IsReadOnly);
            Assert.Throws<InvalidOperationException>(() => readOnly.Add(1));
        }
    }
}

namespace NetFx.Tests
{
    using System.Collections.ObjectModel;
    using C1.LiveLinq;
    using C1.LiveLinq.Collections.Adapters;
    using C1.LiveLinq.Expressions;
    using C1.LiveLinq.Listeners;
    using C1.LiveLinq.LiveViews;
    using C1.LiveLinq.LiveViews.Aggregation;

    public class LiveAggregationTests
    {
        public class Item : System.ComponentModel.INotifyPropertyChanged
        {
            int? _price;
            public int? Price { get { return _price; } set { _price = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Price")); } }
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }

        // the job: a sum kept up to date while its source gains and loses items
        [Fact]
        public void SumFollowsItsSource()
        {
            var set = new ObservableSet<int>(false);
            set.Add(3);
            set.Add(4);
            var sum = new SumViewImpl<int>(new ViewArgument<int>(set), (a, x) => a + x, (a, x) => a - x);
            Assert.Equal(7, sum.Value);
            set.Add(10);
            set.Remove(3);
            Assert.Equal(14, sum.Value);
            set.SyncOnce(new int[0]);
            Assert.Equal(0, sum.Value);
        }

        // min over items' prices: nulls skipped, removing the minimum or changing a price finds the next one
        [Fact]
        public void MinSkipsNullsAndIsFoundAgainWhenItsItemLeavesOrChanges()
        {
            var items = new ObservableCollection<Item> { new Item { Price = 5 }, new Item(), new Item { Price = 2 } };
            var source = new NotifyCollectionChangedToObservableAdapter<Item>(items, PropertyChangeListener<Item>.CreateDefault());
            var min = new ComparableMinMaxWithSelectorViewImpl<Item, int?>(new ViewArgument<Item>(source), new Function<Item, int?>((Expression<Func<Item, int?>>)(i => i.Price)), true);
            Assert.Equal(2, min.Value);
            items.RemoveAt(2);
            Assert.Equal(5, min.Value);
            items[0].Price = 9;
            items[1].Price = 7;
            Assert.Equal(7, min.Value);
            items.Clear();
            Assert.Null(min.Value);

            var empty = new ObservableSet<int?>(false);
            var nullableMax = new NullableMinMaxWithSelectorViewImpl<int?, int>(new ViewArgument<int?>(empty), Math.Max, new Function<int?, int?>((Expression<Func<int?, int?>>)(x => x)));
            Assert.Null(nullableMax.Value);
            empty.Add(3);
            empty.Add(null);
            empty.Add(8);
            Assert.Equal(8, nullableMax.Value);
        }

        // max over values all below zero is the largest of them, not the zero the empty accumulator starts at
        [Fact]
        public void MaxOfNegativeValuesIsTheLargestOfThem()
        {
            var set = new ObservableSet<int>(false);
            var max = new ComparableMinMaxWithSelectorViewImpl<int, int>(new ViewArgument<int>(set), new Function<int, int>((Expression<Func<int, int>>)(x => x)), false);
            set.Add(-5);
            set.Add(-3);
            Assert.Equal(-3, max.Value);
        }
    }
}

namespace NetFx.Tests.EntityData
{
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure.Interception;
    using System.Windows.Forms;
    using C1.Data;
    using C1.Data.Entities;
    using Effort.Provider;

    public class ShopProduct
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }

    public class ShopOrder
    {
        public int Id { get; set; }
        public int Quantity { get; set; }
        public int ProductId { get; set; }
        public virtual ShopProduct Product { get; set; }
    }

    // Effort, the managed in-memory database, as Entity Framework's provider (registered in code: its own
    // registration in the machine's provider table does not work on Mono); one configuration serves the
    // process, set before any test uses Entity Framework
    public class EffortConfiguration : DbConfiguration
    {
        static bool _set;

        public static void Ensure()
        {
            lock (typeof(EffortConfiguration))
                if (!_set)
                {
                    SetConfiguration(new EffortConfiguration());
                    _set = true;
                }
        }

        public EffortConfiguration()
        {
            SetProviderServices("Effort.Provider", EffortProviderServices.Instance);
            SetProviderFactory("Effort.Provider", EffortProviderFactory.Instance);
            SetProviderFactoryResolver(new Resolver());
        }

        class Resolver : System.Data.Entity.Infrastructure.IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is EffortConnection ? EffortProviderFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }

    public class Shop : DbContext
    {
        static Shop() { EffortConfiguration.Ensure(); }

        public Shop(string instance) : base(new EffortConnection { ConnectionString = new EffortConnectionStringBuilder { InstanceId = instance }.ConnectionString }, true) { }
        public DbSet<ShopProduct> Products { get; set; }
        public DbSet<ShopOrder> Orders { get; set; }

        public static string Seed()
        {
            var instance = Guid.NewGuid().ToString();
            using (var db = new Shop(instance))
            {
                foreach (var p in new[] { "Tea 4", "Coffee 12", "Cake 22", "Wine 35", "Bread 3" })
                    db.Products.Add(new ShopProduct { Name = p.Split(' ')[0], Price = decimal.Parse(p.Split(' ')[1]) });
                db.SaveChanges();
                db.Orders.Add(new ShopOrder { Quantity = 2, ProductId = db.Products.Single(p => p.Name == "Tea").Id });
                db.SaveChanges();
            }
            return instance;
        }
    }

    class QueryCounter : DbCommandInterceptor
    {
        public int Count;
        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> context) { Count++; }
    }

    public class EntityClientCacheTests
    {
        // the cache posts its notifications to the synchronization context it finds: with none (as here, before a
        // form installs the Windows Forms one) they run at once
        public EntityClientCacheTests()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
        }

        static string[] Names(IEnumerable<ShopProduct> items) { return items.Select(p => p.Name).OrderBy(n => n).ToArray(); }

        // the job: rows loaded for one filter serve a narrower one without asking the database again
        [Fact]
        public void NarrowerViewIsServedFromTheLoadedRows()
        {
            var instance = Shop.Seed();
            var counter = new QueryCounter();
            DbInterception.Add(counter);
            try
            {
                using (var db = new Shop(instance))
                {
                    var scope = new EntityClientCache(db).CreateScope();
                    var dear = scope.GetItems<ShopProduct>().AsFiltered(p => p.Price > 5);
                    Assert.Equal(new[] { "Cake", "Coffee", "Wine" }, Names(dear));
                    int queries = counter.Count;
                    Assert.True(queries > 0);

                    var dearer = scope.GetItems<ShopProduct>().AsFiltered(p => p.Price > 20);
                    Assert.Equal(new[] { "Cake", "Wine" }, Names(dearer));
                    Assert.Equal(queries, counter.Count);

                    var cheap = scope.GetItems<ShopProduct>().AsFiltered(p => p.Price < 5);
                    Assert.Equal(new[] { "Bread", "Tea" }, Names(cheap));
                    Assert.True(counter.Count > queries);
                }
            }
            finally
            {
                DbInterception.Remove(counter);
            }
        }

        // the view source's job: its filter and sort descriptors and page size make the view it loads (through
        // the view loader); a grid shows the page, and the next page comes from the database
        [Fact]
        public void DescriptorsFilterSortAndPageTheLoadedView()
        {
            var instance = Shop.Seed();
            using (var db = new Shop(instance))
            {
                var baseView = new EntityClientCache(db).CreateScope().GetItems<ShopProduct>();
                var parameters = new ViewLoaderBase.LoadParameters(baseView, 2, 0, 0, 0, new string[0],
                    new[] { new C1.Data.DataSource.FilterDescriptor("Price", C1.Data.DataSource.FilterOperator.IsGreaterThan, 5m) },
                    C1.Data.DataSource.FilterDescriptorLogicalOperator.And,
                    new[] { new System.ComponentModel.SortDescription("Price", System.ComponentModel.ListSortDirection.Descending) }, true, null);
                C1.Data.DataSource.ClientViewSourceException error;
                var paged = (PagingView<ShopProduct>)new ClientViewLoader().ApplyParameters(baseView, parameters, out error);
                Assert.Null(error);
                paged.Load();
                Assert.Equal(3, paged.TotalItemCount);
                Assert.Equal(2, paged.PageCount);
                using (var form = new Form())
                {
                    var grid = new DataGridView { DataSource = paged };
                    form.Controls.Add(grid);
                    form.Show();
                    Assert.Equal(new[] { "Wine", "Cake" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string)r.Cells["Name"].Value));
                }
                paged.PageIndex = 1;
                Assert.Equal(new[] { "Coffee" }, paged.Cast<ShopProduct>().Select(p => p.Name));
            }
        }

        // a filter value the property's type can't take stops the view loader with the view source's message
        // (EMData's, embedded from 557's EMData.restext)
        [Fact]
        public void UnconvertibleFilterValueIsReportedWithItsMessage()
        {
            using (var db = new Shop(Shop.Seed()))
            {
                var baseView = new EntityClientCache(db).CreateScope().GetItems<ShopProduct>();
                var parameters = new ViewLoaderBase.LoadParameters(baseView, 2, 0, 0, 0, new string[0],
                    new[] { new C1.Data.DataSource.FilterDescriptor("Price", C1.Data.DataSource.FilterOperator.IsGreaterThan, "dear") },
                    C1.Data.DataSource.FilterDescriptorLogicalOperator.And, new System.ComponentModel.SortDescription[0], true, null);
                C1.Data.DataSource.ClientViewSourceException error;
                Assert.Null(new ClientViewLoader().ApplyParameters(baseView, parameters, out error));
                Assert.Equal("Error in the filter descriptors: Cannot convert a value of type String to Decimal.", error.Message);
                Assert.IsType<ArgumentException>(error.InnerException);
            }
        }

        // a row added through the client view's binding list becomes an entity of the context, saved with the rest
        [Fact]
        public void RowAddedThroughTheViewIsSaved()
        {
            var instance = Shop.Seed();
            using (var db = new Shop(instance))
            {
                var cache = new EntityClientCache(db);
                System.ComponentModel.IBindingList list = cache.CreateScope().GetItems<ShopProduct>();
                Assert.Equal(5, list.Count);
                var added = (ShopProduct)list.AddNew();
                added.Name = "Jam";
                added.Price = 6;
                ((System.ComponentModel.ICancelAddNew)list).EndNew(list.IndexOf(added));
                Assert.Equal(6, list.Count);
                Assert.Equal(EntityState.Added, db.Entry(added).State);
                cache.SaveChanges();
            }
            using (var db = new Shop(instance))
                Assert.Equal(6m, db.Products.Single(p => p.Name == "Jam").Price);
        }

        // a grid bound to a client view shows its rows; a cell edited is written to the entity and saved
        [Fact]
        public void GridShowsTheRowsAndItsEditIsSaved()
        {
            var instance = Shop.Seed();
            using (var db = new Shop(instance))
            using (var form = new Form())
            {
                var cache = new EntityClientCache(db);
                var view = cache.CreateScope().GetItems<ShopProduct>();
                var grid = new DataGridView { DataSource = view, Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                form.Show();
                Assert.Equal(5, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                var row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == "Tea");
                grid.CurrentCell = row.Cells["Price"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = 5.5m.ToString();      // as typed into the cell
                grid.EndEdit();
                cache.SaveChanges();
            }
            using (var db = new Shop(instance))
                Assert.Equal(5.5m, db.Products.Single(p => p.Name == "Tea").Price);
        }
    }
}

namespace NetFx.Tests
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using C1.LiveLinq;
    using C1.LiveLinq.LiveViews;
    using C1.LiveLinq.Expressions;
    using C1.LiveLinq.LiveViews.Selection;
    using C1.LiveLinq.Utils.DataBinding;
    using C1.WPF.LiveLinq;

    // LiveLinq's live views: a selection follows its items' changes, and the public view sorts and filters on top
    public class LiveViewTests
    {
        public class Fruit : INotifyPropertyChanged
        {
            decimal _price;
            public string Name { get; set; }
            public decimal Price { get { return _price; } set { _price = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Price")); } }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        static string Names(System.Collections.IEnumerable view) { return string.Join(",", view.Cast<Fruit>().Select(f => f.Name)); }

        [Fact]
        public void SelectionAndSortFollowTheItemsChanges()
        {
            var fruits = new ObservableCollection<Fruit> { new Fruit { Name = "fig", Price = 3 }, new Fruit { Name = "kiwi", Price = 1 }, new Fruit { Name = "lime", Price = 2 } };
            var all = new C1CollectionView<Fruit>(new IndexedObservableCollection<Fruit>(fruits), null);
            var dear = new SelectionSetView<Fruit>(all.RootOp.MakeUnaryViewArgs(), new Function<Fruit, bool>((Expression<Func<Fruit, bool>>)(f => f.Price >= 2))).Wrapper;
            dear.SortDescriptions.Add(new SortDescription("Price", ListSortDirection.Ascending));
            Assert.Equal("lime,fig", Names(dear));

            fruits[1].Price = 5;                     // kiwi now passes, and sorts last
            Assert.Equal("lime,fig,kiwi", Names(dear));
            fruits[2].Price = 9;                     // lime moves to the end
            Assert.Equal("fig,kiwi,lime", Names(dear));
            fruits[0].Price = 1;                     // fig no longer passes
            fruits.Add(new Fruit { Name = "plum", Price = 4 });
            Assert.Equal("plum,kiwi,lime", Names(dear));

            // the binding list's filter string, over the view's own filter
            ((IBindingListView)dear).Filter = "Price < 9 AND Name LIKE '%i%'";
            Assert.Equal("kiwi", Names(dear));
            ((IBindingListView)dear).Filter = "Name = 'plum' OR Price >= 9";
            Assert.Equal("plum,lime", Names(dear));
        }
    }
}
