using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace C1.TorveRex
{
	/// <summary>
	/// Implements a Windows RichTextBox control.
	/// </summary>
	internal class RtfTextBox : RichTextBox
	{

		#region Constructors

		//------------------------------------------------------------------------
		/// <summary>
		/// Creates a new RtfTextBox.
		/// </summary>
		public RtfTextBox()
		{
		}
		#endregion

		#region Private Methods

		//------------------------------------------------------------------------
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(
			bool disposing)
		{
			// The base disposes the window first, and only then is msftedit.dll freed, because the
			// RichEdit50W window class comes from that library and must outlive the window.
			base.Dispose(disposing);
			m_utils.Dispose();
			if (m_libModule != IntPtr.Zero)
				FreeLibrary(m_libModule);
		}
		#endregion

		#region Utility Methods

		//------------------------------------------------------------------------
		/// <summary>
		/// Creates a RichTextBox given a text, a font, and a brush.
		/// </summary>
		/// <param name="text">Text to fill the rich text box.</param>
		/// <param name="font">Font used to draw the text.</param>
		/// <param name="brush">Brush used to draw the text (only SolidBrush supported).</param>
		/// <returns>A RichTextBox filled with RTF text.</returns>
		public static RtfTextBox FromText(
			string text,
			Font font,
			Brush brush)
		{
			RtfTextBox richTxt = new RtfTextBox();

			// correct quotes everywhere
			text = FixQuotes(text);

			// handle plain text
			if (!text.StartsWith(@"{\rtf1"))
			{
				richTxt.Clear();
				if (brush is SolidBrush)
					richTxt.ForeColor = ((SolidBrush)brush).Color;
				if (font != null)
					richTxt.Font = font;
				// A placeholder is formatted with the control's font and color, and the text is
				// then spliced into the RTF the control produces, so the plain text carries that
				// formatting.
				richTxt.Text = "<X>";
				richTxt.SelectAll();
				richTxt.SelectedRtf = richTxt.SelectedRtf.Replace("<X>", text);
			}

			// handle rtf text
			else
			{
				richTxt.Rtf = text;
			}

			// done
			return richTxt;
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Gets the height of a RichTextBox when drawn at the given width.
		/// </summary>
		/// <param name="width">Width of the RichTextBox.</param>
		/// <returns>Height of the RichTextBox.</returns>
		internal float HeightForWidth(float width)
		{
			RectangleF rc = RectangleF.Empty;
			rc.Width = width;
			// The zero height does not matter here, because measure-only mode replaces the bottom
			// with a large fixed bound.
			rc.Height = MeasureHeight(m_utils.CreateHdc(), rc, true);
			return rc.Height;
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Gets a Metafile with the drawing of the RichTextBox.
		/// </summary>
		/// <param name="sz">Size of the RichTextBox.</param>
		/// <param name="startChar">Index of the first character to render.</param>
		/// <param name="lastCharIndex">Index of the last character rendered.</param>
		/// <returns>A Metafile with the drawing of the RichTextBox.</returns>
		internal System.Drawing.Imaging.Metafile CreateMetafile(SizeF sz, int startChar, out int lastCharIndex)
		{
			// create Metafile
			System.Drawing.Imaging.Metafile mf = null;

			// create destination rectangle
			RectangleF rc = new RectangleF(PointF.Empty, sz);

			// get info from current image
			mf = new System.Drawing.Imaging.Metafile(m_utils.CreateHdc(), rc,
				MetafileFrameUnit.Point, EmfType.EmfOnly);
			// Output drawn through this HDC is recorded into the metafile, and the HDC is released
			// before the Graphics is disposed.
			using (Graphics g = Graphics.FromImage(mf))
			{
				IntPtr hdc = g.GetHdc();
				MeasureText(hdc, rc, false, startChar, out lastCharIndex);
				g.ReleaseHdc(hdc);
			}

			// done
			return mf;
		}

		/// <summary>
		/// Gets the height that RichTextBox wants to have, for a given width.
		/// </summary>
		internal float MeasureHeight(IntPtr hdc, RectangleF rc, bool measureOnly)
		{
			int from;
			return MeasureText(hdc, rc, measureOnly, 0, out from);
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Gets the height that a RichTextBox wants to have, for a given width.
		/// </summary>
		/// <param name="rc">Destination rectangle.</param>
		/// <param name="hdc">Device context to be checked.</param>
		/// <param name="measureOnly">true to measure the text without drawing it.</param>
		/// <param name="startChar">Index of the first character to render.</param>
		/// <param name="lastCharIndex">Index of the last character rendered.</param>
		/// <returns>The height that the RichTextBox wants to have, for the given width.</returns>
		internal float MeasureText(IntPtr hdc, RectangleF rc, bool measureOnly, int startChar, out int lastCharIndex)
		{
			// convert from pixels to TWIPs
			rc.X *= 20;
			// The multiplication by 20 treats the values as points (1 point = 20 twips), which
			// matches the point frame used by CreateMetafile; a width of 300 becomes 6000.
			rc.Y *= 20;
			rc.Width *= 20;
			rc.Height *= 20;

			// create structure to pass to API
			FormatRange fr = new FormatRange();
			// Layout is computed for the same device it is drawn on.
			fr.Hdc = fr.HdcTarget = hdc;
			fr.Rect.Left = (int)rc.X;
			fr.Rect.Top = (int)rc.Y;
			fr.Rect.Right = (int)rc.Right;
			// When only measuring, a 720000-twip bottom (36000 after dividing by 20) lets all the
			// text lay out, and the control moves Rect.Bottom up to where the text actually ends.
			fr.Rect.Bottom = measureOnly ? 720000 : (int)rc.Bottom;
			fr.PageRect = fr.Rect;

			// Starting from startChar lets a caller continue on the next page from the index
			// returned for the previous one; a CharMax of -1 formats through the end of the text.
			fr.CharMin = startChar;
			fr.CharMax = -1;

			// format text
			float h = GetHeight(ref fr, measureOnly, out lastCharIndex);

			// done
			return h / 20;	// convert TWIPs back to pixels
		}

		//------------------------------------------------------------------------
		private static string FixQuotes(string text)
		{
			// Text that is not RTF is returned unchanged.
			if (!PdfWriterBase.IsRtf(text))
				return text;
			bool fFoundUniCode = false;
			StringBuilder rtfTextBuilder = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				int nChar = text[i];
				if (nChar > 126)
				{
					if (fFoundUniCode)
					{
						rtfTextBuilder.AppendFormat(@"u{0}?", nChar);
						fFoundUniCode = false;
					}
					else
						rtfTextBuilder.AppendFormat(@"\u{0}?", nChar);
				}
				else
				{
					rtfTextBuilder.Append((char)nChar);
					// RTF backslash is used to escape next rtf sequence
					fFoundUniCode = (nChar == '\\' && !fFoundUniCode);
				}
			}
			return rtfTextBuilder.ToString();
		}

		#endregion

		#region DLL functions

		/// <summary>
		/// Helper used to obtain a reference device context.
		/// </summary>
		private global::Metafile.Util.DeviceContext m_utils = new global::Metafile.Util.DeviceContext(true);

		/// <summary>
		/// Is extended rich edit library loaded
		/// </summary>
		private IntPtr m_libModule = IntPtr.Zero;

		[System.Runtime.InteropServices.DllImport("USER32.DLL", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, ref FormatRange lParam);
		[System.Runtime.InteropServices.DllImport("USER32.DLL", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

		[System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr LoadLibrary(string libname);

		[System.Runtime.InteropServices.DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
		private static extern bool FreeLibrary(IntPtr hModule);

		#endregion

		#region Interop for RTF

		//========================================================================
		// Public Win32 structures

		/// <summary>
		/// Used for defining rich text regions.
		/// </summary>
		private struct NativeRect
		{
			internal int Left;
			internal int Top;
			internal int Right;
			internal int Bottom;
		}

		/// <summary>
		/// Structure containing data to be passed to formatting functions.
		/// </summary>
		private struct FormatRange
		{
			internal IntPtr Hdc;
			internal IntPtr HdcTarget;
			internal NativeRect Rect;
			internal NativeRect PageRect;
			internal int CharMin;
			internal int CharMax;
		};

		//========================================================================
		// Windows messages
		private const int WM_USER = 1024;
		private const int WS_EX_TRANSPARENT = 32;
		private const int EM_FORMATRANGE = 1081;
		private const int EM_SETTYPOGRAPHYOPTIONS = 1226;
		private const int TO_ADVANCEDTYPOGRAPHY = 1;

		//========================================================================
		// Public stuff for RTF rendering

		/// <summary>
		/// Extends the window creator to load msftedit.dll if it is available.
		/// </summary>
		/// <returns>Create params for the window.</returns>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= WS_EX_TRANSPARENT;
				// When msftedit.dll loads, its RichEdit50W class is used; otherwise the base class
				// name is kept.
				m_libModule = LoadLibrary("msftedit.dll");
				if (m_libModule != IntPtr.Zero)
					cp.ClassName = "RichEdit50W";
				return cp;
			}
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Extends HandleCreated event to turn on advanced typography.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			// turn on the RichEdit's advanced typography
			SendMessage(this.Handle, EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
			base.OnHandleCreated(e);
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Formats Text as an image (WYSIWYG).
		/// </summary>
		/// <param name="fmtRange">Formatting parameters.</param>
		/// <param name="measureOnly">Calculates bounds if true, renders image if false.</param>
		/// <param name="lastCharIndex">Index of the last character rendered.</param>
		/// <returns>The height of the formatted text.</returns>
		private int GetHeight(ref FormatRange fmtRange, bool measureOnly, out int lastCharIndex)
		{
			// A wParam of 0 only measures and 1 renders. EM_FORMATRANGE returns the index after
			// the last character that fits and updates Rect.Bottom. The follow-up call with 0
			// releases the control's cached formatting data.
			int wparam = (measureOnly) ? 0 : 1;

			// Format the text
			lastCharIndex = SendMessage(this.Handle, EM_FORMATRANGE, wparam, ref fmtRange);

			// Deselect range
			SendMessage(this.Handle, EM_FORMATRANGE, 0, 0);

			// return the height
			return (fmtRange.Rect.Bottom - fmtRange.Rect.Top);
		}

		#endregion
	}
}
