using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using C1.FendaRio.Rdl2008;
using C1.FenleVel;
using C1.TalleRen;
using Xunit;

namespace NetFx.Tests
{
    // the report side of C1.TalleRen.4 (155_C1 with 015/017/018/019/519's files): the TalleRen component's definition,
    // data, groups, scripts, pages and export; the RDL 2008 report; a custom field (020) in a report
    [Collection("C1PrintDocument")]
    public class TalleRenReportTests
    {
        internal const string Definition = @"<Reports><Report>
  <Name>Products</Name>
  <Layout><Width>9000</Width><Orientation>1</Orientation></Layout>
  <Groups><Group><Name>ByCategory</Name><GroupBy>Category</GroupBy><Sort>1</Sort></Group></Groups>
  <Sections>
    <Section><Name>Detail</Name><Type>0</Type><Height>300</Height></Section>
    <Section><Name>Header</Name><Type>1</Type><Height>500</Height></Section>
    <Section><Name>Footer</Name><Type>2</Type><Height>300</Height></Section>
    <Section><Name>PageHeader</Name><Type>3</Type><Height>0</Height><Visible>0</Visible></Section>
    <Section><Name>PageFooter</Name><Type>4</Type><Height>300</Height></Section>
    <Section><Name>CategoryHeader</Name><Type>5</Type><Height>400</Height></Section>
    <Section><Name>CategoryFooter</Name><Type>6</Type><Height>300</Height></Section>
  </Sections>
  <Fields>
    <Field><Name>fTitle</Name><Section>1</Section><Text>Product list</Text><Left>0</Left><Top>0</Top><Width>6000</Width><Height>400</Height></Field>
    <Field><Name>fCategory</Name><Section>5</Section><Text>Category</Text><Calculated>-1</Calculated><Left>0</Left><Top>0</Top><Width>4000</Width><Height>300</Height></Field>
    <Field><Name>fProduct</Name><Section>0</Section><Text>Product</Text><Calculated>-1</Calculated><Left>200</Left><Top>0</Top><Width>3000</Width><Height>300</Height></Field>
    <Field><Name>fAmount</Name><Section>0</Section><Text>Price * Qty</Text><Calculated>-1</Calculated><Format>0.00</Format><Left>3500</Left><Top>0</Top><Width>2000</Width><Height>300</Height></Field>
    <Field><Name>fSum</Name><Section>6</Section><Text>Sum(Price * Qty)</Text><Calculated>-1</Calculated><Left>3500</Left><Top>0</Top><Width>2000</Width><Height>300</Height></Field>
    <Field><Name>fPage</Name><Section>4</Section><Text>""Page "" &amp; Page &amp; "" of "" &amp; Pages</Text><Calculated>-1</Calculated><Left>0</Left><Top>0</Top><Width>4000</Width><Height>300</Height></Field>
  </Fields>
</Report></Reports>";

        // the component as its constructor makes it once the licence check has passed
        internal static TalleRen NewReport()
        {
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var r = (TalleRen)FormatterServices.GetUninitializedObject(typeof(TalleRen));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(TalleRen).GetConstructor(Type.EmptyTypes).Invoke(r, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(TalleRen).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(r, null);
            return r;
        }

        internal static XmlDocument Doc(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        internal static DataTable Products()
        {
            var t = new DataTable("Products");
            t.Columns.Add("Category", typeof(string));
            t.Columns.Add("Product", typeof(string));
            t.Columns.Add("Price", typeof(double));
            t.Columns.Add("Qty", typeof(int));
            t.Rows.Add("Drinks", "Chai", 18.0, 2);
            t.Rows.Add("Sauces", "Aniseed Syrup", 10.0, 3);
            t.Rows.Add("Drinks", "Chang", 19.0, 1);
            t.Rows.Add("Sauces", "Cajun Seasoning", 22.0, 1);
            return t;
        }

        internal static string Export(TalleRen r, FileFormatEnum format)
        {
            var ms = new MemoryStream();
            r.RenderToStream(ms, format);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        [Fact]
        public void ADefinitionLoadsBindsGroupsEvaluatesRendersAndExports()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "products");
            Assert.Equal("Products", r.ReportName);
            Assert.Equal(6, r.Fields.Count);
            r.DataSource.Recordset = Products();
            r.Render();
            Assert.Equal(1, r.GetPageCount());
            Assert.Equal(1, r.BeldaTor.Pages.Count);

            // the classic text filter (the other one measures through gdi32, which Mono lacks): groups sorted, each
            // record's amount, each group's sum, the page count
            r.CompatibilityOptions.UseTextFilterClassic = true;
            string[] lines = Export(r, FileFormatEnum.Text).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            var text = Array.ConvertAll(lines, l => System.Text.RegularExpressions.Regex.Replace(l.Trim(), " +", " "));
            int drinks = Array.IndexOf(text, "Drinks"), sauces = Array.IndexOf(text, "Sauces");
            Assert.True(drinks >= 0 && sauces > drinks);
            Assert.Equal(new[] { "Chai 36.00", "Chang 19.00", "55" }, new[] { text[drinks + 1], text[drinks + 2], text[drinks + 3] });
            Assert.Equal(new[] { "Aniseed Syrup 30.00", "Cajun Seasoning 22.00", "52" }, new[] { text[sauces + 1], text[sauces + 2], text[sauces + 3] });
            Assert.Contains("Page 1 of 1", text);

            Assert.Contains("Cajun Seasoning", Export(r, FileFormatEnum.HTML));
            Assert.StartsWith("{\\rtf1", Export(r, FileFormatEnum.RTF).TrimStart('\uFEFF'));
        }

        [Fact]
        public void AReportReadsSqliteThroughItsConnectionStringAndSql()
        {
            // the report's data source opens ODBC connection strings (the SQLite ODBC driver of Debian's libsqliteodbc)
            string db = Path.Combine(Path.GetTempPath(), "s155_report_" + Guid.NewGuid().ToString("N") + ".db");
            string conn = "Driver=SQLite3;Database=" + db;
            using (var c = new System.Data.Odbc.OdbcConnection(conn))
            {
                c.Open();
                var cmd = c.CreateCommand();
                cmd.CommandText = "CREATE TABLE Products(Category TEXT, Product TEXT, Price REAL, Qty INTEGER);" +
                    "INSERT INTO Products VALUES('Drinks','Chai',18,2),('Sauces','Aniseed Syrup',10,3),('Drinks','Chang',19,1),('Sauces','Cajun Seasoning',22,1);";
                cmd.ExecuteNonQuery();
            }
            try
            {
                var r = NewReport();
                r.Load(Doc(Definition), "Products");
                r.DataSource.DataProvider = DataProvider.ODBC;
                r.DataSource.ConnectionString = conn;
                r.DataSource.RecordSource = "SELECT * FROM Products WHERE Price > 15";
                r.Render();
                Assert.NotNull(FindText(r.BeldaTor.Body.Children, "Cajun Seasoning"));
                Assert.NotNull(FindText(r.BeldaTor.Body.Children, "55"));
                Assert.Null(FindText(r.BeldaTor.Body.Children, "Aniseed Syrup"));
            }
            finally
            {
                File.Delete(db);
            }
        }

        internal static RenderText FindText(RenderObjectCollection objects, string text)
        {
            foreach (RenderObject o in objects)
            {
                var found = o is RenderText t && t.Text == text ? t : FindText(o.Children, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void ACustomFieldIsDrawnInAReport()
        {
            // the custom fields' library (020) loaded as a program using it has it (the report finds the field's
            // assembly by its lower-cased name, which a case-sensitive file system does not match)
            Assembly fields = Assembly.Load("C1.TalleRen.CustomFields");
            string def = Definition.Replace("<Field><Name>fPage</Name>",
                "<Field><Name>fVert</Name><Section>1</Section><Text>Vertical</Text><Left>7000</Left><Top>0</Top><Width>400</Width><Height>1500</Height>" +
                "<CustomField asm=\"C1.TalleRen.CustomFields\" class=\"C1.TalleRen.CustomFields.VerticalText\" /></Field><Field><Name>fPage</Name>");
            var r = NewReport();
            r.Load(Doc(def), "Products");
            C1.TalleRen.Field f = r.Fields["fVert"];
            Assert.Same(fields.GetType("C1.TalleRen.CustomFields.VerticalText"), f.GetType());
            Assert.Equal(TextDirectionEnum.Down, f.TextDirection);

            r.DataSource.Recordset = Products();
            r.Render();
            RenderText drawn = FindText(r.BeldaTor.Body.Children, "Vertical");
            Assert.NotNull(drawn);
            Assert.Equal(270f, drawn.Style.TextAngle);
            Assert.Equal(0f, FindText(r.BeldaTor.Body.Children, "Product list").Style.TextAngle);
        }

        [Fact]
        public void ACustomFieldOfAnUnknownClassIsRefused()
        {
            string def = Definition.Replace("<Field><Name>fPage</Name>",
                "<Field><Name>fX</Name><Section>1</Section><CustomField asm=\"C1.TalleRen.CustomFields\" class=\"C1.TalleRen.CustomFields.NoSuchField\" /></Field><Field><Name>fPage</Name>");
            var e = Assert.ThrowsAny<Exception>(() => NewReport().Load(Doc(def), "Products"));
            Assert.Contains("NoSuchField", e.Message);
        }

        [Fact]
        public void ScriptsEvaluateAndAMissingFieldIsAnError()
        {
            var r = NewReport();
            Assert.Equal(7.0, Convert.ToDouble(r.Evaluate("1 + 2 * 3")));
            Assert.Equal("yes", r.Evaluate("IIf(3 > 2, \"yes\", \"no\")"));
            Assert.NotNull(r.ParseExpression("1 +* ("));
            Assert.Null(r.ParseExpression("Len(\"abc\") * 2"));
            // errors ignored: the expression's text stands for its value; else the error is thrown
            Assert.Equal("NoSuchField + 1", r.Evaluate("NoSuchField + 1"));
            r.IgnoreScriptErrors = false;
            Assert.ThrowsAny<Exception>(() => r.Evaluate("NoSuchField + 1"));
        }

        [Fact]
        public void AFieldNamingAMissingColumnReadsItEmptyOrFailsTheRender()
        {
            string def = Definition.Replace("<Text>Price * Qty</Text>", "<Text>Cost * Qty</Text>");
            var r = NewReport();
            r.Load(Doc(def), "Products");
            r.DataSource.Recordset = Products();
            r.Render();
            // script errors ignored: the unknown name is an empty variable (0 in the product)
            Assert.NotNull(FindText(r.BeldaTor.Body.Children, "0.00"));
            Assert.Null(FindText(r.BeldaTor.Body.Children, "36.00"));

            r = NewReport();
            r.Load(Doc(def), "Products");
            r.DataSource.Recordset = Products();
            r.IgnoreScriptErrors = false;
            var e = Assert.Throws<ArgumentException>(() => r.Render());
            Assert.Contains("'cost' used without being initialized", e.Message);
        }

        [Fact]
        public void ALongReportBreaksIntoPagesEachWithItsFooter()
        {
            var data = Products();
            for (int i = 0; i < 120; i++)
                data.Rows.Add(i % 2 == 0 ? "Drinks" : "Sauces", "P" + i, 1.0, 1);
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            r.DataSource.Recordset = data;
            r.Render();
            int pages = r.GetPageCount();
            Assert.True(pages > 1);
            for (int p = 1; p <= pages; p++)
                Assert.NotNull(FindText(r.BeldaTor.Body.Children, "Page " + p + " of " + pages));
            // each group's sum over all its records, across the pages
            Assert.NotNull(FindText(r.BeldaTor.Body.Children, "115"));
            Assert.NotNull(FindText(r.BeldaTor.Body.Children, "112"));
        }

        [Fact]
        public void ABadDefinitionIsRefused()
        {
            var r = NewReport();
            var e = Assert.Throws<ArgumentException>(() => r.Load(Doc(Definition), "Orders"));
            Assert.Contains("Orders", e.Message);
            Assert.Throws<ArgumentException>(() => r.Load(Doc("<Reports/>"), "Products"));
            Assert.Null(TalleRen.GetReportList(Doc("<Reports/>")));
            Assert.Equal(new[] { "Products" }, TalleRen.GetReportList(Doc(Definition)));
        }

        [Fact]
        public void RemovingAGroupOfAnotherReportLeavesTheSectionsAndFields()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            var other = NewReport();
            other.Load(Doc(Definition), "Products");
            r.Groups.Remove(other.Groups[0]);
            Assert.Equal(1, r.Groups.Count);
            Assert.Equal(6, r.Fields.Count);
            Assert.Equal(C1.TalleRen.SectionTypeEnum.PageFooter, r.Fields["fPage"].Section);
            Assert.Equal(C1.TalleRen.SectionTypeEnum.GroupFooter1, r.Fields["fSum"].Section);
        }

        [Fact]
        public void ADateComparedWithANumberIsComparedAsText()
        {
            var r = NewReport();
            r.IgnoreScriptErrors = false;
            Assert.Equal(0, Convert.ToInt32(r.Evaluate("#1/1/2020# = 5")));
            Assert.Equal(-1, Convert.ToInt32(r.Evaluate("5 <> #1/1/2020#")));
        }

        [Fact]
        public void AMonochromeTiffPageTurnsMidGreyBlackAndLightGreyWhite()
        {
            using (var page = new System.Drawing.Bitmap(2, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                page.SetResolution(96, 96);
                page.SetPixel(0, 0, System.Drawing.Color.FromArgb(150, 150, 150));
                page.SetPixel(1, 0, System.Drawing.Color.FromArgb(200, 200, 200));
                var convert = typeof(TiffFilter).GetMethod("ConvertToMonochrome", BindingFlags.Static | BindingFlags.NonPublic);
                using (var mono = (System.Drawing.Bitmap)convert.Invoke(null, new object[] { page }))
                {
                    Assert.Equal(System.Drawing.Imaging.PixelFormat.Format1bppIndexed, mono.PixelFormat);
                    Assert.Equal(System.Drawing.Color.Black.ToArgb(), mono.GetPixel(0, 0).ToArgb());
                    Assert.Equal(System.Drawing.Color.White.ToArgb(), mono.GetPixel(1, 0).ToArgb());
                }
            }
        }
    }

    // an RDL 2008 report read by FendaRioReport (C1.FendaRio.Rdl2008)
    [Collection("C1PrintDocument")]
    public class FendaRioReportTests
    {
        internal const string Rdl = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Report xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition"">
  <Body>
    <ReportItems>
      <Textbox Name=""Title"">
        <Paragraphs><Paragraph><TextRuns><TextRun><Value>Hello RDL</Value></TextRun></TextRuns></Paragraph></Paragraphs>
        <Top>0in</Top><Left>0in</Left><Height>0.5in</Height><Width>3in</Width>
      </Textbox>
      <Textbox Name=""Sum"">
        <Paragraphs><Paragraph><TextRuns><TextRun><Value>=1+2</Value></TextRun></TextRuns></Paragraph></Paragraphs>
        <Top>0.6in</Top><Left>0in</Left><Height>0.5in</Height><Width>3in</Width>
      </Textbox>
    </ReportItems>
    <Height>2in</Height>
  </Body>
  <Width>6.5in</Width>
  <Page><PageHeight>11in</PageHeight><PageWidth>8.5in</PageWidth></Page>
</Report>";

        // the report's initialization runs in the constructor it chains to before its licence check refuses
        internal static FendaRioReport NewReport()
        {
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var r = (FendaRioReport)FormatterServices.GetUninitializedObject(typeof(FendaRioReport));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(FendaRioReport).GetConstructor(Type.EmptyTypes).Invoke(r, null));
            Assert.IsType<LicenseException>(e.InnerException);
            return r;
        }

        [Fact]
        public void AnRdlReportIsImported()
        {
            var r = NewReport();
            r.Load(new MemoryStream(Encoding.UTF8.GetBytes(Rdl)));
            Assert.Equal(2, r.Body.ReportItems.Count);
            var title = Assert.IsType<Textbox>(r.Body.ReportItems[0]);
            Assert.Equal("Title", title.Name);
            Assert.Equal("Hello RDL", title.Paragraphs[0].TextRuns[0].Value.ToString());
            var sum = ((Textbox)r.Body.ReportItems[1]).Paragraphs[0].TextRuns[0].Value;
            Assert.True(sum.IsExpression);
            Assert.Equal("=1+2", sum.ToString());
        }

        [Fact]
        public void AnRdlReportRendersItsExpressionsIntoPages()
        {
            var r = NewReport();
            r.Load(new MemoryStream(Encoding.UTF8.GetBytes(Rdl)));
            r.Render();
            Assert.Equal(1, r.BeldaTor.Pages.Count);
            Assert.NotNull(TalleRenReportTests.FindText(r.BeldaTor.Body.Children, "Hello RDL"));
            Assert.NotNull(TalleRenReportTests.FindText(r.BeldaTor.Body.Children, "3"));
            Assert.Null(TalleRenReportTests.FindText(r.BeldaTor.Body.Children, "=1+2"));
            Assert.Empty(r.Warnings);
        }

        // a data set over a DataTable listed by a table's detail rows; the report's Code block called from an expression
        internal static readonly string DataRdl = Rdl.Replace("<Body>", @"<DataSources><DataSource Name=""DS""><ConnectionProperties><DataProvider>SQL</DataProvider><ConnectString /></ConnectionProperties></DataSource></DataSources>
  <DataSets><DataSet Name=""Products"">
    <Query><DataSourceName>DS</DataSourceName><CommandText>Products</CommandText></Query>
    <Fields><Field Name=""Product""><DataField>Product</DataField></Field><Field Name=""Qty""><DataField>Qty</DataField></Field></Fields>
  </DataSet></DataSets>
  <Code>Public Function Twice(x As Integer) As Integer
    Return x * 2
End Function</Code>
  <Body>").Replace("<ReportItems>", @"<ReportItems>
      <Textbox Name=""Total"">
        <Paragraphs><Paragraph><TextRuns><TextRun><Value>=""Total "" &amp; Code.Twice(Sum(Fields!Qty.Value, ""Products""))</Value></TextRun></TextRuns></Paragraph></Paragraphs>
        <Top>1.2in</Top><Left>0in</Left><Height>0.3in</Height><Width>3in</Width>
      </Textbox>
      <Tablix Name=""List"">
        <TablixBody>
          <TablixColumns><TablixColumn><Width>3in</Width></TablixColumn></TablixColumns>
          <TablixRows><TablixRow><Height>0.25in</Height><TablixCells><TablixCell><CellContents>
            <Textbox Name=""Line""><Paragraphs><Paragraph><TextRuns><TextRun><Value>=Fields!Product.Value &amp; "" x"" &amp; Fields!Qty.Value</Value></TextRun></TextRuns></Paragraph></Paragraphs></Textbox>
          </CellContents></TablixCell></TablixCells></TablixRow></TablixRows>
        </TablixBody>
        <TablixColumnHierarchy><TablixMembers><TablixMember /></TablixMembers></TablixColumnHierarchy>
        <TablixRowHierarchy><TablixMembers><TablixMember><Group Name=""Details"" /></TablixMember></TablixMembers></TablixRowHierarchy>
        <DataSetName>Products</DataSetName>
        <Top>1.6in</Top><Left>0in</Left><Height>0.25in</Height><Width>3in</Width>
      </Tablix>");

        [Fact]
        public void AnRdlDataSetOverADataTableShowsItsRowsAndTheCodeBlockRuns()
        {
            var r = NewReport();
            r.Load(new MemoryStream(Encoding.UTF8.GetBytes(DataRdl)));
            r.DataSources[0].Recordset = TalleRenReportTests.Products();
            r.Render();
            Assert.Empty(r.Warnings);
            Assert.NotNull(TalleRenReportTests.FindText(r.BeldaTor.Body.Children, "Chai x2"));
            Assert.NotNull(TalleRenReportTests.FindText(r.BeldaTor.Body.Children, "Cajun Seasoning x1"));
            Assert.NotNull(TalleRenReportTests.FindText(r.BeldaTor.Body.Children, "Total 14"));
        }

        [Fact]
        public void AnExpressionWithAVisualBasicErrorIsAWarningAndNothingRenders()
        {
            var r = NewReport();
            r.Load(new MemoryStream(Encoding.UTF8.GetBytes(Rdl.Replace("=1+2", "=1+"))));
            r.Render();
            // the VB compiler's error, on the report; the report's runtime is not made and no page is generated
            var w = Assert.Single(r.Warnings.Cast<C1.FendaRio.Warning>());
            Assert.Equal("Expression expected.", w.Description);
            Assert.Same(r, w.Source);
            Assert.True(r.IsEmpty);
        }

        [Fact]
        public void ADocumentsTextExpressionsEvaluateAsVisualBasicAndABadOneIsAWarning()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            doc.AddWarningsWhenErrorInScript = true;
            var sum = new RenderText("Sum [2 * 3 + Len(\"abc\")] of [PageCount]");
            var bad = new RenderText("Bad [1 +]");
            doc.Body.Children.Add(sum);
            doc.Body.Children.Add(bad);
            doc.Generate();
            // the generation resolves what needs no page; the page's tags are resolved as the fragment is drawn or
            // exported (HTML here)
            Assert.Equal("Sum 9 of [PageCount]", sum.GetRenderedText());
            var exporter = (C1.FenleVel.Export.HtmlExporter)C1.FenleVel.Export.ExportProviders.RegisteredProviders["html"].NewExporter();
            exporter.Document = doc;
            exporter.ShowOptions = false;
            string file = Path.Combine(Path.GetTempPath(), "s155_expr_" + Guid.NewGuid().ToString("N") + ".html");
            try
            {
                Assert.True(exporter.Export(file));
                string html = File.ReadAllText(file);
                Assert.Contains("Sum 9 of 1", html);
                Assert.Contains("Bad [1 +]", html);
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Contains(doc.Warnings.Cast<C1.FenleVel.Warning>(), w => w.Description.Contains("1 +"));
        }

        [Fact]
        public void AMultiDocumentsUngeneratedDocumentLoadsUpToTheLicenceCheck()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            doc.Body.Children.Add(new RenderText("Not generated yet"));
            var md = PrintDocumentBinaryFormTests.NewMultiDocument();
            md.Items.Add(doc);
            // the stored document is loaded to be generated: the document the loader makes meets its check
            var e = Assert.ThrowsAny<Exception>(() => md.Generate());
            while (e.InnerException != null && !(e is LicenseException))
                e = e.InnerException;
            Assert.IsType<LicenseException>(e);
        }

        [Fact]
        public void AReportOfAnotherNamespaceIsRefused()
        {
            var r = NewReport();
            string other = Rdl.Replace("2008/01/reportdefinition", "1999/01/reportdefinition");
            var e = Assert.ThrowsAny<Exception>(() => r.Load(new MemoryStream(Encoding.UTF8.GetBytes(other))));
            Assert.Contains("1999", e.Message);
        }
    }

    // an RDL 2008 report's free layout, sorting, matrix, external image and chart definition (C1.FendaRio.Rdl2008)
    [Collection("C1PrintDocument")]
    public class FendaRioReportLayoutAndDataTests
    {
        // the test report with its report items replaced by the given ones
        private static string WithItems(string items)
        {
            string rdl = FendaRioReportTests.Rdl;
            return rdl.Substring(0, rdl.IndexOf("<Textbox")) + items + rdl.Substring(rdl.IndexOf("</ReportItems>"));
        }

        private static FendaRioReport Render(string items, DataTable table = null)
        {
            string rdl = WithItems(items);
            if (table != null)
                rdl = rdl.Replace("<Body>", DataSet + "<Body>");
            var r = FendaRioReportTests.NewReport();
            r.Load(new MemoryStream(Encoding.UTF8.GetBytes(rdl)));
            if (table != null)
                r.DataSources[0].Recordset = table;
            r.Render();
            return r;
        }

        private const string DataSet = @"<DataSources><DataSource Name=""DS""><ConnectionProperties><DataProvider>SQL</DataProvider><ConnectString /></ConnectionProperties></DataSource></DataSources>
  <DataSets><DataSet Name=""Products"">
    <Query><DataSourceName>DS</DataSourceName><CommandText>Products</CommandText></Query>
    <Fields><Field Name=""Category""><DataField>Category</DataField></Field><Field Name=""Product""><DataField>Product</DataField></Field><Field Name=""Qty""><DataField>Qty</DataField></Field></Fields>
  </DataSet></DataSets>";

        // a growing text box one inch wide; with many words its text runs over many lines in any font
        private static string Box(string name, string top, int words)
        {
            string text = name + " " + string.Join(" ", Enumerable.Repeat("word", words));
            return @"<Textbox Name=""" + name + @"""><CanGrow>true</CanGrow><Paragraphs><Paragraph><TextRuns><TextRun><Value>" + text +
                @"</Value></TextRun></TextRuns></Paragraph></Paragraphs><Top>" + top + "</Top><Left>0in</Left><Height>0.25in</Height><Width>1in</Width></Textbox>";
        }

        private static RenderText Find(FendaRioReport r, string start)
        {
            return Find(r.BeldaTor.Body.Children, o => o is RenderText t && t.Text.StartsWith(start)) as RenderText;
        }

        private static RenderObject Find(RenderObjectCollection objects, Func<RenderObject, bool> match)
        {
            foreach (RenderObject o in objects)
            {
                var found = match(o) ? o : Find(o.Children, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static double Bottom(RenderObject o)
        {
            return o.Y.Value + o.Height.Value;
        }

        [Fact]
        public void ALineTouchingAGrowingTextBoxIsPushedBelowItWithTheItemUnderTheLine()
        {
            var r = Render(Box("Grow", "0in", 60) +
                @"<Line Name=""Rule""><Top>0.25in</Top><Left>0in</Left><Height>0in</Height><Width>3in</Width></Line>" +
                Box("Below", "0.5in", 0));
            RenderText grow = Find(r, "Grow"), below = Find(r, "Below");
            RenderObject line = Find(r.BeldaTor.Body.Children, o => o is RenderLine);
            Assert.True(grow.Height.Value > 300);
            // the line keeps touching the grown box, the text under it keeps its quarter inch (75 document units) gap
            Assert.Equal(Bottom(grow), line.Y.Value, 3);
            Assert.Equal(line.Y.Value + 75, below.Y.Value, 3);
        }

        [Fact]
        public void AnItemPushedFurtherAfterItWasPlacedPushesTheItemsBelowItAgain()
        {
            // Middle grows and pushes Last; Top, later in the list, grows more and pushes Middle again
            var r = Render(Box("Middle", "0.5in", 20) + Box("Last", "1in", 0) + Box("Top", "0in", 60));
            RenderText top = Find(r, "Top"), middle = Find(r, "Middle"), last = Find(r, "Last");
            Assert.Equal(Bottom(top) + 75, middle.Y.Value, 3);
            Assert.Equal(Bottom(middle) + 75, last.Y.Value, 3);
        }

        [Fact]
        public void ASortedTableOverAnEmptyDataSetRendersWithoutRows()
        {
            string rdl = FendaRioReportTests.DataRdl.Replace("<DataSetName>",
                "<SortExpressions><SortExpression><Value>=Fields!Qty.Value</Value></SortExpression></SortExpressions><DataSetName>");
            var r = FendaRioReportTests.NewReport();
            r.Load(new MemoryStream(Encoding.UTF8.GetBytes(rdl)));
            DataTable empty = TalleRenReportTests.Products();
            empty.Rows.Clear();
            r.DataSources[0].Recordset = empty;
            r.Render();
            Assert.Empty(r.Warnings);
            Assert.NotNull(TalleRenReportTests.FindText(r.BeldaTor.Body.Children, "Total 0"));
            Assert.Null(Find(r, "Chai"));
        }

        [Fact]
        public void ATableInAMatrixCellIsGivenItsDataAndRenders()
        {
            // rows by category, columns by quantity; each body cell holds a table of the products
            string cell = @"<Tablix Name=""Inner""><TablixBody>
          <TablixColumns><TablixColumn><Width>1.5in</Width></TablixColumn></TablixColumns>
          <TablixRows><TablixRow><Height>0.25in</Height><TablixCells><TablixCell><CellContents>
            <Textbox Name=""Line""><Paragraphs><Paragraph><TextRuns><TextRun><Value>=""P:"" &amp; Fields!Product.Value</Value></TextRun></TextRuns></Paragraph></Paragraphs></Textbox>
          </CellContents></TablixCell></TablixCells></TablixRow></TablixRows></TablixBody>
        <TablixColumnHierarchy><TablixMembers><TablixMember /></TablixMembers></TablixColumnHierarchy>
        <TablixRowHierarchy><TablixMembers><TablixMember><Group Name=""Details"" /></TablixMember></TablixMembers></TablixRowHierarchy>
        <DataSetName>Products</DataSetName></Tablix>";
            string header = @"<TablixHeader><Size>1in</Size><CellContents><Textbox Name=""{0}""><Paragraphs><Paragraph><TextRuns><TextRun><Value>={1}</Value></TextRun></TextRuns></Paragraph></Paragraphs></Textbox></CellContents></TablixHeader>";
            string matrix = @"<Tablix Name=""Matrix""><TablixBody>
          <TablixColumns><TablixColumn><Width>1.5in</Width></TablixColumn></TablixColumns>
          <TablixRows><TablixRow><Height>0.25in</Height><TablixCells><TablixCell><CellContents>" + cell + @"</CellContents></TablixCell></TablixCells></TablixRow></TablixRows></TablixBody>
        <TablixColumnHierarchy><TablixMembers><TablixMember><Group Name=""ByQty""><GroupExpressions><GroupExpression>=Fields!Qty.Value</GroupExpression></GroupExpressions></Group>" +
                string.Format(header, "QtyHeader", @"""Qty "" &amp; Fields!Qty.Value") + @"</TablixMember></TablixMembers></TablixColumnHierarchy>
        <TablixRowHierarchy><TablixMembers><TablixMember><Group Name=""ByCategory""><GroupExpressions><GroupExpression>=Fields!Category.Value</GroupExpression></GroupExpressions></Group>" +
                string.Format(header, "CategoryHeader", "Fields!Category.Value") + @"</TablixMember></TablixMembers></TablixRowHierarchy>
        <DataSetName>Products</DataSetName><Top>0in</Top><Left>0in</Left><Height>0.5in</Height><Width>2.5in</Width></Tablix>";
            var r = Render(matrix, TalleRenReportTests.Products());
            Assert.Empty(r.Warnings);
            foreach (string text in new[] { "Drinks", "Sauces", "Qty 1", "Qty 2", "Qty 3", "P:Chai", "P:Chang", "P:Aniseed Syrup", "P:Cajun Seasoning" })
                Assert.NotNull(TalleRenReportTests.FindText(r.BeldaTor.Body.Children, text));
        }

        [Fact]
        public void AnExternalImageGivenByARelativePathIsLoadedFromTheWorkingFolder()
        {
            string name = "s155_" + Guid.NewGuid().ToString("N") + ".png";
            string file = Path.Combine(Environment.CurrentDirectory, name);
            using (var bmp = new System.Drawing.Bitmap(4, 4))
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            try
            {
                var r = Render(@"<Image Name=""Logo""><Source>External</Source><Value>" + name +
                    "</Value><Top>0in</Top><Left>0in</Left><Height>0.5in</Height><Width>1in</Width></Image>");
                var image = (RenderImage)Find(r.BeldaTor.Body.Children, o => o is RenderImage);
                Assert.Equal(new System.Drawing.Size(4, 4), image.Image.Size);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AChartsDerivedSeriesFormulaAndCollectedPieSettingsLoadAndSaveBack()
        {
            string chart = @"<Chart Name=""Sales"">
        <ChartCategoryHierarchy><ChartMembers><ChartMember><Label /></ChartMember></ChartMembers></ChartCategoryHierarchy>
        <ChartSeriesHierarchy><ChartMembers><ChartMember><Label>Qty</Label></ChartMember></ChartMembers></ChartSeriesHierarchy>
        <ChartData>
          <ChartSeriesCollection><ChartSeries Name=""Qty""><ChartDataPoints><ChartDataPoint><ChartDataPointValues><Y>=Sum(Fields!Qty.Value)</Y></ChartDataPointValues></ChartDataPoint></ChartDataPoints>
            <CustomProperties><CustomProperty><Name>CollectedStyle</Name><Value>SingleSlice</Value></CustomProperty><CustomProperty><Name>CollectedToolTip</Name><Value>Others</Value></CustomProperty></CustomProperties>
          </ChartSeries></ChartSeriesCollection>
          <ChartDerivedSeriesCollection><ChartDerivedSeries>
            <ChartSeries Name=""Middle""><ChartDataPoints><ChartDataPoint><ChartDataPointValues><Y>=0</Y></ChartDataPointValues></ChartDataPoint></ChartDataPoints></ChartSeries>
            <SourceChartSeriesName>Qty</SourceChartSeriesName><DerivedSeriesFormula>Median</DerivedSeriesFormula>
          </ChartDerivedSeries></ChartDerivedSeriesCollection>
        </ChartData>
        <ChartAreas><ChartArea Name=""Default"" /></ChartAreas>
        <DataSetName>Products</DataSetName><Top>0in</Top><Left>0in</Left><Height>2in</Height><Width>3in</Width>
      </Chart>";
            string rdl = WithItems(chart);
            var r = FendaRioReportTests.NewReport();
            r.Load(new MemoryStream(Encoding.UTF8.GetBytes(rdl)));
            var data = ((Chart)r.Body.ReportItems[0]).ChartData;
            Assert.Equal(ChartFormula.Median, data.DerivedSeries[0].Formula);
            Assert.Equal(ChartCollectedStyle.SingleSlice, data.Series[0].CustomProperties.Pie.CollectedStyle.Value);
            Assert.Equal("Others", data.Series[0].CustomProperties.Pie.CollectedToolTip.ToString());

            var saved = new MemoryStream();
            r.Save(saved);
            string xml = Encoding.UTF8.GetString(saved.ToArray());
            Assert.Contains("<DerivedSeriesFormula>Median</DerivedSeriesFormula>", xml);
            Assert.DoesNotContain("<ChartFormulaParameters>", xml);
        }

        // members of type RdlEnum<T> are read and written through the converter named on their fields
        // (the chart is not rendered: Mono's chart control has no border skin)
        [Fact]
        public void ABoldCentredTextBoxAndALineSeriesLoadRenderAndSaveBack()
        {
            string textbox = @"<Textbox Name=""Bold""><Paragraphs><Paragraph><TextRuns><TextRun><Value>Bold</Value><Style><FontWeight>Bold</FontWeight></Style></TextRun></TextRuns>
          <Style><TextAlign>Center</TextAlign></Style></Paragraph></Paragraphs><Top>0in</Top><Left>0in</Left><Height>0.5in</Height><Width>3in</Width></Textbox>";
            string chart = @"<Chart Name=""Sales"">
        <ChartData><ChartSeriesCollection><ChartSeries Name=""Qty""><ChartDataPoints><ChartDataPoint><ChartDataPointValues><Y>=1</Y></ChartDataPointValues></ChartDataPoint></ChartDataPoints>
          <Type>Line</Type></ChartSeries></ChartSeriesCollection></ChartData>
        <ChartAreas><ChartArea Name=""Default"" /></ChartAreas><Top>1in</Top><Left>0in</Left><Height>2in</Height><Width>3in</Width>
      </Chart>";
            RenderText bold = Find(Render(textbox), "Bold");
            Assert.True(bold.Style.Font.Bold);
            Assert.Equal(AlignHorzEnum.Center, bold.Style.TextAlignHorz);

            var r = FendaRioReportTests.NewReport();
            r.Load(new MemoryStream(Encoding.UTF8.GetBytes(WithItems(textbox + chart))));
            var saved = new MemoryStream();
            r.Save(saved);
            string xml = Encoding.UTF8.GetString(saved.ToArray());
            foreach (string element in new[] { "<FontWeight>Bold</FontWeight>", "<TextAlign>Center</TextAlign>", "<Type>Line</Type>" })
                Assert.Contains(element, xml);
            var again = FendaRioReportTests.NewReport();
            again.Load(new MemoryStream(saved.ToArray()));
            var paragraph = ((Textbox)again.Body.ReportItems[0]).Paragraphs[0];
            Assert.Equal(FontWeight.Bold, paragraph.TextRuns[0].Style.FontWeight.Value);
            Assert.Equal(TextAlign.Center, paragraph.Style.TextAlign.Value);
            Assert.Equal(ChartSeriesType.Line, ((Chart)again.Body.ReportItems[1]).ChartData.Series[0].Type.Value);
        }
    }
}
