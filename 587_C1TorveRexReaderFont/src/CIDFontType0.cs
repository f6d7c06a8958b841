/*
 * CIDs are used directly as glyph indices, so TryCIDToGID always succeeds and keeps only the low
 * 16 bits of the CID.
 */
namespace C1.TorveRex.Reader.Font
{
    class CIDFontType0 : CIDFontBase
    {
        public CIDFontType0(PdfObject pdfObject) : base(pdfObject)
        {
        }

        public override bool TryCIDToGID(uint cid, out ushort glyphId)
        {
            glyphId = (ushort)cid; // assume OpenType CFF
            return true;
        }
    }
}
