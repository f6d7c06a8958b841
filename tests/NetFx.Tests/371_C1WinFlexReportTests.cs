using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Export;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using C1.Win.FlexReport;
using C1.Win.FlexReport.ScriptEngine;
using Xunit;

namespace NetFx.Tests.FlexReport
{
    // The legacy chart field's model (371's src/Chart): saved and loaded with its report, a style's
    // unset value read from its parent, a group's data copied and compared with its defaults.
    public class ChartModelTests
    {
        [Fact]
        public void ChartFieldIsSavedAndLoadedWithItsReport()
        {
            var report = new BraneLia();
            report.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(FlexReportJobTests.Definition)), "Orders");
            var chart = new C1.Win.FlexReport.ChartField { Name = "chart1" };
            report.Sections.Header.Fields.Add(chart);
            var data = chart.ChartGroups2D.Group0.ChartData;
            data.CategoryGroups.AddNewGroup("Name");
            var series = data.SeriesValues.AddNewSeries();
            series.Label = "Average price";
            series.DataValues.AddNewValue("Avg(Price)");
            chart.ChartArea2D.AxisY.IsLogarithmic = true;
            string path = Path.Combine(Path.GetTempPath(), "s371_chartmodel.flxr");
            report.Save(path);

            var loaded = new BraneLia();
            loaded.Load(path, "Orders");
            var back = Assert.IsType<C1.Win.FlexReport.ChartField>(loaded.Fields["chart1"]);
            var data2 = back.ChartGroups2D.Group0.ChartData;
            Assert.Equal("Name", data2.CategoryGroups[0].ValueExpression);
            Assert.Equal("Average price", data2.SeriesValues[0].Label);
            Assert.Equal("Avg(Price)", data2.SeriesValues[0].DataValues[0].ValueExpression);
            Assert.True(back.ChartArea2D.AxisY.IsLogarithmic);
            Assert.False(back.ChartArea2D.AxisX.IsLogarithmic);
        }

        [Fact]
        public void StyleValueUnsetHereIsItsParents()
        {
            var parent = new C1.Win.FlexReport.Chart.ChartStyle();
            var style = new C1.Win.FlexReport.Chart.ChartStyle();
            style.SetBaseStyle(parent);
            var changed = new List<string>();
            style.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            parent.BackColor = System.Drawing.Color.Red;
            Assert.Equal(System.Drawing.Color.Red, style.BackColor);
            Assert.False(style.ShouldSerializeBackColor());
            style.BackColor = System.Drawing.Color.Blue;
            parent.BackColor = System.Drawing.Color.Green;
            Assert.Equal(System.Drawing.Color.Blue, style.BackColor);
            Assert.Equal(new[] { "BackColor" }, changed);
            style.ResetBackColor();
            Assert.Equal(System.Drawing.Color.Green, style.BackColor);
            Assert.True(style.IsDefault);
        }

        [Fact]
        public void GroupDataIsCopiedAndComparedWithItsDefaults()
        {
            var source = new C1.Win.FlexReport.ChartField().ChartGroups2D.Group0.ChartData;
            var target = new C1.Win.FlexReport.ChartField().ChartGroups2D.Group0.ChartData;
            var series = source.SeriesValues.AddNewSeries();
            series.Label = "Sales";
            source.IsForEachRecord = true;
            Assert.True(target.IsDefault);
            target.AssignFrom(source);
            Assert.False(target.IsDefault);
            Assert.True(target.IsForEachRecord);
            Assert.Equal("Sales", target.SeriesValues[0].Label);
            Assert.NotSame(series, target.SeriesValues[0]);
            source.SeriesValues.Remove(series);
            target.SeriesValues.Clear();
            target.SeriesValues.Add(series);
            Assert.Empty(source.SeriesValues);
            Assert.Same(series, target.SeriesValues[0]);
        }
    }

    public class FlexReportTests
    {
        // A report's script error: generation goes on after a non-fatal error unless a handler stops it, and stops
        // after a fatal one unless a handler marks it handled.
        [Fact]
        public void ScriptErrorIsHandledUnlessFatal()
        {
            var e = new InvalidOperationException("bad script");
            var warning = new ReportErrorEventArgs(3, e, false);
            var fatal = new ReportErrorEventArgs(3, e, true);
            Assert.True(warning.Handled);
            Assert.False(fatal.Handled);
            Assert.Same(e, fatal.Exception);
            Assert.Equal(3, fatal.Page);
        }

        // A page event raised outside any section names no section.
        [Fact]
        public void PageEventOutsideSectionIsUndefined()
        {
            Assert.Equal(SectionTypeEnum.Undefined, new ReportEventArgs(2).Section);
            Assert.Equal(SectionTypeEnum.PageFooter, new ReportEventArgs(2, SectionTypeEnum.PageFooter).Section);
        }

        // A field's link that runs a script: the script action is saved in the link target's "CA:" text and read back.
        [Fact]
        public void ScriptActionLinkIsEncodedAndParsed()
        {
            var target = new C1LinkTarget(new ExecuteScriptAction("Detail.Visible = False"), null);
            string s = target.Encode();
            Assert.StartsWith("CA:", s);
            var parsed = Assert.IsType<C1LinkTarget>(C1LinkTargetBase.Parse(s));
            var action = Assert.IsType<ExecuteScriptAction>(parsed.DocumentAction);
            Assert.Equal("Detail.Visible = False", action.Script);
            Assert.Equal(target, parsed);
        }

        // An empty script is not written: it reads back as no script, which is not equal to the empty one.
        [Fact]
        public void EmptyScriptReadsBackAsNone()
        {
            var empty = new ExecuteScriptAction("");
            var parsed = (C1LinkTarget)C1LinkTargetBase.Parse(new C1LinkTarget(empty, null).Encode());
            var action = (ExecuteScriptAction)parsed.DocumentAction;
            Assert.Null(action.Script);
            Assert.NotEqual(empty, action);
            Assert.Equal(0, action.GetHashCode());
        }
    }

    // The report's script engine (linked from 476, the same engine on UWP): a field's expression evaluated over the
    // current record, whose names the engine's context resolves as the report's context hands it the record's fields.
    public class FlexReportScriptTests
    {
        private class RecordContext : ScriptEngineContext
        {
            public override object GetObjectByName(string name)
            {
                if (ScriptEngine.CompareIdent(name, "Price") == 0)
                    return 12.5;
                if (ScriptEngine.CompareIdent(name, "Product") == 0)
                    return "Chai";
                return null;
            }

            public override CultureInfo Culture
            {
                get { return CultureInfo.InvariantCulture; }
            }
        }

        // A text field's expression: arithmetic with precedence, the Basic operators and the built-in functions,
        // Format going through the document library's report format (the Visual Basic runtime's Format at its end).
        [Fact]
        public void ExpressionsEvaluateOverTheRecord()
        {
            var engine = new ScriptEngine { Context = new RecordContext() };
            Assert.Equal(25.0, engine.Evaluate("Price * 2"));
            Assert.Equal(7.0, engine.Evaluate("1 + 2 * 3"));
            Assert.Equal("Chai: 12.5", engine.Evaluate("Product & \": \" & Price"));
            Assert.Equal("expensive", engine.Evaluate("IIf(Price > 10, \"expensive\", \"cheap\")"));
            Assert.Equal("CH", engine.Evaluate("UCase(Left(Product, 2))"));
            Assert.Equal("1,234.50", engine.Evaluate("Format(1234.5, \"#,##0.00\")"));
        }

        // The report's global scripts define functions and the event scripts keep variables and loop.
        [Fact]
        public void ScriptsKeepVariablesAndFunctions()
        {
            var engine = new ScriptEngine { Context = new RecordContext() };
            engine.Execute(new Script("Function Discounted(ByVal p)\nDiscounted = p * 0.8\nEnd Function", "Report.GlobalScripts", true));
            engine.Execute("Dim total\ntotal = 0\nFor i = 1 To 4\ntotal = total + i\nNext");
            Assert.Equal(10.0, engine.Evaluate("total"));
            Assert.Equal(10.0, engine.Evaluate("Discounted(Price)"));
        }

        // The report format's own rules before the runtime's: a string's "A;B" sections, the '@' mask, case marks.
        [Fact]
        public void ReportFormatRules()
        {
            var engine = new ScriptEngine { Context = new RecordContext() };
            Assert.Equal("none", engine.Evaluate("Format(\"\", \"x;none\")"));
            Assert.Equal("(123) 45 ", engine.Evaluate("Format(\"12345\", \"(@@@) @@@\")"));
            Assert.Equal("CHAI", engine.Evaluate("Format(Product, \">\")"));
        }

        // A renamed field's identifiers are rewritten, not quoted text; names that need it are bracketed.
        [Fact]
        public void IdentifiersAreReplacedNotQuotedText()
        {
            Assert.Equal("Cost * 2 & \"Price\"",
                StringParser.ReplaceIdent("Price * 2 & \"Price\"", "Price", "Cost", StringParser.Params.DefaultIgnoreCase));
            Assert.False(StringParser.ContainsIdent("UnitPrice * 2", "Price"));
            Assert.Equal("[Order Date]", StringParser.Bracket("Order Date"));
        }

        // A script that does not parse is refused.
        [Fact]
        public void BadExpressionIsRefused()
        {
            var engine = new ScriptEngine { Context = new RecordContext() };
            Assert.ThrowsAny<Exception>(() => engine.Evaluate("1 + * 2"));
        }
    }

    // The document core the report stands on (443's src/C1/Win/BeldaTor, written for the report): a source's generation and
    // export, the text layout that splits a field's text across pages, the definition file's paths.
    public class FlexReportCoreTests
    {
        // a source as the report is one: its generation lays a value on a letter page, in twips
        class OneValueSource : BeldaTorSource
        {
            readonly BeldaTor _doc = new BeldaTor { MeasurementUnits = UnitTypeEnum.Twip };
            C1Page _page;

            public override BeldaTorSourceFeatures Features { get { return null; } }
            public override BeldaTor Document { get { return _doc; } }
            public override C1Page GetLoadedPage(int pageIndex) { return pageIndex == 0 ? _page : null; }

            internal override void InternalGenerate(IExecutionContext context)
            {
                var value = new RenderValue();
                value.Style.FontSize = 20;
                value.Format = "#,##0.00";
                value.Value = 1234.5;
                _page = new C1Page(_doc) { FullWidth = 12240, FullHeight = 15840 };
                var fragment = new RenderValueFragment(value) { Bounds = new Rect(1440, 1440, 4000, 600) };
                _page.Fragments.Add(fragment);
                PageCount = 1;
            }
        }

        // A source generates its pages, then exports them through the PNG and PDF filters; the source is ready again.
        [Fact]
        public void SourceGeneratesAndExportsItsPages()
        {
            var source = new OneValueSource();
            Exception completed = new Exception("not raised");
            source.GenerateCompleted += (s, e) => completed = e.Error;
            source.Generate();
            Assert.Null(completed);
            Assert.Equal(1, source.PageCount);
            Assert.Equal(BeldaTorSourceBusyState.Ready, source.BusyState);
            string dir = Path.Combine(Path.GetTempPath(), "s371f_core");
            Directory.CreateDirectory(dir);
            var png = new PngFilter { FileName = Path.Combine(dir, "value.png") };
            source.Export(png);
            using (var bmp = new System.Drawing.Bitmap(png.OutputFiles[0]))
                Assert.Equal(816, bmp.Width); // 8.5in at 96 dpi
            var pdf = new PdfFilter { FileName = Path.Combine(dir, "value.pdf") };
            source.Export(pdf);
            Assert.Contains("1,234.50", PdfTextOf(pdf.FileName));
        }

        internal static string PdfTextOf(string file)
        {
            try
            {
                var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + file + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return string.Empty;
            }
        }

        // A generation a handler cancels is logged, not thrown, and leaves no pages.
        [Fact]
        public void CancelledGenerationIsLogged()
        {
            var source = new OneValueSource();
            source.LongOperation += (s, e) => e.Cancel = true;
            source.Generate();
            Assert.Equal(0, source.PageCount);
            Assert.Single(source.Log);
            Assert.IsType<OperationCanceledException>(source.Log[0].Exception);
        }

        // A field's text wraps to its width and splits at a line boundary that leaves the orphan minimum on each side.
        [Fact]
        public void TextSplitsAtALineLeavingOrphans()
        {
            using (var context = new C1GdiTextMeasurementContext())
            {
                var layout = context.TextLayout;
                Assert.Same(layout, context.TextLayout);
                layout.Clear();
                layout.MaxWidth = context.ToPixelsX(1, UnitTypeEnum.Inch);
                layout.AddText("one two three four five six seven eight nine ten", new C1TextFormat { FontName = "Arial", FontSize = 10 });
                layout.MeasureAutoSize();
                int lines = layout.Lines.Count;
                Assert.True(lines >= 4, lines.ToString());
                Assert.True(layout.Width <= layout.MaxWidth.Value + 1);
                double lineHeight = layout.Lines[0].Height;

                C1TextLayout.SplitPositionInfo spi;
                Assert.True(layout.GetSplitPosition(lineHeight * 2.5, 2, out spi));
                Assert.Equal(2 * lineHeight, spi.Before.Size, 3);
                Assert.Equal(spi.Before.Length, spi.After.FirstCharIndex);
                Assert.Equal(layout.GetText().Length, spi.Before.Length + spi.After.Length);
                // one line fits above the position, fewer than two orphans
                Assert.False(layout.GetSplitPosition(lineHeight * 1.5, 2, out spi));
            }
        }

        // A definition file's reports are found by their element path; a version that is not "format assembly" is refused.
        [Fact]
        public void DefinitionPathsAndVersions()
        {
            var doc = XDocumentWrapper.FromString("<Reports><FormatVersion>1.0 1.0.0.0</FormatVersion><Report><Name>A</Name></Report><Report><Name>B</Name></Report></Reports>");
            var names = doc.Root.SelectNodes("Reports/Report/Name");
            Assert.Equal(new[] { "A", "B" }, new[] { names[0].GetInnerText(), names[1].GetInnerText() });
            Assert.Null(doc.Root.SelectSingleNode("Reports/Group"));
            var version = C1FormatVersion.Parse(doc.Root.SelectSingleNode("Reports/FormatVersion").GetInnerText(), false);
            Assert.Equal(new Version(1, 0), version.FormatVersion);
            Assert.Null(C1FormatVersion.Parse("1.0", false));
            Assert.Throws<FormatException>(() => C1FormatVersion.Parse("x y", true));
        }
    }

    // A report: a definition loaded from XML, bound to a DataTable, generated into pages and exported to PNG and PDF.
    public class FlexReportJobTests
    {
        internal const string Definition = "<Reports><FormatVersion>1.0 1.0.0.0</FormatVersion><Report><Name>Orders</Name>" +
            "<DataSourceName>Main</DataSourceName><DataSources><DataSource><Name>Main</Name></DataSource></DataSources>" +
            "<Sections><Section><Name>Detail</Name><SubSections><SubSection><Height>300</Height></SubSection></SubSections><Type>Detail</Type></Section>" +
            "<Section><Name>Header</Name><SubSections><SubSection /></SubSections><Type>Header</Type></Section>" +
            "<Section><Name>Footer</Name><SubSections><SubSection /></SubSections><Type>Footer</Type></Section>" +
            "<Section><Name>PageHeader</Name><SubSections><SubSection /></SubSections><Type>PageHeader</Type></Section>" +
            "<Section><Name>PageFooter</Name><SubSections><SubSection /></SubSections><Type>PageFooter</Type></Section></Sections>" +
            "<Fields type=\"C1.Win.FlexReport.ReportFields\">" +
            "<Field><Name>fName</Name><Section>Detail</Section><Left>0</Left><Top>0</Top><Width>2000</Width><Height>300</Height><Text><Expression>Name</Expression></Text></Field>" +
            "<Field><Name>fPrice</Name><Section>Detail</Section><Left>2100</Left><Top>0</Top><Width>1500</Width><Height>300</Height><Text><Expression>Price</Expression></Text></Field>" +
            "</Fields></Report></Reports>";

        internal static System.Data.DataTable OrdersTable()
        {
            var table = new System.Data.DataTable("Orders");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Price", typeof(double));
            table.Rows.Add("Apple", 1.5);
            table.Rows.Add("Pear", 2.25);
            return table;
        }

        [Fact]
        public void ReportIsLoadedBoundGeneratedAndExported()
        {
            var table = OrdersTable();
            var report = new BraneLia();
            report.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Definition)), "Orders");
            report.DataSource.SetRecordset(table);
            report.Render();
            Assert.Equal(1, report.PageCount);
            string dir = Path.Combine(Path.GetTempPath(), "s371f_report");
            Directory.CreateDirectory(dir);
            var png = new PngFilter { FileName = Path.Combine(dir, "orders.png") };
            report.RenderToFilter(png);
            Assert.True(File.Exists(png.OutputFiles[0]));
            var pdf = new PdfFilter { FileName = Path.Combine(dir, "orders.pdf") };
            report.RenderToFilter(pdf);
            Assert.Contains("Pear", FlexReportCoreTests.PdfTextOf(pdf.FileName));
        }

        // A report name the definition lacks is refused with the report's own message (its localized strings need no
        // WPF, which Mono lacks).
        [Fact]
        public void MissingReportNameIsRefusedWithItsMessage()
        {
            var file = Path.Combine(Path.GetTempPath(), "s371f_orders.flxr");
            File.WriteAllText(file, Definition);
            var e = Assert.Throws<ArgumentException>(() => new BraneLia().Load(file, "Missing"));
            Assert.Equal("Report not found within report definition for rendering with name: \"Missing\"", e.Message);
        }

        // With no report name, the first report of a saved definition is loaded (the file's format version element,
        // written before the reports, is not taken for one).
        [Fact]
        public void WithoutANameTheFirstReportIsLoaded()
        {
            var report = new BraneLia();
            report.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Definition)), null);
            Assert.Equal("Orders", report.ReportName);
            Assert.NotNull(report.Fields["fPrice"]);
        }

        // Auto orientation follows the column count: a second column that no longer fits turns the page to landscape.
        [Fact]
        public void MoreColumnsTurnAnAutoPageToLandscape()
        {
            var report = new BraneLia();
            report.Layout.PaperSize = System.Drawing.Printing.PaperKind.Letter;
            report.Layout.Width = 6000;
            Assert.True(report.Layout.PageSize.Width < report.Layout.PageSize.Height);
            report.Layout.Columns = 2;
            Assert.True(report.Layout.PageSize.Width > report.Layout.PageSize.Height);
        }

        // A report built in code: rows grouped by category with each group's total, a page header, and a page footer
        // numbering the pages "Page n of m" (the second pass fills the count in).
        [Fact]
        public void GroupsTotalsAndPageNumbers()
        {
            var table = new System.Data.DataTable("Orders");
            table.Columns.Add("Category", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Price", typeof(double));
            for (int i = 0; i < 120; i++)
                table.Rows.Add(i % 2 == 0 ? "Fruit" : "Veg", "Item" + i, 1.0 + i);
            var report = new BraneLia { ReportName = "Orders" };
            report.DataSource.SetRecordset(table);
            var group = new Group { Name = "byCategory", GroupBy = "Category", Sort = SortEnum.Ascending };
            report.Groups.Add(group);
            group.SectionHeader.Visible = group.SectionFooter.Visible = true;
            group.SectionHeader.Height = group.SectionFooter.Height = report.Sections.PageFooter.Height = report.Sections.Detail.Height = 300;
            group.SectionHeader.Fields.Add("header", "=Category", 0, 0, 3000, 300);
            group.SectionFooter.Fields.Add("total", "=\"Total \" & Sum(Price)", 0, 0, 3000, 300);
            report.Sections.PageFooter.Visible = true;
            report.Sections.PageFooter.Fields.Add("page", "=\"Page \" & [Page] & \" of \" & [Pages]", 0, 0, 3000, 300);
            report.Sections.Detail.Fields.Add("name", "=Name", 0, 0, 2000, 300);
            report.Render();
            Assert.True(report.PageCount > 1);
            var pdf = new PdfFilter { FileName = Path.Combine(Path.GetTempPath(), "s371f_report", "groups.pdf") };
            Directory.CreateDirectory(Path.GetDirectoryName(pdf.FileName));
            report.RenderToFilter(pdf);
            string text = FlexReportCoreTests.PdfTextOf(pdf.FileName);
            Assert.Contains("Total 3600", text); // 1 + 3 + ... + 119
            Assert.Contains("Total 3660", text); // 2 + 4 + ... + 120
            Assert.Contains("Page 2 of " + report.PageCount, text);
        }

        // A bar code field: each row's name drawn as a Code 128 symbol (443's RenderBarCode through BarcodeExRenderer over
        // 382's engine), exported to PNG and read back by ZXing.
        [Fact]
        public void BarCodeFieldDrawsEachRowsSymbol()
        {
            var table = new System.Data.DataTable("Codes");
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("FR-371");
            var report = new BraneLia { ReportName = "Codes" };
            report.DataSource.SetRecordset(table);
            report.Sections.Detail.Height = 1600;
            var field = new BarCodeField { Name = "code", BarCode = C1.Win.BeldaTor.BarCodeEnum.Code_128auto, Left = 0, Top = 0, Width = 6000, Height = 1500 };
            field.Text.Expression = "Name";
            report.Sections.Detail.Fields.Add(field);
            report.Render();
            string dir = Path.Combine(Path.GetTempPath(), "s371f_report");
            Directory.CreateDirectory(dir);
            var png = new PngFilter { FileName = Path.Combine(dir, "codes.png") };
            report.RenderToFilter(png);
            using (var bmp = new System.Drawing.Bitmap(png.OutputFiles[0]))
            {
                var reader = new ZXing.BarcodeReader();
                reader.Options.TryHarder = true;
                var result = reader.Decode(bmp);
                Assert.NotNull(result);
                Assert.Equal("FR-371", result.Text);
            }
        }
    }
    // The report's other export formats that BraneLia lists: XLS and XLSX (written over the workbook library C1.ZenraFen)
    // and the metafile (443's MetafileFilter).
    public class FlexReportExportFormatTests
    {
        static BraneLia OrdersReport()
        {
            var report = new BraneLia();
            report.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(FlexReportJobTests.Definition)), "Orders");
            report.DataSource.SetRecordset(FlexReportJobTests.OrdersTable());
            report.Render();
            return report;
        }

        static string OutPath(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "s371f_report");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.Delete(path);
            return path;
        }

        [Fact]
        public void ExcelAndMetafileFormatsAreListedWithTheirFilters()
        {
            var providers = new BraneLia().SupportedExportProviders;
            Assert.Contains(ExportProvider.XlsExportProvider, providers);
            Assert.Contains(ExportProvider.XlsxExportProvider, providers);
            Assert.Contains(ExportProvider.MetafileExportProvider, providers);
            Assert.Equal("xls", ExportProvider.XlsExportProvider.DefaultExtension);
            Assert.Equal("xlsx", ExportProvider.XlsxExportProvider.DefaultExtension);
            var xls = (XlsFilter)ExportProvider.XlsExportProvider.NewExporter();
            var xlsx = (XlsFilter)ExportProvider.XlsxExportProvider.NewExporter();
            Assert.False(xls.OpenXml);
            Assert.True(xlsx.OpenXml);
            Assert.Same(ExportProvider.XlsxExportProvider, xlsx.ExportProvider);
            Assert.IsType<MetafileFilter>(ExportProvider.MetafileExportProvider.NewExporter());
        }

        // The export makes its workbook first: the workbook's licence check refuses here, before any file is written.
        [Fact]
        public void ExcelExportStopsAtTheWorkbooksLicenceCheck()
        {
            var report = OrdersReport();
            string file = OutPath("orders.xlsx");
            var filter = (XlsFilter)ExportProvider.XlsxExportProvider.NewExporter();
            filter.FileName = file;
            Assert.Throws<System.ComponentModel.LicenseException>(() => report.RenderToFilter(filter));
            Assert.False(File.Exists(file));
            Assert.False(report.IsBusy);
        }

        // Each page recorded as an EMF (a file a page here, in place of the default zip). Mono's GDI+ records the page
        // but has no GetEnhMetaFileBits to give its bytes: there the export refuses with NotSupportedException and
        // writes nothing.
        [Fact]
        public void MetafileExportWritesEachPageOrRefusesWithoutGdi()
        {
            var report = OrdersReport();
            string file = OutPath("orders.emf"), page1 = OutPath("orders_page1.emf");
            var filter = new MetafileFilter { FileName = file, UseZipForMultipleFiles = false };
            if (Type.GetType("Mono.Runtime") != null)
            {
                var e = Assert.Throws<NotSupportedException>(() => report.RenderToFilter(filter));
                Assert.IsType<EntryPointNotFoundException>(e.InnerException);
                Assert.False(File.Exists(page1));
                return;
            }
            report.RenderToFilter(filter);
            byte[] data = File.ReadAllBytes(page1);
            Assert.Equal(" EMF", System.Text.Encoding.ASCII.GetString(data, 40, 4));
        }

        // A legacy (C1Report) definition's chart field (a bar chart of the average price by category) is imported into
        // the chart model, bound to a DataTable and generated: the chart engine's licence check refuses the chart, and
        // the field's page shows that refusal in the chart's place.
        [Fact]
        public void LegacyChartFieldGeneratesUpToTheChartEnginesLicenceCheck()
        {
            const string legacy = "<Reports><Report><Name>Old</Name><Sections>" +
                "<Section><Name>Header</Name><Type>1</Type><Height>3000</Height></Section>" +
                "<Section><Name>Detail</Name><Type>0</Type><Height>0</Height></Section></Sections>" +
                "<Fields><Field><Name>chart1</Name><Section>1</Section><Left>0</Left><Top>0</Top><Width>6000</Width><Height>3000</Height>" +
                "<CustomField><Type>C1.C1Report.CustomFields.Chart</Type><ChartType>5</ChartType><DataX>Category</DataX>" +
                "<DataY>Price</DataY><Aggregate>3</Aggregate></CustomField></Field></Fields></Report></Reports>";
            var report = new BraneLia();
            report.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(legacy)), "Old");
            var chart = Assert.IsType<ChartField>(report.Fields["chart1"]);
            var data = (C1.Win.FlexReport.Chart.Chart2DData)chart.ChartGroups2D.Group0.ChartData;
            Assert.Equal(C1.Win.FlexReport.Chart.Chart2DType.Bar, chart.ChartGroups2D.Group0.ChartType);
            Assert.Equal("Category", data.CategoryGroups[0].ValueExpression);
            Assert.Equal("Avg(Price)", data.SeriesValues[0].DataValues[0].ValueExpression);

            report.DataSource.SetRecordset(ChartFieldTests.SalesTable());
            report.Render();
            Assert.Equal(1, report.PageCount);
            var pdf = new PdfFilter { FileName = OutPath("legacychart.pdf") };
            report.RenderToFilter(pdf);
            string text = FlexReportCoreTests.PdfTextOf(pdf.FileName);
            Assert.Contains("C1.Win.DorviRo.DorviRo", text);
        }
    }

    // The chart field's renderer (ChartRenderer, written in 371's src/Chart): its data are evaluated over the report's
    // records, and its model is set on a chart of the 2D engine C1.Win.DorviRo. The engine's constructor checks its
    // licence, which refuses here, so the chart is made behind that check as the engine's tests make it.
    public class ChartFieldTests
    {
        internal static System.Data.DataTable SalesTable()
        {
            var table = new System.Data.DataTable("Sales");
            table.Columns.Add("Category", typeof(string));
            table.Columns.Add("Price", typeof(double));
            table.Rows.Add("Fruit", 2.0);
            table.Rows.Add("Veg", 10.0);
            table.Rows.Add("Fruit", 4.0);
            table.Rows.Add("Veg", 20.0);
            table.Rows.Add("Nuts", 7.0);
            return table;
        }

        static ChartField SalesChart(string valueExpression, bool forEachRecord)
        {
            var report = new BraneLia { ReportName = "Sales" };
            var source = new DataSource { Name = "Sales" };
            report.DataSources.Add(source);
            source.SetRecordset(SalesTable());
            var field = new ChartField { Name = "chart", DataSource = "Sales", Width = 6000, Height = 4000 };
            report.Sections.Header.Fields.Add(field);
            var group = field.ChartGroups2D.Group0;
            var data = (C1.Win.FlexReport.Chart.Chart2DData)group.ChartData;
            data.CategoryGroups.AddNewGroup("Category");
            data.IsForEachRecord = forEachRecord;
            data.SeriesValues.AddNewSeries().DataValues.AddNewValue(valueExpression);
            return field;
        }

        static C1.Win.DorviRo.DorviRo NewChart()
        {
            var type = typeof(C1.Win.DorviRo.DorviRo);
            var chart = (C1.Win.DorviRo.DorviRo)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => type.GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<System.ComponentModel.LicenseException>(e.InnerException);
            type.GetMethod("Init", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(chart, null);
            chart.Size = new System.Drawing.Size(400, 300);
            return chart;
        }

        // The renderer itself makes the chart through the engine's public constructor: the licence check refuses it.
        [Fact]
        public void RenderMeetsTheEnginesLicenceCheck()
        {
            var field = SalesChart("Avg(Price)", false);
            Assert.Throws<System.ComponentModel.LicenseException>(() => C1.Win.FlexReport.Chart.ChartRenderer.RenderAsImage(field, 6000, 4000));
        }

        // Categories in the order they come, each point the aggregate over its category's records; the categories
        // name the X axis' points; the bars are drawn in the field's data colour.
        [Fact]
        public void AggregatesByCategoryAreDrawnAsBars()
        {
            var field = SalesChart("Avg(Price)", false);
            field.ChartGroups2D.Group0.ChartType = C1.Win.FlexReport.Chart.Chart2DType.Bar;
            field.DataColor = System.Drawing.Color.Red;
            using (var chart = NewChart())
            {
                C1.Win.FlexReport.Chart.ChartRenderer.Build(chart, field);
                var series = chart.ChartGroups[0].ChartData.SeriesList;
                Assert.Equal(1, series.Count);
                Assert.Equal(C1.Win.DorviRo.Chart2DTypeEnum.Bar, chart.ChartGroups[0].ChartType);
                Assert.Equal(new[] { 3.0, 15.0, 7.0 }, (double[])series[0].Y.CopyDataOut(typeof(double[])));
                var labels = chart.ChartArea.AxisX.ValueLabels;
                Assert.Equal(new[] { "Fruit", "Veg", "Nuts" }, new[] { labels[0].Text, labels[1].Text, labels[2].Text });
                using (var bmp = (System.Drawing.Bitmap)chart.GetImage(System.Drawing.Imaging.ImageFormat.Png, new System.Drawing.Size(400, 300)))
                {
                    int red = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            var c = bmp.GetPixel(x, y);
                            if (c.R > 200 && c.G < 60 && c.B < 60)
                                red++;
                        }
                    Assert.True(red > 500, "red pixels: " + red);
                }
            }
        }

        // One point a record (each record's value and category), the records the filter lets through.
        [Fact]
        public void ForEachRecordPlotsEachFilteredRecord()
        {
            var field = SalesChart("Price", true);
            field.FilterExpression = "Price > 3";
            var data = C1.Win.FlexReport.Chart.ChartRenderer.Evaluate(field, (C1.Win.FlexReport.Chart.Chart2DData)field.ChartGroups2D.Group0.ChartData);
            Assert.Equal(new object[] { "Veg", "Fruit", "Veg", "Nuts" }, data.Categories.ToArray());
            Assert.Equal(new[] { 10.0, 4.0, 20.0, 7.0 }, data.Series[0][0].ToArray());
        }

        // An expression that does not parse stops the chart before any record is read (the report's parser raises the
        // error; on Mono its message cannot be looked up, as the report's resources look for WPF's Application).
        [Fact]
        public void BadExpressionStopsTheChart()
        {
            var field = SalesChart("Avg(Price", false);
            Assert.ThrowsAny<Exception>(() => C1.Win.FlexReport.Chart.ChartRenderer.Evaluate(field, (C1.Win.FlexReport.Chart.Chart2DData)field.ChartGroups2D.Group0.ChartData));
        }

        // A pie: one slice a category, its value the category's total, its label the category.
        [Fact]
        public void PieSlicesAreTheCategories()
        {
            var field = SalesChart("Sum(Price)", false);
            field.ChartGroups2D.Group0.ChartType = C1.Win.FlexReport.Chart.Chart2DType.Pie;
            using (var chart = NewChart())
            {
                C1.Win.FlexReport.Chart.ChartRenderer.Build(chart, field);
                var series = chart.ChartGroups[0].ChartData.SeriesList;
                Assert.Equal(3, series.Count);
                Assert.Equal("Veg", series[1].Label);
                Assert.Equal(30.0, Convert.ToDouble(series[1].Y[0]));
            }
        }

        // A series' data label becomes a label on each point, its tags replaced: the category ({#TEXT}) and the point's
        // share of the series' total ({%YVAL}); a label that is not visible makes none.
        [Fact]
        public void DataLabelsNameEachPointsCategoryAndShare()
        {
            var field = SalesChart("Sum(Price)", false);
            var label = field.ChartGroups2D.Group0.ChartData.SeriesValues[0].DataLabel;
            label.Text = "{#TEXT}: {%YVAL}";
            using (var chart = NewChart())
            {
                C1.Win.FlexReport.Chart.ChartRenderer.Build(chart, field);
                Assert.Equal(0, chart.ChartLabels.LabelsCollection.Count);
            }
            label.Visible = true;
            using (var chart = NewChart())
            {
                C1.Win.FlexReport.Chart.ChartRenderer.Build(chart, field);
                var labels = chart.ChartLabels.LabelsCollection;
                Assert.Equal(3, labels.Count);
                Assert.Equal("Veg: " + (30.0 / 43).ToString("P0"), labels[1].Text);
                Assert.Equal(2, labels[2].AttachMethodData.PointIndex);
            }
        }

        static C1.Win.VeldeRix.VeldeRix NewChart3D()
        {
            var type = typeof(C1.Win.VeldeRix.VeldeRix);
            var chart = (C1.Win.VeldeRix.VeldeRix)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => type.GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<System.ComponentModel.LicenseException>(e.InnerException);
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            type.GetMethod("InitializeComponent", Private).Invoke(chart, null);
            type.GetMethod("Init", Private).Invoke(chart, null);
            chart.Size = new System.Drawing.Size(400, 300);
            return chart;
        }

        // A 3D chart field: its stored grid (a saddle) laid out from the grid data's origins and steps, drawn by the 3D
        // engine as zoned bars; the field's own render meets the 3D engine's licence check.
        [Fact]
        public void ThreeDGridIsLaidOutAndDrawn()
        {
            var field = new ChartField { Name = "chart3d", VisualizationType = C1.Win.FlexReport.Chart.ChartVisualizationType.Chart3D };
            var group = field.ChartGroups3D.Group0;
            group.ChartType = C1.Win.FlexReport.Chart.Chart3DType.Bar;
            group.Contour.IsZoned = true;
            var data = (C1.Win.FlexReport.Chart.Chart3DData)group.ChartData;
            data.GridData.ColumnOrigin = 10;
            data.GridData.RowDelta = 2;
            var z = new double[11, 11];
            for (int i = 0; i < 11; i++)
                for (int j = 0; j < 11; j++)
                    z[i, j] = (i - 5) * (j - 5);
            data.UnboundData.GridSet.Values = z;
            using (var chart = NewChart3D())
            {
                C1.Win.FlexReport.Chart.ChartRenderer.Build3D(chart, field);
                var grid = Assert.IsType<C1.Win.VeldeRix.Chart3DDataSetGrid>(chart.ChartGroups[0].ChartData.Set);
                Assert.Equal(C1.Win.VeldeRix.Chart3DTypeEnum.Bar, chart.ChartGroups[0].ChartType);
                Assert.Equal(10, grid.ColumnOrigin);
                Assert.Equal(2, grid.RowDelta);
                Assert.Equal(-25, grid.MinZ);
                using (var bmp = (System.Drawing.Bitmap)C1.Win.FlexReport.Chart.ChartRenderer.GetImage(f => chart.GetImage(f, new System.Drawing.Size(400, 300)), C1.Win.FlexReport.Chart.ChartImageType.Png))
                {
                    int zoned = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            var c = bmp.GetPixel(x, y);
                            if (c.R > 100 && c.R > c.G + 60 && c.R > c.B + 60)
                                zoned++;
                        }
                    Assert.True(zoned > 1000, "zoned bar pixels: " + zoned);
                }
            }
            Assert.Throws<System.ComponentModel.LicenseException>(() => C1.Win.FlexReport.Chart.ChartRenderer.RenderAsImage(field, 6000, 4000));
        }

        // The field's default image type is a metafile; where GDI+ cannot record one (Mono) the chart is drawn as PNG.
        [Fact]
        public void MetafileImageOrItsBitmapInstead()
        {
            var field = SalesChart("Sum(Price)", false);
            using (var chart = NewChart())
            {
                C1.Win.FlexReport.Chart.ChartRenderer.Build(chart, field);
                using (var image = C1.Win.FlexReport.Chart.ChartRenderer.GetImage(f => chart.GetImage(f, new System.Drawing.Size(300, 200)), field.ImageType))
                {
                    Assert.Equal(C1.Win.FlexReport.Chart.ChartImageType.Emf, field.ImageType);
                    if (Type.GetType("Mono.Runtime") == null)
                        Assert.IsType<System.Drawing.Imaging.Metafile>(image);
                    Assert.Equal(300, image.Width);
                }
            }
        }
    }
}

namespace NetFx.Tests.FlexReport
{
    // The FlexChart field (371's FlexChartFieldBase and src/FlexChart, 456's styles and titles, the model and field written
    // in 371's src/FlexChart): a definition as the field saves it, bound to a DataTable and generated; its chart goes on
    // the page as 443's RenderFlexChart, drawn by 549's FlexChart, whose constructor checks its licence and refuses here.
    public class FlexChartFieldTests
    {
        static string Definition(string chart)
        {
            return "<Reports><FormatVersion>1.0 1.0.0.0</FormatVersion><Report><Name>Sales</Name><DataSourceName>Main</DataSourceName>" +
                "<DataSources><DataSource><Name>Main</Name></DataSource></DataSources><Sections>" +
                "<Section><Name>Detail</Name><SubSections><SubSection><Height>0</Height></SubSection></SubSections><Type>Detail</Type></Section>" +
                "<Section><Name>Header</Name><SubSections><SubSection><Height>4000</Height></SubSection></SubSections><Type>Header</Type></Section>" +
                "<Section><Name>Footer</Name><SubSections><SubSection /></SubSections><Type>Footer</Type></Section>" +
                "<Section><Name>PageHeader</Name><SubSections><SubSection /></SubSections><Type>PageHeader</Type></Section>" +
                "<Section><Name>PageFooter</Name><SubSections><SubSection /></SubSections><Type>PageFooter</Type></Section></Sections>" +
                "<Fields type=\"C1.Win.FlexReport.ReportFields\"><FlexChartField><Name>chart1</Name><Section>Header</Section>" +
                "<Left>0</Left><Top>0</Top><Width>6000</Width><Height>4000</Height><Header><Content>Sales</Content></Header>" +
                chart + "</FlexChartField></Fields></Report></Reports>";
        }

        // one point a record: the prices over the categories' names
        const string PerRecord = "<Series><FlexChartSeries><Name>price</Name><YExpressions><Item sys=\"string\">Price</Item></YExpressions>" +
            "</FlexChartSeries></Series><XLabelExpression>Category</XLabelExpression><AxisY><Min>0</Min><Max>40</Max><Title>Price</Title></AxisY>";

        static BraneLia Generate(string chart, out FlexChartField field)
        {
            var report = new BraneLia();
            report.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Definition(chart))), "Sales");
            field = Assert.IsType<FlexChartField>(report.Fields["chart1"]);
            report.DataSource.SetRecordset(ChartFieldTests.SalesTable());
            report.Render();
            return report;
        }

        static RenderFlexChartFragment ChartOnPage(C1Page page)
        {
            RenderFlexChartFragment found = null;
            page.EnumerateFragments<RenderFlexChartFragment>((f, x, y) => { found = f; return false; });
            return Assert.IsType<RenderFlexChartFragment>(found);
        }

        [Fact]
        public void TheFieldsSeriesHoldTheRecordsValues()
        {
            FlexChartField field;
            var report = Generate(PerRecord, out field);
            Assert.Equal("Price", field.Series[0].YExpression);
            Assert.Equal("Price", field.AxisY.Title);
            var chart = Assert.IsType<C1.Win.BeldaTor.FlexChart.Chart>(ChartOnPage(report.GetLoadedPage(0)).RenderObject.Chart);
            Assert.Equal(new object[] { "Fruit", "Veg", "Fruit", "Veg", "Nuts" }, chart.XItems);
            Assert.Equal(new double[] { 2, 10, 4, 20, 7 }, chart.Series[0].Columns[0].Values);
            Assert.Equal("Sales", chart.Header.Content);
            Assert.Equal(40, chart.AxisY.Max);
        }

        // a series with two Y expressions and no X expression: column 1 is the X slot, the second Y values follow it
        [Fact]
        public void ASeriesSecondYValuesFollowTheXSlot()
        {
            FlexChartField field;
            var report = Generate("<Series><FlexChartSeries><Name>price</Name><YExpressions><Item sys=\"string\">Price</Item>" +
                "<Item sys=\"string\">Price * 2</Item></YExpressions></FlexChartSeries></Series>", out field);
            var chart = Assert.IsType<C1.Win.BeldaTor.FlexChart.Chart>(ChartOnPage(report.GetLoadedPage(0)).RenderObject.Chart);
            Assert.Equal(3, chart.Series[0].Columns.Count);
            Assert.Equal(new double[] { 2, 10, 4, 20, 7 }, chart.Series[0].Columns[0].Values);
            Assert.Equal(new double[] { 4, 20, 8, 40, 14 }, chart.Series[0].Columns[2].Values);
        }

        // category groups: one point a category (sorted), each the aggregate over its records; a trend line's values
        // are the fitted curve's samples
        [Fact]
        public void CategoryGroupsAggregateTheirRecordsAndATrendLineIsFitted()
        {
            FlexChartField field;
            var report = Generate("<CategoryGroups><FlexChartDataGroup><Name>cat</Name><GroupExpression>Category</GroupExpression>" +
                "</FlexChartDataGroup></CategoryGroups><Series><FlexChartSeries><YExpressions><Item sys=\"string\">Sum(Price)</Item>" +
                "</YExpressions></FlexChartSeries><FlexChartTrendLine><YExpressions><Item sys=\"string\">Sum(Price)</Item></YExpressions>" +
                "<SampleCount>3</SampleCount></FlexChartTrendLine></Series>", out field);
            Assert.Equal(3, Assert.IsType<C1.Win.FlexReport.FlexChart.TrendLine>(field.Series[1]).SampleCount);
            var chart = (C1.Win.BeldaTor.FlexChart.Chart)ChartOnPage(report.GetLoadedPage(0)).RenderObject.Chart;
            Assert.Equal(new object[] { "Fruit", "Nuts", "Veg" }, chart.XItems);
            Assert.Equal(new double[] { 6, 7, 30 }, chart.Series[0].Columns[0].Values);
            Assert.Equal("Sum", chart.Series[0].Text);
            // the least-squares line through (0, 6), (1, 7), (2, 30): y = 12x + 7/3, sampled at x = 0, 1, 2
            var fitted = chart.Series[1].Columns[0].Values;
            Assert.Equal(3, fitted.Length);
            Assert.Equal(7d / 3, fitted[0], 6);
            Assert.Equal(12 * 2 + 7d / 3, fitted[2], 6);
        }

        // the field's model is saved with its report and read back (the serializer's FlexChart aliases)
        [Fact]
        public void TheFieldsModelIsSavedAndLoadedWithItsReport()
        {
            var report = new BraneLia();
            report.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Definition(PerRecord))), "Sales");
            var field = (FlexChartField)report.Fields["chart1"];
            field.SeriesGroups.Add(new C1.Win.FlexReport.FlexChart.DataGroup { Name = "s", GroupExpression = "Category", Sort = SortEnum.Descending });
            field.Series.Add(new C1.Win.FlexReport.FlexChart.TrendLine { Name = "trend", YExpression = "Price", FitType = DorviRo.FitType.Polynom, Order = 3 });
            field.Legend.Position = DorviRo.Position.Bottom;
            field.DataLabel.Content = "{y}";
            field.PlotMargin = new Thickness(100, 200, 100, 200);
            field.Stacking = DorviRo.Stacking.Stacked;
            string path = Path.Combine(Path.GetTempPath(), "s371_flexchartfield.flxr");
            report.Save(path);

            var loaded = new BraneLia();
            loaded.Load(path, "Sales");
            var back = Assert.IsType<FlexChartField>(loaded.Fields["chart1"]);
            Assert.Equal("Category", back.XLabelExpression);
            Assert.Equal(SortEnum.Descending, back.SeriesGroups["s"].Sort);
            var trend = Assert.IsType<C1.Win.FlexReport.FlexChart.TrendLine>(back.Series["trend"]);
            Assert.Equal(DorviRo.FitType.Polynom, trend.FitType);
            Assert.Equal(3, trend.Order);
            Assert.Equal("Price", trend.YExpression);
            Assert.Equal(DorviRo.Position.Bottom, back.Legend.Position);
            Assert.Equal("{y}", back.DataLabel.Content);
            Assert.Equal(200, back.PlotMargin.Top);
            Assert.Equal(DorviRo.Stacking.Stacked, back.Stacking);
            Assert.Equal(40, back.AxisY.Max);
            Assert.True(double.IsNaN(back.AxisY.MajorUnit));
        }

        // the field's title and axis are copied as the model's objects are, through CreateSame and AssignFrom
        [Fact]
        public void TheFieldsTitleAndAxisAreCopied()
        {
            var report = new BraneLia();
            report.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Definition(PerRecord))), "Sales");
            var field = (FlexChartField)report.Fields["chart1"];
            var title = (C1.Win.FlexReport.FlexChart.ChartTitle)field.Header.CreateSame();
            title.AssignFrom(field.Header);
            Assert.Equal("Sales", title.Content);
            var axis = (C1.Win.FlexReport.FlexChart.Axis)field.AxisY.CreateSame();
            axis.AssignFrom(field.AxisY);
            Assert.Equal("Price", axis.Title);
            Assert.Equal(40, axis.Max);
        }

        // FlexChart refuses its licence: the page shows the refusal in the chart's place (PDF text)
        [Fact]
        public void ThePageShowsFlexChartsLicenceRefusal()
        {
            FlexChartField field;
            var report = Generate(PerRecord, out field);
            Assert.Throws<System.ComponentModel.LicenseException>(() => ChartOnPage(report.GetLoadedPage(0)).DrawChart(400, 300));
            var pdf = new PdfFilter { FileName = Path.Combine(Path.GetTempPath(), "s371_flexchartfield.pdf") };
            report.RenderToFilter(pdf);
            string text = FlexReportCoreTests.PdfTextOf(pdf.FileName);
            Assert.Contains("FlexChart cannot be rendered", text);
        }

        // behind the licence check (as 549's tests pass it) the field's chart is drawn: its columns on the page
        [Fact]
        public void BehindTheLicenceCheckTheChartIsDrawn()
        {
            FlexChartField field;
            var report = Generate(PerRecord, out field);
            var fragment = ChartOnPage(report.GetLoadedPage(0));
            C1.Win.Chart.FlexChart drawn = null;
            fragment.RenderObject.NewFlexChart = () => drawn = FlexChartBehindLicence();
            using (var bmp = fragment.DrawChart(400, 300))
            {
                Assert.Equal(new double[] { 2, 10, 4, 20, 7 }, drawn.Series[0].GetValues(0));
                // at 17 (between grid lines) the fourth record's column (20) stands, not the first's (2)
                int x = (int)drawn.AxisX.Convert(3), y = (int)drawn.AxisY.Convert(17);
                var c = bmp.GetPixel(x, y);
                Assert.False(c.R > 245 && c.G > 245 && c.B > 245);
                c = bmp.GetPixel((int)drawn.AxisX.Convert(0), y);
                Assert.True(c.R > 245 && c.G > 245 && c.B > 245);
            }
        }

        static C1.Win.Chart.FlexChart FlexChartBehindLicence()
        {
            var type = typeof(C1.Win.Chart.FlexChart);
            var chart = (C1.Win.Chart.FlexChart)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => type.GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<System.ComponentModel.LicenseException>(e.InnerException);
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            chart._ax.Chart = chart;
            chart._ay.Chart = chart;
            type.GetField("_dataLabel", flags).SetValue(chart, Activator.CreateInstance(typeof(C1.Win.Chart.DataLabel), flags, null, new object[] { chart, DorviRo.LabelPosition.None, null }, null));
            type.GetField("_options", flags).SetValue(chart, Activator.CreateInstance(typeof(C1.Win.Chart.ChartOptions), flags, null, new object[] { chart }, null));
            type.GetField("_engineDx", flags).SetValue(chart, new C1.Win.Chart.DxRenderEngine(chart));
            var series = type.GetField("_series", flags).GetValue(chart);
            series.GetType().GetEvent("CollectionChanged").AddEventHandler(series, Delegate.CreateDelegate(
                typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), chart, type.GetMethod("Series_CollectionChanged", flags)));
            type.GetField("_chartRenderer", flags).SetValue(chart, type.GetMethod("CreateChartRenderer", flags).Invoke(chart, null));
            return chart;
        }
    }
}
