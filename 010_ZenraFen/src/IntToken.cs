/*
 * Formula operand holding an integer constant that is stored in the byte stream as 16 bits and
 * printed in decimal.
 */
using System.IO;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class IntToken : OperandToken
{
    private int _value;

    public IntToken(C1XLBook book) : base(book) { }
    public IntToken(C1XLBook book, int value) : base(book) { _value = value; }

    public int Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override int ByteSize
    {
        // Three bytes in all, two of them the 16-bit value that WriteBody emits.
        get { return 3; }
    }

    public override TokenType Kind
    {
        get { return TokenType.Int; }
    }

    public override void ReadBody(BinaryReader br)
    {
        base.ReadBody(br);
        // The value is read as an unsigned 16-bit number.
        _value = br.ReadUInt16();
    }

    public override void WriteBody(BinaryWriter bw)
    {
        base.WriteBody(bw);
        // The cast keeps only the low 16 bits: 40000 writes bytes that read back as 40000, while
        // 70000 reads back as 4464.
        bw.Write((short)_value);
    }

    public override string ToString()
    {
        return _value.ToString();
    }
} // IntToken
