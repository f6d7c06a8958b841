using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using C1.Win.TalleRen.Design;
using C1.Win.TalleRen.Util.ScriptEngine;
using Xunit;

namespace NetFx.Tests
{
    // the classic report engine's script engine (C1.Win.TalleRen): report expressions and statements
    public class ReportScriptEngineTests
    {
        private static ScriptEngine Engine()
        {
            var e = new ScriptEngine();
            e.Reset();
            e.AddScriptObject("ProductName", "Chai");
            e.AddScriptObject("UnitPrice", 18.0);
            e.AddScriptObject("Quantity", 12);
            return e;
        }

        [Fact]
        public void FieldExpressionsEvaluateOverTheRecord()
        {
            var e = Engine();
            Assert.Equal(216.0, Convert.ToDouble(e.Evaluate("UnitPrice * Quantity")));
            Assert.Equal(14.0, Convert.ToDouble(e.Evaluate("2 + 3 * 4")));
            Assert.Equal("Chai x 12", e.Evaluate("ProductName & \" x \" & Quantity"));
            Assert.Equal("bulk", e.Evaluate("IIf(Quantity > 10, \"bulk\", \"single\")"));
            Assert.Equal("CH4", e.Evaluate("UCase(Left(ProductName, 2)) & Len(ProductName)"));
            Assert.Equal("\r\n", e.Evaluate("vbCrLf"));
            // names are not case-sensitive
            Assert.Equal("Chai", e.Evaluate("productname"));
        }

        [Fact]
        public void ScriptStatementsSetVariablesThatExpressionsRead()
        {
            var e = Engine();
            e.Execute("total = UnitPrice * Quantity\r\n" +
                      "If total > 200 Then level = \"high\" Else level = \"low\"\r\n" +
                      "n = 0\r\nFor i = 1 To 4\r\nn = n + i\r\nNext\r\n" +
                      "Dim k\r\nk = 1: k = k * 3");
            Assert.Equal("high", e.Evaluate("level"));
            Assert.Equal(10.0, Convert.ToDouble(e.Evaluate("n")));
            Assert.Equal(3.0, Convert.ToDouble(e.Evaluate("k")));

            e.Execute("If Quantity < 5 Then\r\nsize = \"small\"\r\nElseIf Quantity < 20 Then\r\nsize = \"medium\"\r\nElse\r\nsize = \"large\"\r\nEnd If");
            Assert.Equal("medium", e.Evaluate("size"));
        }

        [Fact]
        public void ErrorsAreReported()
        {
            var e = Engine();
            Assert.Throws<ArgumentException>(() => e.Evaluate("(1 + "));
            // a variable read before it is set
            Assert.Throws<ScriptException>(() => e.Evaluate("neverSet + 1"));
            // a constant takes one value
            e.Execute("Const rate = 3");
            Assert.Equal(3.0, Convert.ToDouble(e.Evaluate("rate")));
            Assert.Throws<ScriptException>(() => e.Execute("rate = 4"));
        }

        [Fact]
        public void TwoSingleLineIfsOnConsecutiveLinesRun()
        {
            var e = Engine();
            e.Execute("If Quantity > 10 Then a = 1\r\nIf Quantity > 5 Then b = 2");
            Assert.Equal(1.0, Convert.ToDouble(e.Evaluate("a")));
            Assert.Equal(2.0, Convert.ToDouble(e.Evaluate("b")));
        }

        [Fact]
        public void AscUnaryMinusAndStructMembersEvaluate()
        {
            var e = Engine();
            Assert.Equal(53, Convert.ToInt32(e.Evaluate("Asc(\"5\")")));
            Assert.Equal(-12.0, Convert.ToDouble(e.Evaluate("-Quantity")));
            using (var pic = new System.Drawing.Bitmap(10, 20))
            {
                e.AddScriptObject("pic", pic);
                Assert.Equal(20, Convert.ToInt32(e.Evaluate("pic.Size.Height")));
            }
        }

        [Fact]
        public void ANumberEndingInItsExponentIsASyntaxError()
        {
            Assert.Throws<ArgumentException>(() => Engine().Evaluate("1e"));
        }
    }

    // the script property editor of the report's OnFormat/OnPrint scripts: a modal form edits the text
    public class ReportScriptEditorTests
    {
        private class Context : ITypeDescriptorContext
        {
            public object Instance { get; set; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type serviceType) { return null; }
        }

        // shows the editor's modal form, lets the timer type a script and close it with the given result
        private static object Edit(object value, string typed, DialogResult result, out string shown)
        {
            string seen = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<ScriptEditorForm>().FirstOrDefault();
                if (form == null) return;
                timer.Stop();
                seen = form.Script;
                form.Script = typed;
                form.DialogResult = result;
            };
            timer.Start();
            var ctx = new Context { Instance = new object(), PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Control))["Text"] };
            object edited = new ScriptEditor().EditValue(ctx, null, value);
            timer.Dispose();
            shown = seen;
            return edited;
        }

        [Fact]
        public void OkGivesTheEditedScriptCancelKeepsTheOld()
        {
            var editor = new ScriptEditor();
            var ctx = new Context { Instance = new object(), PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Control))["Text"] };
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, editor.GetEditStyle(ctx));
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.None, editor.GetEditStyle(null));

            string shown;
            Assert.Equal("Detail.Visible = True", Edit("x = 1", "Detail.Visible = True", DialogResult.OK, out shown));
            Assert.Equal("x = 1", shown);
            Assert.Equal("x = 1", Edit("x = 1", "y = 2", DialogResult.Cancel, out shown));
            // without an instance there is nothing to edit: no form opens
            Assert.Equal("z", editor.EditValue(new Context(), null, "z"));
        }
    }
}

namespace NetFx.Tests
{
    using System.Drawing;
    using C1.Win.TalleRen;
    using C1.Win.TalleRen.Util;
    using C1.Win.TalleRen.Util.Styles;

    // the report's style engine: a field's alignment becomes its style, which measures and draws its cell
    public class ReportStyleTests
    {
        // the columns and rows of the bitmap where ink other than white was drawn
        private static Rectangle Ink(Bitmap bmp, Rectangle within)
        {
            int x0 = int.MaxValue, y0 = int.MaxValue, x1 = -1, y1 = -1;
            for (int y = within.Top; y < within.Bottom; y++)
                for (int x = within.Left; x < within.Right; x++)
                    if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                    {
                        x0 = Math.Min(x0, x); y0 = Math.Min(y0, y); x1 = Math.Max(x1, x); y1 = Math.Max(y1, y);
                    }
            return x1 < 0 ? Rectangle.Empty : Rectangle.FromLTRB(x0, y0, x1 + 1, y1 + 1);
        }

        private static Style FieldStyle(StyleContext ctx, FieldAlignEnum align)
        {
            Style s = ctx.CreateStyle("f" + (int)align, ctx.GetDefaultStyle());
            s.SetProperty("Font", new Font(FontFamily.GenericSansSerif, 10f));
            s.SetProperty("BackColor", Brushes.White);
            s.SetProperty("ForeColor", Brushes.Black);
            s.SetProperty("AlignHorz", ReportTextHelper.ToHorizontalAlign(align));
            s.SetProperty("AlignVert", ReportTextHelper.ToVerticalAlign(align));
            return s;
        }

        [Fact]
        public void AFieldsAlignmentPlacesItsTextInTheCell()
        {
            var ctx = new StyleContext(StringFormat.GenericTypographic);
            var cell = new Rectangle(0, 0, 300, 60);
            Rectangle Draw(FieldAlignEnum align)
            {
                using (var bmp = new Bitmap(cell.Width, cell.Height))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    FieldStyle(ctx, align).Draw(g, cell, "Chai");
                    return Ink(bmp, cell);
                }
            }
            Rectangle leftTop = Draw(FieldAlignEnum.LeftTop);
            Rectangle center = Draw(FieldAlignEnum.CenterMiddle);
            Rectangle rightBottom = Draw(FieldAlignEnum.RightBottom);
            Assert.False(leftTop.IsEmpty);
            Assert.True(leftTop.Left < 20 && leftTop.Top < 20, leftTop.ToString());
            Assert.True(Math.Abs((center.Left + center.Right) / 2 - 150) < 15 && Math.Abs((center.Top + center.Bottom) / 2 - 30) < 10, center.ToString());
            Assert.True(rightBottom.Right > 280 && rightBottom.Bottom > 45, rightBottom.ToString());
        }

        [Fact]
        public void WrappedTextNeedsMoreHeightAndABorderFramesTheCell()
        {
            var ctx = new StyleContext(StringFormat.GenericTypographic);
            Style s = FieldStyle(ctx, FieldAlignEnum.LeftTop);
            using (var bmp = new Bitmap(200, 200))
            using (var g = Graphics.FromImage(bmp))
            {
                int one = s.MeasureHeight(g, 200, "Chai", null);
                int many = s.MeasureHeight(g, 200, string.Join(" ", Enumerable.Repeat("Chang Aniseed Syrup", 8)), null);
                Assert.True(one > 0);
                Assert.True(many > 3 * one, one + " / " + many);
                // a field rotated up measures its text's width as its height
                s.SetProperty("Direction", ReportTextHelper.ToTextDirection(TextDirectionEnum.Up));
                Assert.True(s.MeasureHeight(g, 200, "Chang Aniseed Syrup", null) > 2 * one);
                s.SetProperty("Direction", ShadowKind.Normal);

                // a two-pixel red border around the cell, text inside it
                s.SetProperty("Border", new CellBorder(Color.Red, 2));
                g.Clear(Color.White);
                s.Draw(g, new Rectangle(10, 10, 100, 40), "Chai");
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(10, 30).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(109, 30).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(60, 49).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(8, 30).ToArgb());
                Assert.False(Ink(bmp, new Rectangle(12, 12, 96, 36)).IsEmpty);
            }
        }

        [Fact]
        public void AStyleThatDisplaysNothingDrawsAndMeasuresNoText()
        {
            var ctx = new StyleContext(StringFormat.GenericTypographic);
            Style s = FieldStyle(ctx, FieldAlignEnum.LeftTop);
            s.SetProperty("Display", FillKind.None);
            using (var bmp = new Bitmap(200, 100))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                s.Draw(g, new Rectangle(0, 0, 200, 100), "Chai");
                Assert.True(Ink(bmp, new Rectangle(0, 0, 200, 100)).IsEmpty);
                Assert.Equal(s.MeasureHeight(g, 200, "", null), s.MeasureHeight(g, 200, "Chai", null));
            }
        }
    }
}

namespace NetFx.Tests
{
    using System.Drawing;
    using C1.Win.C1BarCode;

    // the bar code renderer a report field's bar code draws through
    public class ReportBarCodeTests
    {
        // draws the EAN encoder's bars into a bitmap, one pixel a module
        private class EanProbe : EanEncoderBase
        {
            public EanProbe(BarCodeControl owner) : base(owner) { }
            public int Draw(Graphics g, string text) { return DrawBarCode(g, Brushes.Black, text); }
        }

        private static string Code(string[] set, string modules, int at)
        {
            return Array.IndexOf(set, modules.Substring(at, 7)).ToString();
        }

        [Fact]
        public void Ean13BarsCarryTheDigitsAndTheirCheckDigit()
        {
            using (var ctl = new BarCodeControl())
            using (var bmp = new Bitmap(120, 50))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                int width = new EanProbe(ctl).Draw(g, "590123412345");
                Assert.Equal(95, width);
                var modules = new string(Enumerable.Range(0, 95).Select(x => bmp.GetPixel(x, 20).ToArgb() == Color.Black.ToArgb() ? '1' : '0').ToArray());
                Assert.StartsWith("101", modules);
                Assert.Equal("01010", modules.Substring(45, 5));
                Assert.EndsWith("101", modules);

                string[] odd = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
                string[] right = { "1110010", "1100110", "1101100", "1000010", "1011100", "1001110", "1010000", "1000100", "1001000", "1110100" };
                string[] even = right.Select(r => new string(r.Reverse().ToArray())).ToArray();
                string left = "", parity = "";
                for (int i = 0; i < 6; i++)
                {
                    string m = modules.Substring(3 + 7 * i, 7);
                    bool isOdd = Array.IndexOf(odd, m) >= 0;
                    left += Array.IndexOf(isOdd ? odd : even, m);
                    parity += isOdd ? "o" : "e";
                }
                string rightDigits = string.Concat(Enumerable.Range(0, 6).Select(i => Code(right, modules, 50 + 7 * i)));
                Assert.Equal("901234", left);
                // the leading 5 is carried by the parity of the left-hand digits
                Assert.Equal("oeeooe", parity);
                Assert.Equal("123457", rightDigits);
            }
        }

        private class Ean8Probe : Ean8Encoder
        {
            public Ean8Probe(BarCodeControl owner) : base(owner) { }
            public int Draw(Graphics g, string text) { return DrawBarCode(g, Brushes.Black, text); }
        }

        [Fact]
        public void Ean8BarsCarryTheEan8CheckDigit()
        {
            using (var ctl = new BarCodeControl())
            using (var bmp = new Bitmap(80, 50))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                Assert.Equal(67, new Ean8Probe(ctl).Draw(g, "1234567"));
                var modules = new string(Enumerable.Range(0, 67).Select(x => bmp.GetPixel(x, 20).ToArgb() == Color.Black.ToArgb() ? '1' : '0').ToArray());
                string[] right = { "1110010", "1100110", "1101100", "1000010", "1011100", "1001110", "1010000", "1000100", "1001000", "1110100" };
                // weights 3,1,3,1,3,1,3: 3+2+9+4+15+6+21 = 60, check digit 0
                Assert.Equal("5670", string.Concat(Enumerable.Range(0, 4).Select(i => Code(right, modules, 36 + 7 * i))));
            }
        }

        [Fact]
        public void EachCodeTypeGivesItsWidthAndBadTextNoImage()
        {
            using (var ctl = new BarCodeControl())
            {
                int Width(BarCodeType type, string text)
                {
                    ctl.CodeType = type;
                    ctl.Text = text;
                    Image img = ctl.RenderedImage;
                    return img == null ? -1 : img.Width;
                }
                // one narrow module a pixel, wide bars two
                Assert.Equal(95, Width(BarCodeType.Ean13, "590123412345"));
                Assert.Equal(95, Width(BarCodeType.UpcA, "03600029145"));
                Assert.Equal(67, Width(BarCodeType.Ean8, "9638507"));
                Assert.Equal(128, Width(BarCodeType.PostNet, "12345"));
                Assert.Equal(51, Width(BarCodeType.Default, "AB"));        // Code 39: *AB*
                Assert.Equal(73, Width(BarCodeType.Code39, "TEST"));       // Code 93 with its two check characters
                Assert.Equal(79, Width(BarCodeType.Alternate1, "Chai"));   // Code 128: start, 4, check, stop
                Assert.Equal(50, Width(BarCodeType.Alternate2, "12345"));  // interleaved 2 of 5, a zero in front
                Assert.Equal(71, Width(BarCodeType.Alternate3, "A40156B"));// Codabar

                // text a symbology cannot carry draws nothing
                Assert.Equal(-1, Width(BarCodeType.Ean13, "59012341234"));
                Assert.Equal(-1, Width(BarCodeType.Default, "a*b"));
                Assert.Equal(-1, Width(BarCodeType.Alternate2, "12A4"));
                Assert.Throws<ArgumentException>(() => ctl.BarNarrow = 0);

                // a quarter turn swaps the image's sides
                ctl.CodeType = BarCodeType.Ean8;
                ctl.Text = "9638507";
                ctl.Rotation = BarCodeChecksum.Option2;
                Assert.Equal(new Size(40, 67), ctl.RenderedImage.Size);
            }
        }
    }
}

namespace NetFx.Tests
{
    // the report component's licence provider: its licence core holds no licence here, so the component's check refuses
    public class ReportLicenceTests
    {
        [Fact]
        public void TheProviderGrantsNoLicence()
        {
            Assert.Throws<LicenseException>(() => C1.Win.ComponentLicenseProvider.CreateLicenseInfo(typeof(ReportLicenceTests), this));
            Assert.Throws<LicenseException>(() => C1.Win.ComponentLicenseProvider.CreateLicenseInfoWithKey(typeof(ReportLicenceTests), this, "any key"));
            Assert.Null(new C1.Win.ComponentLicenseProvider().GetLicense(LicenseManager.CurrentContext, typeof(ReportLicenceTests), this, false));
            Assert.False(C1.Win.ComponentLicenseProvider.CreateProductLicense("TR").IsValid);
        }
    }
}

// The report model's tests
namespace NetFx.Tests
{
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Xml;
    using C1.Win.TalleRen;

    // the report model: a report definition loads, binds to a DataTable and generates its pages (behind the
    // component's licence check, which refuses here: the test runs the component's own initialization after it)
    public class ReportModelTests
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
    <Field><Name>fCount</Name><Section>2</Section><Text>""Products: "" &amp; Count(Product)</Text><Calculated>-1</Calculated><Left>0</Left><Top>0</Top><Width>4000</Width><Height>300</Height></Field>
    <Field><Name>fPage</Name><Section>4</Section><Text>""Page "" &amp; Page &amp; "" of "" &amp; Pages</Text><Calculated>-1</Calculated><Left>0</Left><Top>0</Top><Width>4000</Width><Height>300</Height></Field>
  </Fields>
</Report></Reports>";

        // the component as its constructor makes it once the licence check has passed
        internal static TalleRen NewReport()
        {
            var r = (TalleRen)FormatterServices.GetUninitializedObject(typeof(TalleRen));
            var ctor = typeof(TalleRen).GetConstructor(Type.EmptyTypes);
            var e = Assert.Throws<TargetInvocationException>(() => ctor.Invoke(r, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(TalleRen).GetMethod("InitializeReport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(r, null);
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
            t.Rows.Add("Drinks", "Lakkalikööri", 18.0, 4);
            return t;
        }

        [Fact]
        public void TheComponentsLicenceCheckRefuses()
        {
            Assert.Throws<LicenseException>(() => new TalleRen());
        }

        [Fact]
        public void ADefinitionLoads()
        {
            var r = NewReport();
            Assert.Equal(new[] { "Products" }, TalleRen.GetReportList(Doc(Definition)));
            r.Load(Doc(Definition), "products");
            Assert.Equal("Products", r.ReportName);
            Assert.Equal(1, r.Groups.Count);
            Assert.Equal("Category", r.Groups[0].GroupBy);
            Assert.Equal("CategoryHeader", r.Sections[SectionTypeEnum.GroupHeader1].Name);
            Assert.False(r.Sections.PageHeader.Visible);
            Assert.Equal(7, r.Fields.Count);
            Field amount = r.Fields["fAmount"];
            Assert.True(amount.Calculated);
            Assert.Equal(3500.0, amount.Left);
            Assert.Equal(SectionTypeEnum.Detail, amount.Section);
            Assert.Equal(2, r.Sections.Detail.Fields.Count);
            Assert.Equal(9000.0, r.Layout.Width);
            Assert.Equal(OrientationEnum.Portrait, r.Layout.Orientation);
            Assert.Throws<ArgumentException>(() => r.Load(Doc(Definition), "Orders"));
        }

        [Fact]
        public void ABoundReportGeneratesItsGroupsAndPages()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            r.DataSource.Recordset = Products();
            var printed = new List<string>();
            r.EndSection += (s, e) =>
            {
                switch ((SectionTypeEnum)e.Section)
                {
                    case SectionTypeEnum.GroupHeader1: printed.Add("[" + r.Fields["fCategory"].Value + "]"); break;
                    case SectionTypeEnum.Detail: printed.Add(r.Fields["fProduct"].Value + "=" + r.Fields["fAmount"].Value); break;
                    case SectionTypeEnum.GroupFooter1: printed.Add("sum " + r.Fields["fSum"].Value); break;
                    case SectionTypeEnum.Footer: printed.Add((string)r.Fields["fCount"].Value); break;
                }
            };
            r.Render();
            Assert.Equal(new[] { "[Drinks]", "Chai=36", "Chang=19", "Lakkalikööri=72", "sum 127",
                "[Sauces]", "Aniseed Syrup=30", "Cajun Seasoning=22", "sum 52", "Products: 5" }, printed);
            Assert.Single(r.PageImages);
            Assert.IsAssignableFrom<System.Drawing.Image>(r.PageImages[0]);
        }

        // the report bound to the products and 120 more, which take several pages
        internal static TalleRen LongReport()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            var t = Products();
            for (int i = 0; i < 120; i++)
                t.Rows.Add(i % 2 == 0 ? "Drinks" : "Sauces", "Item " + i, 1.0, 1);
            r.DataSource.Recordset = t;
            return r;
        }

        [Fact]
        public void LongDataBreaksIntoPagesWithTheirFooters()
        {
            var r = LongReport();
            var footers = new List<int>();
            r.EndSection += (s, e) => { if ((SectionTypeEnum)e.Section == SectionTypeEnum.PageFooter) footers.Add(e.Page); };
            var text = new System.IO.MemoryStream();
            r.RenderToStream(text, FileFormatEnum.Text);
            int pages = r.PageImages.Count;
            Assert.True(pages > 2, pages.ToString());
            Assert.Equal(Enumerable.Range(1, pages), footers);
            string s = System.Text.Encoding.UTF8.GetString(text.ToArray());
            Assert.Contains("Page 1 of " + pages, s);
            Assert.Contains("Page " + pages + " of " + pages, s);
            Assert.Contains("Products: 125", s);
        }

        // true when something other than white is drawn inside the rectangle of the page image
        private static bool HasInk(System.Drawing.Image page, System.Drawing.Rectangle within)
        {
            var bmp = (System.Drawing.Bitmap)page;
            for (int y = within.Top; y < within.Bottom; y++)
                for (int x = within.Left; x < within.Right; x++)
                    if (bmp.GetPixel(x, y).ToArgb() != System.Drawing.Color.White.ToArgb())
                        return true;
            return false;
        }

        [Fact]
        public void PagesCarryTheirFieldsAndThePageCountIsDrawnOverEachPage()
        {
            var r = LongReport();
            // the report states its paper (else it takes the printer's default paper, which is A4 on Mono's CUPS queue)
            r.Layout.PaperSize = System.Drawing.Printing.PaperKind.Letter;
            r.Render();
            Assert.True(r.PageImages.Count > 2);
            // a Letter page at 96 dpi; the first page's title (1 inch down) and, above the bottom margin, its
            // footer "Page n of N", drawn when the page count was known
            var first = (System.Drawing.Image)r.PageImages[0];
            Assert.Equal(new System.Drawing.Size(816, 1056), first.Size);
            Assert.True(HasInk(first, new System.Drawing.Rectangle(96, 96, 400, 27)));
            foreach (System.Drawing.Image page in r.PageImages)
                Assert.True(HasInk(page, new System.Drawing.Rectangle(96, 940, 267, 20)));
            Assert.False(HasInk(first, new System.Drawing.Rectangle(96, 962, 600, 90)));
        }

        [Fact]
        public void ARepeatedGroupHeaderPrintsAgainAtTheTopOfANewPage()
        {
            var r = LongReport();
            int headers = 0;
            r.EndSection += (s, e) => { if ((SectionTypeEnum)e.Section == SectionTypeEnum.GroupHeader1) headers++; };
            r.Render();
            Assert.Equal(2, headers);
            int pages = r.PageImages.Count;

            r.Sections[SectionTypeEnum.GroupHeader1].Repeat = true;
            headers = 0;
            r.Render();
            Assert.Equal(2 + pages - 1, headers);
        }

        [Fact]
        public void ASectionsBackColorFillsItsOwnBand()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            r.DataSource.Recordset = Products();
            r.Layout.PaperSize = System.Drawing.Printing.PaperKind.Letter;
            r.Sections.Header.BackColor = System.Drawing.Color.Yellow;
            r.Render();
            // the header is 500 twips (33 pixels) tall at the 1 inch margins, 9000 twips (600 pixels) wide; its
            // title field ends at 6000 twips, so the band's right end is only its fill
            var bmp = (System.Drawing.Bitmap)r.PageImages[0];
            Assert.Equal(System.Drawing.Color.Yellow.ToArgb(), bmp.GetPixel(96 + 580, 96 + 16).ToArgb());
            Assert.NotEqual(System.Drawing.Color.Yellow.ToArgb(), bmp.GetPixel(96 + 580, 96 + 33 + 10).ToArgb());
        }

        [Fact]
        public void TextExportWrapsAnOverlongLastWord()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            r.DataSource.Recordset = Products();
            string word = new string('B', 40);
            r.Fields["fTitle"].Text = "A " + word;
            r.Fields["fTitle"].Width = 1440;
            var text = new System.IO.MemoryStream();
            r.RenderToStream(text, FileFormatEnum.Text);
            string s = System.Text.Encoding.UTF8.GetString(text.ToArray());
            Assert.Contains(word, s);
            Assert.DoesNotContain("A " + word, s);
        }

        [Fact]
        public void ScriptsFormatAndPrintSections()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            r.DataSource.Recordset = Products();
            // the detail's OnFormat hides the amount of single items; its OnPrint marks big orders (after the layout)
            r.Sections.Detail.OnFormat = "fAmount.Visible = Qty > 1";
            r.Sections.Detail.OnPrint = "If Price * Qty > 50 Then fProduct.Value = Product & \" (big)\"";
            r.AddScriptObject("Currency", "EUR");
            var text = new System.IO.MemoryStream();
            r.RenderToStream(text, FileFormatEnum.Text);
            string[] lines = System.Text.Encoding.UTF8.GetString(text.ToArray()).Split('\n');
            Assert.Contains(lines, l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^  Lakkalikööri \(big\) +72\.00"));
            Assert.Contains(lines, l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^  Chai +36\.00"));
            Assert.Contains(lines, l => l.TrimEnd() == "  Chang");
            Assert.Equal("EUR", r.Evaluate("Currency"));
            Assert.NotNull(r.ParseExpression("Price * (Qty"));
            Assert.Null(r.ParseExpression("Price * Qty"));
        }

        [Fact]
        public void ExportsWriteTextAndRtf()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            r.DataSource.Recordset = Products();
            var text = new System.IO.MemoryStream();
            r.RenderToStream(text, FileFormatEnum.Text);
            string s = System.Text.Encoding.UTF8.GetString(text.ToArray());
            Assert.Contains("Product list", s);
            Assert.Matches(@"Lakkalikööri +72\.00", s);
            Assert.Matches(@"\n +127\r?\n", s);
            Assert.Contains("Products: 5", s);
            Assert.Contains("Page 1 of 1", s);
            var rtf = new System.IO.MemoryStream();
            r.RenderToStream(rtf, FileFormatEnum.RTF);
            string t = System.Text.Encoding.Default.GetString(rtf.ToArray());
            Assert.StartsWith("{\\rtf1", t);
            Assert.Contains("\\tab{\\f0\\fs18\\b0\\i0\\ul0\\strike0\\cf1 Chai}", t);
            Assert.EndsWith("}", t.TrimEnd());
        }

        [Fact]
        public void HtmlExportFoldsGroupsAndExcelStaysBehindTheWorkbooksLicence()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            r.DataSource.Recordset = Products();
            var html = new System.IO.MemoryStream();
            r.RenderToStream(html, FileFormatEnum.HTMLDrillDown, "rep", null);
            string h = System.Text.Encoding.UTF8.GetString(html.ToArray());
            Assert.StartsWith("<!DOCTYPE html>", h);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(h, "<details open>").Count);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(h, "</details>").Count);
            Assert.Contains(">Lakkalikööri</div>", System.Net.WebUtility.HtmlDecode(h));
            Assert.Contains(">Page 1 of 1</div>", h);
            Assert.Contains("id=\"repf1\"", h);

            string xls = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "s20_products.xls");
            Assert.Throws<LicenseException>(() => r.RenderToFile(xls, FileFormatEnum.Excel));
        }

        // the saved PDF read back through the PDF library's reader
        static C1.TorveRex.Reader.PdfParser ReadPdf(byte[] bytes)
        {
            var parser = new C1.TorveRex.Reader.PdfParser();
            parser.Parse(new System.IO.MemoryStream(bytes));
            return parser;
        }

        [Fact]
        public void PdfExportWritesAPageForEachReportPageAndTheTitle()
        {
            var r = LongReport();
            r.Layout.PaperSize = System.Drawing.Printing.PaperKind.Letter;
            r.ReportInfo.Author = "Sales";
            var pdf = new System.IO.MemoryStream();
            r.RenderToStream(pdf, FileFormatEnum.PDF);
            byte[] bytes = pdf.ToArray();
            Assert.StartsWith("%PDF-1.4", System.Text.Encoding.ASCII.GetString(bytes, 0, 8));

            var parser = ReadPdf(bytes);
            Assert.True(r.PageImages.Count > 2);
            Assert.Equal(r.PageImages.Count, parser.Pages.Count);
            // a letter page, in points; the page image drawn over it
            var page = parser.Pages[1];
            Assert.Equal(new object[] { "0", "0", "612", "792" }, page.GetList("/MediaBox").ToArray());
            Assert.Matches(@"^q 612 0 0 792 0 0 cm /I\d+ Do Q", System.Text.Encoding.ASCII.GetString(page.GetPdfObject("/Contents").GetStreamData()));
            // the title falls back to the report's name
            var info = (C1.TorveRex.Reader.PdfObject)parser.Trailer["/Info"];
            Assert.Equal("Products", System.Text.Encoding.ASCII.GetString((byte[])info.GetValue("/Title")));
            Assert.Equal("Sales", System.Text.Encoding.ASCII.GetString((byte[])info.GetValue("/Author")));
            Assert.Equal("VelteNor TalleRen", System.Text.Encoding.ASCII.GetString((byte[])info.GetValue("/Producer")));
        }

        [Fact]
        public void APdfPasswordEncryptsTheDocumentAndTakesThePermissions()
        {
            var r = NewReport();
            r.Load(Doc(Definition), "Products");
            r.DataSource.Recordset = Products();
            r.ReportInfo.Title = "Price list";
            var pdf = new System.IO.MemoryStream();
            r.RenderToFilter(new PdfFilter(pdf) { Password = "secret" });
            byte[] bytes = pdf.ToArray();
            string text = System.Text.Encoding.GetEncoding(28591).GetString(bytes);
            var parser = ReadPdf(bytes);
            var encrypt = (C1.TorveRex.Reader.PdfObject)parser.Trailer["/Encrypt"];
            Assert.Equal("/Standard", encrypt.GetString("/Filter"));
            Assert.Equal("3", encrypt.GetString("/R"));
            Assert.Equal("128", encrypt.GetString("/Length"));
            // printing and changing are forbidden (bits 3, 4, 6, 9, 11, 12 clear), copying allowed (bit 5)
            Assert.Equal(unchecked((int)0xFFFFF0C0) | 16 | 512, int.Parse(encrypt.GetString("/P")));
            Assert.Equal(32, ((byte[])encrypt.GetValue("/O")).Length);
            // the title and the page's stream are encrypted
            Assert.DoesNotContain("Price list", text);
            Assert.Single(parser.Pages);

            // without a password nothing is encrypted
            pdf = new System.IO.MemoryStream();
            r.RenderToFilter(new PdfFilter(pdf));
            Assert.False(ReadPdf(pdf.ToArray()).Trailer.ContainsKey("/Encrypt"));
            Assert.Contains("/Title (Price list)", System.Text.Encoding.ASCII.GetString(pdf.ToArray()));
        }
    }
}
