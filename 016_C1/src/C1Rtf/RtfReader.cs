/*
 * Reads RTF from a stream as a BinaryReader confined to a byte window from MinPosition to
 * MaxPosition. Every read override and the Position setter call CheckBeforeRead, which throws
 * ArgumentOutOfRangeException when the position after the operation would leave the window.
 * ReadToken parses one control word with an optional numeric parameter. ReadString collects plain
 * text up to the next brace or control word, decoding escapes through the document's ANSI code
 * page. Both step back before returning, so the delimiter that ended them is read again by the
 * next call.
 */
using System;
using System.Text;
using System.IO;
using C1.C1Rtf.Objects;
namespace C1.C1Rtf
{
	/// <summary>
	/// Summary description for RtfReader.
	/// </summary>
    internal class RtfReader : BinaryReader
    {
        /// <summary>
        /// ASCII is used both for decoding the stream and for the Encoding property.
        /// </summary>
        public RtfReader(Stream stream)
            : base(stream, Encoding.ASCII)
        {
        }

        public RtfReader(Stream stream, Encoding encoding)
            : base(stream, encoding)
        {
            m_encoding = encoding;
        }

        public long Position
        {
            get
            {
                return BaseStream.Position;
            }
            set
            {
                // value minus the current position, plus that position, is the target itself. The
                // check therefore requires MinPosition ≤ value ≤ MaxPosition + 1.
                CheckBeforeRead(value - BaseStream.Position);
                BaseStream.Position = value;
            }
        }

        public long MinPosition
        {
            get
            {
                return m_startPos;
            }
            set
            {
                if (value >= 0)
                {
                    m_startPos = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// When the end is unset (long.MaxValue) or lies beyond the stream, it clamps to the last
        /// byte, so a 100-byte stream gives 99. The setter accepts only 0 to Length - 1.
        /// </summary>
        public long MaxPosition
        {
            get
            {
                if (m_endPos > BaseStream.Length)
                {
                    return BaseStream.Length - 1;
                }
                else
                {
                    return m_endPos;
                }
            }
            set
            {
                if (value >= 0 && value < BaseStream.Length)
                {
                    m_endPos = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        public Encoding Encoding
        {
            get
            {
                return m_encoding;
            }
            set
            {
                m_encoding = value;
            }
        }
        /// <summary>
        /// Must be set before ReadString meets a \' escape, because that escape reads the
        /// document's AnsiCodePage.
        /// </summary>
        internal RtfDocument Document
        {
            get
            {
                return m_document;
            }
            set
            {
                m_document = value;
            }
        }

        /// <summary>
        /// Skips line breaks. After a backslash it collects letters or * as the keyword and the
        /// digits that follow as the parameter, stopping at a brace, space, backslash or any other
        /// character. "\fs24 " yields RtfNumericControl("fs", 24) with the reader on the space, and
        /// "\par{" yields RtfControlWord("par") with the reader on the brace.
        /// </summary>
        public RtfToken ReadToken()
        {
            char c;
            for (c = ReadChar(); c == '\r' || c == '\n'; c = ReadChar())
                ;

            StringBuilder sbKeyword = new StringBuilder();
            StringBuilder sbParameter = new StringBuilder();

            if (c == '\\')
            {
                for (int i = 0; i < MaxPosition; i++)
                {
                    c = ReadChar();
                    if (c == '\r' || c == '\n')
                        continue;
                    else if (c == '{' || c == '}' || c == ' ' || c == '\\')
                        break;
                    else if (char.IsDigit(c) && sbKeyword.Length > 0)
                        sbParameter.Append(c);
                    else if ((c == '*' || char.IsLetter(c)) && sbParameter.Length == 0)
                        sbKeyword.Append(c);
                    else
                        break;
                }
            }
            // Steps back one byte, which is one character under the single-byte ASCII default,
            // over the character that ended the token. A first character that is not a backslash
            // is also stepped back over, and the method returns null.
            Position--;

            if (sbParameter.Length > 0)
                return new RtfNumericControl(sbKeyword.ToString(), System.Convert.ToInt32(sbParameter.ToString()));
            if (sbKeyword.Length > 0)
                return new RtfControlWord(sbKeyword.ToString());
            return null;
        }

        /// <summary>
        /// Each override checks the count it is about to consume before delegating to BinaryReader.
        /// </summary>
        public override int Read(byte[] buffer, int index, int count)
        {
            CheckBeforeRead(count);
            return base.Read(buffer, index, count);
        }

        public override int Read(char[] buffer, int index, int count)
        {
            CheckBeforeRead(count);
            return base.Read(buffer, index, count);
        }

        public override Int16 ReadInt16()
        {
            CheckBeforeRead(2);
            return base.ReadInt16();
        }

        public override Int32 ReadInt32()
        {
            CheckBeforeRead(4);
            return base.ReadInt32();
        }

        public override Int64 ReadInt64()
        {
            CheckBeforeRead(8);
            return base.ReadInt64();
        }

        public override byte ReadByte()
        {
            CheckBeforeRead(1);
            return base.ReadByte();
        }

        public override byte[] ReadBytes(int count)
        {
            CheckBeforeRead(count);
            return base.ReadBytes(count);
        }

        public override bool ReadBoolean()
        {
            CheckBeforeRead(1);
            return base.ReadBoolean();
        }

        public override char ReadChar()
        {
            CheckBeforeRead(1);
            return base.ReadChar();
        }

        public override char[] ReadChars(int count)
        {
            CheckBeforeRead(count);
            return base.ReadChars(count);
        }

        public override Single ReadSingle()
        {
            CheckBeforeRead(4);
            return base.ReadSingle();
        }

        public override Double ReadDouble()
        {
            CheckBeforeRead(8);
            return base.ReadDouble();
        }

        public override Decimal ReadDecimal()
        {
            CheckBeforeRead(16);
            return base.ReadDecimal();
        }

        public override string ReadString()
        {
            StringBuilder buffer = new StringBuilder();
            for (int i = 0; i < MaxPosition; i++)
            {
                char c = ReadChar();
                if (c == '\\')
                {
                    c = ReadChar();
                    if (c == '\'')
                    {
                        StringBuilder str = new StringBuilder();
                        str.Append(ReadChar()).Append(ReadChar());
                        byte b = Convert.ToByte(str.ToString(), 16);
                        // The code page comes from Document, not from the Encoding property, so
                        // Document must be set.
                        Encoding enc = Encoding.GetEncoding(m_document.AnsiCodePage);
                        c = enc.GetChars(new byte[] { b })[0];
                    }
                    else if (c == 'u')
                    {
                        StringBuilder str = new StringBuilder();
                        while ((c = ReadChar()) >= '0' && c <= '9' || c == '-')
                        {
                            str.Append(c);
                        }
                        // A space ends the number and the fallback character follows it; a
                        // backslash or brace is left for the next read; any other character is
                        // the fallback itself and is dropped.
                        if (c == ' ')
                            ReadChar();
                        else if (c == '\\' || c == '{' || c == '}')
                            Position--;
                        c = (char)Convert.ToInt16(str.ToString());
                    }
                    else if (c != '\\' && c != '{' && c != '}')
                    {
                        // Any other escaped character starts a control word. Stepping back here
                        // and once more after the loop leaves the reader on its backslash.
                        Position--;
                        break;
                    }
                    buffer.Append(c);
                }
                else if (c != '{' && c != '}')
                {
                    buffer.Append(c);
                }
                else
                    break;
            }
            // Steps back over the brace, or takes the second step back for a control word, so the
            // next read starts at the delimiter.
            Position--;
            return buffer.ToString();
        }

        /// <summary>
        /// The end limit is MaxPosition + 1 because a read may end just past the last allowed byte.
        /// With a window of 0 to 99, reading 4 bytes is allowed at position 96 but throws at 97.
        /// </summary>
        private void CheckBeforeRead(long count)
        {
            long pos = BaseStream.Position + count;
            if (pos < m_startPos || pos > MaxPosition + 1)
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        private long m_startPos = 0;
        private long m_endPos = long.MaxValue;
        private RtfDocument m_document = null;
        private Encoding m_encoding = Encoding.ASCII;
    }
}
