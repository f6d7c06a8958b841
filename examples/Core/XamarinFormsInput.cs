using System;
using System.Collections.Generic;
using C1.Xamarin.Forms.Input;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms combo box's selection rules over the platform stand-in: index, item, value and text kept in
    /// step; typed text that names an item selects it, other text leaves the selection; an index outside the items is
    /// refused; new items keep the selected item when they hold it. Then a drop-down that cannot open disabled.
    /// </summary>
    public static class XamarinFormsInput
    {
        public class Fruit
        {
            public string Name { get; set; }
            public int Code { get; set; }
        }

        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            var fruits = new List<Fruit> { new Fruit { Name = "Apple", Code = 10 }, new Fruit { Name = "Banana", Code = 20 }, new Fruit { Name = "Cherry", Code = 30 } };
            var combo = new C1ComboBox { ItemsSource = fruits, DisplayMemberPath = "Name", SelectedValuePath = "Code" };
            Console.WriteLine($"combo box: {combo.DataCollection.Count} items, index {combo.SelectedIndex}");

            combo.SelectedIndex = 1;
            Print("index 1", combo);
            combo.SelectedValue = 30;
            Print("value 30", combo);
            combo.Text = "apple";
            Print("typed \"apple\"", combo);
            combo.Text = "Kiwi";
            Print("typed \"Kiwi\" (no such item)", combo);
            combo.SelectedIndex = 7;
            Print("index 7 (outside the items)", combo);

            combo.SelectedIndex = 2;
            combo.ItemsSource = new List<Fruit> { fruits[2], fruits[0] };
            Print("new items holding Cherry", combo);

            var drop = new C1DropDown { DropDown = new Xamarin.Forms.Label { Text = "content" }, IsDropDownOpen = true };
            Console.WriteLine($"drop-down open: {drop.IsDropDownOpen}");
            drop.IsEnabled = false;
            drop.IsDropDownOpen = true;
            Console.WriteLine($"disabled, asked to open: open {drop.IsDropDownOpen}");
        }

        static void Print(string step, C1ComboBox combo) =>
            Console.WriteLine($"{step}: index {combo.SelectedIndex}, item {(combo.SelectedItem as Fruit)?.Name ?? "none"}, value {combo.SelectedValue ?? "none"}, text \"{combo.Text}\"");
    }
}
