using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI;
using Windows.Foundation;
using Windows.UI.Xaml;
using C1.Util;

#if WINDOWS_UWP
namespace C1.Xaml.Pdf
#else
namespace C1.UWP.Pdf
#endif
{
    internal class PdfAnnotationCollection : List<PdfAnnotation>
    {
        // ** fields
        internal TorveRexDocumentBase _doc;

        // ** initialization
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
                    pa._pageIndex = -1;
                }
            }
        }
    }
}
