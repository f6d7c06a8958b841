/*
 * Keeps a document's images and writes their XObject resource entries; Clear disposes every image
 * before emptying the list.
 */
using System;
using System.Collections.Generic;

namespace C1.WPF.Pdf
{
	internal class PdfImageCollection : List<PdfImage>
	{
		private TorveRexDocumentBase _doc;
		public PdfImageCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		public void Write()
		{
			foreach (PdfImage img in this)
			{
				// An _objID of 0 means the image has not been written, so it gets no /I entry;
				// each entry is named by its list index.
				if (img._objID != 0)
					_doc.Write(" /I{0} {1} 0 R", this.IndexOf(img), img._objID);
			}
		}

		public new void Clear()
		{
			foreach (PdfImage img in this) img.Dispose();
			base.Clear();
		}
	}
}
