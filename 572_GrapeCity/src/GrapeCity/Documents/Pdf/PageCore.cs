// The accessors and members the page (Page.cs), the structure tree and the annotations call and no part
// holds, written from those callers.
using System;
using System.Collections.Generic;
using System.IO;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal static class PageAccessorsExt
    {
        /// <summary>
        /// The references under key: an array of references, or one reference taken as an array of one (a page's
        /// Contents may be either). <paramref name="renew"/> false keeps the null entries out as well.
        /// </summary>
        public static bool TryGetRefArray(this IPdfDictHolder pdh, string key, out PdfRef[] value, bool renew = false)
        {
            value = null;
            if (!pdh.Value.TryGetValue(key, out object v))
                return false;
            var r = v as PdfRef ?? (v as PdfRefObject)?.Value;
            if (r != null)
            {
                // a reference to an array of references (the Contents of some writers)
                if (r.TryGetValue(out object rv) && rv is IPdfArrayHolder ra)
                    value = ra.TryToRefArray();
                else
                    value = new[] { r };
                return value != null;
            }
            if (v is IPdfArrayHolder a)
                value = a.TryToRefArray();
            return value != null;
        }

        /// <summary>
        /// The dictionary at index; with <paramref name="renew"/> a missing or wrong item is passed over without a
        /// warning (the page's Annots are read again when a widget's field is met).
        /// </summary>
        public static bool TryGetDict(this IPdfArrayHolder pah, int index, out IPdfDictHolder value, bool renew)
            => pah.TryGetDict(index, out value, addWarning: !renew);

        /// <summary>The string under key as its bytes; null when it is missing or no string.</summary>
        public static PdfString GetPdfString(this IPdfDictHolder pdh, string key)
            => pdh.TryGetString(key, out var s, false) ? s : null;

        /// <summary>A date entry (D:YYYYMMDDHHmmSSOHH'mm); null when it is missing.</summary>
        public static PdfDateTime? GetDateTime(this IPdfDictHolder pdh, string key)
            => pdh.TryGetString(key, out var s, false) ? PdfDateTime.Parse(s.ToString()) : (PdfDateTime?)null;
    }
}

namespace GrapeCity.Documents.Pdf.Util
{
    internal static partial class PdfUtil
    {
        /// <summary>An empty content stream (a page with no Contents).</summary>
        public static Stream EmptyStream => new MemoryStream(Array.Empty<byte>(), false);
    }
}

namespace C1.Xaml.Document.Util
{
    public abstract partial class C1Graphics
    {
        /// <summary>The surface's resolution in dots per inch (its horizontal one), as the PDF renderer scales to it.</summary>
        internal float Resolution => (float)DpiX;
    }
}
