using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;

namespace C1.TorveRex
{
	// simple wrapper around RichEditBox control used to parse strings as Rtf
	internal class PdfRtf : RichTextBox
	{
		[DllImport("USER32.DLL", CharSet=CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, ref FORMATRANGE lParam);
		[DllImport("USER32.DLL", CharSet=CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, int lParam);

		const int WM_USER = 0x400; 
		const int WS_EX_TRANSPARENT = 0x00000020;
		const int EM_FORMATRANGE = WM_USER + 57;
		const int EM_SETTYPOGRAPHYOPTIONS = (WM_USER + 202);
		const int TO_ADVANCEDTYPOGRAPHY = 0x00000001;

		struct RECT
		{
			internal int left;
			internal int top;
			internal int right;
			internal int bottom;
		}
		struct FORMATRANGE
		{
			internal IntPtr hdc;
			internal IntPtr hdcTarget;
			internal RECT rc;
			internal RECT rcPage;
			internal int cpMin;
			internal int cpMax;
		}

		ReferenceDC _refDC = new ReferenceDC(true);

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			_refDC.Dispose();
		}

		public static PdfRtf Create(string text, Font font, Brush brush)
		{
			var rtf = new PdfRtf();
			text = EncodeRtfChars(text);
			// Text that is already a full RTF document is used as is; font and brush are then
			// ignored.
			if (text.StartsWith(@"{\rtf1"))
				rtf.Rtf = text;
			else
			{
				rtf.Clear();
				// Only a SolidBrush supplies a color; any other brush leaves the default text
				// color.
				if (brush is SolidBrush)
					rtf.ForeColor = ((SolidBrush)brush).Color;
				if (font != null)
					rtf.Font = font;

				// the next bit was rather tricky; it turns out that if you set Text
				// to a string that contains RTF specifications (using \b to specify
				// bold for example), you end up with the literal \b instead of 
				// the desired formatting.

				// To work around this stupidity we use SelectedRtf to assign the
				// text specified by the user.
				rtf.Text = "<X>";
				rtf.SelectAll();
				rtf.SelectedRtf = rtf.SelectedRtf.Replace("<X>", text);
			}
			return rtf;
		}

		public PdfRtf()
		{

		}

		internal float GetTextHeight(float width)
		{
			RectangleF rc = RectangleF.Empty;
			rc.Width = width;
			rc.Height = RenderTo(_refDC.Hdc, rc, true);
			return rc.Height;
		}

		internal Metafile CreateMetafile(SizeF sz)
		{
			Metafile mf = null;
			RectangleF rc = new RectangleF(PointF.Empty, sz);
			mf = new Metafile(_refDC.Hdc, rc, MetafileFrameUnit.Point, EmfType.EmfOnly);
			using (Graphics g = Graphics.FromImage(mf))
			{
				IntPtr hdc = g.GetHdc();
				RenderTo(hdc, rc, false);
				g.ReleaseHdc(hdc);
			}
			return mf;
		}

		internal float RenderTo(IntPtr hdc, RectangleF rc, bool measure)
		{
			// RichEdit works in twips, 20 per point: a width of 72 points becomes 1440.
			rc.X *= 20f;
			rc.Y *= 20f;
			rc.Width *= 20f;
			rc.Height *= 20f;

			FORMATRANGE fmt = new FORMATRANGE();
			fmt.hdc = fmt.hdcTarget = hdc;
			fmt.rc.left = (int)rc.X;
			fmt.rc.top = (int)rc.Y;
			fmt.rc.right = (int)rc.Right;
			// When measuring, a 36000-point bottom keeps long text from being cut short.
			fmt.rc.bottom = measure ? 720000 : (int)rc.Bottom;
			fmt.rcPage = fmt.rc;
			fmt.cpMin = 0;
			// A cpMax of -1 formats through to the end of the text.
			fmt.cpMax = -1;

			float ret = FormatRange(ref fmt, measure);
			return ret / 20f;
		}

		// TalleRen regular expression encodes all non-ascii chars so we need to 
		// decode this string for RichEdit since it doesn't understand unicode
		// escapes. The best we can do here is to keep chars in 0-127 range;
		// non-ascii chars will be aproximated to some similar looking char on the
		// user's pdf reader.
		private static string EncodeRtfChars(string text)
		{
			if (!TorveRexDocumentBase.EncodeAsUnicode(text))
				return text;

			bool was92 = false;	// 92 == '\\'
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				int ch = text[i];
				if (ch <= 126) // can't print DEL char so we except 126 instead of 127
					b.Append((char)ch);
				else
				{
					if (was92)
					{
						b.AppendFormat("u{0}?", ch);
						was92 = false;
					}
					else
						b.AppendFormat(@"\u{0}?", ch);
				}
				was92 = ch == 92 && !was92;	// handles \\u991
			}
			return b.ToString();
		}
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle = cp.ExStyle | WS_EX_TRANSPARENT;
				return cp;
			}
		}
		protected override void OnHandleCreated(EventArgs e)
		{
			SendMessage(Handle, EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
			base.OnHandleCreated(e);
		}
		private int FormatRange(ref FORMATRANGE fmt, bool measure)
		{
			// A wParam of 0 only lays out the text; 1 also draws it.
			int wparam = measure ? 0 : 1;
			SendMessage(Handle, EM_FORMATRANGE, wparam, ref fmt);
			// A null range frees the control's cached formatting data and must follow each
			// formatting call.
			SendMessage(Handle, EM_FORMATRANGE, 0, 0);
			return fmt.rc.bottom - fmt.rc.top;
		}
	}
}
