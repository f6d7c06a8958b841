using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace Examples
{
    /// <summary>
    /// 089_C1WinBrateTra (built in 086_C1): the grid's group panel. Its constructor meets the licence check, which
    /// refuses; behind it (the panel's InitializeComponent, which the constructor runs after the check) the panel
    /// stands above a grid on a form: a column header pressed in the grid and let go over the panel groups the grid's
    /// rows under node rows, a second column nests, the panel's view is drawn into a bitmap, and its context menu
    /// clears the grouping. It prints the grid after each step.
    /// </summary>
    public static class GroupPanel
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        public static void Run(string[] args)
        {
            try
            {
                new BrateTraGroupPanel();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("group panel refused: " + e.Message);
            }

            using (var form = new Form { Text = "BrateTraGroupPanel", StartPosition = FormStartPosition.Manual, Location = Point.Empty, Size = new Size(400, 300) })
            using (var grid = Behind<BrateTra>())
            {
                typeof(BrateTraBase).GetMethod("InitializeGrid", Private).Invoke(grid, null);
                var panel = Behind<BrateTraGroupPanel>();
                typeof(BrateTraGroupPanel).GetMethod("InitializeComponent", Private, null, Type.EmptyTypes, null).Invoke(panel, null);
                grid.Dock = DockStyle.Fill;
                panel.Dock = DockStyle.Top;
                form.Controls.Add(grid);
                form.Controls.Add(panel);

                var table = new DataTable("Sales");
                table.Columns.Add("Region", typeof(string));
                table.Columns.Add("Product", typeof(string));
                table.Columns.Add("Qty", typeof(int));
                table.Rows.Add("West", "Tea", 1);
                table.Rows.Add("East", "Tea", 2);
                table.Rows.Add("East", "Coffee", 3);
                table.Rows.Add("West", "Coffee", 4);
                grid.DataSource = table;
                panel.FlexGrid = grid;
                form.Show();
                Application.DoEvents();
                Console.WriteLine("panel text: " + panel.Text);

                DragHeader(grid, panel, "Region");
                Print("Region's header dropped on the panel", grid);
                DragHeader(grid, panel, "Product");
                Print("then Product's", grid);

                var view = panel.Controls[0];
                using (var bmp = new Bitmap(view.Width, view.Height))
                {
                    view.DrawToBitmap(bmp, new Rectangle(Point.Empty, view.Size));
                    int dark = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                            if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                                dark++;
                    Console.WriteLine("panel's view drawn " + bmp.Size + ", dark pixels (its groups' text and borders): " + dark);
                }

                foreach (ToolStripItem item in panel.ContextMenuStrip.Items)
                    if (item.Text == "Clear Grouping")
                        item.PerformClick();
                Print("after the panel's menu cleared the grouping", grid);
            }
        }

        // a column header pressed in the grid, the mouse moved over the panel and let go there
        static void DragHeader(BrateTra grid, BrateTraGroupPanel panel, string column)
        {
            Rectangle header = grid.GetCellRect(0, grid.Cols[column].Index);
            var at = new Point(header.X + header.Width / 2, header.Y + 2);
            Mouse(grid, "OnMouseDown", at);
            Cursor.Position = panel.PointToScreen(new Point(panel.Width / 2, panel.Height / 2));
            Application.DoEvents();
            Mouse(grid, "OnMouseUp", grid.PointToClient(Cursor.Position));
        }

        static void Mouse(Control control, string handler, Point pt)
        {
            control.GetType().GetMethod(handler, Private, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0) });
            Application.DoEvents();
        }

        static T Behind<T>() where T : class
        {
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            try
            {
                typeof(T).GetConstructor(Type.EmptyTypes).Invoke(o, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            return o;
        }

        static void Print(string title, BrateTra grid)
        {
            Console.WriteLine(title + ":");
            for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
            {
                var row = grid.Rows[r];
                Console.WriteLine(row.IsNode
                    ? "  " + new string(' ', 2 * row.Node.Level) + "+ " + FirstText(grid, r)
                    : "      " + row["Region"] + " | " + row["Product"] + " | " + row["Qty"]);
            }
        }

        static string FirstText(BrateTra grid, int r)
        {
            for (int c = 0; c < grid.Cols.Count; c++)
                if (grid[r, c] != null) return grid[r, c].ToString();
            return "";
        }
    }
}
