using System;
using System.Drawing;
using C1.Framework;
using C1.Win.Accessibility.Items;

namespace Examples
{
    /// <summary>
    /// The accessible (UI Automation) objects of the framework's elements: a button element's item
    /// answers for its name, control type, state and bounds, and invoking it clicks the button.
    /// </summary>
    public static class Accessibility
    {
        // UI Automation identifiers (UIA_NamePropertyId, ...), so the example needs no UIA reference.
        const int ControlTypeProperty = 30003, NameProperty = 30005, AcceleratorKeyProperty = 30006, IsEnabledProperty = 30010, InvokePattern = 10000, TogglePattern = 10015;

        public static void Run(string[] args)
        {
            var button = new ButtonElement("OK") { Size = new Size(80, 24) };
            button.Click += (s, e) => Console.WriteLine("button clicked");
            using (var bmp = new Bitmap(80, 24))
            using (var g = Graphics.FromImage(bmp))
                button.Layout(g);

            var item = new UiaButton(button, button, null, "OK button");
            item.Initialize();
            Console.WriteLine("name: " + item.GetPropertyValue(NameProperty));
            Console.WriteLine("control type: " + item.GetPropertyValue(ControlTypeProperty) + " (50000 = Button)");
            Console.WriteLine("enabled: " + item.GetPropertyValue(IsEnabledProperty));
            Console.WriteLine("toggle pattern: " + (item.GetPatternProvider(TogglePattern) ?? "none"));
            dynamic invoke = item.GetPatternProvider(InvokePattern);
            invoke.Invoke();
            button.Enabled = false;
            Console.WriteLine("enabled after disabling the button: " + item.GetPropertyValue(IsEnabledProperty));
        }
    }
}
