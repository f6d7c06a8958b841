/*
 * Holds a character code as its raw bytes plus an integer ID. The ushort constructor always stores
 * the bytes high byte first, so 0x0102 becomes {0x01, 0x02} on any platform.
 */
using System;
using System.Linq;
using System.Text;

namespace C1.WPF.PdfViewer
{
    internal class CharIndex
    {
        public CharIndex()
        {
        }

        public CharIndex(byte[] bytes)
        {
            this.Bytes = bytes;
            ID = Util.GetInt(bytes);
        }

        public CharIndex(byte b)
        {
            this.Bytes = new byte[] { b };
            ID = b;
        }

        public CharIndex(ushort us)
        {
            if (BitConverter.IsLittleEndian)
            {
                this.Bytes = BitConverter.GetBytes(us).Reverse().ToArray();
            }
            else
            {
                this.Bytes = BitConverter.GetBytes(us);
            }

            ID = us;
        }

        public byte[] Bytes { get; private set; }

        public int ID { get; private set; }

        public bool IsEmpty
        {
            // Bytes stays null only after the parameterless constructor or when a null array is
            // passed in.
            get { return this.Bytes == null; }
        }
    }
}
