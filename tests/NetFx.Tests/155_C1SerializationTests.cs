using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using C1.FenleVel;

namespace NetFx.Tests
{
    public class PrintDocumentBinaryFormTests
    {
        internal static C1PrintDocument Built()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            doc.PageLayout.PageSettings.Landscape = true;
            doc.PageLayout.PageSettings.LeftMargin = "1in";
            doc.PageLayout.PageHeader = new RenderImage(PrintDocumentGenerationTests.Picture()) { Height = "0.5in" };
            doc.PageLayout.PageFooter = new RenderRectangle("1in", "0.3in");
            for (int i = 0; i < 3; i++)
            {
                var image = new RenderImage(PrintDocumentGenerationTests.Picture()) { Name = "pic" + i, Width = "3in", Height = "2in" };
                image.Style.BackColor = Color.Yellow;
                image.Style.Borders.All = new LineDef("2pt", Color.Blue);
                doc.Body.Children.Add(image);
            }
            var table = new RenderTable(doc);
            for (int r = 0; r < 8; r++)
                for (int c = 0; c < 2; c++)
                    table.Cells[r, c].RenderObject = new RenderImage(PrintDocumentGenerationTests.Picture()) { Height = "1in" };
            table.Rows[0].Style.BackColor = Color.LightGray;
            table.Cols[0].Width = "2in";
            doc.Body.Children.Add(table);
            var area = new RenderArea { SplitVertBehavior = SplitBehaviorEnum.Never };
            area.Style.Brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Cross, Color.Green, Color.White);
            area.Children.Add(new RenderRectangle("1in", "1in"));
            doc.Body.Children.Add(area);
            return doc;
        }

        [Fact]
        public void TheBinaryFormKeepsTheDocumentAndRegeneratesTheSamePages()
        {
            var doc = Built();
            doc.Generate();
            var stream = new MemoryStream();
            doc.Save(stream, BeldaTorFormatEnum.C1db);
            var read = PrintDocumentGenerationTests.NewDocument();
            read.Load(new MemoryStream(stream.ToArray()), BeldaTorFormatEnum.C1db);
            Assert.Equal(doc.Body.Children.Count, read.Body.Children.Count);
            Assert.True(read.PageLayout.PageSettings.Landscape);
            // the generated pages are kept: the loaded document has them before it is generated again
            Assert.Equal(doc.Pages.Count, read.Pages.Count);
            Assert.Equal(doc.Pages[0].Fragments.Count, read.Pages[0].Fragments.Count);
            // a page read back draws as the page saved (the first picture red below the header)
            using (Bitmap saved = PrintDocumentGenerationTests.Drawn(doc.Pages[0], 1100, 850), loaded = PrintDocumentGenerationTests.Drawn(read.Pages[0], 1100, 850))
            {
                Assert.Equal(Color.Red.ToArgb(), loaded.GetPixel(200, 200).ToArgb());
                for (int y = 0; y < saved.Height; y += 7)
                    for (int x = 0; x < saved.Width; x += 7)
                        Assert.Equal(saved.GetPixel(x, y), loaded.GetPixel(x, y));
            }
            var table = (RenderTable)read.Body.Children[3];
            Assert.Equal(16, table.Children.Count);
            Assert.Same(table, table.Cells[7, 1].RenderObject.Parent);
            Assert.Equal(Color.LightGray.ToArgb(), table.Rows[0].Style.BackColor.ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), read.Body.Children[0].Style.BackColor.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), read.Body.Children[0].Style.Borders.Left.Color.ToArgb());
            Assert.Equal("pic1", read.Body.Children[1].Name);
            var brush = Assert.IsType<System.Drawing.Drawing2D.HatchBrush>(read.Body.Children[4].Style.Brush);
            Assert.Equal(Color.Green.ToArgb(), brush.ForegroundColor.ToArgb());
            read.Generate();
            Assert.Equal(doc.Pages.Count, read.Pages.Count);
        }
    
        // the multi-document made behind its licence check: the refused constructor, then the two collections
        // its constructor makes after the check
        internal static C1MultiDocument NewMultiDocument()
        {
            var t = typeof(C1MultiDocument);
            var md = (C1MultiDocument)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(md, null));
            Assert.IsType<LicenseException>(e.InnerException);
            const BindingFlags nonPublic = BindingFlags.Instance | BindingFlags.NonPublic;
            t.GetField("_outlines", nonPublic).SetValue(md, Activator.CreateInstance(typeof(OutlineNodeCollection), nonPublic, null, new object[] { md }, null));
            t.GetField("_items", nonPublic).SetValue(md, Activator.CreateInstance(typeof(C1MultiDocumentItemCollection), nonPublic, null, new object[] { md }, null));
            return md;
        }

        // the document an item of a multi-document keeps in its storage (the C1db form the item's handler wrote),
        // loaded into a document made behind the licence check
        static C1PrintDocument StoredDocument(C1MultiDocumentItem item)
        {
            const BindingFlags nonPublic = BindingFlags.Instance | BindingFlags.NonPublic;
            object handler = typeof(C1MultiDocumentItem).GetProperty("Handler", nonPublic).GetValue(item, null);
            object storage = handler.GetType().GetProperty("DocumentStorage", nonPublic).GetValue(handler, null);
            var data = new MemoryStream();
            var stream = (Stream)storage.GetType().GetMethod("GetReadStream").Invoke(storage, null);
            try { stream.CopyTo(data); }
            finally { storage.GetType().GetMethod("CloseReadStream").Invoke(storage, new object[] { stream }); }
            var doc = PrintDocumentGenerationTests.NewDocument();
            doc.Load(new MemoryStream(data.ToArray()), BeldaTorFormatEnum.C1db);
            return doc;
        }

        [Fact]
        public void AMultiDocumentStoresItsDocumentsInTheBinaryFormCountsTheirPagesAndKeepsThemThroughItsC1mdxFile()
        {
            var first = Built();
            first.Generate();
            var second = PrintDocumentGenerationTests.NewDocument();
            for (int i = 0; i < 4; i++)
                second.Body.Children.Add(new RenderImage(PrintDocumentGenerationTests.Picture()) { Height = "4in" });
            second.Generate();
            var md = NewMultiDocument();
            md.Items.Add(first);
            md.Items.Add(second);
            Assert.True(md.IsDirty);
            Assert.Equal(first.Pages.Count, StoredDocument(md.Items[0]).Pages.Count);
            // the documents come generated: the multi-document's generation takes their pages
            md.Generate();
            Assert.False(md.IsDirty);
            Assert.Equal(first.Pages.Count + second.Pages.Count, md.PageCount);

            // the multi-document's file (C1mdx: its C1dx package) carries each item's stored document
            var stream = new MemoryStream();
            md.Save(stream);
            var read = NewMultiDocument();
            read.Load(new MemoryStream(stream.ToArray()));
            Assert.Equal(2, read.Items.Count);
            var docs = read.Items.Cast<C1MultiDocumentItem>().Select(StoredDocument).ToList();
            Assert.Equal(first.Pages.Count + 2, docs.Sum(d => d.Pages.Count));
            Assert.Equal(5, docs[0].Body.Children.Count);
            docs[1].Generate();
            Assert.Equal(2, docs[1].Pages.Count);
            read.Generate();
            Assert.Equal(md.PageCount, read.PageCount);
        }

        [Fact]
        public void TheC1dxPackageKeepsTheBodyAndRegeneratesTheSamePages()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            for (int i = 0; i < 4; i++)
                doc.Body.Children.Add(new RenderImage(PrintDocumentGenerationTests.Picture()) { Name = "pic" + i, Height = "4in" });
            doc.Body.Children.Add(new RenderArea { Height = "1in" });
            var stream = new MemoryStream();
            doc.Save(stream, BeldaTorFormatEnum.C1dx);
            // a zip package whose document part (the class's C1OpenXmlSerialization name) is the document's XML
            var zip = new C1.Zip.C1ZipFile(new MemoryStream(stream.ToArray()));
            Assert.True(zip.Entries.Contains("document/document.xml"));

            var read = PrintDocumentGenerationTests.NewDocument();
            read.Load(new MemoryStream(stream.ToArray()), BeldaTorFormatEnum.C1dx);
            Assert.Equal(new[] { "pic0", "pic1", "pic2", "pic3", null }, read.Body.Children.Cast<RenderObject>().Select(o => o.Name));
            Assert.Equal("4in", read.Body.Children[2].Height.ToString());
            doc.Generate();
            read.Generate();
            Assert.Equal(2, read.Pages.Count);
            Assert.Equal(doc.Pages.Count, read.Pages.Count);
        }

        [Fact]
        public void ATruncatedBinaryDocumentIsRefusedWithTheDocumentsError()
        {
            var doc = Built();
            var stream = new MemoryStream();
            doc.Save(stream, BeldaTorFormatEnum.C1db);
            byte[] cut = stream.ToArray().Take((int)stream.Length / 2).ToArray();
            var read = PrintDocumentGenerationTests.NewDocument();
            var e = Assert.Throws<Exception>(() => read.Load(new MemoryStream(cut), BeldaTorFormatEnum.C1db));
            Assert.NotNull(e.InnerException);
            // the file said its format version before it broke off: the error cites it and the assembly's
            var version = C1PrintDocument.FormatVersion;
            Assert.Equal(string.Format(C1.FenleVel.Localization.Strings.C1PrintDocument.Errors.DeserializeError2, e.InnerException.Message,
                version.FormatVersion, version.AssemblyVersion), e.Message);
            // a failed load leaves the document cleared
            Assert.Equal(0, read.Body.Children.Count);
        }

        [Fact]
        public void AStyleValueOfAnUnknownPropertyIsReadAndSkipped()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            var image = new RenderImage(PrintDocumentGenerationTests.Picture()) { Height = "1in" };
            image.Style.BackColor = Color.Yellow;
            image.Style.Borders.All = new LineDef("2pt", Color.Blue);
            doc.Body.Children.Add(image);
            var stream = new MemoryStream();
            doc.Save(stream, BeldaTorFormatEnum.C1db);

            // the back colour's field (its property id 50, then the value with its type) renamed to an id no style has
            byte[] data = stream.ToArray();
            byte[] field = new byte[] { 50, 0, 0, 0, 3, 1, 20 }.Concat(Encoding.ASCII.GetBytes("System.Drawing.Color")).ToArray();
            int at = Enumerable.Range(0, data.Length - field.Length).Single(i => data.Skip(i).Take(field.Length).SequenceEqual(field));
            data[at] = 99;

            var read = PrintDocumentGenerationTests.NewDocument();
            read.Load(new MemoryStream(data), BeldaTorFormatEnum.C1db);
            var style = read.Body.Children[0].Style;
            Assert.NotEqual(Color.Yellow.ToArgb(), style.BackColor.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), style.Borders.Top.Color.ToArgb());
            Assert.Equal("1in", read.Body.Children[0].Height.ToString());
        }

        [Fact]
        public void AStyleFontIsReadBackAsAFont()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            var image = new RenderImage(PrintDocumentGenerationTests.Picture()) { Height = "1in" };
            image.Style.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            doc.Body.Children.Add(image);
            var stream = new MemoryStream();
            doc.Save(stream, BeldaTorFormatEnum.C1db);

            var read = PrintDocumentGenerationTests.NewDocument();
            read.Load(new MemoryStream(stream.ToArray()), BeldaTorFormatEnum.C1db);
            Font font = read.Body.Children[0].Style.Font;
            Assert.Equal(14f, font.SizeInPoints);
            Assert.True(font.Bold);
        }

        [Fact]
        public void AStreamThatIsNoPackageIsRefusedAsNoC1dxDocument()
        {
            var read = PrintDocumentGenerationTests.NewDocument();
            var e = Assert.Throws<Exception>(() => read.Load(new MemoryStream(Encoding.ASCII.GetBytes("<C1PrintDocument/>")), BeldaTorFormatEnum.C1dx));
            Assert.Equal(C1.FenleVel.Localization.Strings.C1PrintDocument.Errors.InvalidC1DXFormat, e.Message);
        }

        [Fact]
        public void AMultiDocumentItemsLastPageNumberEndsAtTheNextRestartAfterAnItemWithoutOne()
        {
            var md = NewMultiDocument();
            for (int i = 0; i < 3; i++)
            {
                var doc = PrintDocumentGenerationTests.NewDocument();
                doc.Body.Children.Add(new RenderText("page " + i));
                doc.Generate();
                md.Items.Add(doc);
            }
            md.Items[2].PageNumberingChange = new PageNumberingChange(PageNumberingChangeModeEnum.Set, 1);
            md.Generate();
            Assert.Equal(2, md.Items[0].GetLastPageNumber());
            Assert.Equal(1, md.Items[2].GetLastPageNumber());
        }
    }
}

namespace NetFx.Tests
{
    public class PrintDocumentC1dFormTests
    {
        [Fact]
        public void TheC1dFormKeepsTextsCellsAndStylesAndRegeneratesTheSamePages()
        {
            var doc = PrintDocumentBinaryFormTests.Built();
            doc.Body.Children.Insert(0, new RenderText("A heading") { Name = "title" });
            doc.Body.Children[0].Style.TextColor = Color.Red;
            var table = new RenderTable(doc);
            table.Cells[0, 0].Text = "Name";
            table.Cells[1, 1].Text = "Banana";
            table.Cells[1, 1].Style.BackColor = Color.Yellow;
            doc.Body.Children.Add(table);
            doc.Generate();
            var stream = new MemoryStream();
            doc.Save(stream, BeldaTorFormatEnum.C1d);

            var read = PrintDocumentGenerationTests.NewDocument();
            read.Load(new MemoryStream(stream.ToArray()), BeldaTorFormatEnum.C1d);
            Assert.Equal(doc.Body.Children.Cast<RenderObject>().Select(o => o.GetType()), read.Body.Children.Cast<RenderObject>().Select(o => o.GetType()));
            Assert.True(read.PageLayout.PageSettings.Landscape);
            Assert.Equal("1in", read.PageLayout.PageSettings.LeftMargin.ToString());
            Assert.IsType<RenderImage>(read.PageLayout.PageHeader);
            var text = (RenderText)read.Body.Children[0];
            Assert.Equal("A heading", text.Text);
            Assert.Equal(Color.Red.ToArgb(), text.Style.TextColor.ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), read.Body.Children[1].Style.BackColor.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), read.Body.Children[1].Style.Borders.Left.Color.ToArgb());
            var cells = (RenderTable)read.Body.Children[6];
            Assert.Equal("Banana", ((RenderText)cells.Cells[1, 1].RenderObject).Text);
            Assert.Same(cells.Cells[1, 1], cells.Cells[1, 1].RenderObject.TableCell);
            Assert.Equal(Color.Yellow.ToArgb(), cells.Cells[1, 1].Style.BackColor.ToArgb());
            var picture = (RenderImage)((RenderTable)read.Body.Children[4]).Cells[7, 1].RenderObject;
            Assert.Equal(new Size(200, 100), picture.Image.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)picture.Image).GetPixel(10, 10).ToArgb());
            read.Generate();
            Assert.Equal(doc.Pages.Count, read.Pages.Count);
        }

        // the list's print engine (104's C1.FenleVelClient, internal): a caption and a table of texts, as its PrintInfo builds them
        static MemoryStream ClientDocument()
        {
            Assembly client = typeof(C1.Win.C1List.C1List).Assembly;
            Func<object, string, object> prop = (o, name) => o.GetType().GetProperty(name).GetValue(o, null);
            Type docType = client.GetType("C1.FenleVelClient.C1PrintDocument");
            object doc = Activator.CreateInstance(docType, true);
            object table = Activator.CreateInstance(client.GetType("C1.FenleVelClient.RenderTable"), doc);
            object cells = prop(table, "Cells");
            string[,] data = { { "Id", "Name" }, { "1", "Apple" }, { "2", "Banana" } };
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 2; c++)
                {
                    object cell = cells.GetType().GetProperty("Item", new[] { typeof(int), typeof(int) }).GetValue(cells, new object[] { r, c });
                    cell.GetType().GetProperty("Text").SetValue(cell, data[r, c], null);
                }
            object caption = Activator.CreateInstance(client.GetType("C1.FenleVelClient.RenderText"), true);
            caption.GetType().GetProperty("Text").SetValue(caption, "Fruit list", null);
            object children = prop(prop(doc, "Body"), "Children");
            MethodInfo add = children.GetType().GetMethod("Add", new[] { client.GetType("C1.FenleVelClient.RenderObject") });
            add.Invoke(children, new[] { caption });
            add.Invoke(children, new[] { table });
            Type format = client.GetType("C1.FenleVelClient.BeldaTorFormatEnum");
            var stream = new MemoryStream();
            docType.GetMethod("Save", new[] { typeof(Stream), format }).Invoke(doc, new object[] { stream, Enum.Parse(format, "C1d") });
            return new MemoryStream(stream.ToArray());
        }

        [Fact]
        public void TheListEnginesC1dFormLoadsIntoTheEngineAndGeneratesItsCells()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            doc.Load(ClientDocument(), BeldaTorFormatEnum.C1d);
            Assert.Equal("Fruit list", ((RenderText)doc.Body.Children[0]).Text);
            var table = (RenderTable)doc.Body.Children[1];
            Assert.Equal(6, table.Children.Count);
            Assert.Equal("Banana", ((RenderText)table.Cells[2, 1].RenderObject).Text);
            Assert.Same(table.Cells[2, 1], table.Cells[2, 1].RenderObject.TableCell);
            doc.Generate();
            Assert.Equal(1, doc.Pages.Count);
            Assert.Equal(6, table.Children.Cast<RenderObject>().Count(o => o.Fragments.Count == 1));
        }

        // the document's reader skips neither an attribute nor an element that no member takes; a reference to an id
        // no object carries stays unset
        [Fact]
        public void AnUnknownAttributeOrElementOfTheDocumentIsRefused()
        {
            string xml = new StreamReader(ClientDocument()).ReadToEnd();
            var e = Assert.Throws<Exception>(() => PrintDocumentGenerationTests.NewDocument().Load(
                new MemoryStream(Encoding.UTF8.GetBytes(xml.Replace("<RenderText ", "<RenderText Shade=\"1\" "))), BeldaTorFormatEnum.C1d));
            Assert.Equal("Unknown attribute Shade of element RenderText.", e.InnerException.Message);
            e = Assert.Throws<Exception>(() => PrintDocumentGenerationTests.NewDocument().Load(
                new MemoryStream(Encoding.UTF8.GetBytes(xml.Replace("<Body>", "<Body><Shade />"))), BeldaTorFormatEnum.C1d));
            Assert.Equal("Unknown element Shade in element Body.", e.InnerException.Message);

            var doc = PrintDocumentGenerationTests.NewDocument();
            doc.Load(new MemoryStream(Encoding.UTF8.GetBytes(System.Text.RegularExpressions.Regex.Replace(xml, "RenderObject=\"ReF_\\d+\"", "RenderObject=\"ReF_999\""))), BeldaTorFormatEnum.C1d);
            var table = (RenderTable)doc.Body.Children[1];
            Assert.Null(table.Cells[2, 1].RenderObject);
        }
    }
}
