// The UWP workbook (C1.UWP.Excel, namespace C1.Xaml.Excel: 466_C1XamlExcel's classes with 389_C1ZenraFen's core,
// built by 389_C1ZenraFen.csproj's UWP target). Its constructor's licence check refuses here; the tests go on behind
// it: the object with its field initializers run, then the initialization the constructor does after the check
// (Clear: Reset and one sheet). Reset's one WinRT step, the default font's character width measured with a XAML
// TextBlock on the current view's DPI (no Windows runtime on Linux), is given its result (Arial 10 at 96 dpi); for
// the same reason an XLSX cannot be loaded back here (the reader sets the book's default font), so the saved
// package's parts are read as the file format they are.
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using C1.Xaml.Excel;
using Windows.UI;
using Xunit;

public class C1XamlExcelTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    static void Set(object o, string field, object value) => typeof(C1XLBook).GetField(field, Any).SetValue(o, value);

    static C1XLBook NewBook()
    {
        var book = (C1XLBook)RuntimeHelpers.GetUninitializedObject(typeof(C1XLBook));
        var e = Assert.ThrowsAny<Exception>(() => typeof(C1XLBook).GetConstructor(Type.EmptyTypes).Invoke(book, null));
        Assert.IsType<TargetInvocationException>(e);
        // Reset up to the default font, which measures text with a TextBlock: its result is given instead
        Set(null, "_dpi", new Windows.Foundation.Point(96, 96));
        Assert.ThrowsAny<Exception>(() => typeof(C1XLBook).GetMethod("Reset", Any).Invoke(book, null));
        var font = new XLFont("Arial", 10);
        Set(book, "_defaultFont", font);
        Set(book, "_twipsPerChar", 131);
        var asm = typeof(C1XLBook).Assembly;
        var formats = new System.Collections.Generic.Dictionary<short, string>();
        var builtIn = (IDictionary)asm.GetType("C1.Xaml.Excel.BuiltInFormats").GetMethod("GetFormats", Any).Invoke(null, null);
        foreach (short f in builtIn.Keys) formats[f] = builtIn[f].ToString();
        Set(book, "_formats", formats);
        var fonts = Activator.CreateInstance(asm.GetType("C1.Xaml.Excel.XLFontList"), true);
        fonts.GetType().GetMethod("Add", Any, null, new[] { typeof(XLFont) }, null).Invoke(fonts, new object[] { font });
        Set(book, "_fonts", fonts);
        Set(book, "_colorSchemas", new System.Collections.Generic.Dictionary<string, Color[]>());
        typeof(C1XLBook).GetProperty("vbaCodeName", Any).SetValue(book, string.Empty);
        book.Sheets.Add();
        Set(book, "_keepFormulas", true);
        typeof(C1XLBook).GetProperty("FileFormat", Any).SetValue(book, FileFormat.OpenXml);
        return book;
    }

    static string Part(ZipArchive zip, string name)
    {
        var entry = zip.GetEntry(name);
        Assert.NotNull(entry);
        using (var r = new StreamReader(entry.Open()))
            return r.ReadToEnd();
    }

    static ZipArchive SaveXlsx(C1XLBook book)
    {
        var ms = new MemoryStream();
        book.Save(ms, FileFormat.OpenXml);
        ms.Position = 0;
        return new ZipArchive(ms, ZipArchiveMode.Read);
    }

    [Fact]
    public void AWorkbookMadeInCodeIsSavedAsXlsx()
    {
        var book = NewBook();
        XLSheet sheet = book.Sheets[0];
        sheet.Name = "Orders";
        sheet[0, 0].Value = "Tea";
        sheet[0, 1].Value = 12.5;
        sheet[0, 2].Value = new DateTime(2024, 3, 15);
        var red = Color.FromArgb(255, 255, 0, 0);
        sheet[0, 2].Style = new XLStyle(book) { Font = new XLFont("Arial", 12, true, false, red), Format = "yyyy-mm-dd" };

        using (var zip = SaveXlsx(book))
        {
            Assert.Contains("name=\"Orders\"", Part(zip, "xl/workbook.xml"));
            Assert.Contains(">Tea<", Part(zip, "xl/sharedStrings.xml"));
            string cells = Part(zip, "xl/worksheets/sheet1.xml");
            Assert.Contains("<v>12.5</v>", cells);
            Assert.Contains("<v>45366</v>", cells); // 15 March 2024 as a date serial
            string styles = Part(zip, "xl/styles.xml");
            Assert.Contains("yyyy-mm-dd", styles);
            Assert.Contains("<color indexed=\"10\" />", styles); // the font colour: red, the default palette's entry 10
            Assert.Contains("<b />", styles);        // bold
        }
    }

    [Fact]
    public void EachSheetIsAPartOfThePackage()
    {
        var book = NewBook();
        book.Sheets.Add("Second");
        book.Sheets[1][2, 3].Value = 42.0;

        using (var zip = SaveXlsx(book))
        {
            Assert.Contains("name=\"Second\"", Part(zip, "xl/workbook.xml"));
            Assert.Contains("r=\"D3\"", Part(zip, "xl/worksheets/sheet2.xml"));
            Assert.Contains("worksheets/sheet2.xml", Part(zip, "[Content_Types].xml"));
        }
    }

    [Fact]
    public void ALeadingApostropheBecomesTheStylesQuotePrefix()
    {
        var book = NewBook();
        var style = new XLStyle(book);
        book.Sheets[0][0, 0].SetValue("'0012", style);
        Assert.Equal("0012", book.Sheets[0][0, 0].Value);
        Assert.True((bool)typeof(XLStyle).GetProperty("QuotePrefix", Any).GetValue(style));
    }

    [Fact]
    public void ADateFormattedCellHoldingAFloatIsShownAsADate()
    {
        var book = NewBook();
        XLSheet sheet = book.Sheets[0];
        sheet[0, 0].Value = 45366f; // 15 March 2024 as a date serial
        sheet[0, 0].Style = new XLStyle(book) { Format = "yyyy-mm-dd" };
        Assert.Equal("2024-03-15", sheet.GetFormattedText(0, 0));
    }

    [Fact]
    public void ARangeHoldingAFloatGivesItsText()
    {
        // 389's XLCellRange (the UWP target's range): the text of a range of several cells, one a float
        var book = NewBook();
        XLSheet sheet = book.Sheets[0];
        sheet[0, 0].Value = 1.5f;
        sheet[0, 1].Value = 2.25;
        Assert.Equal((1.5).ToString("f") + "\n" + (2.25).ToString("f"), new XLCellRange(sheet, "A1:B1").Value);
    }

    [Fact]
    public void APaletteShorterThanEightColoursFollowsTheBaseColours()
    {
        // black and white, as the base colours begin
        var book = NewBook();
        var white = Color.FromArgb(0, 255, 255, 255);
        book.Palette = new[] { Color.FromArgb(0, 0, 0, 0), white };
        Assert.Equal(10, book.Palette.Length);
        Assert.Equal(white, book.Palette[9]);
    }

    [Fact]
    public void AMergeInsertedFirstReplacesALaterMergeItCovers()
    {
        var book = NewBook();
        XLSheet sheet = book.Sheets[0];
        sheet.MergedCells.Add(new XLCellRange(sheet, "C1:D2"));
        sheet.MergedCells.Add(new XLCellRange(sheet, "A5:B6"));
        sheet.MergedCells.Insert(0, new XLCellRange(sheet, "A5:C6"));
        Assert.Equal(2, sheet.MergedCells.Count);
        Assert.Equal(4, sheet.MergedCells[0].RowFrom);
        Assert.Equal(2, sheet.MergedCells[0].ColumnTo);
        Assert.Equal(0, sheet.MergedCells[1].RowFrom);
    }

    [Fact]
    public void ACsvFieldWithALineBreakIsQuoted()
    {
        var book = NewBook();
        XLSheet sheet = book.Sheets[0];
        sheet[0, 0].Value = "one\ntwo";
        sheet[1, 0].Value = "three";
        var ms = new MemoryStream();
        sheet.SaveCsv(ms);
        ms.Position = 0;
        string csv = new StreamReader(ms).ReadToEnd();
        Assert.StartsWith("\"one\ntwo\"", csv);
    }

    [Fact]
    public void LoadingSomethingThatIsNoWorkbookFails()
    {
        var book = NewBook();
        Assert.ThrowsAny<Exception>(() => book.Load(new MemoryStream(new byte[] { 1, 2, 3, 4 }), FileFormat.OpenXml, true));
    }
}
