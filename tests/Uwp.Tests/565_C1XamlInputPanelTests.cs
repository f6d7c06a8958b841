using System.ComponentModel.DataAnnotations;
using System.Linq;
using C1.Xaml.InputPanel;
using Xunit;

public class C1XamlInputPanelTests
{
    public class Person
    {
        [Display(ShortName = "First", Name = "First name", Order = 2)]
        public string FirstName { get; set; }

        [Display(Name = "Id", AutoGenerateField = false)]
        [Editable(false)]
        public int Id { get; set; }

        public int Age { get; set; }
    }

    // The panel makes one editor for each property of the item: its label, whether it is made, its order and whether
    // it may be edited come from the property's annotations.
    [Fact]
    public void PropertiesGiveTheEditorsLabelsAndRules()
    {
        var props = PropertyHelper.GetItemProperties(new Person()).ToDictionary(p => p.Name);
        Assert.Equal(new[] { "Age", "FirstName", "Id" }, props.Keys.OrderBy(k => k));

        Assert.Equal("First", PropertyHelper.GetDisplayName(props["FirstName"]));
        Assert.Equal("Age", PropertyHelper.GetDisplayName(props["Age"]));
        Assert.Equal(2, PropertyHelper.GetOrder(props["FirstName"]));
        Assert.Equal(-1, PropertyHelper.GetOrder(props["Id"]));
        Assert.Equal(-1, PropertyHelper.GetOrder(props["Age"]));
        Assert.False(PropertyHelper.GetAutoGenerateField(props["Id"]));
        Assert.True(PropertyHelper.GetAutoGenerateField(props["FirstName"]));
        Assert.Equal(false, PropertyHelper.GetEditable(props["Id"]));
        Assert.Null(PropertyHelper.GetEditable(props["Age"]));
    }
}
