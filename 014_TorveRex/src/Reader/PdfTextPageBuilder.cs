// Written for this build: the text extractor of 014's obfuscated reader, which no part held. ContentStreamProcessor is
// abstract and nothing derived from it; its model, the UWP viewer's PdfPageTextMapBuilder (572), derives from the
// viewer's processor and makes each shown string's characters into its page's text map. This one does the same for
// this library: it carries out a page's content stream through the processor (text state, Tf with the reader's fonts,
// Td/TD/Tm/T*, Tj/TJ/'/", q/Q, cm) and gives each shown character, decoded by its font, a box on the page, to 424's
// PdfTextPage, which joins characters into lines and words (and puts a space where a gap is wider than a unit).
// Only horizontal writing is laid out, as 424's TextState.UpdateTm does.
using System.Collections.Generic;
using C1.TorveRex.Reader;
using C1.Win.Interop;

internal class PdfTextPageBuilder : ContentStreamProcessor
{
    // a glyph's top and bottom in text space units (of 1000 to the font size) where the font descriptor gives none
    const double DefaultAscent = 800;
    const double DefaultDescent = -200;

    readonly PdfTextPage _textPage = new PdfTextPage();

    // the page in points, y down from the top of the shown page (the processor's base matrix at 72 dpi)
    PdfTextPageBuilder(PdfPage page)
        : base(page, 72, 72)
    {
    }

    /// <summary>
    /// The page's text: its characters in the order shown, joined into lines and words.
    /// </summary>
    public static PdfTextPage Build(PdfPage page)
    {
        PdfTextPageBuilder builder = new PdfTextPageBuilder(page);
        builder.Process();
        builder._textPage.Finish();
        return builder._textPage;
    }

    // a shown string's character codes: a Type 0 font's by its CMap's code ranges, else one byte each
    static IEnumerable<byte[]> SplitCodes(PdfFontBase font, byte[] text)
    {
        CompositeFont composite = font as CompositeFont;
        int at = 0;
        while (at < text.Length)
        {
            int start = at;
            uint code;
            if (composite == null || composite.Encoding == null || !composite.Encoding.TryReadCode(text, ref at, out code) || at <= start)
                at = start + 1;
            byte[] bytes = new byte[at - start];
            System.Array.Copy(text, start, bytes, 0, bytes.Length);
            yield return bytes;
        }
    }

    static FontDescriptor2 GetDescriptor(PdfFontBase font)
    {
        SimpleFont simple = font as SimpleFont;
        if (simple != null)
            return simple.Descriptor;
        CompositeFont composite = font as CompositeFont;
        return composite != null && composite.DescendantFont != null ? composite.DescendantFont.Descriptor : null;
    }

    // the box of a glyph of that advance (text space units) at the current text position, on the page
    Rect GetBounds(double width, double ascent, double descent)
    {
        Matrix glyph = GetGlyphMatrix();
        double left = double.MaxValue, top = double.MaxValue, right = double.MinValue, bottom = double.MinValue;
        foreach (Point corner in new[] { new Point(0, descent), new Point(width, descent), new Point(0, ascent), new Point(width, ascent) })
        {
            double x = corner.X * glyph.M11 + corner.Y * glyph.M21 + glyph.OffsetX;
            double y = corner.X * glyph.M12 + corner.Y * glyph.M22 + glyph.OffsetY;
            left = System.Math.Min(left, x);
            right = System.Math.Max(right, x);
            top = System.Math.Min(top, y);
            bottom = System.Math.Max(bottom, y);
        }
        return new Rect(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Each character of the string, decoded by the current font, is boxed at the text position, which then moves on
    /// by its advance with the character and word spacing (PDF 9.4.4).
    /// </summary>
    protected override void RenderText(byte[] text)
    {
        PdfFontBase font = CurrentState.TextState.Tf;
        if (font == null)
            PdfDocument.Throw("Font is not specified.");
        FontDescriptor2 descriptor = GetDescriptor(font);
        double ascent = descriptor != null && descriptor.Ascent.HasValue && descriptor.Ascent.Value != 0 ? descriptor.Ascent.Value : DefaultAscent;
        double descent = descriptor != null && descriptor.Descent.HasValue && descriptor.Descent.Value != 0 ? descriptor.Descent.Value : DefaultDescent;
        List<CharObject> chars = new List<CharObject>();
        foreach (byte[] code in SplitCodes(font, text))
        {
            TextState state = CurrentState.TextState;
            double width;
            int count;
            int blanks;
            font.MeasureText(code, out width, out count, out blanks);
            CharObject character = new CharObject
            {
                UnicodeString = font.DecodeBytes(code),
                Width = width / 1000,
                FontSize = state.Tfs,
                Tc = state.Tc,
                // word spacing applies to the single-byte code 32 only
                Tw = blanks > 0 ? state.Tw : 0,
                Th = state.Th,
                Ascent = ascent,
                Descent = descent,
            };
            character.BoundingRect = GetBounds(character.Width, ascent / 1000, descent / 1000);
            chars.Add(character);
            state.UpdateTm(character);
        }
        if (chars.Count > 0)
            _textPage.Add(chars);
    }
}
