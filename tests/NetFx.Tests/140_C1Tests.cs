using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.Data.Entities;
using Xunit;

namespace NetFx.Tests.EntityDataSource
{
    public class StoreItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class Store : DbContext
    {
        public DbSet<StoreItem> Items { get; set; }
        public DbSet<StoreItem> Archive { get; set; }
        public string Title { get; set; }
    }

    // 140_C1 (with 562's handlers) and 141_C1: the Windows Forms data source for Entity Framework and its designer
    public class C1DataSourceTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // the data source behind its licence check: the constructor refuses (the check stays in force); the test sets
        // what the rest of the constructor sets
        static C1DataSource BehindLicence()
        {
            Assert.Throws<LicenseException>(() => new C1DataSource());
            var ds = (C1DataSource)FormatterServices.GetUninitializedObject(typeof(C1DataSource));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1DataSource).GetConstructor(Type.EmptyTypes).Invoke(ds, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1DataSource).GetField("_dsScope", Any).SetValue(ds, new C1.Data.Entities.C1EntityDataSourceScope(ds));
            typeof(C1DataSource).GetProperty("ViewSources").SetValue(ds, new EntityViewSourceCollection());
            typeof(C1DataSource).GetProperty("ViewSourceCollection").SetValue(ds, new System.Collections.ObjectModel.ObservableCollection<EntityViewSourceProperties>());
            foreach (var collection in new[] { "ViewSources", "ViewSourceCollection" })
                ((System.Collections.Specialized.INotifyCollectionChanged)typeof(C1DataSource).GetProperty(collection).GetValue(ds)).CollectionChanged += (System.Collections.Specialized.NotifyCollectionChangedEventHandler)Delegate.CreateDelegate(
                    typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), ds, typeof(C1DataSource).GetMethod(collection + "_CollectionChanged", Any));
            return ds;
        }

        // the job: the data source on a design surface opens its designer (with its About verb), and a view
        // source's entity set is picked from the entity sets of the data source's context type
        [Fact]
        public void DesignerOpensAndEntitySetsAreListedFromTheContextType()
        {
            var ds = BehindLicence();
            ds.ContextType = typeof(Store);
            var viewSource = new EntityViewSourceProperties();
            ds.ViewSourceCollection.Add(viewSource);
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(ds, "c1DataSource1");
                IDesigner designer = host.GetDesigner(ds);
                Assert.Equal("C1.Data.Design.C1WinDataSourceDesigner", designer.GetType().FullName);
                Assert.Equal("About C1DataSource...", Assert.Single(designer.Verbs.Cast<DesignerVerb>()).Text);

                var property = TypeDescriptor.GetProperties(viewSource)["EntitySetName"];
                var names = property.Converter.GetStandardValues(new Context(viewSource, property)).Cast<string>();
                Assert.Equal(new[] { "Archive", "Items" }, names.OrderBy(n => n));
                viewSource.EntitySetName = "Items";
                Assert.Equal("Items", viewSource.Name);
            }
            C1.Data.Util.DesignTime.IsInDesignMode = false;     // the sited data source set it for the process
        }

        // the job: the data source over an Entity Framework context gives a view source of an entity set, loaded
        // with its filter and sort descriptors and page size; a DataGridView shows the page, and a cell edited is
        // saved through the context
        [Fact]
        public void ViewSourceLoadsTheEntitySetFilteredSortedAndPagedIntoAGrid()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            var instance = EntityData.Shop.Seed();
            using (var db = new EntityData.Shop(instance))
            {
                var ds = BehindLicence();
                ds.ClientCache = new C1.Data.Entities.EntityClientCache(db);
                var products = new C1.Data.Entities.EntityViewSource { EntitySetName = "Products", PageSize = 2 };
                products.FilterDescriptors.Add(new C1.Data.DataSource.FilterDescriptor("Price", C1.Data.DataSource.FilterOperator.IsGreaterThan, 5m));
                products.SortDescriptors.Add(new C1.Data.DataSource.SortDescriptor("Price", ListSortDirection.Descending));
                ds.ViewSources.Add(products);
                products.Load();
                var page = (C1.Data.PagingView<EntityData.ShopProduct>)products.View;
                Assert.Equal(3, page.TotalItemCount);
                using (var form = new Form())
                {
                    var grid = new DataGridView { DataSource = page, AllowUserToAddRows = false };
                    form.Controls.Add(grid);
                    form.Show();
                    Assert.Equal(new[] { "Wine", "Cake" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Name"].Value));
                    grid.CurrentCell = grid.Rows[1].Cells["Price"];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = 23m.ToString();
                    grid.EndEdit();
                }
                page.PageIndex = 1;
                Assert.Equal("Coffee", page.Cast<EntityData.ShopProduct>().Single().Name);
                ds.ClientCache.SaveChanges();
            }
            using (var db = new EntityData.Shop(instance))
                Assert.Equal(23m, db.Products.Single(p => p.Name == "Cake").Price);
        }

        // the grid's control handler with AutoLookup: the column of a navigation property becomes a combo box column
        // listing the related entities by their display property
        [Fact]
        public void AutoLookupTurnsTheNavigationColumnIntoAComboBox()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            using (var db = new EntityData.Shop(EntityData.Shop.Seed()))
            using (var form = new Form())
            {
                var ds = BehindLicence();
                ds.ClientCache = new C1.Data.Entities.EntityClientCache(db);
                var orders = new C1.Data.Entities.EntityViewSource { EntitySetName = "Orders" };
                ds.ViewSources.Add(orders);
                orders.Load();
                var grid = new DataGridView();
                form.Controls.Add(grid);
                form.Show();
                var handler = ds.GetControlHandler(grid);
                handler.AutoLookup = true;
                ds.SetControlHandler(grid, handler);
                grid.DataSource = orders.View;
                var column = Assert.IsType<DataGridViewComboBoxColumn>(grid.Columns["Product"]);
                var choices = ((System.ComponentModel.IListSource)column.DataSource).GetList().Cast<System.Collections.Generic.KeyValuePair<object, string>>();
                Assert.Equal(new[] { "Bread", "Cake", "Coffee", "Tea", "Wine" }, choices.Select(c => c.Value).OrderBy(n => n));
            }
        }

        // virtual mode: the view knows all the query's rows but holds the pages asked for only
        [Fact]
        public void VirtualModeLoadsThePagesAskedFor()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            using (var db = new EntityData.Shop(EntityData.Shop.Seed()))
            {
                var ds = BehindLicence();
                ds.ClientCache = new C1.Data.Entities.EntityClientCache(db);
                var products = new C1.Data.Entities.EntityViewSource { EntitySetName = "Products", PageSize = 2, VirtualMode = C1.Data.DataSource.VirtualModeKind.Managed };
                products.SortDescriptors.Add(new C1.Data.DataSource.SortDescriptor("Price", ListSortDirection.Ascending));
                ds.ViewSources.Add(products);
                products.Load();
                var rows = (System.Collections.IList)products.View;
                Assert.Equal(5, rows.Count);
                Assert.Equal(new[] { "Bread", "Tea", null, null, null }, rows.Cast<EntityData.ShopProduct>().Select(p => p == null ? null : p.Name));
                products.LoadRange(3, 2);
                Assert.Equal(new[] { "Bread", "Tea", "Coffee", "Cake", "Wine" }, rows.Cast<EntityData.ShopProduct>().Select(p => p == null ? null : p.Name));
                products.LoadRange(0, 1);       // the pages of the rows asked for before are released
                Assert.Equal(new[] { "Bread", "Tea", null, null, null }, rows.Cast<EntityData.ShopProduct>().Select(p => p == null ? null : p.Name));
            }
        }

        static C1.Data.Entities.EntityViewSource Loaded(C1DataSource ds, C1.Data.Entities.EntityViewSource viewSource)
        {
            ds.ViewSources.Add(viewSource);
            viewSource.Load();
            return viewSource;
        }

        // a typed filter naming no property of the items is refused, and the view keeps its filter and rows
        [Fact]
        public void RefusedTypedFilterLeavesTheViewAsItWas()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            using (var db = new EntityData.Shop(EntityData.Shop.Seed()))
            {
                var ds = BehindLicence();
                ds.ClientCache = new C1.Data.Entities.EntityClientCache(db);
                var view = (IBindingListView)Loaded(ds, new C1.Data.Entities.EntityViewSource { EntitySetName = "Products" }).View;
                view.Filter = "Price > 5";
                Assert.Contains("Weight", Assert.Throws<ArgumentException>(() => view.Filter = "Weight > 3").Message);
                Assert.Equal("Price > 5", view.Filter);
                Assert.Equal(new[] { "Cake", "Coffee", "Wine" }, view.Cast<EntityData.ShopProduct>().Select(p => p.Name).OrderBy(n => n));
                var added = (EntityData.ShopProduct)view.AddNew();
                added.Name = "Jam";
                added.Price = 6;
                ((ICancelAddNew)view).EndNew(view.IndexOf(added));
                Assert.Equal(4, view.Count);
            }
        }

        // a filter through a navigation property, loaded into a fresh cache, sees each row's related entity
        [Fact]
        public void FilterThroughANavigationPropertyLoadsIntoAFreshCache()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            var instance = EntityData.Shop.Seed();
            using (var db = new EntityData.Shop(instance))
            {
                foreach (var product in db.Products.Where(p => p.Name != "Tea").ToList())
                    db.Orders.Add(new EntityData.ShopOrder { Quantity = 1, ProductId = product.Id });
                db.SaveChanges();
            }
            using (var db = new EntityData.Shop(instance))
            {
                var ds = BehindLicence();
                ds.ClientCache = new C1.Data.Entities.EntityClientCache(db);
                var orders = Loaded(ds, new C1.Data.Entities.EntityViewSource
                {
                    EntitySetName = "Orders",
                    FilterDescriptors = { new C1.Data.DataSource.FilterDescriptor("Product.Price", C1.Data.DataSource.FilterOperator.IsGreaterThan, 10m) }
                });
                Assert.Equal(new[] { "Cake", "Coffee", "Wine" }, orders.View.Cast<EntityData.ShopOrder>().Select(o => o.Product.Name).OrderBy(n => n));
            }
        }

        // the view source's sort orders the rows in its default mode too (no page size, no load size)
        [Fact]
        public void SortOrdersTheRowsWithoutPaging()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            using (var db = new EntityData.Shop(EntityData.Shop.Seed()))
            {
                var ds = BehindLicence();
                ds.ClientCache = new C1.Data.Entities.EntityClientCache(db);
                var products = Loaded(ds, new C1.Data.Entities.EntityViewSource
                {
                    EntitySetName = "Products",
                    SortDescriptors = { new C1.Data.DataSource.SortDescriptor("Name", ListSortDirection.Ascending) }
                });
                Assert.Equal(new[] { "Bread", "Cake", "Coffee", "Tea", "Wine" }, products.View.Cast<EntityData.ShopProduct>().Select(p => p.Name));
            }
        }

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
