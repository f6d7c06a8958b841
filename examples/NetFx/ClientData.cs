using System;
using System.Linq;
using System.Linq.Expressions;
using C1.Data;
using C1.Data.ClientDb;

namespace Examples
{
    // the entity types of the entity cache's database (Entity Framework maps no nested classes)
    public class EntityItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }

    public class EntityShop : System.Data.Entity.DbContext
    {
        public EntityShop(string instance) : base(new Effort.Provider.EffortConnection { ConnectionString = new Effort.Provider.EffortConnectionStringBuilder { InstanceId = instance }.ConnectionString }, true) { }
        public System.Data.Entity.DbSet<EntityItem> Items { get; set; }
    }

    /// <summary>
    /// The client data cache's queries (557_C1): a query over products (a filter, a sort, a page) is kept as loaded;
    /// narrower queries are answered from it, wider ones need the source again; pages are cut in memory. A
    /// LiveLinq row listener then follows one product row of a table and reports its price change. Then the client
    /// cache over an Entity Framework 6 context (on Effort, the managed in-memory database): a client view of the
    /// products filtered on the client, a narrower view served from the rows already loaded (the queries counted),
    /// a sorted view paged two rows a page, shown in a DataGridView whose cell edit is saved through the context.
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

            EntityCache(products);
        }

        // Entity Framework's provider: Effort, registered in code (its own registration does not work on Mono)
        public class EffortConfiguration : System.Data.Entity.DbConfiguration
        {
            public EffortConfiguration()
            {
                SetProviderServices("Effort.Provider", Effort.Provider.EffortProviderServices.Instance);
                SetProviderFactory("Effort.Provider", Effort.Provider.EffortProviderFactory.Instance);
                SetProviderFactoryResolver(new Resolver());
            }

            class Resolver : System.Data.Entity.Infrastructure.IDbProviderFactoryResolver
            {
                public System.Data.Common.DbProviderFactory ResolveProviderFactory(System.Data.Common.DbConnection connection)
                {
                    return connection is Effort.Provider.EffortConnection ? Effort.Provider.EffortProviderFactory.Instance : System.Data.Common.DbProviderFactories.GetFactory(connection);
                }
            }
        }

        class QueryCounter : System.Data.Entity.Infrastructure.Interception.DbCommandInterceptor
        {
            public int Count;
            public override void ReaderExecuting(System.Data.Common.DbCommand command, System.Data.Entity.Infrastructure.Interception.DbCommandInterceptionContext<System.Data.Common.DbDataReader> context) { Count++; }
        }

        static void EntityCache(Product[] products)
        {
            System.Data.Entity.DbConfiguration.SetConfiguration(new EffortConfiguration());
            var instance = Guid.NewGuid().ToString();
            using (var db = new EntityShop(instance))
            {
                foreach (var p in products) db.Items.Add(new EntityItem { Name = p.Name, Price = p.Price });
                db.SaveChanges();
            }
            Func<System.Collections.Generic.IEnumerable<EntityItem>, string> names = items => string.Join(", ", items.Select(i => i.Name + " " + i.Price));
            var counter = new QueryCounter();
            System.Data.Entity.Infrastructure.Interception.DbInterception.Add(counter);
            using (var db = new EntityShop(instance))
            using (var form = new System.Windows.Forms.Form { Text = "Items" })
            {
                var cache = new C1.Data.Entities.EntityClientCache(db);
                var scope = cache.CreateScope();
                var dear = scope.GetItems<EntityItem>().AsFiltered(i => i.Price > 10);
                Console.WriteLine("client view, price > 10: " + names(dear) + " (" + counter.Count + " query)");
                var dearer = scope.GetItems<EntityItem>().AsFiltered(i => i.Price > 25);
                Console.WriteLine("client view, price > 25: " + names(dearer) + " (" + counter.Count + " query: served from the loaded rows)");

                var paged = scope.GetItems<EntityItem>().Paging(i => i.Price, 2);
                paged.Load();
                var grid = new System.Windows.Forms.DataGridView { DataSource = paged, Dock = System.Windows.Forms.DockStyle.Fill, AllowUserToAddRows = false };
                form.Controls.Add(grid);
                form.Show();
                Console.WriteLine("paged by price, page 1 of " + paged.PageCount + " in the grid: " + string.Join(", ", grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells["Name"].Value)));
                grid.CurrentCell = grid.Rows[0].Cells["Price"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = 2.5m.ToString();
                grid.EndEdit();
                cache.SaveChanges();
                paged.PageIndex = 1;
                Console.WriteLine("page 2 in the grid: " + string.Join(", ", grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(r => r.Cells["Name"].Value)));
            }
            using (var db = new EntityShop(instance))
                Console.WriteLine("saved: " + names(db.Items.Where(i => i.Price < 4).OrderBy(i => i.Price).ToList()));
        }
    }
}
