/*
 * Formula operand holding a one-byte error code, which it reads and writes unchanged and prints
 * using the message that XLCell.ErrorString returns for that code.
 */
using System.IO;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class ErrorToken : OperandToken
{
    private byte _eval;

    public ErrorToken(C1XLBook book) : base(book) { }
    public ErrorToken(C1XLBook book, byte value) : base(book) { _eval = value; }

    public byte Code
    {
        get { return _eval; }
        set { _eval = value; }
    }

    public override int ByteSize
    {
        // Two bytes in all, one of them the error code byte.
        get { return 2; }
    }

    public override TokenType Kind
    {
        get { return TokenType.Err; }
    }

    public override void ReadBody(BinaryReader br)
    {
        base.ReadBody(br);
        _eval = br.ReadByte();
    }

    public override void WriteBody(BinaryWriter bw)
    {
        base.WriteBody(bw);
        bw.Write(_eval);
    }

    public override string ToString()
    {
        // The text depends entirely on the message XLCell.ErrorString gives for this code.
        return XLCell.ErrorString(_eval).Message;
    }
} // ErrorToken
