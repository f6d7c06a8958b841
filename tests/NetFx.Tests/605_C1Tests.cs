using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using C1.DataBoundExcel;
using C1.DataBoundExcel.DataContext;
using C1.DataBoundExcel.Expression;
using C1.Web.Api;
using C1.Web.Api.Excel;
using C1.Web.Api.Storage;
using Xunit;

namespace NetFx.Tests
{
    public class WebApiExcelTests
    {
        public class Product
        {
            public string Name { get; set; }
            public object Price { get; set; }
            public int Count;
        }

        // the values that a template row of field references ("=[Name]") takes for each item of the data, as the
        // data-bound export's detail section evaluates them: a row context over the table context of the data
        static List<object[]> Bind(System.Collections.IEnumerable data, params string[] cells)
        {
            var items = data.Cast<object>().ToList();
            var table = new TableDataContext(items, DataHelper.GetColumnInfos(items.FirstOrDefault()));
            var expressions = cells.Select(c => { bool detail; return ExpressionInfo.Parse(c, out detail); }).ToList();
            var result = new List<object[]>();
            object row;
            while (table.NextRow(out row))
            {
                var context = new RowDataContext(row, table);
                result.Add(expressions.Select(e => e.Execute(context)).ToArray());
            }
            return result;
        }

        [Fact]
        public void DataFromAnXmlFileOfAStorageBindsToTheTemplatesFieldReferences()
        {
            var folder = Path.Combine(Path.GetTempPath(), "excelapi" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "products.xml"),
                "<root><products><product><Name>Tea</Name><Price>3</Price></product>" +
                "<product><Name>Milk</Name><Price>2</Price></product></products></root>", Encoding.UTF8);
            StorageProviderManager.Current.Add("excel", new DiskStorageProvider(folder));
            var file = StorageProviderManager.GetFileStorage("excel/products.xml");
            Assert.True(file.Exists);
            System.Collections.IEnumerable data;
            using (var stream = file.Read())
                data = C1XmlHelper.GetData(stream);
            // field names match whatever their case; a constant cell stays as it is; an unknown field is empty
            var rows = Bind(data, "=[name]", "=[Price]", "total", "=[Missing]");
            Assert.Equal(new[] { new object[] { "Tea", "3", "total", null }, new object[] { "Milk", "2", "total", null } }, rows);
        }

        [Fact]
        public void ColumnsComeFromTheFirstItemAndAValueOfAnotherTypeFallsBackToItsOwn()
        {
            var data = new object[]
            {
                new Product { Name = "Tea", Price = 5, Count = 1 },
                new Product { Name = "Milk", Price = "x", Count = 2 },
                new Product { Name = "Jam", Price = DBNull.Value, Count = 3 },
            };
            var columns = DataHelper.GetColumnInfos(data[0]).ToList();
            // properties, then fields; an object-typed column takes its type from the first item's value
            Assert.Equal(new[] { "Name", "Price", "Count" }, columns.Select(c => c.FieldName));
            Assert.Equal(typeof(int), columns[1].ValueType);
            Assert.Equal(new[] { new object[] { 5, 1 }, new object[] { "x", 2 }, new object[] { null, 3 } },
                Bind(data, "=[Price]", "=[Count]"));
            // a plain value is one column, "Item"; no item gives no column
            Assert.Equal("Item", DataHelper.GetColumnInfos(7).Single().FieldName);
            Assert.Empty(DataHelper.GetColumnInfos(null));
        }

        // a value that the first item's type cannot hold exactly keeps its own value, as one that does not convert
        [Fact]
        public void AFractionalValueAfterAWholeFirstOneIsNotRounded()
        {
            var data = new object[] { new Product { Price = 5 }, new Product { Price = 2.7 }, new Product { Price = 4 } };
            Assert.Equal(new[] { new object[] { 5 }, new object[] { 2.7 }, new object[] { 4 } }, Bind(data, "=[Price]"));
        }

        [Fact]
        public void ADictionaryItemWithoutAKeyOfTheFirstGivesAnEmptyValue()
        {
            var data = new object[]
            {
                new Dictionary<string, object> { { "Name", "Tea" }, { "Price", 3 } },
                new Dictionary<string, object> { { "Name", "Milk" } },
            };
            Assert.Equal(new[] { new object[] { "Tea", 3 }, new object[] { "Milk", null } }, Bind(data, "=[Name]", "=[Price]"));
        }

        [Fact]
        public void AFieldReadAgainstTheTableGivesTheValueOfEachItem()
        {
            var items = new object[] { new Product { Name = "Tea" }, new Product { Name = "Milk" } };
            var table = new TableDataContext(items, DataHelper.GetColumnInfos(items[0]));
            Assert.Equal(new object[] { "Tea", "Milk" }, ((IEnumerable<object>)table.GetValue("Name")).ToArray());
        }

        // a date written by the data-bound export takes the cell's number format, or the .NET format turned into Excel's
        [Fact]
        public void DotNetDateFormatsBecomeExcelNumberFormats()
        {
            Assert.Equal("yyyy-mm-dd hh:mm", C1.ZenraFen.XLStyle.FormatDotNetToXL("yyyy-MM-dd HH:mm"));
            Assert.Equal("h:mm AM/PM", C1.ZenraFen.XLStyle.FormatDotNetToXL("h:mm tt"));
            Assert.Equal("\"Day\" d", C1.ZenraFen.XLStyle.FormatDotNetToXL("'Day' d"));
            Assert.Equal("0.00", C1.ZenraFen.XLStyle.FormatDotNetToXL("0.00"));
            Assert.Equal("General", C1.ZenraFen.XLStyle.FormatDotNetToXL(""));
            var culture = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            Assert.Equal(C1.ZenraFen.XLStyle.FormatDotNetToXL(culture.ShortDatePattern + " " + culture.LongTimePattern),
                C1.ZenraFen.XLStyle.FormatDotNetToXL("G"));
        }

        [Fact]
        public void ExportingDataToAWorkbookReachesTheWorkbookLicenceCheck()
        {
            var source = new DataBoundExcelSource(new[] { new Product { Name = "Tea", Price = 3 } }) { Type = ExportFileType.Xlsx };
            IExporter exporter = new DataBoundExcel();
            // the columns are read from the data, then the workbook is made: its licence check refuses
            // (the export is synchronous: it throws before a task is handed back)
            var task = (Func<System.Threading.Tasks.Task>)(() => exporter.ExportAsync(source, new MemoryStream()));
            Assert.Throws<LicenseException>(() => task.Invoke().Wait());
            Assert.Equal(".xlsx", source.Type.ToFileExtension());
        }

        [Fact]
        public void ImportingAWorkbookFileThroughTheHostReachesTheLicenceCheck()
        {
            IExcelHost host = new ZenraFenHost();
            Assert.Throws<LicenseException>(() => host.Read(new MemoryStream(new byte[] { 1, 2, 3 }), "xlsx"));
            var workbook = new Workbook();
            workbook.Sheets.Add(new Worksheet { Name = "Sheet1" });
            Assert.Throws<LicenseException>(() => host.Write(workbook, new MemoryStream(), "xlsx"));
        }
    }
}
