/*
 * Writes BIFF records. Open starts buffering a record in memory under a code, the Write methods
 * append to that buffer, and Close emits the code, a 2-byte length and the buffered bytes to the
 * target stream. Calls must run Open, then writes, then Close, since _bw is null outside a record.
 * WriteString may itself close the open record and continue in CONTINUE records, so afterwards the
 * open record can be a CONTINUE.
 */
using System;
using System.IO;
using System.Text;

namespace C1.ZenraFen
{
    internal class BiffWriter
    {
        internal Stream _stream;
        internal BinaryWriter _bw;
        internal ushort _code;
        internal BiffWriter(Stream stream)
        {
            _stream = stream;
        }
        internal void Open(BiffCode code)
        {
            MemoryStream memoryStream = new MemoryStream();
            _bw = new BinaryWriter(memoryStream);
            _code = (ushort)code;
        }
        internal void Close()
        {
            MemoryStream ms = _bw.BaseStream as MemoryStream;
            byte[] buf = ms.ToArray();
            // This BinaryWriter is not disposed, so the target stream stays open for later
            // records.
            BinaryWriter bw = new BinaryWriter(_stream);
            bw.Write(_code);
            bw.Write((short)buf.Length);
            _stream.Write(buf, 0, buf.Length);
            _bw = null;
            ms.Close();
        }
        internal void Write(byte value)
        {
            _bw.Write(value);
        }
        internal void Write(byte[] value)
        {
            _bw.Write(value);
        }
        internal void Write(short value)
        {
            _bw.Write(value);
        }
        internal void Write(int value)
        {
            _bw.Write(value);
        }
        internal void Write(ushort value)
        {
            _bw.Write(value);
        }
        internal void Write(uint value)
        {
            _bw.Write(value);
        }
        internal void Write(double value)
        {
            _bw.Write(value);
        }
        internal void Write(string value)
        {
            WriteString(value, false);
        }
        internal void WriteShortString(string value)
        {
            WriteString(value, true);
        }
        /// <summary>
        /// The length prefix counts characters; trimming to 0x7fff keeps it within a signed short.
        /// </summary>
        private void WriteString(string value, bool byteLength)
        {
            // trim very long strings...
            if (value.Length > 0x7fff)
                value = value.Substring(0, 0x7fff);

            // get bytes (wide and compressed)
            byte[] wide = Encoding.Unicode.GetBytes(value);
            byte[] comp = Encoding.Default.GetBytes(value);

            // can we compress?
            bool compress = false;
            // Compression is used only when each character's default-encoding byte equals its
            // UTF-16 low byte and the high byte is zero. For example, "Ab" qualifies, but a
            // character above 0xFF does not.
            if (wide.Length == 2 * comp.Length)
            {
                compress = true;
                for (int ic = 0; ic < comp.Length && compress != false; ic++)
                {
                    if (wide[2 * ic] != comp[ic] || wide[2 * ic + 1] != 0)
                        compress = false;
                }
            }

            // use compressed bytes if possible, wide otherwise
            byte[] buf = (compress) ? comp : wide;

            // add a record break if required
            int SIZE_STRING = buf.Length + 1 + ((byteLength) ? 1 : 2);
            int MAX_LEN = 8214;
            // If the prefix, flag and text would push the record past MAX_LEN, a CONTINUE record
            // starts first. For example, 8000 buffered bytes plus a 300-byte compressed string
            // gives 8303, which exceeds 8214.
            int pos = (int)_bw.BaseStream.Length + SIZE_STRING;
            if (pos > MAX_LEN)
            {
                Close();
                Open(BiffCode.CONTINUE);
            }

            // write length
            if (byteLength)
            {
                _bw.Write((byte)value.Length);
            }
            else
            {
                _bw.Write((short)value.Length);
            }

            // write unicode flag and bytes
            int start = 0;
            // Text goes out in chunks of up to MAX_LEN bytes, each in its own record and each
            // preceded by the flag byte; for example, 20000 wide bytes split as 8214, 8214 and
            // 3572.
            while (start < buf.Length)
            {
                if (start > 0)
                {
                    Close();
                    Open(BiffCode.CONTINUE);
                }
                int cnt = Math.Min(MAX_LEN, buf.Length - start);
                _bw.Write((byte)(compress ? 0 : 1));
                _bw.Write(buf, start, cnt);
                start += MAX_LEN;
            }
        }
    }
}
