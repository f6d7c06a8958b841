// Stand-in for a report server's RPL rendering extension: the primitives an RPL stream is written with (bytes,
// little-endian integers and floats, strings as UTF-16 with a 7-bit length, a finish code, measurements), used by the
// stand-in's page writer (RplPageWriter) and by the tests that write RPL records by hand.
using System.IO;
using System.Text;

namespace ReportServer
{
    public class RplWriter
    {
        // A child's place in its container (top, width, height in millimetres) and the offset of the child.
        public struct Place
        {
            public float T, W, H;
            public long Offset;
        }

        readonly MemoryStream _ms = new MemoryStream();
        readonly BinaryWriter _w;

        public RplWriter()
        {
            _w = new BinaryWriter(_ms);
        }

        public long At => _ms.Position;
        public byte[] Bytes => _ms.ToArray();
        public void B(byte b) => _w.Write(b);
        public void B(params byte[] b) => _w.Write(b);
        public void I(int v) => _w.Write(v);
        public void L(long v) => _w.Write(v);
        public void F(float v) => _w.Write(v);
        public void End() => B(0xFF);

        public void S(string s)
        {
            var bytes = Encoding.Unicode.GetBytes(s);
            for (uint n = (uint)bytes.Length; ; n >>= 7)
            {
                B((byte)(n < 0x80 ? n : (n & 0x7F) | 0x80));
                if (n < 0x80)
                    break;
            }
            _w.Write(bytes);
        }

        public void S(byte code, string s)
        {
            B(code);
            S(s);
        }

        public void Measurements(params Place[] places)
        {
            B(0x10); I(places.Length);
            foreach (var p in places)
            {
                F(0); F(p.T); F(p.W); F(p.H); I(0); B(0); L(p.Offset);
            }
        }
    }
}
