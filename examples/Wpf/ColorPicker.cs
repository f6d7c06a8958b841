using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.ColorPicker;

namespace Examples
{
    /// <summary>
    /// C1ColorPicker with the Office palette, the basic and the advanced part and the recent colours, and a gradient
    /// brush editor below it: each picked colour and each edited brush is printed; a few colours are picked in code
    /// first, so the recent row holds them. The picker meets its licence check first, which refuses without a
    /// licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class ColorPicker
    {
        public static void Run(string[] args)
        {
            try
            {
                var picker = new C1ColorPicker { Palette = ColorPalette.GetColorPalette(Office2007ColorTheme.Office), Mode = C1ColorPickerMode.Both, ShowRecentColors = true };
                picker.SelectedColorChanged += (s, e) => Console.WriteLine("picked: " + e.NewValue);
                foreach (var color in new[] { Colors.Red, Colors.Green, Colors.Red })
                    picker.SelectedColor = color;
                var editor = new C1GradientBrushEditor();
                editor.BrushChanged += (s, e) => Console.WriteLine("brush: " + e.NewValue);
                var panel = new StackPanel();
                panel.Children.Add(picker);
                panel.Children.Add(editor);
                new Application().Run(new Window { Title = "C1ColorPicker", Content = panel, Width = 400, Height = 500 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
