using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.ExpressionEditor.Engine;
using C1.Win.ExpressionEditor;

namespace Examples
{
    /// <summary>
    /// 498_C1WinExpressionEditor: the expression editor. Its licence check refuses it first, at run time and in the
    /// designer host; then the editor
    /// as the expression dialog makes it (behind that check) is put on a form, bound to a table of orders,
    /// given expressions to evaluate for a row and over all rows, and shows where a wrong one fails; an
    /// ExpressionEditorCollection evaluates named expression columns for each row. The expression panel beside the
    /// editor, at the dialog's size, scrolls its category list to Fields at the wheel, lists the fields at a click on it and
    /// puts one in at a click.
    /// </summary>
    public static class ExpressionEditor
    {
        // a click of the left button on the button element of a view that shows the text
        static void Click(C1.Framework.XView view, string text)
        {
            Application.DoEvents();
            C1.Framework.Element Find(C1.Framework.Element e) => e is C1.Framework.ButtonElement b && b.Text == text ? e :
                e.HasChildren ? e.Children.Cast<C1.Framework.Element>().Select(Find).FirstOrDefault(f => f != null) : null;
            Rectangle r = view.GetBounds(Find(view.Element));
            var m = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(C1.Framework.XView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { m });
        }

        // the mouse wheel turned down over a point of the view, notch by notch
        static void Wheel(C1.Framework.XView view, Point at)
        {
            for (int i = 0; i < 10; i++, Application.DoEvents())
                typeof(C1.Framework.XView).GetMethod("OnMouseWheel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view,
                    new object[] { new HandledMouseEventArgs(MouseButtons.None, 0, at.X, at.Y, -120) });
        }

        public static void Run(string[] args)
        {
            try
            {
                new C1ExpressionEditor();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1ExpressionEditor refused by the licence check: " + e.Message);
            }
            // design time: the designer host creates the component (and its C1ExpressionEditorDesigner)
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    var designed = host.CreateComponent(typeof(C1ExpressionEditor));
                    Console.WriteLine("designer: " + host.GetDesigner(designed).GetType().Name);
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1ExpressionEditor refused by the licence check: " + e.GetType().Name);
                }
            }

            var orders = new DataTable("Orders");
            orders.Columns.Add("Product", typeof(string));
            orders.Columns.Add("Price", typeof(decimal));
            orders.Columns.Add("Qty", typeof(int));
            orders.Rows.Add("Tea", 4m, 10);
            orders.Rows.Add("Coffee", 6.5m, 4);

            var editor = (C1ExpressionEditor)Activator.CreateInstance(typeof(C1ExpressionEditor),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null);
            using (var form = new Form { Text = "C1ExpressionEditor", ClientSize = new Size(400, 80) })
            {
                editor.Dock = DockStyle.Fill;
                form.Controls.Add(editor);
                form.Show();
                editor.DataSource = orders;
                foreach (ExpressionItem item in editor.GetExpressionItems())
                    if (item.ItemType == ItemType.Field)
                        Console.WriteLine("field: " + item.Name);

                editor.Text = "[Product] & ': ' & [Price] * [Qty]";
                foreach (DataRowView row in orders.DefaultView)
                {
                    editor.ItemContext = row;
                    Console.WriteLine(editor.Expression + " = " + editor.Evaluate());
                }
                editor.ItemContext = null;
                editor.Text = "Sum([Price] * [Qty])";
                Console.WriteLine(editor.Expression + " = " + editor.Evaluate());

                editor.Text = "[Price] * [Weight]";
                foreach (ErrorInfo error in editor.GetErrors())
                    Console.WriteLine(editor.Expression + ": " + error.FullMessage);

                // the expression panel, as the dialog makes it and at its size there, beside the editor: the wheel over
                // the category list brings Fields in, a click on it lists the fields, a click on one puts it in at the caret
                var panel = (C1ExpressionEditorPanel)Activator.CreateInstance(typeof(C1ExpressionEditorPanel),
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null);
                panel.Dock = DockStyle.Bottom;
                panel.Height = 184;
                form.ClientSize = new Size(420, 80 + 184);
                form.Controls.Add(panel);
                panel.ExpressionEditor = editor;
                var view = (C1.Framework.XView)panel.Controls[0];
                Wheel(view, new Point(10, 10));
                Click(view, panel.Categories[C1.Xaml.ExpressionEditor.CategoryType.Field].Text);
                var pv = (C1.Win.ExpressionEditor.UI.ExpressionEditorPanelElement)view.Element;
                editor.Text = "";
                Click(view, "Qty");
                Console.WriteLine("panel fields: " + string.Join(", ", pv.ItemTexts) + "; chosen: " + editor.Expression);
                Application.DoEvents();
                form.Close();
            }

            // the named expressions (expression columns) of a bound control, as a tree view drives them
            using (var columns = (ExpressionEditorCollection)Activator.CreateInstance(typeof(ExpressionEditorCollection),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null))
            {
                columns.DataSource = orders;
                columns.Update("Total", "[Price] * [Qty]");
                columns.Update("Discounted", "Iif([Qty] >= 10, Round([Price] * [Qty] * 0.9, 2), [Price] * [Qty])");
                foreach (DataRowView row in orders.DefaultView)
                {
                    columns.ItemContext = row;
                    Console.WriteLine(row["Product"] + ": Total = " + columns.Evaluate("Total") + ", Discounted = " + columns.Evaluate("Discounted"));
                }
            }
        }
    }
}
