/*
 * Function-style token that refers to a table cell through a zero-based row and column, each
 * stored as an unsigned 16-bit value and printed in A1 style. Unlike the shared formula token, it
 * does not shift on row or column insertion.
 */
using System.IO;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class TableToken : FunctionToken
{
    private int _row;
    private int _col;

    public TableToken(C1XLBook book) : base(book) { }

    public int Row
    {
        get { return _row; }
        set { _row = value; }
    }

    public int Column
    {
        get { return _col; }
        set { _col = value; }
    }

    public override TokenType Kind
    {
        get { return TokenType.Tbl; }
    }

    public override int ByteSize
    {
        get { return 5; }
    }

    public override void ReadBody(BinaryReader br)
    {
        base.ReadBody(br);
        _row = br.ReadUInt16();
        _col = br.ReadUInt16();
    }

    public override void WriteBody(BinaryWriter bw)
    {
        base.WriteBody(bw);
        bw.Write((ushort)_row);
        bw.Write((ushort)_col);
    }

    public override string ToString()
    {
        // The row is zero-based, so stored row 0 prints as row 1.
        return string.Format("Table {0}{1}", CellReference.ColumnIndexToName(_col), _row + 1);
    }
} // TableToken
