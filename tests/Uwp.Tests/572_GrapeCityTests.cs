using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;
using GrapeCity.Documents.PostScript;
using Xunit;

// The PostScript interpreter of the UWP document library (C1.UWP.Document): a context runs PostScript source (as the
// Type 1 font reader hands it the font program, with its eexec-encrypted part) on its operand and dictionary stacks,
// and draws paths through its renderer.
public class PostScriptInterpreterTests
{
    static PsContext Run(string program)
    {
        var ctx = new PsContext();
        ctx.Exec(program);
        return ctx;
    }

    static List<object> Stack(PsContext ctx)
    {
        var items = new List<object>();
        while (ctx.Stack.Count > 0)
        {
            var t = ctx.Stack.Pop();
            items.Insert(0, t.ObjType switch
            {
                PsObjectType.Integer => t.AsInt(),
                PsObjectType.Real => t.AsReal(),
                PsObjectType.Boolean => t.AsBool(),
                PsObjectType.String => t.AsStr(),
                _ => t.ToString(),
            });
        }
        return items;
    }

    class PathRecorder : PsContext.IPsRenderer
    {
        public readonly List<string> Ops = new List<string>();
        public void MoveTo(float x, float y) => Ops.Add($"M {x} {y}");
        public void LineTo(float x, float y) => Ops.Add($"L {x} {y}");
        public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3) => Ops.Add($"C {x1} {y1} {x2} {y2} {x3} {y3}");
    }

    // A program runs: procedures defined and called, loops, conditionals, integer and real arithmetic (an integer sum
    // that overflows becomes a real), arrays built with [ ] and read back.
    [Fact]
    public void RunsAProgram()
    {
        var ctx = Run(@"
            /sq { dup mul } def                 % a procedure
            0 1 1 4 { sq add } for              % 1+4+9+16
            7 2 idiv 7 2 mod 1 2 div
            3 4 gt { (gt) } { (le) } ifelse
            [ 1 2 3 ] dup length exch 2 get
            2147483647 1 add
            0 3 { 1 add } repeat
            1 1 atan");
        Assert.Equal(new object[] { 30, 3, 1, 0.5f, "le", 3, 3, 2147483648f, 3, 45f }, Stack(ctx));
    }

    // A PDF PostScript calculator function (type 4), run as the PDF library's function does: the body is parsed once
    // and bound, then each evaluation pushes the inputs and the compiled procedure and executes it.
    [Fact]
    public void EvaluatesAPdfCalculatorFunction()
    {
        var ctx = new PsContext();
        ctx.Exec("{ dup 0.5 gt { 1 exch sub } if 100 mul dup sqrt }");
        PsOpBind.Instance.Execute(ctx);
        var compiled = ctx.Stack.Pop();

        float[] Calculate(float input)
        {
            ctx.Stack.Push(new PsToken(input));
            ctx.Stack.Push(compiled);
            PsOpExec.Instance.Execute(ctx);
            var second = ctx.Stack.Pop().AsNum();
            return new[] { ctx.Stack.Pop().AsNum(), second };
        }

        Assert.Equal(new[] { 25f, 5f }, Calculate(0.25f));
        Assert.Equal(new[] { 16f, 4f }, Calculate(0.84f), new FloatComparer());
        Assert.Equal(0, ctx.Stack.Count);
    }

    class FloatComparer : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => Math.Abs(a - b) < 1e-4;
        public int GetHashCode(float f) => 0;
    }

    // Names, strings and dictionaries: a key given as a string finds the name's entry, search splits a string, cvs
    // writes a number into a string, type names an object's kind, systemdict holds the operators and the system values.
    [Fact]
    public void WorksWithStringsNamesAndDictionaries()
    {
        var ctx = Run(@"
            << /a 1 /b 2 >> (b) get
            (hello world) (o w) search
            42 10 string cvs
            /x type  {1} type  1.5 type
            systemdict /add get 1 2 3 -1 roll exec  /sub load 9 exch 4 exch exec
            userdict /z 5 put z
            /abc (abc) eq");
        Assert.Equal(new object[] { 2, "orld", "o w", "hell", true, "42", "/nametype", "/arraytype", "/realtype", 3, 5, 5, true },
            Stack(ctx));
    }

    // Paths go to the renderer through the current transformation matrix; gsave/grestore keep the matrix and the
    // current point; a relative move starts from the current point in user space.
    [Fact]
    public void DrawsPathsThroughTheTransformation()
    {
        var ctx = new PsContext();
        var rec = new PathRecorder();
        ctx.Renderer = rec;
        ctx.Exec(@"10 20 translate 2 2 scale
            0 0 moveto 5 0 rlineto 1 1 2 2 3 3 curveto
            gsave [1 0 0 1 0 0] setmatrix 1 1 moveto grestore
            currentpoint");
        Assert.Equal(new[] { "M 10 20", "L 20 20", "C 12 22 14 24 16 26", "M 1 1" }, rec.Ops);
        Assert.Equal(new object[] { 3f, 3f }, Stack(ctx));

        var bare = new PsContext();
        var ex = Assert.Throws<PsException>(() => bare.Exec("0 0 moveto"));
        Assert.Equal(PsError.NoPsRenderer, ex.Error);
    }

    // A font program's eexec part: the bytes after the clear text are decrypted (key 55665, four seed bytes) and run
    // with it, in binary and in hex form.
    [Fact]
    public void RunsTheEexecEncryptedPartOfAFontProgram()
    {
        var clear = Encoding.ASCII.GetBytes("/n 6 def ");
        var secret = Encoding.ASCII.GetBytes("/n n 7 mul def");
        var encrypted = Eexec(secret);

        var binary = Concat(clear, encrypted);
        var ctx = new PsContext();
        ctx.Exec(binary, 0, clear.Length, encrypted.Length);
        Assert.Equal(42, ctx.UserDict.Dict[ctx.GetName("n")].AsInt());

        var hex = Concat(clear, Encoding.ASCII.GetBytes(Convert.ToHexString(encrypted)));
        ctx = new PsContext();
        ctx.Exec(hex, 0, clear.Length, hex.Length - clear.Length);
        Assert.Equal(42, ctx.UserDict.Dict[ctx.GetName("n")].AsInt());
    }

    static byte[] Eexec(byte[] plain)
    {
        var data = Concat(new byte[] { 1, 2, 3, 4 }, plain);
        var r = 55665;
        var cipher = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            cipher[i] = (byte)(data[i] ^ (r >> 8));
            r = ((cipher[i] + r) * 52845 + 22719) & 0xFFFF;
        }
        return cipher;
    }

    static byte[] Concat(byte[] a, byte[] b)
    {
        var c = new byte[a.Length + b.Length];
        a.CopyTo(c, 0);
        b.CopyTo(c, a.Length);
        return c;
    }

    // Errors: each is thrown as its PostScript error and leaves the context failed until Reset; stop inside stopped is
    // caught by the program, exit ends the innermost loop, an exit outside a loop and an unclosed procedure are errors.
    [Theory]
    [InlineData("1 (a) add", "TypeCheck")]
    [InlineData("pop", "StackUnderflow")]
    [InlineData("nosuchname", "Undefined")]
    [InlineData("[ 1 2 ] 5 get", "RangeCheck")]
    [InlineData("exit", "InvalidExit")]
    [InlineData("{ 1 2", "SyntaxError")]
    [InlineData("/f { f } def f", "ExecStackOverflow")]
    public void RaisesPostScriptErrors(string program, string errorName)
    {
        var error = Enum.Parse<PsError>(errorName);
        var ctx = new PsContext();
        var ex = Assert.Throws<PsException>(() => ctx.Exec(program));
        Assert.Equal(error, ex.Error);
        Assert.Same(ex, ctx.LastException);
        Assert.Equal(PsError.ContextInFailState, Assert.Throws<PsException>(() => ctx.Exec("1")).Error);

        ctx.Reset();
        ctx.Exec("1 2 add");
        Assert.Equal(new object[] { 3 }, Stack(ctx));
    }

    // atan gives 0..360 degrees (a point below the x axis: 270), a for loop whose limit lies before its start by less
    // than a step runs no pass, and abs of the least integer is its magnitude as a real.
    [Fact]
    public void NumericOperatorsKeepTheirRanges()
    {
        var ctx = Run("-1 0 atan  1 2 0 { } for  -2147483648 abs");
        Assert.Equal(new object[] { 270f, 2147483648f }, Stack(ctx));
    }

    [Fact]
    public void StopAndExitEndTheirProcedures()
    {
        var ctx = Run("{ 1 stop 2 } stopped  { 3 } stopped  0 { 1 add dup 5 eq { exit } if } loop");
        Assert.Equal(new object[] { 1, true, 3, false, 5 }, Stack(ctx));
    }
}

// The document object model of C1.UWP.Document (namespace C1.Xaml.Document): a document is built in code from
// sections, areas and paragraphs and its objects found by name, its measures given in units, its brushes saved to
// XML, its images identified from their bytes. (Styles take their default colours from Windows.UI.Colors, which needs
// the Windows runtime: the style cascade does not run here.)
public class DocumentModelTests
{
    static (C1.Xaml.Document.BeldaTor doc, C1.Xaml.Document.RenderArea area, C1.Xaml.Document.RenderParagraph para) BuildDocument()
    {
        var doc = new C1.Xaml.Document.BeldaTor();
        var section = new C1.Xaml.Document.RenderSection { Name = "Section" };
        doc.Body.Sections.Add(section);
        var area = new C1.Xaml.Document.RenderArea { Name = "Area" };
        section.Children.Add(area);
        var para = new C1.Xaml.Document.RenderParagraph { Name = "Greeting" };
        area.Children.Add(para);
        para.Content.Add(new C1.Xaml.Document.RenderParagraphText { Text = "Hello" });
        return (doc, area, para);
    }

    // A document built in code: each object reaches its document through its owners and is found by name from the
    // document; a copy made through CreateSame/AssignFrom holds the same content.
    [Fact]
    public void BuildsADocumentInCode()
    {
        var (doc, area, para) = BuildDocument();
        Assert.Same(doc, para.Document);
        Assert.Same(para, doc.FindRenderObject("Greeting"));
        Assert.Same(area, doc.FindRenderObject("Area"));
        Assert.Null(doc.FindRenderObject("Missing"));

        var copy = (C1.Xaml.Document.RenderParagraph)para.CreateSame();
        copy.AssignFrom(para);
        Assert.Equal("Hello", ((C1.Xaml.Document.RenderParagraphText)copy.Content[0]).Text);
    }

    // Page settings in landscape are cloned with their orientation, laid out like the source.
    [Fact]
    public void ClonesLandscapePageSettings()
    {
        var settings = new C1.Xaml.Document.C1PageSettings { Landscape = true };
        var clone = settings.Clone();
        Assert.True(clone.Landscape);
        Assert.True(settings.IsLayoutEqual(clone));
    }

    // A page set to German standard fanfold takes that paper's size, 8.5 x 12 in.
    [Fact]
    public void TakesTheSizeOfTheChosenFanfoldPaper()
    {
        var settings = new C1.Xaml.Document.C1PageSettings { PaperSize = Windows.Graphics.Printing.PrintMediaSize.NorthAmericaGermanStandardFanfold };
        Assert.Equal(8.5, settings.Width.Convert(C1.Xaml.Document.UnitTypeEnum.Inch), 6);
        Assert.Equal(12, settings.Height.Convert(C1.Xaml.Document.UnitTypeEnum.Inch), 6);
    }

    // An inline container's content is replaced: the old content is detached from it (its owner set to null).
    [Fact]
    public void ReplacesAnInlineContainersContent()
    {
        var old = new C1.Xaml.Document.RenderParagraph();
        var container = new C1.Xaml.Document.RenderParagraphInlineContainer { Content = old };
        container.Content = new C1.Xaml.Document.RenderParagraph();
        Assert.Null(old.Owner);
    }

    // A page range within a document's pages 1..10: 1-20 counts 10 pages, 20-30 none and lists none.
    [Fact]
    public void CountsTheRangesPagesWithinTheDocument()
    {
        Assert.Equal(10, new C1.Xaml.Document.OutputRange(1, 20).GetPageCount(1, 10));
        var outside = new C1.Xaml.Document.OutputRange(20, 30);
        Assert.Equal(0, outside.GetPageCount(1, 10));
        Assert.False(outside.GetEnumerator(1, 10).MoveNext());
    }

    // A section's page layouts copied into fresh ones (as a clone does): the first page's layout is copied too.
    [Fact]
    public void CopiesPageLayouts()
    {
        var layouts = new C1.Xaml.Document.PageLayouts { FirstPage = new C1.Xaml.Document.PageLayout() };
        var copy = (C1.Xaml.Document.PageLayouts)layouts.CreateSame();
        copy.AssignFrom(layouts);
        Assert.NotNull(copy.FirstPage);
        Assert.NotSame(layouts.FirstPage, copy.FirstPage);
    }

    // An object whose name is cleared is no longer found by it, and another object may take the name.
    [Fact]
    public void AClearedNameIsFreedInItsCollection()
    {
        var (doc, area, para) = BuildDocument();
        para.Name = null;
        Assert.Null(area.Children.FindByName("Greeting"));
        area.Children.Add(new C1.Xaml.Document.RenderParagraph { Name = "Greeting" });
        Assert.Equal(1, area.Children.IndexOfName("Greeting"));
    }

    // A value shown in the named styles "On/Off" and "True/False".
    [Fact]
    public void FormatsValuesInTheBooleanNamedStyles()
    {
        var culture = System.Globalization.CultureInfo.InvariantCulture;
        Assert.Equal("On", C1.Xaml.Document.Utils.FormatValueTalleRen("On/Off", culture, true));
        Assert.Equal("False", C1.Xaml.Document.Utils.FormatValueTalleRen("True/False", culture, 0));
    }

    // Measures: a unit string is parsed into a value and unit and converted through inches.
    [Fact]
    public void ParsesAndConvertsUnits()
    {
        Assert.True(C1.Xaml.Document.Unit.TryParse("72pt", out C1.Xaml.Document.Unit pt));
        Assert.Equal(1, pt.Convert(C1.Xaml.Document.UnitTypeEnum.Inch), 6);
        C1.Xaml.Document.Unit mm = "2.54mm";
        Assert.Equal(0.254, mm.Convert(C1.Xaml.Document.UnitTypeEnum.Cm), 6);
        Assert.Equal(96, new C1.Xaml.Document.Unit(1, C1.Xaml.Document.UnitTypeEnum.Inch).Convert(C1.Xaml.Document.UnitTypeEnum.Dip), 6);
        Assert.Equal("2.54mm", mm.ToString());
        Assert.False(C1.Xaml.Document.Unit.TryParse("12parsecs", out _));
    }

    // A brush is saved with the document's XML serializer: its gradient stops and the points that differ from their
    // defaults are written as properties.
    // (Reading back goes through the Windows runtime's XML DOM, which does not run here.)
    [Fact]
    public void SavesABrushAsXml()
    {
        var brush = new C1.Xaml.Document.C1LinearBrush { StartPoint = new Windows.Foundation.Point(0, 0.5), EndPoint = new Windows.Foundation.Point(1, 1) };
        brush.GradientStops.Add(new C1.Xaml.Document.GradientStop(0, Windows.UI.Color.FromArgb(255, 255, 0, 0)));
        brush.GradientStops.Add(new C1.Xaml.Document.GradientStop(1, Windows.UI.Color.FromArgb(255, 0, 0, 255)));

        var sw = new System.IO.StringWriter();
        using (var w = System.Xml.XmlWriter.Create(sw))
            new C1.Xaml.Document.Serialization.C1Serializer { Aliases = new C1.Xaml.Document.Serialization.TypeAliases() }.Serialize(w, brush, "Brush");
        var xml = new System.Xml.XmlDocument();
        xml.LoadXml(sw.ToString());
        Assert.Equal("Brush", xml.DocumentElement.Name);
        Assert.Equal("1,1", xml.DocumentElement["EndPoint"].InnerText);
        Assert.Null(xml.DocumentElement["StartPoint"]);
        Assert.Equal(2, xml.DocumentElement["GradientStops"].ChildNodes.Count);
    }

    // The XML serializer reads back the type names its writer writes (a full name, or this library's assembly name
    // with it), and resolves no type by the name of another assembly, which it would load.
    [Fact]
    public void ResolvesTheTypeNamesItWritesAndNoOtherAssemblysType()
    {
        var ser = new C1.Xaml.Document.Serialization.C1Serializer { Aliases = new C1.Xaml.Document.Serialization.TypeAliases() };
        var brush = typeof(C1.Xaml.Document.C1LinearBrush);
        Assert.Equal(brush, ser.ResolveType(ser.EncodeTypeName(brush, C1.Xaml.Document.Serialization.C1TypeNameEncodingMode.FullName)));
        Assert.Equal(brush, ser.ResolveType(ser.EncodeTypeName(brush, C1.Xaml.Document.Serialization.C1TypeNameEncodingMode.AssemblyName)));
        Assert.Null(ser.ResolveType(ser.EncodeTypeName(typeof(System.Xml.XmlDocument), C1.Xaml.Document.Serialization.C1TypeNameEncodingMode.AssemblyName)));
    }

    // An image added to a document is identified from its bytes (format, size in pixels); bytes no decoder knows are
    // refused.
    [Fact]
    public void IdentifiesImagesFromTheirBytes()
    {
        var png = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 5, 0, 0, 0, 7, 8, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        using var helper = C1.Xaml.Document.C1ImageHelper.FromStream(new System.IO.MemoryStream(png));
        Assert.Equal(C1.Xaml.Document.C1ImageFormat.Png, helper.Format);
        Assert.Equal((5, 7), (helper.Width, helper.Height));
        Assert.ThrowsAny<Exception>(() => C1.Xaml.Document.C1ImageHelper.FromStream(new System.IO.MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 })));
    }
}

// The PDF library's reader (GrapeCity.Documents.Pdf), as the PDF document source loads a file through it: the header,
// the cross-reference table or stream (with object streams and the Flate predictor), the trailer, the encryption
// dictionary opened with a password, the catalog and the document information; a damaged table is rebuilt by
// scanning the file.
public class PdfReaderTests
{
    /// <summary>
    /// Writes the objects (bodies of "N 0 obj") with a classic cross-reference table; badOffsets shifts them.
    /// </summary>
    internal static byte[] BuildPdf(string version, string trailerExtra, int badOffsets, params object[] bodies)
    {
        var ms = new System.IO.MemoryStream();
        void W(string s) { var b = Encoding.Latin1.GetBytes(s); ms.Write(b, 0, b.Length); }
        W($"%PDF-{version}\n%\u00e2\u00e3\u00cf\u00d3\n");
        var offsets = new long[bodies.Length];
        for (int i = 0; i < bodies.Length; i++)
        {
            offsets[i] = ms.Position;
            W($"{i + 1} 0 obj\n");
            if (bodies[i] is byte[] raw) ms.Write(raw, 0, raw.Length); else W((string)bodies[i]);
            W("\nendobj\n");
        }
        long xref = ms.Position;
        W($"xref\n0 {bodies.Length + 1}\n0000000000 65535 f\r\n");
        foreach (var o in offsets) W($"{o + badOffsets:D10} 00000 n\r\n");
        W($"trailer\n<< /Size {bodies.Length + 1} /Root 1 0 R {trailerExtra} >>\nstartxref\n{xref}\n%%EOF\n");
        return ms.ToArray();
    }

    static GrapeCity.Documents.Pdf.GcPdfDocument Load(byte[] pdf, string password = null)
    {
        var doc = new GrapeCity.Documents.Pdf.GcPdfDocument();
        doc.Load(new System.IO.MemoryStream(pdf), password);
        return doc;
    }

    static readonly object[] Catalog =
    {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 612 792] >>",
        "<< /Type /Page /Parent 2 0 R >>",
    };

    [Fact]
    public void LoadsTheStructureAndDocumentInformation()
    {
        var bodies = new List<object>(Catalog)
        {
            "<< /Title (Annual \\(draft\\) report\\051) /Author <FEFF004A00F60072006700200160> /Keywords (a,b)\n" +
            "   /CreationDate (D:20240131120000+01'00') /ModDate (yesterday) >>",
        };
        bodies[0] = "<< /Type /Catalog /Pages 2 0 R /MarkInfo << /Marked true /Suspects (no) >> >>";
        var doc = Load(BuildPdf("1.7", "/Info 4 0 R", 0, bodies.ToArray()));

        Assert.Equal("1.7", doc.PdfVersion);
        // A tagged PDF; a flag of the wrong type reads as unspecified.
        Assert.True(doc.MarkInfo.Marked);
        Assert.Null(doc.MarkInfo.Suspects);
        Assert.Equal("Annual (draft) report)", doc.DocumentInfo.Title);
        Assert.Equal("J\u00f6rg \u0160", doc.DocumentInfo.Author);
        Assert.Equal(new[] { "a", "b" }, doc.DocumentInfo.Keywords.Split(','));
        var created = doc.DocumentInfo.CreationDate.Value;
        Assert.False(created.IsString);
        Assert.Equal(new DateTimeOffset(2024, 1, 31, 12, 0, 0, TimeSpan.FromHours(1)), created.DateTimeOffsetValue);
        Assert.True(doc.DocumentInfo.ModifyDate.Value.IsString);
        // The catalog's page tree is reached through its reference; the inherited media box stands in the node.
        Assert.Equal("Pages", doc.PagesDict.Value["Type"]);
        Assert.True(GrapeCity.Documents.Pdf.IPdfDictHolderExt.TryGetRect(doc.PagesDict, "MediaBox", out var box));
        Assert.Equal(new System.Drawing.RectangleF(0, 0, 612, 792), box);
        var kids = (GrapeCity.Documents.Pdf.Spec.IPdfArrayHolder)doc.PagesDict.Value["Kids"];
        var page = GrapeCity.Documents.Pdf.Spec.IPdfArrayHolderExt.GetDict(kids, 0);
        Assert.Equal(3, page.ObjID.ObjID);
        Assert.Equal("Page", page.Value["Type"]);
    }

    // The document outline: the bookmarks read from the catalog's Outlines as a tree (First/Next, children through
    // First), each with its title (PDFDocEncoding or UTF-16), colour, style, open state, and its destination (a page
    // view, or a name resolved through the named destinations of the name tree and the catalog's Dests) or action
    // (a go-to action holds a destination); a Next that leads back to a bookmark already read ends the list.
    [Fact]
    public void ReadsTheDocumentOutline()
    {
        var bodies = new List<object>(Catalog)
        {
            "<< /Type /Outlines /First 5 0 R /Last 6 0 R /Count 3 >>",
            "<< /Title (Chapter 1) /Parent 4 0 R /Next 6 0 R /First 7 0 R /Last 7 0 R /Count -1" +
            "   /Dest [3 0 R /XYZ 0 792 null] /C [1 0 0] /F 3 >>",
            "<< /Title <FEFF004C0069006E006B00A0> /Parent 4 0 R /Prev 5 0 R /Next 5 0 R" +
            "   /A << /S /GoTo /D [3 0 R /FitR 10 20 110 220] >> >>",
            "<< /Title (Section 1.1) /Parent 5 0 R /Dest (intro) >>",
            "<< /Kids [9 0 R] >>",
            "<< /Limits [(a) (z)] /Names [(intro) << /D [3 0 R /FitH 500] >> (end) [3 0 R /Fit]] >>",
        };
        bodies[0] = "<< /Type /Catalog /Pages 2 0 R /Outlines 4 0 R /Names << /Dests 8 0 R >>" +
                    "   /Dests << /Old [3 0 R /FitV 72] /intro [3 0 R /FitB] >> >>";
        var doc = Load(BuildPdf("1.4", "", 0, bodies.ToArray()));

        var outlines = doc.Outlines;
        Assert.Equal(2, outlines.Count);
        var chapter = outlines[0];
        Assert.Equal("Chapter 1", chapter.Title);
        Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0).ToArgb(), chapter.TextColor.ToArgb());
        Assert.Equal(GrapeCity.Documents.Pdf.OutlineNode.FontStyle.Bold | GrapeCity.Documents.Pdf.OutlineNode.FontStyle.Italic,
            chapter.TextStyle);
        Assert.False(chapter.Expanded);
        var xyz = Assert.IsType<GrapeCity.Documents.Pdf.DestinationXYZ>(chapter.Dest);
        Assert.Equal(3, xyz.PageRef.RefID.ObjID);
        Assert.Equal(0f, xyz.Left);
        Assert.Equal(792f, xyz.Top);
        Assert.Null(xyz.Zoom);

        // A name is looked up among the named destinations; the name tree wins over the catalog's older Dests.
        var section = Assert.Single(chapter.Children);
        Assert.Same(chapter, section.Parent);
        var byName = Assert.IsType<GrapeCity.Documents.Pdf.DestinationRef>(section.Dest);
        Assert.Equal("intro", byName.Name);
        Assert.Equal(500f, Assert.IsType<GrapeCity.Documents.Pdf.DestinationFitH>(doc.NamedDestinations[byName.Name]).Top);
        Assert.IsType<GrapeCity.Documents.Pdf.DestinationFit>(doc.NamedDestinations["end"]);
        Assert.Equal(72f, Assert.IsType<GrapeCity.Documents.Pdf.DestinationFitV>(doc.NamedDestinations["Old"]).Left);

        // The second bookmark goes to a rectangle through an action; its Next points back to the first, which is
        // not read again.
        var link = outlines[1];
        Assert.Equal("Link\u00a0", link.Title);
        Assert.True(link.Expanded);
        Assert.Null(link.Dest);
        var goTo = Assert.IsType<GrapeCity.Documents.Pdf.Actions.ActionGoTo>(link.Action);
        Assert.Equal(System.Drawing.RectangleF.FromLTRB(10, 20, 110, 220),
            Assert.IsType<GrapeCity.Documents.Pdf.DestinationFitR>(goTo.Dest).Bounds);
        Assert.Same(doc, link.Doc);

        // A document without Outlines has an empty outline and no named destinations.
        var plain = Load(BuildPdf("1.4", "", 0, Catalog));
        Assert.Empty(plain.Outlines);
        Assert.Empty(plain.NamedDestinations);
    }

    static byte[] Deflate(byte[] data)
    {
        var ms = new System.IO.MemoryStream();
        using (var z = new System.IO.Compression.ZLibStream(ms, System.IO.Compression.CompressionLevel.Optimal, true))
            z.Write(data, 0, data.Length);
        return ms.ToArray();
    }

    [Fact]
    public void ReadsCompressedObjectsThroughACrossReferenceStream()
    {
        // Objects 1..3 (catalog, pages, info) packed in object stream 4; object 5 is the cross-reference stream,
        // its rows (type, offset or stream number, generation or index; widths 1 2 1) under the PNG Up predictor.
        string[] packed = { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [] /Count 0 >>", "<< /Title (Packed) >>" };
        var header = new StringBuilder();
        var body = new StringBuilder();
        for (int i = 0; i < packed.Length; i++)
        {
            header.Append($"{i + 1} {body.Length} ");
            body.Append(packed[i]).Append(' ');
        }
        var objStm = Deflate(Encoding.ASCII.GetBytes(header.ToString() + body));
        var ms = new System.IO.MemoryStream();
        void W(string s) { var b = Encoding.ASCII.GetBytes(s); ms.Write(b, 0, b.Length); }
        W("%PDF-1.5\n");
        long obj4 = ms.Position;
        W($"4 0 obj\n<< /Type /ObjStm /N 3 /First {header.Length} /Filter /FlateDecode /Length {objStm.Length} >>\nstream\n");
        ms.Write(objStm, 0, objStm.Length);
        W("\nendstream\nendobj\n");
        long obj5 = ms.Position;
        var rows = new List<byte[]>
        {
            new byte[] { 0, 0, 0, 255 },
            new byte[] { 2, 0, 4, 0 }, new byte[] { 2, 0, 4, 1 }, new byte[] { 2, 0, 4, 2 },
            new byte[] { 1, (byte)(obj4 >> 8), (byte)obj4, 0 },
            new byte[] { 1, (byte)(obj5 >> 8), (byte)obj5, 0 },
        };
        var predicted = new List<byte>();
        var prev = new byte[4];
        foreach (var row in rows)
        {
            predicted.Add(2);
            for (int i = 0; i < 4; i++) predicted.Add((byte)(row[i] - prev[i]));
            prev = row;
        }
        var xref = Deflate(predicted.ToArray());
        W($"5 0 obj\n<< /Type /XRef /Size 6 /W [1 2 1] /Root 1 0 R /Info 3 0 R /Filter /FlateDecode " +
          $"/DecodeParms << /Predictor 12 /Columns 4 >> /Length {xref.Length} >>\nstream\n");
        ms.Write(xref, 0, xref.Length);
        W($"\nendstream\nendobj\nstartxref\n{obj5}\n%%EOF\n");

        var doc = Load(ms.ToArray());

        Assert.Equal("1.5", doc.PdfVersion);
        Assert.Equal("Packed", doc.DocumentInfo.Title);
        Assert.Equal("Catalog", doc.Root.Value["Type"]);
        Assert.Equal(0, GrapeCity.Documents.Pdf.IPdfDictHolderExt.GetInt(doc.PagesDict, "Count"));
    }

    [Fact]
    public void RebuildsADamagedCrossReferenceTableByScanningTheFile()
    {
        var bodies = new List<object>(Catalog) { "<< /Title (Found) >>" };
        // Every offset points 7 bytes off: the catalog is not found there, so the objects are searched for.
        var doc = Load(BuildPdf("1.4", "/Info 4 0 R", 7, bodies.ToArray()));

        Assert.Equal("Found", doc.DocumentInfo.Title);
        Assert.Equal("Catalog", doc.Root.Value["Type"]);
    }

    [Fact]
    public void RefusesAFileWithoutItsEndMarker()
    {
        var pdf = BuildPdf("1.4", "", 0, Catalog);
        Array.Resize(ref pdf, pdf.Length - 7);
        Assert.Throws<GrapeCity.Documents.Pdf.Parser.PdfParserException>(() => Load(pdf));
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    public void OpensAnEncryptedFileWithItsPassword(int revision)
    {
        // The standard security handler (revision 3: 128-bit RC4; 4: AES-128 through the StdCF crypt filter)
        // computes the O and U entries from the passwords and encrypts the title string of object 4 with the file key.
        var id = Encoding.ASCII.GetBytes("0123456789abcdef");
        var author = new GrapeCity.Documents.Pdf.GcPdfDocument();
        author.FileID = new GrapeCity.Documents.Pdf.FileID { PermanentID = id, ChangingID = id };
        GrapeCity.Documents.Pdf.Security.StandardSecurityHandler handler = revision == 3
            ? new GrapeCity.Documents.Pdf.Security.StandardSecurityHandlerRev3()
            : new GrapeCity.Documents.Pdf.Security.StandardSecurityHandlerRev4();
        handler.UserPassword = "user";
        handler.OwnerPassword = "owner";
        handler.InitializeEncrypt(author);
        string Hex(byte[] b) => "<" + Convert.ToHexString(b) + ">";
        var title = handler.EncryptString(Encoding.ASCII.GetBytes("Secret plans"), 4, 0);
        string filter = revision == 3 ? "/V 2 /R 3 /Length 128"
            : "/V 4 /R 4 /Length 128 /CF << /StdCF << /CFM /AESV2 /Length 16 >> >> /StmF /StdCF /StrF /StdCF";
        var bodies = new List<object>(Catalog)
        {
            "<< /Title " + Hex(title) + " >>",
            "<< /Filter /Standard " + filter + " /P -4 /O " + Hex(handler.OwnerKey) + " /U " + Hex(handler.UserKey) + " >>",
        };
        var pdf = BuildPdf("1.4", "/Info 4 0 R /Encrypt 5 0 R /ID [" + Hex(id) + Hex(id) + "]", 0, bodies.ToArray());

        Assert.Equal("Secret plans", Load(pdf, "user").DocumentInfo.Title);
        Assert.Equal("Secret plans", Load(pdf, "owner").DocumentInfo.Title);
        Assert.Throws<GrapeCity.Documents.Pdf.PdfPasswordException>(() => Load(pdf, "guess"));
    }

    static float[] Eval(GrapeCity.Documents.Pdf.Functions.Function f, int outCount, params float[] input)
    {
        var result = new float[outCount];
        f.GetCalculator(outCount).Calculate(input, 0, result, 0, outCount);
        return result;
    }

    [Fact]
    public void EvaluatesTheFunctionsOfALoadedFile()
    {
        // A shading's colour functions as a file holds them: a calculator (type 4) stream (its length in another
        // object, as writers often leave it), an exponential
        // interpolation (type 2) and a stitching function (type 3) joining two sampled (type 0) ones.
        string calc = "{ 2 copy add 3 1 roll sub }";
        var bodies = new List<object>(Catalog)
        {
            "<< /FunctionType 4 /Domain [0 1 0 1] /Range [0 2 -1 1] /Length 9 0 R >>\nstream\n" + calc + "\nendstream",
            "<< /FunctionType 2 /Domain [0 1] /C0 [1 0 0] /C1 [0 0 1] /N 2 >>",
            "<< /FunctionType 3 /Domain [0 1] /Functions [7 0 R 8 0 R] /Bounds [0.5] /Encode [0 1 0 1] >>",
            "<< /FunctionType 0 /Domain [0 1] /Range [0 1] /Size [2] /BitsPerSample 8 /Length 5 /Filter /ASCIIHexDecode >>\nstream\n00FF>\nendstream",
            "<< /FunctionType 0 /Domain [0 1] /Range [0 1] /Size [2] /BitsPerSample 8 /Length 2 >>\nstream\n\u00ff\u0000\nendstream",
            calc.Length.ToString(),
            "<< /FunctionType 0 /Domain [0 1] /Range [0 1] /Size [2] /BitsPerSample 16 /Length 4 >>\nstream\n\u0000\u00ff\u00ff\u00ff\nendstream",
            "<< /FunctionType 0 /Domain [0 1] /Range [0 1] /Size [2] /BitsPerSample 1 /Length 1 >>\nstream\n\u0040\nendstream",
        };
        var doc = Load(BuildPdf("1.4", "", 0, bodies.ToArray()));
        GrapeCity.Documents.Pdf.Functions.Function Fn(int id) =>
            GrapeCity.Documents.Pdf.Functions.Function.Parser.Instance.Parse<GrapeCity.Documents.Pdf.Functions.Function>(
                doc.Parser, new GrapeCity.Documents.Pdf.Spec.PdfRef(new GrapeCity.Documents.Pdf.PdfObjID(id, 0), doc));

        var sumDiff = Fn(4);
        Assert.Equal(GrapeCity.Documents.Pdf.Functions.FunctionType.PostScriptCalculator, sumDiff.GetFunctionType());
        Assert.Equal(new[] { 1f, -0.5f }, Eval(sumDiff, 2, 0.25f, 0.75f));

        var exp = Fn(5);
        var mid = Eval(exp, 3, 0.5f);
        Assert.Equal(0.75f, mid[0], 3);
        Assert.Equal(0.25f, mid[2], 3);

        // The first half rises 0..1, the second falls 1..0 (sampled data read through the ASCII hex filter and raw).
        var stitched = Fn(6);
        Assert.Equal(0.5f, Eval(stitched, 1, 0.25f)[0], 2);
        Assert.Equal(0.5f, Eval(stitched, 1, 0.75f)[0], 2);
        Assert.Equal(1f, Eval(stitched, 1, 0.5f)[0], 2);

        // 16-bit samples are big-endian (00FF is 255 / 65535); 1-bit samples of a two-point grid (0, then 1).
        Assert.Equal(255f / 65535, Eval(Fn(10), 1, 0f)[0], 4);
        Assert.Equal(1f, Eval(Fn(10), 1, 1f)[0], 4);
        Assert.Equal(0f, Eval(Fn(11), 1, 0f)[0], 4);
        Assert.Equal(1f, Eval(Fn(11), 1, 1f)[0], 4);
    }

    [Fact]
    public void ReadsTheLayersOfAFile()
    {
        var bodies = new List<object>
        {
            "<< /Type /Catalog /Pages 2 0 R /OCProperties << /OCGs [4 0 R 5 0 R] /D << /Order [4 0 R 5 0 R] /OFF [5 0 R] /ListMode /VisiblePages " +
            "/AS [<< /Event /Print /Category /Print /OCGs [5 0 R] >>] >> >> >>",
            Catalog[1], Catalog[2],
            "<< /Type /OCG /Name (Drawing) >>",
            "<< /Type /OCG /Name <FEFF004E006F007400650073> /Usage << /Print << /PrintState /OFF >> >> >>",
        };
        var layers = Load(BuildPdf("1.5", "", 0, bodies.ToArray())).OptionalContent;

        Assert.Equal(new[] { "Drawing", "Notes" }, layers.Groups.Select(g => g.Name));
        Assert.True(layers.GetLayerDefaultState("Drawing"));
        Assert.False(layers.GetLayerDefaultState("Notes"));
        Assert.Equal(GrapeCity.Documents.Pdf.Layers.LayersListMode.VisiblePages, layers.DefaultConfig.ListMode.Value);
        Assert.Equal(GrapeCity.Documents.Pdf.Layers.LayerPrintState.Never, layers.GetLayerPrintState("Notes"));
        Assert.Equal(GrapeCity.Documents.Pdf.Layers.LayerPrintState.PrintIfVisible, layers.GetLayerPrintState("Drawing"));
    }

    [Fact]
    public void ReadsANestedListInTheLayersOrder()
    {
        // A sublist of the Order array (a label, then a group) is read with its group, as the top level is.
        var bodies = new List<object>
        {
            "<< /Type /Catalog /Pages 2 0 R /OCProperties << /OCGs [4 0 R 5 0 R] /D << /Order [4 0 R [(Extras) 5 0 R]] >> >> >>",
            Catalog[1], Catalog[2],
            "<< /Type /OCG /Name (Drawing) >>",
            "<< /Type /OCG /Name (Notes) >>",
        };
        var order = Load(BuildPdf("1.5", "", 0, bodies.ToArray())).OptionalContent.DefaultConfig.Order;

        Assert.Equal("Drawing", ((GrapeCity.Documents.Pdf.Layers.OptionalContentGroup)order[0]).Name);
        var sub = Assert.IsAssignableFrom<IList<object>>(order[1]);
        Assert.Equal("Notes", Assert.IsType<GrapeCity.Documents.Pdf.Layers.OptionalContentGroup>(sub[1]).Name);
    }

    [Fact]
    public void ReadsActionsWithTheirScriptsAndFiles()
    {
        // A link's or outline's actions as a file holds them: a URI, a script kept in a compressed stream, a form
        // submission to a URL file specification with its field list, and a data import from an embedded file.
        var script = Deflate(Encoding.ASCII.GetBytes("app.alert('hi');"));
        var bodies = new List<object>(Catalog)
        {
            "<< /S /URI /URI (https://example.org/a) /IsMap true >>",
            Encoding.Latin1.GetBytes($"<< /Length {script.Length} /Filter /FlateDecode >>\nstream\n").Concat(script).Concat(Encoding.ASCII.GetBytes("\nendstream")).ToArray(),
            "<< /S /JavaScript /JS 5 0 R >>",
            "<< /S /SubmitForm /F << /FS /URL /F (https://example.org/post) >> /Fields [(name) (mail)] /Flags 4 >>",
            "<< /S /ImportData /F << /Type /Filespec /F (data.fdf) /UF <FEFF00640061007400610020006400E900660064002E006600640066> /EF << /F 9 0 R >> >> >>",
            "<< /Length 11 >>\nstream\nFDF content\nendstream",
            "<< /S /Launch /F (x.exe) >>",
        };
        var doc = Load(BuildPdf("1.4", "", 0, bodies.ToArray()));
        GrapeCity.Documents.Pdf.Actions.ActionBase Action(int id) =>
            GrapeCity.Documents.Pdf.Actions.ActionBase.Parser.Instance.Parse<GrapeCity.Documents.Pdf.Actions.ActionBase>(
                doc.Parser, new GrapeCity.Documents.Pdf.Spec.PdfRef(new GrapeCity.Documents.Pdf.PdfObjID(id, 0), doc));

        var uri = Assert.IsType<GrapeCity.Documents.Pdf.Actions.ActionURI>(Action(4));
        Assert.Equal("https://example.org/a", uri.URI);
        Assert.True(uri.IsMap);
        Assert.Equal("app.alert('hi');", Assert.IsType<GrapeCity.Documents.Pdf.Actions.ActionJavaScript>(Action(6)).JavaScript);
        var submit = Assert.IsType<GrapeCity.Documents.Pdf.Actions.ActionSubmitForm>(Action(7));
        Assert.Equal("URL", submit.URI.FileSystem);
        Assert.Equal("https://example.org/post", submit.URI.File.FileName);
        Assert.Equal(new[] { "name", "mail" }, submit.FieldNames);
        var import = Assert.IsType<GrapeCity.Documents.Pdf.Actions.ActionImportData>(Action(8));
        Assert.Equal("data d\u00e9fd.fdf", import.File.UnicodeFile.FileName);
        using (var reader = new System.IO.StreamReader(import.File.GetStream()))
            Assert.Equal("FDF content", reader.ReadToEnd());
        // A kind without a class of its own is not read.
        Assert.Null(Action(10));
    }

    [Fact]
    public void ParsesFormDataFiles()
    {
        // An FDF file (form data to import): its objects, references inlined one level deep, and the catalog found
        // through the trailer's Root, else by its type; a file without a catalog is refused.
        var fdf = Encoding.Latin1.GetBytes(
            "%FDF-1.2\n%\u00e2\u00e3\n1 0 obj\n<< /FDF << /Fields [2 0 R] /F (form.pdf) >> /Info 2 0 R >>\nendobj\n" +
            "2 0 obj\n<< /T (name) /V (Jane) /Kids 3 0 R >>\nendobj\n3 0 obj\n<< /T (first) >>\nendobj\n" +
            "trailer\n<< /Root 1 0 R >>\n%%EOF\n");
        var parser = new GrapeCity.Documents.Pdf.Parser.FdfParser(new System.IO.MemoryStream(fdf));
        parser.Parse();

        Assert.Equal("1.2", parser.Version);
        Assert.Equal(3, parser.Objects.Count);
        Assert.True(GrapeCity.Documents.Pdf.IPdfDictHolderExt.TryGetDict(parser.CatalogObject, "FDF", out var body));
        Assert.Equal("form.pdf", GrapeCity.Documents.Pdf.IPdfDictHolderExt.GetString(body, "F", (string)null));
        // The catalog's and the field's own references are replaced by their objects; the nested array keeps its one.
        var field = (GrapeCity.Documents.Pdf.Spec.PdfDict)parser.CatalogObject.Value["Info"];
        Assert.Equal("Jane", GrapeCity.Documents.Pdf.IPdfDictHolderExt.GetString(field, "V", (string)null));
        Assert.IsType<GrapeCity.Documents.Pdf.Spec.PdfDict>(field["Kids"]);
        Assert.IsType<GrapeCity.Documents.Pdf.Spec.PdfRef>(((GrapeCity.Documents.Pdf.Spec.PdfArray)body.Value["Fields"])[0]);

        var typed = Encoding.Latin1.GetBytes("%FDF-1.2\n1 0 obj\n<< /Type /Catalog /FDF << >> >>\nendobj\n%%EOF\n");
        var byType = new GrapeCity.Documents.Pdf.Parser.FdfParser(new System.IO.MemoryStream(typed));
        byType.Parse();
        Assert.Same(byType.Objects[1], byType.CatalogObject);

        var none = new GrapeCity.Documents.Pdf.Parser.FdfParser(new System.IO.MemoryStream(Encoding.Latin1.GetBytes("%FDF-1.2\n1 0 obj\n[1 2]\nendobj\n")));
        Assert.Throws<GrapeCity.Documents.Pdf.Parser.FdfParserException>(() => none.Parse());
    }

    static string Stream(string data) => $"<< /Length {data.Length} >>\nstream\n{data}\nendstream";

    /// <summary>
    /// Decodes a string shown in a Type 0 font as the font does: codes read through its Encoding CMap, each code's
    /// text from its ToUnicode CMap.
    /// </summary>
    static string ShowText(GrapeCity.Documents.Pdf.Text.CMap.CMapBase encoding, GrapeCity.Documents.Pdf.Text.CMap.CMapBase toUnicode,
        GrapeCity.Documents.Pdf.Spec.PdfString shown, List<uint> cids = null)
    {
        var sb = new StringBuilder();
        int p = 0;
        while (encoding.ReadPdfCode(shown, ref p, out uint code))
        {
            if (cids != null && encoding.TryGetCID(code, out uint cid)) cids.Add(cid);
            sb.Append(toUnicode.TryGetUnicode(code, out var text) ? text : "?");
        }
        return sb.ToString();
    }

    [Fact]
    public void ReadsTheTextOfAType0FontThroughItsCMaps()
    {
        // A page showing "Hello, world" in a Type 0 font with Identity-H codes and a ToUnicode map (bfchar and both
        // bfrange forms), as a PDF writer embeds a font subset.
        const string toUnicode =
            "/CIDInit /ProcSet findresource begin 12 dict begin begincmap\n" +
            "/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\n" +
            "/CMapName /Adobe-Identity-UCS def /CMapType 2 def\n" +
            "1 begincodespacerange <0000> <FFFF> endcodespacerange\n" +
            "3 beginbfchar <0001> <0048> <0005> <002C> <0006> <0020> endbfchar\n" +
            "2 beginbfrange <0002> <0004> <0063> <0007> <000B> [<0077> <006F> <0072> <006C> <0064>] endbfrange\n" +
            "endcmap CMapName currentdict /CMap defineresource pop end end";
        var bodies = new List<object>
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 612 792] >>",
            "<< /Type /Page /Parent 2 0 R /Resources << /Font << /F1 4 0 R >> >> /Contents 6 0 R >>",
            "<< /Type /Font /Subtype /Type0 /BaseFont /ABCDEF+Sans /Encoding /Identity-H /ToUnicode 5 0 R >>",
            Stream(toUnicode),
            Stream("BT /F1 12 Tf 72 720 Td <00010004000A000A000800050006000700080009000A0003> Tj ET"),
        };
        var doc = Load(BuildPdf("1.7", "", 0, bodies.ToArray()));

        var page = GrapeCity.Documents.Pdf.Spec.IPdfArrayHolderExt.GetDict((GrapeCity.Documents.Pdf.Spec.IPdfArrayHolder)doc.PagesDict.Value["Kids"], 0);
        GrapeCity.Documents.Pdf.IPdfDictHolderExt.TryGetDict(page, "Resources", out var resources);
        GrapeCity.Documents.Pdf.IPdfDictHolderExt.TryGetDict(resources, "Font", out var fonts);
        GrapeCity.Documents.Pdf.IPdfDictHolderExt.TryGetDict(fonts, "F1", out var font);
        var parser = GrapeCity.Documents.Pdf.Text.CMap.CMapBase.Parser.Instance;
        var encoding = parser.Parse<GrapeCity.Documents.Pdf.Text.CMap.CMapBase>(doc.Parser, font.Value["Encoding"]);
        var unicode = parser.Parse<GrapeCity.Documents.Pdf.Text.CMap.CMapBase>(doc.Parser, font.Value["ToUnicode"]);
        Assert.Equal("Identity-H", encoding.Name);
        Assert.Equal(0, encoding.WMode);
        Assert.Equal("Adobe-Identity-UCS", unicode.Name);
        Assert.Equal("UCS", unicode.CIDSystemInfo.Ordering);

        // The shown string, from the page's content stream.
        ((GrapeCity.Documents.Pdf.Spec.PdfRef)page.Value["Contents"]).TryGetReferencedObj(out var contentObj);
        var content = (GrapeCity.Documents.Pdf.Spec.PdfStreamObject)contentObj;
        var data = Encoding.ASCII.GetString(content.GetStream().ToArray());
        var hex = data.Substring(data.IndexOf('<') + 1, data.IndexOf('>') - data.IndexOf('<') - 1);
        var shown = new GrapeCity.Documents.Pdf.Spec.PdfString(Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)));
        var cids = new List<uint>();
        Assert.Equal("Hello, world", ShowText(encoding, unicode, shown, cids));
        // Identity-H: each two-byte code is its CID.
        Assert.Equal(new uint[] { 1, 4, 10, 10, 8, 5, 6, 7, 8, 9, 10, 3 }, cids);
        // The same stream object parses to the same CMap.
        Assert.Same(unicode, parser.Parse<GrapeCity.Documents.Pdf.Text.CMap.CMapBase>(doc.Parser, font.Value["ToUnicode"]));
    }

    // A TrueType font program embedded in a file (FontFile2, compressed), as a PDF writer embeds a subset: read
    // back as the text engine's font, its glyphs and advances found as the PDF TrueType font finds them.
    [Fact]
    public void ReadsAnEmbeddedTrueTypeFontProgram()
    {
        var sans = GrapeCity.Documents.Text.Font.FromFile("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
        var program = new GrapeCity.Documents.Text.FontWriter().CharsToArray(sans, new HashSet<int> { 'H', 'i' });
        var packed = Deflate(program);
        var body = new System.IO.MemoryStream();
        var head = Encoding.ASCII.GetBytes($"<< /Length {packed.Length} /Length1 {program.Length} /Filter /FlateDecode >>\nstream\n");
        body.Write(head, 0, head.Length);
        body.Write(packed, 0, packed.Length);
        var tail = Encoding.ASCII.GetBytes("\nendstream");
        body.Write(tail, 0, tail.Length);
        var bodies = new List<object>(Catalog)
        {
            "<< /Type /FontDescriptor /FontName /ABCDEF+DejaVuSans /Flags 32 /FontFile2 5 0 R >>",
            body.ToArray(),
            Stream("not a font") .Replace("<< /Length", "<< /Subtype /OpenType /Length"),
        };
        var doc = Load(BuildPdf("1.7", "", 0, bodies.ToArray()));
        var parser = GrapeCity.Documents.Pdf.Text.EmbeddedFontProgram.Parser.Instance;

        var ff = parser.Parse<GrapeCity.Documents.Pdf.Text.EmbeddedFontProgram>(doc.Parser, new GrapeCity.Documents.Pdf.Spec.PdfRef(new GrapeCity.Documents.Pdf.PdfObjID(5, 0), doc));
        // FontFile2 holds a TrueType program.
        ff.ProgramType = GrapeCity.Documents.Pdf.Text.EmbeddedFontProgramType.TrueType;
        var font = ff.GetNativeFont();
        var tables = font.CreateFontTables(GrapeCity.Documents.Text.TableTag.hmtx, GrapeCity.Documents.Text.TableTag.cmap, GrapeCity.Documents.Text.TableTag.glyf);
        Assert.Equal("DejaVu Sans", font.FontFamilyName);
        Assert.Equal(sans.GetGlyphId('H'), tables.MapChar('H'));
        Assert.Equal(1540, tables.GetGlyphWidth(tables.MapChar('H')));
        Assert.NotNull(tables.Glyf.Glyphs[tables.MapChar('i')]);
        // Glyphs outside the subset are kept as empty glyphs.
        Assert.Null(tables.Glyf.Glyphs[sans.GetGlyphId('Z')]);

        // FontFile3 names its kind; a program that is no TrueType or OpenType data is refused.
        var ff3 = parser.Parse<GrapeCity.Documents.Pdf.Text.EmbeddedFontProgram>(doc.Parser, new GrapeCity.Documents.Pdf.Spec.PdfRef(new GrapeCity.Documents.Pdf.PdfObjID(6, 0), doc));
        Assert.Equal(GrapeCity.Documents.Pdf.Text.EmbeddedFontProgramType.OpenType, ff3.Type);
        Assert.ThrowsAny<Exception>(() => ff3.GetNativeFont());
        ff3.ProgramType = GrapeCity.Documents.Pdf.Text.EmbeddedFontProgramType.Type1C;
        Assert.Null(ff3.GetNativeFont());
    }

    static string Decode(GrapeCity.Documents.Pdf.Text.Encodings.Encoding enc, params int[] codes) =>
        string.Concat(codes.Select(c => enc.TryGetUnicode((uint)c, out var t) ? t : "?"));

    // A simple font's encoding as a PDF writer gives it: a base encoding with Differences, read as the font reads
    // it to give the text of the codes a page shows.
    [Fact]
    public void ReadsASimpleFontsEncodingWithItsDifferences()
    {
        var bodies = new List<object>(Catalog)
        {
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding 5 0 R >>",
            "<< /Type /Encoding /BaseEncoding /WinAnsiEncoding /Differences [ 129 /f_i 200 /uni0416 /u1F600 /a.sc /.notdef /uni00e9 ] >>",
        };
        var doc = Load(BuildPdf("1.7", "", 0, bodies.ToArray()));
        var parser = GrapeCity.Documents.Pdf.Text.Encodings.Encoding.Parser.Instance;
        var font = GrapeCity.Documents.Pdf.Spec.IPdfArrayHolderExt.GetDict(new GrapeCity.Documents.Pdf.Spec.PdfArray { new GrapeCity.Documents.Pdf.Spec.PdfRef(new GrapeCity.Documents.Pdf.PdfObjID(4, 0), doc) }, 0);
        var enc = parser.Parse<GrapeCity.Documents.Pdf.Text.Encodings.Encoding>(doc.Parser, font.Value["Encoding"]);

        // "Café € fi Ж 😀 a": WinAnsi codes, then the differences (a ligature, uniXXXX, uXXXXX, a suffixed name).
        Assert.Equal("Caf\u00e9 \u20ac fi \u0416 \U0001F600 a", Decode(enc, 'C', 'a', 'f', 0xE9, ' ', 0x80, ' ', 129, ' ', 200, ' ', 201, ' ', 202));
        Assert.Equal(("f_i", (byte)129), (enc.CodeToGlyphName[129], enc.GlyphNameToCode["f_i"]));
        // .notdef and a uni name in lower case give no text; the base encoding stays as it was.
        Assert.Equal("??", Decode(enc, 203, 204));
        Assert.False(GrapeCity.Documents.Pdf.Text.Encodings.WinAnsiEncoding.Instance.TryGetUnicode(129, out _));
    }

    [Fact]
    public void ReadsThePredefinedEncodings()
    {
        var doc = Load(BuildPdf("1.7", "", 0, Catalog));
        var parser = GrapeCity.Documents.Pdf.Text.Encodings.Encoding.Parser.Instance;
        GrapeCity.Documents.Pdf.Text.Encodings.Encoding Parse(object v) => parser.Parse<GrapeCity.Documents.Pdf.Text.Encodings.Encoding>(doc.Parser, v);

        // The same quote at different codes: Mac OS Roman, the standard encoding and WinAnsi.
        Assert.Equal("\u2019\u00e9", Decode(Parse("MacRomanEncoding"), 0xD5, 0x8E));
        Assert.Equal("\u2019\u2018", Decode(Parse("WinAnsiEncoding"), 0x92, 0x91));
        // A dictionary without a base encoding lies over the standard encoding: ' and ` are the curly quotes.
        var standard = Parse(new GrapeCity.Documents.Pdf.Spec.PdfDict { ["Type"] = "Encoding" });
        Assert.Equal("\u2019\u2018A", Decode(standard, 0x27, 0x60, 0x41));
        Assert.Null(Parse("NoSuchEncoding"));
    }

    // The document's XMP metadata (the catalog's /Metadata stream) read into its properties, then changed and made
    // into a new XMP packet that reads back the same.
    [Fact]
    public void ReadsAndRewritesTheXmpMetadata()
    {
        const string xmp =
            "<?xpacket begin='' id='W5M0MpCehiHzreSzNTczkc9d'?><x:xmpmeta xmlns:x='adobe:ns:meta/'>" +
            "<rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#'>" +
            "<rdf:Description rdf:about='' xmlns:dc='http://purl.org/dc/elements/1.1/' xmlns:xmp='http://ns.adobe.com/xap/1.0/'" +
            " xmlns:pdf='http://ns.adobe.com/pdf/1.3/' xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/'>" +
            "<dc:title><rdf:Alt><rdf:li xml:lang='x-default'>Quarterly report</rdf:li></rdf:Alt></dc:title>" +
            "<dc:creator><rdf:Seq><rdf:li>Ann</rdf:li><rdf:li>Bob</rdf:li></rdf:Seq></dc:creator>" +
            "<dc:subject><rdf:Bag><rdf:li>sales</rdf:li></rdf:Bag></dc:subject>" +
            "<xmp:CreateDate>2024-01-31T12:00:00Z</xmp:CreateDate><pdf:Producer>Writer 1.0</pdf:Producer>" +
            "<pdfaid:part>2</pdfaid:part><pdfaid:conformance>B</pdfaid:conformance>" +
            "</rdf:Description></rdf:RDF></x:xmpmeta><?xpacket end='w'?>";
        var bodies = new List<object>(Catalog) { Stream(xmp).Replace("<< /Length", "<< /Type /Metadata /Subtype /XML /Length") };
        bodies[0] = "<< /Type /Catalog /Pages 2 0 R /Metadata 4 0 R >>";
        var doc = Load(BuildPdf("1.7", "", 0, bodies.ToArray()));
        var parser = GrapeCity.Documents.Pdf.Metadata.Parser.Instance;
        var md = parser.Parse<GrapeCity.Documents.Pdf.Metadata>(doc.Parser, doc.Root.Value["Metadata"]);

        Assert.Equal("Quarterly report", md.Title);
        Assert.Equal(new[] { "Ann", "Bob" }, md.Creators);
        Assert.Equal(new[] { "sales" }, md.Keywords);
        Assert.Equal("Writer 1.0", md.Producer);
        Assert.Equal(GrapeCity.Documents.Pdf.PdfAConformanceLevel.PdfA2b, md.PdfA);
        Assert.Equal(new DateTime(2024, 1, 31, 12, 0, 0, DateTimeKind.Utc), md.CreateDate.Value.ToUniversalTime());

        // Changed: a new packet is made from the properties and reads back.
        md.Title = "Annual report";
        md.Creators.Add("Cy");
        var ms = new System.IO.MemoryStream();
        using (var s = md.GetStream(doc)) s.CopyTo(ms);
        var packet = Encoding.UTF8.GetString(ms.ToArray());
        Assert.Contains("Annual report", packet);
        Assert.Contains("<rdf:li>Cy</rdf:li>", packet);
        Assert.Contains("1.7", packet);
        Assert.NotNull(md.GetXmlDocument(doc).DocumentElement);
    }

    // The page labels a viewer shows for the pages (the catalog's PageLabels number tree, here split over two leaves):
    // roman front matter, arabic body, an appendix lettered from its start number with a prefix, a prefix alone.
    [Fact]
    public void LabelsThePagesFromThePageLabelsTree()
    {
        var bodies = new List<object>(Catalog)
        {
            "<< /Kids [5 0 R 6 0 R] >>",
            "<< /Limits [0 3] /Nums [0 << /S /r >> 3 << /S /D >>] >>",
            "<< /Limits [5 9] /Nums [5 << /S /A /P (App-) /St 26 >> 9 << /P (Cover) >>] >>",
        };
        bodies[0] = "<< /Type /Catalog /Pages 2 0 R /PageLabels 4 0 R >>";
        var doc = Load(BuildPdf("1.7", "", 0, bodies.ToArray()));

        var labels = Enumerable.Range(0, 11).Select(i => doc.PageLabelingRangesInt.GetRange(i).GetPageLabel(i));
        Assert.Equal(new[] { "i", "ii", "iii", "1", "2", "App-Z", "App-AA", "App-BB", "App-CC", "Cover", "Cover" }, labels);
        Assert.Equal(3, doc.PageLabelingRangesInt.GetRange(4).PageIndex);

        // Without page labels a page has no range (its label is then its number).
        Assert.Null(Load(BuildPdf("1.7", "", 0, Catalog)).PageLabelingRangesInt.GetRange(0));
    }

    [Fact]
    public void ReadsMixedLengthCodesCidRangesAndTheBaseCMap()
    {
        // Codes of one byte (00-80) and two bytes (8140-9FFC) as in a Shift-JIS CMap, CIDs from ranges and single
        // codes, the writing mode, and usecmap handing codes it lacks to the base CMap.
        const string program =
            "/CIDSystemInfo 3 dict dup begin /Registry (Adobe) def /Ordering (Japan1) def /Supplement 2 def end def\n" +
            "/CMapName /Test-V def /WMode 1 def /Identity-H usecmap\n" +
            "2 begincodespacerange <00> <80> <8140> <9FFC> endcodespacerange\n" +
            "2 begincidrange <20> <7e> 231 <8140> <817e> 633 endcidrange\n" +
            "1 begincidchar <8150> 9000 endcidchar\n" +
            "1 beginbfchar <41> /A endbfchar % a glyph name, no text\n";
        var bodies = new List<object>(Catalog) { Stream(program) };
        var doc = Load(BuildPdf("1.7", "", 0, bodies.ToArray()));
        var cmap = GrapeCity.Documents.Pdf.Text.CMap.CMapBase.Parser.Instance.Parse<GrapeCity.Documents.Pdf.Text.CMap.CMapBase>(
            doc.Parser, new GrapeCity.Documents.Pdf.Spec.PdfRef(new GrapeCity.Documents.Pdf.PdfObjID(4, 0), doc));

        Assert.Equal("Test-V", cmap.Name);
        Assert.Equal(1, cmap.WMode);
        Assert.Equal(("Adobe", "Japan1"), (cmap.CIDSystemInfo.Registry, cmap.CIDSystemInfo.Ordering));
        var s = new GrapeCity.Documents.Pdf.Spec.PdfString(new byte[] { 0x41, 0x81, 0x41, 0x81, 0x50, 0xA0, 0x01 });
        int p = 0;
        var codes = new List<(uint code, int length)>();
        while (true)
        {
            int at = p;
            if (!cmap.ReadPdfCode(s, ref p, out uint code)) break;
            codes.Add((code, p - at));
        }
        // A byte outside every range takes the shortest code length.
        Assert.Equal(new[] { (0x41u, 1), (0x8141u, 2), (0x8150u, 2), (0xA0u, 1), (0x01u, 1) }, codes);
        Assert.True(cmap.TryGetCID(0x41, out var cid)); Assert.Equal(231u + 0x21, cid);
        Assert.True(cmap.TryGetCID(0x8141, out cid)); Assert.Equal(634u, cid);
        Assert.True(cmap.TryGetCID(0x8150, out cid)); Assert.Equal(9000u, cid);
        // Not mapped here: the base CMap (Identity) gives the code itself.
        Assert.True(cmap.TryGetCID(0x9000, out cid)); Assert.Equal(0x9000u, cid);
        Assert.False(cmap.TryGetUnicode(0x41, out _));
        // A CMap named but not shipped stands as an unknown CMap with no mappings.
        var named = GrapeCity.Documents.Pdf.Text.CMap.CMapBase.Parser.Instance.Parse<GrapeCity.Documents.Pdf.Text.CMap.CMapBase>(doc.Parser, "90ms-RKSJ-H");
        Assert.IsType<GrapeCity.Documents.Pdf.Text.CMap.UnknownCMap>(named);
        Assert.False(named.TryGetCID(0x41, out _));
    }
}

// The Type 1 font reader of the text engine (GrapeCity.Documents.Text.Type1Font): a font program's clear text and
// eexec part run on the PostScript interpreter, its charstrings are decrypted and turned into outline commands.
public class Type1FontTests
{
    static byte[] Encrypt(byte[] plain, int r, int seed)
    {
        var data = new byte[seed + plain.Length];
        plain.CopyTo(data, seed);
        var cipher = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            cipher[i] = (byte)(data[i] ^ (r >> 8));
            r = ((cipher[i] + r) * 52845 + 22719) & 0xFFFF;
        }
        return cipher;
    }

    // A font program with one glyph "A" drawn through subroutine 0, and .notdef; charStringA replaces A's program.
    static GrapeCity.Documents.Text.Type1Font Font(byte[] charStringA = null, byte[] subr0 = null)
    {
        // hsbw 50 500; rmoveto 0 0; callsubr 0; rlineto 200 -700; closepath; endchar
        charStringA ??= new byte[] { 189, 248, 136, 13, 139, 139, 21, 139, 10, 247, 92, 253, 80, 5, 9, 14 };
        // rlineto 200 700; return
        subr0 ??= new byte[] { 247, 92, 249, 80, 5, 11 };
        var notdef = new byte[] { 139, 247, 142, 13, 14 };
        var clear = Encoding.ASCII.GetBytes(
            "%!PS-AdobeFont-1.0: Test 001\n" +
            "10 dict begin\n/FontName /Test def\n/FontType 1 def\n/PaintType 0 def\n" +
            "/FontMatrix [0.001 0 0 0.001 0 0] readonly def\n" +
            "/FontInfo 2 dict dup begin /UnderlinePosition -100 def /UnderlineThickness 50 def end readonly def\n" +
            "/Encoding 256 array 0 1 255 {1 index exch /.notdef put} for dup 65 /A put readonly def\n" +
            "currentdict end\ncurrentfile eexec\n");
        var body = new List<byte>();
        void Text(string s) => body.AddRange(Encoding.ASCII.GetBytes(s));
        void Bin(string head, byte[] cs, string tail)
        {
            var enc = Encrypt(cs, 4330, 4);
            Text($"{head} {enc.Length} RD ");
            body.AddRange(enc);
            Text(tail);
        }
        Text("dup /Private 8 dict dup begin\n/RD {string currentfile exch readstring pop} executeonly def\n" +
             "/ND {noaccess def} executeonly def\n/NP {noaccess put} executeonly def\n/lenIV 4 def\n" +
             "/Subrs 1 array\n");
        Bin("dup 0", subr0, " NP\n");
        Text("ND\n2 index /CharStrings 2 dict dup begin\n");
        Bin("/.notdef", notdef, " ND\n");
        Bin("/A", charStringA, " ND\n");
        Text("end\nend\nreadonly put\nnoaccess put\ndup /FontName get exch definefont pop\nmark currentfile closefile\n");
        var encrypted = Encrypt(body.ToArray(), 55665, 4);
        var data = new byte[clear.Length + encrypted.Length];
        clear.CopyTo(data, 0);
        encrypted.CopyTo(data, clear.Length);
        return new GrapeCity.Documents.Text.Type1Font(data, clear.Length, encrypted.Length);
    }

    // The job: the glyph's outline in font units (side bearing, width, moves, lines through a subroutine, bounds),
    // the encoding, the font matrix and the underline metrics.
    [Fact]
    public void ReadsAGlyphOutlineFromAFontProgram()
    {
        var font = Font();
        Assert.Equal("A", font.Encoding[65]);
        Assert.Equal(".notdef", font.Encoding[66]);
        Assert.Equal(0.001f, font.CharSpaceToEm);
        Assert.Equal(-100f, font.UnderlinePosition);
        Assert.Equal(50f, font.UnderlineThickness);

        var a = font.Chars[font.CharGids["A"]];
        Assert.Equal(50f, a.SbX);
        Assert.Equal(500f, a.WX);
        var outline = string.Join(" ", a.Commands.Select(c => $"{c.GetType().Name.Substring(3)} {c.X} {c.Y}"));
        Assert.Equal("MoveTo 50 0 LineTo 250 700 LineTo 450 0", outline);
        Assert.Equal((50f, 0f, 450f, 700f), (a.XMin, a.YMin, a.XMax, a.YMax));
        Assert.Equal(250f, font.Chars[font.CharGids[".notdef"]].WX);
        Assert.Empty(font.Chars[font.CharGids[".notdef"]].Commands);
    }

    // Curves (rrcurveto, relative to the current point) and the div operator of the escaped operator set.
    [Fact]
    public void ConvertsCurvesAndDivision()
    {
        // hsbw 0 600; rmoveto 100 0; rrcurveto 0 100 100 100 100 0; 300 3 div 0 rlineto; closepath; endchar
        var curve = new byte[] { 139, 248, 236, 13, 239, 139, 21, 139, 239, 239, 239, 239, 139, 8,
                                 247, 192, 142, 12, 12, 139, 5, 9, 14 };
        var font = Font(curve);
        var a = font.Chars[font.CharGids["A"]];
        var outline = string.Join(" ", a.Commands.Select(c => c is GrapeCity.Documents.Text.CffCurveTo q
            ? $"C {q.X1} {q.Y1} {q.X2} {q.Y2} {q.X} {q.Y}" : $"{c.GetType().Name.Substring(3, 1)} {c.X} {c.Y}"));
        Assert.Equal("M 100 0 C 100 100 200 200 300 200 L 400 200", outline);
        Assert.Equal(600f, a.WX);
    }

    // Broken programs: a subroutine that calls itself exceeds the nesting limit, an operator without its operands
    // and a program that is no font are refused.
    [Fact]
    public void RefusesBrokenFontPrograms()
    {
        // subr 0: callsubr 0 (itself)
        Assert.Throws<System.IO.InvalidDataException>(() => Font(subr0: new byte[] { 139, 10, 11 }));
        // rlineto with one operand
        Assert.Throws<System.IO.InvalidDataException>(() => Font(new byte[] { 189, 248, 136, 13, 139, 5, 14 }));
        Assert.Throws<System.IO.InvalidDataException>(() =>
            new GrapeCity.Documents.Text.Type1Font(Encoding.ASCII.GetBytes("no font"), 7, 0));
    }
}

// The drawing layer's path builder (GrapeCity.Documents.Drawing.PathEx), which the PDF renderer draws through: each
// figure's segments are buffered and handed to the document library's path sink when the figure ends.
public class PathBuilderTests
{
    class RecordingPath : C1.Xaml.Document.Util.IPath, C1.Xaml.Document.Util.IPathSink
    {
        public readonly List<string> Ops = new List<string>();
        public C1.Xaml.Document.Util.IPathSink Open() { Ops.Add("open"); return this; }
        public Windows.Foundation.Rect GetBounds(Windows.UI.Xaml.Media.Matrix m) => new Windows.Foundation.Rect(1, 2, 3, 4);
        public void SetFillMode(C1.Xaml.Document.Util.FillMode fillMode) => Ops.Add($"fill {fillMode}");
        public void BeginFigure(Windows.Foundation.Point p, C1.Xaml.Document.Util.FigureBegin b) => Ops.Add($"begin {p.X},{p.Y} {b}");
        public void EndFigure(C1.Xaml.Document.Util.FigureEnd e) => Ops.Add($"end {e}");
        public void AddArc(C1.Xaml.Document.Util.ArcSegment a) => Ops.Add($"arc {a.Point.X},{a.Point.Y} {a.Size.Width}x{a.Size.Height} {a.SweepDirection} {a.ArcSize}");
        public void AddLine(Windows.Foundation.Point p) => Ops.Add($"line {p.X},{p.Y}");
        public void AddBeizer(Windows.Foundation.Point p1, Windows.Foundation.Point p2, Windows.Foundation.Point p3) => Ops.Add($"bezier {p1.X},{p1.Y} {p2.X},{p2.Y} {p3.X},{p3.Y}");
        public void AddQuadraticBeizer(Windows.Foundation.Point p1, Windows.Foundation.Point p2) => Ops.Add($"quad {p1.X},{p1.Y} {p2.X},{p2.Y}");
        public void Close() => Ops.Add("close");
        public void Dispose() => Ops.Add("dispose");
    }

    // The job: rectangles, ellipses (two half arcs) and curves reach the sink figure by figure; an empty figure and a
    // cancelled one never do; the bounds stay empty until a figure is added; the sink is closed once.
    [Fact]
    public void HandsFiguresToThePathSink()
    {
        var rec = new RecordingPath();
        var path = new GrapeCity.Documents.Drawing.PathEx(rec);
        Assert.Equal(System.Drawing.RectangleF.Empty, path.GetBounds(Matrix3x2.Identity));
        path.SetFillMode(GrapeCity.Documents.Drawing.FillMode.Winding);

        path.BeginFigure(new System.Drawing.PointF(5, 5));
        path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Closed);
        path.BeginFigure(new System.Drawing.PointF(5, 5));
        path.AddLine(new System.Drawing.PointF(9, 9));
        path.CancelFigure();
        Assert.False(path.FigureStarted);

        GrapeCity.Documents.Drawing.IPathExt.AddRect(path, new System.Drawing.RectangleF(10, 20, 30, 40), GrapeCity.Documents.Drawing.FigureEnd.Closed);
        GrapeCity.Documents.Drawing.IPathExt.AddEllipse(path, new System.Drawing.RectangleF(0, 0, 8, 4), GrapeCity.Documents.Drawing.FigureEnd.Open);
        path.BeginFigure(new System.Drawing.PointF(0, 0));
        path.AddBezier(new System.Drawing.PointF(1, 1), new System.Drawing.PointF(2, 1), new System.Drawing.PointF(3, 0));
        path.AddQuadraticBezier(new System.Drawing.PointF(4, 1), new System.Drawing.PointF(5, 0));
        Assert.True(path.FigureHasSegments);
        path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Open);

        Assert.Equal(new System.Drawing.RectangleF(1, 2, 3, 4), path.GetBounds(Matrix3x2.Identity));
        path.Close();
        path.Close();
        path.Dispose();
        Assert.Equal(new[]
        {
            "open", "fill Winding",
            "begin 10,20 Filled", "line 40,20", "line 40,60", "line 10,60", "end Closed",
            "begin 0,2 Filled", "arc 8,2 4x2 Clockwise Small", "arc 0,2 4x2 Clockwise Small", "end Open",
            "begin 0,0 Filled", "bezier 1,1 2,1 3,0", "quad 4,1 5,0", "end Open",
            "close", "dispose", "dispose",
        }, rec.Ops);
    }

    // A pen's dash pattern makes its style custom and another style drops the pattern; pens compare by colour,
    // width, style, the custom pattern's values, caps, joins and miter limit.
    [Fact]
    public void ComparesPensByTheirDashesAndJoins()
    {
        var red = System.Drawing.Color.Red;
        var a = new GrapeCity.Documents.Drawing.Pen(red, 2) { DashPattern = new[] { 3f, 1f } };
        Assert.Equal(GrapeCity.Documents.Drawing.DashStyle.Custom, a.DashStyle);
        var b = new GrapeCity.Documents.Drawing.Pen(a) { DashPattern = new[] { 3f, 1f } };
        Assert.True(GrapeCity.Documents.Drawing.Pen.SamePens(a, b));
        b.DashPattern = new[] { 3f, 2f };
        Assert.False(GrapeCity.Documents.Drawing.Pen.SamePens(a, b));
        b.DashStyle = GrapeCity.Documents.Drawing.DashStyle.Solid;
        Assert.Null(b.DashPattern);
        a.DashStyle = GrapeCity.Documents.Drawing.DashStyle.Solid;
        Assert.True(GrapeCity.Documents.Drawing.Pen.SamePens(a, b));
        b.LineJoin = GrapeCity.Documents.Drawing.PenLineJoin.Round;
        Assert.False(GrapeCity.Documents.Drawing.Pen.SamePens(a, b));
        b.LineJoin = GrapeCity.Documents.Drawing.PenLineJoin.Miter;
        b.MiterLimit = 0.5f;
        Assert.Equal(1f, b.MiterLimit);
        Assert.False(GrapeCity.Documents.Drawing.Pen.SamePens(a, b));
        Assert.False(new GrapeCity.Documents.Drawing.Pen(System.Drawing.Color.Transparent).Visible);
    }
}

// The text engine's fonts (GrapeCity.Documents.Text.Font read from Debian's DejaVu files, fonts-dejavu-core) and
// the system font collection that finds them by family, style, full name and file, and chooses fallback fonts.
public class FontCollectionTests
{
    const string Dir = "/usr/share/fonts/truetype/dejavu/";

    static GrapeCity.Documents.Text.Font F(string file) => GrapeCity.Documents.Text.Font.FromFile(Dir + file);

    // A font's names, style, pitch, embedding right and the characters its cmap maps.
    [Fact]
    public void ReadsAFontsNamesStyleAndCharacters()
    {
        var sans = F("DejaVuSans.ttf");
        Assert.Equal("DejaVu Sans", sans.FontFamilyName);
        Assert.Equal("DejaVu Sans", sans.FullFontName);
        Assert.Equal(GrapeCity.Documents.Text.FontFlags.None, sans.Flags);
        Assert.True(sans.CanEmbed);
        Assert.False(sans.IsFixedPitch);
        Assert.True(sans.ContainsCodePoint('A'));
        Assert.True(sans.ContainsCodePoint(0xE9));
        Assert.False(sans.ContainsCodePoint(0x4E00));
        Assert.False(sans.ContainsCodePoint(0x10FFFF));
        var bold = F("DejaVuSans-Bold.ttf");
        Assert.Equal("DejaVu Sans Bold", bold.FullFontName);
        Assert.True(bold.FontBold);
        Assert.True(F("DejaVuSansMono.ttf").IsFixedPitch);
        Assert.Throws<System.IO.InvalidDataException>(() =>
            GrapeCity.Documents.Text.Font.FromFile(typeof(FontCollectionTests).Assembly.Location));
    }

    // The job: faces found by family (any case) and style, with the nearest style when the exact one is missing,
    // by full name and by file name; a fallback font for a character the base font lacks is the family closest to
    // it (PANOSE, pitch), and none when no font has the character.
    [Fact]
    public void FindsFontsAndChoosesAFallback()
    {
        var fonts = new List<GrapeCity.Documents.Text.Font>
        {
            F("DejaVuSans.ttf"), F("DejaVuSans-Bold.ttf"), F("DejaVuSansMono.ttf"), F("DejaVuSansMono-Bold.ttf"),
            F("DejaVuSerif.ttf"), F("DejaVuSerif-Bold.ttf"),
        };
        var families = new List<string>();
        var collection = new GrapeCity.Documents.Text.SystemFontCollection(fonts, families);

        Assert.Same(fonts[0], collection.FindFamilyName("dejavu sans"));
        Assert.Same(fonts[1], collection.FindFamilyName("DejaVu Sans", bold: true));
        Assert.Same(fonts[0], collection.FindFamilyName("DejaVu Sans", italic: true));
        Assert.Same(fonts[1], collection.FindFamilyName("DejaVu Sans", bold: true, italic: true));
        Assert.Null(collection.FindFamilyName("Nonexistent"));
        Assert.Same(fonts[5], collection.FindFullName("dejavu serif bold"));
        Assert.Same(fonts[2], collection.FindFileName("dejavusansmono.TTF"));
        Assert.Equal(2, collection.SelectByFamilyName("DejaVu Serif").Count);

        collection.AppendFallbackFontFamilies("DejaVu Sans Mono", "dejavu sans mono", "DejaVu Sans");
        Assert.Equal(new[] { "DejaVu Sans Mono", "DejaVu Sans" }, collection.GetFallbackFontFamilies());
        var serif = fonts[4];
        Assert.Same(fonts[0], collection.ChooseFallbackFont('A', serif, false, false));
        Assert.Same(fonts[1], collection.ChooseFallbackFont('A', serif, true, false));
        Assert.Null(collection.ChooseFallbackFont(0x4E00, serif, false, false));
        collection.RemoveFallbackFontFamilies("DejaVu Sans");
        Assert.Same(fonts[2], collection.ChooseFallbackFont('A', serif, false, false));
    }
}

// The font subsetter (GrapeCity.Documents.Text.FontWriter over FontTables), which makes the font program a PDF
// embeds: the glyphs outside the subset are emptied, composite glyphs keep their components, the optional tables
// follow the subset flags and the file's checksums are made anew.
public class FontSubsetTests
{
    const string Sans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

    static (int offset, int length) Table(byte[] f, string tag)
    {
        int n = f[4] << 8 | f[5];
        for (int i = 0; i < n; i++)
        {
            int r = 12 + i * 16;
            if (Encoding.ASCII.GetString(f, r, 4) == tag)
                return (f[r + 8] << 24 | f[r + 9] << 16 | f[r + 10] << 8 | f[r + 11], f[r + 12] << 24 | f[r + 13] << 16 | f[r + 14] << 8 | f[r + 15]);
        }
        return (-1, 0);
    }

    // the length of glyph gid's outline, from loca
    static int GlyphLength(byte[] f, int gid)
    {
        var head = Table(f, "head").offset;
        var loca = Table(f, "loca").offset;
        bool longOffsets = (f[head + 50] << 8 | f[head + 51]) != 0;
        int At(int g) => longOffsets ? f[loca + g * 4] << 24 | f[loca + g * 4 + 1] << 16 | f[loca + g * 4 + 2] << 8 | f[loca + g * 4 + 3]
                                     : (f[loca + g * 2] << 8 | f[loca + g * 2 + 1]) * 2;
        return At(gid + 1) - At(gid);
    }

    static GrapeCity.Documents.Text.Font Reread(byte[] data)
    {
        var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"subset-{Guid.NewGuid():N}.ttf");
        System.IO.File.WriteAllBytes(path, data);
        try { return GrapeCity.Documents.Text.Font.FromFile(path); }
        finally { System.IO.File.Delete(path); }
    }

    // The job: a text field's subset of "Hi" and an accented capital keeps those glyphs (and the accent's
    // components), empties the others, keeps the names and character map, and reads back as the same family with
    // a valid file checksum.
    [Fact]
    public void WritesASubsetThatReadsBack()
    {
        var font = GrapeCity.Documents.Text.Font.FromFile(Sans);
        var whole = System.IO.File.ReadAllBytes(Sans);
        var subset = new GrapeCity.Documents.Text.FontWriter().CharsToArray(font, new HashSet<int> { 'H', 'i', 0xC1 });

        Assert.True(subset.Length < whole.Length / 4);
        Assert.True(GlyphLength(subset, font.GetGlyphId('H')) > 0);
        Assert.True(GlyphLength(subset, font.GetGlyphId('i')) > 0);
        Assert.Equal(0, GlyphLength(subset, font.GetGlyphId('Z')));
        // Á is drawn from A and the acute accent
        Assert.True(GlyphLength(subset, font.GetGlyphId('A')) > 0);
        Assert.Equal(GlyphLength(whole, font.GetGlyphId(0xC1)), GlyphLength(subset, font.GetGlyphId(0xC1)));
        Assert.Equal(0xB1B0AFBAu, GrapeCity.Documents.Text.FontTables.Checksum(subset, 0, subset.Length));

        var back = Reread(subset);
        Assert.Equal("DejaVu Sans", back.FontFamilyName);
        Assert.True(back.ContainsCodePoint('H'));
        Assert.False(back.HasGPOS);
    }

    // A renderer's subset by glyph ID drops the character map and names; with no flags, or for a font that may not
    // be subset, the whole file is written; a CFF program is asked of a TrueType font in vain.
    [Fact]
    public void FollowsTheSubsetFlags()
    {
        var font = GrapeCity.Documents.Text.Font.FromFile(Sans);
        var writer = new GrapeCity.Documents.Text.FontWriter();
        var glyphs = writer.GlyphsToArray(font, new HashSet<ushort> { (ushort)font.GetGlyphId('x') });
        Assert.Equal(-1, Table(glyphs, "cmap").offset);
        Assert.Equal(-1, Table(glyphs, "name").offset);
        Assert.True(GlyphLength(glyphs, font.GetGlyphId('x')) > 0);

        var keepLayout = writer.GlyphsToArray(font, new HashSet<ushort> { 1 }, GrapeCity.Documents.Text.FontSubsetFlags.CmapName);
        Assert.True(Table(keepLayout, "GPOS").offset > 0);

        var whole = System.IO.File.ReadAllBytes(Sans);
        var none = new System.IO.MemoryStream();
        writer.GlyphsToStream(none, font, new HashSet<ushort> { 1 }, GrapeCity.Documents.Text.FontSubsetFlags.None);
        Assert.Equal(whole, none.ToArray());
        Assert.Throws<System.IO.InvalidDataException>(() => writer.CffGlyphsToArray(font, new HashSet<ushort> { 1 }));
    }
}

// The text engine's Unicode code sets (GrapeCity.Documents.Text.UCDCodeSet), the form in which its character
// property data is stored: ranges merged, looked up through a bitmap below U+2000 and by search above, written in
// their packed form and read back.
public class UnicodeCodeSetTests
{
    [Fact]
    public void WritesAndReadsBackACodeSet()
    {
        var list = new List<GrapeCity.Documents.Text.UCDSetRange>
        {
            new(0x41, 0x43), new(0x44, 0x46), new(0x100, 0x100), new(0x1FF0, 0x2010), new(0x1F600, 0x1F64F),
        };
        GrapeCity.Documents.Text.UCDSetRange.MergeAdjacentRanges(list);
        Assert.Equal(4, list.Count);
        Assert.Equal((0x41, 0x46), (list[0].FirstCode, list[0].LastCode));

        var set = new GrapeCity.Documents.Text.UCDCodeSet(list.ToArray());
        var bytes = new byte[set.CalcByteCount()];
        Assert.Equal(3 + 5 + 3 + 5 + 5, bytes.Length);
        unsafe
        {
            fixed (byte* p = bytes)
                set.WriteTo(p);
        }
        var back = new GrapeCity.Documents.Text.UCDCodeSet(new System.IO.MemoryStream(bytes));
        foreach (var s in new[] { set, back })
        {
            Assert.True(s.Contains('F'));
            Assert.False(s.Contains('G'));
            Assert.True(s.Contains(0x100));
            Assert.True(s.Contains(0x2005));   // the part of a range above the bitmap
            Assert.False(s.Contains(0x2011));
            Assert.True(s.Contains(0x1F600));
            Assert.False(s.Contains(0x1F650));
        }
    }
}

// The embedded bitmap tables (GrapeCity.Documents.Text.EmbeddedBitmapDataTable, EBLC/EBDT), which a font subset
// keeps for its bitmap glyphs: a strike read from its location and data tables and written with only some glyphs.
public class EmbeddedBitmapTests
{
    static void U16(List<byte> b, int v) { b.Add((byte)(v >> 8)); b.Add((byte)v); }
    static void U32(List<byte> b, int v) { U16(b, v >> 16); U16(b, v); }

    // one 10-ppem strike of glyphs 1 to 3 (index format 1, image format 1: small metrics and two bytes each)
    static (byte[] loc, byte[] dat) Strike()
    {
        var loc = new List<byte>();
        U32(loc, 0x00020000); U32(loc, 1);
        U32(loc, 56); U32(loc, 32); U32(loc, 1); U32(loc, 0);
        for (int i = 0; i < 24; i++) loc.Add((byte)(i < 12 ? 8 - i % 3 : 0));
        U16(loc, 1); U16(loc, 3); loc.AddRange(new byte[] { 10, 10, 1, 1 });
        U16(loc, 1); U16(loc, 3); U32(loc, 8);
        U16(loc, 1); U16(loc, 1); U32(loc, 4);
        foreach (var o in new[] { 0, 7, 14, 21 }) U32(loc, o);
        var dat = new List<byte>();
        U32(dat, 0x00020000);
        for (int g = 1; g <= 3; g++)
            dat.AddRange(new byte[] { 2, 8, 0, 2, 9, (byte)(0x10 * g), (byte)g });
        return (loc.ToArray(), dat.ToArray());
    }

    static unsafe GrapeCity.Documents.Text.EmbeddedBitmapDataTable Read(byte[] loc, byte[] dat)
    {
        fixed (byte* pLC = loc, pDT = dat)
            return new GrapeCity.Documents.Text.EmbeddedBitmapDataTable(pDT, pLC, false);
    }

    [Fact]
    public void WritesAStrikeWithTheSubsetsGlyphs()
    {
        var (loc, dat) = Strike();
        var table = Read(loc, dat);
        var strike = table.Strikes[0];
        Assert.Equal(10, strike.PpemX);
        Assert.Equal(3, strike.Subtables[0].Glyphs.Length);
        Assert.Equal(new byte[] { 0x20, 2 }, strike.Subtables[0].Glyphs[1].BinaryData);
        Assert.Equal(9, strike.Subtables[0].Glyphs[1].SmallMetrics.Advance);

        var fw = new GrapeCity.Documents.Text.FontWriter();
        var records = new List<GrapeCity.Documents.Text.TU.TableRec>();
        Assert.True(table.Serialize(fw, records, new HashSet<ushort> { 2, 3 }));
        Assert.Equal(new[] { "EBLC", "EBDT" }, records.Select(r => r.Tag.ToString()));
        var back = Read(fw.GetSlice(records[0].Offset, records[0].Length), fw.GetSlice(records[1].Offset, records[1].Length));
        var sub = back.Strikes[0].Subtables[0];
        Assert.Equal((2, 3), (sub.FirstGlyphIndex, sub.LastGlyphIndex));
        Assert.Equal(new byte[] { 0x30, 3 }, sub.Glyphs[1].BinaryData);
        Assert.Equal(10, back.Strikes[0].PpemY);

        Assert.False(table.Serialize(new GrapeCity.Documents.Text.FontWriter(), records, new HashSet<ushort> { 7 }));
        loc[65] = 9; // an index format that does not exist
        Assert.Throws<System.IO.InvalidDataException>(() => Read(loc, dat));
    }
}

// The tables a PDF TrueType or Type 0 font loads from its font program (GrapeCity.Documents.Text.Font.CreateFontTables,
// as the PDF fonts in Pdf/Text call it) to find a shown character's glyph and its advance, height and bounds; read
// from Debian's DejaVu Sans (2048 units per em).
public class FontTablesTests
{
    const string Sans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
    static readonly GrapeCity.Documents.Text.TableTag[] All =
    {
        GrapeCity.Documents.Text.TableTag.hmtx, GrapeCity.Documents.Text.TableTag.vmtx, GrapeCity.Documents.Text.TableTag.cmap,
        GrapeCity.Documents.Text.TableTag.post, GrapeCity.Documents.Text.TableTag.glyf,
    };

    [Fact]
    public void FindsAGlyphAndItsMetrics()
    {
        var font = GrapeCity.Documents.Text.Font.FromFile(Sans);
        var tables = font.CreateFontTables(All);

        // One glyph for 'H' through the Unicode map, the Macintosh Roman map and the glyph names.
        ushort h = tables.MapChar('H');
        Assert.Equal(43, h);
        Assert.Equal(h, tables.Cmap.FindSubtable(3, 1).Map('H'));
        Assert.Equal(h, tables.Cmap.FindSubtable(1, 0).Map(0x48));
        Assert.True(tables.Post.TryGetGlyphIndex("H", out var byName));
        Assert.Equal(h, byName);
        // A name of the font's own (post format 2) and a name it lacks.
        Assert.True(tables.Post.TryGetGlyphIndex("Euro", out var euro));
        Assert.Equal(tables.MapChar(0x20AC), euro);
        Assert.False(tables.Post.TryGetGlyphIndex("no-such-glyph", out _));
        Assert.Null(tables.Cmap.FindSubtable(3, 0));

        Assert.Equal(2048, font.UnitsPerEm);
        Assert.Equal(1540, tables.GetGlyphWidth(h));
        // No vertical metrics: a glyph is as high as the ascender to the descender.
        Assert.Equal(1901 + 483, tables.GetGlyphHeight(h));
        Assert.Equal(1901 * 1000f / 2048, font.AscentPdf, 3);
        Assert.Equal(-483 * 1000f / 2048, font.DescentPdf, 3);
        var g = tables.Glyf.Glyphs[h];
        Assert.Equal((201, 0, 1339, 1493), ((int)g.XMin, (int)g.YMin, (int)g.XMax, (int)g.YMax));
        // The space has an advance and no outline.
        ushort space = tables.MapChar(' ');
        Assert.Equal(651, tables.GetGlyphWidth(space));
        Assert.Null(tables.Glyf.Glyphs[space]);
        // A character the font does not map is the missing glyph.
        Assert.Equal(0, tables.MapChar(0x10FFFD));
    }

    [Fact]
    public void LoadsOnlyTheTablesAskedFor()
    {
        var font = GrapeCity.Documents.Text.Font.FromFile(Sans);
        var tables = font.CreateFontTables(GrapeCity.Documents.Text.TableTag.cmap);

        Assert.NotNull(tables.Cmap);
        Assert.Null(tables.Glyf);
        Assert.Null(tables.Post);
        Assert.Equal(0, tables.GetGlyphWidth(tables.MapChar('H')));
    }
}

// A compact font program (CFF, as a PDF embeds a Type 1 font in FontFile3 /Type1C) made here byte by byte: three
// glyphs named through the standard strings and the font's own, a built-in encoding, a local subroutine and a hint
// mask; read back through the PDF's embedded font program as the CFF table the PDF Type 1 font draws and measures with.
public class CffTableTests
{
    static byte[] N(int v) =>
        v >= -107 && v <= 107 ? new[] { (byte)(v + 139) } :
        v >= 108 && v <= 1131 ? new[] { (byte)((v - 108) / 256 + 247), (byte)((v - 108) % 256) } :
        v <= -108 && v >= -1131 ? new[] { (byte)((-v - 108) / 256 + 251), (byte)((-v - 108) % 256) } :
        new byte[] { 28, (byte)(v >> 8), (byte)v };

    static byte[] D(int v) => new byte[] { 29, (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    static byte[] Cat(params object[] parts) =>
        parts.SelectMany(p => p is byte[] b ? b : p is int i ? new[] { (byte)i } : Encoding.ASCII.GetBytes((string)p)).ToArray();

    static byte[] Index(params byte[][] items)
    {
        if (items.Length == 0) return new byte[] { 0, 0 };
        var r = new List<byte> { (byte)(items.Length >> 8), (byte)items.Length, 2 };
        int off = 1;
        foreach (var it in items.Prepend(null)) { if (it != null) off += it.Length; r.Add((byte)(off >> 8)); r.Add((byte)off); }
        foreach (var it in items) r.AddRange(it);
        return r.ToArray();
    }

    internal static byte[] BuildCff(bool missingSubr = false)
    {
        var charStrings = Index(
            Cat(14),                                                                    // .notdef
            Cat(N(600), N(100), N(0), 21, N(700), N(400), N(-700), 7, 14),                // H: width, move, three lines
            Cat(N(missingSubr ? -100 : -107), 10, 14),                                  // i: drawn by local subr 0
            Cat(N(10), N(20), 18, N(30), N(40), 19, 0xFF, N(5), N(5), 21, N(10), N(0), 5, 14)); // hints, mask byte
        var subrs = Index(Cat(N(50), N(0), 21, N(10), N(20), N(30), N(40), N(50), N(60), 8, 11));
        var header = Cat(1, 0, 4, 1);
        var names = Index(Cat("Test"));
        var strings = Index(Cat("myglyph"));
        var gsubrs = Index();
        int topSize = 29;
        int start = header.Length + names.Length + (2 + 1 + 2 * 2 + topSize) + strings.Length + gsubrs.Length;
        var charset = Cat(0, 0, 41, 0, 74, 1, 135);                                     // H, i, SID 391
        var encoding = Cat(0, 2, (int)'H', (int)'i');
        int charsetAt = start, encodingAt = charsetAt + charset.Length, charStringsAt = encodingAt + encoding.Length;
        int privateAt = charStringsAt + charStrings.Length;
        var priv = Cat(D(500), 20, D(0), 21, D(18), 19);
        var top = Cat(D(charsetAt), 15, D(encodingAt), 16, D(charStringsAt), 17, D(priv.Length), D(privateAt), 18);
        Assert.Equal(topSize, top.Length);
        return Cat(header, names, Index(top), strings, gsubrs, charset, encoding, charStrings, priv, subrs);
    }

    static string Outline(GrapeCity.Documents.Text.CffCommand[] commands) => string.Join(" ", commands.Select(c => c switch
    {
        GrapeCity.Documents.Text.CffMoveTo m => $"M{m.X},{m.Y}",
        GrapeCity.Documents.Text.CffLineTo l => $"L{l.X},{l.Y}",
        GrapeCity.Documents.Text.CffCurveTo k => $"C{k.X1},{k.Y1},{k.X2},{k.Y2},{k.X},{k.Y}",
        _ => "?",
    }));

    [Fact]
    public void ReadsTheGlyphsOfAnEmbeddedCompactFont()
    {
        var cff = BuildCff();
        var ms = new System.IO.MemoryStream();
        void W(string s) { var b = Encoding.ASCII.GetBytes(s); ms.Write(b, 0, b.Length); }
        W("%PDF-1.7\n");
        long o1 = ms.Position; W("1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
        long o2 = ms.Position; W("2 0 obj\n<< /Type /Pages /Kids [] /Count 0 >>\nendobj\n");
        long o3 = ms.Position; W($"3 0 obj\n<< /Subtype /Type1C /Length {cff.Length} >>\nstream\n"); ms.Write(cff, 0, cff.Length); W("\nendstream\nendobj\n");
        long xref = ms.Position;
        W($"xref\n0 4\n0000000000 65535 f\r\n{o1:D10} 00000 n\r\n{o2:D10} 00000 n\r\n{o3:D10} 00000 n\r\ntrailer\n<< /Size 4 /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        var doc = new GrapeCity.Documents.Pdf.GcPdfDocument();
        doc.Load(new System.IO.MemoryStream(ms.ToArray()));
        var program = GrapeCity.Documents.Pdf.Text.EmbeddedFontProgram.Parser.Instance.Parse<GrapeCity.Documents.Pdf.Text.EmbeddedFontProgram>(
            doc.Parser, new GrapeCity.Documents.Pdf.Spec.PdfRef(new GrapeCity.Documents.Pdf.PdfObjID(3, 0), doc));
        var font = program.GetCffFontTable();

        Assert.False(font.IsCIDFont);
        Assert.Equal(0.001f, font.CharSpaceToEm);
        Assert.Equal(4, font.CharStrings.Count);
        // Glyph names from the standard strings and the font's own; codes through its built-in encoding.
        Assert.True(font.TryGetGID("H", out var h)); Assert.Equal(1, h);
        Assert.True(font.TryGetGID("i", out var i)); Assert.Equal(2, i);
        Assert.True(font.TryGetGID("myglyph", out var my)); Assert.Equal(3, my);
        Assert.True(font.TryGetGID(".notdef", out var notdef)); Assert.Equal(0, notdef);
        Assert.False(font.TryGetGID("Z", out _));
        Assert.Equal((1, 2, 0), (font.GetGid((byte)'H'), font.GetGid((byte)'i'), font.GetGid((byte)'A')));

        var H = font.CharStrings[h];
        Assert.Equal("M100,0 L100,700 L500,700 L500,0", Outline(H.GetCommands(font)));
        Assert.Equal((100f, 0f, 500f, 700f), (H.XMin, H.YMin, H.XMax, H.YMax));
        Assert.Equal(600, H.Width);
        // Drawn by a local subroutine; no width given: the default width.
        var I = font.CharStrings[i];
        Assert.Equal("M50,0 C60,20,90,60,140,120", Outline(I.GetCommands(font)));
        Assert.Equal((50f, 0f, 140f, 120f), (I.XMin, I.YMin, I.XMax, I.YMax));
        Assert.Equal(500, I.Width);
        // The hint mask's byte after hintmask is skipped, not read as a number.
        Assert.Equal("M5,5 L15,5", Outline(font.CharStrings[my].GetCommands(font)));
        Assert.Empty(font.CharStrings[0].GetCommands(font));
    }

    [Fact]
    public void RefusesBrokenCompactFonts()
    {
        var font = new GrapeCity.Documents.Text.CffTable(BuildCff(missingSubr: true));
        Assert.Throws<InvalidOperationException>(() => font.CharStrings[2].GetCommands(font));
        Assert.Throws<InvalidOperationException>(() => new GrapeCity.Documents.Text.CffTable(new byte[] { 0, 0, 0, 0 }));
    }
}

// The imaging library's bitmaps (GrapeCity.Documents.Imaging), as the PDF images decode into them: a bilevel scan
// and a greyscale mask turned into 32-bit pixels, a bitmap copied, and the resize maps that scale one.
public class BitmapTests
{
    [Fact]
    public void TurnsBilevelAndGreyscaleImagesIntoColourPixels()
    {
        // 10 x 2 pixels, rows padded to whole bytes, the high bit first: row 0 = 1010000011, row 1 = 0.
        var bits = new byte[] { 0xA0, 0xC0, 0x00, 0x00 };
        using var bilevel = new GrapeCity.Documents.Imaging.BilevelBitmap(bits, 10, 2, whiteIsZero: false, dpiX: 300, dpiY: 300);
        using (var bmp = bilevel.ToGcBitmap())
        {
            Assert.Equal((10, 2, 300f), (bmp.PixelWidth, bmp.PixelHeight, bmp.DpiX));
            Assert.Equal(new uint[] { 0xFFFFFFFF, 0xFF000000, 0xFFFFFFFF, 0xFF000000 }, new[] { bmp[0, 0], bmp[1, 0], bmp[2, 0], bmp[3, 0] });
            Assert.Equal((0xFFFFFFFFu, 0xFFFFFFFFu, 0xFF000000u), (bmp[8, 0], bmp[9, 0], bmp[9, 1]));
        }
        // The bit order flipped: each pixel keeps its value; inverted: every pixel flips.
        bilevel.LowerBitsFirst = true;
        Assert.Equal(0x05, bits[0]);
        Assert.True(bilevel[0, 0] && !bilevel[1, 0] && bilevel[9, 0]);
        bilevel.InvertColors();
        Assert.True(!bilevel[0, 0] && bilevel[1, 0] && bilevel[5, 1]);
        bilevel.Clear(false, new System.Drawing.Rectangle(1, 0, 3, 2));
        Assert.True(!bilevel[1, 0] && !bilevel[3, 1] && bilevel[4, 1]);

        // A greyscale transparency mask: each byte is the alpha of black.
        var grey = new byte[] { 0, 128, 255, 64 };
        using var mask = new GrapeCity.Documents.Imaging.GrayscaleBitmap(grey, 2, 2, transparencyMask: true);
        using (var bmp = mask.ToGcBitmap())
            Assert.Equal(new uint[] { 0x00000000, 0x80000000, 0xFF000000, 0x40000000 }, new[] { bmp[0, 0], bmp[1, 0], bmp[0, 1], bmp[1, 1] });
        using var inverted = new GrapeCity.Documents.Imaging.GrayscaleBitmap(grey, 2, 2, whiteIsZero: true);
        using (var bmp = inverted.ToGcBitmap())
            Assert.Equal(0xFFFFFFFFu, bmp[0, 0]);
    }

    [Fact]
    public unsafe void CopiesAndResizesABitmap()
    {
        // 4 x 2 opaque: columns 0..3 are 0, 40, 80, 120 grey (a linear ramp).
        var pixels = new uint[8];
        for (int y = 0; y < 2; y++)
            for (int x = 0; x < 4; x++)
                pixels[y * 4 + x] = 0xFF000000u | (uint)(x * 40) * 0x010101u;
        using var src = new GrapeCity.Documents.Imaging.GcBitmap(pixels, 4, 2, true, dpiX: 72, dpiY: 72);
        using var copy = new GrapeCity.Documents.Imaging.GcBitmap();
        ((GrapeCity.Documents.Drawing.IImage)src).ToGcBitmap(copy);
        Assert.Equal((4, 2, 72f, 0xFF282828u), (copy.PixelWidth, copy.PixelHeight, copy.DpiX, copy[1, 1]));
        copy[1, 1] = 0;
        Assert.Equal(0xFF282828u, src[1, 1]);
        // A large image can keep its pixels in a temporary file: a new one is cleared, it takes a copy, and its
        // file goes with it.
        using (var paged = new GrapeCity.Documents.Imaging.GcBitmap(4, 2, true, storeInTempFile: true))
        {
            Assert.True(paged.StoreInTempFile);
            Assert.Equal(0xFF000000u, paged[3, 1]);
            ((GrapeCity.Documents.Drawing.IImage)src).ToGcBitmap(paged);
            Assert.Equal(0xFF787878u, paged[3, 1]);
        }

        // Halved by the box filter: each pixel averages two columns.
        var down = new GrapeCity.Documents.Imaging.DownscaleOpaqueResizeMap(src.DataPtr, 4, 4, 2, 2, 1);
        Assert.Equal((0xFF141414u, 0xFF646464u), (down.GetColor(0, 0), down.GetColor(1, 0)));
        // Half-transparent pixels count by their alpha: the colour is the opaque one's.
        var two = new uint[] { 0xFFFF0000, 0x000000FF };
        fixed (uint* p = two)
            Assert.Equal(0x80FF0000u, new GrapeCity.Documents.Imaging.DownscaleAlphaResizeMap(p, 2, 2, 1, 1, 1).GetColor(0, 0));
        // Cubic interpolation keeps a linear ramp linear: doubled, samples 3 and 4 fall at columns 1.25 and 1.75.
        var cubic = new GrapeCity.Documents.Imaging.CubicOpaqueResizeMap(src.DataPtr, 4, 4, 2, 8, 2);
        Assert.Equal(new uint[] { 50, 70 }, new[] { 3, 4 }.Select(x => cubic.GetColor(x, 0) & 0xFF));
    }
}

// The drawing layer's font cache hands DirectWrite each font from memory: its loader keeps the font's bytes in a
// file stream whose index is the collection key, and DirectWrite reads the file back by that key, in fragments.
public class FontLoaderTests
{
    [Fact]
    public void ServesALoadedFontsBytesByItsKey()
    {
        var data = System.IO.File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
        var loader = new GrapeCity.Documents.Imaging.Windows.FontLoader(new C1.Util.DX.DirectWrite.Factory());
        // the stream is kept before DirectWrite is asked for the collection, which only Windows makes
        Assert.Throws<PlatformNotSupportedException>(() => loader.LoadFontFace(data));

        var key = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
        try
        {
            System.Runtime.InteropServices.Marshal.WriteInt32(key, 0);
            var file = ((C1.Util.DX.DirectWrite.FontFileLoader)loader).CreateStreamFromKey(new C1.Util.DX.DataPointer(key, 4));
            Assert.Equal(data.Length, file.GetFileSize());
            file.ReadFileFragment(out IntPtr start, 12, 4, out _);
            var fragment = new byte[4];
            System.Runtime.InteropServices.Marshal.Copy(start, fragment, 0, 4);
            Assert.Equal(data.Skip(12).Take(4), fragment);
        }
        finally
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(key);
            loader.Dispose();
        }
    }
}

// 446's document locations (BeldaTorSource.cs, SSRSSessionReportLocation.cs): where an SSRS report is found, by
// server and path, by a drill-through from an execution, or by a session, each giving the SSRS library's (580's)
// report address that the connection asks the server with.
public class SsrsReportLocationTests
{
    [Fact]
    public void EachLocationGivesItsReportAddress()
    {
        var byPath = new C1.Xaml.Document.SSRSReportLocation("http://srv/ReportServer/", "/Sales/Q1");
        var address = Assert.IsType<C1.Xaml.Ssrs.ReportAddress>(byPath.GetReportAddress());
        Assert.Equal("/Sales/Q1", address.ReportPath);
        Assert.Equal("http://srv/ReportServer/Sales/Q1", byPath.ToString());   // server and path joined

        var drill = new C1.Xaml.Document.SSRSDrillthroughReportLocation("http://srv", "exec1", "d7");
        Assert.Equal("exec1:d7", drill.GetReportAddress().ToString());

        var session = new C1.Xaml.Document.SSRSSessionReportLocation("http://srv", "s42");
        Assert.Equal(new C1.Xaml.Ssrs.SessionReportAddress("s42"), session.GetReportAddress());
        Assert.Same(session, new C1.Xaml.Document.C1SSRSContext(session).Location);
    }

    [Fact]
    public void LocationsCompareByKindAndIgnoreCase()
    {
        var a = new C1.Xaml.Document.SSRSReportLocation("http://SRV", "/Sales");
        Assert.True(C1.Xaml.Document.BeldaTorLocation.Equals(a, new C1.Xaml.Document.SSRSReportLocation("http://srv", "/sales")));
        Assert.False(C1.Xaml.Document.BeldaTorLocation.Equals(a, new C1.Xaml.Document.SSRSReportLocation("http://srv", "/Other")));
        Assert.True(C1.Xaml.Document.BeldaTorLocation.Equals(null, null));
        Assert.False(C1.Xaml.Document.BeldaTorLocation.Equals(a, null));
        // another kind of location never equals, whatever its server
        Assert.False(a.Equals(new C1.Xaml.Document.SSRSDrillthroughReportLocation("http://srv", "e", "d")));
        Assert.True(new C1.Xaml.Document.SSRSSessionReportLocation("http://srv", "ABC")
            .Equals(new C1.Xaml.Document.SSRSSessionReportLocation("http://SRV", "abc")));
        // equal locations hash alike, so a set finds them
        Assert.Contains(new C1.Xaml.Document.SSRSReportLocation("http://srv", "/sales"), new HashSet<C1.Xaml.Document.BeldaTorLocation> { a });
        Assert.Contains(new C1.Xaml.Document.SSRSSessionReportLocation("http://SRV", "abc"),
            new HashSet<C1.Xaml.Document.BeldaTorLocation> { new C1.Xaml.Document.SSRSSessionReportLocation("http://srv", "ABC") });
    }
}

// The document library's child-name paths over System.Xml (C1.Xaml.Document.XmlExt): every branch for a node list,
// the first match per level for a single node.
public class XmlExtTests
{
    static System.Xml.XmlDocument Doc()
    {
        var doc = new System.Xml.XmlDocument();
        doc.LoadXml("<r><s><p n='1'/></s><s><p n='2'/><p n='3'/><q/></s><t><p n='x'/></t></r>");
        return doc;
    }

    [Fact]
    public void SelectNodesFollowsEveryBranchInDocumentOrder()
    {
        var list = C1.Xaml.Document.XmlExt.SelectNodes(Doc().DocumentElement, "s/p");
        Assert.Equal(3, list.Count);
        Assert.Equal(new[] { "1", "2", "3" }, list.Cast<System.Xml.XmlNode>().Select(n => n.Attributes["n"].Value));
        Assert.Equal("3", list[2].Attributes["n"].Value);
        Assert.Null(list[3]);
        Assert.Throws<ArgumentException>(() => C1.Xaml.Document.XmlExt.SelectNodes(Doc().DocumentElement, ""));
    }

    [Fact]
    public void SelectSingleNodeDoesNotBacktrack()
    {
        var root = Doc().DocumentElement;
        Assert.Equal("1", C1.Xaml.Document.XmlExt.SelectSingleNode(root, "s/p").Attributes["n"].Value);
        // the first <s> has no <q>; the second has one, but the walk keeps to the first match
        Assert.Null(C1.Xaml.Document.XmlExt.SelectSingleNode(root, "s/q"));
        Assert.Equal("t", C1.Xaml.Document.XmlExt.FindByName(root.ChildNodes, "t").Name);
        Assert.Null(C1.Xaml.Document.XmlExt.FindByName(root.ChildNodes, "T"));   // names match case-sensitively
    }
}

// The PDF library's page model: a loaded document's page with its boxes, resources (a standard 14 font) and content
// stream, read into text through the content map and the recognizer (Page.GetText).
public class PdfPageTests
{
    static GrapeCity.Documents.Pdf.GcPdfDocument LoadPage(string pageEntries, string content)
    {
        var pdf = PdfReaderTests.BuildPdf("1.7", "", 0,
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 612 792] >>",
            "<< /Type /Page /Parent 2 0 R /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R " + pageEntries + " >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            $"<< /Length {content.Length} >>\nstream\n{content}\nendstream");
        var doc = new GrapeCity.Documents.Pdf.GcPdfDocument();
        doc.Load(new System.IO.MemoryStream(pdf));
        return doc;
    }

    [Fact]
    public void ReadsAPagesSizeAndText()
    {
        var doc = LoadPage("", "BT /F1 12 Tf 72 720 Td (Hello World) Tj 0 -20 Td (Second line) Tj ET");

        Assert.True(doc.Pages.Count == 1);
        var page = doc.Pages[0];
        // The media box is inherited from the page tree node.
        Assert.Equal(new System.Drawing.SizeF(612, 792), page.Size);
        var lines = page.GetText(false).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(new[] { "Hello World", "Second line" }, lines.Select(l => l.Trim()).ToArray());
    }

    [Fact]
    public void PagesInheritOnlyFromTheirOwnBranchOfThePageTree()
    {
        // The first of two sibling nodes gives its page a media box; the second's page takes the root's.
        var pdf = PdfReaderTests.BuildPdf("1.7", "", 0,
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 /MediaBox [0 0 612 792] >>",
            "<< /Type /Pages /Parent 2 0 R /Kids [5 0 R] /Count 1 /MediaBox [0 0 200 300] >>",
            "<< /Type /Pages /Parent 2 0 R /Kids [6 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 3 0 R >>",
            "<< /Type /Page /Parent 4 0 R >>");
        var doc = new GrapeCity.Documents.Pdf.GcPdfDocument();
        doc.Load(new System.IO.MemoryStream(pdf));

        Assert.Equal(new System.Drawing.SizeF(200, 300), doc.Pages[0].Size);
        Assert.Equal(new System.Drawing.SizeF(612, 792), doc.Pages[1].Size);
    }

    [Fact]
    public void StandardFontsTakeFacesWithOutlinesTheirRendererReads()
    {
        // A face without 'glyf' (URW's CFF-outlined Nimbus fonts, where installed) is passed over for the next family.
        var fonts = GrapeCity.Documents.Pdf.StandardFonts.Fonts;
        Assert.Contains("Times-Roman", fonts.Keys);
        Assert.All(fonts.Values, f => Assert.NotNull(f.FontTables.Glyf));
    }

    [Fact]
    public void OptionalEntriesMissingReadAsAbsent()
    {
        // No crop box, rotation, user unit or structure parent: absent or their defaults; the size is the media box's.
        var page = LoadPage("", "").Pages[0];
        Assert.Null(page.CropBox);
        Assert.Equal(0, page.Rotate);
        Assert.Equal(1f, page.UserUnit);
        Assert.Equal("", page.GetText(false).Trim());

        // A crop box, when given, is the page's size.
        page = LoadPage("/CropBox [10 20 310 420] /Rotate 90", "").Pages[0];
        Assert.Equal(new System.Drawing.RectangleF(10, 20, 300, 400), page.CropBox.Value);
        Assert.Equal(new System.Drawing.SizeF(300, 400), page.Size);
        Assert.Equal(90, page.Rotate);
    }

    static GrapeCity.Documents.Pdf.Graphics.Images.PdfImageBase LoadImage(string imageDict, byte[] data, params object[] more)
    {
        var body = new List<byte>(Encoding.Latin1.GetBytes($"<< /Type /XObject /Subtype /Image {imageDict} /Length {data.Length} >>\nstream\n"));
        body.AddRange(data);
        body.AddRange(Encoding.Latin1.GetBytes("\nendstream"));
        var pdf = PdfReaderTests.BuildPdf("1.7", "", 0, new object[] {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 612 792] >>",
            "<< /Type /Page /Parent 2 0 R /Resources << /XObject << /Im1 4 0 R >> >> /Contents 5 0 R >>",
            body.ToArray(),
            "<< /Length 27 >>\nstream\nq 8 0 0 8 0 0 cm /Im1 Do Q\nendstream" }.Concat(more).ToArray());
        var doc = new GrapeCity.Documents.Pdf.GcPdfDocument();
        doc.Load(new System.IO.MemoryStream(pdf));
        Assert.True(doc.Pages[0].ResourceDictionary.XObjects.TryGetResourceByName("Im1", out var xobj));
        return (GrapeCity.Documents.Pdf.Graphics.Images.PdfImageBase)xobj;
    }

    [Fact]
    public void DecodesAPagesJpegImage()
    {
        // An 8 x 8 orange JPEG (/DCTDecode, YCbCr) decodes to its colour.
        var rgb = new byte[8 * 8 * 3];
        for (int i = 0; i < rgb.Length; i += 3) { rgb[i] = 255; rgb[i + 1] = 128; rgb[i + 2] = 0; }
        var jpeg = Sdcb.SimdCodecs.Jpeg.JpegEncoder.Encode(rgb, 8, 8, 3, null);
        var image = LoadImage("/Width 8 /Height 8 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode", jpeg);

        var bmp = ((GrapeCity.Documents.Drawing.IImage)image).ToGcBitmap(out _);
        Assert.Equal(8, bmp.PixelWidth);
        uint c = bmp[4, 4];
        Assert.InRange((int)(c >> 16 & 0xFF), 240, 255);
        Assert.InRange((int)(c >> 8 & 0xFF), 113, 143);
        Assert.InRange((int)(c & 0xFF), 0, 15);
    }

    [Fact]
    public void UndoesASoftMasksMatteBlend()
    {
        // Blended at alpha 128 against a black matte, a stored 128 is white (ISO 32000-1, 11.6.5.3).
        var image = LoadImage("/Width 1 /Height 1 /ColorSpace /DeviceRGB /BitsPerComponent 8 /SMask 6 0 R", new byte[] { 128, 128, 128 },
            "<< /Type /XObject /Subtype /Image /Width 1 /Height 1 /ColorSpace /DeviceGray /BitsPerComponent 8 /Matte [0 0 0] /Length 1 >>\nstream\n\u0080\nendstream");

        uint c = ((GrapeCity.Documents.Drawing.IImage)image).ToGcBitmap(out _)[0, 0];
        Assert.InRange((int)(c >> 16 & 0xFF), 250, 255);
        Assert.InRange((int)(c & 0xFF), 250, 255);
    }

    // An 8 x 8 image, its left half black, in Group 4 (T.6) coding, encoded through the TIFF library.
    static byte[] LeftHalfBlackG4()
    {
        var ms = new System.IO.MemoryStream();
        using (var t = BitMiracle.LibTiff.Classic.Tiff.ClientOpen("g4", "w", ms, new BitMiracle.LibTiff.Classic.TiffStream()))
        {
            t.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGEWIDTH, 8);
            t.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGELENGTH, 8);
            t.SetField(BitMiracle.LibTiff.Classic.TiffTag.BITSPERSAMPLE, 1);
            t.SetField(BitMiracle.LibTiff.Classic.TiffTag.ROWSPERSTRIP, 8);
            t.SetField(BitMiracle.LibTiff.Classic.TiffTag.PHOTOMETRIC, BitMiracle.LibTiff.Classic.Photometric.MINISWHITE);
            t.SetField(BitMiracle.LibTiff.Classic.TiffTag.COMPRESSION, BitMiracle.LibTiff.Classic.Compression.CCITTFAX4);
            for (int y = 0; y < 8; y++) t.WriteScanline(new byte[] { 0xF0 }, y);
        }
        byte[] g4;
        using (var t = BitMiracle.LibTiff.Classic.Tiff.ClientOpen("g4", "r", new System.IO.MemoryStream(ms.ToArray()), new BitMiracle.LibTiff.Classic.TiffStream()))
        {
            g4 = new byte[(int)t.RawStripSize(0)];
            t.ReadRawStrip(0, g4, 0, g4.Length);
        }
        return g4;
    }

    [Fact]
    public void DecodesAPagesJbig2Image()
    {
        // A JBIG2 stream (PDF's embedded kind): a page information segment and an immediate lossless generic region
        // coded with MMR (the same Group 4 coding), 8 x 8, its left half black.
        byte[] mmr = LeftHalfBlackG4();
        var seg = new List<byte>();
        void U32(int v) { seg.Add((byte)(v >> 24)); seg.Add((byte)(v >> 16)); seg.Add((byte)(v >> 8)); seg.Add((byte)v); }
        U32(0); seg.Add(48); seg.Add(0); seg.Add(1); U32(19);                    // page information
        U32(8); U32(8); U32(0); U32(0); seg.Add(0); seg.Add(0); seg.Add(0);
        U32(1); seg.Add(38); seg.Add(0); seg.Add(1); U32(18 + mmr.Length);       // immediate lossless generic region
        U32(8); U32(8); U32(0); U32(0); seg.Add(0); seg.Add(1);                  // region at 0,0; MMR
        seg.AddRange(mmr);

        var image = LoadImage("/Width 8 /Height 8 /ColorSpace /DeviceGray /BitsPerComponent 1 /Filter /JBIG2Decode", seg.ToArray());
        var bmp = ((GrapeCity.Documents.Drawing.IImage)image).ToGcBitmap(out _);
        Assert.Equal(0xFF000000u, bmp[0, 3]);
        Assert.Equal(0xFFFFFFFFu, bmp[7, 3]);
    }

    [Fact]
    public void AppliesASmallerStencilMaskToAnImage()
    {
        // A 2 x 2 grey image under a 1 x 2 stencil mask (/Mask), scaled up to it: the top row is painted, the bottom
        // row masked out.
        var image = LoadImage("/Width 2 /Height 2 /ColorSpace /DeviceGray /BitsPerComponent 8 /Mask 6 0 R", new byte[] { 128, 128, 128, 128 },
            "<< /Type /XObject /Subtype /Image /Width 1 /Height 2 /ImageMask true /BitsPerComponent 1 /Length 2 >>\nstream\n\u0000\u0080\nendstream");

        var bmp = ((GrapeCity.Documents.Drawing.IImage)image).ToGcBitmap(out _);
        Assert.Equal(0xFFu, bmp[1, 0] >> 24);
        Assert.Equal(0u, bmp[1, 1] >> 24);
    }

    [Fact]
    public void DecodesAPagesCcittFaxImage()
    {
        // An 8 x 8 Group 4 fax image, its left half black.
        byte[] g4 = LeftHalfBlackG4();
        const string dict = "/Width 8 /Height 8 /ColorSpace /DeviceGray /BitsPerComponent 1 /Filter /CCITTFaxDecode /DecodeParms << /K -1 /Columns 8 >>";

        var bmp = ((GrapeCity.Documents.Drawing.IImage)LoadImage(dict, g4)).ToGcBitmap(out _);
        Assert.Equal(0xFF000000u, bmp[0, 3]);
        Assert.Equal(0xFFFFFFFFu, bmp[7, 3]);

        // Data that is no fax coding fails.
        Assert.ThrowsAny<Exception>(() => ((GrapeCity.Documents.Drawing.IImage)LoadImage(dict, new byte[] { 0, 0, 0 })).ToGcBitmap(out _));
    }

    [Fact]
    public void DecodesAOneBitImageWithASoftMask()
    {
        // The fax image above, opaque through a soft mask, keeps its black left half.
        const string dict = "/Width 8 /Height 8 /ColorSpace /DeviceGray /BitsPerComponent 1 /Filter /CCITTFaxDecode /DecodeParms << /K -1 /Columns 8 >> /SMask 6 0 R";
        var image = LoadImage(dict, LeftHalfBlackG4(),
            "<< /Type /XObject /Subtype /Image /Width 8 /Height 8 /ColorSpace /DeviceGray /BitsPerComponent 8 /Length 64 >>\nstream\n" + new string('\u00ff', 64) + "\nendstream");

        var bmp = ((GrapeCity.Documents.Drawing.IImage)image).ToGcBitmap(out _);
        Assert.Equal(0xFF000000u, bmp[0, 3]);
        Assert.Equal(0xFFFFFFFFu, bmp[7, 3]);
    }
}

// The output intent (PDF/A, PDF/X): read from a file's catalog, made from an ICC profile, or the PDF/A default over
// the library's sRGB profile.
public class OutputIntentTests
{
    static readonly string Icc = Encoding.Latin1.GetString(DefaultProfile());

    static byte[] DefaultProfile()
    {
        using var s = GrapeCity.Documents.Pdf.OutputIntent.CreateDefaultForPdfA().DestOutputProfile.GetMetadata();
        var ms = new System.IO.MemoryStream();
        s.CopyTo(ms);
        return ms.ToArray();
    }

    [Fact]
    public void ReadsTheCatalogsOutputIntentWithItsProfile()
    {
        var pdf = PdfReaderTests.BuildPdf("1.4", "", 0,
            "<< /Type /Catalog /Pages 2 0 R /OutputIntents [4 0 R] >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 612 792] >>",
            "<< /Type /Page /Parent 2 0 R >>",
            "<< /Type /OutputIntent /S /GTS_PDFA1 /OutputConditionIdentifier (sRGB IEC61966-2.1) /RegistryName (http://www.color.org) /Info (sRGB) /DestOutputProfile 5 0 R >>",
            $"<< /N 3 /Length {Icc.Length} >>\nstream\n{Icc}\nendstream");
        var doc = new GrapeCity.Documents.Pdf.GcPdfDocument();
        doc.Load(new System.IO.MemoryStream(pdf));
        var intents = (GrapeCity.Documents.Pdf.Spec.IPdfArrayHolder)doc.Root.Value["OutputIntents"];
        var dict = GrapeCity.Documents.Pdf.Spec.IPdfArrayHolderExt.GetDict(intents, 0);
        var oi = GrapeCity.Documents.Pdf.OutputIntent.Parser.Instance.Parse<GrapeCity.Documents.Pdf.OutputIntent>(doc.Parser, dict);

        Assert.Equal(GrapeCity.Documents.Pdf.OutputIntent.GTS_PDFA1, oi.Subtype);
        Assert.Equal("sRGB IEC61966-2.1", oi.OutputConditionIdentifier);
        Assert.Equal("http://www.color.org", oi.RegistryName);
        Assert.Null(oi.OutputCondition);
        Assert.Equal(3, oi.DestOutputProfile.N);
        var read = new System.IO.MemoryStream();
        oi.DestOutputProfile.GetMetadata().CopyTo(read);
        Assert.Equal(DefaultProfile(), read.ToArray());
    }

    [Fact]
    public void MakesAnIntentFromAProfileAndRefusesOtherData()
    {
        // The PDF/A default: GTS_PDFA1 over the sRGB display profile (an RGB profile: three components).
        var def = GrapeCity.Documents.Pdf.OutputIntent.CreateDefaultForPdfA();
        Assert.Equal("GTS_PDFA1", def.Subtype);
        Assert.Equal("sRGB", def.OutputConditionIdentifier);
        var icc = DefaultProfile();
        Assert.Equal("acsp", Encoding.ASCII.GetString(icc, 36, 4));
        Assert.Equal(icc.Length, (icc[0] << 24) | (icc[1] << 16) | (icc[2] << 8) | icc[3]);

        var oi = GrapeCity.Documents.Pdf.OutputIntent.Create("CGATS TR 001", "SWOP", "http://www.color.org", "press", new System.IO.MemoryStream(icc));
        Assert.Equal(3, oi.DestOutputProfile.N);
        Assert.Equal("SWOP", oi.OutputCondition);
        // A grey profile has one component; data without the ICC signature and no data are refused.
        var gray = (byte[])icc.Clone();
        Encoding.ASCII.GetBytes("GRAY").CopyTo(gray, 16);
        Assert.Equal(1, GrapeCity.Documents.Pdf.OutputIntent.Create("g", null, null, null, new System.IO.MemoryStream(gray)).DestOutputProfile.N);
        Assert.Throws<ArgumentException>(() => GrapeCity.Documents.Pdf.OutputIntent.Create("x", null, null, null, new System.IO.MemoryStream(new byte[200])));
        Assert.Throws<ArgumentNullException>(() => GrapeCity.Documents.Pdf.OutputIntent.Create("x", null, null, null, null));
    }
}

// The document's shapes (572's Shapes.cs): a polygon keeps its points against a reference size and scales them to the
// bounds it is drawn in; arcs and pies find their end points on the ellipse; shapes are saved as XML.
public class ShapeTests
{
    static System.Xml.XmlElement Save(C1.Xaml.Document.Serialization.IC1Serializable shape)
    {
        var sw = new System.IO.StringWriter();
        using (var w = System.Xml.XmlWriter.Create(sw))
            new C1.Xaml.Document.Serialization.C1Serializer { Aliases = new C1.Xaml.Document.Serialization.TypeAliases() }.Serialize(w, shape, "Shape");
        var xml = new System.Xml.XmlDocument();
        xml.LoadXml(sw.ToString());
        return xml.DocumentElement;
    }

    static Windows.Foundation.Point P(double x, double y) => new Windows.Foundation.Point(x, y);

    [Fact]
    public void APolygonScalesItsPointsToItsBoundsAndIsSaved()
    {
        var polygon = new C1.Xaml.Document.PolygonShape();
        polygon.GetPoints(new Windows.Foundation.Rect(0, 0, 100, 50));
        polygon.Points = new[] { P(0, 0), P(100, 0), P(50, 50) };
        // Without an edit mode the points keep their size and only move with the bounds.
        Assert.Equal(new[] { P(10, 20), P(110, 20), P(60, 70) }, polygon.GetPoints(new Windows.Foundation.Rect(10, 20, 200, 150)));

        polygon.GetPoints(new Windows.Foundation.Rect(0, 0, 100, 50));
        polygon.EditMode = C1.Xaml.Document.StretchEnum.Stretch;
        // Stretched: each axis by its own factor (2 and 3); uniform: both by their mean (2.5).
        Assert.Equal(new[] { P(10, 20), P(210, 20), P(110, 170) }, polygon.GetPoints(new Windows.Foundation.Rect(10, 20, 200, 150)));
        polygon.GetPoints(new Windows.Foundation.Rect(0, 0, 100, 50));
        polygon.EditMode = C1.Xaml.Document.StretchEnum.Uniform;
        Assert.Equal(new[] { P(0, 0), P(250, 0), P(125, 125) }, polygon.GetPoints(new Windows.Foundation.Rect(0, 0, 200, 150)));
        Assert.Equal(C1.Xaml.Document.ShapeType.Polygon, polygon.ShapeType);

        // Saved: the points as they were stored, with their reference size and the mode.
        polygon.GetPoints(new Windows.Foundation.Rect(0, 0, 100, 50));
        var e = Save(polygon);
        var items = e["Points"].ChildNodes.Cast<System.Xml.XmlElement>().ToList();
        Assert.Equal(new[] { "0,0", "100,0", "50,50" }, items.Select(i => i.InnerText));
        Assert.All(items, i => Assert.Equal("point", i.GetAttribute("sys")));
        Assert.Equal("100,50", e["PointsBounds"].InnerText);
        Assert.Equal("Uniform", e["EditMode"].InnerText);

        var copy = new C1.Xaml.Document.PolygonShape();
        copy.AssignFrom(polygon);
        copy.GetPoints(new Windows.Foundation.Rect(0, 0, 200, 100));
        Assert.Equal(new[] { P(0, 0), P(200, 0), P(100, 100) }, copy.Points);
    }

    [Fact]
    public void ArcPointsLieOnTheEllipseAndAnglesAreSaved()
    {
        // A tall ellipse: at 0 degrees the right edge, at 90 the bottom, at 180 the left edge.
        var tall = new Windows.Foundation.Rect(0, 0, 50, 100);
        Assert.Equal(P(50, 50), C1.Xaml.Document.EllipsePartShape.GetPointsByAngle(tall, 0));
        Assert.Equal(P(25, 100), C1.Xaml.Document.EllipsePartShape.GetPointsByAngle(tall, 90));
        Assert.Equal(P(0, 50), C1.Xaml.Document.EllipsePartShape.GetPointsByAngle(tall, -180));
        // 45 degrees on a 100 x 50 ellipse: x = ab / sqrt(b^2 + a^2) from the centre.
        var p = C1.Xaml.Document.EllipsePartShape.GetPointsByAngle(new Windows.Foundation.Rect(0, 0, 100, 50), 45);
        Assert.Equal(50 + 1250 / Math.Sqrt(3125), p.X, 6);
        Assert.Equal(25 + 1250 / Math.Sqrt(3125), p.Y, 6);
        var seg = C1.Xaml.Document.EllipsePartShape.GetArcSegment(tall, 0, 270);
        Assert.Equal(C1.Xaml.Document.Util.ArcSize.Large, seg.ArcSize);
        Assert.Equal(C1.Xaml.Document.Util.SweepDirection.CounterClockwise, C1.Xaml.Document.EllipsePartShape.GetArcSegment(tall, 0, -90).SweepDirection);

        var arc = new C1.Xaml.Document.ArcShape { StartAngle = 30, SweepAngle = 90 };
        var e = Save(arc);
        Assert.Equal("30", e["StartAngle"].InnerText);
        Assert.Equal("90", e["SweepAngle"].InnerText);
        Assert.Null(e["Closed"]);
        arc.Closed = true;
        Assert.Equal("True", Save(arc)["Closed"].InnerText, ignoreCase: true);
    }
}

// A redaction mark on a page (the page's Redact annotation): the areas to remove, the overlay that replaces them (fill,
// text, its appearance string and justification) and the mark's colours; its rectangle follows its areas.
public class RedactAnnotationTests
{
    [Fact]
    public void ReadsARedactionMarkWithItsOverlay()
    {
        var pdf = PdfReaderTests.BuildPdf("1.7", "", 0,
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 612 792] >>",
            "<< /Type /Page /Parent 2 0 R /Annots [4 0 R] >>",
            "<< /Type /Annot /Subtype /Redact /Rect [99 679 301 701] /QuadPoints [100 700 300 700 100 680 300 680]" +
            " /IC [0 0 0] /OverlayText (REMOVED) /Repeat true /DA (/Helv 10 Tf 1 0 0 rg) /Q 1 /OC [1 0 0] >>");
        var doc = new GrapeCity.Documents.Pdf.GcPdfDocument();
        doc.Load(new System.IO.MemoryStream(pdf));

        var mark = Assert.IsType<GrapeCity.Documents.Pdf.Annotations.RedactAnnotation>(Assert.Single(doc.Pages[0].Annotations));
        // The area as the file gives it (x1 y1 x2 y2 x3 y3 x4 y4, upper pair first): corners in order around it.
        var q = Assert.Single(mark.Area);
        Assert.Equal(new[] { new System.Drawing.PointF(100, 700), new System.Drawing.PointF(300, 700), new System.Drawing.PointF(300, 680), new System.Drawing.PointF(100, 680) },
            new[] { q.A, q.B, q.C, q.D });
        Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0, 0), mark.OverlayFillColor);
        Assert.Equal("REMOVED", mark.OverlayText);
        Assert.True(mark.OverlayTextRepeat);
        Assert.Equal(GrapeCity.Documents.Pdf.VariableTextJustification.Centered, mark.Justification);
        Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), mark.MarkBorderColor);
        Assert.Null(mark.MarkFillColor);
        Assert.Equal("Helv", mark.OverlayAppearance.FontName);
        Assert.Equal(10f, mark.OverlayAppearance.FontSize);
        Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), mark.OverlayAppearance.ForeColor);

        // A new area makes the rectangle the areas' bounds, grown by one unit for the border.
        mark.Area.Add(new GrapeCity.Documents.Common.Quadrilateral(new System.Drawing.RectangleF(50, 200, 100, 10)));
        Assert.Equal(System.Drawing.RectangleF.FromLTRB(49, 199, 301, 701), mark.Rect);
    }

    [Fact]
    public void ReadsAppearanceStrings()
    {
        var da = new GrapeCity.Documents.Pdf.Annotations.DefaultAppearance(null);
        // Grey and CMYK colours, a name straight after another token, the last operator of a kind winning.
        da.SetText("0.5 g /F1 0 Tf 0 0 0 1 k/Cour 7.5 Tf");
        Assert.Equal("Cour", da.FontName);
        Assert.Equal(7.5f, da.FontSize);
        Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0, 0), da.ForeColor);
        da.SetText("/Helv Tf 0.5 g");   // a Tf without its size is passed over
        Assert.Null(da.FontName);
        Assert.Equal(System.Drawing.Color.FromArgb(255, 128, 128, 128), da.ForeColor);
        da.SetText(null);
        Assert.Null(da.Text);
        Assert.Null(da.ForeColor);
    }
}

// Icon annotations on a page: a file attached with its embedded file, a sound with its samples.
public class IconAnnotationTests
{
    [Fact]
    public void ReadsAnAttachedFileAndASound()
    {
        var pdf = PdfReaderTests.BuildPdf("1.7", "", 0,
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 612 792] >>",
            "<< /Type /Page /Parent 2 0 R /Annots [4 0 R 6 0 R 8 0 R] >>",
            "<< /Type /Annot /Subtype /FileAttachment /Rect [10 10 30 30] /Name /PushPin /Contents (notes) /FS << /Type /Filespec /F (notes.txt) /EF << /F 5 0 R >> >> >>",
            "<< /Type /EmbeddedFile /Length 11 >>\nstream\nhello there\nendstream",
            "<< /Type /Annot /Subtype /Sound /Rect [40 10 60 30] /Name /Mic /Sound 7 0 R >>",
            "<< /Type /Sound /R 8000 /C 2 /B 16 /E /Signed /Length 4 >>\nstream\n\u0001\u0002\u0003\u0004\nendstream",
            "<< /Type /Annot /Subtype /Sound /Rect [70 10 90 30] /Sound 9 0 R >>",
            "<< /Type /Sound /C 1 /Length 2 >>\nstream\n\u0001\u0002\nendstream");
        var doc = new GrapeCity.Documents.Pdf.GcPdfDocument();
        doc.Load(new System.IO.MemoryStream(pdf));
        var annots = doc.Pages[0].Annotations;
        Assert.Equal(3, annots.Count);

        var file = Assert.IsType<GrapeCity.Documents.Pdf.Annotations.FileAttachmentAnnotation>(annots[0]);
        Assert.Equal(GrapeCity.Documents.Pdf.Annotations.FileAttachmentAnnotationIcon.PushPin, file.Icon);
        Assert.Equal("notes", file.Contents);
        Assert.Equal("notes.txt", file.File.File.FileName);
        using (var r = new System.IO.StreamReader(file.File.GetStream()))
            Assert.Equal("hello there", r.ReadToEnd());

        var sound = Assert.IsType<GrapeCity.Documents.Pdf.Annotations.SoundAnnotation>(annots[1]);
        Assert.Equal("Mic", sound.Icon);
        Assert.Equal(8000f, sound.Sound.SamplingRate);
        Assert.Equal((2, 16), (sound.Sound.Channels, sound.Sound.BitsPerSample));
        Assert.Equal(GrapeCity.Documents.Pdf.Annotations.SoundEncoding.Signed, sound.Sound.Encoding);
        var samples = new System.IO.MemoryStream();
        sound.Sound.GetStream().CopyTo(samples);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, samples.ToArray());

        // No icon name: the speaker; a sound without its sampling rate is no sound.
        var bare = Assert.IsType<GrapeCity.Documents.Pdf.Annotations.SoundAnnotation>(annots[2]);
        Assert.Equal("Speaker", bare.Icon);
        Assert.Null(bare.Sound);
    }
}

// The PDF page text map (C1.Xaml.Document.Pdf): the runs of text a page shows, as the font renderers hand them over
// (characters with their advances in a block with its bounds), combined into lines, searched, hit tested and selected.
public class PdfPageTextMapTests
{
    static C1.Xaml.Document.Pdf.PdfLTRTextBlock Run(string text, double x, double y, double charWidth = 10, double height = 10)
    {
        var block = new C1.Xaml.Document.Pdf.PdfLTRTextBlock { Text = text };
        for (int i = 0; i < text.Length; i++)
            block.Add(new C1.Xaml.Document.Pdf.PdfRectChar { Index = i, Length = 1, Size = charWidth });
        block.SetBounds(new Windows.Foundation.Point(x, y), new Windows.Foundation.Point(x, y + height));
        return block;
    }

    static C1.Xaml.Document.Pdf.PdfPageTextMap Page()
    {
        var map = new C1.Xaml.Document.Pdf.PdfPageTextMap();
        map.AddTextBlock(Run("Hello", 0, 0));
        map.AddTextBlock(Run("World", 60, 0));   // same line, a gap of 10: joined with a space
        map.AddTextBlock(Run("Second", 0, 20));  // the next line: a block of its own
        return map;
    }

    [Fact]
    public void RunsOnOneLineAreJoinedAndTheNextLineIsABlockOfItsOwn()
    {
        var map = Page();
        Assert.Equal(2, map.Count);
        Assert.Equal("Hello World", map[0].Text);
        Assert.Equal("Second", map[1].Text);
        var bounds = map[0].GetCoords().GetBounds();
        Assert.Equal(new Windows.Foundation.Rect(0, 0, 110, 10), bounds);
    }

    [Fact]
    public void AGapNarrowerThanAPixelWidensTheCharacterInsteadOfAddingASpace()
    {
        var map = new C1.Xaml.Document.Pdf.PdfPageTextMap();
        map.AddTextBlock(Run("ab", 0, 0));
        map.AddTextBlock(Run("cd", 21, 0));
        Assert.Single(map);
        Assert.Equal("abcd", map[0].Text);
        Assert.Equal(11, ((C1.Xaml.Document.Pdf.PdfLTRTextBlock)map[0])[1].Size);
    }

    [Fact]
    public void FindTextGivesTheBlockRangeCaretsAndNearText()
    {
        var found = new List<C1.Xaml.Document.Pdf.PdfFoundPosition>();
        Page().FindText(new C1.Xaml.Document.C1FindTextParams("world", false, false), found.Add);
        var fp = Assert.Single(found);
        Assert.Equal((0, 6, 5), (fp.BlockRange.BlockIndex, fp.BlockRange.StartIndex, fp.BlockRange.Length));
        Assert.Equal(new Windows.Foundation.Point(60, 0), fp.Before.Min);
        Assert.Equal(new Windows.Foundation.Point(110, 10), fp.After.Max);
        Assert.Equal(("Hello World", 6), (fp.NearText, fp.PositionInNearText));

        found.Clear();
        Page().FindText(new C1.Xaml.Document.C1FindTextParams("world", false, true), found.Add);
        Assert.Empty(found); // match case
        Page().FindText(new C1.Xaml.Document.C1FindTextParams("Worl", true, true), found.Add);
        Assert.Empty(found); // whole word
    }

    [Fact]
    public void AFoundWordEndingInsideALigatureEndsWithIt()
    {
        var block = Run("office", 0, 0);
        block.RemoveRange(1, 3);                 // "ffi" drawn as one glyph
        block.Insert(1, new C1.Xaml.Document.Pdf.PdfRectChar { Index = 1, Length = 3, Size = 20 });
        var map = new C1.Xaml.Document.Pdf.PdfPageTextMap();
        map.AddTextBlock(block);
        var found = new List<C1.Xaml.Document.Pdf.PdfFoundPosition>();
        map.FindText(new C1.Xaml.Document.C1FindTextParams("off", false, false), found.Add);
        var fp = Assert.Single(found);
        Assert.Equal((0, 2), (fp.BlockRange.StartIndex, fp.BlockRange.Length));   // "o" and the ligature
    }

    [Fact]
    public void HitTestFindsTheCharacterAndItsSideOrTheNearestBlock()
    {
        var map = Page();
        var hit = map.HitTest(63, 5);
        Assert.True(hit.IsInside);
        Assert.Equal((0, 6, false), (hit.Pos.BlockIndex, hit.Pos.CharIndex, hit.Pos.IsTrailing));
        hit = map.HitTest(67, 5);
        Assert.Equal((6, true), (hit.Pos.CharIndex, hit.Pos.IsTrailing));
        Assert.Equal(70, hit.CaretCoords.Min.X);

        // Past the end of the first line: its last character, trailing.
        hit = map.HitTest(300, 5);
        Assert.False(hit.IsInside);
        Assert.Equal((0, 10, true), (hit.Pos.BlockIndex, hit.Pos.CharIndex, hit.Pos.IsTrailing));

        Assert.Equal(-1, new C1.Xaml.Document.Pdf.PdfPageTextMap().HitTest(1, 1).Pos.BlockIndex);
    }

    // A run that fits the gap between two joined runs goes into it; the text after the gap is still selected whole.
    [Fact]
    public void ARunPlacedInTheGapKeepsTheTextAfterIt()
    {
        var map = new C1.Xaml.Document.Pdf.PdfPageTextMap();
        map.AddTextBlock(Run("Hello", 0, 0));
        map.AddTextBlock(Run("World", 60, 0));
        map.AddTextBlock(Run("x", 50, 0));
        Assert.Equal("HelloxWorld", map[0].Text);
        map.GetSelection(new C1.Xaml.Document.Pdf.PdfPageTextMap.MapPos { BlockIndex = 0, CharIndex = 6 },
            new C1.Xaml.Document.Pdf.PdfPageTextMap.MapPos { BlockIndex = 0, CharIndex = 11 }, out _, out string text);
        Assert.Equal("World", text);
    }

    [Fact]
    public void WordsAndSelectionsAcrossBlocks()
    {
        var map = Page();
        map.GetWord(new C1.Xaml.Document.Pdf.PdfPageTextMap.MapPos { BlockIndex = 0, CharIndex = 8 }, out int start, out int length, out _, out _);
        Assert.Equal((6, 5), (start, length));

        // The end before the start: swapped.
        map.GetSelection(new C1.Xaml.Document.Pdf.PdfPageTextMap.MapPos { BlockIndex = 1, CharIndex = 2 },
            new C1.Xaml.Document.Pdf.PdfPageTextMap.MapPos { BlockIndex = 0, CharIndex = 8 }, out var range, out string text);
        Assert.Equal("rld\r\nSe", text);
        Assert.Equal(2, range.Count);

        map.GetSelection(out range, out text);
        Assert.Equal("Hello World\r\nSecond", text);
        new C1.Xaml.Document.Pdf.PdfPageTextMap().GetSelection(out range, out text);
        Assert.Equal("", text);
        Assert.Null(range);
    }

    [Fact]
    public void RightToLeftAndCustomBlocks()
    {
        // Right to left: the first character is the rightmost.
        var rtl = new C1.Xaml.Document.Pdf.PdfRTLTextBlock { Text = "abc" };
        for (int i = 0; i < 3; i++)
            rtl.Add(new C1.Xaml.Document.Pdf.PdfRectChar { Index = i, Length = 1, Size = 10 });
        rtl.SetBounds(new Windows.Foundation.Point(100, 0), new Windows.Foundation.Point(100, 10));
        var c = rtl.GetCoords(0, 1);
        Assert.Equal((100d, 90d), (c.TL.X, c.TR.X));

        // A rotated glyph run: hit tested inside its quadrilateral, by half characters.
        var custom = new C1.Xaml.Document.Pdf.PdfCustomTextBlock { Text = "x" };
        Windows.Foundation.Point P(double x, double y) => new Windows.Foundation.Point(x, y);
        custom.Add(new C1.Xaml.Document.Pdf.PdfCustomChar { Index = 0, Length = 1, TL = P(10, 0), TM = P(15, 5), TR = P(20, 10), BR = P(10, 20), BM = P(5, 15), BL = P(0, 10) });
        custom.Bounds = new C1.Xaml.Document.C1TextBlockCoords { TL = P(10, 0), TR = P(20, 10), BR = P(10, 20), BL = P(0, 10) };
        var map = new C1.Xaml.Document.Pdf.PdfPageTextMap();
        map.AddTextBlock(custom);
        var hit = map.HitTest(12, 10);
        Assert.True(hit.IsInside);
        Assert.True(hit.Pos.IsTrailing);
        Assert.False(map.HitTest(1, 1).IsInside);
    }
}

// 446's SSRS document source (C1SSRSDocumentSource) over the stand-in report server (stubs/ReportServer): it opens the
// report, takes the server's parameters, sends their values in its language and gets the server's verdict, and asks the
// server for the report's content. Its page import builds styled render objects and measures text (Windows.UI.Colors,
// DirectWrite), which need the Windows runtime: generating pages is not run here.
public class SsrsDocumentSourceTests
{
    [Fact]
    public void OpensTheReportAndSendsItsParameters()
    {
        using var server = new ReportServer.ReportServerHost();
        using var source = new C1.Xaml.Document.C1SSRSDocumentSource { Language = new System.Globalization.CultureInfo("de-DE") };
        source.DocumentLocation = new C1.Xaml.Document.SSRSReportLocation(server.Url, "/Sales/Summary");
        Assert.Empty(source.ValidateParameters());
        var region = source.Parameters["Region"];
        Assert.True(region.MultiValue);
        Assert.Equal(new object[] { "North", "South", "East", "West" }, (object[])region.Value);
        Assert.Equal(4, region.AllowedValues.Count);
        var min = source.Parameters["MinAmount"];
        Assert.Equal((C1.Xaml.Document.ParameterType.Float, 0.0), (min.DataType, (double)min.Value));
        Assert.Equal(210, source.PageSettings.Width.Convert(C1.Xaml.Document.UnitTypeEnum.Mm), 0);

        region.Value = new object[] { "East", "Nowhere" };
        var error = Assert.Single(source.ValidateParameters());
        Assert.Same(region, error.Parameter);
        Assert.Contains("'Region' is not valid", error.ErrorMessage);

        region.Value = new object[] { "East" };
        min.Value = 500.5;                        // sent as "500,5"; read as 5005, it would leave no order
        Assert.Empty(source.ValidateParameters());
        var rpl = source.GetReportContentAsync(C1.Xaml.Ssrs.ReportSession.ReportFormat.Rpl, 0, 1, null).Result;
        var page = (C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3)new C1.Xaml.Ssrs.RplReader.RplReader(new System.IO.MemoryStream(rpl), null).ReadPage();
        var area = (C1.Xaml.Ssrs.RplReader.Recs.BodyAreaElement)page.Children.FindByRecType(C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3.c_BodyArea);
        var body = (C1.Xaml.Ssrs.RplReader.Recs.BodyElement)area.GetChildren(C1.Xaml.Ssrs.RplReader.Recs.SubReport.c_Body).Single().Child;
        var tablix = (C1.Xaml.Ssrs.RplReader.Recs.Tablix)body.GetChildren(C1.Xaml.Ssrs.RplReader.Recs.RplRec.c_Tablix).Single().Child;
        Assert.Equal(new[] { "East" }, tablix.ReportItems.Values.OfType<C1.Xaml.Ssrs.RplReader.Recs.RichTextBox>()
            .Where(t => t.Properties.Name == "Region").Select(t => t.Children.OfType<C1.Xaml.Ssrs.RplReader.Recs.TextRun>().Single())
            .Select(r => ((C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties)r.Children[0]).GetValue<string>(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_Value)).Where(v => v != "").Distinct());
    }
}
