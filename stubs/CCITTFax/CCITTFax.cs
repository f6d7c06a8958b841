// Stand-in for the CCITT fax decoders of the PDF library's TIFF codec (GrapeCity.Documents.Pdf.Codecs.Tiff, in no
// part): the members that CCITTFaxImageDecoder calls. No decoder is written here: both refuse the format, so a
// /CCITTFaxDecode image fails with NotSupportedException (the image decoder's caller reports it).
using System;

namespace GrapeCity.Documents.Pdf.Codecs.Tiff
{
    public class TIFFFaxDecompressor
    {
        /// <summary>Decoding failures of the last DecodeRaw.</summary>
        public int fails;

        public void SetOptions(int fillOrder, int compression, int t4Options, int t6Options) { }

        public void DecodeRaw(byte[] buffer, byte[] compData, int w, int h)
        {
            throw new NotSupportedException("CCITT fax (T.4) images are not supported.");
        }
    }

    public class CCITTFaxDecoder
    {
        public CCITTFaxDecoder(int fillOrder, int w, int h) { }

        public void setAlign(bool align) { }

        public void decodeT6(byte[] buffer, byte[] compData, int startX, int height)
        {
            throw new NotSupportedException("CCITT fax (T.6) images are not supported.");
        }
    }
}
