using System;
using System.Data;
using System.Reflection;
using C1.DataEngine.ExcelAddIn;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace NetFx.Tests
{
    // The data engine's Excel add-in, hosted by the Excel stand-in (stubs/Excel): it lists the workbook's data
    // model tables with their fields, reads a table through an ADO recordset as the engine's data reader, and
    // exports into a workspace, which meets the engine's licence check. The add-in embeds the interop types
    // (ADODB, the data model), which another assembly cannot name: the reader and the recordset are reached
    // by reflection, as Excel's COM layer would hand them over.
    public class ExcelAddInTests
    {
        static readonly Assembly AddIn = typeof(DataModel).Assembly;

        static System.Data.DataTable Sales()
        {
            var t = new System.Data.DataTable("O'Hara Sales");
            t.Columns.Add("Region", typeof(string));
            t.Columns.Add("Amount", typeof(double));
            t.Columns.Add("Units", typeof(int));
            t.Rows.Add("North", 10.5, 1);
            t.Rows.Add("South", 4.0, 2);
            return t;
        }

        static ApplicationStandIn Host(out WorkbookStandIn workbook, params System.Data.DataTable[] tables)
        {
            var app = new ApplicationStandIn { DisplayStatusBar = false };
            new DataEngineAddIn(app);
            workbook = new WorkbookStandIn();
            foreach (var t in tables)
                workbook.AddModelTable(t);
            return app;
        }

        // What DataModel.ExportToDataEngine does for one table: EVALUATE it on the model's connection, read it.
        static IDataReader Reader(WorkbookStandIn workbook, string table, C1.DataEngine.ExcelAddIn.DataTable selection = null)
        {
            object connection = typeof(WorkbookStandIn).GetProperty("Model").GetValue(workbook);
            Type rsType = AddIn.GetType("ADODB.RecordsetClass");
            object rs = Activator.CreateInstance(rsType);
            rsType.GetMethod("Open").Invoke(rs, new object[] { "EVALUATE '" + table.Replace("'", "''") + "'", connection,
                Enum.ToObject(AddIn.GetType("ADODB.CursorTypeEnum"), 0), Enum.ToObject(AddIn.GetType("ADODB.LockTypeEnum"), 1), -1 });
            return (IDataReader)Activator.CreateInstance(AddIn.GetType("C1.DataEngine.ExcelAddIn.ADODBReader"),
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { rs, selection }, null);
        }

        static string Cursor(ApplicationStandIn app)
        {
            return typeof(ApplicationStandIn).GetProperty("Cursor").GetValue(app).ToString();
        }

        [Fact]
        public void ModelTablesListTheirFieldsAndTheStatusBarIsHandedBack()
        {
            WorkbookStandIn workbook;
            var app = Host(out workbook, Sales());
            var tables = new DataModel().GetModelTables(workbook);

            var t = Assert.Single(tables);
            Assert.Equal("O'Hara Sales", t.Name);
            Assert.Equal(new[] { "Region", "Amount", "Units" }, Array.ConvertAll(t.Columns, c => c.Name));
            Assert.True(t.Checked && t.Columns[1].Checked);
            Assert.Equal("Amount", t.Columns[1].Alias);
            Assert.Equal("xlDefault", Cursor(app));
            Assert.Equal(false, app.StatusBar);
            Assert.False(app.DisplayStatusBar);
        }

        [Fact]
        public void AWorkbookWithoutModelTablesIsRefused()
        {
            WorkbookStandIn workbook;
            var app = Host(out workbook);
            Assert.Throws<ArgumentException>(() => new DataModel().GetModelTables(workbook));
            Assert.Throws<ArgumentNullException>(() => new DataModel().GetModelTables(null));
            Assert.Equal("xlDefault", Cursor(app));
            Assert.False(app.DisplayStatusBar);
        }

        [Fact]
        public void TheReaderShowsTheCheckedColumnsUnderTheirAliases()
        {
            WorkbookStandIn workbook;
            Host(out workbook, Sales());
            var table = (C1.DataEngine.ExcelAddIn.DataTable)new DataModel().GetModelTables(workbook)[0];
            table.Columns[0].Alias = "Area";
            table.Columns[1].Checked = false;

            var reader = Reader(workbook, table.Name, table);
            Assert.Equal(2, reader.FieldCount);
            Assert.Equal("Area", reader.GetName(0));
            Assert.Equal("Units", reader.GetName(1));
            Assert.Equal(typeof(int), reader.GetFieldType(1));
            Assert.Equal(-1, reader.GetOrdinal("Region"));

            Assert.True(reader.Read());
            Assert.Equal("North", reader.GetString(0));
            Assert.Equal(1, reader.GetInt32(1));
            Assert.True(reader.Read());
            Assert.Equal(2, reader["Units"]);
            Assert.False(reader.Read());
        }

        [Fact]
        public void AnEmptyTableReadsNoRow()
        {
            WorkbookStandIn workbook;
            var empty = Sales();
            empty.Rows.Clear();
            Host(out workbook, empty);
            var reader = Reader(workbook, empty.TableName);
            Assert.Equal(3, reader.FieldCount);
            Assert.Equal("Amount", reader.GetName(1));
            Assert.False(reader.Read());
        }

        [Fact]
        public void TheExportMeetsTheEnginesLicenceCheckAndHandsTheStatusBarBack()
        {
            WorkbookStandIn workbook;
            var app = Host(out workbook, Sales());
            var model = new DataModel();
            var tables = model.GetModelTables(workbook);
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ExcelAddInTests");
            var e = Assert.Throws<UnauthorizedAccessException>(() => model.ExportToDataEngine(tables, folder));
            Assert.Contains("license key is invalid or missing", e.Message);
            Assert.Equal("xlDefault", Cursor(app));
            Assert.Equal(false, app.StatusBar);
        }
    }
}
