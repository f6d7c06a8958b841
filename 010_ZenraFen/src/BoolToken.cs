/*
 * Formula operand holding a boolean constant, which it reads and writes as one byte and prints as
 * TRUE or FALSE.
 */
using System.IO;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class BoolToken : OperandToken
{
    private bool _value;

    public BoolToken(C1XLBook book) : base(book) { }
    public BoolToken(C1XLBook book, bool value)
        : base(book)
    {
        _value = value;
    }

    public bool Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override int ByteSize
    {
        // Two bytes in all, one of them the boolean byte that WriteBody emits.
        get { return 2; }
    }

    public override TokenType Kind
    {
        get { return TokenType.Bool; }
    }

    public override void ReadBody(BinaryReader br)
    {
        base.ReadBody(br);
        // Any nonzero byte reads as true.
        _value = br.ReadBoolean();
    }

    public override void WriteBody(BinaryWriter bw)
    {
        base.WriteBody(bw);
        bw.Write(_value);
    }

    public override string ToString()
    {
        return _value ? "TRUE" : "FALSE";
    }
} // BoolToken
