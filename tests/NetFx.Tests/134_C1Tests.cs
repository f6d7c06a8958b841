using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Excel;
using Xunit;

namespace NetFx.Tests
{
    // 134_C1: the grid's Excel export (C1.Win.C1TrueDBGrid.Excel.4). Export and import make their workbook inline,
    // and the workbook's constructor meets its licence check, so the export stops there.
    public class TrueDBGridExcelTests
    {
        // the grid behind its own licence check, as 292's tests make it
        private static C1TrueDBGrid NewGrid(Form form)
        {
            var grid = (C1TrueDBGrid)FormatterServices.GetUninitializedObject(typeof(C1TrueDBGrid));
            Assert.Throws<TargetInvocationException>(() => typeof(C1TrueDBGrid).GetConstructor(Type.EmptyTypes).Invoke(grid, null));
            typeof(C1TrueDBGrid).GetMethod("Construct", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            form.Controls.Add(grid);
            var t = new DataTable("Fruit");
            t.Columns.Add("Name", typeof(string));
            t.Rows.Add("Apple");
            grid.DataSource = t;
            return grid;
        }

        [Fact]
        public void SavingASheetMeetsTheWorkbooksLicenceCheck()
        {
            using (var form = new Form())
            {
                var grid = NewGrid(form);
                string file = Path.Combine(Path.GetTempPath(), "134_fruit.xlsx");
                Assert.Throws<LicenseException>(() => grid.SaveExcel(file, "Fruit"));
            }
        }

        [Fact]
        public void LoadingASheetIsRefusedWhileTheGridMayNotAddRows()
        {
            using (var form = new Form())
            {
                var grid = NewGrid(form);
                grid.AllowAddNew = false;
                var e = Assert.Throws<NotSupportedException>(() => grid.LoadExcel("none.xlsx"));
                Assert.Contains("AllowAddNew", e.Message);
            }
        }
    }
}
