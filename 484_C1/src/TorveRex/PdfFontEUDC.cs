/*
 * Wraps a GDI font as a PdfFont whose subset data comes from the font file path flnm. The
 * constructor selects a DPI-adjusted copy of the font into a scratch device context. Through Win32
 * it reads outline text metrics and per-character widths, then loads a raw font subset when the
 * embedding flags allow it. The PDF base font name is the encoded font name with an "-EUDC" suffix
 * and a style tag.
 */
using System;

namespace C1.TorveRex
{
	// PdfFont for EUDC
	internal class PdfFontEUDC : PdfFont
	{
		internal PdfFontEUDC(System.Drawing.Font font, string flnm) : base(string.Empty, false, null)
		{
			// save font
			Font = font;

			// GetBaseFontName reads Font, so this must follow the assignment above.
			FaceName = GetBaseFontName();
			// otmSize carries the same 212 that GetOutlineTextMetrics is given below as the buffer
			// size of _tm.
			_tm.otmSize = 212u;
			using (var bmp = new System.Drawing.Bitmap(1, 1))
			using (var g = System.Drawing.Graphics.FromImage(bmp))
			{
				// adjust font size taking into account DPI (see #68022)
				float fontSize = 72000 / g.DpiX;
				// For example, at 96 DPI fontSize is 72000 / 96 = 750 points.
				var adjFont = new System.Drawing.Font(font.Name, fontSize, font.Style, System.Drawing.GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
				// A different name means another face was substituted, so measurements fall back
				// to a clone of the original font.
				if (font.Name != adjFont.Name) // TFS 76875
				{
					adjFont = (System.Drawing.Font)font.Clone();
				}
				IntPtr hdc = g.GetHdc();
				IntPtr hFont = CreateFontHandle(adjFont);
				IntPtr hFontOld = C1.Util.Win.Win32.SelectObject(hdc, hFont);
				if (C1.Util.Win.Win32.GetOutlineTextMetrics(hdc, 212u, ref _tm) != 0)
				{
					C1.Util.Win.Win32.TEXTMETRIC tm = _tm.otmTextMetrics;
					tm.tmLastChar = (char)Math.Min(255, tm.tmLastChar); // avoid glyph not found exception on MSGothic font when using surrogate char. 41259 76847 41282 41217 76913
					// For example, first char 32 and last 255 give 224 width slots.
					int[] widths = new int[tm.tmLastChar - tm.tmFirstChar + 1];
					// PlatformID values from 2 up take the single GetCharWidth32 call; lower
					// values measure each character with GetTextExtentPoint32.
					if ((int)Environment.OSVersion.Platform >= 2)
					{
						C1.Util.Win.Win32.GetCharWidth32(hdc, tm.tmFirstChar, tm.tmLastChar, widths);
					}
					else
					{
						System.Drawing.Size size = System.Drawing.Size.Empty;
						for (int i = 0; i < widths.Length; i++)
						{
							string ch = ((char)(tm.tmFirstChar + i)).ToString();
							C1.Util.Win.Win32.GetTextExtentPoint32(hdc, ch, 1, ref size);
							widths[i] = size.Width;
						}
					}
					SetCharWidths(widths);
				}

				// get embedded font subset (if possible)
				if (_tm.otmfsType != 0x2 &&
					(_tm.otmfsType & 0x200) == 0)
				{
					_fss = C1.Util.RawFontSubSet.GetFontSubSet(flnm);
					_embedded = true;
					if (_fss.IsInvalid || !_fss.CanEmbed)
					{
						_fss = null;
					}
				}

				// cleanup
				C1.Util.Win.Win32.SelectObject(hdc, hFontOld);
				// The old font is selected back before the DC is released and hFont deleted, since
				// GDI objects should not be deleted while still selected.
				g.ReleaseHdc(hdc);
				adjFont.Dispose();
				C1.Util.Win.Win32.DeleteObject(hFont);
			}
		}
		/// <summary>
		/// For example, a bold italic font yields "/&lt;encoded name&gt;-EUDC,BoldItalic"; the
		/// leading slash makes it a PDF name.
		/// </summary>
		internal override string GetBaseFontName()
		{
			var sb = new System.Text.StringBuilder("/");
			sb.Append(PdfFont.EncodeDBCS(Font.Name));
			sb.Append("-EUDC");
			if (Font.Bold && Font.Italic)
			{
				sb.Append(",BoldItalic");
			}
			else if (Font.Bold)
			{
				sb.Append(",Bold");
			}
			else if (Font.Italic)
			{
				sb.Append(",Italic");
			}
			return sb.ToString();
		}
	}
}
