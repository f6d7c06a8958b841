using System;
using System.Collections.Generic;
using C1.Xamarin.Forms.Input;
using C1.Xamarin.Forms.Input.Platform.iOS;
using Foundation;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms input on iOS over the stand-ins: a Forms combo box shown on the iOS combo box, its selection
    /// passed to the device and a device selection written back; then a masked entry, whose Forms value the device
    /// shows through its mask and whose keys typed on the device reach the Forms entry.
    /// </summary>
    public static class XamarinFormsInputiOS
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var fruits = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>("Apple", 10), new KeyValuePair<string, int>("Banana", 20), new KeyValuePair<string, int>("Cherry", 30),
            };
            var combo = new C1ComboBox { ItemsSource = fruits, DisplayMemberPath = "Key", SelectedValuePath = "Value", SelectedIndex = 1 };
            var renderer = (C1ComboBoxRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(combo);
            var native = renderer.Control;
            Console.WriteLine($"native combo: {native.CollectionView.Count} items, index {native.SelectedIndex}, shows \"{native.Text}\"");
            combo.SelectedIndex = 2;
            Console.WriteLine($"Forms index 2 -> native index {native.SelectedIndex}, shows \"{native.Text}\"");
            native.SelectedIndex = 0;
            Console.WriteLine($"device selects 0 -> Forms index {combo.SelectedIndex}, value {combo.SelectedValue}, text \"{combo.Text}\"");

            var entry = new C1MaskedEntry { Mask = "(999) 000-0000" };
            var entryRenderer = (C1MaskedTextFieldRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(entry);
            var field = entryRenderer.Control;
            entry.Value = "5551234567";
            Console.WriteLine($"Forms value 5551234567 -> device shows \"{field.Text}\"");
            field.Text = "";
            field.Delegate.ShouldChangeCharacters(field, new NSRange(0, 0), "412");
            Console.WriteLine($"\"412\" typed on the device -> Forms text \"{entry.Text}\", value \"{entry.Value}\"");
        }
    }
}
