using System.Collections.ObjectModel;
#if WINFX
#endif

namespace C1.TorveRex
{
    internal class PdfImageCollection : Collection<PdfImage>
    {
        internal TorveRexDocumentBase _doc;
		internal PdfImageCollection(TorveRexDocumentBase doc)
        {
            _doc = doc;
        }
		internal void Write()
		{
			if (this.Count > 0)
			{
				this._doc.Write("/XObject <<");
				foreach (PdfImage image in this)
				{
					this._doc.Write(" /I{0} {1} 0 R", IndexOf(image), image._objID);
				}
				this._doc.Write(" >>\r\n");
			}
		}
    }
}
