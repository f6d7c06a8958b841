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
