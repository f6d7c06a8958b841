/*
 * Decodes a PDF CCITTFaxDecode stream into a packed one-bit-per-pixel buffer for MonoImageDecoder.
 * Parameters come from the stream's DecodeParams and fall back to the image width and height. K of
 * zero or more goes through TIFFFaxDecompressor, which gets a second pass when the first reports
 * failures and falls back to CCITTFaxDecoder's T6 path if it throws. Negative K uses that T6 path
 * directly. Finally the bits are inverted when BlackIs1 equals the inverse flag.
 */
using GrapeCity.Documents.Pdf.Codecs.Tiff;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.ImageDecoder
{
    internal class CCITTFaxImageDecoder : MonoImageDecoder
    {
        /// <summary>
        /// A single shared instance; DecodeData keeps all its state in locals.
        /// </summary>
        public static readonly CCITTFaxImageDecoder Instance = new CCITTFaxImageDecoder();

        protected override void DecodeData(GcPdfDocument doc, IPdfStream stream, int width, int height, bool inverse,
            out byte[] decodedData)
        {
            int key = 0;
            bool blackIs1 = false;
            bool align = false;
            int columns = width;
            int rows = height;
            if (stream.DecodeParams != null)
            {
                key = stream.DecodeParams.GetInt("K", 0);
                align = stream.DecodeParams.GetBool("EncodedByteAlign", false);
                columns = stream.DecodeParams.GetInt("Columns", width);
                rows = stream.DecodeParams.GetInt("Rows", height);
                // A nonpositive Rows value, or one above the image height, falls back to the
                // height, so the buffer never exceeds height rows; Columns is only checked for
                // nonpositive values.
                if (rows <= 0 || rows > height)
                    rows = height;
                if (columns <= 0)
                    columns = width;
                blackIs1 = stream.DecodeParams.GetBool("BlackIs1", false);
            }

            // Each row is padded to whole bytes, so 10 columns give (10+7)>>3 = 2 bytes; checked
            // makes an oversized rows*stride throw OverflowException instead of wrapping.
            int decodedStride = (int)(((long)columns + 7) >> 3);
            int decodedSize = checked(rows * decodedStride);

            decodedData = new byte[decodedSize];
            var encodedData = new byte[stream.Stream.Length];
            stream.Stream.Read(encodedData, 0, encodedData.Length);

            if (key == 0 || key > 0)
            {
                try
                {
                    var decompressor = new TIFFFaxDecompressor();
                    // Bit 1 is set when K is positive and bit 4 when rows are byte-aligned.
                    int t4Options = key > 0 ? 1 : 0;
                    t4Options |= align ? 4 : 0;
                    decompressor.SetOptions(1, 3, t4Options, 0);
                    decompressor.DecodeRaw(decodedData, encodedData, columns, rows);
                    // Retry into a fresh buffer with the second option changed from 3 to 2, and
                    // keep the retry only if it reported fewer failures.
                    if (decompressor.fails > 0)
                    {
                        var decodedData2 = new byte[decodedSize];
                        int fails1 = decompressor.fails;
                        decompressor.SetOptions(1, 2, t4Options, 0);
                        decompressor.DecodeRaw(decodedData2, encodedData, columns, rows);
                        if (decompressor.fails < fails1)
                            decodedData = decodedData2;
                    }
                }
                catch (System.Exception e)
                {
                    decodedData = new byte[decodedSize];
                    try
                    {
                        var decoder = new CCITTFaxDecoder(1, columns, rows);
                        decoder.setAlign(align);
                        decoder.decodeT6(decodedData, encodedData, 0, rows);
                    }
                    catch
                    {
                        // If the fallback also fails, the exception from the first decoder is the
                        // one thrown.
                        throw e;
                    }
                }
            }
            else
            {
                var decoder = new CCITTFaxDecoder(1, columns, rows);
                decoder.setAlign(align);
                decoder.decodeT6(decodedData, encodedData, 0, rows);
            }

            // This parses as (!blackIs1) ^ inverse, so the buffer is flipped when BlackIs1 equals
            // inverse, e.g. when both are false by default.
            if (!blackIs1 ^ inverse)
            {
                int len = decodedData.Length;
                for (int i = 0; i < len; i++)
                {
                    decodedData[i] = (byte)(decodedData[i] ^ 0xff);
                }
            }
        }
    }
}
