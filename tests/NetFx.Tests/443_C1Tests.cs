using System;
using System.Linq;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using Xunit;

namespace NetFx.Tests
{
    // C1.TalleRen.4 shows its internal global BarcodeExRenderer to the tests
    using BarcodeExRenderer = C1.Win.BeldaTor.BarcodeExRenderer;
    // 443_C1 (C1.Win.BeldaTor): the pieces of the document library that build without its core
    public class BeldaTorTests
    {
        [Fact]
        public void TypeAliasesResolveEachCommaAliasAndWriteTheFirst()
        {
            var aliases = new TypeAliases();
            aliases.RegisterTypeAlias(typeof(int), "Int,Integer", 1);
            aliases.RegisterTypeAlias(typeof(string), "String", 2);

            Assert.Equal(typeof(int), aliases.GetTypeByAlias("Integer"));
            Assert.Equal(typeof(int), aliases.GetTypeByAlias("Int"));
            Assert.Equal(typeof(string), aliases.GetTypeById(2));
            Assert.Equal("Int", aliases.GetAliasByType(typeof(int)).Alias);
            Assert.Equal(1, aliases.GetAliasByType(typeof(int)).Id);
            Assert.Null(aliases.GetTypeByAlias("Double"));
            Assert.Null(aliases.GetAliasByType(typeof(double)));
        }

        [Fact]
        public void TypeAliasesRefuseAUsedAliasIdOrTypeAndChangeNothing()
        {
            var aliases = new TypeAliases();
            aliases.RegisterTypeAlias(typeof(int), "Int", 1);

            var e = Assert.Throws<Exception>(() => aliases.RegisterTypeAlias(typeof(long), "Long,Int", 3));
            Assert.Equal("Alias [Int] cannot be used for type [System.Int64] because it is already used.", e.Message);
            // the refused registration added none of its aliases
            Assert.Null(aliases.GetTypeByAlias("Long"));
            Assert.Null(aliases.GetTypeById(3));

            e = Assert.Throws<Exception>(() => aliases.RegisterTypeAlias(typeof(long), "Long", 1));
            Assert.EndsWith("because it is already used.", e.Message);
            Assert.Null(aliases.GetTypeByAlias("Long"));
            e = Assert.Throws<Exception>(() => aliases.RegisterTypeAlias(typeof(int), "Int32", 4));
            Assert.Equal("Alias [Int32] cannot be used for type [System.Int32] because this type already has a registered alias.", e.Message);

            Assert.False(aliases.IsTypeAliasValid(typeof(long), "Int", 5));
            Assert.True(aliases.IsTypeAliasValid(typeof(long), "Long", 5));
        }

        [Fact]
        public void LabeledValuesFindTheFirstEqualValue()
        {
            var values = new LabeledValues(new[]
            {
                new LabeledValue(null, "(none)"),
                new LabeledValue(5, "five"),
                new LabeledValue(5, "five again"),
                new LabeledValue("a", "letter"),
            });

            Assert.Equal(1, values.IndexOfValue(5));
            Assert.Equal(0, values.IndexOfValue(null));
            Assert.Equal(3, values.IndexOfValue("a"));
            Assert.Equal(-1, values.IndexOfValue(5L));
            Assert.Equal(-1, LabeledValues.Empty.IndexOfValue(null));
        }

        [Fact]
        public void MessagesAreFormattedAndABadFormatAddsNothing()
        {
            var messages = new Messages();
            messages.Add("Report {0} loaded", "Sales");
            messages.Add(MessageType.Warning, "Page {0} of {1} is empty", "3", "4");
            Assert.Equal(new[] { MessageType.Info, MessageType.Warning }, messages.ConvertAll(m => m.Type).ToArray());
            Assert.Equal("Page 3 of 4 is empty", messages[1].Text);

            Assert.Throws<FormatException>(() => messages.Add("Page {1}", "3"));
            Assert.Equal(2, messages.Count);
        }
        [Fact]
        public void UnitsConvertBetweenTypesAndToPixels()
        {
            Assert.Equal(72, Unit.Convert(1, UnitTypeEnum.Inch, UnitTypeEnum.Point), 9);
            Assert.Equal(1440, Unit.Convert(72, UnitTypeEnum.Point, UnitTypeEnum.Twip), 9);
            Assert.Equal(300, Unit.Convert(25.4, UnitTypeEnum.Mm, UnitTypeEnum.Document), 9);
            Assert.Equal(96, Unit.Convert(72, UnitTypeEnum.Point, UnitTypeEnum.Dip), 9);
            // to and from device pixels at a resolution
            Assert.Equal(150, Unit.Convert(1, UnitTypeEnum.Inch, 150.0), 9);
            Assert.Equal(2.54, Unit.Convert(96, 96.0, UnitTypeEnum.Cm), 9);
            Assert.Equal(2, new Unit(144, UnitTypeEnum.Point).Convert(UnitTypeEnum.Inch), 9);
        }

        [Fact]
        public void UnitsParseTheirTextAndRefuseAnUnknownUnit()
        {
            Unit u = "2.5mm";
            Assert.Equal(2.5, u.Value);
            Assert.Equal(UnitTypeEnum.Mm, u.Units);
            Assert.Equal("2.5mm", u.ToString());
            Assert.Equal(UnitTypeEnum.Document, Unit.Parse("12").Units);
            // equal lengths in different units are equal
            Assert.Equal(new Unit(1, UnitTypeEnum.Inch), new Unit(72, UnitTypeEnum.Point));
            Assert.True(Unit.LineWidth.IsAbs);
            Assert.False(new Unit(double.PositiveInfinity, UnitTypeEnum.Mm).IsAbs);

            Unit bad;
            Assert.False(Unit.TryParse("3 furlongs", out bad));
            var e = Assert.Throws<FormatException>(() => Unit.Parse("3 furlongs"));
            Assert.Equal("String [3 furlongs] does not represent an instance of type [C1.Win.BeldaTor.Unit].", e.Message);
        }

        [Fact]
        public void UnitThicknessOfOneLengthSetsEverySide()
        {
            var t = new UnitThickness("1cm");
            Assert.Equal(new Unit(10, UnitTypeEnum.Mm), t.Bottom);
            Assert.Equal(t.Left, t.Right);
            Assert.Equal(Unit.Zero, UnitThickness.Empty.Top);
        }
        // a named item as the library's named objects (parameters, dictionary items) are
        class Item : NamedObject
        {
            public int Value;
            public override object CreateSame() { return new Item(); }
            public override void AssignFrom(object source) { Value = ((Item)source).Value; }
        }

        [Fact]
        public void NamedCollectionsKeepNamesUniqueAndItemsInOneOwner()
        {
            var items = new NamedCollection<Item>();
            var a = new Item { Name = "a" };
            items.Add(a);
            items.Add(new Item());          // an unnamed item is allowed
            items.Add(new Item());
            var e = Assert.Throws<Exception>(() => items.Add(new Item { Name = "a" }));
            Assert.Equal("Item with name [a] already exists.", e.Message);

            var b = new Item { Name = "b" };
            items.Add(b);
            Assert.Throws<Exception>(() => b.Name = "a");   // a rename is checked by the owner
            Assert.Equal("b", b.Name);
            b.Name = "c";
            Assert.Same(b, items["c"]);
            Assert.Equal(-1, items.IndexOfName("b"));

            var other = new NamedCollection<Item>();
            e = Assert.Throws<Exception>(() => other.Add(a));
            Assert.Equal("The added item already has the owner.", e.Message);
            items.Remove(a);
            other.Add(a);                   // removed, it is free again, and its name too
            items.Add(new Item { Name = "a" });
            Assert.Same(items, ((IOwnedObject)items["a"]).Owner);
        }

        [Fact]
        public void AssigningANamedCollectionCopiesItsItemsWithTheirNames()
        {
            var items = new NamedCollection<Item> { new Item { Name = "x", Value = 7 } };
            var copy = (NamedCollection<Item>)items.CreateSame();
            copy.AssignFrom(items);
            Assert.Equal(7, copy["x"].Value);
            Assert.NotSame(items["x"], copy["x"]);
        }
        [Fact]
        public void LengthsCompareWithATolerantAndTouchingRectanglesDoNotIntersect()
        {
            Assert.True(FC.EQ(1.0, 1.000001));
            Assert.False(FC.L(1.0, 1.000001));
            Assert.True(FC.LEQ(1.000001, 1.0));
            var a = new C1.Win.Interop.Rect(0, 0, 10, 10);
            Assert.False(FC.AreIntersecting(a, new C1.Win.Interop.Rect(10, 0, 5, 5)));   // only touches
            Assert.True(FC.AreIntersecting(a, new C1.Win.Interop.Rect(9.9, 0, 5, 5)));
            Assert.True(FC.Contains(a, new C1.Win.Interop.Rect(0, 0, 10.000001, 10)));   // equal within rounding
            Assert.False(FC.Contains(a, new C1.Win.Interop.Point(10.1, 5)));
        }
        // an object that looks its images up in a document's dictionary, as outline nodes and styles do
        class ImageUser : IDictionaryItemLinkOwner
        {
            public Dictionary Dictionary { get; set; }
        }

        static byte[] ImageFile(System.Drawing.Imaging.ImageFormat format)
        {
            using (var bmp = new System.Drawing.Bitmap(4, 3))
            using (var ms = new System.IO.MemoryStream())
            {
                bmp.Save(ms, format);
                return ms.ToArray();
            }
        }

        [Fact]
        public void ADocumentsDictionaryGivesItsImagesToTheLinksThatNameThem()
        {
            var doc = new BeldaTor();
            Assert.Equal(UnitTypeEnum.Dip, doc.MeasurementUnits);
            var logo = new C1Image(ImageFile(System.Drawing.Imaging.ImageFormat.Png));
            doc.Dictionary.Add(new DictionaryImage("logo", logo));
            Assert.Same(doc, doc.Dictionary.Document);

            var link = new DictionaryImageLink(new ImageUser { Dictionary = doc.Dictionary }) { ItemName = "logo" };
            Assert.Same(logo, link.Data);
            Assert.Same(doc, link.Document);
            link.ItemName = "missing";
            Assert.False(link.HasData);
            Assert.False(new DictionaryImageLink(new ImageUser()) { ItemName = "logo" }.HasData);   // an owner with no dictionary yet

            Assert.Equal("logo1", doc.Dictionary.GetUniqueName("logo"));
            Assert.Throws<Exception>(() => doc.Dictionary.Add(new DictionaryImage("logo")));
            var e = Assert.Throws<Exception>(() => new DictionaryImage(""));
            Assert.Equal("Name of [C1.Win.BeldaTor.DictionaryImage] can't be null or empty.", e.Message);

            doc.MeasurementUnits = UnitTypeEnum.Mm;
            doc.Clear();
            Assert.Empty(doc.Dictionary);
            Assert.Equal(UnitTypeEnum.Dip, doc.MeasurementUnits);
        }

        [Fact]
        public void ImagesKnowTheirFormatFromTheirFilesHeader()
        {
            Assert.Equal(C1ImageFormat.Png, new C1Image(ImageFile(System.Drawing.Imaging.ImageFormat.Png)).Format);
            Assert.Equal(C1ImageFormat.Jpeg, new C1Image(ImageFile(System.Drawing.Imaging.ImageFormat.Jpeg)).Format);
            Assert.Equal(C1ImageFormat.Bmp, new C1Image(ImageFile(System.Drawing.Imaging.ImageFormat.Bmp)).Format);
            Assert.Equal(C1ImageFormat.Gif, new C1Image(ImageFile(System.Drawing.Imaging.ImageFormat.Gif)).Format);
            var junk = new C1Image(new byte[] { 1, 2, 3 });
            Assert.Equal(C1ImageFormat.Unknown, junk.Format);
            Assert.Equal(new byte[] { 1, 2, 3 }, junk.GetData().ToArray());
        }
        [Fact]
        public void PageSettingsFindThePaperOfASizeAndTurnThePage()
        {
            var ps = new C1PageSettings();
            ps.PaperSize = System.Drawing.Printing.PaperKind.A4;
            Assert.Equal(827, ps.Width.Convert(UnitTypeEnum.InHs), 6);
            ps.LeftMargin = "2cm";

            ps.Landscape = true;                  // the size and the margins turn with the page
            Assert.Equal(1169, ps.Width.Convert(UnitTypeEnum.InHs), 6);
            Assert.Equal(new Unit(2, UnitTypeEnum.Cm), ps.TopMargin);

            ps.Width = new Unit(8.5, UnitTypeEnum.Inch);   // a letter page's width and height: portrait letter
            ps.Height = new Unit(11, UnitTypeEnum.Inch);
            Assert.Equal(System.Drawing.Printing.PaperKind.Letter, ps.PaperSize);
            Assert.False(ps.Landscape);
            ps.Height = new Unit(5, UnitTypeEnum.Inch);    // no such paper: custom, wider than high
            Assert.Equal(System.Drawing.Printing.PaperKind.Custom, ps.PaperSize);
            Assert.True(ps.Landscape);

            var copy = ps.Clone();
            Assert.True(copy.IsLayoutEqual(ps));
            copy.RightMargin = "0.5in";
            Assert.False(copy.IsLayoutEqual(ps));
            var e = Assert.Throws<ArgumentException>(() => ps.Width = Unit.Zero);
            Assert.Equal("Size in C1PageSettings can't be specified as [0doc], it should be specified in absolute units.", e.Message);
            Assert.Throws<ArgumentException>(() => ps.PaperSize = System.Drawing.Printing.PaperKind.Quarto);
        }

        // a document source as the library's sources (print documents, reports) derive from it
        class Source : BeldaTorSource
        {
            public bool NonPaginated = true;
            public override BeldaTorSourceFeatures Features { get { return new SourceFeatures { NonPaginated = NonPaginated }; } }
        }

        class SourceFeatures : BeldaTorSourceFeatures
        {
            public bool NonPaginated;
            public override bool SupportsPaginated { get { return true; } }
            public override bool SupportsNonPaginated { get { return NonPaginated; } }
        }

        static string Save(IC1Serializable obj, string name)
        {
            var sb = new System.Text.StringBuilder();
            using (var xw = System.Xml.XmlWriter.Create(sb, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
                new C1Serializer().Serialize(xw, obj, name, C1TypeNameEncodingMode.FullName);
            return sb.ToString();
        }

        static void Load(string xml, IC1Serializable into)
        {
            var doc = XDocumentWrapper.FromBase64(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xml)));
            new C1Serializer().Deserialize(doc.Root.GetFirstChild(), into);
        }

        [Fact]
        public void ASourcesParametersAreSavedAsXmlAndReadBack()
        {
            var source = new Source();
            var p = new Parameter { Name = "Regions", Prompt = "Regions to show", DataType = ParameterType.Int32, MultiValue = true, Hidden = true };
            source.Parameters.Add(p);
            Assert.Same(source, p.DocumentSource);
            p.Value = new object[] { 1, 2.5, "north", new DateTime(2024, 2, 29), System.Drawing.Color.FromArgb(128, 1, 2, 3), DashStyle.Dot };

            string xml = Save(p, "Parameter");
            Assert.Contains("<ParameterType>Int32</ParameterType>", xml);

            var q = new Parameter();
            Load(xml, q);
            Assert.Equal("Regions", q.Name);
            Assert.Equal("Regions to show", q.Prompt);
            Assert.Equal(ParameterType.Int32, q.DataType);
            Assert.True(q.MultiValue && q.Hidden && !q.Nullable);
            Assert.Equal((object[])p.Value, (object[])q.Value);     // each value back with its type, the enum too

            p.Value = "single";
            Load(Save(p, "Parameter"), q = new Parameter());
            Assert.Equal("single", q.Value);
            Assert.Null(q.DocumentSource);
        }

        [Fact]
        public void ABordersLinesAndCornersAreSavedAndReadBackIntoTheSameLines()
        {
            var b = new Border(1.5, System.Drawing.Color.Red, DashStyle.Solid);
            b.Bottom.Color = System.Drawing.Color.FromArgb(40, 10, 20, 30);
            b.Bottom.Style = DashStyle.DashDot;
            b.CornerRadius = new CornerRadius(2, 3);

            var c = new Border();
            var left = c.Left;
            Load(Save(b, "Border"), c);
            Assert.Same(left, c.Left);                   // read into the border's own lines
            Assert.Equal(1.5, c.Left.Width);
            Assert.True(C1.Win.Interop.C1Colors.AreColorsEqual(System.Drawing.Color.Red, c.Top.Color));
            Assert.Equal(DashStyle.DashDot, c.Bottom.Style);
            Assert.Equal(System.Drawing.Color.FromArgb(40, 10, 20, 30).ToArgb(), c.Bottom.Color.ToArgb());
            Assert.Equal(3, c.CornerRadius.BottomRightY);
        }

        [Fact]
        public void ColorsAreWrittenAsNamesOrHexAndBadTextIsRefused()
        {
            Assert.Equal("Red", C1.Win.Interop.C1Colors.ColorToString(System.Drawing.Color.Red));
            Assert.Equal("#800A141E", C1.Win.Interop.C1Colors.ColorToString(System.Drawing.Color.FromArgb(128, 10, 20, 30)));
            System.Drawing.Color c;
            Assert.True(C1.Win.Interop.C1Colors.TryColorFromString("#0A141E", out c));   // six digits: opaque
            Assert.Equal(255, c.A);
            Assert.True(C1.Win.Interop.C1Colors.TryColorFromString("control", out c));  // a system color, any case
            Assert.True(c.IsSystemColor);
            Assert.True(C1.Win.Interop.C1Colors.AreColorsEqual(C1.Win.Interop.C1Colors.Red, System.Drawing.Color.FromArgb(255, 0, 0)));
            Assert.NotEqual(C1.Win.Interop.C1Colors.Red, System.Drawing.Color.FromArgb(255, 0, 0));
            foreach (var bad in new[] { "", "#12345", "0A141E", "#GG141E", "Reddish", "1" })
            {
                Assert.False(C1.Win.Interop.C1Colors.TryColorFromString(bad, out c));
                Assert.True(c.IsEmpty);
            }
            var e = Assert.Throws<Exception>(() => Load("<Line><Color>#GG</Color></Line>", new Line()));
            Assert.Equal("String [#GG] does not represent an instance of type [System.Drawing.Color].", e.Message);
        }

        [Fact]
        public void LinkTargetsAreEncodedAsTextAndParsedBack()
        {
            var report = new SSRSReportLocation("http://reports/ReportServer", "/Sales/ByRegion");
            var toReport = new C1LinkTarget(new SSRSOpenReportAction(report), "top");
            string s = toReport.Encode();
            Assert.StartsWith("CA:", s);
            var back = (C1LinkTarget)C1LinkTargetBase.Parse(s);
            Assert.Equal(toReport, back);               // the action's type by its alias, its location inside it
            Assert.Equal("top", back.Bookmark);
            var location = (SSRSReportLocation)((SSRSOpenReportAction)back.DocumentAction).Location;
            Assert.Equal("http://reports/ReportServer/Sales/ByRegion", location.ToString());

            var sort = new C1LinkTarget(new SSRSSortAction("col3", C1.Win.ImportServices.ReportExecution4.SortDirectionEnum.Descending), null);
            Assert.Equal(sort, C1LinkTargetBase.Parse(sort.Encode()));
            var page = new C1LinkTargetPage(new SSRSToggleItemAction("t1"), 4, new C1.Win.Interop.Rect(1, 2, 30.5, 40));
            Assert.Equal(page, C1LinkTargetBase.Parse(page.Encode()));
            var session = new C1LinkTarget(new SSRSOpenReportAction(new SSRSSessionReportLocation("http://r", "s42")), null);
            Assert.Equal(session, C1LinkTargetBase.Parse(session.Encode()));
            Assert.NotEqual(toReport, C1LinkTargetBase.Parse(session.Encode()));
        }

        [Fact]
        public void ATextThatIsNoEncodedLinkTargetParsesAsNull()
        {
            Assert.Null(C1LinkTargetBase.Parse("http://example/"));
            Assert.Null(C1LinkTargetBase.Parse("CA:not base64!"));
            Assert.Null(C1LinkTargetBase.Parse("CA:" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<LT type=\"NoSuchType\"/>"))));
            // server and path compare without case; a drillthrough location is never a plain one
            Assert.Equal(new SSRSReportLocation("HTTP://R", "/a"), new SSRSReportLocation("http://r", "/A"));
            Assert.NotEqual<SSRSReportLocationBase>(new SSRSReportLocation("http://r", "/a"), new SSRSDrillthroughReportLocation("http://r", "/a", null));
        }

        [Fact]
        public void ADocumentsRenderTreeGivesItsTextsTheAmbientStyleAndFindsObjectsByName()
        {
            var body = new DocumentBody();
            body.Style.FontName = "Tahoma";
            var section = new RenderSection { Name = "intro" };
            body.Sections.Add(section);
            var para = new RenderParagraph { Name = "p1" };
            section.Paragraphs.Add(para);
            var run = new ParagraphText { Text = "Hello" };
            para.Content.Add(run);
            para.Content.Add(new ParagraphText { Text = ", world" });
            run.Hyperlink = new C1Hyperlink(new C1LinkTarget(null, "end"), "go to the end");

            Assert.Equal("Hello, world", para.Text);
            Assert.Equal("Tahoma", run.Style.FontName);      // ambient, from the body through the section and paragraph
            para.Style.FontName = "Courier New";
            Assert.Equal("Courier New", run.Style.FontName);
            Assert.Equal(System.Drawing.Color.Transparent, run.Style.BackColor);   // not ambient
            Assert.Same(para, body.FindChildObject("p1"));
            Assert.Same(section, para.Parent);

            var copy = (RenderParagraph)para.CreateSame();
            copy.AssignFrom(para);
            Assert.Equal("Hello, world", copy.Text);
            Assert.NotSame(run.Hyperlink, ((ParagraphText)copy.Content[0]).Hyperlink);
            Assert.Throws<Exception>(() => section.Paragraphs.Add(new RenderParagraph { Name = "p1" }));
        }

        // an inline container's content replaced: the old content is detached from it (its owner set to null)
        [Fact]
        public void ReplacingAnInlineContainersContentDetachesTheOldContent()
        {
            var old = new RenderParagraph();
            var container = new ParagraphInlineContainer { Content = old };
            container.Content = new RenderParagraph();
            Assert.Null(old.Owner);
        }
    

        // the shapes drawn through GDI+ (C1GdiGraphics) onto a bitmap, as the raster and metafile exports draw pages
        static System.Drawing.Bitmap Draw(C1.Win.BeldaTor.ShapeBase shape, C1Brush fill, DashStyle line)
        {
            var bmp = new System.Drawing.Bitmap(100, 100);
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.Clear(System.Drawing.Color.White);
                using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(g))
                    shape.Draw(gdi, new C1.Win.Interop.Rect(0, 0, 100, 100), System.Drawing.Color.Blue, 2, line, fill);
            }
            return bmp;
        }

        static bool IsRed(System.Drawing.Color c) { return c.R > 200 && c.G < 60 && c.B < 60; }
        static bool IsWhite(System.Drawing.Color c) { return c.R > 240 && c.G > 240 && c.B > 240; }

        [Fact]
        public void APieIsFilledOnlyInsideItsSweep()
        {
            // clockwise from the x axis with y down: 0..90 degrees is the lower right quarter
            var pie = new PieShape { StartAngle = 0, SweepAngle = 90 };
            using (var bmp = Draw(pie, new C1SolidBrush(System.Drawing.Color.Red), DashStyle.Solid))
            {
                Assert.True(IsRed(bmp.GetPixel(70, 70)));
                Assert.True(IsWhite(bmp.GetPixel(30, 30)));
                Assert.True(IsWhite(bmp.GetPixel(70, 30)));
                Assert.True(IsWhite(bmp.GetPixel(30, 70)));
            }
            // a full sweep is the whole ellipse
            pie.SweepAngle = 360;
            using (var bmp = Draw(pie, new C1SolidBrush(System.Drawing.Color.Red), DashStyle.None))
                Assert.True(IsRed(bmp.GetPixel(30, 30)) && IsRed(bmp.GetPixel(70, 70)) && IsWhite(bmp.GetPixel(2, 2)));
        }

        [Fact]
        public void AnArcWithATransparentFillDrawsOnlyItsLine()
        {
            var arc = new ArcShape { StartAngle = 180, SweepAngle = 180 };  // the upper half
            using (var bmp = Draw(arc, new C1SolidBrush(System.Drawing.Color.Transparent), DashStyle.Solid))
            {
                Assert.True(IsWhite(bmp.GetPixel(50, 50)));
                var top = bmp.GetPixel(50, 1);
                Assert.True(top.B > 150 && top.R < 150);        // the outline passes the top
                Assert.True(IsWhite(bmp.GetPixel(50, 98)));      // not the bottom
            }
            using (var bmp = Draw(arc, new C1SolidBrush(System.Drawing.Color.Red), DashStyle.None))
            {
                Assert.True(IsRed(bmp.GetPixel(50, 30)));       // the fill is clipped to the half ellipse
                Assert.True(IsWhite(bmp.GetPixel(50, 70)));
            }
        }

        [Fact]
        public void PointsByAngleFoldAnglesOntoTheEllipse()
        {
            var r = new C1.Win.Interop.Rect(0, 0, 200, 100);
            var p = EllipsePartShape.GetPointsByAngle(r, -90);
            Assert.Equal(100, p.X, 6); Assert.Equal(0, p.Y, 6);          // -90 is 270: the top
            p = EllipsePartShape.GetPointsByAngle(r, 450);
            Assert.Equal(100, p.X, 6); Assert.Equal(100, p.Y, 6);        // 450 is 90: the bottom
            p = EllipsePartShape.GetPointsByAngle(r, 45);
            Assert.Equal(100 + 44.72136, p.X, 4); Assert.Equal(50 + 44.72136, p.Y, 4);
            p = EllipsePartShape.GetPointsByAngle(r, 180);
            Assert.Equal(0, p.X, 6); Assert.Equal(50, p.Y, 6);
            Assert.Equal(C1.Win.BeldaTor.Util.ArcSize.Large, EllipsePartShape.GetArcSegment(r, 0, -200).ArcSize);
            Assert.Equal(C1.Win.BeldaTor.Util.SweepDirection.CounterClockwise, EllipsePartShape.GetArcSegment(r, 0, -200).SweepDirection);
        }

        [Fact]
        public void AnArcsAnglesAreSavedReadBackAndCopied()
        {
            var arc = new ArcShape { StartAngle = 30, SweepAngle = 120, Closed = true };
            string xml = Save(arc, "Shape");
            var back = new ArcShape();
            Load(xml, back);
            Assert.Equal(30f, back.StartAngle);
            Assert.Equal(120f, back.SweepAngle);
            Assert.True(back.Closed);
            Assert.DoesNotContain("SweepAngle", Save(new ArcShape(), "Shape"));   // defaults are not written

            var pie = (PieShape)new PieShape().Clone();
            pie.AssignFrom(arc);                 // angles from any part of an ellipse
            Assert.Equal(120f, pie.SweepAngle);
            Assert.Equal(ShapeType.Pie, pie.ShapeType);
            string changed = null;
            back.PropertyChanged += (s, e) => changed = e.PropertyName;
            back.StartAngle = 30;
            Assert.Null(changed);                // the same value raises nothing
            back.StartAngle = 31;
            Assert.Equal("StartAngle", changed);
        }

        [Fact]
        public void AClipHoldsUntilDisposedAndRefusesARegionOfAnotherSurface()
        {
            using (var bmp = new System.Drawing.Bitmap(20, 20))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(g))
            {
                g.Clear(System.Drawing.Color.White);
                using (gdi.SetClip(gdi.CreateClipRegion(new C1.Win.Interop.Rect(0, 0, 10, 20))))
                    gdi.FillRectangle(System.Drawing.Color.Red, new C1.Win.Interop.Rect(0, 0, 20, 20));
                Assert.True(IsRed(bmp.GetPixel(5, 5)));
                Assert.True(IsWhite(bmp.GetPixel(15, 5)));
                gdi.FillRectangle(System.Drawing.Color.Red, new C1.Win.Interop.Rect(0, 0, 20, 20));
                Assert.True(IsRed(bmp.GetPixel(15, 5)));          // the clip is gone after dispose
                Assert.Equal(96.0 / 300 * 600, gdi.ToPixelsX(600, UnitTypeEnum.Document), 3);
                Assert.Throws<ArgumentException>(() => gdi.SetClip(null));
                Assert.Throws<ArgumentNullException>(() => new C1.Win.BeldaTor.Util.C1GdiGraphics(null));
            }
        }
    

        // a page holding the fragments that a section and its paragraph lay on it (document units: 1/96 inch)
        static C1Page PageWithParagraph(out RenderContainerFragment sectionFragment, out RenderParagraphFragment paraFragment)
        {
            var body = new DocumentBody();
            var section = new RenderSection();
            body.Sections.Add(section);
            section.Style.BackColor = System.Drawing.Color.LightGreen;
            var para = new RenderParagraph();
            section.Paragraphs.Add(para);
            para.Content.Add(new ParagraphText { Text = "MMMM MMMM" });
            para.Style.FontSize = 20;
            para.Style.ForeColor = System.Drawing.Color.Black;

            var page = new C1Page(new BeldaTor()) { FullWidth = 300, FullHeight = 200, Margins = new C1.Win.Interop.Thickness(20) };
            sectionFragment = new RenderContainerFragment(section) { Bounds = new C1.Win.Interop.Rect(20, 20, 260, 160), ContentOffset = new C1.Win.Interop.Thickness(10) };
            paraFragment = new RenderParagraphFragment(para) { Bounds = new C1.Win.Interop.Rect(0, 0, 240, 60) };
            sectionFragment.ChildFragments.Add(paraFragment);
            page.Fragments.Add(sectionFragment);
            return page;
        }

        static System.Drawing.Bitmap DrawPage(C1Page page, IC1HighlightingManager highlights)
        {
            var bmp = new System.Drawing.Bitmap(300, 200);
            bmp.SetResolution(96, 96);
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(g))
                page.Draw(gdi, new C1.Win.Interop.Point(0, 0), null, highlights, DrawAttrs.Whiten);
            return bmp;
        }

        static int CountDark(System.Drawing.Bitmap bmp, int x0, int y0, int x1, int y1)
        {
            int n = 0;
            for (int x = x0; x < x1; x++)
                for (int y = y0; y < y1; y++)
                {
                    var c = bmp.GetPixel(x, y);
                    if (c.R < 80 && c.G < 80 && c.B < 80) n++;
                }
            return n;
        }

        [Fact]
        public void APageDrawsItsFragmentsBackgroundsAndText()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            using (var bmp = DrawPage(page, null))
            {
                Assert.True(IsWhite(bmp.GetPixel(5, 5)));                                   // the page, whitened
                Assert.Equal(System.Drawing.Color.LightGreen.ToArgb(), bmp.GetPixel(25, 150).ToArgb());   // the section
                Assert.True(CountDark(bmp, 30, 30, 270, 90) > 50);                          // the paragraph's text
                Assert.Equal(0, CountDark(bmp, 30, 95, 270, 175));                          // nothing below it
            }
        }

        class Highlights : IC1HighlightingManager
        {
            public System.Collections.Generic.IList<C1FragmentHighlight> GetFragmentHighlight(RenderFragment fragment)
            {
                return fragment is RenderParagraphFragment
                    ? new[] { new C1FragmentHighlight(new C1TextRange(5, 4), new C1HighlightAttrs { BackColor = System.Drawing.Color.Yellow }) }
                    : null;
            }
        }

        [Fact]
        public void AFoundTextsHighlightIsDrawnBehindItsCharactersOnly()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            using (var g0 = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1)))
            using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(g0))
            {
                double start = pf.GetTextPositionBounds(gdi, 5, false).X, end = pf.GetTextPositionBounds(gdi, 9, false).X;
                using (var bmp = DrawPage(page, new Highlights()))
                {
                    int yellowIn = 0, yellowBefore = 0;
                    for (int x = 30; x < 270; x++)
                    {
                        var c = bmp.GetPixel(x, 32);
                        bool yellow = c.R > 200 && c.G > 200 && c.B < 80;
                        if (yellow && x > 30 + start + 1 && x < 30 + end - 1) yellowIn++;
                        if (yellow && x < 30 + start - 1) yellowBefore++;
                    }
                    Assert.True(yellowIn > 10);
                    Assert.Equal(0, yellowBefore);
                }
            }
        }

        [Fact]
        public void AHitTestNamesThePageAreaAndTheInnermostFragment()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            var hit = page.HitTest(null, new C1.Win.Interop.Point(150, 5));
            Assert.Equal(PageArea.MarginTop, hit.PageArea);
            Assert.Null(hit.RenderFragment);
            hit = page.HitTest(null, new C1.Win.Interop.Point(40, 40));
            Assert.Equal(PageArea.PageBody, hit.PageArea);
            Assert.Same(pf, hit.RenderFragment);
            hit = page.HitTest(null, new C1.Win.Interop.Point(40, 150));
            Assert.Same(sf, hit.RenderFragment);                       // in the section, below its paragraph
            Assert.Equal(PageArea.MarginRightBottom, page.HitTest(null, new C1.Win.Interop.Point(290, 190)).PageArea);
            Assert.Equal(PageArea.None, page.HitTest(null, new C1.Win.Interop.Point(400, 10)).PageArea);

            Assert.Same(page, pf.Page);
            Assert.Equal(new C1.Win.Interop.Rect(30, 30, 240, 60), pf.GetPageBounds());
            double ox = -1, oy = -1;
            page.EnumerateFragments<RenderParagraphFragment>((f, x, y) => { ox = x; oy = y; return true; });
            Assert.Equal(30, ox); Assert.Equal(30, oy);                // the section's children area on the page
        }

        [Fact]
        public void AParagraphWrapsAtWordEndsAndACopiedPageHasItsOwnFragments()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            using (var g0 = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1)))
            using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(g0))
            {
                var first = pf.GetTextPositionBounds(gdi, 0, false);
                var wide = pf.GetTextPositionBounds(gdi, 5, false);
                Assert.True(wide.X > 0 && wide.Y == 0);                    // one line at 240 wide
                pf.Bounds = new C1.Win.Interop.Rect(0, 0, 150, 60);
                var wrapped = pf.GetTextPositionBounds(gdi, 5, false);
                Assert.Equal(0, wrapped.X, 3);                              // the second word starts the second line
                Assert.Equal(first.Height, wrapped.Y, 3);
                Assert.Throws<ArgumentOutOfRangeException>(() => pf.GetTextPositionBounds(gdi, 10, false));
            }

            var copy = (C1Page)((ICloneableObject)page).CreateSame();
            ((ICloneableObject)copy).AssignFrom(page);
            var copiedSection = copy.Fragments[0];
            Assert.NotSame(sf, copiedSection);
            Assert.Same(copy, copiedSection.Page);
            Assert.Equal(sf.Bounds, copiedSection.Bounds);
            Assert.IsType<RenderParagraphFragment>(copiedSection.ChildFragments[0]);
        }
    

        [Fact]
        public void PageObjectKeysOrderFragmentsByTheirPlaceOnThePage()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            page.PageIndex = 3;
            var sf2 = new RenderContainerFragment(new RenderSection());
            page.Fragments.Add(sf2);

            var kPara = new PageObjectKey(pf);          // [3, 0, 0]: page 3, first section, its paragraph
            var kSecond = new PageObjectKey(sf2);       // [3, 1]
            Assert.True(kPara < kSecond);
            Assert.True(kSecond > kPara);
            Assert.False(kPara > kSecond);
            var kPage = new PageObjectKey(page);        // [3]: the page comes before its fragments and after page 2
            Assert.True(kPage < kPara);
            Assert.False(kPage > kPara);
            Assert.True(kPage > new PageObjectKey(new C1Page(new BeldaTor()) { PageIndex = 2 }));

            // a copied page's fragments stand at the same places
            var copy = (C1Page)((ICloneableObject)page).CreateSame();
            ((ICloneableObject)copy).AssignFrom(page);
            copy.PageIndex = 3;
            var kCopy = new PageObjectKey(copy.Fragments[0].ChildFragments[0]);
            Assert.True(kCopy == kPara);
            Assert.True(kCopy.Equals(kPara));
            Assert.Equal(kPara.GetHashCode(), kCopy.GetHashCode());
            Assert.True(kCopy != kSecond);
        }

        [Fact]
        public void ARemovedFragmentHasNoPlaceAndNotThePagesKey()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            Assert.Equal(0, ((IPageObject)pf).Index);
            sf.ChildFragments.Remove(pf);
            Assert.Equal(-1, ((IPageObject)pf).Index);
            Assert.True(new PageObjectKey(pf) != new PageObjectKey(page));   // no parent: a top object's path is its own index
            Assert.False(new PageObjectKey(sf).Equals("not a key"));
        }

        [Fact]
        public void ADocumentsOutlineLeadsToPlacesAndFindsItsImagesInTheDictionary()
        {
            var doc = new BeldaTor();
            doc.Dictionary.Add(new DictionaryImage("chapter", new C1Image(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A })));
            var top = new OutlineNode("Sales", new C1LinkTarget(null, "sales"));
            doc.Outlines.Add(top);
            var child = new OutlineNode("North", new C1LinkTarget(null, "north")) { ImageName = "chapter" };
            top.Children.Add(child);
            Assert.Same(top, child.Parent);
            Assert.NotNull(child.Image);                          // found by name in the document's dictionary

            var copy = (OutlineNode)top.CreateSame();
            copy.AssignFrom(top);
            Assert.Equal("North", copy.Children[0].Caption);
            Assert.NotSame(child, copy.Children[0]);              // children are copied, not shared
        }

        [Fact]
        public void LineDefsRefuseARelativeWidthAndCompareByWidthAndStyle()
        {
            var a = new LineDef(new Unit(1, UnitTypeEnum.Point), System.Drawing.Color.Red, LineStyle.Dash);
            var b = new LineDef(new Unit(1, UnitTypeEnum.Point), System.Drawing.Color.Red, LineStyle.Dash);
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.True(a.IsSameStyle(new LineDef(new Unit(2, UnitTypeEnum.Point), System.Drawing.Color.Red, LineStyle.Dash)));
            Assert.NotEqual(a, new LineDef(new Unit(2, UnitTypeEnum.Point), System.Drawing.Color.Red, LineStyle.Dash));
            Assert.Throws<Exception>(() => new LineDef(new Unit(double.NaN, UnitTypeEnum.Point), System.Drawing.Color.Red));
        }

        [Fact]
        public void APageCollectionFindsPagesByTheirIndex()
        {
            var doc = new BeldaTor();
            var pages = new C1PageCollection();
            for (int i = 0; i < 3; i++)
                pages.Add(new C1Page(doc) { PageIndex = i, PageNo = i + 1 });
            Assert.Equal(3, pages[2].PageNo);
            Assert.Throws<ArgumentException>(() => pages.Add(new C1Page(doc) { PageIndex = 1 }));   // one page an index
        }

        // the raster export's long operation context: cancels when asked to at a given progress
        sealed class ExportContext : IExecutionContext
        {
            public double StopAt = 2;
            public readonly System.Collections.Generic.List<double> Reports = new System.Collections.Generic.List<double>();
            public System.Threading.CancellationToken CancellationToken { get { return System.Threading.CancellationToken.None; } }
            public bool OnLongOperation(double complete, bool canCancel) { Reports.Add(complete); return complete < StopAt; }
        }

        // the provider's filter over a new document with pageCount pages (numbered from 1)
        // (T is not bound to ExportFilter by name: the full test build also sees the PDF engine stand-in's ExportFilter)
        static T NewExport<T>(C1.Win.BeldaTor.Export.ExportProvider provider, int pageCount, out BeldaTor doc) where T : class
        {
            doc = new BeldaTor();
            var pages = new System.Collections.Generic.List<C1Page>();
            for (int i = 0; i < pageCount; i++)
            {
                pages.Add(PageWithParagraph(out var sf, out var pf));
                pages[i].PageNo = i + 1;
            }
            var filter = provider.NewExporter();
            filter.Document = doc;
            filter.Pages = pages;
            return (T)(object)filter;
        }

        static C1.Win.BeldaTor.Export.PngFilter PngExport(int pageCount, out BeldaTor doc)
        {
            return NewExport<C1.Win.BeldaTor.Export.PngFilter>(C1.Win.BeldaTor.Export.ExportProvider.PngExportProvider, pageCount, out doc);
        }

        static void InTempDir(Action<string> test)
        {
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "s443_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            try { test(dir); }
            finally { System.IO.Directory.Delete(dir, true); }
        }

        static string[] Names(System.Collections.Generic.IEnumerable<string> paths)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(paths, System.IO.Path.GetFileName));
        }

        [Fact]
        public void ADocumentsPagesAreExportedAsPngImages()
        {
            InTempDir(dir =>
            {
                var filter = PngExport(2, out var doc);
                filter.FileName = System.IO.Path.Combine(dir, "doc.png");
                var context = new ExportContext();
                filter.Export(context);
                Assert.Equal(new[] { 0.5, 1.0 }, context.Reports);
                Assert.Equal(new[] { "doc_page1.png", "doc_page2.png" }, Names(filter.OutputFiles));
                using (var bmp = new System.Drawing.Bitmap(filter.OutputFiles[1]))
                {
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Png.Guid, bmp.RawFormat.Guid);
                    Assert.Equal((int)(Unit.Convert(300, doc.MeasurementUnits, bmp.HorizontalResolution) + 0.5), bmp.Width);
                    var c = bmp.GetPixel(bmp.Width / 2, bmp.Height - bmp.Height / 6);   // the section's background
                    Assert.True(c.G > 200 && c.R < 200 && c.B < 200);
                    Assert.True(IsWhite(bmp.GetPixel(2, 2)));                          // the page is whitened
                }
            });
        }

        [Fact]
        public void ARangeExportsOnlyItsPages()
        {
            InTempDir(dir =>
            {
                var filter = PngExport(3, out var doc);
                filter.FileName = System.IO.Path.Combine(dir, "doc.png");
                filter.Range = new OutputRange(2, 3);
                filter.Export(null);
                Assert.Equal(new[] { "doc_page2.png", "doc_page3.png" }, Names(filter.OutputFiles));
                Assert.False(System.IO.File.Exists(System.IO.Path.Combine(dir, "doc_page1.png")));
            });
        }

        [Fact]
        public void ACancelledExportStopsAfterThePageItReported()
        {
            InTempDir(dir =>
            {
                var filter = PngExport(3, out var doc);
                filter.FileName = System.IO.Path.Combine(dir, "doc.png");
                var context = new ExportContext { StopAt = 0.5 };
                Assert.Throws<OperationCanceledException>(() => filter.Export(context));
                Assert.Equal(2, context.Reports.Count);                             // 1/3 goes on, 2/3 is refused
                Assert.Equal(new[] { "doc_page1.png", "doc_page2.png" }, Names(filter.OutputFiles));
                using (var bmp = new System.Drawing.Bitmap(filter.OutputFiles[1]))  // written whole and closed
                    Assert.True(bmp.Width > 0);
            });
        }

        [Fact]
        public void JpegIsBufferedForGdiAndTheOptionsFormClampsTheResolution()
        {
            var jpeg = (C1.Win.BeldaTor.Export.RasterImageFilter)C1.Win.BeldaTor.Export.ExportProvider.JpegExportProvider.NewExporter();
            var png = (C1.Win.BeldaTor.Export.RasterImageFilter)C1.Win.BeldaTor.Export.ExportProvider.PngExportProvider.NewExporter();
            Assert.True(jpeg.IsGdiRandomAccessStreamRequired());                     // GDI+ seeks while writing JPEG
            Assert.True(png.IsGdiRandomAccessStreamRequired());                      // and PNG
            Assert.True(C1.Win.BeldaTor.Export.ExportProvider.PngExportProvider.CanShowOptions);
            using (var f = new C1.Win.BeldaTor.Export.RasterImageOptionsForm())
            {
                f.Resolution = 5000;
                Assert.Equal(2400f, f.Resolution);
            }
            Assert.False(C1.Win.BeldaTor.Utils.IsDXAvailable());                                       // GDI+ draws the pages here
        }
    
        // runs a poppler tool (pdftotext, pdfinfo) on the file and gives its output, or throws with its error
        static string Poppler(string tool, string args)
        {
            var psi = new System.Diagnostics.ProcessStartInfo(tool, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException(tool + " failed: " + error);
                return output;
            }
        }

        static C1.Win.BeldaTor.Export.PdfFilter PdfExport(int pageCount, out BeldaTor doc)
        {
            return NewExport<C1.Win.BeldaTor.Export.PdfFilter>(C1.Win.BeldaTor.Export.ExportProvider.PdfExportProvider, pageCount, out doc);
        }

        [Fact]
        public void ADocumentsPagesAreExportedAsPdfWithTheirTextAndInformation()
        {
            InTempDir(dir =>
            {
                var filter = PdfExport(2, out var doc);
                doc.DocumentInfo.Title = "Export test";
                doc.DocumentInfo.Keywords = new[] { "alpha\tbeta", " ", "gamma" };
                filter.FileName = System.IO.Path.Combine(dir, "doc.pdf");
                filter.Export(new ExportContext());
                string file = filter.OutputFiles[0];
                string info = Poppler("pdfinfo", "\"" + file + "\"");
                Assert.Matches(@"Pages:\s+2", info);
                Assert.Matches(@"Title:\s+Export test", info);
                Assert.Matches(@"Keywords:\s+alpha, beta, gamma", info);     // split at tabs, blanks dropped
                Assert.Matches(@"Page size:\s+225 x 150 pts", info);          // 300 x 200 pixels at 96 dpi
                string text = Poppler("pdftotext", "-f 2 -l 2 \"" + file + "\" -");
                Assert.Contains("MMMM MMMM", text);
            });
        }

        [Fact]
        public void APdfExportWithoutOutlinesWritesNoBookmarks()
        {
            InTempDir(dir =>
            {
                var filter = PdfExport(1, out var doc);
                doc.Outlines.Add(new OutlineNode("Sales", new C1LinkTarget(null, "sales")));
                filter.UseOutlines = false;
                filter.FileName = System.IO.Path.Combine(dir, "doc.pdf");
                filter.Export(null);
                Assert.DoesNotContain("Sales", System.IO.File.ReadAllText(filter.OutputFiles[0], System.Text.Encoding.GetEncoding(28591)));
            });
        }

        [Fact]
        public void APdfWithAUserPasswordIsEncryptedAndAnUnwrittenEncryptionIsRefused()
        {
            InTempDir(dir =>
            {
                var filter = PdfExport(1, out var doc);
                filter.PdfSecurityOptions.UserPassword = "secret";
                filter.PdfSecurityOptions.AllowPrint = false;
                filter.FileName = System.IO.Path.Combine(dir, "locked.pdf");
                filter.Export(null);
                string file = filter.OutputFiles[0];
                Assert.Throws<InvalidOperationException>(() => Poppler("pdftotext", "\"" + file + "\" -"));
                Assert.Contains("MMMM MMMM", Poppler("pdftotext", "-upw secret \"" + file + "\" -"));
                Assert.Matches(@"Encrypted:\s+yes.*print:\s*no", Poppler("pdfinfo", "-upw secret \"" + file + "\""));

                var aes = PdfExport(1, out doc);
                aes.PdfSecurityOptions.EncryptionType = C1.TorveRex.PdfEncryptionType.Aes128;
                aes.FileName = System.IO.Path.Combine(dir, "aes.pdf");
                Assert.Throws<NotSupportedException>(() => aes.Export(null));
            });
        }

        static C1.Win.BeldaTor.Export.HtmlFilter HtmlExport(int pageCount, string file)
        {
            var filter = NewExport<C1.Win.BeldaTor.Export.HtmlFilter>(C1.Win.BeldaTor.Export.ExportProvider.HtmlExportProvider, pageCount, out var doc);
            filter.FileName = file;
            return filter;
        }

        static System.Xml.Linq.XElement[] Elements(System.Xml.Linq.XDocument html, string name, string id = null)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(html.Descendants(),
                e => e.Name.LocalName == name && (id == null || (string)e.Attribute("id") == id)));
        }

        [Fact]
        public void ADocumentsPagesAreExportedAsHtmlWithTheirTextAsSvg()
        {
            InTempDir(dir =>
            {
                var filter = HtmlExport(2, System.IO.Path.Combine(dir, "doc.html"));
                filter.Export(null);
                var html = System.Xml.Linq.XDocument.Load(filter.OutputFiles[0]);
                var page2 = Elements(html, "section", "page2");
                Assert.Single(page2);
                Assert.Equal("width:300px;height:200px;", (string)page2[0].Attribute("style"));
                var texts = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(page2[0].Descendants(), e => e.Name.LocalName == "text"));
                Assert.Equal("MMMM MMMM", texts[0].Value);
                Assert.Contains(page2[0].Descendants(), e => e.Name.LocalName == "rect" && (string)e.Attribute("fill") == "#90ee90");  // the section
                Assert.Contains(Elements(html, "script"), e => ((string)e.Attribute("src")).StartsWith("data:text/javascript;base64,"));
                Assert.Empty(Elements(html, "div", "navigator"));          // not paged, no outline: no side bar
            });
        }

        [Fact]
        public void AnHtmlExportOfAPagedOnlySourceHasPageNavigationAndContents()
        {
            InTempDir(dir =>
            {
                var filter = HtmlExport(2, System.IO.Path.Combine(dir, "doc.html"));
                filter.DocumentSource = new Source { NonPaginated = false };     // paged whatever Paged says
                filter.Document.Outlines.Add(new OutlineNode("Second page", new C1LinkTargetPage(null, 1, new C1.Win.Interop.Rect(0, 0, 10, 10))));
                filter.Export(null);
                var html = System.Xml.Linq.XDocument.Load(filter.OutputFiles[0]);
                Assert.Single(Elements(html, "nav", "navPage"));
                var entry = System.Linq.Enumerable.Single(Elements(html, "nav", "navToc")[0].Descendants(), e => e.Name.LocalName == "a");
                Assert.Equal("Second page", entry.Value);
                Assert.Equal("navigate(\"page2\")", (string)entry.Attribute("onclick"));
                Assert.Contains(Elements(html, "style"), e => e.Value.Contains("url(data:image/gif;base64,"));   // one file: images inline

                var noName = HtmlExport(1, null);
                noName.SingleFile = false;
                noName.Stream = new System.IO.MemoryStream();
                Assert.Throws<Exception>(() => noName.Export(null));             // a folder of images needs a file name
            });
        }

        [Fact]
        public void TheSvgSurfaceClipsInAGroupAndRefusesARegionOfAnotherSurface()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            page.PageNo = 3;
            var sb = new System.Text.StringBuilder();
            using (var xw = System.Xml.XmlWriter.Create(sb, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                xw.WriteStartElement("svg");
                using (var g = new C1.Win.BeldaTor.Util.C1HtmlGraphics(xw, page, "", true, false, false))
                {
                    using (g.SetClip(g.CreateClipRegion(new C1.Win.Interop.Rect(0, 0, 10, 20))))
                        g.FillRectangle(System.Drawing.Color.Red, new C1.Win.Interop.Rect(0, 0, 20, 20));
                    g.FillRectangle(System.Drawing.Color.Transparent, new C1.Win.Interop.Rect(0, 0, 20, 20));    // writes nothing
                    using (var bmp = new System.Drawing.Bitmap(4, 4))
                    using (var gg = System.Drawing.Graphics.FromImage(bmp))
                    using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(gg))
                        Assert.Throws<ArgumentException>(() => g.SetClip(gdi.CreateClipRegion(new C1.Win.Interop.Rect(0, 0, 1, 1))));
                }
                xw.WriteEndElement();
            }
            Assert.Equal("<svg><clipPath id=\"p3c1\"><rect x=\"0\" y=\"0\" width=\"10\" height=\"20\" /></clipPath>" +
                "<g clip-path=\"url(#p3c1)\"><rect x=\"0\" y=\"0\" width=\"20\" height=\"20\" fill=\"#ff0000\" /></g></svg>", sb.ToString());
            Assert.Equal("ab", C1.Win.BeldaTor.Util.C1HtmlGraphics.RemoveInvalidXmlChars("a\u0001b\uD800"));
        }

        sealed class ProgressExporter : C1.Win.BeldaTor.Export.Exporter
        {
            public override System.Threading.Tasks.Task ExportAsync(System.IO.Stream stream) { return System.Threading.Tasks.Task.FromResult(0); }
            public override C1.Win.BeldaTor.Export.ExportProvider ExportProvider { get { return C1.Win.BeldaTor.Export.ExportProvider.PdfExportProvider; } }
            public bool Report(double complete) { return OnLongOperation(complete, true); }
        }

        [Fact]
        public void AnExportersProgressGoesOnUntilAHandlerCancels()
        {
            var exporter = new ProgressExporter();
            Assert.True(exporter.Report(0.9));                                     // no handler: goes on
            exporter.LongOperation += (s, e) => e.Cancel = e.Complete >= 0.5;
            Assert.True(exporter.Report(0.25));
            Assert.False(exporter.Report(0.5));
        }
    

        class ChangeCounter : C1.BarCode.INotify
        {
            public int Count;
            public void ChangeValue(object sender) { Count++; }
        }

        [Fact]
        public void BarcodeOptionsAreSavedAndReadBackWithTheirSymbologysOptions()
        {
            var o = new BarcodeOptions();
            Assert.False(o.ShouldSerialize());
            var owner = new ChangeCounter();
            o.Notify = owner;
            o.CaptionPosition = C1.BarCode.BarCodeCaptionPosition.Above;
            o.BarCodeDirection = C1.BarCode.BarCodeDirection.TopToBottom;
            o.QRCode.ErrorLevel = C1.BarCode.QRCodeErrorLevel.High;       // a nested option reports through its owner
            o.PDF417.Column = 5;
            o.SizeOptions.SizeMode = BarcodeSizeMode.Scale;
            Assert.Equal(5, owner.Count);
            Assert.True(o.ShouldSerialize());

            var q = new BarcodeOptions();
            Load(Save(o, "BarcodeOptions"), q);
            Assert.Equal(C1.BarCode.BarCodeCaptionPosition.Above, q.CaptionPosition);
            Assert.True(q.IsVertical);
            Assert.Equal(C1.BarCode.QRCodeErrorLevel.High, q.QRCode.ErrorLevel);
            Assert.Equal(5, q.PDF417.Column);
            Assert.Equal(BarcodeSizeMode.Scale, q.SizeOptions.SizeMode);

            q.Reset();
            Assert.False(q.ShouldSerialize());
            Assert.Equal(C1.BarCode.BarCodeCaptionPosition.Below, q.CaptionPosition);
        }

        // RTF and DOCX export (RtfFilter over the word library C1.ElbeLio, 362's net48 target), read back through its reader

        // a page with a title paragraph and, below it, an area of four values laid in two rows and two columns
        static C1Page PageWithTitleAndGrid()
        {
            var page = PageWithParagraph(out var sectionFragment, out var paraFragment);
            sectionFragment.RenderObject.Style.BackColor = System.Drawing.Color.Transparent;   // no box around the section
            var area = new RenderArea();
            var areaFragment = new RenderAreaFragment(area) { Bounds = new C1.Win.Interop.Rect(0, 70, 240, 60) };
            string[] texts = { "Name", "Qty", "Apples", "12" };
            for (int i = 0; i < 4; i++)
            {
                var value = new RenderValue();
                value.SetValue(texts[i], texts[i], null);
                areaFragment.ChildFragments.Add(new RenderValueFragment(value) { Bounds = new C1.Win.Interop.Rect(i % 2 * 120, i / 2 * 30, 120, 30) });
            }
            sectionFragment.ChildFragments.Add(areaFragment);
            page.PageNo = 1;
            return page;
        }

        static C1.ElbeLio.ElbeLioDocument ExportAndRead(bool docx, bool paged, out byte[] bytes, C1Page page = null)
        {
            var provider = docx ? C1.Win.BeldaTor.Export.ExportProvider.DocxExportProvider : C1.Win.BeldaTor.Export.ExportProvider.RtfExportProvider;
            var filter = (C1.Win.BeldaTor.Export.RtfFilter)provider.NewExporter();
            filter.Paged = paged;
            filter.Document = new BeldaTor();
            filter.Pages = new[] { page ?? PageWithTitleAndGrid() };
            var stream = new System.IO.MemoryStream();
            filter.Stream = stream;
            filter.Export(null);
            bytes = stream.ToArray();
            var copy = new C1.ElbeLio.ElbeLioDocument();
            if (docx)
                copy.LoadFromOpenXml(new System.IO.MemoryStream(bytes));
            else
                copy.LoadFromRtf(new System.IO.MemoryStream(bytes));
            return copy;
        }

        static string CellText(C1.ElbeLio.Objects.RtfCell cell)
        {
            return string.Concat(System.Linq.Enumerable.Select(System.Linq.Enumerable.SelectMany(
                System.Linq.Enumerable.OfType<C1.ElbeLio.Objects.RtfParagraph>(cell.Content.Cast<C1.ElbeLio.Objects.RtfObject>()),
                p => System.Linq.Enumerable.OfType<C1.ElbeLio.Objects.RtfString>(p.Content.Cast<C1.ElbeLio.Objects.RtfObject>())), s => s.Text));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AFlowingExportWritesTheTitleAsAParagraphAndTheGridAsATable(bool docx)
        {
            var copy = ExportAndRead(docx, false, out var bytes);
            Assert.Equal(docx ? "PK" : "{\\rtf", System.Text.Encoding.ASCII.GetString(bytes, 0, docx ? 2 : 5));
            var content = System.Linq.Enumerable.ToList(copy.MainSection.Content.Cast<C1.ElbeLio.Objects.RtfObject>());
            var title = System.Linq.Enumerable.Select(System.Linq.Enumerable.OfType<C1.ElbeLio.Objects.RtfParagraph>(content),
                p => string.Concat(System.Linq.Enumerable.Select(System.Linq.Enumerable.OfType<C1.ElbeLio.Objects.RtfString>(p.Content.Cast<C1.ElbeLio.Objects.RtfObject>()), r => r.Text)));
            Assert.Contains("MMMM MMMM", title);
            var table = System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<C1.ElbeLio.Objects.RtfTable>(content));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(2, table.Rows[0].Cells.Count);
            Assert.Equal("Name", CellText(table[0, 0]));
            Assert.Equal("Qty", CellText(table[0, 1]));
            Assert.Equal("Apples", CellText(table[1, 0]));
            Assert.Equal("12", CellText(table[1, 1]));
        }

        [Fact]
        public void APagedRtfExportDrawsThePageOnOneCanvasWithEachText()
        {
            var copy = ExportAndRead(false, true, out var bytes);
            var rtf = System.Text.Encoding.ASCII.GetString(bytes);
            foreach (var text in new[] { "MMMM MMMM", "Name", "Qty", "Apples", "12" })
                Assert.Contains(text, rtf);
            var content = System.Linq.Enumerable.ToList(copy.MainSection.Content.Cast<C1.ElbeLio.Objects.RtfObject>());
            var canvas = Assert.Single(content.OfType<C1.ElbeLio.Objects.RtfDrawingCanvas>());
            Assert.True(canvas.Shapes.Cast<object>().Count() >= 5);                   // a shape for each text at least
        }

        [Fact]
        public void APagedRtfExportWritesAShapeOnce()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            page.PageNo = 1;
            byte[] bytes;
            int without = Assert.Single(ExportAndRead(false, true, out bytes, page).MainSection.Content.OfType<C1.ElbeLio.Objects.RtfDrawingCanvas>()).Shapes.Count;
            sf.ChildFragments.Add(new RenderShapeFragment(new RenderShape { Shape = new RectangleShape() }) { Bounds = new C1.Win.Interop.Rect(0, 70, 100, 50) });
            var canvas = Assert.Single(ExportAndRead(false, true, out bytes, page).MainSection.Content.OfType<C1.ElbeLio.Objects.RtfDrawingCanvas>());
            Assert.Equal(without + 1, canvas.Shapes.Count);
        }

        [Fact]
        public void AFlowingExportOfAPageOpeningWithAnEmptyAreaWritesTheText()
        {
            var page = PageWithParagraph(out var sf, out var pf);
            page.PageNo = 1;
            sf.RenderObject.Style.BackColor = System.Drawing.Color.Transparent;
            page.Fragments.Insert(0, new RenderAreaFragment(new RenderArea()) { Bounds = new C1.Win.Interop.Rect(20, 0, 260, 20) });
            ExportAndRead(false, false, out var bytes, page);
            Assert.Contains("MMMM MMMM", System.Text.Encoding.ASCII.GetString(bytes));
        }

        [Fact]
        public void OnlyLeavesFillingAGridBecomeATableAndStackedChildrenKeepTheGapsAboveThem()
        {
            var page = PageWithTitleAndGrid();
            var root = C1.Win.BeldaTor.Export.BeldaTorConverter.Convert(null, page).Root;
            var section = Assert.Single(root.Children);
            Assert.True(section.Flow);
            Assert.Equal(2, section.Children.Count);
            Assert.Equal(10, section.Children[1].Bounds.Top, 3);                     // 70 from the top, 60 below the title
            var table = Assert.IsType<C1.Win.BeldaTor.Export.Table>(Assert.Single(section.Children[1].Children));
            Assert.Equal(new[] { 120.0, 120.0 }, table.ColumnWidths);
            Assert.Equal("Apples", ((RenderValue)table.GetCell(1, 0).Children[0].Object).Text);

            var area = (RenderContainerFragment)page.Fragments[0].ChildFragments[1];
            area.ChildFragments.RemoveAt(3);                                           // three values fill no grid
            var rows = C1.Win.BeldaTor.Export.BeldaTorConverter.Convert(null, page).Root.Children[0].Children[1];
            Assert.Equal(3, rows.Children.Count);
            Assert.All(rows.Children, e => Assert.Equal(C1.Win.BeldaTor.Export.ElemType.Value, e.Type));
            Assert.False(rows.Flow);                                                   // two of them side by side
            Assert.Equal(new C1.Win.Interop.Rect(10, 20, 110, 30), C1.Win.BeldaTor.Export.BeldaTorConverter.Inflate(new C1.Win.Interop.Rect(10, 20, 120, 40), -10, -10));
        }
    

        // the bar code renderer (BarcodeExRenderer over 382's BarEngine) draws on a GDI+ page surface at 96 dpi; the
        // page is saved as PNG and read back, as the raster export does. No Windows Forms render object creates the
        // renderer, so the test creates it as such an object would (its options, caption format and document units).
        static System.Drawing.Bitmap DrawBarcode(BarcodeOptions options, string text, C1.BarCode.CodeType type, C1.Win.Interop.Rect area, int width = 400, int height = 200)
        {
            var bmp = new System.Drawing.Bitmap(width, height);
            bmp.SetResolution(96, 96);
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.Clear(System.Drawing.Color.White);
                using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(g))
                {
                    var format = new C1.Win.BeldaTor.Util.C1TextFormat { FontName = "Arial", FontSize = 9, ForeColor = System.Drawing.Color.Black };
                    var renderer = new BarcodeExRenderer(gdi, options, format, UnitTypeEnum.Twip, false, false);
                    renderer.Draw(area, text, type, BarcodeAlign.Near, BarcodeAlign.Near, null);
                }
            }
            var png = new System.IO.MemoryStream();
            bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            bmp.Dispose();
            png.Position = 0;
            return new System.Drawing.Bitmap(png);
        }

        static string Decode(System.Drawing.Bitmap bmp)
        {
            var reader = new ZXing.BarcodeReader();
            reader.Options.TryHarder = true;
            var result = reader.Decode(bmp);
            return result == null ? null : result.Text;
        }

        [Fact]
        public void BarcodeRendererDrawsBarsThatDecodeBack()
        {
            using (var bmp = DrawBarcode(new BarcodeOptions(), "C1-4432", C1.BarCode.CodeType.Code_128auto, new C1.Win.Interop.Rect(10, 10, 380, 180)))
            {
                Assert.Contains(Enumerable.Range(0, bmp.Width), x => bmp.GetPixel(x, 30).GetBrightness() < 0.5f);
                Assert.Equal("C1-4432", Decode(bmp));
            }
        }

        [Fact]
        public void BarcodeRendererTurnsAVerticalCode()
        {
            var options = new BarcodeOptions { BarCodeDirection = C1.BarCode.BarCodeDirection.TopToBottom };
            using (var bmp = DrawBarcode(options, "VERT-1", C1.BarCode.CodeType.Code_128auto, new C1.Win.Interop.Rect(10, 10, 180, 380), 200, 400))
            {
                // the bars run across the page: a column crosses them, a row along a bar does not
                Assert.Equal("VERT-1", Decode(bmp));
                int dark = Enumerable.Range(0, bmp.Height).Count(y => bmp.GetPixel(30, y).GetBrightness() < 0.5f);
                Assert.InRange(dark, 20, bmp.Height);
            }
        }

        [Fact]
        public void AScaledVerticalCodeStaysInsideItsArea()
        {
            var options = new BarcodeOptions { BarCodeDirection = C1.BarCode.BarCodeDirection.TopToBottom };
            options.SizeOptions.SizeMode = BarcodeSizeMode.Scale;
            using (var bmp = DrawBarcode(options, "VERT-1", C1.BarCode.CodeType.Code_128auto, new C1.Win.Interop.Rect(10, 10, 180, 380), 400, 400))
            {
                // the bars are as long as the area is wide: nothing is drawn right of it
                Assert.DoesNotContain(Enumerable.Range(200, 200).SelectMany(x => Enumerable.Range(0, 400).Select(y => bmp.GetPixel(x, y))), c => c.GetBrightness() < 0.5f);
                Assert.Equal("VERT-1", Decode(bmp));
            }
        }

        [Fact]
        public void BarcodeRendererWritesItsMessageWhereTheCodeDoesNotFit()
        {
            // Normal size mode: a code wider than its area is not drawn; the area shows the message in red
            using (var bmp = DrawBarcode(new BarcodeOptions(), "A LONG TEXT THAT NEEDS ROOM", C1.BarCode.CodeType.Code_128auto, new C1.Win.Interop.Rect(0, 0, 60, 60), 60, 60))
            {
                Assert.Null(Decode(bmp));
                Assert.Contains(Enumerable.Range(0, 60).SelectMany(x => Enumerable.Range(0, 60).Select(y => bmp.GetPixel(x, y))), c => IsRed(c));
            }
            // a text the symbology cannot encode gives the engine's message, as text blocks the viewer hit-tests
            using (var ctx = new C1.Win.BeldaTor.Util.C1GdiTextMeasurementContext())
            {
                var renderer = new BarcodeExRenderer(ctx, new BarcodeOptions(), new C1.Win.BeldaTor.Util.C1TextFormat { FontSize = 9 }, UnitTypeEnum.Twip, false, false);
                using (var blocks = renderer.GetTextBlocks(300, 100, "ABC", C1.BarCode.CodeType.EAN_13, BarcodeAlign.Near, BarcodeAlign.Near))
                {
                    Assert.Single(blocks);
                    Assert.False(string.IsNullOrEmpty(blocks.GetTextBlocks()[0]));
                    var hti = blocks.HitTest(150, 50);
                    Assert.True(hti.Hti.IsText);
                }
            }
        }

        [Fact]
        public void BarcodeRendererGivesTheCaptionAsATextBlock()
        {
            using (var ctx = new C1.Win.BeldaTor.Util.C1GdiTextMeasurementContext())
            {
                var renderer = new BarcodeExRenderer(ctx, new BarcodeOptions(), new C1.Win.BeldaTor.Util.C1TextFormat { FontSize = 9 }, UnitTypeEnum.Twip, false, false);
                double w, h;
                renderer.GetSize("12345", C1.BarCode.CodeType.Code39, out w, out h);
                Assert.True(w > 20 && h > 10);
                using (var blocks = renderer.GetTextBlocks(w, h, "12345", C1.BarCode.CodeType.Code39, BarcodeAlign.Near, BarcodeAlign.Near))
                {
                    Assert.Contains("12345", blocks.GetTextBlocks()[0]);
                    Assert.True(blocks[0].Y > h / 2);                      // the caption lies below the bars
                }
            }
        }

        [Fact]
        public void APageWithABarCodeIsExportedAsPngThatDecodesBack()
        {
            InTempDir(dir =>
            {
                // a report's document: in twips, as the bar code's default sizes are
                var doc = new BeldaTor { MeasurementUnits = UnitTypeEnum.Twip };
                var page = new C1Page(doc) { FullWidth = 6000, FullHeight = 3000, PageNo = 1 };
                var barcode = new RenderBarCode { Text = "PAGE-443", BarCodeType = BarCodeEnum.Code_128auto };
                page.Fragments.Add(new RenderBarCodeFragment(barcode) { Bounds = new C1.Win.Interop.Rect(300, 300, 5400, 2400) });
                var filter = (C1.Win.BeldaTor.Export.PngFilter)C1.Win.BeldaTor.Export.ExportProvider.PngExportProvider.NewExporter();
                filter.Document = doc;
                filter.Pages = new System.Collections.Generic.List<C1Page> { page };
                filter.FileName = System.IO.Path.Combine(dir, "code.png");
                filter.Export(null);
                using (var bmp = new System.Drawing.Bitmap(filter.OutputFiles[0]))
                {
                    Assert.Contains(Enumerable.Range(0, bmp.Width), x => bmp.GetPixel(x, bmp.Height / 4).GetBrightness() < 0.5f);
                    Assert.Equal("PAGE-443", Decode(bmp));
                }
            });
            Assert.Equal(C1.BarCode.CodeType.Code_93, C1.Win.BeldaTor.Utils.BarCodeEnumToCodeType(BarCodeEnum.Code93));
            Assert.Equal(C1.BarCode.CodeType.RSSLimited, C1.Win.BeldaTor.Utils.BarCodeEnumToCodeType(BarCodeEnum.RSSLimited));
        }
    }
}
