/*
 * Handles composite fonts: the encoding decodes the string's bytes into character objects carrying
 * CIDs, and the CIDFont built from DescendantFonts assigns their glyph indices. Both the CIDFont
 * and its font program parser are created on first access and cached.
 */
using System.Collections.Generic;
using System.Text;

namespace C1.WPF.PdfViewer
{
    internal class Type0 : PdfFont
    {
        public Type0(PdfObject fontObject, PdfParser parser)
            : base(fontObject, parser)
        {
        }

        CIDFont cidFont;

        internal CIDFont CIDFont
        {
            get
            {
                if (cidFont == null)
                {
                    cidFont = CIDFont.CreateCIDFont(this.DescendantFonts, this);
                }
                return cidFont;
            }


        }

	   private C1.Font.FontSourceParser fontSourceParser;

        protected override C1.Font.FontSourceParser FontSourceParser
        {
            get
            {
                if (fontSourceParser == null)
                {
                    fontSourceParser = CIDFont.FontSourceParser;
                }
                return fontSourceParser;
            }
        }

        public override IEnumerable<CharObject> GetCharObject(byte[] value)
        {
            // Without an encoding, PdfFont's own mapping is used and the CIDFont is not consulted.
            if (this.Encoding != null)
            {
                IEnumerable<CharObjectF> charObjects = Encoding.GetCharObjects(value);
                return CIDFont.InitializeCharObjects(charObjects);
            }

            return base.GetCharObject(value);
        }
    }
}
