using System;
using System.Collections;

namespace C1.TorveRex
{
	/// <summary>
	/// Represents a collection of annotations (links) in a PDF document.
	/// </summary>
	internal class PdfAnnotationCollection : ArrayList
	{
		// main object
		internal TorveRexDocumentBase _doc;

		// ctor
		internal PdfAnnotationCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		// Adjust page index of each annotation
		internal void Resolve()
		{
			foreach (PdfAnnotation a in this)
			{
				// Annotations whose page was removed from the document get -1 instead of a stale
				// index.
				if (_doc.Pages.Contains(a._page))
				{
					a._pageIndex = _doc.Pages.IndexOf(a._page);
				}
				else
				{
					a._pageIndex = -1;
				}
			}
		}
	}
}
