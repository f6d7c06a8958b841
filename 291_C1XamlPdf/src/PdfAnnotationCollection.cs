/*
 * Holds a document's annotations. Resolve records each annotation's position in the document's
 * page list, then lets the annotation prepare itself against that document.
 */
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Pdf
{
    internal class PdfAnnotationCollection : List<PdfAnnotation>
    {
        TorveRexDocumentBase _doc;

        internal PdfAnnotationCollection(TorveRexDocumentBase doc)
        {
            _doc = doc;
        }

        internal void Resolve()
        {
            foreach (PdfAnnotation pa in this)
            {
                if (_doc.Pages.Contains(pa._page))
                {
                    pa._pageIndex = _doc.Pages.IndexOf(pa._page);
                }
                else
                {
                    // -1 marks an annotation whose page is not among the document's pages.
                    pa._pageIndex = -1;
                }

                pa.Prepare(_doc);
            }
        }
    }
}
