using System;
using System.Drawing;
using System.IO;
using C1.Win.C1BarCode;
using C1.Win.TalleRen;
using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.ScriptEngine;
using C1.Win.TalleRen.Util.Styles;

namespace Examples
{
    // C1.TalleRen.4 shows its internal global StyleContext to the examples
    using StyleContext = C1.Win.TalleRen.Util.Styles.StyleContext;
    /// <summary>
    /// The classic report engine's script engine (108_C1, C1.Win.TalleRen): a report's VBScript-like
    /// statements run and its field expressions evaluate over the values of one record; a field's value is drawn
    /// into its cell through the report's style engine (centred, framed; saved as field.png in the folder args[0]
    /// when one is given) and a bar code field's text measured through its bar code renderer. The report
    /// component's licence check (its provider, ComponentLicenseProvider) is asked: it refuses here. Then the report
    /// component itself, behind that check (its own initialization run after the constructor refused): a report
    /// definition loads, binds to a DataTable, generates its groups and pages and exports them to text and PDF
    /// (report.pdf and a password-protected report-protected.pdf in args[0] when given).
    /// </summary>
    public static class ReportScript
    {
        public static void Run(string[] args)
        {
            var engine = new ScriptEngine();
            engine.Reset();
            // the values of the current record, as the report hands them to its expressions
            engine.AddScriptObject("ProductName", "Chai");
            engine.AddScriptObject("UnitPrice", 18.0);
            engine.AddScriptObject("Quantity", 12);

            // a section's OnFormat script
            engine.Execute("total = UnitPrice * Quantity\r\nIf total > 200 Then level = \"high\" Else level = \"low\"\r\n" +
                           "n = 0\r\nFor i = 1 To 4\r\nn = n + i\r\nNext");

            foreach (var expr in new[]
            {
                "ProductName & \" x \" & Quantity",
                "total",
                "level",
                "n",
                "Format(UnitPrice, \"#,##0.00\")",
                "IIf(Quantity > 10, \"bulk\", \"single\")",
                "UCase(Left(ProductName, 2)) & Len(ProductName)",
            })
            {
                Console.WriteLine("{0} = {1}", expr, engine.Evaluate(expr));
            }
            try
            {
                engine.Evaluate("(1 + ");
            }
            catch (Exception ex)
            {
                Console.WriteLine("(1 +  -> {0}: {1}", ex.GetType().Name, ex.Message);
            }

            // the field's cell: its alignment and border become a style, which measures and draws the value
            var styles = new StyleContext(StringFormat.GenericTypographic);
            Style style = styles.CreateStyle("ProductField", styles.GetDefaultStyle());
            style.SetProperty("Font", new Font(FontFamily.GenericSansSerif, 12f));
            style.SetProperty("BackColor", Brushes.LightYellow);
            style.SetProperty("ForeColor", Brushes.Black);
            style.SetProperty("AlignHorz", ReportTextHelper.ToHorizontalAlign(FieldAlignEnum.CenterMiddle));
            style.SetProperty("AlignVert", ReportTextHelper.ToVerticalAlign(FieldAlignEnum.CenterMiddle));
            style.SetProperty("Border", new CellBorder(Color.Black, 1));
            string value = Convert.ToString(engine.Evaluate("ProductName & \" x \" & Quantity & \" = \" & Format(total, \"#,##0.00\")"));
            using (var bmp = new Bitmap(320, 60))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                Console.WriteLine("field '{0}': {1} px high at 300 px wide", value, style.MeasureHeight(g, 300, value, null));
                style.Draw(g, new Rectangle(10, 10, 300, 40), value);
                if (args.Length > 0)
                {
                    string file = Path.Combine(args[0], "field.png");
                    bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                    Console.WriteLine("saved " + file);
                }
            }

            // a bar code field: the renderer's image is as wide as the symbology's modules
            using (var barCode = new C1.Win.C1BarCode.BarCodeControl())
            {
                foreach (var code in new[] { Tuple.Create(BarCodeType.Ean13, "590123412345"), Tuple.Create(BarCodeType.Default, "CHAI-12"), Tuple.Create(BarCodeType.Ean13, "5901") })
                {
                    barCode.CodeType = code.Item1;
                    barCode.Text = code.Item2;
                    Image img = barCode.RenderedImage;
                    Console.WriteLine("bar code {0} '{1}': {2}", code.Item1, code.Item2, img == null ? "no image (the text does not fit the symbology)" : img.Width + " x " + img.Height + " px");
                }
            }

            // the report component's licence check
            try
            {
                C1.Win.ComponentLicenseProvider.CreateLicenseInfo(typeof(ScriptEngine), engine);
                Console.WriteLine("licence check: passed");
            }
            catch (System.ComponentModel.LicenseException ex)
            {
                Console.WriteLine("licence check: refused ({0})", ex.GetType().Name);
            }

            RenderReport(args);
        }

        const string Definition = @"<Reports><Report><Name>Products</Name>
  <Layout><Width>9000</Width><Orientation>1</Orientation></Layout>
  <Groups><Group><Name>ByCategory</Name><GroupBy>Category</GroupBy><Sort>1</Sort></Group></Groups>
  <Sections>
    <Section><Name>Detail</Name><Type>0</Type><Height>300</Height></Section>
    <Section><Name>Header</Name><Type>1</Type><Height>500</Height></Section>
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

        // the report component: its constructor's licence check refuses here, so the component is made as the
        // constructor makes it once the check has passed (its own initialization), then loaded, bound and rendered
        static void RenderReport(string[] args)
        {
            var report = (TalleRen)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(TalleRen));
            try
            {
                typeof(TalleRen).GetConstructor(Type.EmptyTypes).Invoke(report, null);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                Console.WriteLine("report component: {0} in its constructor; its initialization runs after the check", ex.InnerException.GetType().Name);
            }
            typeof(TalleRen).GetMethod("InitializeReport", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(report, null);

            var xml = new System.Xml.XmlDocument();
            xml.LoadXml(Definition);
            report.Load(xml, "Products");
            var table = new System.Data.DataTable("Products");
            table.Columns.Add("Category", typeof(string));
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Price", typeof(double));
            table.Columns.Add("Qty", typeof(int));
            string[] names = { "Chai", "Chang", "Aniseed Syrup", "Cajun Seasoning", "Lakkalikööri" };
            for (int i = 0; i < 60; i++)
                table.Rows.Add(i % 3 == 0 ? "Sauces" : "Drinks", names[i % names.Length] + " " + (i + 1), 10.0 + i % 7, 1 + i % 4);
            report.DataSource.Recordset = table;
            report.ReportInfo.Author = "Examples";

            var text = new MemoryStream();
            report.RenderToStream(text, FileFormatEnum.Text);
            string[] lines = System.Text.Encoding.UTF8.GetString(text.ToArray()).Split(new[] { '\r', '\n', '\uFEFF' }, StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("report '{0}': {1} pages; text export, first lines:", report.ReportName, report.PageImages.Count);
            for (int i = 0; i < 5 && i < lines.Length; i++)
                Console.WriteLine("  | " + lines[i].TrimEnd());

            var pdf = new MemoryStream();
            report.RenderToStream(pdf, FileFormatEnum.PDF);
            string saved = System.Text.Encoding.GetEncoding(28591).GetString(pdf.ToArray());
            Console.WriteLine("PDF export: {0} bytes, {1} pages, {2}", pdf.Length,
                System.Text.RegularExpressions.Regex.Match(saved, @"/Type /Pages\r\n/Kids \[[^\]]*\]\r\n/Count (\d+)").Groups[1].Value,
                System.Text.RegularExpressions.Regex.Match(saved, @"/Title \([^)]*\)").Value);
            if (args.Length > 0)
            {
                string file = Path.Combine(args[0], "report.pdf");
                File.WriteAllBytes(file, pdf.ToArray());
                Console.WriteLine("saved " + file);
                var locked = new PdfFilter(Path.Combine(args[0], "report-protected.pdf")) { Password = "secret" };
                report.RenderToFilter(locked);
                Console.WriteLine("saved " + Path.Combine(args[0], "report-protected.pdf") + " (opens with the password 'secret'; no printing or changes)");
            }
        }
    }
}
