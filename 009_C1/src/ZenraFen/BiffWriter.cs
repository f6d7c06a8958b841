/*
 * Writes BIFF records to an output stream. Open starts a record by buffering its body in a fresh
 * MemoryStream, and the Write overloads append to that buffer, so every Write needs an open
 * record. Close writes the 4-byte header (code and body length, both little-endian) followed by
 * the body, then raises Progress. Long strings and picture data are split by closing the current
 * record and opening CONTINUE records as they go.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace C1.ZenraFen
{
    internal class BiffWriter
    {
        /// <summary>
        /// Uses the same fallback as the reader, so both sides share one single-byte encoding.
        /// </summary>
        static BiffWriter()
        {
            try
            {
                _encoding = Encoding.GetEncoding(1252);
            }
            catch
            {
                _encoding = Encoding.Default;
            }
        }

        internal Stream _stream;
        internal BinaryWriter _bw;
        internal ushort _code;
        /// <summary>
        /// Largest body size the string writer lets a record reach before moving on to a CONTINUE
        /// record.
        /// </summary>
        static private int _lenMax = 8214;

        internal BiffWriter(Stream stream)
        {
            _stream = stream;
        }

        // expected length of the output for the Progress event (-1 when unknown)
        internal long _length = -1;

        internal event BiffProgressEventHandler Progress;

        internal BiffWriter(Stream stream, long length)
            : this(stream)
        {
            _length = length;
        }

        /// <summary>
        /// A record still open when Open is called again is dropped without being written, so Close
        /// must come first.
        /// </summary>
        internal void Open(BiffCode code)
        {
            MemoryStream ms = new MemoryStream();
            _bw = new BinaryWriter(ms);
            _code = (ushort)code;
        }
        internal void Close()
        {
            MemoryStream ms = this._bw.BaseStream as MemoryStream;
            byte[] buf = ms.ToArray();

            _stream.WriteByte((byte)(_code & 0xff));
            _stream.WriteByte((byte)(_code >> 8));
            // The length takes two bytes, low byte first; a 300-byte body gives 2C 01.
            _stream.WriteByte((byte)(buf.Length & 0xff));
            _stream.WriteByte((byte)(buf.Length >> 8));
            _stream.Write(buf, 0, buf.Length);

            // Clearing _bw makes any Write before the next Open fail.
            this._bw = null;
            ms.Dispose();
            if (Progress != null)
                Progress(this, new BiffProgressEventArgs(_stream.Position, _length));
        }

        internal void Write(byte value)
        {
            _bw.Write(value);
        }
        internal void Write(byte[] value)
        {
            _bw.Write(value);
        }
        internal void Write(byte[] value, int index, int count)
        {
            _bw.Write(value, index, count);
        }
        /// <summary>
        /// Writes the data of a picture record (IMDATA layout: an 8-byte header, then a block of
        /// which headerSize bytes were written already). A record body holds at most 8224 bytes,
        /// so what doesn't fit in the open record goes on in CONTINUE records, where the reader
        /// picks it up again.
        /// </summary>
        internal void Write(byte[] value, int headerSize)
        {
            // Example: 10000 bytes with headerSize 0 put 8216 bytes in the open record and the
            // remaining 1784 in one CONTINUE record.
            int index = 0;
            int room = 8224 - 8 - headerSize;
            while (true)
            {
                int count = Math.Min(room, value.Length - index);
                _bw.Write(value, index, count);
                index += count;
                if (index >= value.Length)
                    break;
                Close();
                Open(BiffCode.CONTINUE);
                room = 8224;
            }
        }
        internal void Write(Int16 value)
        {
            _bw.Write(value);
        }
        internal void Write(Int32 value)
        {
            _bw.Write(value);
        }
        internal void Write(UInt16 value)
        {
            _bw.Write(value);
        }
        internal void Write(UInt32 value)
        {
            _bw.Write(value);
        }
        internal void Write(double value)
        {
            _bw.Write(value);
        }
        internal void Write(string value)
        {
            _writeString(null, value, false);
        }
        internal void WriteShortString(string value)
        {
            _writeString(null, value, true);
        }
        internal void Write(C1XLBook book, string value)
        {
            _writeString(book, value, false);
        }

        /// <summary>
        /// Writes a character count, then, for each chunk, a flag byte (bit 0 for UTF-16, bit 3
        /// when there are runs), the run count and the text bytes, and finally the runs. Text
        /// starting with {\rtf1 is first split into plain text and runs, but only when a book is
        /// given.
        /// </summary>
        private void _writeString(C1XLBook book, string value, bool shortString)
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();

            if (value.StartsWith("{\\rtf1") && book != null)
            {
                XLRichText rich = new XLRichText(book);
                rich.Rtf = value;
                value = rich.Text;
                dic = rich.Runs;
            }

            // Strings over 32767 characters are cut so the count fits its 16-bit field.
            if (value.Length > 0x7FFF)
                value = value.Substring(0, 0x7FFF);

            bool allAscii = false;
            byte[] text = _getStringBytes(value, false, out allAscii);

            // need adds up the text, the flag byte and the count. If that would push the body past
            // _lenMax, a CONTINUE record is started first.
            int need = text.Length + 1 + (text.Length == 0 ? 0 : (shortString ? 1 : 2));
            if (_bw.BaseStream.Length + need > _lenMax)
            {
                Close();
                Open(BiffCode.CONTINUE);
            }

            if (shortString)
            {
                this._bw.Write((byte)value.Length);
            }
            else
            {
                this._bw.Write((UInt16)value.Length);
            }

            int lenMax = _lenMax;
            // The i == 0 test runs the loop once for an empty string, so it still gets its flag
            // byte. Each further chunk of up to _lenMax bytes goes into a new CONTINUE record with
            // its own flag byte, which the reader reads when it resumes a split string. Example:
            // 20000 one-byte characters give chunks of 8214, 8214 and 3572 bytes.
            for (int i = 0; i < text.Length || i == 0; i += lenMax)
            {
                if (i > 0)
                {
                    Close();
                    Open(BiffCode.CONTINUE);
                }
                int count = Math.Min(lenMax, text.Length - i);
                if (allAscii)
                {
                    _bw.Write((byte)((allAscii ? 0 : 1) | (dic.Count > 0 ? 8 : 0)));
                    if (dic.Count > 0)
                    {
                        _bw.Write((UInt16)dic.Count);
                    }
                    _bw.Write(text, i, count);
                }
                else
                {
                    _bw.Write((byte)((allAscii ? 0 : 1) | (dic.Count > 0 ? 8 : 0))); //do this for each record
                    if (dic.Count > 0)
                    {
                        _bw.Write((UInt16)dic.Count);
                    }
                    _bw.Write(text, i, count);
                }
            }

            // Write RUNS for RTF strings
            // FormatRun = ichar ifnt reserved
            if (dic.Count > 0)
            {
                // Each run is written as its key then its value, in the dictionary's enumeration
                // order.
                foreach (int index in dic.Keys)
                {
                    _bw.Write((UInt16)index);
                    _bw.Write((UInt16)dic[index]);
                }
            }
        }

        /// <summary>
        /// Returns the 1252 bytes only when every character's UTF-16 high byte is zero and its low
        /// byte equals the 1252 byte; otherwise it returns the UTF-16 bytes. Example: é passes (E9
        /// 00 against E9), while € fails (AC 20 against 80). Passing useUnicode as true always
        /// gives UTF-16.
        /// </summary>
        private static byte[] _getStringBytes(string text, bool useUnicode, out bool allascii)
        {
            byte[] buf = Encoding.Unicode.GetBytes(text);

            byte[] buf2 = _encoding.GetBytes(text);
            allascii = false;
            if (!useUnicode && buf.Length == buf2.Length * 2)
            {
                allascii = true;
                for (int i = 0; i < buf2.Length; i++)
                {
                    if (!(buf[i * 2] == buf2[i] && buf[i * 2 + 1] == 0x00))
                    {
                        allascii = false;
                        break;
                    }
                }
            }
            return allascii ? buf2 : buf;
        }

        /// <summary>
        /// True when the string cannot use the one-byte form.
        /// </summary>
        internal static bool IsUnicode(string text)
        {
            bool allAscii;
            _getStringBytes(text, false, out allAscii);
            return !allAscii;
        }

        /// <summary>
        /// Writes only the encoded characters, with no count or flag byte; passing unicode as true
        /// forces UTF-16.
        /// </summary>
        internal void WriteText(string text, bool unicode)
        {
            bool allAscii;
            byte[] buf = _getStringBytes(text, unicode, out allAscii);
            this._bw.Write(buf, 0, buf.Length);
        }

        private static Encoding _encoding;
    }
}
