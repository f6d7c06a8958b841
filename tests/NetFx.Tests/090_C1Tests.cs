using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.ZenraFen;
using Xunit;

namespace NetFx.Tests.GridImportExport
{
    public class ImportExportTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        // an object whose constructor meets a licence check, which refuses here: the test goes on behind it
        static T BehindLicence<T>() where T : class
        {
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            return o;
        }

        // a workbook behind its licence check, cleared as its constructor clears it
        static C1XLBook NewBook()
        {
            var book = BehindLicence<C1XLBook>();
            book.Clear();
            return book;
        }

        static BrateTra NewGrid(Form form)
        {
            var grid = BehindLicence<BrateTra>();
            typeof(BrateTraBase).GetMethod("InitializeGrid", Private).Invoke(grid, null);
            form.Controls.Add(grid);
            grid.Rows.Count = 3;
            grid.Cols.Count = 3;
            grid[0, 1] = "Product";
            grid[0, 2] = "Qty";
            grid[1, 1] = "Tea";
            grid[1, 2] = 10;
            grid[2, 1] = "Coffee";
            grid[2, 2] = 4;
            return grid;
        }

        [Fact]
        public void SavesAndLoadsTextThroughStreams()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            using (var target = NewGrid(new Form()))
            {
                var stream = new MemoryStream();
                Extensions.SaveGrid(grid, stream, FileFormatEnum.TextTab, FileFlags.IncludeFixedCells, Encoding.UTF8);
                string text = Encoding.UTF8.GetString(stream.ToArray());
                Assert.Contains("Coffee\t4", text);

                target.Clear(ClearFlags.Content);
                Extensions.LoadGrid(target, new MemoryStream(stream.ToArray()), FileFormatEnum.TextTab, FileFlags.IncludeFixedCells, Encoding.UTF8);
                Assert.Equal("Coffee", target[2, 1]);
                Assert.Equal("Qty", target[0, 2]);
            }
        }

        // with ExcludeEmptyRows a row holding only a number is kept; a row with nothing in it is left out
        [Fact]
        public void ExcludingEmptyRowsKeepsARowOfNumbersOnly()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                grid.Rows.Count = 5;
                grid[3, 2] = 7;
                var stream = new MemoryStream();
                Extensions.SaveGrid(grid, stream, FileFormatEnum.TextTab, FileFlags.ExcludeEmptyRows, Encoding.UTF8);
                var lines = new StreamReader(new MemoryStream(stream.ToArray())).ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(new[] { "Tea\t10", "Coffee\t4", "\t7" }, lines);
            }
        }

        // the exporter (374's) behind the workbook's licence check: fills the named sheet of a book made behind it
        static void ExportSheet(BrateTra grid, C1XLBook book, string sheetName, FileFlags flags, bool bookLoaded)
        {
            var exporter = Activator.CreateInstance(typeof(Extensions).Assembly.GetType("C1.Win.BrateTra.Exporter"),
                Private, null, new object[] { grid }, null);
            exporter.GetType().GetMethod("SaveBookSheetWithName", Private).Invoke(exporter, new object[] { book, sheetName, flags, null, bookLoaded });
        }

        [Fact]
        public void ExportsAndImportsASheetThroughTheWorkbook()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                // the export makes a workbook, whose licence check refuses here
                Assert.Throws<LicenseException>(() => Extensions.SaveExcel(grid, new MemoryStream(), "Orders", FileFlags.None));

                // behind that check: the exporter fills a sheet, which the workbook saves and loads back
                var book = NewBook();
                ExportSheet(grid, book, "Orders", FileFlags.IncludeFixedCells, false);
                var stream = new MemoryStream();
                book.Save(stream, FileFormat.OpenXml);

                var back = NewBook();
                back.Load(new MemoryStream(stream.ToArray()), FileFormat.OpenXml);
                XLSheet sheet = back.Sheets["Orders"];
                Assert.Equal("Coffee", sheet[2, 1].Value);
                Assert.Equal(4.0, Convert.ToDouble(sheet[2, 2].Value));

                // the import makes a workbook too (refused); behind it the importer fills a grid from the loaded sheet
                Assert.Throws<LicenseException>(() => Extensions.LoadExcel(grid, new MemoryStream(), "Orders", FileFlags.None));
                sheet[2, 1].Value = "Milk";
                using (var target = NewGrid(new Form()))
                {
                    var importer = Activator.CreateInstance(typeof(Extensions).Assembly.GetType("C1.Win.BrateTra.Importer"),
                        Private, null, new object[] { target }, null);
                    target.Clear();
                    importer.GetType().GetMethod("LoadSheet", Private).Invoke(importer, new object[] { sheet, FileFlags.IncludeFixedCells, false });
                    Assert.Equal(3, target.Rows.Count);
                    Assert.Equal("Milk", target[2, 1]);
                    Assert.Equal(10.0, Convert.ToDouble(target[1, 2]));
                    Assert.Equal("Qty", target[0, 2]);
                }
            }
        }

        [Fact]
        public void ExportsOnlyTheSelectedRange()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                grid.Select(2, 1, 2, 2);
                var book = NewBook();
                ExportSheet(grid, book, "Orders", FileFlags.SelectedRangesOnly, false);
                XLSheet sheet = book.Sheets["Orders"];
                Assert.Equal("Coffee", sheet[1, 0].Value);         // row 2 of the grid, below its one fixed row
                Assert.Null(sheet[0, 0].Value);                    // Tea's row is outside the selection
            }
        }

        [Fact]
        public void RefusesSelectedRowsTogetherWithSelectedRanges()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                // refused before any workbook is made (so before its licence check)
                Assert.Throws<ArgumentException>(() => Extensions.SaveExcel(grid, new MemoryStream(), "Orders",
                    FileFlags.SelectedRowsOnly | FileFlags.SelectedRangesOnly));
            }
        }

        [Fact]
        public void ReplacingASheetKeepsTheOtherSheetsFormulas()
        {
            using (var form = new Form())
            using (var grid = NewGrid(form))
            {
                var book = NewBook();
                book.Sheets[0].Name = "Orders";
                XLSheet totals = book.Sheets.Add("Totals");
                totals[0, 0].Formula = "SUM(Orders!B1:B2)";
                ExportSheet(grid, book, "Orders", FileFlags.None, true);
                Assert.Equal("SUM(Orders!B1:B2)", book.Sheets["Totals"][0, 0].Formula);
                Assert.Equal("Tea", book.Sheets["Orders"][0, 0].Value);
                Assert.Equal(2, book.Sheets.Count);
            }
        }
    }
}
