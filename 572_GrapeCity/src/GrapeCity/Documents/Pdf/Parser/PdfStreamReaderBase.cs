/*
 * Tokenizes PDF syntax from a byte stream using a one-byte lookahead held in m_LastChar. Each
 * reader starts with m_LastChar on a byte of the token's opening (the byte just after '<' for hex
 * strings) and leaves it on the first byte after the token. Derived classes supply Read(), which
 * dispatches on that lookahead and is called back recursively for dictionary keys, values and
 * array elements. In dictionaries, malformed or truncated input is logged to the parser log and
 * returns null or a partial dictionary. In strings and arrays, it throws PdfParserException with
 * the stream position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GrapeCity.Documents.Pdf.Spec;
using System.Globalization;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Parser
{
    internal abstract class PdfStreamReaderBase
    {
        public readonly Stream Stream;
        /// <summary>
        /// Negative means end of stream. Stream.Position is always one past this byte, so a method
        /// that consumes the current byte must read the next one into this field.
        /// </summary>
        protected int m_LastChar;
        /// <summary>
        /// Shared text buffer that ReadIdent, ReadName and ReadNumber clear and refill, so each
        /// result must be taken as a string before the next token is read.
        /// </summary>
        protected StringBuilder m_Cache = new StringBuilder();
        protected List<byte> m_CacheBytes = new List<byte>(16384);
        /// <summary>
        /// Holds the key whose value is being read, so the derived Read() can consult it while
        /// parsing that value.
        /// </summary>
        protected string m_ReadDictKey;

        public PdfStreamReaderBase(Stream stream)
        {
            Stream = stream;
        }

        public abstract object Read();

        /// <summary>
        /// The byte in m_LastChar on entry is discarded by the first read, so the caller leaves the
        /// lookahead on the second '&lt;'.
        /// </summary>
        protected virtual PdfDict ReadDict()
        {
            m_LastChar = Stream.ReadByte();
            if(m_LastChar<0)
            {
                GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                        Localization.Strings.Parser_EofDictionaryExpected));
                return null;
            }
            if (SkipWhiteSpaceChars() < 0)
            {
                GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                        Localization.Strings.Parser_EofDictionaryExpected));
                return null;
            }

            PdfDict retValue = new PdfDict();
            do
            {
                // A lone '>' not followed by another '>' is treated as a broken dictionary and
                // aborts the whole dictionary with null.
                if (m_LastChar == '>')
                {
                    m_LastChar = Stream.ReadByte();
                    if (m_LastChar == '>')
                        break;
                    else
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                            Localization.Strings.Parser_InvalidEndOfDictionary));
                        return null;
                    }
                }

                string key = Read() as string;
                if (m_LastChar < 0)
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                            Localization.Strings.Parser_EofDictionaryExpected));
                    return null;
                }
                // When the key is not a non-empty string, the rest of the dictionary is skipped
                // and the entries read so far are returned, instead of null.
                if (string.IsNullOrEmpty(key))
                {
                    SkipToEofDict();
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                           Localization.Strings.Parser_DictionaryKeyExpected));
                    return retValue;
                }
                m_ReadDictKey = key;
                object value = Read();
                if (m_LastChar < 0)
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                            Localization.Strings.Parser_EofDictionaryExpected));
                    return null;
                }

                retValue[key] = value;
                if (SkipWhiteSpaceChars() < 0)
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                        Localization.Strings.Parser_EofDictionaryExpected));
                    return null;
                }

                // Comments can appear after a value. SkipComment also eats the whitespace that
                // follows, so the loop resumes at the next key or at '>'.
                if (m_LastChar == '%')
                {
                    if(SkipComment()<0)
                    {
                        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                            Localization.Strings.Parser_EofDictionaryExpected));
                        return null;
                    }
                }
            } while (true);

            // Moves past the second '>' so the lookahead points after the dictionary.
            m_LastChar = Stream.ReadByte();
            return retValue;
        }


        #region Functions
        /// <summary>
        /// Tries a long first, then a double for digit strings beyond long range. Out-of-range
        /// values are logged but still cast to int and returned. Text that is not an integer at all
        /// logs a warning and yields 0.
        /// </summary>
        protected int ParseInt(string s)
        {
            if(!TryParseLong(s, out var l))
            {
                if(!double.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out double d))
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                        string.Format(Localization.Strings.Parser_InvalidValue, s, typeof(int))));
                    return 0;
                }
                if (d < Int32.MinValue)
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                        string.Format(Localization.Strings.Parser_ValueTooSmall, d)));
                }
                if (d > Int32.MaxValue)
                {
                    GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                        string.Format(Localization.Strings.Parser_ValueTooBig, d)));
                }
                return (int)d;
            }
            if (l < Int32.MinValue)
            {
                GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                    string.Format(Localization.Strings.Parser_ValueTooSmall, l)));
            }
            if (l > Int32.MaxValue)
            {
                GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                    string.Format(Localization.Strings.Parser_ValueTooBig, l)));
            }
            return (int)l;
        }

        protected bool TryParseInt(string s, out int value)
        {
            return Int32.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        protected bool TryParseLong(string s, out long value)
        {
            return Int64.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Only a leading sign and a decimal point are allowed, so "-.5" parses to -0.5 while "1e3"
        /// or " 1" fail.
        /// </summary>
        protected float ParseNumber(string s)
        {
            return Single.Parse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }

        protected bool TryParseNumber(string s, out float value)
        {
            return Single.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Every byte up to 32, including -1 at end of stream, counts as a delimiter, so identifier
        /// and number loops also stop at end of input.
        /// </summary>
        protected bool IsDelim(int code)
        {
            return (code <= 32 || code == '/' || code == '(' || code == '[' || code == '<' || code == ']' || code == '>');
        }

        #endregion
        #region Skippers
        /// <summary>
        /// Every byte from 0 to 32 is whitespace. The return value is the first other byte, or a
        /// negative value at end of stream.
        /// </summary>
        protected int SkipWhiteSpaceChars()
        {
            while (m_LastChar >= 0 && m_LastChar <= 32)
                m_LastChar = Stream.ReadByte();
            return m_LastChar;
        }

        /// <summary>
        /// Literal strings are read through ReadString so that a '&gt;' inside parentheses cannot
        /// end the scan early. Returns false if the stream ends before "&gt;&gt;".
        /// </summary>
        protected bool SkipToEofDict()
        {
            while (m_LastChar >= 0)
            {
                if (m_LastChar == '>')
                {
                    m_LastChar = Stream.ReadByte();
                    if (m_LastChar == '>')
                    {
                        m_LastChar = Stream.ReadByte();
                        return true;
                    }
                }
                if (m_LastChar == '(')
                    ReadString();

                m_LastChar = Stream.ReadByte();
            }
            return false;
        }

        protected int SkipToEol()
        {
            while (m_LastChar >= 0 && m_LastChar != 13 && m_LastChar != 10)
                m_LastChar = Stream.ReadByte();
            return m_LastChar;
        }

        /// <summary>
        /// Repeats while a line starts with '%', so consecutive comment lines are consumed together
        /// with the whitespace between them.
        /// </summary>
        protected int SkipComment()
        {
            while (m_LastChar == '%' && m_LastChar > 0)
            {
                SkipToEol();
                SkipWhiteSpaceChars();
            }
            return m_LastChar;
        }
        #endregion
        #region Read...    

        /// <summary>
        /// Starts with the byte already in m_LastChar and maps each byte directly to the char with
        /// the same code.
        /// </summary>
        protected string ReadIdent()
        {
            m_Cache.Clear();
            while (!IsDelim(m_LastChar))
            {
                m_Cache.Append((char)m_LastChar);
                m_LastChar = Stream.ReadByte();
            }
            return m_Cache.ToString();
        }

        /// <summary>
        /// Entered with m_LastChar on the leading '/', which is dropped by the first read. The name
        /// ends at the next delimiter, so "/A/B" yields "A" and leaves '/' as the lookahead.
        /// </summary>
        protected string ReadName()
        {
            m_Cache.Clear();
            while (m_LastChar > 32)
            {
                m_LastChar = Stream.ReadByte();
                if (IsDelim(m_LastChar))
                    break;
                // Two hex digits after '#' decode to one char, so "A#20B" becomes "A B". If a
                // digit is missing or not hex, '#' and the bytes read are kept literally.
                if (m_LastChar == '#')
                {
                    int ch1 = m_LastChar = Stream.ReadByte();
                    if (!PdfUtil.IsHex(ch1))
                    {
                        m_Cache.Append('#');
                        if (ch1 < 0)
                            break;
                        m_Cache.Append((char)ch1);
                        continue;
                    }
                    var ch2 = m_LastChar = Stream.ReadByte();
                    if (!PdfUtil.IsHex(ch2))
                    {
                        m_Cache.Append('#');
                        m_Cache.Append((char)ch1);
                        if (ch2 < 0)
                            break;
                        m_Cache.Append((char)ch2);
                        continue;
                    }
                    m_Cache.Append((char)PdfUtil.GetHex(ch1, ch2));
                    continue;
                }
                else
                {
                    m_Cache.Append((char)m_LastChar);
                }
            }
            return m_Cache.ToString();
        }

        /// <summary>
        /// Entered with m_LastChar on '('. level counts unescaped parentheses, so balanced inner
        /// pairs such as "(a(b)c)" stay in the text as "a(b)c". Only the outer ')' ends the string.
        /// </summary>
        protected virtual PdfString ReadString()
        {
            int level = 1;
            var ps = new PdfString();
            while (true)
            {
                m_LastChar = Stream.ReadByte();
                // This inner loop handles the byte in m_LastChar. break lets the outer loop fetch
                // the next byte, while continue or the ContinueWhile jump re-handle a byte that
                // was already read ahead.
                for (; ; )
                {
                    if (m_LastChar < 0)
                        throw new PdfParserException(Localization.Strings.Parser_EofStringExpected, this.Stream.Position);
                    if (m_LastChar == '(')
                    {
                        ps.Add('(');
                        ++level;
                    }
                    else if (m_LastChar == ')')
                    {
                        --level;
                        if (level <= 0)
                            goto ExitWhile;
                        ps.Add(')');
                    }
                    else if (m_LastChar == '\\')
                    {
                        // Recognized escapes add their character. An unrecognized escape falls to
                        // continue, which drops the backslash and handles the following byte
                        // normally, so "\q" gives 'q'.
                        m_LastChar = Stream.ReadByte();
                        if (m_LastChar == 'n')
                            ps.Add('\n');
                        else if (m_LastChar == 'r')
                            ps.Add('\r');
                        else if (m_LastChar == 't')
                            ps.Add('\t');
                        else if (m_LastChar == 'b')
                            ps.Add('\b');
                        else if (m_LastChar == 'f')
                            ps.Add('\f');
                        else if (m_LastChar == '\\')
                            ps.Add('\\');
                        else if (m_LastChar == '(')
                            ps.Add('(');
                        else if (m_LastChar == ')')
                            ps.Add(')');
                        else if (m_LastChar == '\r')
                        {
                            // Backslash plus CR, CRLF or LF is a line continuation and adds
                            // nothing. A CR not followed by LF re-handles the byte read after it.
                            m_LastChar = Stream.ReadByte();
                            if (m_LastChar != '\n')
                                continue;
                        }
                        else if (m_LastChar == '\n')
                            ;
                        else if (m_LastChar >= '0' && m_LastChar <= '7')
                        {
                            // Up to three octal digits form one value, so "\101" gives 65. A
                            // non-octal byte ends the escape early, for example "\7x" adds 7 and
                            // then handles 'x'.
                            int octal = m_LastChar - '0';
                            for (int k = 0; k < 2; ++k)
                            {
                                m_LastChar = Stream.ReadByte();
                                if (m_LastChar >= '0' && m_LastChar <= '7')
                                {
                                    octal = (octal << 3) + m_LastChar - '0';
                                }
                                else
                                {
                                    ps.Add(octal);
                                    goto ContinueWhile;
                                }
                            }
                            ps.Add(octal);
                        }
                        else
                            continue;
                    }
                    else
                        ps.Add(m_LastChar);
                    break;//while
                  ContinueWhile:;
                }
            }
          ExitWhile:;
            // Steps past the closing ')'.
            m_LastChar = Stream.ReadByte();
            return ps;
        }

        /// <summary>
        /// Entered with m_LastChar on the byte after '&lt;'. Whitespace is ignored, each pair of
        /// hex digits becomes one value, and any other byte before '&gt;' throws.
        /// </summary>
        protected virtual PdfString ReadHexString()
        {
            var ps = new PdfString();
            int hexChar = -1;
            while (true)
            {
                if (m_LastChar < 0)
                    throw new PdfParserException(Localization.Strings.Parser_EofHexStringExpected, this.Stream.Position);
                if (m_LastChar > 32)
                {
                    if (m_LastChar == '>')
                    {
                        if (hexChar < 0)
                            break;
                        else
                        {
                            // An unpaired final digit is passed to PdfUtil.GetHex with 0 as its
                            // second argument, so "<ABC>" yields two values.
                            ps.Add((int)PdfUtil.GetHex(hexChar, 0));
                            break;
                        }
                    }
                    if (!PdfUtil.IsHex(m_LastChar))
                        throw new PdfParserException(Localization.Strings.Parser_InvalidHexString, this.Stream.Position);
                    if (hexChar == -1)
                        hexChar = m_LastChar;
                    else
                    {
                        ps.Add((int)(PdfUtil.GetHex(hexChar, (int)m_LastChar)));
                        hexChar = -1;
                    }
                }
                m_LastChar = Stream.ReadByte();
            }
            m_LastChar = Stream.ReadByte();
            return ps;
        }

        /// <summary>
        /// Returns a boxed int when the text has no '.', and a float otherwise. Failures yield the
        /// int 0 with a warning, or throw when throwException is set.
        /// </summary>
        protected object ReadNumber(bool throwException)
        {
            m_Cache.Clear();
            m_Cache.Append((char)m_LastChar);
            // True while no decimal point has been seen; a leading '.' as in ".5" already selects
            // the float path.
            bool singlePoint = (m_LastChar != '.');
            bool invalid = false;
            while (true)
            {
                m_LastChar = Stream.ReadByte();
                if (IsDelim(m_LastChar))
                    break;
                if (m_LastChar == '.')
                {
                    singlePoint = false;
                    m_Cache.Append('.');
                    continue;
                }
                if (m_LastChar >= '0' && m_LastChar <= '9')
                {
                    m_Cache.Append((char)m_LastChar);
                    continue;
                }
                else
                {
                    invalid = true;
                    m_Cache.Append((char)m_LastChar);
                }
            }
            // Any byte that is not a digit, '.' or delimiter makes the token invalid, so "12a" or
            // "1-2" are rejected whole.
            if (invalid)
            {
                if (throwException)
                    throw new PdfParserException(string.Format(Localization.Strings.Parser_InvalidNumber, m_Cache.ToString()), this.Position);
                GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                    string.Format(Localization.Strings.Parser_InvalidNumber, m_Cache.ToString())));
                return 0;
            }
            // "3000000000" fails the int parse and "1.2.3" fails the float parse, so both reach
            // the error path below.
            if (singlePoint)
            {
                if (TryParseInt(m_Cache.ToString(), out int i))
                    return i;
            }
            else
            {
                if (TryParseNumber(m_Cache.ToString(), out float value))
                    return value;
            }
            if (throwException)
                throw new PdfParserException(string.Format(Localization.Strings.Parser_InvalidNumber, m_Cache.ToString()), this.Position);
            GcPdfDocument.ParserLog?.AddItem(new Log.LogEntry(Log.LogEntrySeverity.Warning,
                string.Format(Localization.Strings.Parser_InvalidNumber, m_Cache.ToString())));
            return 0;
            
        }

        /// <summary>
        /// Entered with m_LastChar on '['. Elements are read through Read() until ']'; end of
        /// stream before ']' throws rather than returning a partial array.
        /// </summary>
        protected PdfArray ReadArray()
        {
            m_LastChar = Stream.ReadByte();
            if (m_LastChar < 0)
            {
                throw new PdfParserException(Localization.Strings.Parser_EofArrayExpected, this.Stream.Position);
            }
            if (SkipWhiteSpaceChars() < 0)
            {
                throw new PdfParserException(Localization.Strings.Parser_EofArrayExpected, this.Stream.Position);
            }
            PdfArray retValue = new PdfArray();
            while (m_LastChar != ']')
            {
                object value = Read();
                if (SkipWhiteSpaceChars() < 0)
                {
                    throw new PdfParserException(Localization.Strings.Parser_EofArrayExpected, this.Stream.Position);
                }
                retValue.Add(value);
            }
            m_LastChar = Stream.ReadByte();
            return retValue;
        }
        #endregion
        #region Seek
        public abstract GcPdfDocument Doc { get; }

        /// <summary>
        /// Moves the stream and then primes the lookahead with the byte at the new offset, so the
        /// next read starts there.
        /// </summary>
        public void Seek(long offset)
        {
            Stream.Seek(offset, SeekOrigin.Begin);
            m_LastChar = Stream.ReadByte();
        }

        public void Seek(long offset, SeekOrigin origin)
        {
            Stream.Seek(offset, origin);
            m_LastChar = Stream.ReadByte();
        }

        /// <summary>
        /// One past the lookahead byte held in m_LastChar.
        /// </summary>
        public long Position
        {
            get { return Stream.Position; }
        }
        #endregion
    }
}
