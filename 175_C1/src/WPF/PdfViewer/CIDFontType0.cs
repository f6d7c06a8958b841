/*
 * Handles CIDFontType0 descendant fonts, whose program is read by a CFF parser that the parent
 * PdfFont creates on first use and this class then caches. Glyph indices are filled in only when
 * that parser exists and the CFF program does not use CID operators; in that case each CID is used
 * directly as the glyph index.
 */
using System.Collections.Generic;
using C1.Font;

namespace C1.WPF.PdfViewer
{
    internal class CIDFontType0 : CIDFont
    {
        PdfFont font;

        PdfObject fontObject;

        public CIDFontType0(PdfFont font)
        {
            this.font = font;
        }

        public CIDFontType0(PdfObject fontObject, PdfFont font)
        {
            this.fontObject = fontObject;
            this.font = font;
        }

        CFFTypeSourceParser cffTypeSourceParser;

        internal C1.Font.CFFTypeSourceParser CFFTypeSourceParser
        {
            get
            {
                if (cffTypeSourceParser == null)
                {
                    cffTypeSourceParser = this.font.CreateCCFFontSourceParser();
                }

                return cffTypeSourceParser;
            }
        }
	   public override C1.Font.FontSourceParser FontSourceParser
        {
            get
            {
                return CFFTypeSourceParser;
            }
        }

        public override IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects)
        {
            if (this.CFFTypeSourceParser == null)
            {
                return charObjects;
            }

            // Characters whose glyph index already came from a cmap keep it; the others get their
            // CID cast to ushort, so CID 65 becomes glyph 65.
            if (!this.CFFTypeSourceParser.UsesCIDFontOperators)
            {
                foreach (CharObjectF charObject in charObjects)
                {
                    if (!charObject.GlyphIndexFromCmap)
                    {
                        charObject.GlyphIndex = (ushort)charObject.CharID;
                    }
                }
            }

            return charObjects;
        }
    }
}
