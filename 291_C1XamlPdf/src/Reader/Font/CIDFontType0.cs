/*
 * A CID font subtype whose glyph index is the CID itself; string measuring is not implemented and
 * throws.
 */
namespace C1.Xaml.Pdf.Reader.Font
{
    internal class CIDFontType0 : CIDFontBase
    {
        public CIDFontType0(PdfObject pdfObject)
            : base(pdfObject)
        {
        }

        public override void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount)
        {
            throw new System.NotImplementedException();
        }

        public override bool TryCIDToGID(uint cid, out ushort glyphId)
        {
            // CIDToGIDMap doesn't apply to CIDFontType0. 
            glyphId = (ushort)cid;
            // Returns true even though the CID was only cast, and that cast keeps only its low 16
            // bits.
            return true;
        }
    }
}
