/*
 * Wraps a CFF-based CID font. It builds the CFF parser from the owning PdfFont only on first use.
 * It also gives glyph indices to characters that the cmap did not map.
 */
using C1.Font;
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    internal class CIDFontType0 : CIDFont
    {
        private C1.Font.CFFTypeSourceParser cffTypeSourceParser;
        private PdfFont font;
        private PdfObject fontObject;

        /// <summary>
        /// Created on first read and cached afterwards. It can still be null if the PdfFont returns
        /// none, and InitializeCharObjects checks for that.
        /// </summary>
        internal C1.Font.CFFTypeSourceParser CFFTypeSourceParser
        {
            get
            {
                if (this.cffTypeSourceParser == null)
                {
                    this.cffTypeSourceParser = font.CreateCCFFontSourceParser();
                }
                return cffTypeSourceParser;
            }
        }

        public CIDFontType0(PdfFont font)
        {
            this.font = font;
        }

        public CIDFontType0(PdfObject fontObject, PdfFont font)
        {
            this.fontObject = fontObject;
            this.font = font;
        }

        public override FontSourceParser FontSourceParser
        {
            get
            {
                return CFFTypeSourceParser;
            }
        }

        /// <summary>
        /// The mapping is identity: the glyph index becomes the character ID, cast to ushort. It is
        /// applied only when the CFF data does not use CID-font operators, and only to characters
        /// whose glyph index did not come from a cmap. The same sequence is returned with its items
        /// changed in place.
        /// </summary>
        public override IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects)
        {
            if (this.CFFTypeSourceParser == null)
                return charObjects;

            if(!this.CFFTypeSourceParser.UsesCIDFontOperators)
            {
                foreach (var item in charObjects)
                {
                    if(!item.GlyphIndexFromCmap)
                        item.GlyphIndex = (ushort)item.CharID;
                }
            }
            return charObjects;
        }
    }
}
