/*
 * Resolves CIDs through /CIDToGIDMap: a name selects the identity mapping, while a byte string or
 * stream becomes a table of 16-bit glyph ids, two bytes per CID. The mapping applies only when the
 * descriptor reports TrueType or OpenType embedded data; in every other case the CID passes
 * through unchanged and the call returns false.
 */
using System.Collections.Generic;

namespace C1.TorveRex.Reader.Font
{
    class CIDFontType2 : CIDFontBase
    {
        public CIDFontType2(PdfObject pdfObject) : base(pdfObject)
        {
            object obj = pdfObject.GetValue("/CIDToGIDMap");
            if (obj == null)
            {
                // Without a direct entry, the map is looked up on the first element of the content
                // list, when that element is an object.
                List<object> d = pdfObject.Content as List<object>; // Maybe TrueType subset font
                if (d != null && (d[0] is PdfObject))
                    obj = (d[0] as PdfObject).GetValue("/CIDToGIDMap");
            }
            // Any name at all turns on the identity mapping; its text is not checked.
            if (obj is string)
            {
                _identityCIDToGIDMap = true;
                return;
            }
            byte[] a = obj as byte[];
            if (a == null && (obj is PdfObject pdfObject1))
                a = pdfObject1.GetStreamData();
            // Empty or odd-length data is ignored, so the table stays null and CIDs pass through.
            // For example, four bytes give entries for CIDs 0 and 1.
            if (a != null && a.Length > 0 && a.Length % 2 == 0)
            {
                _CIDToGIDMap = new ushort[a.Length / 2];
                for (int i = 0; i < _CIDToGIDMap.Length; i++)
                {
                    _CIDToGIDMap[i] = Util.ReadUShort(a, i << 1);
                }
            }
        }

        /// <summary>
        /// A CID beyond the end of the table falls through to the pass-through value, with false
        /// returned.
        /// </summary>
        public override bool TryCIDToGID(uint cid, out ushort glyphId)
        {
            if (Descriptor != null && (Descriptor.EmbeddedDataFormat == EmbeddedDataFormat.OpenType || Descriptor.EmbeddedDataFormat == EmbeddedDataFormat.TrueType))
            {
                if (_identityCIDToGIDMap)
                {
                    glyphId = (ushort)cid;
                    return true;
                }
                if (_CIDToGIDMap != null && _CIDToGIDMap.Length > 0 && cid < _CIDToGIDMap.Length)
                {
                    glyphId = _CIDToGIDMap[cid];
                    return true;
                }
            }
            glyphId = (ushort)cid;
            return false;
        }

        ushort[] _CIDToGIDMap;
        bool _identityCIDToGIDMap;
    }
}
