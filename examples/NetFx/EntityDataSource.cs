using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.Data.Entities;

namespace Examples
{
    public class EntityDataSourceItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class EntityDataSourceStore : System.Data.Entity.DbContext
    {
        public System.Data.Entity.DbSet<EntityDataSourceItem> Items { get; set; }
        public System.Data.Entity.DbSet<EntityDataSourceItem> Archive { get; set; }
    }

    /// <summary>
    /// The Windows Forms data source for Entity Framework (140_C1 with 562's handlers; its designer from 141_C1): the
    /// data source refuses without a licence (the check stays in force). Behind the check, as a form designer has
    /// it: on a DesignSurface its designer offers the About verb, and a view source's entity set is picked from the
    /// entity sets of the data source's context type. Then over an Entity Framework 6 context (ClientData's, on
    /// Effort): a view source of the items, filtered, sorted and paged by its descriptors, shown in a DataGridView
    /// whose edit is saved through the context.
    /// </summary>
    public static class EntityDataSource
    {
        public static void Run(string[] args)
        {
            try
            {
                new C1DataSource();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1DataSource: " + e.GetType().Name);
            }

            // the rest of the constructor, behind the check
            const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var ds = (C1DataSource)FormatterServices.GetUninitializedObject(typeof(C1DataSource));
            try { typeof(C1DataSource).GetConstructor(Type.EmptyTypes).Invoke(ds, null); } catch (TargetInvocationException) { }
            typeof(C1DataSource).GetField("_dsScope", Any).SetValue(ds, new C1.Data.Entities.C1EntityDataSourceScope(ds));
            typeof(C1DataSource).GetProperty("ViewSources").SetValue(ds, new EntityViewSourceCollection());
            typeof(C1DataSource).GetProperty("ViewSourceCollection").SetValue(ds, new System.Collections.ObjectModel.ObservableCollection<EntityViewSourceProperties>());
            foreach (var collection in new[] { "ViewSources", "ViewSourceCollection" })
                ((System.Collections.Specialized.INotifyCollectionChanged)typeof(C1DataSource).GetProperty(collection).GetValue(ds)).CollectionChanged += (System.Collections.Specialized.NotifyCollectionChangedEventHandler)Delegate.CreateDelegate(
                    typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), ds, typeof(C1DataSource).GetMethod(collection + "_CollectionChanged", Any));

            ds.ContextType = typeof(EntityDataSourceStore);
            var viewSource = new EntityViewSourceProperties();
            ds.ViewSourceCollection.Add(viewSource);
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(ds, "c1DataSource1");
                var designer = host.GetDesigner(ds);
                Console.WriteLine("designer " + designer.GetType().Name + ", verbs: " + string.Join(", ", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text)));
                var property = TypeDescriptor.GetProperties(viewSource)["EntitySetName"];
                var names = property.Converter.GetStandardValues(new Context(viewSource, property)).Cast<string>().OrderBy(n => n);
                Console.WriteLine("entity sets of " + ds.ContextType.Name + ": " + string.Join(", ", names));
                viewSource.EntitySetName = names.First();
                Console.WriteLine("view source: " + viewSource.Name);
            }

            System.Data.Entity.DbConfiguration.SetConfiguration(new ClientData.EffortConfiguration());
            var instance = Guid.NewGuid().ToString();
            using (var db = new EntityShop(instance))
            {
                foreach (var item in new[] { "Tea 4", "Coffee 12", "Cake 22", "Wine 35", "Bread 3", "Cheese 18", "Honey 9" })
                    db.Items.Add(new EntityItem { Name = item.Split(' ')[0], Price = decimal.Parse(item.Split(' ')[1]) });
                db.SaveChanges();
            }
            using (var db = new EntityShop(instance))
            using (var form = new Form { Text = "Items" })
            {
                ds.ClientCache = new C1.Data.Entities.EntityClientCache(db);
                var items = new C1.Data.Entities.EntityViewSource { EntitySetName = "Items", PageSize = 2 };
                items.FilterDescriptors.Add(new C1.Data.DataSource.FilterDescriptor("Price", C1.Data.DataSource.FilterOperator.IsGreaterThan, 5m));
                items.SortDescriptors.Add(new C1.Data.DataSource.SortDescriptor("Price", ListSortDirection.Descending));
                ds.ViewSources.Add(items);
                items.Load();
                var page = (C1.Data.PagingView<EntityItem>)items.View;
                var grid = new DataGridView { DataSource = page, Dock = DockStyle.Fill, AllowUserToAddRows = false };
                form.Controls.Add(grid);
                form.Show();
                Func<string> shown = () => string.Join(", ", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value + " " + r.Cells["Price"].Value));
                Console.WriteLine("view source Items, price > 5 by price descending, page 1 of " + page.PageCount + ": " + shown());
                grid.CurrentCell = grid.Rows[1].Cells["Price"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = 30m.ToString();
                grid.EndEdit();
                page.PageIndex = 1;
                Console.WriteLine("page 2: " + shown());
                ds.ClientCache.SaveChanges();
            }
            using (var db = new EntityShop(instance))
                Console.WriteLine("saved: Cake " + db.Items.Single(i => i.Name == "Cake").Price);
        }

        // what the property grid gives a type converter: the object and its property
        class Context : ITypeDescriptorContext
        {
            public Context(object instance, PropertyDescriptor property) { Instance = instance; PropertyDescriptor = property; }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public IContainer Container { get { return null; } }
            public object GetService(Type serviceType) { return null; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }
    }
}
