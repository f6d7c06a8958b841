/*
 * Holds a cell's fill pattern and its foreground and background colors, and converts them to and
 * from two 16-bit words in a BIFF stream; Read and Write are mirror images of each other.
 */
using System.Drawing;

using C1.ZenraFen;

namespace C1.ZenraFen
{
	internal sealed class CellFill
	{
		private FillPattern pattern;
		private Color foregroundColor;
		private Color backgroundColor;

		public CellFill()
		{
		}

		public FillPattern Pattern()
		{
			return this.pattern;
		}

		public void SetPattern(FillPattern value)
		{
			this.pattern = value;
		}

		public Color ForegroundColor()
		{
			return this.foregroundColor;
		}

		public void SetForegroundColor(Color value)
		{
			this.foregroundColor = value;
		}

		public Color BackgroundColor()
		{
			return this.backgroundColor;
		}

		public void SetBackgroundColor(Color value)
		{
			this.backgroundColor = value;
		}

		internal void Read(BiffReader reader)
		{
			// The pattern is in bits 10-15 of the first word. The second word holds the background
			// index in bits 0-6 and the foreground index in bits 7-13, so colorBits 0x0185 gives
			// foreground 3 and background 5.
			ushort patternBits = reader.ReadUInt16();
			ushort colorBits = reader.ReadUInt16();
			this.SetPattern((FillPattern) ((short) ((patternBits & 64512) >> 10)));
			int foregroundIndex = (colorBits & 16256) >> 7;
			int backgroundIndex = colorBits & 127;
			this.SetForegroundColor((foregroundIndex > 0) ? SellaRex2.IndexToColor(foregroundIndex) : Color.FromArgb(0, 0xff, 0xff, 0xff));
			this.SetBackgroundColor((backgroundIndex > 0) ? SellaRex2.IndexToColor(backgroundIndex) : Color.FromArgb(0, 0xff, 0xff, 0xff));
		}

		internal void Write(BiffWriter writer)
		{
			// Transparent colors are written as index 0, which Read maps back to transparent
			// white. The low ten bits of the first word are always written as zero.
			int foregroundIndex = !SellaRex2.IsTransparent(this.ForegroundColor()) ? SellaRex2.ColorToIndex(this.ForegroundColor()) : 0;
			int backgroundIndex = !SellaRex2.IsTransparent(this.BackgroundColor()) ? SellaRex2.ColorToIndex(this.BackgroundColor()) : 0;
			ushort patternBits = (ushort) ((short) this.Pattern() << 10);
			ushort colorBits = (ushort) backgroundIndex;
			colorBits |= (ushort) (foregroundIndex << 7);
			writer.WriteUInt16(patternBits);
			writer.WriteUInt16(colorBits);
		}
	}
}
