/*
 * Formula operand holding a double constant, which is read and written as eight bytes and printed
 * culture-independently.
 */
using System.Globalization;
using System.IO;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class NumberToken : OperandToken
{
    private double _value;

    public NumberToken(C1XLBook book) : base(book) { }
    public NumberToken(C1XLBook book, double value)
        : base(book)
    {
        _value = value;
    }

    public double Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override int ByteSize
    {
        // Nine bytes in all, eight of them the double that WriteBody emits.
        get { return 9; }
    }

    public override TokenType Kind
    {
        get { return TokenType.Num; }
    }

    public override void ReadBody(BinaryReader br)
    {
        base.ReadBody(br);
        _value = br.ReadDouble();
    }

    public override void WriteBody(BinaryWriter bw)
    {
        base.WriteBody(bw);
        bw.Write(_value);
    }

    public override string ToString()
    {
        // Up to 15 significant digits with a dot decimal separator, so 0.1 + 0.2 prints as "0.3"
        // whatever the current culture.
        return _value.ToString("G15", CultureInfo.InvariantCulture);
    }
} // NumberToken
