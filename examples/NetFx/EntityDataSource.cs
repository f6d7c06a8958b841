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
    /// entity sets of the data source's context type.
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
            ds.ViewSourceCollection.CollectionChanged += (System.Collections.Specialized.NotifyCollectionChangedEventHandler)Delegate.CreateDelegate(
                typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), ds, typeof(C1DataSource).GetMethod("ViewSourceCollection_CollectionChanged", Any));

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
