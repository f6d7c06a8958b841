using System;
using System.IO;
using C1.Web.Api.Excel;
using C1.Web.Api.Storage;

namespace Examples
{
    /// <summary>
    /// The Excel Web API's import and export host: registers the folder args[0] (default: the current folder) as the
    /// storage "files", imports the workbook args[1] (default: "book.xlsx") read from it, and exports a workbook made in
    /// code to "export.xlsx" in the same folder; both go through the workbook library, whose licence check refuses.
    /// </summary>
    public static class WebApiExcel
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
            string file = args.Length > 1 ? args[1] : "book.xlsx";
            StorageProviderManager.Current.Add("files", new DiskStorageProvider(folder));
            IExcelHost host = new ZenraFenHost();

            var storage = StorageProviderManager.GetFileStorage("files/" + file);
            Console.WriteLine("import files/" + file + " (exists: " + storage.Exists + ")");
            if (storage.Exists)
            {
                Try(() =>
                {
                    using (var stream = storage.Read())
                    {
                        var workbook = host.Read(stream, Path.GetExtension(file));
                        Console.WriteLine("  " + workbook.Sheets.Count + " sheet(s)");
                    }
                });
            }

            var book = new C1.Web.Api.Excel.Workbook();
            var sheet = new Worksheet { Name = "Products" };
            foreach (var values in new[] { new object[] { "Name", "Price" }, new object[] { "Tea", 3 }, new object[] { "Milk", 2 } })
            {
                var row = new Row();
                foreach (var value in values)
                    row.Cells.Add(new Cell { Value = value });
                sheet.Rows.Add(row);
            }
            book.Sheets.Add(sheet);
            Console.WriteLine("export " + sheet.Rows.Count + " rows to export.xlsx");
            Try(() =>
            {
                using (var stream = File.Create(Path.Combine(folder, "export.xlsx")))
                    host.Write(book, stream, "xlsx");
                Console.WriteLine("  written");
            });
        }

        static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("  " + e.GetType().FullName + ": " + e.Message);
            }
        }
    }
}
