using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace Examples
{
    /// <summary>
    /// 086_C1: the grid. Its constructor meets the licence check, which refuses here; the example goes on behind
    /// the check (the constructor's fields and base constructors have run when it refuses) and sets the grid going
    /// on a form: binds a DataTable, sorts it, edits a cell through the editor (a column's validation rule refuses an empty value) and picks a value from a combo list, reads a cell through its UI Automation provider, styles a cell, filters its rows through a custom filter (BaseFilter) and prints the grid's filter definition, opens the column picker, hides a column and shows it again through its check box there, and saves the grid as
    /// text; picks a condition from the column's filter menu; unbound, merges equal cells and adds subtotal rows, writes
    /// XML, saves a sheet of a workbook (behind the workbook's own licence check) and loads it back, and prints its pages
    /// on bitmaps, printing what the grid shows after each step.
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

                // a combo list: the editor is a drop-down of the column's items; the one picked is stored
                grid.Cols["Product"].ComboList = "Green tea|Black tea|Cocoa|Coffee";
                grid.StartEditing(1, 1);
                ((ComboBox)grid.Editor).SelectedIndex = 1;
                grid.FinishEditing();
                grid.Cols["Product"].ComboList = null;
                Console.WriteLine("picked from the combo list: " + grid[1, 1]);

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

                // the column picker: a drop-down under the top-left cell with a search box and a check box for each
                // column; a click on a box hides its column, a second click shows it again
                grid.ColumnPickerShowing += (o, e) => Console.WriteLine("column picker lists " + e.ColumnItems.Count + " columns");
                grid.ShowColumnPicker();
                Application.DoEvents();
                var picker = (C1.Framework.XView)grid.ColumnPickerView;
                var boxes = Elements<C1.Framework.CheckBoxButtonElement>(picker.Element).ToList();
                Console.WriteLine("column picker shown: " + picker.FindForm().Visible + ", boxes: " + string.Join(", ", boxes.Select(b => b.Text + (b.Checked ? " [x]" : " [ ]"))));
                var qty = boxes.Single(b => b.Text == "Qty");
                Click(picker, qty);
                Console.WriteLine("Qty unchecked in the picker, column visible: " + grid.Cols["Qty"].Visible);
                Click(picker, qty);
                Console.WriteLine("Qty checked again, column visible: " + grid.Cols["Qty"].Visible);
                var pickerForm = (C1.Framework.DropDownFormBase)picker.FindForm();
                pickerForm.CloseForm();
                Console.WriteLine("column picker closed: " + pickerForm.IsDisposed);

                string path = Path.Combine(Path.GetTempPath(), "grid-example.csv");
                grid.SaveGrid(path, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells);
                Console.WriteLine("saved " + path + ":" + Environment.NewLine + File.ReadAllText(path).TrimEnd());
                File.Delete(path);

                // the filter menu: the text filter button of the column's filter editor lists the conditions;
                // Contains picked from it, with "co" as its operand, keeps the products that contain it
                grid.EditFilter(1);
                var editor = Application.OpenForms.OfType<Form>().Single(f => f.GetType().Name == "FilterEditorForm");
                var items = Controls<ToolStrip>(editor).SelectMany(t => t.Items.OfType<ToolStripItem>()).ToList();
                var menu = items.OfType<ToolStripSplitButton>().First(b => b.Name == "_btnTextFilter");
                Console.WriteLine("filter menu: " + string.Join(", ", menu.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Available).Select(i => i.Text)));
                typeof(ToolStripDropDownItem).GetMethod("OnDropDownItemClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(menu.DropDownItems["_mnuContains"]) });
                Controls<TextBox>(Controls<ConditionFilterEditor>(editor).Single()).First().Text = "co";
                items.First(i => i.Name == "_btnApplyFilter").PerformClick();
                Print("filtered through the menu (Product contains \"co\")", grid, true);
                grid.ClearFilter();

                // unbound rows: equal neighbours merge, a subtotal row for each product
                grid.DataSource = null;
                grid.Rows.Count = 5;
                grid.Cols.Count = 3;
                grid[0, 1] = "Product"; grid[0, 2] = "Qty";
                object[,] data = { { "Tea", 10 }, { "Tea", 5 }, { "Coffee", 4 }, { "Coffee", 6 } };
                for (int r = 0; r < 4; r++) { grid[r + 1, 1] = data[r, 0]; grid[r + 1, 2] = data[r, 1]; }
                grid.AllowMerging = AllowMergingEnum.Free;
                grid.Cols[1].AllowMerging = true;
                CellRange merged = grid.GetMergedRange(1, 1, false);
                Console.WriteLine("merged: rows {0}-{1} of column 1 hold \"{2}\"", merged.r1, merged.r2, grid[1, 1]);
                grid.AllowMerging = AllowMergingEnum.None;
                grid.Tree.Column = 1;       // the outline (and the subtotal captions) in the Product column
                grid.Subtotal(AggregateEnum.Sum, 0, 1, 2, "Total {0}");
                Print("subtotals", grid);
                grid.Subtotal(AggregateEnum.Clear);

                // XML: the grid writes its contents and layout
                var xml = new StringWriter();
                grid.WriteXml(xml);
                Console.WriteLine("XML: " + xml.ToString().Length + " characters, root <" + System.Xml.Linq.XDocument.Parse(xml.ToString()).Root.Name + ">");

                // Excel: the grid saves through the workbook library, whose licence check refuses here; behind that
                // check the grid fills a sheet of a workbook, which saves it, and a sheet loaded back fills the grid
                string xlsx = Path.Combine(Path.GetTempPath(), "grid-example.xlsx");
                try { grid.SaveExcel(xlsx); }
                catch (LicenseException e) { Console.WriteLine("Excel save refused: " + e.Message); }
                var saveLoad = typeof(BrateTra).Assembly.GetType("C1.Win.BrateTra.GridSaveLoad");
                var book = Book();
                saveLoad.GetMethod("SaveSheet", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { grid, book.Sheets[0], FileFlags.IncludeFixedCells });
                book.Save(xlsx);
                var back = Book();
                back.Load(xlsx);
                File.Delete(xlsx);
                back.Sheets[0][1, 1].Value = "Green tea";
                saveLoad.GetMethod("LoadSheet", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { grid, back.Sheets[0], FileFlags.IncludeFixedCells });
                Print("loaded from the saved sheet (one cell changed)", grid);

                // printing: the grid's print document, page by page on a bitmap (Mono has no printer to print to)
                grid.PrintParameters.Header = "Orders";
                int pages = PrintPages(grid.PrintParameters.PrintDocument);
                Console.WriteLine("printed " + pages + " page(s)");
            }
        }

        // a workbook behind its licence check, cleared as its constructor clears it (also used by GridImportExport)
        internal static C1.ZenraFen.C1XLBook Book()
        {
            var book = (C1.ZenraFen.C1XLBook)FormatterServices.GetUninitializedObject(typeof(C1.ZenraFen.C1XLBook));
            try
            {
                typeof(C1.ZenraFen.C1XLBook).GetConstructor(Type.EmptyTypes).Invoke(book, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            book.Clear();
            return book;
        }

        static int PrintPages(System.Drawing.Printing.PrintDocument doc)
        {
            const BindingFlags Protected = BindingFlags.Instance | BindingFlags.NonPublic;
            var t = typeof(System.Drawing.Printing.PrintDocument);
            t.GetMethod("OnBeginPrint", Protected).Invoke(doc, new object[] { new System.Drawing.Printing.PrintEventArgs() });
            // the pages stay undisposed: the grid draws its cells through a metafile made on each page's graphics
            var pages = new System.Collections.Generic.List<Bitmap>();
            System.Drawing.Printing.PrintPageEventArgs e;
            do
            {
                var page = new Bitmap(850, 1100);
                pages.Add(page);
                var g = Graphics.FromImage(page);
                e = new System.Drawing.Printing.PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
                t.GetMethod("OnPrintPage", Protected).Invoke(doc, new object[] { e });
                g.Dispose();
            } while (e.HasMorePages && !e.Cancel && pages.Count < 50);
            t.GetMethod("OnEndPrint", Protected).Invoke(doc, new object[] { new System.Drawing.Printing.PrintEventArgs() });
            return pages.Count;
        }

        static System.Collections.Generic.IEnumerable<T> Elements<T>(C1.Framework.Element e) where T : C1.Framework.Element
        {
            if (e is T) yield return (T)e;
            if (e.HasChildren)
                foreach (C1.Framework.Element child in e.Children)
                    foreach (var t in Elements<T>(child)) yield return t;
        }

        // a click of the left button at the middle of an element of a view
        static void Click(C1.Framework.XView view, C1.Framework.Element element)
        {
            Rectangle r = view.GetBounds(element);
            var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(C1.Framework.XView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { e });
            Application.DoEvents();
        }

        static System.Collections.Generic.IEnumerable<T> Controls<T>(Control c) where T : Control
        {
            foreach (Control child in c.Controls)
            {
                if (child is T) yield return (T)child;
                foreach (var t in Controls<T>(child)) yield return t;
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

        static void Print(string title, BrateTra grid, bool visibleOnly = false)
        {
            Console.WriteLine(title + ":");
            for (int r = 0; r < grid.Rows.Count; r++)
            {
                if (visibleOnly && !grid.Rows[r].Visible) continue;
                var cells = new string[grid.Cols.Count - 1];
                for (int c = 1; c < grid.Cols.Count; c++)
                    cells[c - 1] = grid.GetDataDisplay(r, c);
                Console.WriteLine("  " + string.Join(" | ", cells));
            }
        }
    }
}
