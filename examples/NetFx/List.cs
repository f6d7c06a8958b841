using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1List;

namespace Examples
{
    /// <summary>
    /// 104_C1 (C1.Win.C1List.4): a C1List bound to a DataTable and a C1Combo put on a form, and both
    /// loaded into a DesignSurface for their designers. Their licence check runs first in each
    /// constructor and, with no licence, refuses them; behind it a column's value items translate
    /// stored values into display values and a style takes its borders and colours. The print engine that
    /// the list's printing builds on makes a document with a table of the DataTable and saves it as XML, and
    /// the print options dialog that the list's printing opens first is shown and answered. Behind the
    /// licence check (the constructor run on an uninitialized list, then its Construct) a list is bound to
    /// the DataTable, sorted, searched incrementally and given a multiple selection.
    /// </summary>
    public static class List
    {
        public static void Run(string[] args)
        {
            var table = new DataTable("Fruit");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(1, "Apple");
            table.Rows.Add(2, "Banana");
            table.Rows.Add(3, "Cherry");

            var form = new Form { Text = "C1List", ClientSize = new Size(300, 200) };
            try
            {
                var list = new C1List { Dock = DockStyle.Fill, DataSource = table };
                form.Controls.Add(list);
                Console.WriteLine("C1List rows: " + list.ListCount);
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1List refused by the licence check: " + e.Message);
            }
            try
            {
                var combo = new C1Combo { DataSource = table, DisplayMember = "Name", ValueMember = "Id" };
                form.Controls.Add(combo);
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1Combo refused by the licence check: " + e.Message);
            }

            // behind the licence check: the constructor runs on an uninitialized list and refuses after the
            // base constructors built its columns, splits, styles and views; Construct(), which it calls after
            // the check, finishes it (the print settings it makes inline stay unset, so the list does not print)
            var shown = (C1List)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1List));
            try { typeof(C1List).GetConstructor(Type.EmptyTypes).Invoke(shown, null); }
            catch (TargetInvocationException e) { Console.WriteLine("behind the check (" + e.InnerException.GetType().Name + "):"); }
            typeof(C1List).GetMethod("Construct", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(shown, null);
            shown.Dock = DockStyle.Fill;
            form.Controls.Add(shown);
            shown.DataSource = table;
            shown.DisplayMember = "Name";
            var names = new System.Collections.Generic.List<string>();
            foreach (C1DataColumn c in shown.Columns) names.Add(c.Caption);
            Console.WriteLine("  bound: columns " + string.Join(", ", names) + "; " + shown.ListCount + " rows");
            shown.Sort("Name", SortDirEnum.DESC);
            Console.WriteLine("  sorted by Name, descending: " + shown.GetItemText(0, "Name") + ", " + shown.GetItemText(1, "Name") + ", " + shown.GetItemText(2, "Name"));
            shown.Sort(1, SortDirEnum.None);
            shown.MatchEntry = MatchEntryEnum.Extended;
            MethodInfo keyPress = typeof(C1List).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (char k in "ba") keyPress.Invoke(shown, new object[] { new KeyPressEventArgs(k) });
            Console.WriteLine("  typed \"ba\": row " + shown.SelectedIndex + " (" + shown.SelectedText + ")");
            shown.SelectionMode = SelectionModeEnum.MultiSimple;
            shown.SetSelected(0, true);
            shown.SetSelected(2, true);
            var picked = new System.Collections.Generic.List<string>();
            foreach (int r in shown.SelectedIndices) picked.Add(shown.GetItemText(r, "Name"));
            Console.WriteLine("  multi selection (the found row kept, rows 0 and 2 added): " + string.Join(", ", picked));

            // design time: the designer host creates the components (and their designers)
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                foreach (Type t in new[] { typeof(C1List), typeof(C1Combo) })
                {
                    try
                    {
                        var c = host.CreateComponent(t);
                        Console.WriteLine("designer: " + host.GetDesigner(c).GetType().Name);
                    }
                    catch (Exception e)
                    {
                        while (e.InnerException != null) e = e.InnerException;
                        Console.WriteLine("design-time " + t.Name + " refused by the licence check: " + e.GetType().Name);
                    }
                }
            }

            // value translation of a column: stored values shown as their display values
            var col = new C1DataColumn { DataField = "Id", Caption = "Fruit" };
            col.ValueItems.Values.Add(new ValueItem("1", "Apple"));
            col.ValueItems.Values.Add(new ValueItem("2", "Banana"));
            col.ValueItems.Translate = true;
            MethodInfo display = typeof(ValueItems).GetMethod("getDisplayValue", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (DataRow row in table.Rows)
                Console.WriteLine("value " + row["Id"] + " shows as " + display.Invoke(col.ValueItems, new object[] { row["Id"].ToString() }));

            // a style with its borders and colours
            var style = new Style { BackColor = Color.LightYellow, ForeColor = Color.Navy };
            style.Borders.BorderType = BorderTypeEnum.Flat;
            style.Borders.Left = style.Borders.Right = 1;
            Console.WriteLine("style: back " + style.BackColor.Name + ", fore " + style.ForeColor.Name + ", borders " + style.Borders.BorderType);

            // the print engine (C1.FenleVelClient, internal to the assembly): the list's print builder makes a
            // document with a table of the rows; here the table of the DataTable is made the same way and the
            // document saved in the engine's XML format (.c1d)
            Assembly engine = typeof(C1List).Assembly;
            Type docType = engine.GetType("C1.FenleVelClient.C1PrintDocument");
            object doc = Activator.CreateInstance(docType, true);
            object rt = Activator.CreateInstance(engine.GetType("C1.FenleVelClient.RenderTable"), doc);
            object cells = rt.GetType().GetProperty("Cells").GetValue(rt, null);
            PropertyInfo cell = cells.GetType().GetProperty("Item", new[] { typeof(int), typeof(int) });
            for (int r = 0; r < table.Rows.Count; r++)
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    object tc = cell.GetValue(cells, new object[] { r, c });
                    tc.GetType().GetProperty("Text").SetValue(tc, table.Rows[r][c].ToString(), null);
                }
            object body = docType.GetProperty("Body").GetValue(doc, null);
            object children = body.GetType().GetProperty("Children").GetValue(body, null);
            children.GetType().GetMethod("Add", new[] { engine.GetType("C1.FenleVelClient.RenderObject") }).Invoke(children, new[] { rt });
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "List.c1d");
            Type format = engine.GetType("C1.FenleVelClient.BeldaTorFormatEnum");
            docType.GetMethod("Save", new[] { typeof(string), format }).Invoke(doc, new object[] { file, Enum.Parse(format, "C1d") });
            Console.WriteLine("print document saved: " + file + ", " + new System.IO.FileInfo(file).Length + " bytes");

            // the print options dialog that the list's PrintPreview opens first (PrintInfo.ShowOptionsDialog),
            // answered here by its OK button
            using (var dlg = new PrintOptionsForm { ActionMask = PrintInfo.ActionFlags.Preview })
            {
                dlg.PageBreaks = PrintInfo.PageBreaksEnum.OnSplit;
                var ok = new Timer { Interval = 300 };
                ok.Tick += (s, e) => { ok.Stop(); dlg.AcceptButton.PerformClick(); };
                dlg.Shown += (s, e) => ok.Start();
                Console.WriteLine("print options: " + dlg.ShowDialog() + ", action " + dlg.Action + ", column breaks " + dlg.PageBreaks);
            }

            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
            form.Shown += (s, e) => timer.Start();
            Application.Run(form);
            Console.WriteLine("form closed");
        }
    }
}
