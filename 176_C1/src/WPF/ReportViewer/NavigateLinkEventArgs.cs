/*
 * Carries the target of a clicked PDF link annotation: an external URI, or a page index with an
 * optional vertical offset and view mode. The constructor reads the annotation's action dictionary
 * (/A) for the action type, URI and destination (/D), then its direct /Dest entry. SetDestination
 * resolves a destination array to a page by comparing its first element with each page's
 * PdfObject.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace C1.WPF.ReportViewer
{
    internal class NavigateLinkEventArgs : EventArgs
    {
        public string Uri
        {
            get;
            set;
        }

        public int PageIndex
        {
            get;
            set;
        }

        public ViewMode? PageViewMode
        {
            get;
            set;
        }

        public double TopOffset
        {
            get;
            set;
        }

        internal string ActionType
        {
            get;
            set;
        }

        internal NavigateLinkEventArgs(Dictionary<string, object> annot, List<PdfPage> pages, PdfObject pdfObject = null, PdfParser pdfParser = null)
        {
            // -1 means no page target; it stays so unless a destination matches one of the pages.
            PageIndex = -1;

            Dictionary<string, object> action = null;
            object objA;
            annot.TryGetValue("/A", out objA);
            if (objA != null)
            {
                // The action may be stored inline as a dictionary or as a PdfObject whose
                // dictionary is used.
                if (objA is Dictionary<string, object>)
                    action = objA as Dictionary<string, object>;
                else if (objA is PdfObject)
                    action = ((PdfObject)objA).Dictionary;
                if (action != null)
                {
                    object obj;
                    if (action.TryGetValue("/S", out obj))
                    {
                        ActionType = obj.ToString();
                    }
                    // The URI is read only when stored as raw bytes; when the annotation's
                    // PdfObject is given, the bytes are decrypted with its ID and generation
                    // before being decoded and unquoted.
                    if (action.TryGetValue("/URI", out obj) && obj is byte[])
                    {
                        byte[] uriBytes = (byte[])obj;
                        if (pdfObject != null)
                        {
                            uriBytes = pdfParser.Decrypt(uriBytes, pdfObject.ID, pdfObject.Generation, false);
                        }
                        Uri = PdfParser.UnquoteString(PdfEncoding.GetString(uriBytes));
                    }
                    if (action.TryGetValue("/D", out obj) && obj is List<object>)
                    {
                        SetDestination(annot, (List<object>)obj, pages);
                    }
                }
            }
            object objD;
            annot.TryGetValue("/Dest", out objD);
            // A direct /Dest is handled after the action, so when both match a page it overrides
            // the PageIndex set from /D; a non-list value is passed as null and ignored.
            if (objD != null)
            {
                SetDestination(annot, objD as List<object>, pages);
            }

        }

        private void SetDestination(Dictionary<string, object> annot, List<object> dest, List<PdfPage> pages)
        {
            if (dest != null)
            {
                var pageObj = dest[0] as PdfObject;
                for (int i = 0; i < pages.Count; i++)
                {
                    if (pages[i].PdfObject.Equals(pageObj))
                    {
                        PageIndex = i;
                        double localTop = 0;
                        if (dest.Count >= 2)
                        {
                            // The second destination element names the fit type; an /XYZ array is
                            // [page /XYZ left top zoom], so element 3 is the top.
                            switch (dest[1].ToString())
                            {
                                case "/XYZ":
                                    if (dest.Count == 5)
                                    {
                                        double.TryParse(dest[3].ToString(), out localTop);
                                        // PDF y grows upward from the page bottom, so the offset
                                        // from the top is height minus top, scaled by DPI: a
                                        // 792-high page with top 700 gives 92 × DPI. A top of 0 or
                                        // an unparsable value leaves TopOffset unchanged.
                                        if (localTop !=0)
                                            TopOffset = (pages[i].PageRectangle.Height - localTop) * PlatformIndependent.DPI;
                                    }
                                    break;

                                case "/Fit":
                                    // /Fit shows the whole page, mapped to the one-page view mode.
                                    PageViewMode = ViewMode.OnePage;
                                    break;


                                default:
                                    break;

                            }
                        }
                    }
                }

            }
        }


    }
}
