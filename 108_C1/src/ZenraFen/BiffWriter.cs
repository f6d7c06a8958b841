/*
 * Builds binary records: BeginRecord starts buffering a body in memory, the Write methods append
 * little-endian values to that buffer, and EndRecord writes a 16-bit type, a 16-bit body length
 * and the body to the output stream. Writes are valid only between BeginRecord and EndRecord,
 * since RecordWriter is null otherwise. WriteStringCore can close the current record and open
 * type-60 records when a string does not fit, leaving the last one open for the caller to end.
 */
using System;
using System.Text;
using System.IO;


namespace C1.ZenraFen
{
    internal class BiffWriter
    {
        internal System.IO.Stream Stream;
        internal BinaryWriter RecordWriter;
        internal ushort RecordType;
        private static Encoding encoding;

        static BiffWriter()
        {
            try
            {
                BiffWriter.encoding = Encoding.GetEncoding(1252);
            }
            catch
            {
                BiffWriter.encoding = Encoding.Default;
            }
        }

        internal BiffWriter(System.IO.Stream stream)
        {
            this.Stream = stream;
        }

        internal void BeginRecord(ColorIndex recordType)
        {
            MemoryStream output = new MemoryStream();
            this.RecordWriter = new BinaryWriter(output);
            this.RecordType = (ushort)recordType;
        }

        /// <summary>
        /// The header is flushed before the raw body write so the bytes reach the stream in order.
        /// The length is cast to short, so a body above 32767 bytes would wrap to a negative
        /// length.
        /// </summary>
        internal void EndRecord()
        {
            MemoryStream stream = this.RecordWriter.BaseStream as MemoryStream;
            byte[] buffer = stream.ToArray();
            BinaryWriter writer = new BinaryWriter(this.Stream);
            writer.Write(this.RecordType);
            writer.Write((short)buffer.Length);
            writer.Flush();
            this.Stream.Write(buffer, 0, buffer.Length);
            this.RecordWriter = null;
            stream.Close();
        }

        internal void WriteByte(byte value)
        {
            this.RecordWriter.Write(value);
        }

        internal void WriteBytes(byte[] value)
        {
            this.RecordWriter.Write(value);
        }

        internal void WriteInt16(short value)
        {
            this.RecordWriter.Write(value);
        }

        internal void WriteInt32(int value)
        {
            this.RecordWriter.Write(value);
        }

        internal void WriteUInt16(ushort value)
        {
            this.RecordWriter.Write(value);
        }

        internal void WriteUInt32(uint value)
        {
            this.RecordWriter.Write(value);
        }

        internal void WriteDouble(double value)
        {
            this.RecordWriter.Write(value);
        }

        internal void WriteString(string value)
        {
            WriteStringCore(value, false);
        }

        internal void WriteUnicodeString(string value)
        {
            this.WriteStringCore(value, true);
        }

        /// <summary>
        /// Writes a character count (one byte when shortLength is true, else 16 bits), then pieces
        /// of at most 0x2016 bytes, each preceded by a flags byte: 0 for one byte per character, 1
        /// for UTF-16.
        /// </summary>
        private void WriteStringCore(string value, bool shortLength)
        {
            // Keeps at most 0x7fff characters so the count fits in a short.
            if (value.Length > 0x7fff)
            {
                value = value.Substring(0, 0x7fff);
            }
            byte[] bytes = Encoding.Unicode.GetBytes(value);
            byte[] destination = encoding.GetBytes(value);
            bool flag = false;
            // The one-byte form is used only if every character's UTF-16 pair is its code-page
            // byte followed by zero: "A" gives 41 00 against 41 and qualifies, while U+03A9 gives
            // A9 03 and forces UTF-16.
            if (bytes.Length == (2 * destination.Length))
            {
                flag = true;
                int index = 0;
                while ((index < destination.Length) && flag)
                {
                    if ((bytes[2 * index] != destination[index]) || (bytes[(2 * index) + 1] != 0))
                    {
                        flag = false;
                    }
                    index++;
                }
            }
            byte[] data = flag ? destination : bytes;
            // Bytes this string adds: data, one flags byte, and a one- or two-byte count.
            int count = (data.Length + 1) + (shortLength ? 1 : 2);
            int num2 = ((int)this.RecordWriter.BaseStream.Length) + count;
            // If the string would push the current record past 0x2016 bytes, it starts in a new
            // type-60 record instead.
            if (num2 > 0x2016)
            {
                this.EndRecord();
                this.BeginRecord((ColorIndex)(ushort)60);
            }
            if (shortLength)
            {
                this.RecordWriter.Write((byte)value.Length);
            }
            else
            {
                this.RecordWriter.Write((short)value.Length);
            }
            int num3 = 0x2016;
            int src = 0;
            // The src == 0 test still writes one flags byte for an empty string. For 20000 bytes
            // of data the pieces are 8214, 8214 and 3572 bytes in three records; 8214 is even, so
            // a UTF-16 character is never split.
            while (src < data.Length || src == 0)
            {
                if (src > 0)
                {
                    this.EndRecord();
                    this.BeginRecord((ColorIndex)(ushort)60);
                }
                int num5 = Math.Min(num3, data.Length - src);
                this.RecordWriter.Write(flag ? ((byte)0) : ((byte)1));
                this.RecordWriter.Write(data, src, num5);
                src += num3;
            }
        }
    }
}
