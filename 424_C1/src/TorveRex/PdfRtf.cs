/*
 * Uses a hidden rich edit control to measure and draw RTF through the Win32 EM_FORMATRANGE
 * message. Create fills the control from RTF or plain text. GetTextHeight measures against the
 * reference DC. CreateMetafile draws into an EMF starting at a character index and returns the
 * index where drawing stopped, so long text can be split across several metafiles. All coordinates
 * come in as points and are converted to twips for the control.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Util;

namespace C1.TorveRex
{
    /// <summary>
    /// Drawing surface for measuring and rendering RTF text.
    /// </summary>
    internal class PdfRtf : RichTextBox
    {
        const int WM_USER = 0x0400;
        const int WS_EX_TRANSPARENT = 0x00000020;
        const int EM_FORMATRANGE = (WM_USER + 57);
        const int EM_SETTYPOGRAPHYOPTIONS = (WM_USER + 202);
        const int TO_ADVANCEDTYPOGRAPHY = 1;

        /// <summary>
        /// Module handle from LoadLibrary in CreateParams, released in Dispose.
        /// </summary>
        private IntPtr _msftedit = IntPtr.Zero;

        [DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern int SendMessageFormatRange(IntPtr hWnd, int uMsg, int wParam, ref FORMATRANGE lParam);
        [DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, int lParam);
        [DllImport("Kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPWStr)]String pszFileName);
        [DllImport("Kernel32.dll", EntryPoint = "FreeLibrary", CharSet = CharSet.Auto)]
        private static extern bool FreeLibrary(IntPtr hLibrary);

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The reference DC is disposed after the control, whatever the disposing flag.
            _refDC.Dispose();

            if (_msftedit != IntPtr.Zero)
            {
                FreeLibrary(_msftedit);
                _msftedit = IntPtr.Zero;
            }
        }
        public static PdfRtf Create(string text, Font font, Brush brush)
        {
            PdfRtf pr = new PdfRtf();
            text = EncodeRtfChars(text); // newly added for encodeAsUnicode.

            if (text.StartsWith(@"{\rtf1"))
            {
                // already RTF
                pr.Rtf = text;
            }
            else
            {
                // plain text
                pr.Clear();
                if (brush is SolidBrush)
                {
                    pr.ForeColor = ((SolidBrush)brush).Color;
                }
                if (font != null)
                {
                    pr.Font = font;
                }
                // A placeholder is set and replaced in the selected RTF, so the text takes on the
                // font and color already applied; text spliced in this way is read as RTF, not as
                // literal characters.
                pr.Text = "<X>";
                pr.SelectAll();
                pr.SelectedRtf = pr.SelectedRtf.Replace("<X>", text);
            }
            return pr;
        }
        internal float GetTextHeight(float width)
        {
            RectangleF rc = RectangleF.Empty;
            rc.Width = width;
            // Measuring renders nothing and uses a very tall area, so the returned height is the
            // full text height for this width.
            rc.Height = RenderTo(_refDC.Hdc, rc, true);
            return rc.Height;
        }

        internal Metafile CreateMetafile(SizeF sz, int firstChar, out int nextChar)
        {
            Metafile mf = null;
            RectangleF rc = new RectangleF(0, 0, sz.Width, sz.Height);

            // create an EMF-only metafile sized for our text
            mf = new Metafile(_refDC.Hdc, rc, MetafileFrameUnit.Point, EmfType.EmfOnly);

            // create graphics with same DPI as metafile
            using (Graphics g = Graphics.FromImage(mf))
            {
                // draw the rty text into the metafile
                IntPtr hdc = g.GetHdc();
                // nextChar reports the first character that did not fit in sz, so the caller can
                // continue from there.
                RenderTo(hdc, rc, false, firstChar, out nextChar);
                g.ReleaseHdc(hdc);
            }

            // done
            return mf;
        }

        internal float RenderTo(IntPtr hdc, RectangleF rc, bool measure)
        {
            int nextChar;
            return RenderTo(hdc, rc, measure, 0, out nextChar);
        }
        internal float RenderTo(IntPtr hdc, RectangleF rc, bool measure, int firstChar, out int nextChar)
        {
            // convert rectangle from points to twips
            rc.X *= 20;
            rc.Y *= 20;
            rc.Width *= 20;
            rc.Height *= 20;

            // rendering rectangle
            RECT rcPage = new RECT();
            rcPage.left = (int)rc.X;
            rcPage.top = (int)rc.Y;
            rcPage.right = (int)rc.Right;
            // 720000 twips is 36000 pt, tall enough that measuring is not cut off by the page.
            rcPage.bottom = (measure) ? 720000 : (int)rc.Bottom; // arbitrarily large measuring area

            // clip rectangle
            FORMATRANGE fmt = new FORMATRANGE();
            fmt.hdc = fmt.hdcTarget = hdc;
            fmt.rc.left = (int)rc.X;
            fmt.rc.top = (int)rc.Y;
            fmt.rc.right = (int)rc.Right;
            fmt.rc.bottom = (measure) ? 720000 : (int)rc.Bottom; // arbitrarily large measuring area
            fmt.rcPage = rcPage;

            // render from and to
            fmt.cpMin = firstChar;
            // A cpMax of -1 formats up to the end of the text.
            fmt.cpMax = -1;

            // measure text
            float height = FormatRange(ref fmt, measure, out nextChar);
            // If no characters fit, nextChar becomes int.MaxValue, so a loop that advances by
            // nextChar cannot stay at the same position.
            if (nextChar == firstChar)
            {
                nextChar = int.MaxValue;
            }
            // The height comes back in twips and is returned in points.
            return height / 20;

        }

        // newly added for encodeAsUnicode.
        private static string EncodeRtfChars(string text)
        {
            if (!TorveRexDocumentBase.EncodeAsUnicode(text)) return text;
            bool bprev = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                int ch = text[i];
                if (ch > 0x7e)
                {
                    if (bprev)
                    {
                        sb.AppendFormat("u{0}?", ch);
                        bprev = false;
                    }
                    else
                    {
                        sb.AppendFormat("\\u{0}?", ch);
                    }
                }
                else
                {
                    sb.Append((char)ch);
                    // A second backslash cancels the first, so "\\" leaves bprev false.
                    bprev = ch == '\\' && !bprev;
                }
            }
            return sb.ToString();
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TRANSPARENT;

                // When msftedit.dll loads, the control uses the RichEdit50W window class instead
                // of the default one.
                _msftedit = LoadLibrary("msftedit.dll");
                if (_msftedit != IntPtr.Zero)
                {
                    cp.ClassName = "RichEdit50W";
                }
                return cp;
            }
        }
        protected override void OnHandleCreated(EventArgs e)
        {
            // Advanced typography is turned on as soon as the handle exists, before base handlers
            // run.
            SendMessage(this.Handle, EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
            base.OnHandleCreated(e);
        }
        private int FormatRange(ref FORMATRANGE fmt, bool measure, out int nextChar)
        {
            // A wParam of 0 only measures; 1 also draws to fmt.hdc.
            int wParam = (measure) ? 0 : 1;
            nextChar = SendMessageFormatRange(this.Handle, EM_FORMATRANGE, wParam, ref fmt);
            // A null lParam tells the control to release the formatting data cached by the
            // previous call.
            SendMessage(this.Handle, EM_FORMATRANGE, 0, 0);
			// The control updates fmt.rc to the area actually used, so its height in twips is the
			// formatted height.
			return fmt.rc.bottom - fmt.rc.top;
		}

        /// <summary>
        /// Field order and types match the Win32 RECT and FORMATRANGE layouts that SendMessage
        /// marshals.
        /// </summary>
        private struct RECT
        {
            internal int left;
            internal int top;
            internal int right;
            internal int bottom;
        }

        private struct FORMATRANGE
        {
            internal IntPtr hdc;
            internal IntPtr hdcTarget;
            internal RECT rc;
            internal RECT rcPage;
            internal int cpMin;
            internal int cpMax;
        }

        ReferenceDC _refDC = new ReferenceDC(true);
    }
}
