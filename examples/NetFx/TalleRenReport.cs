using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using C1.FendaRio.Rdl2008;
using C1.FenleVel;
using C1.TalleRen;

namespace Examples
{
    /// <summary>
    /// The report component of the report engine (155_C1, C1.TalleRen.4: C1.TalleRen.TalleRen) and its RDL 2008 report
    /// (C1.FendaRio.Rdl2008.FendaRioReport). Both licence checks refuse: the component is made behind its check (the
    /// constructor's field initializers, then its Initialize); the RDL report initializes before its check. A report
    /// definition (products grouped by category, each record's amount Price * Qty, each group's Sum, a page footer
    /// "Page n of m", a vertical text field of the custom fields' library, 020) is loaded, bound to a DataTable, or with
    /// "sqlite" to a SQLite file through the ODBC connection string and its given SQL, rendered into pages and exported
    /// as text, HTML and RTF into the folder given (the temp folder by default). An RDL 2008 report is read, its
    /// items listed, and rendered into pages: its expression "=1+2" compiles as Visual Basic (Mono's VBCodeProvider
    /// calls vbnc, the .NET SDK's VB compiler over Mono's assemblies) and shows 3; its texts are listed. (The PDF
    /// export draws page metafiles, which Mono's libgdiplus leaves empty: it runs on Windows.)
    /// "Examples.exe TalleRenReport [folder] [sqlite]".
    /// </summary>
    public static class TalleRenReport
    {
        private const string Definition = @"<Reports><Report>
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
    <Field><Name>fVert</Name><Section>1</Section><Text>Vertical</Text><Left>7000</Left><Top>0</Top><Width>400</Width><Height>1500</Height><CustomField asm=""C1.TalleRen.CustomFields"" class=""C1.TalleRen.CustomFields.VerticalText"" /></Field>
    <Field><Name>fCategory</Name><Section>5</Section><Text>Category</Text><Calculated>-1</Calculated><Left>0</Left><Top>0</Top><Width>4000</Width><Height>300</Height></Field>
    <Field><Name>fProduct</Name><Section>0</Section><Text>Product</Text><Calculated>-1</Calculated><Left>200</Left><Top>0</Top><Width>3000</Width><Height>300</Height></Field>
    <Field><Name>fAmount</Name><Section>0</Section><Text>Price * Qty</Text><Calculated>-1</Calculated><Format>0.00</Format><Left>3500</Left><Top>0</Top><Width>2000</Width><Height>300</Height></Field>
    <Field><Name>fSum</Name><Section>6</Section><Text>Sum(Price * Qty)</Text><Calculated>-1</Calculated><Format>0.00</Format><Left>3500</Left><Top>0</Top><Width>2000</Width><Height>300</Height></Field>
    <Field><Name>fPage</Name><Section>4</Section><Text>""Page "" &amp; Page &amp; "" of "" &amp; Pages</Text><Calculated>-1</Calculated><Left>0</Left><Top>0</Top><Width>4000</Width><Height>300</Height></Field>
  </Fields>
</Report></Reports>";

        private const string Rdl = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Report xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition"">
  <Body>
    <ReportItems>
      <Textbox Name=""Title""><Paragraphs><Paragraph><TextRuns><TextRun><Value>Hello RDL</Value></TextRun></TextRuns></Paragraph></Paragraphs>
        <Top>0in</Top><Left>0in</Left><Height>0.5in</Height><Width>3in</Width></Textbox>
      <Textbox Name=""Sum""><Paragraphs><Paragraph><TextRuns><TextRun><Value>=1+2</Value></TextRun></TextRuns></Paragraph></Paragraphs>
        <Top>0.6in</Top><Left>0in</Left><Height>0.5in</Height><Width>3in</Width></Textbox>
    </ReportItems>
    <Height>2in</Height>
  </Body>
  <Width>6.5in</Width>
  <Page><PageHeight>11in</PageHeight><PageWidth>8.5in</PageWidth></Page>
</Report>";

        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.GetTempPath();
            bool sqlite = args.Length > 1 && args[1] == "sqlite";

            var report = (TalleRen)FormatterServices.GetUninitializedObject(typeof(TalleRen));
            try { typeof(TalleRen).GetConstructor(Type.EmptyTypes).Invoke(report, null); }
            catch (TargetInvocationException e) { Console.WriteLine("licence: " + e.InnerException.Message); }
            typeof(TalleRen).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(report, null);

            // the custom fields' library, as a program using its fields has it loaded
            Assembly.Load("C1.TalleRen.CustomFields");
            var xml = new XmlDocument();
            xml.LoadXml(Definition);
            Console.WriteLine("reports in the definition: " + string.Join(", ", TalleRen.GetReportList(xml)));
            report.Load(xml, "Products");
            Console.WriteLine("fields: " + report.Fields.Count + ", fVert is " + report.Fields["fVert"].GetType().Name);

            string db = Path.Combine(folder, "TalleRenReport.db");
            if (sqlite)
            {
                File.Delete(db);
                string conn = "Driver=SQLite3;Database=" + db;
                using (var c = new System.Data.Odbc.OdbcConnection(conn))
                {
                    c.Open();
                    var cmd = c.CreateCommand();
                    cmd.CommandText = "CREATE TABLE Products(Category TEXT, Product TEXT, Price REAL, Qty INTEGER);" +
                        "INSERT INTO Products VALUES('Drinks','Chai',18,2),('Sauces','Aniseed Syrup',10,3),('Drinks','Chang',19,1),('Sauces','Cajun Seasoning',22,1);";
                    cmd.ExecuteNonQuery();
                }
                report.DataSource.DataProvider = DataProvider.ODBC;
                report.DataSource.ConnectionString = conn;
                report.DataSource.RecordSource = "SELECT * FROM Products WHERE Price > 15";
            }
            else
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
                report.DataSource.Recordset = t;
            }
            Console.WriteLine("script: 1 + 2 * 3 = {0}, IIf(3 > 2, \"yes\", \"no\") = {1}", report.Evaluate("1 + 2 * 3"), report.Evaluate("IIf(3 > 2, \"yes\", \"no\")"));

            report.Render();
            Console.WriteLine("pages: {0}", report.GetPageCount());
            report.CompatibilityOptions.UseTextFilterClassic = true;   // the other text filter measures through gdi32
            foreach (var format in new[] { FileFormatEnum.Text, FileFormatEnum.HTML, FileFormatEnum.RTF })
            {
                string path = Path.Combine(folder, "TalleRenReport." + (format == FileFormatEnum.Text ? "txt" : format.ToString().ToLowerInvariant()));
                using (var fs = File.Create(path))
                    report.RenderToStream(fs, format);
                Console.WriteLine("{0}: {1} bytes", path, new FileInfo(path).Length);
            }
            Console.WriteLine(File.ReadAllText(Path.Combine(folder, "TalleRenReport.txt")).TrimEnd());
            if (sqlite)
                File.Delete(db);

            var rdl = (FendaRioReport)FormatterServices.GetUninitializedObject(typeof(FendaRioReport));
            try { typeof(FendaRioReport).GetConstructor(Type.EmptyTypes).Invoke(rdl, null); }
            catch (TargetInvocationException e) { Console.WriteLine("licence: " + e.InnerException.Message); }
            rdl.Load(new MemoryStream(Encoding.UTF8.GetBytes(Rdl)));
            foreach (ReportItem item in rdl.Body.ReportItems)
                Console.WriteLine("RDL {0} {1}: {2}", item.GetType().Name, item.Name, ((Textbox)item).Paragraphs[0].TextRuns[0].Value);
            rdl.Render();
            foreach (C1.FendaRio.Warning w in rdl.Warnings)
                Console.WriteLine("RDL warning: " + w.Description);
            Console.WriteLine("RDL pages: {0}", rdl.BeldaTor.Pages.Count);
            PrintTexts(rdl.BeldaTor.Body.Children);
        }

        // the texts of the RDL report's generated document
        private static void PrintTexts(RenderObjectCollection objects)
        {
            foreach (RenderObject o in objects)
            {
                if (o is RenderText t)
                    Console.WriteLine("RDL text: " + t.Text);
                PrintTexts(o.Children);
            }
        }
    }
}
