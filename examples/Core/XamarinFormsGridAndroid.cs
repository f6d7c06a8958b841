using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using C1.Xamarin.Forms.Grid;
using C1.Xamarin.Forms.Grid.Platform.Android;
using NGrid = C1.Android.Grid;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms FlexGrid on Android over the stand-ins: the renderer makes the Android grid, binds the Forms
    /// grid's settings onto it and lets it read its cells through the Forms grid; a Forms selection runs on the device
    /// grid, and a collapse tapped on the device's group row cell is written back to the Forms cell.
    /// </summary>
    public static class XamarinFormsGridAndroid
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        public static void Run(string[] args)
        {
            var activity = new Activity();
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var people = new List<Person> { new Person { Name = "Carla", Age = 41 }, new Person { Name = "Ana", Age = 29 } };
            var grid = new FlexGrid { ItemsSource = people, IsReadOnly = true };
            var renderer = (FlexGridRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(grid, activity);
            var native = renderer.Control;
            Console.WriteLine($"native grid: read-only {native.IsReadOnly}, selection mode {native.SelectionMode}");
            for (int r = 0; r < people.Count; r++)
                Console.WriteLine("  " + string.Join(" | ", Enumerable.Range(0, 2).Select(c => native.CellFactory.GetCellText(NGrid.GridCellType.Cell, new NGrid.GridCellRange(r, c)))));

            grid.SelectionMode = GridSelectionMode.Row;
            grid.Select(new GridCellRange(1, 0, 1, 1), false);
            Console.WriteLine($"Forms selects row 1 ({grid.SelectionMode}): native mode {native.SelectionMode}, native selection {native.Selection}");

            var cell = new GridGroupRowCell { GroupText = "Age: 41", ExpandDown = false };
            var cellRenderer = (GridGroupRowCellRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(cell, activity);
            Console.WriteLine($"native group row shows \"{cellRenderer.Control.GroupText}\", collapsed {cellRenderer.Control.IsCollapsed}");
            cellRenderer.Control.PerformClick();
            Console.WriteLine($"after a tap on the device: native collapsed {cellRenderer.Control.IsCollapsed}, Forms cell collapsed {cell.IsCollapsed}");
        }
    }
}
