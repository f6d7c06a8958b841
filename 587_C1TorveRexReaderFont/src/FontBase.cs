// The reader fonts' base (FontBase, FontDescriptor, FontAttributes, CIDVerticalMetrics, EmbeddedDataFormat) and the
// CMap program tokenizer AdobeStreamReader: they stood in no part of this library; written from their callers in this
// folder (CIDFontBase, CIDFontType0/2, AdobeCMap), with the members those callers use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace C1.TorveRex.Reader.Font
{
    /// <summary>
    /// The form of a font program embedded through a font descriptor.
    /// </summary>
    internal enum EmbeddedDataFormat
    {
        None,
        Type1,
        TrueType,
        CFF,
        CIDFontType0C,
        OpenType
    }

    /// <summary>
    /// A CID's vertical metrics: the vertical displacement W1 and the position vector (Vx, Vy).
    /// </summary>
    internal struct CIDVerticalMetrics
    {
        public double W1;
        public double Vx;
        public double Vy;
    }

    /// <summary>
    /// A font's family, weight and slant as a PDF font names or describes them.
    /// </summary>
    internal class FontAttributes
    {
        public string FamilyName;
        public bool Bold;
        public bool Italic;
    }

    /// <summary>
    /// A PDF font descriptor: name, flags, metrics and the form of its embedded font program.
    /// </summary>
    internal class FontDescriptor
    {
        public PdfObject PdfObject { get; private set; }
        public string FontName { get; private set; }
        public string FontFamily { get; private set; }
        public int Flags { get; private set; }
        public double ItalicAngle { get; private set; }
        public double FontWeight { get; private set; }
        public EmbeddedDataFormat EmbeddedDataFormat { get; private set; }

        protected FontDescriptor(PdfObject pdfObject)
        {
            PdfObject = pdfObject;
            FontName = pdfObject.GetValue("/FontName") as string;
            var family = pdfObject.GetValue("/FontFamily");
            FontFamily = Util.ParseString(family);
            Flags = Util.ParseInt(pdfObject.GetValue("/Flags"));
            ItalicAngle = Util.ParseDouble(pdfObject.GetValue("/ItalicAngle"));
            FontWeight = Util.ParseDouble(pdfObject.GetValue("/FontWeight"));
            if (pdfObject.GetValue("/FontFile") != null)
                EmbeddedDataFormat = EmbeddedDataFormat.Type1;
            else if (pdfObject.GetValue("/FontFile2") != null)
                EmbeddedDataFormat = EmbeddedDataFormat.TrueType;
            else if (pdfObject.GetPdfObject("/FontFile3") is PdfObject file3)
            {
                switch (file3.GetValue("/Subtype") as string)
                {
                    case "/OpenType": EmbeddedDataFormat = EmbeddedDataFormat.OpenType; break;
                    case "/CIDFontType0C": EmbeddedDataFormat = EmbeddedDataFormat.CIDFontType0C; break;
                    default: EmbeddedDataFormat = EmbeddedDataFormat.CFF; break;
                }
            }
        }

        public bool IsItalic { get { return (Flags & 0x40) != 0 || ItalicAngle != 0; } }
        public bool IsBold { get { return (Flags & 0x40000) != 0 || FontWeight >= 600; } }
    }

    /// <summary>
    /// A font dictionary of the reader: its base font name and the attributes it gives the text.
    /// </summary>
    internal abstract class FontBase
    {
        public PdfObject PdfObject { get; private set; }
        public string BaseFont { get; private set; }

        protected FontBase(PdfObject pdfObject)
        {
            PdfObject = pdfObject;
            BaseFont = pdfObject.GetValue("/BaseFont") as string;
        }

        public abstract FontAttributes GetAttributes();

        /// <summary>
        /// Family, weight and slant from the base font name ("/ABCDEF+Arial,BoldItalic", "Times-Bold"), completed by
        /// the descriptor's flags.
        /// </summary>
        protected static FontAttributes GetFontAttributes(string baseFont, FontDescriptor descriptor)
        {
            var result = new FontAttributes();
            string name = (baseFont ?? descriptor?.FontName ?? string.Empty).TrimStart('/');
            int plus = name.IndexOf('+');
            if (plus == 6)
                name = name.Substring(plus + 1);
            int cut = name.IndexOfAny(new[] { ',', '-' });
            string style = cut < 0 ? string.Empty : name.Substring(cut + 1);
            result.FamilyName = descriptor?.FontFamily ?? (cut < 0 ? name : name.Substring(0, cut));
            result.Bold = style.IndexOf("Bold", StringComparison.OrdinalIgnoreCase) >= 0 || (descriptor != null && descriptor.IsBold);
            result.Italic = style.IndexOf("Italic", StringComparison.OrdinalIgnoreCase) >= 0
                || style.IndexOf("Oblique", StringComparison.OrdinalIgnoreCase) >= 0 || (descriptor != null && descriptor.IsItalic);
            return result;
        }
    }

    /// <summary>
    /// Reads the tokens of a CMap program: a name as "/Name", an operator as its word, a number as int or double,
    /// a string (hex or literal) as its bytes, an array as List&lt;object&gt;, a dictionary as
    /// Dictionary&lt;string, object&gt;; null at the end.
    /// </summary>
    internal class AdobeStreamReader
    {
        readonly Stream _stream;
        int _peek = -2;

        public AdobeStreamReader(Stream stream)
        {
            _stream = stream;
        }

        int Peek()
        {
            if (_peek == -2)
                _peek = _stream.ReadByte();
            return _peek;
        }

        int Next()
        {
            int c = Peek();
            _peek = -2;
            return c;
        }

        static bool IsDelimiter(int c)
        {
            return c == '(' || c == ')' || c == '<' || c == '>' || c == '[' || c == ']' || c == '{' || c == '}' || c == '/' || c == '%';
        }

        static bool IsSpace(int c)
        {
            return c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f' || c == 0;
        }

        public object Read()
        {
            while (true)
            {
                int c = Next();
                if (c < 0)
                    return null;
                if (IsSpace(c))
                    continue;
                if (c == '%')
                {
                    while (c >= 0 && c != '\n' && c != '\r')
                        c = Next();
                    continue;
                }
                switch (c)
                {
                    case '/':
                        return "/" + ReadWord();
                    case '[':
                        {
                            var list = new List<object>();
                            object item;
                            while ((item = Read()) != null && !"]".Equals(item))
                                list.Add(item);
                            return list;
                        }
                    case ']':
                    case '}':
                    case '{':
                        return ((char)c).ToString();
                    case '(':
                        return ReadLiteral();
                    case '<':
                        if (Peek() == '<')
                        {
                            Next();
                            var dict = new Dictionary<string, object>();
                            object key;
                            while ((key = Read()) != null && !">>".Equals(key))
                                dict[key.ToString()] = Read();
                            return dict;
                        }
                        return ReadHex();
                    case '>':
                        if (Peek() == '>')
                            Next();
                        return ">>";
                }
                string word = (char)c + ReadWord();
                int i;
                if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    return i;
                double d;
                if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return d;
                return word;
            }
        }

        string ReadWord()
        {
            var sb = new StringBuilder();
            while (Peek() >= 0 && !IsSpace(Peek()) && !IsDelimiter(Peek()))
                sb.Append((char)Next());
            return sb.ToString();
        }

        byte[] ReadHex()
        {
            var digits = new StringBuilder();
            int c;
            while ((c = Next()) >= 0 && c != '>')
                if (Uri.IsHexDigit((char)c))
                    digits.Append((char)c);
            if (digits.Length % 2 == 1)
                digits.Append('0');
            var bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(digits.ToString(i * 2, 2), NumberStyles.HexNumber);
            return bytes;
        }

        byte[] ReadLiteral()
        {
            var bytes = new List<byte>();
            int depth = 1, c;
            while ((c = Next()) >= 0)
            {
                if (c == '\\')
                {
                    c = Next();
                    switch (c)
                    {
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                    }
                }
                else if (c == '(')
                    depth++;
                else if (c == ')' && --depth == 0)
                    break;
                bytes.Add((byte)c);
            }
            return bytes.ToArray();
        }
    }
}
