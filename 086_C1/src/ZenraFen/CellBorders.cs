/*
 * Holds the line style and color of a cell's left, right, top and bottom edges plus a diagonal,
 * and converts them to and from two packed 32-bit words in a BIFF stream. Read splits the words
 * into 4-bit edge styles, a 7-bit diagonal style and 7-bit color indexes, and turns each index
 * into a Color through SellaRex2. Write reverses this, so a value that goes through Write and then
 * Read comes back unchanged as long as each field fits its bit width. A color index of 0 stands
 * for a fully transparent color in both directions.
 */
using System.Drawing;

using C1.ZenraFen;

namespace C1.ZenraFen
{
	internal sealed class CellBorders
	{
		private BorderStyle2 left;
		private BorderStyle2 right;
		private BorderStyle2 top;
		private BorderStyle2 bottom;
		private Color leftColor;
		private Color rightColor;
		private Color topColor;
		private Color bottomColor;
		/// <summary>
		/// Kept in memory only; neither Read nor Write packs or unpacks this field.
		/// </summary>
		private DiagonalBorder diagonalStyle;
		private BorderStyle2 diagonal;
		private Color diagonalColor;

		public CellBorders()
		{
		}

		public BorderStyle2 Left()
		{
			return this.left;
		}

		public void SetLeft(BorderStyle2 value)
		{
			this.left = value;
		}

		public BorderStyle2 Right()
		{
			return this.right;
		}

		public void SetRight(BorderStyle2 value)
		{
			this.right = value;
		}

		public BorderStyle2 Top()
		{
			return this.top;
		}

		public void SetTop(BorderStyle2 value)
		{
			this.top = value;
		}

		public BorderStyle2 Bottom()
		{
			return this.bottom;
		}

		public void SetBottom(BorderStyle2 value)
		{
			this.bottom = value;
		}

		public Color LeftColor()
		{
			return this.leftColor;
		}

		public void SetLeftColor(Color value)
		{
			this.leftColor = value;
		}

		public Color RightColor()
		{
			return this.rightColor;
		}

		public void SetRightColor(Color value)
		{
			this.rightColor = value;
		}

		public Color TopColor()
		{
			return this.topColor;
		}

		public void SetTopColor(Color value)
		{
			this.topColor = value;
		}

		public Color BottomColor()
		{
			return this.bottomColor;
		}

		public void SetBottomColor(Color value)
		{
			this.bottomColor = value;
		}

		public DiagonalBorder DiagonalStyle()
		{
			return this.diagonalStyle;
		}

		public void SetDiagonalStyle(DiagonalBorder value)
		{
			this.diagonalStyle = value;
		}

		public BorderStyle2 Diagonal()
		{
			return this.diagonal;
		}

		public void SetDiagonal(BorderStyle2 value)
		{
			this.diagonal = value;
		}

		public Color DiagonalColor()
		{
			return this.diagonalColor;
		}

		public void SetDiagonalColor(Color value)
		{
			this.diagonalColor = value;
		}

		/// <summary>
		/// First word: bits 0-3 left, 4-7 right, 8-11 top and 12-15 bottom style, then bits 16-22
		/// left and 23-29 right color index. Second word: bits 0-6 top color, 7-13 bottom color,
		/// 14-20 diagonal style and 21-27 diagonal color. For example, first = 0x00820021 gives
		/// left style 1, right style 2, left index 2 and right index 1.
		/// </summary>
		internal void Read(BiffReader reader)
		{
			uint first = reader.ReadUInt32();
			uint second = reader.ReadUInt32();
			this.SetLeft((BorderStyle2) ((byte) (first & 15L)));
			this.SetRight((BorderStyle2) ((byte) ((first & 240L) >> 4)));
			this.SetTop((BorderStyle2) ((byte) ((first & 3840L) >> 8)));
			this.SetBottom((BorderStyle2) ((byte) ((first & 61440L) >> 12)));
			int leftIndex = (int) ((first & 0x7f0000L) >> 16);
			int rightIndex = (int) ((first & 0x3f800000L) >> 23);
			int topIndex = (int) (second & 0x7fL);
			int bottomIndex = (int) ((second & 0x3f80L) >> 7);
			// An index of 0 becomes transparent white (alpha 0); any other index goes through
			// SellaRex2.IndexToColor.
			this.SetLeftColor((leftIndex > 0) ? SellaRex2.IndexToColor(leftIndex) : Color.FromArgb(0, 0xff, 0xff, 0xff));
			this.SetRightColor((rightIndex > 0) ? SellaRex2.IndexToColor(rightIndex) : Color.FromArgb(0, 0xff, 0xff, 0xff));
			this.SetTopColor((topIndex > 0) ? SellaRex2.IndexToColor(topIndex) : Color.FromArgb(0, 0xff, 0xff, 0xff));
			this.SetBottomColor((bottomIndex > 0) ? SellaRex2.IndexToColor(bottomIndex) : Color.FromArgb(0, 0xff, 0xff, 0xff));
			this.SetDiagonal((BorderStyle2) ((byte) ((second & 0x1fc000L) >> 14)));
			int diagonalIndex = (int) ((second & 0xfe00000L) >> 21);
			this.SetDiagonalColor((diagonalIndex > 0) ? SellaRex2.IndexToColor(diagonalIndex) : Color.FromArgb(0, 0xff, 0xff, 0xff));
		}

		/// <summary>
		/// Transparent colors are written as index 0, which Read maps back to transparent white.
		/// Nothing masks the values before they are ORed in, so edge styles must fit in 4 bits and
		/// the diagonal style and color indexes in 7 bits, or they spill into the next field.
		/// </summary>
		internal void Write(BiffWriter writer)
		{
			int leftIndex = !SellaRex2.IsTransparent(this.LeftColor()) ? SellaRex2.ColorToIndex(this.LeftColor()) : 0;
			int rightIndex = !SellaRex2.IsTransparent(this.RightColor()) ? SellaRex2.ColorToIndex(this.RightColor()) : 0;
			int topIndex = !SellaRex2.IsTransparent(this.TopColor()) ? SellaRex2.ColorToIndex(this.TopColor()) : 0;
			int bottomIndex = !SellaRex2.IsTransparent(this.BottomColor()) ? SellaRex2.ColorToIndex(this.BottomColor()) : 0;
			int diagonalIndex = !SellaRex2.IsTransparent(this.DiagonalColor()) ? SellaRex2.ColorToIndex(this.DiagonalColor()) : 0;
			uint first = (uint) ((byte) this.Left());
			first = first | (uint) (((byte) this.Right()) << 4);
			first = first | (uint) (((byte) this.Top()) << 8);
			first = first | (uint) (((byte) this.Bottom()) << 12);
			first = first | (uint) (leftIndex << 16);
			first = first | (uint) (rightIndex << 23);
			uint second = (uint) topIndex;
			second = second | (uint) (bottomIndex << 7);
			second = second | (uint) (((byte) this.Diagonal()) << 14);
			second = second | (uint) (diagonalIndex << 21);
			writer.WriteUInt32(first);
			writer.WriteUInt32(second);
		}
	}
}
