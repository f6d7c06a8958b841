/*
 * Wraps a RichEdit control to turn plain, HTML-like or RTF text into a laid-out document that can
 * be measured or drawn into an enhanced metafile. CreateDocument builds and fills a box.
 * MeasureHeight and CreateMetafile both go through FormatRange, which converts points to twips.
 * RenderContent then sends EM_FORMATRANGE to the control's window. A shared reference device
 * context is used for layout, and the Rich Edit 4.1 library handle loaded in CreateParams is kept
 * until Dispose frees it.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using C1.Util;
using C1.TorveRex;

internal class RtfTextBox : RichTextBox
{
    // constants
    static bool enableRE;
    const int WM_USER = 0x400;
    const int WS_EX_TRANSPARENT = 0x20;
    const int EM_FORMATRANGE = WM_USER + 57;

    // Rich Edit 3.0 flag to fix superscript bug
    const int EM_SETTYPOGRAPHYOPTIONS = WM_USER + 202;
    const int TO_ADVANCEDTYPOGRAPHY = 0x1;

    // fields
    ReferenceDC _refDC = new ReferenceDC(true);
    /// <summary>
    /// Module handle from LoadLibrary. It stays nonzero only while msftedit.dll is loaded for this
    /// box, and is released in Dispose.
    /// </summary>
    IntPtr _handle = IntPtr.Zero;

    // C'tor
    public RtfTextBox()
    {
    }

    // DllImport fxs
    [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
    static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref NativeFormatRange lParam);
    [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
    static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

    [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
    static extern IntPtr LoadLibrary(string libname);
    [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
    static extern bool FreeLibrary(IntPtr libHandle);

    /// <summary>
    /// The control is torn down through the base class before the reference DC is disposed and the
    /// library is freed, so the window is gone before the code behind its window class is unloaded.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        _refDC.Dispose();

        if (_handle != IntPtr.Zero)
        {
            FreeLibrary(_handle);
            _handle = IntPtr.Zero;
        }
    }

    // factory methods
    static public RtfTextBox CreateDocument(string text, Font font, Brush foreground)
    {
        RtfTextBox rbox = new RtfTextBox();
        // SelectAll forces window creation through CreateParams. If that throws, enableRE is set
        // so later boxes skip msftedit.dll, and a fresh box is built.
        try
        {
            if (!enableRE)
                rbox.SelectAll();
        }
        catch
        {
            // if above fails, we're running on an old system so don't use RE 4.1
            enableRE = true;
            rbox = new RtfTextBox();
        }
        text = AsciiToRtf(text);
        if (text.StartsWith(@"{\rtf1"))
        {
            rbox.Rtf = text;
        }
        else
        {
            rbox.Clear();
            if (foreground is SolidBrush)
                rbox.ForeColor = ((SolidBrush)foreground).Color;
            if (font != null)
                rbox.Font = font;

            // insert element in rich edit doc
            rbox.Text = "<X>";
            rbox.SelectAll();
            rbox.SelectedRtf = rbox.SelectedRtf.Replace("<X>", text);
        }
        return rbox;
    }

    // measure and render box
    internal float MeasureHeight(float width)
    {
        // Lays out from a zero origin on the reference DC in measure-only mode, then returns the
        // used height in points.
        RectangleF rc = RectangleF.Empty;
        rc.Width = width;
        rc.Height = MeasureLayout(_refDC.Hdc, rc, true);
        return rc.Height;
    }

    /// <summary>
    /// The metafile is framed in points at the given size. If creating or rendering it on the
    /// reference DC throws, a 1x1 bitmap's DC serves as the reference instead. The character index
    /// from Render is passed back through charIndex.
    /// </summary>
    internal Metafile CreateMetafile(SizeF size, int extraHeight, out int charIndex)
    {
        // get metafile
        Metafile mf = null;
        RectangleF rcm = new RectangleF(0, 0, size.Width, size.Height);
        try
        {
            // render metafile using reference DC
            mf = new Metafile(_refDC.Hdc, rcm,
                MetafileFrameUnit.Point, EmfType.EmfOnly);
            Render(mf, rcm, extraHeight, out charIndex);
        }
        catch (Exception)
        {
            // in case the above fails
            // do it the old-fashioned way
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                IntPtr hdc = g.GetHdc();
                mf = new Metafile(hdc, rcm, MetafileFrameUnit.Point, EmfType.EmfOnly);
                Render(mf, rcm, extraHeight, out charIndex);
                g.ReleaseHdc(hdc);
            }
        }

        // done
        return mf;
    }
    /// <summary>
    /// The GDI+ DC is released after rendering, since the Graphics cannot be used while its HDC is
    /// held.
    /// </summary>
    void Render(Metafile mf, RectangleF rcm, int extraHeight, out int charIndex)
    {
        using (Graphics g = Graphics.FromImage(mf))
        {
            IntPtr hdc = g.GetHdc();
            FormatRange(hdc, rcm, false, extraHeight, out charIndex);
            g.ReleaseHdc(hdc);
        }
    }

    internal float MeasureLayout(IntPtr hdc, RectangleF rc, bool measureOnly)
    {
        int charIndex;
        return FormatRange(hdc, rc, measureOnly, 0, out charIndex);
    }
    /// <summary>
    /// Coordinates arrive in points and are multiplied by 20 to get twips, so a width of 100
    /// becomes 2000. The result is divided by 20 again on return.
    /// </summary>
    internal float FormatRange(IntPtr hdc, RectangleF rc, bool measureOnly, int extraHeight, out int charIndex)
    {
        // calc margins, convert to twips
        rc.X *= 20f;
        rc.Y *= 20f;
        rc.Width *= 20f;
        rc.Height *= 20f;
        NativeRect rcMargins = new NativeRect();
        rcMargins.Left = (int)rc.X;
        rcMargins.Top = (int)rc.Y;
        rcMargins.Right = (int)rc.Right;
        rcMargins.Bottom = measureOnly ? 720000 : (int)rc.Bottom;

        // configure rendering data
        NativeFormatRange fr = new NativeFormatRange();
        fr.Hdc = fr.HdcTarget = hdc;
        fr.Area.Left = (int)rc.X;
        fr.Area.Top = (int)rc.Y;
        fr.Area.Right = (int)rc.Right;
        // When measuring, the bottom edge is fixed at 720000 twips (36000 points), so the whole
        // text is laid out whatever height was passed.
        fr.Area.Bottom = measureOnly ? 720000 : (int)rc.Bottom;
        fr.PageArea = rcMargins;
        // extraHeight is passed as the first character to format, and CharMax of -1 runs to the
        // end.
        fr.CharMin = extraHeight;
        fr.CharMax = -1;

        // format the range
        float h = RenderContent(ref fr, measureOnly, out charIndex);
        // If the returned index equals the starting index, int.MaxValue is reported in its place.
        if (charIndex == extraHeight) charIndex = int.MaxValue;

        // done
        return h / 20f;
    }

    // process non-ASCII characters such as 'tm' (to avoid problems
    // converting them to RTF in the print stream)
    static string AsciiToRtf(string text)
    {
        if (!TorveRexDocumentBase.MightBeHtml(text))
        {
            StringBuilder sb = new StringBuilder();
            bool backslash = false;
            for (int i = 0; i < text.Length; i++)
            {
                int ch = text[i];
                if (ch < 127)
                {
                    sb.Append((char)ch);
                    // Tracks whether the last character is an unpaired backslash. A pair such as
                    // \\ clears it again.
                    backslash = (ch == '\\') && !backslash;
                }
                else if (backslash)
                {
                    // The previous backslash is reused as the escape's own backslash, so only uN?
                    // is added.
                    sb.AppendFormat("u{0}?", ch);
                    backslash = false;
                }
                else
                {
                    sb.AppendFormat(@"\u{0}?", ch);
                }
            }
            text = sb.ToString();
        }
        return text;
    }

    /// <summary>
    /// Adds a transparent extended style. Unless an earlier failure set enableRE, it loads
    /// msftedit.dll and switches to the RichEdit50W class when the load succeeds.
    /// </summary>
    protected override CreateParams CreateParams
    {
        get
        {
            // transparent background
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= WS_EX_TRANSPARENT;

            // try to load RE4.1 on the way up
            if (!enableRE)
            {
                _handle = LoadLibrary("msftedit.dll");
                if (_handle != IntPtr.Zero)
                    cp.ClassName = "RichEdit50W";
            }

            // done
            return cp;
        }
    }

    /// <summary>
    /// The typography option is sent before the base handler runs.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
        // enable advanced typography to fix superscript bug
        SendMessage(this.Handle, EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
        base.OnHandleCreated(e);
    }

    /// <summary>
    /// wParam 0 only measures and 1 also draws. The control updates fr.Area, so its height, in
    /// twips, is read after the call. The second message with a zero lParam frees the control's
    /// cached format data.
    /// </summary>
    int RenderContent(ref NativeFormatRange fr, bool measureOnly, out int charIndex)
    {
        {
            // find the height of the range
            int wParam = measureOnly ? 0 : 1;
            charIndex = SendMessage(this.Handle, EM_FORMATRANGE, wParam, ref fr);
            SendMessage(this.Handle, EM_FORMATRANGE, 0, 0);

            // done
            return fr.Area.Bottom - fr.Area.Top;
        }
    }

    // structs
    struct NativeRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// Field order and types must match the native FORMATRANGE layout, because the struct is passed
    /// by reference to SendMessage.
    /// </summary>
    struct NativeFormatRange
    {
        public IntPtr Hdc;
        public IntPtr HdcTarget;
        public NativeRect Area;
        public NativeRect PageArea;
        public int CharMin;
        public int CharMax;
    }
}
