using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.DataFilter;

namespace Examples
{
    /// <summary>
    /// 414_C1WPFDataFilter (with 159): the WPF data filter's model over a list of people generates a filter for each
    /// property (checklists for the texts, a range for the age, a three-state filter for the nullable Boolean, a date
    /// range); checking two cities and narrowing the age filter the list, printed after each step, and the saved
    /// expressions are printed; the filtered rows are shown in a list box.
    /// </summary>
    public static class DataFilter
    {
        public class Person
        {
            public string Name { get; set; }
            public string City { get; set; }
            public int Age { get; set; }
            public bool? Member { get; set; }
            public DateTime Joined { get; set; }
        }

        public static void Run(string[] args)
        {
            var model = new DataFilterModel
            {
                ItemSources = new ObservableCollection<Person>
                {
                    new Person { Name = "Ann", City = "Oslo", Age = 31, Member = true, Joined = new DateTime(2020, 1, 5) },
                    new Person { Name = "Bob", City = "Rome", Age = 25, Member = false, Joined = new DateTime(2021, 3, 9) },
                    new Person { Name = "Cid", City = "Oslo", Age = 47, Member = null, Joined = new DateTime(2019, 7, 1) },
                    new Person { Name = "Dan", City = "Lima", Age = 19, Member = false, Joined = new DateTime(2022, 11, 20) },
                }
            };
            foreach (var f in model.Filters)
                Console.WriteLine("filter " + f.ActualHeaderText + ": " + f.GetType().Name);

            var city = (ChecklistFilter)model.Filters.First(f => f.PropertyName == "City");
            foreach (var item in city.Items.Where(i => (string)i.Value != "Rome"))
                item.Selected = true;
            Print(model, "in Oslo or Lima");
            ((RangeFilter)model.Filters.First(f => f.PropertyName == "Age")).LowerValue = 20;
            Print(model, "in Oslo or Lima, 20 or older");
            Console.WriteLine(model.SerializeFilterExpression());

            new Application().Run(new Window { Title = "Data filter", Content = new ListBox { ItemsSource = model.DataCollection, DisplayMemberPath = "Name" }, Width = 200, Height = 300 });
        }

        static void Print(DataFilterModel model, string title)
        {
            model.ApplyFilterAsync().Wait();
            Console.WriteLine(title + ": " + string.Join(", ", model.DataCollection.Cast<Person>().Select(p => p.Name)));
        }
    }
}
