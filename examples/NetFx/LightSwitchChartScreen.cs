using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Model.Storage;

namespace Examples
{
    /// <summary>
    /// The chart extension's screen template (C1.LightSwitch.Chart.Design), with this example playing the LightSwitch
    /// designer: it finds the exported template factories and has the chart template generate a screen over an
    /// "Orders" collection of an Order entity (CustomerName, UnitPrice, Quantity, ShipCity), printing each step
    /// that the template asks of the designer and the code-behind it writes.
    /// </summary>
    public static class LightSwitchChartScreen
    {
        class DataType : IEntityType, ISequenceType
        {
            public DataType(string name, params IPropertyDefinition[] properties) { Name = name; Properties = properties; }
            public string Id { get { return "Microsoft.LightSwitch:" + Name; } }
            public string Name { get; private set; }
            public IEnumerable<IPropertyDefinition> Properties { get; private set; }
            public IDataType ElementType { get; set; }
        }

        class Property : IEntityPropertyDefinition
        {
            public Property(string name, string type) { Name = name; PropertyType = new DataType(type); }
            public string Id { get { return "Order/" + Name; } }
            public string Name { get; private set; }
            public IDataType PropertyType { get; private set; }
        }

        class Host : IScreenTemplateHost
        {
            public readonly Dictionary<string, IModelItem> Model = new Dictionary<string, IModelItem>();
            public ContentItem ScreenLayoutContentItem { get; } = new ContentItem { Name = "ScreenLayout" };
            public IEnumerable<ScreenPropertyBase> PrimaryDataSourceParameterProperties { get; set; }
            public ScreenPropertyBase PrimaryDataSourceProperty { get; set; }
            public CodeLanguage ScreenCodeBehindLanguage { get { return CodeLanguage.CSharp; } }
            public string ScreenNamespace { get { return "LightSwitchApplication"; } }
            public string ScreenName { get { return "OrdersChartScreen"; } }

            public ContentItem AddContentItem(ContentItem parentItem, string name, ScreenPropertyBase dataSource)
            {
                Console.WriteLine("  add {0}/{1}, bound to {2}", parentItem.Name, name, dataSource.Name);
                return new ContentItem { Name = name };
            }

            public ContentItem AddContentItem(ContentItem parentItem, string name, ContentItemKind kind, ChainExpression dataSource, IDataType dataType)
            {
                Console.WriteLine("  add {0}/{1} ({2} of {3}, path '{4}')", parentItem.Name, name, kind, dataType.Name,
                    string.Join(".", dataSource.Links.Select(l => l.Member)));
                return new ContentItem { Name = name };
            }

            public void SetContentItemView(ContentItem contentItem, string viewId) { Console.WriteLine("  {0} shown by {1}", contentItem.Name, viewId); }
            public void ExpandContentItem(ContentItem contentItem) { Console.WriteLine("  expand {0}", contentItem.Name); }
            public string MakeUniqueLegalNameForContentItem(string name) { return name; }
            public T FindGlobalModelItem<T>(string id) where T : class, IModelItem { return Model[id] as T; }
            public MemberExpression CreateMemberExpression(string memberId) { return new MemberExpression { Member = memberId }; }

            public ChainExpression CreateChainExpression(MemberExpression member)
            {
                var chain = new ChainExpression();
                chain.Links.Add(member);
                return chain;
            }

            public void SetControlPropertyValue(ContentItem contentItem, string controlId, string propertyName, string value)
            {
                Console.WriteLine("  {0}.{1} = \"{2}\"", contentItem.Name, propertyName, value);
            }

            public void AddScreenCodeBehind(string code) { Console.WriteLine("  code-behind:" + code.Replace(Environment.NewLine, Environment.NewLine + "    ")); }
        }

        public static void Run(string[] args)
        {
            Type[] types;
            try
            {
                types = typeof(C1.LightSwitch.Chart.Editors.PalettePickerEditorProvider).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                // Mono has no WPF: the pickers fail to load; the template needs none of it
                types = e.Types.Where(t => t != null).ToArray();
            }
            var order = new DataType("Order", new Property("CustomerName", "String"), new Property("UnitPrice", "Money"),
                new Property("Quantity", "Int32"), new Property("ShipCity", "String"));
            foreach (var factory in types.Where(t => typeof(IScreenTemplateFactory).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IScreenTemplateFactory)Activator.CreateInstance(t, true)))
            {
                var template = factory.CreateScreenTemplate();
                var metadata = (IScreenTemplateMetadata)template;
                Console.WriteLine("{0} ({1}): {2}", metadata.DisplayName, metadata.TemplateName, metadata.Description);
                var host = new Host { PrimaryDataSourceProperty = new ScreenCollectionProperty { Name = "Orders", PropertyType = "OrderSet" } };
                host.Model["OrderSet"] = new DataType("OrderCollection") { ElementType = order };
                template.Generate(host);
            }
        }
    }
}
