using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using C1.Xamarin.Forms.Input;
using C1.Xamarin.Forms.Input.Platform.Android;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms input on Android over the stand-ins: the renderer shows a Forms combo box on the Android
    /// combo box, a Forms selection reaches the device, a tap on a device row selects the Forms item; then a masked
    /// entry, whose keys typed on the device reach the Forms entry and whose Forms value the device shows masked.
    /// </summary>
    public static class XamarinFormsInputAndroid
    {
        public class Fruit
        {
            public string Name { get; set; }
            public int Code { get; set; }
        }

        public static void Run(string[] args)
        {
            var activity = new Activity();
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var fruits = new List<Fruit> { new Fruit { Name = "Apple", Code = 10 }, new Fruit { Name = "Banana", Code = 20 }, new Fruit { Name = "Cherry", Code = 30 } };
            var combo = new C1ComboBox { ItemsSource = fruits, DisplayMemberPath = "Name", SelectedValuePath = "Code", SelectedIndex = 1 };
            var renderer = (C1ComboBoxRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(combo, activity);
            activity.SetContentView(renderer);
            renderer.Control.OnWindowFocusChanged(true);
            var native = renderer.Control;
            Console.WriteLine($"native combo: {native.DataCollection.Count} items, index {native.SelectedIndex}, shows \"{native.Text}\"");

            combo.SelectedIndex = 2;
            Console.WriteLine($"Forms index 2 -> native index {native.SelectedIndex}, shows \"{native.Text}\"");
            native.IsDropDownOpen = true;
            Console.WriteLine($"opened on the device: Forms open {combo.IsDropDownOpen}");
            ((ViewGroup)native.DropDown).GetChildAt(0).PerformClick();
            Console.WriteLine($"first row tapped: Forms index {combo.SelectedIndex}, value {combo.SelectedValue}, text \"{combo.Text}\", open {combo.IsDropDownOpen}");

            var entry = new C1MaskedEntry { Mask = "(000) 000-0000" };
            var entryRenderer = (C1MaskedTextFieldRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(entry, activity);
            var field = entryRenderer.Control;
            foreach (var key in "4125551234")
                field.EditableText.Insert(field.SelectionStart, key.ToString());
            Console.WriteLine($"keys typed on the device: Forms text \"{entry.Text}\", value {entry.Value}");
            entry.Value = "5551234567";
            Console.WriteLine($"Forms value 5551234567 -> device shows \"{field.Text}\"");
        }
    }
}
