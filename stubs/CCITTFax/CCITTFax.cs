// Stand-in for the CCITT fax decoders of the PDF library's TIFF codec (GrapeCity.Documents.Pdf.Codecs.Tiff, in no
// part): the members that CCITTFaxImageDecoder calls. The data is decoded by BitMiracle.LibTiff.NET, handed to it as
// the one strip of an in-memory bilevel TIFF with the fax compression and options asked for. Rows come out packed one
// bit a pixel, padded to a byte, white 0 (the fax coding's polarity).
using System;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace GrapeCity.Documents.Pdf.Codecs.Tiff
{
    internal static class FaxTiff
    {
        /// <summary>Counts what the TIFF library reports about bad data while decoding.</summary>
        private sealed class Counter : TiffErrorHandler
        {
            public int Count;
            public override void ErrorHandler(BitMiracle.LibTiff.Classic.Tiff tif, string method, string format, params object[] args) => Count++;
            public override void ErrorHandlerExt(BitMiracle.LibTiff.Classic.Tiff tif, object clientData, string method, string format, params object[] args) => Count++;
            public override void WarningHandler(BitMiracle.LibTiff.Classic.Tiff tif, string method, string format, params object[] args) => Count++;
            public override void WarningHandlerExt(BitMiracle.LibTiff.Classic.Tiff tif, object clientData, string method, string format, params object[] args) => Count++;
        }

        private static readonly object s_lock = new object();

        /// <summary>
        /// Decodes rows [0, height) of width pixels into buffer; returns the number of problems reported.
        /// compression: 2 modified Huffman, 3 T.4 (t4Options: 1 two-dimensional, 4 byte-aligned EOLs), 4 T.6.
        /// </summary>
        public static int Decode(byte[] buffer, byte[] data, int width, int height, int fillOrder, int compression, int t4Options)
        {
            lock (s_lock)
            {
                var counter = new Counter();
                TiffErrorHandler previous = BitMiracle.LibTiff.Classic.Tiff.SetErrorHandler(counter);
                try
                {
                    var ms = new MemoryStream();
                    using (var w = BitMiracle.LibTiff.Classic.Tiff.ClientOpen("fax", "w", ms, new TiffStream()))
                    {
                        w.SetField(TiffTag.IMAGEWIDTH, width);
                        w.SetField(TiffTag.IMAGELENGTH, height);
                        w.SetField(TiffTag.BITSPERSAMPLE, 1);
                        w.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                        w.SetField(TiffTag.ROWSPERSTRIP, height);
                        w.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISWHITE);
                        w.SetField(TiffTag.FILLORDER, fillOrder == 2 ? FillOrder.LSB2MSB : FillOrder.MSB2LSB);
                        w.SetField(TiffTag.COMPRESSION, compression == 4 ? Compression.CCITTFAX4
                            : compression == 3 ? Compression.CCITTFAX3 : Compression.CCITTRLE);
                        if (compression == 3)
                            w.SetField(TiffTag.GROUP3OPTIONS, (Group3Opt)t4Options);
                        w.WriteRawStrip(0, data, data.Length);
                    }
                    // Disposing the writer closed its stream; its bytes are still there.
                    var tiff = new MemoryStream(ms.ToArray());
                    int stride = (width + 7) >> 3;
                    using (var r = BitMiracle.LibTiff.Classic.Tiff.ClientOpen("fax", "r", tiff, new TiffStream()))
                    {
                        var row = new byte[Math.Max(r.ScanlineSize(), stride)];
                        for (int y = 0; y < height && (y + 1) * stride <= buffer.Length; y++)
                        {
                            if (!r.ReadScanline(row, y))
                                return counter.Count + 1;
                            Buffer.BlockCopy(row, 0, buffer, y * stride, stride);
                        }
                    }
                    return counter.Count;
                }
                finally
                {
                    BitMiracle.LibTiff.Classic.Tiff.SetErrorHandler(previous);
                }
            }
        }
    }

    public class TIFFFaxDecompressor
    {
        private int _fillOrder = 1, _compression = 3, _t4Options;

        /// <summary>Decoding failures of the last DecodeRaw.</summary>
        public int fails;

        /// <summary>compression: 2 modified Huffman, 3 T.4; t4Options: 1 two-dimensional, 4 byte-aligned EOLs.</summary>
        public void SetOptions(int fillOrder, int compression, int t4Options, int t6Options)
        {
            _fillOrder = fillOrder;
            _compression = compression;
            _t4Options = t4Options;
        }

        public void DecodeRaw(byte[] buffer, byte[] compData, int w, int h)
        {
            fails = FaxTiff.Decode(buffer, compData, w, h, _fillOrder, _compression, _t4Options);
        }
    }

    public class CCITTFaxDecoder
    {
        private readonly int _fillOrder, _width;
        private bool _align;

        public CCITTFaxDecoder(int fillOrder, int w, int h)
        {
            _fillOrder = fillOrder;
            _width = w;
        }

        public void setAlign(bool align) => _align = align;

        /// <summary>Decodes T.6 (Group 4) rows; byte-aligned rows are not supported by the TIFF library.</summary>
        public void decodeT6(byte[] buffer, byte[] compData, int startX, int height)
        {
            if (_align)
                throw new NotSupportedException("Byte-aligned CCITT T.6 rows are not supported.");
            if (FaxTiff.Decode(buffer, compData, _width, height, _fillOrder, 4, 0) > 0)
                throw new InvalidDataException("The CCITT T.6 data could not be decoded.");
        }
    }
}
