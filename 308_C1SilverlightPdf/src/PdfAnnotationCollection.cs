/*
 * Holds a document's annotations, and Resolve stores in each one the index of its page among the
 * document's pages, or -1 when that page is not in the document.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using C1.C1Zip;
using C1.Util;

namespace C1.Silverlight.Pdf
{
    internal class PdfAnnotationCollection : List<PdfAnnotation>
    {
        internal TorveRexDocumentBase _doc;
        internal PdfAnnotationCollection(TorveRexDocumentBase doc) { _doc = doc; }

        internal void Resolve()
        {
            foreach (PdfAnnotation ann in this)
            {
                if (_doc.Pages.Contains(ann._page))
                {
                    ann._pageIndex = _doc.Pages.IndexOf(ann._page);
                }
                else
                {
                    ann._pageIndex = -1;
                }
            }
        }

    }
}
