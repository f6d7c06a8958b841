/*
 * Picks the handler for a composite font's descendant font and defines what each handler must
 * supply. CreateCIDFont reads /Subtype from the font object and builds a CIDFontType0 or a
 * CIDFontType2 around the object and its owning PdfFont. Any other subtype gives null. Each
 * handler then exposes the parser for its font program and assigns glyph indices to character
 * objects through InitializeCharObjects.
 */
using System.Collections.Generic;
using System.Text;
using C1.Win.Interop;
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.Shape;

namespace C1.TorveRex.Reader
{
    /// <summary>
    /// CIDFont type0 and type2
    /// </summary>
    internal abstract class CIDFont
    {
        #region font context
        private const string CIDFONTTYPE0_NAME = "/CIDFontType0";
        private const string CIDFONTTYPE2_NAME = "/CIDFontType2";

        /// <summary>
        /// Return the CIDFont with correct CIDFont type according to parameter fontObject and pdfFont.
        /// </summary>
        /// <param name="fontObject">Pdf font dictionary</param>
        /// <param name="font">PdfFont</param>
        /// <returns>CIDFont</returns>
        public static CIDFont CreateCIDFont(PdfObject fontObject, PdfFont font)
        {
            string type = fontObject.GetString("/Subtype");
            // When the object wraps an array, such as a /DescendantFonts array, /Subtype is absent
            // at the top level, so the first array element's /Subtype is read instead.
            if (type == null && fontObject.Content is List<object>)
            {
                List<object> list = fontObject.Content as List<object>;
                if (list[0] is PdfObject)
                    type = (list[0] as PdfObject).GetString("/Subtype");
            }
            switch (type)
            {
                case CIDFONTTYPE0_NAME:
                    return new CIDFontType0(fontObject, font);
                case CIDFONTTYPE2_NAME:
                    return new CIDFontType2(fontObject, font);
                default:
                    // An unknown or missing subtype gives null, so callers must check the result
                    // before using it.
                    return null;
            }
        }
        #endregion


        #region public methods
        /// <summary>
        /// In both subclasses shown, characters whose GlyphIndex already came from a cmap are left
        /// alone. The same sequence is updated in place and returned.
        /// </summary>
        public abstract IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects);
        
        #endregion

        #region object model
        /// <summary>
        /// Get FontSourceParser.
        /// </summary>
        public abstract FontSourceParser FontSourceParser { get; }
        #endregion

    }
}
