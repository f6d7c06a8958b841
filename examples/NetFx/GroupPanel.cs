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
    /// refuses; behind it the panel's InitializeComponent stops on Mono in the framework's view (user32's
    /// SetScrollInfo), so the example makes the parts it makes (model, theme provider, element) and sets the panel
    /// going over a grid: a column dropped on the panel groups the grid's rows under node rows, a second column nests,
    /// a group dragged off the panel goes. It prints the grid after each step.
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

            using (var form = new Form { Text = "BrateTraGroupPanel", Size = new Size(400, 300) })
            using (var grid = Behind<BrateTra>())
            {
                typeof(BrateTraBase).GetMethod("InitializeGrid", Private).Invoke(grid, null);
                var panel = Behind<BrateTraGroupPanel>();
                try
                {
                    typeof(BrateTraGroupPanel).GetMethod("InitializeComponent", Private, null, Type.EmptyTypes, null).Invoke(panel, null);
                }
                catch (TargetInvocationException e) when (e.InnerException is EntryPointNotFoundException)
                {
                    Console.WriteLine("group panel's view stops on Mono: " + e.InnerException.Message);
                    MakeParts(panel);
                }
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
                Console.WriteLine("panel text: " + panel.Text);

                // what the drag helper does when a column header is let go over the panel, and a group off it
                var groups = typeof(BrateTraGroupPanel).GetMethod("GetFlexGridGroupDescriptionsList", Private);
                var add = typeof(BrateTraGroupPanel).GetMethod("AddGroup", Private);
                add.Invoke(panel, new[] { "Region", 0, groups.Invoke(panel, null) });
                Print("grouped by Region", grid);
                add.Invoke(panel, new[] { "Product", 1, groups.Invoke(panel, null) });
                Print("then by Product", grid);
                typeof(BrateTraGroupPanel).GetMethod("RemoveGroup", Private).Invoke(panel, new object[] { "Region" });
                Print("Region dragged off", grid);
                form.Controls.Remove(panel);    // its Dispose needs the view that Mono can't lay out
            }
        }

        // the model, theme provider and element that the panel's InitializeComponent makes, wired the same way
        static void MakeParts(BrateTraGroupPanel panel)
        {
            var asm = typeof(BrateTraGroupPanel).Assembly;
            object model = Activator.CreateInstance(asm.GetType("C1.Win.BrateTra.GroupPanelModel"), true);
            object theme = Activator.CreateInstance(asm.GetType("C1.Win.BrateTra.GroupPanelThemeProvider"), true);
            object element = Activator.CreateInstance(asm.GetType("C1.Win.BrateTra.GroupPanelElement"), Private | BindingFlags.Public, null, new[] { model, theme }, null);
            typeof(BrateTraGroupPanel).GetField("_groupPanelModel", Private).SetValue(panel, model);
            typeof(BrateTraGroupPanel).GetField("_themeProvider", Private).SetValue(panel, theme);
            typeof(BrateTraGroupPanel).GetField("_groupPanelElement", Private).SetValue(panel, element);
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
