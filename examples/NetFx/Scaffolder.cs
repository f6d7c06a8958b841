using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Scaffolder.Models;

namespace Examples
{
    /// <summary>
    /// 034_C1Scaffolder: the scaffolder's models. The example plays the scaffolder's options page (the Visual Studio
    /// host that hands the project's types in): it describes an input field bound to a product's name, whose data map
    /// takes its items from the Products set of a shop context; the property grid's lists (model types, the chosen
    /// type's properties) are read through the models' converters, and the map's view-bag entry and read action are
    /// printed.
    /// </summary>
    public static class Scaffolder
    {
        public class Product { public int Id { get; set; } public string Name { get; set; } public decimal Price { get; set; } }
        public class Shop { public List<Product> Products { get; set; } }

        class Info : IBindingInfo
        {
            public IEnumerable<ModelType> DbContextTypes { get; set; }
            public ModelType SelectedDbContextType { get; set; }
            public IEnumerable<ModelType> ModelTypes { get; set; }
            public IList<string> ModelTypeDisplayNames { get { return ModelTypes.Select(t => t.DisplayName).ToList(); } }
            public ModelType SelectedModelType { get; set; }
            public IList<PropertyDescription> SelectedModelProperties { get { return ModelType.GetModelProperties(SelectedModelType); } }
            public string EntitySetName { get { return ModelType.GetEntitySetName(SelectedDbContextType, SelectedModelType); } }
        }

        class Context : ITypeDescriptorContext
        {
            public Context(object instance) { Instance = instance; }
            public IContainer Container { get { return null; } }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public object GetService(Type serviceType) { return null; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }

        static string List(object model, string property)
        {
            var p = TypeDescriptor.GetProperties(model)[property];
            return property + " (" + p.Description + "): " + string.Join(", ", p.Converter.GetStandardValues(new Context(model)).Cast<string>());
        }

        public static void Run(string[] args)
        {
            var shop = new ModelType(typeof(Shop));
            var product = new ModelType(typeof(Product));
            var field = new Field { Header = "Product", Binding = "Name" };
            field.SetBindingInfo(new Info { DbContextTypes = new[] { shop }, SelectedDbContextType = shop, ModelTypes = new[] { product, shop }, SelectedModelType = product });
            Console.WriteLine("field " + field + ": " + List(field, "Binding"));

            var map = field.DataMap;
            Console.WriteLine(List(map, "SourceName"));
            map.SourceName = product.DisplayName;
            map.DisplayMemberPath = "Name";
            map.SelectedValuePath = "Id";
            Console.WriteLine(List(map, "DisplayMemberPath"));
            Console.WriteLine("data map valid: " + map.IsValid + ", entity set " + map.EntitySetName);
            Console.WriteLine("view bag: " + map.ViewBagName + ", read action: " + map.ReadActionUrl);
        }
    }
}
