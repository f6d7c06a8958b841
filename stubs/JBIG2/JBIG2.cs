// Stand-in for the JBIG2 decoder that the PDF library's JBIG2ImageDecoder calls (the jpedal port, namespaces
// org.jpedal.jbig2.*, in no part): JBIG2StreamDecoder with its globals, decodeJBIG2, findPageSegement and the page
// bitmap's getData. The decoding is the package Sdcb.SimdCodecs.Jbig2's (ITU-T T.88, PDF's embedded streams).
using System;
using System.Threading;
using org.jpedal.jbig2.image;
using Sdcb.SimdCodecs.Jbig2;

namespace org.jpedal.jbig2.decoders
{
    public class JBIG2StreamDecoder
    {
        private JBIG2Bitmap _page;

        /// <summary>The /JBIG2Globals stream's bytes, or null.</summary>
        public byte[] GlobalData { get; set; }

        /// <summary>Decodes an embedded JBIG2 stream (its page information segment gives the size).</summary>
        public void decodeJBIG2(byte[] data)
        {
            int width, height;
            ReadPageSize(data, out width, out height);
            Jbig2Image image = Jbig2Decoder.Decode(data, GlobalData ?? Array.Empty<byte>(), width, height, CancellationToken.None);
            _page = new JBIG2Bitmap(image.Width, image.Height, image.Bits.ToArray());
        }

        // The page information segment's width and height (T.88 7.2 segment headers, 7.4.8 page information).
        private static void ReadPageSize(byte[] data, out int width, out int height)
        {
            int p = 0;
            while (p + 11 <= data.Length)
            {
                uint number = BE(data, p);
                int flags = data[p + 4];
                p += 5;
                int count = data[p] >> 5;
                if (count == 7)
                {
                    count = (int)(BE(data, p) & 0x1FFFFFFF);
                    p += 4 + (count + 8) / 8;
                }
                else
                    p += 1;
                p += count * (number <= 256 ? 1 : number <= 65536 ? 2 : 4);
                p += (flags & 0x40) != 0 ? 4 : 1;
                uint length = BE(data, p);
                p += 4;
                if ((flags & 0x3F) == 48)
                {
                    width = (int)BE(data, p);
                    uint h = BE(data, p + 4);
                    if (h == 0xFFFFFFFF)
                        throw new NotSupportedException("Striped JBIG2 pages of unknown height are not supported.");
                    height = (int)h;
                    return;
                }
                if (length == 0xFFFFFFFF)
                    break;
                p += (int)length;
            }
            throw new InvalidOperationException("The JBIG2 stream has no page information segment.");
        }

        private static uint BE(byte[] d, int p) =>
            (uint)(d[p] << 24 | d[p + 1] << 16 | d[p + 2] << 8 | d[p + 3]);

        /// <summary>The page's segment; an embedded stream holds page 1 only.</summary>
        public PageInformationSegment findPageSegement(int page)
        {
            if (_page == null || page != 1)
                return null;
            return new PageInformationSegment(_page);
        }
    }

    public class PageInformationSegment
    {
        internal PageInformationSegment(JBIG2Bitmap bitmap) { PageBitmap = bitmap; }

        public JBIG2Bitmap PageBitmap { get; }
    }
}

namespace org.jpedal.jbig2.image
{
    public class JBIG2Bitmap
    {
        private readonly int _width, _height;
        private readonly byte[] _bits;

        internal JBIG2Bitmap(int width, int height, byte[] bits)
        {
            _width = width;
            _height = height;
            _bits = bits;
        }

        /// <summary>
        /// The rows packed one bit a pixel, first pixel in the high bit, each row padded to a byte; 1 is black
        /// (T.88's polarity), or white when switchPixelColor (every byte inverted).
        /// </summary>
        public byte[] getData(bool switchPixelColor)
        {
            int stride = (_width + 7) >> 3;
            var data = new byte[stride * _height];
            for (int y = 0; y < _height; y++)
                for (int x = 0; x < _width; x++)
                    if (_bits[y * _width + x] != 0)
                        data[y * stride + (x >> 3)] |= (byte)(0x80 >> (x & 7));
            if (switchPixelColor)
                for (int i = 0; i < data.Length; i++)
                    data[i] ^= 0xff;
            return data;
        }
    }
}
