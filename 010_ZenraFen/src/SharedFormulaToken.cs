/*
 * Function-style token that points at the cell holding a shared formula through a zero-based row
 * and column, each stored as an unsigned 16-bit value. It prints that cell in A1 style and moves
 * the stored position when rows or columns are inserted at or before it.
 */
using System.IO;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class SharedFormulaToken : FunctionToken
{
    private int _row;
    private int _col;

    public SharedFormulaToken(C1XLBook book) : base(book) { }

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

    public override int ByteSize
    {
        get { return 5; }
    }

    public override TokenType Kind
    {
        get { return TokenType.Exp; }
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
        // The row is zero-based and printed one higher, so row 4 prints as 5.
        return string.Format("Shared {0}{1}", CellReference.ColumnIndexToName(_col), _row + 1);
    }

    internal override void OnRowsInserted(XLSheet sheet, int index, int delta)
    {
        // A null sheet, a negative index or a zero delta leaves the position unchanged; any
        // non-null sheet is accepted.
        if (sheet == null || index < 0 || delta == 0)
            return;
        // Row 10 with index 10 and delta 3 becomes 13; index 11 leaves it at 10.
        if (index <= _row)
            _row += delta;
    }

    internal override void OnColumnsInserted(XLSheet sheet, int index, int delta)
    {
        if (sheet == null || index < 0 || delta == 0)
            return;
        // Same rule for columns: an insertion at or before the stored column shifts it by delta.
        if (index <= _col)
            _col += delta;
    }
} // SharedFormulaToken
