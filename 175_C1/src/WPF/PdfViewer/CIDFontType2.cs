/*
 * Handles CIDFontType2 descendant fonts, whose TrueType/OpenType program is parsed by a parser the
 * parent PdfFont creates on first use. The /CIDToGIDMap entry is read at construction. During
 * InitializeCharObjects it turns each CID into a glyph index for characters not already resolved
 * by a cmap. Without a usable map, the CID itself is the glyph index.
 */
using System.Collections.Generic;

namespace C1.WPF.PdfViewer
{
    internal class CIDFontType2 : CIDFont
    {
        PdfFont font;

        PdfObject fontObject;

        public CIDFontType2(PdfFont font)
        {
            this.font = font;
        }

        public CIDFontType2(PdfObject fontObject, PdfFont font)
        {
            this.fontObject = fontObject;
            this.font = font;
            this.CIDToGIDMap = fontObject.GetValue("/CIDToGIDMap");
        }

        C1.Font.OpenTypeSourceParser openTypeSourceParser;

        internal C1.Font.OpenTypeSourceParser OpenTypeSourceParser
        {
            get
            {
                if (openTypeSourceParser == null)
                {
                    openTypeSourceParser = this.font.CreateOpenTypeFontSourceParser();
                }

                return openTypeSourceParser;
            }
        }

	   public override C1.Font.FontSourceParser FontSourceParser
        {
            get
            {
                return this.OpenTypeSourceParser;
            }
        }

        public ushort GetGlyphId(int cid)
        {
            if (this.CIDToGIDMap == null)
            {
                return (ushort)cid;
            }

            // The map may be a stream object, whose decoded data is used, or a raw byte array; any
            // other value falls back to the CID.
            byte[] cidToGidMap = null;

            PdfObject o = this.CIDToGIDMap as PdfObject;
            if (o != null)
            {
                cidToGidMap = o.GetStreamData();
            }

            if (cidToGidMap == null)
            {
                cidToGidMap = this.CIDToGIDMap as byte[];
            }

            if (cidToGidMap == null)
            {
                return (ushort)cid;
            }

            // Each CID owns two bytes at offset cid*2: CID 3 reads bytes 6 and 7, which needs a
            // map of at least 8 bytes, otherwise the CID is returned.
            if (cid * 2 + 1 > cidToGidMap.Length - 1)
            {
                return (ushort)cid;
            }

            byte[] indexes = new byte[2] { cidToGidMap[cid * 2], cidToGidMap[cid * 2 + 1] };

            return (ushort)Util.GetInt(indexes);
        }

        public object CIDToGIDMap
        {
            get;
            set;
        }

        public override IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects)
        {
            // With no parser the objects are returned untouched.
            if (this.OpenTypeSourceParser != null)
            {
                foreach (CharObjectF charObject in charObjects)
                {
                    if (!charObject.GlyphIndexFromCmap)
                    {
                        charObject.GlyphIndex = this.GetGlyphId(charObject.CharID);
                    }
                }

                return charObjects;
            }

            return charObjects;
        }
    }
}
