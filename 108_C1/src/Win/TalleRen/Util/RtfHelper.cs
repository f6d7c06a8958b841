/*
 * Measures and draws plain or RTF text with a given style onto a Graphics object, using a
 * RichTextBox subclass and the EM_FORMATRANGE message. Each public method first calls SetText to
 * load the string, font and, when drawing, color and alignment into the control. It then formats
 * through MeasureRange or RenderRange, which both call FormatRange. FormatRange converts the pixel
 * rectangle to twips, sends EM_FORMATRANGE with the Graphics device context, and converts the
 * resulting height back to pixels. DrawString measures first when vertical alignment is not Near,
 * so it can move the rectangle down.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Win.TalleRen.Util
{
#region ** RTF Helper

	internal class RtfHelper : RichTextBox
	{
		#region ** fields

		/// <summary>
		/// Field order and types must match the native layout, because these structs are passed by
		/// ref to SendMessage and marshalled as they are.
		/// </summary>
		private struct RECT
		{
			internal Int32 left;
			internal Int32 top;
			internal Int32 right;
			internal Int32 bottom;
		}

		private struct FORMATRANGE
		{
			internal IntPtr hdc;
			internal IntPtr hdcTarget;
			internal RECT rc;
			internal RECT rcPage;
			internal int cpMin;
			internal int cpMax;
		}

		private const int MAX_TAB_STOPS = 32;

		/// <summary>
		/// The ByValArray of MAX_TAB_STOPS ints keeps the native inline tab array, so
		/// Marshal.SizeOf gives the size the control expects in cbSize.
		/// </summary>
		private struct PARAFORMAT2
		{
			internal int cbSize;
			internal uint dwMask;
			internal short wNumbering;
			internal short wReserved;
			internal int dxStartIndent;
			internal int dxRightIndent;
			internal int dxOffset;
			internal short wAlignment;
			internal short cTabCount;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_TAB_STOPS)]
			internal int[] rgxTabs;
			internal int dySpaceBefore;
			internal int dySpaceAfter;
			internal int dyLineSpacing;
			internal short sStyle;
			internal byte bLineSpacingRule;
			internal byte bOutlineLevel;
			internal short wShadingWeight;
			internal short wShadingStyle;
			internal short wNumberingStart;
			internal short wNumberingStyle;
			internal short wNumberingTab;
			internal short wBorderSpace;
			internal short wBorderWidth;
			internal short wBorders;
		}

		private const int WM_USER = 0x0400;
		private const int EM_FORMATRANGE = WM_USER + 57;
		private const int EM_SETBKGNDCOLOR = WM_USER + 67;
		private const int EM_SETTYPOGRAPHYOPTIONS = WM_USER + 202;
		private const int EM_SETPARAFORMAT = WM_USER + 71;
		private const int PFM_ALIGNMENT = 0x00000008;
		private const int SCF_SELECTION = 0x0001;
		private const int TO_ADVANCEDTYPOGRAPHY = 1;

		internal enum RtfAlign
		{
			Left = 1,
			Right = 2,
			Center = 3,
			Justify = 4,
		};

		/// <summary>
		/// Cached value only; the getter returns what was last assigned and does not query the
		/// control.
		/// </summary>
		private RtfAlign _align = RtfAlign.Left;
		private StringAlignment _verticalAlign = StringAlignment.Near;

		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, uint wMsg, int wParam, int lParam);
		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern int SendMessageFormatRange(IntPtr hWnd, uint wMsg, int wParam, ref FORMATRANGE lParam);
		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern int SendMessageParaFormat(IntPtr hWnd, int wMsg, int wParam, ref PARAFORMAT2 lParam);
		#endregion

		#region ** ctor

		public RtfHelper()
			: base()
		{
		}
		#endregion

		#region ** public interface

		internal RtfAlign TextAlign
		{
			get { return _align; }
			// Assigning sends messages through this.Handle, so the native control is used at once
			// and all current text is realigned.
			set { _align = value; SetTextAlign(value); }
		}
		internal StringAlignment VerticalAlign
		{
			get { return _verticalAlign; }
			set { _verticalAlign = value; }
		}
		internal SizeF MeasureString(Graphics g, Styles.Style s, string str, int startIndex, float width)
		{
			// A height of 500000 pixels leaves the layout practically unbounded, so the measured
			// height depends only on the text and the width.
			var rc = new Rectangle(0, 0, (int)width, 500000);
			SetText(str, s, true);
			int height, nextChar;
			MeasureRange(g, rc, startIndex, out height, out nextChar);
			// The width returned is the requested width, not the width the text actually uses.
			return new SizeF(width, height);
		}
		internal SizeF MeasureString(Graphics g, Styles.Style s, string str, int startIndex)
		{
			return MeasureString(g, s, str, startIndex, 1000);
		}
		internal void DrawString(Graphics g, Styles.Style s, string str, int startIndex, Rectangle rc)
		{
			SetText(str, s, false);
			int deltaY = 0;
			// Example: rc.Height 100 and text height 40 give deltaY 60 for Far and 30 for Center;
			// text taller than rc gives a negative value, clamped to 0 so drawing starts at the
			// top.
			if (VerticalAlign != StringAlignment.Near)
			{
				int height, chars;
				MeasureRange(g, rc, startIndex, out height, out chars);
				deltaY = rc.Height - height;
				if (VerticalAlign == StringAlignment.Center) deltaY /= 2;
				if (deltaY < 0) deltaY = 0;
			}
			rc.Offset(0, deltaY);
			RenderRange(g, rc, startIndex);
		}
		internal int GetFittedChars(Graphics g, Styles.Style s, string str, int startIndex, Rectangle rc)
		{
			SetText(str, s, false);
			int height, nextChar;
			MeasureRange(g, rc, startIndex, out height, out nextChar);
			// nextChar is the index of the first character that did not fit, so startIndex 10 and
			// nextChar 25 mean 15 characters fit.
			return nextChar - startIndex;
		}
		#endregion

		#region ** private stuff

		private void SetText(string str, Styles.Style s, bool measuring)
		{
			if ((bool)s.GetAttribute("Rtf"))
			{
				// A full RTF document replaces the control's content, and its own fonts are kept.
				if (str.StartsWith("{\\rtf1"))
				{
					this.Rtf = str;
				}
				else
				{
					// inject text into existing RTF
					Text = "<X>";
					SelectAll();
					// The placeholder is swapped inside the selection's RTF markup, so str is
					// inserted as RTF code, not as literal text.
					SelectedRtf = SelectedRtf.Replace("<X>", str);
					// set style like bold/italics
					this.Font = (Font)s.GetAttribute("Font");
				}
			}
			else
			{
				// normal text
				this.Text = str;
				this.Font = (Font)s.GetAttribute("Font");
			}

			// Measuring skips color and alignment, so a measurement uses whatever alignment the
			// last DrawString left in the control.
			if (!measuring)
			{
				this.ForeColor = ((SolidBrush)s.GetAttribute("ForeColor")).Color;
				switch ((Styles.AlignHorzEnum)s.GetAttribute("AlignHorz"))
				{
					case Styles.AlignHorzEnum.Near: this.TextAlign = RtfAlign.Left; break;
					case Styles.AlignHorzEnum.Far: this.TextAlign = RtfAlign.Right; break;
					case Styles.AlignHorzEnum.Center: this.TextAlign = RtfAlign.Center; break;
					case Styles.AlignHorzEnum.Justify: this.TextAlign = RtfAlign.Justify; break;
					// General maps to Left; a vertical value not listed below leaves VerticalAlign
					// unchanged.
					case Styles.AlignHorzEnum.General: this.TextAlign = RtfAlign.Left; break;
				}
				switch ((Styles.AlignVertEnum)s.GetAttribute("AlignVert"))
				{
					case Styles.AlignVertEnum.Top: this.VerticalAlign = StringAlignment.Near; break;
					case Styles.AlignVertEnum.Center: this.VerticalAlign = StringAlignment.Center; break;
					case Styles.AlignVertEnum.Bottom: this.VerticalAlign = StringAlignment.Far; break;
				}
			}
		}

		private void SetTextAlign(RtfAlign align)
		{
			// turn on advanced typography (required for alignment)
			SendMessage(this.Handle, EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
			// set alignment
			PARAFORMAT2 fmt = new PARAFORMAT2();
			// dwMask limits the change to wAlignment, so the other zeroed fields are ignored by
			// the control.
			fmt.cbSize = Marshal.SizeOf(fmt);
			fmt.dwMask = PFM_ALIGNMENT;
			fmt.wAlignment = (short)align;
			// The message targets the selection (SCF_SELECTION), so selecting all applies the
			// alignment to every paragraph.
			this.SelectAll();
			SendMessageParaFormat(this.Handle, EM_SETPARAFORMAT, SCF_SELECTION, ref fmt);
		}
		private void RenderRange(Graphics g, Rectangle rc, int startIndex)
		{
			int noHeight, noChars;
			FormatRange(g, rc, startIndex, false, out noHeight, out noChars);
		}
		private void MeasureRange(Graphics g, Rectangle rc, int startIndex, out int height)
		{
			int noChars;
			FormatRange(g, rc, startIndex, true, out height, out noChars);
		}
		private void MeasureRange(Graphics g, Rectangle rc, int startIndex, out int height, out int nextChar)
		{
			FormatRange(g, rc, startIndex, true, out height, out nextChar);
		}
		private void FormatRange(Graphics g, Rectangle rc, int startIndex, bool measure, out int height, out int nextChar)
		{
			// convert range to twips
			rc.X = (int)((rc.X * 1440) / g.DpiX);
			// There are 1440 twips per inch, so 100 pixels at 96 DPI become 1500 twips.
			rc.Y = (int)((rc.Y * 1440) / g.DpiY);
			rc.Width = (int)((rc.Width * 1440) / g.DpiX);
			rc.Height = (int)((rc.Height * 1440) / g.DpiY);

			// use device context
			IntPtr hdc = g.GetHdc();

			// prepare format range struct
			FORMATRANGE fmt = new FORMATRANGE();
			// Using the same DC as render and target device lays the text out with the metrics of
			// the surface it is drawn on.
			fmt.hdc = fmt.hdcTarget = hdc;
			fmt.rc.left = rc.X;
			fmt.rc.top = rc.Y;
			fmt.rc.right = (int)rc.Right;
			fmt.rc.bottom = (int)rc.Bottom;
			fmt.rcPage = fmt.rc;
			fmt.cpMin = startIndex;
			// A cpMax of -1 formats from cpMin to the end of the text.
			fmt.cpMax = -1;

			// send it to the control
			nextChar = SendMessageFormatRange(this.Handle, EM_FORMATRANGE, (measure) ? 0 : 1, ref fmt);

			// release resources
			SendMessage(this.Handle, EM_FORMATRANGE, 0, 0);
			// ReleaseHdc must pair with GetHdc before the Graphics is used again.
			g.ReleaseHdc(hdc);

			// return height in logical pixels
			height = (int)(((fmt.rc.bottom - fmt.rc.top) * g.DpiY) / 1440d);
		}
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x20;  // WS_EX_TRANSPARENT
				return cp;
			}
		}
		#endregion
	}
#endregion
}
