/*
 * Writes hyperlink, end-of-link and named-anchor records into a GDI device context as GDI
 * comments, so a metafile being recorded carries them alongside the drawing. Graphics-based entry
 * points convert bounds from the page unit to device pixels with ToPixel, take the HDC with
 * GetHdc, write the comment and release the HDC. HDC-based entry points write directly. A link or
 * anchor record is a marker, four bounds, a character count and UTF-16 text, while the end record
 * is the marker alone. The text helpers draw between a link record and an end marker, and the
 * parse helpers read links and anchors back from status strings.
 */
using System;
using C1.FenleVel;
using Util = C1.Util;

internal static class GdiHyperlinkWriter
{
    /// <summary>
    /// Hyperlink record (Unicode)
    /// marker (0x88880002, 4 bytes) - left - top - right - bottom
    /// length (character count, 4 bytes)
    /// string (variable)
    /// </summary>
    private static byte[] GetHyperlinkBodyA(C1Hyperlink hyperlink, C1LinkTarget linkTarget, System.Drawing.Rectangle boundsLogical, float dpiX, float dpiY)
    {
        // The record carries the formatted URI text; only the bounds and this string are written,
        // and dpiX and dpiY go unused here.
        string text = hyperlink.GetFormattedUriString(linkTarget);
        byte[] bText = System.Text.Encoding.Unicode.GetBytes(text);

        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);

        bw.Write(c1Link);
        bw.Write(boundsLogical.Left);
        bw.Write(boundsLogical.Top);
        bw.Write(boundsLogical.Right);
        bw.Write(boundsLogical.Bottom);
        // The count is text.Length in UTF-16 code units, not bytes; Encoding.Unicode gives two
        // bytes per unit, so "#a" writes 2 here and 4 bytes below, and the whole record is 24 + 2n
        // bytes.
        bw.Write((uint)text.Length);
        bw.Write(bText);

        // Flush pushes anything the writer buffered into the stream before ToArray copies it out.
        bw.Flush();
        return ms.ToArray();
    }

    private static byte[] GetEndHyperlinkBodyA()
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);

        // The end record is just this 4-byte marker with no bounds or text.
        bw.Write(c1EndLink);


        bw.Flush();
        return ms.ToArray();
    }

    //-----------------------------------------------------------------

    private static System.Drawing.Rectangle ToPixel(System.Drawing.RectangleF box, float dpiX, float dpiY, System.Drawing.GraphicsUnit unit)
    {
        // Each coordinate is converted and truncated on its own, so width and height are not
        // derived from converted corners and can differ by a pixel from Right minus Left.
        return new System.Drawing.Rectangle(
            ToPixel(box.X, dpiX, unit), ToPixel(box.Y, dpiY, unit),
            ToPixel(box.Width, dpiX, unit), ToPixel(box.Height, dpiY, unit));
    }
    
    private static int ToPixel(float value, float dpi, System.Drawing.GraphicsUnit unit)
    {
        // Converts a page-unit value to device pixels, truncating toward zero; for example 36
        // points at 96 dpi gives 36 * 96 / 72 = 48.
        switch (unit)
        {
            case System.Drawing.GraphicsUnit.Display: //1/75 inch
                return (int)(value * dpi / 75);
            case System.Drawing.GraphicsUnit.Document: //1/300 inch
                return (int)(value * dpi / 300);
            case System.Drawing.GraphicsUnit.Inch:
                return (int)(value * dpi);
            case System.Drawing.GraphicsUnit.Millimeter:
                return (int)(value * dpi / 25.4f);
            case System.Drawing.GraphicsUnit.Pixel:
                return (int)value;
            case System.Drawing.GraphicsUnit.Point:
                return (int)(value * dpi / 72);
        }
        // World and any unit not listed fall through to this throw, so callers must draw with a
        // page unit of Display, Document, Inch, Millimeter, Pixel or Point.
        throw new Exception("Cannot draw hyperlink on this Graphics.");
    }

    private static float FromPixel(int value, float dpi, System.Drawing.GraphicsUnit unit)
    {
        // The inverse of ToPixel without truncation; for example 48 pixels at 96 dpi in Millimeter
        // gives 48 / 96 * 25.4 = 12.7.
        switch (unit)
        {
            case System.Drawing.GraphicsUnit.Display: //1/75 inch
                return (float)value / dpi * 75;
            case System.Drawing.GraphicsUnit.Document: //1/300 inch
                return (float)value / dpi * 300;
            case System.Drawing.GraphicsUnit.Inch:
                return (float)value / dpi;
            case System.Drawing.GraphicsUnit.Millimeter:
                return (float)value / dpi * 25.4f;
            case System.Drawing.GraphicsUnit.Pixel:
                return (float)value;
            case System.Drawing.GraphicsUnit.Point:
                return (float)value / dpi * 72;
        }
        throw new Exception("Cannot draw hyperlink on this Graphics.");
    }

    //-----------------------------------------------------------------
    public static void DrawHyperlink(System.Drawing.Graphics g, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
    {
        // Empty bounds write a zero rectangle into the record.
        DrawHyperlinkToHdc(g, hyperlink, linkTarget, System.Drawing.Rectangle.Empty);
    }

    public static void DrawHyperlinkInRectangle(System.Drawing.Graphics g, C1Hyperlink hyperlink, C1LinkTarget linkTarget, System.Drawing.RectangleF bounds)
    {
        // Bounds arrive in the Graphics page unit and are converted with the Graphics DPI before
        // being written.
        System.Drawing.Rectangle pbounds = ToPixel(bounds, g.DpiX, g.DpiY, g.PageUnit);
        DrawHyperlinkToHdc(g, hyperlink, linkTarget, pbounds);
    }

    public static void DrawHyperlinkToHdc(System.Drawing.Graphics g, C1Hyperlink hyperlink, C1LinkTarget linkTarget, System.Drawing.Rectangle boudlogical)
    {
        // Between GetHdc and ReleaseHdc the Graphics must not be used for GDI+ drawing, so the
        // comment is written straight to the raw HDC.
        IntPtr hDC = g.GetHdc();
        WriteHyperlinkComment(hDC, hyperlink, linkTarget, boudlogical);
        g.ReleaseHdc(hDC);
    }

    public static void DrawHyperlinkToDc(IntPtr hDC, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
    {
        WriteHyperlinkComment(hDC, hyperlink, linkTarget, System.Drawing.Rectangle.Empty);
    }

    public static unsafe void WriteHyperlinkComment(IntPtr hDC, C1Hyperlink hyperlink, C1LinkTarget linkTarget, System.Drawing.Rectangle boudlogical)
    {
        // The DPI values are read from the device with GetDeviceCaps and passed along with the
        // bounds.
        byte[] bodyA = GetHyperlinkBodyA(hyperlink, linkTarget, boudlogical, Util.Win.Win32.GetDeviceCaps(hDC, LOGPIXELSX), Util.Win.Win32.GetDeviceCaps(hDC, LOGPIXELSY));
        // fixed pins the array so the pointer handed to GdiComment stays valid for the call.
        fixed (byte* pBodyA = bodyA)
        {
            Util.Win.Win32.GdiComment(hDC, (uint)bodyA.Length, (IntPtr)pBodyA);
        }
    }

    public static void WriteEndMarker(System.Drawing.Graphics g)
    {
        IntPtr hDC = g.GetHdc();
        // The end marker closes the region opened by the last hyperlink record.
        WriteEndMarkerToHdc(hDC);
        g.ReleaseHdc(hDC);
    }

    public static unsafe void WriteEndMarkerToHdc(IntPtr hDC)
    {
        byte[] bodyA = GetEndHyperlinkBodyA();
        fixed (byte* pBodyA = bodyA)
        {
            Util.Win.Win32.GdiComment(hDC, (uint)bodyA.Length, (IntPtr)pBodyA);

        }
    }

    internal static C1Anchor ParseAnchor(string statusText)
    {
        // Substring(9) drops the nine-character prefix, so "%PDFName|top" yields an anchor named
        // "top"; any other string yields null.
        return statusText.StartsWith("%PDFName|") ? new C1Anchor(statusText.Substring(9)) : null;
    }

    //-----------------------------------------------------------------

    internal static C1Hyperlink ParseHyperlink(string statusText)
    {
        if (!statusText.StartsWith("%PDFLink|")) { return null; }

        // The prefix itself contains '|', so a matching string always splits into at least two
        // parts and arrValue[1] exists.
        string[] arrValue = statusText.Split('|');
        if (arrValue.Length < 1) { return null; }

        // Only the second part is used: "%PDFLink|#intro" becomes a link built from the string
        // "#intro", while "%PDFLink|doc.pdf" becomes a file target.
        if (arrValue[1].StartsWith("#"))
        {
            return new C1Hyperlink(arrValue[1]);
        }
        else
        {
            return new C1Hyperlink(new C1LinkTargetFile(arrValue[1]));
        }
    }

    internal static C1Hyperlink TryParseHyperlink(string value)
    {
        try
        {
            // Any exception from Parse is swallowed and reported as null.
            return C1Hyperlink.Parse(value);
        }
        catch(Exception)
        {
            return null;
        }
    }

    const uint c1Link = 0x88880002;
    const uint c1EndLink = 0x88880003;

    const int LOGPIXELSX = 88;
    const int LOGPIXELSY = 90;

    public enum GraphicsUnitKind
    {
        World,
        Display,
        Pixel,
        Point,
        Inch,
        Document,
        Millimeter,
    }

    //----------------------------------------------------------

    /// <summary>
    /// Anchor record (Unicode)
    /// marker (0x88880001, 4 bytes) - left - top - right - bottom
    /// length (character count, 4 bytes)
    /// string (variable)
    /// </summary>
    private static byte[] GetAnchorBodyA(string anchorName, System.Drawing.Rectangle boundsLogical)
    {
        // The prefix is stored in the record and included in the character count, matching the
        // form ParseAnchor recognizes.
        string text = "%PDFName|" + anchorName;
        byte[] s = System.Text.Encoding.Unicode.GetBytes(text);

        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);

        bw.Write(c1BookMarkA);
        bw.Write(boundsLogical.Left);
        bw.Write(boundsLogical.Top);
        bw.Write(boundsLogical.Right);
        bw.Write(boundsLogical.Bottom);
        bw.Write((uint)text.Length);
        bw.Write(s);

        bw.Flush();
        return ms.ToArray();
    }

    public static void DrawNamedAnchor(System.Drawing.Graphics g, string anchorName, System.Drawing.RectangleF bounds)
    {
        // Same conversion path as DrawHyperlinkInRectangle, but producing an anchor record.
        System.Drawing.Rectangle pbounds = ToPixel(bounds, g.DpiX, g.DpiY, g.PageUnit);
        DrawNamedAnchorInRect(g, anchorName, pbounds);
    }

    public static void DrawNamedAnchorAtOrigin(System.Drawing.Graphics g, string anchorName)
    {
        DrawNamedAnchorInRect(g, anchorName, System.Drawing.Rectangle.Empty);
    }

    public static void DrawNamedAnchorInRect(System.Drawing.Graphics g, string anchorName, System.Drawing.Rectangle boudlogical)
    {
        IntPtr hDC = g.GetHdc();
        WriteNamedAnchorComment(hDC, anchorName, boudlogical);
        g.ReleaseHdc(hDC);
    }

    public static void WriteNamedAnchor(IntPtr hDC, string anchorName)
    {
        WriteNamedAnchorComment(hDC, anchorName, System.Drawing.Rectangle.Empty);
    }

    public static unsafe void WriteNamedAnchorComment(IntPtr hDC, string anchorName, System.Drawing.Rectangle boudlogical)
    {
        byte[] bodyA = GetAnchorBodyA(anchorName, boudlogical);
        fixed (byte* pBodyA = bodyA)
        {
            Util.Win.Win32.GdiComment(hDC, (uint)bodyA.Length, (IntPtr)pBodyA);
        }
    }

    const uint c1BookMarkA = 0x88880001;
    
    public static unsafe System.Drawing.SizeF MeasureAndDrawText(System.Drawing.Graphics g, string text, System.Drawing.Font font, System.Drawing.Color fillColor, float x, float y, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
    {
        // These hold the x and y drawing origin converted to device pixels, not a size.
        int width = ToPixel(x, g.DpiX, g.PageUnit);
        int height = ToPixel(y, g.DpiY, g.PageUnit);

        var lf = new Util.Win.Win32.LOGFONT();
        GraphicsUtils.ToLOGFONT(font, lf);

        IntPtr hdc = g.GetHdc();
        // The GDI+ font is converted to a LOGFONT and realized as a GDI font, because ExtTextOut
        // draws through the HDC.
        IntPtr hf = Util.Win.Win32.CreateFontIndirect(lf);
        IntPtr prevHandle = Util.Win.Win32.SelectObject(hdc, hf);

        int textColor = Util.Win.Win32.GetTextColor(hdc);
        Util.Win.Win32.SetTextColor(hdc, System.Drawing.ColorTranslator.ToWin32(fillColor));

        // The link record goes in before ExtTextOut and the end marker after it, so the text
        // output lies between the two comments; the record is written with empty bounds.
        DrawHyperlinkToDc(hdc, hyperlink, linkTarget);

        Util.Win.Win32.ExtTextOut(hdc, width, height, (uint)0, null, text, text.Length, null);

        WriteEndMarkerToHdc(hdc);

        var size = new System.Drawing.Size();
        // The measured extent is in device pixels and is converted back to the page unit on
        // return.
        Util.Win.Win32.GetTextExtentPoint32(hdc, text, text.Length, ref size);

        Util.Win.Win32.SetTextColor(hdc, textColor);
        // The previous font is reselected before DeleteObject so the created font is no longer
        // selected into the DC when it is deleted.
        Util.Win.Win32.SelectObject(hdc, prevHandle);
        Util.Win.Win32.DeleteObject(hf);

        g.ReleaseHdc(hdc);

        return new System.Drawing.SizeF(FromPixel(size.Width, g.DpiX, g.PageUnit), FromPixel(size.Height, g.DpiY, g.PageUnit));
    }

    public static System.Drawing.SizeF DrawTextAndAdvance(System.Drawing.Graphics g, string text, System.Drawing.Font font, System.Drawing.Color fillColor, float x, ref float y, C1Hyperlink hyperlink, C1LinkTarget linkTarget, bool moveNext)
    {
        System.Drawing.SizeF size = MeasureAndDrawText(g, text, font, fillColor, x, y, hyperlink, linkTarget);
        // When moveNext is set, y advances by the measured height in page units, so repeated calls
        // stack lines downward.
        if (moveNext) { y = y + size.Height; }

        return size;
    }

    /// <summary>
    /// Same font setup and measurement as MeasureAndDrawText, but nothing is drawn and no link
    /// records are written.
    /// </summary>
    public static System.Drawing.SizeF MeasureText(System.Drawing.Graphics g, string text, System.Drawing.Font font)
    {
        var lf = new Util.Win.Win32.LOGFONT();
        GraphicsUtils.ToLOGFONT(font, lf);

        IntPtr hdc = g.GetHdc();
        IntPtr hf = Util.Win.Win32.CreateFontIndirect(lf);
        IntPtr prevHandle = Util.Win.Win32.SelectObject(hdc, hf);

        var size = new System.Drawing.Size();
        Util.Win.Win32.GetTextExtentPoint32(hdc, text, text.Length, ref size);

        Util.Win.Win32.SelectObject(hdc, prevHandle);
        Util.Win.Win32.DeleteObject(hf);

        g.ReleaseHdc(hdc);

        return new System.Drawing.SizeF(FromPixel(size.Width, g.DpiX, g.PageUnit), FromPixel(size.Height, g.DpiY, g.PageUnit));
    }

    public static void WriteMetafileInfo(System.Drawing.Graphics g, float x, float y, float width, float height)
    {
        // Builds the info from the given rectangle and writes it through the Graphics; the HDC
        // variant below does the same on a raw handle.
        var metafileInfo = new C1MetafileInfo(x, y, width, height);
        metafileInfo.WriteToMetafile(g);
    }

    public static void WriteMetafileInfoToHdc(IntPtr hDC, float x, float y, float width, float height)
    {
        var metafileInfo = new C1MetafileInfo(x, y, width, height);
        metafileInfo.WriteToMetafile(hDC);
    }

    //----------------------------------------------------------
}
