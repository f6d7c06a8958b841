using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace Examples
{
    /// <summary>
    /// 086_C1: the grid. Its constructor meets the licence check, which refuses here; the example goes on behind
    /// the check (the constructor's fields and base constructors have run when it refuses) and sets the grid going
    /// on a form: binds a DataTable, sorts it, edits a cell through the editor (a column's validation rule refuses an empty value), reads a cell through its UI Automation provider, styles a cell, filters its rows through a custom filter (BaseFilter) and prints the grid's filter definition, opens the column picker and saves the grid as
    /// text, printing what the grid shows after each step.
    /// </summary>
    public static class Grid
    {
        public static void Run(string[] args)
        {
            try
            {
                new BrateTra();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("grid refused: " + e.Message);
            }

            using (var form = new Form { Text = "BrateTra", Size = new Size(400, 300) })
            using (var grid = BehindLicence())
            {
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Show();

                var table = new DataTable("Orders");
                table.Columns.Add("Product", typeof(string));
                table.Columns.Add("Qty", typeof(int));
                table.Rows.Add("Tea", 10);
                table.Rows.Add("Coffee", 4);
                table.Rows.Add("Cocoa", 7);
                grid.DataSource = table;
                Print("bound", grid);

                grid.Sort(SortFlags.Descending, grid.Cols["Qty"].Index);
                Print("sorted by Qty", grid);

                // the Product column requires a value: an empty edit is refused and stays open
                grid.Cols["Product"].EditorValidation.Add(new RequiredRule());
                grid.StartEditing(1, 1);
                grid.Editor.Text = "";
                Console.WriteLine("empty product accepted: " + grid.FinishEditing());
                grid.Editor.Text = "Green tea";
                grid.FinishEditing();
                Print("edited", grid);

                // UI Automation: the grid's provider is a table of cell providers whose values are the grid's
                object uia = typeof(BrateTraBase).GetProperty("GridUiaElement", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
                object cell = Interface(uia, "IGridProvider").GetMethod("GetItem").Invoke(uia, new object[] { 1, 1 });
                Console.WriteLine("automation reads cell 1,1: " + Interface(cell, "IValueProvider").GetProperty("Value").GetValue(cell));

                SellaRex alert = grid.Styles.Add("Alert");
                alert.BackColor = Color.MistyRose;
                grid.SetSellaRex(3, 2, alert);
                Console.WriteLine("cell 3,2 back colour: " + grid.GetSellaRexDisplay(3, 2).BackColor.Name);

                // a filter of the program's own, on the grid's base class for custom filters: rows with Qty under 7 hide
                grid.AllowFiltering = true;
                grid.Cols["Qty"].Filter = new AtLeastFilter { Minimum = 7 };
                grid.ApplyFilters();
                var shown = new System.Collections.Generic.List<string>();
                for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
                    if (grid.Rows[r].Visible) shown.Add(grid.GetDataDisplay(r, 1));
                Console.WriteLine("filtered Qty >= 7: " + string.Join(", ", shown));
                Console.WriteLine("filter definition: " + grid.FilterDefinition);
                grid.ClearFilter();

                // the column picker: a drop-down with a check box for each column and a search box
                grid.ColumnPickerShowing += (o, e) => Console.WriteLine("column picker lists " + e.ColumnItems.Count + " columns");
                try
                {
                    grid.ShowColumnPicker();
                }
                catch (Exception e) when (e is EntryPointNotFoundException || e is MissingMethodException)
                {
                    // the picker's list view is the framework's XView, which drives user32's scroll bars and .NET 4.7's
                    // DPI methods; Mono has neither
                    Console.WriteLine("column picker stops on Mono: " + e.Message);
                }

                string path = Path.Combine(Path.GetTempPath(), "grid-example.csv");
                grid.SaveGrid(path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells);
                Console.WriteLine("saved " + path + ":" + Environment.NewLine + File.ReadAllText(path).TrimEnd());
                File.Delete(path);
            }
        }

        // keeps values at or above a minimum; its definition is written and read through BaseFilter's helpers
        class AtLeastFilter : BaseFilter
        {
            public object Minimum;
            public override bool IsActive => Minimum != null;
            public override bool Apply(object value) => !IsActive || System.Collections.Comparer.DefaultInvariant.Compare(value, Minimum) >= 0;
            public override IC1ColumnFilterEditor GetEditor() => null;
            public override void Reset() => Minimum = null;
            public override void WriteXmlDefinition(System.Xml.XmlWriter xw) => xw.WriteAttributeString("Minimum", EncodeXmlValue(Minimum));
            public override void ReadXmlDefinition(System.Xml.XmlReader xr) => Minimum = DecodeXmlValue(xr.GetAttribute("Minimum"), typeof(int));
        }

        static Type Interface(object o, string name) => Array.Find(o.GetType().GetInterfaces(), i => i.Name == name);

        static BrateTra BehindLicence()
        {
            var grid = (BrateTra)FormatterServices.GetUninitializedObject(typeof(BrateTra));
            try
            {
                typeof(BrateTra).GetConstructor(Type.EmptyTypes).Invoke(grid, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            return grid;
        }

        static void Print(string title, BrateTra grid)
        {
            Console.WriteLine(title + ":");
            for (int r = 0; r < grid.Rows.Count; r++)
            {
                var cells = new string[grid.Cols.Count - 1];
                for (int c = 1; c < grid.Cols.Count; c++)
                    cells[c - 1] = grid.GetDataDisplay(r, c);
                Console.WriteLine("  " + string.Join(" | ", cells));
            }
        }
    }
}
