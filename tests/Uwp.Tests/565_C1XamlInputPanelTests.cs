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
    // The panel's "add" and "edit" buttons run through its view model over the bound list: a new item is made with
    // the item type's constructor, added to the list and made current; cancelling takes it out again.
    [Fact]
    public void ViewModelAddsAndCancelsNewItem()
    {
        var people = new System.Collections.Generic.List<Person> { new Person { FirstName = "Ann", Age = 30 } };
        var model = new C1ViewModel();
        model.SetSource(people);
        Assert.True(model.CanAddNew);

        var added = model.AddNew();
        Assert.IsType<Person>(added);
        Assert.Equal(2, people.Count);
        Assert.Same(added, model.View.CurrentItem);
        Assert.Same(added, model.CurrentAddItem);

        model.CancelNew();
        Assert.Single(people);
        Assert.Null(model.CurrentAddItem);
    }

    // Without AutoCommit the editors change a copy of the current item: committing writes the copy back, cancelling
    // leaves the item as it was.
    [Fact]
    public void ViewModelEditsACopyUntilCommitted()
    {
        var ann = new Person { FirstName = "Ann", Age = 30 };
        var model = new C1ViewModel();
        model.SetSource(new System.Collections.Generic.List<Person> { ann });

        model.EditItem();
        ((Person)model.CurrentEditItem).Age = 31;
        Assert.Equal(30, ann.Age);
        model.CancelEdit();
        Assert.Equal(30, ann.Age);

        model.EditItem();
        ((Person)model.CurrentEditItem).Age = 32;
        model.CommitEdit();
        Assert.Equal(32, ann.Age);
    }

    // "Delete" on a sorted panel moves to the item shown after the removed one, not to the one after it in the list.
    [Fact]
    public void ViewModelRemoveMovesToNextShownItem()
    {
        var people = new System.Collections.ObjectModel.ObservableCollection<Person>
        {
            new Person { FirstName = "Ann", Age = 10 }, new Person { FirstName = "Bob", Age = 20 }, new Person { FirstName = "Cid", Age = 30 },
        };
        var model = new C1ViewModel();
        model.SetSource(people);
        model.View.SortDescriptions.Add(new C1.Xaml.SortDescription("Age", C1.Xaml.ListSortDirection.Descending));
        model.View.MoveCurrentToFirst();
        Assert.Equal("Cid", ((Person)model.View.CurrentItem).FirstName);

        model.Remove();
        Assert.Equal(2, people.Count);
        Assert.Equal("Bob", ((Person)model.View.CurrentItem).FirstName);
    }
}
