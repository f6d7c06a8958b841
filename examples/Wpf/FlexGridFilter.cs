using System;
using System.Linq;
using C1.WPF.FlexGrid;

namespace Examples
{
    /// <summary>
    /// The WPF FlexGrid's column filters over a list of people (as the grid's filter creates them, one a column): a
    /// value filter on the city (two cities checked) and a condition filter on the age (at least 30 and under 50);
    /// the people that pass both are printed. The grid itself is not built (see README).
    /// </summary>
    public static class FlexGridFilter
    {
        private class Person
        {
            public string Name { get; set; }
            public string City { get; set; }
            public int Age { get; set; }
        }

        public static void Run(string[] args)
        {
            var people = new[]
            {
                new Person { Name = "Ann", City = "London", Age = 34 },
                new Person { Name = "Bob", City = "Paris", Age = 52 },
                new Person { Name = "Cid", City = "Rome", Age = 41 },
                new Person { Name = "Dee", City = "Paris", Age = 29 },
                new Person { Name = "Eve", City = "London", Age = 45 },
            };

            var city = new ValueFilter(typeof(string));
            city.Values = new object[] { "London", "Paris" };

            var age = new ConditionFilter(typeof(int));
            age.Condition1.Operator = ConditionOperator.IsGreaterThanOrEqualTo;
            age.Condition1.Parameter = 30;
            age.Condition2.Operator = ConditionOperator.IsLessThan;
            age.Condition2.Parameter = 50;

            Console.WriteLine("city in ({0}), age >= 30 and < 50:", string.Join(", ", city.Values));
            foreach (var p in people.Where(p => city.Apply(p.City) && age.Apply(p.Age)))
            {
                Console.WriteLine("  {0} ({1}, {2})", p.Name, p.City, p.Age);
            }
        }
    }
}
