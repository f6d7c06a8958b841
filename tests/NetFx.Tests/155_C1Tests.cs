using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using C1.FendaRio.Rdl2008;
using C1.FenleVel.Serialization;
using Xunit;

namespace NetFx.Tests
{
    // the RDL 2008 model's pieces that build (C1.TalleRen.4): reading and writing them through the framework's serializer
    public class RdlModelSerializationTests
    {
        private const string Ns = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition";

        private static Serializer RdlSerializer()
        {
            // configured as the RDL serializer configures its base
            return new Serializer { SkipUknownAttributes = true, SkipUknownElements = true, SerializeRefAttrForRoot = false };
        }

        private static string Png()
        {
            using (var bmp = new Bitmap(3, 2))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        private static MemoryStream Xml(string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s));
        }

        [Fact]
        public void EmbeddedImagesLoadAndSaveBack()
        {
            string png = Png();
            string rdl = "<EmbeddedImages xmlns=\"" + Ns + "\">" +
                         "<EmbeddedImage Name=\"logo\"><MIMEType>image/png</MIMEType><ImageData>" + png + "</ImageData></EmbeddedImage>" +
                         "<EmbeddedImage Name=\"empty\"><MIMEType>image/png</MIMEType><Unknown>1</Unknown></EmbeddedImage>" +
                         "</EmbeddedImages>";
            var images = new EmbeddedImages(null);
            RdlSerializer().Deserialize(Xml(rdl), images);

            Assert.Equal(2, images.Count);
            Assert.Same(images[0], images.FindByName("LOGO"));
            Assert.Same(images, images[0].Collection);
            Assert.Equal("image/png", images[0].MIMEType);
            using (var img = images[0].GetImage())
                Assert.Equal(new Size(3, 2), img.Size);
            Assert.Null(images[1].GetImage());

            var saved = new MemoryStream();
            RdlSerializer().Serialize(saved, images);
            var again = new EmbeddedImages(null);
            RdlSerializer().Deserialize(new MemoryStream(saved.ToArray()), again);
            Assert.Equal(new[] { "logo", "empty" }, new[] { again[0].Name, again[1].Name });
            Assert.Equal(png, again[0].ImageData);
            Assert.Null(again[1].ImageData);
        }

        [Fact]
        public void ADuplicateNameOrAnUnknownElementIsRefused()
        {
            string rdl = "<EmbeddedImages><EmbeddedImage Name=\"a\"/><EmbeddedImage Name=\"A\"/></EmbeddedImages>";
            Assert.Throws<Exception>(() => RdlSerializer().Deserialize(Xml(rdl), new EmbeddedImages(null)));

            var strict = new Serializer();
            var images = new EmbeddedImages(null);
            Assert.Throws<SerializationException>(() =>
                strict.Deserialize(Xml("<EmbeddedImages><EmbeddedImage Name=\"a\"><Unknown/></EmbeddedImage></EmbeddedImages>"), images));
            // an item belongs to one collection only
            var other = new EmbeddedImages(null);
            RdlSerializer().Deserialize(Xml("<EmbeddedImages><EmbeddedImage Name=\"b\"/></EmbeddedImages>"), other);
            Assert.Throws<Exception>(() => images.Add(other[0]));
        }

        [Fact]
        public void DefaultValuesAreNotWritten()
        {
            var cp = new ConnectionProperties();
            RdlSerializer().Deserialize(Xml("<ConnectionProperties><DataProvider>SQLITE</DataProvider>" +
                                            "<ConnectString>Data Source=:memory:</ConnectString></ConnectionProperties>"), cp);
            Assert.Equal("SQLITE", cp.DataProvider);
            Assert.True(cp.IntegratedSecurity);

            var ms = new MemoryStream();
            RdlSerializer().Serialize(ms, cp);
            string xml = Encoding.UTF8.GetString(ms.ToArray());
            Assert.Contains("<ConnectString>Data Source=:memory:</ConnectString>", xml);
            Assert.DoesNotContain("IntegratedSecurity", xml);

            cp.IntegratedSecurity = false;
            ms = new MemoryStream();
            RdlSerializer().Serialize(ms, cp);
            Assert.Contains("<IntegratedSecurity>false</IntegratedSecurity>", Encoding.UTF8.GetString(ms.ToArray()));
        }

        [Fact]
        public void AnEmptyPointsAxisLabelAloneIsWritten()
        {
            var series = new ChartSeries();
            series.EmptyPoints.AxisLabel = new C1.FendaRio.RdlObject("Gap");
            var ms = new MemoryStream();
            RdlSerializer().Serialize(ms, series);
            Assert.Contains("<AxisLabel>Gap</AxisLabel>", Encoding.UTF8.GetString(ms.ToArray()));
        }
    }

    // the report's data (C1.TalleRen): the recordset the report walks over its data source, whatever the source is
    public class ReportRecordsetTests
    {
        private static DataTable Orders()
        {
            var t = new DataTable("Orders");
            t.Columns.Add("Customer", typeof(string));
            t.Columns.Add("Amount", typeof(decimal));
            t.Rows.Add("Bruno", 30m);
            t.Rows.Add("Ana", 10m);
            t.Rows.Add("Carla", DBNull.Value);
            return t;
        }

        private static System.Collections.Generic.List<object[]> Walk(C1.TalleRen.RecordsetWrapper rs)
        {
            var rows = new System.Collections.Generic.List<object[]>();
            for (rs.MoveFirst(); !rs.EOF(); rs.MoveNext())
                rows.Add(new[] { rs.GetFieldValue(0), rs.GetFieldValue(1) });
            return rows;
        }

        [Fact]
        public void ADataTableIsWalkedSortedAndFiltered()
        {
            var rs = new C1.TalleRen.RecordsetWrapper(Orders(), null, 0);
            Assert.Equal(new[] { "Customer", "Amount" }, rs.GetFieldNames());
            Assert.Equal(typeof(decimal), rs.GetFieldTypes()[1]);

            rs.ApplySort("Customer");
            var rows = Walk(rs);
            Assert.Equal(new object[] { "Ana", "Bruno", "Carla" }, rows.ConvertAll(r => r[0]));
            Assert.Null(rows[2][1]);                    // DBNull comes out as null

            rs.ApplyFilter("Amount > 15");
            rows = Walk(rs);
            Assert.Single(rows);
            Assert.Equal(30m, rows[0][1]);
            Assert.Null(rs.GetFieldValue(0));           // at EOF
        }

        private class Item { public string Name { get; set; } public int Qty { get; set; } }

        private static System.Collections.Generic.IEnumerable<Item> Items()
        {
            yield return new Item { Name = "a", Qty = 1 };
            yield return new Item { Name = "b", Qty = 2 };
            yield return new Item { Name = "c", Qty = 3 };
        }

        [Fact]
        public void AnEnumerableOfObjectsIsReadThroughItsPropertiesAndBookmarks()
        {
            var rs = new C1.TalleRen.RecordsetWrapper(Items(), null, 0);
            Assert.Equal(new[] { "Name", "Qty" }, rs.GetFieldNames());
            Assert.Equal(3, rs.GetRecordCount());
            rs.MoveNext();
            rs.MoveNext();
            int mark = rs.GetBookmark();
            Assert.Equal("c", rs.GetFieldValue(0));
            rs.MovePrevious();
            Assert.Equal(2, rs.GetFieldValue(1));
            rs.SetBookmark(mark);
            Assert.Equal(3, rs.GetFieldValue(1));
            rs.MoveNext();
            Assert.True(rs.EOF());
            rs.MoveNext();                              // stays at the end
            Assert.Equal(3, rs.GetBookmark());
        }

        [Fact]
        public void MaxRecordsLimitsTheRecordsAndAListSourcePicksItsTable()
        {
            var ds = new System.Data.DataSet();
            ds.Tables.Add(Orders());
            var rs = new C1.TalleRen.RecordsetWrapper(ds, "Orders", 2);
            Assert.Equal(2, rs.GetRecordCount());
            Assert.Equal(2, Walk(rs).Count);
        }

        [Fact]
        public void ABindingListSortsByTheFirstKeyOnlyAndCannotFilter()
        {
            // a form's binding source: sorted through the binding list, by the first key of the report's sort
            var source = new System.Windows.Forms.BindingSource { DataSource = Orders() };
            var rs = new C1.TalleRen.RecordsetWrapper(source, null, 0);
            rs.ApplySort("customer DESC, Amount");
            Assert.Equal(new object[] { "Carla", "Bruno", "Ana" }, Walk(rs).ConvertAll(r => r[0]));
            rs.ApplyFilter("Amount > 15");              // a binding list has no filter: all records stay
            Assert.Equal(3, Walk(rs).Count);
        }

        [Fact]
        public void AnObjectThatHoldsNoRecordsIsRefused()
        {
            Assert.Throws<C1.TalleRen.DataAccessException>(() => new C1.TalleRen.RecordsetWrapper(42, null, 0));
        }

        [Fact]
        public void MoveLastAndMoveFirstReadTheirRecordsOfAListAndOfAnEnumerator()
        {
            var items = Items().ToList();
            var rs = new C1.TalleRen.RecordsetWrapper(items, null, 0);
            rs.MoveLast();
            Assert.Equal("c", rs.GetFieldValue(0));

            // an enumerator handed over as it is: read to the end, then from the first record again
            rs = new C1.TalleRen.RecordsetWrapper(((System.Collections.IEnumerable)items.ToArray()).GetEnumerator(), null, 0);
            Assert.Equal(3, Walk(rs).Count);
            rs.MoveFirst();
            Assert.Equal("a", rs.GetFieldValue(0));
        }

        // a list that sorts itself but describes no properties of its items (no ITypedList)
        private class SortableItems : System.ComponentModel.BindingList<Item>
        {
            public SortableItems() : base(ReportRecordsetTests.Items().ToList()) { }
            protected override bool SupportsSortingCore { get { return true; } }
            protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
            {
                var sorted = Items.OrderBy(i => prop.GetValue(i)).ToList();
                if (direction == ListSortDirection.Descending)
                    sorted.Reverse();
                for (int i = 0; i < sorted.Count; i++)
                    Items[i] = sorted[i];
            }
        }

        [Fact]
        public void ABindingListOfObjectsSortsByTheNamedProperty()
        {
            var rs = new C1.TalleRen.RecordsetWrapper(new SortableItems(), null, 0);
            rs.ApplySort("qty desc");
            Assert.Equal(new object[] { "c", "b", "a" }, Walk(rs).ConvertAll(r => r[0]));
        }
    }
    // the RDL report's aggregate functions over the records a report walks, as its aggregate context drives them
    // (Reset, Iterate each value, Finish), and the text form of the values an RDL definition stores
    public class RdlAggregateTests
    {
        private static object Run(DataAggregateFunction agg, params object[] values)
        {
            agg.Reset();
            foreach (object v in values)
                agg.Iterate(v);
            return agg.Finish();
        }

        [Fact]
        public void AggregatesOverTheRecordsOfAReport()
        {
            var table = new DataTable("Orders");
            table.Columns.Add("Customer", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            table.Rows.Add("Bruno", 30m);
            table.Rows.Add("Ana", 10m);
            table.Rows.Add("Carla", DBNull.Value);
            table.Rows.Add("Ana", 25m);
            var rs = new C1.TalleRen.RecordsetWrapper(table, null, 0);
            var aggs = new DataAggregateFunction[] { new SumAgg(), new AvgAgg(), new MinAgg(), new MaxAgg(), new CountAgg(), new CountDistinctAgg(), new MinAgg() };
            foreach (var a in aggs)
                a.Reset();
            for (rs.MoveFirst(); !rs.EOF(); rs.MoveNext())
            {
                for (int i = 0; i < 5; i++)
                    aggs[i].Iterate(rs.GetFieldValue(1));
                aggs[5].Iterate(rs.GetFieldValue(0));
                aggs[6].Iterate(rs.GetFieldValue(0));
            }
            Assert.Equal(65.0, aggs[0].Finish());
            Assert.Equal(65.0 / 3, (double)aggs[1].Finish(), 10);
            Assert.Equal(10m, aggs[2].Finish());
            Assert.Equal(30m, aggs[3].Finish());
            Assert.Equal(3, aggs[4].Finish());           // the database null is not counted
            Assert.Equal(3, aggs[5].Finish());           // Ana twice
            Assert.Equal("Ana", aggs[6].Finish());       // text orders as text
        }

        [Fact]
        public void TextAndNullsAreSkippedAndEmptyInputsGiveTheirEmptyValues()
        {
            Assert.Equal(3.0, Run(new AvgAgg(), 2, 4, "x", null));
            Assert.Equal(0.0, Run(new SumAgg(), "12", "a"));          // text is no number, even "12"
            Assert.Null(Run(new AvgAgg(), "x"));
            Assert.Null(Run(new MaxAgg()));
            Assert.Equal(0, new CountAgg().GetEmptyValue());
            Assert.Null(new SumAgg().GetEmptyValue());
            Assert.Equal(2.5, Run(new MaxAgg(), 1, 2.5, 2L));          // numbers of several types compare by value
            Assert.Equal(2, Run(new CountDistinctAgg(), 1, 1.0, 1));   // 1 and 1.0 are two values
            Assert.Equal(new DateTime(2020, 1, 2), Run(new MaxAgg(), new DateTime(2020, 1, 1), new DateTime(2020, 1, 2)));
        }

        [Fact]
        public void ValuesWriteToRdlTextAndReadBack()
        {
            var saved = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal("1234.5", C1.FendaRio.Utils.ObjToRdlString(1234.5));
                Assert.Equal(1234.5, C1.FendaRio.Utils.RdlStringToObj("1234.5", C1.FendaRio.DataType.Float));
                Assert.Equal(42, C1.FendaRio.Utils.RdlStringToObj("42", C1.FendaRio.DataType.Integer));
                Assert.Equal("abc", C1.FendaRio.Utils.RdlStringToObj("abc", C1.FendaRio.DataType.Integer));   // a failed parse keeps the text
                Assert.Equal(C1.FendaRio.DataType.Float, C1.FendaRio.Utils.GetObjDataType(2m));
                Assert.Equal("true", C1.FendaRio.Utils.ObjToRdlString(true));
                Assert.Equal(true, C1.FendaRio.Utils.RdlStringToObj("true", C1.FendaRio.DataType.Boolean));
                Assert.Equal("Red", C1.FendaRio.Utils.ObjToRdlString(Color.Red));
                Assert.Equal("#102030", C1.FendaRio.Utils.ObjToRdlString(Color.FromArgb(0x10, 0x20, 0x30)));
                Assert.Equal("#80102030", C1.FendaRio.Utils.ObjToRdlString(Color.FromArgb(0x80, 0x10, 0x20, 0x30)));
                var when = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
                Assert.Equal(when, C1.FendaRio.Utils.RdlStringToObj(C1.FendaRio.Utils.ObjToRdlString(when), C1.FendaRio.DataType.DateTime));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
    // the brushes, images and data a document stores: written as XML attributes through the engine's serializer
    // (C1DBrush) or as compressed base-64 text through their type converters, and read back
    public class StoredBrushAndImageTests
    {
        private static C1DBrush RoundTrip(Brush brush, out string xml)
        {
            var ms = new MemoryStream();
            new Serializer().Serialize(ms, new C1DBrush(brush));
            xml = Encoding.UTF8.GetString(ms.ToArray());
            var back = new C1DBrush();
            new Serializer().Deserialize(new MemoryStream(ms.ToArray()), back);
            return back;
        }

        [Fact]
        public void BrushesAreStoredAndRebuilt()
        {
            string xml;
            using (var solid = (SolidBrush)RoundTrip(new SolidBrush(Color.FromArgb(0x80, 1, 2, 3)), out xml).BuildBrush())
                Assert.Equal(Color.FromArgb(0x80, 1, 2, 3).ToArgb(), solid.Color.ToArgb());
            Assert.Contains("SolidBrush", xml);

            using (var hatch = (System.Drawing.Drawing2D.HatchBrush)RoundTrip(new System.Drawing.Drawing2D.HatchBrush(
                System.Drawing.Drawing2D.HatchStyle.Cross, Color.Red, Color.White), out xml).BuildBrush())
            {
                Assert.Equal(System.Drawing.Drawing2D.HatchStyle.Cross, hatch.HatchStyle);
                Assert.Equal(Color.Red.ToArgb(), hatch.ForegroundColor.ToArgb());
            }

            var source = new System.Drawing.Drawing2D.LinearGradientBrush(new RectangleF(0, 0, 100, 50), Color.Red, Color.Blue, 0f, false);
            source.Blend = new System.Drawing.Drawing2D.Blend { Factors = new[] { 0f, 0.25f, 1f }, Positions = new[] { 0f, 0.5f, 1f } };
            source.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipX;
            using (var linear = (System.Drawing.Drawing2D.LinearGradientBrush)RoundTrip(source, out xml).BuildBrush())
            {
                Assert.Equal(new RectangleF(0, 0, 100, 50), linear.Rectangle);
                Assert.Equal(Color.Red.ToArgb(), linear.LinearColors[0].ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), linear.LinearColors[1].ToArgb());
                Assert.Equal(new[] { 0f, 0.25f, 1f }, linear.Blend.Factors);
                Assert.Equal(System.Drawing.Drawing2D.WrapMode.TileFlipX, linear.WrapMode);
            }
        }

        [Fact]
        public void ImagesAndDataAreStoredCompressedAndPlainTextStillReads()
        {
            var imageConverter = TypeDescriptor.GetConverter(typeof(C1DImageData));
            using (var bmp = new Bitmap(7, 5))
            {
                bmp.SetPixel(3, 2, Color.Red);
                string text = (string)imageConverter.ConvertTo(new C1DImageData(bmp), typeof(string));
                var back = (C1DImageData)imageConverter.ConvertFrom(text);
                Assert.Equal(new Size(7, 5), back.Image.Size);
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)back.Image).GetPixel(3, 2).ToArgb());

                // base-64 of the plain PNG bytes (no zlib stream) is read as it is
                var png = new MemoryStream();
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                var plain = (C1DImageData)imageConverter.ConvertFrom(Convert.ToBase64String(png.ToArray()));
                Assert.Equal(new Size(7, 5), plain.Image.Size);
            }

            var dataConverter = TypeDescriptor.GetConverter(typeof(C1DData));
            byte[] data = Encoding.ASCII.GetBytes(new string('a', 1000) + "end");
            string stored = (string)dataConverter.ConvertTo(new C1DData(data), typeof(string));
            Assert.True(stored.Length < 100);                                       // compressed
            Assert.Equal(data, ((C1DData)dataConverter.ConvertFrom(stored)).Data);
            byte[] raw = { 1, 2, 3, 4, 5, 6, 7 };
            Assert.Equal(raw, ((C1DData)dataConverter.ConvertFrom(Convert.ToBase64String(raw))).Data);

            byte[] zipped = Convert.FromBase64String(stored);
            zipped[zipped.Length - 1] ^= 0xFF;                                       // a wrong checksum is no zlib stream
            Assert.Equal(zipped, ((C1DData)dataConverter.ConvertFrom(Convert.ToBase64String(zipped))).Data);
        }
    }

    // the barcode engine (019's BarcodeRenderer and encoders) that the report's barcode fields draw through
    public class ReportBarcodeTests
    {
        private static BarcodeRenderer Renderer(BarCodeEncoding kind, string text, float module)
        {
            var r = new BarcodeRenderer { Kind = kind, Text = text, ForeColor = Color.Black, BackColor = Color.White };
            ((SpacingSettings)r.Details).Spacing = module;
            return r;
        }

        [Fact]
        public void ATextIsDrawnAsItsSymbolsWithTheCheckSymbol()
        {
            // the default kind: start B, H e l l o, check value 76, stop; drawn at 4 pixels a module
            var r = new BarcodeRenderer { Text = "Hello", ForeColor = Color.Black, BackColor = Color.White };
            ((SpacingSettings)r.Details).Spacing = 4;
            SizeF size;
            Assert.True(r.TryGetSize(out size));
            Assert.Equal(90 * 4, size.Width);
            using (var bmp = new Bitmap(380, 140))
            {
                bmp.SetResolution(300, 300);
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    Assert.True(r.TryDraw(g, 0, 0));
                }
                var widths = new StringBuilder();
                int x = 0;
                while (x < bmp.Width)
                {
                    bool dark = bmp.GetPixel(x, 20).GetBrightness() < 0.5f;
                    int run = 0;
                    while (x < bmp.Width && (bmp.GetPixel(x, 20).GetBrightness() < 0.5f) == dark) { run++; x++; }
                    if (x < bmp.Width || dark) widths.Append((char)('0' + (run + 2) / 4));
                }
                Assert.Equal("211214" + "231113" + "112214" + "221114" + "221114" + "134111" + "221114" + "2331112", widths.ToString());
            }
        }

        [Fact]
        public void DigitRunsArePackedInPairs()
        {
            SizeF size;
            // start C, 12 34 56, check, stop: 11 + 3 * 11 + 11 + 13 modules
            Assert.True(Renderer(BarCodeEncoding.Gs1, "123456", 1).TryGetSize(out size));
            Assert.Equal(68, size.Width);
            // a lone digit stays in B, then four digits go over to C: start, A, 1, switch, 23 45, check, stop
            Assert.True(Renderer(BarCodeEncoding.Gs1, "A12345", 1).TryGetSize(out size));
            Assert.Equal(11 * 7 + 13, size.Width);
            // the application-identifier form: FNC1 before each identifier, the digits packed in pairs
            Assert.True(Renderer(BarCodeEncoding.Supplement, "(01)12345678901231", 1).TryGetSize(out size));
            Assert.Equal(11 * (1 + 1 + 8) + 11 + 13, size.Width);
        }

        [Fact]
        public void AnInvalidCharacterStopsTheEncoderAndIsReportedWithItsPlace()
        {
            SizeF size;
            var r = Renderer(BarCodeEncoding.Composite, "12#4", 3);
            Assert.False(r.TryGetSize(out size));
            Assert.Equal(BarcodeError.InvalidCharacter, r.Stage);
            Assert.Equal(3, r.StageIndex); // the added start character counts
            r = Renderer(BarCodeEncoding.Rss, "12a", 3);
            Assert.False(r.TryGetSize(out size));
            Assert.Equal(2, r.StageIndex);
            r = Renderer(BarCodeEncoding.Gs1, "caf\u00e9", 3);
            Assert.False(r.TryGetSize(out size));
            Assert.Equal(3, r.StageIndex);
            r = Renderer(BarCodeEncoding.Supplement, "(01(2)", 3);
            Assert.False(r.TryGetSize(out size));
            Assert.Equal(BarcodeError.Tag, r.Stage);
        }

        [Fact]
        public void ASeparatedElementOfItsFixedLengthIsRead()
        {
            SizeF size;
            // the separator form of (01)12345678901231 gives the same symbols as the bracketed form
            Assert.True(Renderer(BarCodeEncoding.Supplement, "\u00CA0112345678901231", 1).TryGetSize(out size));
            Assert.Equal(11 * (1 + 1 + 8) + 11 + 13, size.Width);
        }

        [Fact]
        public void AShiftCharacterInTheTextIsWrittenEscaped()
        {
            SizeF escaped, plain;
            // ':' is a shift symbol: it is written as a pair, so A: takes as many symbols as ABC
            Assert.True(Renderer(BarCodeEncoding.Matrix, "A:", 1).TryGetSize(out escaped));
            Assert.True(Renderer(BarCodeEncoding.Matrix, "ABC", 1).TryGetSize(out plain));
            Assert.Equal(plain.Width, escaped.Width);
        }

        [Fact]
        public void TwoOfFiveInterleavesPairsWithWideElementsAtTheRatio()
        {
            SizeF size;
            // start 4 narrow, two pairs of 4 wide and 6 narrow, stop 1 wide 2 narrow; wide = 2 narrow
            Assert.True(Renderer(BarCodeEncoding.Rss, "1234", 1).TryGetSize(out size));
            Assert.Equal(36, size.Width);
            // an odd count gets a leading zero
            Assert.True(Renderer(BarCodeEncoding.Rss, "123", 1).TryGetSize(out size));
            Assert.Equal(36, size.Width);
        }
    }

    // the report's parameters (C1.TalleRen): each definition of a PARAMETERS clause (name, type, default, options,
    // tab-separated as the report's query parser hands them on) becomes an input of the parameter dialog, and what the
    // user enters there is read back as the value the query is expanded with
    public class ReportParameterTests
    {
        private static C1.TalleRen.ReportParameter Parm(string definition)
        {
            return new C1.TalleRen.ReportParameter(definition);
        }

        [Fact]
        public void TheDialogAsksForEachParameterAndReadsTheEnteredValuesBack()
        {
            var parms = new System.Collections.ArrayList
            {
                Parm("[Start Date]\tDate\t#2024-03-05#"),
                Parm("Count\tint\t12"),
                Parm("Active\tbool\ttrue"),
                Parm("Region\tText\t'North'\t'North|South'"),
                Parm("Customer"),
            };
            using (var dialog = new C1.TalleRen.ReportParameterDialog(parms))
            {
                // what the report hands to its ParameterDialogShowing handlers
                var e = new C1.TalleRen.DialogEventArgs(dialog);
                Assert.True(e.ShowDialog);
                Assert.Equal(5, e.Parameters.Count);
                var start = e.Parameters["start date"];
                Assert.Equal(typeof(DateTime), start.Type);
                var picker = Assert.IsType<System.Windows.Forms.DateTimePicker>(start.Ctl);
                Assert.Equal(new DateTime(2024, 3, 5), picker.Value.Date);
                var count = e.Parameters["Count"];
                var box = Assert.IsType<System.Windows.Forms.TextBox>(count.Ctl);
                Assert.Equal("12", box.Text);
                var active = Assert.IsType<System.Windows.Forms.CheckBox>(e.Parameters["Active"].Ctl);
                Assert.True(active.Checked);
                var region = Assert.IsType<System.Windows.Forms.ComboBox>(e.Parameters["Region"].Ctl);
                Assert.Equal(System.Windows.Forms.ComboBoxStyle.DropDownList, region.DropDownStyle);
                Assert.Equal(2, region.Items.Count);
                Assert.IsType<System.Windows.Forms.TextBox>(e.Parameters[4].Ctl);
                Assert.Same(dialog.AcceptButton, dialog.Controls["btnOK"]);

                // the user's entries
                picker.Value = new DateTime(2025, 12, 31);
                box.Text = "7";
                active.Checked = false;
                e.Parameters["Region"].Value = "South";
                e.Parameters["Customer"].Value = "ALFKI";
                // until the dialog is accepted the stored values stay
                Assert.Equal("12", count.StringValue);
                Assert.Equal(7.0, count.Value);
                foreach (C1.TalleRen.ReportParameter parm in parms)
                    parm.UpdateValueFromControl();
                Assert.Equal("2025-12-31", start.StringValue);
                Assert.Equal("7", count.StringValue);
                Assert.Equal("false", e.Parameters["Active"].StringValue);
                Assert.Equal("South", e.Parameters["Region"].StringValue);
                Assert.Equal("ALFKI", e.Parameters["Customer"].StringValue);
            }
        }

        [Fact]
        public void TypeNamesOptionsAndQuotedDefaultsAreRead()
        {
            Assert.Equal(typeof(double), Parm("Price\tCURRENCY").Type);
            Assert.Equal(typeof(bool), Parm("Ok\tYesNo").Type);
            Assert.Equal(typeof(int), Parm("N\tlong").Type);
            Assert.Equal(typeof(TimeSpan), Parm("At\ttime").Type);
            Assert.Equal(typeof(string), Parm("X\tvarchar").Type); // an unknown type name keeps the text type
            var p = Parm("[Ship Via]\tString\t\"2\"\t1|2|3");
            Assert.Equal("Ship Via", p.Name);
            Assert.Equal("2", p.StringValue);
            Assert.Equal(new[] { "1", "2", "3" }, p.Options);
            Assert.Null(Parm("Y\tString\ta\tsingle").Options); // one value without a pipe is no list
            // an empty first option keeps the combo editable
            var editable = Parm("Z\tString\t\t|a|b");
            var combo = Assert.IsType<System.Windows.Forms.ComboBox>(editable.CreateControl());
            Assert.Equal(System.Windows.Forms.ComboBoxStyle.DropDown, combo.DropDownStyle);
            Assert.Equal(2, combo.Items.Count);
        }

        [Fact]
        public void WithoutADialogValuesAreParsedAndStoredInvariant()
        {
            Assert.Equal(1.5, Parm("P\tdouble\t1.5").Value);
            Assert.Equal("abc", Parm("P\tdouble\tabc").Value); // a number that does not parse stays text
            Assert.Null(Parm("D\tdate\tsoon").Value);
            Assert.Equal(true, Parm("B\tbool\ttrue").Value);
            Assert.Equal(false, Parm("B\tbool\tTrue").Value); // only the exact text "true" is true
            var d = Parm("D\tdate");
            d.Value = new DateTime(2024, 2, 29);
            Assert.Equal("2024-02-29", d.StringValue);
            var n = Parm("N\tdouble");
            n.Value = "2.25";
            Assert.Equal("2.25", n.StringValue);
        }

        [Fact]
        public void NumbersAreShownInTheUsersCultureAndStoredInvariant()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var p = Parm("Rate\tdouble\t1.5");
                var box = Assert.IsType<System.Windows.Forms.TextBox>(p.Ctl = p.CreateControl());
                Assert.Equal("1,5", box.Text);
                box.Text = "2,75";
                Assert.Equal(2.75, p.Value);
                p.UpdateValueFromControl();
                Assert.Equal("2.75", p.StringValue);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ANumberSetWithoutADialogIsStoredInvariantAndReadBackInACommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var p = Parm("Rate\tdouble");
                p.Value = 1.5;
                Assert.Equal("1.5", p.StringValue);
                Assert.Equal(1.5, p.Value);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }

    // a report's pictures (the picture of a field or of the report's layout): a file next to the report, a data field
    // whose records hold the image bytes (as an OLE object in databases of the Access kind), or an image
    public class PictureHolderTests
    {
        private static byte[] Image(ImageFormat format)
        {
            using (var bmp = new Bitmap(4, 3))
            using (var ms = new MemoryStream())
            {
                bmp.SetPixel(1, 1, Color.Red);
                bmp.Save(ms, format);
                return ms.ToArray();
            }
        }

        [Fact]
        public void APictureIsLoadedFromTheReportsFolderOrFromEachRecordsBytes()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pd_pictures_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllBytes(Path.Combine(dir, "logo.png"), Image(ImageFormat.Png));
                // the report sets the folder it was loaded from; a picture's file name is taken relative to it
                C1.TalleRen.Util.PictureHolder.SetDefaultPath(Path.Combine(dir, "report.xml"));
                Assert.Equal(dir.Replace("\\", "/") + "/", C1.TalleRen.Util.PictureHolder.GetDefaultPath());
                var logo = new C1.TalleRen.Util.PictureHolder("logo.png");
                Assert.False(logo.IsBound);
                Assert.Equal(new Size(4, 3), logo.Image.Size);
                Assert.Equal("png", C1.TalleRen.Util.PictureHolder.GetExtension(logo.Image));
                // a missing file leaves the holder empty
                Assert.True(new C1.TalleRen.Util.PictureHolder("missing.png").IsEmpty);

                // a name in brackets or without an extension names the data field that holds each record's picture
                var photo = new C1.TalleRen.Util.PictureHolder("[Photo]");
                Assert.True(photo.IsBound);
                Assert.Equal("[Photo]", photo.ToString());
                Assert.True(new C1.TalleRen.Util.PictureHolder("Photo").IsBound);
                Assert.True(photo.Load(Image(ImageFormat.Png)));
                Assert.Equal(Color.FromArgb(255, 0, 0), ((Bitmap)photo.Image).GetPixel(1, 1));
                // an OLE object: its header is skipped up to the bitmap it wraps
                byte[] bmp = Image(ImageFormat.Bmp);
                var ole = new byte[100 + bmp.Length];
                ole[0] = 21;
                ole[1] = 28;
                Array.Copy(bmp, 0, ole, 100, bmp.Length);
                Assert.True(photo.Load(ole));
                Assert.Equal(new Size(4, 3), photo.Image.Size);
                Assert.Equal("bmp", C1.TalleRen.Util.PictureHolder.GetExtension(photo.Image));
                // bytes that hold no image give no picture
                Assert.False(photo.Load(new byte[] { 1, 2, 3, 4 }));
                Assert.Null(photo.Image);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AnImageOrAnotherHolderIsTakenAsItIsAndOtherValuesAreRefused()
        {
            using (var bmp = new Bitmap(2, 2))
            {
                var holder = new C1.TalleRen.Util.PictureHolder(bmp);
                Assert.Same(bmp, (System.Drawing.Image)holder);
                var copy = new C1.TalleRen.Util.PictureHolder(holder);
                Assert.Same(bmp, copy.Image);
                Assert.False(copy.IsBound);
            }
            Assert.True(new C1.TalleRen.Util.PictureHolder(null).IsEmpty);
            Assert.Throws<ArgumentException>(() => new C1.TalleRen.Util.PictureHolder(42));
        }
    }

    // the Unicode ranges a document's embedded fonts are subset by: the range of each character, and the ranges of a
    // culture's script
    public class UnicodeRangeTests
    {
        [Fact]
        public void EachCharacterFindsItsRangeAndCharactersBetweenRangesFindNone()
        {
            Assert.Equal("Basic Latin", C1.FenleVel.UnicodeRange.GetRangeByCode('A').Name);
            Assert.Equal("Cyrillic", C1.FenleVel.UnicodeRange.GetRangeByCode(0x0416).Name);
            Assert.Equal("Thaana", C1.FenleVel.UnicodeRange.GetRangeByCode(0x07BF).Name); // the last code of a range
            Assert.Null(C1.FenleVel.UnicodeRange.GetRangeByCode(0x07C0)); // between Thaana and Devanagari
            Assert.Equal("Devanagari", C1.FenleVel.UnicodeRange.GetRangeByCode(0x0900).Name);
            Assert.Null(C1.FenleVel.UnicodeRange.GetRangeByCode(0xFFFF)); // past the last range
            Assert.Null(C1.FenleVel.UnicodeRange.GetRangeByNumber(16));
            Assert.Equal(0x0400, C1.FenleVel.UnicodeRange.GetRangeByName("Cyrillic").First);
        }

        [Fact]
        public void ACulturesRangesStartWithBasicLatinAndAnUnlistedCultureIsRefused()
        {
            var ranges = C1.FenleVel.UnicodeRange.GetRangesCulture("el-GR");
            Assert.Equal(new[] { "Basic Latin", "Basic Greek" }, Array.ConvertAll(ranges, r => r.Name));
            ranges = C1.FenleVel.UnicodeRange.GetRangesCulture("ja-JP");
            Assert.Equal("Basic Latin", ranges[0].Name);
            Assert.Contains(ranges, r => r.Name == "Hiragana");
            var names = Array.ConvertAll(ranges, r => r.Name);
            Assert.Contains("CJK Unified Ideographs", names);
            Assert.DoesNotContain("Bopomofo", names);
            Assert.Throws<ArgumentException>(() => C1.FenleVel.UnicodeRange.GetRangesCulture("km-KH"));
        }
    }

    // lengths read from their text form, and an index entry's copy
    public class LengthAndIndexEntryTests
    {
        [Fact]
        public void ANegatedReferenceParsesAsAnExpression()
        {
            Assert.IsType<C1.FenleVel.LengthExp>(C1.FenleVel.LengthBase.Parse("-parent.width", false));
        }

        [Fact]
        public void ACloneKeepsTheSeeAlsoEntriesItPointsAt()
        {
            var target = new C1.FenleVel.IndexEntry("Target");
            var entry = new C1.FenleVel.IndexEntry("Entry");
            entry.SeeAlso.Add(target);
            Assert.Same(target, entry.Clone().SeeAlso[0]);
        }
    }

    // the preview's zoom slider: the slider's middle is the actual size, each half scales to its own end
    public class ZoomSliderScaleTests
    {
        [Fact]
        public void TheSliderMiddleIsTheActualSizeAndEachHalfScalesToItsEnd()
        {
            var scale = new C1.FenleVel.ZoomSliderScale(0.1, 5, 0, 100);
            Assert.Equal(50, scale.SliderValue(1));
            Assert.Equal(1, scale.ZoomFactor(50));
            Assert.Equal(0, scale.SliderValue(0.1));
            Assert.Equal(100, scale.SliderValue(5));
            Assert.Equal(0.55, scale.ZoomFactor(25), 6);
            Assert.Equal(3, scale.ZoomFactor(75), 6);
            Assert.Equal(75, scale.SliderValue(3));
            Assert.Equal(25, scale.SliderValue(0.55));
        }
    }

    // the HTML table export's elements (C1.TalleRen): a row renders its cells, each row on its own lines
    public class HtmlTableRowTests
    {
        [Fact]
        public void ARowRendersItsAttributesAndCellsEachOnItsOwnLine()
        {
            var row = new C1.TalleRen.HtmlTableRow { Align = "left", VAlign = "top" };
            var first = new C1.TalleRen.HtmlTableCell { InnerHtml = "Ana &amp; Bruno" };
            first.Attributes.Add("class", "c1");
            row.Cells.Add(first);
            row.Cells.Add(new C1.TalleRen.HtmlTableCell { InnerHtml = "30" });
            row.InnerHtml = "<b>not rendered</b>";
            var text = new StringWriter();
            row.RenderControl(new C1.TalleRen.HtmlTextWriter(text));
            string nl = Environment.NewLine;
            Assert.Equal("<tr align=\"left\" valign=\"top\">" + nl + "<td class=\"c1\">Ana &amp; Bruno</td><td>30</td></tr>" + nl,
                text.ToString());
        }

        [Fact]
        public void AnEmptyAttributeIsDroppedAndReadsEmpty()
        {
            var row = new C1.TalleRen.HtmlTableRow { BgColor = "#FF0000" };
            Assert.Equal("#FF0000", row.BgColor);
            row.BgColor = "";
            Assert.Equal(string.Empty, row.BgColor);
            Assert.Null(row.Attributes["bgcolor"]);
            Assert.Equal(string.Empty, row.Height);
            var text = new StringWriter();
            row.RenderControl(new C1.TalleRen.HtmlTextWriter(text));
            Assert.StartsWith("<tr>", text.ToString());
        }
    }

    // a document's information (C1.FenleVel) saved in the document's binary form and read back: only what differs from
    // its defaults is written, and ids a reader does not know are passed over
    public class DocumentInfoNativeTests
    {
        private static byte[] Save(Action<C1.FenleVel.NativeSerialization.C1WriterBase> write)
        {
            var ms = new MemoryStream();
            write(new C1.FenleVel.NativeSerialization.C1WriterBase(ms));
            return ms.ToArray();
        }

        private static void Load(byte[] data, C1.FenleVel.DocumentInfo into)
        {
            into.NS_Deserialize(
                new C1.FenleVel.NativeSerialization.C1ReaderBase(new MemoryStream(data)));
        }

        [Fact]
        public void ADocumentsInformationIsSavedAndReadBack()
        {
            var info = new C1.FenleVel.DocumentInfo { Title = "Sales", Author = "Ana", Company = "Northwind" };
            info.CreationTime = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            info.SetKeywordsAsText("orders  2024");
            info.UserData["Region"] = "North";
            byte[] data = Save(w => info.NS_Serialize(w));

            var copy = new C1.FenleVel.DocumentInfo();
            Load(data, copy);
            Assert.Equal("Sales", copy.Title);
            Assert.Equal("Ana", copy.Author);
            Assert.Equal("Northwind", copy.Company);
            Assert.Equal(info.CreationTime, copy.CreationTime);
            Assert.Equal(DateTime.MinValue, copy.RevisionTime);
            Assert.Equal(new[] { "orders", "", "2024" }, copy.Keywords);
            Assert.Equal("orders  2024", copy.GetKeywordsAsText());
            Assert.Equal("North", copy.UserData["Region"]);
            Assert.Equal(info.Creator, copy.Creator);

            // the default creator and the empty texts are not written: a changed creator makes the data longer
            info.Creator = "Report Designer";
            byte[] withCreator = Save(w => info.NS_Serialize(w));
            Assert.True(withCreator.Length > data.Length);
            Load(withCreator, copy);
            Assert.Equal("Report Designer", copy.Creator);
        }

        [Fact]
        public void TheDocumentsCompatibilityAndFontOptionsAreSavedOnlyWhereTheyDifferFromTheirDefaults()
        {
            var compat = new C1.FenleVel.CompatibilityOptions();
            Assert.True(compat.KeepImages);
            Assert.Empty(Save(w => compat.NS_Serialize(w)));
            compat.WhiteRtfBackground = true;
            compat.KeepImages = false;
            compat.BordersMode = C1.FenleVel.BordersModeEnum.Rdl;
            var compatRead = new C1.FenleVel.CompatibilityOptions();
            var data = Save(w => compat.NS_Serialize(w));
            compatRead.NS_Deserialize(
                new C1.FenleVel.NativeSerialization.C1ReaderBase(new MemoryStream(data)));
            Assert.True(compatRead.WhiteRtfBackground);
            Assert.False(compatRead.KeepImages);
            Assert.False(compatRead.StretchBarCodesAsImages);
            Assert.Equal(C1.FenleVel.BordersModeEnum.Rdl, compatRead.BordersMode);

            var fonts = new C1.FenleVel.FontProcessingOptions
            {
                FontHandling = C1.FenleVel.FontHandling.EmbedActualFonts,
                SubstitutionFallbackFontName = "DejaVu Sans",
                UseOldSubstitutionAlgorithm = true,
            };
            var fontsRead = new C1.FenleVel.FontProcessingOptions();
            data = Save(w => fonts.NS_Serialize(w));
            fontsRead.NS_Deserialize(
                new C1.FenleVel.NativeSerialization.C1ReaderBase(new MemoryStream(data)));
            Assert.Equal(C1.FenleVel.FontHandling.EmbedActualFonts, fontsRead.FontHandling);
            Assert.Equal("DejaVu Sans", fontsRead.SubstitutionFallbackFontName);
            Assert.True(fontsRead.UseOldSubstitutionAlgorithm);
        }

        [Fact]
        public void UnknownIdsArePassedOverAndWhatIsNotStoredKeepsItsValue()
        {
            byte[] data = Save(w =>
            {
                w.WriteStringPropIfNotEmpty(99, "from a later version");
                w.WriteStringPropIfNotEmpty(2, "Bruno");
                w.WriteStringPropIfNotEmpty(6, "");            // nothing is written for an empty text
            });
            var info = new C1.FenleVel.DocumentInfo { Title = "kept", Subject = "kept too" };
            Load(data, info);
            Assert.Equal("Bruno", info.Author);
            Assert.Equal("kept", info.Title);
            Assert.Equal("kept too", info.Subject);
        }
    }

    // C1.FenleVel.C1PrintDocument built in code (the print-document jobs over 155's engine). The document's
    // licence check refuses: the document is made behind it (its field initializers run, then InitDocument, which
    // the constructor calls after the check). Off Windows a printer gives no information context: the screen is the measurement device.
    public class PrintDocumentGenerationTests
    {
        internal static C1.FenleVel.C1PrintDocument NewDocument()
        {
            C1.FenleVel.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var t = typeof(C1.FenleVel.C1PrintDocument);
            var doc = (C1.FenleVel.C1PrintDocument)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(doc, null));
            Assert.IsType<LicenseException>(e.InnerException);
            t.GetMethod("InitDocument", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(doc, null);
            return doc;
        }

        internal static Bitmap Picture(Color color)
        {
            var bmp = new Bitmap(200, 100);
            using (var g = Graphics.FromImage(bmp))
                g.Clear(color);
            return bmp;
        }

        internal static Bitmap Picture()
        {
            return Picture(Color.Red);
        }

        // a page drawn on a white bitmap of the given size, at 96 dpi
        internal static Bitmap Drawn(C1.FenleVel.C1Page page, int width, int height)
        {
            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                page.Draw(g, false);
            }
            return bmp;
        }

        [Fact]
        public void ImagesWithAStyleFlowOntoASecondLandscapePage()
        {
            var doc = NewDocument();
            doc.PageLayout.PageSettings.Landscape = true;
            doc.PageLayout.PageSettings.LeftMargin = "1in";
            doc.PageLayout.PageSettings.TopMargin = "0.5in";
            for (int i = 0; i < 5; i++)
            {
                var image = new C1.FenleVel.RenderImage(Picture()) { Width = "3in", Height = "2in" };
                image.Style.BackColor = Color.Yellow;
                image.Style.Borders.All = new C1.FenleVel.LineDef("2pt", Color.Blue);
                doc.Body.Children.Add(image);
            }
            doc.Generate();

            Assert.Equal(2, doc.Pages.Count);
            var page = doc.Pages[0];
            Assert.True(page.ResolvedPage.FullWidth > page.ResolvedPage.FullHeight);
            Assert.Equal(3, page.Fragments.Count);
            Assert.Equal(2, doc.Pages[1].Fragments.Count);
            Assert.Same(doc.Body.Children[3], doc.Pages[1].Fragments[0].RenderObject);
            // the first object stands at the margins (the resolved unit is 1/300 inch)
            Assert.Equal(300, page.Fragments[0].Bounds.X, 3);
            Assert.Equal(150, page.Fragments[0].Bounds.Y, 3);

            // the page drawn at 96 dpi: the picture kept in proportion at the top of the 3 x 2 inch box (288 x 192
            // pixels from 96, 48), the style's back colour below it, the border's blue at the box's left edge,
            // white in the margin
            using (var bmp = new Bitmap(1100, 850))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    page.Draw(g, false);
                }
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(200, 100).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), bmp.GetPixel(200, 225).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(97, 150).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(50, 20).ToArgb());
            }
        }

        [Fact]
        public void ATableCellTakesItsColumnAndRowGroupsStyles()
        {
            var table = new C1.FenleVel.RenderTable(NewDocument());
            table.Cells[2, 2].Text = "x";
            table.ColGroups[0, 2].Style.TextColor = Color.Red;
            table.RowGroups[2, 1].Style.TextColor = Color.Blue;
            Assert.Equal(Color.Red, table.Cells[0, 0].Style.TextColor);
            Assert.Equal(Color.Blue, table.Cells[2, 2].Style.TextColor);
        }

        [Fact]
        public void ATableSplitsBetweenRowsOntoTheNextPageAndShadesItsFirstRow()
        {
            var doc = NewDocument();
            var table = new C1.FenleVel.RenderTable(doc);
            for (int r = 0; r < 12; r++)
                for (int c = 0; c < 2; c++)
                    table.Cells[r, c].RenderObject = new C1.FenleVel.RenderImage(Picture()) { Height = "1in" };
            table.Rows[0].Style.BackColor = Color.LightGray;
            table.Cols[0].Width = "2in";
            doc.Body.Children.Add(table);
            doc.Generate();

            // A4 with one-inch margins leaves 9.69 inches: nine rows, then three on the second page
            Assert.Equal(2, doc.Pages.Count);
            Assert.Equal(2, table.Fragments.Count);
            var first = (C1.FenleVel.RenderTableFragment)table.Fragments[0];
            var rest = (C1.FenleVel.RenderTableFragment)table.Fragments[1];
            Assert.Equal(Enumerable.Range(0, 9), first.RowsOrdinals);
            Assert.Equal(new[] { 9, 10, 11 }, rest.RowsOrdinals);
            Assert.Equal(2700, first.Bounds.Height, 3);
            Assert.Equal(900, rest.Bounds.Height, 3);
            Assert.Equal(1, rest.PageIndex);
            // the second column takes the width the first one leaves
            Assert.Equal(600, first.ColsSizes[0], 3);
            Assert.Equal(first.Bounds.Width - 600, first.ColsSizes[1], 3);
            Assert.Equal(18, first.Children.Count);
            Assert.Equal(300, rest.Children[2].Bounds.Y, 3);

            // drawn at 96 dpi: right of the 2 x 1 inch picture in the second column, the first row's shade; the
            // second row is not shaded
            using (var bmp = new Bitmap(800, 1100))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    doc.Pages[0].Draw(g, false);
                }
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(96 + 192 + 96, 144).ToArgb());
                Assert.Equal(Color.LightGray.ToArgb(), bmp.GetPixel(528, 144).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(528, 240).ToArgb());
            }
        }

        [Fact]
        public void PageColumnsAroundAZeroWidthColumnFitThePage()
        {
            var doc = NewDocument();
            doc.PageLayout.Columns.Add(new C1.FenleVel.PageColumnDef("auto", "0.5in"));
            doc.PageLayout.Columns.Add(new C1.FenleVel.PageColumnDef("0in", "0.5in"));
            doc.PageLayout.Columns.Add(new C1.FenleVel.PageColumnDef("auto", "0.5in"));
            doc.Body.Children.Add(new C1.FenleVel.RenderText("x"));
            doc.Generate();

            var body = doc.Pages[0].ResolvedPage.Body;
            Assert.Equal(2, body.ColumnCount);
            Assert.Equal(body.Bounds.Right, body[1].Bounds.Right, 3);
        }

        [Fact]
        public void PageHeaderAndFooterStandOnEveryPage()
        {
            var doc = NewDocument();
            doc.PageLayout.PageHeader = new C1.FenleVel.RenderImage(Picture()) { Height = "0.5in" };
            doc.PageLayout.PageFooter = new C1.FenleVel.RenderRectangle("1in", "0.3in");
            for (int i = 0; i < 6; i++)
                doc.Body.Children.Add(new C1.FenleVel.RenderImage(Picture()) { Height = "2in" });
            doc.Generate();

            Assert.Equal(2, doc.Pages.Count);
            foreach (C1.FenleVel.C1Page page in doc.Pages)
            {
                var header = page.Fragments.Cast<C1.FenleVel.RenderFragment>().Single(f => f is C1.FenleVel.RenderImageFragment && f.Bounds.Height == 150);
                Assert.Equal(300, header.Bounds.Y, 3);
                var footer = page.Fragments.Cast<C1.FenleVel.RenderFragment>().OfType<C1.FenleVel.RenderRectangleFragment>().Single();
                Assert.Equal(page.ResolvedPage.FullHeight - 300 - 90, footer.Bounds.Y, 3);
                // the body begins below the header
                Assert.Equal(450, page.Fragments.Cast<C1.FenleVel.RenderFragment>().Where(f => f.Bounds.Height == 600).Min(f => f.Bounds.Y), 3);
            }
        }

        // a text page footer made in the document (example FenleVelDocument) stands at the foot of each page: the
        // layout lays out a copy of it, which keeps the document
        [Fact]
        public void ATextPageFooterStandsOnEveryPage()
        {
            var doc = NewDocument();
            doc.PageLayout.PageFooter = new C1.FenleVel.RenderText(doc, "The page footer");
            for (int i = 0; i < 6; i++)
                doc.Body.Children.Add(new C1.FenleVel.RenderImage(Picture()) { Height = "2in" });
            doc.Generate();

            Assert.Equal(2, doc.Pages.Count);
            foreach (C1.FenleVel.C1Page page in doc.Pages)
            {
                var footer = page.Fragments.Cast<C1.FenleVel.RenderFragment>().OfType<C1.FenleVel.RenderTextFragment>().Single();
                Assert.Equal("The page footer", ((C1.FenleVel.RenderText)footer.RenderObject).Text);
                Assert.Equal(page.ResolvedPage.FullHeight - 300, footer.Bounds.Bottom, 3);
            }
        }

        // a table that does not fit below an object (its header with one row) starts the next page and, taller than
        // a page, splits there between rows (example FenleVelDocument), its header repeated, no row over the footer
        [Fact]
        public void ATableMovedToTheNextPageSplitsThereAboveTheFooter()
        {
            var doc = NewDocument();
            doc.PageLayout.PageFooter = new C1.FenleVel.RenderText(doc, "The page footer");
            doc.Body.Children.Add(new C1.FenleVel.RenderImage(Picture()) { Height = "8in" });
            var table = new C1.FenleVel.RenderTable(doc);
            for (int r = 0; r < 12; r++)
                table.Cells[r, 0].RenderObject = new C1.FenleVel.RenderImage(Picture()) { Height = "1in" };
            table.RowGroups[0, 1].Header = C1.FenleVel.TableHeaderEnum.All;
            doc.Body.Children.Add(table);
            doc.Generate();

            // A4 with one-inch margins: 9.69 inches less the footer's line hold nine rows
            Assert.Equal(3, doc.Pages.Count);
            var parts = table.Fragments.Cast<C1.FenleVel.RenderTableFragment>().ToArray();
            Assert.Equal(new[] { 1, 2 }, parts.Select(f => f.PageIndex));
            Assert.Equal(Enumerable.Range(0, 9), parts[0].RowsOrdinals);
            Assert.Equal(new[] { 0, 9, 10, 11 }, parts[1].RowsOrdinals);
            foreach (var part in parts)
            {
                var footer = doc.Pages[part.PageIndex].Fragments.Cast<C1.FenleVel.RenderFragment>().OfType<C1.FenleVel.RenderTextFragment>().Single();
                Assert.True(part.Bounds.Bottom <= footer.Bounds.Top);
            }
        }

        [Fact]
        public void AnAreaThatDoesNotFitMovesWholeToTheNextPage()
        {
            var doc = NewDocument();
            doc.Body.Children.Add(new C1.FenleVel.RenderImage(Picture()) { Height = "7in" });
            var area = new C1.FenleVel.RenderArea { SplitVertBehavior = C1.FenleVel.SplitBehaviorEnum.Never };
            for (int i = 0; i < 3; i++)
                area.Children.Add(new C1.FenleVel.RenderImage(Picture()) { Height = "1in" });
            doc.Body.Children.Add(area);
            doc.Generate();

            Assert.Equal(2, doc.Pages.Count);
            var fragment = Assert.Single(area.Fragments.Cast<C1.FenleVel.RenderFragment>());
            Assert.Equal(1, fragment.PageIndex);
            Assert.Equal(900, fragment.Bounds.Height, 3);       // sized by its children, stacked top to bottom
            Assert.Equal(new[] { 0.0, 300, 600 }, fragment.Children.Cast<C1.FenleVel.RenderFragment>().Select(f => f.Bounds.Y));
        }

        [Fact]
        public void TheC1dFormKeepsTheBodyAndRegeneratesTheSamePages()
        {
            var doc = NewDocument();
            for (int i = 0; i < 4; i++)
                doc.Body.Children.Add(new C1.FenleVel.RenderArea { Name = "box" + i, Width = "3in", Height = "3in" });
            var outer = new C1.FenleVel.RenderArea();
            outer.Children.Add(new C1.FenleVel.RenderArea { Height = "1in" });
            doc.Body.Children.Add(outer);
            doc.Generate();
            Assert.Equal(2, doc.Pages.Count);

            var stream = new MemoryStream();
            doc.Save(stream, C1.FenleVel.BeldaTorFormatEnum.C1d);
            var read = NewDocument();
            read.Load(new MemoryStream(stream.ToArray()), C1.FenleVel.BeldaTorFormatEnum.C1d);

            Assert.Equal(5, read.Body.Children.Count);
            Assert.Equal("box0", read.Body.Children[0].Name);
            Assert.Equal("3in", read.Body.Children[0].Height.ToString());
            Assert.Single(read.Body.Children[4].Children.Cast<C1.FenleVel.RenderObject>());
            Assert.Same(read.Body, read.Body.Children[0].Owner);
            // the C1d form keeps the document's objects, not its pages: they are generated again
            Assert.Equal(0, read.Pages.Count);
            read.Generate();
            Assert.Equal(2, read.Pages.Count);
        }

        [Fact]
        public void StartDocAddsBlocksAndPagesWhereTheFlowStands()
        {
            var doc = NewDocument();
            doc.StartDoc();
            for (int i = 0; i < 3; i++)
                doc.RenderBlock(new C1.FenleVel.RenderImage(Picture()) { Height = "4in" });
            doc.NewPage();
            doc.RenderBlock(new C1.FenleVel.RenderImage(Picture()));
            doc.EndDoc();
            Assert.Equal(3, doc.Pages.Count);
        }

        [Fact]
        public void GeneratingWhileGeneratingIsRefused()
        {
            var doc = NewDocument();
            doc.Body.Children.Add(new C1.FenleVel.RenderImage(Picture()));
            Exception inner = null;
            doc.PageAdded += (s, e) => inner = Record.Exception(() => doc.Generate());
            doc.Generate();
            Assert.IsType<InvalidOperationException>(inner);
            Assert.Equal(1, doc.Pages.Count);
        }

        [Fact]
        public void PageAddedTellsOfEachPageOnceInOrder()
        {
            var doc = NewDocument();
            for (int i = 0; i < 7; i++)
                doc.Body.Children.Add(new C1.FenleVel.RenderImage(Picture()) { Height = "3in" });
            var told = new System.Collections.Generic.List<int>();
            doc.PageAdded += (s, e) => told.Add(e.Page.PageNo);
            doc.Generate();
            Assert.Equal(3, doc.Pages.Count);
            Assert.Equal(new[] { 1, 2, 3 }, told);
            told.Clear();
            doc.Generate();                         // generated anew: the same pages again
            Assert.Equal(new[] { 1, 2, 3 }, told);
        }

        [Fact]
        public void RenderBlockOutsideStartDocIsRefused()
        {
            var doc = NewDocument();
            Assert.Throws<InvalidOperationException>(() => doc.RenderBlock(new C1.FenleVel.RenderImage(Picture())));
        }

        [Fact]
        public void TheExportFormatsAreRegisteredAndTheNativeOneWritesTheDocument()
        {
            var providers = C1.FenleVel.Export.ExportProviders.RegisteredProviders;
            foreach (var ext in new[] { "pdf", "rtf", "docx", "xls", "xlsx", "html", "c1d", "c1db", "c1dx" })
                Assert.NotNull(providers[ext]);

            var doc = NewDocument();
            doc.Body.Children.Add(new C1.FenleVel.RenderImage(Picture()));
            var exporter = C1.FenleVel.Export.ExportProviders.C1dExportProvider.NewExporter();
            exporter.Document = doc;
            exporter.ShowOptions = false;
            string file = Path.Combine(Path.GetTempPath(), "s155_doc_" + Guid.NewGuid().ToString("N") + ".c1d");
            try
            {
                Assert.True(exporter.Export(file));
                var xml = new System.Xml.XmlDocument();
                xml.Load(file);
                Assert.Equal("C1PrintDocument", xml.DocumentElement.Name);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    // 019's Borders and TagCollection, as a document's program uses them
    public class BordersAndTagsTests
    {
        [Fact]
        public void BordersAreRoundOnlyWithBothRadiiGiven()
        {
            Assert.False(new C1.FenleVel.Borders().IsRound);
            Assert.False(new C1.FenleVel.Borders { RadiusX = new C1.FenleVel.Unit("2mm") }.IsRound);
            Assert.True(new C1.FenleVel.Borders { RadiusX = new C1.FenleVel.Unit("2mm"), RadiusY = new C1.FenleVel.Unit("1mm") }.IsRound);
        }

        [Fact]
        public void ATagSetByIndexBelongsToTheDocumentAndTheReplacedOneNoLonger()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            var first = new C1.FenleVel.Tag("First", 1);
            doc.Tags.Add(first);
            var second = new C1.FenleVel.Tag("Second", 2);
            doc.Tags[0] = second;
            Assert.Same(second, doc.Tags["Second"]);
            Assert.Same(doc, second.Document);
            Assert.Null(first.Document);
        }
    }
}
