using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.DataEngine.ExcelAddIn;
using Microsoft.Office.Interop.Excel;

namespace Examples
{
    // The data engine's Excel add-in, with the example playing Excel (stubs/Excel): a workbook whose data model
    // holds a Sales and a Regions table; the add-in loads into the application, lists the model's tables with
    // their fields, and exports them as its ribbon command does: the selector dialog (answered OK by a timer),
    // then the export into a data engine workspace, which meets the engine's licence check.
    public static class ExcelAddIn
    {
        public static void Run(string[] args)
        {
            var sales = new System.Data.DataTable("Sales");
            sales.Columns.Add("Region", typeof(string));
            sales.Columns.Add("Amount", typeof(double));
            sales.Rows.Add("North", 10.0);
            sales.Rows.Add("South", 5.0);
            var regions = new System.Data.DataTable("Regions");
            regions.Columns.Add("Region", typeof(string));
            regions.Columns.Add("Manager", typeof(string));
            regions.Rows.Add("North", "Ann");

            var excel = new ApplicationStandIn();
            new DataEngineAddIn(excel);
            var workbook = new WorkbookStandIn();
            workbook.AddModelTable(sales);
            workbook.AddModelTable(regions);

            foreach (var t in new DataModel().GetModelTables(workbook))
                Console.WriteLine("ExcelAddIn: model table {0} ({1})", t.Name, string.Join(", ", t.Columns.Select(c => c.Name)));

            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                var form = System.Windows.Forms.Application.OpenForms.OfType<DataSelectorForm>().FirstOrDefault();
                if (form != null)
                {
                    timer.Stop();
                    Console.WriteLine("ExcelAddIn: selector shows {0} tables; OK", form.Tables.Length);
                    form.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            string folder = Path.Combine(Path.GetTempPath(), "ExcelAddInExample");
            Directory.CreateDirectory(folder);
            try
            {
                bool exported = DataModel.ExportToDataEngine(workbook, folder);
                Console.WriteLine("ExcelAddIn: exported: " + exported);
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine("ExcelAddIn: export refused by the data engine's licence check: " + e.Message);
            }
            finally
            {
                timer.Dispose();
            }
        }
    }
}
