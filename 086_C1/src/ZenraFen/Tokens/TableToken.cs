/*
 * Formula token of kind Table2 that stores a zero-based row and column as two unsigned 16-bit
 * values after the base data; Write truncates each to 16 bits, and the display shows the row plus
 * one, so row 0 appears as 1 after the column name.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
	internal class TableToken : UnionToken
	{
		int _row, _column;
		public TableToken(Workbook  Excel):base(Excel) {}

		public int Row { get { return _row; } set { _row = value; } }
		public int Column { get { return _column; } set { _column = value; } }

		public override TokenKind GetTokenType() { return TokenKind.Table2; }
		public override int GetSize() { return 5; }

		public override void Read(BinaryReader br)
		{
            base.Read(br);
			_row = br.ReadUInt16();
			_column = br.ReadUInt16();
		}

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write((UInt16)_row);
            bw.Write((UInt16)_column);
        }

		public override string ToDisplayString()
		{
			return string.Format("Table {0}{1}", CellAddress.ToColumnName(_column), _row + 1);
		}
	}
}
