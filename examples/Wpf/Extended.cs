using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Extended;

namespace Examples
{
    /// <summary>
    /// C1.WPF.Extended: its (older) C1PropertyGrid showing an object, each edit printed, and a C1Rating of five items
    /// rated by halves, printing each new value. The grid meets its licence check first, which refuses without a
    /// licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class Extended
    {
        public class Shape
        {
            [Category("Layout")] public int Size { get; set; } = 10;
            [Category("Appearance")] public string ShapeName { get; set; } = "Circle";
        }

        public static void Run(string[] args)
        {
            try
            {
                var shape = new Shape();
                var grid = new C1PropertyGrid { SelectedObject = shape };
                grid.ValueChanged += (s, e) => Console.WriteLine(e.PropertyName + " edited: size " + shape.Size + ", name " + shape.ShapeName);
                var rating = new C1Rating { RatingPrecision = RatingPrecision.Half };
                for (int i = 0; i < 5; i++)
                    rating.Items.Add(new C1RatingItem());
                rating.ValueChanged += (s, e) => Console.WriteLine("rated " + e.NewValue);
                var panel = new StackPanel();
                panel.Children.Add(rating);
                panel.Children.Add(grid);
                new Application().Run(new Window { Title = "C1.WPF.Extended", Content = panel, Width = 360, Height = 360 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
