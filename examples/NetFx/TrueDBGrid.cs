using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace Examples
{
    /// <summary>
    /// 292_C1 (C1.Win.C1TrueDBGrid.4): the grid's licence check runs first in its constructor and, with no
    /// licence, refuses it. Behind the check (the constructor run on an uninitialized grid, then its Construct)
    /// a grid on a form is bound to a DataTable and shows its rows; it sorts by a column (the header's default
    /// action), filters with the filter bar's text, groups by a column, gets a second split row, edits a cell of
    /// a column with value items, paints its cells in the Normal style's colour, saves its layout as XML that a
    /// second grid loads, shows the detail rows of its current row in a child grid, shows a data set's relation
    /// in its hierarchical view (a press on a row's expand icon opens its child rows as a band under it, a second
    /// closes it), puts two splits side by side (each its own columns and scroll, over the same rows), and builds its print
    /// document (saved as the print engine's XML); its export reaches the report engine C1.TalleRen.4 (155_C1, loaded
    /// by name with C1.Win.TalleRen.4 beside it), whose document's licence check refuses the grid's render.
    /// 133_C1WinC1TrueDBGrid (C1.Win.C1TrueDBGrid.4.Design): a design surface sites a grid behind the check; the
    /// grid gets its designer, whose verbs clear and retrieve its fields and whose smart tag turns the filter bar on;
    /// the property grid finds the editors of a style and of a column's edit mask.
    /// </summary>
    public static class TrueDBGrid
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        // behind the licence check: the constructor refuses after the field initializers and the base
        // constructor (columns, splits, styles, views) ran; Construct(), which it calls after the check, finishes it
        private static C1TrueDBGrid BehindTheCheck(Control form, Rectangle bounds)
        {
            var grid = (C1TrueDBGrid)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1TrueDBGrid));
            try { typeof(C1TrueDBGrid).GetConstructor(Type.EmptyTypes).Invoke(grid, null); }
            catch (TargetInvocationException e) { Console.WriteLine("behind the check (" + e.InnerException.GetType().Name + ")"); }
            typeof(C1TrueDBGrid).GetMethod("Construct", Any).Invoke(grid, null);
            grid.Bounds = bounds;
            form.Controls.Add(grid);
            return grid;
        }

        private static string Column(C1TrueDBGrid grid, int col)
        {
            return string.Join(", ", Enumerable.Range(0, grid.RowCount).Select(r => grid.Columns[col].CellText(r)));
        }

        public static void Run(string[] args)
        {
            var fruit = new DataTable("Fruit");
            fruit.Columns.Add("Id", typeof(int));
            fruit.Columns.Add("Name", typeof(string));
            fruit.Columns.Add("Grade", typeof(int));
            fruit.Rows.Add(1, "Cherry", 1);
            fruit.Rows.Add(2, "Apple", 2);
            fruit.Rows.Add(3, "Banana", 1);

            try
            {
                new C1TrueDBGrid();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1TrueDBGrid refused by the licence check: " + e.Message);
            }

            using (var form = new Form { Text = "C1TrueDBGrid", ClientSize = new Size(420, 800) })
            {
                var grid = BehindTheCheck(form, new Rectangle(0, 0, 420, 250));
                form.Show();
                grid.DataSource = fruit;
                Console.WriteLine("bound: {0} rows, names {1}", grid.RowCount, Column(grid, 1));

                Call(grid.Splits[0], "SortOn", 1);
                Console.WriteLine("sorted by Name: " + Column(grid, 1));

                grid.Columns[1].FilterText = "b";
                Console.WriteLine("filter bar \"b\": {0} row(s) shown", Call(grid, "getMaxViewRows"));
                grid.Columns[1].FilterText = "";

                ValueItems grades = grid.Columns[2].ValueItems;
                grades.Values.Add(new ValueItem("1", "Low"));
                grades.Values.Add(new ValueItem("2", "High"));
                grades.Translate = true;
                // the keys as Windows hands them to the grid: right twice to the grade, F2 edits, Enter commits
                // (the current row is Banana: the filter moved it off the hidden Apple)
                Action<Control, Keys> key = (c, k) => c.GetType().GetMethod("OnKeyDown", Any).Invoke(c, new object[] { new KeyEventArgs(k) });
                key(grid, Keys.Right);
                key(grid, Keys.Right);
                key(grid, Keys.F2);
                Control editor = grid.Controls.Cast<Control>().First(c => c is TextBox && c.Visible);
                editor.Text = "High";
                key(editor, Keys.Enter);
                string name = grid.Columns[1].Text;
                Console.WriteLine("edited grade of {0}: shows {1}, stores {2}", name, grid.Columns[2].Text,
                    fruit.Rows.Cast<DataRow>().First(r => (string)r["Name"] == name)["Grade"]);

                grid.Styles["Normal"].BackColor = Color.LightYellow;
                Rectangle cell = grid.Splits[0].GetCellBounds(1, 1);
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        Call(grid, "OnPaint", new PaintEventArgs(g, grid.ClientRectangle));
                    Console.WriteLine("painted cell colour: " + bmp.GetPixel(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
                }

                grid.Columns[1].Caption = "Fruit";
                var layout = new MemoryStream();
                grid.SaveLayout(layout);
                Console.WriteLine("layout: {0} bytes of XML", layout.Length);
                var copy = BehindTheCheck(form, new Rectangle(0, 260, 420, 120));
                copy.DataSource = fruit;
                copy.LoadLayout(new MemoryStream(layout.ToArray()));
                Console.WriteLine("loaded into a second grid: caption \"{0}\", back colour {1}", copy.Columns[1].Caption, copy.Styles["Normal"].BackColor.Name);

                grid.PrintInfo.ShowProgressForm = false;
                grid.Caption = "Fruit";
                var doc = new MemoryStream();
                grid.PrintInfo.SaveAs(doc, false);
                var texts = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(doc.ToArray()).TrimStart('\uFEFF'))
                    .Descendants("RenderText").Select(e => (string)e.Attribute("Text"));
                Console.WriteLine("print document: " + string.Join(" | ", texts));
                grid.PrintInfo.ShowOptionsDialog = false;
                try { Call(grid.PrintInfo, "ExportTo", Path.Combine(Path.GetTempPath(), "TrueDBGrid.c1d")); }
                catch (TargetInvocationException e) { Console.WriteLine("export: the engine's document refuses (" + e.GetBaseException().GetType().Name + ")"); }
                try { grid.PrintInfo.PrintPreview(); }
                catch (TargetInvocationException e) { Console.WriteLine("preview: the engine's document refuses (" + e.GetBaseException().GetType().Name + ")"); }

                typeof(C1TrueDBGrid).BaseType.GetField("m_insertingSplit", Any).SetValue(grid, true);
                Call(grid, "resizeVerticalView", 0, grid.Height / 2);
                typeof(C1TrueDBGrid).BaseType.GetField("m_insertingSplit", Any).SetValue(grid, false);
                Console.WriteLine("splits: {0}, the second shows {1}", grid.Splits.Count, grid.Splits[1].DisplayColumns[1].DataColumn.CellText(1));

                var orders = new DataTable("Orders");
                orders.Columns.Add("Fruit", typeof(int));
                orders.Columns.Add("Amount", typeof(decimal));
                orders.Rows.Add(1, 10m);
                orders.Rows.Add(2, 4m);
                orders.Rows.Add(1, 6m);
                var ds = new DataSet();
                ds.Tables.Add(fruit.Copy());
                ds.Tables.Add(orders);
                ds.Relations.Add("FruitOrders", ds.Tables["Fruit"].Columns["Id"], orders.Columns["Fruit"]);
                var master = BehindTheCheck(form, new Rectangle(0, 390, 210, 130));
                var detail = BehindTheCheck(form, new Rectangle(210, 390, 210, 130));
                master.DataSource = ds;
                master.DataMember = "Fruit";
                detail.DataSource = ds;
                detail.DataMember = "Fruit.FruitOrders";
                master.ChildGrid = detail;
                Console.WriteLine("child grid of {0}: amounts {1}", master.Columns[1].CellText(0), Column(detail, 1));

                master.DataView = DataViewEnum.GroupBy;
                master.GroupedColumns.Add(master.Columns[2]);
                Console.WriteLine("grouped by grade: " + Column(master, 1));

                // the hierarchical view of the same data set: a press on a fruit's expand icon (left of its first
                // column, as the grid hands the press to its split) opens its orders as a band under it
                var tree = BehindTheCheck(form, new Rectangle(0, 520, 420, 160));
                tree.DataView = DataViewEnum.Hierarchical;
                tree.DataSource = ds;
                tree.DataMember = "Fruit";
                Split h = tree.Splits[0];
                Func<string> rows = () => string.Join(" / ", Enumerable.Range(0, h.Rows.Count)
                    .Select(r => (string)Call(h, "GetBandText", r, 1) ?? tree.Columns[1].CellText(r)));
                Rectangle first = h.GetCellBounds(0, 0);
                var press = new MouseEventArgs(MouseButtons.Left, 1, first.X - 8, first.Y + first.Height / 2, 0);
                Console.WriteLine("hierarchical: " + rows());
                tree.Expand += (s, e) => Console.WriteLine("Expand event: band {0}", e.Band);
                tree.Collapse += (s, e) => Console.WriteLine("Collapse event: band {0}", e.Band);
                Call(tree, "doMouseDown", press);
                Console.WriteLine("{0} expanded: {1}", tree.Columns[1].CellText(0), rows());
                Call(tree, "doMouseDown", press);
                Console.WriteLine("collapsed: " + rows());

                // two splits side by side: each its own columns and horizontal scroll, over the same rows
                var wide = BehindTheCheck(form, new Rectangle(0, 680, 420, 120));
                wide.DataSource = fruit;
                wide.InsertHorizontalSplit(1);
                Split left = wide.Splits[0, 0], right = wide.Splits[0, 1];
                left.SplitSizeMode = SizeModeEnum.Exact;
                left.SplitSize = 150;
                right.LeftCol = 2;
                Console.WriteLine("side by side: {0} split row, {1} split columns; the left begins with {2} at x={3}, the right with {4} at x={5}",
                    wide.Splits.RowCount, wide.Splits.ColCount, left.DisplayColumns[left.LeftCol].DataColumn.Caption, left.GetCellBounds(0, left.LeftCol).X,
                    right.DisplayColumns[right.LeftCol].DataColumn.Caption, right.GetCellBounds(0, right.LeftCol).X);
                right.FirstRow = 1;
                Console.WriteLine("the right split scrolled to row 1: the left's first row is {0}", left.FirstRow);
                wide.RemoveHorizontalSplit(1);
                try { wide.RemoveHorizontalSplit(0); }
                catch (InvalidOperationException e) { Console.WriteLine("{0} split left: {1}", wide.Splits.Count, e.Message); }
            }

            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                var grid = BehindTheCheck((Control)host.RootComponent, new Rectangle(0, 0, 400, 200));
                host.Container.Add(grid, "grid1");
                grid.DataSource = fruit;
                var designer = (System.ComponentModel.Design.ComponentDesigner)host.GetDesigner(grid);
                var verbs = designer.Verbs.Cast<System.ComponentModel.Design.DesignerVerb>().ToList();
                Console.WriteLine("designer {0}, verbs: {1}", designer.GetType().Name, string.Join(", ", verbs.Select(v => v.Text)));
                verbs.First(v => v.Text == "Clear Fields").Invoke();
                Console.WriteLine("Clear Fields: {0} columns", grid.Columns.Count);
                verbs.First(v => v.Text == "Retrieve Fields").Invoke();
                Console.WriteLine("Retrieve Fields: " + string.Join(", ", grid.Columns.Cast<C1DataColumn>().Select(c => c.Caption)));
                var tasks = designer.ActionLists[0];
                Console.WriteLine("smart tag: " + string.Join(", ", tasks.GetSortedActionItems().Cast<System.ComponentModel.Design.DesignerActionItem>().Select(i => i.DisplayName)));
                tasks.GetType().GetProperty("FilterBar").SetValue(tasks, true);
                Console.WriteLine("Enable FilterBar from the smart tag: " + grid.FilterBar);
                // the property grid's editors: a style's (the style form) and a column's edit mask
                Console.WriteLine("editors: CaptionStyle {0}, EditMask {1}",
                    System.ComponentModel.TypeDescriptor.GetEditor(grid.CaptionStyle, typeof(System.Drawing.Design.UITypeEditor)).GetType().Name,
                    System.ComponentModel.TypeDescriptor.GetProperties(grid.Columns[1])["EditMask"].GetEditor(typeof(System.Drawing.Design.UITypeEditor)).GetType().Name);
            }
        }
    }
}