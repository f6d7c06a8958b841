using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Input;

namespace Examples
{
    /// <summary>
    /// C1NumericBox (currency format, 0..1000, step 25), a C1TagEditor, a C1StopsSlider and a C1ComboBox of sizes (typed
    /// text is completed from the items and selects one on Enter) in a window: each change of the number, the tags, the
    /// stops or the selected size is printed. The controls meet their licence check first, which refuses without
    /// a licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class Input
    {
        public static void Run(string[] args)
        {
            try
            {
                var number = new C1NumericBox { Format = "C2", Minimum = 0, Maximum = 1000, Increment = 25, Value = 100 };
                number.ValueChanged += (s, e) => Console.WriteLine("value: " + e.NewValue);
                var tags = new C1TagEditor();
                tags.TagInserted += (s, e) => Console.WriteLine("tags: " + tags.Text);
                var stops = new C1StopsSlider { Minimum = 0, Maximum = 1 };
                stops.Stops.Add(0.2);
                stops.Stops.Add(0.8);
                stops.StopsChanged += (s, e) => Console.WriteLine("stops: " + string.Join(", ", e.Stops));
                var sizes = new C1ComboBox { ItemsSource = new[] { "Small", "Medium", "Large" }, SelectedIndex = 1 };
                sizes.SelectedValueChanged += (s, e) => Console.WriteLine("size: " + e.NewValue);
                var panel = new StackPanel();
                panel.Children.Add(number);
                panel.Children.Add(tags);
                panel.Children.Add(stops);
                panel.Children.Add(sizes);
                new Application().Run(new Window { Title = "C1.WPF.Input", Content = panel, Width = 320, Height = 200 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
