using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using C1.DataCollection;

namespace Examples
{
    /// <summary>
    /// 324_C1DataCollection: wraps a list of people in data collections, filters, sorts, groups,
    /// pages and edits it, and prints the items and the change notifications.
    /// </summary>
    public static class DataCollection
    {
        public class Person
        {
            public string Name { get; set; }
            public string City { get; set; }
            public int Age { get; set; }
            public override string ToString() => $"{Name}({City},{Age})";
        }

        public static void Run(string[] args)
        {
            var people = new ObservableCollection<Person>
            {
                new Person { Name = "Ann", City = "Oslo", Age = 31 },
                new Person { Name = "Bob", City = "Rome", Age = 25 },
                new Person { Name = "Cid", City = "Oslo", Age = 47 },
                new Person { Name = "Dan", City = "Lima", Age = 19 },
                new Person { Name = "Eve", City = "Rome", Age = 38 },
            };
            var collection = new C1DataCollection<Person>(people);
            collection.CollectionChanged += (s, e) => Console.WriteLine("  notified: " + e.Action);
            Console.WriteLine("items: " + string.Join(" ", collection));

            collection.FilterAsync("Age", FilterOperation.GreaterThan, 20).Wait();
            Console.WriteLine("filter Age > 20: " + string.Join(" ", collection));

            collection.SortAsync("Name", SortDirection.Descending).Wait();
            Console.WriteLine("sort Name desc: " + string.Join(" ", collection));

            collection.GroupAsync("City").Wait();
            Console.WriteLine("group City: " + string.Join(" | ", collection.Cast<IDataCollectionGroup<object, object>>().Select(g => g.Group + ": " + string.Join(" ", g))));
            collection.GroupAsync(new GroupDescription[0]).Wait();
            collection.RemoveFilterAsync().Wait();

            var paged = new C1PagedDataCollection<Person>(people) { PageSize = 2 };
            paged.CollectionChanged += (s, e) => Console.WriteLine("  paged notified: " + e.Action);
            int pages = paged.GetPagesCount();
            for (int page = 0; page < pages; page++)
            {
                paged.MoveToPageAsync(page, CancellationToken.None).Wait();
                Console.WriteLine($"page {page + 1}/{pages}: " + string.Join(" ", paged));
            }

            var editable = new C1WrapDataCollection<Person>(people);
            editable.CollectionChanged += (s, e) => Console.WriteLine($"  edit notified: {e.Action} new={e.NewStartingIndex} old={e.OldStartingIndex}");
            editable.InsertAsync(0, new Person { Name = "Fay", City = "Kyiv", Age = 29 }).Wait();
            editable.ReplaceAsync(1, new Person { Name = "Abe", City = "Oslo", Age = 33 }).Wait();
            editable.MoveAsync(0, 2).Wait();
            editable.RemoveAsync(3).Wait();
            Console.WriteLine("edited list: " + string.Join(" ", people));
        }
    }
}
