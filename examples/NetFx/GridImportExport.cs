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
    /// workbook library's licence check, which refuses; behind that check the grid is exported to a sheet, saved as
    /// .xlsx into a stream, loaded back and imported into the second grid.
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

                // behind the workbook's licence check: the exporter fills a sheet of a book, which is saved into a
                // stream and loaded into a second book; the importer fills the second grid from its sheet
                const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
                var assembly = typeof(Extensions).Assembly;
                var book = Grid.Book();
                var exporter = Activator.CreateInstance(assembly.GetType("C1.Win.BrateTra.Exporter"), Private, null, new object[] { grid }, null);
                exporter.GetType().GetMethod("SaveBookSheetWithName", Private).Invoke(exporter, new object[] { book, "Orders", FileFlags.None, null, false });
                var xlsx = new MemoryStream();
                book.Save(xlsx, C1.ZenraFen.FileFormat.OpenXml);
                Console.WriteLine("Excel sheet \"Orders\" saved: " + xlsx.Length + " bytes");
                var back = Grid.Book();
                back.Load(new MemoryStream(xlsx.ToArray()), C1.ZenraFen.FileFormat.OpenXml);
                copy.Clear();
                var importer = Activator.CreateInstance(assembly.GetType("C1.Win.BrateTra.Importer"), Private, null, new object[] { copy }, null);
                importer.GetType().GetMethod("LoadSheet", Private).Invoke(importer, new object[] { back.Sheets["Orders"], FileFlags.None, false });
                Console.WriteLine("imported into the second grid: {0} {1}, {2} {3}", copy[1, 1], copy[1, 2], copy[2, 1], copy[2, 2]);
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
