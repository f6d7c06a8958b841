using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using C1.DataCollection;
using C1.DataCollection.BindingList;

namespace Examples
{
    /// <summary>
    /// 250_C1DataCollectionBindingList: shows a data collection to list-bound controls as a binding
    /// list (sorting, filtering by a filter string, adding and removing rows, ListChanged), and a
    /// binding list (a data table's view) as a data collection that sorts and filters through it.
    /// </summary>
    public static class DataCollectionBindingList
    {
        public class Person
        {
            public string Name { get; set; }
            public string City { get; set; }
            public int Age { get; set; }
        }

        static string Rows(IList list, string names)
        {
            return string.Join(" ", list.Cast<object>().Select(row =>
                string.Join("/", names.Split(',').Select(n => TypeDescriptor.GetProperties(row)[n]?.GetValue(row) ?? row.GetType().GetProperty(n)?.GetValue(row)))));
        }

        static void Settle() => Thread.Sleep(200);

        public static void Run(string[] args)
        {
            var people = new ObservableCollection<Person>
            {
                new Person { Name = "Ann", City = "Oslo", Age = 31 },
                new Person { Name = "Bob", City = "Rome", Age = 25 },
                new Person { Name = "Cid", City = "Oslo", Age = 47 },
                new Person { Name = "Dan", City = "Lima", Age = 19 },
            };
            var list = new C1DataCollectionBindingList(new C1DataCollection<Person>(people));
            list.ListChanged += (s, e) => Console.WriteLine($"  ListChanged: {e.ListChangedType} {e.NewIndex}");
            Console.WriteLine("binding list: " + Rows(list, "Name,Age"));

            list.ApplySort(TypeDescriptor.GetProperties(typeof(Person))["Age"], ListSortDirection.Descending);
            Settle();
            Console.WriteLine("sorted by Age desc: " + Rows(list, "Name,Age"));

            list.Filter = "City = 'Oslo' OR Age < 20";
            Settle();
            Console.WriteLine($"filter \"{list.Filter}\": " + Rows(list, "Name,Age"));
            list.RemoveFilter();
            list.RemoveSort();
            Settle();

            var row = list.AddNew();
            TypeDescriptor.GetProperties(row)["Name"].SetValue(row, "Eve");
            list.EndNew(list.Count - 1);
            Settle();
            list.RemoveAt(0);
            Settle();
            Console.WriteLine("after add and remove, source: " + string.Join(" ", people.Select(p => p.Name)));

            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Age", typeof(int));
            foreach (var p in people)
                table.Rows.Add(p.Name, p.Age);
            var collection = table.AsDataCollection();
            collection.CollectionChanged += (s, e) => Console.WriteLine("  CollectionChanged: " + e.Action);
            collection.SortAsync("Age").Wait();
            Console.WriteLine($"table sorted by Age (view sort \"{table.DefaultView.Sort}\"): " + Rows(collection.ToList(), "Name,Age"));
            collection.FilterAsync("Age", FilterOperation.GreaterThan, 30).Wait();
            Console.WriteLine($"table filtered Age > 30 (row filter \"{table.DefaultView.RowFilter}\"): " + Rows(collection.ToList(), "Name,Age"));
        }
    }
}
