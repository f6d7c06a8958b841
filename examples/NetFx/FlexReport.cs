using System;
using System.Globalization;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Export;
using C1.Win.FlexReport;
using C1.Win.FlexReport.ScriptEngine;

namespace Examples
{
    /// <summary>
    /// 371_C1WinFlexReport (C1.Win.FlexReport.4, built by 476's project): a report of orders bound to a DataTable,
    /// grouped by category with each group's total and "Page n of m" footers, generated and exported to PDF and PNG;
    /// a chart field of the average price by category (refused by the chart engine's licence check);
    /// the formats the report lists, XLSX (the workbook library's licence check refuses here) and the metafile (Mono
    /// has no GetEnhMetaFileBits); a script error's data as the report raises it, handled by default when it is not
    /// fatal; a page event outside any section; a field link that runs a script, encoded as "CA:" text and parsed
    /// back; the report's script engine evaluating a field's expressions over a record and running a global script's
    /// function.
    /// </summary>
    public static class FlexReport
    {
        public static void Run(string[] args)
        {
            RunReport();

            var error = new InvalidOperationException("Field1.Text: unknown name 'Qty'");
            var warning = new ReportErrorEventArgs(1, error, false);
            var fatal = new ReportErrorEventArgs(1, error, true);
            Console.WriteLine("script error on page {0}: \"{1}\"; generation goes on: non-fatal {2}, fatal {3}",
                warning.Page, error.Message, warning.Handled, fatal.Handled);
            var pageEvent = new ReportEventArgs(2);
            Console.WriteLine("page {0} event outside a section: section {1}", pageEvent.Page, pageEvent.Section);
            var link = new C1LinkTarget(new ExecuteScriptAction("Detail.Visible = Not Detail.Visible"), null);
            string s = link.Encode();
            var back = (ExecuteScriptAction)C1LinkTargetBase.Parse(s).DocumentAction;
            Console.WriteLine("script link saved as {0}... ({1} chars), read back: \"{2}\"", s.Substring(0, 12), s.Length, back.Script);

            var engine = new ScriptEngine { Context = new Record() };
            engine.Execute(new Script("Function Discounted(ByVal p)\nDiscounted = p * 0.8\nEnd Function", "Report.GlobalScripts", true));
            foreach (var expr in new[] { "Product & \" x \" & Qty", "Format(Price * Qty, \"#,##0.00\")", "IIf(Qty > 10, \"bulk\", \"single\")", "Discounted(Price)" })
                Console.WriteLine("{0} = {1}", expr, engine.Evaluate(expr));
        }

        // A report built in code over a DataTable: generated, exported, and offered in each format it lists.
        private static void RunReport()
        {
            var table = new System.Data.DataTable("Orders");
            table.Columns.Add("Category", typeof(string));
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Price", typeof(double));
            for (int i = 0; i < 60; i++)
                table.Rows.Add(i % 3 == 0 ? "Beverages" : "Condiments", "Product " + i, 2.5 * (i + 1));
            var report = new BraneLia { ReportName = "Orders" };
            report.DataSource.SetRecordset(table);
            var group = new Group { Name = "byCategory", GroupBy = "Category", Sort = SortEnum.Ascending };
            report.Groups.Add(group);
            group.SectionHeader.Visible = group.SectionFooter.Visible = report.Sections.PageFooter.Visible = true;
            group.SectionHeader.Height = group.SectionFooter.Height = report.Sections.PageFooter.Height = report.Sections.Detail.Height = 300;
            group.SectionHeader.Fields.Add("category", "=Category", 0, 0, 3000, 300);
            report.Sections.Detail.Fields.Add("product", "=Product", 300, 0, 2500, 300);
            report.Sections.Detail.Fields.Add("price", "=Format(Price, \"0.00\")", 3000, 0, 1500, 300);
            group.SectionFooter.Fields.Add("total", "=\"Total \" & Format(Sum(Price), \"0.00\")", 0, 0, 4500, 300);
            report.Sections.PageFooter.Fields.Add("page", "=\"Page \" & [Page] & \" of \" & [Pages]", 0, 0, 3000, 300);
            // a chart of the average price by category in the report header (a legacy chart field, drawn by the 2D chart
            // engine, whose licence check refuses here: the header then shows that refusal in the chart's place)
            var chart = new ChartField { Name = "chart", Width = 6000, Height = 3000 };
            var chartData = (C1.Win.FlexReport.Chart.Chart2DData)chart.ChartGroups2D.Group0.ChartData;
            chartData.CategoryGroups.AddNewGroup("Category");
            chartData.SeriesValues.AddNewSeries().DataValues.AddNewValue("Avg(Price)");
            report.Sections.Header.Visible = true;
            report.Sections.Header.Height = 3000;
            report.Sections.Header.Fields.Add(chart);
            report.Render();
            Console.WriteLine("report \"{0}\": {1} records, {2} pages", report.ReportName, table.Rows.Count, report.PageCount);
            try
            {
                using (var image = C1.Win.FlexReport.Chart.ChartRenderer.RenderAsImage(chart, chart.Width, chart.Height))
                    Console.WriteLine("chart: {0} x {1} pixels", image.Width, image.Height);
            }
            catch (System.ComponentModel.LicenseException e)
            {
                Console.WriteLine("chart: refused by the chart engine's licence check ({0})", e.Message);
            }

            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FlexReportExample");
            System.IO.Directory.CreateDirectory(dir);
            var pdf = new PdfFilter { FileName = System.IO.Path.Combine(dir, "orders.pdf") };
            report.RenderToFilter(pdf);
            var png = new PngFilter { FileName = System.IO.Path.Combine(dir, "orders.png") };
            report.RenderToFilter(png);
            Console.WriteLine("exported: {0} ({1} bytes); {2} PNG page(s), first {3}", pdf.FileName,
                new System.IO.FileInfo(pdf.FileName).Length, png.OutputFiles.Count, png.OutputFiles[0]);

            Console.Write("formats:");
            foreach (var p in report.SupportedExportProviders)
                Console.Write(" {0}", p.DefaultExtension);
            Console.WriteLine();
            foreach (var provider in new[] { ExportProvider.XlsxExportProvider, ExportProvider.MetafileExportProvider })
            {
                var filter = provider.NewExporter();
                filter.FileName = System.IO.Path.Combine(dir, "orders." + provider.DefaultExtension);
                try
                {
                    report.RenderToFilter(filter);
                    Console.WriteLine("{0}: {1}", provider.FormatName, filter.FileName);
                }
                catch (Exception e)
                {
                    Console.WriteLine("{0}: refused ({1}: {2})", provider.FormatName, e.GetType().Name, e.Message);
                }
            }
        }

        // The current record's fields, as the report's script context hands them to the engine.
        private class Record : ScriptEngineContext
        {
            public override object GetObjectByName(string name)
            {
                if (ScriptEngine.CompareIdent(name, "Product") == 0) return "Chai";
                if (ScriptEngine.CompareIdent(name, "Price") == 0) return 18.0;
                if (ScriptEngine.CompareIdent(name, "Qty") == 0) return 120;
                return null;
            }

            public override CultureInfo Culture { get { return CultureInfo.InvariantCulture; } }
        }
    }
}
