/*
 * Chooses and builds the CIDFont subclass for a composite font's descendant font by its /Subtype.
 * It also declares the two members each subclass supplies: the font program parser, and the step
 * that fills glyph indices into character objects decoded by the parent font.
 */
using System.Collections.Generic;
using System.Text;

namespace C1.WPF.PdfViewer
{
    internal abstract class CIDFont
    {
        private const string CIDFontType0 = "/CIDFontType0";
        private const string CIDFontType2 = "/CIDFontType2";

        static public CIDFont CreateCIDFont(PdfObject fontObject, PdfFont font)
        {
            string subtype = fontObject.GetString("/Subtype");
            // A missing /Subtype means the object is taken as an array, as DescendantFonts is, and
            // the first element's /Subtype is used; any other subtype gives null.
            if (subtype == null)
            {
                List<object> list = fontObject.Content as List<object>;
                if (list != null)
                {
                    if (list[0] is PdfObject)
                    {
                        subtype = (list[0] as PdfObject).GetString("/Subtype");
                    }
                }
            }

            switch (subtype)
            {
                case CIDFontType0:
                    return new CIDFontType0(fontObject, font);
                case CIDFontType2:
                    return new CIDFontType2(fontObject, font);
            }

            return null;
        }

        public abstract System.Collections.Generic.IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects);

        public abstract C1.Font.FontSourceParser FontSourceParser
        {
            get;
        }
    }
}
