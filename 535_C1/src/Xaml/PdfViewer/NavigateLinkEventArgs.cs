// Written for the UWP viewer from its callers (PdfParser.OnNavigateLink raises it for a link annotation;
// TorveRexDocument opens its URI or goes to its page): a link's target read from the annotation's /A action (URI,
// GoTo destination) or /Dest. The WPF report viewer's counterpart is 176_C1's.
using System;
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    internal class NavigateLinkEventArgs : EventArgs
    {
        /// <summary>The URI of a /URI action, else null.</summary>
        public string Uri { get; set; }
        /// <summary>The 0-based index of the destination page, -1 when the link names none.</summary>
        public int PageIndex { get; set; }
        /// <summary>OnePage for a /Fit destination.</summary>
        public ViewMode? PageViewMode { get; set; }
        /// <summary>For an /XYZ destination with a top, the distance from the page's top, in pixels.</summary>
        public double TopOffset { get; set; }
        /// <summary>The action's /S, e.g. "/URI" or "/GoTo".</summary>
        internal string ActionType { get; set; }

        /// <param name="pdfObject">The annotation's object, given for an encrypted document, whose URI string it decrypts with <paramref name="pdfParser"/>.</param>
        internal NavigateLinkEventArgs(Dictionary<string, object> annot, List<PdfPage> pages, PdfObject pdfObject = null, PdfParser pdfParser = null)
        {
            PageIndex = -1;
            object value;
            var action = annot.TryGetValue("/A", out value) ? PdfObject.AsDict(value) : null;
            if (action != null)
            {
                object obj;
                if (action.TryGetValue("/S", out obj))
                    ActionType = PdfObject.Dereference(obj) as string;
                if (action.TryGetValue("/URI", out obj) && PdfObject.Dereference(obj) is byte[] uriBytes)
                {
                    if (pdfObject != null && pdfParser != null)
                        uriBytes = pdfParser.Decrypt(uriBytes, pdfObject.ID, pdfObject.Generation, false);
                    Uri = PdfParser.UnquoteString(PdfEncoding.GetString(uriBytes));
                }
                if (action.TryGetValue("/D", out obj))
                    SetDestination(PdfObject.AsList(obj), pages);
            }
            if (annot.TryGetValue("/Dest", out value))
                SetDestination(PdfObject.AsList(value), pages);
        }

        /// <summary>[page /XYZ left top zoom], [page /Fit], …: finds the page among the document's.</summary>
        void SetDestination(List<object> dest, List<PdfPage> pages)
        {
            if (dest == null || dest.Count == 0 || pages == null)
                return;
            var pageObj = dest[0] as PdfObject;
            for (int i = 0; i < pages.Count; i++)
            {
                if (pageObj == null || !ReferenceEquals(pages[i].PdfObject, pageObj))
                    continue;
                PageIndex = i;
                string kind = dest.Count >= 2 ? PdfObject.Dereference(dest[1]) as string : null;
                if (kind == "/XYZ" && dest.Count >= 4)
                {
                    double top;
                    if (Util.TryParseDouble(PdfObject.Dereference(dest[3]), out top) && top != 0)
                        TopOffset = (pages[i].PageRectangle.Height - top) * PlatformIndependent.DPI;
                }
                else if (kind == "/Fit")
                {
                    PageViewMode = ViewMode.OnePage;
                }
                break;
            }
        }
    }
}
