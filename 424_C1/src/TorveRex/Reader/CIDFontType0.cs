/*
 * Handles CIDFontType0 descendant fonts, whose glyph program is read by a CFF parser. The parser
 * is created on first access from the owning PdfFont and then cached, and FontSourceParser returns
 * that same instance. InitializeCharObjects uses each CID directly as the glyph index, but only
 * when the CFF program does not use CID-keyed operators.
 */
using System.Collections.Generic;
using C1.TorveRex.Reader.Font;

namespace C1.TorveRex.Reader
{
    internal class CIDFontType0 : CIDFont
    {
        private CFFTypeSourceParser _cffParser;
        private PdfFont _pdfFont;
        private PdfObject _fontObject;

        #region ctor
        public CIDFontType0(PdfFont font)
            : base()
        {
            _pdfFont = font;
        }
        public CIDFontType0(PdfObject fontObject, PdfFont font)
            : this(font)
        {
            _fontObject = fontObject;
        }
        #endregion

        #region public methods
        internal CFFTypeSourceParser CFFTypeSourceParser
        {
            get
            {
                if (_cffParser == null)
                {
                    // If the factory returns null, the field stays null and the factory is called
                    // again on the next access.
                    _cffParser = _pdfFont.CreateCCFFontSourceParser();
                }
                return _cffParser;
            }
        }


        public override FontSourceParser FontSourceParser
        {
            get { return CFFTypeSourceParser; }
        }


        public override IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects)
        {
            // Without a parser the characters are returned untouched.
            if (CFFTypeSourceParser == null) return charObjects;

            if (!CFFTypeSourceParser.UsesCIDFontOperators)
            {
                foreach (var charObject in charObjects)
                {
                    if (!charObject.GlyphIndexFromCmap)
                    {
                        // The cast keeps only the low 16 bits, so CID 70000 would become glyph
                        // 4464.
                        charObject.GlyphIndex = (ushort)charObject.CharID;
                    }
                }
            }
            return charObjects;
        } 
        #endregion

    }
}
