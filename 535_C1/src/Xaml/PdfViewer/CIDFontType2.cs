/*
 * Wraps a TrueType-based CID font. It maps character IDs to glyph IDs through the font's
 * /CIDToGIDMap entry, which may be a stream object or a raw byte array. Without a usable map, the
 * CID is used as the glyph ID.
 */
using C1.Font;
using System;
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    internal class CIDFontType2 : CIDFont
    {
        private C1.Font.OpenTypeSourceParser openTypeSourceParser;
        private PdfFont font;
        private PdfObject fontObject;

        internal C1.Font.OpenTypeSourceParser OpenTypeSourceParser
        {
            get
            {
                if (this.openTypeSourceParser == null)
                {
                   this.openTypeSourceParser = font.CreateOpenTypeFontSourceParser();
                }
                return openTypeSourceParser;
            }
        }

        public CIDFontType2(PdfFont font)
        {
            this.font = font;
        }

        /// <summary>
        /// The map is captured once from the font dictionary here; GetGlyphId reads it on every
        /// lookup.
        /// </summary>
        public CIDFontType2(PdfObject fontObject, PdfFont font)
        {
            this.fontObject = fontObject;
            this.font = font;
            this.CIDToGIDMap = fontObject.GetValue("/CIDToGIDMap");
        }

        public override FontSourceParser FontSourceParser
        {
            get
            {
                return OpenTypeSourceParser;
            }
        }

        /// <summary>
        /// The map holds two bytes per CID, and Util.GetInt combines them into the glyph ID. For
        /// example, CID 3 reads bytes 6 and 7. The CID itself comes back unchanged in three cases:
        /// there is no map, the map yields no bytes, or the two bytes fall past the end of the
        /// data.
        /// </summary>
        public UInt16 GetGlyphId(Int32 cid)
        {
            if (CIDToGIDMap == null)
                return (UInt16)cid;

            byte[] streamData = null;
            var obj = this.CIDToGIDMap as PdfObject;
            if(obj != null)
            {
                streamData = obj.GetStreamData();
            }
            // A PdfObject with no stream data falls through to this check. Only a value that is
            // itself a byte array can supply data here.
            if (streamData == null)
                streamData = this.CIDToGIDMap as byte[];

            if (streamData == null)
                return (UInt16)cid;

            if (2 * cid + 1 > streamData.Length - 1)
                return (UInt16)cid;

            if (cid < 0)
                cid = (UInt16)cid;

            byte[] bytes = new byte[] { streamData[2*cid], streamData[2*cid + 1]};
            UInt16 gid = (UInt16)Util.GetInt(bytes);
            return gid;
        }

        public object CIDToGIDMap { get; set; }

        /// <summary>
        /// Only characters not already mapped by a cmap are remapped. When the OpenType parser is
        /// null, nothing is changed.
        /// </summary>
        public override IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects)
        {
            if (this.OpenTypeSourceParser != null)
            {
                foreach (var item in charObjects)
                {
                    if (!item.GlyphIndexFromCmap)
                    {
                        item.GlyphIndex = GetGlyphId(item.CharID);
                    }
                }
                return charObjects;
            }
            return charObjects;

        }
    }
}
