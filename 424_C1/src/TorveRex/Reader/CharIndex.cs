/*
 * Holds one character code as its raw bytes together with an integer ID, built from a byte array,
 * a single byte or a 16-bit value; CharObjectF reads Bytes to spot a space and ID as its character
 * ID.
 */
using System;
using System.Linq;
using System.Text;

namespace C1.TorveRex.Reader
{
    internal class CharIndex
    {
        byte[] _bytes;
        int _id;

        public CharIndex() { }

        public CharIndex(byte[] bytes)
        {
            Bytes = bytes;
            ID = Util.GetInt(bytes);
            // based on font type, cannot be negative, for example Calibri.ttf, but Arial.ttf can.
            if (ID < 0) ID = (int)(UInt16)ID;
        }

        public CharIndex(byte b)
        {
            Bytes = new byte[] { b };
            ID = b;
        }

        /// <summary>
        /// Bytes are kept most significant first on any machine, so 0x0041 gives {0x00, 0x41}.
        /// </summary>
        public CharIndex(UInt16 us)
        {
            if (BitConverter.IsLittleEndian)
                Bytes = BitConverter.GetBytes(us).Reverse().ToArray();
            else
                Bytes = BitConverter.GetBytes(us);
            ID = us;
        }

        public byte[] Bytes { get => _bytes; private set => _bytes = value; }

        public int ID { get => _id; private set => _id = value; }

        public bool IsEmpty => Bytes == null;
    }
}
