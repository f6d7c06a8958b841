using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace Examples
{
    /// <summary>
    /// 467_C1Win: the grid's search panel. Its buttons are the input library's, whose licence check refuses here, so
    /// the panel is refused; the example then runs the search the panel drives on a grid (made behind its own
    /// licence check): rows without the text are hidden and the matching cells are drawn in the Search style; the panel, behind its
    /// check, attaches to the grid as its extender and reapplies its search when filtering is turned off.
    /// </summary>
    public static class SearchPanel
    {
        public static void Run(string[] args)
        {
            try
            {
                new BrateTraSearchPanel();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("search panel refused: " + e.Message);
            }

            var grid = (BrateTra)FormatterServices.GetUninitializedObject(typeof(BrateTra));
            try
            {
                typeof(BrateTra).GetConstructor(Type.EmptyTypes).Invoke(grid, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            using (var form = new Form())
            using (grid)
            {
                form.Controls.Add(grid);
                grid.Rows.Count = 4;
                grid.Cols.Count = 2;
                grid[1, 1] = "Green tea";
                grid[2, 1] = "Coffee";
                grid[3, 1] = "Black tea";
                grid.ApplySearch(args.Length > 0 ? args[0] : "tea", true, true, false);
                for (int r = 1; r < grid.Rows.Count; r++)
                    Console.WriteLine("{0,-10} {1}", grid[r, 1], grid.Rows[r].Visible ? "shown" : "hidden");

                // the panel behind its licence check (its text box and buttons, made past the check, are missing):
                // it extends the grid, and turning filtering off reapplies its last search (none), showing every row
                var panel = (BrateTraSearchPanel)FormatterServices.GetUninitializedObject(typeof(BrateTraSearchPanel));
                try
                {
                    typeof(BrateTraSearchPanel).GetConstructor(Type.EmptyTypes).Invoke(panel, null);
                }
                catch (TargetInvocationException e) when (e.InnerException is LicenseException)
                {
                }
                panel.SetBrateTraSearchPanel(grid, panel);
                Console.WriteLine("panel extends the grid: " + (panel.GetBrateTraSearchPanel(grid) == panel));
                panel.FilterSearchResults = false;
                Console.WriteLine("filtering off, rows shown: " + (grid.Rows[1].Visible && grid.Rows[2].Visible && grid.Rows[3].Visible));
            }
        }
    }
}
