/*
 * Supplies JBIG2 data decoding to the mono image decoder base. It loads the optional JBIG2Globals
 * stream named in the decode parameters, decodes the whole image stream with those globals, and
 * returns the data of page segment 1's bitmap, passing getData the negation of the inverse flag.
 */
namespace GrapeCity.Documents.Pdf.ImageDecoder
{
    using GrapeCity.Documents.Pdf.Spec;
    using org.jpedal.jbig2.decoders;
    using org.jpedal.jbig2.image;

    #region JBIG2ImageDecoder

    internal class JBIG2ImageDecoder : MonoImageDecoder
    {
        #region object model

        public static readonly JBIG2ImageDecoder Instance = new JBIG2ImageDecoder();

        #endregion object model

        #region ** overrides

        protected override void DecodeData(GcPdfDocument doc, IPdfStream stream, int width, int height, bool inverse,
            out byte[] decodedData)
        {
            byte[] globals = null;
            PdfStreamObject globlalPso;
            if ((stream.DecodeParams != null) &&
                stream.DecodeParams.TryGetPdfStreamObject("JBIG2Globals", out globlalPso))
            {
                globlalPso.Doc.Parser.ResetEntryWasRead(globlalPso.ObjID);
                using (var glsm = globlalPso.GetStream())
                {
                    globals = glsm.ToArray();
                }
            }

            JBIG2StreamDecoder jbig2_decoder = new JBIG2StreamDecoder();
            jbig2_decoder.GlobalData = globals;

            // The image stream is read into a single array, and the decoder processes all of it in
            // one call.
            byte[] jbig2_data = new byte[stream.Stream.Length];
            stream.Stream.Read(jbig2_data, 0, jbig2_data.Length);

            jbig2_decoder.decodeJBIG2(jbig2_data);
            JBIG2Bitmap jbig2b = (jbig2_decoder.findPageSegement(1)).PageBitmap;
            decodedData = jbig2b.getData(!inverse);
        }

        #endregion ** overrides
    }

    #endregion JBIG2ImageDecoder
}
