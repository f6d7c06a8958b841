using System;
using System.ComponentModel;
using System.Windows;
using C1.WPF.PropertyGrid;

namespace Examples
{
    /// <summary>
    /// C1PropertyGrid (C1.WPF.PropertyGrid) showing an object: its properties by category and name, each in the editor
    /// that supports it (check box, numeric box, text box, the combo boxes of the enum and font weight editors); each edit is written back to the object and printed. The grid
    /// meets its licence check first, which refuses without a licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class PropertyGrid
    {
        public class Shape
        {
            [Category("Layout")] public int Size { get; set; } = 10;
            [Category("Appearance")] public string ShapeName { get; set; } = "Circle";
            [Category("Appearance")] public bool Filled { get; set; }
            [Category("Appearance")] public FontWeight LabelFontWeight { get; set; } = FontWeights.Normal;
            [Category("Layout")] public HorizontalAlignment Alignment { get; set; }
        }

        public static void Run(string[] args)
        {
            try
            {
                var shape = new Shape();
                var grid = new C1PropertyGrid { SelectedObject = shape, PropertySort = PropertySort.CategorizedAlphabetical };
                grid.ValueChanged += (s, e) => Console.WriteLine(e.PropertyName + " edited: size " + shape.Size + ", name " + shape.ShapeName + ", filled " + shape.Filled + ", weight " + shape.LabelFontWeight + ", alignment " + shape.Alignment);
                new Application().Run(new Window { Title = "C1PropertyGrid", Content = grid, Width = 360, Height = 300 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
