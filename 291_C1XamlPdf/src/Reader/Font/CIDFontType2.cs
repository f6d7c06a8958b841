/*
 * Adds the /CIDToGIDMap to a CID font. The constructor reads the map either as a name, meaning
 * identity, or as a byte array or stream of two-byte glyph indices. TryCIDToGID uses the map only
 * when the descriptor reports embedded OpenType or TrueType data.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader.Font
{
    internal class CIDFontType2 : CIDFontBase
    {
        private ushort[] _CIDToGIDMap;
        private bool _identityCIDToGIDMap;

        public CIDFontType2(PdfObject pdfObject)
            : base(pdfObject)
        {
            // If the dictionary itself has no map, the first element of a list content is tried
            // instead, when that element is a PdfObject.
            var cidToGIDMap = pdfObject.GetValue("/CIDToGIDMap");
            if (cidToGIDMap == null)
            {
                var list = pdfObject.Content as List<object>;
                if (list != null && list[0] is PdfObject)
                {
                    cidToGIDMap = (list[0] as PdfObject).GetValue("/CIDToGIDMap");
                }
            }
            // Any string value is taken as the identity map, and the byte parsing below is
            // skipped.
            if (cidToGIDMap is string)
            {
                _identityCIDToGIDMap = true;
                return;
            }
            var bytes = cidToGIDMap as byte[];
            if (bytes == null)
            {
                var streamObject = cidToGIDMap as PdfObject;
                if (streamObject != null)
                {
                    bytes = streamObject.GetStreamData();
                }
            }
            // Each two bytes give the glyph index for one CID, counting from 0, so 6 bytes cover
            // CIDs 0 to 2. Empty or odd-length data leaves the map null.
            if (bytes != null && bytes.Length > 0 && bytes.Length % 2 == 0)
            {
                _CIDToGIDMap = new ushort[bytes.Length / 2];
                for (int i = 0; i < _CIDToGIDMap.Length; i++)
                {
                    _CIDToGIDMap[i] = Util.ReadUShort(bytes, i * 2);
                }
            }
        }

        public override void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount)
        {
            throw new System.NotImplementedException();
        }

        public override bool TryCIDToGID(uint cid, out ushort glyphId)
        {
            if (Descriptor != null &&
                (Descriptor.EmbeddedDataFormat == EmbeddedDataFormat.OpenType || Descriptor.EmbeddedDataFormat == EmbeddedDataFormat.TrueType))
            {
                // CIDFontType2 can have CIDToGidMap - this is a map from CID code to glyph index (GID)
                // It should be used to choose the glyph when rendering, but not in PdfPage.GetString()

                if (_identityCIDToGIDMap)
                {
                    glyphId = (ushort)cid;
                    return true;
                }
                // CIDs past the end of the map fall through to the plain cast below.
                if (_CIDToGIDMap != null && _CIDToGIDMap.Length > 0 && cid < _CIDToGIDMap.Length)
                {
                    glyphId = _CIDToGIDMap[cid];
                    return true;
                }

                // A false result still carries the CID cast to 16 bits, so CID 70000 yields 4464.
                glyphId = (ushort)cid;
                return false;
            }

            // For TrueType CIDFontType2 fonts CID values are identical to GID values.
            glyphId = (ushort)cid;
            // Without a descriptor, or for other embedded formats, the map is ignored and the
            // result is false.
            return false;
        }
    }
}
