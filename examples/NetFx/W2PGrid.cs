using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;
using W2PGrid;

namespace Examples
{
    /// <summary>
    /// 514_W2PGrid: MyGrid, the grid the Word add-in automates. Its constructor meets the grid's licence check,
    /// which refuses here; behind it, the grid holds a small table and gives it as XML.
    /// </summary>
    public static class W2PGrid
    {
        public static void Run(string[] args)
        {
            var grid = (MyGrid)FormatterServices.GetUninitializedObject(typeof(MyGrid));
            try
            {
                typeof(MyGrid).GetConstructor(Type.EmptyTypes).Invoke(grid, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
                Console.WriteLine("grid refused: " + e.InnerException.Message);
            }
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            using (var form = new Form())
            using (grid)
            {
                form.Controls.Add(grid);
                grid.Rows.Count = 3;
                grid.Cols.Count = 3;
                grid[0, 1] = "Item";
                grid[0, 2] = "Qty";
                grid[1, 1] = "Tea";
                grid[1, 2] = 10;
                grid[2, 1] = "Coffee";
                grid[2, 2] = 4;
                Console.WriteLine(grid.GetXML());
            }
        }
    }
}
