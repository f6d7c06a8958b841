using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Scaffolder.Models;
using Xunit;

namespace NetFx.Tests
{
    // C1.Scaffolder: the models a scaffolded control is described by. A field's data map takes its items from a model
    // type of the project: the property grid lists the model types and the chosen type's properties through the
    // models' converters, and the map names its view-bag entry and read action after the context's entity set.
    public class C1ScaffolderTests
    {
        public class Product { public int Id { get; set; } public string Name { get; set; } }
        public class Shop { public List<Product> Products { get; set; } }

        // the scaffolder's options model hands the binding info in: the project's types, the selected context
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

        static string[] StandardValues(object model, string property)
        {
            var converter = TypeDescriptor.GetProperties(model)[property].Converter;
            return converter.GetStandardValues(new Context(model)).Cast<string>().ToArray();
        }

        [Fact]
        public void FieldsDataMapBindsToAModelTypeAndNamesItsEntitySet()
        {
            var shop = new ModelType(typeof(Shop));
            var product = new ModelType(typeof(Product));
            var field = new Field { Binding = "Name" };
            field.SetBindingInfo(new Info { DbContextTypes = new[] { shop }, SelectedDbContextType = shop, ModelTypes = new[] { product, shop }, SelectedModelType = product });

            Assert.Equal(new[] { "Id", "Name" }, StandardValues(field, "Binding"));
            var map = field.DataMap;
            Assert.Equal(new[] { "(none)", product.DisplayName, shop.DisplayName }, StandardValues(map, "SourceName"));
            Assert.Empty(StandardValues(map, "DisplayMemberPath"));

            map.SourceName = product.DisplayName;
            Assert.Same(product, map.Source);
            Assert.Equal(new[] { "Id", "Name" }, StandardValues(map, "DisplayMemberPath"));
            Assert.False(map.IsValid);
            Assert.Equal("", map.EntitySetName);
            map.DisplayMemberPath = "Name";
            map.SelectedValuePath = "Id";
            Assert.True(map.IsValid);
            Assert.Equal("DataMap_Products_Name_Id", map.ViewBagName);
            Assert.Equal("DataMap_Products_Name_Id_Read", map.ReadActionUrl);
            Assert.Equal("The model type the map takes its items from.", TypeDescriptor.GetProperties(map)["SourceName"].Description);

            // "(none)" clears the source; a remote map needs no source
            map.SourceName = "(none)";
            Assert.Null(map.Source);
            Assert.Equal("(none)", map.SourceName);
            Assert.False(map.IsValid);
            map.UseRemoteBinding = true;
            Assert.True(map.IsValid);
            Assert.Equal("EntitySet", map.EntitySetName);
        }
    }
}
