using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Model.Storage;
using Xunit;

namespace NetFx.Tests
{
    // The chart extension's designer side (C1.LightSwitch.Chart.Design): the chart screen template, run over a
    // designer host that records what the template asks of it.
    public class C1LightSwitchChartDesignTests
    {
        class DataType : IDataType, IEntityType, ISequenceType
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
            public readonly List<string> Calls = new List<string>();
            public readonly Dictionary<string, ContentItem> Items = new Dictionary<string, ContentItem>();
            public readonly Dictionary<string, IModelItem> Model = new Dictionary<string, IModelItem>();
            public string Code;
            public ContentItem ScreenLayoutContentItem { get; } = new ContentItem { Name = "Layout" };
            public IEnumerable<ScreenPropertyBase> PrimaryDataSourceParameterProperties { get; set; }
            public ScreenPropertyBase PrimaryDataSourceProperty { get; set; }
            public CodeLanguage ScreenCodeBehindLanguage { get; set; }
            public string ScreenNamespace { get { return "LightSwitchApplication"; } }
            public string ScreenName { get { return "OrdersChartScreen"; } }

            ContentItem Add(ContentItem parent, string name, string how)
            {
                Calls.Add("add " + parent.Name + "/" + name + " " + how);
                return Items[name] = new ContentItem { Name = name };
            }

            public ContentItem AddContentItem(ContentItem parentItem, string name, ScreenPropertyBase dataSource)
            {
                return Add(parentItem, name, "<- " + dataSource.Name);
            }

            public ContentItem AddContentItem(ContentItem parentItem, string name, ContentItemKind kind, ChainExpression dataSource, IDataType dataType)
            {
                if (dataType.Name == "Broken") throw new InvalidOperationException();
                return Add(parentItem, name, kind + " " + string.Join(".", dataSource.Links.Select(l => l.Member)) + " : " + dataType.Name);
            }

            public void SetContentItemView(ContentItem contentItem, string viewId) { Calls.Add("view " + contentItem.Name + " " + viewId); }
            public void ExpandContentItem(ContentItem contentItem) { Calls.Add("expand " + contentItem.Name); }
            public string MakeUniqueLegalNameForContentItem(string name) { return name + "1"; }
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
                Calls.Add("set " + contentItem.Name + " " + propertyName + "=" + value);
            }

            public void AddScreenCodeBehind(string code) { Code = code; }
        }

        static IScreenTemplate ChartTemplate()
        {
            return ((IScreenTemplateFactory)Activator.CreateInstance(typeof(C1.LightSwitch.Chart.Editors.PalettePickerEditorProvider).Assembly
                .GetType("C1.LightSwitch.Chart.ScreenTemplates.DorviRoScreenFactory"), true)).CreateScreenTemplate();
        }

        static Host OrdersHost(CodeLanguage language)
        {
            var order = new DataType("Order",
                new Property("CustomerName", "String"), new Property("UnitPrice", "Money"),
                new Property("Broken", "Broken"), new Property("ShipCity", "String"), new Property("Quantity", "Int32"));
            var host = new Host
            {
                PrimaryDataSourceParameterProperties = new[] { new ScreenPropertyBase { Name = "Year" } },
                PrimaryDataSourceProperty = new ScreenCollectionProperty { Name = "Orders", PropertyType = "Orders.Sequence" },
                ScreenCodeBehindLanguage = language,
            };
            host.Model["Orders.Sequence"] = new DataType("OrderCollection") { ElementType = order };
            return host;
        }

        [Fact]
        public void ChartScreenBindsEveryRecordWithSeriesForNumbersAndOneVisibleItemName()
        {
            var host = OrdersHost(CodeLanguage.CSharp);

            ChartTemplate().Generate(host);

            Assert.Equal(new[]
            {
                "add Layout/Year <- Year",
                "add Layout/DorviRo1 <- Orders",
                "view DorviRo1 C1.LightSwitch.Chart:DorviRo",
                "add DorviRo1/DorviRo Data BindingContainer  : Order",
                "view DorviRo Data C1.LightSwitch.Chart:DorviRoData",
                "add DorviRo Data/CustomerName Value Order/CustomerName : String",
                "view CustomerName C1.LightSwitch.Chart:DorviRoDataItemName",
                "add DorviRo Data/UnitPrice Value Order/UnitPrice : Money",
                "view UnitPrice C1.LightSwitch.Chart:DorviRoDataSeries",
                "set UnitPrice LegendLabelProperty=Unit Price",
                "add DorviRo Data/ShipCity Value Order/ShipCity : String",
                "view ShipCity C1.LightSwitch.Chart:DorviRoDataItemName",
                "add DorviRo Data/Quantity Value Order/Quantity : Int32",
                "view Quantity C1.LightSwitch.Chart:DorviRoDataSeries",
                "set Quantity LegendLabelProperty=Quantity",
            }, host.Calls);
            Assert.False(host.Items["CustomerName"].IsHidden);
            Assert.True(host.Items["ShipCity"].IsHidden);
            var collection = (ScreenCollectionProperty)host.PrimaryDataSourceProperty;
            Assert.True(collection.DisablePaging && collection.DisableSearch && collection.DisableSorting);
            Assert.Contains("namespace LightSwitchApplication", host.Code);
            Assert.Contains("partial void OrdersChartScreen_Created()", host.Code);
            Assert.Contains("this.FindControl(\"DorviRo1\")", host.Code);
        }

        [Fact]
        public void ChartScreenWritesVisualBasicCodeAndNoneForOtherLanguages()
        {
            var vb = OrdersHost(CodeLanguage.VB);
            ChartTemplate().Generate(vb);
            Assert.Contains("Public Class OrdersChartScreen", vb.Code);

            var js = OrdersHost(CodeLanguage.JScript);
            ChartTemplate().Generate(js);
            Assert.Null(js.Code);
        }

        [Fact]
        public void ChartScreenWithoutDataSourceAddsOnlyParameters()
        {
            var host = new Host { PrimaryDataSourceParameterProperties = new[] { new ScreenPropertyBase { Name = "Year" } } };
            ChartTemplate().Generate(host);
            Assert.Equal(new[] { "add Layout/Year <- Year" }, host.Calls);
            Assert.Null(host.Code);
        }
    }
}
