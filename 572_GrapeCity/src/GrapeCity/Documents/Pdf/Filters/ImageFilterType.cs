/*
 * Image stream encodings: Raw, plus four PDF image filters under their PDF filter names.
 */
namespace GrapeCity.Documents.Pdf.Filters
{
    internal enum ImageFilterType
    {
        Raw,
        DCTDecode,
        JBIG2Decode,
        JPXDecode,
        CCITTFaxDecode,
    }
}
