/*
 * Formula token of kind Shared2 holding a zero-based row and column, read and written as two
 * unsigned 16-bit values after the base data and displayed with the row made one-based. Row and
 * column shifts move the stored position only when the shift begins at or before it.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    internal class SharedToken : UnionToken
    {
        int _row, _column;
        public SharedToken(Workbook Excel) : base(Excel) { }

        public int Row { get { return _row; } set { _row = value; } }
        public int Column { get { return _column; } set { _column = value; } }

        public override int GetSize() { return 5; }
        public override TokenKind GetTokenType() { return TokenKind.Shared2; }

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
            return string.Format("Shared {0}{1}", CellAddress.ToColumnName(_column), _row + 1);
        }

        internal override void ShiftRows(Worksheet wb, int beginIndex, int count)
        {
            // A null sheet, a negative start or a zero count leaves the position unchanged.
            if (wb == null || beginIndex < 0 || count == 0) return;

            // Count may be negative; a row at or after beginIndex moves, e.g. row 5 with
            // beginIndex 3 and count 2 becomes 7, while row 2 stays.
            if (beginIndex <= this._row)
                this._row += count;
        }

        internal override void ShiftColumns(Worksheet wb, int beginIndex, int count)
        {
            if (wb == null || beginIndex < 0 || count == 0) return;

            if (beginIndex <= this._column)
                this._column += count;
        }
    }
}
