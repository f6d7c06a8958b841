/*
 * Holds a document's graphics states and writes the used ones into an ExtGState resource
 * dictionary, naming each GS plus its index in the collection.
 */
using System.Text;
using System.Collections.ObjectModel;

namespace C1.WPF.Pdf
{
	internal class PdfGraphicsStateCollection : Collection<PdfGraphicsState>
	{
		internal TorveRexDocumentBase _doc;

		internal PdfGraphicsStateCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		internal void Write()
		{
			// An empty collection writes nothing, but if no state is marked used an empty
			// dictionary is still written.
			if (this.Count > 0)
			{
				_doc.Write("/ExtGState <<");
				int lastId;
				_doc.Write(GetTextList(out lastId));
				_doc.Write(">>\r\n");
			}
		}

		internal string GetTextList(out int lastId)
		{
			// lastId stays -1 when no state is used; otherwise it holds the object ID of the last
			// used state.
			lastId = -1;
			StringBuilder ret = new StringBuilder();
			foreach (PdfGraphicsState gs in this)
			{
				if (gs._used)
				{
					lastId = gs._objID;
					ret.AppendFormat("/GS{0} {1} 0 R", IndexOf(gs), lastId);
				}
			}
			return ret.ToString();
		}
	}
}
