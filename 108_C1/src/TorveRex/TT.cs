/*
 * Provides helpers for PDF output: the current culture's ANSI encoding, a PDF font that measures
 * an EUDC font through GDI and may load its file for embedding, and an image list written as an
 * XObject resource dictionary. The font constructor selects a scaled GDI font into a screen device
 * context, reads metrics and widths, then restores and frees the GDI objects.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Collections;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace C1.TorveRex
{
	internal class EncodingHelper
	{
		internal static Encoding GetAnsiEncoding()
		{
			// Any exception while reading the code page or creating its encoding falls back to
			// ASCII.
			try
			{
				int codePage = CultureInfo.CurrentCulture.TextInfo.ANSICodePage;
				return Encoding.GetEncoding(codePage);
			}
			catch
			{
				return Encoding.ASCII;
			}
		}
	}

	internal class EudcFont : PdfFont
	{
		// Ctors.
		internal EudcFont(Font font, string fileName) : base(String.Empty)
		{
			// remember the font
			_font = font;
			_fontName = BuildFontName();

			// assign to record
			this._otm.otmSize = 212;

			// create font matching this one exactly, in the display device, with points in CSS units
			using(Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				// An em of 1000 device pixels makes the measured widths thousandths of an em; at
				// 96 DPI this gives 750 points.
				float sz = 72f * 1000 / g.DpiX;
				Font fnt = new Font(font.Name, sz, font.Style, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
				if (font.Name != fnt.Name)
				{
					// try to workarond GDI problems when using registered family names
					fnt.Dispose();
					// The widths are then measured at the caller's font size instead of that
					// scale.
					fnt = font;
				}

				// get font widths
				IntPtr hdc	= g.GetHdc();
				IntPtr hfnt = fnt.ToHfont();
				IntPtr hfntOld = PdfFont.SelectObject(hdc, hfnt);

				// get character ranges
				PdfFont.CharRange range;
				if (PdfFont.GetOutlineTextMetrics(hdc, 212, ref this._otm) != 0)
				{
					range = this._otm.otmCharRange;
					// Entry i holds the width of character range.First + i.
					_widths = new int[range.Last - range.First + 1];
					if (Environment.OSVersion.Platform >= PlatformID.Win32NT)
					{
						PdfFont.GetCharWidth32(hdc, range.First, range.Last, _widths);
					}
					else
					{
						Size size = Size.Empty;
						for (int i = 0; i < _widths.Length; i++)
						{
							string text = ((char)(range.First + i)).ToString();
							PdfFont.GetTextExtentPoint32(hdc, text, 1, ref size);
							_widths[i] = size.Width;
						}
					}
				}

				// read/parse font file
				bool isTT = (this._otm.otmFlags & 1u) == 0u;
				// The whole font file is read only when bit 0 of otmFlags is clear.
				if (isTT)
				{
					FileStream fsIn = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
					_file = new byte[fsIn.Length];
					fsIn.Read(_file, 0, _file.Length);
					fsIn.Close();
					_gentbl = new FontEmbedding(this);
					_gentbl._genAll = true;
					_gentbl._ignorePostV3 = true;
					if (_gentbl._genGlyf || !_gentbl._genHmtx) _gentbl = null;
				}

				// clean-up
				PdfFont.SelectObject(hdc, hfntOld);
				PdfFont.DeleteObject(hfnt);
				g.ReleaseHdc(hdc);
				if (fnt != font) fnt.Dispose();
			}
		}

		// Overrides.
		internal override string BuildFontName()
		{
			StringBuilder sb = new StringBuilder("/");
			sb.Append(PdfFont.EncodeFontName(_font.Name));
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

	internal class XObjectList : System.Collections.ArrayList {
		internal PdfWriterBase writer;
		internal XObjectList(PdfWriterBase writer) {
			this.writer = writer;
		}
		public new PdfImageBase this[int index] {
			get {
				return (PdfImageBase)base[index];
			}
			set {
				base[index] = value;
			}
		}
		internal void WriteXObjects() {
			// An empty list writes nothing; images with _index 5 and 9 give /XObject << /I0 5 0 R
			// /I1 9 0 R >>.
			if (0 < Count) {
				this.writer.Write("/XObject <<", new object[0]);
				foreach (PdfImageBase my in this) {
					this.writer.Write(" /I{0} {1} 0 R", new object[] { IndexOf(my), my._index });
				}
				this.writer.Write(" >>\r\n", new object[0]);
			}
		}
	}
}
