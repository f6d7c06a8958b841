/*
 * Measures and paints rich text by sending EM_FORMATRANGE to a RichTextBox that is created on
 * demand and never shown, and that holds the RTF and background color. Callers set Rtf and
 * BackColor first. They then call GetHeight to learn the pixel height for a given width, and Draw
 * or DrawThroughMetafile to paint into a Graphics. All three reuse one FormatRange: its character
 * range stays fixed to the whole text, while its rectangles and device contexts are rewritten on
 * each call in twips at 1440 per inch. CleanUp asks the control to free the formatting data it
 * keeps between these messages.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase
{
	internal class RtfRenderer : IDisposable
	{
		private RichTextBox _rtb;

		/// <summary>
		/// Reused for every EM_FORMATRANGE call; because it is passed by reference, the control
		/// writes its results back into this struct.
		/// </summary>
		private FormatRange _fr;

		internal const int EM_FORMATRANGE = 1081;

		[StructLayout(LayoutKind.Sequential)]
		private struct CharRange
		{
			public int CpMin;

			public int CpMax;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct FormatRange
		{
			public IntPtr Hdc;

			public IntPtr HdcTarget;

			public Rect Rect;

			public Rect RectPage;

			public CharRange CharRange;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct Rect
		{
			public int Left;

			public int Top;

			public int Right;

			public int Bottom;
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref FormatRange lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

		public RtfRenderer()
		{
			_fr.CharRange.CpMin = 0;
			// CpMin 0 with CpMax -1 selects the whole text, and no later code changes this range.
			_fr.CharRange.CpMax = -1;
		}

		public void Dispose()
		{
			if (_rtb != null)
			{
				_rtb.Dispose();
				_rtb = null;
			}
		}

		/// <summary>
		/// Built on first use; Dispose releases it, and a later access builds a new, empty control.
		/// </summary>
		private RichTextBox RichTextBox
		{
			get
			{
				if (_rtb == null)
				{
					_rtb = new RichTextBox();
				}
				return _rtb;
			}
		}

		public System.Drawing.Color BackColor
		{
			get
			{
				return RichTextBox.BackColor;
			}
			set
			{
				// Transparent is ignored and any other partial alpha is dropped, so FromArgb(128,
				// Color.Red) is stored as opaque red.
				if (value != System.Drawing.Color.Transparent)
				{
					if (value.A != 255)
					{
						RichTextBox.BackColor = System.Drawing.Color.FromArgb(255, value);
					}
					else if (RichTextBox.BackColor != value)
					{
						RichTextBox.BackColor = value;
					}
				}
			}
		}

		public string Rtf
		{
			get
			{
				return RichTextBox.Rtf;
			}
			set
			{
				// Skipping an identical assignment avoids making the control parse the same RTF
				// again.
				if (RichTextBox.Rtf != value)
				{
					RichTextBox.Rtf = value;
				}
			}
		}

		public int GetHeight(Graphics g, int width)
		{
			Graphics graphics = null;
			int bottom = 0;
			try
			{
				graphics = RichTextBox.CreateGraphics();
				_fr.Rect.Left = 0;
				// Measures against the control's own DPI rather than the passed Graphics: a width
				// of 480 at 96 DPI gives 7200 twips.
				_fr.Rect.Right = (int)(1440 * width / graphics.DpiX);
				_fr.Rect.Top = 0;
				// 14400 twips, ten inches at 1440 per inch, caps the measured height; wParam 0
				// below lays the text out without drawing it.
				_fr.Rect.Bottom = 14400;
				_fr.RectPage = _fr.Rect;
				IntPtr hdc = graphics.GetHdc();
				_fr.Hdc = hdc;
				_fr.HdcTarget = hdc;
				SendMessage(RichTextBox.Handle, 1081, 0, ref _fr);
				graphics.ReleaseHdc(hdc);
				// The control leaves the bottom of the laid-out text in Rect.Bottom, which is
				// turned back into pixels: 720 twips at 96 DPI gives 48.
				bottom = (int)((float)_fr.Rect.Bottom * graphics.DpiY / 1440f);
			}
			finally
			{
				if (graphics != null)
				{
					graphics.Dispose();
				}
			}
			return bottom;
		}

		public void Draw(Graphics g, int x, int y, int width, int height)
		{
			// At 96 DPI, x 96 and width 192 give Left 1440 and Right 4320 twips; wParam 1 in the
			// message makes the control draw into g.
			_fr.Rect.Left = (int)(1440 * x / g.DpiX);
			_fr.Rect.Right = (int)(1440 * (x + width) / g.DpiX);
			_fr.Rect.Top = (int)(1440 * y / g.DpiY);
			_fr.Rect.Bottom = (int)(1440 * (y + height) / g.DpiY);
			_fr.RectPage = _fr.Rect;
			IntPtr hdc = g.GetHdc();
			_fr.Hdc = hdc;
			_fr.HdcTarget = hdc;
			SendMessage(RichTextBox.Handle, 1081, 1, ref _fr);
			g.ReleaseHdc(hdc);
		}

		public void DrawThroughMetafile(Graphics g, int x, int y, int width, int height)
		{
			System.Drawing.Imaging.Metafile metafile = null;
			Graphics graphics = null;
			Graphics graphics2 = null;
			IntPtr intPtr = IntPtr.Zero;
			// Zero or negative sizes return before any device context or metafile is created.
			if (width <= 0 || height <= 0)
			{
				return;
			}
			try
			{
				graphics2 = RichTextBox.CreateGraphics();
				intPtr = graphics2.GetHdc();
				metafile = new System.Drawing.Imaging.Metafile(intPtr, new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.MetafileFrameUnit.Pixel, System.Drawing.Imaging.EmfType.EmfPlusOnly);
				// The reference context is released as soon as the metafile exists, and the
				// variables are cleared so the finally block does not release it twice.
				if (graphics2 != null)
				{
					if (intPtr != IntPtr.Zero)
					{
						graphics2.ReleaseHdc(intPtr);
						intPtr = IntPtr.Zero;
					}
					graphics2.Dispose();
					graphics2 = null;
				}
				graphics = Graphics.FromImage(metafile);
				_fr.Rect.Left = (int)(0f / graphics.DpiX);
				_fr.Rect.Right = (int)(1440 * width / graphics.DpiX);
				_fr.Rect.Top = (int)(0f / g.DpiY);
				_fr.Rect.Bottom = (int)(1440 * height / graphics.DpiY);
				_fr.RectPage = _fr.Rect;
				IntPtr hdc = graphics.GetHdc();
				_fr.Hdc = hdc;
				_fr.HdcTarget = hdc;
				SendMessage(RichTextBox.Handle, 1081, 1, ref _fr);
				graphics.ReleaseHdc(hdc);
				// Disposing the metafile's Graphics ends recording, which must happen before the
				// metafile is drawn onto g.
				if (graphics != null)
				{
					graphics.Dispose();
					graphics = null;
				}
				g.DrawImage(metafile, x, y, width, height);
			}
			catch
			{
			}
			finally
			{
				if (graphics2 != null)
				{
					if (intPtr != IntPtr.Zero)
					{
						graphics2.ReleaseHdc(intPtr);
						intPtr = IntPtr.Zero;
					}
					graphics2.Dispose();
				}
				if (graphics != null)
				{
					graphics.Dispose();
				}
				if (metafile != null)
				{
					metafile.Dispose();
				}
			}
		}

		/// <summary>
		/// An EM_FORMATRANGE with a null lParam frees the formatting data the control has cached.
		/// </summary>
		public void CleanUp()
		{
			SendMessage(RichTextBox.Handle, 1081, 0, IntPtr.Zero);
		}
	}
}
