/*
 * Builds one font-table entry from a System.Drawing.Font. It queries the font's outline text
 * metrics through GDI, picks the RTF family control word from the pitch-and-family byte, then adds
 * \fcharset and the font name. A font read from RTF keeps whatever children were parsed instead.
 * Every named child is indexed, and each entry ends with ';' when written.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.C1Rtf.Objects
{
    /// <summary>
    /// Represents font table elements.
    /// 
    /// Example
    ///		{\fonttbl{\f0 Times New Roman;}}
    /// </summary>
    internal class RtfFont : RtfContainer
    {
		#region ** fields

		/// <summary>
		/// A shared 1x1 bitmap supplies a device context for measuring; the lock in the constructor
		/// serialises its use.
		/// </summary>
		private static Bitmap measureBitmap = new Bitmap(1, 1);
		private Win32Native.OutlineTextMetrics metrics;

		#endregion

		#region ** public contructor

		internal RtfFont(string name, Font font)
			: base(name, font)
		{
			// The same Size value is passed to GetOutlineTextMetrics as the buffer length, so it
			// must be set before the call.
			metrics.Size = 212;

			lock (measureBitmap)
			{
				using (Graphics g = Graphics.FromImage(measureBitmap))
				{
					// The face is recreated at 72000 / DpiX points. At 96 DPI that is 750 points,
					// about 1000 pixels.
					using (Font lf = new Font(font.Name, 72000 / g.DpiX, font.Style, GraphicsUnit.Point))
					{
						// Handles are released in reverse order: the old font is reselected before
						// the created one is deleted, and the DC is released last.
						nint hdc = g.GetHdc();
						nint hFont = lf.ToHfont();
						nint hOldFont = Win32Native.SelectObject(hdc, hFont);
						Win32Native.GetOutlineTextMetrics(hdc, (int)metrics.Size, ref metrics);
						Win32Native.SelectObject(hdc, hOldFont);
						Win32Native.DeleteObject(hFont);
						g.ReleaseHdc(hdc);
					}
				}
			}

			// The high nibble of PitchAndFamily selects the family: 16 gives \froman, 32 \fswiss,
			// 48 \fmodern, 64 \fscript and 80 \fdecor. Any other family gives \ftech when CharSet
			// is 2, else \fnil.
			Clear();
			//\fnil         Unknown or default fonts.  
			//\froman       Roman, proportionally spaced serif fonts.  
			//\fswiss       Swiss, proportionally spaced sans serif fonts.  
			//\fmodern      Fixed-pitch serif and sans serif fonts.  
			//\fscript      Script fonts.  
			//\fdecor       Decorative fonts.
			//\ftech        TechNote
			if ((this.metrics.TextMetrics.PitchAndFamily & 0xF0) == 16)
			{
				Add(new RtfControlWord("froman"));
			}
			else if ((this.metrics.TextMetrics.PitchAndFamily & 0xF0) == 32)
			{
				Add(new RtfControlWord("fswiss"));
			}
			else if ((this.metrics.TextMetrics.PitchAndFamily & 0xF0) == 48)
			{
				Add(new RtfControlWord("fmodern"));
			}
			else if ((this.metrics.TextMetrics.PitchAndFamily & 0xF0) == 64)
			{
				Add(new RtfControlWord("fscript"));
			}
			else if ((this.metrics.TextMetrics.PitchAndFamily & 0xF0) == 80)
			{
				Add(new RtfControlWord("fdecor"));
			}
			else if (this.metrics.TextMetrics.CharSet == 2)
			{
				Add(new RtfControlWord("ftech"));
			}
			else
			{
				Add(new RtfControlWord("fnil"));
			}
			Add(new RtfNumericControl("fcharset", this.metrics.TextMetrics.CharSet));

			// font name
			this.ActiveItem.HasSpace = true;
			// HasSpace on the \fcharset control added just before separates it from the name,
			// giving e.g. \fswiss\fcharset0 Arial.
			Add(new TextRun(font.Name));
		}
		internal RtfFont(RtfReader br)
		{
			this.Read(br);
		}
		#endregion

		#region ** property

		public Font Font
		{
			get
			{
				return (Font)tagValue;
			}
		}

		/// <summary>
		/// Defaults to 12 when no fs child exists; the setter replaces any earlier fs entry through
		/// SetItem.
		/// </summary>
		public int FontSize
		{
			get
			{
				return (int)GetValue("fs", 12);
			}
			set
			{
				SetItem(new RtfNumericControl("fs", value));
			}
		}

		/// <summary>
		/// Only the face name and family name are compared, not size or style, so SetFont accepts a
		/// bold or resized variant of the same face.
		/// </summary>
		internal bool IsSameFont(Font font)
		{
			return this.Font != null &&
				font.Name.Equals(this.Font.Name) &&
				font.FontFamily.Name.Equals(this.Font.FontFamily.Name);
		}

		internal void SetFont(Font font)
		{
			if (!IsSameFont(font))
				throw new ArgumentException();
			tagValue = font;
		}

		#region ** IRtfObject

		protected internal override bool IsUnique
		{
			get
			{
				return true;
			}
		}

		protected internal override bool HasSemicolon
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		#endregion

		#endregion

		#region ** RtfCollection

		/// <summary>
		/// A nested group starting with \* becomes an RtfDestination, and any other becomes a
		/// NestedGroup. Each is added before being returned.
		/// </summary>
		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			switch (name)
			{
				case "*":
					RtfDestination foot = new RtfDestination(reader);
					Add(foot);
					return foot;

				default:
					NestedGroup element = new NestedGroup(reader);
					Add(element);
					return element;
			}
		}

		#endregion

		#region ** RtfElement

		// Read from input stream
		public override void Read(RtfReader br)
		{
			base.Read(br);
		}

		public override void Write(RtfWriter bw)
		{
			base.Write(bw);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		#endregion

		#region ** cast operator

		public static implicit operator Font(RtfFont rtfFont)
		{
			return rtfFont.Font;
		}

		#endregion
	}
}
