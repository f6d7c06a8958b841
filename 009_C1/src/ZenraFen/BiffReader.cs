/*
 * Reads BIFF records one at a time from one of two sources: a main stream, where each record is a
 * 4-byte little-endian header (code, then body length) followed by its body, or an
 * OpaqueRecordList of stored records. Read loads the next body into _buf and points _stream at it.
 * ReadByte, ReadBytes, the integer readers and ReadString then consume that body. When a value
 * runs past the end of the body, they call Read again, so data carried on in the following record
 * is picked up. Text is decoded as UTF-16 or code page 1252, and ToRK unpacks RK numbers.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace C1.ZenraFen
{
    internal class BiffReader
    {
        /// <summary>
        /// If code page 1252 cannot be obtained and the call throws, single-byte text falls back to
        /// the platform's default encoding.
        /// </summary>
        static BiffReader()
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

        /// <summary>
        /// Source of sequential records; it is null when the reader was built over a single record
        /// body or over an opaque table.
        /// </summary>
        internal Stream _mainStream;

        /// <summary>
        /// Holds the body of the current record only, so Position and Size are relative to the
        /// record, not to the file.
        /// </summary>
        internal Stream _stream;
        internal ushort _code;
        /// <summary>
        /// Body length of the current record. It is kept as a short, so Read rejects bodies over
        /// 32767 bytes.
        /// </summary>
        internal short _size;
        /// <summary>
        /// Reused across main-stream records and replaced only when a larger record arrives, so
        /// bytes past _size can be left over from an earlier record.
        /// </summary>
        internal byte[] _buf;

        internal OpaqueRecordList _opaqueTable;

        /// <summary>
        /// Reads records in sequence from the stream; nothing is loaded until the first Read.
        /// </summary>
        internal BiffReader(Stream stream)
        {
            _mainStream = _stream = stream;
        }

        // length of the main stream for the Progress event (-1 when unknown)
        internal long _fileLength = -1;

        internal event BiffProgressEventHandler Progress;

        internal BiffReader(Stream stream, long fileLength)
            : this(stream)
        {
            _fileLength = fileLength;
        }

        /// <summary>
        /// Wraps a single record body whose code is already known; the whole stream counts as that
        /// body.
        /// </summary>
        internal BiffReader(Stream stream, BiffCode code)
        {
            _stream = stream;
            _code = (ushort)code;
            _size = (short)stream.Length;
        }

        /// <summary>
        /// Starts on the table's current record, using its code and treating the given stream as
        /// its body.
        /// </summary>
        internal BiffReader(Stream stream, OpaqueRecordList opaqueTable)
        {
            _stream = stream;
            _opaqueTable = opaqueTable;
            _code = (ushort)opaqueTable.CurrentRecord.Code;
            _size = (short)stream.Length;
        }

        /// <summary>
        /// Moves to the next record and replaces _stream with its body, so any unread bytes of the
        /// previous record are dropped.
        /// </summary>
        internal void Read()
        {
            if (_opaqueTable != null)
            {
                OpaqueRecord or = _opaqueTable.NextRecord();
                _code = (ushort)or.Code;
                // Records with code 0x866 lose their first 14 bytes. A buffer shorter than 14
                // bytes gives a negative size and throws.
                if (_code == 0x866)
                {
                    int size = or.Buffer.Length - 14;
                    if (size < 0 || size > short.MaxValue)
                        throw new IOException("Invalid record size.");
                    _size = (short)size;
                    _buf = new byte[_size];

                    Array.Copy(or.Buffer, 14, _buf, 0, _size);
                }
                else
                {
                    if (or.Buffer.Length > short.MaxValue)
                        throw new IOException("Invalid record size.");
                    _buf = or.Buffer;
                    _size = (short)_buf.Length;
                }

                _stream = new MemoryStream(_buf, 0, _size);
            }
            else
            {
                int c0 = _mainStream.ReadByte();
                int c1 = _mainStream.ReadByte();
                int s0 = _mainStream.ReadByte();
                int s1 = _mainStream.ReadByte();
                if (c0 < 0 || c1 < 0 || s0 < 0 || s1 < 0)
                    throw new EndOfStreamException();

                // Header bytes 09 08 10 00 give code 0x0809 and a 16-byte body.
                int size = s0 + (s1 << 8);
                if (size > short.MaxValue)
                    throw new IOException("Invalid record size.");

                _code = (ushort)(c0 + (c1 << 8));
                _size = (short)size;

                if (_size > 0)
                {
                    if (_buf == null || _buf.Length < _size)
                    {
                        _buf = new byte[_size];
                    }

                    int read = 0;
                    // Stream.Read may return fewer bytes than asked, so it is looped until the
                    // body is complete. A stream that ends early throws.
                    while (read < _size)
                    {
                        int n = _mainStream.Read(_buf, read, _size - read);
                        if (n <= 0)
                            throw new EndOfStreamException();
                        read += n;
                    }

                    _stream = new MemoryStream(_buf, 0, _size);
                }
                else
                {
                    // An empty body still gets its own stream, so Position and Size both read as
                    // 0.
                    _stream = new MemoryStream(new byte[0]);
                }
                // Raised once per record read from the main stream, reporting the main stream's
                // position against _fileLength.
                if (Progress != null)
                    Progress(this, new BiffProgressEventArgs(_mainStream.Position, _fileLength));
            }
        }

        /// <summary>
        /// Copies only the _size bytes of the current body, since _buf may be longer.
        /// </summary>
        internal byte[] CopyBuffer()
        {
            byte[] buf = new byte[_size];
            Array.Copy(_buf, buf, buf.Length);
            return buf;
        }

        /// <summary>
        /// Returns the code of the next record without consuming it.
        /// </summary>
        internal BiffCode PeekCode()
        {
            if (_opaqueTable != null)
            {
                int pos = _opaqueTable._currentIndex;
                OpaqueRecord or = _opaqueTable.NextRecord();
                // Restoring the index undoes the advance made by NextRecord.
                _opaqueTable._currentIndex = pos;

                //for TemplateBook
                if (or == null) return BiffCode.BOF;

                return or.Code;
            }
            else
            {
                ushort code = (ushort)((_mainStream.ReadByte()) + ((_mainStream.ReadByte()) << 8));
                // Rewinding two bytes leaves the header for Read, which needs a seekable main
                // stream.
                _mainStream.Position -= 2;

                return (BiffCode)code;
            }
        }

        internal BiffCode Code
        {
            get
            {
                return (BiffCode)_code;
            }
        }

        internal System.Int16 Size
        {
            get
            {
                return _size;
            }
        }

        internal System.Int64 Position
        {
            get
            {
                return _stream.Position;
            }
            set
            {
                _stream.Position = value;
            }
        }

        /// <summary>
        /// When the current body is used up, the next record is loaded first, so a byte can come
        /// from a continuation record.
        /// </summary>
        internal byte ReadByte()
        {
            if (this.Size - this.Position < 1)
            {
                this.Read();
            }
            return (byte)_stream.ReadByte();
        }

        internal byte[] ReadBytes(int count)
        {
            return ReadBytes(count, true);
        }

        /// <summary>
        /// Collects count bytes, taking at most what is left in the current body on each pass. With
        /// readContinue the next record is read and the loop goes on; without it, the result can be
        /// shorter than count. Example: 10 bytes wanted with 4 left gives 4 bytes from this record,
        /// then, with readContinue, 6 from the next.
        /// </summary>
        internal byte[] ReadBytes(int count, bool readContinue)
        {
            if (count < 0)
                throw new IOException("Invalid record size.");

            // Initial capacity is capped at 8224 bytes; larger reads grow the stream as chunks
            // arrive.
            MemoryStream ms = new MemoryStream(Math.Min(count, 8224));
            byte[] buf = new byte[Math.Min(count, 8224)];
            while (true)
            {
                int l = Math.Max(0, Math.Min(count, _size - (int)this.Position));
                if (l > buf.Length)
                {
                    buf = new byte[l];
                }
                // A short read inside the body means the body is truncated, so it throws.
                if (_stream.Read(buf, 0, l) < l)
                    throw new EndOfStreamException();
                ms.Write(buf, 0, l);
                count -= l;

                if (count <= 0 || !readContinue)
                {
                    break;
                }

                this.Read();
            }
            byte[] ret = ms.ToArray();
            ms.Close();
            return ret;
        }

        /// <summary>
        /// Goes through ReadBytes, so the two bytes may span a record boundary; BinaryReader
        /// decodes them little-endian, as do the other fixed-size readers below.
        /// </summary>
        internal System.Int16 ReadInt16()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(this.ReadBytes(2));
            System.IO.BinaryReader br = new BinaryReader(ms);
            System.Int16 ret = br.ReadInt16();

            br.Close();
            ms.Close();

            return ret;
        }

        internal System.Int32 ReadInt32()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(this.ReadBytes(4));
            System.IO.BinaryReader br = new BinaryReader(ms);
            System.Int32 ret = br.ReadInt32();

            br.Close();
            ms.Close();

            return ret;
        }

        internal System.UInt16 ReadUInt16()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(this.ReadBytes(2));
            System.IO.BinaryReader br = new BinaryReader(ms);
            System.UInt16 ret = br.ReadUInt16();

            br.Close();
            ms.Close();

            return ret;
        }

        internal System.UInt32 ReadUInt32()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(this.ReadBytes(4));
            System.IO.BinaryReader br = new BinaryReader(ms);
            System.UInt32 ret = br.ReadUInt32();

            br.Close();
            ms.Close();

            return ret;
        }

        internal System.Double ReadDouble()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(this.ReadBytes(8));
            System.IO.BinaryReader br = new BinaryReader(ms);
            System.Double ret = br.ReadDouble();

            br.Close();
            ms.Close();

            return ret;
        }

        /// <summary>
        /// Reads a 4-byte RK value and unpacks it with ToRK.
        /// </summary>
        internal double ReadRK()
        {
            return ToRK(this.ReadInt32());
        }

        internal string ReadString()
        {
            return _readString(null, false, -1);
        }

        internal string ReadString(bool byteLength)
        {
            return _readString(null, byteLength, -1);
        }

        internal string ReadString(int len)
        {
            return _readString(null, false, len);
        }

        internal string ReadString(C1XLBook book)
        {
            return _readString(book, false, -1);
        }

        internal UInt16 ReadIXFE()
        {
            return ReadUInt16();
        }

        /// <summary>
        /// Reads a string in this order: a character count (one byte when byteLength, two
        /// otherwise) unless len is given, a flag byte, an optional run count, an optional
        /// extension length, the characters, the formatting runs, and the extension bytes. A record
        /// with an empty body yields an empty string.
        /// </summary>
        private string _readString(C1XLBook book, bool byteLength, int len)
        {
            if (this._size == 0)
                return string.Empty;

            if (len < 0)
            {
                len = byteLength ? this.ReadByte() : this.ReadInt16();
                // A zero count at the very end of the body means there is no flag byte to read.
                if (len == 0 && Size == Position)
                    return String.Empty;
            }

            byte flag = this.ReadByte();
            // Flag bit 0 selects UTF-16 characters, bit 2 an extension block, and bit 3 formatting
            // runs.
            bool unicode = (flag & 1) != 0;
            bool hasExt = (flag & 4) != 0;

            int runs = (flag & 8) != 0 ? this.ReadInt16() : 0;
            int extlen = hasExt ? this.ReadInt32() : 0;

            string ret = this.ReadText(unicode, len);
            // ReadText stops at the end of the current body. A string that goes on in the next
            // record is finished by loading that record and recursing for the remaining count,
            // which reads a fresh flag byte first. Example: 100 characters with 60 in this body
            // leaves 40 to read after the next record's flag byte.
            if (ret.Length < len)
            {
                this.Read();
                ret += _readString(book, byteLength, len - ret.Length);
            }

            if (runs > 0 && book != null)
            {
                // Each run is two 16-bit values added to the runs; the string returned is the RTF
                // form of the text and its runs.
                XLRichText rich = new XLRichText(book);
                for (int i = 0; i < runs; i++)// rgRun = FormatRun [ FormatRun ... ]
                {
                    rich.Runs.Add(this.ReadUInt16(), this.ReadUInt16());
                }
                rich.Text = ret;
                ret = rich.Rtf;
            }

            // Extension bytes are read only to move past them; their content is discarded.
            if (extlen > 0)
                this.ReadBytes(extlen);

            return ret;
        }

        /// <summary>
        /// len counts characters, so UTF-16 text takes 2 * len bytes. No continuation is followed,
        /// so the result may hold fewer than len characters.
        /// </summary>
        internal string ReadText(bool unicode, int len)
        {
            if (unicode)
            {
                return System.Text.Encoding.Unicode.GetString(this.ReadBytes(2 * len, false));
            }
            else
            {
                return _encoding.GetString(this.ReadBytes(len, false));
            }
        }

        /// <summary>
        /// Unpacks an RK value. If bit 1 is set, the upper 30 bits are a signed integer. If it is
        /// clear, they are the top 30 bits of a double whose low 32 bits are zero. If bit 0 is set,
        /// the result is divided by 100. Examples: 6 gives 1, 7 gives 0.01, and 0x3FF00000 gives
        /// 1.0.
        /// </summary>
        internal static double ToRK(int rk)
        {
            double d = 0;
            if ((rk & 0x2) != 0)
            {
                // The arithmetic shift keeps the sign of the 30-bit integer.
                d = (rk >> 2);
            }
            else
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
                // Writing little-endian puts the zero low dword first and the masked value second,
                // so ReadDouble takes that value as the double's top 32 bits.
                bw.Write(0);
                bw.Write((int)(rk & 0xfffffffc));
                ms.Position = 0;
                System.IO.BinaryReader br = new System.IO.BinaryReader(ms);
                d = br.ReadDouble();
            }
            if ((rk & 0x1) != 0)
            {
                d = d / 100;
            }
            return d;
        }

        private static Encoding _encoding;
    }
}
