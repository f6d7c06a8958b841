// Written for the UWP viewer from its callers (PdfEncoding: a font's /ToUnicode CMap): a CMap program read into its
// code space ranges and its character-code-to-Unicode maps (bfchar, bfrange with a start value or an array), which
// split a shown string into codes of 1 to 4 bytes and give each code its text. The Windows Forms reader's
// counterpart is 424_C1's C1.TorveRex.Reader.ToUnicode.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C1.Xaml.PdfViewer
{
    internal class ToUnicode
    {
        /// <summary>A code space range: codes of <see cref="Length"/> bytes from Low to High.</summary>
        internal struct CodeRange
        {
            public int Length;
            public byte[] Low, High;

            public bool Contains(byte[] bytes, int offset)
            {
                if (offset + Length > bytes.Length)
                    return false;
                for (int i = 0; i < Length; i++)
                {
                    byte b = bytes[offset + i];
                    if (b < Low[i] || b > High[i])
                        return false;
                }
                return true;
            }
        }

        readonly List<CodeRange> _ranges = new List<CodeRange>();
        readonly Dictionary<int, string> _map = new Dictionary<int, string>();

        /// <summary>The code space ranges, as the CMap declares them.</summary>
        internal IList<CodeRange> CodeRanges { get { return _ranges; } }

        /// <summary>The number of codes with a text.</summary>
        public int Count { get { return _map.Count; } }

        /// <summary>Reads a CMap program (the decoded /ToUnicode stream).</summary>
        public static ToUnicode Parse(byte[] data)
        {
            var cmap = new ToUnicode();
            var tokens = Tokenize(data);
            for (int i = 0; i < tokens.Count; i++)
            {
                switch (tokens[i])
                {
                    case "begincodespacerange":
                        for (i++; i + 1 < tokens.Count && tokens[i] != "endcodespacerange"; i += 2)
                        {
                            byte[] lo = Hex(tokens[i]), hi = Hex(tokens[i + 1]);
                            if (lo != null && hi != null && lo.Length == hi.Length)
                                cmap._ranges.Add(new CodeRange { Length = lo.Length, Low = lo, High = hi });
                        }
                        break;
                    case "beginbfchar":
                        for (i++; i + 1 < tokens.Count && tokens[i] != "endbfchar"; i += 2)
                        {
                            byte[] src = Hex(tokens[i]);
                            if (src != null)
                                cmap._map[Code(src)] = Text(tokens[i + 1]);
                        }
                        break;
                    case "beginbfrange":
                        for (i++; i + 2 < tokens.Count && tokens[i] != "endbfrange"; )
                        {
                            byte[] lo = Hex(tokens[i]), hi = Hex(tokens[i + 1]);
                            i += 2;
                            if (tokens[i] == "[")
                            {
                                int code = lo == null ? 0 : Code(lo);
                                for (i++; i < tokens.Count && tokens[i] != "]"; i++)
                                    cmap._map[code++] = Text(tokens[i]);
                                i++;
                            }
                            else
                            {
                                byte[] dst = Hex(tokens[i++]);
                                if (lo == null || hi == null || dst == null || dst.Length == 0)
                                    continue;
                                for (int code = Code(lo), end = Code(hi), n = 0; code <= end && n < 0x10000; code++, n++)
                                {
                                    // the last byte of the destination is incremented for each code after the first
                                    var d = (byte[])dst.Clone();
                                    int last = d[d.Length - 1] + n;
                                    d[d.Length - 1] = (byte)last;
                                    if (last > 0xFF && d.Length > 1)
                                        d[d.Length - 2] += (byte)(last >> 8);
                                    cmap._map[code] = Utf16(d);
                                }
                            }
                        }
                        break;
                }
            }
            return cmap;
        }

        /// <summary>The text of a code, or null when the map has none.</summary>
        public string GetUnicode(int code)
        {
            string s;
            return _map.TryGetValue(code, out s) ? s : null;
        }

        /// <summary>The length in bytes of the code at <paramref name="offset"/>: the code space range it falls in,
        /// else the shortest declared length (1 when the CMap declares none).</summary>
        public int CodeLength(byte[] bytes, int offset)
        {
            int shortest = int.MaxValue;
            foreach (var r in _ranges)
            {
                if (r.Contains(bytes, offset))
                    return r.Length;
                shortest = Math.Min(shortest, r.Length);
            }
            return shortest == int.MaxValue ? 1 : Math.Min(shortest, bytes.Length - offset);
        }

        /// <summary>Splits shown bytes into their codes.</summary>
        public IEnumerable<byte[]> SplitCodes(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; )
            {
                int n = Math.Max(1, CodeLength(bytes, i));
                var code = new byte[n];
                Array.Copy(bytes, i, code, 0, n);
                i += n;
                yield return code;
            }
        }

        internal static int Code(byte[] bytes)
        {
            int code = 0;
            foreach (byte b in bytes)
                code = (code << 8) | b;
            return code;
        }

        static string Text(string token)
        {
            var bytes = Hex(token);
            if (bytes != null)
                return Utf16(bytes);
            // a glyph name as destination (/space)
            if (token.StartsWith("/"))
            {
                char c;
                return AdobeGlyphList.TryGetCharByName(token.Substring(1), out c) ? c.ToString() : null;
            }
            return null;
        }

        static string Utf16(byte[] bytes)
        {
            if (bytes.Length == 1)
                return ((char)bytes[0]).ToString();
            return Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length - bytes.Length % 2);
        }

        static byte[] Hex(string token)
        {
            if (token.Length < 2 || token[0] != '<' || token[token.Length - 1] != '>')
                return null;
            var digits = new StringBuilder();
            foreach (char c in token.Substring(1, token.Length - 2))
                if (Uri.IsHexDigit(c))
                    digits.Append(c);
            if (digits.Length % 2 == 1)
                digits.Append('0');
            var bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(digits.ToString(2 * i, 2), NumberStyles.HexNumber);
            return bytes;
        }

        /// <summary>Hex strings, names, numbers, brackets and operators of a PostScript-like CMap program.</summary>
        static List<string> Tokenize(byte[] data)
        {
            var tokens = new List<string>();
            string text = Encoding.Default.GetString(data);
            for (int i = 0; i < text.Length; )
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '%') { while (i < text.Length && text[i] != '\n' && text[i] != '\r') i++; continue; }
                if (c == '<' && i + 1 < text.Length && text[i + 1] == '<') { tokens.Add("<<"); i += 2; continue; }
                if (c == '>' && i + 1 < text.Length && text[i + 1] == '>') { tokens.Add(">>"); i += 2; continue; }
                if (c == '<')
                {
                    int end = text.IndexOf('>', i);
                    if (end < 0) end = text.Length - 1;
                    tokens.Add(text.Substring(i, end - i + 1));
                    i = end + 1;
                    continue;
                }
                if (c == '(')
                {
                    int depth = 0, start = i;
                    for (; i < text.Length; i++)
                    {
                        if (text[i] == '\\') { i++; continue; }
                        if (text[i] == '(') depth++;
                        else if (text[i] == ')' && --depth == 0) { i++; break; }
                    }
                    tokens.Add(text.Substring(start, Math.Min(i, text.Length) - start));
                    continue;
                }
                if (c == '[' || c == ']' || c == '{' || c == '}') { tokens.Add(c.ToString()); i++; continue; }
                int s = i;
                i++;
                while (i < text.Length && !char.IsWhiteSpace(text[i]) && "[]{}<>()/%".IndexOf(text[i]) < 0)
                    i++;
                tokens.Add(text.Substring(s, i - s));
            }
            return tokens;
        }
    }
}
