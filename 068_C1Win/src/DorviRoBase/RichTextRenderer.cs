using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase
{
	#region RichTextRenderer
	/// <summary>
	/// Renders rich text content by means of a hidden RichTextBox.
	/// </summary>
	internal class RichTextRenderer : System.IDisposable
	{
		internal const int EmFormatRange = 1081;

		// Defines rectangle in twips
		[StructLayout(LayoutKind.Sequential)]
			private struct TwipsRect 
		{
			public int Left; 
			public int Top; 
			public int Right; 
			public int Bottom;
		}

		//Defines character range
		[StructLayout(LayoutKind.Sequential)]
		private struct CharRange 
		{
			public int Min; 
			public int Max;
		}

		//Defines FORMATRANGE information
		[StructLayout(LayoutKind.Sequential)]
		private struct FormatRangeData
		{ 
			public IntPtr Hdc;		   // Actual DC to draw on
			public IntPtr HdcTarget;   // Target DC for determining text formatting
			public TwipsRect PageRect;	   // Region to draw to (in twips)
			public TwipsRect PrintRect;	   // Region of the whole page (in twips)
			public CharRange CharRange;     // Range of text to draw
		}

		[DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto)]
		static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref FormatRangeData lp);

		[DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

		private FormatRangeData fmtRange;
		private RichTextBox m_tb = null;

		/// <summary>
		/// Creates an <see cref="RichTextRenderer"/>
		/// </summary>
		public RichTextRenderer()
		{
			fmtRange.CharRange.Min = 0;
			// A range from 0 to -1 selects the whole text.
			fmtRange.CharRange.Max = -1;
		}

		/// <summary>
		/// Disposes this <see cref="RichTextRenderer"/>
		/// </summary>
		public void Dispose()
		{
			if(m_tb != null)
			{
				m_tb.Dispose();
				m_tb = null;
			}
		}
		
		RichTextBox tb
		{
			get
			{
				if(m_tb == null)
				{
					m_tb = new RichTextBox();
				}
				return m_tb;
			}
		}

		/// <summary>
		/// RTB background color.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return tb.BackColor;
			}
			set
			{
				// Transparent is ignored. Any other partly transparent color is made opaque,
				// because the box is given only alpha 255.
				if(value != Color.Transparent)
				{
					if(value.A != 255)
					{
						tb.BackColor = Color.FromArgb(255, value);
					}
					else
					{
						if(tb.BackColor != value)
						{
							tb.BackColor = value;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Rtf content
		/// </summary>
		public string Rtf
		{
			get
			{
				return tb.Rtf;
			}
			set
			{
				if(tb.Rtf != value)
				{
					tb.Rtf = value;
				}
			}
		}

		#region MeasureTextHeight function
		/// <summary>
		/// Computes the text height for a given width.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> object to use.</param>
		/// <param name="fixedWidth">The fixed width to use.</param>
		/// <returns>Desired height.</returns>
		public int MeasureTextHeight(Graphics g, int fixedWidth)
		{
			Graphics grf = null;
			int result = 0;
			try
			{
				grf = tb.CreateGraphics();
				fmtRange.PageRect.Left = 0;
				// 1440 twips make one inch. For example, 200 px at 96 DPI gives 1440*200/96 = 3000
				// twips.
				fmtRange.PageRect.Right = (int)(1440 * fixedWidth / (double)grf.DpiX);
				fmtRange.PageRect.Top = 0;
				// The height allowed for layout is capped at 14400 twips, which is 10 inches.
				fmtRange.PageRect.Bottom = 14400;
				fmtRange.PrintRect = fmtRange.PageRect;
				IntPtr hdc = (IntPtr) grf.GetHdc();
				fmtRange.Hdc = hdc;
				fmtRange.HdcTarget = hdc;
				// A wParam of 0 lays the text out without drawing it.
				SendMessage(tb.Handle, EmFormatRange, 0, ref fmtRange);
				grf.ReleaseHdc(hdc);
				// The measured height is read back from PageRect.Bottom and turned into pixels.
				// For example, 2880 twips at 96 DPI gives 192 px.
				result = (int)((double)fmtRange.PageRect.Bottom * (double)grf.DpiY / (double)1440);
			}
			finally
			{
				if(grf != null)
				{
					grf.Dispose();
				}
			}
			return result;
		}
		#endregion

		#region FormatRange function
		/// <summary>
		/// Draws the text at given rectangular band.
		/// </summary>
		/// <param name="g"><see cref="Graphics"/> object to use.</param>
		/// <param name="left">The X coordinate.</param>
		/// <param name="top">The Y coordinate.</param>
		/// <param name="widthd">Rectangular band width.</param>
		/// <param name="heightd">Rectangular band height.</param>
		public void FormatRange(Graphics g, int left, int top, int widthd, int heightd)
		{
			// The target band is turned from device pixels to twips using the DPI of the
			// destination surface.
			fmtRange.PageRect.Left = (int) (1440 * left / g.DpiX);
			fmtRange.PageRect.Right = (int) (1440 * (left + widthd) / g.DpiX);
			fmtRange.PageRect.Top = (int) (1440 * top / g.DpiY);
			fmtRange.PageRect.Bottom = (int) (1440 * (top + heightd) / g.DpiY);
			fmtRange.PrintRect = fmtRange.PageRect;
			IntPtr hdc = (IntPtr) g.GetHdc();
			fmtRange.Hdc = hdc;
			fmtRange.HdcTarget = hdc;
			// A wParam of 1 draws the text onto the HDC. That HDC must stay acquired until
			// ReleaseHdc.
			SendMessage(tb.Handle, EmFormatRange, 1, ref fmtRange);
			g.ReleaseHdc(hdc);
		}
		#endregion

		#region DrawRichText function
		/// <summary>
		/// Draws the text at given rectangular band.
		/// </summary>
		/// <param name="g"><see cref="Graphics"/> object to use.</param>
		/// <param name="left">The X coordinate.</param>
		/// <param name="top">The Y coordinate.</param>
		/// <param name="widthd">Rectangular band width.</param>
		/// <param name="heightd">Rectangular band height.</param>
		public void DrawRichText(Graphics g, int left, int top, int widthd, int heightd)
		{
			// A zero or negative size draws nothing.
			if(widthd <= 0 || heightd <= 0)
			{
				return;
			}
			Metafile mf = null;
			Graphics gg = null;
			Graphics gc = null;
			IntPtr hdc1 = IntPtr.Zero;
			try
			{
				gc = tb.CreateGraphics();
				hdc1 = gc.GetHdc();
				// A metafile of the band's size is created against the text box's DC. That DC is
				// released at once, before another Graphics draws into the metafile.
				mf = new Metafile(hdc1,new Rectangle(0, 0, widthd, heightd), MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
				if(gc != null)
				{
					if(hdc1 != IntPtr.Zero)
					{
						gc.ReleaseHdc(hdc1);
						hdc1 = IntPtr.Zero;
					}
					gc.Dispose();
					gc = null;
				}
				gg = Graphics.FromImage(mf);
				fmtRange.PageRect.Left = (int) (0);
				fmtRange.PageRect.Right = (int) (1440 * (widthd) / gg.DpiX);
				fmtRange.PageRect.Top = (int) (0);
				fmtRange.PageRect.Bottom = (int) (1440 * (heightd) / gg.DpiY);
				fmtRange.PrintRect = fmtRange.PageRect;
				IntPtr hdc = (IntPtr) gg.GetHdc();
				fmtRange.Hdc = hdc;
				fmtRange.HdcTarget = hdc;
				// The text is drawn at the metafile's origin, and the whole metafile is then drawn
				// into the band on g.
				SendMessage(tb.Handle, EmFormatRange, 1, ref fmtRange);
				gg.ReleaseHdc(hdc);
				if(gg != null)
				{
					gg.Dispose();
					gg = null;
				}
				g.DrawImage(mf, left, top, widthd, heightd);
			}
			catch
			{
			}
			finally
			{
				if(gc != null)
				{
					if(hdc1 != IntPtr.Zero)
					{
						gc.ReleaseHdc(hdc1);
						hdc1 = IntPtr.Zero;
					}
					gc.Dispose();
				}
				if(gg != null)
				{
					gg.Dispose();
				}
				if(mf != null)
				{
					mf.Dispose();
				}
			}
		}
		#endregion

		#region ReleaseFormatCache function
		/// <summary>
		/// Releases the format cache of the helper RichTextBox
		/// </summary>
		public void ReleaseFormatCache()
		{
			// EM_FORMATRANGE with a null lParam frees the formatting data that the control has
			// cached.
			SendMessage(tb.Handle, EmFormatRange, 0, IntPtr.Zero);
		}
		#endregion
	}
	#endregion
}
