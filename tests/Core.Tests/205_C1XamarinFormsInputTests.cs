using System.Collections.Generic;
using C1.Xamarin.Forms.Input;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class C1XamarinFormsInputTests
    {
        public C1XamarinFormsInputTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
        }

        public class Fruit
        {
            public string Name { get; set; }
            public int Code { get; set; }
        }

        static List<Fruit> Fruits() => new List<Fruit>
        {
            new Fruit { Name = "Apple", Code = 10 },
            new Fruit { Name = "Banana", Code = 20 },
            new Fruit { Name = "Cherry", Code = 30 },
        };

        static C1ComboBox Combo() => new C1ComboBox { ItemsSource = Fruits(), DisplayMemberPath = "Name", SelectedValuePath = "Code" };

        [Fact]
        public void ComboBoxKeepsIndexItemValueAndTextInStep()
        {
            var combo = Combo();
            Assert.Equal(3, combo.DataCollection.Count);

            combo.SelectedIndex = 1;
            Assert.Equal("Banana", ((Fruit)combo.SelectedItem).Name);
            Assert.Equal(20, combo.SelectedValue);
            Assert.Equal("Banana", combo.Text);

            combo.SelectedValue = 30;
            Assert.Equal(2, combo.SelectedIndex);
            Assert.Equal("Cherry", combo.Text);

            // typed text that names an item (case aside) selects it; other text leaves the selection
            combo.Text = "apple";
            Assert.Equal(0, combo.SelectedIndex);
            combo.Text = "Kiwi";
            Assert.Equal(0, combo.SelectedIndex);
        }

        [Fact]
        public void ComboBoxRefusesAnIndexOrItemOutsideItsItems()
        {
            var combo = Combo();
            combo.SelectedIndex = 7;
            Assert.Equal(-1, combo.SelectedIndex);
            combo.SelectedIndex = 1;
            combo.SelectedItem = new Fruit { Name = "Banana" };
            Assert.Equal(-1, combo.SelectedIndex);
            Assert.Null(combo.SelectedItem);
            Assert.Null(combo.SelectedValue);
        }

        [Fact]
        public void NewItemsKeepTheSelectedItemWhenTheyHoldIt()
        {
            var fruits = Fruits();
            var combo = new C1ComboBox { ItemsSource = fruits, SelectedIndex = 2 };
            combo.ItemsSource = new List<Fruit> { fruits[2], fruits[0] };
            Assert.Equal(0, combo.SelectedIndex);
            combo.ItemsSource = new List<Fruit> { fruits[1] };
            Assert.Equal(-1, combo.SelectedIndex);
        }

        [Fact]
        public void ItemViewsComeFromTheTemplateUnlessItemLoadingGivesOne()
        {
            var combo = Combo();
            combo.ItemTemplate = new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, "Name");
                return label;
            });
            var view = (Label)combo.GetItemView(Fruits()[1]);
            Assert.Equal("Banana", view.Text);

            var own = new Label { Text = "mine" };
            combo.ItemLoading += (s, e) => e.ItemView = own;
            Assert.Same(own, combo.GetItemView(Fruits()[0]));
        }

        [Fact]
        public void DropDownCannotOpenDisabledAndClosesWhenDisabled()
        {
            var drop = new C1DropDown { DropDown = new Label { Text = "content" } };
            drop.IsDropDownOpen = true;
            Assert.True(drop.IsDropDownOpen);
            drop.IsEnabled = false;
            Assert.False(drop.IsDropDownOpen);
            drop.IsDropDownOpen = true;
            Assert.False(drop.IsDropDownOpen);

            // an unset (negative) size reads as NaN
            drop.DropDownHeight = -5;
            Assert.True(double.IsNaN(drop.DropDownHeight));
        }
    }
}
