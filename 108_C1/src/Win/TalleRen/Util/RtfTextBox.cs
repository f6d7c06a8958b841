/*
 * A RichTextBox subclass used as an off-screen text renderer. SetProperties loads the text, as a
 * full RTF document, an RTF fragment or plain text, together with the style's font, color and
 * alignment. Render then converts a pixel rectangle to twips and sends EM_FORMATRANGE to either
 * measure the text or draw it on the Graphics device context. MeasureSize, DrawText and
 * FitTextHeight each lock the instance for the whole load-then-render sequence, because that
 * sequence shares the control's text, selection and alignment. Horizontal alignment goes to the
 * control as a paragraph format, while DrawText applies vertical alignment by moving the
 * rectangle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using C1.Win.TalleRen.Util.Styles;

namespace C1.Win.TalleRen.Util
{
    internal class RtfTextBox : RichTextBox
    {
        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, uint Msg, int wp, int lp);

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, uint msg, int wp, ref FormatRange2 lp);

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, int msg, int wp, ref ParaFormat lp);

        const int WM_USER = 0x0400;
        const uint EM_FORMATRANGE = 0x0439;
        const int EM_SETBKGNDCOLOR = 0x0443;
        const int SCF_SELECTION = 0x0001;
        const int EM_SETPARAFORMAT = 0x0447;
        const uint EM_SETTYPOGRAPHYOPTIONS = 0x04CA;
        const int PFM_ALIGNMENT = 8;
        const int TO_ADVANCEDTYPOGRAPHY = 1;

        /// <summary>
        /// These values are passed unchanged as the paragraph alignment code in SetHorz.
        /// </summary>
        internal enum RtfAlignment : int { Left = 1, Right = 2, Center = 3, Justify = 4 };

        /// <summary>
        /// The setter pushes the value to the text already in the control, so it must run after the
        /// text is loaded, as it does in SetProperties.
        /// </summary>
        private RtfAlignment halign = RtfAlignment.Left;
        internal RtfAlignment Alignment
        {
            get { return halign; }
            set
            {
                halign = value;
                SetHorz(value);
            }
        }

        /// <summary>
        /// Read only by DrawText. No native call uses it.
        /// </summary>
        private StringAlignment valign = StringAlignment.Near;
        internal StringAlignment VerticalAlignment
        {
            get { return valign; }
            set { valign = value; }
        }

        /// <summary>
        /// The 500000-pixel-high rectangle keeps the measured height from being cut off by the
        /// rectangle. The width is returned as given and the height is the rendered height.
        /// Alignment and color are not applied (noalign is true), and empty text skips Render, so
        /// it measures 0 high.
        /// </summary>
        internal SizeF MeasureSize(Graphics g, Util.Styles.Style style, string text, int start, float width)
        {
            lock (this)
            {
                Rectangle rect = new Rectangle(0, 0, (int)width, 500000);
                SetProperties(text, style, true);
                int req = 0, total = 0;
                if (this.Text.Length > 0)
                    Render(g, rect, start, out req, out total);
                return  new SizeF(width, req);
            }
        }

        /// <summary>
        /// Uses a fixed width of 1000 pixels.
        /// </summary>
        internal SizeF MeasureSize(Graphics g, Util.Styles.Style style, string text, int start)
        {
            return MeasureSize(g, style, text, start, 1000);
        }

        /// <summary>
        /// Top alignment draws once with no measuring. For Center and Far the text is measured
        /// first: with a rectangle 100 high and text needing 40, Far shifts the text down 60 and
        /// Center shifts it 30. Text taller than the rectangle gives a negative shift, which is
        /// clamped to 0.
        /// </summary>
        internal void DrawText(Graphics g, Util.Styles.Style style, string text, int start, Rectangle rectIn)
        {
            lock (this)
            {
                Rectangle rect = rectIn;
                SetProperties(text, style, false);
                int vshift = 0;
                switch (VerticalAlignment)
                {
                    case StringAlignment.Center:
                    case StringAlignment.Far:
                        int req;
                        Render(g, rect, start, out req);
                        vshift = rect.Height - req;
                        if (VerticalAlignment == StringAlignment.Center)
                            vshift /= 2;
                        if (vshift < 0)
                            vshift = 0;
                        break;
                }
                rect.Offset(0, vshift);
                Render(g, rect, start);
            }
        }

        /// <summary>
        /// Shrinks rect.Height to the height of the text that fits from start onward. It returns
        /// how many characters fit, which is the next-character index from EM_FORMATRANGE minus
        /// start, so a caller can continue at start plus the result in the next rectangle.
        /// </summary>
        internal int FitTextHeight(Graphics g, Util.Styles.Style style, string text, int start, ref Rectangle rect)
        {
            lock (this)
            {
                SetProperties(text, style, false);
                int req, total;
                Render(g, rect, start, out req, out total);
                rect.Height = req;
                return total - start;
            }
        }

        /// <summary>
        /// Three cases. A full RTF document is loaded as-is and keeps its own formatting, with no
        /// color or alignment applied. An RTF fragment is placed into a placeholder that already
        /// carries the style font. Plain text gets the font directly. "\page" is replaced with
        /// "\line" in both RTF cases, so page breaks render as line breaks.
        /// </summary>
        private void SetProperties(string text, Util.Styles.Style style, bool noalign)
        {
            bool haverendered = false;
            if ((bool)style.GetProperty("Rtf"))
            {
                text = text.Replace ("\\page", "\\line");
                if (text.StartsWith(@"{\rtf1"))
                {
                    Rtf = text;
                    haverendered = true;
                }
                else
                {
                    Clear();
                    Font = (Font)style.GetProperty("Font");
                    // The placeholder is typed as plain text so that SelectedRtf yields RTF with
                    // the style font in its header. The fragment then replaces the placeholder
                    // inside that RTF.
                    Text = "<X>";
                    this.SelectAll();
                    SelectedRtf = SelectedRtf.Replace("<X>", ReEncode(text));
                }
            }
            else
            {
                Text = text;
                Font = (Font)style.GetProperty("Font");
            }
            // Alignment is set here, after the text is loaded, because SetHorz selects all of the
            // current text to format it.
            if (!noalign && !haverendered)
            {
                ForeColor = ((SolidBrush)style.GetProperty("ForeColor")).Color;
                switch ((LineKind)style.GetProperty("AlignHorz"))
                {
                    case LineKind.Left : Alignment = RtfAlignment.Left; break;
                    case LineKind.Right : Alignment = RtfAlignment.Right; break;
                    case LineKind.Center : Alignment = RtfAlignment.Center; break;
                    case LineKind.Justify: Alignment = RtfAlignment.Justify; break;
                    case LineKind.General: Alignment = RtfAlignment.Left; break;
                }
                switch ((BorderKind)style.GetProperty("AlignVert"))
                {
                    case BorderKind.Top : VerticalAlignment = StringAlignment.Near; break;
                    case BorderKind.Center : VerticalAlignment = StringAlignment.Center; break;
                    case BorderKind.Bottom : VerticalAlignment = StringAlignment.Far; break;
                }
            }
        }


        private string ReEncode(string s)
        {
            if (s == null || s.Length == 0)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            System.CharEnumerator ce = s.GetEnumerator();
            while (ce.MoveNext())
            {
                char c = ce.Current;
                if (c > 0x7d)
                    sb.AppendFormat(@"\u{0}?", (int)c);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }


        #region native structures

        /// <summary>
        /// Sequential layout that matches the Win32 PARAFORMAT2 structure. Only Size, Mask and
        /// Alignment are filled in here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct ParaFormat
        {
            internal int Size;
            internal UInt32 Mask;
            internal short Numbering;
            internal short NumberingStyle;
            internal int NumberingTab;
            internal int SpaceBefore;
            internal int SpaceAfter;
            internal short Alignment;
            internal short TabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            internal int[] Tabs;
            internal int LeftIndent;
            internal int RightIndent;
            internal int FirstLineIndent;
            internal short LineSpacing;
            internal byte SpacingRule;
            internal byte Flags;
            internal short BorderWidth;
            internal short BorderSpacing;
            internal short ShadingWeight;
            internal short ShadingStyle;
            internal short NumberingStart;
            internal short NumberingStrideX;
            internal short NumberingStrideY;
            internal short TableLevel;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct TextRect
        {
            internal int Left;
            internal int Top;
            internal int Right;
            internal int Bottom;
        }

        /// <summary>
        /// Matches the Win32 FORMATRANGE structure. Both rectangles are in twips, and a
        /// CharRangeEnd of -1 means through the end of the text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct FormatRange2
        {
            internal IntPtr Hdc;
            internal IntPtr HdcTarget;
            internal TextRect RenderRect;
            internal TextRect ClipRect;
            internal int CharRangeStart;
            internal int CharRangeEnd;
        };

        #endregion

        #region interop

        private void Render(Graphics g, Rectangle rect, int start)
        {
            int height, end;
            Render (g, rect, start, false, out height, out end);
        }

        private void Render(Graphics g, Rectangle rect, int start, out int height)
        {
            int end;
            Render(g, rect, start, true, out height, out end);
        }

        private void Render(Graphics g, Rectangle rect, int start, out int height, out int end)
        {
            Render(g, rect, start, true, out height, out end);
        }

        /// <summary>
        /// Converts pixels to twips at 1440 per inch, so x = 96 at 96 DPI becomes 1440. Right and
        /// Bottom are taken after the conversion, from the converted position plus size. wParam 1
        /// draws and 0 only measures. The control sets RenderRect.Bottom to the bottom of the
        /// laid-out text, and the height is converted back with rounding up: 730 twips at 96 DPI
        /// gives 48.7, which rounds to 49 pixels.
        /// </summary>
        private void Render(Graphics g, Rectangle rect, int start, bool measureOnly, out int height, out int end)
        {
            rect.X = (int)(rect.X * 1440 / g.DpiX);
            rect.Y = (int)(rect.Y * 1440 / g.DpiY);
            rect.Width = (int)(rect.Width * 1440 / g.DpiX);
            rect.Height = (int)(rect.Height * 1440 / g.DpiY);

            IntPtr hdc = g.GetHdc();

            FormatRange2 fr = new FormatRange2();
            fr.HdcTarget = fr.Hdc = hdc;
            fr.RenderRect.Left = rect.X;
            fr.RenderRect.Top = rect.Y;
            fr.RenderRect.Right = rect.Right;
            fr.RenderRect.Bottom = rect.Bottom;
            fr.ClipRect = fr.RenderRect;
            fr.CharRangeStart = start;
            fr.CharRangeEnd = -1;

            end = SendMessage(Handle, EM_FORMATRANGE, measureOnly ? 0 : 1, ref fr);
            // A null lParam tells the control to free the formatting data it cached during the
            // previous call.
            SendMessage(Handle, EM_FORMATRANGE, 0, 0);
            // Every GetHdc must be matched by ReleaseHdc before the Graphics is used again.
            g.ReleaseHdc(hdc);

            height = (int)Math.Ceiling((fr.RenderRect.Bottom - fr.RenderRect.Top) * g.DpiY / 1440d);
        }

        /// <summary>
        /// Advanced typography is switched on first, because the rich edit control applies
        /// justified alignment only when it is on. Selecting all text makes the paragraph format
        /// cover every paragraph, and the selection is left in place afterwards.
        /// </summary>
        private void SetHorz(RtfAlignment ai)
        {
            ParaFormat pf = new ParaFormat();
            pf.Size = Marshal.SizeOf(pf);
            pf.Mask = PFM_ALIGNMENT;

            pf.Alignment = (short)ai;
            SendMessage(Handle, EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
            SelectAll();
            SendMessage(Handle, EM_SETPARAFORMAT, SCF_SELECTION, ref pf);
        }

        #endregion

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The flag is added to the base parameters each time the window handle is created.
                cp.ExStyle |= 0x20; // transparent
                return cp;
            }
        }
    }
}
