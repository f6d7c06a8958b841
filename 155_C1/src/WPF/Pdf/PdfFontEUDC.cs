/*
 * Builds a PDF font description from a GDI font and a font file. The constructor sets the face
 * name from GetBaseFontName. It then selects a scaled copy of the font into a temporary device
 * context to read outline text metrics and per-character widths. After that it decides whether to
 * load a font subset from the file for embedding. Every GDI object it creates or selects is
 * released again before the constructor returns.
 */
using System;
using System.Drawing;
using System.Text;
using System.Drawing.Drawing2D;
using C1.Util.Win;
using C1.Util;

namespace C1.WPF.Pdf
{
    internal class PdfFontEUDC : PdfFont
    {
        internal PdfFontEUDC(Font font, string flnm) : base(string.Empty, false, null)
        {
            Font = font;
            FaceName = GetBaseFontName();
            _tm.otmSize = 212u;
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The size is 72000/DpiX points, e.g. 750 points at 96 DPI. That is 1000 pixels at
                // any DPI, so widths are measured on a 1000-pixel em.
                float rate = 72000f / g.DpiX;
                Font scFont = new Font(font.Name, rate, font.Style, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
                // A differing name means another family was substituted, so the unscaled original
                // is measured instead.
                if (font.Name != scFont.Name)
                {
                    scFont = (Font)font.Clone();
                }
                IntPtr ig = g.GetHdc();
                IntPtr fh = CreateFontHandle(scFont);
                IntPtr originalObj = Win32.SelectObject(ig, fh);

                // If the metrics call fails, no widths are measured and SetCharWidths is not
                // called.
                if (Win32.GetOutlineTextMetrics(ig, (uint)_tm.otmSize, ref _tm) != 0)
                {
                    Win32.TEXTMETRIC tm = _tm.otmTextMetrics;
                    // Widths stop at character code 255, e.g. a first char of 32 and a last char
                    // of 0xFFFF give 224 entries.
                    int last = Math.Min(255, tm.tmLastChar);
                    tm.tmLastChar = (char)last;
                    int[] awidth = new int[tm.tmLastChar - tm.tmFirstChar + 1];
                    // GetCharWidth32 fills the whole range in one call; the fallback measures each
                    // character's text extent one at a time.
                    if (Environment.OSVersion.Platform >= PlatformID.Win32NT)
                    {
                        Win32.GetCharWidth32(ig, tm.tmFirstChar, tm.tmLastChar, awidth);
                    }
                    else
                    {
                        Size txtSz = Size.Empty;
                        for (int i = 0; i < awidth.Length; i++)
                        {
                            string s = ((char)(tm.tmFirstChar + i)).ToString();
                            Win32.GetTextExtentPoint32(ig, s, 1, ref txtSz);
                            awidth[i] = txtSz.Width;
                        }
                    }
                    SetCharWidths(awidth);
                }

                // 埋め込みを確認する
                if ((_tm.otmfsType != 2u) && (_tm.otmfsType & 512u) == 0)
                {
                    // Reached only when otmfsType is not 2 and lacks the 512 bit. A subset that is
                    // invalid or not embeddable is dropped, leaving _fss null.
                    _fss = RawFontSubSet.GetFontSubSet(flnm);
                    _embedded = true;
                    if (_fss.IsInvalid || !_fss.CanEmbed)
                    {
                        _fss = null;
                    }
                }
                // オブジェクトの後始末
                Win32.SelectObject(ig, originalObj);
                // The original object was selected back first, so the font handle is out of the DC
                // before DeleteObject, and the HDC is released before the Graphics is disposed.
                g.ReleaseHdc(ig);
                scFont.Dispose();
                Win32.DeleteObject(fh);
            }
        }

        /// <summary>
        /// A bold italic font gives "/" plus the encoded name plus "-EUDC,BoldItalic". Underline
        /// and strikeout bits are masked off, and a regular font gets no suffix.
        /// </summary>
        internal override string GetBaseFontName()
        {
            StringBuilder result = new StringBuilder("/");
            result.Append(EncodeDBCS(Font.Name));
            result.Append("-EUDC");
            FontStyle rem = (Font.Style & (FontStyle.Bold | FontStyle.Italic));
            if (rem == (FontStyle.Bold | FontStyle.Italic))
                result.Append(",BoldItalic");
            else if ((rem & FontStyle.Bold) != 0)
                result.Append(",Bold");
            else if ((rem & FontStyle.Italic) != 0)
                result.Append(",Italic");
            return result.ToString();
        }
    }
}
