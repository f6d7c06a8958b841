/*
 * Reads a BIFF stream as a series of records, each a 2-byte code, a 2-byte size and a payload.
 * Read consumes the next record and exposes its payload through _br; the typed Read methods and
 * Position all work on that payload, not on the underlying stream. PeekCode inspects the next code
 * without consuming it. ReadString follows a string into later records by calling Read when the
 * current payload runs out.
 */
using System.IO;
using System.Text;

namespace C1.ZenraFen
{
    internal class BiffReader
    {
        internal Stream _stream;
        internal BinaryReader _brStream;
        /// <summary>
        /// Reader over the current record's payload only; it is null after a record of size zero.
        /// </summary>
        internal BinaryReader _br;
        internal ushort _code;
        internal short _size;
        internal byte[] _buf;
        internal BiffReader(Stream stream)
        {
            _stream = stream;
            _brStream = new BinaryReader(stream);
        }
        internal void Read()
        {
            _code = (ushort)_brStream.ReadInt16();
            _size = _brStream.ReadInt16();
            _br = null;
            if (_size > 0)
            {
                // The buffer is reused and grown only when too small; the MemoryStream is limited
                // to _size, so bytes left from a larger earlier record stay hidden.
                if (_buf == null || _buf.Length < _size)
                    _buf = new byte[_size];
                int read = 0;
                // Stream.Read may return fewer bytes than asked, so the loop continues until the
                // payload is full; a return of zero means the stream ended inside a record.
                while (read < _size)
                {
                    int n = _stream.Read(_buf, read, _size - read);
                    if (n <= 0)
                        throw new EndOfStreamException();
                    read += n;
                }
                MemoryStream memoryStream = new MemoryStream(_buf, 0, _size);
                _br = new BinaryReader(memoryStream);
            }
        }
        internal BiffCode PeekCode()
        {
            // The stream must be seekable, because Position is restored after the two code bytes
            // are read.
            long pos = _brStream.BaseStream.Position;
            BiffCode code = (BiffCode)(ushort)_brStream.ReadInt16();
            _brStream.BaseStream.Position = pos;
            return code;
        }
        internal BiffCode Code
        {
            get { return (BiffCode)_code; }
        }
        internal long Position
        {
            get { return _br.BaseStream.Position; }
            set { _br.BaseStream.Position = value; }
        }
        internal byte ReadByte()
        {
            return _br.ReadByte();
        }
        internal byte[] ReadBytes(int count)
        {
            return _br.ReadBytes(count);
        }
        internal short ReadInt16()
        {
            return _br.ReadInt16();
        }
        internal int ReadInt32()
        {
            return _br.ReadInt32();
        }
        internal ushort ReadUInt16()
        {
            return _br.ReadUInt16();
        }
        internal uint ReadUInt32()
        {
            return _br.ReadUInt32();
        }
        internal double ReadDouble()
        {
            return _br.ReadDouble();
        }
        internal double ReadRK()
        {
            return ToRK(ReadInt32());
        }
        internal string ReadString()
        {
            return ReadString(false, -1);
        }
        /// <summary>
        /// Always reads a one-byte length prefix, whatever the argument.
        /// </summary>
        internal string ReadString(bool byteLength)
        {
            return ReadString(true, -1);
        }
        internal ushort ReadIXFE()
        {
            return _br.ReadUInt16();
        }
        /// <summary>
        /// A negative len means the character count is read from a prefix first. In the flags byte,
        /// bit 0 selects UTF-16 text over one byte per character, bit 3 adds a run count, and bit 2
        /// adds a phonetic byte count.
        /// </summary>
        private string ReadString(bool byteLength, int len)
        {
            // make sure we have enough data before we start reading...
            int avail = _size - (int)Position;
            // At least four bytes must remain before the prefix and flags are read; otherwise the
            // next record is loaded, and an empty record is rejected.
            while (avail < 4)
            {
                Read();
                if (_br == null)
                    throw new InvalidDataException();
                avail = _size - (int)Position;
            }

            // read length (if needed)
            if (len < 0)
                len = byteLength ? ReadByte() : ReadInt16();

            // read flags
            byte flags = ReadByte();
            bool wide = (flags & 0x01) != 0;
            bool rich = (flags & 0x08) != 0;
            bool phonetic = (flags & 0x04) != 0;
            int runsCount = rich ? ReadInt16() : 0;
            int phoneticBytes = phonetic ? ReadInt32() : 0;
            // The last test keeps 4 * runsCount + phoneticBytes from overflowing int.
            if (len < 0 || runsCount < 0 || phoneticBytes < 0 || phoneticBytes > int.MaxValue - 4 * runsCount)
                throw new InvalidDataException();

            // read text
            int bytesCount = wide ? 2 * len : len;
            // ReadBytes returns fewer bytes when the payload ends. The rest then comes from the
            // next record with its own flags byte; for example, a 10-char wide string with 12
            // bytes left yields 6 chars here and reads 4 in the recursive call.
            byte[] buf = _br.ReadBytes(bytesCount);
            string str = (wide)
                ? Encoding.Unicode.GetString(buf)
                : Encoding.Default.GetString(buf);

            // read remainder of string
            if (buf.Length < bytesCount)
            {
                Read();
                str += ReadString(byteLength, len - str.Length);
            }

            // read runs and phonetic bytes
            if (runsCount > 0 || phoneticBytes > 0)
            {
                // Each rich-text run takes 4 bytes. This skipped data may cross one record
                // boundary.
                int n = 4 * runsCount + phoneticBytes;
                avail = _size - (int)Position;
                if (n > avail)
                {
                    _br.ReadBytes(avail);
                    Read();
                    n -= avail;
                }
                _br.ReadBytes(n);
            }

            // done
            return str;
        }
        /// <summary>
        /// Bit 1 marks a signed 30-bit integer held in the upper bits. Otherwise the upper 30 bits
        /// are the high 32 bits of a double. Bit 0 divides by 100; for example, 403 has bits 1 and
        /// 0 set and gives (403 &gt;&gt; 2) / 100 = 1.0.
        /// </summary>
        internal static double ToRK(int rk)
        {
            double val = 0.0;

            // integer or double
            if ((rk & 2) != 0)
            {
                val = rk >> 2;
            }
            else
            {
                // Writing 0 and then the masked value produces 8 little-endian bytes, with the low
                // word zero and the high word taken from rk, which are then read back as a double.
                MemoryStream ms = new MemoryStream();
                BinaryWriter bw = new BinaryWriter(ms);
                bw.Write((int)0);
                bw.Write((int)(rk & 0xfffffffc));
                ms.Position = 0;
                BinaryReader br = new BinaryReader(ms);
                val = br.ReadDouble();
            }

            // whole number of percents
            if ((rk & 1) != 0)
            {
                val /= 100.0;
            }

            // done
            return val;
        }
    }
}
