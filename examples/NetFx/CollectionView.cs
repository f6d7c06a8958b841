using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using C1.CollectionView;

namespace Examples
{
    /// <summary>
    /// 023_C1CollectionView: wraps a list of people in collection views, filters, sorts, groups,
    /// pages and edits it, and prints the items and the change notifications.
    /// </summary>
    public static class CollectionView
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
            var view = new C1CollectionView<Person>(people);
            view.CollectionChanged += (s, e) => Console.WriteLine("  notified: " + e.Action);
            Console.WriteLine("items: " + string.Join(" ", view));

            view.FilterAsync("Age", FilterOperation.GreaterThan, 20).Wait();
            Console.WriteLine("filter Age > 20: " + string.Join(" ", view));

            view.SortAsync("Name", SortDirection.Descending).Wait();
            Console.WriteLine("sort Name desc: " + string.Join(" ", view));

            view.GroupAsync("City").Wait();
            Console.WriteLine("group City: " + string.Join(" | ", view.Cast<ObservableCollection<object>>().Select(g => g + ": " + string.Join(" ", g))));
            view.GroupAsync().Wait();
            view.RemoveFilterAsync().Wait();

            var paged = new C1PagedCollectionView<Person>(people) { PageSize = 2 };
            paged.CollectionChanged += (s, e) => Console.WriteLine("  paged notified: " + e.Action);
            for (int page = 0; page < paged.PagesCount; page++)
            {
                paged.MoveToPageAsync(page).Wait();
                Console.WriteLine($"page {page + 1}/{paged.PagesCount}: " + string.Join(" ", paged));
            }

            var editable = new C1WrapCollectionView<Person>(people);
            editable.CollectionChanged += (s, e) => Console.WriteLine($"  edit notified: {e.Action} new={e.NewStartingIndex} old={e.OldStartingIndex}");
            editable.InsertAsync(0, new Person { Name = "Fay", City = "Kyiv", Age = 29 }).Wait();
            editable.ReplaceAsync(1, new Person { Name = "Abe", City = "Oslo", Age = 33 }).Wait();
            editable.MoveAsync(0, 2).Wait();
            editable.RemoveAsync(3).Wait();
            Console.WriteLine("edited list: " + string.Join(" ", people));
        }
    }
}
