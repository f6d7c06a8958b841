using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using C1.WPF.PropertyGrid;

namespace Examples
{
    /// <summary>
    /// 619_C1WPFPropertyGrid: the WPF property grid (C1.WPF.PropertyGrid). The grid is a WPF element; what it lists
    /// is the grid's own listing (PropertyGridItems): the selected object's properties, sorted by category and name,
    /// one group a property, each edited by the editor that supports it. The listing reads each property through
    /// PropertyAttribute, which holds WPF types (Binding, IValueConverter): it runs where WPF is, and on Mono the
    /// example says so. The collection editor's wrapped values, which its item list edits, run everywhere.
    /// </summary>
    public static class WpfPropertyGrid
    {
        public class Shape
        {
            [Category("Layout")] public int Size { get; set; } = 10;
            [Category("Appearance")] public string ShapeName { get; set; } = "Circle";
            [Category("Appearance")] public bool Filled { get; set; }
            public int Area { get { return Size * Size; } }
        }

        public static void Run(string[] args)
        {
            var shape = new Shape();
            try
            {
                ListAndEdit(shape);
            }
            catch (TypeLoadException e)
            {
                Console.WriteLine("listing needs WPF (PresentationFramework), which this runtime lacks: " + e.Message);
            }

            var numbers = new ObservableCollection<int> { 1, 2, 3 };
            var items = new WrapValueCollection<int>(numbers);
            ((WrapValue<int>)items[1]).Value = 20;
            Console.WriteLine("collection editor wrote back: " + string.Join(", ", numbers));
        }

        private static void ListAndEdit(Shape shape)
        {
            var groups = PropertyGridItems.GetGroups(new List<object> { shape }, null, true, PropertySort.CategorizedAlphabetical, "Miscellaneous");
            foreach (var group in groups)
            {
                var pa = group.PropertyAttributes[0];
                Console.WriteLine("{0,-14} {1,-12} = {2}{3}", PropertyGridItems.GetCategory(pa, "Miscellaneous"), pa.DisplayName,
                    group.GetValue<object>(), pa.ReadOnly ? " (read-only)" : "");
            }
            groups.Single(g => g.MemberName == "Size").SetValue("12");
            Console.WriteLine("edited Size: " + shape.Size + ", Area now " + shape.Area);
        }
    }
}
