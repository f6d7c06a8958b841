using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using C1.Font;
using C1.Font.OpenType;
using C1.Xaml.PdfViewer;
using Xunit;

// The UWP PDF viewer (C1.UWP.PdfViewer): its font layer's UWP build (outlines on Windows.Foundation points), the
// standard security handler that opens a password-protected document, and the search results it pages through.
public class UwpPdfViewerTests
{
    static byte[] Hex(string hex)
    {
        return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
    }

    static byte[] Ascii(string s)
    {
        return System.Text.Encoding.ASCII.GetBytes(s);
    }

    // An embedded TrueType program read as the UWP viewer's fonts read it: 'O' is two closed contours, at most 0.77 em
    // above the baseline (y grows downward), scaled by GlyphOutlines' 1000 and the character's matrix.
    [Fact]
    public void ReadsGlyphOutlinesOfATrueTypeFont()
    {
        var font = new OpenTypeSourceParser(File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"));
        ushort o = font.Cmap.GetCMap(C1.Font.OpenType.PlatformID.Windows, 1).GetGlyphId('O');
        var outlines = new GlyphOutlines(font.GetGlyphOutlines(o, 1), new C1Matrix(0.001, 0, 0, 0.001, 0, 0), null);
        Assert.Equal(2, outlines.Data.Figures.Count);
        var start = outlines.Data.Figures[0].StartPoint;
        Assert.InRange(start.Y, -0.77, 0.02);
        Assert.InRange(start.X, 0, 0.8);
    }

    // The values of a document that qpdf encrypted with user password "user" and owner password "owner", 128-bit RC4
    // (revision 3) and 40-bit (revision 2): the right passwords open it, a wrong one does not, and a U entry of the
    // wrong length is refused.
    [Fact]
    public void ChecksTheStandardSecurityHandlerPasswords()
    {
        var id = Hex("21248352e65020e2951a209d444c035c");
        var o3 = Hex("0ba3835f88f90388e74e54584125ce142be0de24c6b0d37746e075b891756671");
        var u3 = Hex("500e51e691c80c6c9d022c2abc0de89d0122456a91bae5134273a6db134c87c4");
        var o2 = Hex("94e8094419662a774442fb072e3d9f19e9d130ec09a4d0061e78fe920f7ab62f");
        var u2 = Hex("3cdb533fa1e6891a9ae3bea969532f1dfb1a182ab447cad2378e33e79309c3f8");
        var security = new StandardEncryption();

        Assert.True(security.CheckUserPassword(Ascii("user"), id, 128, 3, o3, u3, -4, true).IsPassword);
        Assert.False(security.CheckUserPassword(Ascii("owner"), id, 128, 3, o3, u3, -4, true).IsPassword);
        Assert.True(security.CheckOwnerPassword(Ascii("owner"), id, 128, 3, o3, u3, -4, true).IsPassword);
        Assert.False(security.CheckOwnerPassword(Ascii("user"), id, 128, 3, o3, u3, -4, true).IsPassword);

        Assert.True(security.CheckUserPassword(Ascii("user"), id, 40, 2, o2, u2, -4, true).IsPassword);
        Assert.True(security.CheckOwnerPassword(Ascii("owner"), id, 40, 2, o2, u2, -4, true).IsPassword);
        Assert.False(security.CheckUserPassword(new byte[0], id, 40, 2, o2, u2, -4, true).IsPassword);

        Assert.Throws<PdfPasswordException>(() => security.CheckUserPassword(Ascii("user"), id, 128, 3, o3, u3.Take(16).ToArray(), -4, true));
    }

    // Revision 3 with a 40-bit key (the O and U values computed from the PDF reference's algorithms 3 and 5): the U
    // value's 20 RC4 passes use the 5-byte key, so the right passwords open it and a wrong one does not.
    [Fact]
    public void ChecksRevision3PasswordsOfAShortKey()
    {
        var id = Hex("21248352e65020e2951a209d444c035c");
        var o = Hex("3c482162008fafcb228b7db3c43a1090bc5b56e9b1556e89fc0656fd291f4908");
        var u = Hex("0178cf43018c9f3514c7ed66ed647e7800000000000000000000000000000000");
        var security = new StandardEncryption();

        Assert.True(security.CheckUserPassword(Ascii("user"), id, 40, 3, o, u, -4, true).IsPassword);
        Assert.True(security.CheckOwnerPassword(Ascii("owner"), id, 40, 3, o, u, -4, true).IsPassword);
        Assert.False(security.CheckUserPassword(Ascii("owner"), id, 40, 3, o, u, -4, true).IsPassword);
    }

    // Search results kept per page: a result number runs through the pages in order, a page's results are replaced once
    // its text is fixed (which tells the viewer), and a text index is placed on its page.
    [Fact]
    public void KeepsSearchResultsPerPage()
    {
        var texts = new PageTexts();
        texts.Add(0, new PageText("one two one"));
        texts.Add(1, new PageText("two"));
        var found = new FindIndexes { Texts = texts, FindText = "one" };
        found.Add(0, 0);
        found.Add(0, 8);
        found.Add(1, 5);
        Assert.Equal(3, found.Count);
        Assert.Equal(new[] { 0, 8, 5 }, Enumerable.Range(0, 3).Select(i => found[i]));

        int fixes = 0;
        found.OnFixIndexesed += (s, e) => fixes++;
        found.Fix(1, new List<int> { 1 }, "a one");
        Assert.True(found.IsFixed(1));
        Assert.False(found.IsFixed(0));
        Assert.Equal(1, fixes);
        Assert.Equal(1, found[2]);
        Assert.Equal("one two onea one", texts.ToString());
        Assert.Equal(1, texts.GetPageNumberByIndex(12));
        Assert.Equal(0, texts.GetPageNumberByIndex(3));
    }

    // Fixing a page with another number of results, or a page that had none, changes the count by the difference,
    // so the last result is still reached by its number.
    [Fact]
    public void CountsSearchResultsAfterAPageIsFixed()
    {
        var texts = new PageTexts();
        texts.Add(0, new PageText("one one"));
        texts.Add(1, new PageText("two"));
        var found = new FindIndexes { Texts = texts, FindText = "one" };
        found.Add(0, 0);
        found.Add(0, 4);
        found.OnFixIndexesed += (s, e) => { };

        found.Fix(0, new List<int> { 0, 4, 8 }, "one one one");
        Assert.Equal(3, found.Count);
        found.Fix(1, new List<int> { 0 }, "one");
        Assert.Equal(4, found.Count);
        Assert.Equal(8, found[2]);
        found.Fix(0, new List<int>(), "two");
        Assert.Equal(1, found.Count);
    }
}

// The UWP viewer's reading path (PdfParser over 291's PdfObject): a PDF file, written here object by object with its
// cross-reference table, is parsed as the viewer opens a document: its pages and their sizes, its outline, its
// document information and the text its pages show through their fonts (a WinAnsi Type 1 font; a Type 0 font with a
// ToUnicode CMap). Then the stream filters, the functions and the annotation rules the pages rest on.
public class UwpPdfReaderTests
{
    static byte[] Latin1(string s) => System.Text.Encoding.Latin1.GetBytes(s);

    static string Utf16Hex(string s) => "<FEFF" + string.Concat(System.Text.Encoding.BigEndianUnicode.GetBytes(s).Select(b => b.ToString("X2"))) + ">";

    static byte[] Deflate(string s)
    {
        var ms = new MemoryStream();
        using (var z = new System.IO.Compression.ZLibStream(ms, System.IO.Compression.CompressionLevel.Optimal, true))
            z.Write(Latin1(s));
        return ms.ToArray();
    }

    // objects numbered from 1, a stream given as (dictionary, data), then the xref table and trailer
    static byte[] Pdf(object[] objects, string trailer)
    {
        var ms = new MemoryStream();
        void W(byte[] b) => ms.Write(b, 0, b.Length);
        W(Latin1("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n"));
        var offsets = new long[objects.Length];
        for (int i = 0; i < objects.Length; i++)
        {
            offsets[i] = ms.Position;
            W(Latin1((i + 1) + " 0 obj\n"));
            if (objects[i] is (string dict, byte[] data))
            {
                W(Latin1(dict.TrimEnd('>') + " /Length " + data.Length + " >>\nstream\n"));
                W(data);
                W(Latin1("\nendstream"));
            }
            else
                W(Latin1((string)objects[i]));
            W(Latin1("\nendobj\n"));
        }
        long xref = ms.Position;
        W(Latin1("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n"));
        foreach (long o in offsets)
            W(Latin1(o.ToString("D10") + " 00000 n \n"));
        W(Latin1("trailer\n<< /Size " + (objects.Length + 1) + " " + trailer + " >>\nstartxref\n" + xref + "\n%%EOF\n"));
        return ms.ToArray();
    }

    static byte[] SampleDocument()
    {
        const string toUnicode = "/CIDInit /ProcSet findresource begin 12 dict begin begincmap\n1 begincodespacerange <0000> <FFFF> endcodespacerange\n" +
            "2 beginbfchar <0001> <03A9> <0002> <0020> endbfchar\n1 beginbfrange <0003> <0005> <0061> endbfrange\nendcmap CMapName currentdict /CMap defineresource pop end end";
        return Pdf(new object[]
        {
            "<< /Type /Catalog /Pages 2 0 R /Outlines 7 0 R >>",
            "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 /MediaBox [0 0 612 792] >>",
            "<< /Type /Page /Parent 2 0 R /Resources << /Font << /F1 5 0 R >> >> /Contents 6 0 R >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F2 11 0 R >> >> /Contents 10 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            ("<< /Filter /FlateDecode >>", Deflate("BT /F1 12 Tf 72 700 Td (Caf\u00e9 au lait) Tj 0 -14 Td (\\(1\\) \u0080 5) Tj ET")),
            "<< /Type /Outlines /First 8 0 R /Last 9 0 R /Count 2 >>",
            "<< /Title (Chapter 1) /Parent 7 0 R /Next 9 0 R /First 12 0 R /Last 12 0 R /Count 1 /Dest [3 0 R /XYZ 0 792 0] >>",
            "<< /Title " + Utf16Hex("Kapitel 2 \u2013 Ende") + " /Parent 7 0 R /Prev 8 0 R /Dest [4 0 R /Fit] >>",
            ("<< >>", Latin1("BT /F2 10 Tf 72 700 Td <00010002000300040005> Tj ET")),
            "<< /Type /Font /Subtype /Type0 /BaseFont /Sample /Encoding /Identity-H /DescendantFonts [13 0 R] /ToUnicode 14 0 R >>",
            "<< /Title (Section 1.1) /Parent 8 0 R /Dest [4 0 R /XYZ 0 800 0] >>",
            "<< /Type /Font /Subtype /CIDFontType2 /BaseFont /Sample /CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >> /FontDescriptor 15 0 R >>",
            ("<< >>", Latin1(toUnicode)),
            "<< /Type /FontDescriptor /FontName /Sample /Flags 4 /FontBBox [0 0 1000 1000] /ItalicAngle 0 /Ascent 800 /Descent -200 /CapHeight 700 /StemV 80 >>",
            "<< /Title (Reader test) /Author " + Utf16Hex("Zo\u00eb") + " >>",
        }, "/Root 1 0 R /Info 16 0 R");
    }

    // the strings a page's content shows (Tj), decoded through the page's current font as the viewer's text state does
    static List<string> ShownText(PdfParser parser, PdfPage page)
    {
        var shown = new List<string>();
        string font = null;
        var operands = new List<object>();
        using (var br = page.GetContent())
        {
            object token;
            while ((token = parser.GetObject(br)) != null)
            {
                if (token is string op && PdfParser.Operators.ContainsKey(op))
                {
                    if (op == "Tf")
                        font = (string)operands[operands.Count - 2];
                    else if (op == "Tj")
                        shown.Add(parser.DecodeString((byte[])operands[operands.Count - 1], page.GetFont(font)));
                    operands.Clear();
                }
                else
                    operands.Add(token);
            }
        }
        return shown;
    }

    [Fact]
    public void ReadsPagesOutlineInfoAndText()
    {
        using var parser = new PdfParser();
        parser.Parse(new MemoryStream(SampleDocument()));

        Assert.Equal(2, parser.Pages.Count);
        Assert.Equal(new Windows.Foundation.Rect(0, 0, 612, 792), parser.Pages[0].PageRectangle);   // inherited from the page tree
        Assert.Equal(new Windows.Foundation.Rect(0, 0, 595, 842), parser.Pages[1].PageRectangle);

        Assert.Equal(new[] { "Chapter 1", "Kapitel 2 \u2013 Ende" }, parser.Outline.Select(n => n.Title));
        Assert.Equal("Section 1.1", Assert.Single(parser.Outline[0].Children).Title);
        Assert.Same(parser.Pages[0], parser.Outline[0].TargetPage);
        Assert.Same(parser.Pages[1], parser.Outline[1].TargetPage);

        var info = new DocumentInfo(parser.Info);
        Assert.Equal("Reader test", info.Title);
        Assert.Equal("Zo\u00eb", info.Author);

        // WinAnsi: 0xE9 is é, 0x80 the euro sign; the string's escapes are undone
        Assert.Equal(new[] { "Caf\u00e9 au lait", "(1) \u20ac 5" }, ShownText(parser, parser.Pages[0]));
        // Identity-H two-byte codes through the ToUnicode CMap (bfchar and bfrange)
        Assert.Equal(new[] { "\u03a9 abc" }, ShownText(parser, parser.Pages[1]));
    }

    // The format lets a date stop after the year, the month or the day: the missing fields are the first month, the
    // first day and midnight.
    [Fact]
    public void ReadsDatesThatOmitTheTime()
    {
        using var parser = new PdfParser();
        parser.Parse(new MemoryStream(Pdf(new object[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [] /Count 0 >>",
            "<< /CreationDate (D:2015) /ModDate (D:20151029) >>",
        }, "/Root 1 0 R /Info 3 0 R")));

        var info = new DocumentInfo(parser.Info);
        Assert.Equal(new DateTime(2015, 1, 1), info.CreationDate);
        Assert.Equal(new DateTime(2015, 10, 29), info.ModDate);
    }

    // The "D:" prefix of a date may be left out.
    [Fact]
    public void ReadsDatesWithoutThePrefix()
    {
        using var parser = new PdfParser();
        parser.Parse(new MemoryStream(Pdf(new object[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [] /Count 0 >>",
            "<< /CreationDate (20151029100715) /ModDate (2015) >>",
        }, "/Root 1 0 R /Info 3 0 R")));

        var info = new DocumentInfo(parser.Info);
        Assert.Equal(new DateTime(2015, 10, 29, 10, 7, 15), info.CreationDate);
        Assert.Equal(new DateTime(2015, 1, 1), info.ModDate);
    }

    // White space between the digits of a hex string is left out, whatever its kind.
    [Fact]
    public void ReadsHexStringsWithSpacesBetweenDigits()
    {
        using var parser = new PdfParser();
        parser.Parse(new MemoryStream(Pdf(new object[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [] /Count 0 >>",
            "<< /Title <48 65 6C 6C 6F> /Author <5A 6F\r\n65 3> >>",
        }, "/Root 1 0 R /Info 3 0 R")));

        var info = new DocumentInfo(parser.Info);
        Assert.Equal("Hello", info.Title);
        Assert.Equal("Zoe0", info.Author);
    }

    // A font descriptor may leave out /Flags: the font is made, neither symbolic nor nonsymbolic.
    [Fact]
    public void MakesAFontWhoseDescriptorHasNoFlags()
    {
        using var parser = new PdfParser();
        parser.Parse(new MemoryStream(Pdf(new object[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [] /Count 0 >>",
            "<< /Type /Font /Subtype /TrueType /BaseFont /Sample /FontDescriptor 4 0 R >>",
            "<< /Type /FontDescriptor /FontName /Sample /FontBBox [0 0 1000 1000] /ItalicAngle 0 /Ascent 800 /Descent -200 /CapHeight 700 /StemV 80 >>",
        }, "/Root 1 0 R")));

        var font = PdfFont.CreatePdfFont(parser.Objects[3], parser);
        Assert.IsType<TrueType>(font);
        Assert.Same(parser.Objects[3], font.FontObject);
    }

    // A shading's /Function may be an inline dictionary or an array of one function a colour component: an axial
    // shading's colour halfway along is each component's function at 0.5, and a radial shading keeps its function.
    [Fact]
    public void ReadsShadingFunctionsGivenInlineOrAsAnArray()
    {
        Dictionary<string, object> Linear(string c0, string c1) => new Dictionary<string, object>
            { ["/FunctionType"] = "2", ["/Domain"] = new List<object> { "0", "1" }, ["/C0"] = new List<object> { c0 }, ["/C1"] = new List<object> { c1 }, ["/N"] = "1" };

        var axial = PdfShader.GetShader(new Dictionary<string, object>
        {
            ["/ShadingType"] = "2", ["/ColorSpace"] = "/DeviceRGB", ["/Coords"] = new List<object> { "0", "0", "100", "0" },
            ["/Function"] = new List<object> { Linear("0", "1"), Linear("1", "0"), Linear("0", "0") },
        });
        var color = ((ShaderType2)axial).GetColor(0.5, 1, 1);
        Assert.Equal(new byte[] { 255, 127, 127, 0 }, new[] { color.A, color.R, color.G, color.B });

        var radial = (ShaderType3)PdfShader.GetShader(new Dictionary<string, object>
        {
            ["/ShadingType"] = "3", ["/ColorSpace"] = "/DeviceGray", ["/Coords"] = new List<object> { "0", "0", "0", "0", "0", "50" },
            ["/Function"] = Linear("0", "1"),
        });
        var y = new double[1];
        Assert.Single(radial.Functions).calculate(new[] { 0.25 }, 0, y, 0);
        Assert.Equal(0.25, y[0], 6);
    }

    // An axial shading's end is its function at the end of /Domain, and CMYK inks become an opaque colour: full cyan
    // is (0, 255, 255).
    [Fact]
    public void ShadesACmykAxialGradientOverItsDomain()
    {
        var axial = (ShaderType2)PdfShader.GetShader(new Dictionary<string, object>
        {
            ["/ShadingType"] = "2", ["/ColorSpace"] = "/DeviceCMYK", ["/Coords"] = new List<object> { "0", "0", "100", "0" },
            ["/Domain"] = new List<object> { "0", "2" },
            ["/Function"] = new Dictionary<string, object> { ["/FunctionType"] = "2", ["/Domain"] = new List<object> { "0", "2" },
                ["/C0"] = new List<object> { "0", "0", "0", "0" }, ["/C1"] = new List<object> { "0.5", "0", "0", "0" }, ["/N"] = "1" },
        });
        var color = axial.GetColor(1.0, 1, 1);
        Assert.Equal(new byte[] { 255, 0, 255, 255 }, new[] { color.A, color.R, color.G, color.B });
    }

    [Fact]
    public void RefusesAFileWithoutCatalog()
    {
        using var parser = new PdfParser();
        var broken = Pdf(new object[] { "<< /Type /Pages /Kids [] /Count 0 >>" }, "/Root 5 0 R");
        Assert.Throws<PdfParserException>(() => parser.Parse(new MemoryStream(broken)));
    }

    [Fact]
    public void DecodesTheStreamFilters()
    {
        Assert.Equal("Hello PDF!", System.Text.Encoding.Latin1.GetString(C1.Xaml.Pdf.PdfDecoder.ASCII85Decode(new MemoryStream(Latin1("87cURD]hkE7Nh~>")))));
        Assert.Equal(new byte[] { 0, 0, 0, 0, (byte)'a', (byte)'b' }, C1.Xaml.Pdf.PdfDecoder.ASCII85Decode(new MemoryStream(Latin1("z@:B~>"))));
        Assert.Equal(new byte[] { 0x48, 0x65, 0x70 }, C1.Xaml.Pdf.PdfDecoder.ASCIIHexDecode(Latin1("48 65\n7>")));  // an odd last digit is followed by 0
        Assert.Equal(Latin1("abcxxxx"), C1.Xaml.Pdf.PdfDecoder.RunLengthDecode(new byte[] { 2, (byte)'a', (byte)'b', (byte)'c', 253, (byte)'x', 128, 9 }));
        // the PDF reference's LZW example (7.4.4.2)
        Assert.Equal(Latin1("-----A---B"), C1.Xaml.Pdf.PdfDecoder.LzwDecode(new byte[] { 0x80, 0x0B, 0x60, 0x50, 0x22, 0x0C, 0x0C, 0x85, 0x01 }));
        // PNG Up predictor: the second row adds the first
        var parms = new Dictionary<string, object> { ["/Predictor"] = "12", ["/Columns"] = "3" };
        Assert.Equal(new byte[] { 1, 2, 3, 2, 3, 4 }, C1.Xaml.Pdf.PdfDecoder.DecodePredictor(new byte[] { 2, 1, 2, 3, 2, 1, 1, 1 }, parms));
        Assert.Throws<PdfParserException>(() => C1.Xaml.Pdf.PdfDecoder.Decode(null, "/NoSuchDecode", null, new byte[1], null));
    }

    [Fact]
    public void EvaluatesFunctions()
    {
        var exponential = new Dictionary<string, object> { ["/FunctionType"] = "2", ["/Domain"] = new List<object> { "0", "1" }, ["/C0"] = new List<object> { "0", "1" }, ["/C1"] = new List<object> { "1", "0" }, ["/N"] = "2" };
        var output = new double[2];
        PdfFunction.getFunction(exponential).calculate(new[] { 0.5 }, 0, output, 0);
        Assert.Equal(new[] { 0.25, 0.75 }, output);

        // stitching: below 0.5 the first function (its input encoded 0..1 over 0..0.5), above it the second, reversed
        var linear = new Dictionary<string, object> { ["/FunctionType"] = "2", ["/Domain"] = new List<object> { "0", "1" }, ["/C0"] = new List<object> { "0" }, ["/C1"] = new List<object> { "1" }, ["/N"] = "1" };
        var stitching = new Dictionary<string, object> { ["/FunctionType"] = "3", ["/Domain"] = new List<object> { "0", "1" }, ["/Functions"] = new List<object> { linear, linear },
            ["/Bounds"] = new List<object> { "0.5" }, ["/Encode"] = new List<object> { "0", "1", "1", "0" } };
        var f = PdfFunction.getFunction(stitching);
        var y = new double[1];
        f.calculate(new[] { 0.25 }, 0, y, 0);
        Assert.Equal(0.5, y[0], 6);
        f.calculate(new[] { 0.75 }, 0, y, 0);
        Assert.Equal(0.5, y[0], 6);
        f.calculate(new[] { 1.5 }, 0, y, 0);   // clipped to the domain
        Assert.Equal(0.0, y[0], 6);

        var postscript = new Dictionary<string, object> { ["/FunctionType"] = "4", ["/Domain"] = new List<object> { "0", "1" } };
        Assert.Throws<PdfParserException>(() => PdfFunction.getFunction(postscript));
    }

    [Fact]
    public void ReadsFormFieldsFromTheirAnnotations()
    {
        using var parser = new PdfParser();
        parser.Parse(new MemoryStream(Pdf(new object[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 200 200] >>",
            "<< /Type /Page /Parent 2 0 R /Annots [5 0 R] >>",
            "<< /FT /Btn /T (group) /Ff 49152 >>",
            "<< /Type /Annot /Subtype /Widget /Parent 4 0 R /T (choice) /Rect [110 20 10 60] >>",
        }, "/Root 1 0 R")));
        var widget = parser.Objects[5].Dictionary;

        Assert.True(AnnotationHelper.IsWiget(widget));
        Assert.Equal("/Btn", AnnotationHelper.GetFieldType(widget));        // inherited from the parent field
        Assert.Equal("group.choice", AnnotationHelper.GetFieldFullName(widget));
        uint ff = AnnotationHelper.GetFf(widget);
        Assert.True(AnnotationHelper.ParseFfCore(ff, 16));                    // radio
        Assert.True(AnnotationHelper.ParseFfCore(ff, 15));                    // no toggle to off
        Assert.False(AnnotationHelper.ParseFfCore(ff, 17));                   // no push button
        Assert.Equal(new Windows.Foundation.Rect(10, 20, 100, 40), AnnotationHelper.GetRect(widget));
    }
}
