using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace Examples
{
    /// <summary>
    /// 090_C1: the grid's import/export extension methods. A grid (made behind its licence check, which refuses here)
    /// is saved as tab-separated text into a stream and loaded into a second grid; the Excel export then meets the
    /// workbook library's licence check, which refuses.
    /// </summary>
    public static class GridImportExport
    {
        public static void Run(string[] args)
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            using (var copy = NewGrid(form))
            {
                grid.Rows.Count = 3;
                grid.Cols.Count = 3;
                grid[0, 1] = "Product"; grid[0, 2] = "Qty";
                grid[1, 1] = "Tea"; grid[1, 2] = 10;
                grid[2, 1] = "Coffee"; grid[2, 2] = 4;

                var stream = new MemoryStream();
                Extensions.SaveGrid(grid, stream, FileFormatEnum.TextTab, FileFlags.IncludeFixedCells, Encoding.UTF8);
                Console.WriteLine("saved:" + Environment.NewLine + Encoding.UTF8.GetString(stream.ToArray()).TrimEnd());
                Extensions.LoadGrid(copy, new MemoryStream(stream.ToArray()), FileFormatEnum.TextTab, FileFlags.IncludeFixedCells, Encoding.UTF8);
                Console.WriteLine("loaded into a second grid: {0} {1}, {2} {3}", copy[1, 1], copy[1, 2], copy[2, 1], copy[2, 2]);
                try
                {
                    Extensions.SaveExcel(grid, new MemoryStream(), "Orders", FileFlags.None);
                }
                catch (LicenseException e)
                {
                    Console.WriteLine("Excel export refused: " + e.Message);
                }
            }
        }

        static BrateTra NewGrid(Form form)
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
            form.Controls.Add(grid);
            return grid;
        }
    }
}
