/*
 * Builds a font description for an end-user-defined-character font: it derives a face name from
 * the given Font, selects a scaled copy into a screen device context to read outline text metrics
 * and per-character widths, and, unless the metrics' type flags rule it out, reads the file at
 * path into memory and parses it with TrueTypeReader. A failed parse leaves the reader null. The
 * device context, font handle and scaled copy are released before the constructor returns.
 */
using System;
using System.Drawing;
using System.Text;

using System.IO;
#pragma warning disable 1591

namespace C1.TorveRex
{
    internal class EudcFont : GdiFontBase
    {
        internal EudcFont(Font font, string path)
            : base(string.Empty)
        {
            _font = font;
            _name = this.BuildEudcFaceName();

            // init native structures:
            _textMetrics.otmSize = 212;

            // init font and device context:
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // At 96 DPI this is 750 points, which is 1000 pixels, so the metrics and widths
                // come out in units of 1000 per em.
                float size = 72000f / g.DpiX;
                Font f = new Font(font.Name, size, font.Style, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
                // fallback if font carves string in font name (Comic Sans MS):
                if (font.Name != f.Name)
                {
                    f.Dispose();
                    f = font;
                }
                IntPtr hdc = g.GetHdc();
                IntPtr hf = f.ToHfont();
                IntPtr oldFont = GdiFontBase.SelectObject(hdc, hf);
                // get font metrics:
                if (GdiFontBase.GetOutlineTextMetrics(hdc, 212, ref _textMetrics) != 0)
                {
                    // get character widths:
                    GdiFontBase.GlyphRange fontRange = _textMetrics.otmRC;
                    // One entry per character code in the range; for example, First 32 and Last
                    // 126 gives 95 entries.
                    _widths = new int[fontRange.Last - fontRange.First + 1];
                    // NT-based systems fill the whole range in one call; others measure each
                    // character separately.
                    if (Environment.OSVersion.Platform >= PlatformID.Win32NT)
                    {
                        GdiFontBase.GetCharWidth32(hdc, fontRange.First, fontRange.Last, _widths);
                    }
                    else
                    {
                        Size size1 = Size.Empty;
                        for (int i = 0; i < _widths.Length; i++)
                        {
                            string ch = ((char)(fontRange.First + i)).ToString();
                            GdiFontBase.GetTextExtentPoint32(hdc, ch, 1, ref size1);
                            _widths[i] = size1.Width;
                        }
                    }
                }
                // Loading is skipped when the type flags equal exactly 2 or include bit 0x200.
                bool eucd = _textMetrics.otmfsType != 2u && (_textMetrics.otmfsType & 0x200u) == 0u;
                if (eucd)
                {
                    FileStream strm = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    _fontData = new byte[strm.Length];
                    strm.Read(_fontData, 0, _fontData.Length);
                    strm.Close();

                    // make sure the font can be embedded
                    _cmc = new TrueTypeReader(this);
                    _cmc.unicode = _cmc.subTable = true;
                    // A reader that reports an error or fails to parse is discarded, so a null
                    // _cmc means the file data is not used.
                    if (_cmc.hasError || !_cmc.Parse())
                        _cmc = null;
                }

                // cleanup DC:
                GdiFontBase.SelectObject(hdc, oldFont);
                g.ReleaseHdc(hdc);
                // Only the scaled copy is disposed here; the caller's font is not.
                if (f != font)
                {
                    f.Dispose();
                }
                GdiFontBase.DeleteObject(hf);
            }
        }
        /// <summary>
        /// For a bold, non-italic font this yields "/" plus the escaped name plus "-EUDC,Bold".
        /// </summary>
        internal override string BuildEudcFaceName()
        {
            StringBuilder name = new StringBuilder("/");
            name.Append(GdiFontBase.Escape(_font.Name));
            name.Append("-EUDC");
            if (_font.Bold && _font.Italic)
            {
                name.Append(",BoldItalic");
            }
            else if (_font.Bold)
            {
                name.Append(",Bold");
            }
            else if (_font.Italic)
            {
                name.Append(",Italic");
            }
            return name.ToString();
        }
    }
}
