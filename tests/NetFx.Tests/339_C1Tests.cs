using System;
using System.Collections.Generic;
using C1.LightSwitch.FlexGrid.Presentation.Controls;
using Microsoft.LightSwitch.Model;
using Xunit;
using StoredAttribute = Microsoft.LightSwitch.Model.Storage.Attribute;
using StoredProperty = Microsoft.LightSwitch.Model.Storage.Property;

public class C1LightSwitchFlexGrid339Tests
{
    class AttributeClass : IAttributeClass
    {
        public string Id { get; set; }
    }

    // an entity property of the money type as the LightSwitch model hands it to the grid's column
    class MoneyProperty : IEntityPropertyDefinition, IAttributedItem
    {
        public string Id { get { return "Order/Properties[Total]"; } }
        public string Name { get { return "Total"; } }
        public IDataType PropertyType { get { return null; } }
        public List<IAttribute> Stored = new List<IAttribute>();
        public IEnumerable<IAttribute> Attributes { get { return Stored; } }

        public MoneyProperty(string classId, params string[] nameValues)
        {
            var att = new StoredAttribute { Class = new AttributeClass { Id = classId } };
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                att.Properties.Add(new StoredProperty { Name = nameValues[i], Value = nameValues[i + 1] });
            }
            Stored.Add(att);
        }
    }

    const string Money = "Microsoft.LightSwitch.Extensions:@MoneyProperties";

    // the money column's format: the ISO code picks the currency's culture, ungrouped, with the digits asked for
    [Fact]
    public void IsoCurrencyFormatsWithThatCurrency()
    {
        var mp = new MoneyProperties(new MoneyProperty(Money, "IsoCurrencySymbol", "EUR", "SymbolMode", "isocurrencysymbol",
            "IsGrouped", "False", "DecimalDigits", "0"));

        string text = 1234.56m.ToString("C", mp.CultureInfo);

        Assert.Contains("€", text);
        Assert.Contains("1235", text);
    }

    // "no currency symbol" leaves the symbol out, whatever the culture's own
    [Fact]
    public void NoCurrencySymbolModeDropsTheSymbol()
    {
        var mp = new MoneyProperties(new MoneyProperty(Money, "CurrencySymbol", "$", "SymbolMode", "NoCurrencySymbol"));
        Assert.Equal(string.Empty, mp.CultureInfo.NumberFormat.CurrencySymbol);
    }

    // attributes of another class are not read: the defaults stay
    [Fact]
    public void OtherAttributesLeaveTheDefaults()
    {
        var mp = new MoneyProperties(new MoneyProperty("Microsoft.LightSwitch:@Description", "IsFormatted", "False"));
        Assert.True(mp.CanFormat);
        Assert.Equal(CurrencySymbolMode.CurrencySymbol, mp.SymbolMode);
    }
}

// ShowScreenCommand: a "show as link" cell opens the screen its settings name, with the value of the entity's
// key property that the settings' parameter mapping names, or the entity's default screen
public class ShowScreenCommand339Tests
{
    class DataType : IDataType
    {
        public string Id { get; set; }
        public string Name { get { return Id; } }
        public IEnumerable<IPropertyDefinition> Properties { get { return new IPropertyDefinition[0]; } }
    }

    class PropertyDefinition : IEntityPropertyDefinition
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public IDataType PropertyType { get; set; }
    }

    class NavigationDefinition : PropertyDefinition, INavigationPropertyDefinition
    {
    }

    class Property : Microsoft.LightSwitch.Details.IEntityProperty
    {
        public IEntityPropertyDefinition Model;
        public string Name { get { return Model.Name; } }
        public Type PropertyType { get { return typeof(object); } }
        public object Value { get; set; }
        public IEntityPropertyDefinition GetModel() { return Model; }
    }

    class Entity : Microsoft.LightSwitch.IEntityObject, Microsoft.LightSwitch.Details.IEntityDetails,
        Microsoft.LightSwitch.Details.IEntityPropertySet
    {
        public List<Property> Props = new List<Property>();
        public Microsoft.LightSwitch.Details.IEntityDetails Details { get { return this; } }
        object Microsoft.LightSwitch.IObjectWithDetails.Details { get { return this; } }
        public Microsoft.LightSwitch.Details.IEntityPropertySet Properties { get { return this; } }
        public IEnumerable<Microsoft.LightSwitch.Details.IEntityProperty> All() { return Props; }
    }

    class Screen : IScreenDefinition
    {
        public string Id { get { return "App:" + Name; } }
        public string Name { get; set; }
    }

    // the client: runs what is dispatched at once and records the screen it is asked to show
    class App : Microsoft.LightSwitch.Client.IClientApplication, Microsoft.LightSwitch.Client.IClientApplicationDetails,
        IApplicationDefinition, Microsoft.LightSwitch.Threading.IDispatcher
    {
        public List<IModelItem> Items = new List<IModelItem>();
        public IScreenDefinition Shown;
        public object[] Args;
        public Microsoft.LightSwitch.IEntityObject DefaultFor;

        public Microsoft.LightSwitch.Client.IClientApplicationDetails Details { get { return this; } }
        public Microsoft.LightSwitch.Threading.IDispatcher Dispatcher { get { return this; } }
        public IApplicationDefinition GetModel() { return this; }
        public IEnumerable<IModelItem> GlobalItems { get { return Items; } }
        public void BeginInvoke(Action action) { action(); }
        public void ShowScreen(IScreenDefinition screen, object[] args) { Shown = screen; Args = args; }
        public void ShowDefaultScreen(Microsoft.LightSwitch.IEntityObject entity) { DefaultFor = entity; }
    }

    static Microsoft.LightSwitch.Model.Storage.ShowAsLinkSettings Link(string screen, string keyProperty)
    {
        var settings = new Microsoft.LightSwitch.Model.Storage.ShowAsLinkSettings { Value = screen };
        settings.Attributes.Add(new Microsoft.LightSwitch.Model.Storage.ScreenParameterMapping { KeyProperty = keyProperty });
        return settings;
    }

    static App Host(params string[] screens)
    {
        var app = new App();
        foreach (var s in screens) app.Items.Add(new Screen { Name = s });
        Microsoft.LightSwitch.Framework.Client.ClientApplicationProvider.Current = app;
        return app;
    }

    [Fact]
    public void LinkOpensTheNamedScreenWithTheMappedKey()
    {
        var app = Host("OrderList", "OrderDetail");
        var order = new Entity();
        order.Props.Add(new Property { Model = new PropertyDefinition { Id = "App:Order/Properties[Number]", Name = "Number" }, Value = "A-7" });
        order.Props.Add(new Property { Model = new PropertyDefinition { Id = "App:Order/Properties[Id]", Name = "Id" }, Value = 42 });

        new ShowScreenCommand(order, Link("OrderDetail", "Order/Properties[Id]")).Execute(null);

        Assert.Equal("OrderDetail", app.Shown.Name);
        Assert.Equal(new object[] { 42 }, app.Args);
        Assert.Null(app.DefaultFor);
    }

    // a key of a related type: the value is read from the related entity's property with that id
    [Fact]
    public void LinkThroughANavigationPropertyTakesTheRelatedKey()
    {
        var app = Host("CustomerDetail");
        var customer = new Entity();
        customer.Props.Add(new Property { Model = new PropertyDefinition { Id = "App:Customer/Properties[Code]", Name = "Code" }, Value = "C9" });
        var order = new Entity();
        order.Props.Add(new Property
        {
            Model = new NavigationDefinition { Id = "App:Order/Properties[Customer]", Name = "Customer", PropertyType = new DataType { Id = "App:Customer" } },
            Value = customer
        });

        new ShowScreenCommand(order, Link("CustomerDetail", "App:Customer/Properties[Code]")).Execute(null);

        Assert.Equal("CustomerDetail", app.Shown.Name);
        Assert.Equal(new object[] { "C9" }, app.Args);
    }

    // a navigation property with no related entity set: the entity's default screen opens
    [Fact]
    public void LinkThroughAnEmptyNavigationPropertyOpensTheDefaultScreen()
    {
        var app = Host("CustomerDetail");
        var order = new Entity();
        order.Props.Add(new Property
        {
            Model = new NavigationDefinition { Id = "App:Order/Properties[Customer]", Name = "Customer", PropertyType = new DataType { Id = "App:Customer" } }
        });

        new ShowScreenCommand(order, Link("CustomerDetail", "App:Customer/Properties[Code]")).Execute(null);

        Assert.Same(order, app.DefaultFor);
        Assert.Null(app.Shown);
    }

    // no settings, or a screen the model lacks: the entity's default screen
    [Fact]
    public void WithoutAMatchingScreenTheDefaultScreenOpens()
    {
        var app = Host("OrderList");
        var order = new Entity();
        order.Props.Add(new Property { Model = new PropertyDefinition { Id = "App:Order/Properties[Id]", Name = "Id" }, Value = 1 });

        new ShowScreenCommand(order, Link("OrderDetail", "Order/Properties[Id]")).Execute(null);
        Assert.Same(order, app.DefaultFor);
        Assert.Null(app.Shown);

        app.DefaultFor = null;
        new ShowScreenCommand(order, null).Execute(null);
        Assert.Same(order, app.DefaultFor);
    }
}

// the grid's Excel engine pieces: number formats, cells and cell formats written as SpreadsheetML elements
public class FlexGridExcel339Tests
{
    static readonly System.Xml.Linq.XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

    static string ToExcel(string format, Type type)
    {
        var nf = new C1.Silverlight.FlexGridExcel.XLNumberFormat();
        nf.SetDotNetFormat(format, type);
        return (string)nf.Element.Attribute("formatCode");
    }

    // .NET number formats with a digit count become Excel patterns; hex has none
    [Fact]
    public void DotNetNumberFormatsBecomeExcelPatterns()
    {
        Assert.Equal(Main + "numFmt", new C1.Silverlight.FlexGridExcel.XLNumberFormat().Element.Name);
        Assert.Equal("#,##0.00", ToExcel("n2", typeof(double)));
        Assert.Equal("0.0%", ToExcel("p1", typeof(double)));
        Assert.Equal("000", ToExcel("d3", typeof(int)));
        Assert.Equal("", ToExcel("x", typeof(int)));
        Assert.Equal("0E+000", ToExcel("e0", typeof(double)));
        // a date column without a format takes the short date pattern
        Assert.Equal(ToExcel("d", typeof(DateTime)), ToExcel("", typeof(DateTime)));
    }

    // an Excel date-time code reads back as .NET's: months upper case, minutes after a colon lower case, 24-hour clock
    [Fact]
    public void ExcelDateTimeCodeReadsBackAsDotNetFormat()
    {
        var el = new System.Xml.Linq.XElement(Main + "numFmt", new System.Xml.Linq.XAttribute("formatCode", "yyyy-mm-dd hh:mm"));
        Assert.Equal("yyyy-MM-dd HH:mm", new C1.Silverlight.FlexGridExcel.XLNumberFormat(el).GetDotNetFormat());
    }

    // a cell is named A1-style and keeps one typed value: numbers as n, booleans as b, text inline
    [Fact]
    public void CellTakesItsReferenceAndTypedValue()
    {
        var cell = new C1.Silverlight.FlexGridExcel.XLCell(3, 27);
        Assert.Equal("AB3", (string)cell.Element.Attribute("r"));

        cell.Value = 42;
        Assert.Equal("n", (string)cell.Element.Attribute("t"));
        Assert.Equal("42", cell.Element.Element(Main + "v").Value);

        cell.Value = true;
        Assert.Equal("b", (string)cell.Element.Attribute("t"));
        Assert.Equal("1", cell.Element.Element(Main + "v").Value);

        cell.Value = "Total";
        Assert.Equal("inlineStr", (string)cell.Element.Attribute("t"));
        Assert.Null(cell.Element.Element(Main + "v"));
        Assert.Equal("Total", cell.Element.Element(Main + "is").Element(Main + "t").Value);
    }

    // cell formats match on font, number format and their apply flags
    [Fact]
    public void CellFormatsMatchOnFontAndNumberFormat()
    {
        var a = new C1.Silverlight.FlexGridExcel.XLCellFormat { NumberFormatId = 164, ApplyNumberFormat = true, FontId = 1 };
        var b = new C1.Silverlight.FlexGridExcel.XLCellFormat { NumberFormatId = 164, ApplyNumberFormat = true, FontId = 1 };
        Assert.True(a.Equals(b));
        b.NumberFormatId = 165;
        Assert.False(a.Equals(b));
        Assert.Equal(-1, new C1.Silverlight.FlexGridExcel.XLCellFormat().FontId);
    }
}
