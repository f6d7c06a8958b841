/*
 * Formula operand holding a string constant of at most 255 characters, in which commas are held as
 * null characters. Text2 converts between the two forms. On write the string is stored one byte
 * per character, or two bytes per character when any character is above 127, after a count byte
 * and a flag byte. On read the flag byte selects the decoding.
 */
using System;
using System.IO;
using System.Text;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class StringToken : OperandToken
{
    private string _value;

    public StringToken(C1XLBook book) : base(book) { }
    public StringToken(C1XLBook book, string value)
        : base(book)
    {
        _value = value;
    }

    // commas are stored encoded as \0
    public string Text2
    {
        get
        {
            if (_value != null)
                return _value.Replace('\0', ',');
            return string.Empty;
        }
        set
        {
            _value = value == null ? null : value.Replace(',', '\0');
        }
    }

    public override int ByteSize
    {
        get
        {
            string s = Text2;
            // Sizes only the first 255 characters, matching the truncation in WriteBody; "abc" is
            // 3 + 3 = 6 bytes and "é" is 2 + 3 = 5.
            s = s.Substring(0, Math.Min(s.Length, 255));
            bool wide = UseUnicode(s);
            return s.Length * (wide ? 2 : 1) + 3;
        }
    }

    public override TokenType Kind
    {
        get { return TokenType.Str; }
    }

    public override void ReadBody(BinaryReader br)
    {
        base.ReadBody(br);
        int cch = br.ReadByte();
        // Only bit 0 of the flag byte is used; when set, each character takes two bytes.
        bool wide = (br.ReadByte() & 1) != 0;
        byte[] bytes = new byte[wide ? 2 * cch : cch];
        // The bytes are consumed before the empty check so the reader stays positioned after this
        // token.
        br.Read(bytes, 0, bytes.Length);
        if (cch == 0)
            return; // ignore empty string
        Encoding encoding = wide ? Encoding.Unicode : Encoding.GetEncoding("iso-8859-1");
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            using (StreamReader sr = new StreamReader(ms, encoding))
            {
                _value = sr.ReadToEnd();
            }
        }
    }

    public override void WriteBody(BinaryWriter bw)
    {
        base.WriteBody(bw);
        // Writes the stored value, whose commas are still null characters.
        string s = _value == null ? string.Empty : _value;
        int cch = s.Length;
        s = s.Substring(0, Math.Min(cch, 255));
        cch = s.Length;
        bool wide = UseUnicode(s);
        bw.Write((byte)cch);
        bw.Write((byte)(wide ? 1 : 0));
        if (cch == 0)
            return;
        // The two extra bytes hold the byte order mark that StreamWriter emits first for UTF-16;
        // it is skipped when copying out below.
        byte[] bytes = new byte[wide ? 2 + 2 * cch : cch];
        // ASCII suffices for the narrow form because UseUnicode has already confirmed that no
        // character is above 127.
        Encoding encoding = wide ? Encoding.Unicode : Encoding.ASCII;
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            using (StreamWriter sw = new StreamWriter(ms, encoding))
            {
                sw.Write(s);
            }
        }
        bw.Write(bytes, wide ? 2 : 0, wide ? 2 * cch : cch);
    }

    public override string ToString()
    {
        // Commas are restored inside the quotes.
        return "\"" + Text2 + "\"";
    }

    private static bool UseUnicode(string s)
    {
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] > 127)
                return true;
        }
        return false;
    }
} // StringToken
