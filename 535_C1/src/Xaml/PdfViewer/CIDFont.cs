/*
 * Picks the CID font class for a PDF font dictionary by reading its /Subtype. If the dictionary
 * has no /Subtype, the subtype is read from the first element of its content list instead.
 * Subtypes other than the two CID types give null, so callers must handle a missing CID font.
 */
using C1.Font;
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    internal abstract class CIDFont
    {
        private const string CIDFontType0 = "/CIDFontType0";
        private const string CIDFontType2 = "/CIDFontType2";
        public abstract IEnumerable<CharObjectF> InitializeCharObjects(IEnumerable<CharObjectF> charObjects);
        public abstract FontSourceParser FontSourceParser { get; }

        /// <summary>
        /// When /Subtype is absent here, the content is tried as a List&lt;object&gt; whose first
        /// entry is a PdfObject. This covers a font whose descriptor sits inside an array.
        /// </summary>
        public static CIDFont CreateCIDFont(PdfObject fontObject, PdfFont font)
        {
            var subtype = fontObject.GetString("/Subtype");
            if(subtype == null)
            {
                var list = fontObject.Content as List<object>;
                if(list != null && list[0] is PdfObject)
                {
                    subtype = (list[0] as PdfObject).GetString("/Subtype");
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
    }
}
