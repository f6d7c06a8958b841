using System.IO;
using System.Linq;
using System.Text;
using C1.Xaml.Word;
using C1.Xaml.Word.Objects;
using Windows.Foundation;
using Windows.UI;
using Xunit;


// The word document (ElbeLioDocument) built in code, saved as RTF and as DOCX and read back, through the document's
// own Save/LoadFromRtf/LoadFromOpenXml; then the rules the reader and writer rest on. The document's licence check
// (LicenseHelper.License) is compiled only where WPF is defined, as in the other C1.UWP libraries. The document and
// its core build by default (362_C1XamlWord.csproj); C1.UWP (392) opens its internals to C1.UWP.Word.
public class C1XamlWordTests
{
    // Windows.UI.Colors is a WinRT class; its colours are made here as values
    static readonly Color Red = Color.FromArgb(255, 255, 0, 0), Blue = Color.FromArgb(255, 0, 0, 255), Green = Color.FromArgb(255, 0, 128, 0);

    static ElbeLioDocument SaveAndLoad(ElbeLioDocument doc, FileFormat format)
    {
        var stream = new MemoryStream();
        doc.Save(stream, format);
        var copy = new ElbeLioDocument();
        var input = new MemoryStream(stream.ToArray());
        if (format == FileFormat.Rtf)
            copy.LoadFromRtf(input);
        else
            copy.LoadFromOpenXml(input);
        return copy;
    }

    static RtfParagraph[] Paragraphs(ElbeLioDocument doc)
    {
        return doc.MainSection.Content.List.OfType<RtfParagraph>().ToArray();
    }

    static string Text(RtfParagraph p)
    {
        return string.Concat(p.Content.List.OfType<RtfString>().Select(s => s.Text));
    }

    // RTF: paragraphs with runs in their fonts and colours and an alignment come back from the file.
    [Fact]
    public void RtfKeepsParagraphsFontsAndColours()
    {
        var doc = new ElbeLioDocument();
        doc.AddParagraph("Hello RTF", new Font("Arial", 14, RtfFontStyle.Bold), Red);
        doc.AddParagraph("Second line", new Font("Times New Roman", 10, RtfFontStyle.Italic), Blue, RtfHorizontalAlignment.Center);

        var copy = SaveAndLoad(doc, FileFormat.Rtf);
        var paragraphs = Paragraphs(copy);

        Assert.Equal(new[] { "Hello RTF", "Second line" }, paragraphs.Select(Text).Where(t => t.Length > 0).ToArray());
        var first = paragraphs.First(p => Text(p) == "Hello RTF").Content.List.OfType<RtfString>().First();
        Assert.Equal("Arial", first.Font.Name);
        Assert.Equal(14, first.Font.Size);
        Assert.True(first.Font.Bold);
        Assert.Equal(Red, first.ForeColor);
        var second = paragraphs.First(p => Text(p) == "Second line");
        Assert.Equal(RtfHorizontalAlignment.Center, second.Alignment);
        Assert.True(second.Content.List.OfType<RtfString>().First().Font.Italic);
    }

    // RTF: the style sheet (302's style classes, linked) comes back: the styles by name, and the table style's cell
    // padding, written as the row's default padding (\trpaddl) and read into its cell.
    [Fact]
    public void RtfKeepsTheStyleSheet()
    {
        var doc = new ElbeLioDocument();
        ((RtfTableStyle)doc.Inner.Styles["TableNormal"]).Cell.LeftPadding = 7;
        doc.AddParagraph("styled", new Font("Arial", 10, RtfFontStyle.Regular), Red);

        var copy = SaveAndLoad(doc, FileFormat.Rtf);

        Assert.IsType<RtfParagraphStyle>(copy.Inner.Styles["Normal"]);
        var table = Assert.IsType<RtfTableStyle>(copy.Inner.Styles["TableNormal"]);
        Assert.Equal(7f, table.Cell.LeftPadding, 2);
        Assert.Equal(5.4f, table.Cell.RightPadding, 2);
    }

    // RTF: the font table (302's RtfFont, linked) gives each entry's number, face name and character set; a text's
    // \f word takes the entry's face.
    [Fact]
    public void RtfFontTableGivesNamesAndCharsets()
    {
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(@"{\rtf1{\fonttbl{\f0\fswiss\fcharset204 Arial;}{\f1\froman\fcharset0 Times New Roman;}}\f1 Hi\par}");

        var fonts = doc.Inner.Fonts;
        Assert.Equal("Arial", fonts.GetFontByNumber(0).Name);
        Assert.Equal(204, fonts.GetFontByNumber(0).CharSet);
        Assert.Equal("Times New Roman", fonts.GetFontByNumber(1).Name);
        var run = Paragraphs(doc).SelectMany(p => p.Content.List.OfType<RtfString>()).First(r => r.Text == "Hi");
        Assert.Equal("Times New Roman", run.Font.Name);
    }

    // RTF: a table's rows, cells, their texts and a horizontal merge come back.
    [Fact]
    public void RtfKeepsATable()
    {
        var doc = new ElbeLioDocument();
        var table = new RtfTable(2, 3);
        for (int r = 0; r < 2; r++)
            for (int c = 0; c < 3; c++)
            {
                var p = new RtfParagraph();
                p.Add(new RtfString("R" + r + "C" + c));
                table[r, c].Add(p);
            }
        table[1, 0].SetMerged(1, 2, true);
        doc.Add(table);

        var copy = SaveAndLoad(doc, FileFormat.Rtf);
        var read = copy.MainSection.Content.List.OfType<RtfTable>().Single();

        Assert.Equal(2, read.Rows.Count);
        Assert.Equal(3, read.ColumnCount);
        Assert.Equal("R0C2", Text(read[0, 2].Content.List.OfType<RtfParagraph>().Single()));
        Assert.Equal(RtfMergeCellType.HorizontalFirst, read[1, 0].Merge);
        Assert.False(read[1, 1].IsVisible);
        Assert.Equal(2, read[1, 0].MergedColumns);
        Assert.Equal(72, read[1, 0].Width, 1);
    }

    // DOCX: the same document saved as a Word package and read back: runs, a table with a merge and a picture (the
    // job of 021's DocxBodyWriter, another version of this OpenXmlWriter).
    [Fact]
    public void DocxKeepsRunsTableAndPicture()
    {
        var doc = new ElbeLioDocument();
        doc.AddParagraph("Hello DOCX", new Font("Arial", 12, RtfFontStyle.Underline), Green);
        var table = new RtfTable(2, 3);
        for (int c = 0; c < 3; c++)
        {
            table[1, c].Add(new RtfParagraph());
            ((RtfParagraph)table[1, c].Content[0]).Add(new RtfString("cell" + c));
        }
        table[1, 0].SetMerged(1, 2, true);
        doc.Add(table);
        // an aligned picture: the writer puts it in a paragraph of its own
        doc.AddPicture(Bitmap(4, 3), RtfHorizontalAlignment.Center);

        var copy = SaveAndLoad(doc, FileFormat.OpenXml);

        var run = Paragraphs(copy).SelectMany(p => p.Content.List.OfType<RtfString>()).First(s => s.Text == "Hello DOCX");
        Assert.Equal("Arial", run.Font.Name);
        Assert.Equal(Green, run.ForeColor);
        var read = copy.MainSection.Content.List.OfType<RtfTable>().Single();
        Assert.Equal(3, read.Rows[1].Cells.Count);                  // a gridSpan of 2 and a cell after it
        Assert.Equal(2, read[1, 0].MergedColumns);
        Assert.False(read[1, 1].IsVisible);
        Assert.Equal("cell2", Text(read[1, 2].Content.List.OfType<RtfParagraph>().Single()));
        var picture = Pictures(copy).Single();
        Assert.Equal(4, picture.Image.PixelWidth);
        Assert.Equal(3, picture.Image.PixelHeight);
    }

    // DOCX: the table indent the writer puts out (tblInd of 78 twips) comes back in points.
    [Fact]
    public void DocxTableIndentIsReadInPoints()
    {
        var doc = new ElbeLioDocument();
        var table = new RtfTable(1, 1);
        table[0, 0].Add(new RtfParagraph());
        doc.Add(table);

        var read = SaveAndLoad(doc, FileFormat.OpenXml).MainSection.Content.List.OfType<RtfTable>().Single();
        Assert.Equal(78 / 20f, read.Indent, 3);
    }

    // RTF: a list read with its \listtemplateid and \listid is written back with both in its \list group.
    [Fact]
    public void RtfListKeepsItsTemplateIdAndListId()
    {
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}{\*\listtable{\list\listtemplateid5\listsimple1" +
            @"{\listlevel\levelnfc0\levelstartat1{\leveltext\'02\'00.;}{\levelnumbers\'01;}\fi-360\li720}\listid7}}" +
            @"{\*\listoverridetable{\listoverride\listid7\listoverridecount0\ls1}}\pard\ls1 item\par}");

        var stream = new MemoryStream();
        doc.Save(stream, FileFormat.Rtf);
        var rtf = Encoding.ASCII.GetString(stream.ToArray());
        var start = rtf.IndexOf(@"\listtable");
        var listTable = rtf.Substring(start, rtf.IndexOf(@"\listoverridetable") - start);
        Assert.Contains(@"\listtemplateid5", listTable);
        Assert.Contains(@"\listid7", listTable);
    }

    static C1.Xaml.Imaging.C1Bitmap Bitmap(int width, int height)
    {
        var bmp = new C1.Xaml.Imaging.C1Bitmap();
        var pixels = new byte[width * height * 4];
        pixels[0] = 255; // blue first pixel
        bmp.Import(pixels, width, height, C1.Xaml.Imaging.PixelFormat.Bgr32);
        return bmp;
    }

    static RtfPicture[] Pictures(ElbeLioDocument doc)
    {
        var list = doc.MainSection.Content.List;
        return list.OfType<RtfParagraph>().SelectMany(p => p.Content.List).Concat(list).OfType<RtfPicture>().ToArray();
    }

    static RtfShape[] Shapes(ElbeLioDocument doc)
    {
        var list = doc.MainSection.Content.List;
        return list.OfType<RtfParagraph>().SelectMany(p => p.Content.List).Concat(list).OfType<RtfDrawingCanvas>()
            .SelectMany(c => c.Shapes.OfType<RtfShape>()).ToArray();
    }

    // A freehand path (RtfPathShape, of which 021's FreehandShape is another version) drawn on the document's canvas:
    // its points become the shape's bounds and vertices (relative to its corner, in twentieths), a line step and a
    // Bezier step in its segments; saved as RTF and DOCX, the vertices come back.
    [Fact]
    public void FreehandPathIsDrawnAndSaved()
    {
        foreach (var format in new[] { FileFormat.Rtf, FileFormat.OpenXml })
        {
            var doc = new ElbeLioDocument();
            var pen = new Pen(Red, 1);
            doc.BeginPath(pen, Red);
            doc.DrawLine(pen, 10, 20, 50, 20);
            doc.DrawBeziers(pen, new[] { new Point(50, 20), new Point(60, 40), new Point(40, 60), new Point(10, 60) });
            doc.EndPath(false);

            var shape = doc.CurrentCanvas.Shapes.OfType<RtfPathShape>().Single();   // beside the canvas's frame
            Assert.True(shape.IsCurve);
            Assert.Equal(new[] { 10f, 20f, 60f, 60f }, new[] { shape.Left, shape.Top, shape.Right, shape.Bottom });
            Assert.Equal(5, shape.Verticies.GetLength(0));             // (50,20) once: a repeated point is dropped
            Assert.Equal(800, shape.Verticies[1, 0]);                  // (50-10)*20
            Assert.Equal(new[] { 0x4000, 0xAC00, 0x0001, 0xAD00, 0x2001, 0xAC00, 0x8000 }, shape.SegmentInfo);

            var read = Shapes(SaveAndLoad(doc, format)).Single(s => s.Verticies != null);
            Assert.Equal(5, read.Verticies.GetLength(0));
            Assert.Equal(800, read.Verticies[1, 0]);
        }
    }

    // RTF: a picture (PNG data in \pngblip) and the items of a numbered list come back.
    [Fact]
    public void RtfKeepsAPictureAndAList()
    {
        var doc = new ElbeLioDocument();
        var bmp = new C1.Xaml.Imaging.C1Bitmap();
        var pixels = new byte[3 * 2 * 4];
        pixels[0] = 255; // blue first pixel
        bmp.Import(pixels, 3, 2, C1.Xaml.Imaging.PixelFormat.Bgr32);
        doc.AddPicture(bmp);
        doc.AddListTexts(RtfListType.ArabicNumeral,
            new System.Collections.Generic.KeyValuePair<int, string>(1, "first"),
            new System.Collections.Generic.KeyValuePair<int, string>(1, "second"));

        var copy = SaveAndLoad(doc, FileFormat.Rtf);

        var picture = copy.MainSection.Content.List.OfType<RtfParagraph>().SelectMany(p => p.Content.List)
            .Concat(copy.MainSection.Content.List).OfType<RtfPicture>().Single();
        Assert.Equal(3, picture.Image.PixelWidth);
        Assert.Equal(255, picture.Image.GetImageData()[2]);
        // the reader joins a list's items into the paragraph of the first (RtfContent.Read at \pard)
        var items = Paragraphs(copy).SelectMany(p => p.Content.List).ToArray();
        Assert.Equal(2, items.OfType<RtfListText>().Count());
        Assert.Equal(new[] { "first", "second" }, items.OfType<RtfString>().Select(r => r.Text).ToArray());
    }

    // A fill after a path joins the path's shape when its points reach every edge of the shape's bounds (within the
    // pen's width in pixels, at least 1); a smaller fill makes a polygon of its own. Beziers need 3n+1 points.
    [Fact]
    public void FillJoinsAPathThatItCovers()
    {
        var doc = new ElbeLioDocument();
        var pen = new Pen(Red, 1);
        doc.BeginPath(pen, Red);
        doc.DrawPolygon(pen, new[] { new Point(10, 10), new Point(50, 10), new Point(50, 50), new Point(10, 50) });
        doc.EndPath(true);
        doc.FillPolygon(Blue, new[] { new Point(10.5, 10.5), new Point(49.5, 10.5), new Point(49.5, 49.5) });
        var path = doc.CurrentCanvas.Shapes.OfType<RtfPathShape>().Single();
        Assert.True(path.IsFilled);
        Assert.Equal(Blue, path.FillColor);

        doc.FillPolygon(Green, new[] { new Point(20, 20), new Point(30, 20), new Point(30, 30) });
        Assert.Equal(3, doc.CurrentCanvas.Shapes.Count);           // the frame, the path, a new polygon
        Assert.Equal(Blue, path.FillColor);
        Assert.Throws<System.InvalidOperationException>(() => doc.DrawBeziers(pen, new[] { new Point(0, 0), new Point(1, 1) }));
    }

    // RTF and DOCX: the page margins, a header and a second section come back.
    [Fact]
    public void PageSetupHeaderAndSectionsComeBack()
    {
        foreach (var format in new[] { FileFormat.Rtf, FileFormat.OpenXml })
        {
            var doc = new ElbeLioDocument();
            doc.LeftMargin = 50;
            doc.TopMargin = 40;
            var head = new RtfParagraph();
            head.Add(new RtfString("head"));
            doc.MainSection.Header.Add(head);
            doc.AddParagraph("body");
            doc.Add(new RtfSection());
            doc.AddParagraph("second section");

            var copy = SaveAndLoad(doc, format);

            Assert.Equal(50, copy.LeftMargin, 1);
            Assert.Equal(40, copy.TopMargin, 1);
            Assert.Equal(1, copy.MainSection.Header.Count);
            Assert.Single(copy.MainSection.Content.List.OfType<RtfSection>());
        }
    }

    // RTF as Word writes a table: each row's definition repeated in a group after its cells, before \row; the rows
    // stay one table.
    [Fact]
    public void RtfReadsWordsRepeatedRowDefinitions()
    {
        const string row = @"\trowd\trgaph108\clbrdrt\brdrs\brdrw10 \cellx2000\clbrdrt\brdrs\brdrw10 \cellx4000";
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(@"{\rtf1\ansi\deff0{\fonttbl{\f0\froman Times New Roman;}}" +
            row + @"\pard\plain\intbl A1\cell B1\cell\pard\plain\intbl{" + row + @"\row}" +
            row + @"\pard\plain\intbl A2\cell B2\cell\pard\plain\intbl{" + row + @"\row}\pard\plain After\par}");

        var table = doc.MainSection.Content.List.OfType<RtfTable>().Single();
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal("B2", Text(table[1, 1].Content.List.OfType<RtfParagraph>().Single()));
        Assert.Equal(100, table[0, 0].Width, 1);    // \cellx2000: 2000 twips
        Assert.Equal("After", Text(Paragraphs(doc).Last()));
    }

    // The RTF reader's text: escaped braces and backslashes, \'hh in the ANSI code page, \uN with its fallback
    // character skipped, \tab, and the space that ends a control word left out.
    [Fact]
    public void RtfTextEscapesAreDecoded()
    {
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(@"{\rtf1\ansi\pard\plain {\f0 a\{b\}c\\ caf\'e9 \u8364? x\tab y}\par}");
        Assert.Equal("a{b}c\\ café € x\ty", Text(Paragraphs(doc).First(p => Text(p).Length > 0)));
    }

    // A control word's depth is the number of groups around it, and a closing brace reports the depth of its
    // opening one; a repeated element comes back once.
    [Fact]
    public void RtfReaderDepthsAndRepeat()
    {
        var doc = new ElbeLioDocument();
        var reader = new RtfReader(doc, new MemoryStream(Encoding.ASCII.GetBytes(@"{\rtf1{\b x}}")));
        Assert.True(reader.Read());
        Assert.Equal(0, reader.Depth);                       // {
        Assert.True(reader.Read());
        Assert.Equal("rtf", reader.Name);
        Assert.Equal(1, reader.Depth);
        reader.Read();                                       // {
        reader.Read();
        Assert.Equal("b", reader.Name);
        Assert.Equal(2, reader.Depth);
        reader.Repeat();
        Assert.True(reader.Read());
        Assert.Equal("b", reader.Name);
        reader.Read();
        Assert.Equal("x", reader.Value);
        Assert.True(reader.Read());
        Assert.True(reader.IsClosedGroup);
        Assert.Equal(1, reader.Depth);
        reader.Read();
        Assert.Equal(0, reader.Depth);
        Assert.False(reader.Read());
        Assert.True(reader.IsEnd);
    }

    // RTF: a run's leading spaces are text after a closing brace, and after a control word past the one space that
    // ends the word.
    [Fact]
    public void RtfKeepsSpacesAfterBracesAndControlWords()
    {
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(@"{\rtf1 A{\i b} c\b0  d\par}");

        Assert.Equal("Ab c d", Text(Paragraphs(doc).Single()));
    }

    // RTF: an underlined run, as the writer writes it, comes back underlined and a run of its own, beside the plain
    // runs around it.
    [Fact]
    public void RtfKeepsAnUnderlinedRun()
    {
        var doc = new ElbeLioDocument();
        var p = new RtfParagraph();
        p.Add(new RtfString("plain "));
        p.Add(new RtfString("under", null, RtfUnderlineStyle.Single));
        p.Add(new RtfString(" again"));
        doc.Add(p);

        var runs = Paragraphs(SaveAndLoad(doc, FileFormat.Rtf)).SelectMany(r => r.Content.List.OfType<RtfString>()).Where(r => r.Text.Length > 0);

        Assert.Equal(new[] { "plain |None|False", "under|Single|True", " again|None|False" }, runs.Select(r => r.Text + "|" + r.Underline + "|" + r.Font.Underline));
    }

    // RTF: a theme colour's \ctint is its intensity (255 the full colour), so \ctint191 mixes a quarter of white
    // into black: 64, not 191.
    [Fact]
    public void RtfColourTintIsTheColoursIntensity()
    {
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(@"{\rtf1{\colortbl;\red0\green0\blue0\ctint191;\red0\green0\blue255\ctint255;}\pard\plain {\cf1 a}{\cf2 b}\par}");

        var runs = Paragraphs(doc).SelectMany(p => p.Content.List.OfType<RtfString>()).Where(r => r.Text.Length > 0).ToArray();
        Assert.Equal(Color.FromArgb(255, 64, 64, 64), runs.Single(r => r.Text == "a").ForeColor);
        Assert.Equal(Blue, runs.Single(r => r.Text == "b").ForeColor);
    }

    // RTF: a control character in a run is written as \'hh in hex and comes back as itself.
    [Fact]
    public void RtfKeepsAControlCharacter()
    {
        var doc = new ElbeLioDocument();
        doc.AddParagraph("a\u001Fb", new Font("Arial", 12), Red);

        Assert.Contains("a\u001Fb", Paragraphs(SaveAndLoad(doc, FileFormat.Rtf)).Select(Text));
    }

    // RTF: a line of a drawing canvas whose end point lies above and left of its start (relRight and relBottom below
    // relLeft and relTop) is read within the bounds of its two points.
    [Fact]
    public void RtfReadsALineDrawnUpward()
    {
        var doc = new ElbeLioDocument();
        doc.ParseRtfText(@"{\rtf1\ansi{\shpgrp{\*\shpinst\shpleft0\shptop0\shpright9354\shpbottom14570\shplid1025" +
            @"{\sp{\sn groupLeft}{\sv 0}}{\sp{\sn groupTop}{\sv 0}}{\sp{\sn groupRight}{\sv 9354}}{\sp{\sn groupBottom}{\sv 14570}}" +
            @"{\shp{\*\shpinst\shplid1026{\sp{\sn relLeft}{\sv 1200}}{\sp{\sn relTop}{\sv 1000}}{\sp{\sn relRight}{\sv 200}}" +
            @"{\sp{\sn relBottom}{\sv 400}}{\sp{\sn shapeType}{\sv 20}}}}}}}");

        var line = Shapes(doc).Single(s => s.ShapeType == C1.Xaml.Word.Canvas.ShapeType.Line);
        Assert.Equal(new[] { 10f, 20f, 60f, 50f }, new[] { line.Left, line.Top, line.Right, line.Bottom });
    }

    // A colour table with a group inside it is no RTF that the reader takes.
    [Fact]
    public void RtfWithABadColourTableIsRefused()
    {
        var doc = new ElbeLioDocument();
        Assert.Throws<System.FormatException>(() => doc.ParseRtfText(@"{\rtf1{\colortbl;{\red1}}}"));
    }

    // The language table through which the document maps an RTF \lang code to a culture and back (16-bit codes,
    // names matched without regard to case; "not found" is an empty name or 0).
    [Fact]
    public void CultureTableMapsLanguageCodes()
    {
        Assert.Equal("ru-RU", CultureTable.GetNameByCode(0x0419));
        Assert.Equal("en-US", CultureTable.GetNameByCode(0x10409));
        Assert.Equal("", CultureTable.GetNameByCode(0));
        Assert.Equal(0x0409, CultureTable.GetCodeByName("EN-us"));
        Assert.Equal(0, CultureTable.GetCodeByName("xx-XX"));
        Assert.Equal("IBM437", CultureTable.GetEncodingString(437));
        Assert.Null(CultureTable.GetEncodingString(1));
    }

    // The text drawing's line spacing (0: 1.1 times the height, negative: a multiple, positive: exact) and the text
    // angle that the direction flags give when no angle is set.
    [Fact]
    public void StringFormatSpacingAndAngle()
    {
        var sf = new StringFormat();
        Assert.Equal(11.0, sf.GetLineSpacing(10), 6);
        sf.LineSpacing = -1.5;
        Assert.Equal(15.0, sf.GetLineSpacing(10), 6);
        sf.LineSpacing = 12;
        Assert.Equal(12.0, sf.GetLineSpacing(10), 6);

        Assert.Equal(0.0, sf.GetAngle());
        sf.FormatFlags |= StringFormatFlags.DirectionVertical;
        Assert.Equal(90.0, sf.GetAngle());
        sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        Assert.Equal(-90.0, sf.GetAngle());
        sf.Angle = 30;
        Assert.Equal(30.0, sf.GetAngle());
    }
}
