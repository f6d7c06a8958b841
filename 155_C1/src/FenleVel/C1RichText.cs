// C1RichText, in no part: a block of rich text (RTF) measured and drawn in a box (the RTF fields of 018's and
// 155's TalleRen fields, 015's and 155's field fragments, their PDF export, the HTML, XLS and RTF exporters): the
// text is held by a RichEdit control (System.Windows.Forms.RichTextBox), which lays it out in twips and draws it
// on a device context (EM_FORMATRANGE, through 266's Win32.SendMessage), from a character on; plain text is made
// RTF first (CheckRtf). Written from its callers.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.FenleVel
{
    internal class C1RichText : IDisposable
    {
        private const int EM_FORMATRANGE = 0x400 + 57;
        private const int EM_SETPARAFORMAT = 0x400 + 71;
        private const int PFM_ALIGNMENT = 0x8;
        private const short PFA_LEFT = 1;
        private const short PFA_RIGHT = 2;
        private const short PFA_CENTER = 3;
        private const short PFA_JUSTIFY = 4;
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;

        /// <summary>How a paragraph's lines sit between its margins.</summary>
        public enum ParagraphAlignment
        {
            Left,
            Right,
            Center,
            Justify,
        }

        /// <summary>What a measure found: the characters that fit from the first one measured, whether all did,
        /// and the box they take (in the measure's unit; its height the text's).</summary>
        public struct MeasureInfo
        {
            public int FittedCharsCount;
            public bool AllCharsFitted;
            public RectangleD BoundsRect;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CHARRANGE
        {
            public int cpMin;
            public int cpMax;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public Win32.RECT rc;
            public Win32.RECT rcPage;
            public CHARRANGE chrg;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PARAFORMAT
        {
            public int cbSize;
            public int dwMask;
            public short wNumbering;
            public short wReserved;
            public int dxStartIndent;
            public int dxRightIndent;
            public int dxOffset;
            public short wAlignment;
            public short cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] rgxTabs;
        }

        private RichTextBox _box = new RichTextBox();

        /// <summary>Whether the text is drawn over what is there (true) or on the control's background.</summary>
        public bool Transparent { get; set; }

        /// <summary>Whether URLs in the text are shown as links.</summary>
        public bool DetectUrls
        {
            get { return _box.DetectUrls; }
            set { _box.DetectUrls = value; }
        }

        public int TextLength
        {
            get { return _box.TextLength; }
        }

        /// <summary>Makes <paramref name="text"/> RTF where it is not (a plain text: its characters escaped, its
        /// line breaks paragraphs); RTF and null (as empty) are left as they are.</summary>
        public static void CheckRtf(ref string text)
        {
            if (text == null)
            {
                text = string.Empty;
                return;
            }
            if (text.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
                return;
            StringBuilder sb = new StringBuilder("{\\rtf1\\ansi ");
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                switch (c)
                {
                    case '\\':
                    case '{':
                    case '}':
                        sb.Append('\\').Append(c);
                        break;
                    case '\r':
                        if (i + 1 < text.Length && text[i + 1] == '\n')
                            i++;
                        sb.Append("\\par ");
                        break;
                    case '\n':
                        sb.Append("\\par ");
                        break;
                    case '\t':
                        sb.Append("\\tab ");
                        break;
                    default:
                        if (c < 0x80)
                            sb.Append(c);
                        else
                            sb.Append("\\u").Append((short)c).Append('?');
                        break;
                }
            }
            sb.Append('}');
            text = sb.ToString();
        }

        public void SetRtf(string rtf)
        {
            _box.Rtf = rtf;
        }

        public string GetRtf()
        {
            return _box.Rtf;
        }

        public string GetText()
        {
            return _box.Text;
        }

        /// <summary>Selects <paramref name="length"/> characters from <paramref name="start"/> (-1: to the end),
        /// which SetFont, SetForeColor and SetParagraphAlignment then change.</summary>
        public void SetSelection(int start, int length)
        {
            _box.Select(start, length < 0 ? Math.Max(0, _box.TextLength - start) : length);
        }

        public void SetFont(Font font)
        {
            _box.SelectionFont = font;
        }

        public void SetForeColor(Color color)
        {
            _box.SelectionColor = color;
        }

        /// <summary>Aligns the selected paragraphs (all of them where nothing is selected).</summary>
        public void SetParagraphAlignment(ParagraphAlignment alignment)
        {
            if (_box.SelectionLength == 0)
                _box.SelectAll();
            PARAFORMAT pf = new PARAFORMAT();
            pf.cbSize = Marshal.SizeOf(typeof(PARAFORMAT));
            pf.dwMask = PFM_ALIGNMENT;
            pf.rgxTabs = new int[32];
            switch (alignment)
            {
                case ParagraphAlignment.Right:
                    pf.wAlignment = PFA_RIGHT;
                    break;
                case ParagraphAlignment.Center:
                    pf.wAlignment = PFA_CENTER;
                    break;
                case ParagraphAlignment.Justify:
                    pf.wAlignment = PFA_JUSTIFY;
                    break;
                default:
                    pf.wAlignment = PFA_LEFT;
                    break;
            }
            IntPtr p = Marshal.AllocHGlobal(pf.cbSize);
            try
            {
                Marshal.StructureToPtr(pf, p, false);
                Win32.SendMessage(_box.Handle, EM_SETPARAFORMAT, IntPtr.Zero, p);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>Lays the text out from character <paramref name="start"/> (<paramref name="length"/> of them,
        /// -1: to the end) in <paramref name="rect"/> (in <paramref name="unit"/>, pixels at the graphics'
        /// resolution; a negative height: no bound) and tells what fits.</summary>
        public MeasureInfo Measure(Graphics graphics, RectangleD rect, UnitTypeEnum unit, int start, int length)
        {
            float dpiX = graphics.DpiX;
            float dpiY = graphics.DpiY;
            MeasureInfo info = new MeasureInfo();
            IntPtr hdc = graphics.GetHdc();
            try
            {
                FORMATRANGE fr = CreateRange(hdc, hdc, rect, unit, dpiX, dpiY, start, length);
                int next = FormatRange(ref fr, false);
                int end = length < 0 ? _box.TextLength : Math.Min(_box.TextLength, start + length);
                info.FittedCharsCount = Math.Max(0, next - start);
                info.AllCharsFitted = next >= end;
                double height = Utils.ConvertUnits(fr.rc.bottom - fr.rc.top, UnitTypeEnum.Twip, unit, dpiY, dpiY);
                info.BoundsRect = new RectangleD(rect.X, rect.Y, rect.Width, height);
            }
            finally
            {
                graphics.ReleaseHdc(hdc);
            }
            return info;
        }

        /// <summary>Draws the text from character <paramref name="start"/> (<paramref name="length"/> of them, -1: to
        /// the end) on <paramref name="hdc"/> in <paramref name="rect"/> (in <paramref name="unit"/>, pixels at the
        /// context's resolution), laid out for <paramref name="hdcFormat"/>.</summary>
        public void Draw(IntPtr hdc, IntPtr hdcFormat, Rectangle rect, UnitTypeEnum unit, int start, int length)
        {
            float dpiX = Win32.GetDeviceCaps(hdc, LOGPIXELSX);
            float dpiY = Win32.GetDeviceCaps(hdc, LOGPIXELSY);
            if (!Transparent)
            {
                Win32.RECT fill = new Win32.RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
                IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(_box.BackColor));
                Win32.FillRect(hdc, ref fill, brush);
                Win32.DeleteObject(brush);
            }
            FORMATRANGE fr = CreateRange(hdc, hdcFormat, new RectangleD(rect.X, rect.Y, rect.Width, rect.Height), unit, dpiX, dpiY, start, length);
            FormatRange(ref fr, true);
        }

        private static FORMATRANGE CreateRange(IntPtr hdc, IntPtr hdcTarget, RectangleD rect, UnitTypeEnum unit, float dpiX, float dpiY, int start, int length)
        {
            FORMATRANGE fr = new FORMATRANGE();
            fr.hdc = hdc;
            fr.hdcTarget = hdcTarget;
            int left = Utils.Round(Utils.ConvertUnits(rect.X, unit, UnitTypeEnum.Twip, dpiX, dpiX));
            int top = Utils.Round(Utils.ConvertUnits(rect.Y, unit, UnitTypeEnum.Twip, dpiY, dpiY));
            int width = Utils.Round(Utils.ConvertUnits(rect.Width, unit, UnitTypeEnum.Twip, dpiX, dpiX));
            // no bound below: as far as a page could go
            int height = rect.Height < 0 ? int.MaxValue / 4 : Utils.Round(Utils.ConvertUnits(rect.Height, unit, UnitTypeEnum.Twip, dpiY, dpiY));
            fr.rc = new Win32.RECT(left, top, left + width, top + height);
            fr.rcPage = fr.rc;
            fr.chrg.cpMin = start;
            fr.chrg.cpMax = length < 0 ? -1 : start + length;
            return fr;
        }

        /// <summary>Formats (and, with <paramref name="render"/>, draws) the range; its rectangle comes back with
        /// the bottom the text reached. The index of the first character that did not fit.</summary>
        private int FormatRange(ref FORMATRANGE fr, bool render)
        {
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(FORMATRANGE)));
            try
            {
                Marshal.StructureToPtr(fr, p, false);
                int next = (int)Win32.SendMessage(_box.Handle, EM_FORMATRANGE, render ? (IntPtr)1 : IntPtr.Zero, p);
                fr = (FORMATRANGE)Marshal.PtrToStructure(p, typeof(FORMATRANGE));
                // frees the control's cached formatting
                Win32.SendMessage(_box.Handle, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
                return next;
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public void Dispose()
        {
            if (_box != null)
            {
                _box.Dispose();
                _box = null;
            }
        }
    }
}
