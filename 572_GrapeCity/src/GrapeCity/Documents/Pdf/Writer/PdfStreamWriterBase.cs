/*
 * Writes PDF tokens to an output stream: numbers, names, literal and hex strings, booleans, null,
 * and composite values such as matrices, rectangles, points and colors. The public writers share
 * one pattern: WriteDelim first emits a single space if the previous token asked for one, then a
 * protected *Int helper writes the token, and then m_NeedDelimiter is set so the next token is
 * kept apart. WriteCRLF clears that request, and raw Write and WriteByte calls bypass it. A shared
 * scratch buffer holds each encoded token before a single Stream.Write. When the document has an
 * encryption handler, literal strings are encrypted using the object ID and generation that
 * subclasses supply through CurrentObjID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Writer
{
    internal abstract class PdfStreamWriterBase
    {
        protected GcPdfDocument m_Doc;
        public GcPdfDocument Doc
        {
            get
            {
                return m_Doc;
            }
        }

        public PdfStreamWriterBase(GcPdfDocument doc, Stream stream)
        {
            m_Doc = doc;
            m_Stream = stream;
            m_Buf = new byte[c_DefBufSize];
            m_NeedDelimiter = false;
        }

        /// <summary>
        /// Read again on every string write; a null handler means strings are written without
        /// encryption.
        /// </summary>
        protected virtual Security.SecurityHandlerBase EncryptHandler
        {
            get
            {
                return m_Doc.Security.EncryptHandler;
            }
        }

        /// <summary>
        /// Starting size of the scratch buffer; a token that needs more replaces it with a larger
        /// array, which is kept for later calls.
        /// </summary>
        const int c_DefBufSize = 16384;

        /// <summary>
        /// Scratch space reused by every token writer; its contents are meaningful only within a
        /// single call.
        /// </summary>
        protected byte[] m_Buf;
        protected Stream m_Stream;
        /// <summary>
        /// True after a token that must be separated by a space from whatever token comes next.
        /// </summary>
        protected bool m_NeedDelimiter;

        public const byte cc_Space = 32;
        public const byte cc_OpenSquareBracket = 91,
            cc_CloseSquareBracket = 93,
            cc_OpenBracket = 40,
            cc_CloseBracket = 41,
            cc_NamePrefix = 47,
            cc_Percent = 37;
        /// <summary>
        /// Keywords and operators are kept as ASCII byte arrays so they can be written directly
        /// with Write(byte[]).
        /// </summary>
        public static readonly byte[]
            cs_cm = new byte[] { 99, 109 },
            cs_q = new byte[] { 113 },
            cs_Q = new byte[] { 81 },
            cs_m = new byte[] { 109 },
            cs_c = new byte[] { 99 },
            cs_l = new byte[] { 108 },
            cs_S = new byte[] { 83 },
            cs_j = new byte[] { 106 },
            cs_J = new byte[] { 74 },
            cs_M = new byte[] { 77 },
            cs_w = new byte[] { 119 },
            cs_d = new byte[] { 100 },
            cs_s = new byte[] { 115 },
            cs_f = new byte[] { 102 },
            cs_b = new byte[] { 98 },
            cs_W = new byte[] { 87 },
            cs_n = new byte[] { 110 },
            cs_h = new byte[] { 104 },
            cs_fStar = new byte[] { 102, 42 },
            cs_rg = new byte[] { 114, 103 },
            cs_RG = new byte[] { 82, 71 },
            cs_g = new byte[] { 103 },
            cs_G = new byte[] { 71 },
            cs_k = new byte[] { 107 },
            cs_K = new byte[] { 75 },
            cs_gs = new byte[] { 103, 115 },
            cs_re = new byte[] { 114, 101 },
            cs_Do = new byte[] { 68, 111 },
            cs_WStar = new byte[] { 87, 42 },
            cs_CRLF = new byte[] { 13, 10 },
            cs_CommentPrefix = new byte[] { 37, 32, 45, 45, 45 },
            cs_endobj = new byte[] { 101, 110, 100, 111, 98, 106 },
            cs_BeginDict = new byte[] { 60, 60 },
            cs_EndDict = new byte[] { 62, 62 },
            cs_true = PdfUtil.GetByteString("true"),
            cs_false = PdfUtil.GetByteString("false"),
            cs_BT = PdfUtil.GetByteString("BT"),
            cs_ET = PdfUtil.GetByteString("ET"),
            cs_Tm = PdfUtil.GetByteString("Tm"),
            cs_Tj = PdfUtil.GetByteString("Tj"),
            cs_TJ = PdfUtil.GetByteString("TJ"),
            cs_Tf = PdfUtil.GetByteString("Tf"),
            cs_Td = PdfUtil.GetByteString("Td"),
            cs_sh = PdfUtil.GetByteString("sh"),
            cs_CS = PdfUtil.GetByteString("CS"),
            cs_cs = PdfUtil.GetByteString("cs"),
            cs_SCN = PdfUtil.GetByteString("SCN"),
            cs_scn = PdfUtil.GetByteString("scn"),
            cs_null = PdfUtil.GetByteString("null"),
            cs_BMC = PdfUtil.GetByteString("BMC"),
            cs_BDC = PdfUtil.GetByteString("BDC"),
            cs_EMC = PdfUtil.GetByteString("EMC"),
            cs_xref = PdfUtil.GetByteString("xref"),
            cs_Tz = PdfUtil.GetByteString("Tz"),
            cs_Tr = PdfUtil.GetByteString("Tr"),
            cs_BI = PdfUtil.GetByteString("BI"),
            cs_EI = PdfUtil.GetByteString("EI"),
            cs_ID = PdfUtil.GetByteString("ID");
        internal static readonly byte[] cs_endstream = PdfUtil.GetByteString("endstream");

        /// <summary>
        /// The character counts of Int64.MaxValue (19) and Int32.MaxValue (10), so a placeholder of
        /// this width can later hold any non-negative long or int.
        /// </summary>
        public static readonly int
            c_LongPlaceHolderLength = Int64.MaxValue.ToString().Length,
            c_IntPlaceHolderLength = Int32.MaxValue.ToString().Length;

        protected void WriteInt(PdfDateTime value)
        {
            // A date goes out as a literal string of its ToString form, so it is escaped and
            // encrypted like any other string.
            WriteStringInt(value.ToString());
        }

        protected void WriteInt(float value)
        {
            Write(FmtDouble(value));
        }

        protected void WriteInt(double value)
        {
            Write(FmtDouble(value));
        }

        protected void WriteInt(long value)
        {
            Write(FmtLong(value));
        }

        protected void WriteInt(uint value)
        {
            Write(FmtLong(value));
        }

        protected void WriteInt(int value)
        {
            Write(FmtInteger(value));
        }

        protected void WriteNameInt(string value)
        {
            m_Stream.WriteByte(cc_NamePrefix);
            // The buffer is sized on the assumption that EncodeNameChar emits at most three bytes
            // per character; the name prefix is written straight to the stream beforehand.
            if (m_Buf.Length < value.Length * 3)
            {
                m_Buf = new byte[value.Length * 3];
            }
            int i = 0;
            for (int n = 0; n < value.Length; n++)
            {
                PdfUtil.EncodeNameChar(value[n], m_Buf, ref i);
            }
            m_Stream.Write(m_Buf, 0, i);
        }

        protected void WriteStringInt(string value)
        {
            // Null or empty writes () and skips encryption entirely.
            if (String.IsNullOrEmpty(value))
            {
                WriteByte(cc_OpenBracket);
                WriteByte(cc_CloseBracket);
                return;
            }
            if (m_Buf.Length < value.Length * 4)
            {
                m_Buf = new byte[value.Length * 4];
            }
            int i = 0;
            m_Buf[i++] = cc_OpenBracket;
            var eh = EncryptHandler;
            // With encryption, the text is first turned into raw bytes and encrypted with the
            // current object's number and generation, and only then is each resulting byte
            // escaped.
            if (eh != null)
            {
                byte[] utf16Bytes;
                // Unicode text becomes FE FF followed by big-endian UTF-16, e.g. 'A' gives 00 41;
                // other text takes one byte per char, keeping the low 8 bits.
                if (PdfUtil.IsStringContainsUnicodeChars(value))
                {
                    utf16Bytes = new byte[value.Length * 2 + 2];
                    int n = 0;
                    utf16Bytes[n++] = 0xfe;
                    utf16Bytes[n++] = 0xff;
                    for (int k = 0; k < value.Length; k++)
                    {
                        utf16Bytes[n++] = (byte)(value[k] >> 8);
                        utf16Bytes[n++] = (byte)(value[k] & 0xff);
                    }
                }
                else
                {
                    utf16Bytes = new byte[value.Length];
                    for (var j = 0; j < value.Length; j++)
                    {
                        utf16Bytes[j] = (byte)value[j];
                    }
                }

                var objId = CurrentObjID;
                utf16Bytes = eh.EncryptString(utf16Bytes, objId.ObjID, objId.Gen);

                for (int j = 0; j < utf16Bytes.Length; j++)
                {
                    EncodeChar((char)utf16Bytes[j], m_Buf, ref i);
                }
            }
            else if (PdfUtil.IsStringContainsUnicodeChars(value))
            {
                // Without encryption, Unicode text gets the FE FF marker unescaped, then each
                // char's high and low bytes are escaped separately; e.g. U+0428 gives 04 and 28,
                // and 28 is '(' so it is written as \(.
                m_Buf[i++] = 0xfe;
                m_Buf[i++] = 0xff;
                for (int j = 0; j < value.Length; j++)
                {
                    EncodeChar((char)(value[j] >> 8), m_Buf, ref i);
                    EncodeChar((char)(value[j] & 0xff), m_Buf, ref i);
                }
            }
            else
            {
                // Each char is escaped and then cut to its low byte by EncodeChar.
                for (int j = 0; j < value.Length; j++)
                {
                    EncodeChar(value[j], m_Buf, ref i);
                }
            }
            m_Buf[i++] = cc_CloseBracket;
            m_Stream.Write(m_Buf, 0, i);
        }

        protected void WriteStringInt(IList<byte> value)
        {
            // Null or empty writes () with no encryption.
            if (value == null || value.Count <= 0)
            {
                WriteByte(cc_OpenBracket);
                WriteByte(cc_CloseBracket);
                return;
            }
            if (m_Buf.Length < value.Count * 2)
            {
                m_Buf = new byte[value.Count * 2];
            }
            int i = 0;

            m_Buf[i++] = cc_OpenBracket;
            var eh = EncryptHandler;
            if (eh != null)
            {
                // The encryptor needs an array, so any other list is copied into one first.
                byte[] encValue = value as Byte[];
                if (encValue == null)
                    encValue = value.ToArray();
                var objId = CurrentObjID;
                foreach (var item in eh.EncryptString(encValue, objId.ObjID, objId.Gen))
                {
                    EncodeChar((char)item, m_Buf, ref i);
                }
            }
            else
            {
                // Each byte is written as is, except for the escaping done by EncodeChar.
                for (int j = 0; j < value.Count; j++)
                {
                    EncodeChar((char)value[j], m_Buf, ref i);
                }
            }

            m_Buf[i++] = cc_CloseBracket;
            m_Stream.Write(m_Buf, 0, i);
        }

        protected void WriteHexStringInt(IList<byte> value)
        {
            if (m_Buf.Length < value.Count * 3)
            {
                m_Buf = new byte[value.Count * 3];
            }
            int i = 0;
            m_Buf[i++] = 60; // <
            // Each byte becomes two uppercase hex digits between angle brackets, e.g. {0x0A, 0xFF}
            // writes <0AFF>; no escaping or encryption applies.
            for (int j = 0; j < value.Count; j++)
            {
                m_Buf[i++] = PdfUtil.HexDigitsUpper[value[j] >> 4];
                m_Buf[i++] = PdfUtil.HexDigitsUpper[value[j] & 0xf];
            }
            m_Buf[i++] = 62; // >
            m_Stream.Write(m_Buf, 0, i);
        }

        /// <summary>
        /// Puts a backslash before parentheses and backslash, writes tab, CR and LF as \t, \r and
        /// \n, and writes every other char as its low byte only.
        /// </summary>
        protected static void EncodeChar(char c, byte[] buf, ref int i)
        {
            switch (c)
            {
                case '(':
                case ')':
                case '\\':
                    buf[i++] = 92;	// \
                    buf[i++] = (byte)c;
                    break;
                case '\t':
                    buf[i++] = 92;
                    buf[i++] = 116;
                    break;
                case '\r':
                    buf[i++] = 92;
                    buf[i++] = 114;
                    break;
                case '\n':
                    buf[i++] = 92;
                    buf[i++] = 110;
                    break;
                default:
                    buf[i++] = (byte)c;
                    break;
            }
        }

        /// <summary>
        /// Supplies the ID and generation used to key string encryption; the base returns
        /// PdfObjID.Empty, and subclasses can override it.
        /// </summary>
        public virtual PdfObjID CurrentObjID
        {
            get
            {
                return PdfObjID.Empty;
            }
        }

        public virtual Stream Stream
        {
            get
            {
                return m_Stream;
            }
            set
            {
                // The old stream is flushed before it is replaced; the delimiter flag and scratch
                // buffer carry over to the new stream.
                m_Stream.Flush();
                m_Stream = value;
            }
        }

        public void WriteDelim()
        {
            if (m_NeedDelimiter)
            {
                m_Stream.WriteByte(cc_Space);
                m_NeedDelimiter = false;
            }
        }

        public void WriteCRLF()
        {
            // A line break already separates tokens, so any pending space is dropped.
            Write(cs_CRLF);
            m_NeedDelimiter = false;
        }

        public void Flush()
        {
            m_Stream.Flush();
        }

        public long GetPosition()
        {
            // Flushes before reading Position so the returned offset covers everything written so
            // far.
            Flush();
            return m_Stream.Position;
        }

        public void Seek(long offset, SeekOrigin origin)
        {
            m_Stream.Seek(offset, origin);
        }

        public void Write(Stream stream)
        {
            // Copies the source content raw, with no delimiter handling.
            GrapeCity.Documents.Common.Util.CopyStream(stream, m_Stream, false);
        }

        public void WriteBytes(byte b, int count)
        {
            m_Stream.WriteBytes(b, count);
        }

        public void WriteString(string value)
        {
            WriteDelim();
            WriteStringInt(value);
            m_NeedDelimiter = true;
        }

        public void WriteString(IList<byte> value)
        {
            WriteDelim();
            WriteStringInt(value);
            m_NeedDelimiter = true;
        }

        public void WriteHexString(IList<byte> value)
        {
            WriteDelim();
            WriteHexStringInt(value);
            m_NeedDelimiter = true;
        }

        public void WriteNull()
        {
            WriteDelim();
            Write(cs_null);
            m_NeedDelimiter = true;
        }

        /// <summary>
        /// Writes the passed string.
        /// IMPORTANT: only Ansi chars are supported!
        /// </summary>
        public void Write(string value)
        {
            // Each char is cut to its low byte; no delimiter is written or requested.
            if (m_Buf.Length < value.Length)
            {
                m_Buf = new byte[value.Length];
            }
            for (int i = 0; i < value.Length; i++)
            {
                m_Buf[i] = (byte)value[i];
            }
            m_Stream.Write(m_Buf, 0, value.Length);
        }

        /// <summary>
        /// Writes the passed string padded to required length with spaces.
        /// IMPORTANT: only Ansi chars are supported!
        /// </summary>
        /// <param name="value">The string to be written.</param>
        /// <param name="length">The required length the passed string should be padded to.</param>
        public void Write(string value, int length)
        {
            // A longer value is cut to length characters, e.g. ("12345", 3) writes 123, and a
            // shorter one is padded with spaces.
            if (m_Buf.Length < length)
            {
                m_Buf = new byte[length];
            }
            for (int i = 0; i < length; i++)
            {
                m_Buf[i] = (i < value.Length) ? (byte)value[i] : cc_Space; // pad right with spaces
            }
            m_Stream.Write(m_Buf, 0, length);
        }

        public void Write(byte[] value)
        {
            m_Stream.Write(value, 0, value.Length);
        }

        public void WriteByte(byte value)
        {
            m_Stream.WriteByte(value);
        }

        public void Write(PdfDateTime value)
        {
            WriteDelim();
            WriteInt(value);
            m_NeedDelimiter = true;
        }

        public void Write(uint value)
        {
            WriteDelim();
            WriteInt(value);
            m_NeedDelimiter = true;
        }

        public void Write(float value)
        {
            WriteDelim();
            WriteInt(value);
            m_NeedDelimiter = true;
        }

        public void Write(double value)
        {
            WriteDelim();
            WriteInt(value);
            m_NeedDelimiter = true;
        }

        public void Write(float? value)
        {
            WriteDelim();
            // A missing value writes the null keyword in the same position.
            if (value.HasValue)
            {
                WriteInt(value.Value);
            }
            else
            {
                Write(cs_null);
            }
            m_NeedDelimiter = true;
        }

        public void Write(long value)
        {
            WriteDelim();
            WriteInt(value);
            m_NeedDelimiter = true;
        }

        public void WritePlaceHolder(int placeHolderLength, out long placeHolderOffset)
        {
            // The recorded offset points just past any delimiter, at the reserved spaces, so a
            // number can later be written over them after a Seek; the length constants above size
            // it.
            WriteDelim();
            placeHolderOffset = GetPosition();
            WriteBytes(cc_Space, placeHolderLength);
            m_NeedDelimiter = true;
        }

        public void Write(int value)
        {
            WriteDelim();
            WriteInt(value);
            m_NeedDelimiter = true;
        }

        public void Write(bool value)
        {
            WriteDelim();
            Write(value ? cs_true : cs_false);
            m_NeedDelimiter = true;
        }

        public void Write(Matrix3x2 value)
        {
            // Only the first element goes through the delimiter-aware Write; the rest are joined
            // by single spaces in M11 M12 M21 M22 M31 M32 order.
            Write(value.M11);
            WriteByte(cc_Space);
            WriteInt(value.M12);
            WriteByte(cc_Space);
            WriteInt(value.M21);
            WriteByte(cc_Space);
            WriteInt(value.M22);
            WriteByte(cc_Space);
            WriteInt(value.M31);
            WriteByte(cc_Space);
            WriteInt(value.M32);
            m_NeedDelimiter = true;
        }

        public void Write(Color value)
        {
            // Channels are scaled from 0..255 to 0..1, e.g. 255 gives 1 and 51 gives 0.2 before
            // formatting; alpha is not written.
            Write(value.R / 255f);
            WriteByte(cc_Space);
            WriteInt(value.G / 255f);
            WriteByte(cc_Space);
            WriteInt(value.B / 255f);
            m_NeedDelimiter = true;
        }

        public void WriteName(string value)
        {
            WriteDelim();
            WriteNameInt(value);
            m_NeedDelimiter = true;
        }

        public void Write(RectangleF value)
        {
            // Writes left, top, right, bottom; e.g. a rectangle at (10, 20) sized 30x40 gives 10
            // 20 40 60.
            Write(value.Left);
            WriteByte(cc_Space);
            WriteInt(value.Top);
            WriteByte(cc_Space);
            WriteInt(value.Right);
            WriteByte(cc_Space);
            WriteInt(value.Bottom);
            m_NeedDelimiter = true;
        }

        public void WriteRect(RectangleF value)
        {
            // Writes left, top, width, height; the same rectangle gives 10 20 30 40.
            Write(value.Left);
            WriteByte(cc_Space);
            WriteInt(value.Top);
            WriteByte(cc_Space);
            WriteInt(value.Width);
            WriteByte(cc_Space);
            WriteInt(value.Height);
            m_NeedDelimiter = true;
        }

        public void Write(Offsets value)
        {
            // Writes the four offsets in left, top, right, bottom order.
            Write(value.Left);
            WriteByte(cc_Space);
            WriteInt(value.Top);
            WriteByte(cc_Space);
            WriteInt(value.Right);
            WriteByte(cc_Space);
            WriteInt(value.Bottom);
            m_NeedDelimiter = true;
        }

        public void Write(PointF p)
        {
            Write(p.X);
            WriteByte(cc_Space);
            WriteInt(p.Y);
            m_NeedDelimiter = true;
        }

        public static string FmtDouble(float value)
        {
            // The invariant culture keeps a dot as the decimal separator whatever the current
            // locale; the number format comes from the document-wide FloatFormat.
            return value.ToString(GcPdfDocument.FloatFormat, CultureInfo.InvariantCulture);
        }

        public static string FmtDouble(double value)
        {
            return value.ToString(GcPdfDocument.FloatFormat, CultureInfo.InvariantCulture);
        }

        public static string FmtLong(long value)
        {
            // The invariant culture gives plain digits with a leading minus and no group
            // separators.
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string FmtUint(uint value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string FmtInteger(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
