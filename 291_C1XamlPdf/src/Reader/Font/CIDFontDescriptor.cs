/*
 * Builds a CID font descriptor from either a PdfObject or an inline dictionary. An inline
 * dictionary is wrapped in a new PdfObject so the base FontDescriptor reads both the same way; any
 * other input yields null.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader.Font
{
    internal class CIDFontDescriptor : FontDescriptor
    {
        protected CIDFontDescriptor(PdfObject pdfObject)
            : base(pdfObject)
        {

        }

        public static CIDFontDescriptor Create(PdfParser parser, object obj)
        {
            var dict = obj as PdfObject;
            if (dict != null)
            {
                return new CIDFontDescriptor(dict);
            }
            var cdict = obj as Dictionary<string, object>;
            if (cdict != null)
            {
                return new CIDFontDescriptor(new PdfObject(parser, -1, -1) { Content = cdict });
            }
            return null;
        }
    }

}
