using System;
using System.IO;
using System.Text;
using C1.FendaRio.Rdl2008;
using C1.FenleVel.Serialization;

namespace Examples
{
    /// <summary>
    /// The RDL 2008 model's pieces that build (155_C1, C1.TalleRen.4): a report's embedded images and a data source's
    /// connection properties are read from their RDL elements and written back through the framework's serializer;
    /// then the records a report walks over its data (a DataTable, sorted and filtered as a report's data source asks)
    /// and the report's aggregates over them, written in the RDL text form of their values; last a document's brush
    /// is stored through the engine's serializer and rebuilt; last the report's barcode renderer sizes and draws a
    /// 128-character code, its application-identifier form, a 2-of-5 and a start/stop-letter code into PNG files; and
    /// the report's parameter dialog asks for a report's parameters, whose entered values are read back; and a
    /// document's information is saved in the document's binary form and read back.
    /// </summary>
    public static class RdlModel
    {
        public static void Run(string[] args)
        {
            const string png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==";
            var serializer = new Serializer { SkipUknownAttributes = true, SkipUknownElements = true, Formatting = System.Xml.Formatting.Indented };

            var images = new EmbeddedImages(null);
            serializer.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(
                "<EmbeddedImages xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition\">" +
                "<EmbeddedImage Name=\"dot\"><MIMEType>image/png</MIMEType><ImageData>" + png + "</ImageData></EmbeddedImage>" +
                "</EmbeddedImages>")), images);
            foreach (EmbeddedImage image in images)
                using (var img = image.GetImage())
                    Console.WriteLine("{0}: {1}, {2}x{3}", image.Name, image.MIMEType, img.Width, img.Height);

            var cp = new ConnectionProperties { DataProvider = "SQLITE", ConnectString = "Data Source=nwind.db", IntegratedSecurity = false };
            var ms = new MemoryStream();
            serializer.Serialize(ms, cp);
            Console.WriteLine(Encoding.UTF8.GetString(ms.ToArray()));

            var table = new System.Data.DataTable("Orders");
            table.Columns.Add("Customer", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            table.Rows.Add("Bruno", 30m);
            table.Rows.Add("Ana", 10m);
            table.Rows.Add("Carla", 25m);
            var rs = new C1.TalleRen.RecordsetWrapper(table, null, 0);
            rs.ApplySort("Customer DESC");
            rs.ApplyFilter("Amount >= 20");
            Console.WriteLine(string.Join(" | ", rs.GetFieldNames()));
            for (rs.MoveFirst(); !rs.EOF(); rs.MoveNext())
                Console.WriteLine("{0} | {1}", rs.GetFieldValue(0), rs.GetFieldValue(1));

            // the report's aggregates over all its records, as its aggregate context drives them
            rs = new C1.TalleRen.RecordsetWrapper(table, null, 0);
            var aggs = new DataAggregateFunction[] { new SumAgg(), new AvgAgg(), new MinAgg(), new MaxAgg(), new CountAgg() };
            foreach (var agg in aggs)
                agg.Reset();
            for (rs.MoveFirst(); !rs.EOF(); rs.MoveNext())
                foreach (var agg in aggs)
                    agg.Iterate(rs.GetFieldValue(1));
            foreach (var agg in aggs)
                Console.WriteLine("{0}(Amount) = {1}", agg.GetType().Name.Replace("Agg", ""),
                    C1.FendaRio.Utils.ObjToRdlString(agg.Finish()));

            // a document's brush stored through the engine's serializer and rebuilt
            var gradient = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.RectangleF(0, 0, 200, 20),
                System.Drawing.Color.Navy, System.Drawing.Color.FromArgb(0x80, 0xFF, 0xCC, 0x00), 0f, false);
            gradient.Blend = new System.Drawing.Drawing2D.Blend { Factors = new[] { 0f, 0.8f, 1f }, Positions = new[] { 0f, 0.5f, 1f } };
            var stored = new MemoryStream();
            new Serializer { Formatting = System.Xml.Formatting.Indented }.Serialize(stored, new C1DBrush(gradient));
            Console.WriteLine(Encoding.UTF8.GetString(stored.ToArray()));
            var read = new C1DBrush();
            new Serializer().Deserialize(new MemoryStream(stored.ToArray()), read);
            using (var rebuilt = (System.Drawing.Drawing2D.LinearGradientBrush)read.BuildBrush())
                Console.WriteLine("rebuilt: {0} over {1}", string.Join(" -> ", Array.ConvertAll(rebuilt.LinearColors, c => c.Name)), rebuilt.Rectangle);

            // a report's barcode: the engine's renderer sizes and draws each kind (300 dpi units) into a bitmap
            foreach (var code in new[] { new { Kind = BarCodeEncoding.Gs1, Text = "Invoice 2024-0117" },
                                         new { Kind = BarCodeEncoding.Supplement, Text = "(01)09501101530003(10)AB12" },
                                         new { Kind = BarCodeEncoding.Rss, Text = "1234567890" },
                                         new { Kind = BarCodeEncoding.Composite, Text = "A40156B" } })
            {
                var bar = new BarcodeRenderer { Kind = code.Kind, Text = code.Text, ForeColor = System.Drawing.Color.Black, BackColor = System.Drawing.Color.White };
                System.Drawing.SizeF size;
                if (!bar.TryGetSize(out size))
                {
                    Console.WriteLine("{0} \"{1}\": {2} at {3}", code.Kind, code.Text, bar.Stage, bar.StageIndex);
                    continue;
                }
                using (var bmp = new System.Drawing.Bitmap((int)size.Width + 1, (int)size.Height + 1))
                {
                    bmp.SetResolution(300, 300);
                    using (var g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        g.Clear(System.Drawing.Color.White);
                        bar.TryDraw(g, 0, 0);
                    }
                    string file = Path.Combine(Path.GetTempPath(), "barcode-" + code.Kind + ".png");
                    bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                    Console.WriteLine("{0} \"{1}\": {2} x {3} -> {4}", code.Kind, code.Text, size.Width, size.Height, file);
                }
            }

            // a report's parameters: the dialog asks for each definition of its PARAMETERS clause; the entries (made
            // here as a user would) are read back as the values the query is expanded with
            var parms = new System.Collections.ArrayList
            {
                new C1.TalleRen.ReportParameter("[From]\tDate\t#2024-01-01#"),
                new C1.TalleRen.ReportParameter("MinAmount\tCurrency\t20"),
                new C1.TalleRen.ReportParameter("Region\tText\tNorth\tNorth|South"),
            };
            using (var dialog = new C1.TalleRen.ReportParameterDialog(parms))
            {
                var e = new C1.TalleRen.DialogEventArgs(dialog);
                foreach (System.Windows.Forms.Control c in dialog.Controls)
                    Console.WriteLine("dialog: {0} {1} \"{2}\"", c.GetType().Name, c.Name, c.Text);
                e.Parameters["From"].Value = new DateTime(2024, 6, 30);
                e.Parameters["MinAmount"].Value = 25.5;
                e.Parameters["Region"].Value = "South";
                foreach (C1.TalleRen.ReportParameter parm in parms)
                {
                    parm.UpdateValueFromControl();
                    Console.WriteLine("{0} ({1}) = {2}", parm.Name, parm.Type.Name, parm.StringValue);
                }
            }

            // a document's information saved in the document's binary form and read back
            var info = new C1.FenleVel.DocumentInfo { Title = "Orders", Author = "Ana", CreationTime = DateTime.Today };
            info.SetKeywordsAsText("orders 2024");
            var bin = new MemoryStream();
            info.NS_Serialize(new C1.FenleVel.NativeSerialization.C1WriterBase(bin));
            var infoRead = new C1.FenleVel.DocumentInfo();
            bin.Position = 0;
            infoRead.NS_Deserialize(new C1.FenleVel.NativeSerialization.C1ReaderBase(bin));
            Console.WriteLine("document info ({0} bytes): {1} by {2}, {3:d}, keywords: {4}", bin.Length, infoRead.Title,
                infoRead.Author, infoRead.CreationTime, infoRead.GetKeywordsAsText());
        }
    }
}
