/*
 * Reads a stream of binary records one at a time, each a 16-bit type and a 16-bit length followed
 * by a body. ReadNextRecord copies each body into a reusable buffer, and every typed Read method
 * then reads from an in-memory reader over that body rather than from the stream. Strings may run
 * past the end of a record, so ReadStringCore loads further records as needed and joins the
 * pieces. A record with a non-empty body must be loaded before any body read, because RecordReader
 * is null until then.
 */
using System;
using System.Text;
using System.IO;
using System.Text;


namespace C1.ZenraFen
{
    internal class BiffReader
    {
        internal System.IO.Stream Stream;
        internal BinaryReader StreamReader;
        internal BinaryReader RecordReader;
        internal ushort RecordType;
        internal short RecordLength;
        /// <summary>
        /// Reused across records and grown only when a longer record arrives, so it can be longer
        /// than the current record; only its first RecordLength bytes belong to the current record.
        /// </summary>
        internal byte[] RecordData;
        private static Encoding encoding;

        /// <summary>
        /// Single-byte strings are decoded with code page 1252; if that code page cannot be
        /// obtained, the platform default encoding is used instead.
        /// </summary>
        static BiffReader()
        {
            try
            {
                encoding = Encoding.GetEncoding(1252);
            }
            catch
            {
                encoding = Encoding.Default;
            }
        }

        internal BiffReader(System.IO.Stream stream)
        {
            this.Stream = stream;
            this.StreamReader = new BinaryReader(stream);
        }

        /// <summary>
        /// Treats the whole stream as the body of one record of the given type. RecordLength
        /// becomes the stream length cast to short, and RecordReader reads straight from the stream
        /// instead of from a copied buffer.
        /// </summary>
        internal BiffReader(System.IO.Stream stream, ColorIndex recordType)
        {
            this.Stream = stream;
            this.StreamReader = new BinaryReader(stream);
            this.RecordType = (ushort)recordType;
            this.RecordLength = (short)stream.Length;
            this.RecordReader = null;
            if (this.RecordLength > 0)
            {
                this.RecordReader = new BinaryReader(stream);
            }
        }

        /// <summary>
        /// Reads the next record's header and body. A zero or negative length leaves RecordReader
        /// null, so ReadStringCore returns an empty string and the other body reads fail.
        /// </summary>
        internal void ReadNextRecord()
        {
            this.RecordType = (ushort)this.StreamReader.ReadInt16();
            this.RecordLength = this.StreamReader.ReadInt16();
            this.RecordReader = null;
            if (this.RecordLength > 0)
            {
                if ((this.RecordData == null) || (this.RecordData.Length < this.RecordLength))
                {
                    this.RecordData = new byte[this.RecordLength];
                }
                this.Stream.Read(this.RecordData, 0, this.RecordLength);
                // A fresh reader over only this record's bytes, so GetPosition counts from 0 at
                // the start of each body.
                MemoryStream stream = new MemoryStream(this.RecordData, 0, this.RecordLength);
                this.RecordReader = new BinaryReader(stream);
            }
        }

        /// <summary>
        /// Returns a copy of exactly RecordLength bytes, so a later ReadNextRecord that reuses
        /// RecordData does not change it.
        /// </summary>
        internal byte[] GetRecordData()
        {
            byte[] destinationArray = new byte[this.RecordLength];
            Array.Copy(this.RecordData, destinationArray, destinationArray.Length);
            return destinationArray;
        }

        /// <summary>
        /// Reads the next record's type without consuming it by restoring the stream position,
        /// which needs a seekable stream.
        /// </summary>
        internal ColorIndex PeekRecordType()
        {
            long position = this.StreamReader.BaseStream.Position;
            ColorIndex recordType = (ColorIndex)(ushort)this.StreamReader.ReadInt16();
            this.StreamReader.BaseStream.Position = position;
            return recordType;
        }

        internal ColorIndex GetRecordType()
        {
            return (ColorIndex)this.RecordType;
        }

        internal short GetRecordLength()
        {
            return this.RecordLength;
        }

        /// <summary>
        /// Offset within the current record body.
        /// </summary>
        internal long GetPosition()
        {
            return this.RecordReader.BaseStream.Position;
        }

        internal void SetPosition(long position)
        {
            this.RecordReader.BaseStream.Position = position;
        }

        internal byte ReadByte()
        {
            return this.RecordReader.ReadByte();
        }

        internal byte[] ReadBytes(int length)
        {
            return this.RecordReader.ReadBytes(length);
        }

        internal short ReadInt16()
        {
            return this.RecordReader.ReadInt16();
        }

        internal int ReadInt32()
        {
            return this.RecordReader.ReadInt32();
        }

        internal ushort ReadUInt16()
        {
            return this.RecordReader.ReadUInt16();
        }

        internal uint ReadUInt32()
        {
            return this.RecordReader.ReadUInt32();
        }

        internal double ReadDouble()
        {
            return this.RecordReader.ReadDouble();
        }

        /// <summary>
        /// Reads a 32-bit packed number and expands it with DecodeRkNumber.
        /// </summary>
        internal double ReadRkNumber()
        {
            return DecodeRkNumber(this.ReadInt32());
        }

        internal string ReadString()
        {
            return this.ReadStringCore(false, -1);
        }

        /// <summary>
        /// Reads a string whose character count is a single byte.
        /// </summary>
        internal string ReadLongString(bool lenDouble)
        {
            return this.ReadStringCore(true, -1);
        }

        internal string ReadStringOfLength(int charcount)
        {
            return this.ReadStringCore(false, charcount);
        }

        internal ushort ReadWord()
        {
            return this.RecordReader.ReadUInt16();
        }

        /// <summary>
        /// lenDouble chooses a one-byte count (true) or a 16-bit count (false); a non-negative
        /// charcount skips reading the count and is used when a string continues into the next
        /// record.
        /// </summary>
        private string ReadStringCore(bool lenDouble, int charcount)
        {
            if (this.RecordReader == null)
            {
                return string.Empty;
            }
            // Bytes left in this record. If fewer remain than the count plus the flags byte need
            // (2 or 3 bytes), the string header starts in a following record.
            int num = this.RecordLength - ((int)this.GetPosition());
            int num2 = lenDouble ? 2 : 3;
            while (num < num2)
            {
                ReadNextRecord();
                num = this.RecordLength - ((int)this.GetPosition());
            }
            if (charcount < 0)
            {
                charcount = lenDouble ? this.ReadByte() : this.ReadInt16();
            }
            // Flags byte: bit 0 means two bytes per character (UTF-16), bit 3 adds a 16-bit run
            // count, and bit 2 adds a 32-bit extra-data size.
            byte num3 = this.ReadByte();
            bool flag = (num3 & 1) != 0;
            bool flag2 = (num3 & 4) != 0;
            bool flag3 = (num3 & 8) != 0;
            int num4 = flag3 ? this.ReadInt16() : 0;
            int num5 = flag2 ? this.ReadInt32() : 0;
            int indexInSrc;
            // Expected byte count, e.g. 5 characters with bit 0 set gives 10 bytes.
            int index = flag ? (2 * charcount) : charcount;
            string str = this.ReadChars(flag, charcount, out indexInSrc);
            // Fewer bytes than expected means the record ended mid-string; the rest is read from
            // the next record, which begins with its own flags byte, so the recursion reads flags
            // again but not the count.
            if (indexInSrc < index)
            {
                ReadNextRecord();
                str += this.ReadStringCore(lenDouble, charcount - str.Length);
            }
            if ((num4 > 0) || (num5 > 0))
            {
                // Skips the trailing 4 bytes per run plus the extra data; this may cross into one
                // following record.
                index = (4 * num4) + num5;
                num = this.RecordLength - ((int)this.GetPosition());
                if (index > num)
                {
                    this.RecordReader.ReadBytes(num);
                    ReadNextRecord();
                    index -= num;
                }
                this.RecordReader.ReadBytes(index);
            }
            return str;
        }

        private string ReadChars(bool lenDouble, int charcount, out int indexInSrc)
        {
            // BinaryReader.ReadBytes returns fewer bytes at the end of the record, and indexInSrc
            // reports how many actually arrived.
            byte[] buff = this.RecordReader.ReadBytes(lenDouble ? (2*charcount) : charcount);
            indexInSrc = buff.Length;
            if (!lenDouble)
            {
                return encoding.GetString(buff);
            }
            return Encoding.Unicode.GetString(buff);
        }

        internal string ReadStringChars(bool lenDouble, int charcount)
        {
            bool flag = lenDouble;
            int num = charcount;
            int num2 = 0;
            return this.ReadChars(flag, num, out num2);
        }

        /// <summary>
        /// Bit 1 set: the value shifted right by 2 is an integer, e.g. 402 gives 100. Bit 1 clear:
        /// the upper 30 bits become the high 32 bits of a double whose low 32 bits are zero, e.g.
        /// 0x3FF00000 gives 1.0. Bit 0 set divides the result by 100, so 403 gives 1.0.
        /// </summary>
        internal static double DecodeRkNumber(int value)
        {
            double num = 0.0;
            if ((value & 2) != 0)
            {
                num = value >> 2;
            }
            else
            {
                MemoryStream stream = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(stream);
                // Writes four zero bytes for the low half of the little-endian double, before the
                // masked high half.
                writer.Write(0);

                writer.Write((int)(value & 0xFFFFFFFc));
                stream.Position = 0L;
                BinaryReader reader = new BinaryReader(stream);
                num = reader.ReadDouble();
            }
            if ((value & 1) != 0)
            {
                num /= 100.0;
            }
            return num;
        }
    }
}
