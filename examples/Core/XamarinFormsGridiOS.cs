using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xamarin.Forms.Grid;
using C1.Xamarin.Forms.Grid.Platform.iOS;
using NGrid = C1.iOS.Grid;
using XForms = Xamarin.Forms;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms FlexGrid on iOS over the stand-ins: the renderer makes the iOS grid, binds the Forms grid's
    /// settings onto it and lets it read its cells through the Forms grid; the Forms grid edits a cell in the device's
    /// text field and scrolls the device grid; a collapse on the device's group row cell is written back.
    /// </summary>
    public static class XamarinFormsGridiOS
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            XForms.Application.Current = new XForms.Application();

            var grid = new FlexGrid { ItemsSource = new List<Person> { new Person { Name = "Carla", Age = 41 }, new Person { Name = "Ana", Age = 29 } } };
            var renderer = (FlexGridRenderer)XForms.Platform.iOS.Platform.CreateRenderer(grid);
            var native = renderer.Control;
            native.Frame = new CoreGraphics.CGRect(0, 0, 60, 40);
            native.LayoutSubviews();
            for (int r = 0; r < 2; r++)
                Console.WriteLine("  " + string.Join(" | ", Enumerable.Range(0, 2).Select(c => native.CellFactory.GetCellText(NGrid.GridCellType.Cell, new NGrid.GridCellRange(r, c)))));

            grid.IsReadOnly = true;
            grid.AutoSizeMode = GridAutoSizeMode.Headers;
            Console.WriteLine($"Forms read-only, auto-size headers -> native read-only {native.IsReadOnly}, auto-size {native.AutoSizeMode}");
            grid.IsReadOnly = false;
            grid.StartEditingAsync(0, 0).Wait();
            var field = Descendants(native.ActiveEditor).OfType<UIKit.UITextField>().Single();
            Console.WriteLine($"Forms starts editing (0,0): the device edits \"{field.Text}\" in a {field.GetType().Name}");
            grid.ChangeView(null, 12, null, true);
            Console.WriteLine($"Forms scrolls to 12 -> native scroll position {native.ScrollPosition.Y}");

            var cell = new GridGroupRowCell { GroupText = "Age: 41" };
            var cellRenderer = (GridGroupRowCellRenderer)XForms.Platform.iOS.Platform.CreateRenderer(cell);
            Console.WriteLine($"native group row shows \"{cellRenderer.Control.GroupText}\"");
            cellRenderer.Control.IsCollapsed = true;
            Console.WriteLine($"collapsed on the device -> Forms cell collapsed {cell.IsCollapsed}");
        }

        static IEnumerable<UIKit.UIView> Descendants(UIKit.UIView view) =>
            view.Subviews.SelectMany(v => new[] { v }.Concat(Descendants(v)));
    }
}
