using System;
using System.Linq;
using System.Linq.Expressions;
using C1.Data;
using C1.Data.ClientDb;

namespace Examples
{
    /// <summary>
    /// The client data cache's queries (557_C1): a query over products (a filter, a sort, a page) is kept as loaded;
    /// narrower queries are answered from it, wider ones need the source again; pages are cut in memory. A
    /// LiveLinq row listener then follows one product row of a table and reports its price change.
    /// </summary>
    public static class ClientData
    {
        public class Product
        {
            public string Name { get; set; }
            public decimal Price { get; set; }
        }

        static ClientQuery<Product> Query(Expression<Func<Product, bool>> filter, int pageIndex)
        {
            var order = new[] { RemoteQueryExtensions.CreateOrderKey<Product>((Expression<Func<Product, decimal>>)(p => p.Price), false) };
            return new ClientQuery<Product>(new[] { ItemFilters.CreateFilterFromExpression(filter) }, new string[0], new PageDescriptor<Product>(order, pageIndex, 3));
        }

        public static void Run(string[] args)
        {
            var products = new[] { "Tea 4", "Coffee 12", "Cake 22", "Wine 35", "Bread 3", "Cheese 18", "Honey 9", "Oil 27" }
                .Select(s => s.Split(' ')).Select(a => new Product { Name = a[0], Price = decimal.Parse(a[1]) }).ToArray();
            var loaded = Query(p => p.Price > 5, 0);
            Console.WriteLine("loaded, price > 5, page 1: " + string.Join(", ", loaded.Apply(products).Select(p => p.Name + " " + p.Price)));
            Console.WriteLine("page 2: " + string.Join(", ", loaded.WithPaging(1).Apply(products).Select(p => p.Name + " " + p.Price)));
            foreach (var wanted in new[] { Query(p => p.Price > 20, 0), Query(p => 10 < p.Price, 0), Query(p => p.Price > 2, 0), Query(p => p.Price > 20, 1) })
                Console.WriteLine(wanted.Filters[0].Expression + " page " + (wanted.Page.PageIndex + 1) + ": " + (loaded.Includes(wanted) ? "served from the cache" : "needs the source"));

            // LiveLinq's row listener (592) reports the changes of the rows it follows, and only those
            var table = new System.Data.DataTable("Products");
            table.Columns.Add("Name");
            table.Columns.Add("Price", typeof(decimal));
            foreach (var p in products) table.Rows.Add(p.Name, p.Price);
            var listener = C1.LiveLinq.Listeners.PropertyChangeListener<System.Data.DataRow>.CreateDefault();
            listener.PropertyChanged += (s, e) => Console.WriteLine("changed: " + ((System.Data.DataRow)s)["Name"] + " " + e.PropertyName + " = " + ((System.Data.DataRow)s)[e.PropertyName]);
            listener.StartListening(table.Rows[0]);
            table.Rows[0]["Price"] = 5m;
            table.Rows[1]["Price"] = 13m;
        }
    }
}
