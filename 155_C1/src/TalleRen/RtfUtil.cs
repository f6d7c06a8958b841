/*
 * Converts field content to and from RTF. RtfToPlainText reads RTF through a shared hidden
 * RichTextBox; EscapeRtf and EncodeUnicodeChars prepare plain or RTF text for writing; ImageToRTF
 * renders a field's picture into a \pict group as WMF or PNG hex. RenderImage and AlignRectangle
 * fit the picture inside the target size according to the field's scale and alignment.
 */
using System;
using System.Text;

using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.IO;

namespace C1.TalleRen
{
	internal class RtfUtil
	{
		static RichTextBox _rtf;
		/// <summary>
		/// The control is created on first use and reused by every caller; CreateControl forces its
		/// window handle to exist without showing it.
		/// </summary>
		static RichTextBox Rtf
		{
			get
			{ 
				if (_rtf == null)
				{
					lock (typeof(RtfUtil))
					{
						_rtf = new RichTextBox();
						_rtf.CreateControl();
					}
				}
				return _rtf;
			}
		}

		public static string RtfToPlainText(string text)
		{
			Font font = null;
			return RtfToPlainText(text, ref font);
		}
		/// <summary>
		/// Strings shorter than two characters come back unchanged. A document starting with {\rtf1
		/// is loaded directly; a fragment replaces a placeholder in the control's own RTF, so it is
		/// parsed inside a valid document in the given font. The first character's font is returned
		/// through font, and any exception is swallowed.
		/// </summary>
		public static string RtfToPlainText(string text, ref Font font)
		{
			if (text == null || text.Length < 2)
			{
				return text;
			}
			// Locking the shared control serializes all conversions.
			lock (Rtf)
			{
				try
				{
					text = EncodeUnicodeChars(text);
					if (text.StartsWith(@"{\rtf1"))
						_rtf.Rtf = text;
					else
					{
						if (font != null)
							_rtf.Font = font;
						_rtf.Text = "<X>";
						_rtf.SelectAll();
						_rtf.SelectedRtf = _rtf.SelectedRtf.Replace("<X>", text);
					}
					text = _rtf.Text;
					_rtf.Select(0, 1);
					font = _rtf.SelectionFont;
				}
				catch 
				{ }
			}
			return text;
		}
		public static string EscapeRtf(string text)
		{
			if (text == null || text.Length == 0)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				switch (c)
				{
					case '\\':
						sb.Append(@"\\"); break;
					case '{':
						sb.Append(@"\{"); break;
					case '}':
						sb.Append(@"\}"); break;
					case '\t':
						sb.Append("    "); break;
					default:
						if (c > '}')
							sb.AppendFormat(@"\u{0} ?", (int)c);
						else
							sb.Append(c);
						break;
				}
			}
			return sb.ToString();
		}
		/// <summary>
		/// Removes the first group that starts with record, through the matching brace found by
		/// counting depth: removing "{\info" from "a{\info{x}}b" leaves "ab". Returns false with
		/// text unchanged if record is absent or its braces never close.
		/// </summary>
		static bool RemoveRecord(string record, ref string text)
		{
			int index = text.IndexOf(record);
			if (index > -1)
			{
				int level = 0;
				for (int i = index; i < text.Length; i++)
				{
					char c = text[i];
					if (c == '{') level++;
					else if (c == '}') level--;
					if (level == 0)
					{
						int start = i + 1;
						text = text.Substring(0, index) + text.Substring(start, text.Length - start);
						return true;
					}
				}
			}
			return false;
		}
		public static string EncodeUnicodeChars(string text)
		{
			if (text == null || text.Length == 0)
				return string.Empty;
			// Only the first font, color and info groups are removed.
			RemoveRecord(@"{\fonttbl", ref text);
			RemoveRecord(@"{\colortbl", ref text);
            RemoveRecord(@"{\info", ref text);
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				if (c > '}')
					sb.AppendFormat(@"\u{0}?", (int)c);
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
		public static string ImageToRTF(Field f, Image img, double widthTw, double heightTw, RtfTargetEnum target)
		{
			if (f.PictureScale == PictureScaleEnum.Hide)
				return string.Empty;
			// On pre-NT Windows the metafile form is forced.
			if (Environment.OSVersion.Platform < PlatformID.Win32NT)
				target = RtfTargetEnum.MSWord;
			// 2880 twips at 96 DPI gives 192 px; both sizes are at least 1.
			int width = Utils.Round(widthTw * img.HorizontalResolution / 1440); // true image width in pixels
			int height = Utils.Round(heightTw * img.VerticalResolution / 1440);
			width = Math.Max(1, width);
			height = Math.Max(1, height);
			// Gives 2540 units per inch, hundredths of a millimetre: 1440 twips become 2540.
			int twipsPerPixelX = Utils.Round(widthTw / 1440 * 2540); // transform hi-res twips to lo-res 2540-twips
			int twipsPerPixelY = Utils.Round(heightTw / 1440 * 2540);
			StringBuilder sb = new StringBuilder();
			byte[] data; // image bits array
			if (target == RtfTargetEnum.MSWord)
			{
				Metafile mf = null;
				try
				{
					using (GraphicsHolder gh = GraphicsHolder.FromBitmap())
					using (MemoryStream msMeta = new MemoryStream())
					{
						IntPtr hdc = gh.Graphics.GetHdc();
						mf = new Metafile(msMeta, hdc, new Rectangle(0, 0, width, height), MetafileFrameUnit.Pixel);
						gh.Graphics.ReleaseHdc(hdc);
					}
					using (Graphics g = Graphics.FromImage(mf))
						RenderImage(g, f, img, width, height);
					IntPtr hEmf = mf.GetHenhmetafile();
					// as far as word understands only wmf format we have to convert emf to wmf
					uint wmfSize = GdipEmfToWmfBits(hEmf, 0, null, MM_ANISOTROPIC, EmfToWmfBitsFlagsNoXORClip);
					data = new byte[wmfSize];
					GdipEmfToWmfBits(hEmf, wmfSize, data, MM_ANISOTROPIC, EmfToWmfBitsFlagsNoXORClip);
					DeleteEnhMetaFile(hEmf);
				}
				finally
				{
					// close image/metafile to avoid "Object is busy" exception
					if (mf != null)
						mf.Dispose();
					mf = null;
				}
				sb.Append(@"{\pict\wmetafile8");
			}
			else
			{
				using (MemoryStream msImage = new MemoryStream())
				{
					using (Bitmap bmp = new Bitmap(width, height))
					{
						using (Graphics g = Graphics.FromImage(bmp))
							RenderImage(g, f, img, width, height);
						bmp.Save(msImage, ImageFormat.Png);
						data = msImage.ToArray();
					}
				}
				sb.Append(@"{\pict\pngblip");
			}
			// picwgoal and pichgoal give the display size in twips; each data byte follows as two
			// lowercase hex digits.
			sb.AppendFormat(@"\picw{0}\pich{1}\picwgoal{2}\pichgoal{3}", twipsPerPixelX, twipsPerPixelY, Utils.Round(widthTw), Utils.Round(heightTw));
			sb.Append(' ');
			for (int j = 0; j < data.Length; j++)
				sb.AppendFormat("{0:x2}", data[j]);
			data = null;
			sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// Stretch and barcodes fill the canvas, Tile repeats the image, Scale fits it keeping
		/// aspect ratio, and other modes keep the natural size; the result is aligned and clipped
		/// if it overflows.
		/// </summary>
		private static void RenderImage(Graphics g, Field f, Image img, int widthPx, int heightPx)
		{
			if (f.BarCode != BarCodeEnum.None || f.PictureScale == PictureScaleEnum.Stretch)
			{
				g.DrawImage(img, 0, 0, widthPx, heightPx);
				return;
			}
			else if (f.PictureScale == PictureScaleEnum.Tile)
			{
				using (TextureBrush tb = new TextureBrush(img, System.Drawing.Drawing2D.WrapMode.Tile))
					g.FillRectangle(tb, 0, 0, widthPx, heightPx);
				return;
			}
			Rectangle canvasBounds = new Rectangle(0, 0, widthPx, heightPx);
			Rectangle rc;
			if (f.PictureScale == PictureScaleEnum.Scale)
			{
				// Canvas 200x100 with image 400x400 gives scale 0.25 and a 100x100 rectangle,
				// which CenterMiddle moves by (50, 0).
				float scale = Math.Min((float)widthPx / img.Width, (float)heightPx / img.Height);
				rc = new Rectangle(0, 0, Utils.Round(img.Width * scale), Utils.Round(img.Height * scale));
			}
			else
				rc = new Rectangle(0, 0, img.Width, img.Height);
			rc = AlignRectangle(canvasBounds, rc, f._picAlign);
			if (canvasBounds.Contains(rc))
				g.DrawImage(img, rc);
			else
			{
				var gcopy = g.Save();
				g.IntersectClip(canvasBounds);
				g.DrawImage(img, rc);
				g.Restore(gcopy);
			}
		}
		/// <summary>
		/// Offsets rc by the free space; when rc is larger the offsets are negative and it moves up
		/// or left. Other alignments keep it top-left.
		/// </summary>
		static Rectangle AlignRectangle(Rectangle bounds, Rectangle rc, PictureAlignEnum align)
		{
			int dx = bounds.Width - rc.Width;
			int dy = bounds.Height - rc.Height;
			switch (align)
			{
				case PictureAlignEnum.LeftTop: break;
				case PictureAlignEnum.RightTop: rc.Offset(dx, 0); break;
				case PictureAlignEnum.CenterTop: rc.Offset(dx / 2, 0); break;
				case PictureAlignEnum.LeftMiddle: rc.Offset(0, dy / 2); break;
				case PictureAlignEnum.RightMiddle: rc.Offset(dx, dy / 2); break;
				case PictureAlignEnum.CenterMiddle: rc.Offset(dx / 2, dy / 2); break;
				case PictureAlignEnum.LeftBottom: rc.Offset(0, dy); break;
				case PictureAlignEnum.RightBottom: rc.Offset(dx, dy); break;
				case PictureAlignEnum.CenterBottom: rc.Offset(dx / 2, dy); break;
			}
			return rc;
		}
		const int MM_ANISOTROPIC = 8;
		const int EmfToWmfBitsFlagsNoXORClip = 4;
		[DllImport("gdiplus.dll")]
		private static extern uint GdipEmfToWmfBits(
			IntPtr hEmf,
			uint bufferSize,
			[In, Out] byte[] buffer,
			int mappingMode,
			int flags);
		[DllImport("gdi32.dll")]
		private static extern uint DeleteEnhMetaFile(IntPtr hEmf);
	}
}
