/*
 * Maps single-byte codes of Type 1 fonts to glyphs. FontSourceParser picks the parser: a CFF
 * parser when the descriptor has a FontFile3 stream, otherwise a Type1FontSourceParser. That
 * parser is built from the embedded FontFile data or, with no embedded data or no descriptor, from
 * the BaseFont name alone. GetCharObject uses the CFF program only once the CFF parser has been
 * created, for instance by reading FontSourceParser; otherwise PdfFont's mapping applies.
 */
using System.Collections.Generic;
using C1.Font;

namespace C1.WPF.PdfViewer
{
    internal class Type1 : PdfFont
    {
        public Type1(PdfObject fontObject, PdfParser parser)
            : base(fontObject, parser)
        {
        }

        CFFTypeSourceParser cffTypeSourceParser;

        internal C1.Font.CFFTypeSourceParser CFFTypeSourceParser
        {
            get
            {
                if (cffTypeSourceParser == null)
                {
                    cffTypeSourceParser = CreateCCFFontSourceParser();
                }

                return cffTypeSourceParser;
            }
        }

        Type1FontSourceParser type1FontSourceParser;

        /// <summary>
        /// Holds whichever Type1FontSourceParser the FontSourceParser getter built last, or null if
        /// none has been built.
        /// </summary>
        internal Type1FontSourceParser Type1FontSourceParser
        {
            get
            {
                return type1FontSourceParser;
            }
        }

		C1.Font.FontSourceParser fontSourceParser;

        protected override C1.Font.FontSourceParser FontSourceParser
        {
            get
            {
                if (fontSourceParser == null)
                {
                    if (this.FontDescriptor != null)
                    {
                        if (this.fontFile3 != null)
                        {
                            return this.CFFTypeSourceParser;
                        }
                        else
                        {
                            if (this.fontFile != null)
                            {
                                byte[] data = this.fontFile.GetStreamData();
                                type1FontSourceParser = new Type1FontSourceParser(data);
                                return type1FontSourceParser;
                            }
                            else
                            {
                                // No embedded program: the parser gets only the font name and null
                                // data.
                                type1FontSourceParser = new Type1FontSourceParser(this.BaseFont, null);
                                return type1FontSourceParser;
                            }
                        }
                    }
                    else
                    {
                        type1FontSourceParser = new Type1FontSourceParser(this.BaseFont, null);
                        return type1FontSourceParser;
                    }
                }

                return fontSourceParser;
            }
        }

        public override IEnumerable<CharObject> GetCharObject(byte[] value)
        {
            // Tests the field, not the property, so this check never creates a CFF parser.
            if (this.cffTypeSourceParser != null)
            {
                return GetCharObjectFromCFF(value);
            }

            return base.GetCharObject(value);
        }

        private IEnumerable<CharObjectF> GetCharObjectFromCFF(byte[] value)
        {
            foreach (byte b in value)
            {
                string name;

                // Names come from the PDF encoding's table when it has one, otherwise from the CFF
                // program's own name for the byte; the glyph is then found by name in the CFF
                // program.
                if (this.Encoding != null && this.Encoding.names != null)
                {
                    name = this.Encoding.GetName(b);
                }
                else
                {
                    name = this.CFFTypeSourceParser.GetGlyphName(b);
                }

                CharObjectF charObject = new CharObjectF();
                charObject.Name = name;
                charObject.GlyphIndex = this.CFFTypeSourceParser.GetGlyphId(name);
                charObject.CharId = new CharIndex(b);

                yield return charObject;
            }
        }
    }
}
