using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using C1.Util;
using C1.Util.Win;

#if WINFX
using System.Windows;
#if XPS
namespace System.Windows.Documents.Pdf
#else
namespace C1.WPF.TorveRex
#endif
#else
namespace C1.TorveRex
#endif
{
	internal class PdfFontEUDC : PdfFont
	{
		internal PdfFontEUDC(Font font, string flnm) : base(string.Empty)
		{
			_font = font;
			_szBase = GetBaseFontName();

			_tm.otmSize = 212;

			using (Bitmap img = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(img))
			{
				float k = 72000.0f / g.DpiX;

				Font f = new Font(font.Name, k, font.Style, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
				if (font.Name != f.Name)
					f = (Font)font.Clone();

				IntPtr dc = g.GetHdc();
				IntPtr fnt = CreateFontHandle(f);
				IntPtr sfnt = Win32.SelectObject(dc, fnt);

                if (Win32.GetOutlineTextMetrics(dc, 212, ref _tm) != 0)
                {
                    Win32.TEXTMETRIC tm;

                    tm = _tm.otmTextMetrics;
                    tm.tmLastChar = (char)Math.Min(255, (int)tm.tmLastChar);
                    _charWidths = new int[tm.tmLastChar - tm.tmFirstChar + 1];

                    if ((int)Environment.OSVersion.Platform >= 2) // true for NT-based and CE
                    {
                        Win32.GetCharWidth32(dc, tm.tmFirstChar, tm.tmLastChar, _charWidths);
                    }
                    else
                    {
                        Size size = Size.Empty;
                        for (int i = 0; i < _charWidths.Length; i++)
                        {
                            string szCh = ((char)(tm.tmFirstChar + i)).ToString();
                            Win32.GetTextExtentPoint32(dc, szCh, 1, ref size);
                            _charWidths[i] = size.Width;
                        }
                    }
                }

				bool embeddable = (_tm.otmfsType != 0x0002) &&		// Restricted License embedding
								  ((_tm.otmfsType & 0x0200) == 0);	// Bitmap embedding only
				if (embeddable)
				{
					_fss = RawFontSubSet.GetFontSubSet(flnm);
					_embedded = _eudc = true;

					if (_fss.IsInvalid || !_fss.CanEmbed)
						_fss = null;
				}

				Win32.SelectObject(dc, sfnt);
				g.ReleaseHdc(dc);
				f.Dispose();
				Win32.DeleteObject(fnt);
			}
		}

		internal override string GetBaseFontName()
		{
			StringBuilder sb = new StringBuilder("/");

			sb.Append(EncodeDBCS(_font.Name));
			sb.Append("-EUDC");

			if (_font.Bold && _font.Italic)
				sb.Append(",BoldItalic");
			else if (_font.Bold)
				sb.Append(",Bold");
			else if (_font.Italic)
				sb.Append(",Italic");

			return sb.ToString();
		}
	}
}
