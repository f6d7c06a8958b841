using System;
using System.IO;
using C1.Util;
using Xunit;

// The font reader of the UWP PDF library (C1.UWP.Pdf): a TrueType file's tables, names, character map and widths, as
// the PDF writer measures and embeds its fonts, and the choice of a substitute font for a text. The fonts are
// Debian's DejaVu files (fonts-dejavu-core).
public class FontReaderTests
{
    const string Fonts = "/usr/share/fonts/truetype/dejavu/";
    const string Hebrew = "\u05E9\u05DC\u05D5\u05DD";

    static FontSubSet Read(string file) => RawFontSubSet.GetFontSubSet(File.ReadAllBytes(Fonts + file));

    // A font file is read: its names and style from the name and OS/2 tables, a character's glyph from the cmap and
    // its width from hmtx in thousandths of the em (DejaVu Sans 'A': 1401 of 2048 units), nothing for an unmapped one.
    [Fact]
    public void ReadsATrueTypeFontFile()
    {
        var sans = Read("DejaVuSans.ttf");
        Assert.False(sans.IsInvalid);
        Assert.Equal("DejaVu Sans", sans.FontFamilyName);
        Assert.Equal("DejaVuSans", sans.BaseFont2Name);
        Assert.False(sans.CoreFontBold);
        Assert.True(Read("DejaVuSans-Bold.ttf").CoreFontBold);

        var a = sans.GetMetrics('A', false);
        Assert.Equal(36, a.Index);
        Assert.Equal(684, a.Width);
        Assert.True(sans.IsCharSupported('\u05E9'));
        Assert.True(sans.GetMetrics('\uE000', false).IsEmpty);
        Assert.Equal(3, sans.GetCountMetrics("a b\uE000"));
    }

    // A trimmed (format 6) character map starts at its first code: DejaVu Sans's Macintosh table (first code 0) is
    // made the Windows one and moved to start at 32, so 'A' (65) takes the glyph of entry 33, that of '!'.
    [Fact]
    public void ATrimmedCharacterMapStartsAtItsFirstCode()
    {
        byte[] ttf = File.ReadAllBytes(Fonts + "DejaVuSans.ttf");
        int U16(int at) => (ttf[at] << 8) | ttf[at + 1];
        int U32(int at) => (U16(at) << 16) | U16(at + 2);
        int cmap = 0;
        for (int i = 0; i < U16(4); i++)
            if (System.Text.Encoding.ASCII.GetString(ttf, 12 + 16 * i, 4) == "cmap")
                cmap = U32(12 + 16 * i + 8);
        int windows = 0, mac = 0;
        for (int i = 0; i < U16(cmap + 2); i++)
        {
            int rec = cmap + 4 + 8 * i;
            if (U16(rec) == 3 && U16(rec + 2) == 1) windows = rec;
            if (U16(rec) == 1 && U16(rec + 2) == 0) mac = rec;
        }
        int trimmed = cmap + U32(mac + 4);
        Assert.Equal(6, U16(trimmed));
        Assert.Equal(0, U16(trimmed + 6));
        Array.Copy(ttf, mac + 4, ttf, windows + 4, 4);
        ttf[trimmed + 7] = 32;

        var font = RawFontSubSet.GetFontSubSet(ttf);
        Assert.Equal(Read("DejaVuSans.ttf").GetMetrics('!', false).Index, font.GetMetrics('A', false).Index);
    }

    // A vertical form comes from the font's vertical features only: DejaVu Sans has none, so its other single
    // substitutions (stylistic 'a' and 'l', dotless 'i' and 'j') leave the glyphs of vertical text as they are.
    [Fact]
    public void VerticalTextTakesOnlyTheVerticalForms()
    {
        var sans = Read("DejaVuSans.ttf");
        foreach (char ch in "ailj")
            Assert.Equal(sans.GetMetrics(ch, false).Index, sans.GetMetrics(ch, true).Index);
    }

    // The substitute for a text is a font that has its characters; the first that covers any is taken, then only fonts
    // of the requested font's pitch compete; none when no candidate has a character of it.
    [Fact]
    public void ChoosesASubstituteFontForAText()
    {
        var sans = Read("DejaVuSans.ttf");
        var mono = Read("DejaVuSansMono.ttf");
        var serif = Read("DejaVuSerif.ttf");

        Assert.Equal(0, mono.GetCountMetrics(Hebrew));
        Assert.Same(sans, serif.GetAlternativeFont(Hebrew, new[] { mono, sans }));
        Assert.Same(sans, serif.GetAlternativeFont("abc", new[] { mono, sans }));
        Assert.Same(mono, mono.GetAlternativeFont("abc", new[] { sans, mono }));
        Assert.Null(serif.GetAlternativeFont("\u4E2D\u6587", new[] { mono, sans }));
    }

    // What is no TrueType font is refused: data too short to hold the table directory, or another file's bytes.
    [Fact]
    public void RefusesWhatIsNoTrueTypeFont()
    {
        Assert.Throws<ArgumentNullException>(() => RawFontSubSet.GetFontSubSet(new byte[100]));
        var ex = Assert.Throws<Exception>(() => RawFontSubSet.GetFontSubSet(new byte[4096]));
        Assert.Equal("Font is not a TrueType font.", ex.Message);
    }
}

// The PDF writer (C1.Xaml.Pdf.TorveRexDocument): pages drawn in code and saved, then read back from the bytes: the
// header, the cross-reference table (each offset at its object), the trailer's root, the page tree, the embedded
// TrueType font and the page's content stream with the text and shapes drawn.
public class PdfWriterTests
{
    const string Fonts = "/usr/share/fonts/truetype/dejavu/";

    static string Latin1(byte[] b) => System.Text.Encoding.Latin1.GetString(b);

    // the objects of the file by number, found through its cross-reference table
    static System.Collections.Generic.Dictionary<int, string> ReadObjects(string pdf)
    {
        int startxref = pdf.LastIndexOf("startxref", StringComparison.Ordinal);
        int xref = int.Parse(pdf.Substring(startxref + 9).Trim().Split('\r', '\n')[0]);
        Assert.StartsWith("xref", pdf.Substring(xref));
        string[] lines = pdf.Substring(xref).Split("\r\n");
        int count = int.Parse(lines[1].Split(' ')[1]);
        var objects = new System.Collections.Generic.Dictionary<int, string>();
        for (int i = 1; i < count; i++)
        {
            int offset = int.Parse(lines[2 + i].Substring(0, 10));
            string obj = pdf.Substring(offset, pdf.IndexOf("endobj", offset, StringComparison.Ordinal) - offset);
            Assert.StartsWith(i + " 0 obj", obj);
            objects[i] = obj;
        }
        return objects;
    }

    // the objects of the document saved to a stream
    static System.Collections.Generic.Dictionary<int, string> Saved(C1.Xaml.Pdf.TorveRexDocument doc)
    {
        var ms = new MemoryStream();
        doc.Save(ms);
        return ReadObjects(Latin1(ms.ToArray()));
    }

    static string Inflate(string obj)
    {
        int start = obj.IndexOf("stream\r\n", StringComparison.Ordinal) + 8;
        int end = obj.LastIndexOf("\r\nendstream", StringComparison.Ordinal);
        byte[] data = System.Text.Encoding.Latin1.GetBytes(obj.Substring(start, end - start));
        using var z = new System.IO.Compression.ZLibStream(new MemoryStream(data), System.IO.Compression.CompressionMode.Decompress);
        var ms = new MemoryStream();
        z.CopyTo(ms);
        return Latin1(ms.ToArray());
    }

    [Fact]
    public void WritesPagesThatReadBack()
    {
        var doc = new C1.Xaml.Pdf.TorveRexDocument();
        var font = new C1.Xaml.Pdf.Font(C1.Xaml.Pdf.PdfFontStyle.Regular, 12, File.ReadAllBytes(Fonts + "DejaVuSans.ttf"));
        var red = Windows.UI.Color.FromArgb(255, 255, 0, 0);
        doc.DrawString("Hello PDF", font, red, new Windows.Foundation.Rect(72, 72, 300, 40));
        doc.FillRectangle(red, new Windows.Foundation.Rect(72, 144, 100, 50));
        doc.DrawLine(new C1.Xaml.Pdf.Pen(red, 2), 72, 220, 300, 220);
        doc.AddBookmark("First page", 0, 72);
        // a font whose data is not known is written as the standard font that stands for it, not embedded
        doc.DrawString("(plain)", new C1.Xaml.Pdf.Font("Arial", 10, C1.Xaml.Pdf.PdfFontStyle.Bold), red, new Windows.Foundation.Rect(72, 250, 300, 20));
        doc.NewPage();
        doc.DrawEllipse(new C1.Xaml.Pdf.Pen(red, 1), new Windows.Foundation.Rect(100, 100, 50, 30));
        doc.AddBookmark("Second page", 0, 100);

        var ms = new MemoryStream();
        doc.Save(ms);
        string pdf = Latin1(ms.ToArray());

        Assert.StartsWith("%PDF-1.", pdf);
        Assert.EndsWith("%%EOF\r\n", pdf);
        var objects = ReadObjects(pdf);
        var trailer = pdf.Substring(pdf.LastIndexOf("trailer", StringComparison.Ordinal));
        int root = int.Parse(System.Text.RegularExpressions.Regex.Match(trailer, @"/Root (\d+) 0 R").Groups[1].Value);
        Assert.Contains("/Type /Catalog", objects[root]);
        int pagesId = int.Parse(System.Text.RegularExpressions.Regex.Match(objects[root], @"/Pages (\d+) 0 R").Groups[1].Value);
        Assert.Contains("/Count 2", objects[pagesId]);
        Assert.Contains("/Outlines", objects[root]);

        // the first page: its content draws the text in the embedded font (glyph indices, two bytes each) in red,
        // the filled rectangle at PDF's bottom-up coordinates (792 - 144 - 50 = 598) and the line
        var kids = System.Text.RegularExpressions.Regex.Matches(objects[pagesId], @"(\d+) 0 R");
        string page1 = objects[int.Parse(kids[0].Groups[1].Value)];
        Assert.Contains("/MediaBox [0 0 612 792]", page1);
        int contents = int.Parse(System.Text.RegularExpressions.Regex.Match(page1, @"/Contents (\d+) 0 R").Groups[1].Value);
        string content = Inflate(objects[contents]);
        Assert.Contains("1 0 0 rg", content);
        Assert.Contains("72 598 100 50 re", content);
        Assert.Contains("72 572 m", content);
        var sans = RawFontSubSet.GetFontSubSet(File.ReadAllBytes(Fonts + "DejaVuSans.ttf"));
        Assert.Contains(((int)sans.GetMetrics('H', false).Index).ToString("X4") + ((int)sans.GetMetrics('e', false).Index).ToString("X4"), content);
        Assert.Contains("/F", content);
        Assert.Contains(" Tj", content);

        // the font: a Type0 font over an embedded CIDFontType2 whose FontFile2 is a TrueType file
        Assert.Contains(objects.Values, o => o.Contains("/Subtype /Type0"));
        string fontFile = System.Linq.Enumerable.First(objects.Values, o => o.Contains("/Length1"));
        Assert.Equal(0x00010000, System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(System.Text.Encoding.Latin1.GetBytes(Inflate(fontFile).Substring(0, 4))));

        Assert.Contains("(\\(plain\\)) Tj", content);
        Assert.Contains(objects.Values, o => o.Contains("/Subtype /Type1") && o.Contains("/BaseFont /Helvetica-Bold") && o.Contains("/WinAnsiEncoding"));

        // the bookmarks point at their pages
        Assert.Contains(objects.Values, o => o.Contains("/Title (Second page)") && o.Contains("/Dest [ " + kids[1].Groups[1].Value + " 0 R /XYZ"));
    }

    // A TrueType font written without embedding names itself the same way in the font and its descriptor, as a PDF
    // name.
    [Fact]
    public void ANotEmbeddedTrueTypeFontNamesItsBaseFontAsItsDescriptor()
    {
        var doc = new C1.Xaml.Pdf.TorveRexDocument { EmbedTrueTypeFonts = false };
        var font = new C1.Xaml.Pdf.Font(C1.Xaml.Pdf.PdfFontStyle.Regular, 12, File.ReadAllBytes(Fonts + "DejaVuSans.ttf"));
        doc.DrawString("Hello", font, Windows.UI.Color.FromArgb(255, 0, 0, 0), new Windows.Foundation.Rect(72, 72, 300, 40));

        var objects = Saved(doc);
        string trueType = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("/Subtype /TrueType"));
        string descriptor = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("/Type /FontDescriptor"));
        string name = System.Text.RegularExpressions.Regex.Match(descriptor, @"/FontName (\S+)").Groups[1].Value;
        Assert.StartsWith("/", name);
        Assert.Contains("/BaseFont " + name, trueType);
    }

    // Form fields and notes: a text box and a check box become widgets of the page and fields of the document's
    // form (each with its appearance streams), a square note gets its popup and appearance; the page lists them all.
    [Fact]
    public void WritesFormFieldsAndNotes()
    {
        var doc = new C1.Xaml.Pdf.TorveRexDocument();
        // the field's font is a TrueType font given by its data (the standard fonts' metrics come from font resources
        // that no part ships)
        var font = new C1.Xaml.Pdf.Font(C1.Xaml.Pdf.PdfFontStyle.Regular, 10, File.ReadAllBytes(Fonts + "DejaVuSans.ttf"));
        doc.AddField(new C1.Xaml.Pdf.PdfTextBox { Name = "city", Text = "Pittsburgh", Font = font }, new Windows.Foundation.Rect(72, 72, 200, 24));
        doc.AddField(new C1.Xaml.Pdf.PdfCheckBox { Name = "agree" }, new Windows.Foundation.Rect(72, 110, 16, 16));
        doc.AddNote(new C1.Xaml.Pdf.PdfSquareNote { Contents = "Look here" }, new Windows.Foundation.Rect(300, 300, 100, 50));

        var objects = Saved(doc);

        string form = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("/Fields ["));
        var fields = System.Text.RegularExpressions.Regex.Matches(form, @"(\d+) 0 R");
        Assert.Equal(2, fields.Count);
        string textBox = objects[int.Parse(fields[0].Groups[1].Value)];
        Assert.Contains("/FT /Tx", textBox);
        Assert.Contains("(city)", textBox);
        Assert.Contains("(Pittsburgh)", textBox);
        Assert.Contains("/FT /Btn", objects[int.Parse(fields[1].Groups[1].Value)]);

        string note = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("/Subtype /Square"));
        Assert.Contains("(Look here)", note);
        int noteId = int.Parse(note.Substring(0, note.IndexOf(' ')));
        int popup = int.Parse(System.Text.RegularExpressions.Regex.Match(note, @"/Popup (\d+) 0 R").Groups[1].Value);
        Assert.Contains("/Subtype /Popup", objects[popup]);
        Assert.Contains("/Parent " + noteId + " 0 R", objects[popup]);
        // the note's appearance stream is deflated whole: it inflates to the rectangle drawn and ends with the Adler-32
        // of that drawing
        string view = objects[int.Parse(System.Text.RegularExpressions.Regex.Match(note, @"/AP <</N (\d+) 0 R").Groups[1].Value)];
        string look = Inflate(view);
        Assert.EndsWith(" re\r\nS\r\n\r\n", look);
        uint a = 1, b = 0;
        foreach (char c in look) { a = (a + c) % 65521; b = (b + a) % 65521; }
        Assert.Equal((b << 16) | a, System.Buffers.Binary.BinaryPrimitives.ReadUInt32BigEndian(System.Text.Encoding.Latin1.GetBytes(view.Substring(view.LastIndexOf("\r\nendstream", StringComparison.Ordinal) - 4, 4))));

        string page = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("/Type /Page\r"));
        string annots = System.Text.RegularExpressions.Regex.Match(page, @"/Annots \[([^\]]*)\]").Groups[1].Value;
        foreach (var id in new[] { noteId, popup, int.Parse(fields[0].Groups[1].Value), int.Parse(fields[1].Groups[1].Value) })
            Assert.Contains(id + " 0 R", annots);
    }

    // A checked check box stores its state under V (DV is the default value); the field written after it keeps its
    // object numbers, its widget's appearance referring to its own stream.
    [Fact]
    public void WritesACheckBoxStateUnderVAndKeepsTheNextFieldsNumbers()
    {
        var doc = new C1.Xaml.Pdf.TorveRexDocument();
        var font = new C1.Xaml.Pdf.Font(C1.Xaml.Pdf.PdfFontStyle.Regular, 10, File.ReadAllBytes(Fonts + "DejaVuSans.ttf"));
        doc.AddField(new C1.Xaml.Pdf.PdfCheckBox { Name = "agree", Checked = true }, new Windows.Foundation.Rect(72, 110, 16, 16));
        doc.AddField(new C1.Xaml.Pdf.PdfTextBox { Name = "city", Text = "Pittsburgh", Font = font }, new Windows.Foundation.Rect(72, 140, 200, 24));

        var objects = Saved(doc);
        string check = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("(agree)"));
        Assert.Contains("/V /Yes", check);
        Assert.DoesNotContain("/DV /Yes", check);
        string textBox = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("(city)"));
        int ap = int.Parse(System.Text.RegularExpressions.Regex.Match(textBox, @"/AP\s*<<\s*/N (\d+) 0 R").Groups[1].Value);
        Assert.Contains("/Subtype /Form", objects[ap]);
    }

    // A push button's actions are written for each change of its state, not only for the release.
    [Fact]
    public void WritesThePushButtonsActionsOfEveryStateChange()
    {
        var doc = new C1.Xaml.Pdf.TorveRexDocument();
        var font = new C1.Xaml.Pdf.Font(C1.Xaml.Pdf.PdfFontStyle.Regular, 10, File.ReadAllBytes(Fonts + "DejaVuSans.ttf"));
        var button = new C1.Xaml.Pdf.PdfPushButton { Name = "go", Text = "Go", Font = font };
        button.Actions.Released.Add(new C1.Xaml.Pdf.PdfPushButton.Action(C1.Xaml.Pdf.ButtonAction.OpenUrl, "http://example.org/released"));
        button.Actions.Pressed.Add(new C1.Xaml.Pdf.PdfPushButton.Action(C1.Xaml.Pdf.ButtonAction.OpenUrl, "http://example.org/pressed"));
        doc.AddField(button, new Windows.Foundation.Rect(72, 72, 80, 24));

        var objects = Saved(doc);
        string widget = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("(go)"));
        int released = int.Parse(System.Text.RegularExpressions.Regex.Match(widget, @"/A (\d+) 0 R").Groups[1].Value);
        int pressed = int.Parse(System.Text.RegularExpressions.Regex.Match(widget, @"/D (\d+) 0 R").Groups[1].Value);
        Assert.Contains("(http://example.org/released)", objects[released]);
        Assert.Contains("(http://example.org/pressed)", objects[pressed]);
    }

    static string Dict(System.Collections.Generic.Dictionary<int, string> objects, string title) =>
        System.Linq.Enumerable.Single(objects.Values, o => o.Contains("/Title (" + title + ")"));

    static string Ref(string dict, string key) =>
        System.Text.RegularExpressions.Regex.Match(dict, "/" + key + @" (\d+ 0 R|-?\d+)").Groups[1].Value;

    static string Id(string obj) => obj.Substring(0, obj.IndexOf(" 0 obj", StringComparison.Ordinal)) + " 0 R";

    // Bookmarks keep the order they were added in and nest by level: a chapter's sections are its children (First,
    // Last, Count), siblings link to each other, a section names its chapter as parent; the destination's height is
    // turned into PDF's bottom-up coordinates; with bookmarks the viewer opens on the outline, in the layout and with
    // the preferences set. A long text breaks into lines between words, each placed one line lower (the font's ascent, descent and line gap).
    [Fact]
    public void NestsBookmarksAndBreaksLines()
    {
        var doc = new C1.Xaml.Pdf.TorveRexDocument();
        var font = new C1.Xaml.Pdf.Font(C1.Xaml.Pdf.PdfFontStyle.Regular, 10, File.ReadAllBytes(Fonts + "DejaVuSans.ttf"));
        doc.DrawString("one two three four five six seven eight", font, Windows.UI.Color.FromArgb(255, 0, 0, 0), new Windows.Foundation.Rect(72, 72, 80, 200));
        doc.AddBookmark("Chapter 1", 0, 72);
        doc.AddBookmark("Section 1.1", 1, 100);
        doc.AddBookmark("Section 1.2", 1, 200);
        doc.NewPage();
        doc.AddBookmark("Chapter 2", 0, 72);
        // the viewer shows two pages side by side (a PDF 1.5 layout) and hides its tool bar
        doc.ViewerPreferences.PageLayout = C1.Xaml.Pdf.PageLayout.TwoPageLeft;
        doc.ViewerPreferences.HideToolBar = true;

        var objects = Saved(doc);
        string catalog = System.Linq.Enumerable.Single(objects.Values, o => o.Contains("/Type /Catalog"));
        Assert.Contains("/PageLayout /TwoPageLeft", catalog);
        Assert.Contains("/PageMode /UseOutlines", catalog);
        Assert.Contains("/Version /1.5", catalog);
        Assert.Contains("/HideToolbar true", objects[int.Parse(Ref(catalog, "ViewerPreferences").Split(' ')[0])]);

        string ch1 = Dict(objects, "Chapter 1"), s11 = Dict(objects, "Section 1.1"), s12 = Dict(objects, "Section 1.2"), ch2 = Dict(objects, "Chapter 2");
        Assert.Equal(Id(s11), Ref(ch1, "First"));
        Assert.Equal(Id(s12), Ref(ch1, "Last"));
        Assert.Equal("-2", Ref(ch1, "Count"));
        Assert.Equal(Id(ch2), Ref(ch1, "Next"));
        Assert.Equal(Id(ch1), Ref(ch2, "Prev"));
        Assert.Equal(Id(ch1), Ref(s12, "Parent"));
        Assert.Equal(Id(s12), Ref(s11, "Next"));
        Assert.Equal("", Ref(s12, "Next"));
        Assert.Contains("/XYZ null 692 null", s11);

        string page = System.Linq.Enumerable.First(objects.Values, o => o.Contains("/Type /Page\r"));
        string content = Inflate(objects[int.Parse(System.Text.RegularExpressions.Regex.Match(page, @"/Contents (\d+) 0 R").Groups[1].Value)]);
        var lines = System.Text.RegularExpressions.Regex.Matches(content, @"1 0 0 1 72 ([\d.]+) Tm");
        Assert.True(lines.Count > 2);
        var sans = RawFontSubSet.GetFontSubSet(File.ReadAllBytes(Fonts + "DejaVuSans.ttf"));
        for (int i = 1; i < lines.Count; i++)
            Assert.Equal(10.0 * (sans.Height + sans.ExternalLeading) / 1000, double.Parse(lines[i - 1].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)
                - double.Parse(lines[i].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 3);
    }

    // The outline's Last is a bookmark's last direct child, also when that child has children of its own.
    [Fact]
    public void LastBookmarkIsTheLastDirectChild()
    {
        var doc = new C1.Xaml.Pdf.TorveRexDocument();
        doc.DrawLine(new C1.Xaml.Pdf.Pen(Windows.UI.Color.FromArgb(255, 0, 0, 0), 1), 72, 72, 300, 72);
        doc.AddBookmark("Chapter 1", 0, 72);
        doc.AddBookmark("Section 1.1", 1, 100);
        doc.AddBookmark("Section 1.2", 1, 200);
        doc.AddBookmark("Part 1.2.1", 2, 300);

        var objects = Saved(doc);
        string ch1 = Dict(objects, "Chapter 1"), s12 = Dict(objects, "Section 1.2"), p121 = Dict(objects, "Part 1.2.1");
        Assert.Equal(Id(s12), Ref(ch1, "Last"));
        Assert.Equal(Id(p121), Ref(s12, "Last"));
    }

    // The embedded font is a subset: the outlines of the glyphs drawn stay at their indices, every other glyph is
    // emptied (its loca entry equals the next), an accented letter keeps the components it is built from; the file's
    // checksum adjustment makes the whole file sum to 0xB1B0AFBA.
    [Fact]
    public void EmbedsOnlyTheGlyphsDrawn()
    {
        byte[] ttf = File.ReadAllBytes(Fonts + "DejaVuSans.ttf");
        var doc = new C1.Xaml.Pdf.TorveRexDocument();
        doc.DrawString("Hi \u00e9", new C1.Xaml.Pdf.Font(C1.Xaml.Pdf.PdfFontStyle.Regular, 12, ttf), Windows.UI.Color.FromArgb(255, 0, 0, 0), new Windows.Foundation.Rect(72, 72, 300, 40));
        var objects = Saved(doc);
        byte[] font = System.Text.Encoding.Latin1.GetBytes(Inflate(System.Linq.Enumerable.Single(objects.Values, o => o.Contains("/Length1"))));
        Assert.True(font.Length < ttf.Length / 4);

        int U16(byte[] b, int at) => (b[at] << 8) | b[at + 1];
        uint U32(byte[] b, int at) => (uint)((b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]);
        (int Offset, int Length) Table(byte[] f, string tag)
        {
            for (int i = 0; i < U16(f, 4); i++)
                if (System.Text.Encoding.ASCII.GetString(f, 12 + 16 * i, 4) == tag)
                    return ((int)U32(f, 12 + 16 * i + 8), (int)U32(f, 12 + 16 * i + 12));
            return (-1, 0);
        }
        var head = Table(font, "head");
        var loca = Table(font, "loca");
        bool longLoca = U16(font, head.Offset + 50) != 0;
        int Glyph(char c, byte[] f, int locaAt) => longLoca
            ? (int)(U32(f, locaAt + 4 * (c + 1)) - U32(f, locaAt + 4 * c))
            : 2 * (U16(f, locaAt + 2 * (c + 1)) - U16(f, locaAt + 2 * c));

        var sans = RawFontSubSet.GetFontSubSet(ttf);
        var origLoca = Table(ttf, "loca").Offset;
        foreach (char c in "Hi")
        {
            char g = sans.GetMetrics(c, false).Index;
            Assert.Equal(Glyph(g, ttf, origLoca), Glyph(g, font, loca.Offset));
            Assert.True(Glyph(g, font, loca.Offset) > 0);
        }
        Assert.Equal(0, Glyph(sans.GetMetrics('Z', false).Index, font, loca.Offset));
        // \u00e9 is a composite of 'e' and the acute accent: 'e' is kept though no 'e' is drawn
        Assert.True(Glyph(sans.GetMetrics('e', false).Index, font, loca.Offset) > 0);

        uint sum = 0;
        for (int i = 0; i < font.Length; i += 4)
            sum += (uint)((font[i] << 24) | (i + 1 < font.Length ? font[i + 1] << 16 : 0) | (i + 2 < font.Length ? font[i + 2] << 8 : 0) | (i + 3 < font.Length ? font[i + 3] : 0));
        Assert.Equal(0xB1B0AFBAu, sum);
    }
}

// 291's token reader of CMap and AFM programs (C1.Xaml.Pdf.Reader.AdobeStreamReader), as the CMap parser reads a
// CMap's header: names, keywords, numbers, literal and hex strings, arrays and dictionaries, one object a call.
public class AdobeStreamReaderTests
{
    static C1.Xaml.Pdf.Reader.AdobeStreamReader Reader(string text) =>
        new C1.Xaml.Pdf.Reader.AdobeStreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(text)));

    [Fact]
    public void ReadsACMapHeaderObjectByObject()
    {
        var r = Reader("%!PS comment\n/CIDInit /ProcSet findresource begin 12 dict\n" +
                       "/CIDSystemInfo << /Registry (Adobe) /Ordering (Ja\\(p\\)an\\061) /Supplement 6 >> def\n" +
                       "1 begincodespacerange <00 8> <ff> endcodespacerange [1 2.5 /A#42 ] ");
        Assert.Equal("/CIDInit", r.Read());
        Assert.Equal("/ProcSet", r.Read());
        Assert.Equal("findresource", r.Read());
        Assert.Equal("begin", r.Read());
        Assert.Equal(12, r.Read());
        Assert.Equal("dict", r.Read());
        Assert.Equal("/CIDSystemInfo", r.Read());
        var info = Assert.IsType<System.Collections.Generic.Dictionary<string, object>>(r.Read());
        Assert.Equal("Adobe", System.Text.Encoding.ASCII.GetString((byte[])info["/Registry"]));
        Assert.Equal("Ja(p)an1", System.Text.Encoding.ASCII.GetString((byte[])info["/Ordering"]));   // escapes, octal \061
        Assert.Equal(6, info["/Supplement"]);
        Assert.Equal("def", r.Read());
        Assert.Equal(1, r.Read());
        Assert.Equal("begincodespacerange", r.Read());
        Assert.Equal(new byte[] { 0x00, 0x80 }, r.Read());   // an odd last digit is padded with 0
        Assert.Equal(new byte[] { 0xFF }, r.Read());
        Assert.Equal("endcodespacerange", r.Read());
        var arr = Assert.IsType<System.Collections.Generic.List<object>>(r.Read());
        Assert.Equal(new object[] { 1, 2.5, "/AB" }, arr.ToArray());   // #42 decodes to 'B'
        Assert.Null(r.Read());   // end of stream
    }

    [Fact]
    public void RefusesBrokenObjects()
    {
        Assert.Throws<C1.Xaml.Pdf.Reader.AdobeReaderException>(() => Reader("(open").Read());
        Assert.Throws<C1.Xaml.Pdf.Reader.AdobeReaderException>(() => Reader("<0G>").Read());
        Assert.Throws<C1.Xaml.Pdf.Reader.AdobeReaderException>(() => Reader("<< 1 2 >>").Read());   // a key must be a name
        Assert.Throws<C1.Xaml.Pdf.Reader.AdobeReaderException>(() => Reader("[1 2").Read());
    }
}
